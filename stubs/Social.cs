// Stand-in for Unity's Social API (Social, ISocialPlatform, ILocalUser) and its WWW / WWWForm web request.
// Until a platform is activated, Social.Active is a local one that never signs in. WWW really posts the form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

        internal class Local : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ShowAchievementsUI() { }
            public void ShowLeaderboardUI() { }
        }
    }

    /// <summary>A coroutine waits on it while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// All requests share one client that gives up after ten seconds, a limit that Unity's WWW
        /// does not set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> _request;

        public WWW(string url, WWWForm form)
        {
            _request = string.IsNullOrEmpty(url) ? Task.FromException<string>(new ArgumentException("empty URL")) : Post(url, form);
        }

        static async Task<string> Post(string url, WWWForm form)
        {
            HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            // A failed status faults the request, so error holds the .NET exception's message
            // rather than Unity's status text.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public bool isDone { get { return _request.IsCompleted; } }
        public string error { get { return _request.IsFaulted ? _request.Exception.InnerException.Message : null; } }
        public override bool keepWaiting { get { return !isDone; } }
    }
}
