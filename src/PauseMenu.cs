/*
 * Escape toggles a pause that freezes time, mutes audio and shows the cursor. While paused, OnGUI
 * draws a window with buttons to load the named scene or quit. A third button toggles a column of
 * buttons that set the quality level.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
    public string mainMenuSceneName;
    public Font pauseMenuFont;
    bool pauseEnabled;
    bool showGraphicsDropDown;

    public virtual void Start()
    {
        pauseEnabled = false;
        // timeScale and listener volume are global and outlive scene loads, so resetting them here
        // undoes a pause that was still active when Start Over loaded a scene.
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        Screen.showCursor = false;
    }

    public virtual void Update()
    {
        if (!Input.GetKeyDown("escape"))
            return;
        if (pauseEnabled)
        {
            pauseEnabled = false;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Screen.showCursor = false;
        }
        else
        {
            if (pauseEnabled)
                return;
            pauseEnabled = true;
            AudioListener.volume = 0.0f;
            // With timeScale at 0, Update and OnGUI still run, so Escape can still unpause.
            Time.timeScale = 0.0f;
            Screen.showCursor = true;
        }
    }

    public virtual void OnGUI()
    {
        // Fonts are assigned before the paused check, so the shared skin's fonts are set every GUI
        // pass, paused or not.
        GUI.skin.box.font = pauseMenuFont;
        GUI.skin.button.font = pauseMenuFont;
        if (!pauseEnabled)
            return;
        // The box is 250 by 200, with its left edge 100 pixels left of centre; the buttons below
        // it are stacked at 50-pixel steps.
        GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 250f, 200f), "Pause Menu");
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 250f, 50f), "Start Over"))
            Application.LoadLevel(mainMenuSceneName);
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2, 250f, 50f), "Graphics"))
            showGraphicsDropDown = !showGraphicsDropDown;
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 50, 250f, 50f), "Quit Game"))
            Application.Quit();
        if (!showGraphicsDropDown)
            return;
        // The quality column starts at centre + 150, which is exactly the box's right edge (centre
        // - 100 + 250).
        if (GUI.Button(new Rect(Screen.width / 2 + 150, Screen.height / 2, 250f, 50f), "Fastest"))
            QualitySettings.currentLevel = QualityLevel.Fastest;
        if (GUI.Button(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 50, 250f, 50f), "Fast"))
            QualitySettings.currentLevel = QualityLevel.Fast;
        if (GUI.Button(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 100, 250f, 50f), "Simple"))
            QualitySettings.currentLevel = QualityLevel.Simple;
        if (GUI.Button(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 150, 250f, 50f), "Good"))
            QualitySettings.currentLevel = QualityLevel.Good;
        if (GUI.Button(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 200, 250f, 50f), "Beautiful"))
            QualitySettings.currentLevel = QualityLevel.Beautiful;
        if (GUI.Button(new Rect(Screen.width / 2 + 150, Screen.height / 2 + 250, 250f, 50f), "Fantastic"))
            QualitySettings.currentLevel = QualityLevel.Fantastic;
        // Escape closes the graphics column only when this point is reached while still paused.
        if (!Input.GetKeyDown("escape"))
            return;
        showGraphicsDropDown = false;
    }
}
