/*
 * Shows the open or closed sprite depending on whether this line id exceeds the last unlocked
 * line.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineButton : MonoBehaviour
{
	public int id;
	public Image img;
	public Sprite close;
	public Sprite open;


	void OnEnable()
	{
		img.sprite = id > StaticData.LastLine ? close : open;
	}
}
