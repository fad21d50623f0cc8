// Stand-in for the Unity engine's services and plain components: own code, only what is called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept in memory; the host loads them from a file at start and saves them on exit.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory until the host saves them, whereas Unity keeps player prefs
        /// in its own persistent store.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }

        public static void Load(string path)
        {
            DeleteAll();
            if (!File.Exists(path))
                return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                values[parts[1]] = parts[0] == "int" ? (object)int.Parse(parts[2]) : parts[2];
            }
        }

        public static void Save(string path)
        {
            File.WriteAllLines(path, values.Select(v => (v.Value is int ? "int" : "string") + "\t" + v.Key + "\t" + v.Value));
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        /// <summary>
        /// A trigger stays set here, whereas Unity clears it once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public float GetFloat(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) ? (float)value : 0;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Only logs the clip's name and plays nothing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
    }

    public enum RigidbodyConstraints { None, FreezeRotation, FreezeAll }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Renderer : Component
    {
        public Bounds bounds;
        public Material material;
    }

    public class Collider : Component { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 normal;
    }

    public struct LayerMask
    {
        public int value;
    }

    /// <summary>
    /// The world is one flat ground at y = 0 with its normal up.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// layerMask is ignored, and the hit carries only the normal, whereas Unity filters by
        /// layer and fills in the point, distance and collider.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, LayerMask layerMask)
        {
            hit = new RaycastHit { normal = Vector3.up };
            return ray.direction.y < 0 && ray.origin.y >= 0 && ray.origin.y / -ray.direction.y <= maxDistance;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// The host sets the scene index: 0 is the menu, 1 the game.
    /// </summary>
    public static class Application
    {
        public static int loadedLevel;
    }

    /// <summary>
    /// Axes are set by the host, as the joystick would.
    /// </summary>
    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { calls.ToList().ForEach(call => call()); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Holds the namespace that RiseShop.cs names; nothing is called in it.
    /// </summary>
    public static class SceneManager
    {
    }
}
