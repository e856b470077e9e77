/*
 * Draws an icon for a piece of equipment, a plain item or a hero: texture, grade background,
 * strength label and grade sprites, plus element and battle-style sprites when haveElement is set.
 * Each Invalidate overload binds children once and then sets only the widgets it needs. The
 * equipment and item overloads turn the element sprites off; the hero overload sets their sprite
 * names but does not enable them or the grade grid.
 */
using UnityEngine;

namespace UI.Helper
{
	public class ItemIconHelper : MonoBehaviour
	{
		/// <summary>
		/// Read only during Init: the element children are looked up only when this is true, so
		/// changing it later has no effect on binding.
		/// </summary>
		public bool haveElement;

		private UISprite[] gradeSpr = new UISprite[6];

		private UITexture iconTex;

		private UISprite backSpr;

		private UILabel strengthLab;

		private UIGrid gradeGrid;

		private UISprite elementSpr;

		private UISprite battleStyleSpr;

		private bool init;

		private void Init()
		{
			if (this.init)
			{
				return;
			}
			this.init = true;
			Transform transform = base.transform;
			this.iconTex = transform.Find("Icon").GetComponent<UITexture>();
			this.backSpr = transform.Find("Back").GetComponent<UISprite>();
			this.strengthLab = transform.Find("Strength").GetComponent<UILabel>();
			this.gradeGrid = transform.Find("Grid").GetComponent<UIGrid>();
			// Six grade sprites sit under Grid/0 to Grid/5, and SetGrade receives all six together
			// with the grid.
			for (int i = 0; i < 6; i++)
			{
				this.gradeSpr[i] = transform.Find(string.Format("Grid/{0}", i)).GetComponent<UISprite>();
			}
			if (this.haveElement)
			{
				this.elementSpr = transform.Find("Element").GetComponent<UISprite>();
				this.battleStyleSpr = transform.Find("Element/BattleStyle").GetComponent<UISprite>();
			}
		}

		public void Invalidate(Equipment e)
		{
			this.Init();
			this.iconTex.ItemIcon((int)e.ID);
			this.backSpr.spriteName = Extensions.GetGradeSpriteNameEquip((int)e.curGrade);
			this.strengthLab.enabled = true;
			this.strengthLab.text = string.Format("+{0}", e.curStrength);
			this.gradeGrid.gameObject.SetActive(true);
			Extensions.SetGrade(this.gradeSpr, this.gradeGrid, (int)e.curGrade);
			if (this.haveElement)
			{
				this.elementSpr.enabled = false;
				this.battleStyleSpr.enabled = false;
			}
		}

		public void Invalidate(ItemInfoData si)
		{
			this.Init();
			this.iconTex.ItemIcon(si.ID);
			// Plain items always use the grade 0 background and hide the strength label and grade
			// grid.
			this.backSpr.spriteName = Extensions.GetGradeSpriteNameEquip(0);
			this.strengthLab.enabled = false;
			this.gradeGrid.gameObject.SetActive(false);
			if (this.haveElement)
			{
				this.elementSpr.enabled = false;
				this.battleStyleSpr.enabled = false;
			}
		}

		public void Invalidate(HeroInfoData h)
		{
			this.Init();
			this.iconTex.ItemIcon(h.index);
			this.backSpr.spriteName = Extensions.GetGradeSpriteNameEquip(h.grade);
			this.strengthLab.enabled = false;
			Extensions.SetGrade(this.gradeSpr, this.gradeGrid, h.grade);
			if (this.haveElement)
			{
				this.elementSpr.spriteName = Extensions.GetElementSpriteName(h.elementType, true);
				this.battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(h.eClass);
			}
		}

		/// <summary>
		/// Does not call Init, so an Invalidate overload must run first.
		/// </summary>
		public void InvalidateGrayScale(bool isGrayScale)
		{
			this.iconTex.GrayScale(isGrayScale);
			this.backSpr.GrayScale(isGrayScale);
		}
	}
}
