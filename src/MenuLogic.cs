using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using ZalderexMoreGames;

public class MenuLogic : MonoBehaviour
{
    private bool animating;
    public float animTime = 0.5f;
    Stack<GameObject> MenuStack = new Stack<GameObject>();
    public GameObject MainMenu;
    public GameObject AlsoPlay;
    public GameObject LanguageSelectorMenu;
    public GameObject OptionsMenu;
    public GameObject CarrerMenu;
    public GameObject QuickRaceMenu;
    public GameObject GarageMenu;
    public GameObject CreditsMenu;
    public GameObject center;
    public GameObject map;

    public float CameraRotationSpeed = 10.0f;
    public float CameraHeight = 40.0f;
    public float shakeAmount = 1.0f;


    public Image BG_Image;
    public Sprite[] BG_Images;

    public Image MainMenuMask;
    bool wasCareer;

    private bool sceneEnded;

    private bool shouldstartWithLanguageSelector;

    public GameObject qrUnlockPopup;
    public Text qrLockedText;
    public ClickButtonOnBack mainMenuBackButton;
    public static bool IS_MORE_GAMES_CLICKED;
    public Button btnAlsoPlay;


    private static bool GDPR_SHOWN
    {
        get { return PlayerPrefs.GetInt("GDPR_SHOWN") == 1; }
        set { PlayerPrefs.SetInt("GDPR_SHOWN", value ? 1 : 0); }
    }

    public GameObject[] dontDestroyObjects;
    #region Unity MB

    static bool interstitRequested;
    static bool BannerCreated;
    public GameObject Header;
    public GameObject FreeRideMenu;

    public GameObject shopMenu;
    public GameObject updatePopup;
    public GameObject GDPR_Popup;
    private void OnEnable()
    {
    }
    void Awake()
    {
        foreach (var item in dontDestroyObjects)
        {
            DontDestroyOnLoad(item);
        }
        RALVENIXHelper.LetterboxIFiPhoneX(Camera.main);
        RALVENIXAdHelper.HideBanner();
        InAppManager.Instance.Init(ref Shop.SkusAndroid);
        Input.multiTouchEnabled = false;
#if !UNITY_EDITOR
		Time.timeScale = 1;
#endif

        gameObject.AddComponent<Localizer>();
        MainMenu.SetActive(true);
        OptionsMenu.SetActive(true);
        CarrerMenu.SetActive(true);
        QuickRaceMenu.SetActive(true);
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (!IS_MORE_GAMES_CLICKED)
        {
            if (!GDPR_SHOWN)
            {
                G2WDR.ignoreEscape = true;
                MainMenu.SetActive(false);
                GDPR_Popup.SetActive(true);
                GDPR_SHOWN = true;
                RALVENIXAnalyticsHelper.LogFirebaseEvent("privacy_popup_shown", "shown", "shown");
                
            }
            else
            {
                if (MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown && AdvertManager.Instance.isGDPRConsentLoaded)
                {
                    MoPubManager.OnConsentStatusChangedEvent += MoPubManager_OnConsentStatusChangedEvent;
                    MoPubAndroid.ShowConsentDialog();
                    StartCoroutine("AskForPermission");
                }
                else
                {
                    PermissionScript.instance.ShowPermissionPopup();
                }
            }
        }
    }

    IEnumerator AskForPermission()
    {
        yield return new WaitForSeconds(.5f);
        PermissionScript.instance.ShowPermissionPopup();

    }
    private void MoPubManager_OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        
            MoPubManager.OnConsentStatusChangedEvent -= MoPubManager_OnConsentStatusChangedEvent;
    }

    IEnumerator Start()
    {
        GetCareerRewards();
        GetOpponentData();
        GetLevelTrackData();
        MainMenu.SetActive(false);
        OptionsMenu.SetActive(false);
        CarrerMenu.SetActive(false);
        QuickRaceMenu.SetActive(false);
        yield return new WaitForSecondsRealtime(.15f);
        MainMenu.GetComponent<Animator>().SetTrigger("fadeinstart");
        SoundManager soundManager = GameObject.Find("soundmanager").GetComponent<SoundManager>();
        if (soundManager != null)
        {
            soundManager.PlayRandomMusicFromPool();
        }

        if (GameSettings.Instance.lastMenuImage >= BG_Images.Length)
            GameSettings.Instance.lastMenuImage = 0;
        BG_Image.sprite = BG_Images[GameSettings.Instance.lastMenuImage];
        GameSettings.Instance.lastMenuImage++;

        if (PlayerProfile.Instance.FirstStart)
        {
            PlayerProfile.Instance.FirstStart = false;
        }

        if (!BannerCreated)
        {
            BannerCreated = true;
            RALVENIXAdHelper.CreateBanner();
        }
        if (!interstitRequested)
        {
            interstitRequested = true;
            RALVENIXAdHelper.RequestInterstitial();
        }
        if(!IS_MORE_GAMES_CLICKED)
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen", "screen_name", "chapter_select_screen");
        if (IS_MORE_GAMES_CLICKED)
        {
            OnShowMenu(MainMenu);
            IS_MORE_GAMES_CLICKED = false;
            Debug.Log("More Games");
            Invoke("ShowAlsoPlay", 0.05f);
            yield break;
        }

        wasCareer = GameSettings.Instance.lastEvent == GameSettings.LastEvent.Career;
        switch (GameSettings.Instance.lastEvent)
        {
            case GameSettings.LastEvent.Menu:
                OnShowMenu(MainMenu);
                break;
            case GameSettings.LastEvent.Career:
                OnShowMenu(CarrerMenu);
                break;
            case GameSettings.LastEvent.QuickRace:
                if(GameSettings.Instance.GameMode == GameMode.Freeride)
                {
                    OnShowMenu(FreeRideMenu);
                }
                else
                {
                    OnShowMenu(QuickRaceMenu);

                }
                break;
            case GameSettings.LastEvent.Credits:
                OnShowMenu(CreditsMenu);
                break;
        }
       
        if (RALVENIXHelper.IsDirectGarage)
        {
            OnShowGarageDirect();
        }
        if (RALVENIXHelper.IsDirectShop)
        {
            OnShowMenu(shopMenu);
            RALVENIXHelper.IsDirectShop = false;
        }
    }

    private void ShowAlsoPlay()
    {
        btnAlsoPlay.onClick.Invoke();
    }

    void GetLevelTrackData()
    {
    }

    void GetOpponentData()
    {
    }

    public void GarageGA(string source)
    {
        RALVENIXAnalyticsHelper.LogEvent("Open Garage", "Source", source);
        RALVENIXAnalyticsHelper.LogFirebaseEvent("open_garage", "source", source.ToLower().Replace(" ", "_").Replace("-", "_"));
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "garage", "source", source.FormatForFirebase());

    }

    static void GetCareerRewards()
    {
    }


    public GameObject CurrentMenu
    {
        get
        {
            //THIS IS A PEEK. SPEND WISELY.
            return MenuStack.Count > 0 ? MenuStack.Peek() : null;
        }
    }

    public void OnShowGarageDirect() {
        RALVENIXHelper.IsDirectGarage = true;
        OnShowMenu(GarageMenu);
    }
    public void OnShowMenu(GameObject nextMenu)
    {
        if (nextMenu == null)
            return;
        if (nextMenu.Equals(QuickRaceMenu))
        {
            if (!HasPlayedQR() && PlayerProfile.Instance.CareerStageUnlocked < RALVENIXDynamicConstants.CareerWinsToUnlockQR)
            {
                RALVENIXAnalyticsHelper.SetFirebaseUserProperty("qr_unlock", 0);
                ShowQRLockedPopup();
                return;
            }
            if (!PlayerPrefs.HasKey("QR_UNLOCKED_EVENT"))
            {
                PlayerPrefs.SetInt("QR_UNLOCKED_EVENT", 1);
                RALVENIXAnalyticsHelper.LogFirebaseEvent("chapter_unlock", "chapter_name", "quick_race", "current_chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1], "current_level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3]);

            }
            RALVENIXAnalyticsHelper.SetFirebaseUserProperty("qr_unlock", 1);
        }
        Header.SetActive(!nextMenu.Equals(OptionsMenu));
        if (nextMenu.Equals(MainMenu))
        {
            Invoke("ShowUpdatePopup", 1f);
        }
        if (MenuStack.Count > 0)
        {
            GameObject prevMenu = MenuStack.Peek();
            if (prevMenu != null && prevMenu != nextMenu)
            {
                prevMenu.SetActive(false);
                nextMenu.SetActive(true);
                MenuStack.Push(nextMenu);
            }
        }
        else
        {
            nextMenu.SetActive(true);
            MenuStack.Push(nextMenu);
        }
    }

    bool HasPlayedQR()
    {
        if (RALVENIXQuickRaceSelection.BLStageUnlocked > 0)
            return true;
        if (RALVENIXQuickRaceSelection.MLStageUnlocked > 0)
            return true;
        if (RALVENIXQuickRaceSelection.PLStageUnlocked > 0)
            return true;
        return false;
    }

    void ShowQRLockedPopup()
    {
        mainMenuBackButton.enabled = false;
        G2WDR.ignoreEscape = true;
        qrLockedText.text = string.Format("YOU NEED TO WIN {0} RACES IN CAREER MODE TO UNLOCK QUICK RACE!!", RALVENIXDynamicConstants.CareerWinsToUnlockQR);
        qrUnlockPopup.SetActive(true);
        RALVENIXAnalyticsHelper.LogFirebaseEvent("chapter_unlock_screen_popup", "chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1], "action", "shown");

    }

    public void GAforOptions()
    {
    }

    public void OnBackMenu()
    {
        int menuCount = MenuStack.Count;
        if (menuCount > 1)
        {
            GameObject prevMenu = MenuStack.Pop();
            GameObject nextMenu = MenuStack.Peek();
            if (nextMenu != null)
            {
                prevMenu.SetActive(false);
                nextMenu.SetActive(true);
                Header.SetActive(!nextMenu.Equals(OptionsMenu));
                if (nextMenu.Equals(MainMenu))
                {
                    Invoke("ShowUpdatePopup", 1f);
                }
            }
        }
        else if (menuCount == 1 && MainMenu != MenuStack.Peek())
        {
            MenuStack.Pop().SetActive(false);
            MainMenu.SetActive(true);
            Header.SetActive(true);
            MenuStack.Push(MainMenu);
            Invoke("ShowUpdatePopup", 1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (sceneEnded)
            return;
        if(!G2WDR.ignoreEscape && Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackMenu();
        }
    }

    public void OnGetMore() {
        StartCoroutine(ShowMoreGames());
    }

    IEnumerator ShowMoreGames()
    {
        yield return new WaitForSeconds(0.1f);
        if (!MoreGamesPanelController.Instance.isSuccessDataDonloaded())
        {
            MoreGamesPanelController.Instance.StartDataDownload();
        }
        MoreGamesPanelController.Instance.Show();
    }

    public void OnHelp()
    {
    }
    public void OnStartGame()
    {
        if (PlayerProfile.Instance.ComboPurchased)
        {
            RALVENIXAnalyticsHelper.LogEvent("All Car IAP - Car Used", string.Format("{0}-{1}", PlayerProfile.Instance.PlayerVehicleIndex + 1, GameSettings.Instance.AllVehicle[PlayerProfile.Instance.PlayerVehicleIndex].Name));
        }

        StartCoroutine(StartGame());

    }

    IEnumerator StartGame()
    {
        if (!animating)
        {
            animating = true;
            yield return new WaitForSeconds(animTime);
            sceneEnded = true;
            PlayerProfile.Instance.Save();
            animating = false;
            SceneManager.LoadScene("LoadingScene");
        }
    }

    public void BackToIntro()
    {
        GameSettings.Instance.lastEvent = GameSettings.LastEvent.Menu;
        SceneManager.LoadScene("IntroScene");
    }


    public void GotoAlsoPlay()
    {
        AlsoPlay.gameObject.SetActive (true);
		MainMenu.gameObject.SetActive (false);
	}
	public void GotoMainMenu()
    {
		AlsoPlay.gameObject.SetActive (false);
        MainMenu.gameObject.SetActive(true);
    }

    #endregion //unity mb

    # region analytics methods
    public void SendGAEvent(string cat)
    {
        RALVENIXAnalyticsHelper.LogEvent(cat);
    }

    public void FireBaseSelectCareer()
    {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("select_chapter", "chapter_name", "career", "chapter_state", "unlocked");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen", "screen_name", "level_select");
    }

    public void FireBaseSelectQR()
    {
        bool locked = false;
        if (!HasPlayedQR() && PlayerProfile.Instance.CareerStageUnlocked < RALVENIXDynamicConstants.CareerWinsToUnlockQR)
        {
            locked = true;
        }
        RALVENIXAnalyticsHelper.LogFirebaseEvent("select_chapter", "chapter_name", "quick_race", "chapter_state", locked ? "locked" : "unlocked");            
    }

    public void FireBaseSelectFreeDrive()
    {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("select_chapter", "chapter_name", "free_drive", "chapter_state", "unlocked");
        GameLogic.startSource = "level_select";
    }
    #endregion

    #region update logic
    public void UpdateNow()
    {
        RALVENIXAnalyticsHelper.LogEvent("Update Popup", "Yes", "tap", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralnovan.racinghillcarchallenge&referrer=utm_source%3Dupdate_popup");
    }

    public void ShowUpdatePopup()
    {
        if (RALVENIXHelper.ApplicationVersion() < RALVENIXHelper.LatestAppVersion && RALVENIXHelper.TimesUpdatePopupShown < 3)
        {
            G2WDR.ignoreEscape = true;
            MainMenu.SetActive(false);
            updatePopup.SetActive(true);
            RALVENIXHelper.TimesUpdatePopupShown += 1;
        }
    }

    public void UpdatePopupButtonClicked(string buttonLabel){
        Debug.Log(buttonLabel + " CLICKED");
        if (buttonLabel.Trim().ToLower() == "update now")
        {
            UpdateNow();
        }
        else
        {
            UpdateLater();
        }
        updatePopup.SetActive(false);
        MainMenu.SetActive(true);
        Invoke("ResumeEscape", 0.5f);
    }

    void ResumeEscape()
    {
        G2WDR.ignoreEscape = false;
    }

    public void UpdateLater()
    {
        RALVENIXAnalyticsHelper.LogEvent("Update Popup", "No", "tap", 1);
    }
    #endregion

    #region GDPR
    public void CloseGDPR()
    {
        RALVENIXAnalyticsHelper.LogEvent("GDPR", "CLOSE");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("privacy_policy_accept", "tap", "tap");        
        RALVENIXAnalyticsHelper.LogFTUEEvent("ftue_ad_permission", "tap", "tap");     
        GDPR_Popup.SetActive(false);
        MainMenu.SetActive(true);
        Invoke("ResumeEscape", 0.5f);        
        if (MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown && AdvertManager.Instance.isGDPRConsentLoaded)
        {
            MoPubManager.OnConsentStatusChangedEvent += MoPubManager_OnConsentStatusChangedEvent;
            MoPubAndroid.ShowConsentDialog();
            StartCoroutine("AskForPermission");
        }
        else {
            PermissionScript.instance.ShowPermissionPopup();
        }
        
    }

    public void OnGDPRTOS()
    {
        RALVENIXAnalyticsHelper.LogEvent("GDPR", "TERMS OF SERVICE");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("tos", "tap", "tap");
        Application.OpenURL("http://www.studio.example/corporate/terms-of-service.asp");
    }

    public void OnGDPRPP()
    {
        RALVENIXAnalyticsHelper.LogEvent("GDPR", "PRIVACY POLICY");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("privacy_policy", "tap", "tap");
        Application.OpenURL("http://www.studio.example/corporate/privacy-policy.asp");
    }
    #endregion

    #region Settings
    public void OnSettingsGA()
    {
        RALVENIXAnalyticsHelper.LogEvent("Open Settings");
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "settings", "source", FindObjectOfType<MenuLogic>().CurrentMenu.name.FormatForFirebase());
    }
    #endregion

    public void QRUnlockPopupOK()
    {
        qrUnlockPopup.SetActive(false);
        G2WDR.ignoreEscape = false;
        mainMenuBackButton.enabled = true;
    }

    public void StoreGA(string s)
    {
        
    }

    public void MoreGamesGA()
    {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "moregames", "source", "home_screen");

    }
}
