using System.Collections.Generic;
using UnityEngine;
using Butterfly;

/// <summary>
/// Shared base of the levels and the editor exercises: rails, target zones, blockades, sign
/// containers and the rods of the current exercise, with the helpers that lay them out and read
/// them back. A rod's row is its D corner's y and cells are whole units.
/// </summary>
public abstract class Level : MonoBehaviour {

    // camera size of the widest view, which setCamera(0) keeps
    private const float WIDEST_VIEW = 9f;
    // row of the movable signs, above the trains
    private const int SIGNS_Y_COORD = 6;
    // x of the sign containers between the left and the right train
    private const int CONTAINER_X_COORD = -1;
    // there are rod prefabs for lengths 1 to 10 only
    private const int LONGEST_ROD = 10;

    protected int WIDTH;
    // rails run from targetXCoord to its mirror
    protected int targetXCoord = -16;
    protected GameObject tmpGO;
    protected LevelSystem levelSystem = LevelSystem.Instance;
    public ProgressBar progressBar;

    // static, so a later scene can still skip the rods of a scene already left
    public static List<Rectangle> rectangles = new List<Rectangle>();
    protected List<GameObject> targetRails = new List<GameObject>();
    protected List<GameObject> targetZones = new List<GameObject>();
    protected List<GameObject> blockades = new List<GameObject>();
    protected List<GameObject> equalitySigns = new List<GameObject>();
    protected List<GameObject> containers = new List<GameObject>();
    protected List<List<int>> controlList = new List<List<int>>();
    protected string[] esArr = { "equal", "less", "more" };

    public abstract void reset();

    public abstract void initProgressBarAndWIDTH();

    public abstract void initExerciseSet();

    public abstract void validateLevel();

    protected void destroyGOFromList(List<GameObject> list) {
        if (list == null) {
            return;
        }
        foreach (GameObject go in list) {
            Destroy(go);
        }
        list.Clear();
    }

    /// <summary>
    /// Destroys every rod (all) or only the movable ones; rods already destroyed are skipped.
    /// </summary>
    protected void destroyGOFromList(List<Rectangle> list, bool all) {
        foreach (Rectangle rec in list) {
            if (rec != null && (all || !rec.fixedmovement)) {
                Destroy(rec.gameObject);
            }
        }
    }

    protected bool recsToRemovePredicate(Rectangle rec) {
        return !rec.fixedmovement;
    }

    // lengths that have no rod
    protected bool recsToRemovePredicate(int length) {
        return length < 1 || length > LONGEST_ROD;
    }

    /// <summary>
    /// count random lengths, none negative and none longer than the longest rod, adding up to sum
    /// </summary>
    protected List<int> randomRecs(int sum, int count) {
        List<int> lengths = new List<int>();
        do {
            List<int> cuts = new List<int> { 0, sum };
            for (int i = 1; i < count; ++i) {
                cuts.Add(Random.Range(0, sum + 1));
            }
            cuts.Sort();

            lengths.Clear();
            for (int i = 1; i < cuts.Count; ++i) {
                lengths.Add(cuts[i] - cuts[i - 1]);
            }
        } while (lengths.Exists(l => l > LONGEST_ROD));
        return lengths;
    }

    /// <summary>
    /// Adds each way of writing n as a sum of positive lengths once, the longest part first.
    /// </summary>
    protected void findAllCombinations(int n, List<int[]> list) {
        addCombinations(n, n, new List<int>(), list);
    }

    private void addCombinations(int rest, int maxPart, List<int> parts, List<int[]> list) {
        if (rest == 0) {
            list.Add(parts.ToArray());
            return;
        }
        for (int part = rest < maxPart ? rest : maxPart; part > 0; --part) {
            parts.Add(part);
            addCombinations(rest - part, part, parts, list);
            parts.RemoveAt(parts.Count - 1);
        }
    }

    // a few distractor lengths below WIDTH
    protected List<int> addRedundantRectangles() {
        List<int> lengths = new List<int>();
        for (int i = Random.Range(1, 4); i > 0; --i) {
            lengths.Add(Random.Range(1, WIDTH));
        }
        return lengths;
    }

    protected void shuffleList<T>(List<T> list) {
        for (int i = list.Count - 1; i > 0; --i) {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    protected void inputTargetRails(int yCoord) {
        GameObject rail = (GameObject)Resources.Load("Prefabs/Other/Target_Rail", typeof(GameObject));
        for (int x = targetXCoord; x < -targetXCoord; ++x) {
            targetRails.Add(Instantiate(rail, new Vector2(x, yCoord), Quaternion.identity));
        }
    }

    // marks the WIDTH cells of the model row
    protected void inputTargetZone(int xCoord, int yCoord) {
        GameObject zone = (GameObject)Resources.Load("Prefabs/Other/Target_Zone", typeof(GameObject));
        for (int i = 0; i < WIDTH; ++i) {
            targetZones.Add(Instantiate(zone, new Vector2(xCoord + i, yCoord), Quaternion.identity));
        }
    }

    // a rod dropped on a marker's cell overlaps the blockade and goes back
    protected void initBlockade(int yCoord, GameObject targetLeft, GameObject targetRight) {
        GameObject blockade = (GameObject)Resources.Load("Prefabs/Other/Blockade", typeof(GameObject));
        blockades.Add(Instantiate(blockade, new Vector2((int)targetLeft.transform.position.x, yCoord), Quaternion.identity));
        blockades.Add(Instantiate(blockade, new Vector2((int)targetRight.transform.position.x, yCoord), Quaternion.identity));
    }

    // zoom narrows the view from the widest (0); shorter trains take more
    protected void setCamera(float zoom) {
        Camera.main.orthographicSize = WIDEST_VIEW - zoom;
    }

    /// <summary>
    /// Fills controlList with n pairs of trains (left, right, ...), each a random total from 1 to
    /// WIDTH made of rods of 1 to 10.
    /// </summary>
    protected void generateSets(int n) {
        for (int i = 0; i < 2 * n; ++i) {
            List<int> train = new List<int>();
            int rest = Random.Range(1, WIDTH + 1);
            while (rest > 0) {
                int len = Random.Range(1, (rest < LONGEST_ROD ? rest : LONGEST_ROD) + 1);
                train.Add(len);
                rest -= len;
            }
            controlList.Add(train);
        }
    }

    // count movable copies of each sign in a row above the trains
    protected void inputEqualitySigns(int count) {
        int xCoord = -count * esArr.Length;
        foreach (string es in esArr) {
            GameObject sign = (GameObject)Resources.Load("Prefabs/EqualitySigns/" + es, typeof(GameObject));
            sign.GetComponent<EqualitySign>().fixedmovement = false;
            for (int i = 0; i < count; ++i) {
                equalitySigns.Add(Instantiate(sign, new Vector2(xCoord, SIGNS_Y_COORD), Quaternion.identity));
                xCoord += 2;
            }
        }
    }

    // the sign standing in the container column on row yCoord
    protected GameObject getESByYcoord(int yCoord) {
        foreach (GameObject es in equalitySigns) {
            if (es != null && Mathf.RoundToInt(es.transform.position.x) == CONTAINER_X_COORD
                && Mathf.RoundToInt(es.transform.position.y) == yCoord) {
                return es;
            }
        }
        return null;
    }

    protected int getLengthLeft(int yCoord) {
        return lengthOnRow(yCoord, true);
    }

    protected int getLengthRight(int yCoord) {
        return lengthOnRow(yCoord, false);
    }

    private int lengthOnRow(int yCoord, bool left) {
        int length = 0;
        foreach (Rectangle rec in recsOnRow(yCoord, left)) {
            length += rec.length;
        }
        return length;
    }

    // the rods on row yCoord left or right of the container column
    private List<Rectangle> recsOnRow(int yCoord, bool left) {
        return rectangles.FindAll(rec => rec.D.y == yCoord
            && (left ? rec.D.x < CONTAINER_X_COORD : rec.D.x > CONTAINER_X_COORD));
    }

    // the left rods form one train with no gap that ends at x = -2
    protected bool fullTrainLeft(int yCoord) {
        return fullTrain(yCoord, true);
    }

    // the right rods form one train with no gap that starts at x = 1
    protected bool fullTrainRight(int yCoord) {
        return fullTrain(yCoord, false);
    }

    private bool fullTrain(int yCoord, bool left) {
        int minX = 100;
        int maxX = -100;
        int length = 0;
        foreach (Rectangle rec in recsOnRow(yCoord, left)) {
            length += rec.length;
            if (rec.D.x < minX) {
                minX = rec.D.x;
            }
            if (rec.D.x + rec.length > maxX) {
                maxX = rec.D.x + rec.length;
            }
        }
        if (length == 0 || maxX - minX != length) {
            return false;
        }
        return left ? maxX == CONTAINER_X_COORD - 1 : minX == CONTAINER_X_COORD + 2;
    }
}
