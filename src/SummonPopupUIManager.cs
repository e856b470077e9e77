/*
 * Presents summon results, either one card or ten, and holds back the confirm button until the
 * result is acknowledged. Display methods set GameManager.pauseBack and register ConfirmEvent with
 * GameManager.AddUI. C_comfirmButton then waits on the static summonClicked flag before clearing
 * pauseBack, counting quest points from updateData and showing the confirm button. Init must run
 * before any display call, since every object and slot is looked up there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Script.Data.Enum;

public class SummonPopupUIManager : BaseUIManager<SummonPopupUIManager>, IBaseUI
{
    /// <summary>
    /// Set to true by C_comfirmButton and polled every frame; nothing in this class sets it back to
    /// false, so the wait ends only when other code clears it.
    /// </summary>
    public static bool summonClicked = false;

    private GameObject OneSummonObj;
    private GameObject TenSummonObj;
    private GameObject ConfirmButtonObj;
    private GameObject allOpenButtonObj;

    private ParticleSortLayerChanger tenEffect;
    private ParticleSortLayerChanger equipEffect;

    private SummonHeroSlot oneSlot;
    private SummonHeroSlot[] tenSlot = new SummonHeroSlot[10];

    private LocalizeHelper localHelper;
    /// <summary>
    /// Read by CheckQuest when the confirm wait ends, so it must hold the matching summon result by
    /// then.
    /// </summary>
    public GameUpdateData updateData;



    public void Init()
    {
        Transform baseWindow = transform.Find("Window");
        OneSummonObj = baseWindow.Find("OneSummon").gameObject;
        TenSummonObj = baseWindow.Find("TenSummon").gameObject;
        ConfirmButtonObj = baseWindow.Find("Buttons/Button_Confirm").gameObject;
        allOpenButtonObj = baseWindow.Find("Buttons/Button_AllOpen").gameObject;
        oneSlot = baseWindow.Find("OneSummon/0").GetComponent<SummonHeroSlot>();
        for (int ix = 0; ix < 10; ++ix)
        {
            tenSlot[ix] = baseWindow.Find(string.Format("TenSummon/{0}", ix)).GetComponent<SummonHeroSlot>();
        }

        tenEffect = baseWindow.Find("TenSummon/Effect").GetComponent<ParticleSortLayerChanger>();
        tenEffect.Init();
        equipEffect = baseWindow.Find("EquipEffect").GetComponent<ParticleSortLayerChanger>();
        equipEffect.Init();

        localHelper = GetComponent<LocalizeHelper>();
    }

    public void Create() { }

    public void DestoryUI()
    {
        _instance = null;
        Destroy(gameObject);
    }









    public void OneSummonDisPlay(RewardSimpleData data)
    {
        localHelper.Localize();
        GameManager.Instance.AddUI(ConfirmEvent);
        GameManager.Instance.pauseBack = true;
        OneSummonObj.SetActive(true);
        ConfirmButtonObj.SetActive(false);
        allOpenButtonObj.SetActive(false);
        oneSlot.Invalidate(1, data);
        StartCoroutine(C_comfirmButton());
    }

    private void CheckQuest()
    {
        //일반 모집
        var heroDatas = updateData.updateData.heroDatas;
        // A null array means none of that kind in this result and is skipped; each hero adds one
        // HeroSummon point tagged with its grade.
        if (heroDatas != null)
        {
            for (int ix = 0; ix < heroDatas.Length; ++ix)
            {
                QuestDataHelper.Instance.AddQuestPoint(QuestType.HeroSummon,1,heroDatas[ix].grade);
            }
        }
        //장비 모집
        var equipDatas = updateData.updateData.equipDatas;
        if (equipDatas != null)
        {
            for (int ix = 0; ix < equipDatas.Length; ++ix)
            {
                // Each equipment entry adds one EquipObtain point without a grade.
                QuestDataHelper.Instance.AddQuestPoint(QuestType.EquipObtain, 1);
            }
        }
    }



    public void TenSummonDisplay(RewardSimpleData[] data)
    {
        localHelper.Localize();
        SoundManager.Instance.PlayEffect("Summon_sound");
        tenEffect.gameObject.SetActive(false);
        equipEffect.gameObject.SetActive(false);
        // Only the first entry's type picks the effect; types other than Hero, Equipment and Item
        // leave both effects off.
        if (data[0].type == RewardDataType.Hero)
        {
            tenEffect.gameObject.SetActive(true);
        }
        else if (data[0].type == RewardDataType.Equipment || data[0].type == RewardDataType.Item)
        {
            equipEffect.gameObject.SetActive(true);
        }
        StartCoroutine(C_TenSummonDisplay(data));
    }

    private IEnumerator C_TenSummonDisplay(RewardSimpleData[] data)
    {
        GameManager.Instance.pauseBack = true;
        TenSummonObj.SetActive(true);
        ConfirmButtonObj.SetActive(false);
        if (data[0].type == RewardDataType.Hero)
        {
            for (int ix = 0; ix < 10; ++ix)
            {
                tenSlot[ix].gameObject.SetActive(false);
            }
            // Slots stay hidden while the effect plays: 3.8 s for heroes, 2 s for equipment or
            // items. Other types skip both the hiding and the wait.
            yield return new WaitForSeconds(3.8f);
            for (int ix = 0; ix < 10; ++ix)
            {
                tenSlot[ix].gameObject.SetActive(true);
            }
        }
        else if (data[0].type == RewardDataType.Equipment || data[0].type == RewardDataType.Item)
        {
            for (int ix = 0; ix < 10; ++ix)
            {
                tenSlot[ix].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(2f);
            for (int ix = 0; ix < 10; ++ix)
            {
                tenSlot[ix].gameObject.SetActive(true);
            }
        }

        // Places the ten results in random slots without repeats: each pass draws one remaining
        // index and removes it, so drawing 7 first puts data[7] in slot 0 and leaves nine choices.
        // The integer Random.Range excludes its upper bound, keeping draws inside idx. data needs
        // at least ten entries.
        List<int> idx = new List<int>();
        for (int ix = 0; ix < 10; ++ix)
        {
            idx.Add(ix);
        }
        for (int ix = 0; ix < 10; ++ix)
        {
            int tempIdx = idx[UnityEngine.Random.Range(0, idx.Count)];
            idx.Remove(tempIdx);
            tenSlot[ix].Invalidate(10, data[tempIdx]);
        }
        // Here ConfirmEvent is registered only after the slots are filled, while the one-card path
        // registers it before display.
        StartCoroutine(C_comfirmButton());
        GameManager.Instance.AddUI(ConfirmEvent);
        allOpenButtonObj.SetActive(true);
    }

    private IEnumerator C_comfirmButton()
    {
        summonClicked = true;
        while (summonClicked)
        {
            yield return null;
        }
        GameManager.Instance.pauseBack = false;
        CheckQuest();
        ConfirmButtonObj.SetActive(true);
    }
    /// <summary>
    /// 모두 열기 버튼 눌러 뒀을 시 소환상자 등급공개 팝업 후 버튼생성.
    /// </summary>
    public void ShowConfirmButton()
    {
        ConfirmButtonObj.SetActive(true);
    }
    void IBaseUI.DestroyForNextScene()
    {
        this.DestroyForNextScene();
    }
    private void ConfirmEvent()
    {
        OneSummonObj.SetActive(false);
        TenSummonObj.SetActive(false);
        ConfirmButtonObj.SetActive(false);
        allOpenButtonObj.SetActive(false);
    }

    public void ConfirmButton()
    {
        GameManager.Instance.BackUI(true);
    }

    public void AllOpenButton()
    {
        StartCoroutine(C_AllOpen());
    }

    private IEnumerator C_AllOpen()
    {
        allOpenButtonObj.SetActive(false);
        // Opens each still-closed card in order, waiting for its animation to end plus 0.3 s
        // before the next; cards already open are skipped with no pause.
        for (int ix = 0; ix < 10; ++ix)
        {
            if (tenSlot[ix].isOpen() == false)
            {
                tenSlot[ix].OpenCard();
                while (tenSlot[ix].IsPlay())
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.3f);
            }
        }
        // Clears pauseBack and shows the confirm button without checking summonClicked.
        GameManager.Instance.pauseBack = false;
        ConfirmButtonObj.SetActive(true);
    }
}
