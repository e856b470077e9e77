/*
 * Holds a shared persistent-data path and logging calls; Log is empty, and LogError concatenates
 * its arguments only in debug builds.
 */
using UnityEngine;
using System.Text;

public class Commons
{
    public static string PersistentDataPath; 
    public Commons()
    {
    }

    public static void Log(params object[] message) {
    }
    public static void LogError(params object[] message) {

        if (Debug.isDebugBuild) {
            StringBuilder log = new StringBuilder(message.Length);
            for (int i = 0; i < message.Length; i++) {
                log.Append(message[i]);
            }
        }
    }
}
