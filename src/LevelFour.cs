/*
 * Runs an exercise in which a row of rectangles with a random total WIDTH is laid out and the
 * player must pick the single piece whose length equals that WIDTH. setupWIDTHAndRecsCount chooses
 * the width and the piece count from the exercise number. generateModel then picks one filtered
 * candidate array and shuffles it, and inputRectangles places that row with an empty target
 * beneath it. pickColour stores an accepted choice, which validateLevel compares with WIDTH to
 * either advance progress or shake the camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelFour : Level
{
    /// <summary>
    /// Required length of a candidate array; generateModel removes arrays of any other length.
    /// </summary>
    private int recsCount;
    /// <summary>
    /// Zero means nothing has been picked; only pickColour sets it, and only to a value equal to
    /// WIDTH.
    /// </summary>
    private int currentPickedColour;
    /// <summary>
    /// Previous WIDTH and previous row start are kept so that consecutive exercises differ in both.
    /// </summary>
    private int previousWidth;
    private Vector2Int targetVect;
    private int targetYCoord;
    private int prevX;
    private List<int> lengthsToInit;

    public GameObject targetLeft, targetRight, targetRec, resetButton;
    public CameraShake cameraShake;

    #region MonoBehaviour
    public void Awake()
    {
        previousWidth = 0;
        prevX = 0;
        // targetYCoord must be set before reset, because inputRectangles places the row at it.
        targetYCoord = (int)targetLeft.transform.position.y - 2;
        reset();
    }
    #endregion

    #region Level
    public override void reset()
    {
        Destroy(targetRec);
        destroyGOFromList(rectangles, true);
        destroyGOFromList(targetZones);
        removeColour();
        initLists();
        initExerciseSet();
        initProgressBarAndWIDTH();
    }
    public override void initProgressBarAndWIDTH()
    {
        // Levels above 4 mean replay mode, where progress is kept in innerDict[4]; otherwise the
        // live exercise counter is used, out of 12.
        if (levelSystem.level > 4)
        {
            progressBar.setupBar(levelSystem.innerDict[4],12);
        }
        else
        {
            progressBar.setupBar(levelSystem.exercise,12);
        }
    }
    public override void initExerciseSet()
    {
        // Rerolls the width and the piece count until WIDTH differs from the previous exercise's
        // width.
        while(WIDTH == previousWidth)
        {
            setupWIDTHAndRecsCount();
        }
        previousWidth = WIDTH;
        generateModel();
        inputRectangles();
    }
    #endregion

    #region init
    private void initLists()
    {
        rectangles = new List<Rectangle>();
        lengthsToInit = new List<int>();
    }

    private void generateModel()
    {
        var list = new List<int[]>();
        findAllCombinations(WIDTH, list);
        // Keeps only the candidates that have exactly recsCount entries.
        list.RemoveAll(arraysToRemovePredicate);

        int randomInt = UnityEngine.Random.Range(0, list.Count);
        // Redraws candidates that contain more than two 1s and, when WIDTH is above 3, candidates
        // made of one repeated length: {1, 1, 1} and {2, 2} are both redrawn.
        while (countOnes(list[randomInt]) > 2 || (WIDTH > 3 && allSame(list[randomInt])))
        {
            randomInt = UnityEngine.Random.Range(0, list.Count);
        }
        // Ordering by fresh Guids shuffles the chosen lengths, so the order of the row varies.
        foreach(int length in list[randomInt].OrderBy(x => Guid.NewGuid()).ToList())
        {
            lengthsToInit.Add(length);
        }
    }

    private bool arraysToRemovePredicate(int[] arr)
    {
        if (arr.Length != recsCount)
        {
            return true;
        }
        return false;
    }

    private bool allSame(int[] arr)
    {
        // An empty array does not count as all the same.
        if (arr.Length == 0)
        {
            return false;
        }
        var first = arr[0];
        foreach(var item in arr)
        {
            if(item != first)
            {
                return false;
            }
        }
        return true;
    }

    private void setupWIDTHAndRecsCount()
    {
        int currentExercise;
        if (levelSystem.level == 4)
        {
            currentExercise = levelSystem.exercise;
        }
        else
        {
            currentExercise = levelSystem.innerDict[4];
        }

        // Unity's integer Random.Range excludes its upper bound, so case 3 gives WIDTH 3 or 4, and
        // Range(2, 4) gives 2 or 3 pieces.
        switch (currentExercise)
        {
            case 1:
                WIDTH = 2;
                recsCount = 2;
                break;
            case 2:
                WIDTH = 3;
                recsCount = 2;
                break;
            case 3:
                WIDTH = UnityEngine.Random.Range(3, 5);
                recsCount = 2;
                break;
            case 4:
                WIDTH = UnityEngine.Random.Range(4, 7);
                recsCount = UnityEngine.Random.Range(2, 4);
                // The reset button turns on at exercise 4 and stays on, because every later case
                // keeps WIDTH at 4 or more.
                resetButton.SetActive(true);
                break;
            case 5:
                WIDTH = UnityEngine.Random.Range(4, 7);
                recsCount = UnityEngine.Random.Range(2, 4);
                break;
            case 6:
                WIDTH = UnityEngine.Random.Range(4, 8);
                recsCount = UnityEngine.Random.Range(2, 4);
                break;
            case 7:
                WIDTH = UnityEngine.Random.Range(5, 9);
                recsCount = UnityEngine.Random.Range(2, 4);
                break;
            case 8:
                WIDTH = UnityEngine.Random.Range(6, 10);
                recsCount = 3;
                break;
            case 9:
                WIDTH = UnityEngine.Random.Range(7, 11);
                recsCount = UnityEngine.Random.Range(3, 5);
                break;
            case 10:
                WIDTH = UnityEngine.Random.Range(7, 11);
                recsCount = UnityEngine.Random.Range(3, 5);
                break;
            case 11:
                WIDTH = UnityEngine.Random.Range(8, 11);
                recsCount = UnityEngine.Random.Range(3, 6); 
                break;
            case 12:
                WIDTH = UnityEngine.Random.Range(8, 11);
                recsCount = UnityEngine.Random.Range(3, 6);
                break;
        }
        // Widths 2 and 3 hide the reset button.
        if (WIDTH < 4)
        {
            resetButton.SetActive(false);
        }
    }
    #endregion

    #region Helpers
    private int countOnes(int[] arr)
    {
        return arr.Count(num => num == 1);
    }

    public List<int> getSumList()
    {
        List<int> list = new List<int>();
        // Draws lengths from 1 to 10 and starts over whenever the running sum passes WIDTH: for
        // WIDTH 3, drawing 2 and then 5 reaches 7 and clears the list.
        while(list.Sum() != WIDTH)
        {
            list.Add(UnityEngine.Random.Range(1, 11));
            if (list.Sum() > WIDTH)
            {
                list = new List<int>();
            }
        }
        return list;
    }

    private void inputRectangles()
    {
        // The row start is centred by -(WIDTH / 2) using integer division, then shifted by -1, 0
        // or 1 and redrawn until it differs from the last start: for WIDTH 5 it is -3, -2 or -1.
        targetVect.x = - (WIDTH / 2) + UnityEngine.Random.Range(-1, 2);
        targetVect.y = targetYCoord;

        while(targetVect.x == prevX)
        {
            targetVect.x = -(WIDTH / 2) + UnityEngine.Random.Range(-1, 2);
        }
        prevX = targetVect.x;

        // The empty target prefab is chosen by WIDTH and placed 3 units below the row start.
        setEmptyTargetRec("Prefabs/EmptyTargetRecs/emptyTargetRec" + WIDTH.ToString());
        inputTargetZone(targetVect.x, targetVect.y);

        int xTmp = targetVect.x;

        // Pieces are placed edge to edge from the row start, and each one advances x by its
        // length.
        foreach (int num in lengthsToInit)
        {
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + num.ToString() + "x1", typeof(GameObject));
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            rectangles.Add(Instantiate(tmpGO, new Vector3(targetVect.x, targetVect.y, 0), Quaternion.identity).GetComponent<Rectangle>());
            targetVect.x += num;
        }
        // Restores the row start so that a later setEmptyTargetRec call from pickColour lines the
        // target up with the row.
        targetVect.x = xTmp;
    }

    private void setEmptyTargetRec(string path)
    {
        // Destroying the old target first leaves a single target object in the scene when the
        // empty target is replaced by a picked rectangle.
        Destroy(targetRec);
        tmpGO = (GameObject)Resources.Load(path, typeof(GameObject));
        targetRec = Instantiate(tmpGO, new Vector3(targetVect.x, targetVect.y - 3, 0), Quaternion.identity);        
    }

    public void pickColour(int colourInt)
    {
        // Only the piece that matches WIDTH is accepted and shown in the target slot; any other
        // choice shakes the camera and keeps the earlier pick.
        if(colourInt == WIDTH)
        {
            currentPickedColour = colourInt;
            setEmptyTargetRec("Prefabs/Rectangles/" + currentPickedColour.ToString() + "x1");
        }
        else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }        
    }

    private void removeColour()
    {
        // Clearing to 0 means each new exercise needs a fresh pick before validateLevel passes,
        // because every width set in setupWIDTHAndRecsCount is at least 2.
        currentPickedColour = 0;
    }
    #endregion

    #region Validation
    public override void validateLevel()
    {
        if (currentPickedColour == WIDTH)
        {
            bool endOfLevels = false;
            if (levelSystem.level == 4)
            {
                // The result of exerciseUp(12) decides whether MidScene2 loads instead of another
                // reset.
                endOfLevels = levelSystem.exerciseUp(12);
                levelSystem.SaveGame();
                if (endOfLevels)
                {
                    StartCoroutine(cameraShake.Correct("MidScene2"));
                }
            }
            else
            {
                // Replay mode advances innerDict[4], wraps it to 1 after 12 and returns to the
                // menu.
                levelSystem.innerDict[4]++;
                levelSystem.SaveGame();
                if (levelSystem.innerDict[4] > 12)
                {
                    levelSystem.innerDict[4] = 1;
                    levelSystem.SaveGame();
                    StartCoroutine(cameraShake.Correct("Menu"));
                    endOfLevels = true;
                }
            }
            // reset is skipped once a scene change has started, so no new exercise is built behind
            // the transition.
            if (!endOfLevels)
            {
                reset();
            }
        }
        else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
    #endregion
}
