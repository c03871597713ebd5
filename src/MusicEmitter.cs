/*
 * Plays one music event for the scene. It picks the track from FMOD_event at start, and again
 * whenever the game state becomes Starting. InitSounds always tears down the current instance
 * before choosing, so a restart never leaves two tracks playing. Each frame, UpdateSounds applies
 * the parameter value, the main camera's 3D position and the profile's music volume to the live
 * instance, so volume changes are heard without a restart.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using FMOD.Studio;

public class MusicEmitter : MonoBehaviour
{
    public bool Static = false;
    public bool random = false;
	public string [] FMOD_event;
    public string FMOD_event_parameter = string.Empty;
    public float FMOD_event_parameter_value = 1.0f;

	public FMOD.Studio.EventInstance MusicEvent;
    private FMOD.Studio.ParameterInstance eventParameter;

    void Start()
    {
        InitSounds();

        if (GameLogic.Instance != null)
        {
            GameLogic.Instance.GameStateChangedHandler += OnGameStateChanged;
        }
    }

    public void OnGameStateChanged(GameState state)
    {
        switch (state)
        {
            case GameState.Starting:
                {
                    InitSounds();
                }
                break;
        }
    }

	void Update()
	{
		UpdateSounds();
	}

	void OnDestroy()
	{
		DestroySounds();
	}
	
    void InitSounds()
    {
        DestroySounds();

        // The profile value replaces the inspector value every time this runs.
        random = PlayerProfile.Instance.RandomMusic;

        if (FMOD_event.Length > 0)
        {
            if (MusicEvent == null)
            {
                int track = 0;

                // Static takes priority over random. In the in-order case, with three events and a
                // last index of 2, 2+1=3 wraps to 0 and 0 is saved back to the profile. Only this
                // branch updates LastTrackIndex.
                if (Static)
                {
                    track = 0;
                }
                else if (random)
                {
                    track = UnityEngine.Random.Range(0, FMOD_event.Length);
                }
                else //next 
                {
                    track = (PlayerProfile.Instance.LastTrackIndex + 1) >= FMOD_event.Length ? 0 : PlayerProfile.Instance.LastTrackIndex + 1;
                    PlayerProfile.Instance.LastTrackIndex = track;
                }

                MusicEvent = SoundManager.Instance.GetEvent(FMOD_event[track]);
            }

            if (MusicEvent != null)
            {
                MusicEvent.start();
                MusicEvent.setVolume(PlayerProfile.Instance.MusicVolume);

                if (FMOD_event_parameter != string.Empty)
                {
					MusicEvent.getParameter(FMOD_event_parameter, out eventParameter);
                }
            }
        }
    }

    void DestroySounds()
    {
        if (MusicEvent != null)
        {
            // Stops with no fade-out, then releases the event and clears the field so InitSounds
            // fetches a new event.
            MusicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            MusicEvent.release();
            MusicEvent = null;
        }
    }

    void UpdateSounds()
    {
        if (MusicEvent != null)
        {
            if (eventParameter != null)
            {
                eventParameter.setValue(FMOD_event_parameter_value);
            }

            FMOD.Studio.ATTRIBUTES_3D attrs = FMOD.Studio.UnityUtil.to3DAttributes(Camera.main.gameObject);
            MusicEvent.set3DAttributes(attrs);


            MusicEvent.setVolume(PlayerProfile.Instance.MusicVolume);
        }
    }

}
