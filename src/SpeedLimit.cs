using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speed limit sign: while it is shown, driving faster than limit (km/h) raises OnBrake.
/// </summary>
public class SpeedLimit : MonoBehaviour
{
	public int limit = 60;
	public Text label;

	public event Action OnBrake;

	public bool Active { get { return gameObject.activeSelf; } }

	public void Activate()
	{
		label.text = limit.ToString();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (MainController.Instance.kmh > limit && OnBrake != null)
		{
			OnBrake();
		}
	}
}
