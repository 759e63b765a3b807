using ChartboostSDK;

/// <summary>
/// Shows the ad network's interstitials while ads are enabled; removing ads is stored as
/// "AdsEnabled".
/// </summary>
public class AdManager : SingletonBehavior<AdManager>
{
	public enum AdPlacement
	{
		Boot
	}

	private bool _adsEnabled = true;

	public bool AdsEnabled
	{
		get { return _adsEnabled; }
		set { _adsEnabled = value; }
	}

	void Start()
	{
		_adsEnabled = DataLoader.Instance.GetBool("AdsEnabled", true);
	}

	public void LoadAd(AdPlacement placement)
	{
		if (!_adsEnabled)
			return;

		Chartboost.ShowInterstitial(placement.ToString());
	}
}
