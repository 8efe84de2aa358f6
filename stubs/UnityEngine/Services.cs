// Stand-in for the engine's scene events, social platform, networking and Android bridge
// (UnityEngine, UnityEngine.SceneManagement, UnityEngine.SocialPlatforms). The Android bridge only
// records what is asked of it; WWW makes a real HTTP GET, and WWW_BASE_URL, when set, replaces the
// scheme and host so that a run reaches a server on this machine instead.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Listeners always get a scene named Game in Single mode; Unity passes the loaded scene
        /// and its mode.
        /// </summary>
        internal static void RaiseSceneLoaded() => sceneLoaded?.Invoke(new Scene { name = "Game" }, LoadSceneMode.Single);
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
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly Task request;

        public WWW(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            if (!string.IsNullOrEmpty(baseUrl))
            {
                var uri = new Uri(url);
                url = baseUrl.TrimEnd('/') + uri.PathAndQuery;
            }
            request = Get(url);
        }

        private async Task Get(string url)
        {
            try
            {
                using var client = new HttpClient();
                using HttpResponseMessage response = await client.GetAsync(url);
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone => request.IsCompleted;
        public string error { get; private set; }
        public string text { get; private set; } = string.Empty;
        public override bool keepWaiting => !isDone;

        /// <summary>Form encoding: a space becomes '+'.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    /// <summary>Records the Java calls made on it; an activity started prints the intent it was given.</summary>
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly List<string> calls = new List<string>();

        /// <summary>
        /// The constructor arguments are ignored; Unity hands them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "startActivity") Console.WriteLine("[android] " + className + "." + calls[calls.Count - 1]);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return this is T self ? self : default;
        }

        public T GetStatic<T>(string fieldName) => Named<T>(className + "." + fieldName);

        public T CallStatic<T>(string methodName, params object[] args) => Named<T>(className + "." + methodName + "(" + string.Join(", ", args) + ")");

        /// <summary>
        /// Static fields and static calls give their own dotted name, as a string or as a new
        /// object bearing it, and Call&lt;T&gt; gives this object or default; in Unity these return
        /// what Java returns.
        /// </summary>
        private static T Named<T>(string name) => (T)(typeof(T) == typeof(string) ? name : (object)new AndroidJavaObject(name));

        public override string ToString() => className + (calls.Count > 0 ? " " + string.Join(" ", calls) : string.Empty);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
