/*
 * On every enable, grows the object from zero scale over half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KnockedOutLabel : MonoBehaviour
{
	private void OnEnable()
	{
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, 0.5f);
	}
}
