/*
 * Singleton exposing empty user id and name, an OnLogin callback slot and authentication fields,
 * while its Awake and Login bodies do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCenterDataManager : NonCreateSingleton<GameCenterDataManager>
{
    public string UserID { get { return string.Empty; } }

    public string UserName { get { return string.Empty; } }

    private GoogleAchieveType.E_AchieveType _achieveType = GoogleAchieveType.E_AchieveType.None;

    bool isAuthenticating = false;

    public System.Action<bool, Dictionary<string, string>> OnLogin;

    void Awake()
    {
       
    }

    public void Login()
    {
        
    }
}
