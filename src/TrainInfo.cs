/*
 * Holds one train's base stat multipliers, price, ownership flag and per-stat upgrade levels, and
 * turns the levels and ownership into a comma-separated string for PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainInfo
{
	public Dictionary<UpgradeType, float> base_val;
	public Dictionary<UpgradeType, int> upgrade_level;
	public int price;
	public bool bought;

	public TrainInfo() : this(0, 0, 0)
	{
	}
	public TrainInfo(float speed, float brakes, float capa)
	{
		base_val = new Dictionary<UpgradeType, float>();
		base_val.Add(UpgradeType.Engine, speed);
		base_val.Add(UpgradeType.Brakes, brakes);
		base_val.Add(UpgradeType.Capacity, capa);

		upgrade_level = new Dictionary<UpgradeType, int>();
		upgrade_level.Add(UpgradeType.Engine, 0);
		upgrade_level.Add(UpgradeType.Brakes, 0);
		upgrade_level.Add(UpgradeType.Capacity, 0);
	}

	public string SaveInStr()
	{
		// For example, levels 2, 0, 1 on an owned train give "2,0,1,True"; LoadFromStr reads the
		// fields in the same order.
		string res = string.Format("{0},{1},{2},{3}"
			,upgrade_level[UpgradeType.Engine]
			,upgrade_level[UpgradeType.Brakes]
			,upgrade_level[UpgradeType.Capacity]
			,bought);
		return res;
	}

	public void LoadFromStr(string str)
	{
		string[] data = str.Split(',');
		upgrade_level[UpgradeType.Engine] = int.Parse(data[0]);
		upgrade_level[UpgradeType.Brakes] = int.Parse(data[1]);
		upgrade_level[UpgradeType.Capacity] = int.Parse(data[2]);
		// bool.Parse accepts the "True" or "False" text that SaveInStr writes.
		bought = bool.Parse(data[3]);
	}
}
