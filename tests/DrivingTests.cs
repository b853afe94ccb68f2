/*
 * Plays the Game scene without a player, through the GameTest helpers. Each test sets StaticData,
 * loads the scene, runs frames with Wait or WaitFor, and checks MainController.Instance and the
 * named UI objects. Input comes as a player would give it: setting the Speed and Brake sliders and
 * tapping buttons by name. Where a test changes loaded objects between LoadScene and the first
 * Wait, the changes are in place before any frame runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : GameTest
{
	[Fact]
	public void TheGameStartsOnTheLineWithTheMissionAndTheTrainsStats()
	{
		StaticData.Init();
		StaticData.SelectedTrain = 1;
		StaticData.Upgrades[1][UpgradeType.Engine].level = 2;
		StaticData.CurrentLevel = 2;
		Engine.LoadScene("Game");
		Wait(0.1f);

		// The game stays paused while the tips are up. The next test shows time scale going to 1
		// once they are tapped away.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("Tutorial"));
		Assert.Equal(53, MC.subway.childCount);
		Assert.Equal(500, MC.events.Mission.reward);
		// The expected top speed is the product 82.8, compared to three decimal places.
		Assert.Equal(60 * 1.2f * 1.15f, MC.max_speed, 3);
		// Mission 2 starts one piece past Longview and drives back to it.
		var longview = StationNamed("Longview");
		Assert.Same(longview.GetComponent<SubwayNode>().next, MC.events.StartNode);
		Assert.True(MC.revers);
		// A positive local z puts Longview's stop sign ahead of the player, so the reversed train
		// faces the station it must reach.
		Assert.True(MC.player.transform.InverseTransformPoint(longview.GetStopSign(false).transform.position).z > 0);

		// A start station whose stop sign is near no way point still starts the mission.
		StaticData.CurrentLevel = 3;
		Engine.LoadScene("Game");
		foreach (var station in Find<SubwayGenerator>("Generator").stations)
			station.GetComponent<Station>().direct_stop_sign.transform.localPosition = new Vector3(20, 0, 70);
		Wait(0.1f);
		Assert.True(Shown("Tutorial"));
	}

	[Fact]
	public void AFirstRunShowsTheIntroThenTheMissionTipsAndFreeRideHasNoTips()
	{
		StaticData.Init();
		StaticData.CurrentLevel = 1;
		Engine.LoadScene("Game");
		Wait(0.1f);
		Assert.StartsWith("Hello, trainee!", Label("TutorialText"));
		// Eight taps page through the intro and land on the Austin tip. The "first time" pref
		// already reads 0 at this point, before the last two taps close the tips.
		for (int i = 0; i < 8; i++) Tap("Tutorial");
		Assert.StartsWith("We are at Austin Station", Label("TutorialText"));
		Assert.Equal(0, PlayerPrefs.GetInt("first time"));
		Tap("Tutorial");
		Tap("Tutorial");
		Assert.False(Shown("Tutorial"));
		Assert.Equal(1, Time.timeScale);

		// Level 0 is free ride. No Tutorial object is shown, and time runs at once.
		StaticData.CurrentLevel = 0;
		Engine.LoadScene("Game");
		Wait(0.1f);
		Assert.False(Shown("Tutorial"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheSlidersDriveTheTrainThroughPiecesAndTheControlsAnswer()
	{
		StartGame(3);
		Tap("Lights");
		Assert.True(MC.lights[0].enabled);
		Tap("Camera");
		Assert.False(MC.cabine.enabled);
		Tap("Camera");
		Assert.True(MC.cabine.enabled);

		var start = MC.player.transform.position;
		Ui.SetSlider("Speed", 1);
		var targets = new List<Vector3>();
		// The condition never holds, so WaitFor runs the full 6 * 30 = 180 frames, recording MC.t2
		// before each one and once more at the end.
		WaitFor(() => { targets.Add(MC.t2.position); return false; }, 6);
		Assert.True(int.Parse(Label("SpeedometerValue")) > 50);
		// The piece after the start is driven way point by way point.
		var next = StationNamed("Austin").GetComponent<SubwayNode>().next;
		// Way points 1 to 3 of the piece after Austin, taken to world space, must each appear
		// among the recorded targets within 0.01.
		for (int i = 1; i <= 3; i++)
			Assert.Contains(targets, t => Vector3.Distance(t, next.transform.TransformPoint(next.WayPointDirect[i])) < 0.01f);
		Assert.True(Vector3.Distance(start, MC.player.transform.position) > 100);
		// While moving, a Direction tap leaves the sprite on "forward". Once kmh has dropped to 0,
		// the same tap shows "backward".
		Tap("Direction");
		Assert.Equal("forward", Find<Image>("Direction").sprite.name);
		Assert.True(MC.train_snd.volume > 0);

		Ui.SetSlider("Speed", 0);
		Ui.SetSlider("Brake", 1);
		// WaitFor returns false if the train has not stopped within 15 game seconds, which fails
		// the assert.
		Assert.True(WaitFor(() => MC.kmh == 0, 15));
		Tap("Direction");
		Assert.Equal("backward", Find<Image>("Direction").sprite.name);
	}

	[Fact]
	public void TheTrainTurnsRoundAtTheEndOfTheLine()
	{
		StaticData.Init();
		StaticData.LastLine = 3;
		StartGame(0, 2, 100000);
		Ui.SetSlider("Speed", 1);
		Assert.True(WaitFor(() =>
		{
			// An achievement window may come up during the 60 seconds, and it is closed each time
			// it shows.
			if (Shown("Achievement")) Tap("AchievementOk");
			return MC.revers;
		}, 60));
		float z = MC.player.transform.position.z;
		Wait(5);
		// After turning round, z must fall by more than 50 in 5 seconds, so the train is driving
		// back along -z.
		Assert.True(MC.player.transform.position.z < z - 50);
	}

	[Fact]
	public void MainControllersTestDriveRunsFromTestStart()
	{
		Engine.LoadScene("Game");
		var mc = Find<MainController>("Controller");
		var generator = Find<SubwayGenerator>("Generator");
		var test_track = new GameObject("TestTrack").AddComponent<SubwayGenerator>();
		test_track.tunnels = generator.tunnels;
		test_track.stations = generator.stations;
		test_track.finish = generator.finish;
		// The destination is the generator's own transform, so the generated pieces become
		// TestTrack's children, and mc.subway then points at them.
		test_track.destination = test_track.transform;
		test_track.GenerateRandomLine(new[] { "A", "B" });
		test_track.LinkNodes();
		// The controller's fields are swapped after LoadScene but before any frame runs, so the
		// drive starts on the two-station test track.
		mc.test = true;
		mc.subway = test_track.transform;
		mc.test_start = test_track.subway[0];
		Wait(0.1f);
		while (Shown("Tutorial")) Tap("Tutorial");

		var start = mc.player.transform.position;
		Ui.SetSlider("Speed", 1);
		Wait(15);
		// More than 300 units in 15 seconds with no LoseScreen means the test track was driven
		// without a loss.
		Assert.True(Vector3.Distance(start, mc.player.transform.position) > 300);
		Assert.False(Shown("LoseScreen"));
	}
}
