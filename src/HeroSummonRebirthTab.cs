/*
 * Lists rebirth entries in four slots grouped by result grade, inside a table that is repositioned
 * after each redraw. RefreshNew updates only each slot's new markers and can be called on its own
 * after the slots were filled.
 */
using UnityEngine;

public class HeroSummonRebirthTab : MonoBehaviour
{
    private UITable table;

    private const int SlotCount = 4;
    private RebirthSlot[] rebirthSlot = new RebirthSlot[SlotCount];

    private LocalizeHelper localHelper;

    public void Init()
    {
        Transform myTransform = this.transform;
        this.table = myTransform.Find("Scroll/ScrollView/Table").GetComponent<UITable>();

        for (int i = 0; i < SlotCount; ++i)
        {
            this.rebirthSlot[i] = myTransform.Find(string.Format("Scroll/ScrollView/Table/Slot {0}", i)).GetComponent<RebirthSlot>();
        }
    }

    public void ShowTab()
    {
        this.gameObject.SetActive(true);
        this.Invalidate();
    }

    public void HideTab()
    {
        this.gameObject.SetActive(false);
    }

    private void Invalidate()
    {
        for (int i = 0; i < SlotCount; ++i)
        {
            // 5 - i maps slots 0 to 3 onto grades 5, 4, 3 and 2.
            this.rebirthSlot[i].Invalidate(5 - i);
        }

        this.table.repositionNow = true;
        this.RefreshNew();
    }

    public void RefreshNew()
    {
        for (int i = 0; i < SlotCount; ++i)
        {
            this.rebirthSlot[i].RefreshNewIcon();
        }
    }
}
