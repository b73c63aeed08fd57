/*
 * Holds per-hole state and connects the other components. On start it picks the hole from the
 * loaded scene and Utility.levelToLoad, activates that course, places the ball, wires the shoot
 * button and camera, and opens ball selection. Shot, AddShots and MoreShots keep shotsLeft and its
 * label in step. GolfBall reports a stopped ball to Hole.CheckForWin and then to CheckForLose. Win
 * and Lose both end play through EndGame and are guarded by playing, so only the first outcome of
 * a hole takes effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Courses courses;
    public GameObject ball;
    public static GameManager _instance;
    Utility util;
    UIElements ui;
    public int editor_loadCourse = 1;
    public int shots;
    [HideInInspector] public int shotsLeft;
    [HideInInspector] public int shotsUsed;

    [HideInInspector] public Transform startPos;
    [HideInInspector] public Hole hole;
    public bool playing, selectedBall;
    bool watchedAd;

    public int holeI, courseI;

    public int coinFactor = 1; 


    /// <summary>
    /// Returns the instance set in Awake, or searches the scene if it is read before any Awake has
    /// run.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Keeps the screen awake during a hole. EndGame restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        playing = true;
        util = Utility.instance;
        ui = UIElements.instance;
        courseI = Application.loadedLevel;
        // Each scene holds 18 holes, and the scene index is the course number. For example, scene
        // 2 with levelToLoad 20 gives hole 2, which is course slot 1.
        holeI = util.levelToLoad == 0 ? 1 : util.levelToLoad - ((courseI - 1) * 18); //making editor work

        courses.LoadCourse(holeI - 1);
        hole = courses.courses[holeI - 1].hole;
        startPos = courses.courses[holeI - 1].startPosition;
        shots = courses.courses[holeI - 1].shots;

        if (ball == null)
        {
            ball = GameObject.Find("GolfBall");
        }
        ball.transform.position = startPos.position;
        ball.transform.rotation = startPos.localRotation;



        ui.shootButton.onClick.RemoveAllListeners();
        ui.shootButton.onClick.AddListener(() => ball.GetComponent<GolfBall>().ShootButton());

        CameraControl cam = Camera.main.gameObject.GetComponent<CameraControl>();
        cam.SetStartRotation(startPos.rotation);
        cam.SetSwipeDeadzones(ui.swipeDeadzones);

        shotsLeft = shots;
        ui.shotsLeftText.text = "Shots Left: " + shotsLeft;

        selectedBall = false;

        ui.ballSelectionMenu.SetActive(true);
        ui.ballSelectionMenu.GetComponent<BallSelection>().Setup();

        Store.instance.ApplyUpgrades();
    }

    public void AddShots(int i)
    {
        shotsLeft += i;
        ui.shotsLeftText.text = "Shots Left: " + shotsLeft;
    }
    public void IncreaseBallForce(float f)
    {
        if (ball == null)
        {
            ball = GameObject.Find("GolfBall");
        }
        GolfBall gB = ball.GetComponent<GolfBall>();

        // Grows maxForce by the fraction f of its current value, so repeated calls compound.
        gB.maxForce += (gB.maxForce * f);
    }

    public void SelectBall(int i)
    {
        if (ball == null)
        {
            ball = GameObject.Find("GolfBall");
        }
        ball.GetComponent<GolfBall>().SelectBall(i);
        selectedBall = true;
        ui.ingameMenu.SetActive(true);
        ui.ballSelectionMenu.SetActive(false);

    }
    /// <summary>
    /// GolfBall.Shoot calls this once per stroke. shotsUsed feeds the submitted score and the
    /// hole-in-one check.
    /// </summary>
    public void Shot()
    {
        shotsUsed++;
        shotsLeft--;
        ui.shotsLeftText.text = "Shots Left: " + shotsLeft;
    }

    public void CheckForLose()
    {
        if (shotsLeft <= 0)
        {
            Lose();
        }
    }
    void EndGame()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        playing = false;
        ui.ingameMenu.SetActive(false);
    }
    void Lose()
    {
        if (playing)
        {
            EndGame();
            ui.loseMenu.SetActive(true);
            // Extra shots are offered once per hole. After they have been taken, the button is
            // hidden.
            if (watchedAd)
            {
                ui.moreShotsButton.gameObject.SetActive(false);
            }
            else
            {
                // A third of the hole's shot allowance, rounded up: 10 gives ceil(3.3) = 4.
                int shotsAdded = Mathf.CeilToInt(shots * 0.33f);
                ui.moreShotsText.text = "Get " + shotsAdded + "\nmore\nShots";
            }

        }
    }

    public void Win()
    {
        if (playing)
        {
            EndGame();
            int highestLvl = PlayerPrefs.GetInt("HighestLvl" + courseI);
            // Progress is stored per course under HighestLvl plus the course number, and it is
            // only ever raised.
            if(highestLvl < holeI)
                PlayerPrefs.SetInt("HighestLvl" + courseI, holeI);

            if (PlayServices.I.loggedIn)
            {
                PlayServices.I.SubmitScore(shotsUsed,
                    Application.loadedLevel - 1,
                    holeI);
                PlayServices.I.UnlockAchievement("ACHIEVEMENT_ID_FINISH_HOLE");
                if (holeI == 18)
                {
                    PlayServices.I.UnlockAchievement("ACHIEVEMENT_ID_COMPLETE_COURSE");
                    bool done = true;
                    // The game counts as complete when HighestLvl1 to HighestLvl7 all equal 18.
                    for (int i = 1; i < 8; i++)
                    {
                        if (PlayerPrefs.GetInt("HighestLvl" + i) != 18)
                        {
                            done = false;
                            break;
                        }
                    }
                    if (done)
                    {
                        PlayServices.I.UnlockAchievement("ACHIEVEMENT_ID_COMPLETE_GAME");
                    }

                }
                if (shotsUsed == 1)
                {
                    PlayServices.I.UnlockAchievement("ACHIEVEMENT_ID_HOLE_IN_ONE");
                }
            }
            ui.winMenu.SetActive(true);
            ui.winText.text = "Finished Hole " + holeI + "!";

            int coins = PlayerPrefs.GetInt("Coins");
            // The reward is 10 coins times coinFactor, which the Gold ball raises.
            coins += 10 * coinFactor;
            PlayerPrefs.SetInt("Coins", coins);

            string coinF = coinFactor > 1 ? " x" + coinFactor : string.Empty;
            ui.coinsGainedText.text = "+10" + coinF + " Coins";
            ui.coinsCurrentText.text = "Coins: " + coins;

            if (holeI >= 18)
            {
                ui.nextLevelText.text = "Next Course";
            }
            // For example, levelToLoad 40 gives floor(2.22) + 1 = 3, so with three scenes the next
            // button is hidden.
            if (Mathf.FloorToInt(util.levelToLoad / 18f) + 1 >= Application.levelCount)
            {
                ui.nextLevelButton.gameObject.SetActive(false);
            }


        }
    }
    public void Leaderboard()
    {
        if (PlayServices.I.loggedIn)
        {
            PlayServices.I.ShowLeaderboard(Application.loadedLevel - 1, holeI);
        }
        else
        {
            PlayServices.I.Login(shotsUsed, Application.loadedLevel - 1, holeI);
        }

    }

    public void MoreShots()
    {
        int shotsAdded = Mathf.CeilToInt(shots * 0.33f);
        watchedAd = true;
        playing = true;

        // This replaces shotsLeft, which is zero or below when Lose ran, rather than adding to it,
        // and play reopens. watchedAd then limits the offer to once.
        shotsLeft = shotsAdded;
        ui.shotsLeftText.text = "Shots Left: " + shotsLeft;
        ui.ingameMenu.SetActive(true);
        ui.loseMenu.SetActive(false);
        util.ShowRewardedUnityAd();
    }

    public void DoubleCoins()
    {
        // Disabling the button first keeps this to one extra payout of 10 × coinFactor.
        ui.doubleCoinsButton.interactable = false;
        int coins = PlayerPrefs.GetInt("Coins");
        coins += 10 * coinFactor;
        PlayerPrefs.SetInt("Coins", coins);
        ui.coinsCurrentText.text = "Coins: " + coins;
        util.ShowRewardedUnityAd();
    }







}
