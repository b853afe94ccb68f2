/*
 * Checks that progress saved through StaticData and PlayerPrefs survives a restart, and that
 * defaults are written when no save exists. Also tests the tier logic of Achivment and the
 * comma-separated string that TrainInfo saves and loads.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	[Fact]
	public void SavedProgressLoadsAfterARestart()
	{
		StaticData.Init();
		StaticData.gold = 1234;
		StaticData.LastLevel = 4;
		StaticData.LastLine = 3;
		StaticData.first_time = false;
		StaticData.trains[1].bought = true;
		// Brakes level 2 on train 1 loads back as level 2 with Value 15, while train 0 keeps level
		// 0.
		StaticData.trains[1].upgrade_level[UpgradeType.Brakes] = 2;
		StaticData.achivments["On Target"].AddValueAndCheckLevel(3);
		StaticData.Save();

		Restart();
		StaticData.Init();

		Assert.Equal(1234, StaticData.gold);
		Assert.Equal(4, StaticData.LastLevel);
		Assert.Equal(3, StaticData.LastLine);
		Assert.False(StaticData.first_time);
		Assert.True(StaticData.trains[1].bought);
		Assert.Equal(2, StaticData.Upgrades[1][UpgradeType.Brakes].level);
		Assert.Equal(15, StaticData.Upgrades[1][UpgradeType.Brakes].Value);
		Assert.Equal(0, StaticData.Upgrades[0][UpgradeType.Brakes].level);
		Assert.Equal(1, StaticData.achivments["On Target"].Level);
		Assert.Equal(3, StaticData.achivments["On Target"].CurrentValue);
	}

	[Fact]
	public void WithoutASaveTheDefaultsAreWrittenAndAnOldSaveGetsLineOne()
	{
		StaticData.Init();
		// With no save, Init writes defaults such as gold at once, with level 1 and first_time
		// set.
		Assert.True(PlayerPrefs.HasKey("gold"));
		Assert.Equal(1, StaticData.LastLevel);
		Assert.True(StaticData.first_time);

		// A save that has no line key loads with LastLine 1 and keeps its level 2.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("gold", 50);
		PlayerPrefs.SetInt("level", 2);
		for (int i = 0; i < 3; i++) PlayerPrefs.SetString("Train" + i, "0,0,0,False");
		Restart();
		StaticData.Init();
		Assert.Equal(1, StaticData.LastLine);
		Assert.Equal(2, StaticData.LastLevel);
	}

	[Fact]
	public void AchievementsClimbOneTierACallAndStopAtTheTop()
	{
		// With goals 1, 3 and 5, adding 10 only reaches tier 1. Each later call climbs one more
		// tier, even when it adds 0. At tier 3, further calls return false and both remaining
		// values read 0.
		var a = new Achivment { goals = new[] { 1, 3, 5 } };
		Assert.True(a.AddValueAndCheckLevel(10));
		Assert.Equal(1, a.Level);
		Assert.True(a.AddValueAndCheckLevel(0));
		Assert.True(a.AddValueAndCheckLevel(0));
		Assert.Equal(3, a.Level);
		Assert.False(a.AddValueAndCheckLevel(100));
		Assert.Equal(0, a.DeltaToNextLevel);
		Assert.Equal(0, a.CurrentLevelValue);
	}

	[Fact]
	public void TrainInfoRoundTripsItsSavedString()
	{
		var train = new TrainInfo(1, 1, 5) { bought = true };
		train.upgrade_level[UpgradeType.Engine] = 2;
		train.upgrade_level[UpgradeType.Capacity] = 1;
		// The string holds upgrade levels and then bought: Engine 2, an unset upgrade 0, Capacity
		// 1, True. The constructor arguments do not appear in it.
		Assert.Equal("2,0,1,True", train.SaveInStr());

		var loaded = new TrainInfo();
		loaded.LoadFromStr("2,0,1,True");
		Assert.Equal(2, loaded.upgrade_level[UpgradeType.Engine]);
		Assert.Equal(1, loaded.upgrade_level[UpgradeType.Capacity]);
		Assert.True(loaded.bought);
	}
}
