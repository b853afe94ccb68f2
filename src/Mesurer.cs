using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dial (speedometer, tachometer): the needle turns from min_angle at 0 to max_angle at
/// max_value, and the label shows the value.
/// </summary>
public class Mesurer : MonoBehaviour
{
	public float max_value = 160;
	public float min_angle = 120;
	public float max_angle = -120;
	public Transform arrow;
	public Text label;

	float value;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = value;
			arrow.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(min_angle, max_angle, value / max_value));
			label.text = ((int)value).ToString();
		}
	}
}
