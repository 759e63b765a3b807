/*
 * Animates two door blocks that close toward the center and then slide back out. Start records
 * each block's starting local x as its exit point. PlayEnter moves both blocks to 45% of that x in
 * 0.5 s, PlayExit returns them in 0.25 s, and each plays the door sound.
 */
using System.Collections;
using UnityEngine;

public class UILoadingTransition : SingletonBehavior<UILoadingTransition>
{
	[SerializeField] private GameObject _leftBlock;
	[SerializeField] private GameObject _rightBlock;
	[SerializeField] private AudioClip _doorSFX;

	private float _exitPointLeft;
	private float _exitPointRight;
	
	void Start()
	{
		// If either method is called before Start, both exit points are still 0, so the blocks
		// move to x = 0.
		_exitPointLeft  = _leftBlock.transform.localPosition.x;
		_exitPointRight = _rightBlock.transform.localPosition.x;
	}

	public void PlayEnter()
	{
		Hashtable ht = new Hashtable();                                                          
		ht.Add("time", 0.5f);
		// For example, an exit point of -800 gives a closed position of -360.
		ht.Add("x", _exitPointLeft * 0.45f);
		ht.Add("easetype", iTween.EaseType.easeInQuad);
		ht.Add("islocal", true);

		iTween.MoveTo(_leftBlock, ht);
		
		ht["x"] = _exitPointRight * 0.45f;
		iTween.MoveTo(_rightBlock, ht);

		AudioManager.Instance.Play(_doorSFX);
	}
	
	public void PlayExit()
	{
		Hashtable ht = new Hashtable();                                                          
		ht.Add("time", 0.25f);
		ht.Add("x", _exitPointLeft);
		ht.Add("easetype", iTween.EaseType.linear);
		ht.Add("islocal", true);
		
		iTween.MoveTo(_leftBlock, ht);
		
		ht["x"] = _exitPointRight;
		iTween.MoveTo(_rightBlock, ht);

		AudioManager.Instance.Play(_doorSFX, 0, 1.0f, 1.0f);
	}
}
