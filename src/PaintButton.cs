/*
 * Shows one paint swatch. setPaint loads the sprite from a Resources path, writes the price and
 * sets Locked, whose setter toggles the unavailable marker and the price label. Painted toggles
 * the equipped marker in the same way.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PaintButton : MonoBehaviour
{
    public Image paint;

    public Image equipped;

    public Image unavailable;

    public Text priceLabel;

    private bool painted;

    public bool locked;

    public bool Painted
    {
        get
        {
            return painted;
        }
        set
        {
            painted = value;
            // The equipped marker follows the flag on every set.
            equipped.gameObject.SetActive(painted);
        }
    }

    public bool Locked
    {
        get
        {
            return locked;
        }
        set
        {
            locked = value;
            // A locked paint shows the unavailable marker and its price.
            unavailable.gameObject.SetActive(locked);
            priceLabel.gameObject.SetActive(locked);
        }
    }

    public void setPaint(string path, int price)
    {
        paint.sprite = Resources.Load<Sprite>(path);
        priceLabel.text = price.ToString();
        // Unlocked when the profile lists this path or the price is 0.
        if (PlayerProfile.Instance.UnlockedContent.Contains(path) || price == 0)
        {
            Locked = false;
        }
        else
        {
            Locked = true;
        }
    }
}
