// Stand-in for Unity's runtime services the scripts call: assets and Resources, PlayerPrefs, JsonUtility,
// Application, Input, Debug, GL, AudioSource, Social, SceneManager, UI components and the event trigger a scene wires.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object { }

    public class Font : Object { }

    public class Material : Object
    {
        /// <summary>
        /// Always reports success and changes no state.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Holds a loaded file's bytes, which EncodeToPNG returns as they are, so a JPEG is not
        /// re-encoded; a texture made with the constructor gives an empty array.
        /// </summary>
        internal byte[] bytes = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // the image file's own bytes
        public byte[] EncodeToPNG() => bytes;
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture.name };
    }

    // src/Assets/Resources, copied beside the build: a file of that name, whatever its extension
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = null;
                if (Directory.Exists(folder))
                {
                    foreach (var f in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                    {
                        if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) file = f;
                    }
                }
                if (file == null) return null;
                asset = read(file);
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            if (systemTypeInstance == typeof(Sprite) && asset is Texture2D texture)
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static Object read(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".wav": case ".mp3": case ".ogg":
                    return new AudioClip();
                case ".ttf": case ".otf":
                    return new Font();
                case ".png": case ".jpg":
                    byte[] bytes = File.ReadAllBytes(file);
                    // Width and height are read only from a PNG header; a JPEG loads as 0 by 0,
                    // unlike Unity, which knows its size.
                    bool png = bytes.Length >= 24 && bytes[1] == 'P';
                    return new Texture2D(png ? bigEndian(bytes, 16) : 0, png ? bigEndian(bytes, 20) : 0) { bytes = bytes };
                default:
                    return new TextAsset { text = File.ReadAllText(file) };
            }
        }

        static int bigEndian(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { Chinese, English, Korean, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        static string dataPath;
        // per user, as Unity puts it under the home folder; the host and tests may point it elsewhere
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Brainzzz");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; PlayerPrefs.unload(); }
        }
        public static string temporaryCachePath
        {
            get { string path = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(path); return path; }
        }
        public static int targetFrameRate;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        // the machine's own language, as LANG sets the current UI culture
        public static SystemLanguage systemLanguage => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ko" => SystemLanguage.Korean,
            "zh" => SystemLanguage.ChineseTraditional,
            _ => SystemLanguage.English,
        };
        public static string identifier => "com.brainzzz.puzzle";
    }

    // kept in a file under persistentDataPath, so that settings and progress survive a restart
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string file => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, JsonElement> prefs
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void unload() { values = null; }

        public static int GetInt(string key, int defaultValue = 0)
            => prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static void SetInt(string key, int value) { prefs[key] = JsonSerializer.SerializeToElement(value); }
        public static string GetString(string key, string defaultValue = "")
            => prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetString(string key, string value) { prefs[key] = JsonSerializer.SerializeToElement(value); }
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Values reach the file only here; Unity also writes them when the application quits, and
        /// this stub does not.
        /// </summary>
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
    }

    // over public fields, as Unity's serializer sees them
    public static class JsonUtility
    {
        /// <summary>
        /// With System.Text.Json, public properties are written too and [SerializeField] private
        /// fields are not, the other way round from Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    // set by the host: screen pixels, origin bottom left
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount;
        public static bool multiTouchEnabled;
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(message);
        }
    }

    // immediate-mode drawing: nothing to draw on
    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    // plays nothing, but keeps the names of what it was asked to play for the host to show
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public readonly List<string> played = new List<string>();

        public void Play() { played.Add((clip ? clip.name : "null") + (loop ? " (loop)" : "")); }
        public void Pause() { played.Add("pause"); }
        public void UnPause() { played.Add("unpause"); }
        public void Stop() { played.Add("stop"); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip ? clip.name : "null"); }
    }

    // sign-in and leaderboard: the local user signs in, unless the service is told to refuse
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = !refused;
                Console.WriteLine("[sign-in] " + (authenticated ? "signed in" : "refused"));
                callback(authenticated);
            }
        }

        public static SocialPlatforms.ILocalUser localUser { get; private set; } = new LocalUser();
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            // The last score per board is kept, even a lower one, and the callback always gets
            // true, signed in or not.
            scores[board] = score;
            Console.WriteLine("[leaderboard] reported " + score + " to " + board);
            callback(true);
        }

        static bool refused;
        // refusing signs the local user out too
        public static void refuseSignIn(bool refuse)
        {
            refused = refuse;
            if (refuse) ((LocalUser)localUser).authenticated = false;
        }

        // a fresh player, signed out
        public static void reset() { localUser = new LocalUser(); scores.Clear(); refused = false; }
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser
        {
            bool authenticated { get; }
            void Authenticate(Action<bool> callback);
        }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            /// <summary>
            /// Builds the new scene inside this call, where Unity loads it in the next frame.
            /// </summary>
            public static void LoadScene(string sceneName) => Engine.loadScene(sceneName);
        }
    }

    namespace UI
    {
        public class Graphic : Behaviour
        {
            public Color color = Color.white;
            public bool raycastTarget = true;
        }

        public class Text : Graphic
        {
            public string text = "";
            public Font font;
            public int fontSize = 14;
        }

        public class Image : Graphic
        {
            public Sprite sprite;
            public void SetNativeSize()
            {
                if (sprite) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }

        public class RawImage : Graphic
        {
            public Texture texture;
            public void SetNativeSize()
            {
                if (texture) ((RectTransform)transform).sizeDelta = new Vector2(texture.width, texture.height);
            }
        }

        public class ScrollRect : Behaviour
        {
            public RectTransform content;
        }
    }

    namespace EventSystems
    {
        // the handlers a scene wires to a button or pointer area: "method" or "method:argument" on target
        public class EventTrigger : MonoBehaviour
        {
            public MonoBehaviour target;
            public string pointerDown, drag, pointerUp, pointerClick;

            /// <summary>
            /// Unlike Unity's EventTrigger, a handler is a string: the text before the first colon
            /// names a public method of target, and the text after it, up to any further colon,
            /// becomes its first argument through Convert.ChangeType.
            /// </summary>
            public void invoke(string handler)
            {
                if (string.IsNullOrEmpty(handler) || !target) return;
                string[] parts = handler.Split(':');
                MethodInfo method = target.GetType().GetMethod(parts[0]);
                object[] arguments = method.GetParameters().Length == 0 ? null
                    : new[] { Convert.ChangeType(parts[1], method.GetParameters()[0].ParameterType) };
                Engine.invoke(method, target, arguments);
            }
        }
    }
}
