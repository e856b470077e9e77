/*
 * Fills one row of the guild's incoming join requests with the applicant's hero icon, level and
 * name, and fight point, and lets a member reject or accept. Both buttons send the applicant id
 * under key "1" and a RequestType byte under key "2". On success both refresh the join popup so
 * the handled request is redrawn. Accept first checks the guild's member count against its level
 * cap, and on success also shows a notice and switches the guild window to the member tab.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Shared.Common;
using UnityEngine;

public class GuildJoinMemberHelper : MonoBehaviour
{ 
	private UITexture iconTex;
	private UILabel nameLab;
	private UILabel stateLab;
	private UILabel fightPointLab;

	private LocalizeHelper localHelper;
	bool init;
	GuildRequestUser data;

	/// <summary>
	/// Finds the widgets once per row object; later RenewSlot calls reuse them.
	/// </summary>
	private void Init()
	{
		if (init) {
			return;
		}
		init = true;

		Transform trans = transform;

		iconTex = trans.Find("Icon/Icon").GetComponent<UITexture>();
		nameLab = trans.Find("Name").GetComponent<UILabel>();
		stateLab = trans.Find("State/Label").GetComponent<UILabel>();
		fightPointLab = trans.Find("FightPoint/Label").GetComponent<UILabel>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void RenewSlot(GuildRequestUser data)
	{
		Init();
		this.data = data;
		Invalidate();
	}

	private void Invalidate()
	{
		Extensions.ItemIcon(iconTex, data.leaderHeroId);
		// For example, level 12 and name Kai read "Lv.12 Kai".
		nameLab.text = string.Format("Lv.{0} {1}", data.level, data.name);
		fightPointLab.text = data.point.ToString();
	}

	#region Button Event

	public void RejectButtonClick()
	{
		// Nothing is sent when IsExitGuild is true.
		if (GuildData.Instance.IsExitGuild()) {
			return;
		}
		var obj = new SFSObject();
		obj.PutInt("1", data.id);
		obj.PutByte("2", (byte)RequestType.Reject);

		Protocol.RespondToGuildRequest.Send(obj, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				BaseUIManager<GuildUIManager>.Instance.guildWindow.joinPopup.RenewWindow();
			}
			else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	public void AgreeButtonClick()
	{
		if (GuildData.Instance.IsExitGuild()) {
			return;
		}
		// The guild is full only when memberNum equals the cap for its level, for example 30 of
		// 30; in that case a message appears and no request is sent.
		var isOver = GuildData.Instance.guildInfoData.memberNum == BasisType.GUILD_MEMBER_MAX.GetInt(GuildData.Instance.guildInfoData.level);
		if (isOver) {
			BasisPopupUIManager.Instance.ShowMessagePopup(83099);
			return;
		}

		var obj = new SFSObject();
		obj.PutInt("1", data.id);
		obj.PutByte("2", (byte)RequestType.Accept);

		Protocol.RespondToGuildRequest.Send(obj, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				BaseUIManager<GuildUIManager>.Instance.guildWindow.joinPopup.RenewWindow();
				PopupData popupData = LocalizationData.Instance.GetPopupWord(83088);
				string info = string.Format(popupData.info, data.name);
				BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, info, UIWidget.Pivot.Center, null);

				// After an accept, the guild window switches to the member tab, so the new member
				// appears there.
				BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Member);
			}
			else {
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	#endregion
}
