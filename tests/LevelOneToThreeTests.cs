/*
 * Plays Level1, Level2 and Level3 through the Play helpers. Play.adding and Play.split choose
 * stock rods whose lengths match the row of target cells or the fixed block, and Play.lay places
 * them end to end. Each test then checks whether Check shakes and which level, exercise, replay
 * count and progress bar follow.
 */
using System.Collections.Generic;
using System.Linq;
using Butterfly;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelOneToThreeTests
{
    private static List<GameObject> cells() { return Play.named("Target_Rec(Clone)"); }

    /// <summary>
    /// Left edge of the row of target cells, where a solution must begin.
    /// </summary>
    private static int firstCell() { return (int)cells().Min(c => c.transform.position.x); }

    private static float progress() { return Object.FindObjectsOfType<ProgressBar>()[0].GetComponent<Image>().fillAmount; }

    private static int modelLength() { return Play.rods(false).Sum(r => r.length); }

    [Fact]
    public void levelOneIsSolvedByRodsEndToEndFromTheFirstCell()
    {
        Play.load("Level1");
        // Exercise 1 fills 0.2 of the bar and exercise 2 fills 0.4.
        Assert.Equal(0.2f, progress());

        Play.lay(Play.adding(Play.rods(true), cells().Count).First(), firstCell(), 0);
        Assert.False(Play.shakes("Check"));

        Assert.Equal(2, LevelSystem.Instance.exercise);
        Assert.Equal(2, SaveLoadSystem.Load().exercise);
        Assert.Equal(0.4f, progress());
        // No movable rod is left on row 0 once the next exercise has begun.
        Assert.DoesNotContain(Play.rods(true), r => r.D.y == 0);
    }

    [Fact]
    public void levelOneShakesForAnEmptyRowALaterStartOrARodTooMany()
    {
        Play.load("Level1");
        Assert.True(Play.shakes("Check"));

        List<Rectangle> row = Play.adding(Play.rods(true), cells().Count).First();
        Play.lay(row, firstCell() + 1, 0);
        Assert.True(Play.shakes("Check"));

        Play.lay(row, firstCell(), 0);
        // The right row plus one more rod just past the last cell is too long and must shake.
        Play.lay(Play.rods(true).Except(row).Take(1), firstCell() + cells().Count, 0);
        Assert.True(Play.shakes("Check"));
        Assert.Equal(1, LevelSystem.Instance.exercise);
    }

    [Fact]
    public void theLastExerciseFadesIntoTheNextLevel()
    {
        // Exercise 5 is the last in Level1, so solving it fades into Level2 and saves level 2,
        // exercise 1.
        Play.load("Level1", 1, 5);
        Play.lay(Play.adding(Play.rods(true), cells().Count).First(), firstCell(), 0);
        Play.checkLeadsTo("Level2");
        Assert.Equal((2, 1), (SaveLoadSystem.Load().level, SaveLoadSystem.Load().exercise));
    }

    [Fact]
    public void aDroppedRodGoesBackFromAnotherRodOrTheWallsAndElseSnapsToCells()
    {
        Play.load("Level1");
        Rectangle rod = Play.rods(true)[0], other = Play.rods(true)[1];
        Vector3 start = rod.transform.position;
        // A drop on another rod and one at (20, 5) both send the rod back to where it started.
        Play.drag(rod, other.transform.position.x, other.transform.position.y);
        Assert.Equal(start, rod.transform.position);
        Play.drag(rod, 20, 5);
        Assert.Equal(start, rod.transform.position);

        // An off-grid drop at (-10.3, 4.2) snaps to the cell (-10, 4), and D follows.
        Play.drag(rod, -10.3f, 4.2f);
        Assert.Equal(new Vector3(-10, 4, 0), rod.transform.position);
        Assert.Equal(new Vector2Int(-10, 4), rod.D);
    }

    [Fact]
    public void levelOneRodsMoveAfterLevelTwoFixedItsBlock()
    {
        Play.load("Level2");
        int block = modelLength();
        Rectangle rod;
        // Reloads Level1 until its stock holds a rod as long as Level2's fixed block, then checks
        // that this rod can still be moved.
        do
        {
            SceneManager.LoadScene("Level1");
            Engine.Frame();
            rod = Object.FindObjectsOfType<Rectangle>().FirstOrDefault(r => r.length == block);
        } while (rod == null);
        Play.drag(rod, -10, 4);
        Assert.Equal(new Vector3(-10, 4, 0), rod.transform.position);
    }

    [Fact]
    public void levelTwoIsSolvedByTwoOrMoreRodsOnTheRailAsLongAsTheBlock()
    {
        Play.load("Level2", 3);
        Rectangle rod = Play.rods(true)[0];
        Vector3 start = rod.transform.position;
        Play.drag(rod, 14, 0);
        Assert.Equal(start, rod.transform.position);

        List<Rectangle> row = Play.adding(Play.rods(true), modelLength()).First(r => r.Count > 1);
        Play.lay(row.Skip(1), -5, 0);
        Assert.True(Play.shakes("Check"));
        // The rest laid from -5 is one rod short and shakes; the first rod placed right before
        // them completes the train.
        Play.lay(row.Take(1), -5 - row[0].length, 0);
        Assert.False(Play.shakes("Check"));
        // Replaying level 2 at level 3 leaves exercise 1 and raises level 2's count from 1 to 2.
        Assert.Equal((3, 1, 2), (LevelSystem.Instance.level, LevelSystem.Instance.exercise, LevelSystem.Instance.innerDict[2]));
    }

    [Fact]
    public void levelThreeIsSolvedByFillingEachRailAndAReplayEndsInTheMenu()
    {
        Play.load("Level3", 4, 1, 5);
        // Splits every stock rod into trains as long as the block; the first three fill the rails
        // at rows 2, 0 and -2.
        List<List<Rectangle>> trains = Play.split(Play.rods(true), modelLength());
        Play.lay(trains[0], -5, 2);
        Play.lay(trains[1], -5, 0);
        Assert.True(Play.shakes("Check"));

        Play.lay(trains[2], -5, -2);
        // With a replayed count of 5, finishing Level3 goes to the Menu and sets level 3's count
        // back to 1.
        Play.checkLeadsTo("Menu");
        Assert.Equal(1, LevelSystem.Instance.innerDict[3]);
    }
}
