/*
 * Shows one material slot for hero synthesis. Invaildate fills the slot from a Hero, or empties it
 * when given null. Invaildate_Mask toggles a cover over the slot and redraws the star row, and
 * SelectButton passes a tap on to the synthesis slot of the hero selection window. Both public
 * setters call Init first, so the child lookups run once, on whichever call comes first.
 */
using UnityEngine;

public class EvoluteStuffSlot : MonoBehaviour
{
    Hero hero;

    UITexture iconTex;
    UISprite backSpr;
    UISprite elementSpr;
    UISprite battleStyleSpr;
    UIGrid gradeGrid;
    /// <summary>
    /// The six entries are filled from the children GradeGrid/0 to GradeGrid/5, and SetGrade draws
    /// the stars into them.
    /// </summary>
    UISprite[] gradeSpr = new UISprite[6];
    UILabel levelLab;
    GameObject maskObj;

    bool isInit;

    void Init()
    {
        if(isInit)
            return;

        isInit = true;

        Transform tr = transform;

        iconTex = tr.Find("Icon").GetComponent<UITexture>();
        backSpr = tr.Find("Icon/Back").GetComponent<UISprite>();
        gradeGrid = tr.Find("GradeGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 6; i++)
            gradeSpr[i] = tr.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();

        elementSpr = tr.Find("Icon/Element").GetComponent<UISprite>();
        battleStyleSpr = tr.Find("Icon/Element/BattleStyle").GetComponent<UISprite>();
        levelLab = tr.Find("Icon/Level").GetComponent<UILabel>();
        maskObj = tr.Find("Mask").gameObject;
    }

    /// <summary>
    /// The hero is stored even when it is null, and SelectButton relies on that to tell an empty
    /// slot from a filled one. For null, only the Icon object is hidden; the element, battle style
    /// and level children sit under Icon and are hidden with it.
    /// </summary>
    public void Invaildate(Hero h)
    {
        Init();

        hero = h;

        if (h == null)
        {
            iconTex.gameObject.SetActive(false);
        }
        else
        {
            iconTex.gameObject.SetActive(true);
            iconTex.ItemIcon((int) h.ID);
            gradeSpr.SetGrade(gradeGrid, (int) h.curGrade, (int) h.curTranscend);
            backSpr.GradeBackIcon((int) h.curGrade);
            elementSpr.spriteName = h.Data.elementType.GetElementSpriteName();
            battleStyleSpr.spriteName = h.Data.eClass.GetBattleStyleSpriteName();
            levelLab.text = string.Format("Lv.{0}", h.curLevel);
        }
    }

    /// <summary>
    /// Leaves the stored hero unchanged. The grade defaults to 1 and is drawn with the two-argument
    /// SetGrade, so no transcend value is passed.
    /// </summary>
    public void Invaildate_Mask(bool isMask, int grade = 1)
    {
        Init();

        maskObj.SetActive(isMask);

        gradeSpr.SetGrade(gradeGrid, grade);
    }

    /// <summary>
    /// An empty slot asks the synthesis slot to open its stuff popup; a filled slot hands its hero
    /// to SelectHeroStuff with null as the second argument.
    /// </summary>
    public void SelectButton()
    {
        if(hero == null)
            HeroSelectionUIManager.Instance.heroSelectionWindow.synthesisSlot.ShowStuffPopup(true);
        else
            HeroSelectionUIManager.Instance.heroSelectionWindow.synthesisSlot.SelectHeroStuff(hero, null);
    }
}
