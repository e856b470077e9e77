// Stand-in for the Android runtime-permission plugin: there are no runtime permissions off Android, so every permission counts as already granted.
using System;

public class CheckEventArgs : EventArgs
{
    public string permission;
}

public class ErrorEventArgs : EventArgs
{
}

public class ResultEventArgs : EventArgs
{
    public string[] denined;
}

public class AndroidPermission
{
    public Action<CheckEventArgs> OnCheckExplainAction;
    public Action<CheckEventArgs> OnCheckNonExplainAction;
    public Action<CheckEventArgs> OnCheckAlreadyAction;
    public Action<ErrorEventArgs> OnCheckFailedAction;
    public Action<ResultEventArgs> OnResultAction;

    public void Init()
    {
    }

    public void CheckPermission(string permission, int requestCode)
    {
        if (OnCheckAlreadyAction != null)
            OnCheckAlreadyAction(new CheckEventArgs { permission = permission });
    }

    public string[] DeninedPermissions(string[] permissions)
    {
        return new string[0];
    }

    public void RequestPermissions(string[] permissions, int requestCode)
    {
        if (OnResultAction != null)
            OnResultAction(new ResultEventArgs { denined = new string[0] });
    }

    public void ShowDialog(string permission, int requestCode, string title, string message)
    {
    }
}
