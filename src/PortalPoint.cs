/*
 * Keeps a static instance, set by the last Awake. It gathers children named Portal0, Portal1 and
 * so on into an indexable list. In the editor it draws a blue sphere of radius 1 at its position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortalPoint : MonoBehaviour {
	public static PortalPoint Instance = null;

	private List<Transform> portalPointList = new List<Transform>();

	// Use this for initialization
	void Awake () {
        Instance = this;
	}

	public void InitPortalPoint() {
		Transform portalPoints = transform;

		for (int i = 0; i < portalPoints.childCount; ++i)
			portalPointList.Add(portalPoints.Find(string.Format("Portal{0}", i)));
	}

	public Transform GetPortalPoint(int index) {
		return portalPointList[index];
	}

	void OnDrawGizmos () {
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(transform.position, 1);
	}
}
