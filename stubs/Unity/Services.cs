// Stand-in for the game engine (Unity): screen, camera, application, device, log, PlayerPrefs (kept in a file),
// JsonUtility and Social (a local platform: the user signs in, reported scores are kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and settable, while in Unity these come from the display and can't
        /// be set.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Any active and enabled camera will do here, while Unity returns the first enabled camera
        /// tagged "MainCamera".
        /// </summary>
        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static int targetFrameRate;
        public static string identifier => "com.example.dots";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) => Engine.Print("[url] " + url);
        /// <summary>
        /// The callback runs at once, before this returns, with tracking off and an identifier
        /// built from the machine, while Unity calls it later from the platform.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            callback(SystemInfo.deviceUniqueIdentifier + "-ad", false, string.Empty);
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName.ToLowerInvariant() + "-" + Environment.UserName;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
    }

    /// <summary>Kept in a JSON file in the user's data folder, or in the file that PLAYERPREFS_FILE names.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f != ""
            ? f : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dots-game", "playerprefs.json");

        /// <summary>Host and tests: keep the values in another file, or in memory alone (null); starts from that file.</summary>
        public static void UseFile(string path) { file = path; values = null; }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = file != null && File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Put(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // The whole file is written on every Set call, while Unity keeps changes in memory
            // until Save is called or the application quits.
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out JsonElement v) ? v.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out JsonElement v) ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out JsonElement v) ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Public properties are written too and private fields are skipped, while Unity writes
        /// only fields it can serialize, private ones marked SerializeField among them.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    /// <summary>The local platform: the user signs in at once; scores and progress are kept in memory.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Engine.Print("[social] signed in");
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = authenticated;
            if (ok && (!Scores.TryGetValue(board, out long best) || score > best)) Scores[board] = score;
            callback?.Invoke(ok);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) Progress[achievementID] = progress;
            callback?.Invoke(authenticated);
        }

        public void ShowLeaderboardUI() =>
            Engine.Print("[social] leaderboards: " + string.Join(", ", Scores.Select(s => s.Key + " " + s.Value)));

        public void ShowAchievementsUI() =>
            Engine.Print("[social] achievements: " + string.Join(", ", Progress.Select(s => s.Key + " " + s.Value + "%")));
    }
}
