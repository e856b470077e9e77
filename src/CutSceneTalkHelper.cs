/*
 * One talk line for CutSceneManager.PlayTalk; its messageIndex also names the sound played.
 */
using System;
using UnityEngine;

[Serializable]
public class CutSceneTalkHelper
{
    public bool isHero;
    public int nameIndex;
    public int messageIndex;
    public float duration;
}
