/*
 * Expands and collapses a row of settings buttons and keeps the audio icon in step with the mute
 * state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISettingsButton : MonoBehaviour
{
	[SerializeField] private Image _audioButton;
	[SerializeField] private Sprite _audioOnSprite;
	[SerializeField] private Sprite _audioOffSprite;
	[SerializeField] private UIGPGSButton _gpgsButton;

	private bool _settingsShown = false;
	
	public void ToggleSettingsButtons()
	{
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.1f);
		ht.Add("delay", 0);
		ht.Add("scale", _settingsShown? Vector3.zero : Vector3.one);
		ht.Add("easetype", iTween.EaseType.easeOutSine);

		// The last child is left out of the tween, and the delays run in opposite orders. Hiding
		// goes from first to last in 0.1 s steps, and showing goes from last to first; with 4
		// children, the show delays are 0.4, 0.3 and 0.2 s.
		for(int i = 0; i < transform.childCount -1 ; ++i)
		{
			ht["delay"] = _settingsShown? (i * 0.1f) : (transform.childCount - i) * 0.1f;
			iTween.ScaleTo(transform.GetChild(i).gameObject, ht);
		}

		_settingsShown = !_settingsShown;

		// The icon is refreshed on each toggle in case the mute state changed somewhere else.
		_audioButton.sprite = AudioManager.Instance.IsMute? _audioOffSprite: _audioOnSprite;
		_gpgsButton.Setup();

	}

	public void ToggleAudio()
	{
		AudioManager.Instance.Mute(!AudioManager.Instance.IsMute);
		_audioButton.sprite = AudioManager.Instance.IsMute? _audioOffSprite: _audioOnSprite;
		
	}

}
