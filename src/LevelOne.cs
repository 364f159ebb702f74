/*
 * Builds and checks one exercise of the first level. It lays out a row of WIDTH target cells at
 * targetYCoord and places loose rectangles in rows starting at targetLeft. reset runs the setup
 * steps in order, sizing WIDTH and the progress bar first because the rectangle lengths and the
 * target cells are derived from it. validateLevel checks whether the rectangles on the target row
 * cover it. On success it advances either the main exercise counter or the replay counter
 * innerDict[1] through levelSystem, saving after each change, and then loads the next scene or
 * builds a fresh exercise.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelOne : Level {

    /// <summary>
    /// x of the first target cell, recorded while the cells are created; validateLevel requires
    /// some rectangle on the target row to have A.x equal to it.
    /// </summary>
    private int initTargetX;
    private int targetYCoord;

    public GameObject targetLeft;
    public GameObject targetRight;
    public CameraShake cameraShake;

    List<GameObject> targetRecs;
    /// <summary>
    /// Placement cursor for loose rectangles; inputRectangle moves it right after each piece and
    /// wraps it to a lower row at the right edge.
    /// </summary>
    Vector2 tmpVect;

    // Start is called before the first frame update
    void Start() {
        reset();
    }

    public override void reset() {
        initProgressBarAndWIDTH();
        initLists();
        initVariables();
        initExerciseSet();
    }

    private void initVariables() {
        // The cursor starts at targetLeft's position truncated to whole units, so every loose
        // rectangle lands on integer coordinates.
        tmpVect = new Vector2Int((int)targetLeft.transform.position.x, (int)targetLeft.transform.position.y);
        targetXCoord = -16;
        targetYCoord = 0;
    }

    private void initLists() {
        destroyGOFromList(rectangles, true);
        rectangles = new List<Rectangle>();

        destroyGOFromList(targetRecs);
        targetRecs = new List<GameObject>();
        destroyGOFromList(targetRails);
        targetRails = new List<GameObject>();
    }

    public override void initProgressBarAndWIDTH() {
        // A level above 1 means this level is being replayed, so its own counter innerDict[1]
        // drives the size instead of the current exercise.
        if (levelSystem.level > 1) {
            WIDTH = levelSystem.innerDict[1];
            progressBar.setupBar(levelSystem.innerDict[1], 5);
        }
        else {
            WIDTH = levelSystem.exercise;
            progressBar.setupBar(levelSystem.exercise, 5);
        }
        // Random.Range with ints excludes the upper bound, so 3 to 8 is added; exercise 2 gives a
        // WIDTH between 5 and 10.
        WIDTH += 5 + Random.Range(-2, 4);
    }

    public override void initExerciseSet() {
        // Lengths summing to WIDTH are split into 2..5 parts of at most 10; the predicate then
        // drops the empty ones, so the fixed set fills the row by itself.
        List<int> fixedRecsLengths = randomRecs(WIDTH, Random.Range(2, 6));
        fixedRecsLengths.RemoveAll(recsToRemovePredicate);

        foreach (int l in fixedRecsLengths) {
            inputRectangle(1, l);
        }

        // Extra pieces beyond the fixed set, each shorter than WIDTH / 2, so there are more
        // rectangles than the row needs.
        for (int i = 0; i < Random.Range(2, 5); ++i) {
            inputRectangle(1, Random.Range(1, WIDTH / 2));
        }

        inputTargetRails(0);

        tmpGO = (GameObject)Resources.Load("Prefabs/Other/Target_Rec", typeof(GameObject));
        // One cell per unit of WIDTH, centred on x = 0 by integer division: WIDTH 7 starts at -3
        // and ends at 3.
        for (int j = 0; j < WIDTH; j++) {
            GameObject targetCell = Instantiate(tmpGO, new Vector2(-WIDTH / 2 + j, targetYCoord), Quaternion.identity);
            if (j == 0) {
                initTargetX = (int)targetCell.transform.position.x;
            }

            targetRecs.Add(targetCell);
            // targetXCoord starts at -16 in initVariables and ends at -16 + WIDTH.
            targetXCoord++;
        }
    }

    private void inputRectangle(int repeat, int recLength) {
        // A gap of 0 to 2 units is added once per call, before the repeat loop.
        tmpVect.x += Random.Range(0, 3);
        for (int i = 0; i < repeat; i++) {

            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/"
            + recLength + "x1", typeof(GameObject));
            // The flag is set on the loaded prefab, so the clone made by Instantiate below carries
            // it.
            tmpGO.GetComponent<Rectangle>().fixedmovement = false;

            // Wraps when the piece would reach past one unit left of targetRight; with targetRight
            // at x 8, cursor at 5 and length 3, 8 > 7 starts a new row.
            if (tmpVect.x + recLength > (int)targetRight.transform.position.x - 1) {
                tmpVect.x = (int)targetLeft.transform.position.x + Random.Range(0, 3);
                // Odd widths drop the cursor one or two rows, even widths exactly one.
                if (WIDTH % 2 == 1) {
                    tmpVect.y -= Random.Range(1, 3);
                }
                else {
                    tmpVect.y -= 1;
                }

                // The target row is kept free of loose pieces by stepping one row further down.
                if (tmpVect.y == targetYCoord) {
                    tmpVect.y -= 1;
                }
            }

            rectangles.Add(Instantiate(tmpGO, tmpVect, Quaternion.identity).GetComponent<Rectangle>());
            // Advancing by length + 1 leaves at least one empty unit between neighbours.
            tmpVect.x += recLength + 1;
        }
    }

    public override void validateLevel() {

        // Counts, over the rectangles whose D.y is the target row, how often each A, B, C and D
        // value occurs.
        Dictionary<Vector2Int, int> controlDict = new Dictionary<Vector2Int, int>();
        foreach (Rectangle rec in rectangles) {
            if (rec.D.y == targetYCoord) {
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
            }
        }

        // Only keys seen exactly once are counted; the exercise passes only when exactly four such
        // keys remain.
        int counter = 0;
        foreach (int i in controlDict.Values) {
            if (i == 1) {
                ++counter;
            }
        }

        bool offTargetRow = false;
        int rowStartX = -100;

        // Total length on the target row must equal WIDTH, so extra or missing units fail.
        int lengthOfTargetRectsTogether = 0;
        foreach (Rectangle rec in rectangles) {
            if (rec.D.y == targetYCoord) {
                lengthOfTargetRectsTogether += rec.length;
            }
        }
        foreach (Rectangle rec in rectangles) {
            if (rec.D.y == targetYCoord) {
                // rowStartX stays -100 unless some rectangle on the row begins at the first target
                // cell.
                if (rec.A.x == initTargetX) {
                    rowStartX = initTargetX;
                }

                if (rec.D.y != targetYCoord) {
                    offTargetRow = true;
                    break;
                }
            }
        }

        if (counter == 4 && !offTargetRow
            && rowStartX != -100 && lengthOfTargetRectsTogether == WIDTH) {

            bool willProceedGame = false;
            // On level 1, exerciseUp(5) returns true after the fifth exercise, having already
            // moved the save to level 2.
            if (levelSystem.level == 1) {
                willProceedGame = levelSystem.exerciseUp(5);
                levelSystem.SaveGame();
                if (willProceedGame) {
                    StartCoroutine(cameraShake.Correct("Level2"));
                }
            }
            else {
                // Replay mode: innerDict[1] runs from 1 to 5, wrapping back to 1 and returning to
                // the menu after the fifth success.
                levelSystem.innerDict[1]++;
                levelSystem.SaveGame();

                if (levelSystem.innerDict[1] > 5) {
                    levelSystem.innerDict[1] = 1;
                    levelSystem.SaveGame();
                    StartCoroutine(cameraShake.Correct("Menu"));
                    willProceedGame = true;
                }
            }

            // A new exercise is built only when no scene change was started.
            if (!willProceedGame) {
                if ((levelSystem.level == 1 && levelSystem.exercise < 6) 
                    || (levelSystem.level > 1 && levelSystem.innerDict[1] < 6)) {
                    reset();
                }
            }
                   
        }
        else {
            // A wrong answer only shakes the camera; the layout stays as it is.
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }

}
