// Stand-in for the iTween tweening library: the calls the scripts make, written from those callers.
// Each call adds one iTween to its target, driven by Time.deltaTime and gone with its object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    string kind;
    float time = 1;
    float elapsed;
    Vector3 from;
    Vector3 amount;
    Vector3 shake;
    Color start;

    public static Hashtable Hash(params object[] pairs)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2)
            hash[pairs[i]] = pairs[i + 1];
        return hash;
    }

    /// <summary>
    /// Moves linearly to "x", "y", "z" (only the axes given) over "time", then sends "oncomplete".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args) => Add(target, "move", args);

    /// <summary>
    /// Fades the target's light to "r", "g", "b" over "time".
    /// </summary>
    public static void ColorTo(GameObject target, Hashtable args) => Add(target, "color", args);

    /// <summary>
    /// Shakes the rotation within +-amount for time seconds, then puts it back.
    /// </summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) => Add(target, "shake", Hash("time", time)).amount = amount;

    static iTween Add(GameObject target, string kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.ContainsKey("time"))
            tween.time = System.Convert.ToSingle(args["time"]);
        return tween;
    }

    float To(string key, float now) => args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : now;

    void Start()
    {
        if (kind == "move")
            from = transform.position;
        if (kind == "color")
            start = light.color;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = System.Math.Min(1, elapsed / time);
        if (kind == "move")
            transform.position = from + (new Vector3(To("x", from.x), To("y", from.y), To("z", from.z)) - from) * k;
        else if (kind == "color")
            light.color = new Color { r = start.r + (To("r", start.r) - start.r) * k, g = start.g + (To("g", start.g) - start.g) * k, b = start.b + (To("b", start.b) - start.b) * k };
        else
        {
            // Takes back the last offset before the next, so shakes on one target add up and undo.
            var offset = k < 1 ? new Vector3(amount.x * (Random.value * 2 - 1), amount.y * (Random.value * 2 - 1), amount.z * (Random.value * 2 - 1)) : default;
            transform.rotation.eulerAngles += offset - shake;
            shake = offset;
        }
        if (k < 1)
            return;
        Destroy(this);
        if (args["oncomplete"] is string message)
            gameObject.SendMessage(message);
    }
}
