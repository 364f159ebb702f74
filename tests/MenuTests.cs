/*
 * Drives the Menu scene through the Play helpers. The tests cover which level buttons are locked
 * for a given progress, which scene each button opens, and the Reset question. They also check how
 * progress stored by LevelSystem.SaveGame is read back by SaveLoadSystem.Load when Menu is
 * clicked, including a save file holding the wrong type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    private static void assertUnlocked(int upTo)
    {
        // For levels 1 to 6, a button is clickable exactly when its level is at most upTo, and a
        // single Lock object is shown otherwise.
        for (int i = 1; i <= 6; i++)
        {
            Assert.Equal(i <= upTo, Play.clickable("Level" + i));
            Assert.Equal(i > upTo, Play.named("Lock" + i).Count == 1);
        }
    }

    [Fact]
    public void menuUnlocksTheLevelsUpToTheSavedOne()
    {
        Play.start();
        assertUnlocked(1);

        LevelSystem.Instance.level = 4;
        LevelSystem.Instance.SaveGame();
        // Memory is set back to 1 so that the 4 seen after clicking Menu can only come from the
        // save.
        LevelSystem.Instance.level = 1;
        Play.click("Menu");
        Assert.Equal(4, LevelSystem.Instance.level);
        assertUnlocked(4);
    }

    [Fact]
    public void aLevelBelowTheReachedGroupOpensThroughItsMidScene()
    {
        Play.start(4);
        // At level 4, an earlier level goes through MidScene1 first, while Level4 itself opens
        // directly.
        Play.click("Level2");
        Assert.Equal("MidScene1", Play.scene);
        Play.click("Level2");
        Assert.Equal("Level2", Play.scene);
        Play.click("Menu");
        Play.click("Level4");
        Assert.Equal("Level4", Play.scene);

        for (int level = 5; level <= 7; level++)
        {
            Play.start(level);
            Play.click("Level" + (level - 1));
            // Level 5 sends Level4 to MidScene2, up to level 7 sending Level6 to MidScene4.
            Assert.Equal("MidScene" + (level - 3), Play.scene);
            Play.click("Level" + (level - 1));
            Assert.Equal("Level" + (level - 1), Play.scene);
        }

        for (int i = 1; i <= 4; i++)
        {
            Play.start();
            Play.click("Editor" + i);
            Assert.Equal("Editor" + i, Play.scene);
        }
    }

    [Fact]
    public void resetAsksFirstThenStartsAgainFromTheFirstLevel()
    {
        Play.start(5, 3, 4);
        Play.click("Reset");
        Assert.NotEqual("", Play.named("Question")[0].GetComponent<Text>().text);
        // While the question is shown, the level buttons cannot be clicked.
        Assert.False(Play.clickable("Level1"));
        Play.click("No");
        Assert.Empty(Play.named("Question"));
        Assert.True(Play.clickable("Level5"));

        Play.click("Reset");
        Play.click("Yes");
        Assert.Empty(Play.named("Question"));
        assertUnlocked(1);
        GameData saved = SaveLoadSystem.Load();
        Assert.Equal((1, 1), (saved.level, saved.exercise));
        // Yes saves level 1, exercise 1 and a count of 1 for every level.
        Assert.All(saved.innerDict.Values, count => Assert.Equal(1, count));

        Play.click("Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void savedProgressIsWhatTheMenuLoadsAtTheNextStart()
    {
        Play.start();
        // A fresh save folder has no file yet, so Load returns null.
        Assert.Null(SaveLoadSystem.Load());
        LevelSystem.Instance.level = 3;
        LevelSystem.Instance.exercise = 2;
        LevelSystem.Instance.innerDict[1] = 5;
        LevelSystem.Instance.SaveGame();
        LevelSystem.Instance.level = LevelSystem.Instance.exercise = 1;
        LevelSystem.Instance.innerDict = null;

        Play.click("Menu");
        Assert.Equal((3, 2, 5), (LevelSystem.Instance.level, LevelSystem.Instance.exercise, LevelSystem.Instance.innerDict[1]));
    }

    [Fact]
    public void aSaveHoldingAnotherTypeIsRefusedAndTheDefaultsStay()
    {
        Play.start();
        using (FileStream stream = new FileStream(Application.persistentDataPath + "/saves.lorrevex", FileMode.Create))
            new BinaryFormatter().Serialize(stream, new Version(4, 4));
        Assert.Throws<SerializationException>(() => SaveLoadSystem.Load());

        Play.click("Menu");
        Assert.Equal(1, LevelSystem.Instance.level);
        assertUnlocked(1);
    }
}
