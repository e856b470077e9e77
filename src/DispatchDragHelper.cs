/*
 * Drop target for one of the three hero slots on the dispatch window. Dropping a cloned unit icon
 * plays a sound, restarts the slot effect and puts that icon's hero into this slot through
 * SelectHero. Clicking the slot releases its hero.
 */
using UnityEngine;

public class DispatchDragHelper : MonoBehaviour
{
    public int index;
    private GameObject equipEffect;

    private bool init = false;

    private void Init()
    {
        if (init)
            return;

        init = true;

        Transform thisTransform = this.transform;
        equipEffect = thisTransform.Find("Effect").gameObject;
    }

    /// <summary>
    /// equipEffect stays null until the first drop, because Init runs lazily from OnDrop.
    /// </summary>
    private void OnDisable()
    {
        if (equipEffect != null)
            equipEffect.SetActive(false);
    }

    private void OnDrop(GameObject go)
    {
        Init();

        // Accepts only objects whose name contains "Clone"; any other dropped object is ignored.
        if (go.name.Contains("Clone") == false)
            return;

        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Effect_HeroEquip", 1f, false, false, false);

        // Switching the effect off and then on restarts it, even when it is already playing.
        equipEffect.SetActive(false);
        equipEffect.SetActive(true);

        UnitIconSlot icon = go.GetComponent<UnitIconSlot>();
        if (icon != null)
            BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.SelectHero((int)icon.hero.NetID, index);
    }

    private void OnClick()
    {
        BaseUIManager<DispatchUIManager>.Instance.dispatchWindow.ReleaseHero(index);
    }
}
