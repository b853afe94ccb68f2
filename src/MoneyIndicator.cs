/*
 * Shows a coin count: setting Money writes the number into label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyIndicator : MonoBehaviour
{
	public Text label;

	public int Money { set { label.text = value.ToString(); } }
}
