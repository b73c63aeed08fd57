/*
 * Checks the outside services through whole runs: Play Games login, score posting and
 * leaderboards, the promo panel that reads a game list from XML, and the banner, loading screen
 * and interstitial ads. What these services would show is read from Play.printed, which collects
 * everything written to the console.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void PlayGamesLogsInAndOutAndShowsAHolesLeaderboardAfterLoggingIn()
    {
        Play.Start("HighestLvl1=1");
        // The Login button toggles, and its label names the action it will do next.
        Assert.Contains("button Login \"Logout\"", Play.Do("click Login"));
        Assert.Contains("button Login \"Login\"", Play.Do("click Login"));

        Play.Hole("2");
        Play.Win();
        Play.Do("click Leaderboard");
        Assert.True(PlayServices.I.loggedIn);
        // HighestLvl1=1 unlocks hole 2; its one-stroke win posts 1 to the course 1, hole 2 board.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_C1_H2_ID: 1\n", Play.printed.ToString());
        Play.Do("click Leaderboard");
        Assert.Single(GooglePlayGames.PlayGamesPlatform.Instance.Scores(GPGSIds.leaderboard_course_1__hole_2));
        // A second Leaderboard click shows the board again but posts nothing, so the score list
        // still holds one entry.
        Assert.Equal(2, Regex.Matches(Play.printed.ToString(), "Leaderboard YOUR_LEADERBOARD_C1_H2_ID: 1\n").Count);
    }

    [Fact]
    public void ThePromoPanelShowsAGameFromTheListAndOpensItsLink()
    {
        // A one-game list whose image is data/game.png; the link is padded with spaces, but the
        // printed URL has none.
        string xml = Path.GetTempFileName();
        File.WriteAllText(xml, "<Games><Game><GameURL> https://example.com/other </GameURL><ImageURL>"
            + Path.Combine(AppContext.BaseDirectory, "data/game.png") + "</ImageURL><Text>Other Game</Text></Game></Games>");
        Play.Start("", xml);
        Assert.Contains("text Text: Other Game", Play.Do("click FreeGame"));
        // The 4 comes from decoding the image file; the stub's Sprite.Create carries its texture
        // over.
        Assert.Equal(4, GameObject.Find("GameImage").GetComponent<Image>().sprite.texture.width);

        // Following the link hides the panel and opens the URL without quitting.
        Assert.DoesNotContain("button Close", Play.Do("click GameLinkButton"));
        Assert.Contains("OpenURL: https://example.com/other\n", Play.printed.ToString());
        Assert.False(Engine.quit);
    }

    [Fact]
    public void ThePromoFallsBackWhenItsListCantBeRead()
    {
        // The default promo file missing.xml can't be read, so the link opens the fallback game.
        Play.Start();
        Play.Do("wait 1", "click FreeGame", "click GameLinkButton");
        Assert.Contains("OpenURL: https://example.com/free-game\n", Play.printed.ToString());
    }

    [Fact]
    public void TheMenuShowsABannerLoadingShowsItsScreenAndEveryFewHolesShowAnAd()
    {
        Play.Start();
        Play.Do("wait 1");
        Assert.Contains("AdMob banner shown", Play.printed.ToString());
        // Loading a hole draws its loading screen over the whole 800x480 screen.
        Assert.Contains("drawn loadingScreen at (0, 0, 800x480)", Play.Do("click 1"));
        Play.Do("escape", "wait 0.1", "click 1", "escape", "wait 0.1");
        // The first two hole loads show no ad; the third shows exactly one, from either network.
        Assert.DoesNotMatch("Unity Ads|interstitial", Play.printed.ToString());
        Play.Do("click 1");
        Assert.Single(Regex.Matches(Play.printed.ToString(), "Unity Ads: defaultZone|AdMob interstitial shown"));
    }

    [Fact]
    public void AnInterstitialThatTimedOutIsReplacedForTheNextAd()
    {
        Play.Start();
        // The interstitial asked for at once times out within the 4 s wait; with Unity Ads off,
        // the third hole load must show an AdMob one in its place.
        Utility.instance.Interstitial();
        Play.Do("wait 4");
        Utility.instance.unityAds = false;
        Play.Do("click 1", "escape", "wait 0.1", "click 1", "escape", "wait 0.1", "click 1");
        Assert.Contains("AdMob interstitial shown", Play.printed.ToString());
    }

    [Fact]
    public void NoAdsTurnsTheAdsOff()
    {
        Play.Start("NoAds=1");
        Play.Do("wait 1", "click 1", "escape", "wait 0.1", "click 1", "escape", "wait 0.1", "click 1");
        Assert.DoesNotMatch("Unity Ads|AdMob", Play.printed.ToString());
    }
}
