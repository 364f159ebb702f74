/*
 * Runs the second editor scene: the player drops pieces into the input panel, and Update recolours
 * it each frame until the row is accepted. A row passes when it lies on one line without gaps,
 * totals at most 10 and has at least two pieces. validateAndContinue then locks those pieces at y
 * -5 into the static fixedRecs list, left to right, and loads Editor2Exercise.
 */
using System.Collections.Generic;



using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class Editor2 : Editor
{
    public static List<Rectangle> fixedRecs;
    private bool alreadyFixed;
    public static int recsLength;
    public static int recsCount;
    public GameObject inputPanel;
    public GameObject resetButton;
    public GameObject targetLeft;
    public GameObject lessOrEqual10;
    public GameObject moreThan1;
    public CameraShake cameraShake;

    void Awake()
    {
        setupVariables();
        initColors();
        // Only lengths under 10 get starting pieces.
        initRecsAndSetupEditor(this.targetLeft, 10);
    }

    public override void setupVariables(){
        this.controlDict = levelSystem.setupDict();
        initLists();
        this.alreadyFixed = false;
        recsLength = 0;
    }

    public override void initLists(){
        // The lists are static, so objects left over from an earlier visit are destroyed before
        // new lists are made.
        if(fixedRecs != null){
            foreach(Rectangle rect in fixedRecs){
                Destroy(rect.rectangleGO);
            }
        }
        fixedRecs = new List<Rectangle>();
        if(initRectangles != null){
            foreach(Rectangle rect in initRectangles){
                Destroy(rect.rectangleGO);
            }
        }
        initRectangles =  new List<Rectangle>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!alreadyFixed)
            validateRectsInPanel();
    }

    public void validateAndContinue(){
        if(validateRectsInPanel() == true){
            Editor2.recsCount = 0;
            this.alreadyFixed = true;
            // Scans each integer x across the target. A panel piece whose x matches is locked, and
            // x skips past its length, so fixedRecs ends up ordered left to right. Only pieces
            // standing exactly on an integer x are matched.
            for(int xCoord = (int)this.targetLeft.transform.position.x; xCoord < this.targetLeft.transform.position.x * -1; xCoord++){
                foreach(Rectangle rec in initRectangles){
                    if(rec.rectangleGO.transform.position.y < -2.0){
                        if(rec.transform.position.x == xCoord){
                            rec.rectangleGO.transform.position = new Vector3(rec.rectangleGO.transform.position.x, -5, rec.rectangleGO.transform.position.z);
                            rec.fixedmovement = true;
                            fixedRecs.Add(rec);
                            xCoord += rec.length-1;
                        }
                    }else{
                        Destroy(rec.rectangleGO); 
                    }
                }
            }
            initRectangles.RemoveAll(recsToRemovePredicate);
            Destroy(inputPanel);
            SceneManager.LoadScene("Editor2Exercise");
        }
    }

    private bool validateRectsInPanel(){
        recsLength = 0;
        Editor2.recsCount = 0;
        int minX = MOST_LEFT;
        int maxX = MOST_RIGHT;
        HashSet<int> set = new HashSet<int>();
        foreach(Rectangle rec in initRectangles){
            if(rec.rectangleGO.transform.position.y < -2.0){
                recsLength += rec.length;
                // Here recsCount counts the pieces in the row and is recomputed on every check.
                Editor2.recsCount += 1;
                set.Add((int)rec.rectangleGO.transform.position.y);
                if(rec.A.x < minX){
                    minX = rec.A.x;
                }
                if(rec.B.x > maxX){
                    maxX = rec.B.x;
                }
            }
        }
        if(recsLength == 0){
            this.lessOrEqual10.SetActive(false);
            this.moreThan1.SetActive(false);
            this.inputPanel.GetComponent<Image>().color = whiteAlpha;
        
        }else if(set.Count > 1 || maxX-minX != recsLength || recsLength > 10 || Editor2.recsCount < 2){
            this.lessOrEqual10.SetActive(recsLength > 10);
            this.moreThan1.SetActive(Editor2.recsCount < 2);
            this.inputPanel.GetComponent<Image>().color = redAlpha;
        }else{
            this.lessOrEqual10.SetActive(false);
            this.moreThan1.SetActive(false);
            if(recsLength > 1){
                this.inputPanel.GetComponent<Image>().color = greenAlpha;
                return true;
            }else{
                this.inputPanel.GetComponent<Image>().color = redAlpha;
            }
        }
        return false;
    }
    bool recsToRemovePredicate(Rectangle rec){
        if(rec.fixedmovement == false){
            return true; 
        }
        return false; 
    }
}
