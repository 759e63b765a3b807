using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIDot : MonoBehaviour 
{

	[SerializeField]
	private GameObject _filledDot;
	
	[SerializeField]
	private GameObject _redLock;

	[SerializeField]
	private GameObject _dotExplosionFXPrefab;

	bool _pauseAnimation = false;

	/// <summary>
	/// Shows red lock image if the associated achievement is not acquired.
	/// </summary>
	/// <param name="levelIndex">Level index.</param>
	public void Setup(int levelIndex)
	{
		// The lock shows while the achievement for this level is not unlocked. FillRoutine checks
		// it to decide whether to show the popup.
		_redLock.SetActive(!SocialPlatformProxy.DidUnlockAchievementForDifficultyLevel(levelIndex));
	}

	/// <summary>
	/// Fills the current dot with delay, may acquire achievement for the puzzle.
	/// </summary>
	/// <param name="levelIndex">Level index.</param>
	/// <param name="delay">Delay.</param>
	public void FillDot(int levelIndex, float delay)
	{
		StartCoroutine(FillRoutine(levelIndex, delay));
	}
	
	/// <summary>
	/// Pause the animation.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	public void Pause(bool pause)
	{
		_pauseAnimation = pause;
	}

	/// <summary>
	/// Fills the dot. Show achievement popup if red lock is active.
	/// </summary>
	/// <returns>The routine.</returns>
	/// <param name="levelIndex">Level index.</param>
	/// <param name="delay">Delay.</param>
	private IEnumerator FillRoutine(int levelIndex, float delay)
	{
		float timer = 0;
		// Time only counts while not paused, so Pause lengthens the delay rather than skipping it.
		while(timer < delay)
		{
			yield return new WaitForEndOfFrame();
			if(!_pauseAnimation)
				timer += Time.deltaTime;
		}	
		
		Hashtable ht;
		// The lock fades out over one second while it grows to double size over two.
		if(_redLock.activeSelf)
		{
			ht = new Hashtable();
			ht.Add("time",2f);
			ht.Add("scale",Vector3.one * 2f);
			_redLock.GetComponent<Image>().CrossFadeAlpha(0f,1f,true);
			iTween.ScaleTo(_redLock,ht);
			
			// The popup is shown when the fill happens, not when the lock was set up.
			UIGame.Instance.ShowAchievementPopup(levelIndex);
		}
		_filledDot.SetActive(true);
		
		ht = new Hashtable();
		ht.Add("time",1f);
		ht.Add("amount",Vector3.one * 0.5f);		
		iTween.PunchScale(gameObject,ht);
	}
}
