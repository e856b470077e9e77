/*
 * Shows up to four elite boss cards in the battle HUD. Insert, remove and renew calls change a
 * list of EliteBossInfo records matched by the index passed in. Each call then redraws all four
 * cards from the list in insertion order and hides any card past the end of the list. Reset
 * empties the list and puts every card back into a hidden, full-gauge state.
 */
using System.Collections.Generic;
using UnityEngine;
using UI.InGame;
using Script.Data.Enum;

namespace UI.InGame
{
    public class BattleEliteBossSlot : MonoBehaviour
    {
        EliteBossHelper[] eliteBossHelper = new EliteBossHelper[4];

        /// <summary>
        /// Records stay in the list after a boss dies, because RemoveEliteBoss only marks them.
        /// Card positions therefore never shift.
        /// </summary>
        List<EliteBossInfo> eliteBossList = new List<EliteBossInfo>();

        public void Init()
        {
            Transform t = transform;

            for (int i = 0; i < 4; i++)
            {
                eliteBossHelper[i] = new EliteBossHelper();
                eliteBossHelper[i].Init(t.Find(string.Format("Grid/{0}", i)));
            }
        }

        public void Reset()
        {
            eliteBossList.Clear();

            for (int i=0;i<4;i++)
            {
                eliteBossHelper[i].Reset();
            }
        }

        public void InsertEliteBoss(int index, string name, E_ElementType element, int id)
        {
            EliteBossInfo eliteBossInfo = new EliteBossInfo(index, name, element, id);
            // Adding the same index twice creates two records. Only the first four records are
            // drawn, so a fifth one is stored but never shown.
            eliteBossList.Add(eliteBossInfo);

            Invalidate();
        }

        public void RemoveEliteBoss(int index)
        {
            // Every record with a matching index is changed. An unknown index changes nothing, but
            // the cards are still redrawn.
            for (int i=0;i<eliteBossList.Count;i++)
            {
                if (eliteBossList[i].index == index)
                {
                    eliteBossList[i].isDie = true;
                }
            }

            Invalidate();
        }

        public void RenewEliteBoss(int index, float ratio)
        {
            for (int i = 0; i < eliteBossList.Count; i++)
            {
                if (eliteBossList[i].index == index)
                {
                    eliteBossList[i].hpRatio = ratio;
                }
            }

            Invalidate();
        }

        void Invalidate()
        {
            for(int i=0;i<4;i++)
            {
                if (eliteBossList.Count > i)
                {
                    eliteBossHelper[i].Invalidate(true, eliteBossList[i]);
                }
                else
                {
                    eliteBossHelper[i].Invalidate(false);
                }

            }
        }

        class EliteBossHelper
        {
            GameObject cachedObj;

            UISprite gaugeSpr;
            UILabel nameLab;
            UISprite dieSpr;
            UITexture iconTex;
            UISprite elementSpr;

            /// <summary>
            /// Makes the icon and element setup run once per card between Resets, since a card's
            /// record keeps its place in the list.
            /// </summary>
            bool init;

            public void Init(Transform t)
            {
                cachedObj = t.gameObject;

                gaugeSpr = t.Find("Back_Gauge/Gauge").GetComponent<UISprite>();
                nameLab = t.Find("Back_Name/Name").GetComponent<UILabel>();
                dieSpr = t.Find("Icon/Die").GetComponent<UISprite>();

                iconTex = t.Find("Icon").GetComponent<UITexture>();
                elementSpr = t.Find("Icon/Element").GetComponent<UISprite>();
            }

            public void Reset()
            {
                gaugeSpr.fillAmount = 1f;
                cachedObj.SetActive(false);
                dieSpr.enabled = false;

                // Clearing init makes the next Invalidate load the icon again for whichever boss
                // takes this card next.
                init = false;
            }

            public void Invalidate(bool active, EliteBossInfo ebi = null)
            {
                if (active)
                {
                    if (init == false)
                    {
                        init = true;

                        iconTex.ItemIcon(ebi.id);
                        // The element sprite comes from the monster data for the id, not from the
                        // element stored in the record.
                        elementSpr.spriteName = Globals.GetElementSpriteName(MonsterDataHelper.Instance.monsterDic[ebi.id].elementType);
                        
                        cachedObj.SetActive(true);
                    }


                    // In Story games a dead boss's card is hidden. In other game types it stays
                    // visible with the Die marker on.
                    if (GameManager.Instance.GameType == E_GameType.Story && ebi.isDie)
                    {
                        cachedObj.SetActive(false);
                    }

                    // The gauge, name and death marker are refreshed on every call, even when the
                    // card is hidden.
                    gaugeSpr.fillAmount = ebi.hpRatio;
                    nameLab.text = ebi.name;
                    dieSpr.enabled = ebi.isDie;
                }
                else
                {
                    cachedObj.SetActive(false);
                }
            }
        }

        class EliteBossInfo
        {
            public EliteBossInfo(int index, string name, E_ElementType element, int id)
            {
                this.index = index;
                this.name = name;
                this.element = element;
                this.id = id;

                hpRatio = 1f;
                isDie = false;
            }

            public int index { get; set; }
            public float hpRatio { get; set; }
            public string name { get; set; }
            public E_ElementType element { get; set; }
            public bool isDie { get; set; }
            public int id { get; set; }
        }
    }
}
