/*
 * Tests for ads, analytics, the marketing poster, leaderboards and achievements, all run through
 * the GameTest helpers. Most assertions read Engine.Log lines by prefix, such as "[ads]",
 * "[analytics]", "[log]", "[url]" and "[social]". Ad results are found by counting "[ads] HZ"
 * lines before and after a call. The poster test serves its sheet and image from a local HTTP
 * listener. The achievement test saves prefs to a temp file and reloads them after each Restart,
 * so unlock state carries from one run to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Heyzap;
using UnityEngine;
using Xunit;

/// <summary>Jobs 41 to 44: ads, analytics, the marketing poster, leaderboards and achievements.</summary>
public class ServiceTests : GameTest
{
    /// <summary>
    /// Counts every log line beginning "[ads] HZ". Shows compares this count before and after a
    /// call, so it relies on the log only growing between the two reads.
    /// </summary>
    static int AdsShown { get { return Engine.Log.Count(l => l.StartsWith("[ads] HZ")); } }

    /// <summary>Which ad the call showed, if any.</summary>
    static string Shows(Action show)
    {
        int before = AdsShown;
        show();
        // Returns the second space-separated word of the newest HZ line, such as "HZVideoAd", or
        // null when the count did not rise. If a call shows several ads, only the last one is
        // reported.
        return AdsShown > before ? Engine.Log.Last(l => l.StartsWith("[ads] HZ")).Split(' ')[1] : null;
    }

    [Fact]
    public void BannersAndAdsFallBackToEachOtherPauseAudioAndStopOnceRemoved()
    {
        Load("Splash");
        var ads = GoogleMobileAdsDemoScript.Instance;
        ads.ShowBanner();
        ads.ShowBannerTop();
        ads.HideBannerTop();
        // TakeLast(3) checks just the newest three banner lines, in the order bottom, top, hidden.
        Assert.Equal(new[] { "[ads] banner shown at the bottom", "[ads] banner shown at the top", "[ads] banner hidden" }, Engine.Log.Where(l => l.StartsWith("[ads] banner")).TakeLast(3));

        bool pausedDuring = false;
        // Reflection reads the private listener so the test can wrap the game's own handler
        // instead of replacing it.
        var listener = (HZInterstitialAd.AdDisplayListener)typeof(GoogleMobileAdsDemoScript).GetField("listener_Interestial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ads);
        // Forwards each event to the original handler, then records whether audio was paused at
        // the moment of "show".
        HZInterstitialAd.SetDisplayListener((state, tag) => { listener(state, tag); pausedDuring |= state == "show" && AudioListener.pause; });
        Assert.Equal("HZInterstitialAd", Shows(ads.Show_I));
        // Audio must be paused while the ad shows and unpaused after the call returns.
        Assert.True(pausedDuring && !AudioListener.pause);
        Do("net off");
        // With the network off, three calls give an interstitial, then a video, then nothing.
        Assert.Equal(new[] { "HZInterstitialAd", "HZVideoAd", null }, new[] { Shows(ads.Show_I), Shows(ads.Show_I), Shows(ads.Show_I) });
        Do("net on");
        Assert.Equal(new[] { null, "HZVideoAd" }, new[] { Shows(ads.Show_I_Video), Shows(ads.Show_I_Video) });
        Do("net off");
        Assert.Equal(new[] { "HZVideoAd", "HZInterstitialAd" }, new[] { Shows(ads.Show_I_Video), Shows(ads.Show_I_Video) });

        // The first rewarded ad shows, a second gives nothing, and the try-again panel is open.
        var gm = Drive();
        Assert.Equal("HZIncentivizedAd", Shows(ads.Show_R));
        Assert.Null(Shows(ads.Show_R));
        Assert.True(IsOpen(gm.try_Again_Panel));

        Restart();
        // A Remove_Ads value of 123 must silence every ad call. The log is cleared after loading,
        // so the baseline count is zero and only these calls are checked.
        PlayerPrefs.SetInt("Taxi_Simulator_Remove_Ads", 123);
        Load("Splash");
        ads = GoogleMobileAdsDemoScript.Instance;
        Engine.Log.Clear();
        Assert.Null(Shows(() => { ads.ShowBanner(); ads.ShowBannerTop(); ads.HideBanner(); ads.Show_I(); ads.Show_I_Video(); ads.Show_R(); }));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("[ads]"));
        // The try-again panel still opens even though Show_R shows no ad.
        Assert.True(IsOpen(UI_Manager.instance.try_Again_Panel));
    }

    [Fact]
    public void ButtonsAndScenesReportToAnalytics()
    {
        Load("Splash");
        Assert.Contains("[analytics] screen Splash (Scene)", Engine.Log);
        Click("Splash_Panel.PlayButton");
        Assert.Contains("[analytics] Button_Clicked Play=Splash_Panel", Engine.Log);
        Drive();
        Assert.Contains("[analytics] screen PlayArea (Scene)", Engine.Log);
    }

    [Fact]
    public void PosterFromTheSheetShowsUnlessItIsThisGameAndOfflineIsLogged()
    {
        // Binding to port 0 makes the system pick a free port. The listener is stopped so
        // HttpListener can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string root = "http://127.0.0.1:" + port + "/";
        string link = "https://play.google.com/store/apps/details?id=com.example.citybus";
        var server = new HttpListener();
        server.Prefixes.Add(root);
        server.Start();
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                var context = server.GetContext();
                // A request for /poster.png gets a 64x32 PNG. Any other path gets one CSV row:
                // poster URL, store link, title.
                byte[] body = context.Request.Url.AbsolutePath == "/poster.png"
                    ? new Texture2D(64, 32).EncodeToPNG()
                    : Encoding.UTF8.GetBytes(root + "poster.png," + link + ",City Bus\n");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        try
        {
            // There are three cases: online with the citybus link, online with this game's own
            // link, and offline.
            foreach (var (online, app) in new[] { (true, link), (true, "https://play.google.com/store/apps/details?id=com.belreno.crazytownsim"), (false, link) })
            {
                Restart(root + "marketing/pub");
                // The server lambda captures link, so this assignment changes the CSV row it
                // serves.
                link = app;
                Engine.Online = online;
                Load("Splash");
                Engine.Run(0.1f);
                var splash = UI_Manager.instance.splash_Panel;
                // The poster shows only online and only when the link is not this game's own. Its
                // texture width of 64 comes from the served PNG.
                bool shown = online && app.EndsWith("citybus");
                Assert.Equal(shown, splash.bg.IsPlaying("MarketingOpen"));
                Assert.Equal(shown ? 64 : 0, splash.posterImage.texture?.width ?? 0);
                // Both error lines must appear exactly when the run is offline.
                Assert.Equal(!online, Logged("[log] Error : Cannot resolve destination host") && Logged("[log] Not Connected"));
            }
            Engine.Online = true;
            Restart(root + "marketing/pub");
            link = "https://play.google.com/store/apps/details?id=com.example.citybus";
            // Reaching Splash through the Loading_Start flow must also open the poster.
            Load("Loading_Start");
            Click("Loading_Start.Play");
            RunUntil(() => Engine.ActiveScene == "Splash", 1f);
            Engine.Run(0.1f);
            Assert.True(UI_Manager.instance.splash_Panel.bg.IsPlaying("MarketingOpen"));
            // The link click opens the served store link, logs its title to analytics and plays
            // the close animation.
            Click("Splash_Panel.MoreGamesLink");
            Assert.Contains("[url] " + link, Engine.Log);
            Assert.Contains("[analytics] MoreGames Clicked=City Bus", Engine.Log);
            Assert.True(UI_Manager.instance.splash_Panel.bg.IsPlaying("MarketingClose"));
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void LeaderboardSignsInUnlocksDistanceAchievementsOnceAndSubmitsScores()
    {
        // Seeded totals: distance 60, XP 340 and play time 7300.
        PlayerPrefs.SetFloat("Taxi_Total_Distance", 60f);
        PlayerPrefs.SetInt("Total_XP", 340);
        PlayerPrefs.SetFloat("Total_Play_Time", 7300f);
        string prefs = Path.GetTempFileName();
        // The first online run unlocks achievements 1, 3 and 6. The second online run unlocks
        // none, because the reloaded prefs carry the first run's unlocks. The offline run fails
        // sign-in and unlocks none.
        foreach (var (online, achievements) in new[] { (true, new[] { "1", "3", "6" }), (true, new string[0]), (false, new string[0]) })
        {
            // Saving before Restart and loading after it keeps PlayerPrefs across the reset.
            Engine.SavePrefs(prefs);
            Restart();
            Engine.LoadPrefs(prefs);
            Engine.Online = online;
            Load("Splash");
            Engine.Run(1.1f);
            Assert.Contains(online ? "[social] signed in" : "[social] sign-in failed: offline", Engine.Log);
            var unlocked = Engine.Log.Where(l => l.StartsWith("[social] achievement")).ToArray();
            Assert.Equal(achievements.Select(a => "[social] achievement YOUR_ACHIEVEMENT_" + a + "_ID 100%"), unlocked);
        }
        File.Delete(prefs);
        // After the offline run, the leaderboard button reports that the player is not signed in.
        Click("Header.LeaderboardButton");
        Assert.Contains("[social] not signed in: no leaderboards", Engine.Log);

        Do("net on");
        Restart();
        PlayerPrefs.SetFloat("Taxi_Total_Distance", 60f);
        PlayerPrefs.SetInt("Total_XP", 340);
        // Play time 93600 is submitted as 26, which is 93600 / 3600. Distance and XP are submitted
        // unchanged.
        PlayerPrefs.SetFloat("Total_Play_Time", 93600f);
        Load("Splash");
        Engine.Run(1.1f);
        Click("Header.LeaderboardButton");
        Click("Splash_Panel.AchievementsButton");
        foreach (var line in new[] { "score 60 to YOUR_LEADERBOARD_DISTANCE_ID", "score 340 to YOUR_LEADERBOARD_XP_ID", "score 26 to YOUR_LEADERBOARD_PLAYTIME_ID", "leaderboards shown", "achievements shown" })
            Assert.Contains("[social] " + line, Engine.Log);
    }
}
