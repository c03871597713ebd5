/*
 * Runs the settings screen. Start reads each setting from the PlayerProfile singleton into its
 * slider, toggle or button, then calls the matching On* handlers so labels and tints agree. Those
 * same handlers, wired to UI events, write slider values back into the profile. The steering and
 * gas buttons move InputType between its touch, tilt and wheel variants, and each one ends in
 * UpdateControlScheme, which restyles the icons and saves the profile. OnEnable reloads the
 * sliders with setByCode raised, so handlers that check that flag log no analytics for those
 * writes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    /// <summary>
    /// Four brake-assist levels in order, so OFF is 0 and HIGH is 3.
    /// </summary>
    private enum BAValue
    {
        OFF, LOW, MID, HIGH
    }
    private const String options = "Options Setting Change";

    public Slider sfxSlider;

    public Slider MusicSlider;

    public Slider VoiceSlider;

    public Slider MetricSystemSwitch;

    /// <summary>
    /// A slider used as an on/off switch; OnTilt counts only the value 1 as on.
    /// </summary>
    public Slider TiltScreenSwitch;

    /// <summary>
    /// Start fixes its range at 0 to 3. OnSensitivity copies its value into TiltSensitivity, and
    /// OnBrakeAssist truncates it into BrakeOnSteer.
    /// </summary>
    public Slider TiltScreenSensitivitySlider;

    public Slider BreakAssistSlider;

    public Slider QualitySlider;

    public Button ControlScheme;

    #region RMSlider

    public Text RMSliderButtonText;

    /// <summary>
    /// Start sets this to the Image on the label's parent. OnMetricSystem and OnReset always tint
    /// it onColor, whichever unit is chosen.
    /// </summary>
    private Image RMSliderButtonTextParent;

    #endregion

    #region TSSlider
    public Text TSSliderButtonText;

    /// <summary>
    /// Start finds it the same way. It is tinted onColor when ScreenTilt is true and offColor
    /// otherwise.
    /// </summary>
    private Image TSSliderButtonTextParent;
    #endregion

    #region BASlider

    public Text BASliderButtonText;

    /// <summary>
    /// One dot per brake level; RefreshDots shows at most one of them.
    /// </summary>
    public GameObject[] BADots;

    /// <summary>
    /// Only OnReset tints it, and only when it is not null.
    /// </summary>
    private Image BASliderButtonTextParent;

    #endregion

    #region QGSlider

    public Text QGSliderButtonText;

    public GameObject[] QGDots;

    #endregion

    /// <summary>
    /// UpdateControlScheme puts the Auto set on the three steering icons when gas is automatic, and
    /// the Manual set otherwise.
    /// </summary>
    public Sprite AutoWheel;
    public Sprite AutoTilt;
    public Sprite AutoArrow;

    public Sprite ManualWheel;
    public Sprite ManualTilt;
    public Sprite ManualArrow;

    public Text CtrlDescription;

    public GameObject controlsTab;

    public GameObject helpTab;

    public GameObject playServicesButton;
    public GameObject gameCenterButton;

    public GameObject restoreButton;

    public GameObject privacyPolicyButton;

    public Image controlsButton;

    public Image helpButton;

    public Sprite tabActive;

    public Sprite tabInactive;

    /// <summary>
    /// UpdateControlScheme gives the tab that matches the current gas mode the tabActive sprite,
    /// and the other tab tabInactive.
    /// </summary>
    public Image tabManualGas;

    public Image tabAutoGas;

    /// <summary>
    /// The icon for the current steering type gets the highlight tint, and the other two are set to
    /// white. OnEnable calls UpdateControlScheme only when this is assigned.
    /// </summary>
    public Image arrow;

    public Image tilt;

    public Image wheel;

    /// <summary>
    /// Mirrors FlipControls. UpdateControlScheme and OnEnable write it only when it is assigned.
    /// </summary>
    public Toggle chkFlip;

    /// <summary>
    /// OnEnable sets its text and then hides it.
    /// </summary>
    public GameObject txtiCloudLogin;

    /// <summary>
    /// Background tint for a switch in its off state.
    /// </summary>
    private Color offColor = new Color(0.92156863f, 0.21568628f, 0.015686275f, 1f);

    /// <summary>
    /// Background tint for the on state. The metric switch always uses it.
    /// </summary>
    private Color onColor = new Color(0.99215686f, 0.49803922f, 0.20392157f, 1f);

    /// <summary>
    /// True only while OnEnable pushes profile values into the controls. Handlers that check it
    /// skip analytics, so those writes are not logged as user taps.
    /// </summary>
    private bool setByCode;

    /// <summary>
    /// Filled in Start with the four touch and tilt types, each mapped to a child image of
    /// ControlScheme. Wheel types have no entry, so RefreshCtrlLayout hides every layout for them.
    /// </summary>
    private Dictionary<InputType, Image> CtrlLayouts = new Dictionary<InputType, Image>();

    /// <summary>
    /// Localized descriptions for the same four types. A type with no entry makes RefreshCtrlLayout
    /// show a fixed fallback text.
    /// </summary>
    private Dictionary<InputType, string> CtrlInputDescriptions = new Dictionary<InputType, string>();

    /// <summary>
    /// Set by OnSocialButton. Update clears it on the next Escape release and closes this screen.
    /// </summary>
    private bool wasSocialButtonPressed;

    /// <summary>
    /// Opens on the controls tab with help hidden and sets the restore and privacy buttons'
    /// visibility. Each step is skipped for an unassigned field through UnityEngine.Object's bool
    /// conversion.
    /// </summary>
    private void Awake()
    {
        if ((bool)controlsTab)
        {
            controlsTab.SetActive(true);
        }
        if ((bool)helpTab)
        {
            helpTab.SetActive(false);
        }
        if ((bool)restoreButton)
        {
            restoreButton.SetActive(false);
        }
        if ((bool)privacyPolicyButton)
        {
            privacyPolicyButton.SetActive(true);
        }
    }

    private void Start()
    {
        if (controlsButton != null)
        {
            // Highlights the controls tab button to match the tab Awake left open.
            controlsButton.color = new Color(1f, 0.49411765f, 0f);
        }
        if (helpButton != null)
        {
            helpButton.color = Color.white;
        }

        // These parent lookups must come before the On* calls below, because those calls tint the
        // images.
        TSSliderButtonTextParent = TSSliderButtonText.transform.parent.GetComponent<Image>();
        // Switch position 1 means tilt is on.
        this.TiltScreenSwitch.value = (float)((!PlayerProfile.Instance.ScreenTilt) ? 0 : 1);
        this.TSSliderButtonTextParent.color = ((!PlayerProfile.Instance.ScreenTilt) ? this.offColor : this.onColor);

        this.RMSliderButtonTextParent = this.RMSliderButtonText.transform.parent.GetComponent<Image>();
        // Slider value 1 is the metric system (ImperialUnits false), and OnMetricSystem reads it
        // back the same way.
        this.MetricSystemSwitch.value = (float)((!PlayerProfile.Instance.ImperialUnits) ? 1 : 0);
        this.RMSliderButtonTextParent.color = this.onColor;
        if (this.QualitySlider != null)
        {
            // The QualityGame value is used directly as the slider position.
            this.QualitySlider.value = (float)PlayerProfile.Instance.Quality;
        }

        // A whole-number BrakeOnSteer passes through the float and floor steps unchanged, so 2
        // becomes 2f.
        this.BreakAssistSlider.value = (float)Mathf.FloorToInt((float)PlayerProfile.Instance.BrakeOnSteer);

        this.sfxSlider.value = PlayerProfile.Instance.SFXVolume;
        this.MusicSlider.value = PlayerProfile.Instance.MusicVolume;
        this.VoiceSlider.value = PlayerProfile.Instance.VoiceVolume;

        // The range must be set before the value, because Slider clamps a value that lies outside
        // its current range.
        this.TiltScreenSensitivitySlider.minValue = 0f;
        this.TiltScreenSensitivitySlider.maxValue = 3f;
        this.TiltScreenSensitivitySlider.value = (float)PlayerProfile.Instance.BrakeOnSteer;

        this.TiltScreenSwitch.value = (float)((!PlayerProfile.Instance.ScreenTilt) ? 0 : 1);

        // Each layout is a named child of ControlScheme. If a name is missing, Find returns null
        // and the GetComponent call throws.
        CtrlLayouts.Add(InputType.GyroTouchGas, ControlScheme.transform.Find("TiltManual").GetComponent<Image>());
        CtrlLayouts.Add(InputType.GyroAutoGas, ControlScheme.transform.Find("TiltAuto").GetComponent<Image>());
        CtrlLayouts.Add(InputType.TouchAll, ControlScheme.transform.Find("TouchManual").GetComponent<Image>());
        CtrlLayouts.Add(InputType.TouchAutoGas, ControlScheme.transform.Find("TouchAuto").GetComponent<Image>());

        // The strings are fetched once here and kept for the life of this component.
        CtrlInputDescriptions.Add(InputType.GyroAutoGas, Locale.Get("GyroAutoGas"));
        CtrlInputDescriptions.Add(InputType.GyroTouchGas, Locale.Get("GyroTouchGas"));
        CtrlInputDescriptions.Add(InputType.TouchAll, Locale.Get("TouchAll"));
        CtrlInputDescriptions.Add(InputType.TouchAutoGas, Locale.Get("TouchAutoGas"));

        RefreshCtrlLayout();

        // Each handler runs without the user flag. It copies the slider value into the profile and
        // refreshes labels and tints, and none of these calls logs analytics.
        OnVoiceVolume();
        OnMusicVolume();
        OnSoundVolume();
        OnSensitivity();
        OnBrakeAssist();
        OnTilt();
        OnMetricSystem();
        OnGraphicsQuality();

        // Of the two achievements buttons, only the play-services one is shown here.
        gameCenterButton.SetActive(false);
        playServicesButton.SetActive(true);
    }

    /// <summary>
    /// Of the handlers here, only UpdateControlScheme and OnFlipControls call Save themselves. This
    /// call persists the changes made by the others.
    /// </summary>
    public void OnBack()
    {
        PlayerProfile.Instance.Save();
    }

    /// <summary>
    /// Copies the slider into SFXVolume on every call. The tap event is logged only when the UI
    /// passes user true and OnEnable is not refreshing the sliders.
    /// </summary>
    public void OnSoundVolume(bool user = false)
    {
        PlayerProfile.Instance.SFXVolume = this.sfxSlider.value;

        if (user && !setByCode)
        {
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap",
                                                      "button_name",
                                                      "sfx",
                                                      "source",
                                                      "settings");
        }
        
    }

    /// <summary>
    /// Same pattern as OnSoundVolume, for MusicVolume.
    /// </summary>
    public void OnMusicVolume(bool user = false)
    {
        PlayerProfile.Instance.MusicVolume = this.MusicSlider.value;

        if (user && !setByCode)
        {
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap",
                                          "button_name",
                                          "sfx",
                                          "source",
                                          "music");
        }
    }

    /// <summary>
    /// Same pattern again, for VoiceVolume.
    /// </summary>
    public void OnVoiceVolume(bool user = false)
    {
        PlayerProfile.Instance.VoiceVolume = this.VoiceSlider.value;

        if (user && !setByCode)
        {
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap",
                                          "button_name", "sfx",
                                          "source", "dialogue");
        }
    }

    /// <summary>
    /// Copies the 0 to 3 value as it is, with no rounding.
    /// </summary>
    public void OnSensitivity()
    {
        PlayerProfile.Instance.TiltSensitivity = this.TiltScreenSensitivitySlider.value;
    }

    public void OnBrakeAssist(bool user = false)
    {
        // The cast truncates toward zero, so a slider at 2.7 stores 2.
        PlayerProfile.Instance.BrakeOnSteer = (int)this.TiltScreenSensitivitySlider.value;

        // When a GameLogic instance exists, the change applies to the player vehicle at once, at
        // 0.66 per level; level 2 passes 1.32.
        if (GameLogic.Instance != null)
        {
            GameLogic.Instance.PlayerVehicle.SetBoS(PlayerProfile.Instance.BrakeOnSteer * 0.66f);
        }

        if (user && !setByCode)
        {
            RALVENIXAnalyticsHelper.LogEvent("Brake on Steer");
        }
    }

    /// <summary>
    /// Does nothing when the quality slider is absent. The slider position converts straight to
    /// QualityGame, so positions must line up with enum values. A change made by the user also
    /// turns off ShowLoadingTip.
    /// </summary>
    public void OnGraphicsQuality(bool user = false)
    {
        if (this.QualitySlider != null)
        {
            PlayerProfile.Instance.Quality = (QualityGame)this.QualitySlider.value;
            if (user)
            {
                PlayerProfile.Instance.ShowLoadingTip = false;
            }

            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("GraphicsQuality", QualitySlider.value.ToString());
        }
    }

    /// <summary>
    /// Only exactly 1 counts as on. Any other value stores false, shows NO and tints the background
    /// offColor.
    /// </summary>
    public void OnTilt()
    {
        if (this.TiltScreenSwitch == null)
        {
            Debug.LogError("No slider!");
        }
        PlayerProfile.Instance.ScreenTilt = ((this.TiltScreenSwitch.value != 1f) ? false : true);
        this.TSSliderButtonText.text = ((this.TiltScreenSwitch.value != 1f) ? Locale.Get("NO") : Locale.Get("YES"));
        this.TSSliderButtonTextParent.color = ((!PlayerProfile.Instance.ScreenTilt) ? this.offColor : this.onColor);
    }

    public void OnMetricSystem()
    {
        // Any slider value other than exactly 1 selects imperial units.
        PlayerProfile.Instance.ImperialUnits = this.MetricSystemSwitch.value != 1f;
        // ImperialUnits false shows kmh and true shows mph, so the label follows the stored flag,
        // not the slider position.
        this.RMSliderButtonText.text = ((!PlayerProfile.Instance.ImperialUnits) ? Locale.Get("kmh") : Locale.Get("mph"));
        this.RMSliderButtonTextParent.color = this.onColor;
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("MetricSystem", RMSliderButtonText.text);
    }

    public void OnRestorePurchases()
    {
    }

    /// <summary>
    /// Hides the wait message before showing the failure alert.
    /// </summary>
    private void StoreKitManager_restoreTransactionsFailedEvent(string obj)
    {
        RALVENIXHelper.HideWaitMessage();
        RALVENIXHelper.ShowAlert("Restore Purchases", "Restore Failed");
    }

    /// <summary>
    /// Success counterpart: hides the wait message, then reports that purchases were restored.
    /// </summary>
    private void StoreKitManager_restoreTransactionsFinishedEvent()
    {
        RALVENIXHelper.HideWaitMessage();
        RALVENIXHelper.ShowAlert("Restore Purchases", "Purchases Restored");
    }

    /// <summary>
    /// Applies one restored purchase ID to the profile, and each branch saves on its own. An ID
    /// that matches none of the three branches changes nothing.
    /// </summary>
    static private void RestoreProductID(string iapID)
    {
        if (iapID == G2WIAPManager.COMBO_IAP_ID)
        {
            PlayerProfile.Instance.ShowAds = 0;
            RALVENIXAdHelper.DestroyAds();

            // The combo unlocks cars 0 through 5 and removes ads.
            for (int i = 0; i < 6; i++)
            {
                PlayerProfile.Instance.UnlockCar(i, false);
            }

            PlayerProfile.Instance.ComboPurchased = true;
            PlayerProfile.Instance.Save();
        }
        else if (iapID == G2WIAPManager.REMOVE_ADS_IAP_ID)
        {
            PlayerProfile.Instance.ShowAds = 0;
            RALVENIXAdHelper.DestroyAds();
            PlayerProfile.Instance.Save();
        }
        else if (iapID.StartsWith(G2WIAPManager.UNLOCK_CAR))
        {
            // The last character after trimming is read as a one-based car number, so an ID ending
            // in 3 unlocks car 2. int.Parse throws if that character is not a digit, and only
            // single-digit numbers can be expressed.
            int realCarID = int.Parse(iapID.Trim().Last().ToString()) - 1;
            PlayerProfile.Instance.UnlockCar(realCarID, false);
            PlayerProfile.Instance.Save();
        }
    }

    /// <summary>
    /// Restores control defaults through ResetControls, pushes the profile back into every control
    /// and reruns the handlers without the user flag so labels and tints follow. Unlike Start, it
    /// leaves the quality slider and OnGraphicsQuality alone.
    /// </summary>
    public void OnReset()
    {
        PlayerProfile.Instance.ResetControls();

        this.MetricSystemSwitch.value = (float)((!PlayerProfile.Instance.ImperialUnits) ? 1 : 0);
        this.RMSliderButtonTextParent.color = this.onColor;

        this.TiltScreenSwitch.value = (float)((!PlayerProfile.Instance.ScreenTilt) ? 0 : 1);
        this.TSSliderButtonTextParent.color = ((!PlayerProfile.Instance.ScreenTilt) ? this.offColor : this.onColor);

        this.BreakAssistSlider.value = (float)Mathf.FloorToInt((float)PlayerProfile.Instance.BrakeOnSteer);
        if (this.BASliderButtonTextParent != null)
        {
            // The background shows on for any nonzero brake level.
            this.BASliderButtonTextParent.color = ((PlayerProfile.Instance.BrakeOnSteer != 0) ? this.onColor : this.offColor);
        }

        this.sfxSlider.value = PlayerProfile.Instance.SFXVolume;
        this.MusicSlider.value = PlayerProfile.Instance.MusicVolume;
        this.VoiceSlider.value = PlayerProfile.Instance.VoiceVolume;

        this.TiltScreenSensitivitySlider.value = (float)PlayerProfile.Instance.BrakeOnSteer;

        this.TiltScreenSwitch.value = (float)((!PlayerProfile.Instance.ScreenTilt) ? 0 : 1);

        RefreshCtrlLayout();

        OnVoiceVolume();
        OnMusicVolume();
        OnSoundVolume();
        OnSensitivity();
        OnBrakeAssist();
        OnTilt();
        OnMetricSystem();
    }

    public void OnControl()
    {
        // Cycles the four touch and tilt types by enum value and wraps to TouchAll from the last of
        // them or from a wheel type.
        if ((int)PlayerProfile.Instance.InputType + 1 >= 4)
        {
            PlayerProfile.Instance.InputType = InputType.TouchAll;
        }
        else
        {
            PlayerProfile.Instance.InputType = (InputType)((int)PlayerProfile.Instance.InputType + 1);
        }
        PlayerProfile.Instance.InputType = PlayerProfile.Instance.InputType;

        // Logged on every call, since this handler has no user or setByCode check.
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap",
                                      "button_name",
                                      "controls",
                                      "source",
                                      "settings");

        // Shows the new type's layout and description.
        RefreshCtrlLayout();
    }

    /// <summary>
    /// Shows only the dot whose index equals BrakeOnSteer. With 1, BADots[1] is active and the rest
    /// are hidden; a level outside the array hides every dot.
    /// </summary>
    private void RefreshDots()
    {
        for (int i = 0; i < this.BADots.Length; i++)
        {
            this.BADots[i].SetActive(i == Mathf.FloorToInt((float)PlayerProfile.Instance.BrakeOnSteer));
        }
    }

    /// <summary>
    /// Shows the layout child for the current InputType and hides the others. It tilts the scheme
    /// image 15 degrees about z for the two gyro types and shows the matching description.
    /// </summary>
    private void RefreshCtrlLayout()
    {
        foreach (InputType key in CtrlLayouts.Keys)
        {
            CtrlLayouts[key].gameObject.SetActive(key == PlayerProfile.Instance.InputType);
        }

        ControlScheme.transform.rotation = Quaternion.Euler(0f, 0f,
            PlayerProfile.Instance.InputType == InputType.GyroAutoGas ||
            PlayerProfile.Instance.InputType == InputType.GyroTouchGas ? 15f : 0f);

        TiltScreenSwitch.gameObject.SetActive(PlayerProfile.Instance.InputType == InputType.GyroAutoGas ||
            PlayerProfile.Instance.InputType == InputType.GyroTouchGas);

        TiltScreenSwitch.gameObject.SetActive(false);
        // The sensitivity slider stays visible for every input type.
        TiltScreenSensitivitySlider.gameObject.SetActive(true);

        if (!CtrlInputDescriptions.ContainsKey(PlayerProfile.Instance.InputType))
        {
            CtrlDescription.text = "Invalid control";
        }
        else
        {
            CtrlDescription.text = CtrlInputDescriptions[PlayerProfile.Instance.InputType];
        }
    }


    /// <summary>
    /// Moves the tab highlight to controls and shows only the controls panel. OnHelpTabClicked does
    /// the reverse.
    /// </summary>
    public void OnControlsTabClicked()
    {
        controlsButton.color = new Color(1f,
                                            0.49411765f,
                                            0f);
        helpButton.color = Color.white;
        controlsTab.SetActive(true);
        helpTab.SetActive(false);

        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap",
                                                          "button_name",
                                                          "controls",
                                                          "source",
                                                          "settings");
    }

    public void OnHelpTabClicked()
    {
        helpButton.color = new Color(1f,
                                            0.49411765f,
                                            0f);
        controlsButton.color = Color.white;
        controlsTab.SetActive(false);
        helpTab.SetActive(true);

        // Besides the tap event, the help tab logs a separate first-use event.
        RALVENIXAnalyticsHelper.LogEvent("FTUE", "Tap How To Play");

        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "how_to_play", "source", "settings");

    }

    /// <summary>
    /// Switches the current steering type to its automatic-gas variant. An already automatic type
    /// matches no case and stays as it is, but UpdateControlScheme still runs and saves.
    /// </summary>
    public void AutoGas()
    {
        Debug.Log("ZZZZZ: " + PlayerProfile.Instance.InputType);

        switch (PlayerProfile.Instance.InputType)
        {
            case InputType.TouchAll:
                PlayerProfile.Instance.InputType = InputType.TouchAutoGas;
                break;

            case InputType.GyroTouchGas:
                PlayerProfile.Instance.InputType = InputType.GyroAutoGas;
                break;

			case InputType.WheelTouchGas:
				PlayerProfile.Instance.InputType = InputType.WheelAutoGas;
				break;
        }
        UpdateControlScheme();
    }

    /// <summary>
    /// Reverse mapping of AutoGas. Manual-gas types stay as they are.
    /// </summary>
    public void ManualGas()
    {
        Debug.Log("YYYY: " + PlayerProfile.Instance.InputType);

        switch (PlayerProfile.Instance.InputType)
        {
            case InputType.TouchAutoGas:
                PlayerProfile.Instance.InputType = InputType.TouchAll;
                break;

            case InputType.GyroAutoGas:
                PlayerProfile.Instance.InputType = InputType.GyroTouchGas;
                break;

			case InputType.WheelAutoGas:
				PlayerProfile.Instance.InputType = InputType.WheelTouchGas;
				break;
        }
        UpdateControlScheme();
    }


    /// <summary>
    /// Maps any touch or wheel type to the gyro type with the same gas mode; WheelAutoGas becomes
    /// GyroAutoGas. Gyro types are left unchanged.
    /// </summary>
    public void Tilt()
    {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "tilt", "source", "settings");

        switch (PlayerProfile.Instance.InputType)
        {
            case InputType.TouchAll:
                PlayerProfile.Instance.InputType = InputType.GyroTouchGas;
                break;

            case InputType.TouchAutoGas:
                PlayerProfile.Instance.InputType = InputType.GyroAutoGas;
                break;

            case InputType.WheelAutoGas:
                PlayerProfile.Instance.InputType = InputType.GyroAutoGas;
                break;

            case InputType.WheelTouchGas:
                PlayerProfile.Instance.InputType = InputType.GyroTouchGas;
                break;
        }
        UpdateControlScheme();
    }

    /// <summary>
    /// The same idea toward the touch types; WheelTouchGas becomes TouchAll.
    /// </summary>
    public void Arrows()
    {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "arrows", "source", "settings");

        switch (PlayerProfile.Instance.InputType)
        {
            case InputType.GyroTouchGas:
                PlayerProfile.Instance.InputType = InputType.TouchAll;
                break;

            case InputType.GyroAutoGas:
                PlayerProfile.Instance.InputType = InputType.TouchAutoGas;
                break;

            case InputType.WheelAutoGas:
                PlayerProfile.Instance.InputType = InputType.TouchAutoGas;
                break;

            case InputType.WheelTouchGas:
                PlayerProfile.Instance.InputType = InputType.TouchAll;
                break;
        }
        UpdateControlScheme();
    }

    /// <summary>
    /// The same idea toward the wheel types; GyroAutoGas becomes WheelAutoGas.
    /// </summary>
    public void Wheel()
    {
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "steering", "source", "settings");

        switch (PlayerProfile.Instance.InputType)
        {
            case InputType.TouchAll:
                PlayerProfile.Instance.InputType = InputType.WheelTouchGas;
                break;

            case InputType.TouchAutoGas:
                PlayerProfile.Instance.InputType = InputType.WheelAutoGas;
                break;

            case InputType.GyroTouchGas:
                PlayerProfile.Instance.InputType = InputType.WheelTouchGas;
                break;

            case InputType.GyroAutoGas:
                PlayerProfile.Instance.InputType = InputType.WheelAutoGas;
                break;
        }
        
        UpdateControlScheme();
    }

    /// <summary>
    /// Restyles the three steering icons for the current InputType. The chosen icon gets the
    /// highlight tint and the others turn white, the tab for the gas mode gets tabActive, and all
    /// three icons take the Auto or Manual sprite set. A type with no case leaves the icons as they
    /// were. It then syncs chkFlip and saves, so every scheme button persists its change here.
    /// </summary>
    private void UpdateControlScheme()
    {
        switch (PlayerProfile.Instance.InputType)
        {
            case InputType.TouchAll:
                arrow.color = new Color(1f, 0.5411765f, 0);
                tilt.color = Color.white;
                wheel.color = Color.white;

                tabAutoGas.sprite = tabInactive;
                tabManualGas.sprite = tabActive;

                arrow.sprite = ManualArrow;
                tilt.sprite = ManualTilt;
                wheel.sprite = ManualWheel;
                break;

            case InputType.TouchAutoGas:
                arrow.color = new Color(1f, 0.5411765f, 0);
                tilt.color = Color.white;
                wheel.color = Color.white;

                tabAutoGas.sprite = tabActive;
                tabManualGas.sprite = tabInactive;

                arrow.sprite = AutoArrow;
                tilt.sprite = AutoTilt;
                wheel.sprite = AutoWheel;
                break;

            case InputType.GyroTouchGas:
                tilt.color = new Color(1f, 0.5411765f, 0);
                arrow.color = Color.white;
                wheel.color = Color.white;

                tabAutoGas.sprite = tabInactive;
                tabManualGas.sprite = tabActive;

                arrow.sprite = ManualArrow;
                tilt.sprite = ManualTilt;
                wheel.sprite = ManualWheel;
                break;

            case InputType.GyroAutoGas:
                tilt.color = new Color(1f, 0.5411765f, 0);
                arrow.color = Color.white;
                wheel.color = Color.white;

                tabAutoGas.sprite = tabActive;
                tabManualGas.sprite = tabInactive;

                arrow.sprite = AutoArrow;
                tilt.sprite = AutoTilt;
                wheel.sprite = AutoWheel;
                break;

            case InputType.WheelAutoGas:
                wheel.color = new Color(1f, 0.5411765f, 0);
                tilt.color = Color.white;
                arrow.color = Color.white;

                tabAutoGas.sprite = tabActive;
                tabManualGas.sprite = tabInactive;

                arrow.sprite = AutoArrow;
                tilt.sprite = AutoTilt;
                wheel.sprite = AutoWheel;
                break;

            case InputType.WheelTouchGas:
                wheel.color = new Color(1f, 0.5411765f, 0);
                tilt.color = Color.white;
                arrow.color = Color.white;

                tabAutoGas.sprite = tabInactive;
                tabManualGas.sprite = tabActive;

                arrow.sprite = ManualArrow;
                tilt.sprite = ManualTilt;
                wheel.sprite = ManualWheel;
                break;
        }
        if (chkFlip != null)
        {
            chkFlip.isOn = PlayerProfile.Instance.FlipControls;
        }

        PlayerProfile.Instance.Save();

        Debug.Log("CCCCCC: " + PlayerProfile.Instance.InputType);
    }

    /// <summary>
    /// Stores and saves the toggle state on every call. The three events have different guards: the
    /// first needs a user change outside OnEnable, the second also needs a level launch count of
    /// zero, and the tap event needs only setByCode to be false.
    /// </summary>
    public void OnFlipControls(bool user = false)
    {
        PlayerProfile.Instance.FlipControls = chkFlip.isOn;
        PlayerProfile.Instance.Save();

        if (user && !setByCode)
        {
            RALVENIXAnalyticsHelper.LogEvent("Open Settings Controls", "Flip Controls");
        }

        if (RALVENIXHelper.LevelLaunchCount == 0 && user && !setByCode)
        {
            RALVENIXAnalyticsHelper.LogEvent("First GPlay Controls",
                                        "Controls",
                                        PlayerProfile.Instance.FlipControls ? "RHD" : "LHD");
        }

        if (!setByCode)
        {
            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", (chkFlip.isOn ? "flip_on" : "flip_off"), "source", "settings");
        }
    }

    /// <summary>
    /// Reloads volumes, sensitivity and the flip state each time the screen opens. setByCode wraps
    /// these writes so that value-change handlers they trigger skip analytics. It must be cleared
    /// at the end, or later user taps would go unlogged.
    /// </summary>
    void OnEnable()
    {
        G2WDR.ignoreEscape = true;
        Debug.Log("ESCAPEIGNORE: " + G2WDR.ignoreEscape);

        txtiCloudLogin.GetComponent<Text>().text = "PLEASE LOGIN TO iCLOUD TO SAVE YOUR DATA";

        txtiCloudLogin.SetActive(false);
        setByCode = true;
        this.sfxSlider.value = PlayerProfile.Instance.SFXVolume;
        this.MusicSlider.value = PlayerProfile.Instance.MusicVolume;
        this.VoiceSlider.value = PlayerProfile.Instance.VoiceVolume;
        this.TiltScreenSensitivitySlider.value = (float)PlayerProfile.Instance.BrakeOnSteer;
        if (chkFlip != null)
        {
            chkFlip.isOn = PlayerProfile.Instance.FlipControls;
        }

        if (arrow)
        {
            // This also saves the profile each time the screen opens.
            UpdateControlScheme();
        }

        setByCode = false;
    }

    /// <summary>
    /// Clears the escape-ignore flag that OnEnable raised.
    /// </summary>
    void OnDisable()
    {
        G2WDR.ignoreEscape = false;
    }

    /// <summary>
    /// Sets the flag Update checks, so Escape after the achievements UI closes this screen.
    /// </summary>
    public void OnSocialButton()
    {
        wasSocialButtonPressed = true;
        SocialHelper.Instance.ShowAchievementsUI();

        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap",
                                                      "button_name", "achievements",
                                                      "source", "settings");
    }

    /// <summary>
    /// Opens the privacy page only when the device reports some network reachability, and otherwise
    /// shows the no-network notice.
    /// </summary>
    public void OnPrivacyPolicy()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RALVENIXAnalyticsHelper.LogEvent("Privacy Policy");

            RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "privacy_policy", "source", "settings");

            Application.OpenURL("http://www.studio.example/corporate/privacy-policy.asp");
        }
        else
        {
            RALVENIXHelper.NoNetwork();
        }
    }

    /// <summary>
    /// Deactivating the GameObject also runs OnDisable, which clears the escape-ignore flag.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && wasSocialButtonPressed)
        {
            wasSocialButtonPressed = false;
            gameObject.SetActive(false);
        }
    }
}
