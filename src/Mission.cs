/*
 * Describes one mission by start and finish stations and a reward; optional flags and limits, set
 * through object initializers, select the challenge.
 */
using UnityEngine;

public class Mission
{
	public string station_start;
	public string station_finish;
	public int reward;

	public bool just_reach;
	public bool distance_before_station;
	public bool max_speed_challenge;
	public float max_speed;
	public bool time_limit_challenge;
	public float time_limit;
	public bool can_ignore_stations;
	public bool freeride;

	public Mission(string start, string end, int reward)
	{
		station_start = start;
		station_finish = end;
		this.reward = reward;
	}
}
