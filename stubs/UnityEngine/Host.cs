// Stand-in for the Unity engine's services and for the host's player loop, which the example
// and the tests drive in Unity's place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<GameObject> scene = new List<GameObject>();

        internal static IEnumerable<Component> ActiveComponents => scene.Where(g => g.activeSelf).SelectMany(g => g.components);

        // An object outside the scene, as a prefab asset is.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        // One physics step: Start once, then FixedUpdate, then Update, then the running tweens.
        public static void Step()
        {
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (Behaviour b in ActiveComponents.OfType<Behaviour>().Where(b => b.enabled).ToList())
                {
                    // Start once, and the other messages only after it.
                    if (b.started == (message == "Start")) continue;
                    b.started = true;
                    Call(b, message);
                }
            }
            DG.Tweening.Tween.UpdateAll(Time.deltaTime);
        }

        // Empties the scene for the next one.
        public static void Clear()
        {
            scene.Clear();
            DG.Tweening.Tween.running.Clear();
            Mirror.NetworkServer.spawned.Clear();
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) Call(b, "Awake");
            b.awoken = true;
            if (b.enabled) Call(b, "OnEnable");
        }

        // Unity's messages are called by name, private or not.
        static void Call(object target, string message)
        {
            MethodInfo m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Physics
    {
        // Colliders count as points: those within radius of the swept segment are hit.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            return Host.scene.Where(g => g.activeSelf && (layerMask & 1 << g.layer) != 0 && g.GetComponent<Collider>() is Collider c && c.enabled)
                .Where(g => Vector3.Distance(origin + dir * Math.Clamp(Vector3.Dot(g.transform.position - origin, dir), 0, maxDistance), g.transform.position) <= radius)
                .Select(g => new RaycastHit { transform = g.transform }).ToArray();
        }
    }

    public static class Resources
    {
        // A TextAsset from Resources/<path>.*, or a blank placeholder object for Resources/<path>.prefab.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(GameObject)) return File.Exists(file + ".prefab") ? Host.Prefab(Path.GetFileName(path)) as T : null;
            string dir = Path.GetDirectoryName(file);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            return found == null ? null : new TextAsset(File.ReadAllText(found)) as T;
        }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HoleGame");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
