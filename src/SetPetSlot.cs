/*
 * Swaps the pet tree shown in the scroll view. Invalidate destroys the previous tree, instantiates
 * treeObj[index-1] under the scroll and resets its position, so index is 1-based.
 */
using UnityEngine;

public class SetPetSlot : MonoBehaviour
{
	public GameObject[] treeObj;

	GameObject curTree;
	UIScrollView scroll;

	GameObject scrollObj;

	bool isInit;

	void Init()
	{
		if( isInit == true ) return;
		isInit = true;

		scroll = transform.Find( "Window/Scroll" ).GetComponent<UIScrollView>();
		scrollObj = scroll.gameObject;
	}

	public void Invalidate( int index )
	{
		Init();

		if( curTree != null )
		{
			GameObject.Destroy( curTree );
		}

		curTree = NGUITools.AddChild( scrollObj, treeObj[index-1] );
		scroll.ResetPosition();
	}
}
