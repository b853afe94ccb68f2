/*
 * Lets the player page through train models, shows the selected one's stats and ownership, and
 * buys it with gold. The selection index is written to StaticData.SelectedTrain, which other menus
 * read. Every change refreshes the text and shows either the go button or the price button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectTrainMenu : MonoBehaviour
{
	public GameObject[] trains;
	public Text speed_val;
	public Text brakes_val;
	public Text capa_val;
	public GameObject go_button;
	public GameObject price_button;
	public Text price_text;
	public Text coins_text;
	public Button next_button;
	public Button prev_button;

	int selected_train;	

	void OnEnable()
	{
		selected_train = StaticData.SelectedTrain;
		// The arrows reflect the edges: index 0 disables previous, and the last index disables
		// next.
		next_button.interactable = selected_train != trains.Length - 1;
		prev_button.interactable = selected_train != 0;
		UpdateHUDs();
		for(int i = 0; i < trains.Length; i++)
		{
			trains[i].SetActive(false);
		}
		trains[selected_train].SetActive(true);
	}


	public void NextTrain()
	{
		selected_train++;
		if(selected_train == trains.Length - 1)
		{
			next_button.interactable = false;
		}
		prev_button.interactable = true;
		trains[selected_train - 1].SetActive(false);
		trains[selected_train].SetActive(true);
		StaticData.SelectedTrain = selected_train;
		UpdateHUDs();
	}
	public void PrevTrain()
	{
		selected_train--;
		if(selected_train == 0)
		{
			prev_button.interactable = false;
		}
		next_button.interactable = true;
		trains[selected_train + 1].SetActive(false);
		trains[selected_train].SetActive(true);
		StaticData.SelectedTrain = selected_train;
		UpdateHUDs();
	}

	void UpdateHUDs()
	{
		TrainInfo info = StaticData.trains[selected_train];
		// Displayed speed is base_speed times kmh_mul times the train's engine multiplier, for
		// example 1.2 for the second train.
		speed_val.text = "SPEED: " + (MainController.base_speed * MainController.kmh_mul * info.base_val[UpgradeType.Engine]).ToString();
		brakes_val.text = "BRAKES: " + info.base_val[UpgradeType.Brakes].ToString();
		capa_val.text = "CAPACITY: " + info.base_val[UpgradeType.Capacity].ToString();
		go_button.SetActive(info.bought);
		price_button.SetActive(!info.bought);
		price_text.text = info.price.ToString();
		coins_text.text = StaticData.gold.ToString();
	}

	public void Buy()
	{
		TrainInfo info = StaticData.trains[selected_train];
		// Without enough gold nothing changes; a successful purchase is saved immediately.
		if(StaticData.gold < info.price)
		{
			return;
		}

		StaticData.gold -= info.price;
		info.bought = true;

		StaticData.Save();
		UpdateHUDs();
	}

}
