/*
 * Empty abstract MonoBehaviour base that adds no members or behavior.
 */
using UnityEngine;

public abstract class BaseAI: MonoBehaviour
{


}
