/*
 * Runs the boot splash. The background fades in after half a second, then the spinner appears and
 * social sign-in starts on iOS, or on Android when the stored GPGSEnabled flag allows it. Once the
 * app configuration is ready, a boot ad is loaded and the main menu opens three seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISplash : MonoBehaviour
{
	[SerializeField] private Image _backgroundImage;
	[SerializeField] private GameObject _loadingSpinner;

	void Start()
	{
		// Alpha drops to zero at once so the later fade starts from fully transparent.
		_backgroundImage.CrossFadeAlpha(0, 0, true);
		_loadingSpinner.SetActive(false);

		StartCoroutine(SplashRoutine());
	}

	IEnumerator SplashRoutine()
	{
		yield return new WaitForSeconds(0.5F);

		_backgroundImage.CrossFadeAlpha(1, 0.5F, true);

		yield return new WaitForSeconds(0.5F);

		_loadingSpinner.SetActive(true);

		if (ApplicationManager.RuntimePlatform == ApplicationManager.Platform.iOS
			|| (ApplicationManager.RuntimePlatform == ApplicationManager.Platform.Android 
			&& DataLoader.Instance.GetBool("GPGSEnabled", true)))
		{
			SocialPlatform.Instance.Authenticate();
		}
		
		// This waits one frame at a time with no timeout until the configuration reports that it
		// is ready.
		while (!AppConfigurator.IsInitialized)
		{
			yield return new WaitForEndOfFrame();
		}

		AdManager.Instance.LoadAd(AdManager.AdPlacement.Boot);
		
		yield return new WaitForSeconds(3F);

		LoaderManager.Instance.LoadMainMenu();
	}
}
