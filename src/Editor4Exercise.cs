/*
 * Shows the trains from Editor4 with the chosen sign fixed between them, and gives the player a
 * supply of movable rectangles to extend the trains until the sign holds. Awake sums the lengths,
 * sets the camera and loads the rectangle counts from levelSystem. Start builds the trains, the
 * sign and the supply. validateContainer reads the sign and both train lengths on the sign's row,
 * and validateLevel turns that result into a pass or a camera shake.
 */
using System.Collections.Generic;
using UnityEngine;
using Butterfly;

public class Editor4Exercise : Level
{
    public GameObject targetLeft;
    public GameObject inputPanel;
    GameObject container;
    GameObject equalitySign;

    public CameraShake cameraShake;

    int leftLength;
    int rightLength;

    Dictionary<int, int> controlDict;
    Vector2 tmpVect;

    void Awake()
    {
        // The x of -2 is where the left train ends, and the y is the row shared by both trains and
        // the sign.
        tmpVect = new Vector2(-2f, (int)targetLeft.transform.position.y - 2);
        setLengths();
        setCamera();
        controlDict = levelSystem.setupDict();
        rectangles = new List<Rectangle>();
    }

    void Start()
    {
        reset();
    }

    /// <summary>
    /// Four tiers by the longer side, counting the extra unit for the sign: a longest side of 9 or
    /// 10 gives 1.4, and 8 or less gives 2.1.
    /// </summary>
    void setCamera()
    {
        if (leftLength > 12 || rightLength > 12)
        {
            setCamera(0.0f);
        }else if (leftLength > 10 || rightLength > 10)
        {
            setCamera(0.7f);
        }else if (leftLength > 8 || rightLength > 8)
        {
            setCamera(1.4f);
        }
        else
        {
            setCamera(2.1f);
        }
    }

    void setLengths()
    {
        leftLength = 1; //esTrain has length 1
        rightLength = 1;
        foreach (Rectangle r in Editor4.leftRecs)
        {
            leftLength += r.length;
        }
        foreach (Rectangle r in Editor4.rightRecs)
        {
            rightLength += r.length;
        }
    } 

    public override void reset()
    {
        initExerciseSet();
    }

    public override void initExerciseSet()
    {
        // Order matters: inputInitRectangles overwrites tmpVect with the panel position, so it
        // must run after the trains and the sign have used the row set in Awake.
        inputRectangles();
        inputEqualitySign();
        inputInitRectangles();
    }

    void inputRectangles()
    {
        // leftLength includes the extra unit for the sign, so subtracting 1 leaves the rectangles'
        // own length. Lengths 3 and 4 give a leftLength of 8 and a start at x = -9, so the train
        // ends at -2.
        tmpVect.x -= (leftLength-1);

        foreach (Rectangle r in Editor4.leftRecs)
        {
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + r.length + "x1", typeof(GameObject));
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            GameObject goR = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);
            rectangles.Add(goR.GetComponent<Rectangle>());
            tmpVect.x += r.length;
        }

        tmpVect.x = 1;
        foreach (Rectangle r in Editor4.rightRecs)
        {
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + r.length + "x1", typeof(GameObject));
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            GameObject goR = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);
            rectangles.Add(goR.GetComponent<Rectangle>());
            tmpVect.x += r.length;
        }
    }

    void inputEqualitySign()
    {
        tmpVect.x = -1;
        tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/signContainer", typeof(GameObject));
        container = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);

        // Loads the sign chosen in Editor4 by its stored name and places it on the slot, fixed so
        // the player cannot move it.
        tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/" + Editor4.esName, typeof(GameObject));
        tmpGO.GetComponent<EqualitySign>().fixedmovement = true;
        equalitySign = Instantiate(tmpGO, new Vector3(tmpVect.x, tmpVect.y, 0), Quaternion.identity);
    }

    void inputInitRectangles() //inputs the rectangles, that are available to fill in the equality Sign
    {
        // The supply starts one unit right of and one unit below the panel's truncated position.
        tmpVect = inputPanel.transform.position;
        tmpVect.x = (int)tmpVect.x + 1;
        tmpVect.y = (int)tmpVect.y - 1;

        int inputPanelInitX = (int)tmpVect.x;

        foreach (KeyValuePair<int, int> pair in controlDict)
        {
            if (pair.Key < 11) //11 and 12 are needed as targetTrains
            {
                // Wraps to a new row when the next piece would pass x = -targetLeft.x. With
                // targetLeft at x = -10, an x of 8 plus a key of 3 reaches 11 and wraps.
                if((tmpVect.x + pair.Key) > (targetLeft.transform.position.x * -1))
                {
                    tmpVect.x = inputPanelInitX;
                    tmpVect.y -= 1;
                }
                // All copies of one length are placed at the same point, stacked, and x then moves
                // by that length once.
                for (int i = 0; i < pair.Value; i++)
                {
                    tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + pair.Key + "x1", typeof(GameObject));
                    tmpGO.GetComponent<Rectangle>().fixedmovement = false;
                    GameObject goR = Instantiate(tmpGO, tmpVect, Quaternion.identity);
                    rectangles.Add(goR.GetComponent<Rectangle>());
                }
                tmpVect.x += pair.Key;
            }
        }
    }

    public override void initProgressBarAndWIDTH()
    {
        
    }

    bool validateContainer()
    {
        int rowEqualitySign = (int)container.transform.position.y;
        // The instance name is tested by prefix, so a clone suffix does not matter.
        string nameSign = equalitySign.name;
        int lengthLeft = getLengthLeft(rowEqualitySign);
        int lengthRight = getLengthRight(rowEqualitySign);

        // The sign is checked against the train lengths on the sign's row, and both trains must
        // also be full.
        if (nameSign.StartsWith("equal") && (lengthLeft != lengthRight))
        {
            return false;
        }

        if (nameSign.StartsWith("less") && (lengthLeft >= lengthRight))
        {
            return false;
        }

        if (nameSign.StartsWith("more") && (lengthLeft <= lengthRight))
        {
            return false;
        }

        if (!fullTrainLeft(rowEqualitySign) || !fullTrainRight(rowEqualitySign))
        {
            return false;
        }

        return true;
    }

    public override void validateLevel()
    {
        if (validateContainer())
        {
            StartCoroutine(cameraShake.Correct("Editor4"));
        }
        else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
}
