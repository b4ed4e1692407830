// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a plain
// stand-in, not rebuilt. One local player whose signed-in state is shared with the VoxelBusters
// game services stand-in; scores and achievement progress are kept in memory while signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
    }

    /// <summary>The one signed-in state behind Social.localUser and NPBinding.GameServices.LocalUser.</summary>
    public static class LocalSignIn
    {
        public const string UserName = "LocalPlayer";
        public const string UserId = "local-player-1";
        static bool signedIn;

        public static bool SignedIn => signedIn;
        internal static void SignIn() => signedIn = true;
        internal static void SignOut() => signedIn = false;
    }

    internal class SharedLocalUser : ILocalUser
    {
        public bool authenticated => LocalSignIn.SignedIn;
        public string userName => LocalSignIn.SignedIn ? LocalSignIn.UserName : string.Empty;
        public string id => LocalSignIn.SignedIn ? LocalSignIn.UserId : string.Empty;
        public override string ToString() => $"{userName} ({id}) authenticated={authenticated}";
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static Dictionary<string, long> bestScores;
        static Dictionary<string, double> achievementProgress;

        /// <summary>Best score per leaderboard id, reported while signed in (for tests).</summary>
        public static IReadOnlyDictionary<string, long> BestScores => bestScores ??= new Dictionary<string, long>();
        /// <summary>Highest progress (percent) per achievement id, reported while signed in (for tests).</summary>
        public static IReadOnlyDictionary<string, double> AchievementProgress => achievementProgress ??= new Dictionary<string, double>();

        public static ILocalUser localUser => new SharedLocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!LocalSignIn.SignedIn)
            {
                Debug.Log($"[Social] score {score} on {board} not reported: not signed in");
                callback?.Invoke(false);
                return;
            }
            BestScores.TryGetValue(board, out long best);
            if (!bestScores.ContainsKey(board) || score > best) bestScores[board] = score;
            Debug.Log($"[Social] score {score} reported on {board} (best {bestScores[board]})");
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (!LocalSignIn.SignedIn)
            {
                Debug.Log($"[Social] achievement {achievementId} {progress}% not reported: not signed in");
                callback?.Invoke(false);
                return;
            }
            AchievementProgress.TryGetValue(achievementId, out double old);
            achievementProgress[achievementId] = Math.Max(old, progress);
            Debug.Log($"[Social] achievement {achievementId} at {achievementProgress[achievementId]}%");
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            string list = AchievementProgress.Count == 0 ? "(none)" : string.Join(", ", achievementProgress.Select(a => $"{a.Key} {a.Value}%"));
            Debug.Log("[Social] achievements: " + list);
        }

        /// <summary>"board score, ..." for the given board, or for all boards when the id is empty.</summary>
        internal static string DescribeScores(string board)
        {
            var shown = BestScores.Where(s => string.IsNullOrEmpty(board) || s.Key == board).Select(s => $"{s.Key} {s.Value}").ToList();
            return shown.Count == 0 ? "(no scores)" : string.Join(", ", shown);
        }
    }
}
