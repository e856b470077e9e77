/*
 * Drives the player's side of the battle HUD: up to five hero cards with two skill buttons each, a
 * pet skill button, and the open-world attack, auto, target and combo buttons. Init caches every
 * child by path and initializes the helpers, so it has to run before the other methods. Reset
 * fills the cards from the in-game hero list in modes other than open world, numbers the shown
 * heroes in order and picks a main one. It then lays out the grid, sets up the pet button and
 * repaints the auto button. OpenWorldReset instead shows only the main hero's card. The button
 * handlers pass input on to the hero AI, the combo manager and the auto-move state, and
 * Invalidate_OpenWorld repaints the buttons from Globals.onOpenWorldAuto.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;



namespace UI.InGame
{
    public class BattleHeroSlot : MonoBehaviour
    {
        /// <summary>
        /// These are the auto button's sprites when auto is on and when it is off.
        /// </summary>
        readonly string BUTTON_ON_SPRITENAME = "ui_btn_aboutattack_on";
        readonly string BUTTON_OFF_SPRITENAME = "ui_btn_aboutattack_off";
        /// <summary>
        /// Colors are written as 0–255 values divided by 255, which turns them into Unity's 0–1
        /// range. For example, 127/255 is about 0.498.
        /// </summary>
        readonly Color AUTO_BUTTON_COLOR_GRADATION_UP = new Color(255 / 255f, 255 / 255f, 127 / 255f);
        readonly Color AUTO_BUTTON_COLOR_GRADATION_DOWN = new Color(255 / 255f, 175 / 255f, 64 / 255f);
        readonly Color AUTO_BUTTON_COLOR_OFF = new Color(204/ 255f, 173/ 255f, 143/ 255f);

        UIGrid heroGrid;
        public BattleHeroHelper[] heroHelper = new BattleHeroHelper[5];
        /// <summary>
        /// Two skill buttons per hero. Hero i's skill j sits at index i*2+j, so hero 3's second
        /// skill is at 7.
        /// </summary>
        public BattleSkillHelper[] skillHelper = new BattleSkillHelper[10];
        public BattlePetHelper petHelper;


        UISprite openWorldAutoBtnSpr;
        UILabel openWorldAutoBtnLab;
        UISprite openWorldAttackSpr;
        /// <summary>
        /// Holds the earliest Time.time at which the next auto toggle is accepted.
        /// </summary>
        float openWorldAutoButtonTimer;

        /// <summary>
        /// Entries 0, 1 and 2 belong to the A, S and D combo children, which send codes 1, 2 and 3
        /// to InputCombo.
        /// </summary>
        UISprite[] comboSpr = new UISprite[3];
        UISprite[] comboCooltimeSpr = new UISprite[3];

        public void Init()
        {
            Transform tr = transform;
            heroGrid = tr.Find("Grid").GetComponent<UIGrid>();

            for (int i = 0; i < 5; i++)
            {
                heroHelper[i] = tr.Find("Grid/Hero" + i).GetComponent<BattleHeroHelper>();
                heroHelper[i].Init();

                for (int j = 0; j < 2; j++)
                {
                    int k = i * 2 + j;
                    skillHelper[k] = tr.Find("Grid/Hero" + i + "/Skill" + j).GetComponent<BattleSkillHelper>();
                    skillHelper[k].Init();
                }
            }

            petHelper = tr.Find("Pet").GetComponent<BattlePetHelper>();
            petHelper.Init();
            // Transform.Find also finds children of inactive objects, so the lookups below still
            // work when the Attack panel is turned off here.
            tr.Find("Attack").gameObject.SetActive(Extensions.ActiveAttackButton);
            openWorldAutoBtnSpr = tr.Find("Attack/AutoButton/Image").GetComponent<UISprite>();
            openWorldAutoBtnLab = tr.Find("Attack/AutoButton/Label").GetComponent<UILabel>();
            openWorldAttackSpr = tr.Find("Attack/AttackButton/On").GetComponent<UISprite>();

            comboSpr[0] = tr.Find("Attack/ComboA").GetComponent<UISprite>();
            comboSpr[1] = tr.Find("Attack/ComboS").GetComponent<UISprite>();
            comboSpr[2] = tr.Find("Attack/ComboD").GetComponent<UISprite>();
            comboCooltimeSpr[0] = tr.Find("Attack/ComboA/Cooltime").GetComponent<UISprite>();
            comboCooltimeSpr[1] = tr.Find("Attack/ComboS/Cooltime").GetComponent<UISprite>();
            comboCooltimeSpr[2] = tr.Find("Attack/ComboD/Cooltime").GetComponent<UISprite>();
        }


        /// <summary>
        /// The active flag chooses the lit or the dimmed sprite set. The same ratio is applied to
        /// all three cooldown overlays, so they always show the same fill.
        /// </summary>
        public void RenewCombo(bool active, float ratio)
        {
            // 주의 : 5:5 모드와 함께 사용하지 말것. 5:5에서 Combo가 활성화되면 오잡질임
            if(active == true)
            {
                comboSpr[0].spriteName = Globals.Word.COMBO_A_SPRITENAME;
                comboSpr[1].spriteName = Globals.Word.COMBO_S_SPRITENAME;
                comboSpr[2].spriteName = Globals.Word.COMBO_D_SPRITENAME;
            }
            else
            {
                comboSpr[0].spriteName = Globals.Word.COMBO_A_SPRITENAME_OFF;
                comboSpr[1].spriteName = Globals.Word.COMBO_S_SPRITENAME_OFF;
                comboSpr[2].spriteName = Globals.Word.COMBO_D_SPRITENAME_OFF;
            }

            for(int i=0;i<3;i++)
            {
                comboCooltimeSpr[i].fillAmount = ratio;
            }
        }

        /// <summary>
        /// Fills only card 0 and skill buttons 0 and 1. Each icon comes from the Icon string of the
        /// skill's level-1 data, parsed with int.Parse, which throws FormatException if the string
        /// is not an integer.
        /// </summary>
        public void Reset(Hero h)
        {
            heroHelper[0].Invalidate(h);

            for (int i = 0; i < 2; i++)
            {
                skillHelper[i].Invalidate(int.Parse(SkillDataManager.Instance.GetSkill((int)(i == 0 ? h.Data.firstSkill : h.Data.secondSkill), 1).Icon), (int)(i == 0 ? h.Data.firstSkill : h.Data.secondSkill), i);
            }
        }

        /// <summary>
        /// Shows only the main hero. Card 0 is forced to be the main one: mainIndex becomes 0 and
        /// the card's index name becomes "0". Cards 1 to 4 are hidden.
        /// </summary>
        public void OpenWorldReset()
        {
            PlayerController mainHero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
            Hero h = mainHero.hero;

            for (int i = 0; i < 5; i++)
            {
                if(i == 0)
                {
                    heroHelper[i].cachedObj.SetActive(true);

                    BattleUIManager.Instance.battleWindow.mainIndex = 0;

                    heroHelper[i].indexTran.gameObject.name = "0";

                    heroHelper[i].Invalidate(h);

                    for (int j = 0; j < 2; j++)
                    {
                        // The button written is slot j of card 0. The value passed as the third
                        // argument is k, built from the main hero's player index; a player index
                        // of 2 gives 4 and 5.
                        int k = mainHero.GetPlayerIndex() * 2 + j;
                        skillHelper[j].Invalidate(int.Parse(SkillDataManager.Instance.GetSkill((int)(j == 0 ? h.Data.firstSkill : h.Data.secondSkill), 1).Icon), (int)(j == 0 ? h.Data.firstSkill : h.Data.secondSkill), k);
                    }
                }
                else
                {
                    heroHelper[i].cachedObj.SetActive(false);
                }
            }

            // The grid is moved to the position from Extensions before it is repositioned, the
            // same as in Reset.
            heroGrid.transform.localPosition = Extensions.HeroGridLocalPosition;
            heroGrid.enabled = true;
            heroGrid.Reposition();

            // No pet button is shown in this mode.
            petHelper.gameObject.SetActive(false);
        }

        public void Reset()
        {
            // Open world returns here and relies on OpenWorldReset instead.
            if(Extensions.InGameType == E_InGameType.OpenWorld) { return; }

            // This is the packed numbering of shown heroes. Empty positions do not advance it.
            int index = 0;
            for (int i = 0; i < 5; i++)
            {
                Hero h = Extensions.GetIngameHero(i);
                if (h == null)
                {
                    heroHelper[i].cachedObj.SetActive(false);
                }
                else
                {
                    if(Extensions.InGameType == E_InGameType.OpenWorld)
                    {
                        // 오픈월드 영웅은 본인것만 표시
                        if(h.isNetworkMine == false) { continue; }
                    }
                    heroHelper[i].cachedObj.SetActive(true);

                    // In Siege, only a locally owned hero (isNetworkMine) can become the main one,
                    // so mainIndex stays at -1 until such a hero shows up. Every other mode takes
                    // the first hero shown.
                    if (Extensions.InGameType == E_InGameType.Siege)
                    {
                        if (BattleUIManager.Instance.battleWindow.mainIndex == -1 && h.isNetworkMine == true)
                        {
                            // 트윈중에 이걸로 넘어오는 경우가 있음
                            BattleUIManager.Instance.battleWindow.mainIndex = index;
                        }
                    }
                    else
                    {
                        if (BattleUIManager.Instance.battleWindow.mainIndex == -1)
                        {
                            // 트윈중에 이걸로 넘어오는 경우가 있음
                            BattleUIManager.Instance.battleWindow.mainIndex = index;
                        }

                    }
                    // The card's name uses the packed index, but the skill slots below use the
                    // array position. With position 1 empty, the hero at position 2 is named "1"
                    // but fills skills 4 and 5.
                    heroHelper[i].indexTran.gameObject.name = index.ToString();

                    heroHelper[i].Invalidate(h);
                    index++;
                    
                    for (int j = 0; j < 2; j++)
                    {
                        int k = i * 2 + j;
                        skillHelper[k].Invalidate(int.Parse(SkillDataManager.Instance.GetSkill((int)(j == 0 ? h.Data.firstSkill : h.Data.secondSkill ),1).Icon), (int)(j == 0 ? h.Data.firstSkill : h.Data.secondSkill), k);
                    }
                }
            }

            heroGrid.transform.localPosition = Extensions.HeroGridLocalPosition;
            heroGrid.enabled = true;
            heroGrid.Reposition();

            // With a pet, the button gets the pet's data index, its active skill and
            // Globals.PET_SKILL_INDEX. Without one, the button is hidden.
            Pet pet = Extensions.GetIngamePet();
            if (pet != null)
            {
                petHelper.gameObject.SetActive(true);
                petHelper.Invalidate(pet.Data.index, (int)pet.Data.activeSkill, Globals.PET_SKILL_INDEX);
            }
            else
            {
                petHelper.gameObject.SetActive(false);
            }

            // Repaints the auto and attack buttons so they match the current global auto flag.
            Invalidate_OpenWorld();
        }

        public void AttackButtonClick()
        {
            PlayerController mainHero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
            // Search mode 0 is used here. TabButtonClick passes 1.
            mainHero.playerAi.SearchTargetInOpenWorld(0);

            // The flash runs only when auto is off, because in auto mode Invalidate_OpenWorld
            // keeps the On sprite lit.
            PlayOpenWorldAttack();

            // 오픈월드 오토이동 정지
            if ( NonCreateSingleton<MultiManager>.Instance.openworldAutoMove != OpenWorldAutoMovePoint.None )
            {
                SceneManager.Instance.StopOpenworldNPC();
            }
            if (mainHero.onAutoMove)
            {
                mainHero.StopAutoMove();
            }
        }

        public void AutoButtonClick()
        {
            // Sets a 0.5 second debounce. A toggle at time 10.0 blocks further toggles until after
            // 10.5.
            if(Time.time > openWorldAutoButtonTimer)
            {
                openWorldAutoButtonTimer = Time.time + 0.5f;
                Globals.onOpenWorldAuto = !Globals.onOpenWorldAuto;

                Invalidate_OpenWorld();

                // Turning auto on also attacks at once, which already stops movement. The stops
                // below also cover turning auto off.
                if(Globals.onOpenWorldAuto)
                {
                    AttackButtonClick();
                }
                PlayerController mainCont = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
                // 오픈월드 오토이동 정지
                if (NonCreateSingleton<MultiManager>.Instance.openworldAutoMove != OpenWorldAutoMovePoint.None)
                {
                    SceneManager.Instance.StopOpenworldNPC();
                }
                if (mainCont.onAutoMove)
                {
                    mainCont.StopAutoMove();
                }
            }
        }

        public void TabButtonClick()
        {
            PlayerController mainHero = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();

            mainHero.playerAi.SearchTargetInOpenWorld(1);
        }

        public void ComboAButtonClick()
        {
            ComboManager.Instance.InputCombo(1);
        }

        public void ComboSButtonClick()
        {
            ComboManager.Instance.InputCombo(2);
        }

        public void ComboDButtonClick()
        {
            ComboManager.Instance.InputCombo(3);
        }

        /// <summary>
        /// On shows the lit sprite, a two-tone label gradient and a steady attack highlight. Off
        /// shows the dim sprite, a single flat color and no highlight.
        /// </summary>
        public void Invalidate_OpenWorld()
        {
            if(Globals.onOpenWorldAuto)
            {
                openWorldAutoBtnSpr.spriteName = BUTTON_ON_SPRITENAME;
                openWorldAutoBtnLab.gradientTop = AUTO_BUTTON_COLOR_GRADATION_UP;
                openWorldAutoBtnLab.gradientBottom = AUTO_BUTTON_COLOR_GRADATION_DOWN;

                openWorldAttackSpr.enabled = true;
            }
            else
            {
                openWorldAutoBtnSpr.spriteName = BUTTON_OFF_SPRITENAME;
                openWorldAutoBtnLab.gradientTop = AUTO_BUTTON_COLOR_OFF;
                openWorldAutoBtnLab.gradientBottom = AUTO_BUTTON_COLOR_OFF;

                openWorldAttackSpr.enabled = false;
            }
        }




        private void PlayOpenWorldAttack()
        {
            if(Globals.onOpenWorldAuto==true)
            {
                return;
            }
            else
            {
                StartCoroutine(C_PlayOpenWorldAttack());
            }
        }

        /// <summary>
        /// Lights the attack highlight for 0.2 seconds and then turns it off.
        /// </summary>
        private IEnumerator C_PlayOpenWorldAttack()
        {
            openWorldAttackSpr.enabled = true;
            yield return new WaitForSeconds(0.2f);
            openWorldAttackSpr.enabled = false;
            yield break;
        }
    }
}
