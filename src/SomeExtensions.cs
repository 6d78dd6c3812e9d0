/*
 * Shuffles a list in place with a Fisher–Yates pass, swapping each position from the end with a
 * random position at or before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class SomeExtensions {

	public static void Shuffle<T>(this IList<T> list) 
	{ 
		System.Random rng = new System.Random( (int) (DateTime.Now.Ticks & 0xffff) ); 
		int n = list.Count; 
		while (n > 1) { 
			n--; 
			int k = rng.Next(n + 1); 
			T value = list[k]; 
			list[k] = list[n]; 
			list[n] = value; 
		} 
	}
}
