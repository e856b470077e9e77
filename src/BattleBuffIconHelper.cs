/*
 * Shows one buff as an icon with a hidden description panel that holds its name, description and
 * remaining time. Init must run once to cache the child widgets before RenewSlot is used.
 * RenewSlot stores the buff and redraws it, while ShowDesc and HideDesc only toggle the panel.
 */
using UnityEngine;
using System;

public class BattleBuffIconHelper : MonoBehaviour
{
    private UISprite iconSpr;

    public GameObject descObj;
    private UILabel nameLab;
    private UILabel infoLab;
    private UILabel timeLab;
    
    /// <summary>
    /// Buff passed to the last RenewSlot call; Invalidate reads every field it draws from here.
    /// </summary>
    private IIngameBuff data;

    public void Init()
    {
        Transform myTransform = this.transform;

        this.iconSpr = myTransform.GetComponent<UISprite>();
        this.descObj = myTransform.Find("Desc").gameObject;
        this.nameLab = myTransform.Find("Desc/Name").GetComponent<UILabel>();
        this.infoLab = myTransform.Find("Desc/Info").GetComponent<UILabel>();
        this.timeLab = myTransform.Find("Desc/Time").GetComponent<UILabel>();
    }

    public void RenewSlot(IIngameBuff data)
    {
        this.data = data;

        this.Invalidate();
    }

    void Invalidate()
    {
        this.nameLab.text = this.data.name;
        this.infoLab.text = this.data.desc;

        this.iconSpr.spriteName = this.data.iconSpriteName;

        // Remaining time is the buff end time minus the game clock, and the largest nonzero unit
        // picks the format: 1h 5m 3s prints hours, minutes and seconds, 0h 4m 9s drops the hours,
        // and 0h 0m 42s prints seconds only. Each number is followed directly by its localized
        // unit word.
        TimeSpan timeDiff = this.data.endTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
        if (timeDiff.Hours > 0)
        {
            this.timeLab.text = string.Format("{0}{1} {2}{3} {4}{5}",
                timeDiff.Hours, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.HOUR),
                timeDiff.Minutes, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN),
                timeDiff.Seconds, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));
        }
        else if (timeDiff.Minutes > 0)
        {
            this.timeLab.text = string.Format("{0}{1} {2}{3}", 
                timeDiff.Minutes, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.MIN), 
                timeDiff.Seconds, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));
        }
        else
        {
            this.timeLab.text = string.Format("{0}{1}",
                timeDiff.Seconds, LocalizationData.Instance.GetWord(Globals.LocalizeIndexes.SEC));
        }
    }

    public void ShowDesc()
    {
        this.descObj.SetActive(true);
    }

    public void HideDesc()
    {
        this.descObj.SetActive(false);
    }
}
