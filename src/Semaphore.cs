using System;
using UnityEngine;

/// <summary>
/// Red for a number of seconds after Activate, then green. OnOverlap tells once whether it was
/// red when the target passed it.
/// </summary>
public class Semaphore : MonoBehaviour
{
	public GameObject red_light;
	public GameObject green_light;

	public event Action<bool> OnOverlap;

	Transform target;
	float red_time;

	public bool Active { get { return gameObject.activeSelf; } }

	public void Activate(Transform target, int red_seconds)
	{
		this.target = target;
		red_time = red_seconds;
		red_light.SetActive(true);
		green_light.SetActive(false);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (target == null) return;

		if (red_time > 0)
		{
			red_time -= Time.deltaTime;
			red_light.SetActive(red_time > 0);
			green_light.SetActive(red_time <= 0);
		}

		if (target.InverseTransformPoint(transform.position).z < 0)
		{
			target = null;
			if (OnOverlap != null) OnOverlap(red_time > 0);
		}
	}
}
