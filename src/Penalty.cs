using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a penalty's title and the coins taken for show_time seconds.
/// </summary>
public class Penalty : MonoBehaviour
{
	public Text title_label;
	public Text amount_label;
	public float show_time = 3;

	float time_left;

	public void Show(string title, int amount)
	{
		title_label.text = title;
		amount_label.text = "-" + amount;
		time_left = show_time;
		gameObject.SetActive(true);
	}

	void Update()
	{
		time_left -= Time.deltaTime;
		if (time_left <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}
