using UnityEngine;

public class Rectangle : MonoBehaviour
{
    /// <summary>
    /// smartDrag keeps the grab offset between cursor and rectangle instead of snapping its origin
    /// to the cursor.
    /// </summary>
    private bool dragged=false, smartDrag=true; //priznak, zda je objekt zrovna tahnut, a v jakem modu
    private SpriteRenderer spriteRenderer; //z duvodu menici se layer order
    public bool fixedmovement = false; //zda je mozny pohyb objektu
    public GameObject rectangleGO;
    private BoxCollider2D boxCollider2D;
    private Collider2D[] overlap;
    private Vector2 initPosition;
    private Vector2 initPositionMouse;
    private Vector2 initPositionObject;
    public int length;
    public Vector2Int A, B, C, D;
    

    private void Awake()
    {
        rectangleGO = gameObject;
        initPosition = gameObject.transform.position; //prvotni pozice obdelniku
        // The length is read from the sprite name before the first 'x', e.g. "3x1" gives 3; a name
        // without a leading number makes Parse throw.
        length = int.Parse(GetComponent<SpriteRenderer>().sprite.name.Split('x')[0]); //delka obdelniku, kvuli zjistovani kolizi s okolnimi obdelniky
        // Corners span length by one unit: at position (2,5) with length 3, A=(2,4), B=(5,4),
        // C=(5,5), D=(2,5).
        A = new Vector2Int((int)transform.position.x, (int)(transform.position.y - 1));
        B = new Vector2Int((int)(transform.position.x + length), (int)(transform.position.y - 1));
        C = new Vector2Int((int)(transform.position.x + length), (int)transform.position.y);
        D = new Vector2Int((int)transform.position.x, (int)transform.position.y);
    }


    private void Start()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        // Seeded at start so OnMouseUp has a result even if the rectangle was never moved.
        overlap = Physics2D.OverlapAreaAll(boxCollider2D.bounds.min, boxCollider2D.bounds.max); //detekce pruniku s jinymi collidery ve scene
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    //Zachyceni a hybani obdelnikem
    private void Update()
    {
        if (dragged && !fixedmovement)
        {
            if (!smartDrag)
            {
                transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            else
            {
                transform.position = initPositionObject + ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - initPositionMouse); 
            }
            // Overlap is refreshed every frame of the drag, so the release test uses the final
            // position.
            overlap = Physics2D.OverlapAreaAll(boxCollider2D.bounds.min, boxCollider2D.bounds.max);
        }
    }

    //zjisteni pohybu kurzorem
    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0) && !fixedmovement && smartDrag)
        {
            initPositionMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            initPositionObject = transform.position;
            // Raised above the other rectangles while dragging, and back to 2 on release.
            spriteRenderer.sortingOrder = 3;
            dragged = true;
        }
    }

    //pusteni tlacitka muze vest ke kolizi, a nasleduje test jestli se neprekreva s jinym objektem
    private void OnMouseUp()
    {
        if (!fixedmovement)
        {
            spriteRenderer.sortingOrder = 2;
            dragged = false;
            // The area always contains this rectangle's own collider, so more than one hit means
            // it overlaps something else.
            if (overlap.Length > 1) //v pripade preklopu dojde vraceni na prvotni pozici
            {
                transform.position = initPosition;
            }
            else //v jine pripade se zaokrouhli pozice
            {
                transform.position = new Vector2(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
            }
            updatePoints();
            // The accepted position becomes the new fallback for the next failed drop.
            initPosition = gameObject.transform.position;

        }
    }


    //aktualizace pozice A-D na zaklade aktualni pozice
    public void updatePoints()
    {
        A = new Vector2Int((int)transform.position.x, (int)(transform.position.y - 1));
        B = new Vector2Int((int)(transform.position.x + length), (int)(transform.position.y - 1));
        C = new Vector2Int((int)(transform.position.x + length), (int)transform.position.y);
        D = new Vector2Int((int)transform.position.x, (int)transform.position.y);
    }
}
