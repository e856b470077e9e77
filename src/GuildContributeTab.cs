/*
 * Shows the guild's four buff upgrades and lets the guild master buy the next level of each.
 * RenewWindow takes the current guild info and asks GuildData to load the buff list. Invalidate
 * runs only in that load's callback, so slots are drawn after the buffs arrive. Each slot reads
 * GuildData.Instance.buffs at its own index, and reads the next level's table entry through
 * nextBuffId.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Script.Data.Enum;


public class GuildContributeTab : MonoBehaviour
{
    /// <summary>
    /// One slot per buff, built by Init from the children "Grid/0" to "Grid/3", so Init must run
    /// before any redraw.
    /// </summary>
    GuildBuffSlot[] buffSlots = new GuildBuffSlot[4];
    GuildInfoData data;

    LocalizeHelper localHelper;

    private class GuildBuffSlot
    {
        public UITexture iconTex;
        public UILabel nameLab;
        public UILabel statLab;

        public UILabel pointLab;
        public GameObject buttonObj;
        public GameObject buttonMaskObj;

        public GuildBuffSlot(Transform t)
        {
            iconTex = t.Find("Icon/Icon").GetComponent<UITexture>();
            nameLab = t.Find("Name").GetComponent<UILabel>();
            statLab = t.Find("Stat").GetComponent<UILabel>();

            buttonObj = t.Find("UpgradeBtn").gameObject;
            pointLab = t.Find("UpgradeBtn/Point").GetComponent<UILabel>();
            buttonMaskObj = t.Find("UpgradeBtn/Mask").gameObject;
        }
    }

    public void Init()
    {
        Transform tr = transform;

        for (int i = 0; i < 4; ++i)
        {
            buffSlots[i] = new GuildBuffSlot(tr.Find(string.Format("Grid/{0}", i)));
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        RenewWindow();
    }

    public void RenewWindow()
    {
        data = GuildData.Instance.guildInfoData;

        GuildData.Instance.LoadGuildBuff(() =>
        {
            Invalidate();
        });
    }


    private void Invalidate()
    {
        for (int i = 0; i < 4; ++i)
        {
            Invalidate_Name(i);
            Invalidate_Stat(i);
            Invalidate_Button(i);
        }
    }

    private void Invalidate_Name(int num)
    {
        buffSlots[num].nameLab.text = string.Format("[40FF60]{0} {1}[-] [AAFF00]Lv.{2}[-]", Globals.ToStringFromStat(GuildBuffDataHelper.GUILD_BUFF_STAT_TYPES[num]), localHelper.GetWord(2), GuildData.Instance.buffs[num].level);
    }

    private void Invalidate_Stat(int num)
    {
        // At max level the line shows only the current value, and the next entry is not looked up.
        if (GuildData.Instance.buffs[num].level == BasisType.GUILD_MAX_LEVEL.GetInt())
        {
            buffSlots[num].statLab.text = string.Format("[FFBF80]{0} {1}[-] {2}%", Globals.ToStringFromStat(GuildBuffDataHelper.GUILD_BUFF_STAT_TYPES[num]), localHelper.GetWord(3), GuildData.Instance.buffs[num].statValue);
        }
        else
        {
            // Below max the line reads current then next, e.g. "5% > 7%" when the next entry's
            // statValue is 7.
            GuildBuffInfo nextData = GuildBuffDataHelper.Instance.guildBuffDic[GuildData.Instance.buffs[num].nextBuffId];
            buffSlots[num].statLab.text = string.Format("[FFBF80]{0} {1}[-] {2}% > [AAFF00]{3}%[-]", Globals.ToStringFromStat(GuildBuffDataHelper.GUILD_BUFF_STAT_TYPES[num]), localHelper.GetWord(3), GuildData.Instance.buffs[num].statValue, nextData.statValue);
        }
    }

    private void Invalidate_Button(int num)
    {
        // Only the guild master sees upgrade buttons; for everyone else they are hidden.
        if (data.isMaster)
        {
            buffSlots[num].buttonObj.SetActive(true);

            if (GuildData.Instance.buffs[num].level == BasisType.GUILD_MAX_LEVEL.GetInt())
            {
                buffSlots[num].pointLab.text = string.Empty;
                buffSlots[num].buttonMaskObj.SetActive(true);
            }
            else
            {
                GuildBuffInfo nextData = GuildBuffDataHelper.Instance.guildBuffDic[GuildData.Instance.buffs[num].nextBuffId];
                buffSlots[num].pointLab.text = string.Format("{0} : [FFD400]{1}{2}[-]", localHelper.GetWord(0), nextData.needGuildPoint, localHelper.GetWord(1));
                // The mask covers the button when the guild level is below the next entry's
                // requirement or points are short, e.g. 300 points against a cost of 500.
                buffSlots[num].buttonMaskObj.SetActive(data.level < nextData.needGuildLevel || data.point < nextData.needGuildPoint);
            }

        }
        else
        {
            buffSlots[num].buttonObj.SetActive(false);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpgradeButtonClick(string _index)//NGUI EventDelegate
    {
        // The slot index arrives as a string from the NGUI event and selects buffs[0] to buffs[3].
        int index = int.Parse(_index);

        ISFSObject sendObject = SFSObject.NewInstance();
        sendObject.PutInt("1", GuildData.Instance.buffs[index].id);

        Protocol.UpgradeGuildBuff.Send(sendObject, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                int buffId = sfsObject.GetInt("1");
                // The reply carries the id of the new buff level, and that table entry replaces
                // the slot's buff.
                GuildData.Instance.buffs[index] = GuildBuffDataHelper.Instance.guildBuffDic[buffId];
                // Subtracts the new level's point cost from the cached guild points, so the masks
                // and the guild info panel show the spend without a refetch.
                data.point -= GuildData.Instance.buffs[index].needGuildPoint;

                Invalidate();
                BaseUIManager<GuildUIManager>.Instance.guildWindow.Invalidate_GuildInfo();
            }
        });
    }
}
