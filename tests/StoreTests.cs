/*
 * Checks the store that is opened from the menu: unlocking balls with coins and buying upgrades,
 * what stays unchanged when it can't be afforded, upgrade maximums, and how bought levels change
 * the next hole's shots, force and coin factor.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void TheStoreUnlocksBallsAndSellsUpgradesThatApplyAtAHolesStart()
    {
        Play.Start("Coins=500");
        // Ball1 carries the Coins x2 bonus, is still locked, and buying it takes 100 of the 500
        // coins.
        string balls = Play.Do("click OpenStore", "click NextBall");
        Assert.Contains("text BallBonus: Bonus: Coins x2", balls);
        Assert.Contains("text BallLocked: Locked", balls);
        string bought = Play.Do("click BuyBall");
        Assert.Contains("text Coins: 400", bought);
        Assert.DoesNotContain("Locked", bought);

        string upgrades = Play.Do("click UpgradesTab");
        Assert.DoesNotContain("BallBonus", upgrades);
        // Upgrade0 costs 50 at first and 100 at the next level, and a level costs these coins: 400
        // - 50 = 350.
        Assert.Contains("button BuyUpgrade0 \"50 C\"", upgrades);
        upgrades = Play.Do("click BuyUpgrade0");
        Assert.Contains("text UpgradeAmount0: 1/3", upgrades);
        Assert.Contains("button BuyUpgrade0 \"100 C\"", upgrades);
        Assert.Contains("text Coins: 350", upgrades);
        Assert.Contains("BallBonus", Play.Do("click BallsTab"));

        Assert.Contains("button Ball1\n", Play.Do("click CloseStore", "click 1", "wait 0.1"));
        // Ball1 is now choosable, and one level of Upgrade0 gives 4 shots instead of 3.
        Assert.Contains("text ShotsLeft: Shots Left: 4", Play.Do("click Ball0"));
    }

    [Fact]
    public void WhatCantBeAffordedStaysAsItWas()
    {
        Play.Start("Coins=30");
        // 30 coins are less than 100, so BuyBall is disabled; calling the store directly changes
        // nothing either.
        Assert.Contains("button BuyBall \"100 C\" (disabled)", Play.Do("click OpenStore", "click NextBall"));
        UIStore store = Object.FindObjectOfType<UIStore>();
        store.UnlockBall();
        store.BuyUpgrade(0);
        Assert.True(Store.instance.balls[1].locked);
        Assert.Equal(0, Store.instance.upgrades[0].amountCur);
        Assert.Equal(30, PlayerPrefs.GetInt("Coins"));

        // The 3 s wait lets FreeMoney become usable; its 50 coins make 80, enough for the 50-coin
        // upgrade.
        Play.Do("click CloseStore", "wait 3", "click FreeMoney", "click OpenStore", "click UpgradesTab", "click BuyUpgrade0");
        Assert.Equal(1, Store.instance.upgrades[0].amountCur);
    }

    [Fact]
    public void AnUpgradeStopsAtItsMaximumUnlessItHasNone()
    {
        Play.Start("Coins=5000 Upgrade0=3 Upgrade2=4");
        string upgrades = Play.Do("click OpenStore", "click UpgradesTab");
        // At 3/3 Upgrade0 loses its buy button, while Upgrade2 still sells at level 4 for 1000.
        Assert.DoesNotContain("BuyUpgrade0", upgrades);
        Assert.Contains("text UpgradeAmount0: 3/3", upgrades);
        Assert.Contains("button BuyUpgrade2 \"1000 C\"", upgrades);

        Play.Do("click BuyUpgrade2");
        Object.FindObjectOfType<UIStore>().BuyUpgrade(0);
        // A direct buy at the maximum keeps 3, and only the Upgrade2 purchase costs coins: 5000 -
        // 1000 = 4000.
        Assert.Equal(3, PlayerPrefs.GetInt("Upgrade0"));
        Assert.Equal(5, PlayerPrefs.GetInt("Upgrade2"));
        Assert.Equal(4000, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void EveryBoughtLevelTakesEffectAtAHolesStart()
    {
        Play.Start("Upgrade0=2 Upgrade1=1 Upgrade2=2");
        // Two levels of Upgrade0 give 3 + 2 = 5 shots, one of Upgrade1 gives force 12, and two of
        // Upgrade2 give a coin factor of 3.
        Assert.Contains("Shots Left: 5", Play.Do("click 1", "click Ball0"));
        Assert.Equal(12, Object.FindObjectOfType<GolfBall>().maxForce, 3);
        Assert.Equal(3, GameManager.instance.coinFactor);
    }
}
