/*
 * Runs one level scene. Start finds the HUD objects and dialogs by name, wires Game's handlers to
 * their DialogButton events, loads saved cash and starts a timer. It then freezes play behind the
 * objectives dialog until that dialog's cross button is pressed. In career mode, Update counts
 * down from about five minutes; when time runs out it stops the controllers, shows the failed
 * dialog and calls MissionFailed. MissionComplete settles cash and saves progress. The pause,
 * restart, next and home handlers switch Time.timeScale, the Controller object and the map camera
 * together, and reload the scene to start over.
 */
using System.Collections;
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Countdown state: mm is minutes left and ss a seconds offset. The clock shows mm:(ss -
    /// seconds), where seconds is the timer's elapsed count.
    /// </summary>
    private int ss;
    private int mm;
    private int seconds;
    public GameObject RaceButton;
    public GameObject BrakeButton;
    public GameObject MapCamera;
    private TextMesh text_gametime;
    private TextMesh text_gamecash;
    private TextMesh LevelNo;
    private int currentCash;
    private Timer gameTimer;
    private Camera mapHudCamera;
    private PauseDialog pauseDialog;
    private GameOverDialog gameoverDialog;
    private DialogButton pauseButton;
    private GameObject Controllers;
    private GameObject[] paths;
    private ObjectiveDialog objectivesDialog;
    private RateUsDialog rateUsDialog;

    private void Start()
    {
        LevelNo = GameObject.Find("LevelNo").GetComponent<TextMesh>();
        // levelNo is a zero-based index, so one is added for display.
        LevelNo.text = "Level " + (GameConstants.levelNo + 1);

        GameConstants.Reset();

        // Time.timeScale is global and keeps its value across scene loads, so a scene reloaded
        // from a paused or frozen state would otherwise stay frozen.
        Time.timeScale = 1.0f;

        pauseButton = GameObject.Find("PauseButton").GetComponent<DialogButton>();
        // Both dialogs share RestartButtonClickListener and HomeButtonClickListener.
        pauseButton.TouchDown_Click_Event += PauseButtonClickListener;
        pauseDialog = GameObject.Find("PauseDialog").GetComponent<PauseDialog>();
        pauseDialog.ResumeButton.TouchDown_Click_Event += ResumeButtonClickListener;
        pauseDialog.RestartButton.TouchDown_Click_Event += RestartButtonClickListener;
        pauseDialog.HomeButton.TouchDown_Click_Event += HomeButtonClickListener;
        pauseDialog.SetActive(false);

        Controllers = GameObject.Find("Controller");

        gameoverDialog = GameObject.Find("GameOverDialog").GetComponent<GameOverDialog>();
        gameoverDialog.RestartButton.TouchDown_Click_Event += RestartButtonClickListener;
        gameoverDialog.NextButton.TouchDown_Click_Event += NextButtonClickListener;
        gameoverDialog.HomeButton.TouchDown_Click_Event += HomeButtonClickListener;
        gameoverDialog.SetActive(false);

        rateUsDialog = GameObject.Find("RateUsDialog").GetComponent<RateUsDialog>();
        rateUsDialog.RateUsButton.TouchDown_Click_Event += RateusButton_OnClickListener;
        rateUsDialog.RateLaterButton.TouchDown_Click_Event += RateLaterButton_OnClickListener;
        rateUsDialog.SetActive(false);

        text_gametime = GameObject.Find("text_gametime").GetComponent<TextMesh>();
        text_gamecash = GameObject.Find("text_gamecash").GetComponent<TextMesh>();

        // Makes the Black object fully transparent.
        GameObject.Find("Black").renderer.material.color = new Color(0, 0, 0, 0);

        // Starts the clock at 5:1. CalculateTime shows how it rolls over.
        mm = 5;
        ss = 1;

        GameConstants.totalCash = PlayerPrefs.GetInt("totalcash", 0);

        // The cash label first shows saved total cash. In career mode, Update overwrites it with
        // this level's cash every frame.
        text_gamecash.text = GameConstants.totalCash + string.Empty;
        currentCash = 0;
        gameTimer = CreateTimer(4);
        gameTimer.StartTimer();

        mapHudCamera = GameObject.Find("Map HUD Camera").GetComponent<Camera>();
        mapHudCamera.enabled = false;

        objectivesDialog = GameObject.Find("ObjectiveDialog").GetComponent<ObjectiveDialog>();
        objectivesDialog.SetActive(true);
        ShowObjectiveDialog();
    }

    public void ShowObjectiveDialog()
    {
        var objective = GameObject.Find("Objectives").GetComponent<Objectives>();
        // Each call adds another subscription, so calling this twice makes CrossButtonClick run
        // twice per click.
        objectivesDialog.CrossButton.TouchDown_Click_Event += CrossButtonClick;
        objectivesDialog.SetText(objective.GetObjectiveTitle());

        Controllers.SetActive(false);
        // Play stays frozen and controls stay off until CrossButtonClick. The map camera, turned
        // off in Start, is also only enabled there.
        Time.timeScale = 0;
    }

    public void CrossButtonClick(GameObject sender)
    {
        mapHudCamera.enabled = true;
        objectivesDialog.SetActive(false);
        Controllers.SetActive(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// cash is a delta, and a negative value subtracts. The label shows this level's running total,
    /// not the saved total.
    /// </summary>
    public void SetCash(int cash)
    {
        currentCash += cash;
        text_gamecash.text = currentCash + string.Empty;
    }

    private void Update()
    {
        if (!GameConstants.isGameOver)
        {
            // The countdown runs only while the pause button object is active and only in career
            // mode.
            if (pauseButton.gameObject.activeSelf)
            {
                if (GameConstants.CurrentGameMode == GameMode.CareerMode)
                {
                    CalculateTime();
                    text_gametime.text = mm + ":" + (ss - seconds);
                    text_gamecash.text = currentCash + string.Empty;
                    // Time is up once mm is 0 and ss has come down to the elapsed seconds. Because
                    // CalculateTime stops rolling over at mm = 0, the sum reaches 0 there.
                    if ((mm + (ss - seconds)) <= 0)
                    {
                        Controllers.SetActive(false);

                        GameConstants.isGameOver = true;
                        gameoverDialog.time.text = text_gametime.text;
                        gameoverDialog.cash.text = currentCash + string.Empty;
                        // State 1 plays the time-up animation. The failed panel itself appears
                        // from timeoncomplete after the 3-second wait.
                        gameoverDialog.ShowLevelFailed(1, gameObject);
                        StartCoroutine(timeoncomplete(3.0f));
                        MissionFailed();
                    }
                }
            }
        }
    }

    private IEnumerator timeoncomplete(float time)
    {
        // WaitForSeconds counts scaled time, so the panel would not appear while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(time);
        gameoverDialog.timeoncomplete();
    }

    public void CalculateTime()
    {
        // Trace from mm = 5, ss = 1. At 1 elapsed second, ss - seconds is 0, so ss becomes 61, mm
        // becomes 4 and the label reads 4:60. At 61 seconds it becomes 3 and 121, and so on. At
        // 241 seconds mm reaches 0 with ss = 301, and at 301 seconds the roll stops and time is
        // up.
        seconds = gameTimer.GetElapsedTime();
        if (ss - seconds == 0)
        {
            if (mm > 0)
            {
                ss += 60;
                mm--;
            }
            else
            {
                return;
            }
        }
    }

    //When Mission is complete. This method will turn gameover to true.
    public void MissionComplete()
    {
        // Adds the level's cash to the global total before it is saved below. currentCash is
        // zeroed later, so a second call would add nothing.
        GameConstants.totalCash += currentCash;
        Debug.Log(GameConstants.totalCash);
        var objective = GameObject.Find("Objectives").GetComponent<Objectives>();
        objective.NextLevel();
        GameConstants.isGameOver = true;
        // Stores the next level index as unlocked, unless more are unlocked already. Then it writes
        // cash and saves both together.
        PlayerPrefs.SetInt("unlockedlevels", Mathf.Max(PlayerPrefs.GetInt("unlockedlevels", 0), GameConstants.levelNo + 1));
        PlayerPrefs.SetInt("totalcash", GameConstants.totalCash);

        PlayerPrefs.Save();
        gameoverDialog.ShowLevelSuccess();

        gameoverDialog.time.text = text_gametime.text;
        gameoverDialog.cash.text = currentCash + string.Empty;

        gameoverDialog.total_cash.text = GameConstants.totalCash + string.Empty;

        currentCash = 0;
        // A rateus value of -1 means the player already rated, so the prompt is never shown again.
        if (PlayerPrefs.GetInt("rateus", 0) != -1)
        {
            ShowRateUsDialog();
        }

        // On Android with ads enabled, AdsManager shows an interstitial ad after the result.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GameConstants.isAdsEnabled)
            {
                AdsManager.ShowChartboostInterstitial();
            }
        }

        // The map view stays off while the result shows. CrossButtonClick and
        // ResumeButtonClickListener are the only places here that turn it on.
        mapHudCamera.enabled = false;
    }

    /// <summary>
    /// Unlike MissionComplete, saves nothing and leaves total cash unchanged; this level's cash is
    /// discarded.
    /// </summary>
    public void MissionFailed()
    {
        gameoverDialog.time.text = text_gametime.text;
        gameoverDialog.cash.text = currentCash + string.Empty;

        currentCash = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GameConstants.isAdsEnabled)
            {
                AdsManager.ShowChartboostInterstitial();
            }
        }

        mapHudCamera.enabled = false;
    }

    /// <summary>
    /// Pausing freezes time, opens the dialog, disables controls and hides the map.
    /// ResumeButtonClickListener reverses all four steps.
    /// </summary>
    public void PauseButtonClickListener(GameObject sender)
    {
        Time.timeScale = 0;
        pauseDialog.SetActive(true);
        Controllers.SetActive(false);
        mapHudCamera.enabled = false;
    }

    public void ResumeButtonClickListener(GameObject sender)
    {
        pauseDialog.SetActive(false);
        Controllers.SetActive(true);
        Time.timeScale = 1;
        mapHudCamera.enabled = true;
    }

    public void HomeButtonClickListener(GameObject sender)
    {
        Time.timeScale = 1;
        // timeScale is reset before leaving, since it survives the scene load.
        Application.LoadLevel("MainMenu");
    }

    public void RestartButtonClickListener(GameObject sender)
    {
        Debug.Log("Restart()");
        // Application.LoadLevel does not switch scenes at once, so the statements below still act
        // on this scene's objects before the reload replaces them.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;
        GameConstants.Reset();
        gameoverDialog.SetActive(false);
        pauseDialog.SetActive(false);
        gameTimer.reset();
        currentCash = 0;
        // Outside career mode, the controls are re-enabled and the empty MoveToNextLevel is
        // called. In career mode, the timer restarts and the controls are switched off.
        if (GameConstants.CurrentGameMode != GameMode.CareerMode)
        {
            Controllers.SetActive(true);
            MoveToNextLevel();
        }
        else
        {
            rigidbody.isKinematic = false;
            gameTimer.StartTimer();
            Controllers.SetActive(false);
        }
    }

    public void NextButtonClickListener(GameObject sender)
    {
        Time.timeScale = 1;
        //Reset whole variables!!

        GameConstants.Reset();
        // Example with totalLevels = 10: from levelNo 9 this gives 10, which the clamp turns back
        // to 9, so the last level is loaded again.
        GameConstants.levelNo++;

        // Clamps at the last level, totalLevels - 1.
        if (GameConstants.levelNo >= GameConstants.totalLevels)
        {
            GameConstants.levelNo = GameConstants.totalLevels - 1;
        }

        gameTimer.reset();
        MoveToNextLevel();
        currentCash = 0;
        gameoverDialog.SetActive(false);
        pauseDialog.SetActive(false);
        Controllers.SetActive(false);
        // The reloaded scene's Start reads the new levelNo for the level label.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void MoveToNextLevel()
    {
    }

    /// <summary>
    /// rateus is a three-state value in PlayerPrefs. 0 and 1 alternate on each completed level, and
    /// the dialog shows only when the value was 1. So it appears every second completion: 0 to 1
    /// (no dialog), then 1 to 0 (dialog). A value of -1 stops it for good.
    /// </summary>
    public void ShowRateUsDialog()
    {
        if (PlayerPrefs.GetInt("rateus", 0) == 1)
        {
            PlayerPrefs.SetInt("rateus", 0);
            // The result buttons stop taking input while the rating dialog is open. Both rating
            // handlers enable them again.
            gameoverDialog.Disable();
            rateUsDialog.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("rateus", 1);
        }

        PlayerPrefs.Save();
    }

    public void RateusButton_OnClickListener(GameObject sender)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
        }
        else
        {
            Application.OpenURL(AdNetworkID_IOS.APP_STORE_URL);
        }

        rateUsDialog.SetActive(false);
        // -1 marks the game as rated, so MissionComplete never calls ShowRateUsDialog again.
        PlayerPrefs.SetInt("rateus", -1);
        PlayerPrefs.Save();
        gameoverDialog.Enable();
    }

    public void RateLaterButton_OnClickListener(GameObject sender)
    {
        rateUsDialog.SetActive(false);
        gameoverDialog.Enable();

        // Back to 0, so the next completion only moves the value to 1 and the one after shows the
        // prompt again.
        PlayerPrefs.SetInt("rateus", 0);
        PlayerPrefs.Save();

        // The analytics event is logged only on Android and iOS.
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            FlurryAgent.Instance.logEvent("Not Now Button Click");
        }
    }

    private Timer CreateTimer(int duration)
    {
        // Clones the scene object named Timer rather than using it directly, then gives the clone
        // the requested duration.
        var timerObject = (GameObject)Instantiate(GameObject.Find("Timer"), Vector3.zero, Quaternion.identity);
        var timer = (Timer)timerObject.GetComponent("Timer");
        timer.SetTimeDuration(duration);
        return timer;
    }
}
