// Stand-in for the rest of the Unity engine that the game calls: components (SpriteRenderer, TextMesh,
// AudioSource, BoxCollider2D), assets (Sprite, TextAsset, AudioClip), PlayerPrefs kept in memory for
// the run, Resources read from the Resources folder beside the build, Debug, Application (an Android
// phone), yield instructions and SceneManager. Sounds, logs and opened URLs print one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal bool Contains(Vector3 world)
        {
            Vector3 p = transform.InverseTransformPoint(world);
            return Math.Abs(p.x - offset.x) <= size.x / 2 && Math.Abs(p.y - offset.y) <= size.y / 2;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (AudioListener.volume > 0) Debug.Log("Sound: " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
    }

    public static class Resources
    {
        static string Folder(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path);
        }

        /// <summary>Each file of the folder as a sprite named after the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Folder(path)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.GetDirectoryName(Folder(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        OSXPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>False once Quit is called: the start ends the run then.</summary>
        public static bool isPlaying = true;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            isPlaying = false;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built by its registered builder at the start of the next frame.</summary>
        public static void LoadScene(string name)
        {
            Engine.sceneToLoad = name;
        }

        /// <summary>As LoadScene: nothing here takes time to load, so the scene is built at the start of the next frame.</summary>
        public static void LoadSceneAsync(string name)
        {
            LoadScene(name);
        }
    }
}
