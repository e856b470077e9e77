/*
 * Holds one diary text entry with its index, group and page number.
 */
using UnityEngine;

public class DiaryWord {
	public int index;
	public int groupIndex;
	public int pageNumber;
	public string content;	
}
