/*
 * Keeps a static instance, set by the last Awake. After InitPlayerPoint runs, it lists this
 * object's direct children in hierarchy order so they can be fetched by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPoint : MonoBehaviour {
	public static PlayerPoint Instance = null;

	private List<Transform> playerPointList { get; set; }

	void Awake() {
        Instance = this;
	}

	public void InitPlayerPoint() {
		Transform playerPoints = transform;

		playerPointList = new List<Transform>();
        
		for (int i = 0; i < playerPoints.childCount; ++i)
			playerPointList.Add(playerPoints.GetChild(i));
	}

	public Transform GetPlayerPoint(int index) {
		// The list is null until InitPlayerPoint has run. An index outside the child count throws.
		return playerPointList[index];
	}
}
