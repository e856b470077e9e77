/*
 * Configures one cut scene for CutSceneManager: when it starts, which base, event and camera
 * indexes it uses, and the key of its seen flag.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneSlot
{
    public CutSceneStartType startType;
    public int baseIndex;
    public int eventIndex;
    public int cameraIndex;
    public bool heroHide;
    public bool startAfterMonsterCreate;
    public bool EnableMonsterAI = true;
    public string prefsName = string.Empty;
    public bool enableSkip = true;
}
