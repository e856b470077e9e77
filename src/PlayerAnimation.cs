/*
 * Wraps the legacy Animation component with one named crossfade per clip for a PlayerController.
 * Idle and Run are refused once the controller is dead or a clear animation has set the clear
 * mark, so a death or victory pose is not overwritten; the other clips play whenever asked. It
 * also sets one shared speed on the three attack clips and has a coroutine that steps a clip by
 * real time.
 */
using System.Collections;
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    // Variables
    private Animation anim;
    private PlayerController playerCont;
    /// <summary>
    /// Set by PlayAnimation_Clear and not reset anywhere here, so Idle and Run stay blocked from
    /// then on.
    /// </summary>
    private bool isClear;
    /// <summary>
    /// Starts at the enum's default value, so a first request for that same value returns without
    /// touching the clips.
    /// </summary>
    private AttackAnimationSpeedType curAttackAnimationSpeed;

    // Methods
    private void Awake()
    {
        anim = GetComponent<Animation>();
        playerCont = GetComponent<PlayerController>();
    }

    public void PlayAnimation_Idle()
    {
        if (playerCont.IsDie || isClear) return;
        // Idle blends over 0.2 s, while Run and the other zero-fade clips switch at once.
        anim.CrossFade("Idle", 0.2f);
    }

    public void PlayAnimation_Run()
    {
        if (playerCont.IsDie || isClear) return;
        anim.CrossFade("Run", 0f);
    }

    public void PlayAnimation_Attack1()
    {
        anim.CrossFade("Attack1", 0.2f);
    }

    public void PlayAnimation_Attack2()
    {
        anim.CrossFade("Attack2", 0.2f);
    }

    public void PlayAnimation_Attack3()
    {
        anim.CrossFade("Attack3", 0.2f);
    }

    public void PlayAnimation_Skill1()
    {
        anim.CrossFade("Skill1", 0.2f);
    }

    public void PlayAnimation_Skill2()
    {
        anim.CrossFade("Skill2", 0.2f);
    }

    public void PlayAnimation_Die()
    {
        anim.CrossFade("Die", 0f);
    }

    public void PlayAnimation_Damage()
    {
        anim.CrossFade("Damage", 0f);
    }

    /// <summary>
    /// Passing false plays the clear clip without setting the clear mark, so Idle and Run still
    /// work afterward.
    /// </summary>
    public void PlayAnimation_Clear(bool clearMark = true)
    {
        if(clearMark) isClear = true;
        anim.CrossFade("Clear", 0f);
    }

    public void PlayAnimation_Sleep()
    {
        anim.CrossFade("Sleep", 0f);
    }

    public void PlayAnimation_Stop()
    {
        anim.CrossFade("Stop", 0f);
    }

    private IEnumerator Play(string clipName, bool useTimeScale)
    {
        // Advances the clip by Time.realtimeSinceStartup deltas, setting normalizedTime and
        // sampling, so it plays even when the time scale is 0. For example, a 1.0 s clip is at 0.5
        // after half a real second. A looping clip restarts at 0, and any other clip ends once its
        // length has elapsed.
        if (!useTimeScale)
        {
            AnimationState _curState = anim[clipName];
            bool isPlaying = true;
            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;

            anim.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                _curState.normalizedTime = _progressTime / _curState.length;
                anim.Sample();
                if (_progressTime >= _curState.length)
                {
                    if (_curState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        _progressTime = 0.0f;
                    }
                }

                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        else
        {
            anim.Play(clipName);
        }
    }

    public void ChangeAttackAnimationSpeed(AttackAnimationSpeedType _type)
    {
        // Skipped when the speed is unchanged. Half gives 0.5, so each attack clip takes twice as
        // long to play.
        if (curAttackAnimationSpeed == _type)
            return;

        curAttackAnimationSpeed = _type;

        float _ratio = GetRatioForAttackAnimationSpeed(_type);

        anim["Attack1"].speed = _ratio;
        anim["Attack2"].speed = _ratio;
        anim["Attack3"].speed = _ratio;
    }

    private float GetRatioForAttackAnimationSpeed(AttackAnimationSpeedType _type)
    {
        switch(_type)
        {
            case AttackAnimationSpeedType.Normal:      return 1.0f;
            case AttackAnimationSpeedType.Half:        return 0.5f;
            default:                                   return 1.0f;
        }
    }
}
