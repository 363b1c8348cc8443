using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using BRARARIO.MarsProxy.Mode;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Conversions between the program's settings.
    /// </summary>
    public static class CustomTransform
    {
        /// <summary>
        /// The output level of a driver chip. The chips of ChipType are constant-current drivers
        /// that light an LED on a set bit, so they are high-active.
        /// </summary>
        public static ChipEffectiveType GetChipEffectiveType(ChipType chipType)
        {
            return ChipEffectiveType.high;
        }

        /// <summary>
        /// The language table's text for the key; false when the table or the key is missing.
        /// </summary>
        public static bool GetLanguageString(string key, Hashtable table, out string text)
        {
            text = table == null ? null : table[key] as string;
            return text != null;
        }

        /// <summary>
        /// The display name of a card type.
        /// </summary>
        public static string GetDeviceTypeLanguage(NSCardType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// The card type of a model ID; Unknown for an ID no card type has.
        /// </summary>
        public static NSCardType ModelIdToNSCarType(int moduleId)
        {
            return moduleId >= 0 && moduleId <= 0xFFFF && Enum.IsDefined(typeof(NSCardType), (ushort)moduleId) ? (NSCardType)moduleId : NSCardType.Unknown;
        }

        /// <summary>
        /// Waits milliseconds, handling the window messages every step milliseconds.
        /// </summary>
        public static void Delay(int milliseconds, int step)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(step);
            }
            while (watch.ElapsedMilliseconds < milliseconds);
        }
    }
}
