/*
 * Builds and checks the third level's exercise. A shuffled row of fixed rectangles, taken from one
 * combination of WIDTH, sits in a target zone; three rails lie at y = 2, 0 and -2; and loose
 * rectangles from three other combinations are laid out around them. reset sizes WIDTH and
 * currRecCount first, clears old objects, resets coordinates and then builds; inputRails must run
 * after initVariables because it consumes targetYCoord. validateLevel passes only when every rail
 * holds loose pieces that span exactly WIDTH with matching total length. It then advances the main
 * counter or innerDict[3] through levelSystem and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelThree : Level {

    public CameraShake cameraShake;

    private int initYCoord;
    private int initXCoord;
    /// <summary>
    /// Rows of the three rails, used both when laying out loose pieces and in validateLevel.
    /// </summary>
    private List<int> threeYCoords;
    private int targetYCoord;

    /// <summary>
    /// Number of parts the fixed combination must have; initProgressBarAndWIDTH draws it and raises
    /// it to at least 2.
    /// </summary>
    private int currRecCount;
    private int[] currFixedRecs;

    private List<int[]> allRecsCombinations = new List<int[]>();

    public GameObject targetLeft;
    public GameObject targetRight;

    void Awake() {
        reset();
    }

    public override void reset() {
        initProgressBarAndWIDTH();

        destroyGOFromList(rectangles, true);
        destroyGOFromList(blockades);
        destroyGOFromList(targetRails);
        destroyGOFromList(targetZones);

        initVariables();
        initExerciseSet();
    }

    public override void initProgressBarAndWIDTH() {
        if (levelSystem.level > 3) {
            WIDTH = 4 + levelSystem.innerDict[3];
            progressBar.setupBar(levelSystem.innerDict[3], 5);
            // Range(-2, 2) yields -2 to 1, so exercise 3 gives 2 to 5 parts, and exercise 1 gives
            // 0 to 3, which is raised to 2 below.
            currRecCount = levelSystem.innerDict[3] + 1 + UnityEngine.Random.Range(-2, 2);
        }
        else {
            WIDTH = 4 + levelSystem.exercise;
            progressBar.setupBar(levelSystem.exercise, 5);
            currRecCount = levelSystem.exercise + 1 + UnityEngine.Random.Range(-2, 2);
        }

        if (currRecCount < 2) {
            currRecCount = 2;
        }
    }

    private void initVariables() {
        rectangles = new List<Rectangle>();
        blockades = new List<GameObject>();
        threeYCoords = new List<int> { -2, 0, 2 };

        initXCoord = -7;
        initYCoord = 1;
        targetXCoord = -16;
        // Reset to 2 each time because inputRails counts it down.
        targetYCoord = 2;
    }

    public override void initExerciseSet() {
        List<GameObject> goList = new List<GameObject>();
        initFixedRecs(goList);

        inputRails();
        // Ordering by fresh Guids shuffles the fixed pieces before they are placed.
        goList = goList.OrderBy(x => Guid.NewGuid()).ToList();

        // Integer division centres the fixed row: WIDTH 7 starts at -3, so the pieces end at 4.
        Vector2 midVect = new Vector2(-WIDTH / 2 , 4);

        inputTargetZone((int)midVect.x, (int)midVect.y);
        instantiateFixedRecs(midVect, goList);
        initPlayableRecs();
    }

    private void initFixedRecs(List<GameObject> goList) {
        List<int[]> combList = new List<int[]>();
        findAllCombinations(WIDTH, combList);

        currFixedRecs = combList[UnityEngine.Random.Range(0, combList.Count)];
        // Redraws at random until the combination has exactly currRecCount parts.
        while (currFixedRecs.Length != currRecCount) {
            currFixedRecs = combList[UnityEngine.Random.Range(0, combList.Count)];
        }
        allRecsCombinations.Add(currFixedRecs);

        foreach (int i in currFixedRecs) {  // load rectangles obj
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + i + "x1", typeof(GameObject));
            // Set on the prefab, so the instances made from it start fixed.
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;

            goList.Add(tmpGO);
        }
    }

    private void inputRails() {
        for (int i = 0; i < 3; ++i) {
            // Because targetYCoord also drops by one each pass, rails go to 2, 0 and -2, and
            // targetYCoord ends at -1.
            inputTargetRails(targetYCoord - i);

            initBlockade(targetYCoord - i, targetLeft, targetRight);
            targetYCoord--;
        }
    }

    private void instantiateFixedRecs(Vector2 midVector, List<GameObject> goList) {
        foreach (GameObject go in goList) {
            // midVector is a copy, so moving it here leaves the caller's vector unchanged; pieces
            // are laid edge to edge.
            GameObject fixedRec = Instantiate(go, midVector, Quaternion.identity);
            fixedRec.GetComponent<Rectangle>().fixedmovement = true;
            rectangles.Add(fixedRec.GetComponent<Rectangle>());
            midVector.x += fixedRec.GetComponent<Rectangle>().length;
        }
    }

    private int howManyOnes(int[] arr) {
        int count = 0;
        foreach (int i in arr) {
            if (i == 1) {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Array.Sort reorders both arrays in place, so the caller's arrays stay sorted afterwards;
    /// equal length plus equal sorted elements means the same multiset, so [2, 1, 3] and [3, 2, 1]
    /// match.
    /// </summary>
    private bool alreadyFixed(int[] arr1, int[] arr2) {
        Array.Sort(arr2);
        Array.Sort(arr1);

        int i = 0;
        if (arr1.Length == arr2.Length) {
            while (i < arr1.Length) {
                if (arr1[i] != arr2[i]) {
                    return false;
                }
                ++i;
            }
            return true;
        }
        return false;
    }

    private void initPlayableRecs() {
        List<int[]> combList = new List<int[]>();
        findAllCombinations(WIDTH, combList);

        List<int> indList = new List<int>();
        int rowSize = 3;

        // Drops single-part combinations, those with more than two 1s, and any containing a part
        // longer than 10.
        combList.RemoveAll(arrsToRemovePredicate);

        int ind = UnityEngine.Random.Range(0, combList.Count);
        // A combination is rejected if it was already chosen, if it has WIDTH parts, or if it
        // matches the fixed one as a multiset.
        while (indList.Contains(ind) || combList[ind].Length == WIDTH || alreadyFixed(combList[ind], currFixedRecs)) {
            ind = UnityEngine.Random.Range(0, combList.Count);
        }
        allRecsCombinations.Add(combList[ind]);
        indList.Add(ind);
        --rowSize;

        // Two more distinct combinations follow, giving three in all.
        while (rowSize != 0) {
            while (indList.Contains(ind) || combList[ind].Length == WIDTH || alreadyFixed(combList[ind], currFixedRecs)) {
                ind = UnityEngine.Random.Range(0, combList.Count);
            }
            allRecsCombinations.Add(combList[ind]);
            indList.Add(ind);
            --rowSize;
        }

        foreach (int i in indList) {
            foreach (int j in combList[i]) {
                tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + j + "x1", typeof(GameObject));
                tmpGO.GetComponent<Rectangle>().fixedmovement = false;

                // Wraps past x = 7 to x = -8 one row lower; a rail row is skipped, so from y = 1
                // the next row is -1.
                if (initXCoord + j > 7) {
                    initXCoord = -8;
                    initYCoord -= 1;

                    if (threeYCoords.Contains(initYCoord)) {
                        initYCoord -= 1;
                    }
                }

                GameObject go = Instantiate(tmpGO, new Vector2(initXCoord, initYCoord), Quaternion.identity);
                rectangles.Add(go.GetComponent<Rectangle>());
                // Leaves one empty unit after each piece.
                initXCoord += go.GetComponent<Rectangle>().length + 1;
            }
        }
    }

    private bool arrsToRemovePredicate(int[] arr) {
        if (arr.Length == 1 || howManyOnes(arr) > 2 || containsMoreThan10(arr)) {
            return true;
        }
        return false;
    }

    private bool containsMoreThan10(int[] arr) {

        foreach (int e in arr) {
            if (e > 10) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For loose pieces whose D.y is on the rail, both the summed length and the span from the
    /// smallest D.x to the largest D.x + length must equal WIDTH; with WIDTH 6, pieces at 0 (length
    /// 2) and 2 (length 4) pass, but at 0 and 3 the span is 7.
    /// </summary>
    private bool validateAllRecsOnRail(int yRailCoord) {
        int minX = 100;
        int maxX = -100;

        int sumOfLengths = 0;
        foreach (Rectangle rec in rectangles) {
            if (!rec.fixedmovement && rec.D.y == yRailCoord) {
                sumOfLengths += rec.length;
                if (rec.D.x < minX) {
                    minX = rec.D.x;
                }
                if (rec.D.x + rec.length > maxX) {
                    maxX = rec.D.x + rec.length;
                }
            }
        }
        // An empty rail keeps minX 100 and maxX -100, giving -200, so it fails.
        if (maxX - minX != WIDTH || sumOfLengths != WIDTH) {
            return false;
        }
        return true;
    }

    public override void validateLevel() {
        bool levelSuccess = true;
        // All three rails are checked, and any failure fails the level.
        foreach (int yCoord in threeYCoords) {
            if (!validateAllRecsOnRail(yCoord)) {
                levelSuccess = false;
            }
        }

        if (levelSuccess) {
            bool willProceedGame = false;
            if (levelSystem.level == 3) {
                // After the fifth exercise, exerciseUp advances the save to the next level and
                // MidScene1 loads.
                willProceedGame = levelSystem.exerciseUp(5);
                levelSystem.SaveGame();
                if (willProceedGame) {
                    StartCoroutine(cameraShake.Correct("MidScene1"));
                }
            }
            else {
                levelSystem.innerDict[3]++;
                levelSystem.SaveGame();

                // The replay counter wraps from 5 to 1 and returns to the menu.
                if (levelSystem.innerDict[3] > 5) {
                    levelSystem.innerDict[3] = 1;
                    currRecCount = 2;
                    levelSystem.SaveGame();
                    StartCoroutine(cameraShake.Correct("Menu"));
                    willProceedGame = true;
                }

            }
            WIDTH += 2;

            if ((WIDTH - 1) % 4 == 0) {
                currRecCount += 1;
            }

            // A new exercise is built only when staying in the scene.
            if (!willProceedGame) {
                reset();
            }
        }
        else {
            // Failure only shakes the camera.
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }

}
