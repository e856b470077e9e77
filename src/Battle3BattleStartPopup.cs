/*
 * Pre-battle popup showing the names and points of the player and the opponent, with up to three
 * hero icons for each side, before the game starts. Init caches labels and icons and must run
 * before ShowWindow. ShowWindow stores both points, shows the popup and redraws it. The game
 * starts through Battl3Window.StartGame, either on StartButtonClick or when the two-second
 * coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battle3BattleStartPopup : MonoBehaviour
{
    LocalizeHelper localHelper;
    UILabel myNameLab;
    UILabel enemyNameLab;
    UILabel myPointLab;
    UILabel enemyPointLab;
    /// <summary>
    /// Matched to the children My/Grid/0..2 and Enemy/Grid/0..2 found in Init.
    /// </summary>
    UnitIcon[] myHeroIcons = new UnitIcon[3];
    UnitIcon[] enemyHeroIcons = new UnitIcon[3];

    int myPoint;
    int enemyPoint;

    public void Init()
    {
        Transform t = transform;
        myNameLab = t.Find("My/Name").GetComponent<UILabel>();
        myPointLab = t.Find("My/Point").GetComponent<UILabel>();
        enemyNameLab = t.Find("Enemy/Name").GetComponent<UILabel>();
        enemyPointLab = t.Find("Enemy/Point").GetComponent<UILabel>();
        for (int i = 0; i < 3; ++i)
        {            
			myHeroIcons[i] = t.Find(string.Format("My/Grid/{0}", i)).GetComponent<UnitIcon>();
			enemyHeroIcons[i] = t.Find(string.Format("Enemy/Grid/{0}", i)).GetComponent<UnitIcon>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    /// <summary>
    /// Keeps the points for Invalidate and starts a new countdown on each call.
    /// </summary>
    public void ShowWindow(int myPoint, int enemyPoint)
    {
        this.myPoint = myPoint;
        this.enemyPoint = enemyPoint;
        gameObject.SetActive(true);
        Invalidate();
    }

    void Invalidate()
    {
        myNameLab.text = GameDataManager.Instance.userInfo.NicName;
        enemyNameLab.text = GameDataManager.Instance.enemyUser.target;

        myPointLab.text = string.Format("{0} Point", myPoint);
        enemyPointLab.text = string.Format("{0} Point", enemyPoint);

        // Uses team slot 2, the slot Battl3Window selects; an empty position hides its icon
        // instead of showing a stale hero.
        for (int i = 0; i < GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList.Length; i++)
        {
            Hero hero = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList[i]);
            if (hero == null)
            {
                myHeroIcons[i].gameObject.SetActive(false);
                continue;
            }
            myHeroIcons[i].gameObject.SetActive(true);
            myHeroIcons[i].SetHeroIcon(hero);
        }

        // Enemy heroes come from enemyUser, which SearchBattleTarget fills before opening this
        // popup.
        for (int i = 0; i < GameDataManager.Instance.enemyUser.heroList.Length; i++)
        {
            Hero hero = GameDataManager.Instance.enemyUser.heroList[i];
            if (hero == null)
            {
                enemyHeroIcons[i].gameObject.SetActive(false);
                continue;
            }
            enemyHeroIcons[i].gameObject.SetActive(true);
            enemyHeroIcons[i].SetHeroIcon(hero);
        }

        StartCoroutine(StartBattle());
    }

    IEnumerator StartBattle()
    {
        // The game starts after two seconds even without a press; pressing Start first cancels
        // this wait.
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
        BaseUIManager<Battle3UIManager>.Instance.battl3Window.StartGame();
    }

    public void StartButtonClick()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
        BaseUIManager<Battle3UIManager>.Instance.battl3Window.StartGame();
    }
}
