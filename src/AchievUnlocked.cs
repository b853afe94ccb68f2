/*
 * Pauses the game through MainController, then shows this panel and fills its image, level text,
 * description and name from the arguments.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievUnlocked : MonoBehaviour {

    public Image img;
    public Text level_label;
    public Text description_label;
    public Text name_label;

    public void Show(Sprite spr, int lvl, string description, string name)
    {
        MainController.Instance.Pause();
        gameObject.SetActive(true);
        img.sprite = spr;
        level_label.text = "LEVEL " + lvl;
        description_label.text = description;
        name_label.text = name;
    }
}
