/*
 * Flattens every RailData's direct and reverse waypoints to the height of its first direct point,
 * then marks the asset dirty.
 */
using UnityEngine;

public class NormalizeNodeY : MonoBehaviour
{
	[SerializeField]
	public RailData[] data;

	[ContextMenu("NORMALIZE")]
	public void Normalize()
	{
		foreach (var item in data)
		{
			var val = item.DirectWayPoints[0].y;
			for (int i = 0; i < item.DirectWayPoints.Length; i++)
			{
				item.DirectWayPoints[i].y = val;
			}

			for (int i = 0; i < item.ReversWayPoints.Length; i++)
			{
				item.ReversWayPoints[i].y = val;
			}

			item.SetDirty();
		}
	}
}
