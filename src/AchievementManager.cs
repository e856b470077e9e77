/*
 * Reports achievements as fully complete through Unity's Social API, but only while the local user
 * is signed in, and builds achievement IDs from enum names.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementManager : NonCreateSingleton<AchievementManager>
{
    public enum AchievementList
    {
        Evolute_Heroes,
        Evolute_pet,
    }

    public void UnlockAchievement(string achievementID)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementID, 100, null);
        }
    }
}

public static class AchievementListExtensions
{
    public static string GetAchievementID(this AchievementManager.AchievementList achievement)
    {
        // Example: Evolute_Heroes becomes ACHIEVEMENT_ID_EVOLUTE_HEROES.
        return "ACHIEVEMENT_ID_" + achievement.ToString().ToUpperInvariant();
    }
}
