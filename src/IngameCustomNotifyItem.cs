/*
 * Holds one minimap marker whose constructor stores the type, position and same-scene flag,
 * exposed read-only through IDrawMinimap.
 */
using UnityEngine;

public class SimpleDrawMinimap : IDrawMinimap {
	public SimpleDrawMinimap(DrawMinimapType type, Vector3 pos, bool same = false)
	{
		this.DrawMinimapType = type;
		this.DrawMinimapPos = pos;
		this.DrawMinimapSameScene = same;
	}
	public DrawMinimapType DrawMinimapType{ get; private set; }
	public Vector3 DrawMinimapPos{ get; private set; }
	public bool DrawMinimapSameScene{ get; private set; }
}
