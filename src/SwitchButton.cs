using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A two-state button (the travel direction). A tap only raises OnClick; Switch flips the state.
/// </summary>
public class SwitchButton : MonoBehaviour
{
	public Image image;
	public Sprite first_sprite;
	public Sprite second_sprite;

	public event Action<SwitchButton> OnClick;

	bool second;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			if (OnClick != null) OnClick(this);
		});
	}

	public void Switch()
	{
		second = !second;
		image.sprite = second ? second_sprite : first_sprite;
	}
}
