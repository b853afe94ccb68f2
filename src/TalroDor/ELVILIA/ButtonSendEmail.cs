/*
 * Forwards a UI click to the rate-us manager to open a prefilled email.
 */
using UnityEngine;

namespace TalroDor.ELVILIA{
	public class ButtonSendEmail : MonoBehaviour {
		
		public void OnClikedSendEmail(){
			RateUsManager.SendEmail ();
		}
	}
}
