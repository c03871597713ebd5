/*
 * Runs the garage screen: one car model at a time under CarHolder, with its paint and decal
 * buttons, prices, lock state and purchase options for coins and the app store. Start and
 * OnChangeCar launch the ChangeCar coroutine, which loads the model, records it as the player's
 * vehicle, fills in prices and paints and centres the model, then sets onChangeCarFinish so the
 * next change can start. RefreshIcons recomputes which buttons show after every change or
 * purchase. selected_car, info and textureChanger are shared state, and OnChangePaint needs
 * ChangeCar to have set info and textureChanger first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Garage : MonoBehaviour
{

    /// <summary>
    /// Index into GameSettings.Instance.AllVehicle of the car on show; OnChangeCar wraps it around
    /// at both ends.
    /// </summary>
    private int selected_car = 0;
    private GameObject loaded_car;
    public Cubemap CarCubemap;

    public Transform CarHolder;

    [Space(8)] public PaintButton[] Paint;
    public Button[] BuyButtons;

    [Space(8)] public Text TopLabel;
    public Text BottomLabel;
    public Text LockText;
    public Text DollarPrice;
    public Button Next;
    public Button Unlock;
    public Button SelectButton;
    public Button BuyWithCoins;

    private TextureChanger textureChanger;

    private VehicleInfo info;
    private bool carLocked = false;
    private Vector3 localPosition;
    /// <summary>
    /// False while ChangeCar runs; OnChangeCar ignores input until the coroutine sets it back to
    /// true.
    /// </summary>
    private bool onChangeCarFinish = false;

    public Text comboCost;
    public Text carNum;

    /// <summary>
    /// Paint index handed from OnBuyPaintJob to BuyPaintJobwithMoney.
    /// </summary>
    private int ForPurchasePaintJob = 0;

    [Space(8)] public static Transform megjegyzemBazdMegMertEltunikValahovaAFaszba = null;

    /// <summary>
    /// Analytics label in the form "car number-name". OnBuyCar sets it when coins are short, and
    /// OnBuyCoins and Dialog.OnCancel read it later.
    /// </summary>
    public static string GAstr;

    /// <summary>
    /// OnStart sets this and nothing here clears it; after that, OnChangeCar does nothing.
    /// </summary>
    private bool starting = false;

    /// <summary>
    /// One decal array per car index from 0 to 5; each array needs at least as many sprites as
    /// there are Paint buttons.
    /// </summary>
    public Sprite[] Car0Decals;
    public Sprite[] Car1Decals;
    public Sprite[] Car2Decals;
    public Sprite[] Car3Decals;
    public Sprite[] Car4Decals;
    public Sprite[] Car5Decals;

    public Text Coins;
	/// <summary>
	/// Last coin count written to the Coins text; Update compares it with the profile to spot
	/// changes.
	/// </summary>
	private int coins;
	private Animator CoinsAnimator;
	
	public GameObject comboButton;


    void Awake()
    {
        localPosition = CarHolder.localPosition;
        // The combo offer is hidden once it has been bought.
        comboButton.SetActive(!PlayerProfile.Instance.ComboPurchased);
    }
    
    private void RefreshIcons()
    {

        // Relies on info already matching selected_car, as set by ChangeCar. info.paints needs at
        // least as many entries as BuyButtons and Paint.
        if (PlayerProfile.Instance.IsCarUnlocked(selected_car))
        {
            Unlock.gameObject.SetActive(false);
            BuyWithCoins.gameObject.SetActive(false);
            Next.gameObject.SetActive(true);

            for (int j = 0; j < BuyButtons.Length; j++)
            {
                // A paint counts as owned if it is free or its Thumb is in the profile's unlocked
                // content. Owned paints get no buy button and an unlocked paint button.
                if (info.paints[j].UnlockPrice == 0
                    || PlayerProfile.Instance.UnlockedContent.Contains(info.paints[j].Thumb))
                {
                    BuyButtons[j].gameObject.SetActive(false);
                }
                else
                {
                    BuyButtons[j].gameObject.SetActive(true);
                }
            }

            for (int k = 0; k < Paint.Length; k++)
            {
                if (info.paints[k].UnlockPrice == 0
                    || PlayerProfile.Instance.UnlockedContent.Contains(info.paints[k].Thumb))
                {
                    Paint[k].Locked = false;
                }
                else
                {
                    Paint[k].Locked = true;
                }
            }

            // In direct-garage mode the Select button shows instead of Next, overriding the Next
            // state set above.
            SelectButton.gameObject.SetActive(RALVENIXHelper.IsDirectGarage);
            Next.gameObject.SetActive(!RALVENIXHelper.IsDirectGarage);
        }
        else {

        	// A locked car offers only the unlock buttons: every paint is locked and none can be
        	// bought.
        	SelectButton.gameObject.SetActive(false);
            Unlock.gameObject.SetActive(true);
            BuyWithCoins.gameObject.SetActive(true);
            Next.gameObject.SetActive(false);

            for (int j = 0; j < BuyButtons.Length; j++)
            {
                BuyButtons[j].gameObject.SetActive(false);

            }

            for (int k = 0; k < Paint.Length; k++)
            {
                Paint[k].Locked = true;
            }
        }
        
        comboButton.SetActive(!PlayerProfile.Instance.ComboPurchased);
  
        // The total is fixed at 6, so index 2 shows "3/6".
        carNum.text = string.Format("{0}/{1}", selected_car + 1, 6);

    }

    /// <summary>
    /// Runs over more than one frame. With forcereload it swaps the model, then it refreshes
    /// buttons, prices and paint buttons, and finally sets onChangeCarFinish so OnChangeCar accepts
    /// the next change.
    /// </summary>
    private IEnumerator ChangeCar(int idx, bool forcereload = true)
    {
        if (forcereload)
        {
            Destroy(loaded_car);
            info = GameSettings.Instance.AllVehicle[idx];

				// Unity destroys objects at the end of the frame, so waiting here takes the old
				// model out of the scene before the new one is created.
				yield return new WaitForEndOfFrame();

				loaded_car = Instantiate(
                    Resources.Load<GameObject>(info.Id),
                    Vector3.zero,
                    Quaternion.identity);
				// The model is loaded from Resources by info.Id and put in menu mode with gravity
				// off, so it stays still on the stand.
				loaded_car.GetComponent<CarControl>().MenuMode(true);
				loaded_car.GetComponent<Rigidbody>().useGravity = false;
				textureChanger = loaded_car.GetComponentInChildren<TextureChanger>();
			
        }


        RefreshIcons();

        // The shown car becomes the player's vehicle even while it is locked; OnChangePaint and
        // OnEnable read this index.
        PlayerProfile.Instance.PlayerVehicleIndex = idx;

        LockText.text = GetUnlockPrice(idx).ToString();
        DollarPrice.text = "$ " + GetUnlockPriceDollar(idx).ToString();

        // Once store products are known, each car except index 0 shows the store's localized
        // price. It falls back to the configured dollar cost when the store gives none, and car 0
        // keeps the text set on the line above.
        if (InAppManager.Instance.Skus != null)
        {

            if (idx != 0)
            {

                var storePrice = RALVENIXHelper.GetStorePrice(InAppManager.Instance.Skus,
                    "com.ralnovan.rhcc.car" + (idx + 1));

                DollarPrice.text = !string.IsNullOrEmpty(storePrice) ? storePrice : "$ " + RALVENIXDynamicConstants.CarDollarCosts[idx];
                

            }

        }

        for (int i = 0; i < Paint.Length; i++)
        {
            Paint[i].setPaint(info.paints[i].Thumb, info.paints[i].UnlockPrice);
        }

        if (forcereload)
        {

            // Restores the paint last chosen for this car. This must run after PlayerVehicleIndex
            // is set above, because OnChangePaint saves under that index.
            OnChangePaint(PlayerProfile.Instance.LastPainted[idx]);

            CarCamera camScript = loaded_car.GetComponentInChildren<CarCamera>();
            if (camScript != null)
                camScript.enabled = false;

			var renderers = loaded_car.GetComponentsInChildren<Renderer>();
            // A default Bounds is a zero-size box at the origin, so the union also includes the
            // origin; the car was spawned there, so the centre still reflects the model.
            var bounds = new Bounds();

            for (int j = 0; j < renderers.Length; j++)
            {
                bounds.Encapsulate(renderers[j].bounds);
            }

            loaded_car.transform.parent = CarHolder;
            // Offsets the car by minus the bounds centre, which was measured while the car sat at
            // the world origin. For example, renderers spanning x from -1 to 3 give a centre x of
            // 1, so the car sits at local x -1.
            loaded_car.transform.localPosition = new Vector3(-bounds.center.x, -bounds.center.y, -bounds.center.z);
            loaded_car.transform.localRotation = Quaternion.identity;

            // Reading materials gives per-renderer material instances, so the cubemap is set only
            // on this car's copies of any material with a _CarCube slot.
            if (CarCubemap != null)
            {
                for (int j = 0; j < renderers.Length; j++)
                {
                    Material[] m = renderers[j].materials;
                    for (int i = 0; i < m.Length; i++)
                    {
                        if (m[i].HasProperty("_CarCube"))
                            m[i].SetTexture("_CarCube", CarCubemap);
                    }
                }
            }
        }

        TopLabel.text = info.Name.ToUpper();
        BottomLabel.text = info.Description;

        onChangeCarFinish = true;
    }

    /// <summary>
    /// Both price lookups index the configured arrays by car index, so those arrays must cover
    /// every car.
    /// </summary>
    private float GetUnlockPriceDollar(int idx)
    {
        return RALVENIXDynamicConstants.CarDollarCosts[idx];
    }

    int GetUnlockPrice(int carIndex)
    {
        return RALVENIXDynamicConstants.CarCoinCosts[carIndex];
    }

    /// <summary>
    /// index selects a paint of the car on show. With enough coins the paint is bought at once with
    /// no confirmation; otherwise an OK-only notice appears.
    /// </summary>
    public void OnBuyPaintJob(int index)
    {
        VehiclePaintInfo vehiclePaintInfo = GameSettings.Instance.AllVehicle[selected_car].paints[index];

        string title = Locale.Get("dialog.title.buypaintjob");

        if (vehiclePaintInfo.UnlockPrice <= PlayerProfile.Instance.Coins)
        {
            ForPurchasePaintJob = index;

            BuyPaintJobwithMoney();
        }
        else
        {
            string txt = Locale.Get("dialog.message.nomoney");
            Dialog.Instance.ShowDialog(title, txt, eDialogButton.Ok);
        }
    }

    private void BuyPaintJobwithMoney()
    {
        // Buttons refresh only when the profile reports that the unlock succeeded.
        if (PlayerProfile.Instance.UnlockPaintJob(selected_car, ForPurchasePaintJob))
        {
            RefreshIcons();

            VehicleInfo vehicleInfo = GameSettings.Instance.AllVehicle[selected_car];

            Dictionary<string, string> eventProperties = new Dictionary<string, string>();
            eventProperties.Add("Paintjob", vehicleInfo.paints[ForPurchasePaintJob].Paint);
        }
    }

    /// <summary>
    /// With enough coins the car is bought straight away. Otherwise the analytics label is built,
    /// for example "3-" plus the name for index 2, and a Later/Buy Coins dialog opens with
    /// OnBuyCoins as its OK action.
    /// </summary>
    public void OnBuyCar()
    {
        info = GameSettings.Instance.AllVehicle[selected_car];

        string title = Locale.Get("dialog.title.buycar") + " " + info.Name.ToUpper();

        if (RALVENIXDynamicConstants.CarCoinCosts[selected_car] <= PlayerProfile.Instance.Coins)
        {
            string content = Locale.Get("dialog.message.money1") + " " + RALVENIXDynamicConstants.CarCoinCosts[selected_car] + "\n" +
                             Locale.Get("dialog.message.money2");
            BuyCarWithMoney();
        }
        else
        {
            GAstr = (selected_car + 1) + "-" + info.Name;
          
            RALVENIXAnalyticsHelper.LogEvent("Not Enough Coins - Popup Shown", GAstr);
            
            RALVENIXAnalyticsHelper.LogFirebaseEvent("not_enough_coins", "car", GAstr, "action", "shown");
            
            Dialog.Instance.ShowDialog (title, 
				"Oops, you do not have enough coins to unlock this car.", eDialogButton.Later_BuyCoins,
				OnBuyCoins);        
        }
    }

    /// <summary>
    /// OK action of the not-enough-coins dialog: it logs the choice and switches to the shop menu.
    /// </summary>
    void OnBuyCoins()
    {
        RALVENIXAnalyticsHelper.LogEvent("Not Enough Coins - Popup Buy Coins", GAstr);
        
        RALVENIXAnalyticsHelper.LogFirebaseEvent("not_enough_coins", "car", GAstr, "action", "buy");
        
        MenuLogic menuLogic = FindObjectOfType<MenuLogic>();
        // If the menu switch disables this garage, OnDisable clears the direct-garage flag;
        // writing the saved value back keeps that mode for the return.
        bool wasDirectGarage = RALVENIXHelper.IsDirectGarage;
        menuLogic.OnShowMenu(menuLogic.shopMenu);
        RALVENIXHelper.IsDirectGarage = wasDirectGarage;
    }

    private void BuyCarWithMoney()
    {
        if (PlayerProfile.Instance.UnlockCar(selected_car, true, true))
        {
            RefreshIcons();
        }
    }

	/// <summary>
	/// Store purchase of the car on show. Without a network it shows the no-network notice and
	/// returns before any logging or purchase.
	/// </summary>
	public void BuyCarWithRealMoney ()
	{
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            RALVENIXHelper.NoNetwork();
            return;
        }

        RALVENIXAnalyticsHelper.LogEvent (string.Format ("Get Car {0}-{1}", 
					selected_car + 1, GameSettings.Instance.AllVehicle [selected_car].Name), "Source", "Garage");
        
        RALVENIXAnalyticsHelper.LogFirebaseEvent ("car_get",
            "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
            "session", RALVENIXHelper.SessionCount,
            "gameplays", RALVENIXHelper.LaunchCount,
            "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[1],
            "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[3],
            "source", "garage",
            "product_id", "com.ralnovan.rhcc.car" + (selected_car + 1),
			"iap_price", RALVENIXHelper.GetStorePrice(InAppManager.Instance.Skus, "com.ralnovan.rhcc.car" + (selected_car + 1)) + string.Empty
        );

        // Product id is "com.ralnovan.rhcc.car" plus the 1-based car number, e.g. index 2 gives
        // "...car3".
        InAppManager.Instance.PurchaseProduct("com.ralnovan.rhcc.car" + (selected_car + 1), false,
            (PurchaseResponse r) =>
            {
                // The callback first hides the waiting message, then handles the result.
                RALVENIXHelper.HideWaitMessage();
                CarPurchaseHandler(r);
            }
        );
    }

    /// <summary>
    /// Success and already-owned both unlock the car that selected_car points at when the response
    /// arrives. A user cancel does nothing, and every other result shows a purchase error alert.
    /// </summary>
    void CarPurchaseHandler(PurchaseResponse r)
    {
        switch (r)
        {
            case PurchaseResponse.RESULT_OK:
            case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
                {
                    PlayerProfile.Instance.UnlockCar(selected_car, false, true);
                    RefreshIcons();

                    RALVENIXAnalyticsHelper.LogEvent (string.Format ("Buy Car {0}-{1}", selected_car + 1, GameSettings.Instance.AllVehicle [selected_car].Name), "Gameplays", RALVENIXHelper.LevelLaunchCount.ToString ());
                    RALVENIXAnalyticsHelper.LogEvent (string.Format ("Buy Car {0}-{1}", selected_car + 1, GameSettings.Instance.AllVehicle [selected_car].Name), "Source", "Garage");
                    RALVENIXAnalyticsHelper.LogEvent (string.Format ("Buy Car {0}-{1}", selected_car + 1, GameSettings.Instance.AllVehicle [selected_car].Name), RALVENIXHelper.SessionCount.ToString (), RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH.ToString ());
                    
                    
                    RALVENIXAnalyticsHelper.LogFirebaseEvent ("car_buy",
                        "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
                        "session", RALVENIXHelper.SessionCount,
                        "gameplays", RALVENIXHelper.LaunchCount,
                        "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[1],
                        "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[3],
                        "source", "garage",
                        "product_id", "com.ralnovan.rhcc.car" + (selected_car + 1),
						"iap_price", RALVENIXHelper.GetStorePrice(InAppManager.Instance.Skus, "com.ralnovan.rhcc.car" + (selected_car + 1)) + string.Empty
                    );
                    break;
                }

            case PurchaseResponse.RESULT_USER_CANCEL:
                break;

            default:
                {
                    RALVENIXHelper.ShowAlert(
                        Locale.Get("dialog.title.Purchaseerror"),
                        Locale.Get("dialog.message.Purchaseerror")
                    );
                    break;
                }
        }
    }

    void Start()
    {
        // Opens on the player's saved car; ChangeCar fills in info and textureChanger, which paint
        // handling needs.
        selected_car = PlayerProfile.Instance.PlayerVehicleIndex;
        onChangeCarFinish = false;
        StartCoroutine(ChangeCar(selected_car, true));

        // These shader keywords are set globally, for every material in the scene.
        Shader.EnableKeyword("SIMPLE_OFF");
        Shader.DisableKeyword("SIMPLE_ON");
        
        coins = PlayerProfile.Instance.Coins;
        Coins.text = string.Format ("{0}", coins);
        CoinsAnimator = Coins.gameObject.GetComponent<Animator>();
    }

    public void OnBack()
    {
        PlayerProfile.Instance.Save();
    }

    public void OnStart()
    {
        starting = true;
    }

    /// <summary>
    /// dir is added to the index, which wraps: with six cars, 5 plus 1 gives 0 and 0 minus 1 gives
    /// 5. Input is ignored after OnStart or while a previous ChangeCar is still running.
    /// </summary>
    public void OnChangeCar(int dir)
    {
        if (starting) return;

        if (onChangeCarFinish)
        {
            selected_car += dir;

            if (selected_car >= GameSettings.Instance.AllVehicle.Length)
            {
                selected_car = 0;
            }
            else if (selected_car < 0)
            {
                selected_car = GameSettings.Instance.AllVehicle.Length - 1;
            }

            // Decal sprites change right away, before the coroutine loads the new model.
            RefreshDecalButtons();

            onChangeCarFinish = false;
            StartCoroutine(ChangeCar(selected_car, true));

        	RALVENIXAnalyticsHelper.LogFirebaseEvent ("car_view",
				"chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA) [1],
				"level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA) [3],
				"car_no", selected_car + 1,
				"car_name", GameSettings.Instance.AllVehicle [selected_car].Name,
				"source_garage", "garage"
			);
        }
    }
    
    #region Change paint decals by car
    
    /// <summary>
    /// Picks the decal set matching selected_car; an index above 5 leaves the current sprites in
    /// place.
    /// </summary>
    void RefreshDecalButtons()
    {
	    switch (selected_car)
	    {
		    case 0:
			    UpdateDecalButtons(Car0Decals);
			    break;
		    case 1:
			    UpdateDecalButtons(Car1Decals);
			    break;
		    case 2:
			    UpdateDecalButtons(Car2Decals);
			    break;    
		    case 3:
			    UpdateDecalButtons(Car3Decals);
			    break;
		    case 4:
			    UpdateDecalButtons(Car4Decals);
			    break;
		    case 5:
			    UpdateDecalButtons(Car5Decals);
			    break;
		    default:
			    break;
	    }
    }
    
    void UpdateDecalButtons(Sprite[] carDecals)
    {
	    for (int i = 0; i < Paint.Length; i++)
	    {
		    Paint[i].gameObject.GetComponent<Image>().sprite = carDecals[i];
	    }
    }
    
    #endregion
   

    

    /// <summary>
    /// The texture is always applied, but only an unlocked paint is saved as the car's last paint
    /// and marked as painted. With index 3 locked, paint 3 shows on the car, no button is marked
    /// and the saved choice stays.
    /// </summary>
    public void OnChangePaint(int index)
    {
        if (!Paint[index].Locked)
        {
            PlayerProfile.Instance.LastPainted[PlayerProfile.Instance.PlayerVehicleIndex] = index;
        }

        for (int i = 0; i < Paint.Length; i++)
        {

            Paint[i].Painted = false;

            if (!Paint[i].Locked)
            {
                Paint[i].Painted = (i == index);
            }

        }

        textureChanger.SetTexture(info.paints[index].Paint);
    }

    /// <summary>
    /// Sets the combo price text, store price first, and the button states from the profile's
    /// vehicle. It also syncs selected_car with that vehicle before the decals refresh.
    /// </summary>
    void OnEnable()
    {
        comboCost.text = "$" + RALVENIXDynamicConstants.ComboDollarCost;

        if (InAppManager.Instance.Skus != null)
        {

            var storePrice =
                RALVENIXHelper.GetStorePrice(InAppManager.Instance.Skus, "com.ralnovan.rhcc.combo");

            comboCost.text = !string.IsNullOrEmpty(storePrice) ? storePrice : "$ " + RALVENIXDynamicConstants.ComboDollarCost;

        }
    
        comboButton.SetActive(!PlayerProfile.Instance.ComboPurchased);
        SelectButton.gameObject.SetActive(RALVENIXHelper.IsDirectGarage);
        bool carUnlocked = PlayerProfile.Instance.IsCarUnlocked(PlayerProfile.Instance.PlayerVehicleIndex);
        Next.gameObject.SetActive(!RALVENIXHelper.IsDirectGarage && carUnlocked);
        BuyWithCoins.gameObject.SetActive(!carUnlocked);
        Unlock.gameObject.SetActive(!carUnlocked);
        
        selected_car = PlayerProfile.Instance.PlayerVehicleIndex;
        RefreshDecalButtons();

        // The first-open event is logged only once, guarded by this stored flag.
        if (RALVENIXDynamicConstants.GarageOpenedFirstTime == 0)
        {
            RALVENIXDynamicConstants.GarageOpenedFirstTime = 1;
            
            RALVENIXAnalyticsHelper.LogFirebaseEvent("ftue_open_garage", "tap", "tap");
        }
    }

    /// <summary>
    /// Store purchase of the combo pack; offline it shows the no-network notice and stops.
    /// </summary>
    public void OnBuyCombo()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            RALVENIXHelper.NoNetwork();
            return;
        }
        
        RALVENIXAnalyticsHelper.LogEvent ("Get IAP All Cars + No Ads", "Source","Garage");
        
        RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_get",
            "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
            "session", RALVENIXHelper.SessionCount,
            "gameplays", RALVENIXHelper.LaunchCount,
            "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[1],
            "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[3],
            "source", "garage",
            "product_id", "com.ralnovan.rhcc.combo",
            "iap_price", comboCost.text,
            "iap_name", "musthave"
        );
        InAppManager.Instance.PurchaseProduct("com.ralnovan.rhcc.combo", false,
            (PurchaseResponse r) =>
            {
                RALVENIXHelper.HideWaitMessage();
                ComboPurchaseHandler(r);
                // Refreshing after the handler hides the combo button once the purchase is
                // recorded.
                RefreshIcons();
            }
        );
    }

    /// <summary>
    /// On success or already-owned, ads are switched off and removed, cars 0 to 5 are unlocked, the
    /// combo is marked as bought and the profile is saved before logging.
    /// </summary>
    public void ComboPurchaseHandler(PurchaseResponse r)
    {
        switch (r)
        {
            case PurchaseResponse.RESULT_OK:
            case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
                {
                    PlayerProfile.Instance.ShowAds = 0;
                    
                    RALVENIXAdHelper.DestroyAds();

                    for (int i = 0; i < 6; i++)
                    {
                        PlayerProfile.Instance.UnlockCar(i, false, true);
                    }

                    PlayerProfile.Instance.ComboPurchased = true;

                    PlayerProfile.Instance.Save();

                    RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Current level played", RALVENIXHelper.GetChapterStringGA(GameSettings.Instance.lastEventForGA));
                    RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Source", "Garage");
                    RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Gameplays", RALVENIXHelper.LaunchCount.ToString());
                    RALVENIXAnalyticsHelper.LogEvent("Buy IAP All Cars + No Ads", "Session", RALVENIXHelper.SessionCount.ToString());
                    
                    RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_buy",
                        "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
                        "session", RALVENIXHelper.SessionCount,
                        "gameplays", RALVENIXHelper.LaunchCount,
                        "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[1],
                        "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[3],
                        "source", "garage",
                        "product_id", "com.ralnovan.rhcc.combo",
                        "iap_price", comboCost.text,
                        "iap_name", "musthave"
                    );
                    break;
                }

            case PurchaseResponse.RESULT_USER_CANCEL:
                break;

            default:
                {
                    RALVENIXHelper.ShowAlert(
                        Locale.Get("dialog.title.Purchaseerror"),
                        Locale.Get("dialog.message.Purchaseerror")
                    );
                    break;
                }
        }

        RALVENIXHelper.HideWaitMessage();
    }
    
    /// <summary>
    /// Only logs events; the extra event is sent when the combo was bought.
    /// </summary>
    public void OnSelectCar()
    {
	    RALVENIXAnalyticsHelper.LogFirebaseEvent ("car_select",
		    "days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
		    "session", RALVENIXHelper.SessionCount,
		    "gameplays", RALVENIXHelper.LaunchCount,
		    "chapter_name", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[1],
		    "level_played", RALVENIXHelper.GetChapterStringFirebase (GameSettings.Instance.lastEventForGA)[3],
		    "source", "garage",
		    "car_no", selected_car + 1,
		    "car_name", GameSettings.Instance.AllVehicle [selected_car].Name.FormatForFirebase()
	    );
	    
	    if (PlayerProfile.Instance.ComboPurchased)
	    {
		    RALVENIXAnalyticsHelper.LogFirebaseEvent ("iap_car_used", 
			    (selected_car + 1).ToString(), 
			    GameSettings.Instance.AllVehicle [selected_car].Name.FormatForFirebase()
		    );
	    }
    }

    void OnDisable()
    {
        // The direct-garage mode ends every time the garage is hidden.
        RALVENIXHelper.IsDirectGarage = false;
    }
    
    /// <summary>
    /// Polls the profile each frame; on any change the text updates and the "Change" animation
    /// restarts from its first frame.
    /// </summary>
    void Update()
    {
	    if(coins != PlayerProfile.Instance.Coins)
	    {
		    coins = PlayerProfile.Instance.Coins;
		    Coins.text = string.Format ("{0}", coins);
		    CoinsAnimator.Play("Change", -1, 0);
	    }
    }

}
