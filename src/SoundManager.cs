using FMOD.Studio;
using UnityEngine;

/// <summary>
/// The scene's sound access point, on the object named "soundmanager": makes FMOD event instances
/// by path and plays a random track from its music pool at the player's music volume.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	// FMOD event paths of the music tracks, e.g. "event:/Music/Track1".
	public string[] musicPool;

	EventInstance music;

	void Awake()
	{
		Instance = this;
	}

	public EventInstance GetEvent(string path)
	{
		return FMOD_StudioSystem.instance.GetEvent(path);
	}

	public void PlayRandomMusicFromPool()
	{
		StopMusic();
		if (musicPool == null || musicPool.Length == 0)
			return;
		music = GetEvent(musicPool[Random.Range(0, musicPool.Length)]);
		if (music != null)
		{
			music.setVolume(PlayerProfile.Instance.MusicVolume);
			music.start();
		}
	}

	void Update()
	{
		if (music != null)
			music.setVolume(PlayerProfile.Instance.MusicVolume);
	}

	void StopMusic()
	{
		if (music != null)
		{
			music.stop(STOP_MODE.IMMEDIATE);
			music.release();
			music = null;
		}
	}

	void OnDestroy()
	{
		StopMusic();
		if (Instance == this)
			Instance = null;
	}
}
