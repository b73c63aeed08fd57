using System.Linq;
using UnityEngine;
using Xunit;

public class HoleTests
{
    [Fact]
    public void TheCourseIsShownUntilAKeyThenSwipesTurnTheAim()
    {
        Play.Start();
        // Until a key is pressed the course is shown: no Shoot button, and the camera sits at a
        // negative x.
        string course = Play.Do("click 1", "click Ball0", "wait 1");
        Assert.DoesNotContain("button Shoot", course);
        Assert.Contains("camera at (-", course);

        // (0, -0.45, 0.89) is (0, -2, 4) normalised by √20, so the camera at (0, 2, -4) looks
        // straight at the ball at the origin.
        Assert.Contains("camera at (0.00, 2.00, -4.00) looking (0.00, -0.45, 0.89)", Play.Do("key", "wait 0.1"));
        Play.Do("swipe 450");
        Transform aim = Camera.main.GetComponent<CameraControl>().cameraTarget;
        // A 450 swipe turns the aim target to 90 degrees; turning the camera's (0, 0, -4) offset
        // by 90 degrees about y gives the expected x of -4.
        Assert.Equal(90, aim.eulerAngles.y, 1);
        Assert.Contains("camera at (-4.00, 2.00, ", Play.Do("wait 0.1"));
    }

    [Fact]
    public void AShotSwingsThePowerMeterUsesAShotAndTheBallRollsAndStops()
    {
        Play.Start();
        Play.Hole();
        // The meter's fill is read 0.38 s after the first click and again 0.9 s later, printed to
        // two decimals.
        Assert.Contains("image Powerbar fill 0.40", Play.Do("click Shoot", "wait 0.38"));
        Assert.Contains("image Powerbar fill 0.72", Play.Do("wait 0.9"));
        // The second click shoots: 3 shots become 2, and Shoot stays disabled while the ball
        // rolls.
        string rolling = Play.Do("click Shoot", "wait 1");
        Assert.Contains("text ShotsLeft: Shots Left: 2", rolling);
        Assert.Contains("button Shoot (disabled)", rolling);

        // After 9 more seconds the ball has stopped at z 6.46 and Shoot is enabled again.
        string stopped = Play.Do("wait 9");
        Assert.Contains("button Shoot\n", stopped);
        Assert.Contains("ball at (0.00, 0.00, 6.46)", stopped);
    }

    [Fact]
    public void AWinSavesProgressAndCoinsAndGoesOnToTheNextHole()
    {
        Play.Start();
        Play.Hole();
        string won = Play.Win();
        Assert.Contains("text WinText: Finished Hole 1!", won);
        Assert.Contains("text CoinsGained: +10 Coins", won);
        Assert.Contains("text CoinsCurrent: Coins: 10", won);
        Assert.Contains("button NextLevel \"Next Hole\"", won);
        // Winning hole 1 saves it as the highest hole of course 1 and adds the 10 coins to the
        // saved total.
        Assert.Equal(1, PlayerPrefs.GetInt("HighestLvl1"));
        Assert.Equal(10, PlayerPrefs.GetInt("Coins"));

        Play.Do("click NextLevel", "wait 0.1");
        Assert.Equal(2, GameManager.instance.holeI);
    }

    [Fact]
    public void WinningAsSignedInSubmitsTheScoreAndUnlocksAchievements()
    {
        Play.Start();
        Play.Do("click Login");
        Play.Hole();
        Play.Win();
        // The one-stroke win posts a score of 1, and the hole-in-one achievement is expected along
        // with the finish one.
        Assert.Equal(new long[] { 1 }, GooglePlayGames.PlayGamesPlatform.Instance.Scores(GPGSIds.leaderboard_course_1__hole_1));
        Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_FINISH_HOLE", Play.printed.ToString());
        Assert.Contains("Achievement unlocked: ACHIEVEMENT_ID_HOLE_IN_ONE", Play.printed.ToString());
    }

    [Fact]
    public void TheLastHoleOfACourseLeadsToTheNextCourse()
    {
        // HighestLvl1=17 unlocks hole 18, the last of course 1; Next Course loads level 2 and
        // starts again at holeI 1.
        Play.Start("HighestLvl1=17");
        Play.Hole("18");
        Assert.Contains("button NextLevel \"Next Course\"", Play.Win());
        Play.Do("click NextLevel", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, GameManager.instance.holeI);
    }

    [Fact]
    public void TheLastHoleOfTheLastCourseHasNoNextButton()
    {
        // PrevCourse from course 1 wraps to course 8, and hole 144 (8 × 18) is its last hole,
        // shown as its 18th.
        Play.Start("HighestLvl8=17");
        Play.Do("click PrevCourse");
        Play.Hole("144");
        string won = Play.Win();
        Assert.Contains("Finished Hole 18!", won);
        Assert.DoesNotContain("button NextLevel", won);
    }

    [Fact]
    public void ALostHoleOffersMoreShotsOnceThroughARewardedAd()
    {
        Play.Start();
        Play.Hole();
        // Each weak shot clicks Shoot twice with no meter time, so the three of them use all 3
        // shots and lose the hole.
        string[] weak = { "click Shoot", "click Shoot", "wait 6" };
        Play.Do(weak.Concat(weak).Concat(weak).ToArray());
        Assert.Contains("button MoreShots \"Get 1 more Shots\"", Play.Do());

        // After the rewarded ad the hole goes on with 1 shot; losing again offers no more shots,
        // only Menu.
        string more = Play.Do("click MoreShots");
        Assert.Contains("text ShotsLeft: Shots Left: 1", more);
        Assert.Contains("Unity Ads: rewardedVideoZone", Play.printed.ToString());

        string lost = Play.Do(weak);
        Assert.DoesNotContain("button MoreShots", lost);
        Assert.Contains("button Menu", lost);
    }

    [Fact]
    public void DoubleCoinsAfterAWinAddTheCoinsOnceMore()
    {
        Play.Start();
        Play.Hole();
        Play.Win();
        // DoubleCoins adds the 10 won once more, to 20 on screen and in prefs, and is then
        // disabled so it can't be used twice.
        string doubled = Play.Do("click DoubleCoins");
        Assert.Contains("text CoinsCurrent: Coins: 20", doubled);
        Assert.Contains("button DoubleCoins (disabled)", doubled);
        Assert.Equal(20, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void AResetZoneSendsTheBallBackToWhereItWasShot()
    {
        Play.Start();
        Play.Hole();
        // A 0.95 s meter sends the ball to z 6.x; 2 s later it is back at the origin where it was
        // shot, and the shot still counts, leaving 2.
        Assert.Contains("ball at (0.00, 0.00, 6.", Play.Do("click Shoot", "wait 0.95", "click Shoot", "wait 1"));
        string back = Play.Do("wait 2");
        Assert.Contains("ball at (0.00, 0.00, 0.00)", back);
        Assert.Contains("text ShotsLeft: Shots Left: 2", back);
    }

    [Fact]
    public void WallsBetweenCameraAndBallTurnSeeThroughButTheBallNever()
    {
        Play.Start();
        Play.Hole();
        string aiming = Play.Do("wait 0.5");
        // The wall at z -2 lies between the camera at z -4 and the ball at the origin, so it takes
        // transparentMaterial while the ball keeps Default; after the win it is back to its wall
        // material.
        Assert.Contains("mesh Wall at (0.00, 1.00, -2.00) material transparentMaterial", aiming);
        Assert.Contains("mesh DefaultBall at (0.00, 0.00, 0.00) material Default", aiming);

        Assert.Contains("material wall", Play.Win());
    }

    [Fact]
    public void SceneHelpersFollowRotateAndDrawTheirParts()
    {
        // The menu camera's (0, -5, 10) offset has the same direction as the hole camera's, so it
        // also looks at the origin.
        Assert.Contains("camera at (0.00, 5.00, -10.00) looking (0.00, -0.45, 0.89)", Play.Start());
        Play.Do("click 1");
        Assert.DoesNotContain("WinMenu", string.Join(" ", Engine.Components<Transform>().Select(t => t.name)));

        string hole = Play.Do("click Ball0", "key");
        // The touch button is 80 wide at x 360, so its centre is at 400, half of the 800-wide
        // screen.
        Assert.Contains("drawn touchButton at (360, 184, 80x80)", hole);
        Transform windmill = GameObject.Find("Windmill").transform;
        float angle = windmill.eulerAngles.z;
        Play.Do("swipe 0");
        Assert.True(Object.FindObjectOfType<TouchButton>().pressed);
        // The expected angle treats the swipe as 0.22 s of play at 90 degrees a second.
        Assert.Equal(angle + 90 * 0.22f, windmill.eulerAngles.z, 1);
        Assert.Contains("mesh Marker at (0.00, 1.00, 4.70)", Play.Win());
    }
}
