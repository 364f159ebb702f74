/*
 * Runs the first editor scene in three steps, driven by validateAndSet and the validOrder counter.
 * Step one waits until the pieces dropped into the input panel form one gapless row longer than 2,
 * then locks them at y -5 and shows the row counter. Step two reads the chosen row count, swaps in
 * the per-length side counters and lays out empty target rows, which the player fills through
 * addRecToTargetValidate, undo and resetRecsInTargets. Step three loads Editor1Exercise once every
 * target cell is filled; that scene reads the static row length, row count and placed pieces.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Editor1 : Editor
{
    public static List<Rectangle> targetedRecsIn;
    private bool alreadyFixed;
    private int validOrder;
    private int currFullLength;
    private int targetXCoord;
    /// <summary>
    /// Static so the exercise scene can still read them after the scene load.
    /// </summary>
    public static int recsCount;
    public static int recsLength;
    private float currTargetedX;
    private float currTargetedY;
    private Vector2 targetRecsPosition;
    public GameObject inputPanel;
    public GameObject counter;
    public GameObject resetButton;
    public GameObject targetLeft;
    public GameObject undoButton;
    private List<GameObject> targetRecs;
    public CameraShake cameraShake ;
    public RecCounter[] counters;
    private Stack<Rectangle> recStack;
    public AudioClip[] audioClips;
    public TrainGuy trainGuy;

    void Awake()
    {
        trainGuy.audioSource.clip = audioClips[0];
        initColors();
        deactivateGameObjects();
        // initLists runs before the layout because initRecsAndSetupEditor adds into the fresh
        // initRectangles list, and getSmallCounters needs controlDict already filled.
        initLists();        
        this.controlDict = levelSystem.setupDict();
        initRecsAndSetupEditor(this.targetLeft, 11);
        setupVariables();
        getSmallCounters();

    }

    private void deactivateGameObjects(){
        this.counter.SetActive(false);
        this.resetButton.SetActive(false);
        this.undoButton.SetActive(false);
    }

    public override void initLists(){
        this.targetRecs =  new List<GameObject>();
        initRectangles = new List<Rectangle>();
        targetedRecsIn = new List<Rectangle>();
        recStack = new Stack<Rectangle>();
    }

    public override void setupVariables(){
        this.alreadyFixed = false;
        this.validOrder = 1;
        recsLength = 0;
        this.currFullLength = 0;
        this.targetRecsPosition = new Vector2(0,-5);
        this.currTargetedY = -5;
    }

    private void getSmallCounters(){
        int i = 1;
        foreach (RecCounter r in counters)
        {
            // Counter i shows length i, so counters must be ordered by length from 1; undo relies
            // on the same index, counters[length - 1].
            r.setupCounter(i, controlDict[i]);
            r.counterGO.SetActive(false);
            i += 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Until step one succeeds, the panel colour is refreshed every frame.
        if(!alreadyFixed)
            validateRectsInPanel();
    }

    private void validatePanelRecsAndSetupCounter(){
        if(validateRectsInPanel() == true){
            trainGuy.audioSource.clip = audioClips[1];
            alreadyFixed = true;
            foreach(Rectangle rec in initRectangles){
                // Uses the same below -2 test as the validation: panel pieces are locked at y -5
                // and all others are destroyed. The destroyed ones are then dropped from the list
                // by the predicate, since they are still movable.
                if(rec.rectangleGO.transform.position.y < -2.0){
                    rec.rectangleGO.transform.position = new Vector3(rec.rectangleGO.transform.position.x, -5, rec.rectangleGO.transform.position.z);
                    rec.fixedmovement = true;
                }else{
                    Destroy(rec.rectangleGO); 
                }
            }
            initRectangles.RemoveAll(recsToRemovePredicate);
            Destroy(inputPanel);
            this.counter.SetActive(true);
            this.validOrder += 1;
        }
    }

    private bool validateRectsInPanel(){
        recsLength = 0;
        int minX = MOST_LEFT;
        int maxX = MOST_RIGHT;
        HashSet<int> set = new HashSet<int>();
        foreach(Rectangle rec in initRectangles){
            if(rec.rectangleGO.transform.position.y < -2.0){
                recsLength += rec.length;
                set.Add((int)rec.rectangleGO.transform.position.y);
                if(rec.A.x < minX){
                    minX = rec.A.x;
                }
                if(rec.B.x > maxX){
                    maxX = rec.B.x;
                }
            }
        }
        if(recsLength == 0)
            this.inputPanel.GetComponent<Image>().color = whiteAlpha;
        else if(set.Count > 1 || maxX-minX != recsLength){
            this.inputPanel.GetComponent<Image>().color = redAlpha;
        }else{
            if(recsLength > 2){
                this.inputPanel.GetComponent<Image>().color = greenAlpha;
                return true;
            }else{
                this.inputPanel.GetComponent<Image>().color = redAlpha;
            }
        }
        return false;
    }

    //Scene1
    private void setupSideCountersRemoveMain(){
        trainGuy.audioSource.clip = audioClips[2];
        this.resetButton.SetActive(true);
        this.undoButton.SetActive(true);
        // Read before the counter is destroyed below.
        Editor1.recsCount = this.counter.GetComponent<Counter>().getCurrentRecCount();
        this.counter.GetComponent<Counter>().removeTargetRecsAndRails();
        for (int i = 0; i < this.counter.transform.childCount; ++i)
        {
            if(this.counter.transform.GetChild(i).gameObject.name == "UpButton" || this.counter.transform.GetChild(i).gameObject.name == "DownButton"){
                this.counter.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        setupCounters();
        Destroy(this.counter);
        // The Rectangle references stay in the list after their objects are destroyed, and
        // keepUnordered then filters and reorders them by cell.
        foreach(Rectangle rec in initRectangles){
            if(rec.rectangleGO != null){ 
                Destroy(rec.rectangleGO);
            }
        }
        initRectangles = keepUnordered(initRectangles);
        setupTargetRecs();
        this.validOrder += 1;
    }

    public void setupCounters(){
        foreach(Rectangle rec in initRectangles){
            if(rec.fixedmovement){
                // The locked panel pieces are taken out of the available stock before the counters
                // are shown.
                controlDict[rec.length] -= 1;
            }
        }
        foreach (RecCounter r in this.counters)
        {
            r.counterGO.SetActive(true);
        }
        for (int i=1; i < 11; i++){
            int value = this.controlDict[i];
            // Lengths equal to or longer than the row are offered as 0; with a row of 5, only
            // lengths 1 to 4 keep their counts.
            if(i >= Editor1.recsLength){
                value = 0;
            }
            GameObject.Find("RecCounter_" + i.ToString()).GetComponent<RecCounter>().setupCounter(i, value);
        }
        
    }

    private void setupTargetRecs(){
        this.tmpGO = (GameObject)Resources.Load("Prefabs/Other/Target_Rec", typeof(GameObject));
        // Centres the rows: a row length of 5 gives -2, so cells run from x -2 to 2, with rows at
        // y -5, -3.8 and -2.6.
        int targetXPosition = -(int)Mathf.Floor(Editor1.recsLength / 2);
        this.targetRecsPosition.x = targetXPosition;
        for(int x = 0; x < Editor1.recsCount; x++){
            for(int y = 0; y < Editor1.recsLength; y++){
                this.targetRecs.Add(Instantiate(tmpGO, this.targetRecsPosition, Quaternion.identity));
                this.targetRecsPosition.x += 1;
            }
            this.targetRecsPosition.x = targetXPosition;
            this.targetRecsPosition.y += 1.2f;
        }
        this.targetXCoord = targetXPosition;
        currTargetedX = targetXPosition;
    }

    //Scene2
    private void setupExerciseScene(){
        if(currFullLength == Editor1.recsLength * Editor1.recsCount){
            this.validOrder += 1;
            SceneManager.LoadScene("Editor1Exercise");
        }else{
            StartCoroutine(this.cameraShake.Shake(.2f, .2f));
        }
    }
    
    public bool addRecToTargetValidate(int recLen){
        // Places a piece only if one of that length is left, the total stays within rows × row
        // length, and the piece fits the rest of the current row. Example with row length 5
        // starting at -2: a 3 moves the cursor to 1; another 3 would end at 4, past 3, and shakes;
        // a 2 ends at 3, fills the row and wraps the cursor to x -2 one row up.
        if(controlDict[recLen] - 1 >= 0 && Editor1.recsCount*Editor1.recsLength >= this.currFullLength + recLen && (this.currTargetedX + recLen) <= this.targetXCoord + recsLength){
            this.tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + recLen.ToString() + "x1", typeof(GameObject));
            this.tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            Rectangle rec = Instantiate(tmpGO, new Vector2(this.currTargetedX, this.currTargetedY), Quaternion.identity).GetComponent<Rectangle>();
            targetedRecsIn.Add(rec);
            // The stack keeps placement order for undo.
            this.recStack.Push(rec);
            this.currTargetedX += recLen;
            if(this.currTargetedX == this.targetXCoord + recsLength){
                this.currTargetedY += 1.2f;
                this.currTargetedX = this.targetXCoord;
            }
            this.currFullLength += recLen;
            controlDict[recLen] -= 1;
            return true;
        }else{//if not valid, shake cam
            StartCoroutine(this.cameraShake.Shake(.2f, .2f));
        }
        return false;
    }

    public void resetRecsInTargets(){
        foreach(RecCounter rC in counters){
            rC.resetToZero();
        }
        foreach(Rectangle rec in targetedRecsIn){
            Destroy(rec.rectangleGO); 
            // Each removed piece goes back into the stock.
            controlDict[rec.length] += 1;
        }
        targetedRecsIn =  new List<Rectangle>();
        this.currFullLength = 0;
        this.currTargetedX = targetXCoord;
        this.currTargetedY = -5;
        this.recStack.Clear();
    }

    public void undo(){
        if(this.currFullLength > 0){
            Rectangle rec = this.recStack.Pop();
            targetedRecsIn.Remove(rec);
            controlDict[rec.length] += 1;
            this.counters[rec.length-1].down(rec.length);
            this.currTargetedX -= rec.length;
            // The cursor only falls before the row start when the popped piece had filled a row
            // and wrapped it. It then returns to where that piece began, one row down; for
            // example, -2 + 5 - 2 = 1 for a 2 in a row of 5 starting at -2.
            if(this.currTargetedX < this.targetXCoord){
                this.currTargetedX = targetXCoord + Editor1.recsLength - rec.length;
                this.currTargetedY -= 1.2f;
            }
            this.currFullLength -= rec.length;
            Destroy(rec.rectangleGO);
        }else{
            StartCoroutine(this.cameraShake.Shake(.2f, .2f));
        }
    }
    
    public void validateAndSet(){
        // Steps 1 and 3 advance validOrder only on success, while step 2 always does; after step
        // 3, further presses do nothing.
        switch(this.validOrder) {
            case 1: 
                this.validatePanelRecsAndSetupCounter();
            break;
            case 2: 
                this.setupSideCountersRemoveMain();
            break;
            case 3: 
                this.setupExerciseScene();
            break;
            default:
            break;
        }
    }

    bool recsToRemovePredicate(Rectangle rec){
        if(rec.fixedmovement == false){
            return true; 
        }
        return false; 
    }
}
