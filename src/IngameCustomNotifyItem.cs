using UnityEngine;

/// <summary>
/// Something that can be drawn on the minimap, with its type, position and whether it is in the
/// current scene.
/// </summary>
public interface IDrawMinimap {
	DrawMinimapType DrawMinimapType{ get; }
	Vector3 DrawMinimapPos{ get; }
	bool DrawMinimapSameScene{ get; }
}
/// <summary>
/// Fixed-value implementation for markers that never move.
/// </summary>
public class SimpleDrawMinimap : IDrawMinimap {
	public SimpleDrawMinimap(DrawMinimapType type, Vector3 pos, bool same)
	{
		this.DrawMinimapType = type;
		this.DrawMinimapPos = pos;
		this.DrawMinimapSameScene = same;
	}
	public DrawMinimapType DrawMinimapType{ get; private set; }
	public Vector3 DrawMinimapPos{ get; private set; }
	public bool DrawMinimapSameScene{ get; private set; }
}
