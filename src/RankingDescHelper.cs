/*
 * Renders one row of the current-season ranking list and opens a profile view for that row's user.
 * RenewHelper is the entry point, called for each visible row by RankingDescPopup's list view. It
 * caches the child widgets on first use, stores the row's rank, user and type, and redraws.
 * InfoButtonClick requests that user's play info and turns the response into a VisitUserData for
 * the visit window.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Sfs2X.Entities.Data;
using UnityEngine;

public class RankingDescHelper : MonoBehaviour
{
    private UITexture profileTex;
    private UISprite rankSpr;
    private UILabel rankLab;
    private UILabel nameLab;
    private UILabel scoreLab;

    private bool init;
    private RankingBoardWindow.RankingType curType;
    RankingDescPopup.RankingRankInfo data;
    RankingDescPopup.RankingUserInfo userInfo;

    /// <summary>
    /// Guarded by init, so repeated RenewHelper calls look up the children only once.
    /// </summary>
    private void Init()
    {
        if (init)
            return;

        init = true;

        Transform helperTr = transform;
        profileTex = helperTr.Find("Profile").GetComponent<UITexture>();
        rankSpr = helperTr.Find("Rank/Icon").GetComponent<UISprite>();
        rankLab = helperTr.Find("Rank/Label").GetComponent<UILabel>();
        nameLab = helperTr.Find("Name").GetComponent<UILabel>();
        scoreLab = helperTr.Find("Value").GetComponent<UILabel>();
    }

    public void RenewHelper(RankingDescPopup.RankingRankInfo rankInfo, RankingDescPopup.RankingUserInfo userInfo, RankingBoardWindow.RankingType curType)
    {
        Init();
        this.curType = curType;
        data = rankInfo;
        this.userInfo = userInfo;
        Invalidate();
    }

    private void Invalidate()
    {
        data.rank.SetRank(rankSpr, rankLab);

        profileTex.ItemIcon(userInfo.leaderHeroId);
        nameLab.text = string.Format("Lv.{0} {1}", userInfo.level, userInfo.name);
        // A score of exactly 0 shows a fixed localized word instead of a number; other scores are
        // formatted per ranking type by the manager.
        scoreLab.text = (data.score == 0) ? LocalizationData.Instance.GetWord(90255) : RankingBoardUIManager.Instance.ToStringFromScore(curType, data.score);
    }

    public void InfoButtonClick()
    {
        // The request carries the row's userId under key "1" and a fixed byte 1 under key "2".
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutInt("1", userInfo.userId);
        obj.PutByte("2", (byte)1);

        Protocol.GetPlayInfo.Send(obj, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess == true)
            {
                VisitUserData visitUser = new VisitUserData();

                // Holds at most three heroes. Slots beyond the response's count stay null, and a
                // response with more than three entries would index past the array.
                Hero[] heroArray = new Hero[3];
                ISFSArray infoDataArray = sfsObject.GetSFSArray("1");
                heroArray[0] = null;
                heroArray[1] = null;
                heroArray[2] = null;
                for (int j = 0; j < infoDataArray.Count; j++)
                {
                    ISFSObject heroObject = infoDataArray.GetSFSObject(j);
                    heroArray[j] = new Hero();
                    heroArray[j].ID = (ObscuredInt)heroObject.GetInt("1");
                    heroArray[j].curGrade = (ObscuredInt)heroObject.GetByte("2");
                    heroArray[j].curLevel = (ObscuredInt)heroObject.GetByte("3");
                    heroArray[j].curStrength = (ObscuredInt)heroObject.GetByte("4");
                    heroArray[j].curTranscend = (ObscuredInt)heroObject.GetByte("5");
                    heroArray[j].NetID = (ObscuredInt)heroObject.GetInt("6");
                    heroArray[j].SetHeroData(heroArray[j].ID);
                    heroArray[j].RenewBasicStat();
                }

                visitUser.hero = heroArray;
                visitUser.level = sfsObject.GetInt("2"); //레벨
                visitUser.vipLevel = sfsObject.GetByte("3");//VIP등급
                visitUser.guildName = sfsObject.GetUtfString("4");//소속길드
                visitUser.fightPoint = sfsObject.GetInt("5");//전투력
                visitUser.iconId = sfsObject.GetInt("6");//아이콘아이디
                // Name and uid come from the row's cached user info, not from the response.
                visitUser.name = userInfo.name; //닉네임
                visitUser.uid = userInfo.userId; //UID

                BaseUIManager<VisitUIManager>.Instance.visitWindow.ShowWindow(visitUser, false);
            }
        });
    }
}
