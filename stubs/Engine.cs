// Stand-in for the Unity engine's player loop: scene loading, the frame (Awake, OnEnable,
// Start, Update, trigger contacts, coroutines, repeated invokes) and the reports of what the
// host does for the game. The host (example/) drives it in place of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Repeat> invokes = new List<Repeat>();
        internal static List<Action> nextFrame = new List<Action>();
        internal static string pendingScene;
        private static List<Routine> routines = new List<Routine>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        private static bool building;
        private static int frame;

        // What the host does for the game: a sound played, a URL opened, a call to the device.
        public static Action<string> OnReport;

        public static string scene { get; private set; }

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public float next;
            public float rate;
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        // Loads a scene now: what DontDestroyOnLoad keeps stays, the rest goes.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.transform.root.gameObject.kept)
                {
                    Destroy(go);
                }
            }
            int first = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            scene = name;
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    Enable(go);
                }
            }
        }

        // One frame of 1/60 s, scaled by Time.timeScale.
        public static void Frame()
        {
            frame++;
            Input.Next();
            // Every frame lasts exactly 1/60 s times timeScale, so 60 frames make one scaled
            // second; Unity measures the real time elapsed instead.
            Time.deltaTime = Time.timeScale / 60f;
            Time.elapsed += Time.deltaTime;
            List<Action> callbacks = nextFrame.ToList();
            nextFrame.Clear();
            callbacks.ForEach(c => c());

            List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Alive(b))
                {
                    Call(b, "Update");
                }
            }
            Contacts();
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && r.frame < frame && Time.time >= r.until)
                {
                    Step(r);
                }
            }
            foreach (Repeat r in invokes.ToList())
            {
                while (!r.owner.destroyed && Time.time >= r.next)
                {
                    Call(r.owner, r.method);
                    r.next += r.rate;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // Input for the coming frames: 0 is the next frame.
        public static void Key(string name)
        {
            Input.Slot(0).keys.Add(name);
        }

        public static void Touch(int framesAhead, TouchPhase phase, Vector2 position)
        {
            Input.Slot(framesAhead).touches.Add(new Touch { phase = phase, position = position });
        }

        // Back to a new process: no objects, time, input, stored values or loaded ads.
        public static void Reset()
        {
            objects.ToList().ForEach(Destroy);
            routines.Clear();
            invokes.Clear();
            nextFrame.Clear();
            contacts.Clear();
            pendingScene = null;
            Input.queue.Clear();
            PlayerPrefs.values.Clear();
            Time.elapsed = 0;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Monetization.Monetization.Reset();
        }

        internal static void Report(string text)
        {
            OnReport?.Invoke(text);
        }

        internal static void Destroy(Object obj)
        {
            // The object is marked destroyed at once, so it equals null straight away; Unity's
            // Destroy waits until the end of the current frame.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    Destroy(child.gameObject);
                }
                go.components.ForEach(c => c.destroyed = true);
                objects.Remove(go);
            }
            Disable();
        }

        // Awake once and OnEnable for an object switched on, and for its active children.
        internal static void Enable(GameObject go)
        {
            if (building)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                Call(c, "OnEnable");
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Enable(child.gameObject);
                }
            }
        }

        // Coroutines stop when their object is switched off or destroyed.
        internal static void Disable()
        {
            // Only coroutines are stopped here. OnDisable and OnDestroy are never called, unlike
            // Unity.
            routines.RemoveAll(r => r.owner.destroyed || !r.owner.gameObject.activeInHierarchy);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        private static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject.activeInHierarchy;
        }

        private static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        // OnTriggerEnter reaches both objects when two active colliders' boxes start to overlap.
        private static void Contacts()
        {
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => !c.destroyed).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Overlap(colliders[i], colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (!contacts.Contains((a, b)))
                {
                    Touched(a, b);
                    Touched(b, a);
                }
            }
            contacts = now;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            // Boxes are axis-aligned, centred on the transform and never rotated or scaled. Any
            // two colliders count, with no trigger flag or Rigidbody checked as Unity requires.
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
        }

        private static void Touched(Collider self, Collider other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed)
                {
                    Call(b, "OnTriggerEnter", other);
                }
            }
        }
    }
}
