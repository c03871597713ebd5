/*
 * Links the pause menu sliders to the saved player settings. OnEnable loads profile values into
 * the sliders, and the three handlers write slider values back to the profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour {

    public Slider sfxSlider;
    public Slider MusicSlider;
    public Slider steeringBrake;
    private bool setByCode = false;

    void OnEnable()
    {
        // Raised while loading so any handler triggered by these assignments skips analytics. It
        // is cleared afterward so real user changes are logged.
        setByCode = true;
        sfxSlider.value = PlayerProfile.Instance.SFXVolume;
        MusicSlider.value = PlayerProfile.Instance.MusicVolume;
        steeringBrake.value = (float)PlayerProfile.Instance.BrakeOnSteer;

        setByCode = false;
    }

    public void OnBrakeAssist(bool user = false)
    {
        Debug.Log("SSSSSSSSSSSSSSSSSSSS: " + (int)steeringBrake.value);
        // The slider value is truncated to an int. The vehicle receives it scaled by 0.66, so a
        // setting of 2 becomes 1.32.
        PlayerProfile.Instance.BrakeOnSteer = (int)steeringBrake.value;

        if (GameLogic.Instance != null)
        {
            GameLogic.Instance.PlayerVehicle.SetBoS(PlayerProfile.Instance.BrakeOnSteer * 0.66f);
        }

        // Analytics is logged only when the caller passes true and the change did not come from
        // OnEnable.
        if (user && setByCode == false)
        {
            RALVENIXAnalyticsHelper.LogEvent("Brake on Steer");
        }
    }

    public void OnSoundVolume(bool user = false)
    {
        PlayerProfile.Instance.SFXVolume = sfxSlider.value;

        if (user && setByCode == false)
        {
            RALVENIXAnalyticsHelper.LogEvent("SFX");
        }
    }

    public void OnMusicVolume(bool user = false)
    {
        PlayerProfile.Instance.MusicVolume = MusicSlider.value;

        if (user && setByCode == false)
        {
            RALVENIXAnalyticsHelper.LogEvent("Music");
        }
    }
}
