/*
 * Fills one inventory grid cell from one of three data kinds: a summon item, a hero whose pieces
 * are collected, or a reward entry. Each Invalidate overload first runs Init to cache the child
 * widgets. It then stores its data, records in type which tab kind the cell shows, and sets the
 * icon, back sprite, count text, grade stars and element icons. The click handlers read type
 * afterwards: summon and piece cells open the guide book window, and consume cells open the item
 * description popup. Passing null hides the icon root instead of drawing.
 */
using UI.Helper;
using UnityEngine;

public class InvenSlot : MonoBehaviour
{
    private UITexture iconTex;
    private UISprite backSpr;
    private UILabel countLab;
    private UISprite pieceSpr;
    private UIGrid gradeGrid;
    private UnityEngine.GameObject maskObj;
    private UISprite elementSpr;
    private UISprite battleStyleSpr;
    private UILabel nameLab;

    private InvenTab type;
    private HeroInfoData hero;
    private ItemInfoData item;
    private RewardSimpleData data;

    private bool init = false;
    private bool isDescRight = true;

    private UISprite[] gradeSpr = new UISprite[6];

    /// <summary>
    /// Caches child widgets by fixed paths the first time any Invalidate runs, and the init flag
    /// makes later calls return at once. Every path must exist in the prefab, or GetComponent on
    /// the null Find result throws.
    /// </summary>
    private void Init()
    {
        if (init)
            return;
        init = true;

        var trans = transform;
        iconTex = trans.Find("Item").GetComponent<UITexture>();
        backSpr = trans.Find("Item/Back").GetComponent<UISprite>();
        countLab = trans.Find("Item/Count").GetComponent<UILabel>();
        pieceSpr = trans.Find("Item/Piece").GetComponent<UISprite>();
        gradeGrid = trans.Find("Item/GradeGrid").GetComponent<UIGrid>();
        // Grade stars are the children named 0 to 5 under GradeGrid, matching the six-element
        // gradeSpr array.
        for (int i = 0; i < 6; i++)
            gradeSpr[i] = trans.Find(string.Format("Item/GradeGrid/{0}", i)).GetComponent<UISprite>();
        maskObj = trans.Find("Item/Mask").gameObject;
        elementSpr = trans.Find("Item/Element").GetComponent<UISprite>();
        battleStyleSpr = trans.Find("Item/Element/BattleStyle").GetComponent<UISprite>();
        nameLab = trans.Find("Item/Name").GetComponent<UILabel>();
    }

    public void Invalidate(ItemInfoData si)
    {
        Init();
        item = si;
        if (item == null)
        {
            // Every other widget sits under Item, so deactivating it blanks the whole cell; the
            // window uses this for filler cells past the end of its data.
            iconTex.gameObject.SetActive(false);
            return;
        }
        iconTex.gameObject.SetActive(true);
        // Marks the cell as a summon entry so that ShowSummonButtonClick opens the guide book with
        // this item.
        type = InvenTab.Summon;
        // The owned count comes from the item store. Summon cells always draw the grade 0 back and
        // stars and hide the element, class and piece markers.
        int itemCount = ItemDataHelper.Instance.GetItem(item.ID);

        // 아이콘
        iconTex.ItemIcon(item.ID);
        // 그레이드
        backSpr.spriteName = 0.GetGradeSpriteNameEquip();
        // 보유 수량
        countLab.text = string.Format("X{0}", itemCount);
        // 등급
        gradeSpr.SetGrade(gradeGrid, 0, 0);
        // 속성
        elementSpr.enabled = false;
        // 진영
        battleStyleSpr.enabled = false;
        // 조각 유물 표시
        pieceSpr.enabled = false;
    }

    public void Invalidate(HeroInfoData h)
    {
        Init();
        hero = h;
        if (hero == null)
        {
            iconTex.gameObject.SetActive(false);
            return;
        }
        iconTex.gameObject.SetActive(true);
        // Marks the cell as a hero piece so that a click opens the guide book for this hero.
        type = InvenTab.HeroPiece;
        // The owned piece count is compared with pieceNum. With 3 of 10 the text is white "3/10"
        // and the mask is shown; with 10 or more the text turns orange and the mask is hidden.
        int itemCount = ItemDataHelper.Instance.GetItem(hero.index);

        // 아이콘
        iconTex.ItemIcon(hero.index);
        // 그레이드
        backSpr.spriteName = hero.grade.GetGradeSpriteNameEquip();
        // 보유 개수
        countLab.text = itemCount < hero.pieceNum ? string.Format("[FFFFFF]{0}/{1}", itemCount, hero.pieceNum) : string.Format("[FF7F00]{0}/{1}", itemCount, hero.pieceNum);
        // 등급
        gradeSpr.SetGrade(gradeGrid, hero.grade, 0);
        // 속성
        elementSpr.spriteName = hero.elementType.GetElementSpriteName(true);
        // 진영
        battleStyleSpr.spriteName = hero.eClass.GetBattleStyleSpriteName();
        // 마스크
        Invaildate_Mask(itemCount < hero.pieceNum);

        // Only hero cells write the name label.
        nameLab.text = LocalizationData.Instance.GetWord(hero.nameCode);
    }

    public void Invalidate(RewardSimpleData r)
    {
        Init();
        data = r;
        if (data == null)
        {
            iconTex.gameObject.SetActive(false);
            return;
        }
        iconTex.gameObject.SetActive(true);
        // Only consume cells answer ShowItemInfo, which hands data to the description popup.
        type = InvenTab.ConSume;

        // 아이콘
        iconTex.ItemIcon(r.RewardId);
        // 보유 수량
        countLab.text = string.Format("X{0}", r.count);
        // 조각 유물 표시
        pieceSpr.enabled = r.IsPiece;

        int grade = r.Grade;
        // A positive grade shows the star grid with its transcend level and the matching back.
        // Zero or less hides the stars and uses the grade 0 back.
        if (grade > 0)
        {
            var transcend = r.Transcend;

            gradeGrid.gameObject.SetActive(true);
            gradeSpr.SetGrade(gradeGrid, grade, transcend);
            backSpr.GradeBackIcon(grade);
        }
        else
        {
            gradeGrid.gameObject.SetActive(false);
            backSpr.GradeBackIcon(0);
        }

        // 해당 재료가 영웅일 경우 표시
        if (data.type == RewardDataType.Hero || data.type == RewardDataType.Hero_Piece)
        {
            // Hero and hero piece rewards look up element and class by RewardId in the hero table.
            // Other rewards hide the element icon, and its BattleStyle child with it.
            var _heroData = HeroDataHelper.Instance.heroDic[data.RewardId];
            elementSpr.gameObject.SetActive(true);
            elementSpr.spriteName = _heroData.elementType.GetElementSpriteName(true);
            battleStyleSpr.spriteName = _heroData.eClass.GetBattleStyleSpriteName();
        }
        else
            elementSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the overlay; the hero overload turns it on while the owned pieces are short
    /// of pieceNum.
    /// </summary>
    public void Invaildate_Mask(bool active)
    {
        maskObj.SetActive(active);
    }

    /// <summary>
    /// Consume cells do nothing here. type is set only by a non-null Invalidate call.
    /// </summary>
    public void ShowSummonButtonClick()
    {
        if (type == InvenTab.Summon)
            BaseUIManager<EquipGuideBookUIManager>.Instance.equipGuideBookWindow.ShowWindow(item, 0, true);
        else if (type == InvenTab.HeroPiece)
            BaseUIManager<EquipGuideBookUIManager>.Instance.equipGuideBookWindow.ShowWindow(hero);
    }

    public void ShowItemInfo()
    {
        if (type == InvenTab.ConSume)
        {
            // Cells at local x below 300 get isDescRight true: at x 120 it is true, at x 450 it is
            // false.
            isDescRight = transform.localPosition.x < 300f ? true : false;
            BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Invaildate(transform, data, isDescRight);
        }
    }

    /// <summary>
    /// Hides the popup whatever the cell type.
    /// </summary>
    public void HideItemInfo()
    {
        BaseUIManager<PopupUIManager>.Instance.itemDescWindow.Hide();
    }
}
