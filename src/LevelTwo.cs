/*
 * Builds and checks the second level's exercise. One fixed rectangle of length WIDTH sits in a
 * target zone at y = 3, and inputTargetRails and initBlockade set up row 0 below it. Loose
 * rectangles further down contain one combination of WIDTH mixed with random extra pieces. reset
 * sizes WIDTH and the progress bar before anything else, clears old objects, resets the layout
 * cursor and then builds. validateLevel looks only at loose rectangles on row 0. It then advances
 * the main counter or innerDict[2] through levelSystem and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTwo : Level {

    public GameObject targetLeft;
    public GameObject targetRight;

    public CameraShake cameraShake;

    private int initYCoord;
    private int initXCoord;

    private int targetYCoord;

    public void Awake() {
        reset();
    }

    public override void reset() {
        initProgressBarAndWIDTH();

        destroyGOFromList(rectangles, true);
        rectangles = new List<Rectangle>();
        destroyGOFromList(blockades);
        destroyGOFromList(targetRails);
        destroyGOFromList(targetZones);

        resetVariables();
        initExerciseSet();
    }

    public override void initProgressBarAndWIDTH() {
        if (levelSystem.level > 2) {
            // Range(2, 5) adds 2 to 4, so exercise 1 gives a WIDTH of 3 to 5.
            WIDTH = levelSystem.innerDict[2] + Random.Range(2, 5);
            progressBar.setupBar(levelSystem.innerDict[2], 5);
        }
        else {
            WIDTH = levelSystem.exercise + Random.Range(2, 5);
            progressBar.setupBar(levelSystem.exercise, 5);
        }
    }

    private void resetVariables() {
        initXCoord = (int)targetLeft.transform.position.x;
        // Loose pieces start three units below targetLeft; targetYCoord 0 is the row checked in
        // validateLevel.
        initYCoord = (int)targetLeft.transform.position.y - 3;
        targetXCoord = -16;
        targetYCoord = 0;
    }

    public override void initExerciseSet() {
        initFixedRectangles();
        initPlayableRectangles();

        initBlockade(0, targetLeft, targetRight);
    }

    private void initFixedRectangles() {
        // Integer division centres the fixed rectangle: WIDTH 5 starts at x = -2.
        Vector2 midVector = new Vector2(-WIDTH / 2, 3);

        inputTargetZone((int)midVector.x, (int)midVector.y);
        inputTargetRails(0);

        // The prefab is chosen by name from WIDTH, so a Prefabs/Rectangles asset must exist for
        // every width that can occur.
        tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + WIDTH + "x1", typeof(GameObject));
        tmpGO.GetComponent<Rectangle>().fixedmovement = true;

        GameObject fixedRec = Instantiate(tmpGO, midVector, Quaternion.identity);
        fixedRec.GetComponent<Rectangle>().fixedmovement = true;

        rectangles.Add(fixedRec.GetComponent<Rectangle>());
        midVector.x += fixedRec.GetComponent<Rectangle>().length;
    }

    private void initPlayableRectangles() {
        List<int[]> combList = new List<int[]>();
        findAllCombinations(WIDTH, combList);

        List<int> indList = new List<int>();
        // Draws one combination with more than one part and fewer than WIDTH parts; indList only
        // ever holds this one index.
        int ind = Random.Range(0, combList.Count);
        while (indList.Contains(ind) || combList[ind].Length == 1 || combList[ind].Length == WIDTH) {
            ind = Random.Range(0, combList.Count);
        }
        indList.Add(ind);

        // inputs rectangles randomly into exercise
        // -1 je redundant, čísla od 1 po MAX sú rec rozmery
        foreach (int arr in indList) {
            // Every piece of the chosen combination is followed by one random piece, so the two
            // are interleaved.
            foreach (int rec in combList[arr]) {
                inputRec(rec);
                inputRec(-1);
            }
        }
        // addRedundantRectangles adds further pieces only when WIDTH is above 3.
        if (WIDTH > 3) {
            foreach (int rec in addRedundantRectangles()) {
                inputRec(rec);
            }
        }
    }

    /// <summary>
    /// if len == -1 add random len, else add param len of rec 
    /// </summary>
    /// <param name="len"></param>
    private void inputRec(int len) {
        int recLen = 0;
        if (len == -1) {
            // Random length from 1 to WIDTH - 3; with WIDTH 4 it is always 1.
            recLen = Random.Range(1, WIDTH - 2);
        }
        else {
            recLen = len;
        }

        tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + recLen + "x1", typeof(GameObject));
        tmpGO.GetComponent<Rectangle>().fixedmovement = false;

        // Wraps past x = 7 to x = -7 on the next row down, stepping over the target row.
        if (initXCoord + recLen > 7) {
            initXCoord = -7;
            initYCoord -= 1;

            if (initYCoord == targetYCoord) {
                initYCoord -= 1;
            }
        }

        GameObject go = Instantiate(tmpGO, new Vector2(initXCoord, initYCoord), Quaternion.identity);
        rectangles.Add(go.GetComponent<Rectangle>());
        // Leaves one empty unit after each piece.
        initXCoord += go.GetComponent<Rectangle>().length + 1;
    }

    public override void validateLevel() {
        Dictionary<Vector2Int, int> controlDict = new Dictionary<Vector2Int, int>();

        int fullLength = 0;
        foreach (Rectangle rec in rectangles) {
            // Fixed rectangles are excluded, so the target piece itself never counts.
            if (!rec.fixedmovement && rec.D.y == targetYCoord) {
                if (!controlDict.ContainsKey(rec.A)) {
                    controlDict.Add(rec.A, 1);
                }
                else {
                    controlDict[rec.A] += 1;
                }

                if (!controlDict.ContainsKey(rec.B)) {
                    controlDict.Add(rec.B, 1);
                }
                else {
                    controlDict[rec.B] += 1;
                }

                if (!controlDict.ContainsKey(rec.C)) {
                    controlDict.Add(rec.C, 1);
                }
                else {
                    controlDict[rec.C] += 1;
                }

                if (!controlDict.ContainsKey(rec.D)) {
                    controlDict.Add(rec.D, 1);
                }
                else {
                    controlDict[rec.D] += 1;
                }
                fullLength += rec.length;
            }
        }

        // Keys reached by a single rectangle are counted; success needs exactly four of them plus
        // a total length of WIDTH.
        int counter = 0;
        foreach (int i in controlDict.Values) {
            if (i == 1) {
                ++counter;
            }
        }

        if (counter == 4 && fullLength == WIDTH) {
            bool willProceedGame = false;
            if (levelSystem.level == 2) {
                // exerciseUp(5) returns true after the fifth exercise, and Level3 loads.
                willProceedGame = levelSystem.exerciseUp(5);
                levelSystem.SaveGame();
                if (willProceedGame) {
                    StartCoroutine(cameraShake.Correct("Level3"));
                }
            }
            else {
                levelSystem.innerDict[2]++;
                levelSystem.SaveGame();

                // The replay counter wraps from 5 to 1 and returns to the menu.
                if (levelSystem.innerDict[2] > 5) {
                    levelSystem.innerDict[2] = 1;
                    levelSystem.SaveGame();
                    StartCoroutine(cameraShake.Correct("Menu"));
                    willProceedGame = true;
                }

            }
            WIDTH += 1;
            if (!willProceedGame) {
                reset();
            }
        }
        else {
            // Wrong answers shake the camera and keep the layout.
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
}
