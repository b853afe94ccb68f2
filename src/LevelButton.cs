/*
 * Unlocks a level button, hiding its lock image and numbering it from its sibling index, so the
 * third child becomes level 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	public Button button;
	public Image block_image;
	public Text label;

	bool opened;

	public int id;

	public void Open()
	{
		block_image.enabled = false;
		button.enabled = true;
		label.enabled = true;
		id = transform.GetSiblingIndex() + 1;
		label.text = id.ToString();
	}
}
