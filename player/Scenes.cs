// The scenes, as Unity's scene and prefab files would hold them: 0 is the menu, 1 to 8 a course each.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public const int count = 9;
    public static string promoLink;

    public static void Build(int level)
    {
        if (level == 0)
            Menu();
        else
            Course();
    }

    static Texture2D Blank(string name) => new Texture2D(64, 64) { name = name };
    static Sprite Art(string name) => Sprite.Create(Blank(name), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 1);

    static GameObject Thing(string name, Transform parent, Vector3 position)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    static GameObject Ui(string name, Transform parent, float x, float y, float w = 0.15f, float h = 0.1f)
    {
        GameObject g = new GameObject(name);
        RectTransform rt = g.AddComponent<RectTransform>();
        rt.parent = parent;
        rt.anchorMin = new Vector2(x, y);
        rt.anchorMax = new Vector2(x + w, y + h);
        return g;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        Text t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, float x, float y)
    {
        Image i = Ui(name, parent, x, y).AddComponent<Image>();
        i.sprite = Art(name);
        return i;
    }

    static Button Click(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        GameObject g = Ui(name, parent, x, y);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    static GameObject Panel(string name, Transform parent, bool active)
    {
        GameObject g = Ui(name, parent, 0, 0, 1, 1);
        g.SetActive(active);
        return g;
    }

    public static void Assets()
    {
        Resources.Register("transparentMaterial", new Material { name = "transparentMaterial" });
        Resources.Register("Utility", Engine.Prefab(() =>
        {
            GameObject g = new GameObject("Utility");
            Utility u = g.AddComponent<Utility>();
            u.ads = u.bannerAds = u.interstitialAds = u.unityAds = u.fallbackInterstitial = true;
            u.adAfterMinMax = new Vector2(2, 4);
            u.adTimeOut = 3;
            u.loadingScreen = Blank("loadingScreen");
            Store s = g.AddComponent<Store>();
            string[] names = { "Default", "Gold", "Green", "Pink", "Blue", "Indicator" };
            string[] bonus = { "None", "Coins x2", "+1 Shot", "+20% Force", "Explodes on impact", "Aim line" };
            s.balls = new Store.Ball[6];
            for (int i = 0; i < 6; i++)
                s.balls[i] = new Store.Ball { sprite = Art(names[i]), bonusText = bonus[i], cost = 100 * i };
            s.upgrades = new[]
            {
                new Store.Upgrade { effect = Store.Effect.Shots, cost = 50, amountMax = 3 },
                new Store.Upgrade { effect = Store.Effect.Force, cost = 40, amountMax = 5 },
                new Store.Upgrade { effect = Store.Effect.Coins, cost = 200 }
            };
            return g;
        }));
    }

    static void Menu()
    {
        Transform canvas = Ui("Canvas", null, 0, 0, 1, 1).transform;

        UILevelSelection levels = Ui("LevelSelection", canvas, 0, 0, 1, 1).AddComponent<UILevelSelection>();
        levels.levels = 144;
        levels.levelsPerPage = 18;
        levels.levelsPerRow = 6;
        levels.xStart = 0.1f;
        levels.yStart = 0.6f;
        levels.xSpacing = levels.ySpacing = 0.02f;
        levels.levelButtonSize = 0.1f;
        levels.levelButtonTextureUnlocked = Art("levelUnlocked");
        levels.levelButtonTextureLocked = Art("levelLocked");
        levels.fontSize = 20;
        levels.course = Label("CourseText", canvas, "", 0.4f, 0.9f);
        Click("PrevCourse", canvas, 0.2f, 0.9f, () => levels.Select(-1));
        Click("NextCourse", canvas, 0.6f, 0.9f, () => levels.Select(1));

        UIMain main = canvas.gameObject.AddComponent<UIMain>();
        main.freeMoneyButton = Click("FreeMoney", canvas, 0, 0.9f, main.FreeMoney);

        GameObject store = Panel("Store", canvas, false);
        UIStore uiStore = store.AddComponent<UIStore>();
        Click("OpenStore", canvas, 0.85f, 0.9f, () => store.SetActive(true));
        Click("CloseStore", store.transform, 0.85f, 0.9f, () => store.SetActive(false));
        uiStore.curCoinsText = Label("Coins", store.transform, "", 0.4f, 0.9f);
        GameObject[] tabs = { Panel("Balls", store.transform, true), Panel("Upgrades", store.transform, true) };
        uiStore.storeTabs = tabs;
        uiStore.storeTabButtons = new[]
        {
            Click("BallsTab", store.transform, 0.1f, 0.8f, () => uiStore.ActivateStoreTab(0)).gameObject,
            Click("UpgradesTab", store.transform, 0.3f, 0.8f, () => uiStore.ActivateStoreTab(1)).gameObject
        };
        Transform balls = tabs[0].transform;
        uiStore.ballImage = Picture("BallImage", balls, 0.4f, 0.4f);
        uiStore.ballBonusText = Label("BallBonus", balls, "", 0.4f, 0.3f);
        uiStore.ballLockedText = Label("BallLocked", balls, "Locked", 0.4f, 0.5f);
        Click("PrevBall", balls, 0.2f, 0.4f, () => uiStore.SwitchBall(-1));
        Click("NextBall", balls, 0.6f, 0.4f, () => uiStore.SwitchBall(1));
        uiStore.buyBallButton = Click("BuyBall", balls, 0.4f, 0.1f, uiStore.UnlockBall);
        uiStore.buyBallButtonText = Label("BuyBallText", uiStore.buyBallButton.transform, "");
        uiStore.storeUpgradeUIs = new UIStore.UpgradeUI[3];
        for (int i = 0; i < 3; i++)
        {
            int id = i;
            Button buy = Click("BuyUpgrade" + i, tabs[1].transform, 0.6f, 0.6f - 0.2f * i, () => uiStore.BuyUpgrade(id));
            uiStore.storeUpgradeUIs[i] = new UIStore.UpgradeUI
            {
                amountText = Label("UpgradeAmount" + i, tabs[1].transform, "", 0.3f, 0.6f - 0.2f * i),
                buyButton = buy,
                buyButtonText = Label("BuyUpgradeText" + i, buy.transform, "")
            };
        }

        PromoGames promo = Thing("PromoGames", canvas, Vector3.zero).AddComponent<PromoGames>();
        if (promoLink != null)
            promo.linkWebXML = promo.linkAndroidGooglePlayXML = promo.linkAndroidSlideMeXML = promo.linkIosXML = promoLink;
        promo.fallbackGameImage = Blank("fallbackGame");
        promo.fallbackGameLink = promo.fallbackGameLinkGooglePlay = promo.fallbackGameLinkSlideMe = "https://example.com/free-game";
        promo.backgroundSprite = Art("promoBackground");
        promo.closeSprite = Art("close");
        promo.fontSize = 24;
        Click("FreeGame", canvas, 0.85f, 0, () => promo.CreateUI(false));

        UIPlayServices play = canvas.gameObject.AddComponent<UIPlayServices>();
        play.txtLogin = Label("LoginText", Click("Login", canvas, 0, 0, play.ToggleLogin).transform, "");

        GameObject camera = Thing("Main Camera", null, new Vector3(0, 5, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<SmoothFollow>().target = Thing("MenuView", null, Vector3.zero).transform;
    }

    static void Course()
    {
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.courses = new GameObject("Courses").AddComponent<Courses>();
        game.courses.courses = new Courses.Course[18];
        GameObject explosion = Engine.Prefab(() => new GameObject("Explosion"));
        for (int h = 0; h < 18; h++)
        {
            game.courses.courses[h].shots = 3;
            Transform hole = Thing("" + (h + 1), game.courses.transform, Vector3.zero).transform;
            Thing("StartPosition", hole, Vector3.zero).AddComponent<StartPosition>();
            Thing("CameraTargetCourse", hole, new Vector3(0, 0, 4)).AddComponent<CameraTargetCourse>();
            GameObject cup = Thing("Hole", hole, new Vector3(0, 0, 5));
            cup.AddComponent<Hole>();
            cup.AddComponent<SphereCollider>().isTrigger = true;
            GameObject wall = Thing("Wall", hole, new Vector3(0, 1, -2));
            wall.transform.localScale = new Vector3(4, 2, 0.2f);
            wall.AddComponent<MeshRenderer>().material = new Material { name = "wall" };
            wall.AddComponent<BoxCollider>();
            GameObject reset = Thing("ResetBall", hole, new Vector3(0, 0, 8));
            reset.tag = "ResetBall";
            reset.AddComponent<BoxCollider>().size = new Vector3(20, 4, 1);
            GameObject windmill = Thing("Windmill", hole, new Vector3(4, 1, 8));
            windmill.AddComponent<MeshRenderer>().material = new Material { name = "windmill" };
            Rotate spin = windmill.AddComponent<Rotate>();
            spin.rotateAround = Vector3.forward;
            spin.rotationSpeed = 90;
        }

        GameObject ball = new GameObject("GolfBall");
        ball.tag = "Ball";
        ball.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        ball.AddComponent<Rigidbody>().drag = 1;
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<NeverTransparent>();
        GolfBall golf = ball.AddComponent<GolfBall>();
        golf.maxForce = 10;
        golf.forceIncreaseSpeed = 10;
        golf.resetDelay = 1;
        golf.explosionForce = 3;
        golf.crashThreshold = 5;
        golf.indicatorMaterial = new Material { name = "indicator" };
        golf.testPrefab = explosion;
        golf.balls = new GameObject[6];
        BallTraits.Ball[] traits = { BallTraits.Ball.Default, BallTraits.Ball.Gold, BallTraits.Ball.Green, BallTraits.Ball.Pink, BallTraits.Ball.Blue, BallTraits.Ball.Indicator };
        for (int i = 0; i < 6; i++)
        {
            golf.balls[i] = Thing(traits[i] + "Ball", ball.transform, Vector3.zero);
            golf.balls[i].AddComponent<BallTraits>().ball = traits[i];
            golf.balls[i].AddComponent<MeshRenderer>().material = new Material { name = traits[i] + "" };
            golf.balls[i].SetActive(i == 0);
        }
        game.ball = ball;

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraControl control = camera.AddComponent<CameraControl>();
        control.ball = ball.transform;
        control.cameraOffset = new Vector2(4, 2);
        control.rotationSpeedCourse = 20;
        control.minSwipeDistX = 2;
        control.swipeSensitivity = 10;

        Follow marker = Thing("Marker", null, Vector3.zero).AddComponent<Follow>();
        marker.target = ball.transform;
        marker.offset = new Vector3(0, 1, 0);
        marker.gameObject.AddComponent<MeshRenderer>().material = new Material { name = "marker" };

        Transform canvas = Ui("Canvas", null, 0, 0, 1, 1).transform;
        UIElements ui = canvas.gameObject.AddComponent<UIElements>();
        UtilityUI utilityUI = canvas.gameObject.AddComponent<UtilityUI>();
        UIPlayServices play = canvas.gameObject.AddComponent<UIPlayServices>();
        ui.ingameMenu = Panel("IngameMenu", canvas, false);
        ui.winMenu = Panel("WinMenu", canvas, true);
        ui.loseMenu = Panel("LoseMenu", canvas, true);
        foreach (GameObject menu in new[] { ui.ingameMenu, ui.winMenu, ui.loseMenu })
            Click("Menu", menu.transform, 0, 0.9f, utilityUI.QuitToMenu);
        ui.winMenu.AddComponent<UIStartHelper>();
        ui.loseMenu.AddComponent<UIStartHelper>();

        Transform ingame = ui.ingameMenu.transform;
        ui.shotsLeftText = Label("ShotsLeft", ingame, "", 0.4f, 0.9f);
        ui.powerbarBG = Picture("PowerbarBG", ingame, 0.05f, 0.05f);
        ui.powerbar = Picture("Powerbar", ingame, 0.05f, 0.05f);
        ui.shootButton = Click("Shoot", ingame, 0.8f, 0.05f, null);
        ui.swipeDeadzones = new[] { ui.shootButton.GetComponent<RectTransform>(), ingame.Find("Menu").GetComponent<RectTransform>() };

        Transform win = ui.winMenu.transform;
        ui.winText = Label("WinText", win, "", 0.4f, 0.8f);
        ui.coinsGainedText = Label("CoinsGained", win, "", 0.4f, 0.6f);
        ui.coinsCurrentText = Label("CoinsCurrent", win, "", 0.4f, 0.5f);
        ui.nextLevelButton = Click("NextLevel", win, 0.7f, 0.1f, () => Utility.instance.LoadLevel(Utility.instance.levelToLoad + 1));
        ui.nextLevelText = Label("NextLevelText", ui.nextLevelButton.transform, "Next Hole");
        ui.doubleCoinsButton = Click("DoubleCoins", win, 0.4f, 0.1f, game.DoubleCoins);
        Click("Leaderboard", win, 0.1f, 0.1f, play.Leaderboard);

        ui.moreShotsButton = Click("MoreShots", ui.loseMenu.transform, 0.4f, 0.3f, game.MoreShots);
        ui.moreShotsText = Label("MoreShotsText", ui.moreShotsButton.transform, "");

        ui.ballSelectionMenu = Panel("BallSelectionMenu", canvas, true);
        BallSelection selection = ui.ballSelectionMenu.AddComponent<BallSelection>();
        selection.ballButtons = new Button[6];
        for (int i = 0; i < 6; i++)
            selection.ballButtons[i] = Click("Ball" + i, ui.ballSelectionMenu.transform, 0.05f + 0.15f * i, 0.4f, null);

        TouchButton touch = new GameObject("TouchButton").AddComponent<TouchButton>();
        touch.buttonTexture = Blank("touchButton");
        touch.position = new Vector2(0.45f, 0.55f);
    }
}
