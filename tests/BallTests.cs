/*
 * Plays each special ball through a full run started by Play, with ball unlocks seeded as prefs
 * such as Ball2=1, and checks the ball choice screen along with each ball's trait as the screen,
 * the saved prefs or the scene show it.
 */
using UnityEngine;
using Xunit;

public class BallTests
{
    [Fact]
    public void OnlyUnlockedBallsCanBeChosenAndAChosenBallAppliesItsTrait()
    {
        // Ball2=1 unlocks only that ball, so Ball1 must be disabled while Ball0 stays choosable;
        // the trailing newline tells an enabled button from one followed by " (disabled)".
        Play.Start("Ball2=1");
        string choice = Play.Do("click 1", "wait 0.1");
        Assert.Contains("button Ball0\n", choice);
        Assert.Contains("button Ball1 (disabled)", choice);
        Assert.Contains("button Ball2\n", choice);

        string chosen = Play.Do("click Ball2");
        // A hole starts with 3 shots (one shot leaves 2 in HoleTests), so 4 here is the green
        // ball's extra shot.
        Assert.Contains("text ShotsLeft: Shots Left: 4", chosen);
        Assert.Contains("mesh GreenBall", chosen);
        Assert.DoesNotContain("mesh DefaultBall", chosen);
    }

    [Fact]
    public void TheGoldBallDoublesTheCoinsOfAWin()
    {
        Play.Start("Ball1=1");
        Play.Hole("1", "Ball1");
        // A plain win gives +10 coins; the gold ball's x2 makes the saved total 20.
        Assert.Contains("text CoinsGained: +10 x2 Coins", Play.Win());
        Assert.Equal(20, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void ThePinkBallShootsWithAFifthMoreForce()
    {
        Play.Start("Ball3=1");
        Play.Hole("1", "Ball3");
        // 12 is a fifth above 10, and precision 3 compares to three decimals.
        Assert.Equal(12, Object.FindObjectOfType<GolfBall>().maxForce, 3);
    }

    [Fact]
    public void TheBlueBallExplodesWhenItCrashes()
    {
        Play.Start("Ball4=1");
        Play.Hole("1", "Ball4");
        // The 900 swipe turns the aim before a shot whose meter runs 0.4 s; 4 s later the
        // explosion clone must exist and the ball must have moved past z 1.
        Play.Do("swipe 900", "click Shoot", "wait 0.4", "click Shoot", "wait 4");
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(GameObject.Find("GolfBall").transform.position.z > 1);
    }

    [Fact]
    public void TheIndicatorBallDrawsAnAimLineUntilTheWall()
    {
        Play.Start("Ball5=1");
        Play.Hole("1", "Ball5");
        // Unturned, the line runs 4.5 along z from the ball at the origin to the wall; after the
        // 900 swipe it ends at z -1.90, and once a shot is taken no line is listed.
        Assert.Contains("line (0.00, 0.00, 0.00) to (0.00, 0.00, 4.50)", Play.Do("wait 0.1"));
        Assert.Contains("0.00, -1.90)", Play.Do("swipe 900"));
        Assert.DoesNotContain("line", Play.Do("click Shoot", "click Shoot", "wait 0.1"));
    }
}
