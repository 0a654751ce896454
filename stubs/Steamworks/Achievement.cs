// Stand-in for the Steam client (Steamworks.Data.Achievement): achievements are kept for the
// life of the process, and the first Trigger of each prints "achievement NAME" on standard output.
using System;
using System.Collections.Generic;

namespace Steamworks.Data
{
    public struct Achievement
    {
        internal static readonly List<string> Identifiers = MakeIdentifiers();
        static readonly HashSet<string> unlocked = new HashSet<string>();

        static List<string> MakeIdentifiers()
        {
            var ids = new List<string>();
            foreach (string group in new[] { "C", "S", "G" })
                for (int i = 1; i <= 7; i++)
                    ids.Add(group + i);
            for (int i = 1; i <= 4; i++)
                ids.Add("W" + i);
            ids.AddRange(new[] { "END", "ALL", "QUIT", "JOKE" });
            return ids;
        }

        public string Identifier { get; }

        public Achievement(string name)
        {
            Identifier = name;
        }

        public string Name => Identifier;

        public bool State
        {
            get
            {
                lock (unlocked)
                    return unlocked.Contains(Identifier);
            }
        }

        /// <summary>
        /// Unlocks the achievement. Only the first unlock in a process prints.
        /// </summary>
        public bool Trigger(bool apply = true)
        {
            bool first;
            lock (unlocked)
                first = unlocked.Add(Identifier);
            if (first)
                Console.WriteLine("achievement " + Identifier);
            return true;
        }

        public override string ToString()
        {
            return Identifier;
        }
    }
}
