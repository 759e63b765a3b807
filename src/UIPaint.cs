/*
 * Repaints the background with a sweep of stripe images. Each child's Image grows in height at its
 * own random speed for 1.5 s; then the camera background takes the new color and the stripes drop
 * back to a height of 42. Play cancels any sweep already running before starting a new one, and
 * Reset cancels it and returns the background to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPaint : SingletonBehavior<UIPaint>
{
	private List<Image> _stripesList = new List<Image>();

	void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			_stripesList.Add(transform.GetChild(i).GetComponent<Image>());
		}
	}
	
	public void Play(Color color)
	{
		// Stopping by name works here only because the routine is also started by name.
		StopCoroutine("PlayRoutine");
        StartCoroutine("PlayRoutine", color);
	}

	public void Reset()
	{
		StopCoroutine("PlayRoutine");
        
		Camera.main.backgroundColor = Color.white;

		for (int i = 0; i < _stripesList.Count; i++)
		{						
			Vector2 sizeDelta = _stripesList[i].rectTransform.sizeDelta;				
			sizeDelta.y = 42;
			_stripesList[i].rectTransform.sizeDelta = sizeDelta;
		}
    }

    IEnumerator PlayRoutine(Color color)
	{
		float[] stripesSpeed = new float[_stripesList.Count];

		for (int i = 0; i < _stripesList.Count; i++)
		{
			// Growth is 770 divided by this speed, so speeds from 0.35 to 1 give 2200 down to 770
			// units per second.
			stripesSpeed[i] = Random.Range(0.35f, 1.0f);

			Vector2 sizeDelta = _stripesList[i].rectTransform.sizeDelta;				
			sizeDelta.y = 42;
			_stripesList[i].rectTransform.sizeDelta = sizeDelta;

			_stripesList[i].color = color;
		}
		
		float timer = 0;
		while (timer < 1.5F)
		{
			for (int i = 0; i < _stripesList.Count; i++)
			{						
				Vector2 sizeDelta = _stripesList[i].rectTransform.sizeDelta;				
				sizeDelta.y += 770 * (1.0f / stripesSpeed[i]) * Time.deltaTime;
				_stripesList[i].rectTransform.sizeDelta = sizeDelta;
			}
			
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		// The camera background takes the color before the stripes shrink, so the new color stays
		// in view afterward.
		Camera.main.backgroundColor = color;

		for (int i = 0; i < _stripesList.Count; i++)
		{						
			Vector2 sizeDelta = _stripesList[i].rectTransform.sizeDelta;				
			sizeDelta.y = 42;
			_stripesList[i].rectTransform.sizeDelta = sizeDelta;
		}
	}
}
