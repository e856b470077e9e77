/*
 * Renders one secret shop item card. RenewHelper stores the ISecretShopItem and redraws the
 * background, icon, element and class sprites, grade sprites, piece count and a completion effect
 * from it. Child lookups happen once, on first use.
 */
using UnityEngine;

public class SecretShopHelper : MonoBehaviour
{
    UISprite backSpr;

    UISprite[] gradeSpr = new UISprite[6];

    UIGrid gradeGrid;

    UITexture iconTex;

    UISprite elementSpr;
    UISprite classSpr;

    UILabel countLab;

    UISprite effectSpr;

    ISecretShopItem data;
    bool init;

    void Init()
    {
        if (init) { return; }
        init = true;

        var tr = transform;

        backSpr = tr.Find("Bg").GetComponent<UISprite>();
        iconTex = tr.Find("Icon").GetComponent<UITexture>();
        elementSpr = tr.Find("Element").GetComponent<UISprite>();
        classSpr = tr.Find("Element/Class").GetComponent<UISprite>();

        gradeGrid = tr.Find("Grid").GetComponent<UIGrid>();
        for (int i = 0; i < 6; i++)
        {
            gradeSpr[i] = tr.Find(string.Format("Grid/{0}", i)).GetComponent<UISprite>();
        }

        countLab = tr.Find("Count/Label").GetComponent<UILabel>();

        effectSpr = tr.Find("Effect").GetComponent<UISprite>();
    }

    public void RenewHelper(ISecretShopItem data)
    {
        Init();
        this.data = data;

        Invalidate();
    }

    void Invalidate()
    {
        backSpr.spriteName = data.Grade.GetGradeSpriteName();
        iconTex.ItemIcon(data.Id);

        elementSpr.spriteName = data.ElementType.GetElementSpriteName(true);
        classSpr.spriteName = data.ClassType.GetBattleStyleSpriteName();

        gradeSpr.SetGrade(gradeGrid, data.Grade);

        // Shows current over maximum pieces, with the maximum part in colour markup, e.g. 3/10.
        countLab.text = string.Format("{0}[FFD400]/{1}[-]", data.CurPieceCount, data.MaxPieceCount);

        // The effect appears only when collected pieces reach or pass the maximum, e.g. 10 of 10
        // or 12 of 10, and not for 9 of 10.
        effectSpr.enabled = data.CurPieceCount >= data.MaxPieceCount;
    }
}
