/*
 * Drives the friend-summon button in the battle UI's bottom bar. Init caches its icon, cooldown
 * sprite and cooldown label. Reset shows the button only when the in-game type is None and
 * GameManager holds friend data, and InvalidateTutorial shows a fixed icon instead. A click works
 * only in the Battle stage state with friend data present: it creates the friend at the main hero,
 * marks the friend as used and starts a coroutine. That coroutine fills the cooldown overlay over
 * FRIEND_DURATION seconds and then hides the button. Reset and the click both do nothing during
 * the Adventure_Mode_2 tutorial part.
 */
using System.Collections;
using UnityEngine;

namespace UI.InGame
{
    public class BattleFriendSlot : MonoBehaviour
    {
        GameObject cachedObj;
        UITexture iconTex;
        UISprite cooltimeSpr;
        UILabel cooltimeLab;
        
        public void Init()
        {
            Transform tr = transform;

            cachedObj = tr.Find("Bottom/Friend").gameObject;
            iconTex = tr.Find("Bottom/Friend/Icon").GetComponent<UITexture>();
            cooltimeSpr = tr.Find("Bottom/Friend/CoolTimeSpr").GetComponent<UISprite>();
            cooltimeLab = tr.Find("Bottom/Friend/CoolTimeLab").GetComponent<UILabel>();
        }

        public void InvalidateTutorial()
        {
            iconTex.ItemIcon(10014);
            cooltimeSpr.fillAmount = 0;
            cooltimeSpr.enabled = false;
            cooltimeLab.enabled = false;

            cachedObj.SetActive(true);
        }

        /// <summary>
        /// 친구 버튼 리셋
        /// </summary>
        public void Reset()
        {
            // During that tutorial part, the button keeps whatever InvalidateTutorial set up.
            if (true == Globals.isUITutorial && UITutorialPart.Adventure_Mode_2 == Globals.curTutorialPart)
            {
                return;
            }

            E_InGameType inGameType = Extensions.InGameType;
            if (inGameType == E_InGameType.None && NonCreateSingleton<GameManager>.Instance.friendData != null)
            {
                iconTex.ItemIcon(NonCreateSingleton<GameManager>.Instance.friendData.heroId);
                cooltimeSpr.fillAmount = 0;
                cooltimeSpr.enabled = false;
                // The label is given the full duration, truncated to whole seconds, but it stays
                // hidden until a click starts the countdown.
                cooltimeLab.text = ((int)Globals.FRIEND_DURATION).ToString();
                cooltimeLab.enabled = false;

                cachedObj.SetActive(true);
            }
            else
            {
                cachedObj.SetActive(false);
            }
        }

        public void FriendButtonClick()
        {
            if (true == Globals.isUITutorial && UITutorialPart.Adventure_Mode_2 == Globals.curTutorialPart)
            {
                return;
            }

            if (SceneManager.Instance.stageState != StageState.Battle || NonCreateSingleton<GameManager>.Instance.friendData == null)
            {
                return;
            }

            NonCreateSingleton<HeroManager>.Instance.CreateFriend(NonCreateSingleton<HeroManager>.Instance.GetMainHeroTran(true, true), Globals.FRIEND_DURATION, 3, false);
            NonCreateSingleton<GameManager>.Instance.UseFriend();

            StartCoroutine(C_FriendButtonClick());
        }

        IEnumerator C_FriendButtonClick()
        {
            cooltimeSpr.enabled = true;
            cooltimeLab.enabled = true;

            // The reciprocal is worked out once, so each frame's fill is a multiply. With a
            // duration of 10 it is 0.1, and a timer of 2.5 gives a fill of 0.25.
            float timer = 0, invDuration = 1 / Globals.FRIEND_DURATION;

            while (timer < Globals.FRIEND_DURATION)
            {
                // The first yield comes before any update, so the overlay first changes one frame
                // after the click.
                yield return null;

                timer += Time.deltaTime;
                cooltimeSpr.fillAmount = timer * invDuration;
                // Rounds the remaining time up to whole seconds. With a duration of 10, a timer of
                // 2.3 leaves 7.7, which is cast to 7 and then shown as 8. Once the timer has just
                // passed the duration, the cast gives 0, so the label shows 1.
                cooltimeLab.text = ((int)(Globals.FRIEND_DURATION - timer) + 1).ToString();
            }

            // The button stays hidden until the next Reset shows it again.
            cachedObj.SetActive(false);
        }
    }
}
