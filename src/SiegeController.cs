/*
 * Declares a plain class, not a component, that has no members.
 */
using UnityEngine;

public class SiegeController {

}
