/*
 * Holds one sound name, chosen from a fixed enum, for a UI button; this component plays nothing
 * itself.
 */
using UnityEngine;

public class SoundManagerUIButton : MonoBehaviour
{
    public enum SoundName
    {
        SOUND_BUTTON0,        
        Sound_Slot_In,
        Sound_Slot_Out,
        Sound_dice,
        Sound_Upgrade,
        Sound_Result_Get,
        Sound_SummonStone
    }

    public SoundName SoundClipName;
}
