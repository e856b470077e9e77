/*
 * Holds a tooltip entry: index, count and an array of info strings.
 */
using UnityEngine;

public class ToolTipWord {
	public int index;
	public int count;
	public string[] info;
}
