// Stand-in for Unity and its Android player: the members this project calls, logging what the player would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// The type argument is ignored here and every active GameObject comes back, while Unity
        /// returns only objects of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) => GameObject.All.Where(x => x.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        public static List<GameObject> All = new List<GameObject>();
        List<Component> m_components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, whereas Unity gives a plain GameObject a
            // Transform.
            AddComponent<RectTransform>().SetParent(parent?.transform);
            All.Add(this);
        }

        public Transform transform => (Transform)m_components[0];
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
        string Path => (transform.parent == null ? "" : transform.parent.gameObject.Path) + "/" + name;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Debug.Log(name + (value ? " shown" : " hidden"));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, adding a component here runs none of its Awake, which is why
            // BuildScene calls them itself.
            T component = new T { gameObject = this };
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public static GameObject Find(string path) => All.FirstOrDefault(x => x.activeInHierarchy && x.Path.EndsWith("/" + path));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 one => new Vector2(1, 1);
    }

    public record struct Vector3(float x, float y, float z);

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("playing " + clip.name + " looped " + loop + " volume " + volume);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Log(message);
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "Pretend");
        public static void OpenURL(string url) => Debug.Log("opening " + url);
    }

    // Each value is written to a file at once, so that it lasts between starts.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, float> Read() => File.Exists(FilePath) ? File.ReadLines(FilePath).Select(x => x.Split('=')).ToDictionary(x => x[0], x => float.Parse(x[1], CultureInfo.InvariantCulture)) : new();

        public static float GetFloat(string key, float defaultValue = 0) => Read().GetValueOrDefault(key, defaultValue);
        public static int GetInt(string key) => (int)GetFloat(key);
        public static void SetInt(string key, int value) => SetFloat(key, value);
        public static void Save() { }

        public static void SetFloat(string key, float value)
        {
            Dictionary<string, float> values = Read();
            values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(x => x.Key + "=" + x.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }

    public class AndroidJavaObject(string name)
    {
        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)new AndroidJavaObject(name + "." + field);
        public void Call(string method) => Debug.Log(name + "." + method + "()");
    }

    public class AndroidJavaClass(string className) : AndroidJavaObject(className) { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }
    public record struct Scene(int buildIndex);

    public static class SceneManager
    {
        static List<string> s_scenes = new List<string>();
        /// <summary>
        /// This is a plain field here, which the tests reset by assignment; in Unity it is an
        /// event.
        /// </summary>
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string name)
        {
            if (!s_scenes.Contains(name))
            {
                s_scenes.Add(name);
            }
            Debug.Log("loading scene " + name);
            // The build index here is the order in which each name was first loaded, not its place
            // in the build settings.
            sceneLoaded?.Invoke(new Scene(s_scenes.IndexOf(name)), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Sprite sprite; }
    public class Text : Component { public string text; }
}
