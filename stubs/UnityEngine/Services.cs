// Stand-in for the Unity engine (not Unity's code): networking (real HTTP GETs with HttpClient;
// offline or unreachable gives an error), the Social API with its local platform, and the Android
// bridge answering the one installed-packages chain the scripts use.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>The body, or the error and whether it came from the server.</summary>
        internal static Task<(byte[] body, string error, bool fromServer)> Get(string url)
        {
            if (!Engine.Online) return Task.FromResult(((byte[])null, "Cannot resolve destination host", false));
            return Task.Run(async () =>
            {
                try
                {
                    var response = await client.GetAsync(url);
                    var body = await response.Content.ReadAsByteArrayAsync();
                    return response.IsSuccessStatusCode ? (body, (string)null, false) : (body, "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase, true);
                }
                catch (Exception e) { return ((byte[])null, e.Message, false); }
            });
        }
    }

    /// <summary>Done once the request has answered (the frame waits for it).</summary>
    public class WWW : IDisposable, IWait
    {
        readonly Task<(byte[] body, string error, bool fromServer)> request;

        public WWW(string url) { request = Http.Get(url); }

        public string error { get { return request.Result.error; } }

        public Texture2D texture
        {
            get
            {
                var image = new Texture2D(2, 2);
                image.LoadImage(request.Result.body);
                return image;
            }
        }

        /// <summary>
        /// isDone blocks for up to 15 seconds waiting for the answer, unlike Unity, where isDone
        /// returns at once; here it is true only if the request ended within that wait.
        /// </summary>
        public bool isDone { get { return request.Wait(TimeSpan.FromSeconds(15)); } }
        bool IWait.Done { get { return isDone; } }

        public void Dispose() { }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        internal static void Reset() { Active = new LocalPlatform(); }

        /// <summary>The device-local platform: a local user that signs in, and nowhere to report to.</summary>
        class LocalPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
            public void ShowLeaderboardUI() { }
            public void ShowAchievementsUI() { }
        }
    }

    /// <summary>The device's installed packages come from Engine.InstalledPackages.</summary>
    public class AndroidJavaObject
    {
        readonly object value;

        public AndroidJavaObject(object value) { this.value = value; }

        /// <summary>
        /// AndroidJavaObject reaches no Java here, unlike Unity: GetStatic ignores the class and
        /// wraps the field name, Get returns the wrapped value cast to T whatever the field, and
        /// Call answers only four method names, throwing NotSupportedException for any other.
        /// </summary>
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }

        public T Get<T>(string fieldName) { return (T)value; }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getPackageManager": return (T)(object)new AndroidJavaObject("packageManager");
                case "getInstalledPackages": return (T)(object)new AndroidJavaObject(new List<string>(Engine.InstalledPackages));
                case "size": return (T)(object)((List<string>)value).Count;
                case "get": return (T)(object)new AndroidJavaObject(((List<string>)value)[(int)args[0]]);
            }
            throw new NotSupportedException(methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation, IWait
    {
        internal Task request;

        bool IWait.Done { get { return request.Wait(TimeSpan.FromSeconds(15)); } }
    }

    public class UnityWebRequest
    {
        readonly string url;

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation
            {
                request = Http.Get(url).ContinueWith(t =>
                {
                    var (body, failure, fromServer) = t.Result;
                    error = failure;
                    isNetworkError = failure != null && !fromServer;
                    isHttpError = fromServer;
                    downloadHandler.text = body == null ? null : System.Text.Encoding.UTF8.GetString(body);
                })
            };
        }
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
}
