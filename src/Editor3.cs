/*
 * Editor step of a comparison exercise in which the player builds a left train and then a right
 * train from rectangles dropped into a panel below y = -2. Every frame, Update recolours the panel
 * to show whether it holds one gapless row of total length 1 to 13. validateAndSet stores a valid
 * row in the static leftRecs or rightRecs and advances step. Once step reaches 3, Update loads the
 * Editor3Exercise scene, which reads those static lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Butterfly;

public class Editor3 : Editor
{

    public GameObject targetLeft;
    public GameObject targetRight;

    public GameObject inputPanel;

    public GameObject lessOrEqual13;

    public GameObject leftSide;
    public GameObject rightSide;

    public CameraShake cameraShake;

    public static List<Rectangle> leftRecs;
    public static List<Rectangle> rightRecs;

    int step;

    void Awake()
    {
        initColors();
        setupVariables();

        initRecsAndSetupEditor(targetLeft, 11);
    }

    public override void setupVariables()
    {
        // Step 1 builds the left train, step 2 the right one, and 3 hands over to the exercise
        // scene.
        step = 1;
        rightSide.SetActive(false);
        leftSide.SetActive(true);

        controlDict = levelSystem.setupDict();

        initLists();
    }

    public override void initLists()
    {
        initRectangles = new List<Rectangle>();
        leftRecs = new List<Rectangle>();
        rightRecs = new List<Rectangle>();
    }

    void Update()
    {
        if (step < 3)
        {
            validateRectsInPanel();
        }else
        {
            SceneManager.LoadScene("Editor3Exercise");
        }
    }

    /// <summary>
    /// Returns true only when the panel's rectangles lie on one integer row and total 1 to 13. They
    /// must also touch end to end, so the span from minX to maxX equals their summed length. A
    /// length-3 and a length-4 rectangle with a one-unit gap span 8 against a sum of 7, so the
    /// panel turns red.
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

        // The hint is hidden first and shown again only when a gapless single row is too long.
        lessOrEqual13.SetActive(false);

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
            if (sum > 0 && sum < 14)
            {
                inputPanel.GetComponent<Image>().color = greenAlpha;
                return true;
            }
            else
            {
                if (sum >= 14)
                {
                    lessOrEqual13.SetActive(true);
                }
                inputPanel.GetComponent<Image>().color = redAlpha;
            }
        }

        return false;
    }

    public void validateAndSet()
    {
        if (validateRectsInPanel())
        {
            switch (step)
            {
                case 1:
                    // Must run before the objects are destroyed, because it reads their positions
                    // to find what lies in the panel.
                    getRects();
                    foreach (Rectangle r in initRectangles)
                    {
                        if(r.rectangleGO != null)
                        {
                            Destroy(r.rectangleGO);
                        }
                    }
                    initRectangles = new List<Rectangle>();
                    // Rebuilds a fresh set of rectangles for the right train.
                    initRecsAndSetupEditor(targetLeft, 11);
                    break;
                case 2:
                    getRects();
                    break;
            }
        }
        else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }

    /// <summary>
    /// Step 1 fills leftRecs and any later step fills rightRecs. Both lists then pass through
    /// keepUnordered, not only the one just filled.
    /// </summary>
    void getRects()
    {
        foreach (Rectangle r in initRectangles)
        {
            if (r.rectangleGO.transform.position.y < -2)
            {
                if (step == 1)
                {
                    leftRecs.Add(r);
                }
                else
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

}
