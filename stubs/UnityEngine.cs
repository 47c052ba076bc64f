// Stand-in for the Unity engine that loads the game's scripts: the members they call, plus the few
// that the example host needs (marked host). Written from the callers in src/, not from Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool dead;

        public static void Destroy(Object obj, float t = 0)
        {
            if (t <= 0)
                obj.dead = true;
            else
                Engine.timed.Add((obj, Time.time + t));
        }

        /// <summary>
        /// A live copy: each component with its field values, references to the original or its
        /// components pointing at the copy's.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only the GameObject's own components are copied, and the copy gets no parent.
            // Unity's Instantiate also copies child objects and accepts any Object, whereas here a
            // non-GameObject fails the cast.
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            var map = new Dictionary<object, object> { [source] = copy };
            foreach (var c in source.components)
                map[c] = c.Clone();
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out var mapped))
                            f.SetValue(c, mapped);
                copy.Attach(c);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool prefab;

        /// <summary>
        /// Host: a prefab does not run, collide or show up in Find.
        /// </summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform { gameObject = this };
            if (!prefab)
                Engine.objects.Add(this);
        }

        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        public Animation animation => (Animation)GetComponent(typeof(Animation));

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (!prefab && c is MonoBehaviour m)
                Engine.fresh.Add(m);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Calls the method of that name on each script of this object, with arg when it takes one.
        /// </summary>
        public void SendMessage(string methodName, object arg = null)
        {
            // A script without the method is skipped silently, whereas Unity's default SendMessage
            // logs an error when no receiver is found.
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(m, methodName, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;
        public Animation animation => gameObject.animation;
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Light light => (Light)GetComponent(typeof(Light));

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine_Auto(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform up;
        public Quaternion rotation;

        /// <summary>
        /// A child's position follows its parent.
        /// </summary>
        public Vector3 position
        {
            // A child's position is only offset from its parent's. Unlike Unity, the parent's
            // rotation is not applied.
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        public Transform parent
        {
            get => up;
            set { var p = position; up = value; position = p; }
        }

        public void Translate(float x, float y, float z) => position += rotation.Turn(new Vector3(x, y, z));

        /// <summary>
        /// The Euler angles are added together rather than rotations being composed in local space
        /// as Unity's Rotate does, so the two agree only for a turn about a single axis.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;

        /// <summary>
        /// Yaw and pitch toward the target.
        /// </summary>
        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation.eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    }

    /// <summary>
    /// Holds Euler angles in degrees; the default is the identity.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;

        /// <summary>
        /// Turns v about z, then x, then y.
        /// </summary>
        internal Vector3 Turn(Vector3 v)
        {
            var e = eulerAngles * (MathF.PI / 180);
            float c = MathF.Cos(e.z), s = MathF.Sin(e.z);
            v = new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
            c = MathF.Cos(e.x);
            s = MathF.Sin(e.x);
            v = new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
            c = MathF.Cos(e.y);
            s = MathF.Sin(e.y);
            return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public Rigidbody rigidbody;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Host: makes the sequence repeatable.
        /// </summary>
        public static int seed { set => generator = new System.Random(value); }

        /// <summary>
        /// NextDouble never returns 1, whereas Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        /// <summary>
        /// Game time at the start of this frame's updates, at its end after them.
        /// </summary>
        internal static double time;

        /// <summary>
        /// Whether game time has reached the moment, within float rounding.
        /// </summary>
        internal static bool Reached(double moment) => time >= moment - 1e-4;
    }

    public static class Input
    {
        static bool held;
        internal static bool down, up;
        static readonly HashSet<string> keys = new HashSet<string>();

        /// <summary>
        /// Host sets it: pixels, origin bottom left.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// Host: the left button goes down (or up) on the next frame.
        /// </summary>
        public static void SetButton(bool pressed)
        {
            held = pressed;
            if (pressed)
                down = true;
            else
                up = true;
        }

        /// <summary>
        /// Host: that key goes down on the next frame.
        /// </summary>
        public static void SetKey(string name) => keys.Add(name);

        public static bool GetKeyDown(string name) => keys.Contains(name);

        /// <summary>
        /// The button index is ignored, so every button reports the left button's state, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => held;

        internal static void Clear()
        {
            down = up = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static bool showCursor = true;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => (Camera)Engine.objects.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent(typeof(Camera));

        float unit => orthographicSize / (Screen.height / 2f);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var r = transform.rotation;
            // The projection is always orthographic, whereas a Unity camera is perspective unless
            // orthographic is set.
            var origin = transform.position + r.Turn(new Vector3(1, 0, 0)) * ((p.x - Screen.width / 2f) * unit) + r.Turn(new Vector3(0, 1, 0)) * ((p.y - Screen.height / 2f) * unit);
            return new Ray { origin = origin, direction = r.Turn(new Vector3(0, 0, 1)) };
        }

        /// <summary>
        /// Host: the inverse of ScreenPointToRay; z is the depth along the view.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var d = w - transform.position;
            var r = transform.rotation;
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, r.Turn(new Vector3(1, 0, 0))) / unit, Screen.height / 2f + Vector3.Dot(d, r.Turn(new Vector3(0, 1, 0))) / unit, Vector3.Dot(d, r.Turn(new Vector3(0, 0, 1))));
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// An axis-aligned box, position +- size / 2; a zero-size box touches nothing.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Edges ignore the transform's rotation and there is no center offset, so the box stays
        /// axis-aligned, unlike a Unity BoxCollider, which turns with its object.
        /// </summary>
        internal float Edge(int axis, int side) => transform.position[axis] + side * size[axis] / 2;

        internal bool Overlaps(BoxCollider o)
        {
            for (int i = 0; i < 3; i++)
                if (Edge(i, -1) >= o.Edge(i, 1) || o.Edge(i, -1) >= Edge(i, 1))
                    return false;
            return true;
        }

        /// <summary>
        /// The distance at which the ray enters this box, or -1.
        /// </summary>
        internal float Enter(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (MathF.Abs(d) < 1e-6f)
                {
                    if (o < Edge(i, -1) || o > Edge(i, 1))
                        return -1;
                    continue;
                }
                float t1 = (Edge(i, -1) - o) / d, t2 = (Edge(i, 1) - o) / d;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        Vector3 velocity, spin;

        /// <summary>
        /// A force on a unit mass over one 0.02 s physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * 0.02f;

        public void AddTorque(Vector3 torque) => spin += torque * 0.02f;

        internal void Move()
        {
            if (useGravity)
                velocity.y -= 9.81f * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            transform.Rotate(spin * Time.deltaTime);
        }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> boxes => Engine.objects.SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => !b.size.Equals(default(Vector3))).ToList();

        /// <summary>
        /// The nearest box the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var b in boxes)
            {
                // A ray that starts inside a box hits it at distance 0, whereas Unity's Raycast
                // does not detect colliders that contain the ray's origin.
                float t = b.Enter(ray);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hit = new RaycastHit { point = ray.origin + ray.direction * t, transform = b.transform, rigidbody = b.rigidbody };
                }
            }
            return best < float.MaxValue;
        }

        /// <summary>
        /// Moves the rigidbodies, then tells both objects of each pair of boxes that starts to
        /// overlap.
        /// </summary>
        internal static void Step()
        {
            foreach (var r in Engine.objects.SelectMany(o => o.components.OfType<Rigidbody>()))
                r.Move();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var all = boxes;
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].Overlaps(all[j]) && now.Add((all[i], all[j])) && !touching.Contains((all[i], all[j])))
                    {
                        all[i].gameObject.SendMessage("OnTriggerEnter", all[j]);
                        all[j].gameObject.SendMessage("OnTriggerEnter", all[i]);
                    }
            touching = now;
        }
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Clone()
        {
            var r = (Renderer)base.Clone();
            r.material = new Material { mainTexture = material.mainTexture };
            return r;
        }
    }

    public class Texture : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Light : Component
    {
        public Color color = new Color { r = 1, g = 1, b = 1 };
    }

    public class GUIText : Component
    {
        public string text = string.Empty;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// Plays nothing: there is no sound device.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip shot)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Component
    {
        /// <summary>
        /// Host: the clip playing now.
        /// </summary>
        public string playing;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// The clip switches at once and fadeLength is ignored, whereas Unity blends the two clips
        /// over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => playing = animation;

        public bool IsPlaying(string animation) => playing == animation;

        /// <summary>
        /// An unknown name makes a new state here, whereas Unity's indexer returns null for a clip
        /// the component lacks.
        /// </summary>
        public AnimationState this[string animation] => states.TryGetValue(animation, out var s) ? s : states[animation] = new AnimationState();

        internal override Component Clone()
        {
            var a = (Animation)base.Clone();
            a.states = new Dictionary<string, AnimationState>();
            return a;
        }
    }

    public class GUIStyle
    {
        public Font font;
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        /// <summary>
        /// Host: the controls drawn last frame.
        /// </summary>
        public static List<(string kind, string text, Rect rect)> drawn = new List<(string, string, Rect)>();

        public static void Box(Rect position, string text) => drawn.Add(("box", text, position));

        /// <summary>
        /// True on the frame the left button goes down inside the rect; y counts from the top.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            drawn.Add(("button", text, position));
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            // True when the button goes down, whereas Unity's GUI.Button reports the click when
            // the mouse is released over it.
            return Input.down && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
        }
    }

    public static class Application
    {
        public static string loadedLevelName;
        internal static string pending;

        /// <summary>
        /// Host: builds the scene of that name.
        /// </summary>
        public static Action<string> builder;

        /// <summary>
        /// Host: set by Quit, the example stops on it.
        /// </summary>
        public static bool quitting;

        public static void LoadLevel(string name) => pending = name;

        public static void Quit() => quitting = true;
    }

    public enum QualityLevel
    {
        Fastest,
        Fast,
        Simple,
        Good,
        Beautiful,
        Fantastic
    }

    public static class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Good;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Host: the live scene and the frame step.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static List<(Object obj, double due)> timed = new List<(Object, double)>();
        static List<(MonoBehaviour owner, IEnumerator routine, double until)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static GameObject pressed;

        internal static void Call(MonoBehaviour m, string name, object arg = null)
        {
            var method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>
        /// Runs the routine to its next yield; WaitForSeconds counts game time.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        static MonoBehaviour[] scripts => objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static GameObject under => Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit) ? hit.transform.gameObject : null;

        static bool Gone(GameObject o) => o.dead || o.transform.parent != null && Gone(o.transform.parent.gameObject);

        /// <summary>
        /// Awake, then Start, for every new component: those made between frames before the
        /// updates, those made by an update in the same frame after them.
        /// </summary>
        static void StartNew()
        {
            while (fresh.Count > 0)
            {
                var born = fresh.ToArray();
                fresh.Clear();
                foreach (var m in born)
                    Call(m, "Awake");
                foreach (var m in born)
                {
                    Call(m, "Start");
                    m.started = true;
                }
            }
        }

        /// <summary>
        /// One frame of the given real seconds.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            if (Input.down && Camera.main != null)
                (pressed = under)?.SendMessage("OnMouseDown");
            if (Input.up)
                pressed?.SendMessage("OnMouseUp");
            StartNew();
            foreach (var m in scripts.Where(m => m.started))
                Call(m, "Update");
            StartNew();
            Time.time += Time.deltaTime;
            var waiting = routines.ToArray();
            routines.Clear();
            foreach (var r in waiting)
                if (Gone(r.owner.gameObject))
                    continue;
                else if (Time.Reached(r.until))
                    Resume(r.owner, r.routine);
                else
                    routines.Add(r);
            Physics.Step();
            GUI.drawn.Clear();
            foreach (var m in scripts)
                Call(m, "OnGUI");
            foreach (var t in timed.Where(t => Time.Reached(t.due)).ToArray())
            {
                t.obj.dead = true;
                timed.Remove(t);
            }
            foreach (var o in objects)
                o.components.RemoveAll(c => c.dead);
            objects.RemoveAll(Gone);
            if (Application.pending != null)
            {
                objects.Clear();
                fresh.Clear();
                timed.Clear();
                routines.Clear();
                Application.loadedLevelName = Application.pending;
                Application.pending = null;
                Application.builder(Application.loadedLevelName);
            }
            Input.Clear();
        }
    }
}
