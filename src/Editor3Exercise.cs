/*
 * Shows the two trains built in Editor3 on one row with an empty sign slot between them, and
 * checks the sign the player drops there. Lengths are summed in Awake so the camera can be set
 * before Start builds the scene. reset then lays out the trains, the slot and the draggable signs.
 * validateLevel compares a sign's name prefix with how the two summed lengths relate.
 */
using UnityEngine;
using Butterfly;

public class Editor3Exercise : Level
{
    public GameObject targetLeft;
    public CameraShake cameraShake;

    int leftLength;
    int rightLength;

    GameObject container;

    void Awake()
    {
        setLengths();
        setCamera();
    }

    /// <summary>
    /// Longer trains get a smaller argument: a side of 13 or more gives 0, a side of 11 or 12 gives
    /// 0.7, and 10 or less on both sides gives 1.4.
    /// </summary>
    void setCamera()
    {
        if(leftLength > 12 || rightLength > 12)
        {
            setCamera(0);
        }else if (leftLength > 10 || rightLength > 10)
        {
            setCamera(0.7f);
        }
        else
        {
            setCamera(1.4f);
        }
    }

    void Start()
    {
        reset();
    }

    /// <summary>
    /// Only the length of each stored rectangle is read.
    /// </summary>
    void setLengths()
    {
        leftLength = 0;
        rightLength = 0;
        foreach (Rectangle r in Editor3.leftRecs)
        {
            leftLength += r.length;
        }
        foreach (Rectangle r in Editor3.rightRecs)
        {
            rightLength += r.length;
        }
    }

    public override void reset()
    {
        destroyGOFromList(equalitySigns);
        initExerciseSet();
    }

    public override void initExerciseSet()
    {
        inputRectanglesAndTargets();
        inputEqualitySigns(1);
    }

    public override void initProgressBarAndWIDTH()
    {

    }

    void inputRectanglesAndTargets()
    {
        // The left train is shifted by its total length so that it ends at x = -2: a length of 5
        // starts at -7. The slot sits at x = -1 and the right train starts at 1, which leaves a
        // one-unit gap for the sign.
        Vector2 tmpVect = new Vector2(-2, (int)targetLeft.transform.position.y - 3);
        tmpVect.x -= leftLength;

        foreach (Rectangle r in Editor3.leftRecs)
        {
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + r.length + "x1", typeof(GameObject));
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            GameObject goR = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);
            rectangles.Add(goR.GetComponent<Rectangle>());
            tmpVect.x += r.length;
        }

        tmpVect.x = -1;
        tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/signContainer", typeof(GameObject));
        container = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);

        tmpVect.x = 1;
        foreach (Rectangle r in Editor3.rightRecs)
        {
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + r.length + "x1", typeof(GameObject));
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            GameObject goR = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);
            rectangles.Add(goR.GetComponent<Rectangle>());
            tmpVect.x += r.length;
        }
    }

    public override void validateLevel()
    {
        bool validEquality = false;
        foreach (GameObject g in equalitySigns)
        {
            // Exact float comparison works because dropped signs snap to whole numbers and the
            // slot is placed at whole coordinates.
            if (g.transform.position.x == container.transform.position.x && g.transform.position.y == container.transform.position.y)
            {
                // Names are matched by prefix, so a clone suffix on the instance name does not
                // matter. With lengths 5 and 7, only a sign starting with "less" counts, and any
                // one correct sign on the slot is enough.
                if (g.GetComponent<EqualitySign>().name.StartsWith("equal") && leftLength == rightLength)
                {
                    validEquality = true;
                }
                if (g.GetComponent<EqualitySign>().name.StartsWith("less") && leftLength < rightLength)
                {
                    validEquality = true;
                }
                if (g.GetComponent<EqualitySign>().name.StartsWith("more") && leftLength > rightLength)
                {
                    validEquality = true;
                }
            }
        }

        if (validEquality)
        {
            StartCoroutine(cameraShake.Correct("Editor3"));
        }
        else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
}
