// Stand-in for the Chartboost ad network (ChartboostSDK), an ad service that is not rebuilt here:
// prints the interstitial it would show.
using System;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static void ShowInterstitial(string location)
		{
			Console.WriteLine("[Chartboost] interstitial ad at " + location);
		}
	}
}
