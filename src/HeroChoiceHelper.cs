/*
 * Renders one hero entry in a hero-choice list and lets the player pick or drop that hero.
 * RenewSlot caches the child widgets once through Init, stores the hero and redraws. A select
 * click asks the shared choice window to select or unselect the hero, then redraws so the Select
 * marker follows the hero's onIngredient flag.
 */
using UnityEngine;

public class HeroChoiceHelper : MonoBehaviour {

    private bool init;
    Hero data;
    
    UISprite backSpr;
    private UITexture iconTex;
    UISprite elementSpr;
    UISprite classSpr;
    UIGrid gradeGrid;
    UISprite[] gradeSpr = new UISprite[6];
    UILabel nameLab;
    UILabel levelLab;
    GameObject selectObj;

    /// <summary>
    /// Looks up child widgets by fixed path names a single time; the init guard stops repeated
    /// RenewSlot calls from searching the hierarchy again. Grade stars are expected as children
    /// named 0 to 5 under Grade.
    /// </summary>
    void Init()
    {
        if (init)
            return;

        init = true;

        Transform t = transform;
        backSpr = t.Find("Back").GetComponent<UISprite>();
        iconTex = t.Find("Icon").GetComponent<UITexture>();
        elementSpr = t.Find("Element").GetComponent<UISprite>();
        classSpr = t.Find("Element/BattleStyle").GetComponent<UISprite>();
        gradeGrid = t.Find("Grade").GetComponent<UIGrid>();
        for(int i=0;i<6;i++)
            gradeSpr[i] = t.Find(string.Format("Grade/{0}",i)).GetComponent<UISprite>();
        nameLab = t.Find("Name").GetComponent<UILabel>();
        levelLab = t.Find("Level").GetComponent<UILabel>();
        selectObj = t.Find("Select").gameObject;
    }

    public void RenewSlot(Hero hero)
    {
        Init();

        data = hero;

        Invalidate();
    }

    void Invalidate()
    {
        backSpr.GradeBackIcon((int)data.curGrade);
        iconTex.ItemIcon((int)data.ID);
        elementSpr.spriteName = Extensions.GetElementSpriteName(data.elementType,true);
        classSpr.spriteName = Extensions.GetBattleStyleSpriteName(data.Data.eClass);
        gradeSpr.SetGrade(gradeGrid,(int)data.curGrade, (int)data.curTranscend);
        nameLab.text = data.Name;
        levelLab.text = string.Format("Lv. {0}", data.curLevel);
        selectObj.SetActive(data.onIngredient);
    }

	/// <summary>
	/// onIngredient is read before the window call to choose between unselect and select; the
	/// Invalidate afterwards shows whatever state the hero holds once the window has handled it.
	/// </summary>
	public void SelectButtonClick()
    {
        if (data.onIngredient)
            HeroChoiceUIManager.Instance.heroChoiceWindow.UnselectHero();
        else
            HeroChoiceUIManager.Instance.heroChoiceWindow.SelectHero(data);
        Invalidate();
    }
}
