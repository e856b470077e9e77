/*
 * Fills one row of the list of join requests the player has sent, showing the guild's rank,
 * emblem, name and level, member count against the level's cap, and master name. It also lets the
 * player withdraw the request. RenewSlot runs the one-time Init, stores the RecommendGuildInfo and
 * redraws. CancelButtonClick asks for confirmation, sends the request index and, on success,
 * reopens the apply list tab so the list is rebuilt.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Shared.Common;
using UnityEngine;

public class GuildJoinCancelHelper : MonoBehaviour
{
	private UISprite rankSpr;
	private UILabel rankLab;
	private UITexture iconTex;
	private UILabel nameLab;
	private UILabel countLab;
	private UILabel ownerLab;

	private LocalizeHelper localHelper;
	bool init;
	RecommendGuildInfo data;

	/// <summary>
	/// Finds the child widgets once; a reused row skips this on later RenewSlot calls.
	/// </summary>
	void Init()
	{
		if (init) {
			return;
		}
		init = true;
	
		Transform trans = transform;

		rankSpr = trans.Find("Rank/Icon").GetComponent<UISprite>();
		rankLab = trans.Find("Rank/Rank").GetComponent<UILabel>();
		iconTex = trans.Find("Icon/Icon").GetComponent<UITexture>();
		nameLab = trans.Find("Name").GetComponent<UILabel>();
		countLab = trans.Find("Count").GetComponent<UILabel>();
		ownerLab = trans.Find("Owner").GetComponent<UILabel>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void RenewSlot(RecommendGuildInfo data)
	{
		Init();
		this.data = data;
		Invalidate();
	}

	void Invalidate()
	{
		SetRank();
		Extensions.ItemIcon(iconTex, "Guild" + data.emblemId);
		nameLab.text = string.Format("[FF5500][{0}][-] {1} Lv.{2}", data.name, localHelper.GetWord(1), data.level);
		// The cap comes from GUILD_MEMBER_MAX for the guild's level; for example, 12 members at a
		// level capped at 30 reads "12/30".
		countLab.text = string.Format("[FFBF80]{0}[-] {1}/{2}", localHelper.GetWord(2), data.member, BasisType.GUILD_MEMBER_MAX.GetInt(data.level));
		ownerLab.text = string.Format("[FFBF80]{0}[-] {1}", localHelper.GetWord(3), data.masterName);
	}

	void SetRank()
	{
		// Rank 0 shows a dash and ranks 1 to 3 show a medal sprite. Any other rank is passed as
		// {0} to localized word 0, so rank 7 is formatted by that word.
		if (data.rank == 0) {
			rankSpr.enabled = false;
			rankLab.enabled = true;
			rankLab.text = "-";
		}
		else if (data.rank <= 3) {
			rankSpr.enabled = true;
			rankLab.enabled = false;
			switch (data.rank) {
				case 1:
					rankSpr.spriteName = "ui_mark_ranking_1st";
					break;
				case 2:
					rankSpr.spriteName = "ui_mark_ranking_2nd";
					break;
				case 3:
					rankSpr.spriteName = "ui_mark_ranking_3rd";
					break;
			}
		}
		else {
			rankSpr.enabled = false;
			rankLab.enabled = true;
			rankLab.text = string.Format(localHelper.GetWord(0), data.rank);
		}
	}

	#region Button Event

	public void CancelButtonClick()
	{
		PopupData popupData = LocalizationData.Instance.GetPopupWord(84956);
		BasisPopupUIManager.Instance.selectWindow.ShowPopup(
			popupData.title,
			popupData.info,
			popupData.pivot,
			(isYes) => {
				if (isYes) {
					ISFSObject obj = new SFSObject();
					// The request is identified by data.index here, not by data.id, which the
					// apply flow sends.
					obj.PutInt("1", data.index);
					Protocol.CancelJoinRequest.Send(obj, (isSuccess, sfsObject, code, result) => {
						if (isSuccess) {
							BaseUIManager<UnGuildUIManager>.Instance.unGuildWindow.applyListTab.ShowWindow();
						}
					});
				}
			});
	}

	#endregion
}
