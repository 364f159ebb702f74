/*
 * xUnit tests that drive the Editor1 to Editor4 scenes and the guide through the Play and Commands
 * helpers and Engine.Frame, asserting on the input panel's colour, counters, clickable or shaking
 * buttons and objects found by name. Each editor test builds rods or presses buttons, presses
 * Check until Play.scene names the matching exercise, then solves that exercise and calls
 * Play.checkLeadsTo with the editor's scene name. Rods are picked from Play.rods by length and by
 * D.y, and build lays them end to end from x = -3. Engine keeps its state in static fields, so all
 * tests share it, and each test begins with Play.load.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// The panel's Image colour is compared with these by exact value, channel by channel, so 255
    /// stays 255 here and is not read as 1.
    /// </summary>
    private static readonly Color green = new Color(0, 255, 0, 0.45f), red = new Color(255, 0, 0, 0.5f);

    // the top one of the stock's copies of that length
    private static Rectangle stock(int length) { return Play.rods(true).Last(r => r.length == length && r.D.y > 0); }

    private static Color panel() { return Play.named("InputPanel")[0].GetComponent<Image>().color; }

    private static string text(string name) { return Play.named(name)[0].GetComponent<Text>().text; }

    // lays stock rods of these lengths end to end in the panel from x = -3
    private static void build(params int[] lengths)
    {
        // Each rod starts where the previous one ends: build(10, 4) drops the 10-rod at x = -3 and
        // the 4-rod at x = 7.
        int x = -3;
        foreach (int length in lengths)
        {
            Play.drag(stock(length), x, -4);
            x += length;
        }
    }

    [Fact]
    public void editorOneBuildsRowsThatItsExerciseRebuildsFromTheScatteredRods()
    {
        Play.load("Editor1");
        Play.drag(stock(3), -3, -4);
        Play.drag(stock(2), 1, -4);
        // With the 3-rod at x = -3 and a 2-rod at x = 1 the panel is red; once a 2-rod with D.y of
        // -4 is dragged to x = 0 it must be green.
        Assert.Equal(red, panel());
        Play.drag(Play.rods(true).Last(r => r.length == 2 && r.D.y == -4), 0, -4);
        Assert.Equal(green, panel());

        Play.click("Check");
        Commands.wait(0.3f);
        Assert.Equal("1", text("Counter"));
        Play.click("UpButton");
        Play.click("UpButton");
        Play.click("UpButton");
        Assert.Equal("3", text("Counter"));
        Play.click("DownButton");
        Assert.Equal(80, Play.named("Target_Rail(Clone)").Count);

        Play.click("Check");
        Assert.True(Play.clickable("Plus4"));
        Assert.False(Play.clickable("Plus5"));
        Play.click("Plus3");
        Assert.True(Play.shakes("Plus4"));
        Play.click("Reset");
        Assert.True(Play.shakes("Undo"));
        Assert.Equal("0", text("RecCounter_3"));
        for (int i = 0; i < 10; i++)
            Play.click("Plus1");
        Assert.False(Play.clickable("Plus1"));
        Play.click("Reset");
        Assert.True(Play.clickable("Plus1"));
        foreach (int length in new[] { 3, 2, 4 })
            Play.click("Plus" + length);
        // 3 + 2 + 4 = 9 is refused with a shake; after Undo takes the 4 back, Plus4 and Plus1 give
        // 3 + 2 + 4 + 1 = 10, which Check accepts.
        Assert.True(Play.shakes("Check"));
        Play.click("Undo");
        Assert.Equal("0", text("RecCounter_4"));
        Play.click("Plus4");
        Play.click("Plus1");
        Assert.Equal("1", text("RecCounter_1"));
        Play.click("Check");

        Assert.Equal("Editor1Exercise", Play.scene);
        Assert.Equal(new[] { 3, 2 }, Play.rods(false).Select(r => r.length));
        Assert.Equal(3, Play.rods(false)[0].D.y);
        Object.FindObjectsOfType<Editor1Exercise>()[0].reset();
        // One frame runs after reset so that any Destroy it queued takes effect before the
        // Blockade copies are read.
        Engine.Frame();
        Assert.Equal(new[] { -1f, 1f }, Play.named("Blockade(Clone)").Select(b => b.transform.position.y).Distinct().Order());
        Play.click("Reorganize");
        List<List<Rectangle>> trains = Play.split(Play.rods(true), 5);
        // The two trains are laid at y = 1 and y = -1, the Blockade heights asserted above, and
        // Check shakes until both are in place.
        Play.lay(trains[0], -3, 1);
        Assert.True(Play.shakes("Check"));
        Play.lay(trains[1], -3, -1);
        Play.checkLeadsTo("Editor1");
    }

    [Fact]
    public void editorTwoBuildsATrainWhoseRodTheExercisePicks()
    {
        Play.load("Editor2");
        build(1);
        Assert.Equal(red, panel());
        Assert.Single(Play.named("moreThan1"));
        Play.drag(stock(3), -2, -4);
        Assert.Equal(green, panel());
        Play.drag(stock(9), 1, -4);
        Assert.Single(Play.named("lessOrEqual10"));
        // Dragging the 9-rod out to (-10, 6) leaves the 1 and 3 that the exercise then shows.
        Play.drag(Play.rods(true).Last(r => r.D.y == -4 && r.length == 9), -10, 6);
        Play.click("Check");

        Assert.Equal("Editor2Exercise", Play.scene);
        Assert.Equal(new[] { 1, 3 }, Play.rods(false).Select(r => r.length));
        Assert.True(Play.shakes("Colour5"));
        Play.click("Colour4");
        Assert.Single(Play.named("4x1(Clone)"));
        Play.checkLeadsTo("Editor2");
    }

    [Fact]
    public void editorThreeBuildsTwoTrainsThatTheExerciseCompares()
    {
        Play.load("Editor3");
        build(10, 4);
        Assert.Single(Play.named("lessOrEqual13"));
        // 10 + 4 = 14 here, and Check shakes; with the 10-rod dragged out, Check is accepted and
        // rightSide appears.
        Assert.True(Play.shakes("Check"));
        Play.drag(Play.rods(true).Last(r => r.D.y == -4 && r.length == 10), -14, 6);
        Play.click("Check");
        Assert.Single(Play.named("rightSide"));
        // the panel reaches the screen walls
        Play.drag(stock(2), -15, -7);
        Play.drag(stock(3), -13, -7);
        Play.click("Check");
        // A scene asked for through SceneManager.LoadScene is built only at the start of the next
        // frame, so one more frame runs before Play.scene is read.
        Engine.Frame();

        Assert.Equal("Editor3Exercise", Play.scene);
        Assert.Equal(new[] { 4, 2, 3 }, Play.rods(false).Select(r => r.length));
        Play.drag(Play.named("more(Clone)")[0].transform, -1, 0);
        // The more sign at (-1, 0) is refused with a shake; it is moved away to (10, 4) and less
        // takes that spot, which checkLeadsTo accepts.
        Assert.True(Play.shakes("Check"));
        Play.drag(Play.named("more(Clone)")[0].transform, 10, 4);
        Play.drag(Play.named("less(Clone)")[0].transform, -1, 0);
        Play.checkLeadsTo("Editor3");
    }

    [Fact]
    public void editorFourBuildsTrainsThatTheExerciseCompletesForTheSign()
    {
        Play.load("Editor4");
        // Check shakes until a sign is chosen; once equal is clicked and checked, the equal object
        // is gone.
        Assert.True(Play.shakes("Check"));
        Play.click("equal");
        Play.click("Check");
        Assert.Empty(Play.named("equal"));
        build(3);
        Play.click("Check");
        build(5);
        Play.click("Check");
        Engine.Frame();

        Assert.Equal("Editor4Exercise", Play.scene);
        Assert.Equal(new[] { 3, 5 }, Play.rods(false).Select(r => r.length));
        Assert.True(Play.shakes("Check"));
        // The exercise shows 3 and 5, and a 2-rod laid at (-7, 2) makes 3 + 2 = 5 before Check is
        // pressed.
        Play.drag(Play.rods(true).Last(r => r.length == 2), -7, 2);
        Play.checkLeadsTo("Editor4");
    }

    [Fact]
    public void theGuidePlaysTheScenesClipUntilItEndsOrIsClicked()
    {
        Play.load("Editor1");
        // The guide exists only while its clip plays: Info gives way to TrainGuy, and after 3.5
        // seconds TrainGuy is gone and Info is back.
        Assert.Empty(Play.named("TrainGuy"));
        Play.click("Info");
        Assert.Empty(Play.named("Info"));
        AudioSource audio = Play.named("TrainGuy")[0].GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        Assert.Equal("guide1", audio.clip.name);
        Commands.wait(3.5f);
        Assert.Empty(Play.named("TrainGuy"));
        Assert.Single(Play.named("Info"));

        Play.load("Editor4");
        Play.click("less");
        Play.click("Check");
        Play.click("Info");
        audio = Play.named("TrainGuy")[0].GetComponent<AudioSource>();
        // Editor4, after a sign is checked, plays guide2 where Editor1 played guide1.
        Assert.Equal("guide2", audio.clip.name);
        Play.click("TrainGuy");
        // audio still refers to the component taken before the click, so it can be read after
        // TrainGuy is removed.
        Assert.False(audio.isPlaying);
        Assert.Empty(Play.named("TrainGuy"));
        Assert.Single(Play.named("Info"));
    }
}
