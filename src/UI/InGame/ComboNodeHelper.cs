using System.Collections;
using UnityEngine;

namespace UI.InGame
{
    /// <summary>
    /// One input button of the combo minigame with its mask, press mark and light effects.
    /// </summary>
    public class ComboNodeHelper : MonoBehaviour
    {
        private const float GOOD_MARK_DURATION = .2f;
        private const float LIGHT_DURATION = .2f;
        
        /// <summary>
        /// 콤보 입력 타입
        /// </summary>
        public ComboNodeType comboNodeType;
        
        /// <summary>
        /// 마우스 누를때의 표시 오브젝트
        /// </summary>
        private GameObject goodMarkObj;
        private TweenPosition goodMarkTween;
        /// <summary>
        /// 콤보 입력 성공시 어두운 오브젝트 위에 빛나는 오브젝트
        /// </summary>
        private GameObject lightObj;
        private TweenColor lightTween;
        /// <summary>
        /// 해당 콤보 입력 받을시의 가림막
        /// </summary>
        private UISprite maskSpr;
        
        private IEnumerator markIenum;
        private IEnumerator lightIenum;


        public void Init()
        {
            Transform thisTransform = transform;
            goodMarkObj = thisTransform.Find("Good").gameObject;
            goodMarkTween = goodMarkObj.GetComponent<TweenPosition>();
            lightObj = thisTransform.Find("Light").gameObject;
            lightTween = lightObj.GetComponent<TweenColor>();
            maskSpr = thisTransform.Find("Mask").GetComponent<UISprite>();

            // Starts hidden so nothing shows before the first combo.
            Reset();
        }

        /// <summary>
        /// 모든 가림막, 좋음 표시, 빛나는 효과를 없앰
        /// </summary>
        public void Reset()
        {
            goodMarkObj.SetActive(false);
            lightObj.SetActive(false);
            maskSpr.enabled = false;

            if(markIenum != null)
                StopCoroutine(markIenum);
            if (lightIenum != null)
                StopCoroutine(lightIenum);
        }

        /// <summary>
        /// 문제 파악용 가림막
        /// </summary>
        public void SetActiveMask(bool active)
        {
            maskSpr.enabled = active;
        }

        /// <summary>
        /// 콤보 예시를 보여줄때 쓰이는 함수
        /// </summary>
        public void PlayLight()
        {
            lightObj.SetActive(true);
            lightTween.ResetToBeginning();
            lightTween.PlayForward();

            lightIenum = LightCoroutine();
            StartCoroutine(lightIenum);
        }

        /// <summary>
        /// 위의 빛 효과 돌려주는 코루틴
        /// </summary>
        private IEnumerator LightCoroutine()
        {
            // Lights play only during the combo example, while time runs at COMBO_INPUT_TIME_SCALE,
            // so the wait is scaled to last LIGHT_DURATION real seconds.
            yield return new WaitForSeconds(LIGHT_DURATION * ComboWindow.COMBO_INPUT_TIME_SCALE);
            lightObj.SetActive(false);
        }

        /// <summary>
        /// 버튼 눌렀을 시의 효과 함수
        /// </summary>
        public void PlayGoodMark()
        {
            goodMarkObj.SetActive(true);
            goodMarkTween.ResetToBeginning();
            goodMarkTween.PlayForward();

            markIenum = GoodMarkCoroutine();
            StartCoroutine(markIenum);
        }

        /// <summary>
        /// 버튼 눌렀을 시의 효과 코루틴
        /// </summary>
        private IEnumerator GoodMarkCoroutine()
        {
            yield return null;
            goodMarkObj.SetActive(false);
        }

        /// <summary>
        /// 노드 버튼 클릭시 쓰임
        /// </summary>
        public void ComboNodeButtonClick()
        {
        }
    }
}
