using System.Collections.Generic;
using System.Linq;
using Butterfly;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelOneToThreeTests
{
    private static List<GameObject> cells() { return Play.named("Target_Rec(Clone)"); }

    private static int firstCell() { return (int)cells().Min(c => c.transform.position.x); }

    [Fact]
    public void levelOneIsSolvedByRodsEndToEndFromTheFirstCell()
    {
        Play.load("Level1");
        Assert.Equal(0.2f, Object.FindObjectsOfType<ProgressBar>()[0].GetComponent<Image>().fillAmount);

        Play.lay(Play.adding(Play.rods(true), cells().Count), firstCell(), 0);
        Assert.False(Play.shakes("Check"));

        Assert.Equal(2, LevelSystem.Instance.exercise);
        Assert.Equal(2, SaveLoadSystem.Load().exercise);
        Assert.Equal(0.4f, Object.FindObjectsOfType<ProgressBar>()[0].GetComponent<Image>().fillAmount);
        Assert.DoesNotContain(Play.rods(true), r => r.D.y == 0);
    }
}
