/*
 * Toggle for Google Play Games sign-in: the on or off panel mirrors the shared SocialPlatform's
 * sign-in state. Pressing it flips that state and stores the choice as GPGSEnabled.
 */
using UnityEngine;

public class UIGPGSButton : MonoBehaviour 
{
	[SerializeField] private GameObject _onPanel;
	[SerializeField] private GameObject _offPanel;

	public void Setup()
	{
		if(ApplicationManager.RuntimePlatform != ApplicationManager.Platform.Android)
		{
			gameObject.SetActive(false);
		}

		_onPanel.SetActive(SocialPlatform.Instance.IsAuthenticated);
		_offPanel.SetActive(!SocialPlatform.Instance.IsAuthenticated);
	}

	public void ButtonPressed()
	{
		if(SocialPlatform.Instance.IsAuthenticated)
		{
			SocialPlatform.Instance.Logout();
			_onPanel.SetActive(false);
			_offPanel.SetActive(true);
			DataLoader.Instance.SetBool("GPGSEnabled",false);
		}
		else
		{
			// The panels switch at once, before the asynchronous sign-in reports whether it
			// worked.
			SocialPlatform.Instance.Authenticate();
			_onPanel.SetActive(true);
			_offPanel.SetActive(false);
			DataLoader.Instance.SetBool("GPGSEnabled",true);
		}
	}
}
