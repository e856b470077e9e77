/*
 * Drives the hero lotto tab, where the player picks up to four owned heroes from a scrolling list
 * as ingredients. The tab shows their icons and the price, and the lotto button sends their net
 * IDs to the server. The price and the remaining-free text depend on how many lottos the stat data
 * records as used: the cost is a fixed Shekel price while free draws remain and a rising Dia price
 * after that. SelectHeroStuff maintains the StuffHero list that Invalidate draws and the send
 * uses, and OnDisable empties it. Init must run first to hook up the list callbacks and cache the
 * widgets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Script.Data.Enum;

public class HeroSummonLottoTab : MonoBehaviour
{
    /// <summary>
    /// Binds one hero icon's texture, background, grade stars, element, battle style and strength
    /// label under the given transform; Init must receive that transform before either Invalidate
    /// overload runs.
    /// </summary>
    private class HeroSlot
    {
        public UITexture iconTex;
        
        private UISprite backSpr;
        private UIGrid gradeGrid;
        private UISprite elementSpr;
        private UISprite battleStyleSpr;
        private UILabel strengthLab;

        private UISprite[] gradeSpr = new UISprite[6];

        public void Init(Transform t)
        {
            this.iconTex = t.GetComponent<UITexture>();
            this.backSpr = t.Find("Back").GetComponent<UISprite>();
            this.gradeGrid = t.Find("GradeGrid").GetComponent<UIGrid>();

            for (int i = 0; i < 6; ++i)
            {
                this.gradeSpr[i] = t.Find(string.Format("GradeGrid/{0}", i)).GetComponent<UISprite>();
            }

            this.elementSpr = t.Find("Element").GetComponent<UISprite>();
            this.battleStyleSpr = t.Find("BattleStyleSpr").GetComponent<UISprite>();
            this.strengthLab = t.Find("Strength").GetComponent<UILabel>();
        }

        /// <summary>
        /// Paints only the icon, background colour and grade stars; element, battle style and
        /// strength keep whatever they showed before.
        /// </summary>
        public void Invalidate(int heroIndex, int grade, int transcend)
        {
            this.iconTex.ItemIcon(heroIndex);

            this.backSpr.color = Extensions.GetGradeColor(grade);
            this.gradeSpr.SetGrade(this.gradeGrid, grade, transcend);
        }

        public void Invalidate(Hero h)
        {
            this.iconTex.ItemIcon((int)h.ID);

            this.backSpr.color = Extensions.GetGradeColor((int)h.curGrade);
            this.gradeSpr.SetGrade(this.gradeGrid, (int)h.curGrade, (int)h.curTranscend);

            this.elementSpr.spriteName = h.Data.elementType.GetElementSpriteName(true);
            this.battleStyleSpr.spriteName = h.Data.eClass.GetBattleStyleSpriteName();

            this.strengthLab.text = string.Format("+{0}", h.curStrength);
        }
    }

    public CUIListView lottoList;

    private HeroSlot[] ingredientArr = new HeroSlot[4];
    private UnitIconSlot[] iconSlot = new UnitIconSlot[4];

    private UITexture itemIconTex;
    private UISprite itemIconSpr;
    private UILabel itemCountLab;

    private GameObject buttonMaskObj;
    private UILabel buttonLab;
    private UILabel titleLab;

    private List<Hero> ingredientHeroList;
    private int itemIndex;
    private int itemCount;

    private UILabel emptyLab;
    
    /// <summary>
    /// Four ingredient positions holding hero net IDs, with -1 marking an empty one; AddIngredient
    /// fills the first -1 and ReleaseIngredient clears matching entries.
    /// </summary>
    public int[] selectedHeroNetId = new int[] { -1, -1, -1, -1 };
    private LocalizeHelper localHelper;

    /// <summary>
    /// Heroes currently chosen as lotto ingredients, at most four; Invalidate shows them in the
    /// four icon slots and LottoButtonClick sends their net IDs.
    /// </summary>
    List<Hero> StuffHero = new List<Hero>();
    /// <summary>
    /// Callback from the most recent SelectHeroStuff call; each call replaces it and passes it
    /// whether the hero ended up selected.
    /// </summary>
    private Action<bool> CallBack;

    public void Init()
    {
        // The list view gets its row count and row contents through these delegates, and both read
        // ingredientHeroList.
        this.lottoList.OnUpdateItem = this.OnUpdateHeroLotto;
        this.lottoList.OnGetItemCount = this.OnGetCountHeroLotto;

        Transform myTransform = this.transform;
        for (int i = 0; i < 4; i++)
        {
            this.iconSlot[i] = myTransform.Find(string.Format("Ingredient/{0}", i)).GetComponent<UnitIconSlot>();
        }

        this.itemIconSpr = myTransform.Find("PriceBack/Icon").GetComponent<UISprite>();
        this.itemCountLab = myTransform.Find("PriceBack/Label").GetComponent<UILabel>();

        this.buttonMaskObj = myTransform.Find("LottoButton/Mask").gameObject;
        this.buttonLab = myTransform.Find("LottoButton/Label").GetComponent<UILabel>();
        this.titleLab = myTransform.Find("Num/Label").GetComponent<UILabel>();

        this.emptyLab = myTransform.Find("EmptyLab").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowTab()
    {
        this.gameObject.SetActive(true);
        this.Invalidate(true);

        this.buttonLab.text = string.Format("{0}>", this.localHelper.GetWord(3));
    }

    private void Invalidate(bool renewList)
    {
        // Icon slot i shows StuffHero[i] when that entry exists and is hidden otherwise, so two
        // selected heroes leave only slots 0 and 1 visible.
        for (int i = 0; i < 4; i++)
        {
            if (i < StuffHero.Count)
            {
                this.iconSlot[i].gameObject.SetActive(true);
                this.iconSlot[i].InvalidateHero(StuffHero[i]);
            }
            else
            {
                this.iconSlot[i].gameObject.SetActive(false);
            }
        }

        // Example with a free count of 3: at 1 use, the price is the Shekel amount and the title
        // shows 2/3. At 5 uses, the price is the first Dia amount plus (5 - 3) times the added
        // amount, and the title shows 0/3 because the remaining count is clamped at zero.
        int usedCount = GameDataManager.Instance.GetStatData(GameStatKey.GASHA_LOTTO_HERO_COUNT);
        int freeCount = BasisType.HERO_SUMMON_LOTTO_FREE_COUNT.GetInt(-1);
        if (usedCount < freeCount)
        {
            this.itemIndex = (int)GoodsPointType.Shekel;
            this.itemCount = BasisType.HERO_SUMMON_LOTTO_SEGEL.GetInt(-1);

            this.itemIconSpr.spriteName = "ui_icon_money_gold";
            this.titleLab.text = string.Format("{0}: {1}[FFD400]/{2}[-]", this.localHelper.GetWord(4), Mathf.Max(0, freeCount - usedCount), freeCount); // 뽑기 횟수
        }
        else
        {
            this.itemIndex = (int)GoodsPointType.Dia;
            this.itemCount = BasisType.HERO_SUMMON_LOTTO_FIRST_CASH.GetInt(-1) + (usedCount - freeCount) * BasisType.HERO_SUMMON_LOTTO_ADD_CASH.GetInt(-1);

            this.itemIconSpr.spriteName = "ui_icon_money_gem";
            this.titleLab.text = string.Format("{0}: {1}[FFD400]/{2}[-]", this.localHelper.GetWord(4), Mathf.Max(0, freeCount - usedCount), freeCount); // 뽑기 횟수
        }
        this.itemCountLab.text = itemCount.ToString();

        // The mask over the lotto button stays on until exactly four ingredients are chosen.
        this.buttonMaskObj.SetActive(StuffHero.Count != 4);

        // Only a true argument reloads the candidate list; selection changes pass false and keep
        // the current list.
        if (renewList)
        {
            ingredientHeroList = HeroDataHelper.Instance.GetLottoHeroList(true);
        }

        // With more than 12 candidates the list view is refreshed in place; with 12 or fewer it is
        // re-initialised through Init(true).
        if (this.lottoList.OnGetItemCount() > 12)
        {
            this.lottoList.Refresh();
        }
        else
        {
            this.lottoList.Init(true);
        }

        if (this.lottoList.OnGetItemCount() == 0)
        {
            this.emptyLab.text = this.localHelper.GetWord(5); // 사용 가능한 영웅이 없습니다.
        }
        else
        {
            this.emptyLab.text = string.Empty;
        }
    }

    public void HideTab()
    {
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Leaving the tab drops every selection and clears each hero's onIngredient flag, so no
        // hero stays marked as an ingredient.
        for (int i = 0; i < StuffHero.Count; ++i)
        {
            StuffHero[i].onIngredient = false;
        }
        StuffHero.Clear();
    }

    /// <summary>
    /// Rejects a hero that is equipped, a leader, flagged IsEquipment, or on an Occupation
    /// adventure, each with a message ID (equipped and Occupation share one). Otherwise it stores
    /// the net ID in the first free position. If all four positions are taken, it shows a popup and
    /// stores nothing.
    /// </summary>
    public void AddIngredient(Hero h)
    {
        // 착용중
        if (h.isEquip)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            return;
        }

        // 자신 진영 메인 영웅
        if (h.isLeaderOn)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85187);
            return;
        }

        if (h.IsEquipment)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85346);
            return;        
        }

        if (h.adventureType == AdventureType.Occupation)
        {
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85190);
            return;
        }

        int index = -1;
        for (int i = 0; i < this.selectedHeroNetId.Length; i++)
        {
            if (this.selectedHeroNetId[i] == -1)
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            BasisPopupUIManager.Instance.ShowMessagePopup(84922);
            return;
        }

        this.selectedHeroNetId[index] = (int)h.NetID;

        this.Invalidate(false);
    }

    /// <summary>
    /// Clears every position holding this hero's net ID, so duplicates go too; a hero that is not
    /// present changes nothing, but the tab still redraws.
    /// </summary>
    public void ReleaseIngredient(Hero h)
    {
        for (int i = 0; i < this.selectedHeroNetId.Length; ++i)
        {
            if ((int)h.NetID == this.selectedHeroNetId[i])
            {
                this.selectedHeroNetId[i] = -1;
            }
        }

        this.Invalidate(false);
    }

    public void SelectHeroStuff(Hero mHero, Action<bool> callback = null)
    {
        CallBack = callback;

        // An already chosen hero is deselected and the callback gets false. Any other hero is
        // added only while fewer than four are chosen, and the callback reports whether it is now
        // in the list, so a fifth hero reports false.
        if (StuffHero.Contains(mHero))
        {
            mHero.onIngredient = false;
            StuffHero.Remove(mHero);

            if (CallBack != null)
                CallBack(false);
        }
        else
        {
            if (StuffHero.Count < 4)
            {
                mHero.onIngredient = true;
                StuffHero.Add(mHero);
            }

            if (CallBack != null)
                CallBack(StuffHero.Contains(mHero));
        }

        Invalidate(false);
    }

    private void OnUpdateHeroLotto(int index, GameObject go)
    {
        UnitIconSlot slot = go.GetComponent<UnitIconSlot>();
        slot.InvalidateHero(ingredientHeroList[index]);
    }

    private int OnGetCountHeroLotto()
    {
        if (ingredientHeroList == null)
            return 0;

        return ingredientHeroList.Count;
    }

    /// <summary>
    /// The argument is the position number as text; int.Parse throws on non-numeric text, and an
    /// index outside 0 to 3 throws on the array access. An already empty position is ignored.
    /// </summary>
    public void IngredientButtonClick(string _index)
    {
        int index = int.Parse(_index);
        if (selectedHeroNetId[index] != -1)
        {
            selectedHeroNetId[index] = -1;
            this.Invalidate(false);
        }
    }

    public void LottoButtonClick()
    {
        // Stops before the confirmation popup if the player lacks the currency and amount set by
        // the last Invalidate.
        if (GameDataManager.Instance.HaveGoodsPointAndShowPopup((GoodsPointType)this.itemIndex, this.itemCount) == false)
            return;

        // Net IDs are captured before the popup opens, so the request carries the selection as it
        // was when the button was pressed.
        List<int> ingList = new List<int>();
        for (int i = 0; i < StuffHero.Count; i++)
        {
            ingList.Add((int)StuffHero[i].NetID);
        }

        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84962, (isYes) =>
        {
            if (isYes)
            {
                Sfs2X.Entities.Data.SFSObject sfsObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
                // Ingredient IDs go under key "1". The reply's key "1" carries an update object,
                // which is applied through Renew before the first hero in its hero data is shown
                // as obtained.
                sfsObject.PutIntArray("1", ingList.ToArray());

                Protocol.GashaLottoHero.Send(sfsObject, (isSuccess, data, protocol, sfsResult) =>
                {
                    if (!isSuccess || data == null)
                        return;

                    if (data.ContainsKey("1"))
                    {
                        GameUpdateData p = new GameUpdateData(data.GetSFSObject("1"));
                        p.Renew();

                        PopupUIManager.Instance.obtainWindow.ShowWindow(ObtainPopupType.Obtain, HeroDataHelper.Instance.GetHero(p.updateData.heroDatas[0].netId));
                    }

                    // After any successful reply, the local use count goes up by one, the
                    // selection is cleared, and the candidate list is reloaded, so the next price
                    // and the new markers reflect the lotto just spent.
                    GameDataManager.Instance.AddStatData(GameStatKey.GASHA_LOTTO_HERO_COUNT, 1);
                    this.StuffHero.Clear();

                    this.Invalidate(true);
					HeroSummonUIManager.Instance.heroSummonWindow.Invalidate_NewAll();
                });
            }
        });
    }
}
