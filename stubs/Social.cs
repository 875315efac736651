// Stand-in for the engine's Social API and the sign-in service behind it (not rebuilt): signing
// in always succeeds; what is reported or shown is printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Host.Print("score " + score + " reported to " + board);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Host.Print("progress " + progress + " reported to " + achievementID);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Host.Print("achievements shown");
        }

        public static void ShowLeaderboardUI()
        {
            Host.Print("leaderboard shown");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Host.Print("signed in");
            callback(true);
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate()
        {
            UnityEngine.Host.Print("Play Games activated");
        }
    }
}
