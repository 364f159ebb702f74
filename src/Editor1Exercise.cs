/*
 * Builds the practice level from the pieces chosen in Editor1 and checks it. reset clears the
 * level's objects and rebuilds in order: the target zone with per-row rails and blockades, then
 * the locked panel pieces in a row at y 3, then the placed pieces, shuffled and scattered.
 * targetXCoordE and targetYCoordE act as a shared cursor through these steps, so each step sets
 * them for the next. validateLevel passes when every rail is exactly filled, then fades and
 * reloads Editor1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Editor1Exercise : Level
{
    private int recsCount;
    private int targetYCoordE;
    private int targetXCoordE;
    public GameObject targetLeft;
    public GameObject targetRight;
    public CameraShake cameraShake;

    public void Awake()
    {
        this.targetYCoordE = 1;
        this.recsCount = Editor1.recsCount;
        initProgressBarAndWIDTH();
        // Centred start (-2 for a width of 5), used for the target zone and the locked row.
        this.targetXCoordE = -(int)Mathf.Floor(WIDTH / 2);
        reset();
    }

    public override void initProgressBarAndWIDTH(){
        this.WIDTH = Editor1.recsLength;
    }

    private Vector2Int randomizeRectsOnInit(int len){
        // Random.Range with ints excludes the upper bound, so each piece gets a gap of 1 or 2
        // cells. A piece that would pass the right marker wraps to the left marker, one row lower.
        this.targetXCoordE += UnityEngine.Random.Range(1, 3);
        if(this.targetXCoordE + len > (int)this.targetRight.transform.position.x){
            this.targetXCoordE = (int)this.targetLeft.transform.position.x + UnityEngine.Random.Range(1, 3);
            this.targetYCoordE -= 1;
        }
        // Rails sit at y 1, -1 and -3 for the first, second and third row, so a piece whose y
        // lands on a rail in use moves one down and starts between rails. For example, with 2 rows
        // a y of 1 becomes 0 and -1 becomes -2.
        switch(recsCount){
            case 1:
                if(this.targetYCoordE == 1){
                    this.targetYCoordE -= 1;
                }
            break;
            case 2:
                if(this.targetYCoordE == 1 || this.targetYCoordE == -1){
                    this.targetYCoordE -= 1;
                }
            break;
            case 3:
                if(this.targetYCoordE == 1 || this.targetYCoordE == -1 || this.targetYCoordE == -3){
                    this.targetYCoordE -= 1;
                }
            break;
            default:
            break;
        }
        return new Vector2Int(this.targetXCoordE, this.targetYCoordE);
    }

    public override void reset(){
        destroyGOFromList(this.targetZones);
        destroyGOFromList(this.targetRails);
        destroyGOFromList(this.blockades);
        destroyGOFromList(rectangles,true);
        rectangles = new List<Rectangle>();
        initExerciseSet();
    }

    public override void initExerciseSet(){
        inputTargets();
        initFixedRecs();
        initRectangles();
    }

    private void inputTargets(){
        inputTargetZone(this.targetXCoordE, this.targetYCoordE+2);
        for(int i=0; i < this.recsCount; i++){
            inputTargetRails(this.targetYCoordE);
            initBlockade(this.targetYCoordE, this.targetLeft, this.targetRight);
            // Rows go two units down, so after this loop the y cursor is below the last rail, and
            // initFixedRecs resets it.
            this.targetYCoordE -= 2;
        }
    }

    private void initFixedRecs(){
        int initXCoord = this.targetXCoordE;
        this.targetYCoordE = 3;
        foreach(Rectangle rectangle in Editor.initRectangles){
            this.tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + rectangle.length.ToString() + "x1", typeof(GameObject));
            this.tmpGO.GetComponent<Rectangle>().fixedmovement = true;
            rectangles.Add(Instantiate(this.tmpGO, new Vector3(initXCoord,this.targetYCoordE, 0), Quaternion.identity).GetComponent<Rectangle>());
            initXCoord += rectangle.length;
        }
        // Scattering starts from the left marker on the first rail.
        this.targetXCoordE = (int)this.targetLeft.transform.position.x;
        this.targetYCoordE = 1;
    }

    private void initRectangles(){
        shuffleList(Editor1.targetedRecsIn);
        foreach(Rectangle rec in Editor1.targetedRecsIn){
            this.tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + rec.length.ToString() + "x1", typeof(GameObject));
            Vector2Int pos = randomizeRectsOnInit(rec.length);
            this.tmpGO.GetComponent<Rectangle>().fixedmovement = false;
            rectangles.Add(Instantiate(this.tmpGO, new Vector3(pos.x,pos.y, 0), Quaternion.identity).GetComponent<Rectangle>());
            this.targetXCoordE += rec.length;
        }
        // Puts the cursors back on the centred start and the first rail for the next reset.
        this.targetXCoordE = -(int)Mathf.Floor(WIDTH / 2);
        this.targetYCoordE = 1;
    }

    private bool validateAllRecsOnRail(int yRailCoord){
        int minX = 100;
        int maxX = -100;
        int sumOfLengths = 0;
        foreach(Rectangle rec in rectangles){
            if(rec.fixedmovement == false){
                // Only movable pieces whose D corner lies on this rail count.
                if(rec.D.y == yRailCoord){
                    sumOfLengths += rec.length;
                    if(rec.D.x < minX){
                        minX = rec.D.x;
                    }
                    if(rec.D.x + rec.length > maxX){
                        maxX = rec.D.x + rec.length;
                    }
                }
            }
        }
        // The row passes when the span and the summed length both equal WIDTH, so there is no gap
        // and no overlap. For WIDTH 5, pieces of 2 and 3 at D.x 0 and 2 span 0 to 5 and pass. An
        // empty rail keeps 100 and -100 and fails.
        if(maxX-minX != WIDTH || sumOfLengths != WIDTH ){
            return false;
        }
        return true;
    }

    public override void validateLevel(){
        bool allRailsFull = true;
        List<int> yCoords = new List<int>();
        // Same rail rows as randomizeRectsOnInit uses.
        switch(recsCount){
            case 1:
                yCoords.Add(1);
            break;
            case 2:
                yCoords.Add(1);
                yCoords.Add(-1);
            break;
            case 3:
                yCoords.Add(1);
                yCoords.Add(-1);
                yCoords.Add(-3);
            break;
            default:
            break;
        }
        foreach(int yCoord in yCoords){
            if(validateAllRecsOnRail(yCoord) == false){
                allRailsFull = false;
            }
        }
        if(allRailsFull){
            StartCoroutine(this.cameraShake.Correct("Editor1"));
        }else{
            StartCoroutine(this.cameraShake.Shake(.2f, .2f));
        }
    }

    public void reorganize(){
        destroyGOFromList(rectangles,false);
        rectangles.RemoveAll(recsToRemovePredicate);
        // Re-scatters from the left marker on the first rail, like a fresh build, without touching
        // the rails or the locked row.
        this.targetXCoordE = (int)this.targetLeft.transform.position.x;
        this.targetYCoordE = 1;
        initRectangles();
    }


    //count different y coordinates
    public virtual bool countDifferentYCoords(int yRecsCount){
        List<int> yCoordinates = new List<int>();
        foreach(Rectangle rectangle in rectangles){
            if(!rectangle.fixedmovement){
                if(!yCoordinates.Contains(rectangle.A.y)){
                    yCoordinates.Add(rectangle.A.y);
                }
            }
        }
        // True only when the movable pieces use exactly the given number of distinct A.y rows.
        if(yCoordinates.Count != yRecsCount){
            return false;
        }
        return true;
    }
    //movable recs must lie within the target width
    public virtual bool checkXCoords(int xStartCoord){
        foreach(Rectangle rectangle in rectangles){
            if(!rectangle.fixedmovement){
                if(rectangle.A.x < xStartCoord || rectangle.B.x > xStartCoord + WIDTH){
                    return false;
                }
            }
        }
        return true;
    }
}
