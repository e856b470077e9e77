/*
 * Places the tutorial rabbit at one of fifteen preset spots, restarts the typewriter effect on its
 * speech label with a localized line, and plays one of six named animation clips. For Hello, Happy
 * and Angry, PlayAnimation sets a deadline from the clip's length. Update then puts the rabbit
 * back to Idle once that time has passed.
 */
using UnityEngine;

public class TutorialRabbitController : MonoBehaviour
{
    private GameObject cachedObj;
    private Transform cachedTran;
    private Animation cachedAnim;

    private UILabel mentLab;

    /// <summary>
    /// There are 5 columns at x from -480 to 480 in steps of 240, and 3 rows at y -120, -230 and
    /// -340. ShowRabbit reads this array with a 1-based index, so posIndex 1 is top-left and 15 is
    /// bottom-right.
    /// </summary>
    private static Vector3[] RABBIT_POS = {
        new Vector3(-480f, -120f, -200f),
        new Vector3(-240f, -120f, -200f),
        new Vector3(0f, -120f, -200f),
        new Vector3(240f, -120f, -200f),
        new Vector3(480f, -120f, -200f),
        new Vector3(-480f, -230f, -200f),
        new Vector3(-240f, -230f, -200f),
        new Vector3(0f, -230f, -200f),
        new Vector3(240f, -230f, -200f),
        new Vector3(480f, -230f, -200f),
        new Vector3(-480f, -340f, -200f),
        new Vector3(-240f, -340f, -200f),
        new Vector3(0f, -340f, -200f),
        new Vector3(240f, -340f, -200f),
        new Vector3(480f, -340f, -200f),
    };

    /// <summary>
    /// Index 0 must stay Idle because Update falls back to it. PlayAnimation indexes this array
    /// directly, so animIndex must be 0 to 5.
    /// </summary>
    private static string[] RABBIT_ANIM_NAME = {
        "Idle",
        "Hello",
        "Happy",
        "Waiting",
        "Angry",
        "Sleep",
    };

    private TypewriterEffect labelEffect;

    private bool isAnimating;
    private float animTimer;

    public void Init()
    {
        // 캐싱 모음
        cachedObj = gameObject;
        cachedTran = transform;
        cachedAnim = cachedTran.Find("Rabbit").GetComponent<Animation>();

        mentLab = cachedTran.Find("Talk/Label").GetComponent<UILabel>();
        labelEffect = mentLab.GetComponent<TypewriterEffect>();
    }

    private void Update()
    {
        // 혼자 날뛰는 토끼 진정시키기
        if (isAnimating)
        {
            // Both this check and the deadline use Time.time. For example, a 1.5 s Hello clip
            // started at t=10 goes back to Idle on the first frame after t=11.5.
            if (Time.time > animTimer)
            {
                cachedAnim.Play(RABBIT_ANIM_NAME[0]);
                isAnimating = false;
            }
        }
    }

    public void ShowRabbit(int posIndex, int animIndex, int strIndex)
    {
        cachedTran.localPosition = RABBIT_POS[posIndex - 1];
        labelEffect.ResetToBeginning();
        mentLab.text = LocalizationData.Instance.GetString(strIndex);

        // The object is activated before PlayAnimation, so the clip starts on an active object.
        cachedObj.SetActive(true);
        PlayAnimation(animIndex);
    }

    private void PlayAnimation(int animIndex)
    {
        cachedAnim.Play(RABBIT_ANIM_NAME[animIndex]);

        // Idle, Waiting and Sleep set no deadline and keep playing until another call.
        switch (animIndex)
        {
            case 1: // hello
            case 2: // happy
            case 4: // angry
                isAnimating = true;
                animTimer = Time.time + cachedAnim.GetClip(RABBIT_ANIM_NAME[animIndex]).length;

                break;
            default:
                break;
        }
    }

    public void HideRabbit()
    {
        cachedObj.SetActive(false);
    }
}
