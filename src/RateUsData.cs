/*
 * A Unity asset holding the store IDs and contact email for the rating prompt, edited in the
 * inspector and exposed through read-only getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RateUsData", menuName = "RateUsManager/RateUsData", order = 0)]
public class RateUsData : ScriptableObject {
	[SerializeField]
	private string iD_iOS, Bundle_ID_Android,E_Mail;

	public string Get_iD_iOS()
	{
		return iD_iOS;
	}
	public string Get_Bundle_ID_Android()
	{
		return Bundle_ID_Android;
	}
	public string Get_E_Mail()
	{
		return E_Mail;
	}
}
