// Stand-in for UnityEngine's runtime services: Debug (logs go to a hook the host prints), Application,
// Screen, Input (set by the host), Resources (assets the host registers), physics (box and sphere
// collider bounds, trigger overlaps, raycasts on layers) and an orthographic Camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Where logs go; the host prints them.</summary>
        public static Action<string> logger = Console.WriteLine;
        public static void Log(object message) => logger(message?.ToString());
        public static void LogWarning(object message) => logger("Warning: " + message);
        public static void LogError(object message) => logger("Error: " + message);
        public static void LogException(Exception e) => logger("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public static class Application
    {
        public static string companyName = "DefaultCompany";
        public static string productName = "Game";
        static string dataPath;
        /// <summary>As Unity on Linux: $HOME/.config/unity3d/company/product; tests may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => dataPath ?? Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", ".config", "unity3d", companyName, productName);
            set => dataPath = value;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that only the host may change, whereas Unity reports the real
        /// screen or window size.
        /// </summary>
        public static int width = 2560;
        public static int height = 1440;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<int> down = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        /// <summary>
        /// An axis that was never set gives 0, unlike Unity, which throws for an axis that is not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>Host input: a press counts as "down" for the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed) down.Add(button);
        }
        public static void SetAxis(string name, float value) => axes[name] = value;
        internal static void EndFrame() => down.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Host registration of an asset under its Resources path; the asset is named after the path's last part.</summary>
        public static T Register<T>(string path, T asset) where T : Object
        {
            if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
            return asset;
        }
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            var prefix = folder.TrimEnd('/') + "/";
            return assets.Where(p => p.Key.StartsWith(prefix)).Select(p => p.Value).OfType<T>().ToArray();
        }
        public static IEnumerable<KeyValuePair<string, Object>> All => assets;
    }

    public struct LayerMask
    {
        /// <summary>Unity's Tags and Layers settings; the host names its layers.</summary>
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        public static int NameToLayer(string name) => Array.IndexOf(layerNames, name);
        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Rotation is ignored here, whereas Unity's bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Only the x scale is used, while Unity scales the radius by the largest absolute
        /// component of lossyScale.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2 * radius * Math.Abs(transform.lossyScale.x));
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        /// <summary>Unity's layer collision matrix.</summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static List<Collider> Live() => EngineLoop.SceneComponents().OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();

        internal static void Reset() => overlaps.Clear();

        /// <summary>OnTriggerEnter/Exit for pairs (one a trigger) whose bounds start or stop overlapping.</summary>
        internal static void Step()
        {
            var cs = Live();
            var now = new HashSet<(Collider, Collider)>();
            // A pair counts on bounds overlap alone, while Unity also requires a Rigidbody on one
            // of the two colliders.
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                    if ((cs[i].isTrigger || cs[j].isTrigger) && !ignored.Contains((cs[i].gameObject.layer, cs[j].gameObject.layer))
                        && cs[i].bounds.Intersects(cs[j].bounds))
                        now.Add((cs[i], cs[j]));
            foreach (var p in now.Where(p => !overlaps.Contains(p)).ToList()) Notify(p, "OnTriggerEnter");
            foreach (var p in overlaps.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Notify(p, "OnTriggerExit");
            overlaps = now;
        }

        static void Notify((Collider a, Collider b) p, string msg)
        {
            // Only active and enabled behaviours get the message here, while Unity also sends
            // trigger messages to disabled MonoBehaviours.
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
                foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (self && other && mb.isActiveAndEnabled) EngineLoop.Send(mb, msg, other, typeof(Collider));
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        /// <summary>
        /// Colliders are tested by their bounds rather than their shape, and hits are sorted by
        /// distance, whereas Unity returns RaycastAll hits in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.bounds.IntersectRay(ray);
                if (d >= 0 && d <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
    }

    /// <summary>Orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => EngineLoop.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        public Ray ScreenPointToRay(Vector3 p)
        {
            var c = transform.position;
            var world = new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * HalfWidth, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z);
            return new Ray(world, Vector3.forward);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * HalfWidth) + 0.5f) * Screen.width, ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// A null camera throws here, while Unity then treats the world point as already being in
        /// screen space.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam.WorldToScreenPoint(worldPoint);
    }
}
