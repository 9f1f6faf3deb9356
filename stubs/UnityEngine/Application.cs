// Stand-in for Unity's Application, Debug, PlayerPrefs, Screen, Camera, UnityException and WWW on a
// 1080x1920 portrait Android phone. The data folder (persistentDataPath) is a setting: the environment
// variable GAME_DATA_PATH, else a folder "Game" under the user's local application data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isEditor => false;

        public static string identifier => "com.example.cats";

        /// <summary>
        /// Only writes the address to the console; Unity's Application.OpenURL hands it to the
        /// system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public sealed class PlayerPrefsException : Exception
    {
    }

    /// <summary>Keys and values in one JSON file in the data folder, written on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Put(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetInt(string key, int value) => Put(key, value);

        public static void SetFloat(string key, float value) => Put(key, value);

        public static void SetString(string key, string value) => Put(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;

        public static float GetFloat(string key) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0f;

        public static string GetString(string key) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        public static float dpi => 480f;

        public static int sleepTimeout { get; set; }

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    /// <summary>An orthographic camera: orthographicSize world units from the screen's centre to its top.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at 5 and read-only here, while Unity's orthographicSize can be set; with the
        /// 1920-pixel screen height that makes PixelsPerUnit 1920 / (2 * 5) = 192.
        /// </summary>
        public float orthographicSize { get; } = 5f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) * PixelsPerUnit + Screen.width / 2f, (w.y - c.y) * PixelsPerUnit + Screen.height / 2f, w.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 s = WorldToScreenPoint(w);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }
}

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    /// <summary>Unity's WWW: fetches the address for real over HTTP; done when the answer or the
    /// failure has come.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly System.Threading.Tasks.Task<string> request;

        public WWW(string url)
        {
            request = Fetch(url);
        }

        static async System.Threading.Tasks.Task<string> Fetch(string url)
        {
            using (var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                return await client.GetStringAsync(url).ConfigureAwait(false);
        }

        public bool isDone => request.IsCompleted;

        public override bool keepWaiting => !isDone;

        public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;

        public string error => !request.IsCompleted || request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message ?? "failed";

        /// <summary>
        /// Does nothing here, so a request already sent runs on to its answer or its 10-second
        /// timeout; Unity's WWW aborts its download on Dispose.
        /// </summary>
        public void Dispose() { }
    }
}
