/*
 * Plays Level4, Level5 and Level6 through the Play helpers and checks which answers make Check
 * shake the camera and what progress follows. Each right answer is worked out from the scene: the
 * fixed train's length picks the Level4 colour, and the rod lengths on each side of a sign row
 * pick the Level5 sign and the Level6 rod.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFourToSixTests
{
    private static int trainLength() { return Play.rods(false).Sum(r => r.length); }

    /// <summary>
    /// Only clones at y = 6 count, so a sign moved to another height drops out of later calls.
    /// </summary>
    private static List<GameObject> signs(string name)
    {
        return Play.named(name + "(Clone)").Where(s => s.transform.position.y == 6).ToList();
    }

    private static int length(int row, bool left)
    {
        // Sums one row's lengths left of x = -1 or right of x = 0, so a rod at -1 or 0 counts on
        // neither side; rods at x -5 (length 3) and 1 (length 5) give left 3 and right 5.
        return Object.FindObjectsOfType<Rectangle>().Where(r => r.D.y == row && (left ? r.D.x < -1 : r.D.x > 0)).Sum(r => r.length);
    }

    [Fact]
    public void levelFourIsSolvedByPickingTheRodAsLongAsTheTrain()
    {
        Play.load("Level4", 4);
        int width = trainLength();
        Assert.False(Play.clickable("Reset"));
        Assert.True(Play.shakes("Check"));
        // A colour one longer than the train is wrong, so it shakes and the single empty target of
        // that width stays.
        Assert.True(Play.shakes("Colour" + (width + 1)));
        Assert.Single(Play.named("emptyTargetRec" + width + "(Clone)"));

        Assert.False(Play.shakes("Colour" + width));
        Assert.Empty(Play.named("emptyTargetRec" + width + "(Clone)"));
        Assert.Contains(Play.named(width + "x1(Clone)"), rod => rod.transform.position.y == -2);
        Assert.False(Play.shakes("Check"));
        Assert.Equal(2, SaveLoadSystem.Load().exercise);
        Assert.Equal(3, trainLength());
    }

    [Fact]
    public void levelFourOffersResetFromExerciseFourAndEndsInMidSceneTwoOrInAReplayTheMenu()
    {
        Play.load("Level4", 4, 4);
        int width = trainLength();
        Play.click("Reset");
        Assert.NotEqual(width, trainLength());

        Play.load("Level4", 4, 12);
        Assert.True(Play.clickable("Reset"));
        Play.click("Colour" + trainLength());
        Play.checkLeadsTo("MidScene2");
        Assert.Equal(5, SaveLoadSystem.Load().level);

        // At level 7 with a replayed count of 12, solving goes to the Menu and sets level 4's
        // count back to 1.
        Play.load("Level4", 7, 1, 12);
        Play.click("Colour" + trainLength());
        Play.checkLeadsTo("Menu");
        Assert.Equal(1, LevelSystem.Instance.innerDict[4]);
    }

    [Fact]
    public void levelFiveIsSolvedByTheRightSignInEveryContainer()
    {
        Play.load("Level5", 7, 1, 4);
        Assert.True(Play.shakes("Check"));

        List<GameObject> containers = Play.named("signContainer(Clone)");
        Assert.Equal(2, containers.Count);
        int[] rows = containers.Select(c => (int)c.transform.position.y).ToArray();
        string[] right = rows.Select(row => length(row, true).CompareTo(length(row, false)))
            .Select(order => order < 0 ? "less" : order > 0 ? "more" : "equal").ToArray();

        // Picks a sign sure to differ from the first row's answer: "less" when that answer is
        // "equal", else "equal".
        GameObject wrong = signs(right[0] == "equal" ? "less" : "equal")[0];
        Play.drag(wrong.transform, -1, rows[0]);
        Assert.True(Play.shakes("Check"));
        Play.drag(wrong.transform, 13, 8);
        for (int i = 0; i < rows.Length; i++)
            Play.drag(signs(right[i])[0].transform, -1, rows[i]);
        Assert.False(Play.shakes("Check"));
        // Replaying level 5 from level 7 keeps exercise 1 and raises its count from 4 to 5.
        Assert.Equal((1, 5), (LevelSystem.Instance.exercise, LevelSystem.Instance.innerDict[5]));
    }

    [Fact]
    public void levelSixIsSolvedByStockRodsThatMakeEachSignHoldWithWholeTrains()
    {
        int row, left, right;
        do
        {
            Play.load("Level6", 6);
            row = (int)Play.named("signContainer(Clone)")[0].transform.position.y;
            left = length(row, true);
            right = length(row, false);
        } while (left == right);
        Assert.Single(Play.named("equal(Clone)"));

        // copies of a length lie on one another: the last one made is on top
        Rectangle rod = Play.rods(true).Last(r => r.length == System.Math.Abs(left - right));
        // Assumes the left train ends at x = -2 and the right one starts at 1; with left 3, right
        // 5 and a rod of 2, x = -2 - 3 - 2 = -7, ending where the left train begins.
        int x = left < right ? -2 - left - rod.length : 1 + right;
        // One cell off leaves a gap, so Check must still shake.
        Play.drag(rod, left < right ? x - 1 : x + 1, row);
        Assert.True(Play.shakes("Check"));

        Play.drag(rod, x, row);
        Assert.False(Play.shakes("Check"));
        Assert.Equal(2, LevelSystem.Instance.exercise);
    }
}
