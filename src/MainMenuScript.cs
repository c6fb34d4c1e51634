/*
 * Runs the main menu. Awake decides from a saved flag whether ads are on, and Start wires the
 * button click events, starts looping logo and play-button animations, and on Android prepares a
 * native exit dialog. The click handlers change scenes, open store or web pages, or start in-app
 * purchases and restores. Purchases and restores share one lazily added store component, whose
 * success event unlocks content through saved player preferences. The GameConstants ad flag set
 * here decides whether the remove-ads button shows and whether interstitials appear, and Update
 * turns the Android back key into the exit dialog.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MainMenuScript : MonoBehaviour {

	private DialogButton button_likeit;
    private DialogButton button_notnow;
    private DialogButton removeAdsButton;
    private DialogButton restoreButton;

	
	/// <summary>
	/// Created in Start only when running on Android, and Update calls ShowExitDialog on the object
	/// fetched from it, so both stay null on other platforms.
	/// </summary>
	private AndroidJavaClass exitClass;
	private AndroidJavaObject exitClassObject ;
	
	// Mission Selection Related Code 
	private int index = 1;
    private int missionIndex = 1;
    private GameObject lockedMissionDialog;
    private GameObject selectedMission;
	
	private TextMesh text_cash;
    private TextMesh text_rank;
	[DllImport("__Internal")]
	private static extern void sendMail(string subject);

    private GameObject ButtonSoundObject;
    private GameObject PlayButton;
    SceneSwitcher sceneSwitcher;
	
    GameObject Logo;

    /// <summary>
    /// Added on the first purchase or restore click and reused afterwards; only the handler
    /// subscribed at that moment ever receives its success events.
    /// </summary>
    private StoreScript storeScript;

    void OnApplicationQuit()
    {
        Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");

        FlurryAgent.Instance.onEndSession();
    }
    /// <summary>
    /// Sets the ad flag back to true on every Awake, then clears it when the saved "removeads"
    /// value is 1 (it reads 0 when never set), so a purchase from an earlier session keeps ads off.
    /// Ad networks load only while the flag is still on.
    /// </summary>
    void Awake()
    {
        GameConstants.isAdsEnabled = true;
        if (PlayerPrefs.GetInt("removeads",0) == 1)
        {
            GameConstants.isAdsEnabled = false;
        }

        if (GameConstants.isAdsEnabled)
        {
            AdNetworkID_Android.LoadAdNetworks();
            Debug.Log("### Ads    Loaded AdNetworks");
        } 
    }  

    /// <summary>
    /// Unity calls OnEnable before Start, so on the first enable restoreButton is still null; this
    /// check only takes effect when the menu is enabled again later.
    /// </summary>
    void OnEnable()
    {
        if (restoreButton != null)
        {
            if (GameConstants.isRestoreButtonDisabled())
            {
                restoreButton.gameObject.SetActive(false);
            }
            Debug.Log("MainMenu OnEnable()");
        }

    }
    // Use this for initialization
	void Start ()
	{

        // Start expects SceneSwitcher, PlayButton, MoreButton, FeedbackButton and RemoveAdsButton
        // to exist and be active, because GameObject.Find returns null otherwise and the chained
        // GetComponent call throws.
        sceneSwitcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();


        PlayButton = GameObject.Find("PlayButton");

        PlayButton.GetComponent<DialogButton>().TouchDown_Click_Event += playButton_OnClickListener;

        GameObject.Find("MoreButton").GetComponent<DialogButton>().TouchDown_Click_Event += moreButton_OnClickListener;
		GameObject.Find ("FeedbackButton").GetComponent<DialogButton> ().TouchDown_Click_Event += feedbackButton_OnClickListener;

        
        removeAdsButton = GameObject.Find("RemoveAdsButton").GetComponent<DialogButton>();
        removeAdsButton.TouchDown_Click_Event += RemoveAdsButton_OnClick;

        // The remove-ads button is shown only while ads are enabled, so once a purchase is
        // recorded it stays hidden on later visits.
        removeAdsButton.gameObject.SetActive(GameConstants.isAdsEnabled);


        // The restore button is optional in the scene; when it is absent restoreButton stays null,
        // and every later use checks for that.
        if (GameObject.Find("RestoreButton") != null)
        {
            restoreButton = GameObject.Find("RestoreButton").GetComponent<DialogButton>();
            restoreButton.TouchDown_Click_Event += RestoreButton_OnClick;
        }

        if (restoreButton != null && GameConstants.isRestoreButtonDisabled())
        {
            restoreButton.gameObject.SetActive(false);
        }
        
        ButtonSoundObject = GameObject.Find("ButtonSoundObject");


		// Animations ...  
        Logo = GameObject.Find("Logo");
        // The logo scales to 0.35 and back over 3 seconds in a loop, and ignoretimescale keeps it
        // moving even when Time.timeScale is 0.
        iTween.ScaleTo(Logo,iTween.Hash("x", 0.35f, "y", 0.35f, "z", 0.35f,
                               "time", 3f, "ignoretimescale", true,
                                "easetype",iTween.EaseType.easeOutBounce,
                                "looptype",iTween.LoopType.pingPong));

        // Stops any tween already on the play button, so only the 1-second ping-pong started next
        // drives its scale.
        iTween.Stop(PlayButton);

        iTween.ScaleTo(PlayButton, iTween.Hash("name", "play", "x", 0.35f, "y", 0.35f, "z", 0.35f,
                                "time", 1f, "ignoretimescale", true,
                                "easetype", iTween.EaseType.easeInOutBack,
                                "looptype", iTween.LoopType.pingPong));

        if (GameConstants.isAdsEnabled)
        {
            AdsManager.ShowLeadboltInterstitial();
        }

        PlayerPrefs.Save();

        // The Java helper is reached through its static instance method and builds the exit dialog
        // once here; Update later only asks it to show the dialog.
        if (Application.platform == RuntimePlatform.Android)
        {
            exitClass = new AndroidJavaClass("com.unity.exitdialog.MainActivity");
            exitClassObject = exitClass.CallStatic<AndroidJavaObject>("instance");
            exitClassObject.Call("CreateExitDialog");
        }
   }

    /// <summary>
    /// If the restore button was pressed first, the store component already exists with the restore
    /// handler attached, and that handler receives the purchase result.
    /// </summary>
    public void RemoveAdsButton_OnClick(GameObject sender)
    {
        Debug.Log("Remove Ads Clicked ");

        if (storeScript == null)
        {
            storeScript = this.transform.gameObject.AddComponent<StoreScript>();
            storeScript.OnSuccessfullPurchase_Event += StoreSuccessfullPurchaseEventListener;
        }

        storeScript.PurchaseProduct("com.lg.crazy.taxi.driver.removeads");
        // Logs true or false depending on whether the Android package name plus ".removeads"
        // equals the fixed id passed to PurchaseProduct, which is the id the success handler
        // compares against on Android.
        Debug.Log("****** Purchasing Product: " + ((AdNetworkID_Android.PACKAGE_NAME + ".removeads") == "com.lg.crazy.taxi.driver.removeads"));
    }

    /// <summary>
    /// On first use this adds the store component with the restore handler attached; later calls
    /// only ask the store to restore.
    /// </summary>
    public void RestoreButton_OnClick(GameObject sender)
    {
        if (storeScript == null)
        {
            storeScript = this.transform.gameObject.AddComponent<StoreScript>();
            storeScript.OnSuccessfullPurchase_Event += StoreSuccessRestoreEventListener;
        }
        storeScript.RestoreProducts();
    }

    /// <summary>
    /// Maps a product id to its unlock by comparing it with the platform package name plus a
    /// suffix. On platforms other than Android and iPhone the prefix stays empty, so only bare ids
    /// such as ".removeads" match. Example: with package P, the id "P.unlockcars" sets car0 to car3
    /// to 1 and saves them.
    /// </summary>
    public void StoreSuccessfullPurchaseEventListener(string productId)
    {
        string bundleIdentifier = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            bundleIdentifier = AdNetworkID_Android.PACKAGE_NAME;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bundleIdentifier = AdNetworkID_IOS.PACKAGE_NAME;
        }

        Debug.Log("**** MainMenu:  PurchaseSuccessfullEventListener:-" + productId + "-");
        if (productId == bundleIdentifier + ".removeads")
        {
            GameConstants.DisableAds();

            // GameObject.Find only sees active objects, so a button that is already hidden is
            // skipped.
            if (GameObject.Find("RemoveAdsButton") != null)
            {
                GameObject.Find("RemoveAdsButton").SetActive(false);
            }
        }
        else if (productId == bundleIdentifier + ".unlockall")
        {
            // Stores the level count as the number of unlocked levels plus an unlocked flag, and
            // saves at once so the unlock is written to disk right away.
            PlayerPrefs.SetInt("unlockedlevels", GameConstants.totalLevels);
            PlayerPrefs.SetInt("unlocked", 1);
            PlayerPrefs.Save();
        }
        // This check is a separate if, not part of the chain above, but the three ids differ, so
        // at most one branch runs per call.
        if (productId == bundleIdentifier + ".unlockcars")//Unlock Cars
        {
            for (int i = 0; i < 4; i++)
            {
                PlayerPrefs.SetInt("car" + i, 1);
            }
            PlayerPrefs.Save();
        }

        // After a purchase, the restore button is hidden only on iPhone and only when
        // GameConstants reports it disabled.
        if (GameConstants.isRestoreButtonDisabled() && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (restoreButton)
            {
                restoreButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles the same three products as the purchase handler, but after any restored id, even an
    /// unknown one, it hides the restore button if that button is active.
    /// </summary>
    public void StoreSuccessRestoreEventListener(string productId)
    {
        string bundleIdentifier = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            bundleIdentifier = AdNetworkID_Android.PACKAGE_NAME;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bundleIdentifier = AdNetworkID_IOS.PACKAGE_NAME;
        }


        Debug.Log("**** MainMenu:  RestoreSuccessfullEventListener:-" + productId + "-");
        if (productId == bundleIdentifier + ".removeads")
        {
            GameConstants.DisableAds();

            if (GameObject.Find("RemoveAdsButton") != null)
            {
                GameObject.Find("RemoveAdsButton").SetActive(false);
            }
        }
        else if (productId == bundleIdentifier + ".unlockall")
        {
            PlayerPrefs.SetInt("unlockedlevels", GameConstants.totalLevels);
            PlayerPrefs.SetInt("unlocked", 1);
            PlayerPrefs.Save();
            Debug.Log("Unlocked All Levels ");
        }
        if (productId == bundleIdentifier + ".unlockcars")//Unlock Cars
        {
            for (int i = 0; i < 4; i++)
            {
                PlayerPrefs.SetInt("car" + i, 1);
            }
            PlayerPrefs.Save();
        }

        if (GameObject.Find("RestoreButton") != null)
        {
            GameObject.Find("RestoreButton").SetActive(false);
        }
    }


    /// <summary>
    /// Reads the saved flag "l{index}m{tag}", so index 1 with button tag 3 reads "l1m3". A value of
    /// 1 (an unset key reads 0) sets levelNo to index and moves the highlight from the previous
    /// selection to this button. Any other value opens the locked dialog and disables every
    /// "Button"-tagged object until the OK handler runs.
    /// </summary>
    void missionSelectionButton_OnClickListener(GameObject sender)
    {
        PlayButtonSound();
        int missionTag = sender.GetComponent<DialogButton>().Tagging;
        if (PlayerPrefs.GetInt("l" + index + "m" + missionTag) == 1)
        {
            GameConstants.levelNo = index;
            selectedMission.GetComponent<DialogButton>().Normal();
            sender.GetComponent<DialogButton>().Selected();
            selectedMission = sender;
        }
        else
        {
            sender.GetComponent<DialogButton>().Normal();
            lockedMissionDialog.SetActive(true);
            GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
            int l = buttons.Length;
            for (int i = 0; i < l; i++)
            {
                DialogButton but = buttons[i].GetComponent<DialogButton>();
                but.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Undoes the lock from missionSelectionButton_OnClickListener by re-enabling every
    /// "Button"-tagged object. Each of those objects needs a DialogButton, otherwise GetComponent
    /// returns null and the SetActive call throws.
    /// </summary>
    public void lockedMissionOkButton_OnClickListener(GameObject sender)
    {
        PlayButtonSound();
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
        int l = buttons.Length;
        lockedMissionDialog.SetActive(false);
        for (int i = 0; i < l; i++)
        {
            DialogButton but = buttons[i].GetComponent<DialogButton>();
            but.SetActive(true);
        }
    }

    /// <summary>
    /// On Android this opens the store page built from the package name, with no click sound; other
    /// platforms play the sound and open the fixed App Store URL.
    /// </summary>
    public void RateusButton_OnClickListener(GameObject sender)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
        }
        else
        {
            PlayButtonSound();
            Application.OpenURL(AdNetworkID_IOS.APP_STORE_URL);
        }
    }

	// Update is called once per frame
	void Update () 
	{
		// Fires once per release of the back key while the menu object is active. The exit dialog
		// shows either way, and an interstitial is added only when there is a connection and ads
		// are enabled.
		if (Input.GetKeyUp (KeyCode.Escape) &&  Application.platform == RuntimePlatform.Android && gameObject.activeSelf) 
		{
            if (Utils.isInternetConnected())
            {
                exitClassObject.Call("ShowExitDialog");

                if (Application.platform == RuntimePlatform.Android && GameConstants.isAdsEnabled)
                {
                    AdsManager.ShowAdMobInterstitial();
                }
            }
            else
            {
                exitClassObject.Call("ShowExitDialog");
            }
        }
	}


	#region MY HELPER METHODS
	/// <summary>
	/// Passes the main menu scene object to the scene switcher, which loads car selection;
	/// storeButton_OnClickListener does the same.
	/// </summary>
	void playButton_OnClickListener(GameObject obj)
	{
        sceneSwitcher.LoadCarSelectionScene(sceneSwitcher.GetMainMenuScene());

        PlayButtonSound();
	}



	/// <summary>
	/// Saves the chosen level as a name, for example "Level1" for index 1, then loads the weapon
	/// selection scene by name.
	/// </summary>
	void GameStartButton_OnClickListener(GameObject sender)
	{
        PlayButtonSound();

        PlayerPrefs.SetString("selectedLevel", "Level" + index);
        PlayerPrefs.Save();

        Application.LoadLevel("WeaponSelectionScene");
	}

    void storeButton_OnClickListener(GameObject sender)
    {
        sceneSwitcher.LoadCarSelectionScene(sceneSwitcher.GetMainMenuScene());
        PlayButtonSound();

    }

    /// <summary>
    /// The more-apps URL from the Android ID class opens on every platform, but the analytics event
    /// is logged only on Android and iPhone.
    /// </summary>
    void moreButton_OnClickListener(GameObject obj){
        PlayButtonSound();

        Application.OpenURL(AdNetworkID_Android.MORE_APPS_URL);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            FlurryAgent.Instance.logEvent("More Button Clicked ");
        }
	}
	void feedbackButton_OnClickListener(GameObject obj)
	{
		PlayButtonSound();

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SendFeedbackMail();
            FlurryAgent.Instance.logEvent("Feedback Button Clicked");
        }
	}

    /// <summary>
    /// Calls the Java email helper's instance with subject, package name, version and recipient, in
    /// that order; the order must match the Java sendEmail parameters.
    /// </summary>
    public void SendFeedbackMail()
    {
        AndroidJavaClass emailClass = new AndroidJavaClass("com.oas.emailcompose.EmailActivity");
        AndroidJavaObject emailClassObject = emailClass.CallStatic<AndroidJavaObject>("instance");
        emailClassObject.Call("sendEmail",AdNetworkID_Android.EMAIL_SUBJECT,AdNetworkID_Android.PACKAGE_NAME,AdNetworkID_Android.EMAIL_VERSION,AdNetworkID_Android.EMAIL_ID);
    }

    /// <summary>
    /// Plays through the legacy audio shortcut on ButtonSoundObject, so that object needs an
    /// AudioSource.
    /// </summary>
    private void PlayButtonSound()
    {
        ButtonSoundObject.audio.Play();
    }

	#endregion
}
