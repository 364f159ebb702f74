/*
 * Runs an exercise where the fixed rectangles from Editor2 form a train, and the player must pick
 * the rectangle whose length equals the whole train. reset clears old target zones, takes WIDTH
 * from Editor2.recsLength and rebuilds the layout. pickColour puts the chosen rectangle in the
 * slot under the train, and validateLevel passes only when the picked length equals WIDTH.
 */
using System.Collections.Generic;
using UnityEngine;
using Butterfly;

public class Editor2Exercise : Level
{
    float targetYCoordE;
    float targetXCoordE;

    public GameObject targetLeft;
    public GameObject targetRight;

    public CameraShake cameraShake;

    int currentPickedColour = 0;
    GameObject targetRec;
    Vector2 targetVect;

    void Awake()
    {
        reset();
    }

    public override void reset()
    {
        destroyGOFromList(targetZones);
        initProgressBarAndWIDTH();
        // Cleared so validateLevel fails until a matching pick is made again.
        currentPickedColour = 0;

        // Starts the train about half its width left of x = 0: a WIDTH of 5 gives -2, so the train
        // spans -2 to 3.
        targetXCoordE = -Mathf.Floor(WIDTH/2);
        targetYCoordE = 3;

        initExerciseSet();
    }

    public override void initProgressBarAndWIDTH()
    {
        WIDTH = Editor2.recsLength;
    }

    public override void initExerciseSet()
    {
        destroyGOFromList(Level.rectangles, true);
        Level.rectangles = new List<Rectangle>();

        initFixedRecs();
    }

    void initFixedRecs()
    {
        targetVect = new Vector2(targetXCoordE, targetYCoordE);
        inputTargetZone((int)targetXCoordE, (int)targetYCoordE);
        setEmptyTargetRec("Prefabs/EmptyTargetRecs/emptyTargetRec" + WIDTH);

        float targetXinit = targetVect.x;

        foreach (Rectangle r in Editor2.fixedRecs)
        {
            tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + r.length + "x1", typeof(GameObject));
            // Set on the loaded prefab before Instantiate, so the placed copy cannot be dragged.
            tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            GameObject goR = Instantiate(tmpGO, new Vector3(targetVect.x, targetVect.y, 0), Quaternion.identity);
            Level.rectangles.Add(goR.GetComponent<Rectangle>());
            // Each rectangle starts where the previous one ended, so the train has no gaps.
            targetVect.x += r.length;
        }

        // Restored so setEmptyTargetRec places the answer slot under the train's start, two units
        // lower.
        targetVect.x = targetXinit;
    }

    public void pickColour(int colourInt)
    {
        // Only a length equal to WIDTH is taken. Any other choice shakes the camera and keeps the
        // current slot.
        if(colourInt == WIDTH)
        {
            currentPickedColour = colourInt;
            setEmptyTargetRec("Prefabs/Rectangles/" + currentPickedColour + "x1");
        }else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }

    void setEmptyTargetRec(string path)
    {
        // The previous slot or pick is removed, so only one object sits under the train.
        Destroy(targetRec);

        tmpGO = (GameObject)Resources.Load(path, typeof(GameObject));
        targetRec = Instantiate(tmpGO, new Vector3(targetVect.x, targetVect.y-2, 0), Quaternion.identity);
    }

    public override void validateLevel()
    {
        if (this.currentPickedColour == WIDTH)
        {
            StartCoroutine(cameraShake.Correct("Editor2"));
        }else
        {
            StartCoroutine(cameraShake.Shake(0.2f, 0.2f));
        }
    }
}
