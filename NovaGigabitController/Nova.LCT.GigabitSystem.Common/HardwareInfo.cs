using System;
using System.Collections.Generic;
using System.IO;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Facts about controller models, read from HardwareInfo.txt beside the program.
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// The models listed in HardwareInfo.txt: one model ID (hex, "0x...") a line, then its name;
        /// lines starting with '#' are comments. The listed models are asynchronous controllers.
        /// </summary>
        public static class HardwareInfoList
        {
            private static readonly HashSet<int> _asyncModelIds = ReadModelIds(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HardwareInfo.txt"));

            /// <summary>
            /// True when the model ID is an asynchronous controller; false for unknown IDs.
            /// </summary>
            public static bool IsAsynchronous(int moduleId)
            {
                return _asyncModelIds.Contains(moduleId);
            }

            private static HashSet<int> ReadModelIds(string file)
            {
                HashSet<int> ids = new HashSet<int>();
                if (!File.Exists(file))
                {
                    return ids;
                }
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    if (text.Length > 0 && !text.StartsWith("#"))
                    {
                        ids.Add(Convert.ToInt32(text.Split(' ', '\t')[0], 16));
                    }
                }
                return ids;
            }
        }
    }
}
