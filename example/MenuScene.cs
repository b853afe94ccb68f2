/*
 * Builds the Menu scene in code: a MenuController, eight panels that all start inactive, and
 * buttons whose lambdas hide one panel and show another or call MenuController and component
 * methods. Mission buttons, paged line buttons, train selection, upgrades with achievement
 * layouts, and a separate rating canvas are added in turn. Names given here are what Ui.Tap finds
 * and Ui.Screen prints.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.ELVILIA;

/// <summary>
/// The "Menu" scene as the Unity scene holds it: MenuController's panels (Start, Mode, Level, Line,
/// SelectTrain, Upgrades with the achievements, Loading, the warning) and the rating canvas.
/// </summary>
public static class MenuScene
{
	public static void Build()
	{
		var menu = Ui.Add<MenuController>("Menu", null);
		var canvas = Ui.Obj("MenuCanvas", null).transform;

		menu.Start = Panel("StartPanel", canvas);
		menu.Mode = Panel("ModePanel", canvas);
		menu.Level = Panel("LevelPanel", canvas);
		menu.Line = Panel("LinePanel", canvas);
		menu.SelectTrain = Panel("SelectTrainPanel", canvas);
		menu.Upgrades = Panel("UpgradesPanel", canvas);
		menu.Loading = Panel("LoadingPanel", canvas);
		Ui.Label("LoadingText", menu.Loading.transform, "LOADING...");
		menu.warning = Panel("Warning", canvas);
		Ui.Label("WarningText", menu.warning.transform, "FINISH THE LINES BEFORE IT TO OPEN THIS LINE");
		// Only hides the warning; nothing else changes.
		Ui.Btn("WarningOk", menu.warning.transform, () => menu.warning.SetActive(false));

		Ui.Btn("Play", menu.Start.transform, () => Show(menu.Start, menu.Mode));
		Ui.Btn("RateUs", menu.Start.transform, RateUsManager.ShowRateUsMessage);
		Ui.Btn("Missions", menu.Mode.transform, () => Show(menu.Mode, menu.Level));
		Ui.Btn("FreeRide", menu.Mode.transform, () => Show(menu.Mode, menu.Line));
		Ui.Btn("Garage", menu.Mode.transform, () => Show(menu.Mode, menu.Upgrades));
		// Gives each of these panels a Back button named from the panel, so LevelPanel gets
		// LevelBack and SelectTrainPanel gets SelectTrainBack, and each one returns to the Mode
		// panel.
		foreach (var panel in new[] { menu.Level, menu.Line, menu.SelectTrain, menu.Upgrades })
		{
			var from = panel;
			Ui.Btn(panel.name.Replace("Panel", "Back"), panel.transform, () => Show(from, menu.Mode));
		}

		// Mission buttons, in mission order: LevelButton takes its id from its place.
		var levels = Ui.Obj("Levels", menu.Level.transform).transform;
		// Ten slots, filled in order, so level_buttons[i] is the button named "Level (i + 1)".
		menu.level_buttons = new LevelButton[10];
		for (int i = 0; i < 10; i++)
		{
			var button = Ui.Btn("Level " + (i + 1), levels, null);
			var level = menu.level_buttons[i] = button.gameObject.AddComponent<LevelButton>();
			level.button = button;
			level.block_image = Ui.Add<Image>("Lock", button.transform);
			level.label = Ui.Label("Number", button.transform);
			// The button and its number start disabled, so Ui.Tap refuses the button, Ui.Screen
			// marks it locked and hides the number.
			level.label.enabled = false;
			button.enabled = false;
			// Loads the tapped level on the controller, then moves from the Level panel to train
			// selection.
			button.onClick.AddListener(() => { menu.LoadLevel(level); Show(menu.Level, menu.SelectTrain); });
		}

		// Line buttons in pages of three, turned by Next and Prev.
		menu.line_groups = new GameObject[3];
		// One open and one locked sprite are shared by every line button.
		Sprite open = Ui.Sprite("open"), close = Ui.Sprite("locked");
		for (int g = 0; g < 3; g++)
		{
			// Only the first page starts active.
			menu.line_groups[g] = Ui.Obj("Lines " + (g + 1), menu.Line.transform, g == 0);
			for (int id = 3 * g + 1; id <= 3 * g + 3 && id <= 8; id++)
			{
				// A copy is needed because every lambda would otherwise share the for variable and
				// see its final value, 9, when tapped.
				int line = id;
				var button = Ui.Btn("Line " + id, menu.line_groups[g].transform, () => menu.LoadFreeRide(line));
				var lb = button.gameObject.AddComponent<LineButton>();
				lb.id = id;
				lb.img = button.GetComponent<Image>();
				lb.open = open;
				lb.close = close;
			}
		}
		// Both start null so each lambda can name the other button; they read the variables at tap
		// time, after both are assigned.
		Button next = null, prev = null;
		next = Ui.Btn("NextLines", menu.Line.transform, () => { menu.NextLines(next); prev.interactable = true; });
		prev = Ui.Btn("PrevLines", menu.Line.transform, () => { menu.PrevLines(prev); next.interactable = true; });
		// The first page is shown, so there is no earlier page to go back to; each Next tap makes
		// Prev tappable again.
		prev.interactable = false;

		BuildSelectTrain(menu);
		BuildUpgrades(menu.Upgrades.transform);
		BuildRating();
	}

	static GameObject Panel(string name, Transform canvas)
	{
		return Ui.Obj(name, canvas, false);
	}

	static void Show(GameObject from, GameObject to)
	{
		from.SetActive(false);
		to.SetActive(true);
	}

	static void BuildSelectTrain(MenuController menu)
	{
		var panel = menu.SelectTrain.transform;
		var select = panel.gameObject.AddComponent<SelectTrainMenu>();
		select.trains = new GameObject[3];
		// Three train models, all hidden at first.
		for (int i = 0; i < 3; i++) select.trains[i] = Ui.Obj("Train " + (i + 1), panel, false);
		select.speed_val = Ui.Label("TrainSpeed", panel);
		select.brakes_val = Ui.Label("TrainBrakes", panel);
		select.capa_val = Ui.Label("TrainCapacity", panel);
		select.coins_text = Ui.Label("Gold", panel);
		select.go_button = Ui.Btn("Go", panel, menu.LoadGame).gameObject;
		select.price_button = Ui.Btn("Buy", panel, select.Buy).gameObject;
		select.price_text = Ui.Label("Price", select.price_button.transform);
		select.prev_button = Ui.Btn("PrevTrain", panel, select.PrevTrain);
		select.next_button = Ui.Btn("NextTrain", panel, select.NextTrain);
	}

	static void BuildUpgrades(Transform panel)
	{
		// One gold label shared by the three upgrade items.
		var money = Ui.Label("UpgradeGold", panel);
		foreach (var type in new[] { UpgradeType.Engine, UpgradeType.Brakes, UpgradeType.Capacity })
		{
			var item = Ui.Add<UpgradeItem>(type.ToString(), panel);
			item.type = type;
			item.money = money;
			item.level_label = Ui.Label(type + "Level", item.transform);
			item.buy_button = Ui.Btn("Buy" + type, item.transform, item.BuyClick).gameObject;
			item.price_label = Ui.Label(type + "Price", item.buy_button.transform);
		}

		var group = Ui.Add<AchievementGroup>("Achievements", panel);
		group.no_achieves_label = Ui.Obj("NoAchievements", group.transform, false);
		Ui.Label("NoAchievementsText", group.no_achieves_label.transform, "NO ACHIEVEMENTS YET");
		// Layout n holds n slots 100 apart, centred on 0 by x = 100 * i - 50 * (n - 1); Layout3
		// puts them at -100, 0 and 100.
		group.parents = new Transform[5];
		for (int n = 1; n <= 5; n++)
		{
			group.parents[n - 1] = Ui.Obj("Layout" + n, group.transform).transform;
			for (int i = 0; i < n; i++) Ui.Obj("Slot" + i, group.parents[n - 1], new Vector3(100 * i - 50 * (n - 1), 0, 0));
		}
		string[] keys = { "Careful Driver", "On Target", "Speed Lover", "Station Collector", "Money Maker" };
		group.achievs = new AchivView[5];
		for (int i = 0; i < 5; i++)
		{
			var view = group.achievs[i] = Ui.Add<AchivView>(keys[i], group.transform);
			view.key = keys[i];
			view.alpha = view.gameObject.AddComponent<CanvasGroup>();
			// Spaces are dropped from the name, so "Careful Driver" gives CarefulDriverLevel.
			view.level_label = Ui.Label(keys[i].Replace(" ", "") + "Level", view.transform);
		}
	}

	static void BuildRating()
	{
		var canvas = Ui.Obj("RateUsCanvas", null).transform;
		var rate = canvas.gameObject.AddComponent<RateUsManager>();
		Ui.Add<Image>("Shade", canvas).gameObject.AddComponent<GraphicIgnoreRaycast>();
		rate.panel = Ui.Obj("Panel", canvas);
		var panel = rate.panel.transform;
		var stars = Ui.Add<StarsManager>("Stars", panel);
		stars.stars = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Copied because i is shared by every lambda; with the copy, Star 3 passes index 2.
			int index = i;
			stars.stars[i] = Ui.Btn("Star " + (i + 1), stars.transform, () => stars.OnClicked(index)).gameObject;
		}
		var close = Ui.Btn("ButtonClose", panel, null);
		// The ButtonClose component is added first so its method exists when it is hooked to the
		// click.
		close.onClick.AddListener(close.gameObject.AddComponent<ButtonClose>().OnClickedClose);
		rate.closeRateUs = close;
		var email = Ui.Btn("ButtonEmail", panel, null);
		email.onClick.AddListener(email.gameObject.AddComponent<ButtonSendEmail>().OnClikedSendEmail);
		rate.buttonWriteUs = email.gameObject;
		var store = Ui.Btn("ButtonRateUs", panel, null);
		store.onClick.AddListener(store.gameObject.AddComponent<ButtonRateUs>().OnClikedRateUs);
		rate.buttonRateUs = store.gameObject;

		var toggle = Ui.Btn("ShowRating", canvas, null);
		var show = toggle.gameObject.AddComponent<ButtonShowRatingWindows>();
		show.text = Ui.Label("ShowRatingText", toggle.transform);
		toggle.onClick.AddListener(show.OnClicked);
	}
}
