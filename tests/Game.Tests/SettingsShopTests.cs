/*
 * Exercises the settings screens, the garage and the shop by loading the example's menu or race
 * scenes, tapping controls by their hierarchy paths and then reading the PlayerProfile,
 * PlayerPrefs, device-alert and billing state that the handlers change. Every test starts from
 * TestGame.Reset, so no profile, prefs or cached statics carry over from an earlier test. The
 * billing tests set three things before tapping: GoogleIAB.TestPaid decides whether a purchase
 * succeeds, Application.internetReachability decides whether the store is reached, and StoreSkus
 * supplies the store's price list. Options screens need one engine step after opening before their
 * components are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Settings (Options, PausePanel), the garage and the shop, run from the example's scenes.
public class SettingsShopTests
{
	/// <summary>The menu scene on a fresh game, on its main menu.</summary>
	static MenuLogic Menu()
	{
		// The reset comes first so the menu scene starts on cleared prefs and a dropped profile
		// singleton.
		TestGame.Reset();
		MenuLogic m = TestGame.Menu();
		// Stops here if the scene's start did not land on the main menu, so later failures are not
		// blamed on the taps.
		Assert.True(Scenes.MenuReached());
		return m;
	}

	/// <summary>
	/// This re-reads Instance on every use, so after ForgetProfile it returns the profile reloaded
	/// from prefs rather than a stale reference.
	/// </summary>
	static PlayerProfile P { get { return PlayerProfile.Instance; } }

	/// <summary>
	/// The condition is never true, so this just runs 0.2 seconds of frames. The garage's labels
	/// and state are read only after that.
	/// </summary>
	static void Frames() { Scenes.StepUntil(() => false, 0.2f); }

	/// <summary>
	/// Each argument is "id price", split on the single space.
	/// </summary>
	static void StoreSkus(params string[] idAndPrice)
	{
		// For example, "car2 $1.29" becomes the product id prefix plus "car2", with price "$1.29"
		// and currency USD, which the garage later shows as "USD $1.29". An argument without a
		// space throws on s[1].
		GoogleIAB.TestSkus = idAndPrice.Select(s => s.Split(' ')).Select(s => new GoogleSkuInfo { productId = "com.ralnovan.rhcc." + s[0], price = s[1], priceCurrencyCode = "USD" }).ToList();
		// This must follow the TestSkus assignment so that the manager picks up the new list
		// before the garage or shop reads prices.
		InAppManager.Instance.Init(ref Shop.SkusAndroid);
	}

	[Fact]
	public void SettingsHandlersWriteTheProfileAndResetRestoresIt()
	{
		MenuLogic m = Menu();
		Scenes.Tap("Canvas/MainMenu/Settings");
		// One step lets the opened options panel run before its Options component and labels are
		// read.
		EngineHost.Step();
		Options o = m.OptionsMenu.GetComponent<Options>();
		var seen = new List<string>();
		// Four taps of the scheme button walk the cycle from the default. Each entry pairs the
		// profile's type with the description label, so a label that lags behind the type fails.
		for (int i = 0; i < 4; i++)
		{
			Scenes.Tap("Canvas/OptionsMenu/ControlsTab/ControlScheme");
			seen.Add(P.InputType + ":" + o.CtrlDescription.text);
		}
		Assert.Equal(new[] { "TouchAutoGas:" + Locale.Get("TouchAutoGas"), "GyroTouchGas:" + Locale.Get("GyroTouchGas"),
			"GyroAutoGas:" + Locale.Get("GyroAutoGas"), "TouchAll:" + Locale.Get("TouchAll") }, seen);
		// The fourth tap lands back on TouchAll, which shows the manual-touch picture and hides
		// the tilt one.
		Assert.True(o.ControlScheme.transform.Find("TouchManual").gameObject.activeSelf);
		Assert.False(o.ControlScheme.transform.Find("TiltAuto").gameObject.activeSelf);

		// The metric switch is inverted (1 = km/h); tilt, brake assist and volumes go straight in.
		o.MetricSystemSwitch.value = 1;
		o.TiltScreenSwitch.value = 1;
		// The sensitivity slider is what ends up in BrakeOnSteer, as the reload check below shows.
		o.TiltScreenSensitivitySlider.value = 3;
		o.MusicSlider.value = 0.25f;
		Assert.Equal(Locale.Get("kmh"), o.RMSliderButtonText.text);
		Assert.Equal(Locale.Get("YES"), o.TSSliderButtonText.text);
		Scenes.Tap("Canvas/OptionsMenu/Back");
		Assert.Equal(m.MainMenu, m.CurrentMenu);

		// Back saved them: a fresh profile loads what the handlers wrote.
		TestGame.ForgetProfile();
		// After the singleton is dropped, these values can only come from prefs, which proves that
		// Back saved them.
		Assert.False(P.ImperialUnits);
		Assert.True(P.ScreenTilt);
		Assert.Equal(3, P.BrakeOnSteer);
		Assert.Equal(0.25f, P.MusicVolume);
		Assert.Equal("23 km/h", P.GetSpeed(6.5f));

		Scenes.Tap("Canvas/MainMenu/Settings");
		EngineHost.Step();
		Scenes.Tap("Canvas/OptionsMenu/ControlsTab/ControlScheme");
		Scenes.Tap("Canvas/OptionsMenu/Reset");
		// Reset restores TouchAll even though the scheme was moved off it one tap earlier.
		Assert.Equal(InputType.TouchAll, P.InputType);
		Assert.True(P.ImperialUnits && !P.ScreenTilt);
		Assert.Equal(Locale.Get("mph"), o.RMSliderButtonText.text);
		Assert.Equal(Locale.Get("NO"), o.TSSliderButtonText.text);
		// Reset also moves the sliders back to 1 and 0.8, and the brake setting follows the
		// sensitivity slider back to 1.
		Assert.Equal(new[] { 1f, 0.8f }, new[] { o.TiltScreenSensitivitySlider.value, o.MusicSlider.value });
		Assert.Equal(1, P.BrakeOnSteer);
	}

	[Fact]
	public void SteeringAndGasButtonsChangeOnlyTheirHalfOfTheScheme()
	{
		MenuLogic m = Menu();
		Scenes.Tap("Canvas/MainMenu/Settings");
		EngineHost.Step();
		var seen = new List<InputType>();
		// The scheme button cycles the touch and tilt types and leads from a wheel type back to TouchAll.
		foreach (string b in new[] { "Wheel", "AutoGas", "Tilt", "ManualGas", "Tilt", "Arrows", "AutoGas", "ManualGas", "Wheel", "ControlScheme" })
		{
			Scenes.Tap("Canvas/OptionsMenu/ControlsTab/" + b);
			seen.Add(P.InputType);
		}
		// Traced from TouchAll, the steering buttons change only the steering half and the gas
		// buttons only the gas half. Wheel gives WheelTouchGas, AutoGas gives WheelAutoGas, Tilt
		// gives GyroAutoGas and ManualGas gives GyroTouchGas. A second Tilt changes nothing, and
		// Arrows then leads back to TouchAll.
		Assert.Equal(new[] { InputType.WheelTouchGas, InputType.WheelAutoGas, InputType.GyroAutoGas, InputType.GyroTouchGas,
			InputType.GyroTouchGas, InputType.TouchAll, InputType.TouchAutoGas, InputType.TouchAll, InputType.WheelTouchGas, InputType.TouchAll }, seen);

		// Flip is a toggle the profile keeps.
		Options o = m.OptionsMenu.GetComponent<Options>();
		// Setting isOn fires the toggle's change handler, just as a tap would.
		o.chkFlip.isOn = true;
		Assert.True(P.FlipControls);
		// The -1 default fails the check if the key is absent, so the scheme buttons saved to
		// prefs without Back being pressed.
		Assert.Equal(InputType.TouchAll, (InputType)P31Prefs.getInt("InputType", -1));
	}

	[Fact]
	public void OptionsTabsPrivacyPolicyAndAchievements()
	{
		MenuLogic m = Menu();
		Scenes.Tap("Canvas/MainMenu/Settings");
		EngineHost.Step();
		Options o = m.OptionsMenu.GetComponent<Options>();
		Scenes.Tap("Canvas/OptionsMenu/HelpTabButton");
		// The two tabs are exclusive, so showing one hides the other.
		Assert.True(o.helpTab.activeSelf && !o.controlsTab.activeSelf);
		Scenes.Tap("Canvas/OptionsMenu/ControlsTabButton");
		Assert.True(!o.helpTab.activeSelf && o.controlsTab.activeSelf);

		// The policy opens only online; offline it is the no-network alert.
		Scenes.Tap("Canvas/OptionsMenu/PrivacyPolicy");
		Assert.Single(EngineHost.OpenedUrls);
		Application.internetReachability = NetworkReachability.NotReachable;
		Scenes.Tap("Canvas/OptionsMenu/PrivacyPolicy");
		// The count is still one, so the offline tap opened nothing.
		Assert.Single(EngineHost.OpenedUrls);
		// The alert is answered so that the following taps start with no alert open.
		Assert.Equal("No Internet connection", TestGame.AnswerAlert());

		// The Back key saves and goes back to the main menu.
		o.sfxSlider.value = 0.3f;
		// The key press is handled on the next frame, hence the step before the checks.
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
		// With a default of 0, only a saved value reads as 0.3.
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("SFXVolume", 0));
		Assert.Same(m.MainMenu, m.CurrentMenu);
		Assert.False(m.OptionsMenu.activeSelf);

		// Back from the achievements screen closes the options too.
		Scenes.Tap("Canvas/MainMenu/Settings");
		EngineHost.Step();
		Scenes.Tap("Canvas/OptionsMenu/PlayServices");
		// The PlayServices button signs in first, then opens the achievements view exactly once.
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, Social.AchievementsUIShown);
		// Signed in, an achievement's progress goes straight to the service.
		SocialHelper.Instance.ReportAchievementProgress("ACHIEVEMENT_ID_1", 100.0);
		Assert.Equal(100.0, Social.ReportedProgress["ACHIEVEMENT_ID_1"]);
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.False(m.OptionsMenu.activeSelf);
	}

	[Fact]
	public void PausePanelSlidersSetVolumesAndTheCarsBrakeAssist()
	{
		TestGame.Reset();
		// This is set before the race loads, so the pause slider's starting value must come from
		// the profile.
		P.BrakeOnSteer = 2;
		// One second is run instead of the full countdown, which is enough to reach the HUD.
		GameLogic g = TestGame.StartFreeRide(1f);
		Scenes.Tap("Canvas/HUD/Pause");
		PausePanel p = g.PausePanel.GetComponent<PausePanel>();
		Assert.Equal(2f, p.steeringBrake.value);
		p.steeringBrake.value = 3;
		p.sfxSlider.value = 0.3f;
		p.MusicSlider.value = 0.6f;
		Assert.Equal(3, P.BrakeOnSteer);
		// The car takes the setting times 0.66, so 3 becomes 1.98. The float product is compared
		// to three decimal places.
		Assert.Equal(3 * 0.66f, g.PlayerVehicle.GetComponent<CarControl>().BrakeOnSteer, 3);
		Assert.Equal(new[] { 0.3f, 0.6f }, new[] { P.SFXVolume, P.MusicVolume });

		// The race's options panel shares the setting: turned off there, the pause slider shows it.
		Scenes.Tap("Canvas/PausePanel/Settings");
		// In a race, the options panel's sensitivity slider writes the same brake setting, and it
		// reaches the car at once.
		g.optionsPanel.GetComponent<Options>().TiltScreenSensitivitySlider.value = 0;
		Assert.Equal(0f, g.PlayerVehicle.GetComponent<CarControl>().BrakeOnSteer);
		Scenes.Tap("Canvas/OptionsCanvas/OptionsMenu/Back");
		Assert.True(g.PausePanel.gameObject.activeInHierarchy);
		// On the return to the pause panel, its slider is refreshed from the changed setting.
		Assert.Equal(0f, p.steeringBrake.value);
	}

	[Fact]
	public void BackKeyOnTheRaceOptionsSavesAndReturnsToThePausePanelThenResumes()
	{
		TestGame.Reset();
		GameLogic g = TestGame.StartFreeRide(1f);
		Scenes.Tap("Canvas/HUD/Pause");
		Scenes.Tap("Canvas/PausePanel/Settings");
		g.optionsPanel.GetComponent<Options>().sfxSlider.value = 0.3f;
		EngineHost.TapKey(KeyCode.Escape);
		// This runs 0.6 seconds rather than one step before the panel states are checked.
		EngineHost.Run(0.6f);
		Assert.False(g.optionsCanvas.activeSelf);
		Assert.True(g.PausePanel.gameObject.activeInHierarchy);
		Assert.Equal(GameState.Paused, g.GameState);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("SFXVolume", 0));

		// A second Back from the pause panel resumes the race.
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Run(0.6f);
		Assert.Equal(GameState.Racing, g.GameState);
	}

	[Fact]
	public void GarageBuysACarAndAPaintWithCoinsAndSendsTheShortToTheShop()
	{
		MenuLogic m = Menu();
		Scenes.Tap("Canvas/MainMenu/Garage");
		Frames();
		Garage g = m.GarageMenu.GetComponent<Garage>();
		Scenes.Tap("Canvas/GarageMenu/NextCar");
		Frames();
		// Index 1 is the second car, reached by one NextCar from the first, hence "2/6".
		int cost = RALVENIXDynamicConstants.CarCoinCosts[1];
		VehiclePaintInfo[] paints = GameSettings.Instance.AllVehicle[1].paints;
		Assert.Equal("2/6", g.carNum.text);
		Assert.Equal(cost.ToString(), g.LockText.text);
		// On a locked car, the coin button shows and every paint but the first is locked.
		Assert.True(g.BuyWithCoins.gameObject.activeSelf && g.Paint.Skip(1).All(b => b.Locked));

		// Short of coins: the dialog's Buy Coins opens the shop.
		P.Coins = cost - 1;
		Scenes.Tap("Canvas/GarageMenu/BuyWithCoins");
		Assert.True(Dialog.Instance.DialogPanel.gameObject.activeSelf);
		// OK here is the dialog's Buy Coins action, which switches to the shop.
		Scenes.Tap("Canvas/Dialog/OK");
		Assert.Equal(m.shopMenu, m.CurrentMenu);
		Assert.True(m.shopMenu.activeInHierarchy);
		Assert.False(P.IsCarUnlocked(1));
		// Going back returns to the garage on the same car.
		m.OnBackMenu();

		// This covers the car and paint 1 with one coin left over, so both purchases below end at
		// 1 coin.
		P.Coins = cost + paints[1].UnlockPrice + 1;
		Scenes.Tap("Canvas/GarageMenu/BuyWithCoins");
		Assert.True(P.IsCarUnlocked(1));
		Assert.False(g.BuyWithCoins.gameObject.activeSelf);
		// Owning the car reveals paint 1's buy button, while the paint itself stays locked.
		Assert.True(g.BuyButtons[1].gameObject.activeSelf && g.Paint[1].Locked);
		Scenes.Tap("Canvas/GarageMenu/Paint1/BuyPaint1");
		Assert.Equal(1, P.Coins);
		Assert.False(g.Paint[1].Locked || g.BuyButtons[1].gameObject.activeSelf);
		// The coin label is checked only after frames have run.
		Frames();
		Assert.Equal("1", g.Coins.text);

		// A paint the coins do not cover: a notice, nothing bought.
		Scenes.Tap("Canvas/GarageMenu/Paint2/BuyPaint2");
		// The notice shows the localized no-money message in upper case.
		Assert.Equal(Locale.Get("dialog.message.nomoney").ToUpper(), Dialog.Instance.Message.text);
		Assert.True(g.Paint[2].Locked);
		Assert.Equal(1, P.Coins);
	}

	[Fact]
	public void GaragePaintsPreviewLockedAndKeepOnlyOwned()
	{
		MenuLogic m = Menu();
		Scenes.Tap("Canvas/MainMenu/Garage");
		Frames();
		Garage g = m.GarageMenu.GetComponent<Garage>();
		Scenes.Tap("Canvas/GarageMenu/Paint0");
		// Tapping a locked paint previews it without saving, so LastPainted for car 0 stays 0.
		Scenes.Tap("Canvas/GarageMenu/Paint2");
		Assert.Equal(0, P.LastPainted[0]);
		Assert.True(g.Paint[2].Locked && g.Paint[2].unavailable.gameObject.activeSelf && g.Paint[2].priceLabel.gameObject.activeSelf);
		// While a locked paint is previewed, no button is marked Painted.
		Assert.DoesNotContain(g.Paint, b => b.Painted);
		P.Coins = 100000;
		Scenes.Tap("Canvas/GarageMenu/Paint2/BuyPaint2");
		Scenes.Tap("Canvas/GarageMenu/Paint2");
		// Once bought, tapping the paint selects it and saves it for car 0.
		Assert.Equal(2, P.LastPainted[0]);
		// Of the four paint buttons, only the chosen one is marked Painted.
		Assert.Equal(new[] { false, false, true, false }, g.Paint.Select(b => b.Painted));

		// The chosen paint's (placeholder) texture is on the car's body, in the garage and in the race.
		string paint = GameSettings.Instance.AllVehicle[0].paints[2].Paint;
		// The garage's body renderer shows the chosen paint's texture, matched by name.
		Assert.Equal(paint, BodyTexture(UnityEngine.Object.FindObjectOfType<TextureChanger>()));
		// The race car's body carries the same texture, so the choice survives into the race
		// scene.
		Assert.Equal(paint, BodyTexture(TestGame.StartFreeRide().PlayerVehicle.GetComponentInChildren<TextureChanger>()));
	}

	static string BodyTexture(TextureChanger body) { return body.GetComponent<Renderer>().material.mainTexture.name; }

	[Fact]
	public void GarageWrapsAndPricesCarsFromSettingsOrTheStore()
	{
		MenuLogic m = Menu();
		// These are per-car dollar prices by index, read by the garage when no store price
		// applies.
		RALVENIXDynamicConstants.CarDollarCosts = new[] { 0f, 1.49f, 1.99f, 1.99f, 2.99f, 3.49f };
		Scenes.Tap("Canvas/MainMenu/Garage");
		Frames();
		Garage g = m.GarageMenu.GetComponent<Garage>();
		// PrevCar from the first car wraps to the last, which is index 5 and "6/6".
		Scenes.Tap("Canvas/GarageMenu/PrevCar");
		Frames();
		Assert.Equal("6/6", g.carNum.text);
		Assert.Equal(5, P.PlayerVehicleIndex);
		Assert.Equal("$ 3.49", g.DollarPrice.text);
		Assert.Equal(GameSettings.Instance.AllVehicle[5].Name.ToUpper(), g.TopLabel.text);

		// With the store's list its price wins; a car it does not list keeps the settings' price.
		StoreSkus("car1 $0.10", "car2 $1.29");
		Scenes.Tap("Canvas/GarageMenu/NextCar");
		Frames();
		// NextCar from the last car wraps to the first. The first car shows "$ 0" from settings
		// even though the store lists car1.
		Assert.Equal("1/6", g.carNum.text);
		Assert.Equal("$ 0", g.DollarPrice.text);
		Scenes.Tap("Canvas/GarageMenu/NextCar");
		Frames();
		// The second car is listed as car2, so the store's currency code and price are shown.
		Assert.Equal("USD $1.29", g.DollarPrice.text);
		Scenes.Tap("Canvas/GarageMenu/NextCar");
		Frames();
		// car3 is not in the store list, so the third car keeps the settings price.
		Assert.Equal("$ 1.99", g.DollarPrice.text);

		// Reopened from a career stage on the locked car just browsed to, the garage shows no Next.
		m.OnBackMenu();
		Scenes.Tap("Canvas/MainMenu/Career");
		Scenes.Tap("Canvas/CareerMenu/Stages/Stage1");
		Assert.Same(m.GarageMenu, m.CurrentMenu);
		Assert.False(g.Next.gameObject.activeSelf);
	}

	[Fact]
	public void GarageBillingUnlocksOnlyWhatIsPaidAndNeedsANetwork()
	{
		MenuLogic m = Menu();
		// Index 2 opens the garage on the third car, whose product id ends in car3.
		P.PlayerVehicleIndex = 2;
		Scenes.Tap("Canvas/MainMenu/Garage");
		Frames();
		Scenes.Tap("Canvas/GarageMenu/Unlock");
		// Unpaid purchases end in the purchase-error alert and unlock nothing.
		Assert.Equal(Locale.Get("dialog.title.Purchaseerror"), TestGame.AnswerAlert());
		Scenes.Tap("Canvas/GarageMenu/Combo");
		Assert.Equal(Locale.Get("dialog.title.Purchaseerror"), TestGame.AnswerAlert());
		Assert.False(P.IsCarUnlocked(2) || P.ComboPurchased);

		Application.internetReachability = NetworkReachability.NotReachable;
		// Paid but offline, the network check comes first and nothing becomes owned.
		GoogleIAB.TestPaid = true;
		Scenes.Tap("Canvas/GarageMenu/Unlock");
		Assert.Equal("No Internet connection", TestGame.AnswerAlert());
		Assert.Empty(GoogleIAB.Owned);

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Tap("Canvas/GarageMenu/Unlock");
		Assert.Null(EtceteraAndroid.CurrentAlert);
		// A paid purchase on the network buys only the current car's product and shows no alert.
		Assert.Equal("com.ralnovan.rhcc.car3", GoogleIAB.Owned.Single().productId);
		Assert.True(P.IsCarUnlocked(2));
		Assert.False(P.IsCarUnlocked(3));
		Garage g = m.GarageMenu.GetComponent<Garage>();
		Assert.False(g.Unlock.gameObject.activeSelf);

		// The paid combo unlocks every car and hides its button.
		Scenes.Tap("Canvas/GarageMenu/Combo");
		Assert.True(P.ComboPurchased && P.IsCarUnlocked(5));
		Assert.False(g.comboButton.activeSelf);
	}

	[Fact]
	public void ShopShowsPricesAndItemsInTheStoreOrder()
	{
		MenuLogic m = Menu();
		RALVENIXDynamicConstants.Coinpack2Value = 12000;
		// Each key maps a store item to its position, and the panel children follow these numbers.
		RALVENIXDynamicConstants.StoreOrderJSON = "{\"coinpack3\": 1, \"coinpack1\": 3, \"combo\": 2}";
		Scenes.Tap("Canvas/Header/ShopButton");
		Shop s = m.shopMenu.GetComponent<Shop>();
		// The coin value is shown on one line and the word COINS on the next.
		Assert.Equal("12000\nCOINS", s.coinPack2Value.text);
		Assert.Equal("$ " + RALVENIXDynamicConstants.Coinpack3DollarCost, s.coinPack3DollarCost.text);
		Assert.Equal("$ " + RALVENIXDynamicConstants.ComboDollarCost, s.comboDollarCost.text);
		Assert.False(s.CurrencyPanel.gameObject.activeSelf);
		Transform panel = s.storeItemsPanel.transform;
		Assert.Equal(new[] { "storeItem_coinpack3", "storeItem_combo", "storeItem_coinpack1" },
			Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).name));
		// An item without a position is detached from the panel.
		Assert.Null(s.storeItems[3].transform.parent);

		// Reopened with the store's list: its prices.
		s.OnBack();
		StoreSkus("coinpack3 $4.99", "removeads $2.49");
		Scenes.Tap("Canvas/Header/ShopButton");
		Assert.Equal("USD $4.99", s.coinPack3DollarCost.text);
		Assert.Equal("USD $2.49", s.removeAdsDollarCost.text);
	}

	[Fact]
	public void ShopBuysOnlyWhenPaidNeedsANetworkAndGivesFreeCoins()
	{
		MenuLogic m = Menu();
		Scenes.Tap("Canvas/Header/ShopButton");
		Shop s = m.shopMenu.GetComponent<Shop>();
		string[] items = { "coinpack1", "removeads", "combo" };
		int coins = P.Coins;
		// Unpaid: each item's handler shows the purchase error and grants nothing.
		foreach (string item in items)
		{
			Scenes.Tap("Canvas/Shop/StoreItems/storeItem_" + item + "/Buy");
			Assert.Equal(Locale.Get("dialog.title.Purchaseerror"), TestGame.AnswerAlert());
		}
		Assert.False(EtceteraAndroid.IsProgressDialogShowing);
		// The tuple checks, in one assertion, that ads are still on, there is no combo, the second
		// car is still locked and coins are unchanged.
		Assert.Equal((1, false, false, coins), (P.ShowAds, P.ComboPurchased, P.IsCarUnlocked(1), P.Coins));

		// Offline nothing reaches the store, whatever the item.
		GoogleIAB.TestPaid = true;
		Application.internetReachability = NetworkReachability.NotReachable;
		foreach (string item in items)
		{
			Scenes.Tap("Canvas/Shop/StoreItems/storeItem_" + item + "/Buy");
			Assert.Equal("No Internet connection", TestGame.AnswerAlert());
		}
		Assert.Empty(GoogleIAB.Owned);
		Assert.Equal(1, P.ShowAds);

		// Paid: a coin pack is bought, consumed and its coins paid.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Tap("Canvas/Shop/StoreItems/storeItem_coinpack1/Buy");
		Assert.Equal(coins + RALVENIXDynamicConstants.Coinpack1Value, P.Coins);
		// The coin pack is consumed, so nothing stays owned after its coins are paid.
		Assert.Empty(GoogleIAB.Owned);
		Scenes.Tap("Canvas/Shop/StoreItems/storeItem_removeads/Buy");
		Assert.Equal(0, P.ShowAds);
		Assert.Equal("Purchased", s.removeAdsDollarCost.text);
		Assert.False(s.raButton.interactable);
		// Buying remove-ads disables only its own button, and the combo stays buyable.
		Assert.True(s.comboButton.interactable);
		// The combo unlocks every car and removes ads by itself too.
		P.ShowAds = 1;
		Scenes.Tap("Canvas/Shop/StoreItems/storeItem_combo/Buy");
		Assert.Null(EtceteraAndroid.CurrentAlert);
		Assert.True(P.ComboPurchased && P.ShowAds == 0);
		Assert.All(Enumerable.Range(0, 6), i => Assert.True(P.IsCarUnlocked(i)));
		Assert.Equal("Purchased", s.comboDollarCost.text);

		coins = P.Coins;
		Scenes.Tap("Canvas/Shop/FreeCoins/Get");
		// Free coins pay 2500, and the first item's prize label shows the same amount.
		Assert.Equal(coins + 2500, P.Coins);
		Assert.Equal("2500", s.Items[0].PrizeLabel.text);
	}
}
