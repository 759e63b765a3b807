using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public static class ExtensionMethods
{
	/// <summary>
	/// Extends the IList interface to return a random item.
	/// </summary>
	public static T GetRandomItem<T> (this IList<T> list)
	{
		// With an int range the top is left out, so every index is possible; an empty list throws.
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Extends the IList interface to shuffle its elements.
	/// </summary>
	public static void Shuffle<T> (this IList<T> list)  
	{  
		int n = list.Count;  
		while (n > 1) 
		{  
			n--;

			// Picks from 0..n, which gives each order the same chance.
			int k = Random.Range(0, n + 1);
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}

	/// <summary>
	/// Shuffles the source in place, then takes up to amount items; a larger amount returns them
	/// all.
	/// </summary>
	public static List<T> GetRandomItems<T> (this IList<T> list, int amount)
	{
		Shuffle(list);

		if (amount > list.Count)
		{
			amount = list.Count;
		}

		List<T> randomItemsList = new List<T>();

		for (int i = 0; i < amount; i++)
		{
			randomItemsList.Add(list[i]);
		}

		return randomItemsList;
	}
}
