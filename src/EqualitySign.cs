/*
 * Lets a sign be dragged with the mouse unless fixedmovement is set. On release, it snaps to
 * whole-number coordinates, or goes back to where it last rested if it overlaps another collider.
 * Update moves the sign while it is dragged and refreshes the overlap list that OnMouseUp checks.
 */
using UnityEngine;

public class EqualitySign : MonoBehaviour
{
    bool dragged;
    public bool fixedmovement;
    bool smartDrag = true;

    SpriteRenderer spriteRenderer;
    CircleCollider2D circleCollider2D;
    Collider2D[] overlap;
    Vector2 initPosition;
    Vector2 initPositionMouse;
    Vector2 initPositionObject;

    void Awake()
    {
        initPosition = this.gameObject.transform.position;
    }

    void Start()
    {
        circleCollider2D = GetComponent<CircleCollider2D>();
        overlap = Physics2D.OverlapAreaAll(circleCollider2D.bounds.min, circleCollider2D.bounds.max);
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (dragged && !fixedmovement)
        {
            if (!smartDrag)
            {
                transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }else{
                // Keeps the offset between the grab point and the sign, so the sign does not jump
                // to the cursor.
                transform.position = initPositionObject + (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - initPositionMouse;    
            }
            overlap = Physics2D.OverlapAreaAll(circleCollider2D.bounds.min, circleCollider2D.bounds.max);
        }
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0) && (!fixedmovement) && smartDrag)
        {
            initPositionMouse = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            initPositionObject = transform.position;
            // Drawn above the others while dragged, and set back to order 2 on release.
            spriteRenderer.sortingOrder = 3;
            dragged = true;
        }
    }

    void OnMouseUp()
    {
        if (!fixedmovement)
        {
            spriteRenderer.sortingOrder = 2;
            dragged = false;
            // Counting the sign's own collider, more than one hit means it overlaps something
            // else.
            if (overlap.Length > 1)
            {
                transform.position = initPosition;
            }
            else
            {
                transform.position = new Vector2(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
            }
            // Records the new resting place, so a later bad drop returns here rather than to the
            // spawn point.
            initPosition = this.gameObject.transform.position;
        }
    }
}
