/*
 * Drives the top bar. Awake shows the GP button and hides the GC button and the shop panel, and
 * Update rewrites the coin count and replays its "Change" animation whenever the profile's coins
 * differ from the cached value. OnShop opens the shop panel and hides the main menu, and
 * OnSocialButton opens the achievements screen and logs the current menu's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{

    public Button GCButton;
    public Button GPButton;

    public Text Coins;
    public Image Shop;

    private Animator CoinsAnimator;

    private int coins;

    public GameObject MainMenu;

    void Awake()
    {

        if (GPButton)
        {
            GPButton.gameObject.SetActive(true);
        }

        if (GCButton)
        {
            GCButton.gameObject.SetActive(false);
        }

        if (Shop)
        {
            Shop.gameObject.SetActive(false);
        }

        // The Animator must sit on the Coins text object, since Update plays on it.
        CoinsAnimator = Coins.gameObject.GetComponent<Animator>();
    }

    void Start()
    {

        coins = PlayerProfile.Instance.Coins;
        Coins.text = string.Format("{0}", coins);

    }

    void Update()
    {
        if (coins != PlayerProfile.Instance.Coins)
        {
            coins = PlayerProfile.Instance.Coins;
            Coins.text = string.Format("{0}", coins);
            CoinsAnimator.Play("Change", -1, 0);
        }
    }



    public void OnSocialButton()
    {
       
        SocialHelper.Instance.ShowAchievementsUI();
        
        RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", "button_name", "achievements", "source", 
            FindObjectOfType<MenuLogic>().CurrentMenu.name.FormatForFirebase());
    }

    public void OnShop()
    {
        if (Shop)
        {
            Shop.gameObject.SetActive(true);
        }

        if (MainMenu)
        {
            MainMenu.gameObject.SetActive(false);
        }
    }
}
