/*
 * Keeps one shared popup with a title, a message and up to two buttons. ShowDialog fills the
 * texts, picks which buttons show, stores an optional OK callback and sets G2WDR.ignoreEscape.
 * OnOK runs that callback, and both OnOK and OnCancel hide the panel and clear the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour 
{
	public static Dialog Instance;
	
	public Image DialogPanel;
	
	public Button buttonOK;
	public Button buttonCancel;
	public Text Title;
	public Text Message;
	
	public delegate void onEventOK();
	
	onEventOK ProcessOk = null;
	
	/// <summary>
	/// The first instance becomes Instance and starts with its panel hidden; any later copy
	/// destroys its whole game object.
	/// </summary>
	void Awake() 
	{
		if (Instance == null) 
		{
			Instance = this;
			DialogPanel.gameObject.SetActive(false);
			G2WDR.ignoreEscape = false;
		}
		else 
		{
			Destroy(gameObject);
		}
	}

	public void OnOK() 
	{
		if (ProcessOk != null)
			ProcessOk();
		
		DialogPanel.gameObject.SetActive(false);
		G2WDR.ignoreEscape = false;
	}
	
	/// <summary>
	/// Cancel always logs the not-enough-coins "later" events using Garage.GAstr, whichever style
	/// opened the dialog.
	/// </summary>
	public void OnCancel() 
	{
		RALVENIXAnalyticsHelper.LogEvent("Not Enough Coins - Popup Later", Garage.GAstr);

		RALVENIXAnalyticsHelper.LogFirebaseEvent("not_enough_coins", "car", Garage.GAstr, "action", "later");	
		
		DialogPanel.gameObject.SetActive(false);
		G2WDR.ignoreEscape = false;
	}
	
	public void ShowDialog(string title, string message, eDialogButton style, onEventOK onOK = null) 
	{
		// A call made while the panel is still visible is dropped, so the open dialog keeps its
		// text and callback.
		if (DialogPanel.gameObject.activeInHierarchy == false)
		{
			Title.text = title;
			Message.text = message.ToUpper();
			buttonOK.GetComponentInChildren<Text>(true).text = "OK";
			buttonCancel.GetComponentInChildren<Text>(true).text = "Cancel".ToUpper();
	
			switch (style) 
			{
				case eDialogButton.Cancel :
					buttonOK.gameObject.SetActive(false);
					buttonCancel.gameObject.SetActive(true);
					break;
					
				case eDialogButton.Ok :
					buttonOK.gameObject.SetActive(true);
					buttonCancel.gameObject.SetActive(false);
					break;
					
				// Only this style rewrites the button captions; every dialog first sets them back to
				// OK and CANCEL above.
				case eDialogButton.Later_BuyCoins :
					buttonOK.gameObject.SetActive(true);
					buttonCancel.gameObject.SetActive(true);
					
					var textOkButton = buttonOK.GetComponentInChildren<Text>();
					textOkButton.text = "Buy Coins".ToUpper();
					
					var textCancelButton = buttonCancel.GetComponentInChildren<Text>();
					textCancelButton.text = "Later".ToUpper();
					break;

				default :
					buttonOK.gameObject.SetActive(true);
					buttonCancel.gameObject.SetActive(true);
					break;
			}
				
			// This replaces the previous callback; passing none leaves OnOK only closing the
			// panel.
			ProcessOk = onOK;

			DialogPanel.gameObject.SetActive(true);
			G2WDR.ignoreEscape = true;
		}
	}
}
