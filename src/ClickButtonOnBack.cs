using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Clicks the Button on this object when the Back key (Escape) is released, while enabled and
/// active; popups switch it off so Back does not reach the screen behind them.
/// </summary>
public class ClickButtonOnBack : MonoBehaviour
{
	void Update()
	{
		if (!Input.GetKeyUp(KeyCode.Escape))
			return;
		Button button = GetComponent<Button>();
		if (button.interactable)
			button.onClick.Invoke();
	}
}
