using System.Collections;
using System.Collections.Generic;
using SealManager;
using UnityEngine;

public class IngameTutorialManager : NonCreateSingleton<IngameTutorialManager>
{
    private Dictionary<IngameTutorialPart, List<IngameTutorialAction>> partDic;

    /// <summary>
    /// Rows are grouped by Part in file order, and C_Play runs each group in that order.
    /// </summary>
    private void Load()
    {
        partDic = new Dictionary<IngameTutorialPart, List<IngameTutorialAction>>();
        TextAsset table = Resources.Load("Data/T_IngameTutorial") as TextAsset;
        CSVReader reader = new CSVReader(table.text);
        reader.ReadHeader();
        while (reader.Read())
        {
            IngameTutorialPart part = (IngameTutorialPart)reader.GetInt("Part");
            if (!partDic.ContainsKey(part)) partDic.Add(part, new List<IngameTutorialAction>());
            partDic[part].Add(new IngameTutorialAction(reader));
        }
    }

    public void Play(IngameTutorialPart part)
    {
        // The table loads lazily on the first Play.
        if (partDic == null) Load();
        List<IngameTutorialAction> list;
        // A part without rows does nothing and leaves the tutorial flag untouched.
        if (!partDic.TryGetValue(part, out list)) return;
        Globals.isIngameTutorial = true;
        StartCoroutine(C_Play(list));
    }

    private IEnumerator C_Play(List<IngameTutorialAction> list)
    {
        // The window is fetched once for the whole run.
        TutorialWindow window = BaseUIManager<TutorialUIManager>.Instance.tutorialWindow;
        for (int i = 0; i < list.Count; i++)
        {
            IngameTutorialAction action = list[i];
            // Unlisted action types are skipped. Only the yield cases wait, and all others run in
            // the same frame as the next action.
            switch (action.type)
            {
                case IngameTutorialActionType.HoldTime:
                    // WaitForSeconds uses scaled time, so a hold while the time scale is zero does
                    // not end.
                    yield return new WaitForSeconds(action.customInt.IntToPermil());
                    break;
                case IngameTutorialActionType.PauseTime:
                    Extensions.ChangeTimeScaleZero();
                    break;
                case IngameTutorialActionType.ReleaseTime:
                    NonCreateSingleton<GameManager>.Instance.RenewGameSpeed(true);
                    break;
                case IngameTutorialActionType.CameraEvent:
                    NonCreateSingleton<CameraEventManager>.Instance.GameEvent(new List<int>() { action.customInt });
                    break;
                case IngameTutorialActionType.SetCameraEffect:
                    CameraManager.Instance.StartCameraEffect(CameraEffectData.Instance.GetCameraEffect(action.customInt));
                    break;
                case IngameTutorialActionType.PlayCutScene:
                    yield return StartCoroutine(CutSceneManager.Instance.C_PlayCutScene(action.customInt));
                    break;
                case IngameTutorialActionType.FadeIn:
                    CutSceneManager.Instance.FadeIn(action.customInt.IntToPermil());
                    break;
                case IngameTutorialActionType.StartBattle:
                    SceneManager.Instance.StartBattleForTutorial();
                    break;
                case IngameTutorialActionType.SetActiveTooltip:
                    window.SetActiveToolTip(action);
                    break;
                case IngameTutorialActionType.SetActiveMask:
                    window.SetActiveMask(action.customBool);
                    break;
                case IngameTutorialActionType.ShowIndicate:
                    window.ApplyIndicate(action);
                    break;
                case IngameTutorialActionType.SelectIcon:
                case IngameTutorialActionType.SelectHero:
                case IngameTutorialActionType.SelectSkill:
                    yield return StartCoroutine(window.ApplyClickArea(action));
                    break;
                case IngameTutorialActionType.SelectMove:
                    yield return StartCoroutine(window.ApplySelectMove(action));
                    break;
                case IngameTutorialActionType.SelectMoveAll:
                    yield return StartCoroutine(window.ApplySelectMoveAll(action));
                    break;
                // TutorialEnd stops the run even when more rows follow.
                case IngameTutorialActionType.TutorialEnd:
                    Globals.isIngameTutorial = false;
                    yield break;
            }
        }
        // A list without TutorialEnd also clears the flag when it runs out.
        Globals.isIngameTutorial = false;
    }
}
