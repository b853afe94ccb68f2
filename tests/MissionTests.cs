/*
 * Plays missions and free rides through the GameTest helpers and checks the results in UI labels,
 * shown panels, StaticData, PlayerPrefs and captured output. Some tests drive the train in
 * simulated time with the speed slider and DriveToStop. Others call the MC.events handlers
 * directly with named stations, so a station rule can be judged without driving. Several tests
 * start one game after another, so later assertions depend on state left by earlier steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
	[Fact]
	public void StoppingAtAStationOpensTheDoorsPassengersBoardAndTheNextStopEarnsOnTarget()
	{
		// The Coins label reads 1000 straight after this start, before any stop has paid out.
		StartGame(0, 1, 1000);
		Assert.Equal("1000", Label("Coins"));
		Ui.SetSlider("Speed", 1);
		Wait(3);
		// The doors are toggled before driving and the sprite name confirms they end up closed.
		Tap("Doors");
		Assert.Equal("closed", Find<Image>("Doors").sprite.name);

		DriveToStop();
		Assert.Equal("Austin", Label("NextStation"));
		Wait(0.1f);
		Assert.False(MC.cabine.enabled);
		Tap("Doors");
		Assert.Equal("open", Find<Image>("Doors").sprite.name);
		// Boarding pays out over time: gold rises from 1000 to exactly 1050 within 10 seconds, and
		// the Coins label follows it.
		Assert.True(WaitFor(() => StaticData.gold == 1050, 10));
		Assert.Equal("1050", Label("Coins"));
		Tap("Doors");
		Assert.Equal("closed", Find<Image>("Doors").sprite.name);

		// The first stop after leaving a station counts; On Target's first tier pauses the game.
		DriveToStop(0.5f);
		Assert.Equal("ON TARGET", Label("AchievementName"));
		Assert.Equal(1, StaticData.achivments["Station Collector"].CurrentValue);
		// While the achievement popup is open, a second at full speed must leave the player where
		// it was, which proves the pause. After OK the player moves again.
		var position = MC.player.transform.position;
		Ui.SetSlider("Speed", 1);
		Wait(1);
		Assert.Equal(position, MC.player.transform.position);
		Tap("AchievementOk");
		Wait(1);
		Assert.NotEqual(position, MC.player.transform.position);
	}

	[Fact]
	public void StoppingAtTheFinishWinsTheRewardAndTheNextLevel()
	{
		StaticData.Init();
		// Level 2 can only be started once LastLevel allows it; winning it saves level 3 and 500
		// gold to PlayerPrefs.
		StaticData.LastLevel = 2;
		StartGame(2);
		DriveToStop();
		Assert.True(Shown("WinScreen"));
		Assert.Equal("500", Label("Reward"));
		Assert.Equal(3, PlayerPrefs.GetInt("level"));
		Assert.Equal(500, PlayerPrefs.GetInt("gold"));
		// The ad placeholder is written to the captured output.
		Assert.Contains("an ad would show here", output.ToString());

		Tap("NextLevel");
		Wait(0.1f);
		Assert.Equal(3, StaticData.CurrentLevel);
		Assert.StartsWith("Next lesson.", Label("TutorialText"));

		// Mission 3 is won by reaching 70 km/h on the way and then stopping at Taylor.
		while (Shown("Tutorial")) Tap("Tutorial");
		Ui.SetSlider("Speed", 1);
		// The 70 km/h goal must be reached before the stop at Taylor counts as a win.
		Assert.True(WaitFor(() => MC.kmh >= 70, 10));
		DriveToStop(0.45f);
		Assert.True(Shown("WinScreen"));
		Assert.Equal("1000", Label("Reward"));
	}

	[Fact]
	public void MissionsAreLostUnderTheSpeedGoalOnTimeOutAndOnASkippedFinish()
	{
		StartGame(3);
		// Stopping without first reaching the speed goal loses mission 3.
		DriveToStop(0.6f);
		Assert.True(Shown("LoseScreen"));
		Assert.Contains("an ad would show here", output.ToString());

		StartGame(4);
		// The timer still runs at 119 seconds and has run out by 121, with the label at 0:00.
		Wait(119);
		Assert.False(Shown("LoseScreen"));
		Wait(2);
		Assert.True(Shown("LoseScreen"));
		Assert.Equal("0:00", Label("TimeLeft"));

		StartGame(2);
		// Output is cleared so that only ads shown after this point are counted.
		output.GetStringBuilder().Clear();
		Ui.SetSlider("Speed", 1);
		// At full speed on mission 2 without stopping, the finish is passed and the mission is
		// lost.
		Assert.True(WaitFor(() => Shown("LoseScreen"), 60));
		// One loss, one ad.
		Assert.Equal(1, output.ToString().Split("an ad would show here").Length - 1);
		Tap("LoseRestart");
		Wait(0.1f);
		Assert.Equal("Game", Engine.SceneName);
		Assert.False(Shown("LoseScreen"));
		while (Shown("Tutorial")) Tap("Tutorial");
		Ui.SetSlider("Speed", 1);
		Assert.True(WaitFor(() => Shown("LoseScreen"), 60));
		// From the lose screen, Upgrades loads the Menu scene with the upgrades panel open, while
		// LoseRestart above reloads Game.
		Tap("Upgrades");
		Wait(0.1f);
		Assert.Equal("Menu", Engine.SceneName);
		Assert.True(Shown("UpgradesPanel"));
	}

	[Fact]
	public void TheMissionRulesJudgeStationsByKind()
	{
		StartGame(1);
		// Calling the handlers directly tests the rules alone: skipping Taylor's sign wins mission
		// 1.
		MC.events.OnSignSkipped(StationNamed("Taylor"));
		Assert.True(Shown("WinScreen"));

		// Mission 5 must stop at every station between Marshall and Hope.
		StartGame(5);
		MC.events.OnLeaveStation(StationNamed("Marshall"));
		Assert.False(Shown("LoseScreen"));
		MC.events.OnEnterStation(StationNamed("Texarkana"));
		MC.events.OnStopStation(StationNamed("Texarkana"));
		MC.events.OnLeaveStation(StationNamed("Texarkana"));
		Assert.False(Shown("LoseScreen"));
		// Passing Marshall and stopping at Texarkana keep mission 5 alive, but leaving Hope
		// without a stop loses it.
		MC.events.OnLeaveStation(StationNamed("Hope"));
		Assert.True(Shown("LoseScreen"));

		StartGame(7);
		MC.events.OnLeaveStation(StationNamed("McGregor"));
		// On mission 7, skipping the Amtrak Dallas Union sign after McGregor loses at once.
		MC.events.OnSignSkipped(StationNamed("Amtrak Dallas Union"));
		Assert.True(Shown("LoseScreen"));

		// In free ride a skipped station is charged once, and gold stops at 0.
		StartGame(0, 1, 1000);
		MC.events.OnSignSkipped(StationNamed("Austin"));
		MC.events.OnLeaveStation(StationNamed("Austin"));
		// Skip and leave for the same station charge 200 only once: 1000 becomes 800.
		Assert.Equal(800, StaticData.gold);
		// Taking 5000 from 800 leaves gold at 0, not negative.
		MC.events.AddGold(-5000);
		Assert.Equal(0, StaticData.gold);
	}

	[Fact]
	public void FreeRideChargesForSkippedStationsRedSemaphoresAndSpeeding()
	{
		StaticData.Init();
		StaticData.LastLine = 2;
		// The large starting gold keeps penalties from ending the ride before all three are seen.
		StartGame(0, 1, 100000);
		var seen = new HashSet<string>();
		Ui.SetSlider("Speed", 1);
		// Achievement popups pause the game, so they are dismissed. Each penalty popup is recorded
		// as title plus amount until three different ones are seen.
		WaitFor(() =>
		{
			if (Shown("Achievement")) Tap("AchievementOk");
			if (Shown("Penalty")) seen.Add(Label("PenaltyTitle") + " " + Label("PenaltyAmount"));
			return seen.Count == 3;
		}, 200);
		Assert.Contains("Station Penalty -200", seen);
		Assert.Contains("Semaphore Penalty -150", seen);
		Assert.Contains("Speed Penalty -100", seen);
		Assert.Equal(StaticData.gold.ToString(), Label("Coins"));
		// After these penalties Careful Driver stays at level 0.
		Assert.Equal(0, StaticData.achivments["Careful Driver"].Level);
	}

	[Fact]
	public void FreeRideIsLostOutOfCoinsAndLeavingTheLastStationOpensTheNextLine()
	{
		// Penalties use up the 150 coins, so the ride ends with "OUT OF COINS" and gold at exactly
		// 0.
		StartGame(0, 1, 150);
		Ui.SetSlider("Speed", 1);
		Assert.True(WaitFor(() => Shown("LoseScreen"), 60));
		Assert.Equal("OUT OF COINS", Label("LoseText"));
		Assert.Equal(0, StaticData.gold);

		StaticData.LastLine = 2;
		StartGame(0, 2, 100000);
		Ui.SetSlider("Speed", 1);
		Assert.True(WaitFor(() =>
		{
			if (Shown("Achievement")) Tap("AchievementOk");
			return Shown("NewLineScreen");
		}, 120));
		Assert.Equal(3, PlayerPrefs.GetInt("line"));
	}

	[Fact]
	public void DaylightRisesFromTheDarkStartOfMissionSix()
	{
		StartGame(6);
		// Light starts at 0 and reaches 0.12 after 30 seconds (to two decimals), while the red
		// part of ambient light rises.
		Assert.Equal(0, MC.global_light.intensity, 2);
		float sky = RenderSettings.ambientLight.r;
		Wait(30);
		Assert.Equal(0.12f, MC.global_light.intensity, 2);
		Assert.True(RenderSettings.ambientLight.r > sky);
	}

	[Fact]
	public void ATrainPassesOnThePieceWhoseLogAsksForIt()
	{
		StartGame(0, 1, 100000);
		// Under 90 km/h, so no Speed Lover popup pauses the game.
		Ui.SetSlider("Speed", 0.9f);
		// The train waits at the origin until a piece enables it. That piece's log must contain
		// the enabling entry, and the train must keep moving.
		Assert.True(WaitFor(() => MC.some_train.transform.position != Vector3.zero, 60));
		Assert.Contains("some_train_enable", MC.some_train.transform.parent.GetComponent<SubwayNode>().data.log);
		var position = MC.some_train.transform.position;
		Wait(0.5f);
		Assert.NotEqual(position, MC.some_train.transform.position);
	}
}
