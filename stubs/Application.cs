// Stand-in for the Unity engine's services: the application and its log, PlayerPrefs, Random,
// JsonUtility, Resources and asset bundles, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>
    /// The data folders are the host's to set; OpenURL writes the URL to standard output, and every
    /// log message goes to standard error as well as to logMessageReceived.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "PersistentData");
        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "Cache");

        // The bundle identifier of the player settings.
        public static string identifier { get; set; } = "com.example.leaves";

        public static void OpenURL(string url)
        {
            Console.WriteLine(url);
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.Error.WriteLine(type + ": " + condition);

            if (logMessageReceived != null)
                logMessageReceived(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message.ToString(), new StackTrace(1).ToString(), LogType.Log);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }
    }

    /// <summary>
    /// Save writes the values to persistentDataPath/PlayerPrefs.json, read back at the first use
    /// after the program starts.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// Text assets only: Load reads Resources/&lt;path&gt;.json beside the program, null if it is missing.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");

            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }

    /// <summary>
    /// A bundle holds no assets here: loading one only takes a frame and needs the file to exist.
    /// </summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundle bundle = null;

            if (File.Exists(path))
            {
                bundle = new AssetBundle();
                loadedBundles.Add(bundle);
            }

            return new AssetBundleCreateRequest(bundle);
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return loadedBundles.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loadedBundles.Remove(this);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            this.bundle = bundle;
            doneFrame = Time.frameCount + 1;
        }

        public AssetBundle assetBundle
        {
            get { return isDone ? bundle : null; }
        }
    }
}
