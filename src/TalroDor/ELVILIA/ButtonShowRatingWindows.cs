/*
 * Toggles the rating panel on click, and rewrites its label every frame to match whether the panel
 * is currently visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.ELVILIA{
	public class ButtonShowRatingWindows : MonoBehaviour {

		public Text text;

		void Update(){

			SetText ();
		}

		public void OnClicked(){
			RateUsManager.ShowRateUs(!RateUsManager.RateUsIsVisible ());
		}

		void SetText(){
			if (RateUsManager.RateUsIsVisible ()) {
				text.text = "Hide Rating Windows";
			} else {
				text.text = "Show Rating Windows";
			}
		}
		
	}
}
