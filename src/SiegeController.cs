using UnityEngine;
using Common.Character;

/// <summary>
/// Empty plain class, not a component.
/// </summary>
public class SiegeController {

}
