/*
 * Unlocks a Steam achievement by name, either through the static UnlockAchievement or through the
 * ACHIEVEMENT_UNLOCKED event, whose first argument must be the name as a string.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using UnityEngine.Events;

public class SteamAchievementUnlockerController : MonoBehaviour
{
    void Start()
    {
        EventManager.StartListening("ACHIEVEMENT_UNLOCKED", NewAchievementUnlocked);
    }

    void OnDestroy()
    {
        EventManager.StopListening("ACHIEVEMENT_UNLOCKED", NewAchievementUnlocked);
    }

    void NewAchievementUnlocked(object[] achievement)
    {
        UnlockAchievement((string) achievement[0]); 
    }

    public static void UnlockAchievement(string AchievementName)
    {
        Debug.LogError("Achievement Unlocked: " + AchievementName);
        if (SteamManager.Initialized)
        {
            bool achieved;
            // Reads the current state first so an achievement that is already unlocked is not set
            // or stored again; StoreStats sends the change to Steam.
            SteamUserStats.GetAchievement(AchievementName, out achieved);

            if (!achieved)
            {
                SteamUserStats.SetAchievement(AchievementName);
                SteamUserStats.StoreStats();
            }
        }
    }
}
