/*
 * Drives the battle HUD buttons for auto, speed, repeat and pause. Init caches the button objects
 * and localizes their labels. Reset chooses which buttons the current in-game mode shows, and
 * Invalidate mirrors the global auto, speed-up and repeat flags onto each button's On marker.
 * Every click handler except repeat first ignores input during the drag and move-all tutorial
 * steps. Each handler then flips a global flag or opens a window through the managers.
 */
using UnityEngine;
using UI.InGame;

namespace UI.InGame
{
    public class BattleButtonSlot : MonoBehaviour
    {
        GameObject cachedObj;

        GameObject autoObj;
        GameObject speedObj;
        GameObject repeatObj;
        GameObject autoOnObj;
        GameObject speedOnObj;
        GameObject repeatOnObj;
        UISprite pauseSpr;

        LocalizeHelper localHelper;

        // 버튼 Init
        public void Init()
        {
            Transform t = transform;

            cachedObj = t.gameObject;

            autoObj = t.Find("Bottom/4_Auto").gameObject;
            speedObj = t.Find("Bottom/3_Speed").gameObject;
            repeatObj = t.Find("Bottom/1_Repeat").gameObject;

            autoOnObj = autoObj.transform.Find("On").gameObject;
            speedOnObj = speedObj.transform.Find("On").gameObject;
            repeatOnObj = repeatObj.transform.Find("On").gameObject;

            pauseSpr = t.Find("Top/5_Pause").GetComponent <UISprite>();

            localHelper = GetComponent<LocalizeHelper>();
            localHelper.Localize();
        }

        // 버튼 Reset
        public void Reset()
        {
            E_InGameType type = Extensions.InGameType;

            // Auto and speed start visible and repeat starts hidden. The mode branches below only
            // change these defaults.
            autoObj.SetActive(true);
            speedObj.SetActive(true);
            repeatObj.SetActive(false);

            if (type == E_InGameType.Story)
            {
                // In Story mode, repeat appears only for stages the user has already reached, that
                // is, when the stage ID is at most CurrentMaxStage.
                if (GameDataManager.Instance.userInfo.CurrentMaxStage >= GameManager.Instance.stage.ID)
                {
                    repeatObj.SetActive(true);
                }
            }
            else if (type == E_InGameType.Weekly)
            {
                repeatObj.SetActive(true);
            }
            else if (type == E_InGameType.Siege || type == E_InGameType.WorldBoss || type == E_InGameType.PVPFriendly)
            {
                speedObj.SetActive(false);
            }
            else if (type == E_InGameType.PVP_5v5)
            {
                autoObj.SetActive(false);
                speedObj.SetActive(false);
            }
            else if (type == E_InGameType.PVP_3v3)
            {
                autoObj.SetActive(false);
            }
            else if (type == E_InGameType.OpenWorld)
            {
                autoObj.SetActive(false);
                speedObj.SetActive(false);
                // OpenWorld gives the pause button a town sprite.
                pauseSpr.spriteName = "ui_btn_town";
            }

            // Applies the game speed from the current flags before the buttons are refreshed.
            GameManager.Instance.RenewGameSpeed(false);

            Invalidate();
        }

        // 버튼 Invalidate
        public void Invalidate()
        {
            speedOnObj.SetActive(Globals.useSpeedUp);
            autoOnObj.SetActive(Globals.useAuto);
            // Invalidate also sets repeat visibility from onStageRepeat. That flag, not the mode
            // checks in Reset, therefore decides whether repeat shows once Reset returns.
            repeatObj.SetActive(GameManager.Instance.onStageRepeat);
            repeatOnObj.SetActive(GameManager.Instance.onStageRepeat);
        }

        public void SetActive(bool active)
        {
            cachedObj.SetActive(active);
        }

        #region

        public void PauseButtonClick()
        {
            if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent)
                return;
            // 퇴각 윈도우 띄우기
            BattleUIManager.Instance.pauseWindow.ShowWindow();
        }

        // auto 버튼
        public void AutoButtonClick()
        {
            if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent)
                return;
            // 튜토리얼에서 오토버튼 클릭 완료
            if (Globals.tutorialClickEvent)
                Globals.tutorialClickEvent = false;

            Globals.useAuto = !Globals.useAuto;
            // The new auto state is sent to both heroes and pets.
            HeroManager.Instance.SetAuto(Globals.useAuto);
            HeroManager.Instance.SetPetAuto(Globals.useAuto);
            Invalidate();
        }

        // speed 버튼
        public void SpeedButtonClick()
        {
            if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent)
                return;
            Globals.useSpeedUp = !Globals.useSpeedUp;
            GameManager.Instance.RenewGameSpeed(false);
            Invalidate();
        }

        // distance 버튼
        public void DistanceButtonClick()
        {
            if (Globals.tutorialSelectDragEvent || Globals.tutorialSelectMoveAllEvent)
                return;
            // Distance clicks are ignored while a camera effect is running.
            if (CameraManager.Instance.onCameraEffect)
                return;
            CameraManager.Instance.ChangeCameraDistance();
            Invalidate();
        }

        public void RepeatButtonClick()
        {
            // Opens the result popup that matches the mode: 3v3, Daily or the general one. Each is
            // opened with false.
            if (Extensions.InGameType == E_InGameType.PVP_3v3)
            {
                BattleUIManager.Instance.battleRepeatResultPopup.ShowWindow(false);
            }
            else if (Extensions.InGameType == E_InGameType.Daily)
            {
                BattleUIManager.Instance.dailyRepeatResultPopup.ShowPopup(false);
            }
            else
            {
                BattleUIManager.Instance.repeatResultPopup.ShowPopup(false);
            }
        }

        #endregion
    }
}
