// Stand-in for FXMaker's NcCurveAnimation: a curve-driven effect animation, which nothing here draws, so it animates nothing.
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour
{
    public bool m_bAutoDestruct = true;
    public float m_fDurationTime = 1f;

    public void OnResetReplayStage(bool bClearOldParticle)
    {
    }
}
