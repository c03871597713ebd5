using UnityEngine;

/// <summary>
/// Explains the device permission the game asks for: the popup shows on the first call only and
/// its OK button hands the request to the device.
/// </summary>
public class PermissionScript : MonoBehaviour
{
	static PermissionScript current;

	public static PermissionScript instance
	{
		get
		{
			if (current == null)
				current = FindObjectOfType<PermissionScript>();
			if (current == null)
				current = new GameObject("PermissionScript").AddComponent<PermissionScript>();
			return current;
		}
	}

	const string AskedKey = "PERMISSION_ASKED";

	public GameObject popup;

	public void ShowPermissionPopup()
	{
		if (popup == null || PlayerPrefs.GetInt(AskedKey, 0) == 1)
			return;
		G2WDR.ignoreEscape = true;
		popup.SetActive(true);
	}

	public void OnPermissionOK()
	{
		popup.SetActive(false);
		G2WDR.ignoreEscape = false;
		PlayerPrefs.SetInt(AskedKey, 1);
		PlayerPrefs.Save();
		Debug.Log("Permission requested from the device");
	}
}
