// Stand-in for the games sign-in and leaderboard service (GooglePlayGames). Sign-in succeeds, the
// best score of each board is kept for the run, and showing a board prints it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();
        private readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            // Each call builds a new platform with no kept scores, where the real Activate hands
            // back one shared instance.
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            Console.WriteLine("[games] score " + score + " posted to " + board);
            // The callback always gets true, at once.
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in best.Keys) ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine("[games] leaderboard " + board + ": best " + (best.TryGetValue(board, out long score) ? score.ToString() : "none"));

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("[games] signed out");
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[games] signed in");
                callback(true);
            }
        }
    }
}
