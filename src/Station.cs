using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A platform on a station node; its GameObject's name is the station's name. Each direction has
/// its own stop sign, camera spot and passenger spots.
/// </summary>
public class Station : MonoBehaviour
{
	public float stop_distance_offset = 3;
	public GameObject direct_stop_sign;
	public GameObject revers_stop_sign;
	public Transform direct_camera_spot;
	public Transform revers_camera_spot;
	public Transform[] direct_spots;
	public Transform[] revers_spots;
	public Passenger passenger_prefab;

	List<Passenger> waiting = new List<Passenger>();
	MainTrain train;

	public GameObject GetStopSign(bool direct)
	{
		return direct ? direct_stop_sign : revers_stop_sign;
	}

	public Transform GetCameraSpot(bool direct)
	{
		return direct ? direct_camera_spot : revers_camera_spot;
	}

	/// <summary>
	/// Puts capacity passengers, at most one per spot, on the platform for this direction.
	/// </summary>
	public void InitSpots(bool direct, int capacity)
	{
		foreach (var man in waiting)
		{
			if (man != null) man.Clear();
		}
		waiting.Clear();

		var spots = direct ? direct_spots : revers_spots;
		for (int i = 0; i < Mathf.Min(capacity, spots.Length); i++)
		{
			var man = Instantiate(passenger_prefab);
			man.transform.SetParent(transform);
			man.transform.position = spots[i].position;
			man.gameObject.SetActive(true);
			waiting.Add(man);
		}
	}

	/// <summary>
	/// Opens the train's doors and sends every waiting passenger to the door nearest to them.
	/// </summary>
	public void GoToTrain(bool direct, MainTrain train)
	{
		this.train = train;
		foreach (var door in train.doors)
		{
			door.Open();
		}

		waiting.RemoveAll(man => man == null);
		foreach (var man in waiting)
		{
			Door nearest = train.doors[0];
			foreach (var door in train.doors)
			{
				if (Vector3.Distance(man.transform.position, door.Center.position) < Vector3.Distance(man.transform.position, nearest.Center.position))
					nearest = door;
			}
			man.GoTo(nearest);
		}
	}

	/// <summary>
	/// Closes the doors; passengers who have not boarded stay on the platform.
	/// </summary>
	public void DoorsClosed(bool direct)
	{
		if (train != null)
		{
			foreach (var door in train.doors)
			{
				door.Close();
			}
		}

		waiting.RemoveAll(man => man == null);
		foreach (var man in waiting)
		{
			man.GoTo(null);
		}
	}
}
