using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down in scaled time, shown as m:ss, and calls on_end once at 0.
/// </summary>
public class Timer : MonoBehaviour
{
	public Text label;

	float time_left;
	Action on_end;

	public void Init(int seconds, Action on_end)
	{
		time_left = seconds;
		this.on_end = on_end;
		gameObject.SetActive(true);
		ShowTime();
	}

	void Update()
	{
		if (on_end == null) return;

		time_left = Mathf.Max(time_left - Time.deltaTime, 0);
		ShowTime();

		if (time_left == 0)
		{
			var end = on_end;
			on_end = null;
			end();
		}
	}

	void ShowTime()
	{
		int seconds = (int)Math.Ceiling(time_left);
		label.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}
}
