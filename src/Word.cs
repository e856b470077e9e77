/*
 * Pairs an index with one info string for text lookup.
 */
using UnityEngine;

public class Word {
	public int index;
	public string info;	
}
