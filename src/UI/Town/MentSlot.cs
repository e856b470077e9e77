/*
 * Shows short speech bubbles over the team's heroes. Every five seconds, one in-use slot is picked
 * at random and shows a localized line for one of its hero's two skills while the hero plays its
 * clear animation; all bubbles hide a second later. Init binds the three children named 0, 1 and
 * 2, and RenewTeam marks which slots have a team hero, positions their bubbles at the HUD anchors
 * and restarts the timer.
 */
using System.Collections;
using UnityEngine;

namespace UI.Town
{
    public class MentSlot : MonoBehaviour
    {
        readonly float MENT_SHOW_INTERVAL = 5f;

        float mentTimer;

        MentHelper[] mentHelper = new MentHelper[3];

        bool init;

        int onCount;

        class MentHelper
        {
            public GameObject cachedObj;

            UILabel mentLab;

            public bool isUse { get; set; }

            public HeroInfoData hero { get; set; }

            public int index;

            public void Init(Transform t)
            {
                cachedObj = t.gameObject;
                mentLab = t.Find("Label").GetComponent<UILabel>();
            }

            public void ShowMent()
            {
                if (NonCreateSingleton<HeroManager>.Instance.playerList[index] == null)
                    return;

                int ment = Random.Range(0, 2);

                // Picks the first or second skill line with equal chance. The localization key is
                // the chosen value plus 7100.
                string mentStr = LocalizationData.Instance.GetString((ment == 0 ? hero.mentFirstSkill : hero.mentSecondSkill) + 7100);

                mentLab.text = mentStr;
                cachedObj.SetActive(true);

                if (!NonCreateSingleton<HeroManager>.Instance.playerList[index].animCont.IsClearAni())
                {
                    NonCreateSingleton<HeroManager>.Instance.playerList[index].animCont.PlayAnimation_Clear(false, true);
                }
            }

            public void HideMent()
            {
                cachedObj.SetActive(false);
            }
        }

        public void Init()
        {
            if (init)
                return;

            init = true;

            Transform trans = transform;
            for (int i = 0; i < 3; i++)
            {
                mentHelper[i] = new MentHelper();
                mentHelper[i].Init(trans.Find(i.ToString()));
            }
        }

        public void SetActive(bool active)
        {
            if (!init)
                Init();

            // Bubbles are hidden before the slot is deactivated.
            if (!active)
            {
                HideMent();
            }

            gameObject.SetActive(active);
        }

        void Start()
        {
            StartCoroutine(C_Start());
        }

        IEnumerator C_Start()
        {
            // RenewTeam first runs two frames after Start.
            yield return null;
            yield return null;

            Init();

            RenewTeam();
        }

        public void RenewTeam()
        {
            if (!init)
                return;

            HideMent();

            mentTimer = Time.time + MENT_SHOW_INTERVAL;

            onCount = 0;
            TeamInfo team = GameDataManager.Instance.userInfo.GetTeamInfo();
            for (int i = 0; i < 3; i++)
            {
                if (team.GetHero(i) != null)
                {
                    mentHelper[i].isUse = true;
                    Vector3 anchorPosition;
                    Camera cam = CameraManager.Instance.cachedCam;
                    // playerList is indexed by onCount, not i. A team with heroes in slots 0 and 2
                    // maps slot 2 to playerList[1].
                    anchorPosition = cam.WorldToScreenPoint(NonCreateSingleton<HeroManager>.Instance.playerList[onCount].GetAnchor(AnchorPivot.HUD).position);

                    mentHelper[i].hero = NonCreateSingleton<HeroManager>.Instance.playerList[onCount].hero.Data;
                    mentHelper[i].index = onCount;

                    HUDManager.instance.ChangeResolvedPosForName(ref anchorPosition);
                    mentHelper[i].cachedObj.transform.localPosition = anchorPosition;

                    onCount++;
                }
                else
                {
                    mentHelper[i].isUse = false;
                }
            }
        }

        void HideMent()
        {
            for (int i = 0; i < 3; i++)
            {
                mentHelper[i].HideMent();
            }
        }

        void Update()
        {
            if (init && onCount > 0 && Time.time > mentTimer)
            {
                mentTimer = Time.time + MENT_SHOW_INTERVAL;

                // The draw counts only used slots, and each unused slot shifts it by one. With
                // slot 0 empty, a draw of 0 becomes 1 at i=0 and matches slot 1.
                int desIndex = Random.Range(0, onCount);

                for (int i = 0; i < 3; i++)
                {
                    if (mentHelper[i].isUse == false)
                        desIndex++;
                    else if (i == desIndex)
                    {
                        mentHelper[i].ShowMent();
                        break;
                    }
                }

                // One second later every bubble hides, not just the one shown.
                StartCoroutine(HideMentCoroutine());
            }
        }

        IEnumerator HideMentCoroutine()
        {
            yield return new WaitForSeconds(1f);
            HideMent();
        }
    }
}
