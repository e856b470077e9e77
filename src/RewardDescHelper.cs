/*
 * Fills a description panel for a reward id with its localized name plus grade stars, battle
 * style, element or equipment stats, depending on the kind of item the id names. Renew runs Awake
 * on first use, then Invalidate picks the kind from the id's thousands part and calls one
 * Invalidate_ method. Each of those switches the shared Set helpers on or off and places the name.
 * Show and Hide only toggle the Info child.
 */
using System;

using UnityEngine;

using Script.Data.Enum;

public class RewardDescHelper : MonoBehaviour 
{
    private bool awake;

    #region Component
    private GameObject infoObj;
    private UILabel nameLab;
    private UISprite battleStyleSpr;
    private UILabel battleStyleLab;
    private UISprite elementSpr;
    private UILabel elementLab;
    private UILabel statLab;
    private UIGrid starGrid;
    /// <summary>
    /// Six star objects found under Info/Star/0 to 5; the grade decides how many are active.
    /// </summary>
    private GameObject[] starObj = new GameObject[6];
    #endregion

    #region Value
    /// <summary>
    /// The battle style sits left of the element normally and moves to the centre when no element
    /// is shown; the name drops to the centre when nothing else is shown.
    /// </summary>
    private readonly Vector3 BATTLE_STYLE_NORMAL_POS = new Vector3(-68.0f, -4.0f, 0.0f);
    private readonly Vector3 BATTLE_STYLE_CENTER_POS = new Vector3(-22.0f, -4.0f, 0.0f);
    private readonly Vector3 NAME_NORMAL_POS = new Vector3(0.0f, 23.0f, 0.0f);
    private readonly Vector3 NAME_CENTER_POS = new Vector3(0.0f, 0.0f, 0.0f);
    #endregion

    #region Awake
    void Awake()
    {
        this.awake = true;
        Awake_Desc();
    }
    #endregion

    #region Renew
    public void Renew(int index, bool goods = false)
    {
        if (!awake)
            Awake();

        Invalidate(index, goods);
    }

    public void Show()
    {
        this.infoObj.SetActive(true);
    }

    public void Hide()
    {
        this.infoObj.SetActive(false);
    }
    #endregion

    #region Awake_Desc
    private void Awake_Desc()
    {
        Transform t = this.transform;
        this.infoObj = t.Find("Info").gameObject;
        this.nameLab = t.Find("Info/Name").GetComponent<UILabel>();
        this.battleStyleSpr = t.Find("Info/Type").GetComponent<UISprite>();
        this.battleStyleLab = t.Find("Info/Type/Label").GetComponent<UILabel>();
        this.elementSpr = t.Find("Info/Element").GetComponent<UISprite>();
        this.elementLab = t.Find("Info/Element/Label").GetComponent<UILabel>();
        this.statLab = t.Find("Info/Stat").GetComponent<UILabel>();
        this.starGrid = t.Find("Info/Star").GetComponent<UIGrid>();
        for (int i = 0; i < 6; ++i)
            this.starObj[i] = t.Find(string.Format("Info/Star/{0}", i)).gameObject;
    }
    #endregion

    #region Invalidate
    private void Invalidate(int index, bool goods)
    {
        this.nameLab.text = LocalizationData.Instance.GetWord(index);

        // The thousands part picks the kind: 10 is a hero, 11 a pet, 49 or more a system item, and
        // 40 to 48 equipment. For example, 10023 gives 10 and is drawn as a hero. Other values set
        // only the name and leave the other widgets as they were.
        int type = index / 1000;

        if (type == 10)
        {
            Hero hero = HeroDataHelper.Instance.heroDic[index].tempHero();

            this.Invalidate_Hero(hero);
        }
        else if (type == 11)
        {
            Pet pet = PetDataHelper.Instance.petDic[index].tempPet();

            this.Invalidate_Pet(pet);
        }
        else if (type >= 49)
        {
            this.Invalidate_SystemItem(null);

            // For goods, the name comes from the word at index + 200 instead of the item's own
            // word.
            if (goods)
                this.nameLab.text = LocalizationData.Instance.GetWord(index + 200);
        }
        else if (type >= 40)
        {
            Equipment equip = EquipmentDataHelper.Instance.equipmentDic[index].tempEquipment();
            this.Invalidate_Equipment(equip);
        }
    }

    private void Invalidate_Hero(Hero h)
    {
        this.SetGrade(true, (int)h.curGrade);
        this.SetStat(false);
        this.SetBattleStyle(true, h.Data.eBattleStyle, false);
        this.SetElement(true, h.Data.elementType);
        this.SetNamePos(false);
    }

    private void Invalidate_Pet(Pet p)
    {
        this.SetGrade(true, (int)p.curGrade);
        this.SetStat(false);
        // Pets show no element, so their battle style is centred.
        this.SetBattleStyle(true, p.Data.eBattleStyle, true);
        this.SetElement(false, E_ElementType.None);
        this.SetNamePos(false);
    }

    private void Invalidate_Equipment(Equipment e)
    {
        this.SetGrade(true, (int)e.curGrade);
        this.SetStat(true, e);
        this.SetBattleStyle(false, E_BattleStyle.None, false);
        this.SetElement(false, E_ElementType.None);
        this.SetNamePos(false);
    }

    private void Invalidate_SystemItem(ItemInfoData si = null)
    {
        this.SetGrade(false);
        this.SetStat(false);
        this.SetBattleStyle(false, E_BattleStyle.None, false);
        this.SetElement(false, E_ElementType.None);
        // Only the name is shown, so it moves to the centre.
        this.SetNamePos(true);
    }
    #endregion

    #region Etc
    private void SetGrade(bool active, int grade = 0)
    {
        this.starGrid.gameObject.SetActive(active);
        if (active)
        {
            // Stars below the grade are on: grade 3 shows stars 0 to 2, and any grade above 6
            // still shows all six.
            for (int i = 0; i < 6; ++i)
                this.starObj[i].SetActive(i < grade);

            // Enabling the grid and calling Reposition lays the stars out again after their active
            // states change.
            this.starGrid.enabled = true;
            this.starGrid.Reposition();
        }
    }

    private void SetStat(bool active, Equipment e = null)
    {
        this.statLab.gameObject.SetActive(active);
        if (active)
        {
            this.statLab.text = Globals.ToStringFormEquipmentData(e);
        }
    }

    private void SetBattleStyle(bool active, E_BattleStyle bs = E_BattleStyle.None, bool isCenter = false)
    {
        this.battleStyleSpr.gameObject.SetActive(active);
        if (active)
        {
            this.battleStyleSpr.spriteName = Globals.GetBattleStyleSpriteName(bs);
            this.battleStyleSpr.transform.localPosition = (isCenter) ? BATTLE_STYLE_CENTER_POS : BATTLE_STYLE_NORMAL_POS;
            this.battleStyleLab.text = bs.GetBattleStyle();
        }
    }

    private void SetElement(bool active, E_ElementType et = E_ElementType.None)
    {
        this.elementSpr.gameObject.SetActive(active);
        if (active)
        {
            this.elementSpr.spriteName = Globals.GetElementSpriteName(et);
            this.elementLab.text = et.GetElement();
        }
    }

    private void SetNamePos(bool isCenter = false)
    {
        this.nameLab.transform.localPosition = (isCenter) ? NAME_CENTER_POS : NAME_NORMAL_POS;
    }
    #endregion
}
