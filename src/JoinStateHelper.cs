/*
 * Fills one row of the list of guilds the player has applied to: Awake caches the row's labels and
 * background sprite once, and Init writes the row number, guild name, remaining time and member
 * count.
 */
using UnityEngine;
using SealServerCommon.DataWraper.Guild;

public class JoinStateHelper : MonoBehaviour { 
    private bool awake = false;

    private GuildRequest guildRequest;

    private UILabel numLab;
    private UILabel nameLab;
    private UILabel timeLab;
    private UILabel guildCountLab;
    private UISprite backSpr;

    private LocalizeHelper localHelper;

    void Awake() {
        if (awake)
            return;

        awake = true;

        numLab = transform.Find("Number").GetComponent<UILabel>();
        nameLab = transform.Find("Name").GetComponent<UILabel>();
        timeLab = transform.Find("Time").GetComponent<UILabel>();
        guildCountLab = transform.Find("Count").GetComponent<UILabel>();
        backSpr = transform.Find("Back").GetComponent<UISprite>();

        localHelper = this.GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Init(GuildRequest data, int index, bool isEven) {
        // Init may run before Unity wakes an inactive row, so it calls Awake itself; the flag
        // keeps the lookups from running twice.
        if (!awake)
            Awake();

        //  길드 신청한 리스트 정보
        guildRequest = data;

        backSpr.enabled = isEven;

        numLab.text = string.Format("{0}", index);
        nameLab.text = data.Name;
        // Remaining time is ExpireDate minus GameKeyManager's current time; SetRegistTime formats
        // that span onto the label.
        System.TimeSpan timeSpan = data.ExpireDate - GameKeyManager.Instance.CurTime;
        timeLab.SetRegistTime(timeSpan);
        guildCountLab.text = string.Format("{0}/{1}", data.CurrentNum, data.MaxNum);
    }

    public void RequestCancelButton() {
    }
}
