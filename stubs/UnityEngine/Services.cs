// Stand-in for the game engine's services (UnityEngine, UnityEngine.SceneManagement): Time,
// Debug, Application, PlayerPrefs, JsonUtility, Resources, Input, Screen, SceneManager and the
// inspector attributes. Input is state that the host sets; scenes are builders that it registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static double timeAsDouble, unscaledTimeAsDouble;
        public static float time => (float)timeAsDouble;
        public static float unscaledTime => (float)unscaledTimeAsDouble;
        /// <summary>
        /// Here this is the sum of the host's unscaled steps, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTimeAsDouble;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            // No cap is applied here, while Unity limits deltaTime by Time.maximumDeltaTime.
            deltaTime = step * timeScale;
            timeAsDouble += deltaTime;
            unscaledTimeAsDouble += step;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeAsDouble = unscaledTimeAsDouble = 0;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, Environment.StackTrace);
        public static void LogWarning(object message) => Write(LogType.Warning, message, Environment.StackTrace);
        public static void LogError(object message) => Write(LogType.Error, message, Environment.StackTrace);
        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        static void Write(LogType type, object message, string stackTrace)
        {
            string condition = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            Application.RaiseLog(condition, stackTrace ?? string.Empty, type);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is a fixed value here, LinuxPlayer unless something sets it, while Unity reports
        /// the platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string identifier = string.Empty;
        public static string productName = string.Empty;
        public static string version = string.Empty;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    /// <summary>String keys kept in a JSON file, written on Save() and when the application quits.</summary>
    public static class PlayerPrefs
    {
        static string path = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        /// <summary>The file behind the keys (a setting; tests point it at a temporary file).</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, string> Values =>
            values ?? (values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>());

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    /// <summary>Fields only, as the engine's serializer: public or [SerializeField], not
    /// [NonSerialized], not engine objects; objects are made without running a constructor.</summary>
    public static class JsonUtility
    {
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized
                        && !typeof(Object).IsAssignableFrom(f.FieldType))
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                property.ValueProvider = new EmptyForNull(property.ValueProvider, property.PropertyType);
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }

        /// <summary>As the engine writes them, a null string is "" and a null array is empty.</summary>
        class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public EmptyForNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }

            public void SetValue(object target, object value) => inner.SetValue(target, value);

            public object GetValue(object target) => inner.GetValue(target)
                ?? (type == typeof(string) ? string.Empty : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : null);
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        /// <summary>The file Resources/&lt;path&gt;.* beside the program; null if there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only text assets are loaded. Any other type, such as Sprite, gives null here even
            // when a matching file exists, while Unity would load it.
            if (file == null || typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
        }
    }

    public enum KeyCode { Mouse0 = 323, Mouse1 = 324 }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Input state that the host sets: buttons held, the pointer, touches and axes.</summary>
    public static class Input
    {
        public static readonly bool[] mouseButtonsHeld = new bool[3];
        public static Vector3 mousePosition;
        public static readonly List<Touch> touchList = new List<Touch>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetMouseButton(int button) => mouseButtonsHeld[button];
        /// <summary>
        /// Only the two mouse keys can be held here, and any other key code gives false.
        /// </summary>
        public static bool GetKey(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse1 && mouseButtonsHeld[key - KeyCode.Mouse0];
        /// <summary>
        /// An axis name with no value gives 0 here, while Unity throws for an axis that is not set
        /// up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        internal static void Reset()
        {
            Array.Clear(mouseButtonsHeld, 0, mouseButtonsHeld.Length);
            mousePosition = Vector3.zero;
            touchList.Clear();
            axes.Clear();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes here, while Unity reports the size of the real screen or window.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute(float height = 8) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes are builders that the host registers by name.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        public static void Register(string sceneName, Action builder) => builders[sceneName] = builder;

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at once (the host loads its first scene so).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Unity finishes LoadScene only in the next frame, so there the new scene's objects
            // are not present right after the call as they are here.
            if (Known(sceneName))
            {
                Load(sceneName, mode);
            }
        }

        /// <summary>Done on a later frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Known(sceneName))
            {
                return null;
            }
            var operation = new AsyncOperation();
            Engine.NextFrame(() =>
            {
                Load(sceneName, mode);
                operation.isDone = true;
            });
            return operation;
        }

        static bool Known(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            return true;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.UnloadScene();
                active = new Scene { name = sceneName };
            }
            Engine.Build(builders[sceneName]);
        }

        internal static void Reset() => active = default;
    }
}
