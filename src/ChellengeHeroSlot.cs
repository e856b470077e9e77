/*
 * Unity component that holds a private fight-point label and exposes three slot hooks with empty
 * bodies.
 */
using UnityEngine;

public class ChellengeHeroSlot : MonoBehaviour
{
    UILabel fightPointLab;

    public void Init()
    {
    }

    public void RenewSlot()
    {

    }

    public void InvalidateSlot()
    {

    }
}
