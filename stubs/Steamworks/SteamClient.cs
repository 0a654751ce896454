// Stand-in for the Steam client (Steamworks): one local user signed in on this machine, a fixed
// id for the save folder, and the game language. No Steam program is asked.
using System.Collections.Generic;
using Steamworks.Data;

namespace Steamworks
{
    /// <summary>
    /// A Steam account id. ToString gives the number, which names the save folder.
    /// </summary>
    public struct SteamId
    {
        public ulong Value;

        public SteamId(ulong value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public static class SteamClient
    {
        static bool initialized;

        /// <summary>
        /// Signs in the local user. It always succeeds, also when called again.
        /// </summary>
        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            AppId = appid;
            initialized = true;
        }

        public static bool IsValid => initialized;
        public static uint AppId { get; private set; }
        // The same id on every run, so saves are found again.
        public static SteamId SteamId => new SteamId(76561190000000001UL);
        public static string Name => "player";

        public static void Shutdown()
        {
            initialized = false;
        }
    }

    public static class SteamUserStats
    {
        /// <summary>
        /// Every achievement the game can set: chapters C1-C7, extra chapters S1-S7, games G1-G7,
        /// words W1-W4, and END, ALL, QUIT, JOKE.
        /// </summary>
        public static IEnumerable<Achievement> Achievements
        {
            get
            {
                foreach (string id in Achievement.Identifiers)
                    yield return new Achievement(id);
            }
        }

        /// <summary>
        /// Triggered achievements are kept at once, so there is nothing left to send.
        /// </summary>
        public static bool StoreStats()
        {
            return true;
        }
    }

    public static class SteamApps
    {
        public static string GameLanguage => "english";
    }
}
