/*
 * These tests check the remove-ads purchase and restore flows against the test billing client: a
 * wait panel is shown while they run, and ads are removed and the choice stored only when payment
 * or ownership is confirmed.
 */
using Xunit;

public class StoreTests : GameTest
{
	private const string _kRemoveAds = "com.brinonor.cuberule.removeads";

	[Fact]
	public void AnUnpaidPurchaseKeepsTheAds()
	{
		string output = Play("wait 6", "tap RemoveAds", "screen");
		Assert.Contains("[Google Play] purchase of " + _kRemoveAds + ": unpaid", output);
		// The PleaseWait panel covers the pending purchase, and 0.1 seconds later it is gone.
		Assert.Contains("PleaseWait", output);

		output = Play("wait 0.1", "screen");
		Assert.DoesNotContain("PleaseWait", output);
		Assert.Contains("RemoveAds [RemoveAds]", output);
		Assert.DoesNotContain("[GameAnalytics]", output);
		// Unpaid means no analytics business event and the RemoveAds button stays.
		Assert.True(AdManager.Instance.AdsEnabled);
	}

	[Fact]
	public void APaidPurchaseRemovesTheAds()
	{
		// Makes the test billing client complete payment, so the purchase succeeds.
		BillingClient.PaysPurchases = true;

		string output = Play("wait 6", "tap RemoveAds", "wait 0.1", "screen");
		Assert.Contains("[GameAnalytics] business event: 199 USD, RemoveAds, " + _kRemoveAds + ", MainMenu", output);
		Assert.DoesNotContain("RemoveAds [RemoveAds]", output);
		Assert.DoesNotContain("PleaseWait", output);
		// AdsEnabled is stored false, which is why no Chartboost output follows the Restart.
		Assert.False(DataLoader.Instance.GetBool("AdsEnabled", true));

		Restart();
		output = Play("wait 6", "screen");
		Assert.DoesNotContain("[Chartboost]", output);
		Assert.DoesNotContain("RemoveAds [RemoveAds]", output);
	}

	[Fact]
	public void RestoringAnOwnedProductRemovesTheAds()
	{
		// Marking the product as owned lets Restore find it without a new purchase.
		BillingClient.OwnedProducts.Add(_kRemoveAds);

		Assert.Contains("PleaseWait", Play("wait 6", "tap Settings", "wait 1", "tap Restore", "screen"));

		string output = Play("wait 0.1", "screen");
		Assert.Contains("[GameAnalytics] business event", output);
		Assert.DoesNotContain("RemoveAds [RemoveAds]", output);
		Assert.DoesNotContain("PleaseWait", output);
		Assert.False(AdManager.Instance.AdsEnabled);
	}
}
