// The host program: registers the prefabs and scenes, starts in the Menu scene, then reads one
// command a line from standard input (show, click NAME, drag X1 Y1 X2 Y2, wait S) until the input
// ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public static TextWriter output = Console.Out;

    public static void Main()
    {
        start(Path.Combine(AppContext.BaseDirectory, "save"));
        string line;
        // Engine.quit is tested before each read, so once the game quits no further line is taken;
        // a null from ReadLine means standard input has ended.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            run(line);
    }

    // Saved progress goes to saveFolder.
    public static void start(string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Prefabs.register();
        Scenes.register();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    public static void run(string line)
    {
        // Runs of spaces give no empty words, so "  click   Quit " reads as click and Quit; a
        // blank line returns here and runs no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Each word after the command is parsed with the invariant culture, so "wait 1.5" means
        // 1.5 on any machine; one word that fails, as in "drag 1 2 x 4", makes allNumbers false
        // and the usage line is printed.
        float[] numbers = new float[words.Length - 1];
        bool allNumbers = true;
        for (int i = 1; i < words.Length; i++)
            allNumbers &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]);

        if (words[0] == "show" && words.Length == 1)
            show();
        else if (words[0] == "click" && words.Length == 2)
            click(words[1]);
        else if (words[0] == "drag" && words.Length == 5 && allNumbers)
            drag(numbers[0], numbers[1], numbers[2], numbers[3]);
        else if (words[0] == "wait" && words.Length == 2 && allNumbers)
            wait(numbers[0]);
        else
            output.WriteLine("Commands: show | click NAME | drag X1 Y1 X2 Y2 | wait SECONDS");
        // A frame runs after every non-blank line, a usage line included; drag and wait count on
        // it for their last frame.
        Engine.Frame();
    }

    // The scene's name, then each active object with what it shows.
    public static void show()
    {
        output.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            string line = go.name + " (" + number(go.transform.position.x) + ", " + number(go.transform.position.y) + ")";
            Text text = go.GetComponent<Text>();
            if (text != null)
                line += " text \"" + text.text + "\"";
            Image image = go.GetComponent<Image>();
            if (image != null)
                line += " colour " + image.color + " fill " + number(image.fillAmount);
            Button button = go.GetComponent<Button>();
            if (button != null)
                line += clickable(button) ? " clickable" : " not clickable";
            output.WriteLine(line);
        }
    }

    public static void click(string name)
    {
        // The first button with that name that is also clickable is pressed; a same-named button
        // that is disabled or not interactable is passed over.
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (button.name == name && clickable(button))
            {
                // An exception from a listener is logged rather than thrown, so one failing call
                // does not end the command loop; the method still returns, as the button was
                // found.
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                return;
            }
        }
        output.WriteLine("No clickable button named " + name);
    }

    // Presses the mouse at (x1, y1), moves it to (x2, y2) and releases it there, a frame each.
    public static void drag(float x1, float y1, float x2, float y2)
    {
        Engine.MouseDown(new Vector2(x1, y1));
        Engine.Frame();
        Engine.MouseMove(new Vector2(x2, y2));
        Engine.Frame();
        Engine.MouseUp(new Vector2(x2, y2));
    }

    public static void wait(float seconds)
    {
        // Frames are counted by their delta time: were deltaTime 0.5 and seconds 2, time takes
        // 0.5, 1 and 1.5, so three frames run here and run's own frame makes the fourth; a wait no
        // longer than one frame runs none here.
        for (float time = Time.deltaTime; time < seconds; time += Time.deltaTime)
            Engine.Frame();
    }

    private static bool clickable(Button button)
    {
        return button.enabled && button.interactable;
    }

    private static string number(float value)
    {
        // At most two decimals, trailing zeros dropped: 2f gives "2", -4.5f gives "-4.5" and
        // 0.333f gives "0.33".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
