/*
 * Scrolls a credits panel upward from a start anchor and loops it, but only while the game-over
 * overlay is hidden. Awake shows that overlay only when the last game event was the credits, and
 * OnContinue hides it after half a second so scrolling can begin. The header is hidden while this
 * object is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Credits : MonoBehaviour 
{
	public Image panel;
	public RectTransform startPosition;
	public float scrollspeed = 70f;
	public Scrollbar scrollbar;
	public ScrollRect scrollrect;
	
	public GameObject GameOver;
	public GameObject Header;
	public PointerEventData drag;
	
	
	void Awake() 
	{
		panel.rectTransform.localPosition = startPosition.transform.localPosition;
		
		if (GameSettings.Instance.lastEvent == GameSettings.LastEvent.Credits)
		{
			GameOver.SetActive(true);
		}
		else
		{
			GameOver.SetActive(false);
		}
	}
	
	void Update () 
	{

		if (!GameOver.activeSelf) 
		{
			if (panel != null && Input.touchCount == 0) 
			{
				Vector3 pos = panel.rectTransform.localPosition;
				pos.y += scrollspeed * Time.deltaTime;
				
				// Any touch pauses the scroll, and a scrollbar value under 0.01 sends the panel
				// back to the start anchor.
				if (scrollbar.value < 0.01f) 
				{
					pos = startPosition.transform.localPosition;
				}
				
				panel.rectTransform.localPosition = pos;
			}
		}
	}
	
	void OnEnable() 
	{
		panel.rectTransform.localPosition = startPosition.transform.localPosition;

		if (Header) 
		{
            Header.SetActive(false);
		}
	}

	void OnDisable() 
	{
		if (Header) 
		{
            Header.SetActive(true);
		}
	}
	
	public void OnContinue() 
	{
		StartCoroutine(Continue());
	}
	
	IEnumerator Continue() 
	{
		yield return new WaitForSeconds(0.5f);
		
		GameOver.SetActive(false);
	}
}
