using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade track: price and value arrays, both indexed by the current level.
/// </summary>
public class Upgrade
{
	public int[] prices;
	public float[] values;
	public int level;

	public float Value
	{
		get{return values[level];}
	}
}
