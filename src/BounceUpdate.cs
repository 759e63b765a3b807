/*
 * On start, gives the object a one-second position punch along x of xAmount, which iTween repeats
 * in a loop.
 */
using UnityEngine;
using System.Collections;

public class BounceUpdate : MonoBehaviour
{
	[SerializeField] private float xAmount = 10;

	void Start()
	{
		Hashtable ht = new Hashtable();               
		ht.Add("time", 1.0F);
		ht.Add("x", xAmount);
		ht.Add("looptype", iTween.LoopType.loop);
		
		iTween.PunchPosition(gameObject, ht);
	}
}
