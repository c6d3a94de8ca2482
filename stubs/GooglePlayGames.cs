// Stand-in for the Play Games services plug-in (GooglePlayGames): sign-in succeeds, achievements
// and best scores are recorded in memory, and the two Show...UI calls print what is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static bool DebugLogEnabled;
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

        /// <summary>
        /// Ignores the configuration here; the real plug-in keeps it for the client it sets up.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>An achievement counts as unlocked once reported at 100.</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Reports below 100 are dropped here, while the real plug-in sends each one to the
            // service.
            if (progress >= 100) achievements[achievementID] = progress;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!leaderboards.TryGetValue(board, out var best) || score > best) leaderboards[board] = score;
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements unlocked: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Keys)));
        }

        public void ShowLeaderboardUI()
        {
            var lines = new List<string>();
            foreach (var board in leaderboards) lines.Add(board.Key + " = " + board.Value);
            Console.WriteLine("Leaderboards: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
