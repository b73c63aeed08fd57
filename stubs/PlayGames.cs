// Stand-in for Google Play Games services: sign-in succeeds at once, scores are kept per leaderboard
// for the run, and what the service would show is printed.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        bool signedIn;

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public void SignOut() => signedIn = false;

        public void ReportScore(long score, string leaderboardId)
        {
            if (!signedIn)
                return;
            if (!scores.ContainsKey(leaderboardId))
                scores[leaderboardId] = new List<long>();
            scores[leaderboardId].Add(score);
        }

        public List<long> Scores(string leaderboardId) => scores.TryGetValue(leaderboardId, out List<long> s) ? s : new List<long>();

        public void ShowLeaderboardUI(string leaderboardId) =>
            Console.WriteLine("Leaderboard " + leaderboardId + ": " + string.Join(", ", Scores(leaderboardId)));

        public void UnlockAchievement(string achievementId) => Console.WriteLine("Achievement unlocked: " + achievementId);
    }
}
