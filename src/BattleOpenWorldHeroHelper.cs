/*
 * Shows one hero card (icon, name, level, HP label and gauge bar) on the open-world battle panel.
 * Init looks up the child widgets by path and must run before any Invalidate overload, since those
 * fields stay null until then. RenewSlot stores a NetworkUserInfo and draws it with a full gauge.
 * The other overloads are fed explicit values by callers and leave data untouched.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using UI.InGame;

public class BattleOpenWorldHeroHelper : MonoBehaviour
{
	UITexture iconTex;
	UILabel nameLab;
	UISliderExtention gaugeSli;
	UILabel gaugeLab;
	UILabel levelLab;

	public NetworkUserInfo data { get; private set; }

	public void Init()
	{
		Transform tran = this.transform;
		iconTex = tran.Find("Profile/Icon").GetComponent<UITexture>();
		nameLab = tran.Find("Name").GetComponent<UILabel>();
		gaugeSli = tran.Find("Gauge/Bar").GetComponent<UISliderExtention>();
		gaugeLab = tran.Find("Gauge/Label").GetComponent<UILabel>();
		levelLab = tran.Find("Level/Label").GetComponent<UILabel>();
	}

	public void RenewSlot(NetworkUserInfo data)
	{
		this.data = data;
		Invalidate();
	}

	void Invalidate()
	{
		// Only the first hero in heroList is shown, so data must be set and the list non-empty.
		// The gauge is drawn full: value 1 and FinalHp/FinalHp.
		Hero hero = data.heroList[0];
		iconTex.ItemIcon((int)hero.ID);
		nameLab.text = data.nickname;
		gaugeSli.value = 1;
		gaugeLab.text = string.Format("{0}/{1}", hero.FinalHp, hero.FinalHp);
		levelLab.text = hero.curLevel.ToString();
	}

	public void Invalidate(int heroId, int heroLv, string name, float curHp, float maxHp)
	{
		iconTex.ItemIcon(heroId);
		levelLab.text = heroLv.ToString();
		nameLab.text = name;
		gaugeLab.text = string.Format("{0}/{1}", curHp, maxHp);
		// The bar ratio is derived here, e.g. 300/1200 gives 0.25.
		gaugeSli.value = curHp / maxHp;
	}

	public void Invalidate_Hp(float curHp, float maxHp, float ratio)
	{
		gaugeLab.text = string.Format("{0}/{1}", curHp, maxHp);
		// The caller supplies ratio separately from curHp and maxHp, so the bar and label are not
		// checked against each other.
		gaugeSli.value = ratio;
	}


	public void Invalidate_Hp(int heroId, float curHp, float maxHp, float ratio)
	{
		// A heroId of -1 keeps the icon already shown.
		if (heroId != -1)
		{
			iconTex.ItemIcon(heroId);
		}
		gaugeLab.text = string.Format("{0}/{1}", curHp, maxHp);
		gaugeSli.value = ratio;
	}
}
