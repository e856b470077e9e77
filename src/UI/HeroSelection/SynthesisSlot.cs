/*
 * Runs the hero evolution panel. Invalidate checks that the target hero may evolve, works out how
 * many material heroes it needs and opens the material picker. SelectHeroStuff and
 * AutoSeatButtonClick fill the StuffHero list, and EvolutionButtonClick sends the target and its
 * materials to the server after checks and a confirm popup. Each hero added to the list gets
 * onIngredient set true, and the flag is set back to false when the hero leaves the list,
 * including when the object is disabled. The five material slots and the evolve button's mask are
 * redrawn from StuffHero after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using SealServerCommon;
using Sfs2X.Entities.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using Script.Data.Enum;

namespace UI.HeroSelection
{
    public class SynthesisSlot : MonoBehaviour
    {
        /// <summary>
        /// Heroes chosen as material, in slot order: slot i shows entry i.
        /// </summary>
        private List<Hero> StuffHero = new List<Hero>();
        private List<Hero> HeroList = new List<Hero>();

        private System.Action<bool> CallBack;
        private UnitList unitList;
        private EvoluteStuffSlot[] evoluteStuffSlot = new EvoluteStuffSlot[5];

        public CUIListView ItemList;
        private UILabel evolutionGoldLab;


        bool _init = false;
        private Hero hero;
        private UnitIconSlot heroSlot;
        private GameObject maskObj;
        private UILabel maskLab;
        private UITable stuffTable;
        private GameObject buttonMaskObj;
        LocalizeHelper localHelper;
        /// <summary>
        /// Material count the target needs, set in Invalidate; the evolve button unmasks only when
        /// StuffHero holds exactly this many.
        /// </summary>
        int needNum;
        EventData HeroEvent;

        void Init()
        {
            if (_init)
                return;
            _init = true;
            Transform t = transform;

            evolutionGoldLab = t.Find("Bottom/Evolution/Gold").GetComponent<UILabel>();
            heroSlot = t.Find("HeroSlot").GetComponent<UnitIconSlot>();
            stuffTable = t.Find($"StuffSlots").GetComponent<UITable>();

            for (int i = 0; i < 5; i++)
                evoluteStuffSlot[i] = t.Find($"StuffSlots/{i}").GetComponent<EvoluteStuffSlot>();

            maskObj = t.Find("Mask").gameObject;
            maskLab = t.Find("Mask/Label").GetComponent<UILabel>();
            buttonMaskObj = t.Find("Bottom/Evolution/Mask").gameObject;

            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();
        }

        /// <summary>
        /// Releases each chosen hero's onIngredient flag and empties the list, then tears down the
        /// material picker if one exists, so reopening starts with no selection.
        /// </summary>
        private void OnDisable()
        {
            for (int i = 0; i < StuffHero.Count; i++)
                StuffHero[i].onIngredient = false;

            StuffHero.Clear();

            if (BaseUIManager<StuffUIManager>.IsInstance)
                BaseUIManager<StuffUIManager>.Instance.DestroyUI();
        }

        public void Invalidate(Hero mHero)
        {
            Init();

            // The panel is usable only for a hero at max strength and max level that is not yet at
            // max grade. Otherwise a mask covers it, showing word 1 for a max-grade hero and word
            // 0 for the rest, and the method returns early, leaving hero unchanged.
            if (!mHero.isMaxStrength || mHero.isMaxGrade || !mHero.isMaxLevel)
            {
                maskObj.SetActive(true);
                if (mHero.isMaxGrade)
                    maskLab.text = localHelper.GetWord(1);
                else
                    maskLab.text = localHelper.GetWord(0);

              return;
            }
            maskObj.SetActive(false);

            HeroEvent = EventDataHelper.Instance.GetEventData(GameEventType.Hero_Evolution);
            hero = mHero;

            heroSlot.InvalidateHero(hero);
            evolutionGoldLab.text = hero.GetEvolutionCoin().ToString("n0");

            // Integer division of the needed exp by one material's exp at the target's grade. For
            // example, 300 and 100 give 3, so slots 0 to 2 open and slots 3 and 4 are masked.
            needNum = BasisType.HERO_EVOLUTE_NEED_EXP.GetInt((int)hero.curGrade) / BasisType.HERO_EVOLUTE_EXP.GetInt((int)hero.curGrade);

            for (int i = 0; i < 5; i++)
            {
                evoluteStuffSlot[i].Invaildate_Mask(i >= needNum, (int)hero.curGrade);

                // Kept selections are redrawn, and empty slots get null.
                if (i < StuffHero.Count)
                    evoluteStuffSlot[i].Invaildate(StuffHero[i]);
                else
                    evoluteStuffSlot[i].Invaildate(null);
            }

            // The button starts masked here; only SelectHeroStuff or AutoSeatButtonClick lifts the
            // mask.
            buttonMaskObj.SetActive(true);

            ShowStuffPopup();
        }

        /// <summary>
        /// With isShow, the picker opens on this hero's evolution list; without it, an existing
        /// picker only refreshes its scroll.
        /// </summary>
        public void ShowStuffPopup(bool isShow = true)
        {
            if (isShow)
                BaseUIManager<StuffUIManager>.Instance.window.Invaildate(UnitLists.Evolution, hero);
            else
            {
                if (BaseUIManager<StuffUIManager>.IsInstance)
                    BaseUIManager<StuffUIManager>.Instance.window.ScrollRefrash();
            }
        }

        /// <summary>
        /// Toggles a hero in or out of the material list and reports to callback: false when the
        /// hero is removed, true when it is added, and no call when the add is refused.
        /// </summary>
        public void SelectHeroStuff(Hero mHero, System.Action<bool> callback = null)
        {
            CallBack = callback;

            if (StuffHero.Contains(mHero))
            {
                mHero.onIngredient = false;
                StuffHero.Remove(mHero);

                if (CallBack != null) CallBack.Invoke(false);
            }
            else
            {
                if (StuffHero.Count == 0)
                {
                    mHero.onIngredient = true;
                    StuffHero.Add(mHero);
                }
                else
                {

                    // The check sums the grade exp of heroes already chosen, not the new one, and
                    // refuses once that sum meets the target's need. With a need of 300 and 100
                    // per hero, a fourth pick is refused after three.
                    int nowExp = 0;

                    for (int i = 0; i < StuffHero.Count; i++)
                    {
                        nowExp += BasisType.HERO_EVOLUTE_EXP.GetInt((int)StuffHero[i].curGrade);
                    }

                    if (nowExp >= BasisType.HERO_EVOLUTE_NEED_EXP.GetInt((int)hero.curGrade))
                    {
                        Debug.LogError("영웅 초과");
                        return;
                    }

                    mHero.onIngredient = true;
                    StuffHero.Add(mHero);
                }

                if (CallBack != null) CallBack.Invoke(true);
            }



            for (int i = 0; i < 5; i++)
            {
                if (i < StuffHero.Count)
                    evoluteStuffSlot[i].Invaildate(StuffHero[i]);
                else
                    evoluteStuffSlot[i].Invaildate(null);
            }

            // The button unmasks only at exactly needNum materials.
            buttonMaskObj.SetActive(!(StuffHero.Count == needNum));
            ShowStuffPopup(false);
        }

        /// <summary>
        /// Replaces the selection with the first needNum heroes from GetEvoluteList. When the list
        /// is empty, a message shows and the current selection stays as it was. Otherwise the old
        /// picks are released first, so no hero keeps a stale onIngredient flag.
        /// </summary>
        public void AutoSeatButtonClick()
        {
            List<Hero> curList = HeroDataHelper.Instance.GetEvoluteList(hero,false);

            if (curList.Count == 0)
            {
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110033);
                return;
            }

            for (int i = 0; i < StuffHero.Count; i++)
                StuffHero[i].onIngredient = false;

            StuffHero.Clear();

            for (int i = 0; i < curList.Count; i++)
            {
                // Takes at most needNum heroes.
                if (i >= needNum)
                    break;

                curList[i].onIngredient = true;
                StuffHero.Add(curList[i]);
            }

            for (int i = 0; i < 5; i++)
            {
                if (i < StuffHero.Count)
                    evoluteStuffSlot[i].Invaildate(StuffHero[i]);
                else
                    evoluteStuffSlot[i].Invaildate(null);
            }

            buttonMaskObj.SetActive(!(StuffHero.Count == needNum));
            ShowStuffPopup(false);
        }

        public void EvolutionButtonClick()
        {
            UpgradeProcess();
        }

        /// <summary>
        /// Checks run in order: enough currency for GetEvolutionCoin, at least one material, and
        /// material exp that reaches the target's need. Any failure ends the click with nothing
        /// sent. Fight power is saved before the confirm popup, so the change can be shown after
        /// success.
        /// </summary>
        void UpgradeProcess()
        {
            int needGold = 0;
            needGold = hero.GetEvolutionCoin();

            if (!GameDataManager.Instance.HaveGoodsPointAndShopPopup(RewardDataType.Segel, needGold))
                return;

            if (StuffHero.Count == 0)
            {
                BasisPopupUIManager.Instance.ShowMessagePopup(83019);
                return;
            }

            int nowExp = 0;

            for (int i = 0; i < StuffHero.Count; i++) {
                nowExp += BasisType.HERO_EVOLUTE_EXP.GetInt((int)StuffHero[i].curGrade);
            }

            if (nowExp < BasisType.HERO_EVOLUTE_NEED_EXP.GetInt((int)hero.curGrade))
            {
                Debug.LogError("영웅 부족");
                BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(110034);
                return;
            }

            GameDataManager.Instance.SaveBeforeFightPoint();

            BasisPopupUIManager.Instance.selectWindow.ShowPopup(83034, delegate (bool isYes)
            {
                if (isYes)
                {
                    SFSObject packet = SFSObject.NewInstance();
                    // Key 1 is the target's network id, and key 2 is the array of material network
                    // ids in list order.
                    packet.PutInt("1", (int)hero.NetID);

                    int[] ids = new int[StuffHero.Count];
                    for (int i = 0; i < StuffHero.Count; i++)
                        ids[i] = (int)StuffHero[i].NetID;

                    packet.PutIntArray("2", ids);
                    Protocol.HeroEvolute.Send(packet, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) {
                        if (isSuccess)
                        {
                            var updata = new GameUpdateData(sfsObject.GetSFSObject("1"));
                            updata.Renew();

                            // The evolved hero's strength and exp totals are zeroed locally after
                            // the update is applied.
                            updata.FirstHero.totalStrengthExp = 0;
                            updata.FirstHero.totalExp = 0;

                            // The evolved hero from the reply becomes the selection window's hero
                            // before its profile, equipment and tabs are redrawn.
                            BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.hero = updata.FirstHero;
                            BaseUIManager<HeroUIManager>.Instance.window.HeroInit();
                            BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invaildate_Protfile();
                            BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invaildate_Equip();
                            BaseUIManager<HeroSelectionUIManager>.Instance.heroSelectionWindow.Invalidate_Tab(false);

                            string name = LocalizationData.Instance.GetWord(hero.Data.nameCode);
                            // The fight-power change and the achievement unlock run from the
                            // obtain popup's callback.
                            BaseUIManager<PopupUIManager>.Instance.obtainWindow.ShowWindow(ObtainPopupType.Evolution, hero, (int)hero.curGrade,
                                delegate () {
                                    GameDataManager.Instance.ShowFightPointChange(true);

                                    AchievementManager.Instance.UnlockAchievement(AchievementManager.AchievementList.Evolute_Heroes.GetAchievementID());
                                });
                        }
                    });
                }
            });
        }
    }
}
