/*
 * Tracks a tiered achievement: the level indexes the goals array, and adding value raises the
 * level once the next goal is reached.
 */
using UnityEngine;

public class Achivment
{
	public int ID;
	public string Name;
	public int[] goals;

	int current_value;
	int achiv_level;

	public void SetValue(int val)
	{
		current_value = val;
	}

	public void SetLevel(int val)
	{
		achiv_level = val;
	}

	public bool AddValueAndCheckLevel(int val)
	{
		current_value = current_value + val;
		// At most one level is gained per call, even if several goals are passed; after the last
		// goal the level stays where it is.
		if(achiv_level < goals.Length && current_value >= goals[achiv_level])
		{
			achiv_level++;
			return true;
		}
		return false;
	}

	public int DeltaToNextLevel {get{return achiv_level < goals.Length ? goals[achiv_level] - goals[achiv_level -1] : 0;}}
	public int CurrentLevelValue {get{return achiv_level < goals.Length ? goals[achiv_level] : 0;}}
	public int CurrentValue {get{return current_value;}}
	public int Level {get{return achiv_level;}}
}
