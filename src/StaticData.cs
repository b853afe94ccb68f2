/*
 * Holds all game state as static fields shared across scenes: progress counters, missions, trains,
 * per-train upgrade tables, achievements and gold. Init must run before anything reads these
 * tables. It builds the upgrades and achievements, then Load overwrites them from PlayerPrefs, and
 * Loaded makes later calls do nothing. Save writes the same keys that Load reads, so the two must
 * change together.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticData
{
	public static bool Loaded = false;
	public static int LastLevel = 1;
	public static int CurrentLevel = 0;
	public static int LastLine = 1;
	public static int CurrentLine = 1;
	public static int SelectedTrain = 0;

	/// <summary>
	/// Missions are ordered by level, so the index is the level number minus one.
	/// </summary>
	static Mission[] missions = new Mission[]
	{
		new Mission("Taylor", "Taylor", 200){distance_before_station = true, just_reach = true, can_ignore_stations = true},
		new Mission("Longview", "Longview", 500){distance_before_station = true},
		new Mission("Austin", "Taylor", 1000){max_speed_challenge = true, max_speed = 70},
		new Mission("City of Mineola", "Longview", 2000){time_limit_challenge = true, time_limit = 120},
		new Mission("Marshall", "Hope", 3000){time_limit_challenge = true, time_limit = 240},
		new Mission("Malvern", "Poplar Bluff", 5000){time_limit_challenge = true, time_limit = 240},
		new Mission("McGregor", "City of Mineola", 7000){time_limit_challenge = true, time_limit = 300},
		new Mission("Texarkana", "Malvern", 10000){time_limit_challenge = true, time_limit = 300},
		new Mission("Amtrak Dallas Union", "Hope", 15000){time_limit_challenge = true, time_limit = 300},
		new Mission("Arkadelphia", "St. Louis", 20000){time_limit_challenge = true, time_limit = 300}
	};

	/// <summary>
	/// IDs are 1-based: GetMission(1) returns missions[0].
	/// </summary>
	public static Mission GetMission(int ID)
	{
		return missions[ID - 1];
	}

	public static bool first_time = true;

	/// <summary>
	/// Constructor order is speed, brakes, capacity multipliers; only the first train starts
	/// bought, and the others carry a price.
	/// </summary>
	public static TrainInfo[] trains = new TrainInfo[]{
		new TrainInfo(1, 1, 5){bought = true}, 
		new TrainInfo(1.2f, 1.5f, 5){price = 10000},
		new TrainInfo(1.5f, 2, 10){price = 50000}
	};

	public static int gold;
	public static List<Dictionary<UpgradeType, Upgrade>> Upgrades;

	/// <summary>
	/// A getter that builds new dictionaries and Upgrade objects on every read, so each caller gets
	/// its own set.
	/// </summary>
	static Dictionary<UpgradeType, Upgrade> default_upgrade_obj
	{
		get
		{
			Dictionary<UpgradeType, Upgrade> default_upgrade = new Dictionary<UpgradeType, Upgrade>();
		
			default_upgrade.Add(UpgradeType.Engine, new Upgrade(){prices = new int[]{200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800, 2000}, values = new float[]{0, 10, 15, 20, 25, 30, 35, 40, 45, 50}, level = 0});
			default_upgrade.Add(UpgradeType.Brakes, new Upgrade(){prices = new int[]{200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800, 2000}, values = new float[]{0, 10, 15, 20, 25, 30, 35, 40, 45, 50}, level = 0});
			default_upgrade.Add(UpgradeType.Capacity, new Upgrade(){prices = new int[]{200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800, 2000}, values = new float[]{5, 7, 9, 11, 13, 15, 16, 17, 18, 19, 20}, level = 0});
			return default_upgrade;
		}
	}

	static void InitUpgrades()
	{
		Upgrades = new List<Dictionary<UpgradeType, Upgrade>>();
		// One set per train, because Load indexes both with the same i.
		for(int i = 0; i < trains.Length; i++)
		{
			// Because each read is fresh, buying an upgrade for one train leaves the other trains'
			// levels untouched.
			Upgrades.Add(default_upgrade_obj);
		}
	}

	public static Dictionary<string, Achivment> achivments;

	static void InitAchivments()
	{
		achivments = new Dictionary<string, Achivment>();
		achivments.Add("Careful Driver", new Achivment(){ID = 1, Name = "Careful Driver", goals = new int[5]{10, 20, 50, 80, 120}});
		achivments.Add("On Target", new Achivment(){ID = 2, Name = "On Target", goals = new int[5]{1, 3, 5, 7, 10}});
		achivments.Add("Speed Lover", new Achivment(){ID = 3, Name = "Speed Lover", goals = new int[5]{90, 100, 110, 120, 130}});
		achivments.Add("Station Collector", new Achivment(){ID = 4, Name = "Station Collector", goals = new int[5]{5, 10, 20, 30, 50}});
		achivments.Add("Money Maker", new Achivment(){ID = 5, Name = "Money Maker", goals = new int[5]{1000, 5000, 10000, 20000, 40000}});
	}

	public static void Init()
	{
		if(Loaded)
		{
			return;
		}
		InitUpgrades();
		InitAchivments();
		Load();
		Loaded = true;
	}

	/// <summary>
	/// Key names for PlayerPrefs; the line key and the per-train and per-achievement keys are built
	/// inline.
	/// </summary>
	const string _gold = "gold";
	const string _level = "level";
	const string _first_time = "first time";
	const string _engine = "engine";
	const string _brakes = "brakes";
	const string _capacity = "capacity";

	public static void Save()
	{
		PlayerPrefs.SetInt(_gold, gold);
		PlayerPrefs.SetInt(_level, LastLevel);
		PlayerPrefs.SetInt("line", LastLine);
		PlayerPrefs.SetInt(_first_time, first_time ? 1 : 0);

		for(int i = 0; i < trains.Length; i++)
		{
			// Each train is stored under "Train" plus its index, for example "Train0", as the
			// string from SaveInStr.
			PlayerPrefs.SetString("Train" + i.ToString(), trains[i].SaveInStr());
		}

		foreach(var pair in achivments)
		{
			// Achievement keys append the dictionary key, for example "AchivLvl_Speed Lover".
			PlayerPrefs.SetInt("AchivLvl_" + pair.Key, pair.Value.Level);
			PlayerPrefs.SetInt("AchivVal_" + pair.Key, pair.Value.CurrentValue);
		}
	}

	/// <summary>
	/// Resets progress and writes it out at once, so the gold key exists and the next Load reads
	/// the saved values. Trains and achievements keep their in-memory state.
	/// </summary>
	public static void LoadDefault()
	{
		LastLevel = 1;
		gold = 0;
		LastLine = 1;
		first_time = true;
		Save();
	}

	public static void Load()
	{
		// The gold key marks an existing save; without it the defaults are written instead.
		if(!PlayerPrefs.HasKey(_gold))
		{
			LoadDefault();
			return;
		}
		gold = PlayerPrefs.GetInt(_gold);
		LastLevel = PlayerPrefs.GetInt(_level);
		// Line falls back to 1 when its key is missing, whereas level falls back to 0.
		LastLine = PlayerPrefs.GetInt("line", 1);
		first_time = PlayerPrefs.GetInt(_first_time) == 1;

		for(int i = 0; i < trains.Length; i++)
		{
			trains[i].LoadFromStr(PlayerPrefs.GetString("Train" + i.ToString()));
			// Copies each saved train level into that train's upgrade table, which UpgradeItem
			// reads for prices and labels.
			Upgrades[i][UpgradeType.Engine].level = trains[i].upgrade_level[UpgradeType.Engine];
			Upgrades[i][UpgradeType.Brakes].level = trains[i].upgrade_level[UpgradeType.Brakes];
			Upgrades[i][UpgradeType.Capacity].level = trains[i].upgrade_level[UpgradeType.Capacity];
		}

		foreach(var pair in achivments)
		{
			// A missing achievement key gives level 0 and value 0.
			pair.Value.SetLevel(PlayerPrefs.GetInt("AchivLvl_" + pair.Key, 0));
			pair.Value.SetValue(PlayerPrefs.GetInt("AchivVal_" + pair.Key, 0));
		}
	}
}
