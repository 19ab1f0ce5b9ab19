// Stand-in for the game's Unity Ads service (UnityEngine.Advertisements, which isn't here): no ad completes, no reward.
using UnityEngine;

public class ShowAdsUnity
{
	static ShowAdsUnity theInstance;
	public static ShowAdsUnity instance { get { return theInstance ?? (theInstance = new ShowAdsUnity()); } }

	public void ShowRewardedAd() { Debug.Log("ShowAdsUnity.ShowRewardedAd: no ad shown here, no reward"); }
	public void ExtraBonusGold() { Debug.Log("ShowAdsUnity.ExtraBonusGold: no ad shown here, no reward"); }
	public void ExtraBonusDiamond() { Debug.Log("ShowAdsUnity.ExtraBonusDiamond: no ad shown here, no reward"); }
	public void ExtraBonusEnergy() { Debug.Log("ShowAdsUnity.ExtraBonusEnergy: no ad shown here, no reward"); }
}
