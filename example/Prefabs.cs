// The host's prefabs, registered under the Resources paths that the game loads. The art is a blank
// placeholder: each sprite is only a name.
using UnityEngine;

public static class Prefabs
{
    public static void register()
    {
        for (int n = 1; n <= 10; n++)
        {
            Engine.AddResource("Prefabs/Rectangles/" + n + "x1", rod(n));
            if (n > 1)
                Engine.AddResource("Prefabs/EmptyTargetRecs/emptyTargetRec" + n, plain("emptyTargetRec" + n));
        }
        Engine.AddResource("Prefabs/Other/Target_Rec", plain("Target_Rec"));
        Engine.AddResource("Prefabs/Other/Target_Rail", plain("Target_Rail"));
        Engine.AddResource("Prefabs/Other/Target_Zone", plain("Target_Zone"));
        Engine.AddResource("Prefabs/Other/Blockade", Engine.Asset(() =>
        {
            GameObject go = sprite("Blockade", 1);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.offset = new Vector2(0.5f, -0.5f);
            return go;
        }));
        Engine.AddResource("Prefabs/EqualitySigns/signContainer", plain("signContainer"));
        foreach (string name in new[] { "equal", "less", "more" })
            Engine.AddResource("Prefabs/EqualitySigns/" + name, Engine.Asset(() => sign(name)));
    }

    // A rod's position is its top-left corner; its collider lies a little inside it, so rods that
    // only touch do not overlap.
    private static GameObject rod(int length)
    {
        return Engine.Asset(() =>
        {
            GameObject go = sprite(length + "x1", 2);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(length - 0.1f, 0.9f);
            box.offset = new Vector2(length / 2f, -0.5f);
            go.AddComponent<Rectangle>();
            return go;
        });
    }

    private static GameObject sign(string name)
    {
        GameObject go = sprite(name, 2);
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 0.45f;
        circle.offset = new Vector2(0.5f, -0.5f);
        go.AddComponent<EqualitySign>();
        return go;
    }

    private static GameObject plain(string name)
    {
        return Engine.Asset(() => sprite(name, 1));
    }

    private static GameObject sprite(string name, int order)
    {
        GameObject go = new GameObject(name);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite { name = name };
        sr.sortingOrder = order;
        return go;
    }
}
