/*
 * Makes an Image flash on and off for as long as the object runs, using zero-length cross-fades so
 * alpha jumps between 1 and 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Blink : MonoBehaviour 
{
	private Image _image;
	[SerializeField]
	private float _blinkInterval = 1f;
	// Use this for initialization
	void Start () 
	{
		_image = GetComponent<Image>();
		StartCoroutine(BlinkRoutine());
	}
	
	private IEnumerator BlinkRoutine()
	{
		while(true)
		{
			_image.CrossFadeAlpha(1f,0f,true);
			// Each phase lasts one interval, so an interval of 1 s gives 1 s visible, then 1 s
			// hidden.
			yield return new WaitForSeconds(_blinkInterval);
			_image.CrossFadeAlpha(0f,0f,true);
			yield return new WaitForSeconds(_blinkInterval);
		}
	}
}
