/*
 * Holds the 28 attendance slots found under Grid/0 to Grid/27 and refills them from the current
 * attendance reward list each time the tab is shown. Init must run before ShowWindow so that the
 * slot array is filled.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

public class AttendanceTab : MonoBehaviour {
    private const int ATTEND_LENGTH = 28;
    private bool isEffect = false;
    AttendanceSlot[] slot = new AttendanceSlot[ATTEND_LENGTH];
    
    public void Init()
    {
        Init_Attendace();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        Renew_AttendanceUI();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void Init_Attendace()
    {
        for(int i = 0; i < ATTEND_LENGTH; ++i)
        {
            slot[i] = transform.Find(string.Format("Grid/{0}", i)).GetComponent<AttendanceSlot>();
        }
       
    }

    // UI갱신
    public void Renew_AttendanceUI()
    { 
        if (RewardDataHelper.Instance.haveAttence)
        {
            isEffect = true;
        }

        // Slots past the list's length are hidden, so a 20-entry list leaves slots 20 to 27
        // inactive.
        var list = RewardDataHelper.Instance.GetCurAttendRewradData();

        for(int i = 0; i < ATTEND_LENGTH; ++i)
        {
            if(i < list.Count)
            {
                slot[i].gameObject.SetActive(true);
                slot[i].Invalidate(list[i], isEffect);
            }
            else
            {
                slot[i].gameObject.SetActive(false);
            }
        }
        // Reset after the loop, so each refresh passes true only when haveAttence was set at its
        // start.
        isEffect = false;
    }
}
