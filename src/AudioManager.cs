using UnityEngine;

/// <summary>
/// Plays the game's sounds on one AudioSource; nothing plays while muted. The mute setting is
/// stored with the other settings.
/// </summary>
public class AudioManager : SingletonBehavior<AudioManager>
{
	[SerializeField] private AudioSource _audioSource;
	[SerializeField] private AudioClip _buttonSFX;

	public bool IsMute
	{
		get { return DataLoader.Instance.GetBool("Mute", false); }
	}

	public void Mute(bool mute)
	{
		DataLoader.Instance.SetBool("Mute", mute);
	}

	public void PlayButtonSFX()
	{
		Play(_buttonSFX);
	}

	public void Play(AudioClip clip, float delay = 0, float volume = 1.0f, float pitch = 1.0f)
	{
		if (IsMute)
			return;

		_audioSource.clip   = clip;
		_audioSource.volume = volume;
		_audioSource.pitch  = pitch;
		_audioSource.PlayDelayed(delay);
	}
}
