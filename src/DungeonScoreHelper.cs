/*
 * Fills one member row of the guild dungeon score list from a MemberScore, and its button switches
 * from the guild window to the guild dungeon window.
 */
using UnityEngine;

public class DungeonScoreHelper : MonoBehaviour
{
	private UISprite rankSpr;

	private UILabel rankLab;

	private UITexture iconTex;

	private UILabel nameLab;

	private UILabel scoreLab;

	private LocalizeHelper localHelper;

	private bool init;

	private void Init()
	{
		if (this.init)
		{
			return;
		}
		this.init = true;
		Transform transform = base.transform;
		this.rankSpr = transform.Find("Rank/Icon").GetComponent<UISprite>();
		this.rankLab = transform.Find("Rank/Rank").GetComponent<UILabel>();
		this.iconTex = transform.Find("Icon/Texture").GetComponent<UITexture>();
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		this.scoreLab = transform.Find("Score").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void Invalidate(MemberScore ms, bool isMe = false)
	{
		this.Init();
		// Ranks 1 to 3 get medal sprites; larger ranks are written as localized text.
		if (ms.rank <= 3)
		{
			this.rankSpr.enabled = true;
			this.rankLab.enabled = false;
			switch (ms.rank)
			{
			case 1:
				this.rankSpr.spriteName = "ui_mark_ranking_1st";
				break;
			case 2:
				this.rankSpr.spriteName = "ui_mark_ranking_2nd";
				break;
			case 3:
				this.rankSpr.spriteName = "ui_mark_ranking_3rd";
				break;
			}
		}
		else
		{
			this.rankSpr.enabled = false;
			this.rankLab.enabled = true;
			this.rankLab.text = string.Format(this.localHelper.GetWord(0), ms.rank);
		}
		this.iconTex.ItemIcon(ms.data.leaderId);
		this.nameLab.text = string.Format("Lv.{0} {1}", ms.data.level, ms.data.name);
		// Runs after the rank branch on purpose, so for the player's own row with a play count of
		// zero it overrides both the score and the rank display with dashes.
		if (isMe && GuildData.Instance.guildDungeonInfo.playCount.Value == 0)
		{
			this.scoreLab.text = "-";
			this.rankSpr.enabled = false;
			this.rankLab.enabled = true;
			this.rankLab.text = "-";
		}
		else
		{
			// The n0 format groups thousands with no decimals, so 1234567 shows as 1,234,567 in a
			// culture that groups with commas.
			this.scoreLab.text = string.Format("{0:n0}", ms.score);
		}
	}

	public void EnterDungeonButton()
	{
		BaseUIManager<GuildUIManager>.Instance.guildWindow.HideWindow();
		BaseUIManager<GuildDungeonUIManager>.Instance.guildDungeonWindow.ShowUI();
	}
}
