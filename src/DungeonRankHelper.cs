/*
 * Fills one guild ranking row from a GuildScore: rank medal or rank text, emblem, name with level,
 * and a count line with play count and score.
 */
using Script.Data.Enum;
using UnityEngine;

public class DungeonRankHelper : MonoBehaviour
{
	private UISprite rankSpr;

	private UILabel rankLab;

	private UITexture emblemTex;

	private UILabel nameLab;

	private UILabel countLab;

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
		this.emblemTex = transform.Find("Emblem/Icon").GetComponent<UITexture>();
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		this.countLab = transform.Find("Count").GetComponent<UILabel>();
		this.scoreLab = transform.Find("Score").GetComponent<UILabel>();
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void Invalidate(GuildScore gs)
	{
		// Lazily caches the child controls on first use, so Invalidate needs no separate setup
		// call.
		this.Init();
		// A zero score shows a dash whatever the rank; ranks 1 to 3 use medal sprites, and any
		// other rank goes through the localized format.
		if (gs.score == 0)
		{
			this.rankSpr.enabled = false;
			this.rankLab.enabled = true;
			this.rankLab.text = "-";
		}
		else if (gs.rank <= 3)
		{
			this.rankSpr.enabled = true;
			this.rankLab.enabled = false;
			switch (gs.rank)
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
			this.rankLab.text = string.Format(this.localHelper.GetWord(0), gs.rank);
		}
		this.emblemTex.ItemIcon(string.Format("Guild{0}", gs.emblemId));
		this.nameLab.text = string.Format("[FF5500][{0}][-] {1} Lv.{2}", gs.guildName, this.localHelper.GetWord(1), gs.guildLevel);
		// The join part appears only when joinNum has a value: with joinNum 12, play count 3 and
		// score 45000 the line reads 12, word 3, a slash, then 3, word 2 and 45,000 in a culture
		// that groups with commas.
		string arg = (gs.joinNum != null) ? string.Format("{0}{1} / ", gs.joinNum.Value, this.localHelper.GetWord(3)) : string.Empty;
		this.countLab.text = string.Format("{0}{1}{2} {3:n0}", new object[]
		{
			arg,
			gs.playCount,
			this.localHelper.GetWord(2),
			gs.score
		});
	}
}
