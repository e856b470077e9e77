// Replacement for CUIListView, the list-view add-on of the NGUI screens: one slot object from m_Item per row, reused across refreshes and filled through OnUpdateItem.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUIListView : MonoBehaviour
{
    public GameObject m_Item;
    public GameObject m_ScrollView;
    public Vector2 m_ItemPadding;

    public Func<int> OnGetItemCount;
    public Action<int, GameObject> OnUpdateItem;
    public Action OnEndOfPages;

    readonly List<GameObject> slots = new List<GameObject>();
    int focus;

    // Rebuilds every row from m_Item; resetPosition scrolls back to the first row.
    public void Init(bool resetPosition = false)
    {
        foreach (GameObject slot in slots) Destroy(slot);
        slots.Clear();
        if (resetPosition) focus = 0;
        Refresh();
    }

    public void Reset(bool resetPosition = false) { Init(resetPosition); }

    // Asks the row count again, makes slots for new rows, hides the spare ones, and refills each row in place.
    public void Refresh()
    {
        int count = OnGetItemCount();
        while (slots.Count < count) slots.Add(NGUITools.AddChild(gameObject, m_Item));
        for (int i = count; i < slots.Count; i++) slots[i].SetActive(false);
        Layout();
        for (int i = 0; i < count; i++)
        {
            slots[i].SetActive(true);
            OnUpdateItem(i, slots[i]);
        }
    }

    // Scrolls so that row index is the first one shown.
    public void SetFocus(int index)
    {
        focus = index;
        Layout();
    }

    public void SetFocusNew(int index) { SetFocus(index); }

    // One column, each row a slot's height plus the padding below the one before; the focused row sits at the top.
    void Layout()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            UIWidget w = slots[i].GetComponent<UIWidget>();
            float step = (w != null ? w.height : 0) + m_ItemPadding.y;
            slots[i].transform.localPosition = new Vector3(m_ItemPadding.x, (focus - i) * step, 0f);
        }
    }
}
