using UnityEngine;

public class SubwayDataParser : MonoBehaviour
{
	[SerializeField]
    public RailData[] data;
	[SerializeField]
	public string file = "data_json";

	[ContextMenu("Save Revers")]
	private void Save()
	{
		
	}

	[ContextMenu("Load WP")]
	private void Load()
	{
		
	}
}
