/*
 * Runs scene loading, a full-screen loading texture and ads from one persistent Unity object,
 * using Google Mobile Ads for banners and interstitials and Unity Ads for video. Start picks a
 * random gap between ads, applies the stored NoAds flag, creates the interstitial and starts the
 * banner coroutine. LoadLevel maps a level number to a scene. OnLevelWasLoaded counts non-menu
 * loads and, once the count reaches adAfter, shows an interstitial or a Unity ad. Interstitial()
 * raises the loading flags that OnGUI draws over the screen, and Update clears them after
 * adTimeOut.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class Utility : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, or filled lazily by the instance getter.
	/// </summary>
	private static Utility _instance;
	
	public Store store;
	public bool iAP = false;
	public Texture2D loadingScreen;

	// ads
	public bool ads;
	public bool bannerAds;
	public bool interstitialAds;
	public bool unityAds = false;
	public bool fallbackInterstitial;
	public string bannerID = "YOUR_ADMOB_BANNER_UNIT_ID", interstitialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public int videoAdPercentage = 50; // how often show Unity ad instread of Google interstitial
	public string unityAdsGameID = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Bounds for the random adAfter; (2,4) gives 2, 3 or 4 after rounding.
	/// </summary>
	public Vector2 adAfterMinMax;
	/// <summary>
	/// Replaced in Start and after every shown ad.
	/// </summary>
	private int adAfter = 2; // ad after every n levels played

	// loading
	public int levelToLoad;
	public bool loading;
	private bool loadingAd;
	public float adTimeOut; // timeout until ad starts
	/// <summary>
	/// Start time of the ad wait, in unscaled realtime, so timeScale cannot stall the timeout.
	/// </summary>
	private float t;
	private int loadCount;
	private BannerView banner;
	private InterstitialAd interstitial;

	[HideInInspector]
	public float minY;

	public enum Store {
		GooglePlay,
		SlideMe,
		Other
	}

	/// <summary>
	/// Finds an existing Utility, or spawns the "Utility" prefab from Resources, and keeps it
	/// across scene loads.
	/// </summary>
	public static Utility instance { 
		get { 
			if (_instance == null) {
				_instance = FindObjectOfType<Utility>(); 
				if (_instance == null) {
					GameObject go = Instantiate(Resources.Load("Utility", typeof(GameObject)),Vector3.zero,Quaternion.identity) as GameObject;
					go.name = "Utility";
					_instance = go.GetComponent<Utility>();
				}
				DontDestroyOnLoad(_instance.gameObject); 
			}
			return _instance; 
		} 
	}

	void Awake () {
		_instance = this;
	}
		
	void Start () {

		adAfter = Mathf.RoundToInt(Random.Range(adAfterMinMax.x,adAfterMinMax.y));

		InitUnityAds();
		DontDestroyOnLoad(gameObject);
		if(ads){
			// NoAds bought
			ads = (PlayerPrefs.GetInt("NoAds") == 1)?false:true;
		}

		// Runs after the NoAds check, so a player who bought NoAds gets no interstitial object.
		CreateInterstitial();
		StartCoroutine(Banner());
		
	}
	
	void Update () {
		if(loadingAd){
			// Gives up waiting after adTimeOut seconds, clears the overlay and replaces the
			// interstitial with a fresh one.
			if(Time.realtimeSinceStartup - t>=adTimeOut){
				loadingAd = false;
				loading = false;
				CreateInterstitial();
			}
		}else{
			if(Input.GetKeyDown(KeyCode.Escape)){
				QuitDialog();
			}
		}
		
	}
	
	public void QuitDialog(){
		// Scene 0 is the menu: Escape opens the promo UI there, or quits if there is none.
		if(Application.loadedLevel == 0){
			if(PromoGames.instance!=null){
				PromoGames.instance.CreateUI(true);
				return;
			}else{
				Application.Quit();
			}
		}else{
			// check if playing
			if(GameManager.instance!=null && GameManager.instance.playing){
				UtilityUI.I.QuitToMenu();
				return;
			}
		}
	}

	/// <summary>
	/// Delays let the banner be created and requested before it is shown. It is shown only if the
	/// menu is still loaded, then requested again.
	/// </summary>
	IEnumerator Banner(){
		yield return new WaitForSeconds(.2f);
		CreateBanner();
		yield return null;
		LoadBanner();
		yield return new WaitForSeconds(.75f);
		if(Application.loadedLevel == 0){
			ShowBanner();
			yield return new WaitForSeconds(.75f);
			LoadBanner();
		}
	}

	public void LoadLevel(int i){
		if(i!=0) HideBanner();
		if (i!=0) {
			levelToLoad = i;
			// Eighteen levels share a scene: level 18 gives floor(17/18)+1 = 1, and level 19 gives
			// floor(18/18)+1 = 2.
			i = Mathf.FloorToInt((levelToLoad - 1)/18f) + 1; // for scenes
		}
		Time.timeScale = 1;
		loading = true; 
		Application.LoadLevel(i);
	}
		
	void OnLevelWasLoaded(int i){
		if(ads){
			if(i==0){ // entering menu
				LoadBanner();
				ShowBanner();
				
			}else{ // not menu
				if(loadCount >= adAfter){
					// reset counter
					bool showUnity = Random.Range(0,100) < videoAdPercentage && unityAds;

					if(interstitial!=null && interstitial.IsLoaded() && !showUnity){
						// show google ad
						loadCount = 0;
						ShowInterstitial();
					}else if(interstitial == null || !interstitial.IsLoaded()){
						loadCount = 0;
						LoadInterstitial();
						ShowUnityAd(null);
					}else{
						loadCount = 0;
						ShowUnityAd(null);
					}
					adAfter = Mathf.RoundToInt(Random.Range(adAfterMinMax.x,adAfterMinMax.y));
				
				}else{
					loadCount++;
					// Preloads early: with adAfter 3, the second non-menu load sets the counter to
					// 2 and requests the ad. The ad shows on the fourth load, once the counter has
					// reached 3.
					if(loadCount == adAfter - 1 && interstitial != null && !interstitial.IsLoaded()){ // load ad one level ahead
						LoadInterstitial();
					}
					
				}
			}
		}

		// Cleared on every load, ads or not, so the loading overlay from LoadLevel ends here.
		loading = false;
	}

	void CreateBanner(){
		// check if user paid for noAds
		if(ads && bannerAds){
			DestroyBanner();
			banner =  new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Top);
		}
	}
	
	void LoadBanner(){
		if(ads && bannerAds){
			if(banner == null)
				CreateBanner();
			AdRequest request = new AdRequest.Builder().Build();
			
			banner.LoadAd(request);
		}
	}
		
	void HideBanner(){
		if(ads && banner != null){
			banner.Hide();
		}
	}
	void DestroyBanner(){
		if(ads && banner != null){
			banner.Hide();
			banner.Destroy();
		}
	}
		
	void ShowBanner(){
		if(ads && bannerAds && banner != null)
			banner.Show();
	}
		
	void CreateInterstitial(){
		if(ads && interstitialAds){
			DestroyInterstitial();
			interstitial = new InterstitialAd(interstitialID);
		}
	}
		
	public void LoadInterstitial(){
		if(ads && interstitialAds && interstitial != null){
			// The "npa" extra set to "1" asks AdMob for non-personalized ads.
			AdRequest request = new AdRequest.Builder().AddExtra("npa","1").Build();
			
			interstitial.LoadAd(request);
		}
	}
		
	void DestroyInterstitial(){
		if(ads && interstitial != null){
			interstitial.Destroy();
		}
	}
		
	void ShowInterstitial(){
		if(ads && interstitialAds && interstitial != null)
			if(interstitial.IsLoaded())
				interstitial.Show();
	}

	void InitUnityAds(){
		if(Advertisement.isSupported && !Advertisement.isInitialized && unityAds && ads) {
			
			Advertisement.Initialize(unityAdsGameID);
		}
	}

	void ShowUnityAd(string zoneID){
		// When Unity Ads is not yet initialized, it starts initialization and shows the
		// interstitial this time.
		if(!Advertisement.isInitialized){
			InitUnityAds();
			ShowInterstitial();
			return;
		}
		if(unityAds && Advertisement.isInitialized){
			// A null or empty zone falls back to "defaultZone".
			string zone = string.IsNullOrEmpty(zoneID) ? "defaultZone" : zoneID;
			if(Advertisement.IsReady(zone))
			{
				ShowOptions options = new ShowOptions();
				Advertisement.Show(zone, options);
			}else if(ads && fallbackInterstitial){
				ShowInterstitial();
			}
		}else if(ads && fallbackInterstitial){
			ShowInterstitial();
		}
	}

	public void ShowRewardedUnityAd(){
		if(!Advertisement.isInitialized){
			InitUnityAds();
			ShowInterstitial();
			return;
		}
		if(ads && unityAds && Advertisement.isInitialized){
			string zone = "rewardedVideoZone";
			if(Advertisement.IsReady(zone))
			{
				ShowOptions options = new ShowOptions();
				Advertisement.Show(zone, options);
			}
		}else if(ads && fallbackInterstitial){
			ShowInterstitial();
		}
	}

	public bool IsRewardedUnityAdReady(){
		if(Advertisement.isInitialized && Advertisement.IsReady("rewardedVideoZone")){
			return true;
		}else{
			return false;
		}
	}

	public void Interstitial(){
		if(ads && interstitialAds){
			StartCoroutine(InterstitialIE());
		}
	}

	/// <summary>
	/// The overlay appears at once. After half a second the timeout clock starts and the ad is
	/// shown.
	/// </summary>
	IEnumerator InterstitialIE(){
		loading = true;
		yield return new WaitForSeconds(.5f);
		loadingAd = true;
		t = Time.realtimeSinceStartup;
		ShowInterstitial();
		yield return new WaitForSeconds(1f);
	}

	void OnGUI(){
		if(loading || loadingAd){
			// Covers the whole screen with loadingScreen while a level or an ad is pending.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingScreen);
		}else{
		}
	}

}
