/*
 * Base for the editor scenes. It holds the number of pieces per length in controlDict, the panel
 * colours, and the static initRectangles list that a later scene reads. initRecsAndSetupEditor
 * lays out the movable starting pieces, and keepUnordered sorts the ones left in the panel by
 * cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public abstract class Editor : MonoBehaviour
{
    /// <summary>
    /// Sentinels for min and max searches: the minimum starts high at 200 and the maximum low at
    /// -200, so the first piece replaces both.
    /// </summary>
    protected const int MOST_LEFT = 200;
    protected const int MOST_RIGHT = -200;
    protected GameObject tmpGO;
    protected Dictionary<int,int> controlDict; 
    protected Color redAlpha; 
    protected Color greenAlpha; 
    protected Color whiteAlpha; 
    public static List<Rectangle> initRectangles =  new List<Rectangle>();
    protected LevelSystem levelSystem = LevelSystem.Instance;

    public abstract void setupVariables();

    public abstract void initLists();

    protected void initColors(){
        this.redAlpha = new Color(255, 0, 0, 0.5f);
        this.greenAlpha = new Color(0, 255, 0, 0.45f);
        this.whiteAlpha = new Color(255, 255, 255, 0.45f);
    }

    protected void initRecsAndSetupEditor(GameObject targetLeft, int maxLength){
        Vector3 posV = targetLeft.transform.position;
        posV.x = (int)posV.x;
        posV.y = 4;
        int startX = (int)posV.x;
        foreach(KeyValuePair<int, int> entry in controlDict){
            if(entry.Key < maxLength){
                // Wraps to a new row one unit lower once a run would pass the mirror of
                // targetLeft's x, less 2.5. With targetLeft at -14, a 3-long piece at x 9 reaches
                // 12 > 11.5 and wraps.
                if(posV.x + entry.Key > targetLeft.transform.position.x * -1 - 2.5){
                    posV.x = startX;
                    posV.y--;
                }
                // All copies of one length share the same position, stacked, and x advances by the
                // length only once.
                for(int i=0; i < entry.Value; i++){
                    this.tmpGO = (GameObject)Resources.Load("Prefabs/Rectangles/" + entry.Key.ToString() + "x1", typeof(GameObject));
                    this.tmpGO.GetComponent<Rectangle>().fixedmovement = false;
                    initRectangles.Add(Instantiate(this.tmpGO, posV, Quaternion.identity).GetComponent<Rectangle>());
                }
                posV.x += entry.Key;
            }
        }
    }

    /// <summary>
    /// Returns the rectangles whose D corner falls on integer cells x -15..14, y -7..-2, all the
    /// panel that the screen walls leave, ordered bottom row first, then left to right.
    /// </summary>
    protected List<Rectangle> keepUnordered(List<Rectangle> list){
        List<Rectangle> newList = new List<Rectangle>();
        for(int yCoord=-7; yCoord < -1; yCoord++){
            for(int xCoord=-15; xCoord < 15; xCoord++){
                foreach(Rectangle rect in list){
                    if(rect.D.x == xCoord && rect.D.y == yCoord){
                        newList.Add(rect);
                    }
                }
            }
        }
        return newList;
    }
}
