// Stand-in for the Chartboost Unity SDK's Chartboost class (interstitial ads): shows nothing, prints the location
// and records it in m_ShownInterstitials for the tests.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost
	{
		public static readonly List<string> m_ShownInterstitials = new List<string>();

		public static void showInterstitial(CBLocation location)
		{
			m_ShownInterstitials.Add(location.ToString());
			Debug.Log("Chartboost: interstitial at " + location);
		}
	}
}
