/*
 * Base component for a summon selection panel with one-summon and ten-summon buttons. Its
 * Invalidate only ensures that the cost slots, free label and time label are cached and the panel
 * is localized. Invalidate and Update are virtual for subclasses to override.
 */
using UnityEngine;

public class SummonSelect : MonoBehaviour
{
    private LocalizeHelper localHelper;
    private GameObject selectObj;
    /// <summary>
    /// Index 0 is the one-summon button's cost slot, and index 1 is the ten-summon button's.
    /// </summary>
    protected GoodPointSlot[] goodPoint = new GoodPointSlot[2];
    private UILabel freeLab;
    private UILabel timeLab;

    private bool isInit = false;
    private void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        Transform baseWindow = transform;
        goodPoint[0] = baseWindow.Find("OneButton/GoodPoint").GetComponent<GoodPointSlot>();
        goodPoint[1] = baseWindow.Find("TenButton/GoodPoint").GetComponent<GoodPointSlot>();
        freeLab = baseWindow.Find("OneButton/FreeLabel").GetComponent<UILabel>();
        timeLab = baseWindow.Find("Time").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public virtual void Invalidate()
    {
        Init();
    }

    public virtual void Update()
    {

    }
}
