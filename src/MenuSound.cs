/*
 * Plays a GUI sound through one reused FMOD Studio event instance. PlayEvent releases the previous
 * instance, fetches a new one and starts it, Update keeps it positioned at the main camera, and
 * OnDestroy releases the last one.
 */
using FMOD;
using FMOD.Studio;
using UnityEngine;


public class MenuSound : MonoBehaviour
{
	private EventInstance GUIEvent;

	public void PlayEvent(float value)
    {
        if (GUIEvent != null)
            GUIEvent.release();
        GUIEvent = SoundManager.Instance.GetEvent("event:/" + "GUI");
        if (GUIEvent != null)
        {
            ATTRIBUTES_3D attributes = UnityUtil.to3DAttributes(Camera.main.gameObject);
            GUIEvent.set3DAttributes(attributes);

            ParameterInstance parameter = null;
            GUIEvent.getParameter("GUI_Event", out parameter);
            parameter.setValue(value);
			// Volume is read from the profile only here, so a setting change reaches the next
			// sound, not one already playing.
			GUIEvent.setVolume(PlayerProfile.Instance.SFXVolume);
            GUIEvent.start();
        }
	}

	void OnDestroy()
	{
		if (GUIEvent != null)
			GUIEvent.release();
	}

	// Update is called once per frame
	void Update ()
    {
        if (GUIEvent != null)
        {
            ATTRIBUTES_3D attributes = UnityUtil.to3DAttributes(Camera.main.gameObject);
            GUIEvent.set3DAttributes(attributes);
        }

    }
}
