// Stand-in for the Unity engine: physics, input, camera, rendering holders, audio, player prefs,
// resources, application and scene management, as the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>True when the circle around point meets this collider's 1 × 1 box.</summary>
        internal bool Meets(Vector2 point, float radius)
        {
            // Unlike Unity, the box ignores any collider size, offset, scale or rotation; only the
            // object's position counts.
            Vector3 c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - 0.5f, 0);
            float dy = Math.Max(Math.Abs(point.y - c.y) - 0.5f, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapCircle(point, 0, layerMask);

        /// <summary>
        /// Disabled colliders still count here, whereas Unity skips them.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.objects.Where(o => o.Live && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>()).FirstOrDefault(c => c.Meets(point, radius));
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static bool click;
        internal static KeyCode key;
        internal static GameObject pointed;
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only the left button ever reports a press in this stub; Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
        public static bool GetKeyUp(KeyCode k) => key == k;

        /// <summary>A click on an active, interactable Button runs its onClick before the Update pass.</summary>
        internal static void PressButton()
        {
            UI.Button button = click && pointed && pointed.Live ? pointed.GetComponent<UI.Button>() : null;
            if (!button || !button.interactable) return;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        internal static void Clear()
        {
            click = false;
            key = KeyCode.None;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.objects.Where(o => o.Live && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
        /// <summary>The stand-in's screen is measured in world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// SetTrigger only records the name; no state machine runs, unlike Unity.
        /// </summary>
        public string lastTrigger { get; private set; }
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true from then on, since no playback is simulated, whereas Unity clears
        /// it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/path.* beside the program as a TextAsset, or null.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file));
        }
    }

    /// <summary>Kept in a plain text file, one "kind, key, value" line each, tab-separated; the
    /// environment variable PLAYERPREFS_FILE names it.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is { Length: > 0 } path ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cube-puzzle-prefs");

        static void Load()
        {
            if (loadedFrom == FilePath) return;
            loadedFrom = FilePath;
            strings.Clear();
            ints.Clear();
            if (!File.Exists(loadedFrom)) return;
            foreach (string[] f in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).Where(f => f.Length == 3))
            {
                if (f[0] == "int") ints[f[1]] = int.Parse(f[2]);
                else strings[f[1]] = f[2];
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
            File.WriteAllLines(loadedFrom, ints.Select(p => "int\t" + p.Key + "\t" + p.Value).Concat(strings.Select(p => "string\t" + p.Key + "\t" + p.Value)));
        }

        public static int GetInt(string key) { Load(); return ints.TryGetValue(key, out int v) ? v : 0; }
        public static string GetString(string key) { Load(); return strings.TryGetValue(key, out string v) ? v : ""; }
        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Load(); ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Load(); strings[key] = value; Save(); }
        public static void DeleteAll() { Load(); ints.Clear(); strings.Clear(); Save(); }
    }

    public enum SystemLanguage { English, French, German, Portuguese, Spanish }

    public static class Application
    {
        /// <summary>Read from LANG, as in LANG=de_DE.UTF-8.</summary>
        public static SystemLanguage systemLanguage => (Environment.GetEnvironmentVariable("LANG") ?? "") switch
        {
            var l when l.StartsWith("pt") => SystemLanguage.Portuguese,
            var l when l.StartsWith("de") => SystemLanguage.German,
            var l when l.StartsWith("fr") => SystemLanguage.French,
            var l when l.StartsWith("es") => SystemLanguage.Spanish,
            _ => SystemLanguage.English,
        };

        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.Rendering
{
    public static class SplashScreen
    {
        /// <summary>The splash lasts one second of game time.</summary>
        public static bool isFinished => Time.time >= 1f;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public VideoClip(string name) { this.name = name; }
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        /// <summary>
        /// Counts as prepared as soon as a clip is set, with no Prepare call or wait, unlike Unity.
        /// </summary>
        public bool isPrepared => clip;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>Gives the UI object under the pointer when it lies under this raycaster's object.</summary>
        public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList)
        {
            // The hit comes from the object the program points at, not from eventData.position as
            // in Unity.
            GameObject hit = Input.pointed;
            if (!hit || !hit.Live || !gameObject.Subtree().Contains(hit)) return;
            resultAppendList.Add(new EventSystems.RaycastResult { gameObject = hit });
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
