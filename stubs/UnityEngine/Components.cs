// Stand-in for the Unity engine (UnityEngine): the cameras, box colliders and physics queries, and
// the plain components (text, renderers, sound, animation, rigidbody) that the game's scripts call.
// Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// These are fixed at 960 by 640 and writable so host code can set them, unlike Unity, where
    /// they report the real screen and cannot be assigned.
    /// </summary>
    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    /// <summary>An orthographic camera looking along its own forward axis.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Every camera in this stub is orthographic, unlike Unity, where a new camera uses
        /// perspective unless it is set otherwise.
        /// </summary>
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            var offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * UnitsPerPixel;
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box: center and size times the world scale, rotation left out.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal (float[] min, float[] max) Bounds()
        {
            var scale = transform.lossyScale;
            var middle = transform.position + Vector3.Scale(center, scale);
            var half = Vector3.Scale(size, scale) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            var low = middle - half;
            var high = middle + half;
            return (new[] { low.x, low.y, low.z }, new[] { high.x, high.y, high.z });
        }

        /// <summary>The distance along the ray to where it enters the box; a ray that starts
        /// inside does not hit it.</summary>
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            var (min, max) = Bounds();
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    distance = 0;
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }

            distance = near;
            return near >= 0 && near <= far;
        }

        internal bool Overlaps(BoxCollider other)
        {
            var (min, max) = Bounds();
            var (otherMin, otherMax) = other.Bounds();
            return Enumerable.Range(0, 3).All(i => min[i] < otherMax[i] && otherMin[i] < max[i]);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider trigger, BoxCollider body)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The nearest hit within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            var hits = RaycastAll(ray.origin, ray.direction, maxDistance);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (var box in ActiveBoxes())
            {
                if (box.Hit(origin, direction.normalized, out float distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = box, distance = distance });
                }
            }

            return hits.ToArray();
        }

        static List<BoxCollider> ActiveBoxes() =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).ToList();

        /// <summary>Sends OnTriggerEnter to both objects when a collider under a Rigidbody first
        /// overlaps an active trigger.</summary>
        internal static void Step()
        {
            // Only OnTriggerEnter is sent, and only box colliders take part, unlike Unity, which
            // also sends OnTriggerStay and OnTriggerExit and checks other collider shapes.
            var boxes = ActiveBoxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var trigger in boxes.Where(b => b.isTrigger))
            {
                foreach (var body in boxes.Where(b => b != trigger && HasRigidbody(b.transform) && b.Overlaps(trigger)))
                {
                    now.Add((trigger, body));
                    if (!touching.Contains((trigger, body)) && trigger.gameObject.activeInHierarchy && body.gameObject.activeInHierarchy)
                    {
                        trigger.gameObject.SendMessage("OnTriggerEnter", body);
                        body.gameObject.SendMessage("OnTriggerEnter", trigger);
                    }
                }
            }

            touching = now;
        }

        static bool HasRigidbody(Transform t) => t != null && (t.GetComponent<Rigidbody>() != null || HasRigidbody(t.parent));

        internal static void Clear() => touching.Clear();
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Rect textureRect;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    /// <summary>Plays nothing; it says which object sounded.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        public float maxDistance = 500f;

        public void Play() => Console.WriteLine("sound: " + name);
        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound: " + name);
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public void Play(string animationName) => isPlaying = true;
    }
}
