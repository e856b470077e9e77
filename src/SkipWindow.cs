/*
 * Skip button for cut scenes: a click stops the fish cut scene when it is running, otherwise the
 * sky or the regular cut scene, chosen by Globals.curCutSceneProgress.
 */
using UnityEngine;

public class SkipWindow : MonoBehaviour {
    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }
    public void HideWindow()
    {
        gameObject.SetActive(false);
    }
    public void SkipButtonClick()
    {
        if (FishCutSceneInit.Instance != null && FishCutSceneInit.Instance.onFishCutScene) {

            FishCutSceneInit.Instance.Skip();

        } else if (!Globals.curCutSceneProgress) {

            SkyCutSceneManager.Instance.Stop();

        } else {

            CutSceneManager.Instance.Stop();
        }
    }
}
