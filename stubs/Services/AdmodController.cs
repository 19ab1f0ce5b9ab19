// Stand-in for the game's AdMob ad service (Google Mobile Ads, which isn't here): no ad is shown, no reward is given.
using UnityEngine;

public class AdmodController
{
	static AdmodController instance;
	public static AdmodController Instance { get { return instance ?? (instance = new AdmodController()); } }

	public void ShowInterestitial() { Debug.Log("AdmodController.ShowInterestitial: no ad shown here"); }
	public void ShowInterestitialNext() { Debug.Log("AdmodController.ShowInterestitialNext: no ad shown here"); }
	public void Bonus() { Debug.Log("AdmodController.Bonus: no ad shown here, no reward"); }
}
