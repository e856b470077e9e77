/*
 * Holds the equipment guide book window found under its own transform and removes itself by
 * clearing _instance and destroying its GameObject.
 */
using UnityEngine;

public class EquipGuideBookUIManager : BaseUIManager<EquipGuideBookUIManager>, IBaseUI
{
    public EquipGuideBookWindow equipGuideBookWindow;

    public void Init()
    {
        equipGuideBookWindow = transform.Find("EquipGuideBookWindow").GetComponent<EquipGuideBookWindow>();
    }

    public void DestoryUI()
    {
        _instance = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Forwards the interface call to the non-interface DestroyForNextScene member.
    /// </summary>
    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
}
