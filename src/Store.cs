using UnityEngine;

public class Store : MonoBehaviour
{
    public static Store _instance;

    public static Store instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<Store>();
            return _instance;
        }
    }

    [System.Serializable]
    public struct Ball
    {
        public Sprite sprite;
        public string bonusText;
        public int cost;
        public bool locked;
    }

    public enum Effect { Shots, Force, Coins }

    [System.Serializable]
    public struct Upgrade
    {
        public Effect effect;
        public int cost;
        public int amountCur;
        public int amountMax;
    }

    public Ball[] balls;
    public Upgrade[] upgrades;
    public int curCoins;

    void Awake()
    {
        _instance = this;
        Initialize();
    }

    void OnLevelWasLoaded(int level)
    {
        LoadCoins();
    }

    public void Initialize()
    {
        LoadCoins();
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].locked = i != 0 && PlayerPrefs.GetInt("Ball" + i) != 1;
        }
        for (int i = 0; i < upgrades.Length; i++)
        {
            upgrades[i].amountCur = PlayerPrefs.GetInt("Upgrade" + i);
        }
    }

    public void LoadCoins()
    {
        curCoins = PlayerPrefs.GetInt("Coins");
    }

    public void SaveCoins()
    {
        PlayerPrefs.SetInt("Coins", curCoins);
    }

    public void UnlockBall(int i)
    {
        if (!balls[i].locked || balls[i].cost > curCoins)
            return;

        curCoins -= balls[i].cost;
        balls[i].locked = false;
        PlayerPrefs.SetInt("Ball" + i, 1);
        SaveCoins();
    }

    public int GetUpgradeCost(int id)
    {
        return upgrades[id].cost * (upgrades[id].amountCur + 1);
    }

    public void BuyUpgrade(int id)
    {
        if (GetUpgradeCost(id) > curCoins || (upgrades[id].amountMax > 0 && upgrades[id].amountCur >= upgrades[id].amountMax))
            return;

        curCoins -= GetUpgradeCost(id);
        upgrades[id].amountCur++;
        PlayerPrefs.SetInt("Upgrade" + id, upgrades[id].amountCur);
        SaveCoins();
    }

    public void ApplyUpgrades()
    {
        for (int i = 0; i < upgrades.Length; i++)
        {
            for (int n = 0; n < upgrades[i].amountCur; n++)
            {
                switch (upgrades[i].effect)
                {
                    case Effect.Shots:
                        GameManager.instance.AddShots(1);
                        break;
                    case Effect.Force:
                        GameManager.instance.IncreaseBallForce(0.2f);
                        break;
                    case Effect.Coins:
                        GameManager.instance.coinFactor++;
                        break;
                }
            }
        }
    }
}
