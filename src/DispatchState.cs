/*
 * Tracks whether a dispatch is running, when it finishes and which hero indices it uses.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Sfs2X.Entities.Data;
using Script.Data.Enum;

public class DispatchState
{
    public bool progress;
    public DateTime completeTime;
    public int[] heroIndexs;

    public DispatchState()
    {
        this.progress = false;
    }

    public DispatchState(DateTime time, int[] indexs)
    {
        this.progress = true;
        this.completeTime = time;
        this.heroIndexs = indexs;
    }

    public bool IsCompleted
    {
        get
        {
            // Returns false while not in progress. Otherwise it is true only once the game clock
            // is strictly past completeTime.
            return this.progress == false ? false : (NonCreateSingleton<GameKeyManager>.Instance.CurTime - this.completeTime).TotalSeconds > 0;
        }
    }
}
