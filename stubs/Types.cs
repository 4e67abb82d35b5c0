// Stand-in for the Unity engine: the values, input, stored preferences, rendering, sound,
// particles, colliders, attributes and Android calls that the game's scripts use. Nothing is
// drawn or heard: what the host would do is reported through Engine.OnReport.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        // As in Unity, a vector too short to normalize becomes zero.
        public void Normalize()
        {
            float m = MathF.Sqrt(x * x + y * y);
            x = m > 1e-5f ? x / m : 0f;
            y = m > 1e-5f ? y / m : 0f;
        }
    }

    public static class Time
    {
        internal static double elapsed;
        public static float timeScale = 1f;

        public static float time
        {
            get { return (float)elapsed; }
        }

        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began = 0,
        Ended = 3
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // What the host set for this frame through Engine.Key and Engine.Touch.
    public static class Input
    {
        internal static List<Frame> queue = new List<Frame>();
        private static Frame current = new Frame();

        internal class Frame
        {
            public HashSet<string> keys = new HashSet<string>();
            public List<Touch> touches = new List<Touch>();
        }

        public static Touch[] touches
        {
            get { return current.touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return current.touches[index];
        }

        /// <summary>
        /// An unknown key name just gives false here, unlike Unity, which throws an
        /// ArgumentException for a name it does not know.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return current.keys.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }

        // A touch that begins also presses mouse button 0, as Unity simulates.
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && current.touches.Exists(t => t.phase == TouchPhase.Began);
        }

        internal static Frame Slot(int ahead)
        {
            while (queue.Count <= ahead)
            {
                queue.Add(new Frame());
            }
            return queue[ahead];
        }

        internal static void Next()
        {
            current = queue.Count > 0 ? queue[0] : new Frame();
            if (queue.Count > 0)
            {
                queue.RemoveAt(0);
            }
        }
    }

    // Kept while the process runs.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            // When minInclusive is greater than maxExclusive, System.Random throws here, unlike
            // Unity, which swaps the two bounds.
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        // Opens nothing: the URL is reported.
        public static void OpenURL(string url)
        {
            Engine.Report("OpenURL " + url);
        }
    }

    public static class Shader
    {
        private static List<string> ids = new List<string>();
        private static Dictionary<int, float> globals = new Dictionary<int, float>();

        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name))
            {
                ids.Add(name);
            }
            return ids.IndexOf(name);
        }

        public static void SetGlobalFloat(int nameID, float value)
        {
            globals[nameID] = value;
        }

        public static float GetGlobalFloat(string name)
        {
            return globals.GetValueOrDefault(PropertyToID(name));
        }
    }

    /// <summary>
    /// Built here with no arguments, unlike Unity, whose Texture2D constructors take a width and a
    /// height.
    /// </summary>
    public class Texture2D : Object
    {
    }

    /// <summary>
    /// Built here with no arguments, unlike Unity, whose Material needs a shader or another
    /// material to copy.
    /// </summary>
    public class Material : Object
    {
        private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetTexture(string name, Texture2D value)
        {
            textures[name] = value;
        }

        public Texture2D GetTexture(string name)
        {
            return textures.GetValueOrDefault(name);
        }
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    // Keeps the state last played.
    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Engine.Report("PlayOneShot " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    // Alive for its duration after its object is switched on.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private float startTime;

        private void OnEnable()
        {
            startTime = Time.time;
        }

        /// <summary>
        /// Only the time since OnEnable is weighed against duration here; Unity's IsAlive instead
        /// tells whether the system still has live particles or will emit more.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            if (Time.time - startTime < duration)
            {
                return true;
            }
            foreach (Transform child in transform)
            {
                ParticleSystem ps = child.GetComponent<ParticleSystem>();
                if (withChildren && ps != null && child.gameObject.activeInHierarchy && ps.IsAlive(true))
                {
                    return true;
                }
            }
            return false;
        }
    }

    // A trigger box of the given size around its object's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, as are the range bounds and the required type below,
        /// unlike Unity, whose attributes keep them in fields.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    // Stand-in for the Android device: reports each call it gets and answers true.
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Engine.Report("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
