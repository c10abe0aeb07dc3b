/*
 * Loads scenes behind a full-screen "Loading..." overlay while fading the master audio volume out
 * and back in, through one persistent instance. Each Load overload stores either a name (clearing
 * the index) or an index (clearing the name), plus a background, then starts DoLoad. DoLoad waits
 * until GUIController.get.waitingForUser is false, then shows the overlay, pauses, ends any
 * running fade, fades out, unpauses and loads. OnLevelWasLoaded hides the overlay and fades back
 * in to the volume saved when the fade-out began. The coroutines share the stopFade and
 * originalMasterVolume fields.
 */
using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour {
    public Font font;
    public float fadeDuration;
    public Texture2D defaultBackground;

    private bool loading;
    private bool showGUI;
    private bool fading;
    private string levelName = string.Empty;
    private int levelIndex = -1;
    private int previousLevelIndex = -1;
    private Texture2D background;
    private float originalMasterVolume = 1f;
    private bool stopFade;

    public bool isLoading {
        get { return loading; }
    }

    public bool isFading {
        get { return fading; }
    }

    /// <summary>
    /// The first read of get creates the instance from the prefab at this Resources path and keeps
    /// it across scene loads.
    /// </summary>
    private static LevelLoader instance = null;
    public static LevelLoader get {
        get {
            if (instance == null) {
                instance = Instantiate(Resources.Load("Standard/Instantiated/LevelLoader", typeof(LevelLoader))) as LevelLoader;
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public void Load(string levelName) {
        Load(levelName, null);
    }

    /// <summary>
    /// An empty name is rejected. The index is reset to -1 so that DoLoad loads by name.
    /// </summary>
    public void Load(string levelName, Texture2D background) {
        if (levelName != string.Empty) {
            this.levelName = levelName;
            levelIndex = -1;
            this.background = background;
            StartCoroutine(DoLoad());
        } else {
            Debug.LogError("Cannot load a level without a level name");
        }
    }

    /// <summary>
    /// Scene.None becomes an empty name and is rejected. Any other value loads the scene named like
    /// the enum member.
    /// </summary>
    public void Load(Scene level) {
        Load(level == Scene.None ? string.Empty : level.ToString());
    }

    /// <summary>
    /// Reuses the stored background, which is whatever the last call or SetBackground left there.
    /// OnLevelWasLoaded clears it to null.
    /// </summary>
    public void Load(int levelIndex) {
        Load(levelIndex, background);
    }

    /// <summary>
    /// Valid indices run from 0 to levelCount - 1. For example, with 5 levels the index 5 logs an
    /// error.
    /// </summary>
    public void Load(int levelIndex, Texture2D background) {
        if (levelIndex > -1 && levelIndex < Application.levelCount) {
            levelName = string.Empty;
            this.levelIndex = levelIndex;
            this.background = background;
            StartCoroutine(DoLoad());
        } else {
            Debug.LogError("Cannot load a level when the level index is out of bounds: " + levelIndex);
        }
    }

    /// <summary>
    /// previousLevelIndex is set only in DoLoad, so it stays -1 until one load has happened.
    /// </summary>
    public void LoadPreviously() {
        if (previousLevelIndex != -1) {
            Load(previousLevelIndex);
        } else {
            Debug.LogWarning("No previous level has been loaded");
        }
    }

    private IEnumerator DoLoad() {
        loading = true;
        while (GUIController.get.waitingForUser) {
            yield return 0;
        }

        showGUI = true;
        GameController.get.PauseGame();

        // Setting stopFade for one frame makes a running Fade, such as a fade-in from the last
        // load, snap to its target and exit. It is cleared again before the fade-out starts, or
        // that fade would end at once.
        stopFade = true;
        yield return 0;
        stopFade = false;

        // Yielding on the fade-out coroutine delays the scene load until the volume reaches 0.
        // Fade is started by name so that StopCoroutine("Fade") can end it.
        yield return StartCoroutine("Fade", FadeType.FADE_OUT);
        GameController.get.UnpauseGame();

        // Application.loadedLevel is still the scene being left at this point.
        previousLevelIndex = Application.loadedLevel;
        if (levelName != string.Empty) // Always prefer a level name over a index
            Application.LoadLevel(levelName);
        else
            Application.LoadLevel(levelIndex);
    }

    public void SetBackground(Texture2D background) {
        this.background = background;
    }

    /// <summary>
    /// Runs after a scene loads. It stops any fade and starts the fade-in back to
    /// originalMasterVolume.
    /// </summary>
    private void OnLevelWasLoaded(int index) {
        loading = false;
        showGUI = false;
        background = null;

        StopCoroutine("Fade");
        StartCoroutine("Fade", FadeType.FADE_IN);
    }

    /// <summary>
    /// Uses real time, so Time.timeScale does not slow the fade. A fade-out first saves the current
    /// volume for the later fade-in. For example, with fadeDuration 2 and a volume of 0.8, the
    /// volume after 0.5 s is Lerp(0.8, 0, 0.25) = 0.6. A duration of 0 or less jumps straight to
    /// the target.
    /// </summary>
    private IEnumerator Fade(FadeType fadeType) {
        fading = true;
        if (fadeType == FadeType.FADE_OUT) {
            originalMasterVolume = AudioController.get.masterVolume;
        }
        float duration = fadeDuration;
        float startTime = Time.realtimeSinceStartup;
        float startValue = AudioController.get.masterVolume;
        float targetValue = fadeType == FadeType.FADE_IN ? originalMasterVolume : 0f;
        while (true) {
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            AudioController.get.masterVolume = duration > 0 ? Mathf.Lerp(startValue, targetValue, elapsedTime / duration) : targetValue;
            if (elapsedTime > duration || stopFade) {
                AudioController.get.masterVolume = targetValue;
                break;
            }
            yield return 0;
        }
        fading = false;
    }

    /// <summary>
    /// Depth -101 places the overlay above GUI drawn at higher depths. The default background is
    /// scaled and cropped, and an optional background is drawn over it scaled to fit. The text from
    /// Local.STR["Loading"] sits at the bottom right, 15 px from the right edge and 10 px from the
    /// bottom.
    /// </summary>
    public void OnGUI() {
        if (showGUI) {
            Rect screenRect = CameraController.get.screenRect;

            GUI.depth = -101;
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.font = font;
            GUI.BeginGroup(screenRect);
            if (defaultBackground) {
                GUI.DrawTexture(CameraController.get.normalizedScreenRect, defaultBackground, ScaleMode.ScaleAndCrop);
            }
            if (background) {
                GUI.DrawTexture(CameraController.get.normalizedScreenRect, background, ScaleMode.ScaleToFit);
            }

            GUILayout.BeginArea(CameraController.get.normalizedScreenRect);
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(Local.STR["Loading"] + "...", GUIUtilities.SetStretchWidthHeight(style, false, false));
            GUILayout.Space(15);
            GUILayout.EndHorizontal();
            GUILayout.Space(10);
            GUILayout.EndArea();

            GUI.EndGroup();
        }
    }
}
