/*
 * Holds the occupation screen's window, reward popup and placement popup, plus the hero and pet
 * ids the player last picked. OccupationWindow reads those ids, where -1 means clear the slot.
 */
using UnityEngine;

public class OccupationUIManager : BaseUIManager<OccupationUIManager>, IBaseUI
{
    #region Variable
    public OccupationWindow window;
    public OccupationRewardPopup rewardPopup;
    public PlacementPopup placementPopup;

    public int SelectHeroID;
    public int SelectPetID;
    #endregion

    #region Method

    #region IBaseUI
    public void Init()
    {
        // Each child name must exist, or the lookup fails on the null Find result.
        window = transform.Find("Window").GetComponent<OccupationWindow>();
        rewardPopup = transform.Find("RewardWindow").GetComponent<OccupationRewardPopup>();
        placementPopup = transform.Find("PlacementWindow").GetComponent<PlacementPopup>();
    }
    public void Destory()
    {
        // Clears the static singleton reference before destroying the GameObject, so _instance no
        // longer points at the destroyed manager.
        _instance = null;
        Destroy(gameObject);
    }
    /// <summary>
    /// The explicit interface member forwards to the class's own DestroyForNextScene.
    /// </summary>
    void IBaseUI.DestroyForNextScene()
    {
        DestroyForNextScene();
    }
    #endregion

    #endregion
}
