using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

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
