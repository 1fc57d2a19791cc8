// A stand-in for the Unity engine, not the engine. Scene is the host's part, not engine API: it
// holds the scene and runs one frame of it a call, sending the scripts' messages as the engine does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Scene
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> dying = new List<GameObject>();
        internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        private static double time;

        public static void Reset()
        {
            objects.Clear(); dying.Clear(); ignored.Clear(); touching.Clear(); started.Clear(); routines.Clear();
            time = 0;
        }

        // An object is active when it and all its parents are.
        internal static bool Active(GameObject g) => g.active && (g.transform.parent == null || Active(g.transform.parent.gameObject));

        public static List<T> All<T>() => objects.Where(Active).SelectMany(g => g.components.OfType<T>()).ToList();

        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            time += dt;
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                if (started.Add(b) && Send(b, "Start") is IEnumerator routine)
                    Resume(b, routine);
            SendAll("FixedUpdate");
            foreach (Rigidbody body in All<Rigidbody>())
                body.position += body.velocity * dt;
            List<Collider> colliders = All<Collider>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Unity also needs a Rigidbody on one of the pair before it sends trigger
                    // messages; here none is needed, and OnTriggerStay and OnTriggerExit are never
                    // sent.
                    if (!a.isTrigger && !b.isTrigger || ignored.Contains((a, b)) || ignored.Contains((b, a)))
                        continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        SendAll("OnTriggerEnter", a.gameObject, b);
                        SendAll("OnTriggerEnter", b.gameObject, a);
                    }
                }
            SendAll("Update");
            foreach (var r in routines.ToList())
                if (time > r.at && routines.Remove(r))
                    Resume(r.owner, r.routine);
            GUI.drawn.Clear();
            SendAll("OnGUI");
            foreach (GameObject g in dying.ToList())
                foreach (GameObject gone in objects.Where(o => o.transform.Under(g.transform)).ToList())
                {
                    gone.destroyed = true;
                    objects.Remove(gone);
                }
            dying.Clear();
            routines.RemoveAll(r => !r.owner);
        }

        // Runs a coroutine to its next yield: null waits a step, WaitForSeconds that many seconds.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, routine.Current is WaitForSeconds w ? time + w.seconds - 1e-4 : time));
        }

        private static void SendAll(string message, GameObject only = null, params object[] args)
        {
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                if (started.Contains(b) && (only == null || b.gameObject == only))
                    Send(b, message, args);
        }

        /// <summary>
        /// An exception from a script stops Step here; Unity logs it and goes on with the other
        /// scripts.
        /// </summary>
        private static object Send(MonoBehaviour b, string message, params object[] args) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time { public static float deltaTime; }

    /// <summary>
    /// Fixed, writable fields; Unity reports the real window size and does not let scripts set it.
    /// </summary>
    public static class Screen { public static int width = 800, height = 600; }

    public static class GUI
    {
        public static int depth;
        public static Color color = new Color(1, 1, 1, 1);
        // What the last OnGUI pass drew.
        public static List<(Rect rect, string text, Texture2D image)> drawn = new List<(Rect, string, Texture2D)>();

        public static void Label(Rect rect, string text) => drawn.Add((rect, text, null));

        public static void DrawTexture(Rect rect, Texture2D image) => drawn.Add((rect, null, image));
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 center, float radius, int mask) => Scene.All<Collider>()
            .Where(c => Vector3.Distance(c.transform.position, center) <= radius + c.radius && (mask & 1 << c.gameObject.layer) != 0)
            .ToArray();

        public static void IgnoreCollision(Collider a, Collider b) => Scene.ignored.Add((a, b));
    }
}
