/*
 * Fills one row of the recommended guild list and handles applying to that guild. It draws the
 * same fields as the cancel row, plus a free-join or approval label and an apply mask that every
 * redraw hides. ApplyButtonClick checks in order: the rejoin cooldown, a full guild, then a
 * confirm popup. On server success, a free-join guild is treated as joined at once, while an
 * approval guild shows a notice and masks the button. When GuildData then reports a guild, the
 * full guild info is fetched and stored, the town name tag is updated and the unguilded UI is
 * destroyed.
 */
using System;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Shared;
using Shared.Common;
using UnityEngine;

public class GuildJoinHelper : MonoBehaviour
{ 
	private UISprite rankSpr;
	private UILabel rankLab;
	private UITexture iconTex;
	private UILabel nameLab;
	private UILabel countLab;
	private UILabel ownerLab;
	private UILabel joinLab;
	private GameObject maskObj;

	private LocalizeHelper localHelper;
	bool init;
	RecommendGuildInfo data;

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
		joinLab = trans.Find("Join/Label").GetComponent<UILabel>();
		maskObj = trans.Find("ApplyBtn/Mask").gameObject;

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
		countLab.text = string.Format("[FFBF80]{0}[-] {1}/{2}", localHelper.GetWord(2), data.member, BasisType.GUILD_MEMBER_MAX.GetInt(data.level));
		ownerLab.text = string.Format("[FFBF80]{0}[-] {1}", localHelper.GetWord(3), data.masterName);
		// Word 5 marks free join and word 4 marks joining by approval; the free-join label is also
		// tinted green.
		joinLab.text = string.Format("<{0}>", data.isFreeJoin? localHelper.GetWord(5) : localHelper.GetWord(4));
		joinLab.color = data.isFreeJoin? new Color(0.32156864f, 0.8f, 0.6392157f) : Color.white;
		// The mask starts hidden on every redraw and appears only after this row's approval
		// application succeeds.
		maskObj.SetActive(false);
	}

	void SetRank()
	{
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

	public void ApplyButtonClick()
	{
		if (!GuildData.Instance.canGuildJoin) {
			// The cooldown ends at the last guild exit time plus GUILD_REJOIN_LIMIT_TIME seconds.
			// For example, an exit at 10:00 with a 3600-second limit ends at 11:00, so at 10:20
			// the popup shows 40 minutes left.
			DateTime baseTime = GameDataManager.Instance.TimeDateList[GameDateKey.LAST_GUILD_EXIT_DATE.getCode()].AddSeconds(BasisType.GUILD_REJOIN_LIMIT_TIME.GetInt());
			TimeSpan remainTime = baseTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
			PopupData popupData = LocalizationData.Instance.GetPopupWord(83079);
			string info = string.Format(popupData.info, remainTime.GetTimeSpanToString());
			BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(popupData.title, info, popupData.pivot, null);
		}
		else if (data.member == BasisType.GUILD_MEMBER_MAX.GetInt(data.level)) {
			BasisPopupUIManager.Instance.ShowMessagePopup(83099);
		}
		else {
			PopupData popupData = LocalizationData.Instance.GetPopupWord(83021);
			string info = string.Format(popupData.info, data.name);
			BasisPopupUIManager.Instance.selectWindow.ShowPopup(
				popupData.title,
				info,
				popupData.pivot,
				(isYes) => {
					if (isYes) {
						// The exit state is checked again after the confirm popup, because it can
						// change while the popup is open.
						if (GuildData.Instance.IsExitGuild()) {
							return;
						}
						ISFSObject obj = new SFSObject();
						obj.PutInt("1", data.id);
						Protocol.SendGuildJoinRequest.Send(obj, (isSuccess, sfsObject, code, result) => {
							if (isSuccess) {
								// For a free-join guild the client marks itself joined before any
								// full data arrives; setting isExit to false notifies every isExit
								// subscriber.
								if (data.isFreeJoin) {
									GuildData.Instance.guildInfoData.id = data.id; //先ギルドに加入となったとして処理して、詳細情報を一メンバーリスト遅く受信
									//データを加えることによって、ギルドタウン進入が可能となる(ギルドなどを終了してからヤクション熱情を抱える)
									GuildData.Instance.isExit.Value = false;
									NonCreateSingleton<AchievementManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID");
								}
								else {
									PopupData alertData = LocalizationData.Instance.GetPopupWord(83078);
									string guldInfoText = string.Format(alertData.info, data.name);
									BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(alertData.title, guldInfoText, UIWidget.Pivot.Center, null);

									// For an approval guild, the mask shows that this row already
									// holds a pending application.
									maskObj.SetActive(true);
								}

								// The full guild info is fetched only when hasGuild is true after
								// the branch above.
								if (GuildData.Instance.hasGuild) {
									Protocol.GetMyGuildInfo.Send(null, (isSuccess1, sfsObject1, code1, result1) => {
										if (isSuccess1) {
											NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("JoinGuildComplete");

											var sfsTemp = sfsObject1.GetSFSObject("1");
											// The guild info arrives under key "1" and is stored
											// before the town name tag reads guildInfoData.name.
											GuildData.Instance.SetGuildInfo(sfsTemp);
											//ギルド加入時にギルドタウン内ギルド名乗を変更させなければならない
											GuildTownInit.Instance.myHeroCont.townhudCont.SetName(GuildData.Instance.guildInfoData.name, GameDataManager.Instance.userInfo.NicName);
											BaseUIManager<UnGuildUIManager>.Instance.DestroyUI();
										} 
										else {
											LocalizationData.Instance.GetSeverErrorToString(code1, result1);
										}
									});
								}
							}
							else {
								LocalizationData.Instance.GetSeverErrorToString(code, result);
							}
						});
					}
				});
		}
	}

	#endregion
}
