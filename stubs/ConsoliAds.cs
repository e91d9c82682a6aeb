// Stand-in for the ConsoliAds ad SDK: prints what it is asked; no ad is shown and nothing is sent.
using UnityEngine;

public class ConsoliAds : MonoBehaviour {

	public static ConsoliAds Instance;

	public string rateUsURL;

	void Awake ()
	{
		Instance = this;
	}

	public void LogScreen (string screen)
	{
		ConsoliGSSUtills.logScreen (screen);
	}

	public string RateUsURL ()
	{
		return rateUsURL;
	}
}

public static class ConsoliGSSUtills {

	public static void hideBanner ()
	{
		Debug.Log ("ads: banner hidden");
	}

	public static void logScreen (string screen)
	{
		Debug.Log ("ads: screen " + screen);
	}

	public static void showAd (int placement)
	{
		Debug.Log ("ads: interstitial " + placement);
	}
}
