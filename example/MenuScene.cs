// The host's part, MenuScene: the main menu and its screens (career, quick race, free drive, garage,
// options, credits, language, also-play, shop, popups, dialog) as the scene file lays them out.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class Scenes
{
	/// <summary>Quick-race leagues (scene data): 8, 12 and 11 races, as many as the reward tables hold.</summary>
	public static QuickRaceInfo[] BeginnerLeague()
	{
		// Eight entries, matching the BLRaces count of 8. "Race 3 3", for example, becomes mode
		// Race, length 3 and 3 opponents.
		return Races("Race 3 3", "Knockout 3 3", "Race 2 3", "Jam 10 3", "ABRace 1 3", "Collector 10 3", "Race 3 4", "Knockout 4 4");
	}

	public static QuickRaceInfo[] MediumLeague()
	{
		// Twelve entries, matching the MLRaces count of 12.
		return Races("Race 3 4", "Jam 15 4", "Knockout 4 4", "ABRace 1 4", "Collector 15 4", "Race 4 4",
			"Knockout 5 5", "Jam 20 5", "Race 4 5", "Collector 20 5", "ABRace 1 5", "Race 5 5");
	}

	public static QuickRaceInfo[] ProLeague()
	{
		// Eleven entries, matching the PLRaces count of 11. Each call builds a new array.
		return Races("Race 4 5", "Knockout 5 5", "Jam 20 5", "ABRace 1 5", "Collector 20 5", "Race 5 5",
			"Knockout 5 5", "Jam 25 5", "Collector 25 5", "ABRace 1 5", "Race 6 5");
	}

	/// <summary>Each entry is "mode length opponents".</summary>
	static QuickRaceInfo[] Races(params string[] races)
	{
		var list = new QuickRaceInfo[races.Length];
		for (int i = 0; i < races.Length; i++)
		{
			// Entries are split on single spaces and need three parts. Enum.Parse throws on a name
			// that GameMode lacks, and int.Parse throws on text that is not a number.
			string[] p = races[i].Split(' ');
			list[i] = new QuickRaceInfo
			{
				mode = (GameMode)System.Enum.Parse(typeof(GameMode), p[0]),
				length = int.Parse(p[1]),
				opponentCount = int.Parse(p[2])
			};
		}
		return list;
	}

	/// <summary>
	/// Sets how many paint buttons and buy buttons there are, and the length of each car's decal
	/// array.
	/// </summary>
	public const int PaintButtons = 4;

	/// <summary>
	/// Builds the menu scene between Begin and End: the camera, the sound objects, MenuLogic with
	/// every screen created up front, then one builder per screen to fill it, the shared dialog and
	/// the permission popup.
	/// </summary>
	static void BuildMenu()
	{
		Begin();
		MainCamera();
		SoundManagerObject();
		guiSound = Root("Sounds").AddComponent<MenuSound>();

		EventSystemObject();
		MenuLogic m = Root("MenuLogic").AddComponent<MenuLogic>();
		// MenuLogic is given an empty dontDestroyObjects array.
		m.dontDestroyObjects = new GameObject[0];
		m.center = Root("center");
		m.map = Root("map");
		GameObject canvas = Root("Canvas");
		m.BG_Image = Img("BG", canvas);
		// Three blank background images.
		m.BG_Images = Blanks(3);
		m.MainMenuMask = Img("MainMenuMask", canvas);

		// Screens (built inactive where the scene keeps them hidden; MenuLogic shows them)
		GameObject main = UI("MainMenu", canvas);
		main.AddComponent<Animator>();
		m.MainMenu = main;
		m.CarrerMenu = UI("CareerMenu", canvas);
		m.QuickRaceMenu = UI("QuickRaceMenu", canvas);
		m.FreeRideMenu = UI("FreeDriveMenu", canvas, false);
		m.GarageMenu = UI("GarageMenu", canvas, false);
		m.OptionsMenu = UI("OptionsMenu", canvas);
		m.CreditsMenu = UI("CreditsMenu", canvas, false);
		m.LanguageSelectorMenu = UI("LanguageMenu", canvas, false);
		m.AlsoPlay = UI("AlsoPlay", canvas, false);
		m.shopMenu = UI("Shop", canvas, false);
		m.qrUnlockPopup = UI("QRUnlockPopup", canvas, false);
		m.updatePopup = UI("UpdatePopup", canvas, false);
		m.GDPR_Popup = UI("GDPRPopup", canvas, false);
		m.Header = UI("Header", canvas);

		// Main menu buttons
		Btn("Career", main, C(m, "FireBaseSelectCareer"), C(m, "OnShowMenu", m.CarrerMenu));
		Btn("QuickRace", main, C(m, "FireBaseSelectQR"), C(m, "OnShowMenu", m.QuickRaceMenu));
		Btn("FreeDrive", main, C(m, "FireBaseSelectFreeDrive"), C(m, "OnShowMenu", m.FreeRideMenu));
		Btn("Garage", main, C(m, "GarageGA", "Main Menu"), C(m, "OnShowMenu", m.GarageMenu));
		Btn("Settings", main, C(m, "OnSettingsGA"), C(m, "OnShowMenu", m.OptionsMenu));
		Btn("Credits", main, C(m, "OnShowMenu", m.CreditsMenu));
		Btn("Language", main, C(m, "OnShowMenu", m.LanguageSelectorMenu));
		Btn("MoreGames", main, C(m, "MoreGamesGA"), C(m, "OnGetMore"));
		m.btnAlsoPlay = Btn("AlsoPlay", main, C(m, "GotoAlsoPlay"));
		Button back = Btn("BottomLeftButton", main, C(m, "BackToIntro"));
		// The bottom-left button gets ClickButtonOnBack and is stored as mainMenuBackButton.
		m.mainMenuBackButton = back.gameObject.AddComponent<ClickButtonOnBack>();

		// These builders fill screens created above. BuildHeader, for example, reads m.shopMenu
		// and m.MainMenu, so this order has to stay.
		BuildHeader(m);
		BuildCareerMenu(m);
		BuildQuickRaceMenus(m);
		BuildGarage(m);
		BuildOptionsPanel(m.OptionsMenu, C(m, "OnBackMenu"));
		BuildCredits(m);
		BuildLanguage(m);
		BuildAlsoPlay(m);
		BuildShop(m);
		BuildPopups(m);
		BuildDialog(canvas);
		PermissionScript permission = Root("PermissionScript").AddComponent<PermissionScript>();
		permission.popup = UI("PermissionPopup", canvas, false);
		Label("Text", permission.popup, "THE GAME NEEDS YOUR PERMISSION");
		Btn("OK", permission.popup, C(permission, "OnPermissionOK"));
		End();
	}

	static void BuildHeader(MenuLogic m)
	{
		// h.Shop is an Image added to the shop screen object, before BuildShop adds the Shop
		// component there.
		Header h = m.Header.AddComponent<Header>();
		h.Coins = Label("Coins", m.Header, "0", true);
		// The GP and GC buttons both call OnSocialButton.
		h.GPButton = Btn("GPButton", m.Header, C(h, "OnSocialButton"));
		h.GCButton = Btn("GCButton", m.Header, C(h, "OnSocialButton"));
		h.Shop = m.shopMenu.AddComponent<Image>();
		h.MainMenu = m.MainMenu;
		Btn("ShopButton", m.Header, C(h, "OnShop"));
		Btn("Back", m.Header, C(m, "OnBackMenu"));
	}

	/// <summary>Career stages, six a page; a stage button picks its event (GameSettings) and goes to the garage.</summary>
	static void BuildCareerMenu(MenuLogic m)
	{
		GameObject stages = UI("Stages", m.CarrerMenu);
		LastUnlockedScrollPage page = m.CarrerMenu.AddComponent<LastUnlockedScrollPage>();
		page.type = GameType.Career;
		CareerEventSelection select = m.CarrerMenu.AddComponent<CareerEventSelection>();
		select.m = m;
		select.g = m.GarageMenu;
		// Fifty stages at six a page make (50 + 5) / 6 = 9 pages. Each stage button is built
		// without a parent, and Paged moves it onto its page. Stage numbers n start at 1.
		page.scrollSnap = Paged(stages, 50, n => Btn("Stage" + n, null, C(select, "OnSelectEvent", n)));
		Btn("Back", m.CarrerMenu, C(m, "OnBackMenu"));
	}

	/// <summary>The quick-race and free-drive menus hold Back (ignoreEscape) while open: their Back buttons take the key.</summary>
	static void BuildQuickRaceMenus(MenuLogic m)
	{
		// Both menus get their own selection component and their own freshly built league tables.
		foreach (GameObject menu in new[] { m.QuickRaceMenu, m.FreeRideMenu })
		{
			RALVENIXQuickRaceSelection q = menu.AddComponent<RALVENIXQuickRaceSelection>();
			q.m = m;
			q.g = m.GarageMenu;
			q.BeginnerLeagueRaces = BeginnerLeague();
			q.MediumLeagueRaces = MediumLeague();
			q.ProLeagueRaces = ProLeague();
			q.leagueSelection = UI("LeagueSelection", menu);
			q.raceSelection = UI("RaceSelection", menu, false);
			if (menu == m.FreeRideMenu)
			{
				foreach (string map in Maps)
					Btn(map, q.leagueSelection, C(q, "OnGameModeFreeRide", map), C(m, "OnShowMenu", m.GarageMenu));
				Btn("Back", menu, C(m, "OnBackMenu")).gameObject.AddComponent<ClickButtonOnBack>();
				// continue skips the league buttons, race lists and race-selection Back, so the
				// free-drive component's race lists and league buttons stay unset.
				continue;
			}
			Btn("BeginnerLeague", q.leagueSelection, C(q, "SelectBL"));
			q.mediumLeagueButton = Btn("MediumLeague", q.leagueSelection, C(q, "SelectML"));
			// The medium and pro league buttons each carry a Locked image child.
			Img("Locked", q.mediumLeagueButton.gameObject);
			q.proLeagueButton = Btn("ProLeague", q.leagueSelection, C(q, "SelectPL"));
			Img("Locked", q.proLeagueButton.gameObject);
			Btn("Back", q.leagueSelection, C(m, "OnBackMenu")).gameObject.AddComponent<ClickButtonOnBack>();
			// The counts 8, 12 and 11 match the lengths of BeginnerLeague, MediumLeague and
			// ProLeague.
			q.BLRaces = LeagueRaces("BLRaces", q, RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague, 8);
			q.MLRaces = LeagueRaces("MLRaces", q, RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague, 12);
			q.PLRaces = LeagueRaces("PLRaces", q, RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague, 11);
			// Back in race selection returns to league selection instead of leaving the menu.
			Btn("Back", q.raceSelection, C(q, "ShowLeagueSelection")).gameObject.AddComponent<ClickButtonOnBack>();
		}
	}

	/// <summary>A league's race list; race n is on map (n - 1) % 4, as NextLevel picks the next race's map.</summary>
	static GameObject LeagueRaces(string name, RALVENIXQuickRaceSelection q, RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague league, int count)
	{
		GameObject list = UI(name, q.raceSelection);
		LastUnlockedScrollPage page = list.AddComponent<LastUnlockedScrollPage>();
		page.type = GameType.QUickRace;
		page.league = league;
		page.scrollSnap = Paged(list, count, n =>
		{
			Button b = Btn("Race" + n, null);
			// Maps cycle every four races: race 1 and race 5 use Maps[0], and race 8 uses Maps[3].
			// map and n belong to this call, so each button's listener keeps its own pair.
			string map = Maps[(n - 1) % 4];
			b.onClick.AddListener(() => q.OnSelectScene(map, n));
			return b;
		});
		return list;
	}

	/// <summary>A horizontally paged list of six buttons a page: a ScrollRect whose content "Pages"
	/// holds Page0, Page1...; the ScrollSnap turns its pages.</summary>
	static ScrollSnap Paged(GameObject list, int count, System.Func<int, Button> button)
	{
		// Pages are rounded up: 8 buttons give (8 + 5) / 6 = 2 pages, and 0 buttons give none.
		int pages = (count + 5) / 6;
		Size(list, 800, 480);
		GameObject content = UI("Pages", list);
		// The content is 800 wide per page, so it is as wide as all the pages side by side.
		Size(content, 800 * pages, 480);
		ScrollRect rect = list.AddComponent<ScrollRect>();
		rect.content = (RectTransform)content.transform;
		for (int p = 0; p < pages; p++)
		{
			GameObject page = UI("Page" + p, content);
			Size(page, 800, 480);
			// Page p holds the one-based buttons p×6+1 to p×6+6, cut off at count. With 8 buttons,
			// page 1 holds 7 and 8.
			for (int n = p * 6 + 1; n <= System.Math.Min(count, p * 6 + 6); n++)
				button(n).transform.SetParent(page.transform, false);
		}
		// ScrollSnap is added after the ScrollRect has its content and every page is filled.
		return list.AddComponent<ScrollSnap>();
	}


	static void BuildGarage(MenuLogic m)
	{
		GameObject gm = m.GarageMenu;
		Garage g = gm.AddComponent<Garage>();
		g.CarHolder = Obj("CarHolder", gm).transform;
		g.Paint = new PaintButton[PaintButtons];
		g.BuyButtons = new Button[PaintButtons];
		for (int i = 0; i < PaintButtons; i++)
		{
			GameObject pb = UI("Paint" + i, gm);
			pb.AddComponent<Image>().sprite = Blank;
			PaintButton p = pb.AddComponent<PaintButton>();
			p.paint = Img("paint", pb);
			p.equipped = Img("equipped", pb, false);
			p.unavailable = Img("unavailable", pb, false);
			p.priceLabel = Label("price", pb);
			Button select = pb.AddComponent<Button>();
			// Selecting a paint button calls OnChangePaint with that button's index i.
			select.onClick.AddPersistentListener(g, "OnChangePaint", i);
			g.Paint[i] = p;
			// Each buy button is a child of its paint button and passes the same index to
			// OnBuyPaintJob.
			g.BuyButtons[i] = Btn("BuyPaint" + i, pb, C(g, "OnBuyPaintJob", i));
		}
		// There are six decal arrays, one per garage car, each holding one blank per paint button.
		g.Car0Decals = Blanks(PaintButtons);
		g.Car1Decals = Blanks(PaintButtons);
		g.Car2Decals = Blanks(PaintButtons);
		g.Car3Decals = Blanks(PaintButtons);
		g.Car4Decals = Blanks(PaintButtons);
		g.Car5Decals = Blanks(PaintButtons);
		g.TopLabel = Label("TopLabel", gm);
		g.BottomLabel = Label("BottomLabel", gm);
		g.LockText = Label("LockText", gm);
		g.DollarPrice = Label("DollarPrice", gm);
		g.comboCost = Label("comboCost", gm);
		g.carNum = Label("carNum", gm);
		g.Coins = Label("Coins", gm, "0", true);
		// PrevCar and NextCar step the car by -1 and +1.
		Btn("PrevCar", gm, C(g, "OnChangeCar", -1));
		Btn("NextCar", gm, C(g, "OnChangeCar", 1));
		// Next calls Garage.OnStart before MenuLogic.OnStartGame.
		g.Next = Btn("Next", gm, C(g, "OnStart"), C(m, "OnStartGame"));
		g.Unlock = Btn("Unlock", gm, C(g, "BuyCarWithRealMoney"));
		g.BuyWithCoins = Btn("BuyWithCoins", gm, C(g, "OnBuyCar"));
		// Select and Back each run the Garage handler and then return through OnBackMenu.
		g.SelectButton = Btn("Select", gm, C(g, "OnSelectCar"), C(m, "OnBackMenu"));
		g.comboButton = Btn("Combo", gm, C(g, "OnBuyCombo")).gameObject;
		Btn("Back", gm, C(g, "OnBack"), C(m, "OnBackMenu"));
	}

	/// <summary>The settings panel (menu and race scenes); Back (button or key) saves, then makes the given calls.</summary>
	static void BuildOptionsPanel(GameObject om, params Call[] back)
	{
		Options o = om.AddComponent<Options>();
		o.controlsTab = UI("ControlsTab", om);
		o.helpTab = UI("HelpTab", om, false);
		GameObject tab = o.controlsTab;
		o.sfxSlider = Sld("SFX", tab, 0, 1, v => o.OnSoundVolume(true));
		o.MusicSlider = Sld("Music", tab, 0, 1, v => o.OnMusicVolume(true));
		o.VoiceSlider = Sld("Voice", tab, 0, 1, v => o.OnVoiceVolume(true));
		// The metric and tilt switches are sliders from 0 to 1, each with a text label on its
		// button image.
		o.MetricSystemSwitch = Sld("MetricSystem", tab, 0, 1, v => o.OnMetricSystem());
		o.RMSliderButtonText = Label("Text", Img("RMSliderButton", o.MetricSystemSwitch.gameObject).gameObject);
		o.TiltScreenSwitch = Sld("TiltScreen", tab, 0, 1, v => o.OnTilt());
		o.TSSliderButtonText = Label("Text", Img("TSSliderButton", o.TiltScreenSwitch.gameObject).gameObject);
		// A sensitivity change calls both OnSensitivity and OnBrakeAssist. The brake-assist slider
		// below gets no handler of its own.
		o.TiltScreenSensitivitySlider = Sld("Sensitivity", tab, 0, 3, v => { o.OnSensitivity(); o.OnBrakeAssist(true); });
		o.BreakAssistSlider = Sld("BrakeAssist", tab, 0, 3);
		o.BASliderButtonText = Label("BAText", tab);
		// Four brake-assist dots. QGDots is given an empty array.
		o.BADots = new GameObject[4];
		for (int i = 0; i < 4; i++) o.BADots[i] = Img("BADot" + i, tab).gameObject;
		o.QGDots = new GameObject[0];
		o.ControlScheme = Btn("ControlScheme", tab, C(o, "OnControl"));
		// The ControlScheme button holds four layout images, one for each tilt/touch and
		// manual/auto pairing.
		foreach (string layout in new[] { "TiltManual", "TiltAuto", "TouchManual", "TouchAuto" })
			Img(layout, o.ControlScheme.gameObject);
		o.CtrlDescription = Label("CtrlDescription", tab);
		o.tabManualGas = Btn("ManualGas", tab, C(o, "ManualGas")).image;
		o.tabAutoGas = Btn("AutoGas", tab, C(o, "AutoGas")).image;
		o.arrow = Btn("Arrows", tab, C(o, "Arrows")).image;
		o.tilt = Btn("Tilt", tab, C(o, "Tilt")).image;
		o.wheel = Btn("Wheel", tab, C(o, "Wheel")).image;
		// Every control-scheme and tab sprite is set to the same Blank sprite.
		o.AutoWheel = o.AutoTilt = o.AutoArrow = o.ManualWheel = o.ManualTilt = o.ManualArrow = Blank;
		o.tabActive = o.tabInactive = Blank;
		o.chkFlip = UI<Toggle>("FlipControls", tab);
		o.chkFlip.onValueChanged.AddListener(v => o.OnFlipControls(true));
		o.controlsButton = Btn("ControlsTabButton", om, C(o, "OnControlsTabClicked")).image;
		o.helpButton = Btn("HelpTabButton", om, C(o, "OnHelpTabClicked")).image;
		o.playServicesButton = Btn("PlayServices", om, C(o, "OnSocialButton")).gameObject;
		o.gameCenterButton = Btn("GameCenter", om, C(o, "OnSocialButton")).gameObject;
		o.restoreButton = Btn("Restore", om, C(o, "OnRestorePurchases")).gameObject;
		o.privacyPolicyButton = Btn("PrivacyPolicy", om, C(o, "OnPrivacyPolicy")).gameObject;
		Btn("Reset", om, C(o, "OnReset"));
		o.txtiCloudLogin = Label("txtiCloudLogin", om).gameObject;
		Link("MoreGames", om, LinkButton.LinkType.MoreGames, "https://games.example/more-games");
		// Options.OnBack is wired first and the calls passed in after it. ClickButtonOnBack is
		// added to the same button.
		Button b = Btn("Back", om, C(o, "OnBack"));
		Wire(b.onClick, back);
		b.gameObject.AddComponent<ClickButtonOnBack>();
	}

	static void BuildCredits(MenuLogic m)
	{
		GameObject cm = m.CreditsMenu;
		Credits c = cm.AddComponent<Credits>();
		// The credits panel (3000 high) scrolls up through a 600 high view; it starts top-aligned.
		GameObject view = UI("ScrollView", cm);
		Size(view, 800, 600);
		c.scrollrect = view.AddComponent<ScrollRect>();
		c.panel = Img("CreditsPanel", view);
		Size(c.panel.gameObject, 800, 3000);
		Label("Text", c.panel.gameObject, "CREDITS");
		// The start marker sits 1200 below the view's origin.
		c.startPosition = (RectTransform)UI("StartPosition", view).transform;
		c.startPosition.localPosition = new Vector3(0, -1200, 0);
		c.scrollbar = UI<Scrollbar>("Scrollbar", view);
		c.scrollbar.value = 1f;
		c.scrollrect.content = c.panel.rectTransform;
		c.scrollrect.verticalScrollbar = c.scrollbar;
		c.GameOver = UI("GameOver", cm, false);
		Btn("Continue", c.GameOver, C(c, "OnContinue"));
		c.Header = m.Header;
		Btn("Back", cm, C(m, "OnBackMenu"));
	}

	static void BuildLanguage(MenuLogic m)
	{
		GameObject lm = m.LanguageSelectorMenu;
		LanguageSelector l = lm.AddComponent<LanguageSelector>();
		// There is one language button per Locales name, in enum order, and each passes its index
		// to SwitchLanguage before OnSelect.
		string[] locales = System.Enum.GetNames(typeof(Locales));
		l.languageButtons = new Button[locales.Length];
		for (int i = 0; i < locales.Length; i++)
			l.languageButtons[i] = Btn(locales[i], lm, C(l, "SwitchLanguage", i), C(l, "OnSelect"));
		l.selector = Img("Selector", lm);
		Btn("BottomLeftButton", lm, C(l, "OnBack"), C(m, "OnBackMenu"));
	}

	static void BuildAlsoPlay(MenuLogic m)
	{
		for (int i = 1; i <= 2; i++)
		{
			// Two promo links, numbered 1 and 2, each with a matching promoStr.
			LinkButton link = Link("AlsoPlay" + i, m.AlsoPlay, LinkButton.LinkType.AlsoPlay, "https://games.example/also-play-" + i);
			link.num = i;
			link.promoStr = "also_play_" + i;
		}
		Btn("Back", m.AlsoPlay, C(m, "GotoMainMenu"));
	}

	/// <summary>The shop: store items named storeItem_&lt;name&gt; as the store order names them.</summary>
	static void BuildShop(MenuLogic m)
	{
		GameObject sm = m.shopMenu;
		Shop s = sm.AddComponent<Shop>();
		s.MainMenu = m.MainMenu;
		s.CurrencyPanel = Img("CurrencyPanel", sm);
		s.storeItemsPanel = UI("StoreItems", sm);
		// This order fixes storeItems indices: the three coin packs are 0 to 2, remove-ads is 3
		// and combo is 4. The wiring below reads those indices, so reordering names breaks it.
		string[] names = { "coinpack1", "coinpack2", "coinpack3", "removeads", "combo" };
		s.storeItems = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
			s.storeItems[i] = UI("storeItem_" + names[i], s.storeItemsPanel);
		s.coinPack1Value = Label("Value", s.storeItems[0]);
		// Each coin pack's Buy passes the pack index (0, 1 or 2) to OnBuyPack and holds its own
		// Cost label.
		s.coinPack1DollarCost = Label("Cost", Btn("Buy", s.storeItems[0], C(s, "OnBuyPack", 0)).gameObject);
		s.coinPack2Value = Label("Value", s.storeItems[1]);
		s.coinPack2DollarCost = Label("Cost", Btn("Buy", s.storeItems[1], C(s, "OnBuyPack", 1)).gameObject);
		s.coinPack3Value = Label("Value", s.storeItems[2]);
		s.coinPack3DollarCost = Label("Cost", Btn("Buy", s.storeItems[2], C(s, "OnBuyPack", 2)).gameObject);
		s.raButton = Btn("Buy", s.storeItems[3], C(s, "OnBuyRemoveAds"));
		s.removeAdsDollarCost = Label("Cost", s.raButton.gameObject);
		s.comboButton = Btn("Buy", s.storeItems[4], C(s, "OnBuyCombo"));
		s.comboDollarCost = Label("Cost", s.comboButton.gameObject);
		GameObject free = UI("FreeCoins", sm);
		Btn("Get", free, C(s, "GetFreeCoins"));
		// One free-coins item with a prize of 2500.
		s.Items = new[] { new ShopItem { PrizeLabel = Label("Prize", free), Prize = 2500 } };
		Btn("Back", sm, C(s, "OnBack"));
	}

	static void BuildPopups(MenuLogic m)
	{
		m.qrLockedText = Label("Text", m.qrUnlockPopup);
		Btn("OK", m.qrUnlockPopup, C(m, "QRUnlockPopupOK"));
		Label("Text", m.updatePopup, "A NEW VERSION IS AVAILABLE");
		// Both update buttons call the same handler and are told apart by the string they pass.
		Btn("UpdateNow", m.updatePopup, C(m, "UpdatePopupButtonClicked", "Update Now"));
		Btn("Later", m.updatePopup, C(m, "UpdatePopupButtonClicked", "Later"));
		Label("Text", m.GDPR_Popup, "PRIVACY");
		Btn("Close", m.GDPR_Popup, C(m, "CloseGDPR"));
		Btn("TermsOfService", m.GDPR_Popup, C(m, "OnGDPRTOS"));
		Btn("PrivacyPolicy", m.GDPR_Popup, C(m, "OnGDPRPP"));
	}

	/// <summary>The shared dialog (menu and race scenes). The buttons sit beside the panel, not in it:
	/// ShowDialog looks up their captions (GetComponentInChildren) before it shows the panel.</summary>
	static void BuildDialog(GameObject canvas)
	{
		GameObject dObj = UI("Dialog", canvas);
		Dialog d = dObj.AddComponent<Dialog>();
		d.DialogPanel = Img("DialogPanel", dObj);
		GameObject panel = d.DialogPanel.gameObject;
		d.Title = Label("Title", panel);
		d.Message = Label("Message", panel);
		d.buttonOK = Btn("OK", dObj, C(d, "OnOK"));
		d.buttonCancel = Btn("Cancel", dObj, C(d, "OnCancel"));
		// Both dialog buttons start hidden.
		d.buttonOK.gameObject.SetActive(false);
		d.buttonCancel.gameObject.SetActive(false);
	}
}
