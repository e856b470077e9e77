/*
 * Trigger box for one step of a stage's event sequence. In guard and wave dungeons, the first
 * contact from a Player-tagged collider switches on monster AI. In other dungeon types, the box
 * runs the stage event found by eventIndex, but only when SceneManager.curStageEventIndex equals
 * this box's index. Most event kinds then advance that index and the current point index, so the
 * next box becomes the active one. Portal events move the party through coroutines that hide each
 * hero, slide them to positions around a portal, and then show them again and return control.
 */
using UnityEngine;
using System.Collections;

public class StageEventHelper : MonoBehaviour
{
    /// <summary>
    /// Position of this box in the StageEventManager list. StageEventManager.Awake sets it from the
    /// child's name, and OnTriggerStay compares it with SceneManager.curStageEventIndex.
    /// </summary>
    public int index;
    /// <summary>
    /// Key passed to StageEventData.GetStageEvent to fetch the event this box runs.
    /// </summary>
    public int eventIndex;

    /// <summary>
    /// Set once the box fires, because OnTriggerStay runs on every physics step while the player
    /// stays inside and must not repeat the event.
    /// </summary>
    bool start = false;

    /// <summary>
    /// Filled in Awake. StageEventManager.GetStageEvent returns it as the world point for this box.
    /// </summary>
    public Transform cachedTran
    {
        get; set;
    }

    /// <summary>
    /// Chooses the branch in OnTriggerStay. GuardNPC and EndureWave skip the ordered event sequence
    /// completely.
    /// </summary>
    public Script.Data.Enum.E_DungeonType Type;

    void Awake()
    {
        cachedTran = transform;
    }

    void OnTriggerStay(Collider other)
    {
        // There is no index check in this branch. The first player contact records the dungeon
        // type in Globals and turns on monster AI.
        if (Type == Script.Data.Enum.E_DungeonType.GuardNPC || Type == Script.Data.Enum.E_DungeonType.EndureWave)
        {
            if (other.CompareTag("Player"))
            {
                if (start == false)
                {
                    start = true;

                    Globals.DungeonType = Type;
                    SceneManager.Instance.EnableMonsterAI();
                }
            }
        }
        else
        {
            if (other.CompareTag("Player"))
            {
                if (start == false)
                {
                    // A box whose turn has not come returns without setting start, so it can still
                    // fire later, once the index reaches it.
                    if (SceneManager.Instance.curStageEventIndex != index)
                        return;

                    start = true;

                    // The fetched event's type and name decide what happens. A type or name that
                    // no branch handles leaves start true, so this box does nothing more.
                    StageEvent stageEvent = StageEventData.Instance.GetStageEvent(eventIndex);
                    switch (stageEvent.eventType)
                    {
                        case StageEventType.Hero:
                            if (stageEvent.eventName == StageEventName.Move_Portal)
                            {
                                // Portal and cutscene hero events run only while the stage is in
                                // Move state. Otherwise start is cleared, so the check repeats on
                                // the next trigger stay.
                                if (SceneManager.Instance.stageState != StageState.Move)
                                {
                                    start = false;
                                    return;
                                }
                                // The index moves on before the coroutine starts, so the next box
                                // is armed at once rather than after the teleport ends.
                                SceneManager.Instance.curStageEventIndex++;
                                StartCoroutine(MoveToPortal(stageEvent));
                                SceneManager.Instance.PlusCurrentPointIndex();
                            }
                            else if (stageEvent.eventName == StageEventName.CutScene_Portal)
                            {
                                if (SceneManager.Instance.stageState != StageState.Move)
                                {
                                    start = false;
                                    return;
                                }
                                SceneManager.Instance.curStageEventIndex++;
                                StartCoroutine(CutSceneToPortal(stageEvent));
                                SceneManager.Instance.PlusCurrentPointIndex();
                            }
                            else if (stageEvent.eventName == StageEventName.CutScene_Move)
                            {
                                if (SceneManager.Instance.stageState != StageState.Move)
                                {
                                    start = false;
                                    return;
                                }
                                SceneManager.Instance.curStageEventIndex++;
                                // This event plays the cutscene in its slot straight away, without
                                // a portal move.
                                CutSceneManager.Instance.PlayCutScene(stageEvent.cutsceneSlotIndex, false);
                                SceneManager.Instance.PlusCurrentPointIndex();
                            }
                            break;
                        case StageEventType.Move:
                            if (stageEvent.eventName == StageEventName.Idle_Point)
                            {
                                if (SceneManager.Instance.stageState != StageState.Move)
                                {
                                    start = false;
                                    return;
                                }
                                SceneManager.Instance.curStageEventIndex++;
                                SceneManager.Instance.PlusCurrentPointIndex();
                            }
                            break;
                        case StageEventType.Talk:
                            {
                                // The talk step passes only when Globals.Story_Event is at or
                                // above the current stage ID; it then restarts hero movement and
                                // advances both indices. Otherwise start stays true and this box
                                // advances nothing.
                                if(Globals.Story_Event >= GameManager.Instance.stage.ID)
                                {
                                    SceneManager.Instance.curStageEventIndex++;
                                    HeroManager.Instance.HeroMoveStart();
                                    SceneManager.Instance.PlusCurrentPointIndex();
                                    return;
                                }
                            }
                            break;
                        case StageEventType.Battle:
                            if (stageEvent.eventName == StageEventName.BattleStart)
                            {
                                // The battle step stops hero and enemy movement and hands both
                                // sides to their AI.
                                SceneManager.Instance.curStageEventIndex++;
                                HeroManager.Instance.HeroMoveStop();
                                HeroManager.Instance.EnemyMoveStop();
                                HeroManager.Instance.AllPlayerAI(true);
                                HeroManager.Instance.AllEnemyAI(true);
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Editor markers: a black sphere at the box, and grey spheres where the second and third
    /// heroes stand, found by turning the Globals offsets from the box's local space into world
    /// space.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawSphere(transform.position, 1.0f);

        Gizmos.color = Color.gray;
        Gizmos.DrawSphere(transform.TransformPoint(Globals.SECOND_HERO_POINT_OFFSET), 1.0f);

        Gizmos.DrawSphere(transform.TransformPoint(Globals.THIRD_HERO_POINT_OFFSET), 1.0f);
    }

    /// <summary>
    /// Teleports every living hero, and the pet if there is one, to positions around the portal for
    /// se.portalIndex. It first freezes party control and finally restores it.
    /// </summary>
    private IEnumerator MoveToPortal(StageEvent se)
    {
        HeroManager.Instance.HeroMoveStop();
        HeroManager.Instance.ResetMotionAllHero();
        // Player navigation stays off while the code writes hero positions directly each frame,
        // and is turned back on only at the end.
        HeroManager.Instance.SetPlayerNavigationAgent(false);
        HeroManager.Instance.SetActiveHUDLock(false);

        Transform portalTran = PortalPoint.Instance.GetPortalPoint(se.portalIndex);
        // The arrays match the full player list. Dead heroes keep zero vectors, and every later
        // loop skips them through IsDie.
        Vector3[] startPos = new Vector3[HeroManager.Instance.playerList.Count];
        Vector3[] endPos = new Vector3[HeroManager.Instance.playerList.Count];

        Vector3 offset = new Vector3(0f, 0.5f, 0f);

        // Each living hero gets a portal effect, raised by offset, and is then hidden. The 0.2 s
        // wait staggers the departures, so three heroes take 0.6 s.
        for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
        {
            if (HeroManager.Instance.playerList[i].IsDie)
                continue;

            startPos[i] = HeroManager.Instance.playerList[i].cachedTran.position;
            // Each hero's target comes from GetAnotherPlayerPoint with its list slot, so heroes
            // land at separate points around the portal.
            endPos[i] = HeroManager.Instance.GetAnotherPlayerPoint(portalTran, i);

            EffectManager.Instance.InstantiateEffect("Portal", startPos[i] + offset, 0f, 2);
            HeroManager.Instance.playerList[i].InactiveAllEffect();
            HeroManager.Instance.playerList[i].cachedObj.SetActive(false);

            yield return new WaitForSeconds(0.2f);
        }

        if (PetManager.Instance.petCont != null)
        {
            EffectManager.Instance.InstantiateEffect("Portal", PetManager.Instance.petCont.cachedTran.position + offset, 0f, 2);
            PetManager.Instance.petCont.cachedObj.SetActive(false);

            yield return new WaitForSeconds(0.2f);
        }
        

        // timer is progress from 0 to 1. Each frame adds deltaTime / PORTAL_MOVE_DURATION; with a
        // duration of 2 s at 60 fps, it grows by about 0.0083 and reaches 1 after roughly 120
        // frames. Vector3.Lerp clamps t, so overshoot on the last frame lands exactly on endPos.
        float timer = 0f;
        float duration = Globals.PORTAL_MOVE_DURATION;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            yield return null;

            timer += (Time.deltaTime * invDuration);

            for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
            {
                if (HeroManager.Instance.playerList[i].IsDie)
                    continue;

                HeroManager.Instance.playerList[i].cachedTran.position = Vector3.Lerp(startPos[i], endPos[i], timer);
            }
        }

        // On arrival, each hero gets an effect at its end point, stops, and turns toward the next
        // event point. It is shown again 0.2 s later.
        for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
        {
            PlayerController pc = HeroManager.Instance.playerList[i];
            if (pc == null || pc.IsDie)
                continue;

            EffectManager.Instance.InstantiateEffect("Portal", endPos[i] + offset, 0f, 2);

            pc.motionCont.Stop_Move();
            // By this point the coroutine has already yielded, so the PlusCurrentPointIndex call
            // in OnTriggerStay has run and this looks up the point after the portal. Indices past
            // the end resolve to the last box.
            Transform nextPoint = StageEventManager.Instance.GetStageEvent(SceneManager.Instance.curPointIndex);
            pc.motionCont.LookAt(nextPoint.position, true);

            yield return new WaitForSeconds(0.2f);

            pc.cachedObj.SetActive(true);
        }

        if (PetManager.Instance.petCont != null)
        {
            // The pet's nav agent is off while its position is written and is then turned back on.
            // The pet is placed at the slot 0 point.
            PetManager.Instance.petCont.navAgent.enabled = false;
            PetManager.Instance.petCont.cachedTran.position = HeroManager.Instance.GetAnotherPlayerPoint(portalTran, 0);
            PetManager.Instance.petCont.navAgent.enabled = true;
            EffectManager.Instance.InstantiateEffect("Portal", PetManager.Instance.petCont.cachedTran.position + offset, 0f, 2);
            PetManager.Instance.petCont.cachedObj.SetActive(true);

            yield return new WaitForSeconds(0.2f);
        }

        // Undoes the freeze at the start in reverse order: HUD lock, then navigation, then
        // movement.
        HeroManager.Instance.SetActiveHUDLock(true);
        HeroManager.Instance.SetPlayerNavigationAgent(true);
        HeroManager.Instance.HeroMoveStart();
    }

    /// <summary>
    /// Paired freeze and restore of party control used around CutSceneToPortal. true stops
    /// movement, turns off navigation and the HUD lock; false turns them back on in reverse order.
    /// </summary>
    void PortalEvent(bool isStart)
    {
        if(isStart)
        {
            HeroManager.Instance.HeroMoveStop();
            HeroManager.Instance.SetPlayerNavigationAgent(false);
            HeroManager.Instance.SetActiveHUDLock(false);
        }
        else
        {
            HeroManager.Instance.SetActiveHUDLock(true);
            HeroManager.Instance.SetPlayerNavigationAgent(true);
            HeroManager.Instance.HeroMoveStart();
        }
    }

    /// <summary>
    /// The same teleport as MoveToPortal, but without its own freeze and restore and without
    /// resetting motions. On arrival each hero takes the portal's rotation and plays the die
    /// animation, then idle 0.2 s later, just before it is shown.
    /// </summary>
    private IEnumerator MoveNextPortal(StageEvent se)
    {
        Transform portalTran = PortalPoint.Instance.GetPortalPoint(se.portalIndex);
        Vector3[] startPos = new Vector3[HeroManager.Instance.playerList.Count];
        Vector3[] endPos = new Vector3[HeroManager.Instance.playerList.Count];

        Vector3 offset = new Vector3(0f, 0.5f, 0f);

        for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
        {
            if (HeroManager.Instance.playerList[i].IsDie)
                continue;

            startPos[i] = HeroManager.Instance.playerList[i].cachedTran.position;
            endPos[i] = HeroManager.Instance.GetAnotherPlayerPoint(portalTran, i);

            EffectManager.Instance.InstantiateEffect("Portal", startPos[i] + offset, 0f, 2);
            HeroManager.Instance.playerList[i].cachedObj.SetActive(false);
            HeroManager.Instance.playerList[i].InactiveAllEffect();

            yield return new WaitForSeconds(0.2f);
        }

        if (PetManager.Instance.petCont != null)
        {
            EffectManager.Instance.InstantiateEffect("Portal", PetManager.Instance.petCont.cachedTran.position + offset, 0f, 2);
            PetManager.Instance.petCont.cachedObj.SetActive(false);

            yield return new WaitForSeconds(0.2f);
        }


        float timer = 0f;
        float duration = Globals.PORTAL_MOVE_DURATION;
        float invDuration = 1f / duration;

        while (timer < 1f)
        {
            yield return null;

            timer += (Time.deltaTime * invDuration);

            for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
            {
                if (HeroManager.Instance.playerList[i].IsDie)
                    continue;

                HeroManager.Instance.playerList[i].cachedTran.position = Vector3.Lerp(startPos[i], endPos[i], timer);
            }
        }

        for (int i = 0; i < HeroManager.Instance.playerList.Count; ++i)
        {
            if (HeroManager.Instance.playerList[i].IsDie)
                continue;

            EffectManager.Instance.InstantiateEffect("Portal", endPos[i] + offset, 0f, 2);

            HeroManager.Instance.playerList[i].motionCont.Stop_Move();
            HeroManager.Instance.playerList[i].cachedTran.rotation = portalTran.rotation;
            HeroManager.Instance.playerList[i].animCont.PlayAnimation_Die();

            yield return new WaitForSeconds(0.2f);

            HeroManager.Instance.playerList[i].animCont.PlayAnimation_Idle(false);
            HeroManager.Instance.playerList[i].cachedObj.SetActive(true);
        }

        if (PetManager.Instance.petCont != null)
        {
            PetManager.Instance.petCont.navAgent.enabled = false;
            PetManager.Instance.petCont.cachedTran.position = HeroManager.Instance.GetAnotherPlayerPoint(portalTran, 0);
            PetManager.Instance.petCont.navAgent.enabled = true;
            EffectManager.Instance.InstantiateEffect("Portal", PetManager.Instance.petCont.cachedTran.position + offset, 0f, 2);
            PetManager.Instance.petCont.cachedObj.SetActive(true);

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Freezes control, waits for the whole teleport, switches to the boss BGM, waits until the
    /// cutscene coroutine for the event's slot finishes, and only then returns control.
    /// </summary>
    private IEnumerator CutSceneToPortal(StageEvent se)
    {
        CutSceneSlot slot = CutSceneManager.Instance.cutSceneSlot[se.cutsceneSlotIndex];

        PortalEvent(true);
        yield return StartCoroutine(MoveNextPortal(se));

        SoundManager.Instance.PlayBGM("BGM_Boss", false);
        yield return StartCoroutine(CutSceneManager.Instance.C_PlayCutScene(se.cutsceneSlotIndex, false));
        PortalEvent(false);
    }
}
