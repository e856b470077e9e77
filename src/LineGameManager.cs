// Stand-in for the LINE game SDK's manager (a sign-in and timeline service that can't be had here):
// no LINE account is ever signed in, nothing is posted, and no cheating is reported.
using System;
using UnityEngine;

public class LineGameManager : MonoBehaviour
{
    public event Action<LineUserAuth> OnLogin;
    public event Action<E_CheatingState> OnCheatingDetect;

    public void Login()
    {
        if (OnLogin != null)
            OnLogin(null);
    }

    public void Logout()
    {
    }

    public void SendLineTimeLine(E_LineTimeLineType type, string message)
    {
    }
}
