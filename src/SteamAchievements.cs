using UnityEngine;
using Steamworks;

public class SteamAchievements : MonoBehaviour
{
    public void UnlockSteamAchievement(string apiName) {
        // Only stores when the achievement is new, so repeated calls cost no Steam writes.
        bool achieved;
        SteamUserStats.GetAchievement(apiName, out achieved);
        if (!achieved) {
            SteamUserStats.SetAchievement(apiName);
            SteamUserStats.StoreStats();
        }
    }
}
