using UnityEngine;
using Common.Character;

/// <summary>
/// Empty component with no fields or callbacks.
/// </summary>
public class PlayerStatus : MonoBehaviour {

}
