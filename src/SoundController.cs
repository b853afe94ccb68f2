/*
 * Plays the station and door sounds on request. CloseDoors also starts a coroutine that waits
 * close_doors_length seconds, then stops the closing sound and calls done; each call starts its
 * own wait.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public AudioSource enter_station;
	public AudioSource leave_station;
	public AudioSource open_doors;
	public AudioSource close_doors;
	public float close_doors_length = 2;

	public void EnterStation()
	{
		enter_station.Play();
	}

	public void LeaveStation()
	{
		leave_station.Play();
	}

	public void OpenDoors()
	{
		open_doors.Play();
	}

	/// <summary>
	/// done is called once the closing sound has played, in scaled time.
	/// </summary>
	public void CloseDoors(Action done)
	{
		close_doors.Play();
		StartCoroutine(WaitClosed(done));
	}

	IEnumerator WaitClosed(Action done)
	{
		yield return new WaitForSeconds(close_doors_length);
		// The sound is stopped before done runs, so a done that plays it again leaves it playing.
		close_doors.Stop();
		done();
	}
}
