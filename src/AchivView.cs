/*
 * Shows an achievement's saved level as "LEVEL n" when enabled, and hides the whole object when
 * that level is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivView : MonoBehaviour
{
	public Text level_label;
	public string key;
	public CanvasGroup alpha;
	int level;
	public int Level {get{return level;} set{ level = value; level_label.text = "LEVEL " + value.ToString();}}

	void OnEnable()
	{
		Level = StaticData.achivments[key].Level;
		if(level == 0)
		{
			gameObject.SetActive(false);
		}
	}
}
