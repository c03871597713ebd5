/*
 * A serializable pair of a UI Text label and an integer prize value.
 */
using System;
using UnityEngine.UI;

[Serializable]
public class ShopItem
{
	public Text PrizeLabel;
	public int Prize;
}
