/*
 * Plays the battle intro. A Ready label and then a Start label each slide in from the left to the
 * centre, hold, and slide out to the right, with a sound at the start of each. The slot hides
 * itself at the end. Each slide lasts 0.2 seconds, so the sequence takes about 2.5 seconds: 0.2 +
 * 0.5 + 0.2 + 0.7 + 0.2 + 0.5 + 0.2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//-----------------------------------------------
//<<<<<<<< 전투 시작 슬롯
//-----------------------------------------------
namespace UI.InGame
{
    public class BattleStartSlot : MonoBehaviour
    {
        GameObject cachedObj;
        Transform readyTran, startTran;

        /// <summary>
        /// Positions are local to the slot; at START_VEC or END_VECT a label sits 1000 units off
        /// centre.
        /// </summary>
        readonly Vector3 START_VEC = new Vector3(-1000f, 0f, 0f);
        readonly Vector3 CENTER_VEC = new Vector3(0f, 0f, 0f);
        readonly Vector3 END_VECT = new Vector3(1000f, 0f, 0f);

        public void Init()
        {
            Transform tran = transform;
            cachedObj = gameObject;

            readyTran = tran.Find("Ready");
            startTran = tran.Find("Start");
        }

        public void Reset() { }

        public void PlayStart()
        {
            StartCoroutine(C_PlayStart());
        }

        public void SetActive(bool active)
        {
            cachedObj.SetActive(active);
        }

        IEnumerator C_PlayStart()
        {
            cachedObj.SetActive(true);

            float timer = 0f;
            float duration = 0.2f;
            // timer is normalised: invDuration of 5 makes it reach 1 after 0.2 seconds.
            float invDuration = 1f / duration;
            float offset = 0f;

            SoundManager.Instance.PlayDelaySound("Sound_Ready", 0f);
            while (timer < 1f)
            {
                // Yielding before each step means the last step can push timer past 1 before the
                // loop ends.
                yield return null;
                timer += Time.deltaTime * invDuration;
                // Ease-out on entry and ease-in on exit, so each label slows into the centre and
                // speeds away from it.
                offset = CurveManager.Instance.easeOutSine.Evaluate(timer);
                readyTran.localPosition = Vector3.Lerp(START_VEC, CENTER_VEC, offset);
            }

            yield return new WaitForSeconds(0.5f);

            timer = 0f;
            while (timer < 1f)
            {
                yield return null;
                timer += Time.deltaTime * invDuration;
                offset = CurveManager.Instance.easeInSine.Evaluate(timer);
                readyTran.localPosition = Vector3.Lerp(CENTER_VEC, END_VECT, offset);
            }

            yield return new WaitForSeconds(0.7f);

            timer = 0f;
            SoundManager.Instance.PlayDelaySound("Sound_Start", 0f);
            while (timer < 1f)
            {
                yield return null;
                timer += Time.deltaTime * invDuration;
                offset = CurveManager.Instance.easeOutSine.Evaluate(timer);
                startTran.localPosition = Vector3.Lerp(START_VEC, CENTER_VEC, offset);
            }

            yield return new WaitForSeconds(0.5f);

            timer = 0f;
            while (timer < 1f)
            {
                yield return null;
                timer += Time.deltaTime * invDuration;
                offset = CurveManager.Instance.easeInSine.Evaluate(timer);
                startTran.localPosition = Vector3.Lerp(CENTER_VEC, END_VECT, offset);
            }

            // Both labels are left at END_VECT when the slot hides.
            cachedObj.SetActive(false);
        }
    }
}
