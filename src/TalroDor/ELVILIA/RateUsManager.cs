/*
 * Runs the rating prompt. One scene instance stores itself in a static field so that the static
 * show, hide, store and email calls can reach its panel. It listens for star ratings, then shows
 * either the store button or the email button depending on the score. It remembers in PlayerPrefs
 * once either button is used. Start must run before any static call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.ELVILIA
{
	public class RateUsManager : MonoBehaviour
	{
		public bool isAmazon;

		public string iD_iOS = "IOS_APP_ID";
		
		public string bundleIdAndroid = "com.example.app";
		
		public string amazonID = "AMAZON_APP_ID";
		
		public float numberOfStarsToAcceptReview = 3.5f;
		
		public string email = "me@example.com";
		public string subject = "My Subject";
		public string body = "My Body\r\nFull of non-escaped chars";

	
		public GameObject buttonRateUs;
		public GameObject buttonWriteUs;
		public Button closeRateUs;
		public GameObject panel;

		/// <summary>
		/// Set in Start; the most recent instance to start replaces any earlier one.
		/// </summary>
		static RateUsManager self;
	

		public string url_ios
		{
			get {

				return "https://itunes.apple.com/us/app/id" + iD_iOS;
			}
		}

		public string url_android
		{
		    get {
		      
				return "https://play.google.com/store/apps/details?id=" + bundleIdAndroid;
		 	}
		}

		public string url_amazon
		{
			get {

				return "https://www.amazon.fr/dp/"+amazonID;
			}
		}

		/// <summary>
		/// Returns the Android store link, or the alternate store link when isAmazon is set.
		/// </summary>
		public string URL_STORE
		{
			get { 
				var url = url_android;
	
				if (isAmazon)
					url = url_amazon;
	
				return url; 
			} 
			
		}


		/// <summary>
		/// Static so that ShowRateUsMessage can check it without an instance.
		/// </summary>
		static bool playerRatedUs;
		const string RATE_US = "RateUs";


		public static bool PlayerRatedUs{
			get{ return playerRatedUs; }
		}

		/// <summary>
		/// Reads the saved flag, and makes pressing either the store or the email button count as
		/// having rated, so ShowRateUsMessage stops opening the panel.
		/// </summary>
		void CheckPlayerRatedUs()
		{
			playerRatedUs = PlayerPrefs.GetInt (RATE_US, 0) == 1;

			buttonRateUs.GetComponent<Button>().onClick.AddListener(() => 
			{
				SavePlayerRateUs();
			});

			buttonWriteUs.GetComponent<Button>().onClick.AddListener(() => 
			{
				SavePlayerRateUs();
			});
		}

		/// <summary>
		/// Writes the flag and saves PlayerPrefs at once, then runs the close button's onClick
		/// handlers as if it were pressed.
		/// </summary>
		public void SavePlayerRateUs(){


			playerRatedUs = true;
			PlayerPrefs.SetInt(RATE_US, 1);
			PlayerPrefs.Save();

			closeRateUs.onClick.Invoke();

		}

		public static void ShowRateUsMessage()
		{

			if (!playerRatedUs) {

				ShowRateUs(true);
			}
		}

		public void ShowForcedRateUsMessage(bool show){
			ShowRateUs (show);
		}

		private RateUsData rateUsData;
		void Start()
		{
			// Loads the settings asset named RateUsData from a Resources folder.
			rateUsData = Resources.Load("RateUsData") as RateUsData;
			
			iD_iOS = rateUsData.Get_iD_iOS();
			bundleIdAndroid = rateUsData.Get_Bundle_ID_Android();
			
			email = rateUsData.Get_E_Mail();
			CheckPlayerRatedUs ();
			self = this;

			// Unsubscribed in OnDestroy, so a destroyed manager hears no more ratings.
			StarsManager.onNewratingEvent += onNewratingEvent;

			// The panel and both buttons start hidden until a rating arrives or a show call is
			// made.
			buttonRateUs.SetActive(false);
			buttonWriteUs.SetActive(false);
			panel.SetActive(false);
		
            email = "support@trainsim.example";
            bundleIdAndroid = "com.example.train";
            iD_iOS = "123";
        }

		void OnDestroy()
		{
			StarsManager.onNewratingEvent -= onNewratingEvent;
		}

        void onNewratingEvent(int num){

			// Missing references are found by object name under RateUsCanvas, so those names must
			// stay unchanged in the scene.
			if (panel == null)
				panel = GameObject.Find ("RateUsCanvas").transform.Find ("Panel").gameObject;

			if (closeRateUs == null) 
				closeRateUs = panel.transform.Find ("ButtonClose").gameObject.GetComponent<Button> ();

			panel.SetActive (true);

			float stars = num + 1;
	
			if (buttonWriteUs == null)
				buttonWriteUs = panel.transform.Find ("ButtonEmail").gameObject;

			if (buttonRateUs == null)
				buttonRateUs = panel.transform.Find("ButtonRateUs").gameObject;
			
			
			// Exactly one button shows: with the default threshold of 3.5, num 2 gives 3 stars and
			// the email button, and num 3 gives 4 stars and the store button.
			buttonRateUs.SetActive(stars >= numberOfStarsToAcceptReview);
			buttonWriteUs.SetActive (stars < numberOfStarsToAcceptReview);

		}

		public static void ShowRateUs(bool show){

			self.panel.SetActive (show);

		}

		public static void ShowRateUsWindows(){

			ShowRateUs(true);
		}

		public static void HideRateUsWindows()
		{
			ShowRateUs(false);
		}

		public static bool RateUsIsVisible(){

			return self.panel.activeInHierarchy;
		}


		public static void OpenRateUsURL()
		{

			Application.OpenURL(self.URL_STORE);
		}


		public static void SendEmail ()
		{
			// Each part is escaped with spaces as %20, so "My Subject" becomes "My%20Subject".
			string mailto = "mailto:" + MyEscapeURL (self.email)
				+ "?subject=" + MyEscapeURL (self.subject)
				+ "&body=" + MyEscapeURL (self.body);
			print ("url to open : " + mailto);
			Application.OpenURL (mailto);
		}

		/// This is a workaround for a bug in Unity4
		/// WWW.EscapeURL converts a space to '+' instead of '%20':
		/// http://answers.unity3d.com/questions/447639/wwwescapeurl-bug-spaces-are-converted-to-not-perce.html
		private static string MyEscapeURL (string url)
		{
			return WWW.EscapeURL (url).Replace ("+", "%20");
		}
	}
}
