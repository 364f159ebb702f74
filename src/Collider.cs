/*
 * Builds four invisible walls around the camera's view when the scene starts. Start measures the
 * visible world width and height from the main camera, then creates Top, Bottom, Left and Right
 * children, each with a BoxCollider2D. It stretches each wall to span its edge and places it just
 * outside the view, overlapping the view by 0.25 units.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

public class Collider : MonoBehaviour
{
    private Vector2 screenSize;
    private float colliderWidth = 2f;
    // Start is called before the first frame update
    void Start()
    {
        Dictionary<String, Transform> dictionary = new Dictionary<String, Transform>();
        dictionary.Add("Top", new GameObject().transform);
        dictionary.Add("Bottom", new GameObject().transform);
        dictionary.Add("Right", new GameObject().transform);
        dictionary.Add("Left", new GameObject().transform);

        
        Vector2 screenVector = Camera.main.transform.position;

        // Half the world distance between the screen's left and right edges, so each wall can be
        // placed outward from the camera centre.
        screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0))) * 0.5f;
        screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)), Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height))) * 0.5f;

        foreach(KeyValuePair<String, Transform> kvp in dictionary){
            kvp.Value.gameObject.AddComponent<BoxCollider2D>();
            kvp.Value.name = kvp.Key + "Collider";
            kvp.Value.parent = transform;

            if(kvp.Key == "Left" || kvp.Key == "Right"){
                kvp.Value.localScale = new Vector3(colliderWidth, screenSize.y * 2, colliderWidth);
            }
            else{
                kvp.Value.localScale = new Vector3(screenSize.x * 2, colliderWidth, colliderWidth);
            }
        }
        // Worked example: a view 20 units wide gives screenSize.x 10, so the 2-wide right wall
        // centres at camera x + 10 + 1 - 0.25 = x + 10.75 and its inner face sits 0.25 inside the
        // edge.
        dictionary["Right"].position = new Vector2(screenVector.x + screenSize.x + dictionary["Right"].localScale.x  * 0.5f - 0.25f , screenVector.y );
        dictionary["Left"].position = new Vector2(screenVector.x - screenSize.x - dictionary["Left"].localScale.x  * 0.5f + 0.25f , screenVector.y );
        dictionary["Top"].position = new Vector2(screenVector.x, screenVector.y + screenSize.y + dictionary["Top"].localScale.y  * 0.5f - 0.25f );
        dictionary["Bottom"].position = new Vector2(screenVector.x, screenVector.y - screenSize.y - dictionary["Bottom"].localScale.y  * 0.5f + 0.25f );
    }
}
