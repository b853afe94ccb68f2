/*
 * Drives the Menu scene by tapping named buttons and reading panels, labels, sprites, StaticData
 * and PlayerPrefs. Ui.Tap is called directly where a tap must fail, because the Tap helper asserts
 * that it succeeds. Several tests reload Menu within one run to see which panel it opens on.
 * Restart checks what survives a quit: it saves PlayerPrefs and resets the game's static fields,
 * so only what the prefs hold comes back.
 */
using TalroDor.ELVILIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TheMenuOpensOnThePanelForWhereThePlayerCameFrom()
	{
		Engine.LoadScene("Menu");
		Assert.True(Shown("StartPanel"));
		Tap("Play");
		Tap("Missions");
		Assert.True(Find<Button>("Level 1").enabled);
		Assert.False(Find<Button>("Level 2").enabled);
		// A disabled level button cannot be tapped, so Ui.Tap reports false.
		Assert.False(Ui.Tap("Level 2"));

		// Reloading in the same run opens on LinePanel rather than StartPanel. CurrentLevel 3 and
		// then load_upgrade change the panel it opens on.
		Engine.LoadScene("Menu");
		Assert.True(Shown("LinePanel"));
		Assert.Equal("open", Find<Image>("Line 1").sprite.name);
		Assert.Equal("locked", Find<Image>("Line 2").sprite.name);
		StaticData.CurrentLevel = 3;
		Engine.LoadScene("Menu");
		Assert.True(Shown("LevelPanel"));
		MenuController.load_upgrade = true;
		Engine.LoadScene("Menu");
		Assert.True(Shown("UpgradesPanel"));
	}

	[Fact]
	public void ALevelButtonTheTrainChoiceAndGoStartThatMission()
	{
		StaticData.Init();
		// LastLevel 3 makes Level 3 tappable. A first run still shows the intro tips once the
		// mission loads.
		StaticData.LastLevel = 3;
		Engine.LoadScene("Menu");
		Tap("Play");
		Tap("Missions");
		Tap("Level 3");
		Assert.True(Shown("SelectTrainPanel"));
		Tap("Go");
		Assert.True(Shown("LoadingPanel"));
		Wait(0.1f);
		Assert.Equal("Game", Engine.SceneName);
		Assert.Equal(1000, MC.events.Mission.reward);
		Assert.StartsWith("Hello, trainee!", Label("TutorialText"));
	}

	[Fact]
	public void FreeRideStartsOnAnOpenLineWarnsOnALockedOneAndThePagesTurn()
	{
		Engine.LoadScene("Menu");
		Tap("Play");
		Tap("FreeRide");
		Tap("Line 2");
		Assert.True(Shown("Warning"));
		Tap("WarningOk");

		Tap("NextLines");
		Assert.True(Shown("Line 4"));
		Assert.False(Shown("Line 1"));
		Tap("NextLines");
		Assert.True(Shown("Line 8"));
		Assert.False(Ui.Tap("NextLines"));
		Tap("PrevLines");
		Tap("PrevLines");
		Assert.False(Ui.Tap("PrevLines"));
		Tap("NextLines");
		Tap("PrevLines");

		Tap("Line 1");
		Tap("Go");
		Wait(0.1f);
		Assert.Equal("Game", Engine.SceneName);
		Assert.True(MC.events.Mission.freeride);
	}

	[Fact]
	public void TrainsAreBrowsedAndBoughtOnlyWithEnoughGold()
	{
		Engine.LoadScene("Menu");
		Tap("Play");
		Tap("FreeRide");
		Tap("Line 1");
		Tap("NextTrain");
		Assert.True(Shown("Train 2"));
		Assert.StartsWith("SPEED: 108", Label("TrainSpeed"));
		Assert.Equal("10000", Label("Price"));
		Assert.False(Shown("Go"));
		// With no gold the Buy tap changes nothing: Buy stays shown and Go stays hidden.
		Tap("Buy");
		Assert.True(Shown("Buy"));

		StaticData.gold = 25000;
		Tap("Buy");
		Assert.True(Shown("Go"));
		// Buying at 10000 from 25000 leaves 15000. The bought train is saved under Train1 and
		// selected.
		Assert.Equal("15000", Label("Gold"));
		Assert.Equal("0,0,0,True", PlayerPrefs.GetString("Train1"));
		Assert.Equal(1, StaticData.SelectedTrain);
	}

	[Fact]
	public void UpgradesAreBoughtForTheChosenTrainUntilTheTop()
	{
		Engine.LoadScene("Menu");
		Tap("Play");
		Tap("Garage");
		Assert.Equal("LEVEL 1", Label("EngineLevel"));
		Tap("BuyEngine");
		Assert.Equal("LEVEL 1", Label("EngineLevel"));

		StaticData.gold = 1000;
		Tap("BuyEngine");
		// The labels show the stored level plus one: level 1 is saved and "LEVEL 2" shown. 1000 -
		// 800 = 200 was spent, and the next price is 400.
		Assert.Equal("LEVEL 2", Label("EngineLevel"));
		Assert.Equal("400", Label("EnginePrice"));
		Assert.Equal("800", Label("UpgradeGold"));
		Assert.Equal("1,0,0,True", PlayerPrefs.GetString("Train0"));

		StaticData.gold = 5000;
		StaticData.Upgrades[0][UpgradeType.Brakes].level = 8;
		Tap("BuyBrakes");
		Assert.False(Shown("BuyBrakes"));
		// Brakes go from stored level 8 to 9, shown as "LEVEL 10", and at that top level the buy
		// button is hidden.
		Assert.Equal("LEVEL 10", Label("BrakesLevel"));

		// Another train's upgrades show its own level and the button again.
		Tap("UpgradesBack");
		Tap("Missions");
		Tap("Level 1");
		Tap("NextTrain");
		Tap("SelectTrainBack");
		Tap("Garage");
		Assert.Equal("LEVEL 1", Label("BrakesLevel"));
		Assert.True(Shown("BuyBrakes"));
	}

	[Fact]
	public void TheAchievementsPanelShowsEarnedTiersOrTheNoAchievementsLabel()
	{
		Engine.LoadScene("Menu");
		Tap("Play");
		Tap("Garage");
		Assert.True(Shown("NoAchievements"));
		Assert.False(Shown("Speed Lover"));

		StaticData.achivments["Speed Lover"].SetLevel(2);
		StaticData.achivments["On Target"].SetLevel(1);
		// load_upgrade reopens the menu on UpgradesPanel, where the two earned tiers replace the
		// NoAchievements label.
		MenuController.load_upgrade = true;
		Engine.LoadScene("Menu");
		Assert.False(Shown("NoAchievements"));
		Assert.Equal("LEVEL 2", Label("SpeedLoverLevel"));
		Assert.Equal("LEVEL 1", Label("OnTargetLevel"));
		Assert.False(Shown("Money Maker"));
		// Speed Lover takes the position of Layout2's second child.
		Assert.Equal(GameObject.Find("Layout2").transform.GetChild(1).position, GameObject.Find("Speed Lover").transform.position);
	}

	[Fact]
	public void TheRatingOffersEmailOrTheStoreByStarsAndIsNotAskedAgain()
	{
		Engine.LoadScene("Menu");
		Wait(0.1f);
		Assert.False(Shown("Panel"));
		Tap("RateUs");
		Wait(0.1f);
		Assert.Equal("Hide Rating Windows", Label("ShowRatingText"));
		Tap("Star 3");
		Assert.True(Shown("ButtonEmail"));
		Assert.False(Shown("ButtonRateUs"));
		// Choosing three stars offers email rather than the store, and the fourth star is made
		// fully transparent.
		Assert.Equal(0, Find<Image>("Star 4").color.a);
		Tap("ButtonEmail");
		// The opened links are checked in the console output that GameTest captures.
		Assert.Contains("Open URL: mailto:support%40trainsim.example?subject=My%20Subject&body=My%20Body%0D%0AFull%20of%20non-escaped%20chars", output.ToString());
		Assert.False(Shown("Panel"));

		Tap("ShowRating");
		Tap("Star 4");
		Tap("ButtonRateUs");
		Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.train", output.ToString());
		Tap("ShowRating");
		Tap("ButtonClose");
		Assert.False(Shown("Panel"));
		Wait(0.1f);
		Assert.Equal("Show Rating Windows", Label("ShowRatingText"));

		// Restart keeps only the saved PlayerPrefs, so the rating window not opening again comes
		// from the prefs.
		Restart();
		Engine.LoadScene("Menu");
		Wait(0.1f);
		Tap("RateUs");
		Assert.False(Shown("Panel"));
	}

	[Fact]
	public void ProgressSurvivesARestartAndClearResetsIt()
	{
		Engine.LoadScene("Menu");
		StaticData.gold = 1000;
		Tap("Play");
		Tap("Garage");
		Tap("BuyCapacity");
		Restart();
		Engine.LoadScene("Menu");
		Tap("Play");
		Tap("Garage");
		// The capacity purchase and the 800 gold left survive a restart through the saved prefs.
		Assert.Equal("800", Label("UpgradeGold"));
		Assert.Equal("LEVEL 2", Label("CapacityLevel"));

		// Clear followed by Restart brings back a fresh start: StartPanel, no gold and capacity
		// level 0.
		GameObject.Find("Menu").GetComponent<MenuController>().Clear();
		Restart();
		Engine.LoadScene("Menu");
		Assert.True(Shown("StartPanel"));
		Assert.Equal(0, StaticData.gold);
		Assert.Equal(0, StaticData.Upgrades[0][UpgradeType.Capacity].level);
	}

	[Fact]
	public void LevelLoaderKeepsTheMapAndLoadsTheGame()
	{
		// The scene is registered for this test only. It holds a LevelLoader whose Map object is
		// still present after Game loads, while the Loader object is gone.
		Engine.RegisterScene("Loader", () => Ui.Add<LevelLoader>("Loader", null).Map = new GameObject("Map"));
		Engine.LoadScene("Loader");
		Wait(0.1f);
		Assert.Equal("Game", Engine.SceneName);
		Assert.True(Shown("Map"));
		Assert.False(Shown("Loader"));
	}

	[Fact]
	public void GraphicIgnoreRaycastLetsATapThroughToWhatIsBelow()
	{
		Engine.LoadScene("Menu");
		// RaycastAll lists hits last drawn first. Shade's Image is left out because a raycast
		// filter turns the point down, so ShowRatingText is the front hit.
		var hits = EventSystem.RaycastAll(new Vector2(10, 20));
		Assert.DoesNotContain(GameObject.Find("Shade").GetComponent<Image>(), hits);
		Assert.Equal("ShowRatingText", hits[0].name);
		Assert.Contains("screenPoint = (10.0, 20.0)", output.ToString());
	}
}
