/*
 * Fills one guild history slot: RenewSlot looks up its child widgets on first use, stores the
 * entry and redraws the icon, name, message and elapsed time.
 */
using UnityEngine;

/// <summary>
/// 히스토리 슬롯
/// </summary>
public class HistoryHelper : MonoBehaviour
{
    private UITexture iconTex;  ///< 아이템 아이콘
    private UILabel nameLab;    ///< 이름
    private UILabel msgLab;     ///< 내용
    private UILabel timeLab;    ///< 시간

    private bool init = false;

    private GuildHistoryData data;

    private void Init()
    {
        // Lets RenewSlot call Init on every renewal while the Find lookups run only once.
        if (init == true)
        {
            return;
        }
        init = true;

        var zTf = transform;

        iconTex = zTf.Find("Icon").GetComponent<UITexture>();
        nameLab = zTf.Find("Name").GetComponent<UILabel>();
        msgLab = zTf.Find("Msg").GetComponent<UILabel>();
        timeLab = zTf.Find("Time").GetComponent<UILabel>();
    }

    public void RenewSlot(GuildHistoryData data)
    {
        Init();
        this.data = data;

        Invalidate();
    }

    private void Invalidate()
    {
        // Emblem entries show the guild's current emblem from GuildData, not one stored in the
        // entry; other entries show the leader hero's icon.
        if (data.isEmblem == true)
        {
            // 변경한 엠블럼 가져오기
            iconTex.ItemIcon("Guild" + GuildData.Instance.guildInfoData.emblemId);
        }
        else
        {
            iconTex.ItemIcon(data.leaderHeroId);
        }

        nameLab.text = data.name;
        msgLab.text = data.text;
        // The difference between GameKeyManager's CurTime and the entry's time is what
        // SetRegistTime displays.
        var time = NonCreateSingleton<GameKeyManager>.Instance.CurTime - data.time;
        timeLab.SetRegistTime(time);
    }
}
