using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Redraws the scene's texts in the loaded language. A Text is localized when its GameObject's
/// name is a string id of the language; other texts are left as they are.
/// </summary>
public class Localizer : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(RunOnScene());
	}

	public IEnumerator RunOnScene()
	{
		// Waits a frame so objects made in the same frame are included.
		yield return null;
		foreach (Text text in Resources.FindObjectsOfTypeAll<Text>())
		{
			string value = Locale.Get(text.gameObject.name);
			if (value != text.gameObject.name)
				text.text = value;
		}
	}
}
