/*
 * Shows one place where an item can be obtained. A location string picks a texture and a label,
 * and a mask covers places the player's stage progress has not unlocked yet. Init is the entry
 * point: it runs Awake itself if Unity has not yet done so, then parses the string. Strings
 * containing "Stage" are read as stage coordinates. Any other string must be an E_GetPoint name
 * and also serves as the texture asset name.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using Script.Data.Enum;

public class ItemGetPointHelper : MonoBehaviour
{
    private bool isAwake = false;

    private UITexture locationTex;
    private UILabel locationLab;
    private GameObject maskObj;

    private E_GetPoint getPointType;
    private int mapIndex;
    private int stageIndex;
    private int balanceIndex;

    private string getPlace;

    /// <summary>
    /// Indexed by the optional third stage part: 0 gives Normal, 1 gives Hard, and any other value
    /// throws out of range.
    /// </summary>
    private readonly string[] balanceArr = new string[] { "[Normal]", "[Hard]" };

    private LocalizeHelper localHelper;

    private void Awake()
    {
        if (isAwake) return;

        isAwake = true;
        locationTex = transform.GetComponent<UITexture>();
        locationLab = transform.Find("Label").GetComponent<UILabel>();
        maskObj = transform.Find("Mask").gameObject;
        localHelper = GetComponent<LocalizeHelper>();
    }

    public void Init(string itemPoint)
    {
        if (isAwake == false) Awake();

        getPlace = itemPoint;
        Invalidate_Location(itemPoint);
    }

    private void Invalidate_Location(string itemPoint)
    {
        // Example "Stage2-5-1": Remove(0,5) leaves "2-5-1", giving map 2, stage 5, balance 1. The
        // label is "[Hard]" plus the stage name for (1,5), and the texture is "Chapter2". The
        // index is 70*1 + 10*1 + 5 = 85, and the mask shows while CurrentMaxStage + 1 < 85.
        if (itemPoint.Contains("Stage"))
        {
            getPointType = E_GetPoint.Stage;
            string[] stageSplit = itemPoint.Remove(0, 5).Split('-');
            mapIndex = int.Parse(stageSplit[0]);
            stageIndex = int.Parse(stageSplit[1]);

            // Without a third part, balanceIndex keeps the value from an earlier call; on a new
            // component that value is 0.
            if (stageSplit.Length > 2)
                balanceIndex = int.Parse(stageSplit[2]);

            locationLab.text = string.Format("{0} {1}", balanceArr[balanceIndex], Extensions.GetStageName(mapIndex - 1, stageIndex));
            locationTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", string.Format("Chapter{0}", stageSplit[0]));
            int index = 70 * balanceIndex + 10 * (mapIndex - 1) + stageIndex;
            maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage + 1 < index);
        }
        else
        {
            // Enum.Parse ignores case here and throws ArgumentException for a name that is not in
            // E_GetPoint.
            getPointType = (E_GetPoint)(Enum.Parse(typeof(E_GetPoint), itemPoint, true));
            locationTex.mainTexture = AssetBundleManager.Instance.LoadAsset<Texture>("texture.unity3d", itemPoint);

            switch (getPointType)
            {
                // Lottery and Change leave the mask as it was. Every other listed case masks the
                // entry while CurrentMaxStage is below a CONTENTS_OPEN_LEVEL value.
                case E_GetPoint.Lottery: break;
                case E_GetPoint.Change: break;
                case E_GetPoint.Battle3:
                    maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(4));
                    break;
                case E_GetPoint.Battle6:
                    maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(5));
                    break;
                case E_GetPoint.Challenge_Infinite:
                    maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(3));
                    break;
                case E_GetPoint.Challenge_Siege:
                    maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(57901));
                    break;
                case E_GetPoint.Worldboss:
                    maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(6));
                    break;
                case E_GetPoint.Fishing:
                    maskObj.SetActive(GameDataManager.Instance.userInfo.CurrentMaxStage < BasisType.CONTENTS_OPEN_LEVEL.GetInt(7));
                    break;
            }
        }
    }
}
