/*
 * Drives one slot in the hero evaluation list. RenewSlot stores the UserEvaluationData, shows the
 * level and name, the message filtered through BadwordData, and the vote counts. Only the first
 * slot gets the best sprite and a badge, chosen by the window's IsBest. The remove button appears
 * only on the viewer's own entry. The up and down buttons send a vote with the entry id and
 * direction, and update the stored data and label from the reply.
 */
using UnityEngine;
using UI.Helper;
using Sfs2X.Entities.Data;

public class HeroScoreHelper : MonoBehaviour
{
    private HeroScoreWindow.UserEvaluationData data;
    private static readonly string BEST_SLOT_SPRITENAME = "ui_slotbar_002";
    private static readonly string NORMAL_SLOT_SPRITENAME = "ui_slotbar_001";

    private bool init = false;
    /// <summary>
    /// Widgets are bound lazily on the first RenewSlot, since slots can be filled before they are
    /// active.
    /// </summary>
    private void Init()
    {
        if (init)
            return;
        init = true;
        Transform ui = transform;
        windowSpr = ui.GetComponent<UISprite>();
        nameLab = ui.Find("Name").GetComponent<UILabel>();
        msgLab = ui.Find("Msg").GetComponent<UILabel>();
        upCountLab = ui.Find("Up/Label").GetComponent<UILabel>();
        downCountLab = ui.Find("Down/Label").GetComponent<UILabel>();
        bestSpr = ui.Find("Best").GetComponent<UISprite>();
        newSpr = ui.Find("New").GetComponent<UISprite>();
        removeBtnObj = ui.Find("RemoveBtn").gameObject;
    }

    private UISprite windowSpr;
    private UILabel nameLab;
    private UILabel msgLab;
    private UILabel upCountLab;
    private UILabel downCountLab;
    private UISprite bestSpr;
    private UISprite newSpr;
    private GameObject removeBtnObj;

    public void RenewSlot(HeroScoreWindow.UserEvaluationData ued, bool first)
    {
        Init();
        data = ued;
        nameLab.text = string.Format("Lv.{0} {1}", data.level, data.userName);

        msgLab.text = BadwordData.Instance.ReplceBedWord(data.message);
        upCountLab.text = data.upCount.ToString();
        downCountLab.text = data.downCount.ToString();

        // Only the first slot gets a badge: Best when IsBest is true, New otherwise.
        bestSpr.gameObject.SetActive(first && HeroScoreUIManager.Instance.heroScoreWindow.IsBest());
        newSpr.gameObject.SetActive(first && !HeroScoreUIManager.Instance.heroScoreWindow.IsBest());

        windowSpr.spriteName = first ? BEST_SLOT_SPRITENAME : NORMAL_SLOT_SPRITENAME;

        // The remove button is shown only when the window reports the entry id as the viewer's
        // own.
        removeBtnObj.SetActive(HeroScoreUIManager.Instance.heroScoreWindow.IsMine(ued.id));
    }

    public void RemoveButtonClick()
    {
        HeroScoreUIManager.Instance.heroScoreWindow.RemoveMyEvaluation();
    }

    /// <summary>
    /// 추천 버튼 클릭
    /// </summary>
    public void UpButtonClick()
    {
        // A slot already marked as voted shows the message and sends nothing.
        if (data.isRecommend)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83077);
            return;
        }

        SFSObject sendData = SFSObject.NewInstance();
        sendData.PutInt("1", data.id);
        // Key "1" carries the evaluation id and key "2" the vote direction.
        sendData.PutByte("2", (byte)RECOMMENT.UP);

        Protocol.VoteHeroBBS.Send(sendData, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // A reply byte of 0 sets isRecommend and shows the message. Any nonzero byte
                // clears it, so the branch below counts the vote and marks the slot as voted.
                // Example: reply 1 raises upCount from 3 to 4.
                data.isRecommend = sfsObject.GetByte("1") == 0 ? true : false;

                if (!data.isRecommend)
                {
                    data.isRecommend = true;
                    data.upCount++;
                    upCountLab.text = data.upCount.ToString();
                }
                else
                {
                    BasisPopupUIManager.Instance.ShowMessagePopup(83077);
                }
            }
            else
            {
                // On failure the code and result are passed to GetSeverErrorToString.
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });

    }

    /// <summary>
    /// 비추천 버튼 클릭
    /// </summary>
    public void DownButtonClick()
    {
        // Same guard as UpButtonClick, since one flag covers both directions.
        if (data.isRecommend)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(83077);
            return;
        }

        SFSObject sendData = SFSObject.NewInstance();
        sendData.PutInt("1", data.id);
        sendData.PutByte("2", (byte)RECOMMENT.DOWN);

        Protocol.VoteHeroBBS.Send(sendData, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                // Same reply handling as UpButtonClick, applied to downCount.
                data.isRecommend = sfsObject.GetByte("1") == 0 ? true : false;

                if (!data.isRecommend)
                {
                    data.isRecommend = true;
                    data.downCount++;
                    downCountLab.text = data.downCount.ToString();
                }
                else
                {
                    BasisPopupUIManager.Instance.ShowMessagePopup(83077);
                }
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
            }
        });
    }
}
