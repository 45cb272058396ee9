// Stand-in for the Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi). No Google service is called:
// sign-in succeeds as a local player, reported scores and achievement progress are kept in memory, and the
// leaderboard and achievements "UI" print what was reported.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; internal set; }
        public static bool DebugLogEnabled;

        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly List<(string board, long score)> scores = new List<(string, long)>();
        public string defaultLeaderboard;
        bool _signedIn;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(default);
            Social.Active = Instance;
            return Instance;
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return _signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            _signedIn = true;
            // The callback runs before Authenticate returns, unlike the plugin, which answers
            // after it has contacted the service.
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_signedIn) achievements[achievementID] = progress;
            callback(_signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_signedIn) scores.Add((board, score));
            callback(_signedIn);
        }

        public void ShowLeaderboardUI()
        {
            var board = scores.Where(s => s.board == defaultLeaderboard).Select(s => s.score).OrderByDescending(s => s);
            Debug.Log("[Play Games] leaderboard " + defaultLeaderboard + ": " + string.Join(", ", board));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[Play Games] achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
        }
    }
}
