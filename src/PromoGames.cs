/*
 * Fetches a list of promoted games at startup, picks one at random and downloads its picture, then
 * builds a promo panel on demand. Start launches the LoadPromoGame coroutine. It picks a feed
 * address from the store Utility reports, parses the "Game" elements, and fills gameLink, text and
 * gameImage. When a download fails, FallbackPromo fills those fields from inspector values
 * instead. CreateUI reads the same fields and also falls back if loading has not finished or data
 * is missing. The panel is built once and reused; OpenLink and Close hide it, and Close quits the
 * app when the last CreateUI call asked for that.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Xml;
using System.Text.RegularExpressions;

public class PromoGames : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake; the getter searches the scene only while this is still null.
    /// </summary>
    public static PromoGames _instance;

    public static PromoGames instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<PromoGames>();
            return _instance;
        }
    }

    /// <summary>
    /// LoadPromoGame uses the GooglePlay or SlideMe feed when Utility reports that store, and
    /// linkWebXML for any other store.
    /// </summary>
    public string linkWebXML = "http://lorvitia.com/PromoGames.xml";
    public string linkAndroidGooglePlayXML = "http://lorvitia.com/PromoGamesGooglePlay.xml";
    public string linkAndroidSlideMeXML = "http://lorvitia.com/PromoGamesSlideMe.xml";
    public string linkIosXML = "http://lorvitia.com/PromoGames.xml";

    /// <summary>
    /// FallbackPromo uses this as the picture, so it must be assigned: CreateUI builds a sprite
    /// from gameImage.
    /// </summary>
    public Texture2D fallbackGameImage;
    public string fallbackGameLink;
    public string fallbackGameLinkGooglePlay;
    public string fallbackGameLinkSlideMe;

    public Sprite backgroundSprite;
    public Sprite closeSprite;
    public Font font;
    public int fontSize;

    /// <summary>
    /// These three are written by LoadPromoGame or FallbackPromo and read by CreateUI and OpenLink.
    /// </summary>
    private string gameLink;
    private string text;
    private Texture2D gameImage;

    /// <summary>
    /// Set once LoadPromoGame reaches its end, whatever the outcome; CreateUI falls back while it
    /// is false.
    /// </summary>
    private bool loaded = false;
    /// <summary>
    /// Remembered from the last CreateUI call so that Close knows whether to end the application.
    /// </summary>
    private bool quit = false;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        StartCoroutine(LoadPromoGame());
    }

    /// <summary>
    /// Runs as a coroutine across frames. It yields while each WWW request downloads, so the feed
    /// and then the image arrive before the fields are filled.
    /// </summary>
    IEnumerator LoadPromoGame()
    {
        string link;

        if (Utility.instance.store == Utility.Store.GooglePlay)
        {
            link = linkAndroidGooglePlayXML;
        }
        else if (Utility.instance.store == Utility.Store.SlideMe)
        {
            link = linkAndroidSlideMeXML;
        }
        else
        {
            link = linkWebXML;
        }

        WWW wwwXML = new WWW(link);
        yield return wwwXML;

        // A failed feed request leaves every field to FallbackPromo.
        if (wwwXML.error != null)
        {
            Debug.Log(wwwXML.error);

            FallbackPromo();
        }
        else
        {
            XmlDocument xmldoc = new XmlDocument();
            // Each Game element is expected to hold GameURL, ImageURL and Text children.
            xmldoc.LoadXml(wwwXML.text);

            XmlNodeList nodes = xmldoc.GetElementsByTagName("Game");

            int i = 0;

            // The integer overload of Random.Range excludes the upper bound, so with 3 games
            // selected is 0, 1 or 2. With no Game elements the loop below does nothing, and
            // CreateUI later falls back because gameLink stays null.
            int selected = Random.Range(0, nodes.Count);

            foreach (XmlNode node in nodes)
            {
                // The counter advances on every node, so only the node at index selected is read.
                if (i++ == selected)
                {
                    gameLink = node.SelectSingleNode("GameURL").InnerText;
                    string imageURL = node.SelectSingleNode("ImageURL").InnerText;
                    text = node.SelectSingleNode("Text").InnerText;

                    // Every whitespace character is stripped from the URL, such as line breaks
                    // from XML formatting. In the text each whitespace run becomes one space, so
                    // "Play\n   now" becomes "Play now".
                    gameLink = Regex.Replace(gameLink, @"\s+", "");
                    text = Regex.Replace(text, @"\s+", " ").Trim();

                    // An entry whose link equals this one fixed link is replaced by the fallback
                    // promo rather than shown.
                    if (gameLink == "https://play.google.com/store/apps/details?id=com.LorviTia.MiniGolf3D")
                    {
                        FallbackPromo();
                    }
                    else
                    {
                        imageURL = Regex.Replace(imageURL, @"\s+", "");

                        // A second download, made only for the chosen entry; a failed request
                        // leaves the fallback picture and link in place.
                        WWW wwwImage = new WWW(imageURL);
                        yield return wwwImage;

                        if (wwwImage.error != null)
                        {
                            Debug.Log(wwwImage.error);
                            FallbackPromo();
                        }
                        else
                        {
                            gameImage = wwwImage.texture;
                        }
                    }
                }
            }
        }

        // Reached after success, failure or an empty list alike.
        loaded = true;
    }

    /// <summary>
    /// Sets the inspector picture and the fallback link matching the current store, with the same
    /// store choice as LoadPromoGame. The promo text is left as it is.
    /// </summary>
    void FallbackPromo()
    {
        gameImage = fallbackGameImage;

        if (Utility.instance.store == Utility.Store.GooglePlay)
        {
            gameLink = fallbackGameLinkGooglePlay;
        }
        else if (Utility.instance.store == Utility.Store.SlideMe)
        {
            gameLink = fallbackGameLinkSlideMe;
        }
        else
        {
            gameLink = fallbackGameLink;
        }
    }

    /// <summary>
    /// Created by the first CreateUI call and kept; later calls only reactivate it.
    /// </summary>
    GameObject promoPanel;

	/// <summary>
	/// Builds the promo panel from code under the scene object named "Canvas", which must exist.
	/// The background is a sliced sprite with the game image and text as children. An invisible
	/// full-card button opens the link, and a close button sits near the card's top-right corner.
	/// </summary>
	public void CreateUI(bool quitAfter)
    {
        quit = quitAfter;

        // A panel that already exists is only shown again, so it keeps whatever content it was
        // first built with.
        if (promoPanel != null)
        {
            promoPanel.SetActive(true);
            return;
        }

        if(!loaded || gameLink == null || gameImage == null)
        {
            FallbackPromo();
        }

        promoPanel = new GameObject("FreeGamePromo");
        promoPanel.transform.parent = GameObject.Find("Canvas").transform;

        RectTransform rt = promoPanel.AddComponent<RectTransform>();

        // Anchors at 0 and 1 with zero size delta stretch the panel over the whole canvas.
        rt.anchorMin = Vector3.zero;
        rt.anchorMax = Vector3.one;

        rt.anchoredPosition = Vector3.zero;
        rt.sizeDelta = Vector3.zero;

        rt.localScale = Vector3.one;


        GameObject background = new GameObject("Background");

        background.transform.parent = promoPanel.transform;

        RectTransform rtB = background.AddComponent<RectTransform>();

        background.AddComponent<CanvasRenderer>();
        Image imageB = background.AddComponent<Image>();
        imageB.type = Image.Type.Sliced;
        imageB.sprite = backgroundSprite;

        // The card covers the middle 60% of the screen on both axes.
        rtB.anchorMin = new Vector2(0.2f, 0.2f);
        rtB.anchorMax = new Vector2(0.8f, 0.8f);

        rtB.anchoredPosition = Vector3.zero;
        rtB.sizeDelta = Vector3.zero;

        rtB.localScale = Vector3.one;


        GameObject image = new GameObject("GameImage");

        image.transform.parent = background.transform;

        RectTransform rtI = image.AddComponent<RectTransform>();

        image.AddComponent<CanvasRenderer>();
        Image imageI = image.AddComponent<Image>();
        imageI.type = Image.Type.Simple;
        imageI.preserveAspect = true;
        // The sprite uses the whole texture, a centred pivot and 1 pixel per unit; preserveAspect
        // keeps the picture from stretching.
        imageI.sprite = Sprite.Create(gameImage, new Rect(0, 0, gameImage.width, gameImage.height), new Vector2(0.5f, 0.5f), 1.0f);

        // These anchors are fractions of the card: the image fills its lower part and the text
        // band sits above it, from 0.75 to 0.95.
        rtI.anchorMin = new Vector2(0.2f, 0.1f);
        rtI.anchorMax = new Vector2(0.8f, 0.75f);

        rtI.anchoredPosition = Vector3.zero;
        rtI.sizeDelta = Vector3.zero;

        rtI.localScale = Vector3.one;


        GameObject text = new GameObject("Text");

        text.transform.parent = background.transform;

        RectTransform rtT = text.AddComponent<RectTransform>();

        text.AddComponent<CanvasRenderer>();
        Text textT = text.AddComponent<Text>();
        // Shows "Free Game" when the feed gave no text or the fallback was used before any text
        // loaded.
        textT.text = string.IsNullOrEmpty(this.text) ? "Free Game" : this.text;
        textT.font = font == null ? Resources.GetBuiltinResource (typeof(Font), "Arial.ttf") as Font : font;
        textT.alignment = TextAnchor.MiddleCenter;
        textT.fontSize = fontSize;
        textT.resizeTextForBestFit = true;
        text.AddComponent<Outline>();

        rtT.anchorMin = new Vector2(0.2f, 0.75f);
        rtT.anchorMax = new Vector2(0.8f, 0.95f);

        rtT.anchoredPosition = Vector3.zero;
        rtT.sizeDelta = Vector3.zero;

        rtT.localScale = Vector3.one;


        // Covers the same area as the card and is added after it, so it draws on top and catches
        // clicks anywhere on the card. Its targetGraphic is the game image, so press feedback
        // shows there.
        GameObject gameLinkButton = new GameObject("GameLinkButton");

        gameLinkButton.transform.parent = promoPanel.transform;

        RectTransform rtGLB = gameLinkButton.AddComponent<RectTransform>();

        gameLinkButton.AddComponent<CanvasRenderer>();
        Image imageGLB = gameLinkButton.AddComponent<Image>();
        imageGLB.color = new Color(255, 255, 255, 0);
        Button buttonGLB = gameLinkButton.AddComponent<Button>();
        buttonGLB.targetGraphic = imageI;

        buttonGLB.onClick.RemoveAllListeners();
        buttonGLB.onClick.AddListener(() => { OpenLink(); });

        rtGLB.anchorMin = new Vector2(0.2f, 0.2f);
        rtGLB.anchorMax = new Vector2(0.8f, 0.8f);

        rtGLB.anchoredPosition = Vector3.zero;
        rtGLB.sizeDelta = Vector3.zero;

        rtGLB.localScale = Vector3.one;


        // Added last, so it sits above the link button and takes clicks in its corner first.
        GameObject closeButton = new GameObject("Close");

        closeButton.transform.parent = promoPanel.transform;

        RectTransform rtCB = closeButton.AddComponent<RectTransform>();

        closeButton.AddComponent<CanvasRenderer>();
        Image imageCB = closeButton.AddComponent<Image>();
        imageCB.sprite = closeSprite;
        imageCB.preserveAspect = true;
        Button buttonCB = closeButton.AddComponent<Button>();

        buttonCB.onClick.RemoveAllListeners();
        buttonCB.onClick.AddListener(() => { Close(); });

        rtCB.anchorMin = new Vector2(0.75f, 0.72f);
        rtCB.anchorMax = new Vector2(0.82f, 0.82f);

        rtCB.anchoredPosition = Vector3.zero;
        rtCB.sizeDelta = Vector3.zero;

        rtCB.localScale = Vector3.one;
    }

    /// <summary>
    /// Opens the current gameLink, then hides the panel; with quit set, Close also ends the
    /// application.
    /// </summary>
    public void OpenLink()
    {
        Application.OpenURL(gameLink);
        Close();
    }

    public void Close()
    {
        // The panel is still deactivated below, which matters where Application.Quit does not stop
        // the app, such as in the editor.
        if (quit)
            Application.Quit();

        promoPanel.SetActive(false);
    }
}
