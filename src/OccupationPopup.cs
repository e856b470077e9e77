/*
 * Shows another player's occupation of a chapter: a title line with their guild, level and name,
 * and up to three heroes fetched from the server by balance type and chapter. The popup is
 * activated at once, and the hero slots fill when the response arrives.
 */
using Script.Data.Enum;
using UnityEngine;

public class OccupationPopup : MonoBehaviour
{
  private UILabel userInfoLab;

  private LocalizeHelper localHelper;

  private bool isInit;

  private UnitIcon[] heroIcon = new UnitIcon[3];
  private GameObject[] emptyIcon = new GameObject[3];

  private Hero[] heros = new Hero[3];

  private void Init()
  {
    if (isInit)
      return;

    isInit = true;

    var tr = this.transform;
    for (int i = 0; i < 3; i++)
    {
      heroIcon[i] = tr.Find("Occupation/HeroSlot/" + i).GetComponent<UnitIcon>();
      emptyIcon[i] = tr.Find("Occupation/EmptySlot/" + i).gameObject;
    }

    userInfoLab = tr.Find("Occupation/Label").GetComponent<UILabel>();
    localHelper = GetComponent<LocalizeHelper>();
  }

  public void ShowPopup(OccupationUserInfo data)
  {
    SoundManager.Instance.PlayEffect("Sound_Popup");

    Init();

    GameManager.Instance.AddUI(CloseEvent);

    localHelper.Localize();

    // The guild tag appears only for a non-empty guild name. Guild A, level 10 and name B give
    // [FFE400FF][A][-][FFD9B2FF]Lv.10 B[-] between words 84971 and 84972.
    userInfoLab.text = LocalizationData.Instance.GetWord(84971) + 
      (data.guildName.Equals(string.Empty)?
      string.Empty : string.Format("[FFE400FF][{0}][-]", data.guildName)) + 
      string.Format("[FFD9B2FF]Lv.{0} {1}[-]", data.level, data.name) + 
      LocalizationData.Instance.GetWord(84972);

    var param = new Sfs2X.Entities.Data.SFSObject();
    param.PutByte("1",
      (byte)data.balanceType);
    param.PutByte("2",
      data.chapterNum);
    Protocol.GetChapterOccupationInfo.Send(param, (isSuccess, sfsObject, code, result) =>
    {
      if (isSuccess)
      {
        // Slots are cleared first, so a slot missing from the response shows as empty rather than
        // keeping an earlier hero.
        heros[0] = null;
        heros[1] = null;
        heros[2] = null;

        Sfs2X.Entities.Data.ISFSArray datas =
          sfsObject.GetSFSArray("1");

        for (int i = 0; i < datas.Count; i++)
        {
          var arrData =
            datas.GetSFSObject(i);

          var hId =
            arrData.GetInt("1");

          // An id of -1 marks an empty slot. Other entries carry grade, level, strength and
          // transcend, which are written onto the Hero that GetEnemy returns.
          if (hId == -1)
          {
            heros[i] = null;
            continue;
          }

          heros[i] =
            HeroDataHelper.Instance.GetEnemy(hId);

          heros[i].curGrade =
            (int)arrData.GetByte("2");

          heros[i].curLevel =
            arrData.GetInt("3");

          heros[i].curStrength =
            (int)arrData.GetByte("4");

          heros[i].curTranscend =
            (int)arrData.GetByte("5");
        }

        this.Invaildate();
      }
    });

    this.gameObject.SetActive(true);
  }

  /// <summary>
  /// Each slot shows either its hero icon or the empty placeholder, never both.
  /// </summary>
  private void Invaildate()
  {
    for (int i = 0; i < 3; i++)
    {
      emptyIcon[i].SetActive(heros[i] == null);

      if (heros[i] == null)
        heroIcon[i].gameObject.SetActive(false);
      else
      {
        heroIcon[i].SetHeroIcon(heros[i]);
        heroIcon[i].gameObject.SetActive(true);
      }
    }
  }

  private void CloseEvent()
  {
    this.gameObject.SetActive(false);
  }

  public void CloseButtonClick()
  {
    GameManager.Instance.BackUI();
  }
}
