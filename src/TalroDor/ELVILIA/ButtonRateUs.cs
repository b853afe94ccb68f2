/*
 * Forwards a UI click to the rate-us manager, which opens the store page.
 */
using UnityEngine;

namespace TalroDor.ELVILIA{
	public class ButtonRateUs : MonoBehaviour {
		
		public void OnClikedRateUs(){
			RateUsManager.OpenRateUsURL ();
		}
		
	}
}
