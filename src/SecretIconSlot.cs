/*
 * Shows a hero icon on a grade 5 back sprite and looks up its child widgets only on the first
 * Invalidate call.
 */
using UnityEngine;

public class SecretIconSlot : MonoBehaviour
{
    UITexture iconTex;
    UISprite backSpr;

    bool init;
    void Init()
    {
        if (init) { return; }
        init = true;
        var tr = transform;
        iconTex = tr.Find("Icon").GetComponent<UITexture>();
        backSpr = tr.Find("Back").GetComponent<UISprite>();
    }

    public void Invalidate(int heroId)
    {
        Init();
        iconTex.ItemIcon(heroId);
        backSpr.GradeBackIcon(5);
    }
}
