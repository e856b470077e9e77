/*
 * Starts a battle once when the right collider enters this trigger. In player mode, a
 * Player-tagged collider either starts the battle at once in siege or runs C_BattleStart, which
 * stops heroes, spawns the story monster group, plays aggro, starts the battle and enables the
 * listed gates. In monster mode, a Monster-tagged collider starts the battle immediately. The
 * start flag blocks any later entries.
 */
using System;
using System.Collections;

using UnityEngine;

using Script.Data;


public class MonsterEventTrigger : MonoBehaviour
{
    private Transform cachedTran;

    /// <summary>
    /// Set once a battle start begins and never reset here, so each instance fires at most once.
    /// </summary>
    private bool start = false;

    public bool isMonster = false;

    public bool haveTutorial = false;
    public IngameTutorialPart tutorialPart;
    
    /// <summary>
    /// Objects switched on after the delayed battle start; null entries are skipped, and only the
    /// coroutine path activates them.
    /// </summary>
    public GameObject[] activeGate;

    void Awake()
    {
        cachedTran = transform;
    }
    IEnumerator C_BattleStart()
    {
        NonCreateSingleton<HeroManager>.Instance.HeroMoveStop();


        // Set before the first yield. StartCoroutine runs the body synchronously up to that point,
        // so a second entry during the delay is already rejected.
        start = true;
        yield return new WaitForSeconds(0.5f);
        // The monster group is created only in story mode, 0.5 seconds after heroes stop, and the
        // battle starts another 0.5 seconds later.
        if (NonCreateSingleton<GameManager>.Instance.GameType == Script.Data.Enum.E_GameType.Story)
        {
            NonCreateSingleton<MonsterGenerator>.Instance.CreateCurrentMonsterGroup();
        }
        NonCreateSingleton<HeroManager>.Instance.PlayAggroAnim();
        yield return new WaitForSeconds(0.5f);       

        SceneManager.Instance.StartBattle();
        if (Globals.tutorialHoldEvent)
        {
            Globals.tutorialHoldEvent = false;
        }
        if (activeGate != null)
        {
            for (int i = 0; i < activeGate.Length; i++)
            {
                if (activeGate[i] == null)
                {
                    continue;
                }

                activeGate[i].SetActive(true);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Nothing happens unless a SceneManager exists and is playing.
        if (!SceneManager.IsInstance)
        {
            return;
        }

        if (!SceneManager.Instance.isPlaying)
        {
            return;
        }
        if (!isMonster)
        {
            if (other.CompareTag("Player") && !start)
            {
                // In a siege dungeon, only the local network player's collider counts.
                if (NonCreateSingleton<GameManager>.Instance.dungeonInfo.IngameType == E_InGameType.Siege)
                {
                    PlayerController playCont = other.gameObject.GetComponent<PlayerController>();
                    if (playCont == null || !playCont.IsNetworkMine) { return; }
                }
                // The start mode is chosen by Extensions.InGameType, a separate source from
                // dungeonInfo above.
                if(Extensions.InGameType ==E_InGameType.Siege)
                {
                    start = true;
                    SceneManager.Instance.StartBattle();
                }
                else {
                    StartCoroutine(C_BattleStart());
                }
            }
        }
        else
        {

            if (other.CompareTag("Monster") && !start)
            {
                start = true;
                SceneManager.Instance.StartBattle();
            }
        }


    }


    void OnDrawGizmos()
    {
        // Editor gizmo: a translucent magenta sphere of radius 1.2 at the trigger's position.
        Gizmos.color = new Color(1, 0, 1, 0.4f);
        Gizmos.DrawSphere(this.transform.position, 1.2f);
    }
}
