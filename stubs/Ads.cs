// Stand-ins for the ad service and the analytics service: show and send nothing, log each request.
using UnityEngine;

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }
	public void Init(string adUnitId) { Debug.Log("ad: init " + adUnitId); }
	public void LoadInterstitialAd() { Debug.Log("ad: interstitial requested"); }
}

public class Analytics
{
	public static readonly Analytics gua = new Analytics();
	public void sendEventHit(string category, string action, string label, int value)
	{
		Debug.Log("analytics: " + category + " " + action);
	}
}
