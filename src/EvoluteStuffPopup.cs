using UnityEngine;

/// <summary>
/// Has no behaviour; only the empty Unity callbacks exist.
/// </summary>
public class EvoluteStuffPopup : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
