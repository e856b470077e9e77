/*
 * Cut scene start choices: None 0, SceneStart 1, SceneEnd 2.
 */
using UnityEngine;

public enum CutSceneStartType
{
    None,
    SceneStart,
	SceneEnd
}
