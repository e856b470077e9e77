/*
 * Flashes a short banner for a tier promotion or demotion. ShowWindow stores the direction and the
 * new tier, activates the object and fills the heading, tier icon and name. It then plays the
 * animation and starts a coroutine that hides the object after 1.5 seconds. Init must run first to
 * find the child widgets.
 */
using Script.Data;
using UnityEngine;
using UnityEngine.UI;

public class Battle3TierChangePopup : MonoBehaviour
{
    private UILabel headLab;
    private UISprite iconSpr;
    private UILabel tierNameLab;

    private LocalizeHelper localHelper;

    private UISprite lineSpr;

    private Animation changeAnim;

    private bool isUp;
    private TierType nextTier;

    public void Init()
    {
        var t = this.transform;
        this.headLab = t.Find("Window/Label").GetComponent<UILabel>();
        this.iconSpr = t.Find("Window/Anim/Icon").GetComponent<UISprite>();
        this.lineSpr = t.Find("Window/Anim/Line").GetComponent<UISprite>();
        this.tierNameLab = t.Find("Window/TierName").GetComponent<UILabel>();

        this.changeAnim = t.Find("Window/Anim").GetComponent<Animation>();

        this.localHelper = this.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    public void ShowWindow(bool isUp, TierType nextTier)
    {
        this.isUp = isUp;
        this.nextTier = nextTier;

        this.gameObject.SetActive(true);
        this.Invalidate();

        // The coroutine needs an active object, so it starts after SetActive(true). A second call
        // within 1.5 s starts another timer, and whichever timer ends first hides the popup.
        this.StartCoroutine(this.C_Remove());
    }

    private void Invalidate()
    {
        // A promotion uses word 0, a yellow gradient and the line sprite. A demotion uses word 1,
        // a blue-violet gradient and hides the line.
        if (this.isUp)
        {
            this.headLab.text = this.localHelper.GetWord(0);
            this.headLab.gradientTop = new Color(1.0f, 1.0f, 0.0f);
            this.headLab.gradientBottom = new Color(1.0f / 3.0f, 1.0f, 0.0f);

            this.lineSpr.enabled = true;
        }
        else
        {
            this.headLab.text = this.localHelper.GetWord(1);
            this.headLab.gradientTop = new Color(0.69803921568f, 0.74901960784f, 1.0f);
            this.headLab.gradientBottom = new Color(0.41568627450f, 0.29803921568f, 1.0f);

            this.lineSpr.enabled = false;
        }

        this.iconSpr.spriteName = this.nextTier.GetTierSpriteName();
        this.tierNameLab.text = this.nextTier.GetTierName();

        this.changeAnim.Play();
    }

    private System.Collections.IEnumerator C_Remove()
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }
}
