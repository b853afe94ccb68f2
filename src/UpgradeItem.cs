/*
 * Shows and buys one upgrade type for the currently selected train. Buying deducts the price at
 * the current level and raises both the upgrade table level and the train's own level, which Save
 * persists. It then refreshes the button and the gold display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour
{
	public UpgradeType type;
	public Text level_label;
	public Text price_label;
	public GameObject buy_button;
	public Text money;

	void OnEnable()
	{
		level_label.text = "LEVEL " + StaticData.Upgrades[StaticData.SelectedTrain][type].level;
		UpdateButton();
		money.text = StaticData.gold.ToString();
	}

	public void BuyClick()
	{
		if(StaticData.gold < GetPrice)
		{
			return;
		}

		StaticData.gold -= GetPrice;
		StaticData.Upgrades[StaticData.SelectedTrain][type].level++;
		StaticData.trains[StaticData.SelectedTrain].upgrade_level[type]++;

		UpdateButton();
		money.text = StaticData.gold.ToString();
		StaticData.Save();
	}

	/// <summary>
	/// The price is the entry at the current level, so level 2 costs prices[2], which is 600 in the
	/// default table.
	/// </summary>
	int GetPrice {get{return StaticData.Upgrades[StaticData.SelectedTrain][type].prices[StaticData.Upgrades[StaticData.SelectedTrain][type].level];}}

	void UpdateButton()
	{
		// The buy button hides once the level reaches the last price index.
		if(StaticData.Upgrades[StaticData.SelectedTrain][type].level == StaticData.Upgrades[StaticData.SelectedTrain][type].prices.Length - 1)
		{
			buy_button.SetActive(false);
		}
		else
		{
			buy_button.SetActive(true);
			price_label.text = GetPrice.ToString();
		}
		// Labels show the level plus one, so level 0 reads "LEVEL 1".
		level_label.text = "LEVEL " + (StaticData.Upgrades[StaticData.SelectedTrain][type].level + 1).ToString();
	}
}
