// Plain stand-in for Google Play Games sign-in (not its SDK): Activate makes it Social.Active; it
// signs in when the device is online; scores, achievements and the opened screens are printed
// [social].
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static void Reset() { Instance = new PlayGamesPlatform(); }

        /// <summary>
        /// Sign-in here succeeds exactly when Engine.Online is true and calls back at once, whereas
        /// the real platform signs the player in through their Google account and answers later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = Engine.Online;
            Engine.Print(authenticated ? "[social] signed in" : "[social] sign-in failed: offline");
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Print(authenticated ? "[social] score " + score + " to " + board : "[social] not signed in: score " + score + " to " + board + " not sent");
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Print(authenticated ? "[social] achievement " + achievementID + " " + progress + "%" : "[social] not signed in: achievement " + achievementID + " not sent");
            callback(authenticated);
        }

        public void ShowLeaderboardUI() { Engine.Print(authenticated ? "[social] leaderboards shown" : "[social] not signed in: no leaderboards"); }

        public void ShowAchievementsUI() { Engine.Print(authenticated ? "[social] achievements shown" : "[social] not signed in: no achievements"); }
    }
}
