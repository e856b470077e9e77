/*
 * Draws one guidebook icon for a hero, pet, equipment or system item: the grade background, the
 * icon texture, the grade stars, and optionally an element and battle-style badge. Each Invalidate
 * overload records which kind it drew and caches the object. IconButtonClick and GuildBooktoItem
 * later branch on that recorded kind to open the matching guidebook window or to redraw after a
 * server reply. Init runs lazily from every overload and looks up child objects only once.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class GuidebookIconHelper : MonoBehaviour
{
    /// <summary>
    /// Set on the prefab. When false, Init never looks up the Element children, so elementSpr and
    /// battleStyleSpr stay null. Every access to them is therefore wrapped in this flag.
    /// </summary>
    public bool haveElement;

    UISprite backSpr;
    UITexture iconTex;

    UIGrid gradeGrid;
    UISprite[] gradeSpr = new UISprite[6];

    GameObject maskObj;

    UISprite elementSpr;
    UISprite battleStyleSpr;

    bool init;

    enum GuidebookIconType
    {
        Hero,
        Pet,
        Equipment,
        SystemItem
    }
    /// <summary>
    /// type holds the kind drawn by the last Invalidate call and picks which cached field the click
    /// and reply handlers use. The other three fields keep whatever they were last given.
    /// </summary>
    GuidebookIconType type;
    Hero hero;
    Pet pet;
    Equipment equip;
    ItemInfoData item;

    void Init()
    {
        if (init)
            return;

        init = true;

        var trans = transform;

        backSpr = trans.Find("Back").GetComponent<UISprite>();
        iconTex = trans.Find("Icon").GetComponent<UITexture>();

        gradeGrid = trans.Find("GradeGrid").GetComponent<UIGrid>();
        // The grade stars are six children of GradeGrid, named "0" through "5".
        for (int i = 0; i < 6; i++)
        {
            gradeSpr[i] = trans.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();
        }

        maskObj = trans.Find("Mask").gameObject;

        if (haveElement)
        {
            elementSpr = trans.Find("Element").GetComponent<UISprite>();
            battleStyleSpr = trans.Find("Element/BattleStyle").GetComponent<UISprite>();
        }
    }

    public void Invalidate(Hero h, bool showPieceNumber = true,bool isAlpha = false)
    {
        Init();

        type = GuidebookIconType.Hero;
        hero = h;

        backSpr.spriteName = Extensions.GetGradeSpriteNameEquip((int)hero.curGrade);
        iconTex.ItemIcon((int)hero.ID);
        gradeGrid.gameObject.SetActive(true);
        gradeSpr.SetGrade(gradeGrid, (int)hero.curGrade);
        // isAlpha only toggles the mask overlay. It defaults to false, so a plain call shows the
        // icon without the mask.
        maskObj.SetActive(isAlpha);

        if (haveElement)
        {
            elementSpr.spriteName = Extensions.GetElementSpriteName(hero.Data.elementType, true);
            battleStyleSpr.spriteName = Extensions.GetBattleStyleSpriteName(hero.Data.eClass);
        }
    }

    public void Invalidate(Pet p)
    {
        Init();

        type = GuidebookIconType.Pet;
        pet = p;

        int ansId = ItemDataHelper.Instance.GetItem((int)pet.ID);

        backSpr.spriteName = Extensions.GetGradeSpriteNameEquip((int)pet.curGrade);
        iconTex.ItemIcon((int)pet.ID);
        gradeGrid.gameObject.SetActive(true);
        gradeSpr.SetGrade(gradeGrid, (int)pet.curGrade);
    }

    public void Invalidate(Equipment e)
    {
        Init();

        type = GuidebookIconType.Equipment;
        equip = e;

        int ansId = ItemDataHelper.Instance.GetItem((int)equip.ID);

        backSpr.spriteName = Extensions.GetGradeSpriteNameEquip((int)equip.curGrade);
        iconTex.ItemIcon((int)equip.ID);
        gradeGrid.gameObject.SetActive(true);
        gradeSpr.SetGrade(gradeGrid, (int)equip.curGrade);

        // Equipment has no element, so the element badge, and the battle-style sprite under it,
        // are hidden.
        if (haveElement)
        {
            elementSpr.gameObject.SetActive(false);
        }
    }

    public void Invalidate(ItemInfoData si)
    {
        Init();

        type = GuidebookIconType.SystemItem;
        item = si;

        int ansId = ItemDataHelper.Instance.GetItem(item.ID);

        // System items always use the grade-0 background and hide the star grid.
        backSpr.spriteName = Extensions.GetGradeSpriteNameEquip(0);
        iconTex.ItemIcon(item.ID);
        gradeGrid.gameObject.SetActive(false);
    }

    // 아이콘 버튼
    public void IconButtonClick()
    {
        // The GameObject's name must parse as an integer, because int.Parse throws otherwise. That
        // number goes to the guidebook window along with the cached object. System items open the
        // equipment guidebook window.
        if (type == GuidebookIconType.Hero)
        {
            BaseUIManager<HeroGuideBookUIManager>.Instance.heroGuideBookWindow.ShowWindow(hero, int.Parse(name));
        }
        else if (type == GuidebookIconType.Pet)
        {
            BaseUIManager<PetGuideBookUIManager>.Instance.petGuideBookWindow.ShowWindow(pet, int.Parse(name));
        }
        else if (type == GuidebookIconType.Equipment)
        {
            BaseUIManager<EquipGuideBookUIManager>.Instance.equipGuideBookWindow.ShowWindow(equip, int.Parse(name));
        }
        else if (type == GuidebookIconType.SystemItem)
        {
            BaseUIManager<EquipGuideBookUIManager>.Instance.equipGuideBookWindow.ShowWindow(item, int.Parse(name));
        }
    }

    /// <summary>
    /// Server reply handler. On success it counts two missions, builds a GameUpdateData from the
    /// payload under key "1", renews state, shows the reward popup, and then redraws this icon from
    /// the cached object. On failure it only shows the server error text.
    /// </summary>
    void GuildBooktoItem(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
    {
        if (isSuccess)
        {
            // 모험 - 지정 아이템 획득
            MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook, 1, false, false);
            MissionDataHelper.Instance.AddMission(MissionID.GetItemGuildBook1, 1, true, false);

            GameUpdateData gameData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
            gameData.Renew(false);
            gameData.ShowRewardPopup(false);


            // The hero overload is called with its defaults here, so the mask is hidden after the
            // redraw.
            if (type == GuidebookIconType.Hero)
                Invalidate(hero);
            else if (type == GuidebookIconType.Pet)
                Invalidate(pet);
            else if (type == GuidebookIconType.Equipment)
                Invalidate(equip);
            else if (type == GuidebookIconType.SystemItem)
                Invalidate(item);
        }
        else
        {
            LocalizationData.Instance.GetSeverErrorToString(code, result);
        }
    }
}
