// Plays the game as the example hosts it: the example's prefabs, scenes and commands, a save folder
// of each test's own, and progress set as a save would leave it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // A new start with no save file: the Menu opens with the given progress in memory.
    public static void start(int level = 1, int exercise = 1, int replayed = 1)
    {
        LevelSystem.Instance.level = level;
        LevelSystem.Instance.exercise = exercise;
        LevelSystem.Instance.innerDict = new Dictionary<int, int>();
        for (int i = 1; i <= 6; i++)
            LevelSystem.Instance.innerDict[i] = replayed;
        Commands.output = TextWriter.Null;
        Commands.start(Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName()));
    }

    public static void load(string scene, int level = 1, int exercise = 1, int replayed = 1)
    {
        start(level, exercise, replayed);
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static string scene { get { return SceneManager.GetActiveScene().name; } }

    public static List<Rectangle> rods(bool movable)
    {
        return Object.FindObjectsOfType<Rectangle>().Where(r => r.fixedmovement != movable).ToList();
    }

    public static List<GameObject> named(string name)
    {
        return Object.FindObjectsOfType<GameObject>().Where(go => go.name == name).ToList();
    }

    // Drags the rod by its middle so that its top-left corner lands on (x, y).
    public static void drag(Component thing, float x, float y)
    {
        Vector3 from = thing.transform.position;
        Commands.drag(from.x + 0.5f, from.y - 0.5f, x + 0.5f, y - 0.5f);
        Engine.Frame();
    }

    public static void click(string name) { Commands.run("click " + name); }

    public static bool clickable(string name)
    {
        return named(name).Any(go => go.GetComponent<UnityEngine.UI.Button>() is var b && b.enabled && b.interactable);
    }

    // A right answer fades, then loads the scene.
    public static void checkLeadsTo(string scene)
    {
        click("Check");
        Assert.Single(named("Fade(Clone)"));
        Commands.wait(2.5f);
        Assert.Equal(scene, Play.scene);
    }

    // Clicks the button and tells whether the camera shook.
    public static bool shakes(string button)
    {
        click(button);
        bool moved = Camera.main.transform.position.x != 0 || Camera.main.transform.position.y != 0;
        Commands.wait(0.5f);
        return moved;
    }

    // Each choice of rods whose lengths add up to sum.
    public static IEnumerable<List<Rectangle>> adding(List<Rectangle> rods, int sum)
    {
        if (sum == 0)
            yield return new List<Rectangle>();
        for (int i = 0; i < rods.Count && sum > 0; i++)
            if (rods[i].length <= sum)
                foreach (List<Rectangle> rest in adding(rods.Skip(i + 1).ToList(), sum - rods[i].length))
                    yield return rest.Prepend(rods[i]).ToList();
    }

    // Splits all the rods into trains of length sum, or null when they can't be.
    public static List<List<Rectangle>> split(List<Rectangle> rods, int sum)
    {
        if (rods.Count == 0)
            return new List<List<Rectangle>>();
        foreach (List<Rectangle> train in adding(rods, sum))
        {
            List<List<Rectangle>> rest = split(rods.Except(train).ToList(), sum);
            if (rest != null)
                return rest.Prepend(train).ToList();
        }
        return null;
    }

    // Lays the rods end to end on row y from x.
    public static void lay(IEnumerable<Rectangle> rods, int x, int y)
    {
        foreach (Rectangle rod in rods.ToList())
        {
            drag(rod, x, y);
            x += rod.length;
        }
    }
}
