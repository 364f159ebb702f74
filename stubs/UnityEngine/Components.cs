// Stand-in for the Unity engine (not Unity itself): camera, sprites, 2D colliders and physics, audio
// and animator, with only the members that the game and its host call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // An orthographic camera over a screen of Screen.width x Screen.height pixels.
    public class Camera : Behaviour
    {
        // Half of the view's height in world units.
        public float orthographicSize { get; set; } = 5;

        /// <summary>
        /// Returns the first enabled camera on an active object in Engine.objects whatever its tag,
        /// whereas Unity's Camera.main takes only a camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy)
                        return cam;
                }
                return null;
            }
        }

        private float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                c.y + (position.y / Screen.height * 2 - 1) * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / halfWidth + 1) / 2 * Screen.width,
                ((position.y - c.y) / orthographicSize + 1) / 2 * Screen.height, position.z - c.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public abstract Bounds bounds { get; }

        protected Vector3 worldCenter
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Offset is scaled but not rotated, unlike Unity, whose colliders turn with the
                // transform.
                return transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(worldCenter, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // A circle is tested by its bounding square here, whereas Unity tests the circle's
                // own shape, so a box corner can overlap here but not in Unity.
                float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Bounds(worldCenter, new Vector3(d, d, 0));
            }
        }
    }

    public static class Physics2D
    {
        // Every enabled collider of an active object whose bounds meet the area between the two corners.
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            Vector2 low = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 high = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (c is Collider2D col && col.enabled && !col.destroyed && col.bounds.meets(low, high))
                        found.Add(col);
            }
            return found.ToArray();
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    // Plays nothing aloud: a clip is playing from Play until its length has passed or Stop.
    public class AudioSource : Behaviour
    {
        private float endTime = -1;

        public AudioClip clip { get; set; }
        public bool isPlaying { get { return Time.time < endTime; } }

        public void Play() { endTime = clip == null ? -1 : Time.time + clip.length; }
        public void Stop() { endTime = -1; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
    }
}
