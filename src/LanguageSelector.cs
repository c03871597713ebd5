/*
 * Lets the player pick a language. Start treats the stored locale "undefined" as a first run: it
 * hides the back button, defaults to English, loads that locale and moves the selector over its
 * button. SwitchLanguage stores and loads the chosen locale and reruns the first Localizer found,
 * and OnSelect shows the back button and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelector : MonoBehaviour 
{
	public Image selector;
	public Button[] languageButtons;

	// Use this for initialization
	void Start () 
	{
        Transform backButton = transform.Find("BottomLeftButton");

        backButton.gameObject.SetActive(!PlayerProfile.Instance.Locale.Equals("undefined"));

        if (PlayerProfile.Instance.Locale.Equals("undefined"))
		{
            PlayerProfile.Instance.Locale = Locales.en.ToString();
		}
		
		Locale.Load(PlayerProfile.Instance.Locale);
		
		Locales l = (Locales)System.Enum.Parse(typeof(Locales), PlayerProfile.Instance.Locale);

        RefreshLanguage(l);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// loc is both a Locales value and an index into languageButtons, so the buttons must be in
	/// Locales order.
	/// </summary>
	public void SwitchLanguage(int loc)
	{
		RefreshLanguage((Locales) loc);
		
		PlayerProfile.Instance.Locale = ((Locales)loc).ToString();
		
		Locale.Load(PlayerProfile.Instance.Locale);
		
		Localizer l = Resources.FindObjectsOfTypeAll<Localizer>()[0];
		
		StartCoroutine(l.RunOnScene());
	}
	
	void RefreshLanguage(Locales loc)
	{
		selector.rectTransform.position = languageButtons[(int)loc].image.rectTransform.position;
	}
	
	public void OnSelect()
	{
        Transform backButton = transform.Find("BottomLeftButton");

        backButton.gameObject.SetActive(true);
        
		PlayerProfile.Instance.Save();
	}
	
	public void OnBack()
	{
		PlayerProfile.Instance.Save();
	}
}
