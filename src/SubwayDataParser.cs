/*
 * Editor helpers for RailData assets. Save Revers rebuilds each reverse path as the direct path
 * run backwards. Load WP reads a JSON TextAsset from Resources and writes its i-th entry into
 * data[i].
 */
using UnityEngine;

public class SubwayDataParser : MonoBehaviour
{
	[SerializeField]
    public RailData[] data;
	[SerializeField]
	public string file = "data_json";

	[System.Serializable]
	public class WayPoints
	{
		public Vector3[] DirectWayPoints;
		public Vector3[] ReversWayPoints;
	}

	/// <summary>
	/// The file's layout: one entry per RailData, in the order of data.
	/// </summary>
	[System.Serializable]
	public class WayPointsFile
	{
		public WayPoints[] data;
	}

	[ContextMenu("Save Revers")]
	private void Save()
	{
		foreach (var item in data)
		{
			var revers = (Vector3[])item.DirectWayPoints.Clone();
			System.Array.Reverse(revers);
			item.Write(item.DirectWayPoints, revers);
		}
	}

	[ContextMenu("Load WP")]
	private void Load()
	{
		var asset = Resources.Load(file) as TextAsset;
		var points = JsonUtility.FromJson<WayPointsFile>(asset.text);
		// The loop runs over data.Length, so the file needs at least that many entries.
		for (int i = 0; i < data.Length; i++)
		{
			data[i].Write(points.data[i].DirectWayPoints, points.data[i].ReversWayPoints);
		}
	}
}
