// Stand-in for the Chartboost Unity SDK's Chartboost class (interstitial ads): shows nothing, prints the location.
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost
	{
		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: interstitial at " + location);
		}
	}
}
