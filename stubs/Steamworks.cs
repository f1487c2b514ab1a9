// Stand-in for Steamworks.NET achievements (SteamUserStats): written from the game's callers.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();
        public static IEnumerable<string> Achievements => achieved;

        public static bool GetAchievement(string name, out bool isAchieved)
        {
            isAchieved = achieved.Contains(name);
            return true;
        }

        public static bool SetAchievement(string name)
        {
            if (achieved.Add(name)) Debug.Log("Achievement unlocked: " + name);
            return true;
        }

        /// <summary>
        /// Uploads nothing and always returns true, unlike Steamworks.NET, where it sends stored
        /// stats and achievements to Steam.
        /// </summary>
        public static bool StoreStats() => true;

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo) achieved.Clear();
            return true;
        }
    }
}
