/*
 * Shows the result hero of one rebirth entry as an icon with a grade-coloured background and grade
 * stars. Invalidate calls the guarded Init first, so the child widgets are looked up only once and
 * no separate setup call is needed.
 */
using UnityEngine;

public class HeroSummonRebirthHeroHelper : MonoBehaviour
{
    private UITexture iconTex;
    
    private UISprite backSpr;
    private UIGrid gradeGrid;
    private UISprite sptElement;
    private UISprite sptBattleStyle;
    
    private UISprite[] gradeSpr = new UISprite[6];

    private GameObject mask;

    private HeroRebirthInfoData data;
    /// <summary>
    /// Set by the first Init so that later Invalidate calls skip the widget lookups.
    /// </summary>
    private bool init;

    private void Init()
    {
        if (this.init == true)
            return;

        this.init = true;

        Transform myTransform = this.transform;
        
        this.iconTex = myTransform.GetComponent<UITexture>();

        this.backSpr = myTransform.Find("Back").GetComponent<UISprite>();
        this.gradeGrid = myTransform.Find("GradeGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 6; ++i)
        {
            this.gradeSpr[i] = myTransform.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();
        }
    }

    public void Invalidate(HeroRebirthInfoData data)
    {
        this.Init();

        this.data = data;

        this.iconTex.ItemIcon(data.resultHeroId);

        this.backSpr.color = Extensions.GetGradeColor(data.resultHeroGrade);
        this.gradeSpr.SetGrade(this.gradeGrid, data.resultHeroGrade, data.resultHeroTranscend);
    }
}
