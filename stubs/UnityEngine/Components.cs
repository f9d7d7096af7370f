// Stand-in for Unity's built-in components and assets: Camera (orthographic, on a 1080x1920
// screen), Canvas, 2D box colliders with Physics2D.OverlapCircle, 3D box colliders (triggers run in
// Engine.cs), SpriteRenderer, CanvasGroup, AudioSource (no sound device), and blank AudioClip, Sprite
// and Texture2D placeholders.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1080, ScreenHeight = 1920;

        public float orthographicSize = 5;

        public float aspect { get { return ScreenWidth / ScreenHeight; } }

        /// <summary>
        /// This returns any Camera that the scene search finds. Real Unity's Camera.main gives only
        /// a camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (orthographicSize * aspect) * ScreenWidth / 2 + ScreenWidth / 2,
                (p.y - c.y) / orthographicSize * ScreenHeight / 2 + ScreenHeight / 2, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            return new Vector3(c.x + (s.x - ScreenWidth / 2) / (ScreenWidth / 2) * orthographicSize * aspect,
                c.y + (s.y - ScreenHeight / 2) / (ScreenHeight / 2) * orthographicSize, c.z + s.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Rect pixelRect { get { return new Rect(0, 0, Camera.ScreenWidth, Camera.ScreenHeight); } }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal float Distance(Vector2 p)
        {
            var c = (Vector2)(transform.position + (Vector3)offset);
            float dx = Math.Max(Math.Abs(p.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(p.y - c.y) - size.y / 2, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        internal float CenterDistance(Vector2 p)
        {
            var c = (Vector2)(transform.position + (Vector3)offset);
            return (float)Math.Sqrt((p.x - c.x) * (p.x - c.x) + (p.y - c.y) * (p.y - c.y));
        }
    }

    public static class Physics2D
    {
        /// <summary>The nearest active box on a layer of the mask that meets the circle, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Engine.Objects
                .Where(g => !g.destroyed && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<BoxCollider2D>())
                .Where(c => c.enabled && c.Distance(point) <= radius)
                .OrderBy(c => c.CenterDistance(point))
                .FirstOrDefault();
        }
    }

    public class Collider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1;

        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public float volume { get { return _volume; } set { _volume = Math.Clamp(value, 0, 1); } }

        /// <summary>
        /// isPlaying turns true and never back to false, and PlayDelayed ignores its delay. A real
        /// AudioSource stops playing when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Texture2D : Object { }
}
