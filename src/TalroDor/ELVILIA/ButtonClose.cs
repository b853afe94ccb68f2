/*
 * Forwards a UI click to the static rate-us manager to hide its panel.
 */
using UnityEngine;

namespace TalroDor.ELVILIA{
	public class ButtonClose : MonoBehaviour {

		public void OnClickedClose(){
			RateUsManager.HideRateUsWindows ();
		}
		
	}
}
