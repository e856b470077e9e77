/*
 * Holds a popup's id, title, info text, UIWidget pivot and move value.
 */
using UnityEngine;

public class PopupData {
	public int id;
	public string title;
	public string info;
	public UIWidget.Pivot pivot;
	public int move;
}
