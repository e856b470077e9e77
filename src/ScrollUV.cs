/*
 * Scrolls the renderer's main texture offset along one axis at speed units per second, and resets
 * that axis to zero once it reaches 1.
 */
using UnityEngine;

public class ScrollUV : MonoBehaviour {

	public enum Direction { Vertical, Horizontal }
	public float speed;
	public Direction direction;

	Vector2 offset;

	// Update is called once per frame
	void Update () 
	{
		if(direction == Direction.Vertical)
		{
			offset.y += speed * Time.deltaTime;
			
			if(offset.y >= 1.0f)
			{
				offset.y = 0.0f;
			}
		}
		else
		{
			offset.x += speed * Time.deltaTime;
			
			if(offset.x >= 1.0f)
			{
				offset.x = 0.0f;
			}
		}
		
		GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
}
