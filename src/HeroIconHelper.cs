using UnityEngine;

// Small hero icon with grade back, level and transcend mark, used in rank and invite rows.
public class HeroIconHelper : MonoBehaviour
{
	private bool init;
	private UITexture iconTex;
	private UISprite backSpr;
	private UILabel levelLab;
	private UISprite transcendSpr;

	private void Init()
	{
		if (init)
			return;
		init = true;

		Transform t = transform;
		iconTex = t.Find("Icon").GetComponent<UITexture>();
		backSpr = t.Find("Back").GetComponent<UISprite>();
		levelLab = t.Find("Level").GetComponent<UILabel>();
		transcendSpr = t.Find("Transcend").GetComponent<UISprite>();
	}

	public void Invalidate(Hero h)
	{
		// Invalidate may run before Start, so the lookups happen here.
		Init();

		iconTex.ItemIcon((int)h.ID);
		backSpr.GradeBackIcon((int)h.curGrade);
		levelLab.text = string.Format("Lv.{0}", h.curLevel);
		// At transcend 0 the mark is hidden, though its sprite name is still set.
		transcendSpr.enabled = (int)h.curTranscend > 0;
		transcendSpr.spriteName = Extensions.GetTranscendSpriteName((int)h.curTranscend);
	}
}
