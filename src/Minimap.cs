using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the next station and the distance left to it, until the train has passed it.
/// </summary>
public class Minimap : MonoBehaviour
{
	public Text station_label;
	public Text distance_label;

	float distance;
	bool empty = true;

	public bool Empty { get { return empty; } }

	public void AddStation(float distance, string name)
	{
		this.distance = distance;
		empty = false;
		station_label.text = name;
		distance_label.text = (int)distance + " M";
	}

	public void OnTrainMove(float distance)
	{
		this.distance -= distance;

		if (this.distance < 0)
		{
			empty = true;
			station_label.text = string.Empty;
			distance_label.text = string.Empty;
			return;
		}

		distance_label.text = (int)this.distance + " M";
	}
}
