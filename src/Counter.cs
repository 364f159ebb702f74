/*
 * Lets the player pick how many rows, from 1 to 3, and previews them. Each change rebuilds the
 * markers. It finds every Rectangle in the scene and takes the leftmost A.x and the total length.
 * Then, for each row, it lays a rail across x -20 to 19 and a run of target cells of that total
 * length, starting from that leftmost x.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    private const int MIN = 1; 
    private const int MAX = 3;
    private int current;
    public Text text;
    private List<GameObject> targetRecs;
    private List<GameObject> targetRails;

    // Start is called before the first frame update
    void Start()
    {
        current = 1;
        text.text = current.ToString();
        targetRecs = new List<GameObject>();
        targetRails = new List<GameObject>();
        // The first build waits 0.2 seconds; later builds from up and down run at once.
        StartCoroutine(changeTargetRecs(0.2f));
    }

    System.Collections.IEnumerator changeTargetRecs(float time){
        yield return new WaitForSeconds(time); 
        foreach(GameObject go in targetRecs){
            Destroy(go);
        }
        targetRecs = new List<GameObject>();
        Rectangle[] rects = FindObjectsOfType<Rectangle>();
        // 20 is the starting value for the leftmost search; with no rectangles the sum stays 0 and
        // only rails are laid.
        int minX = 20;
        int sumOfLengths = 0;
        int yCoord = -5;
        foreach(Rectangle rec in rects){
            if(rec.A.x < minX){
                minX = rec.A.x;
            }
            sumOfLengths += rec.length;
        }
        for(int r=0; r<current; r++){
            // Rows land at y -3, -1 and 1, two apart from the -5 start. Rails and cells both go
            // into targetRecs, so the next rebuild destroys both.
            yCoord += 2;
            for(int x=-20; x < 20; x++){
                this.targetRecs.Add(Instantiate((GameObject)Resources.Load("Prefabs/Other/Target_Rail", typeof(GameObject)),new Vector2(x,yCoord), Quaternion.identity));
            }
            for(int recCount=0; recCount < sumOfLengths; recCount++){
                this.targetRecs.Add(Instantiate((GameObject)Resources.Load("Prefabs/Other/Target_Rec", typeof(GameObject)),new Vector2(minX + recCount,yCoord), Quaternion.identity));
            }
        }
    }

    public void up(){
        if(current < MAX){
            current++;
            text.text = current.ToString();
            StartCoroutine(changeTargetRecs(0f));
        }
    }    

    public void down(){
        if(current > MIN){
            current--;
            text.text = current.ToString();
            StartCoroutine(changeTargetRecs(0f));
        }
    }    

    public int getCurrentRecCount(){
        return current;
    }    

    public void removeTargetRecsAndRails(){
        foreach(GameObject go in this.targetRecs){
            Destroy(go);
        }
        targetRecs = new List<GameObject>();
        foreach(GameObject go in this.targetRails){
            Destroy(go);
        }
        targetRails = new List<GameObject>();
    }
}
