/*
 * Runs the guide book window, which has four main tabs and sub tabs under each. Invalidate_MainTab
 * highlights the selected tab button, shows its panel and calls that tab's refresh. On its first
 * visit, the hero tab fetches the ids the server reports for the player, once. HeroInit then sorts
 * heroes from HeroDataHelper, filtered by the selected sub tab, into three class lists. Three list
 * views read those lists through callbacks. The equipment and pet panels draw themselves through
 * SetEquipmentSlot and SetPetSlot. RelicInit groups equipment by GuideBook_Tab 2, 3 and 4. Sub-tab
 * numbers are 1-based, while button names are 0-based.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UI;
using UI.GuideBook;
using UI.Helper;

public class GuideBookWindow : MonoBehaviour
{
    /// <summary>
    /// The member order must match the MainTab/0..3 children and the tabObj indices, because
    /// Invalidate_MainTab compares each index with (int)mainTabType.
    /// </summary>
    enum MainTabType
    {
        Hero,
        Equipment,
        Pet,
        Relic,
    }
    
    /// <summary>
    /// Lets HeroInit, PetInit and RelicInit run the Awake lookups when they are called before Unity
    /// has awakened the object.
    /// </summary>
    private bool isAwake = false;
    private LocalizeHelper localHelper;
    /// <summary>
    /// Defaults to Hero, the first member, so the first Show opens the hero tab.
    /// </summary>
    private MainTabType mainTabType;
    
    private TabButtonHelper[] mainTab = new TabButtonHelper[4];

    private bool isHero = true;
    /// <summary>
    /// Selected sub tabs, 1-based. They are not reset on tab switches or Hide, so returning to a
    /// tab restores its last sub tab.
    /// </summary>
    private int HeroTapType = 1;
    private int EquipTapType = 1;
    private int PetTapType = 1;

    private GameObject[] tabObj = new GameObject[4];
    /// <summary>
    /// Sizes match the child counts Awake looks up: 6 hero tabs, 6 equipment tabs and 3 pet tabs.
    /// </summary>
    private TabButtonHelper[] heroTab = new TabButtonHelper[6];
    private TabButtonHelper[] equipTab = new TabButtonHelper[6];
    private TabButtonHelper[] petTab = new TabButtonHelper[3];
    
    /// <summary>
    /// HeroList2 receives Defence heroes, HeroList3 Support heroes, and HeroList1 every other
    /// class. Each list backs the list view above it.
    /// </summary>
    public CUIListView HeroItem1;
    public List<KeyValuePair<int, Hero>> HeroList1 = new List<KeyValuePair<int, Hero>>();
    public CUIListView HeroItem2;
    public List<KeyValuePair<int, Hero>> HeroList2 = new List<KeyValuePair<int, Hero>>();
    public CUIListView HeroItem3;
    public List<KeyValuePair<int, Hero>> HeroList3 = new List<KeyValuePair<int, Hero>>();

    public List<KeyValuePair<int, Pet>> PetList = new List<KeyValuePair<int, Pet>>();

    public CUIListView RelicItem1;
    /// <summary>
    /// RelicList1 to RelicList3 hold equipment whose GuideBook_Tab is 2, 3 and 4 respectively.
    /// </summary>
    public List<KeyValuePair<int, Equipment>> RelicList1 = new List<KeyValuePair<int, Equipment>>();
    public CUIListView RelicItem2;
    public List<KeyValuePair<int, Equipment>> RelicList2 = new List<KeyValuePair<int, Equipment>>();
    public CUIListView RelicItem3;
    public List<KeyValuePair<int, Equipment>> RelicList3 = new List<KeyValuePair<int, Equipment>>();


    /// <summary>
    /// Holds server ids after the offset is added. Hero ids go in haveHeroIds (plus 10000) and pet
    /// ids in havePetIds (plus 11000).
    /// </summary>
    private List<int> haveHeroIds = new List<int>();
    private List<int> havePetIds = new List<int>();

    private SetEquipmentSlot equipSlot;
    private SetPetSlot petSlot;

    /// <summary>
    /// Set in the response callback regardless of success, so after any response later visits go
    /// straight to HeroInit.
    /// </summary>
    private bool isGetHeroInfo = false;
    private bool isGetPetInfo = false;

    void Awake()
    {
        isAwake = true;
        
        Transform _transform = transform;
        for (int i = 0; i < 4; ++i)
        {
            mainTab[i] = _transform.Find(string.Format("MainTab/{0}", i)).GetComponent<TabButtonHelper>();
        }

        for (int i = 0; i <6 ; ++i)
        {
            heroTab[i] = _transform.Find(string.Format("HeroTab/Grid/{0}",i)).GetComponent<TabButtonHelper>();
        }

        for (int i = 0; i <6 ; ++i)
        {
            equipTab[i] = _transform.Find(string.Format("EquipmentTab/Grid/{0}",i)).GetComponent<TabButtonHelper>();
        }

        for (int i = 0; i < 3; i++)
        {
            petTab[i] = _transform.Find(string.Format("PetTab/Grid/{0}",i)).GetComponent<TabButtonHelper>();
        }
        
        tabObj[0] = _transform.Find("HeroTab").gameObject;
        tabObj[1] = _transform.Find("EquipmentTab").gameObject;
        tabObj[2] = _transform.Find("PetTab").gameObject;
        tabObj[3] = _transform.Find("RelicTab").gameObject;
        
        // The equipment and pet panels render through these components. This window only passes
        // the selected sub tab.
        equipSlot = tabObj[1].GetComponent<SetEquipmentSlot>();
        petSlot = tabObj[2].GetComponent<SetPetSlot>();
        
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Show()
    {
        // The key is written before the tutorial starts, so the piece tutorial begins only on the
        // first Show on this device.
        if (!PlayerPrefs.HasKey("TUTORIAL_PIECE"))
        {
            PlayerPrefs.SetInt("TUTORIAL_PIECE", 1);
            TutorialUIManager.Instance.tutorialWindow.StartUITutorial(UITutorialPart.Piece);
        }
        
        SoundManager.Instance.PlayEffect("Sound_Popup");
        gameObject.SetActive(true);
        // Reapplies the current main tab, so reopening the window returns to the tab last used.
        Invalidate_MainTab();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void BackButton()
    {
        GuideBookUIManager.Instance.DestoryUI();
    }

    public void HelpButtonClick()
    {
        PopupUIManager.Instance.helpWindow.ShowPopup(73023);
    }

    private void Invalidate_MainTab()
    {
        for (int i = 0; i < 4; i++)
        {
            // Only the button and panel whose index equals the current tab are enabled; the other
            // three are turned off.
            mainTab[i].Enable(i == (int)mainTabType);
            tabObj[i].SetActive(i == (int) mainTabType);
        }

        switch (mainTabType)
        {
            case MainTabType.Hero:
                // The first hero visit fetches ids, and the response callback builds the lists.
                // Later visits build them directly.
                if (isGetHeroInfo == false)
                    ReceiveHeroBookInfo();
                else
                    HeroInit(true);
                break;
            case MainTabType.Equipment:
                EquipmentShow();
                break;
            case MainTabType.Pet:
                PetShow();
                break;
            case MainTabType.Relic:
                RelicInit();
                break;
        }
    }

    #region Hero

    /// <summary>
    /// With isTapClick false, this first goes through HeroTapButton("0"), which resets the sub tab
    /// to 1 and either fetches or builds. Then it continues and builds the lists itself.
    /// </summary>
    public void HeroInit(bool isTapClick = false)
    {
        if (!isAwake)
            Awake();

        isHero = true;

        if (!isTapClick)
            HeroTapButton("0");

        HeroItem1.OnUpdateItem = OnUpdateHeroItem1;
        HeroItem1.OnGetItemCount = OnGetHeroItemCount1;
        
        HeroItem2.OnUpdateItem = OnUpdateHeroItem2;
        HeroItem2.OnGetItemCount = OnGetHeroItemCount2;
        
        HeroItem3.OnUpdateItem = OnUpdateHeroItem3;
        HeroItem3.OnGetItemCount = OnGetHeroItemCount3;
        
        HeroList1.Clear();
        HeroList2.Clear();
        HeroList3.Clear();

        foreach (KeyValuePair<int, HeroInfoData> kv in HeroDataHelper.Instance.heroDic)
        {
            // Only heroes whose GuideBook_Tab equals the selected sub tab are listed, and eClass
            // picks which of the three lists each joins.
            if (HeroTapType == kv.Value.GuideBook_Tab)
            {
                switch (kv.Value.eClass) 
                {
                    case E_Class.Defence:
                        HeroList2.Add(new KeyValuePair<int, Hero>(kv.Key, kv.Value.GetGuideBookHero()));
                        break;
                    case E_Class.Support:
                        HeroList3.Add(new KeyValuePair<int, Hero>(kv.Key, kv.Value.GetGuideBookHero()));
                        break;
                    default:
                        HeroList1.Add(new KeyValuePair<int, Hero>(kv.Key, kv.Value.GetGuideBookHero()));
                        break;
                }   
            }
        }

        for (int i = 0; i < heroTab.Length; ++i)
        {
            // HeroTapType is 1-based and the array is 0-based, so HeroTapType 3 enables
            // heroTab[2].
            heroTab[i].Enable(i == HeroTapType - 1);
        }

        HeroList1.Sort(new HeroGuideBookUp());
        HeroList2.Sort(new HeroGuideBookUp());
        HeroList3.Sort(new HeroGuideBookUp());
        
        // Init is called after the lists are filled and sorted, so each view reads the new counts.
        HeroItem1.Init(true);
        HeroItem2.Init(true);
        HeroItem3.Init(true);
    }

    public void OnUpdateHeroItem1(int index, GameObject go)
    {
        Hero hero = HeroList1[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        // The third argument is true when hero.ID is absent from the ids the server returned.
        item.Invalidate(hero, false, !haveHeroIds.Contains((int) hero.ID));
    }

    public void OnUpdateHeroItem2(int index, GameObject go)
    {
        Hero hero = HeroList2[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        item.Invalidate(hero, false, !haveHeroIds.Contains((int) hero.ID));
    }

    public void OnUpdateHeroItem3(int index, GameObject go)
    {
        Hero hero = HeroList3[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        item.Invalidate(hero, false, !haveHeroIds.Contains((int) hero.ID));
    }
    
    public int OnGetHeroItemCount1()
    {
        return HeroList1.Count;
    }
    
    public int OnGetHeroItemCount2()
    {
        return HeroList2.Count;
    }
    
    public int OnGetHeroItemCount3()
    {
        return HeroList3.Count;
    }

    private void ReceiveHeroBookInfo()
    {
         ISFSObject msg = SFSObject.NewInstance();
         // Hero ids are requested with byte 0. Pet ids use byte 1 and a separate protocol.
         msg.PutByte("1",(byte)0);
         Protocol.GetUserBookHeroInfo.Send(msg, (isSuccess, sfsObject, code, result) =>
         {
              isGetHeroInfo = true;
              haveHeroIds.Clear();
              if (isSuccess)
              {
                  // The server may omit key "1". haveHeroIds then stays empty and every hero
                  // counts as absent.
                  if (sfsObject.IsNull("1") == false)
                  {
                      // The value is a comma-separated id list. int.Parse throws on any piece that
                      // is not a number, such as the empty piece a trailing comma leaves.
                      string[] split = sfsObject.GetUtfString("1").Split(',');
                      
                      for (int i = 0; i < split.Length; i++)
                      {
                          // The offset puts server ids in the same range as hero.ID: "5" becomes
                          // 10005.
                          haveHeroIds.Add(int.Parse(split[i]) + 10000);
                      }
                  }
                  // Lists are rebuilt only on success. On failure, haveHeroIds is left empty and
                  // nothing is redrawn.
                  HeroInit(true);
                  
              }
         });
    }

    #endregion
    #region Equipment

    public void EquipmentShow()
    {
        equipSlot.Invalidate(EquipTapType);
        for (int i = 0; i < equipTab.Length; ++i)
        {
            equipTab[i].Enable(i == EquipTapType - 1);
        }
    }
    
    #endregion
    #region Pet

    public void PetShow()
    {
        // The pet panel is given the 1-based sub tab, and the buttons are highlighted at index
        // PetTapType - 1.
        petSlot.Invalidate(PetTapType);
        for (int i = 0; i < petTab.Length; ++i)
        {
            petTab[i].Enable(i == PetTapType -1);
        }
    }
    
    /// <summary>
    /// Builds PetList from PetDataHelper for the selected sub tab and sorts it with PetGuideBookUp.
    /// </summary>
    public void PetInit()
    {
        if (!isAwake)
            Awake();
        
        isHero = false;
        
        PetList.Clear();

        int[] tabhavecount = new int[petTab.Length];

        foreach (KeyValuePair<int, PetInfoData> kv in PetDataHelper.Instance.petDic)
        {
            if (ItemDataHelper.Instance.GetItem(kv.Value.index) >= kv.Value.pieceNum)
                tabhavecount[kv.Value.GuideBook_Tab - 1]++;
            
            if (PetTapType == kv.Value.GuideBook_Tab)
            {
                PetList.Add(new KeyValuePair<int, Pet>(kv.Key, kv.Value.tempPet()));
            }
        }
        PetList.Sort(new PetGuideBookUp());
    }
    
    public void OnUpdatePetItem(int index, GameObject go)
    {
        Pet hero = PetList[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        item.Invalidate(hero);
    }
    
    public int OnGetPetItemCount()
    {
        return PetList.Count;
    }

    private void ReceivePetInfo()
    {
        ISFSObject msg = SFSObject.NewInstance();
        msg.PutByte("1",(byte)1);
        Protocol.GetUserBookPetInfo.Send(msg, (isSuccess, sfsObject, code,result) =>
        {
            isGetPetInfo = true;
            if (isSuccess)
            {
                havePetIds.Clear();

                if (sfsObject.IsNull("1") == false)
                {
                    string[] splId = sfsObject.GetUtfString("1").Split(',');
                    // When the key is present, havePetIds is replaced by a new list holding each
                    // id plus 11000; for example, "3" becomes 11003.
                    havePetIds = new List<int>();
                    for (int i = 0; i < splId.Length; i++)
                    {
                        havePetIds.Add(int.Parse(splId[i]) + 11000);
                    }
                }

            }
        });
    }
    
    #endregion
    #region Relic

    public void OnUpdateRelicItem1(int index, GameObject go)
    {
        Equipment relic = RelicList1[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        item.Invalidate(relic);
    }
    
    public int OnGetRelicItemCount1()
    {
        return RelicList1.Count;
    }
    
    public void OnUpdateRelicItem2(int index, GameObject go)
    {
        Equipment relic = RelicList2[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        item.Invalidate(relic);
    }
    
    public int OnGetRelicItemCount2()
    {
        return RelicList2.Count;
    }
    
    public void OnUpdateRelicItem3(int index, GameObject go)
    {
        Equipment relic = RelicList3[index].Value;
        GuidebookIconHelper item = go.GetComponent<GuidebookIconHelper>();
        item.Invalidate(relic);
    }
    
    public int OnGetRelicItemCount3()
    {
        return RelicList3.Count;
    }

    /// <summary>
    /// Equipment whose GuideBook_Tab is not 2, 3 or 4 is skipped. The lists are not sorted, so
    /// their order follows the dictionary's enumeration.
    /// </summary>
    public void RelicInit()
    {
        if (!isAwake)
            Awake();

        RelicItem1.OnUpdateItem = OnUpdateRelicItem1;
        RelicItem1.OnGetItemCount = OnGetRelicItemCount1;
        
        RelicItem2.OnUpdateItem = OnUpdateRelicItem2;
        RelicItem2.OnGetItemCount = OnGetRelicItemCount2;
        
        RelicItem3.OnUpdateItem = OnUpdateRelicItem3;
        RelicItem3.OnGetItemCount = OnGetRelicItemCount3;
        
        RelicList1.Clear();
        RelicList2.Clear();
        RelicList3.Clear();

        foreach (KeyValuePair<int, EquipmentInfoData> kv in EquipmentDataHelper.Instance.equipmentDic)
        {
            switch (kv.Value.GuideBook_Tab)
            {
                case 2:
                    RelicList1.Add(new KeyValuePair<int, Equipment>(kv.Key, kv.Value.tempEquipment()));
                    break;
                
                case 3:
                    RelicList2.Add(new KeyValuePair<int, Equipment>(kv.Key, kv.Value.tempEquipment()));
                    break;

                case 4:
                    RelicList3.Add(new KeyValuePair<int, Equipment>(kv.Key, kv.Value.tempEquipment()));
                    break;
            }
        }
        
        RelicItem1.Init(true);
        RelicItem2.Init(true);
        RelicItem3.Init(true);
    }

    #endregion

    public void HeroButton()
    {
        // Clicking the tab that is already active does nothing, so the lists are not rebuilt and
        // nothing is fetched again.
        if(mainTabType == MainTabType.Hero)
            return;

        mainTabType = MainTabType.Hero;
        Invalidate_MainTab();
    }

    public void EquipmentButton()
    {
        if (mainTabType == MainTabType.Equipment)
            return;

        mainTabType = MainTabType.Equipment;
        Invalidate_MainTab();
    }

    public void PetButton()
    {
        if (mainTabType == MainTabType.Pet)
            return;

        mainTabType = MainTabType.Pet;
        Invalidate_MainTab();
    }

    public void RelicButton()
    {
        if (mainTabType == MainTabType.Relic)
            return;

        mainTabType = MainTabType.Relic;
        Invalidate_MainTab();
    }

    /// <summary>
    /// name is the button's numeric string "0" to "5". int.Parse throws on anything else, and
    /// adding 1 makes the sub tab 1-based.
    /// </summary>
    public void HeroTapButton(string name)
    {
        int clickNum = int.Parse(name);
        
        HeroTapType = clickNum + 1;

        if (isGetHeroInfo == false)
            ReceiveHeroBookInfo();
        else
            HeroInit(true);       
    }

    public void EquipmentTabButton(string name)
    {
        int clickNum = int.Parse(name);

        EquipTapType = clickNum + 1;

        // Only the equipment panel is refreshed; the main tab and the other panels are not
        // touched.
        EquipmentShow();
    }

    public void PetTabButton(string name)
    {
        int clickNum = int.Parse(name);

        PetTapType = clickNum + 1;

        // Only the pet panel is refreshed. PetList, which the PetInit path builds, is not rebuilt
        // here.
        PetShow();
    }
}
