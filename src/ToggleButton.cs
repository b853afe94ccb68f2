using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An on / off button (the doors). A tap only raises OnClick; the listener decides IsOn.
/// </summary>
public class ToggleButton : MonoBehaviour
{
	public Image image;
	public Sprite on_sprite;
	public Sprite off_sprite;

	public event Action<ToggleButton> OnClick;

	bool is_on;

	public bool IsOn
	{
		get { return is_on; }
		set
		{
			is_on = value;
			image.sprite = value ? on_sprite : off_sprite;
		}
	}

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			if (OnClick != null) OnClick(this);
		});
	}
}
