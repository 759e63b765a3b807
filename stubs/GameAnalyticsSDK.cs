// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK), an analytics server that is not rebuilt
// here: prints each event it would send.
using System;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
		{
			Console.WriteLine("[GameAnalytics] business event: " + amount + " " + currency + ", " + itemType + ", " + itemId + ", " + cartType);
		}
	}
}
