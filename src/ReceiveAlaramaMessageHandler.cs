/*
 * Builds a system chat entry announcing an item acquisition. The unit type of the item index from
 * key "3" maps hero, pet, equipment and system item to itemType 1 to 4. Heroes, pets and equipment
 * are rebuilt and registered with ChattingManager to get a link id. The text combines colored,
 * url-tagged user and item links. Hero and pet alerts about other players also appear in the
 * notice window, and every entry goes into the chat list.
 */
using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;
using Script.Data.Enum;

public class ReceiveAlaramaMessageHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ReceiveAlaramaMessage; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        #region 인게임 알람 다시 활성화
        ChatInfo newInfo = new ChatInfo(ChatType.System);
        newInfo.systemChatType = SystemChatType.Item;
        newInfo.userId = (int)sfsParams.GetInt("1");
        newInfo.nickname = sfsParams.GetUtfString("2");
        newInfo.index = (int)sfsParams.GetInt("3");

        // The unit type is derived from the item index alone, and both the itemType switch and the
        // object rebuild below branch on it.
        var unitType = newInfo.index.GetItemType();
        newInfo.itemName = LocalizationData.Instance.GetWord(newInfo.index);

        // Unit types outside these four cases assign no itemType here, so the text switch below is
        // given no value set by this method.
        switch (unitType)
        {
            case E_UnitIconType.Hero:
                newInfo.itemType = 1;
                break;
            case E_UnitIconType.Pet:
                newInfo.itemType = 2;
                break;
            case E_UnitIconType.Equipment:
                newInfo.itemType = 3;
                break;
            case E_UnitIconType.SystemItem:
                newInfo.itemType = 4;
                break;
        }
        newInfo.getType = (byte)sfsParams.GetByte("4");
        newInfo.grade = (byte)sfsParams.GetByte("5");


        // The sender's nickname and uid are registered with ChattingManager before any link is
        // built.
        NonCreateSingleton<ChattingManager>.Instance.AddNicName(newInfo.nickname, newInfo.userId);

        if (unitType == E_UnitIconType.Hero)
        {
            // The hero is rebuilt from the index and the broadcast grade, and its basic stats are
            // renewed before it is registered, so the linked view shows that grade.
            Hero hero = new Hero();
            hero.ID = newInfo.index;
            hero.SetHeroData(newInfo.index);
            hero.curGrade = newInfo.grade;
            hero.RenewBasicStat();
            newInfo.linkId = NonCreateSingleton<ChattingManager>.Instance.AddHeroLink(hero);
        }
        else if(unitType == E_UnitIconType.Pet)
        {
            Pet pet = new Pet();
            pet.SetId(newInfo.index);
            pet.curGrade = newInfo.grade;
            pet.RenewBasicStat();
            newInfo.linkId = NonCreateSingleton<ChattingManager>.Instance.AddPetLink(pet);
        }
        else if(unitType == E_UnitIconType.Equipment)
        {
            Equipment eq = new Equipment();
            eq.ID = newInfo.index;
            // The equipment data is looked up by the item index, so an index missing from
            // equipmentDic fails here.
            eq.Data = EquipmentDataHelper.Instance.equipmentDic[(int)eq.ID].DeepCopy();
            eq.curGrade = newInfo.grade;
            // A getType of 6 sets strength 5 on the equipment, and it also selects word 85359 for
            // the text below instead of 85358.
            if (newInfo.getType == 6)
                eq.curStrength = 5;

            // Slot 0 always holds the base option, with its value from short key "6"; slots 1 and
            // 2 are filled only when keys "7" and "9" are present. For example, a payload with "7"
            // and "8" but no "9" fills slots 0 and 1 and leaves slot 2 as constructed.
            eq.statOptions[0] = eq.Data.basicOption;
            eq.statValues[0] = (int)sfsParams.GetShort("6");

            if (sfsParams.ContainsKey("7"))
            {
                eq.statOptions[1] = Constant.ToEnum<E_StatType>(sfsParams.GetByte("7"));
                eq.statValues[1] = (int)sfsParams.GetShort("8");
            }

            if (sfsParams.ContainsKey("9"))
            {
                eq.statOptions[2] = Constant.ToEnum<E_StatType>(sfsParams.GetByte("9"));
                eq.statValues[2] = (int)sfsParams.GetShort("10");
            }
            eq.RenewFinalStat();
            newInfo.linkId = NonCreateSingleton<ChattingManager>.Instance.AddEquipLink(eq);
        }

        // Here [FFFFFF] colors the name, url=User# makes it a link carrying the uid, and [-] ends
        // the color. For example, userId 42 and nickname "Ann" give
        // "[FFFFFF][url=User#42]Ann[/url][-]".
        string user = $"[FFFFFF][url=User#{newInfo.userId}]{newInfo.nickname}[/url][-]";
        string item = "";
        switch (newInfo.itemType)
        {
            case 1:
                item = $"[00FFFF][url=Hero#{newInfo.linkId}]{newInfo.itemName}[/url][-]";
                newInfo.text = string.Format(LocalizationData.Instance.GetWord(85358), user, item);
                break;
            case 2:
                item = $"[00FFFF][url=Pet#{newInfo.linkId}]{newInfo.itemName}[/url][-]";
                newInfo.text = string.Format(LocalizationData.Instance.GetWord(85358), user, item);
                break;
            case 3:
                item = $"[00FFFF][url=Equip#{newInfo.linkId}]{newInfo.itemName}[/url][-]";
                if (newInfo.getType == 6)
                {
                    newInfo.text = string.Format(LocalizationData.Instance.GetWord(85359), user, item);
                }
                else
                {
                    newInfo.text = string.Format(LocalizationData.Instance.GetWord(85358), user, item);
                }
                break;
            case 4:
                // System items have no link id, so their name is only colored and is not a url.
                item = $"[00FFFF]{newInfo.itemName}[-]";
                newInfo.text = string.Format(LocalizationData.Instance.GetWord(85358), user, item);
                break;
        }

        // Only hero and pet alerts raise the notice popup, and only when the nickname differs from
        // the local player's.
        if (newInfo.itemType == 1 || newInfo.itemType == 2)
        {
            if (!GameDataManager.Instance.userInfo.NicName.Equals(newInfo.nickname))
                BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(newInfo.text);
        }

        NonCreateSingleton<ChattingManager>.Instance.AddChatList(newInfo);
        #endregion

        return true;
    }
}
