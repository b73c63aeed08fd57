/*
 * Drives the store screen on top of Store: tabs, a ball carousel with an unlock button, and
 * upgrade rows with buy buttons. Start or OnEnable fetches Store.instance and initializes it
 * before any display code reads from it. Every purchase goes through Store and then refreshes the
 * coin label, the affected row and the enabled state of every buy button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStore : MonoBehaviour
{
    private Store store;

    public Text curCoinsText;

    public Button buyBallButton;
    public Text buyBallButtonText;

    public Image ballImage;

    public Text ballBonusText;
    public Text ballLockedText;

    /// <summary>
    /// Index into store.balls shown in the carousel; SwitchBall wraps it into range.
    /// </summary>
    public int curBall;
    /// <summary>
    /// Index of the visible tab; its tab button is raised 10 units through offsetMax.
    /// </summary>
    public int curStoreTab;

    public GameObject[] storeTabs;
    public GameObject[] storeTabButtons;

    [System.Serializable]
    public struct UpgradeUI
    {
        public Text amountText;

        public Button buyButton;
        public Text buyButtonText;
    }

    public UpgradeUI[] storeUpgradeUIs;

    // Use this for initialization
    void Start ()
    {
        // Store must be initialized before its balls, upgrades and coins are read below.
        store = Store.instance;
        store.Initialize();

        for (int i = 0; i < storeUpgradeUIs.Length; i++)
        {
            LoadUpgrade(i);
        }

        for (int i = 0; i < storeTabs.Length; i++)
        {
            storeTabs[i].SetActive(false);
        }

        // The first tab is shown, while the raised button follows curStoreTab, so the two match
        // only when curStoreTab starts at 0.
        storeTabs[0].SetActive(true);
        storeTabButtons[curStoreTab].GetComponent<RectTransform>().offsetMax = new Vector2(0.0f, 10.0f);
        SwitchBall(0);


        SetCoins();
        CheckBuyButtons();
    }

    /// <summary>
    /// Does nothing when the tab is already open. Otherwise it lowers the old tab button, raises
    /// the new one and rechecks affordability.
    /// </summary>
    public void ActivateStoreTab(int i)
    {
        if (curStoreTab == i)
            return;

        storeTabs[curStoreTab].SetActive(false);
        storeTabButtons[curStoreTab].GetComponent<RectTransform>().offsetMax = new Vector2(0.0f, 0.0f);

        curStoreTab = i;

        storeTabs[curStoreTab].SetActive(true);
        storeTabButtons[curStoreTab].GetComponent<RectTransform>().offsetMax = new Vector2(0.0f, 10.0f);
        CheckBuyButtons();
    }

    /// <summary>
    /// Moves the carousel by dir and wraps around: with 4 balls, -1 from 0 gives 3 and +1 from 3
    /// gives 0. A dir of 0 just redraws the current ball.
    /// </summary>
    public void SwitchBall(int dir)
    {
        curBall += dir;

        if (curBall < 0)
            curBall = store.balls.Length - 1;

        if (curBall >= store.balls.Length)
            curBall = 0;

        ballImage.sprite = store.balls[curBall].sprite;
        ballBonusText.text = "Bonus:\n" + store.balls[curBall].bonusText;
        buyBallButtonText.text = store.balls[curBall].cost + " C";
        // The buy button and "locked" label appear only for locked balls, and the button is
        // enabled only when the cost is affordable.
        buyBallButton.gameObject.SetActive(store.balls[curBall].locked);
        ballLockedText.gameObject.SetActive(store.balls[curBall].locked);
        buyBallButton.interactable = store.balls[curBall].cost <= store.curCoins;
    }

    /// <summary>
    /// After Store performs the unlock, the coin label, the ball view and all buy buttons are
    /// refreshed.
    /// </summary>
    public void UnlockBall()
    {
        store.UnlockBall(curBall);
        SetCoins();
        SwitchBall(0);
        CheckBuyButtons();
    }

    public void SetCoins()
    {
        curCoinsText.text = "" + store.curCoins;
    }

    /// <summary>
    /// Shows "cur/max", or just the current amount when amountMax is 0 or less (no cap). A capped
    /// upgrade that is maxed has its buy button hidden.
    /// </summary>
    void LoadUpgrade(int id)
    {
        //Amount
        storeUpgradeUIs[id].amountText.text = store.upgrades[id].amountMax <= 0 ? "" + store.upgrades[id].amountCur : store.upgrades[id].amountCur + "/" + store.upgrades[id].amountMax;

        //Cost
        storeUpgradeUIs[id].buyButtonText.text = store.GetUpgradeCost(id) + " C";     

        if (store.upgrades[id].amountMax >= 1 && store.upgrades[id].amountCur >= store.upgrades[id].amountMax)
        {
            storeUpgradeUIs[id].buyButton.gameObject.SetActive(false);
        }
        else if (store.GetUpgradeCost(id) > store.curCoins)
        {
            storeUpgradeUIs[id].buyButton.interactable = false;
        }
    }

    /// <summary>
    /// Same rule as LoadUpgrade, but an affordable row's button is enabled again. The ball button
    /// is updated the same way.
    /// </summary>
    void CheckBuyButtons()
    {
        for (int i = 0; i < storeUpgradeUIs.Length; i++)
        {
            if (store.upgrades[i].amountMax >= 1 && store.upgrades[i].amountCur >= store.upgrades[i].amountMax)
            {
                storeUpgradeUIs[i].buyButton.gameObject.SetActive(false);
            }
            else
            {
                storeUpgradeUIs[i].buyButton.interactable = store.GetUpgradeCost(i) <= store.curCoins;
            }
        }

        buyBallButton.gameObject.SetActive(store.balls[curBall].locked);
        buyBallButton.interactable = store.balls[curBall].cost <= store.curCoins;
    }

    /// <summary>
    /// Refreshes this row's amount and cost, then all buttons, since spent coins can make other
    /// items unaffordable.
    /// </summary>
    public void BuyUpgrade(int id)
    {
        store.BuyUpgrade(id);
        LoadUpgrade(id);
        SetCoins();
        CheckBuyButtons();
    }

    /// <summary>
    /// OnEnable can run before Start, so Store is fetched and initialized here when that has not
    /// happened yet.
    /// </summary>
    void OnEnable()
    {
        if (store == null)
        {
            store = Store.instance;
            store.Initialize();
        }

        SetCoins();
        CheckBuyButtons();
    }
}
