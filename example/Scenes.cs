// The scenes the game loads, built in code as the engine's editor would hold them: each script with
// its public fields wired, a main camera with CameraShake and Collider, and the buttons wired to
// their calls. The view is 32 x 18 world units around the origin.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Butterfly;

public static class Scenes
{
    /// <summary>
    /// Same order as the sign buttons that editor4 lays out: equal at x = -2, less at 0, more at 2.
    /// </summary>
    private static readonly string[] signs = { "equal", "less", "more" };

    public static void register()
    {
        // All five share one builder, so each MidScene is laid out as the Menu.
        foreach (string name in new[] { "Menu", "MidScene1", "MidScene2", "MidScene3", "MidScene4" })
            Engine.AddScene(name, menu);
        // The first argument is the markers' row: -2 for Level1, 0 for Levels 2 and 3, 3 for
        // Level5 and 4 for Level6, whose left marker also moves to x = -14; each Check button
        // calls validateLevel.
        Engine.AddScene("Level1", () => check(level<LevelOne>(-2).validateLevel));
        Engine.AddScene("Level2", () => check(level<LevelTwo>(0).validateLevel));
        Engine.AddScene("Level3", () => check(level<LevelThree>(0).validateLevel));
        Engine.AddScene("Level4", level4);
        Engine.AddScene("Level5", () => check(level<LevelFive>(3).validateLevel));
        Engine.AddScene("Level6", () => check(level<LevelSix>(4, -14).validateLevel));
        Engine.AddScene("Editor1", editor1);
        Engine.AddScene("Editor1Exercise", () =>
        {
            Editor1Exercise exercise = level<Editor1Exercise>(0);
            check(exercise.validateLevel);
            button("Reorganize", 10, -8, exercise.reorganize);
        });
        Engine.AddScene("Editor2", editor2);
        Engine.AddScene("Editor2Exercise", () =>
        {
            Editor2Exercise exercise = level<Editor2Exercise>(0);
            check(exercise.validateLevel);
            colours(exercise.pickColour);
        });
        Engine.AddScene("Editor3", editor3);
        Engine.AddScene("Editor3Exercise", () => check(level<Editor3Exercise>(3).validateLevel));
        Engine.AddScene("Editor4", editor4);
        Engine.AddScene("Editor4Exercise", () => check(level<Editor4Exercise>(4, -11).validateLevel));
    }

    private static void menu()
    {
        camera();
        GameObject go = make("MenuManager", 0, 0);
        Menu menu = go.AddComponent<Menu>();
        UnlockLevelButtonsMenu unlock = go.AddComponent<UnlockLevelButtonsMenu>();
        // Six level buttons on row 2 at x = -8, -4, 0, 4, 8 and 12, each with its lock one unit
        // above it.
        unlock.levelButtons = new Button[6];
        unlock.locks = new GameObject[6];
        for (int i = 1; i <= 6; i++)
        {
            // A fresh local per pass: the lambda captures it, whereas capturing i would give every
            // button the loop's last value, 7.
            string scene = "Level" + i;
            unlock.levelButtons[i - 1] = button(scene, -12 + 4 * i, 2, () => menu.LoadScene(scene)).GetComponent<Button>();
            unlock.locks[i - 1] = make("Lock" + i, -12 + 4 * i, 3);
            unlock.locks[i - 1].AddComponent<Image>();
        }
        for (int i = 1; i <= 4; i++)
        {
            string scene = "Editor" + i;
            button(scene, -10 + 4 * i, -2, () => menu.LoadScene(scene));
        }
        GameObject popup = make("Popup", 0, 0);
        PopupWindow window = popup.AddComponent<PopupWindow>();
        // Reset only opens the popup with its question; the reset itself waits for Yes.
        button("Reset", -4, -6, () => window.setUp("Do you really want to start again from the first level?"));
        button("Quit", 4, -6, menu.QuitGame);
        window.popupGO = popup;
        // Taken now, so it holds the 13 buttons made so far (Menu, six levels, four editors, Reset
        // and Quit) but not Yes and No, which are made later.
        window.buttons = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject);
        window.text = make("Question", 0, 1, popup).AddComponent<Text>();
        // approveReset is added first, by button, so it runs before the popup is cleared and the
        // level buttons are updated.
        button("Yes", -2, -1, menu.approveReset, popup).GetComponent<Button>().onClick.AddListener(() =>
        {
            window.resetApproval();
            unlock.unlockLevelButtons();
        });
        button("No", 2, -1, window.resetApproval, popup);
        menu.popupWindow = window;
    }

    // A level's or exercise's script with the fields that they name alike: the markers on row
    // markersY (left at x markerX, right at 14), the camera shake, the panel and the progress bar.
    private static T level<T>(int markersY, int markerX = -15) where T : Level, new()
    {
        CameraShake shake = camera();
        // The script's object is named after its type, such as LevelOne.
        T script = make(typeof(T).Name, 0, 0).AddComponent<T>();
        // the exercises of the editors show no progress
        if (typeof(T).Name.StartsWith("Level"))
        {
            GameObject bar = make("ProgressBar", 0, 8);
            bar.AddComponent<Image>();
            script.progressBar = bar.AddComponent<ProgressBar>();
        }
        // wire runs each factory only when the script declares that field, so a script without
        // targetRight gets no TargetRight object at all.
        wire(script, "cameraShake", () => shake);
        wire(script, "targetLeft", () => make("TargetLeft", markerX, markersY));
        wire(script, "targetRight", () => make("TargetRight", 14, markersY));
        wire(script, "inputPanel", () => make("InputPanel", -12, 0));
        return script;
    }

    private static void level4()
    {
        // Markers on row 3; Check at (14, -8), Reset at (10, -8) and the colour buttons along row
        // -8 to their left.
        LevelFour level = level<LevelFour>(3);
        check(level.validateLevel);
        colours(level.pickColour);
        level.resetButton = button("Reset", 10, -8, level.reset);
    }

    private static void editor1()
    {
        CameraShake shake = camera();
        // The counters come first: their Awake runs before the editor's, which hides them.
        RecCounter[] counters = new RecCounter[10];
        for (int i = 1; i <= 10; i++)
        {
            // length is a per-pass copy for the closure; the counters slot it reads is filled
            // before any click can come.
            int length = i;
            // Counter i stands at (13, 8 - i), so lengths 1 to 10 run from row 7 down to row -2,
            // each Plus button two units to its right and parented to it.
            GameObject go = make("RecCounter_" + i, 13, 8 - i);
            go.AddComponent<Text>().text = "0";
            counters[i - 1] = go.AddComponent<RecCounter>();
            counters[i - 1].plusButton = button("Plus" + i, 15, 8 - i, () => counters[length - 1].up(length), go).GetComponent<Button>();
        }
        // The total counter, with its Up and Down buttons one unit above and below it at x = 11.
        GameObject counterGO = make("Counter", 10, -7);
        Counter counter = counterGO.AddComponent<Counter>();
        counter.text = counterGO.AddComponent<Text>();
        button("UpButton", 11, -6, counter.up, counterGO);
        button("DownButton", 11, -8, counter.down, counterGO);

        Editor1 editor = make("Editor1", 0, 0).AddComponent<Editor1>();
        // Each counter gets the editor back, which exists only now that it has been made after
        // them.
        foreach (RecCounter c in counters)
            c.editor1 = editor;
        editor.cameraShake = shake;
        editor.counters = counters;
        editor.counter = counterGO;
        editor.inputPanel = panel();
        editor.targetLeft = make("TargetLeft", -15, 4);
        editor.resetButton = button("Reset", 6, -8, editor.resetRecsInTargets);
        editor.undoButton = button("Undo", 8, -8, editor.undo);
        editor.audioClips = clips(3);
        editor.trainGuy = guide();
        check(editor.validateAndSet);
    }

    private static void editor2()
    {
        Editor2 editor = editor<Editor2>("lessOrEqual10", "The train may be at most 10 long.");
        // Wired by name, so the hint is made only if Editor2 declares moreThan1.
        wire(editor, "moreThan1", () => hint("moreThan1", "Use more than one rod."));
        check(editor.validateAndContinue);
    }

    private static void editor3()
    {
        check(editor<Editor3>("lessOrEqual13", "A train may be at most 13 long.").validateAndSet);
    }

    private static void editor4()
    {
        Editor4 editor = editor<Editor4>("lessOrEqual12", "A train may be at most 12 long.");
        // These fields are set directly, so Editor4 declares them; the sign buttons become
        // children of esButtons on row -6.
        editor.mid = hint("mid", "Pick a sign.");
        editor.targetMidRec = make("TargetMidRec", -1, 6);
        editor.targetMidRec.AddComponent<Image>();
        editor.esButtons = make("Signs", 0, -6);
        for (int i = 0; i < signs.Length; i++)
        {
            string sign = signs[i];
            button(sign, -2 + 2 * i, -6, () => editor.inputSign(sign), editor.esButtons);
        }
        editor.audioClips = clips(2);
        editor.trainGuy = guide();
        check(editor.validateAndSet);
    }

    // An editor's script with the fields that the editors name alike: the camera shake, the panel,
    // the markers, the hint of its length limit and those of the two trains.
    private static T editor<T>(string limit, string limitText) where T : Editor, new()
    {
        CameraShake shake = camera();
        T editor = make(typeof(T).Name, 0, 0).AddComponent<T>();
        wire(editor, "cameraShake", () => shake);
        wire(editor, "inputPanel", panel);
        wire(editor, "targetLeft", () => make("TargetLeft", -15, 4));
        wire(editor, "targetRight", () => make("TargetRight", 14, 4));
        // The limit hint's field and object share one name, such as lessOrEqual10 for Editor2.
        wire(editor, limit, () => hint(limit, limitText));
        wire(editor, "leftSide", () => hint("leftSide", "Build the left train."));
        wire(editor, "rightSide", () => hint("rightSide", "Build the right train."));
        return editor;
    }

    // The main camera, and the Menu button that every scene has.
    private static CameraShake camera()
    {
        GameObject go = make("Main Camera", 0, 0);
        // z = -10 keeps the camera in front of objects at z = 0; size 9 makes the view 18 units
        // tall.
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<Camera>().orthographicSize = 9;
        CameraShake shake = go.AddComponent<CameraShake>();
        // blank full-screen placeholder for the fade
        shake.sprite = Engine.Asset(() =>
        {
            GameObject fade = new GameObject("Fade");
            fade.transform.localScale = new Vector3(32, 18, 1);
            fade.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
            return fade;
        });
        go.AddComponent<Collider>();
        // Every scene gets this Menu button at the top left, since each builder starts with
        // camera().
        button("Menu", -14, 8, () => SceneManager.LoadScene("Menu"));
        return shake;
    }

    // the guide, hidden, and the Info button that shows it
    private static TrainGuy guide()
    {
        // Made with no listener, since the guide whose playStop it calls does not exist yet; the
        // listener is added once the guide is built.
        GameObject info = button("Info", 14, 8, null);
        GameObject go = make("TrainGuy", 12, 6);
        TrainGuy guy = go.AddComponent<TrainGuy>();
        guy.audioSource = go.AddComponent<AudioSource>();
        guy.anim = go.AddComponent<Animator>();
        guy.parent = go;
        guy.infoButton = info;
        // Clicking the guide itself or the Info button both call playStop.
        go.AddComponent<Button>().onClick.AddListener(guy.playStop);
        info.GetComponent<Button>().onClick.AddListener(guy.playStop);
        // Hidden only after every field is wired.
        go.SetActive(false);
        return guy;
    }

    private static AudioClip[] clips(int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = new AudioClip("guide" + (i + 1), 3);
        return clips;
    }

    private static void colours(Action<int> pickColour)
    {
        for (int i = 1; i <= 10; i++)
        {
            int length = i;
            // Colour buttons 1 to 10 at x = -10 to 8 on row -8, each passing its length to
            // pickColour.
            button("Colour" + i, -12 + 2 * i, -8, () => pickColour(length));
        }
    }

    private static void check(Action validate)
    {
        button("Check", 14, -8, validate);
    }

    // the panel at the bottom, where rods laid below y = -2 count
    private static GameObject panel()
    {
        GameObject go = make("InputPanel", 0, -4.5f);
        go.AddComponent<Image>();
        return go;
    }

    private static GameObject hint(string name, string text)
    {
        GameObject go = make(name, 0, 7);
        go.AddComponent<Text>().text = text;
        go.SetActive(false);
        return go;
    }

    private static GameObject button(string name, float x, float y, Action click, GameObject parent = null)
    {
        GameObject go = make(name, x, y, parent);
        Button button = go.AddComponent<Button>();
        // A null click leaves the button with no listener, as guide() needs for Info.
        if (click != null)
            button.onClick.AddListener(click);
        return go;
    }

    private static GameObject make(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        // Parent is set first and position after, so the given x and y are world coordinates:
        // Plus1 stays at (15, 7) though its parent is at (13, 7).
        go.transform.position = new Vector2(x, y);
        return go;
    }

    // sets the script's field of that name, where it has one, as the editor's inspector would
    private static void wire(object script, string field, Func<object> value)
    {
        // GetField with no flags finds public fields only; a field that is private or absent is
        // skipped silently, and its value factory is never called.
        FieldInfo info = script.GetType().GetField(field);
        if (info != null)
            info.SetValue(script, value());
    }
}
