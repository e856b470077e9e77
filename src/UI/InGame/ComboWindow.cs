/*
 * Runs a stage-only combo input minigame and the buff it awards. StartCombo slows time, builds a
 * node list sized by the monster wave and starts ComboInputCoroutine. That coroutine lights each
 * node as an example, then opens an input window measured in real time. ReceiveComboInput walks
 * curComboNodeIndex through the list. A wrong press, an expired pair window or a timeout leads to
 * ComboFailCoroutine, and clearing the last node leads to ComboSuccessCoroutine. Both end in
 * StopCombo, which restores the game speed and resets the nodes, and success also starts a timed
 * buff on living players.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI.InGame
{
    /// <summary>
    /// One step of the combo. It is either a single press of firstType or, when isTwice, presses of
    /// both firstType and secondType in either order within TWICE_INPUT_INTERVAL.
    /// </summary>
    public class ComboNode
    {
        public bool isTwice { get; set; }
        public ComboNodeType firstType { get; set; }
        public ComboNodeType secondType { get; set; }

        public ComboNode(bool twice)
        {
            
        }
    }

    public class ComboWindow : MonoBehaviour
    {
        /// <summary>
        /// 콤보 타입 갯수
        /// </summary>
        public const int COMBO_NODE_TYPE_COUNT = 3;
        /// <summary>
        /// 콤보 입력 시간
        /// </summary>
        private const float COMBO_INPUT_DURATION = 5f;
        /// <summary>
        /// 콤보 입력 중의 타임스케일
        /// </summary>
        public const float COMBO_INPUT_TIME_SCALE = .1f;
        /// <summary>
        /// 첫콤보의 노드 갯수
        /// </summary>
        private const int FIRST_WAVE_COMBO_NODE_COUNT = 3;
        /// <summary>
        /// 콤보 예시 출력시 각 예시에 해당하는 불빛 나오는 시간 간격
        /// </summary>
        public const float COMBO_EXAMPLE_LIGHT_TIME = .4f;
        private const float COMBO_EXAMPLE_LIGHT_INTERVAL = .4f;
        /// <summary>
        /// 콤보 결과 보여주는 시간
        /// </summary>
        private const float COMBO_RESULT_DURATION = .5f;
        /// <summary>
        /// 쌍으로 입력 시도 가능 시간
        /// </summary>
        private const float TWICE_INPUT_INTERVAL = .2f;
        /// <summary>
        /// 콤보 성공시 주는 버프 시작 인덱스
        /// </summary>
        private const int FIRST_COMBO_BUFF_INDEX = 34901;
        /// <summary>
        /// 콤보 버프 갯수
        /// </summary>
        private const int COMBO_BUFF_COUNT = 6;

        private GameObject comboInputObj;
        private ComboNodeHelper[] comboNode = new ComboNodeHelper[COMBO_NODE_TYPE_COUNT];
        private UISliderExtention timerGaugeBar;

        private GameObject comboResultObj;
        private TweenPosition comboResultTween;
        private UILabel comboResultLab;

        private GameObject comboBuffObj;
        private UILabel comboBuffLab;

        /// <summary>
        /// True only from the end of the example until the input window ends or a result starts.
        /// ReceiveComboInput ignores presses at all other times.
        /// </summary>
        private bool itsInputTime;
        private List<ComboNode> comboNodeList = new List<ComboNode>();
        private int curComboNodeIndex;
        /// <summary>
        /// Throws if the list is empty. The index is only advanced while it is below the last
        /// position, so it stays inside the list.
        /// </summary>
        private ComboNode curComboNode { get { return comboNodeList[curComboNodeIndex]; } }
        /// <summary>
        /// Pair state. The first press of a twice node sets isTwiceInput, stores the pressed button
        /// in firstInputType and sets twiceInputTimer as the real-time deadline for the second
        /// press.
        /// </summary>
        private bool isTwiceInput;
        private float twiceInputTimer;
        private ComboNodeType firstInputType;

        public bool onComboInput { get; private set; }

        /// <summary>
        /// pauseComboBuff freezes the buff countdown. onComboSuccese is true while the buff
        /// coroutine runs, and it decides whether pausing touches the buff display.
        /// </summary>
        private bool pauseComboBuff;
        private bool onComboSuccese;

        private GameObject startButtonObj;
        private UISprite startGaugeSpr;

        private IEnumerator successIenum;
        private IEnumerator failIenum;
        private IEnumerator inputIenum;
        private IEnumerator exampleIenum;

        public void Init()
        {
            Transform thisTransform = transform;
            comboInputObj = thisTransform.Find("ComboInput").gameObject;
            for (int i = 0; i < COMBO_NODE_TYPE_COUNT; ++i)
            {
                comboNode[i] = thisTransform.Find(string.Format("ComboInput/Grid/{0}", i)).GetComponent<ComboNodeHelper>();
                comboNode[i].Init();
            }

            timerGaugeBar = thisTransform.Find("ComboInput/Gauge/Bar").GetComponent<UISliderExtention>();

            comboResultObj = thisTransform.Find("ComboInput/Result").gameObject;
            comboResultTween = thisTransform.Find("ComboInput/Result/Label").GetComponent<TweenPosition>();
            comboResultLab = thisTransform.Find("ComboInput/Result/Label").GetComponent<UILabel>();

            comboBuffObj = thisTransform.Find("ComboBuff").gameObject;
            comboBuffLab = thisTransform.Find("ComboBuff/Back/Buff").GetComponent<UILabel>();

            startButtonObj = thisTransform.Find("ComboButton").gameObject;
            startGaugeSpr = thisTransform.Find("ComboButton/Gauge").GetComponent<UISprite>();
            // The start button is shown only when the user has combo enabled.
            startButtonObj.SetActive(GameDataManager.Instance.userInfo.EnableCombo);

            Invalidate();
        }

        public void Invalidate()
        {
            startGaugeSpr.fillAmount = GameDataManager.Instance.userInfo.ComboRatio;
        }

        private void Update()
        {
            if (isTwiceInput)
            {
                // A pair whose second press misses the deadline fails. ComboFailCoroutine clears
                // isTwiceInput before its first yield, so this check starts the fail coroutine
                // only once.
                if (Time.unscaledTime > twiceInputTimer)
                {
                    failIenum = ComboFailCoroutine();
                    StartCoroutine(failIenum);
                }
            }
        }


        /// <summary>
        /// Only changes the buff display while a buff is running. The countdown itself reads
        /// pauseComboBuff every frame.
        /// </summary>
        public void PauseComboBuff(bool pause)
        {
            pauseComboBuff = pause;
            if (onComboSuccese)
                comboBuffObj.SetActive(!pause);
        }


        /// <summary>
        /// 버튼에서 입력받았을 시 입력이 성공했는지 판단하는 함수
        /// </summary>
        /// <param name="cnt">버튼의 종류</param>
        public void ReceiveComboInput(ComboNodeType cnt)
        {
            if (!itsInputTime) return;

            if (!curComboNode.isTwice)
            {
                if (curComboNode.firstType == cnt)
                {
                    comboNode[(int)cnt].PlayGoodMark();

                    // On the last node, a match ends the combo with success; on any earlier node,
                    // the index moves to the next node. For example, with 3 nodes, the match at
                    // index 2 succeeds.
                    if (curComboNodeIndex >= comboNodeList.Count - 1)
                    {
                        successIenum = ComboSuccessCoroutine();
                        StartCoroutine(successIenum);
                    }
                    else
                        ++curComboNodeIndex;
                }
                else
                {
                    failIenum = ComboFailCoroutine();
                    StartCoroutine(failIenum);
                }
            }
            else
            {
                if (isTwiceInput)
                {
                    // Accepts the pair in either order. With firstType A and secondType B, both A
                    // then B and B then A pass, while A then A fails.
                    if ((firstInputType == curComboNode.firstType && cnt == curComboNode.secondType) || (firstInputType == curComboNode.secondType && cnt == curComboNode.firstType))
                    {
                        isTwiceInput = false;
                        comboNode[(int)firstInputType].PlayGoodMark();
                        comboNode[(int)cnt].PlayGoodMark();

                        if (curComboNodeIndex >= comboNodeList.Count - 1)
                        {
                            successIenum = ComboSuccessCoroutine();
                            StartCoroutine(successIenum);
                        }
                        else
                            ++curComboNodeIndex;
                    }
                    else
                    {
                        failIenum = ComboFailCoroutine();
                        StartCoroutine(failIenum);
                    }
                }
                else
                {
                    // The first press of a pair may be either of its types. It opens a window of
                    // TWICE_INPUT_INTERVAL real seconds, measured in unscaled time so the slowed
                    // game does not stretch it.
                    if (cnt == curComboNode.firstType || cnt == curComboNode.secondType)
                    {
                        isTwiceInput = true;
                        twiceInputTimer = Time.unscaledTime + TWICE_INPUT_INTERVAL;
                        firstInputType = cnt;
                    }
                    else
                    {
                        failIenum = ComboFailCoroutine();
                        StartCoroutine(failIenum);
                    }
                }
            }
        }

        /// <summary>
        /// 콤보 입력 시작
        /// </summary>
        public void StartCombo()
        {
            // Combos run only in stage play, and never during an automatic stage repeat.
            if (Extensions.InGameType != E_InGameType.Stage) return;
            if (NonCreateSingleton<GameManager>.Instance.onStageRepeat)
                return;

            Extensions.ChangeTimeScale(COMBO_INPUT_TIME_SCALE, false);
            CreateComboList();
            comboInputObj.SetActive(true);

            inputIenum = ComboInputCoroutine();
            StartCoroutine(inputIenum);
        }

        /// <summary>
        /// 콤보 입력 강제 종료
        /// </summary>
        public void StopCombo()
        {
            // Restores the game speed before resetting. Stopping the example, fail and input
            // coroutines keeps a stopped combo from resuming its lights or its timer.
            GameManager.Instance.RenewGameSpeed(false);
            ResetCombo();
            onComboInput = false;
            comboInputObj.SetActive(false);

            if (exampleIenum != null)
                StopCoroutine(exampleIenum);
            if (failIenum != null)
                StopCoroutine(failIenum);
            if (inputIenum != null)
                StopCoroutine(inputIenum);
        }

        /// <summary>
        /// 콤보 입력을 진행하는 코루틴
        /// </summary>
        private IEnumerator ComboInputCoroutine()
        {
            onComboInput = true;

            exampleIenum = ComboExampleCoroutine();
            yield return StartCoroutine(exampleIenum);

            itsInputTime = true;

            float timer = 0f;
            // Per-second fill rate of the gauge. At 0.2 per unscaled second, the gauge goes from 0
            // to 1 in 5 real seconds, the same span as COMBO_INPUT_DURATION.
            float invDuration = TWICE_INPUT_INTERVAL;

            //잠시 기다리면서 타이머 갱신
            while(timer < 1f)
            {
                yield return null;
                timer += Time.unscaledDeltaTime * invDuration;
                timerGaugeBar.value = timer;
            }

            // Running out of time counts as failure. This coroutine waits on the fail coroutine,
            // which ends in StopCombo.
            itsInputTime = false;
            onComboInput = false;

            failIenum = ComboFailCoroutine();
            yield return StartCoroutine(failIenum);
        }

        /// <summary>
        /// 콤보 입력 전 예시를 보여주는 코루틴
        /// </summary>
        private IEnumerator ComboExampleCoroutine()
        {
            for (int i = 0; i < comboNodeList.Count; ++i)
            {
                ComboNode cn = comboNodeList[i];
                PlayComboLight(cn, true);

                // WaitForSeconds runs on scaled time, so each wait is multiplied by
                // COMBO_INPUT_TIME_SCALE. With time slowed to 0.1, a 0.04 scaled wait lasts 0.4
                // real seconds.
                yield return new WaitForSeconds(COMBO_EXAMPLE_LIGHT_TIME * COMBO_INPUT_TIME_SCALE);
                if (i < comboNodeList.Count - 1)
                    yield return new WaitForSeconds(COMBO_EXAMPLE_LIGHT_INTERVAL * COMBO_INPUT_TIME_SCALE);
            }

            for (int i = 0; i < comboNode.Length; ++i)
                comboNode[i].SetActiveMask(true);

            comboResultLab.text = "[FFBB00]Start!![-]";
            comboResultObj.SetActive(true);
            comboResultTween.ResetToBeginning();
            comboResultTween.PlayForward();

            // This 0.05 scaled wait lasts about half a real second at the slowed speed. During it,
            // Start!! is shown and the masks cover the nodes.
            yield return new WaitForSeconds(.05f);

            for (int i = 0; i < comboNode.Length; ++i)
                comboNode[i].SetActiveMask(false);

            comboResultObj.SetActive(false);
        }

        /// <summary>
        /// 콤보 입력 실패할시 쓰이는 코루틴
        /// </summary>
        private IEnumerator ComboFailCoroutine()
        {
            itsInputTime = false;
            isTwiceInput = false;
            comboResultLab.text = "[FF0000]Fail!![-]";
            comboResultObj.SetActive(true);
            comboResultTween.ResetToBeginning();
            comboResultTween.PlayForward();

            // Still waits on scaled time while the game is slowed, so the result shows for about
            // half a real second, equal to COMBO_RESULT_DURATION, before StopCombo restores speed.
            yield return new WaitForSeconds(.05f);

            StopCombo();
        }

        /// <summary>
        /// 콤보 입력 성공할시 쓰이는 코루틴
        /// </summary>
        private IEnumerator ComboSuccessCoroutine()
        {
            itsInputTime = false;
            isTwiceInput = false;
            comboResultLab.text = "[1DDB16]Success!![-]";
            comboResultObj.SetActive(true);
            comboResultTween.ResetToBeginning();
            comboResultTween.PlayForward();

            // The buff runs as its own coroutine, so it keeps running after StopCombo stops the
            // input coroutines.
            StartComboBuff();

            yield return new WaitForSeconds(.05f);

            StopCombo();
        }

        /// <summary>
        /// 해당 콤보 노드 불빛 효과 켜줌
        /// </summary>
        private void PlayComboLight(ComboNode cn, bool active)
        {
            comboNode[(int)cn.firstType].PlayLight();
            if (cn.isTwice)
                comboNode[(int)cn.secondType].PlayLight();
        }

        /// <summary>
        /// 현재 페이즈에 해당하는 콤보 노드 목록 생성 
        /// </summary>
        private void CreateComboList()
        {
            comboNodeList.Clear();
            // The node count grows with the wave: 3 plus curMonsterWaveIndex. For example, wave
            // index 2 gives 5 nodes, and the constructor argument is true only for the fifth.
            int curComboCount = FIRST_WAVE_COMBO_NODE_COUNT + SceneManager.Instance.curMonsterWaveIndex;

            for (int i = 0; i < curComboCount; ++i)
            {
                ComboNode cn = new ComboNode(i == (curComboCount - 1));

                comboNodeList.Add(cn);
            }
        }

        /// <summary>
        /// 콤보 초기화
        /// </summary>
        private void ResetCombo()
        {
            itsInputTime = false;
            isTwiceInput = false;
            timerGaugeBar.value = 0f;
            for (int i = 0; i < comboNode.Length; ++i)
                comboNode[i].Reset();
            curComboNodeIndex = 0;
            comboResultObj.SetActive(false);
        }

        /// <summary>
        /// 콤보 버프 효과 코루틴
        /// </summary>
        private void StartComboBuff()
        {
            StartCoroutine(ComboBuffCoroutine());
        }

        private IEnumerator ComboBuffCoroutine()
        {
            onComboSuccese = true;

            // Integer Random.Range excludes its upper bound, so rand is 0 to 5 and the skill index
            // is 34901 to 34906, fetched at level 1.
            int rand = UnityEngine.Random.Range(0, COMBO_BUFF_COUNT);
            AssistSkillInfo asi = SkillDataManager.Instance.GetSkill(FIRST_COMBO_BUFF_INDEX + rand, 1) as AssistSkillInfo;

            PlayerController main = NonCreateSingleton<HeroManager>.Instance.GetMainHeroCont();
            // Every living player receives the buff, applied with the main hero's status as its
            // source. Null or dead entries are skipped.
            for (int i = 0; i < NonCreateSingleton<HeroManager>.Instance.playerList.Count; ++i)
            {
                PlayerController player = NonCreateSingleton<HeroManager>.Instance.playerList[i];
                if (player == null || player.IsDie)
                    continue;

                player.ApplyBuff(main.GetStatus(), asi);
            }

            comboBuffObj.SetActive(true);

            //잠시 기다리면서 타이머 갱신
            float timer = asi.buffDuration;
            // Counts down with scaled Time.deltaTime, which runs after StopCombo has restored the
            // speed, and stands still while paused. Each frame, the label is rewritten from the
            // skill's localized format with the remaining seconds.
            while(timer > 0f)
            {
                yield return null;
                if (!pauseComboBuff)
                    timer -= Time.deltaTime;
                comboBuffLab.text = string.Format(LocalizationData.Instance.GetWord(asi.index), timer);
            }

            comboBuffObj.SetActive(false);
            onComboSuccese = false;
        }

        /// <summary>
        /// 콤보 시작 버튼을 누를시 쓰이는 부분
        /// </summary>
        public void ComboStartButtonClick()
        {
            // Only spends the combo through UseCombo. This method does not call StartCombo.
            GameDataManager.Instance.userInfo.UseCombo();
        }
    }
}
