/*
 * Plays a voice-over line through FMOD after a delay, keeping one event instance at a time. Each
 * play releases the previous instance and fetches a new one from SoundManager, and Update moves
 * the live instance to the main camera every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;

public class VoiceEmitter : MonoBehaviour {
	private FMOD.Studio.EventInstance voiceEvent;

	public void PlayEvent(eVoices value, float lag = 0.1f){
		StartCoroutine(Play(value, lag));
	}

	IEnumerator Play (eVoices value, float lag){
		yield return new WaitForSeconds(lag);

		if(voiceEvent != null){
			voiceEvent.release();
		}

		voiceEvent = SoundManager.Instance.GetEvent("event:/VoiceOver");
		if (voiceEvent != null) {
			FMOD.Studio.ATTRIBUTES_3D attributes = FMOD.Studio.UnityUtil.to3DAttributes(Camera.main.gameObject);
			voiceEvent.set3DAttributes(attributes);
			FMOD.Studio.ParameterInstance param = null;
			
			voiceEvent.getParameter("Voice",out param);
            // The enum value plus 0.5 is written, so value 3 sets Voice to 3.5.
            param.setValue((float)value + 0.5f);

			voiceEvent.setVolume(PlayerProfile.Instance.VoiceVolume);
			voiceEvent.start();
		}
	}

	void Update () {
		if (voiceEvent != null) {
			FMOD.Studio.ATTRIBUTES_3D attributes = FMOD.Studio.UnityUtil.to3DAttributes(Camera.main.gameObject);
			voiceEvent.set3DAttributes(attributes);
		}
	}
}
