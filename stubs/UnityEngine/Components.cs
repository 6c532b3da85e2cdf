// Stand-in for the Unity engine: the built-in components and assets that the game's scripts use.
// They keep the state that the scripts and the host read; nothing is drawn, played or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Orthographic, 5 world units from the centre to the top of the screen.</summary>
    public class Camera : Component
    {
        const float HalfHeight = 5f;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        static float UnitsPerPixel => 2f * HalfHeight / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Host side: the clip playing on layer 0.</summary>
        public AnimationClip clip;

        public void SetBool(string name, bool value) => bools[name] = value;

        /// <summary>Read by the host.</summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            clip is null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public enum ForceMode2D { Impulse = 1 }

    [System.Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    /// <summary>Keeps velocity and constraints; nothing moves the body.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints;

        /// <summary>An impulse changes the velocity by force / mass.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
    }

    public class Collider2D : Component
    {
    }

    /// <summary>What the host hands to OnCollisionEnter2D.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) => this.collider = collider;

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Contains((collider1, collider2));

        /// <summary>Nothing is simulated, so nothing is hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
    }
}
