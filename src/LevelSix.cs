/*
 * Sets up and checks comparison exercises. It lays out pairs of fixed rectangle trains on either
 * side of a sign container, with a stock of movable rectangles beneath. reset clears the old
 * objects, recreates the lists, computes setsCount and the progress bar, and then builds the
 * exercise; setsCount must be set first because it is passed to generateSets. controlList holds
 * one list of lengths per train, two consecutive lists per row. validateLevel compares each row's
 * sign with getLengthLeft and getLengthRight at that row. On success it advances the main counter
 * or innerDict[6] through levelSystem, saves, and either changes scene or builds a fresh exercise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelSix : Level {

    public GameObject targetLeft;
    public GameObject targetRight;

    /// <summary>
    /// Number of sets passed to generateSets: 1, plus one for every multiple of 4 up to the current
    /// counter.
    /// </summary>
    int setsCount;

    public CameraShake cameraShake;

    void Awake() {
        setCamera(0);
    }

    void Start() {
        reset();
    }

    public override void reset() {
        destroyGOFromList(rectangles, true);
        destroyGOFromList(equalitySigns);
        destroyGOFromList(containers);

        // The lists are recreated here so that initExerciseSet fills new lists rather than the
        // ones just passed to destroyGOFromList.
        initLists();
        initProgressBarAndWIDTH();
        initExerciseSet();
    }

    private void initLists() {
        rectangles = new List<Rectangle>();
        controlList = new List<List<int>>();
        equalitySigns = new List<GameObject>();
        containers = new List<GameObject>();
    }

    public override void initExerciseSet() {
        generateSets(setsCount);
        addRandomToAnyPair();

        inputInitRectangles();
        inputRectanglesAndTargets();
    }

    private void addRandomToAnyPair() {
        foreach (List<int> train in controlList) {
            // Each train gets a coin flip for one more piece; for a sum of 8 the added length is 1
            // to 3, since the upper bound of Range is excluded.
            if (Random.Range(0, 2) == 0 && 12 - train.Sum() > 0) {
                train.Add(Random.Range(1, 12 - train.Sum()));
            }
        }
    }

    private void inputRectanglesAndTargets() {
        // Rows start one unit below targetLeft and move down 2 units after each pair.
        Vector2 vect = new Vector2(-1, (int)targetLeft.transform.position.y - 1);
        for (int i = 0; i < controlList.Count; ++i) {
            if (i % 2 == 0) {
                // Even-index trains sit left of the sign and start at -2 minus their sum, so they
                // end at x = -2; [3, 4] starts at -9, with pieces at -9 and -6.
                vect.x = -2 - controlList[i].Sum();   
            }
            else {
                // Odd-index trains start at x = 1, to the right of the container at x = -1.
                vect.x = 1;
            }

            foreach (int j in controlList[i]) {
                tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" +
                    j + "x1", typeof(GameObject));

                tmpGO.GetComponent<Rectangle>().fixedmovement = true;
                rectangles.Add(Instantiate(tmpGO,
                    new Vector3(vect.x, vect.y, 0f), Quaternion.identity).GetComponent<Rectangle>());
                // Pieces in a train touch, with no gap between them.
                vect.x += j;                
            }

            vect.x = -1;
            // A container and a sign are created only once both trains of the row exist, that is
            // after each odd index.
            if (i % 2 == 1) {
                tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/signContainer", typeof(GameObject));
                containers.Add(Instantiate(tmpGO,
                   new Vector3(vect.x, vect.y, 0f), Quaternion.identity));

                string str = esArr[Random.Range(0, esArr.Length)];
                // A name not starting with "equal" is drawn once more, so equal signs come up more
                // often.
                if (!str.StartsWith("equal")) {
                    str = esArr[Random.Range(0, esArr.Length)];
                }

                // During the first five exercises of the level or of its replay, the sign is
                // forced to equal.
                if ((levelSystem.level == 6 && levelSystem.exercise < 6)
                    || (levelSystem.level > 6 && levelSystem.innerDict[6] < 6)) {
                    str = "equal";
                }

                tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/" + str, typeof(GameObject));
                tmpGO.GetComponent<EqualitySign>().fixedmovement = true;
               
                equalitySigns.Add(Instantiate(tmpGO,
                    new Vector3(vect.x, vect.y, 0f), Quaternion.identity));
            }

            // After a pair, the next row starts 2 units lower.
            if (i % 2 == 1 && i != 0) {
                vect.x = (int)targetLeft.transform.position.x;
                vect.y -= 2.0f;
            }
        }
    }

    public override void initProgressBarAndWIDTH() {
        if (levelSystem.level > 6) {
            progressBar.setupBar(levelSystem.innerDict[6], 10);
        }
        else {
            progressBar.setupBar(levelSystem.exercise, 10);
        }

        setsCount = 1;
        if (levelSystem.level == 6) {
            WIDTH = levelSystem.exercise + 1;
            // Counts the multiples of 4 from 4 up to the counter: exercise 9 gives 4 and 8, so
            // setsCount becomes 3.
            for (int i = 4; i <= levelSystem.exercise; ++i) {
                if (i % 4 == 0) {
                    ++setsCount;
                }
            }
        }
        else {
            WIDTH = levelSystem.innerDict[6] + 1;
            for (int i = 4; i <= levelSystem.innerDict[6]; ++i) {
                if (i % 4 == 0) {
                    ++setsCount;
                }
            }
        }
    }

    private void inputInitRectangles() {
        // Loose pieces start at targetLeft's whole-unit x on row y = -3.
        Vector3 tmpVect = targetLeft.transform.position;
        tmpVect.x = (int)tmpVect.x;
        tmpVect.y = -3;

        int initXCoord = (int)tmpVect.x;

        // setupDict maps a length to a number of copies; every copy of one length is created at
        // the same spot, and the cursor then moves right by that length once.
        foreach (KeyValuePair<int, int> kvp in levelSystem.setupDict()) {
            if (kvp.Key < 11) {
                // Wraps to a row one unit lower once the piece would pass the mirror of
                // targetLeft's x minus 4; targetLeft at -10 gives a limit of 6.
                if (tmpVect.x + kvp.Key > targetLeft.transform.position.x * -1 - 4) {
                    tmpVect.x = initXCoord;
                    tmpVect.y -= 1;
                }

                for (int i = 0; i < kvp.Value; ++i) {
                    tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" +
                        kvp.Key + "x1", typeof(GameObject));

                    tmpGO.GetComponent<Rectangle>().fixedmovement = false;
                    rectangles.Add(Instantiate(tmpGO, tmpVect, Quaternion.identity)
                        .GetComponent<Rectangle>());
                }

                tmpVect.x += kvp.Key;
            }
        }
    }

    private bool validateContainers() {
        // Every container must pass; with no containers the method returns true.
        foreach (GameObject c in containers) {
            int yCoord = (int)c.transform.position.y;
            // A row without a sign fails at once.
            if (getESByYcoord(yCoord) == null) {
                return false;
            }

            string str = getESByYcoord(yCoord).name;

            int lengthLeft = getLengthLeft(yCoord); //v levom kontajneri
            int lengthRight = getLengthRight(yCoord); //v pravom kontajneri

            // The sign's name decides the check: equal needs equal lengths, less needs the left
            // side shorter, more needs it longer.
            if (str.StartsWith("equal") && lengthLeft != lengthRight) {
                return false;
            }

            if (str.StartsWith("less") && lengthLeft >= lengthRight) {
                return false;
            }

            if (str.StartsWith("more") && lengthLeft <= lengthRight) {
                return false;
            }

            // Both trains must also pass fullTrainLeft and fullTrainRight for that row.
            if (!fullTrainLeft(yCoord) || !fullTrainRight(yCoord)) {
                return false;
            }
        }

        return true;
    }

    public override void validateLevel() {
        if (validateContainers()) {
            bool willProceedGame = false;
            if (levelSystem.level == 6) {
                // exerciseUp(10) returns true after the tenth exercise, and MidScene4 loads.
                willProceedGame = levelSystem.exerciseUp(10);
                levelSystem.SaveGame();
                if (willProceedGame) {
                    StartCoroutine(cameraShake.Correct("MidScene4"));
                }
            }
            else {
                // The replay counter innerDict[6] wraps from 10 back to 1 and returns to the menu.
                levelSystem.innerDict[6]++;
                levelSystem.SaveGame();

                if (levelSystem.innerDict[6] > 10) {
                    levelSystem.innerDict[6] = 1;
                    levelSystem.SaveGame();
                    StartCoroutine(cameraShake.Correct("Menu"));
                    willProceedGame = true;
                }
            }
            if (!willProceedGame) {
                // A fresh set is built after every success that does not leave the scene.
                reset();
            }
        }
        else {
            // Failure only shakes the camera.
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
}
