/*
 * Speeds game time to 3x while the background is pressed and to 1.5x after release.
 */
using UnityEngine;

public class IntroCutSceneBackground : MonoBehaviour
{
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            Time.timeScale = 3f;
        }
        else
        {
            Time.timeScale = 1.5f;
        }
    }
}
