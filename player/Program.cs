// The host's part of Unity for the game: it builds the objects of the first scene (Intro) and runs the stand-in engine's frame loop.
// Usage: Player [--frames N | --seconds S]; without an argument it runs until Application.Quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    // The managers that stay in the scene for the whole run; the code finds them with FindObjectOfType and never creates them.
    static readonly Type[] Managers =
    {
        typeof(NetworkManager), typeof(GameManager), typeof(SoundManager), typeof(OptionManager), typeof(IAPManager),
        typeof(PushManager), typeof(LoginManager), typeof(AssetBundleManager), typeof(AdbrixManager), typeof(GameKeyManager),
        typeof(ChattingManager), typeof(MultiManager), typeof(FacebookManager), typeof(GameCenterDataManager),
        typeof(PermissionManager), typeof(AchievementManager), typeof(AndroidKeyboard),
    };

    public static void Main(string[] args)
    {
        GameObject manager = SceneObject("Manager", null);
        manager.AddComponent<BaseManager>();
        foreach (Type type in Managers)
        {
            GameObject go = SceneObject(type.Name, manager);
            if (type == typeof(GameManager))
            {
                SceneObject("Camera", go).AddComponent<Camera>();
                SceneObject("SeatCamera", go).AddComponent<Camera>();
            }
            go.AddComponent(type);
        }
        GameObject uiRoot = SceneObject("UI Root", null);
        uiRoot.AddComponent<UIBase>();
        GameObject init = SceneObject("GameInit", null);
        init.AddComponent<GameInit>();

        // Unity wakes the scene's objects on load; GameInit last, since its Awake uses the managers.
        Console.WriteLine("[Player] scene Intro: Manager (" + Managers.Length + " managers), UI Root, GameInit");
        foreach (GameObject root in new[] { manager, uiRoot, init })
            root.SetActive(true);

        if (args.Length == 2 && args[0] == "--frames")
            EngineLoop.Run(int.Parse(args[1]));
        else if (args.Length == 2 && args[0] == "--seconds")
            EngineLoop.RunSeconds(float.Parse(args[1], CultureInfo.InvariantCulture));
        else
            EngineLoop.Run();
        Console.WriteLine("[Player] stopped after " + Time.frameCount + " frames, " + Time.realtimeSinceStartup.ToString("0.0", CultureInfo.InvariantCulture) + " s");
    }

    // A root is built inactive and woken once the scene is complete; a child wakes with its root.
    static GameObject SceneObject(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.SetParent(parent.transform);
        return go;
    }
}
