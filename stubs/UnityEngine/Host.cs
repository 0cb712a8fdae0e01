// Stand-in for the Unity engine (a host program, not rebuilt): time, input, screen, layers, data
// path and the 2D hit test. The setters marked "host" are the host's part: a run or a test
// advances time, holds keys and clicks through them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        F4 = 285,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10,
        F11,
        F12,
        Mouse0 = 323,
    }

    public static class Time
    {
        /// <summary>
        /// Seconds since the game started; the host advances it.
        /// </summary>
        public static float fixedTime { get; set; }
    }

    public static class Input
    {
        /// <summary>
        /// host: the keys held down in this frame.
        /// </summary>
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

        /// <summary>
        /// host: the keys and mouse buttons released in this frame.
        /// </summary>
        public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

        /// <summary>
        /// The pointer in screen pixels, from the top left; the host moves it.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return HeldKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return KeysUp.Contains(key);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return KeysUp.Contains(KeyCode.Mouse0 + button);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        /// <summary>
        /// The game's data folder: Assets beside the binaries.
        /// </summary>
        public static string dataPath
        {
            get { return System.IO.Path.Combine(System.AppContext.BaseDirectory, "Assets"); }
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Unity's built-in layers, then the game's own from its project settings.
        /// </summary>
        private static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Sprites" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(Layers, layerName);
        }
    }

    public class Collider2D : Component
    {
        internal static readonly List<Collider2D> All = new List<Collider2D>();

        public Collider2D()
        {
            All.Add(this);
        }

        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        /// <summary>
        /// The box is centred on the transform's world position.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 centre = transform.position;
            return System.Math.Abs(point.x - centre.x) <= size.x / 2 && System.Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first active collider on one of the mask's layers that holds the point, or null.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Collider2D collider in Collider2D.All)
            {
                if (collider.gameObject.activeInHierarchy && 0 != (layerMask & (1 << collider.gameObject.layer)) && collider.OverlapPoint(point))
                {
                    return collider;
                }
            }
            return null;
        }
    }
}
