/*
 * Drives the main menu's free-coins button. It enables the button while Utility reports a rewarded
 * ad as ready, rechecking every two seconds while the button is off. Pressing it shows the ad,
 * adds 50 coins to PlayerPrefs and refreshes the store display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMain : MonoBehaviour 
{
    public Button freeMoneyButton;

    /// <summary>
    /// Seconds gathered since the last readiness check; reset after each check.
    /// </summary>
    float t = 0;

	void Awake () 
    {

	}

    void Start()
    {
        // Restores normal time, since the menu may be reached with time still scaled down.
        Time.timeScale = 1;
    }

    void Update()
    {
        if (!freeMoneyButton.interactable)
        {
            t += Time.deltaTime;

            // Polls ad readiness at most about every 2 seconds instead of every frame.
            if (t > 2)
            {
                t = 0;
                freeMoneyButton.interactable = Utility.instance.IsRewardedUnityAdReady();
            }
        }
    }

    void OnEnable()
    {
        freeMoneyButton.interactable = Utility.instance.IsRewardedUnityAdReady();
    }

    /// <summary>
    /// The button is disabled first, and Update turns it back on once another ad is ready.
    /// </summary>
    public void FreeMoney()
    {
        freeMoneyButton.interactable = false;
        Utility.instance.ShowRewardedUnityAd();

        // Coins are saved, raised by 50 in PlayerPrefs, then loaded back so Store's in-memory
        // count matches.
        Store.instance.SaveCoins();
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 50);
        Store.instance.LoadCoins();

        if (FindObjectOfType<UIStore>() != null)
        {
            FindObjectOfType<UIStore>().SetCoins();
        }
    }
}
