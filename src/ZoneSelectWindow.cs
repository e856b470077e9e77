/*
 * Lets the player choose an adventure zone from seven fixed indices shown in a list view.
 * ZoneSelectWindow stores the AdventureData and fight point passed to ShowWindow, and fills each
 * row through ZoneHelper.Invalidate. Each row loads its chapter texture, name and required fight
 * point, and shows a lock overlay from the player's highest stage. Selecting a row checks the
 * fight point, writes the index into the shared AdventureData and closes through GameManager. The
 * caller then reads zoneIndex from that same object.
 */
using UnityEngine;
using System.Collections.Generic;
using UI.Helper;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class ZoneHelper : MonoBehaviour
{
    AdventureData data;
    int type;
    
    UILabel nameLab;
    UILabel fightPointLab;
    GameObject rockObj;
    UITexture mapTex;

    int fightPoint;

    bool isInit;

    void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Transform trans = transform;

        nameLab        = trans.Find("name").GetComponent<UILabel>();
        fightPointLab  = trans.Find("FightPoint").GetComponent<UILabel>();
        rockObj        = trans.Find("Rock").gameObject;
        // The map texture sits on the row object itself, not on a child.
        mapTex         = trans.GetComponent<UITexture>();        
    }

    public void Invalidate(int index, int point, AdventureData _data)
    {
        Init();

        data   = _data;
        type   = index;
        fightPoint = point;

        // Zone index n loads the texture named "Chapter" followed by n, so zone 3 loads
        // "Chapter3".
        mapTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("Chapter{0}", index));

        // The stage name uses a zero-based index, so zone 1 passes 0.
        nameLab.text = Extensions.GetStageName(type - 1, -1);
        fightPointLab.text = BasisType.ADVENTURE_OPEN_FIGHT.GetInt(type).ToString();

        // The lock overlay depends only on the highest stage reached. SelectButton checks only the
        // fight point.
        if(GameDataManager.Instance.userInfo.CurrentMaxStage >= BasisType.ADVENTURE_OPEN_STAGE.GetInt(type))
        {
            rockObj.SetActive(false);
        }
        else
        {
            rockObj.SetActive(true);
        }
    }

    public void SelectButton()
    {
        // A fight point below the requirement shows message 58003 and leaves zoneIndex unchanged.
        if (fightPoint < BasisType.ADVENTURE_OPEN_FIGHT.GetInt(type))
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(58003);
            return;
        }

        // Writes into the AdventureData reference passed to ShowWindow, so whoever holds that
        // object sees the chosen zone.
        data.zoneIndex = (byte)type;

        PopupUIManager.Instance.zoneSelectWindow.CloseButton();
    }

    public void RockButton()
    {
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(90258);
    }
}

public class ZoneSelectWindow : MonoBehaviour
{
    public CUIListView listView;
    AdventureData data;
    int fightPoint;
    LocalizeHelper localHelper;

    /// <summary>
    /// Fixed zone indices 1 to 7, each passed to ZoneHelper.Invalidate as its row index.
    /// </summary>
    List<int> itemList = new List<int> {1, 2, 3, 4, 5, 6, 7};
    bool isInit;

    void Init()
    {
        if (isInit)
            return;

        isInit = true;

        listView.OnUpdateItem = OnUpdateItem;
        listView.OnGetItemCount = OnGetItemCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(AdventureData _data, int point)
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");
        Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);
        // Stored before the list view initialises, because row updates read data and fightPoint
        // while the list builds.
        data = _data;
        fightPoint = point;
        gameObject.SetActive(true);

        listView.Init(true);
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        var item = go.GetComponent<ZoneHelper>();
        item.Invalidate(itemList[index], fightPoint, data);
    }

    public int OnGetItemCount()
    {
        return itemList.Count;
    }

    public void CloseButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        gameObject.SetActive(false);
    }
}
