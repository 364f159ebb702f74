/*
 * Editor step where the player first picks a comparison sign and then builds a left and a right
 * train in a panel below y = -2. step runs from 1 to 4. At 1, validateAndSet needs a chosen sign;
 * at 2 and 3, it saves a valid panel row into the static leftRecs or rightRecs. At 4, Update loads
 * the Editor4Exercise scene. The sign's prefab name is kept in the static esName, which that scene
 * uses to place the same sign.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Butterfly;

public class Editor4 : Editor
{
    public GameObject targetLeft;
    public GameObject targetRight;

    public GameObject inputPanel;

    public GameObject lessOrEqual12;

    public GameObject leftSide;
    public GameObject mid;
    public GameObject rightSide;

    public GameObject targetMidRec;

    public GameObject esButtons;

    public CameraShake cameraShake;

    public static List<Rectangle> leftRecs;
    public static List<Rectangle> rightRecs;
    GameObject equalitySign;
    public static string esName;

    int step;

    public AudioClip[] audioClips;
    public TrainGuy trainGuy;

    /// <summary>
    /// Unlike Editor3, no rectangles are created here; they appear only after a sign is chosen.
    /// </summary>
    void Awake()
    {
        initColors();
        setupVariables();
    }

    public override void setupVariables()
    {
        // audio
        trainGuy.audioSource.clip = audioClips[0];

        // Starts on sign selection: the panel is hidden, and the sign buttons and middle area are
        // shown.
        step = 1;
        inputPanel.SetActive(false);
        esButtons.SetActive(true);
        mid.SetActive(true);

        controlDict = levelSystem.setupDict();

        initLists();
    }

    public override void initLists()
    {
        initRectangles = new List<Rectangle>();
        leftRecs = new List<Rectangle>();
        rightRecs = new List<Rectangle>();
    }

    /// <summary>
    /// Called with a prefab name under Prefabs/EqualitySigns. A new choice replaces the previous
    /// sign instance, and the fixed flag keeps the sign from being dragged.
    /// </summary>
    public void inputSign(string name)
    {
        esName = name;
        targetMidRec.SetActive(false);
        Vector2 tmpVect = new Vector2(-0.549f, 5.928f);

        tmpGO = (GameObject)Resources.Load("Prefabs/EqualitySigns/" + name, typeof(GameObject));
        tmpGO.GetComponent<EqualitySign>().fixedmovement = true;

        if(equalitySign != null)
        {
            Destroy(equalitySign);
        }
        equalitySign = Instantiate(tmpGO, tmpVect, Quaternion.identity);
    }

    void Update()
    {
        if (step < 4)
        {
            validateRectsInPanel();
        }else
        {
            SceneManager.LoadScene("Editor4Exercise");
        }
    }

    /// <summary>
    /// Same check as in Editor3 with a lower cap: a gapless single row must total 1 to 12, and a
    /// total of 13 or more also shows the lessOrEqual12 hint.
    /// </summary>
    bool validateRectsInPanel()
    {
        int sum = 0;
        int minX = MOST_LEFT;
        int maxX = MOST_RIGHT;
        HashSet<int> posY = new HashSet<int>();

        foreach (Rectangle r in initRectangles)
        {
            if (r.rectangleGO.transform.position.y < -2)
            {
                sum += r.length;
                posY.Add((int)r.rectangleGO.transform.position.y);

                if (r.A.x < minX)
                {
                    minX = r.A.x;
                }
                if (r.B.x > maxX)
                {
                    maxX = r.B.x;
                }
            }
        }

        lessOrEqual12.SetActive(false);

        if (sum == 0)
        {
            inputPanel.GetComponent<Image>().color = whiteAlpha;
        }
        else if (posY.Count > 1 || (maxX - minX) != sum)
        {
            inputPanel.GetComponent<Image>().color = redAlpha;
        }
        else
        {
            if (sum > 0 && sum < 13)
            {
                inputPanel.GetComponent<Image>().color = greenAlpha;
                return true;
            }
            else
            {
                if (sum >= 13)
                {
                    lessOrEqual12.SetActive(true);
                }
                inputPanel.GetComponent<Image>().color = redAlpha;
            }
        }

        return false;
    }

    public void validateAndSet()
    {
        switch (step)
        {
            case 1:
                // A sign must be chosen before building; otherwise the camera shakes and step
                // stays 1.
                if (equalitySign != null)
                {
                    step++;
                    // The second clip goes with the building steps.
                    trainGuy.audioSource.clip = audioClips[1];
                    esButtons.SetActive(false);
                    inputPanel.SetActive(true);
                    mid.SetActive(false);
                    leftSide.SetActive(true);
                    initRecsAndSetupEditor(targetLeft, 11);
                }
                else
                {
                    StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
                }
                break;
            case 2:
            case 3:
                // Checked once here for both building steps. An invalid panel shakes the camera
                // without changing step.
                if (validateRectsInPanel())
                {
                    if (step == 2)
                    {
                        // Saves the left train and then destroys every rectangle object, so the
                        // right train starts from a fresh set.
                        getRects();
                        foreach (Rectangle r in initRectangles)
                        {
                            if (r.rectangleGO != null)
                            {
                                Destroy(r.rectangleGO);
                            }
                        }
                        initRectangles = new List<Rectangle>();
                        initRecsAndSetupEditor(targetLeft, 11);
                    }else if (step == 3)
                    {
                        getRects();
                    }
                }
                else
                {
                    StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
                }
                break;
            case 4:
                if (checkSolvedAlready())
                {
                    step = 2;
                }
                break;
        }
        
    }

    /// <summary>
    /// Step 2 fills leftRecs and step 3 fills rightRecs, and then step is advanced. After step 3
    /// that makes 4, and the next Update loads the exercise scene.
    /// </summary>
    void getRects()
    {
        foreach (Rectangle r in initRectangles)
        {
            if (r.rectangleGO.transform.position.y < -2)
            {
                if (step == 2)
                {
                    leftRecs.Add(r);
                }
                if (step == 3)
                {
                    rightRecs.Add(r);
                }
            }
        }
        leftRecs = keepUnordered(leftRecs);
        rightRecs = keepUnordered(rightRecs);
        step++;
        leftSide.SetActive(false);
        rightSide.SetActive(true);
    }

    bool checkSolvedAlready()
    {
        return false;
    }
}
