/*
 * Builds and checks a comparison exercise in which rows of rectangles sit on both sides of a sign
 * container, and each container needs the sign that matches its row. reset clears the previous
 * exercise's objects and recreates the lists. It then derives WIDTH and a set count from the
 * current exercise number, generates the sets and lays out controlList. validateLevel checks the
 * sign in every container against the lengths of both sides. On success it advances the saved
 * progress and rebuilds; otherwise it shakes the camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelFive : Level
{
    /// <summary>
    /// Number of sets passed to generateSets: one, plus one for every multiple of 4 up to the
    /// exercise number.
    /// </summary>
    private int setsCount;


    public GameObject targetLeft, targetRight;

    public CameraShake cameraShake;

    #region MonoBehaviour

    public void Awake()
    {
        setCamera(0f);
    }

    private void Start()
    {
        reset();
    }
    #endregion

    #region Level
    public override void reset()
    {

        // Destroys the previous exercise's objects before the lists are replaced, so no old
        // rectangle, sign or container stays in the scene.
        destroyGOFromList(rectangles, true);
        destroyGOFromList(equalitySigns);
        destroyGOFromList(containers);

        initLists();
        initProgressBarAndWIDTH();
        initExerciseSet();
    }
    public override void initProgressBarAndWIDTH()
    {
        // Levels above 5 mean replay mode, where this level's progress is kept in innerDict[5];
        // otherwise the live exercise counter is used, out of 10.
        if (levelSystem.level > 5)
        {
            progressBar.setupBar(levelSystem.innerDict[5], 10);
        }
        else
        {
            progressBar.setupBar(levelSystem.exercise,10);
        }
        // Counts the multiples of 4 in 4..n on top of a base of one set: for n = 9, i = 4 and 8
        // match, giving setsCount 3 and WIDTH 11.
        setsCount = 1;
        if (levelSystem.level == 5)
        {
            WIDTH = levelSystem.exercise + 2;
            for (int i = 4; i <= levelSystem.exercise; ++i)
            {
                if(i % 4 == 0)
                {
                    setsCount++;
                }
            }
        }
        else
        {
            WIDTH = levelSystem.innerDict[5] + 2;
            for (int i = 4; i <= levelSystem.innerDict[5]; ++i)
            {
                if (i % 4 == 0)
                {
                    setsCount++;
                }
            }
        }
    }
    public override void initExerciseSet()
    {

        // inputRectanglesAndTargets lays out whatever controlList holds once these calls finish;
        // an empty controlList produces no rectangles or containers.
        generateSets(setsCount);
        inputEqualitySigns(3);
        inputRectanglesAndTargets();
    }

    private void initLists()
    {
        rectangles = new List<Rectangle>();
        controlList = new List<List<int>>();
        containers = new List<GameObject>();
        equalitySigns = new List<GameObject>();
    }

    /// <summary>
    /// controlList entries are taken in pairs: an even index is the left side of a row and the
    /// following odd index is its right side.
    /// </summary>
    private void inputRectanglesAndTargets()
    {
        Vector2 vect = new Vector2(-1, (int)targetLeft.transform.position.y);
        for (int i = 0; i < controlList.Count; ++i)
        {
            if (i % 2 == 0)
            {
                // The left side is right-aligned so that it ends at x = -2: for {2, 3} the sum is
                // 5, so the pieces start at -7 and -5.
                vect.x = -2 - controlList[i].Sum();
            }
            else
            {
                // The right side always starts at x = 1, which leaves x = -1 free for the sign
                // container.
                vect.x = 1;
            }

            foreach (int num in controlList[i])
            {
                tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + num.ToString() + "x1", typeof(GameObject));
                // The flag is set on the loaded prefab before instantiation, so every clone
                // carries it.
                tmpGO.GetComponent<Rectangle>().fixedmovement = true;
                rectangles.Add(Instantiate(tmpGO, new Vector3(vect.x, vect.y, 0), Quaternion.identity).GetComponent<Rectangle>());
                vect.x += num;
            }
            vect.x = -1;
            // After each pair's right side, one container is placed at x = -1 on that row, and the
            // next pair moves 2 units down.
            if (i % 2 == 1)
            {
                tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/signContainer", typeof(GameObject));
                GameObject go = Instantiate(tmpGO, new Vector3(vect.x, vect.y, 0), Quaternion.identity);
                containers.Add(go);
            }
            if (i % 2 == 1 && i != 0)
            {
                vect.x = (int)targetLeft.transform.position.x;
                vect.y -= 2;
            }
        }
    }

    private bool validateContainers()
    {
        foreach (GameObject go in containers)
        {
            // Rows are 2 units apart, so the truncated y identifies a single row for both the sign
            // lookup and the side lengths.
            int y = (int)go.transform.position.y;

            if (getESByYcoord(y) == null)
            {
                return false;
            }

            string current = getESByYcoord(y).name;

            // The sign's name prefix must match how the row's left and right lengths compare:
            // equal, less when left is smaller, more when left is larger. A container without a
            // sign fails the whole check.
            if (getLengthLeft(y) == getLengthRight(y) && !current.StartsWith("equal"))
            {
                return false;
            }
            if (getLengthLeft(y) < getLengthRight(y) && !current.StartsWith("less"))
            {
                return false;
            }
            if (getLengthLeft(y) > getLengthRight(y) && !current.StartsWith("more"))
            {
                return false;
            }
        }
        // With no containers the check passes.
        return true;
    }

    public override void validateLevel()
    {
        if (validateContainers())
        {
            bool endOfLevels = false;
            // In normal play, the result of exerciseUp(10) decides whether MidScene3 loads instead
            // of another reset.
            if (levelSystem.level == 5)
            {
                endOfLevels = levelSystem.exerciseUp(10);
                levelSystem.SaveGame();
                if (endOfLevels)
                {
                    StartCoroutine(cameraShake.Correct("MidScene3"));
                }
            }
            else
            {
                // In replay mode the counter wraps to 1 after 10 and the game returns to the menu.
                levelSystem.innerDict[5]++;
                levelSystem.SaveGame();
                if (levelSystem.innerDict[5] > 10)
                {
                    levelSystem.innerDict[5] = 1;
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
            // A wrong sign only shakes the camera; the exercise and the progress stay unchanged.
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
    #endregion
}
