/*
 * Drives the level selection menu: the course pages and holes unlocked by saved progress, loading
 * a hole, Escape in and out of a hole, the quitting promo and the free coins button.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LevelSelectionHasAPagePerCourseUnlocksBySavedProgressAndLoadsAHole()
    {
        // HighestLvl1=2 makes hole 3 the last one with a label, and hole 4 is listed bare; course
        // 2 numbers its holes on from 18, so button 20 shows "2".
        string menu = Play.Start("HighestLvl1=2 HighestLvl2=1");
        Assert.Contains("text CourseText: Course 1", menu);
        Assert.Contains("button 3 \"3\"", menu);
        Assert.Contains("button 4\n", menu);

        menu = Play.Do("click NextCourse");
        Assert.Contains("text CourseText: Course 2", menu);
        Assert.Contains("button 20 \"2\"", menu);
        Assert.Contains("button 21\n", menu);
        Assert.DoesNotContain("button 3 ", menu);
        // Two PrevCourse clicks from course 2 wrap round to course 8.
        Assert.Contains("Course 8", Play.Do("click PrevCourse", "click PrevCourse"));

        Play.Do("click NextCourse", "click NextCourse", "click 20", "wait 0.1");
        // Hole 20 of course 2 loads level 2 at holeI 2, and Utility keeps the overall number 20.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(2, GameManager.instance.holeI);
        Assert.Equal(20, Utility.instance.levelToLoad);
    }

    [Fact]
    public void ALockedHoleDoesNothing()
    {
        Play.Start("HighestLvl1=2");
        Play.Do("click 4", "wait 1");
        // Level 0 is the menu, so the locked hole loads nothing.
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void EscapeInAHoleGoesBackToTheMenuAndInTheMenuShowsThePromoThatQuits()
    {
        Play.Start();
        Play.Hole();
        Play.Do("escape", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);

        Assert.Contains("button Close", Play.Do("escape"));
        Play.Do("click Close");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FreeCoinsShowARewardedAdAndAddFifty()
    {
        // FreeMoney starts disabled, is used once the test has waited 2.1 s, adds 50 to the 5
        // coins and is disabled again.
        Assert.Contains("button FreeMoney (disabled)", Play.Start("Coins=5"));
        Assert.Contains("button FreeMoney (disabled)", Play.Do("wait 2.1", "click FreeMoney"));
        Assert.Equal(55, PlayerPrefs.GetInt("Coins"));
        Assert.Contains("Unity Ads: rewardedVideoZone", Play.printed.ToString());
        Assert.Contains("text Coins: 55", Play.Do("click OpenStore"));
    }
}
