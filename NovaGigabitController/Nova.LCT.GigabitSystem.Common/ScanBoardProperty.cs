using Nova.LCT.GigabitSystem.LS9926Caculater;
using Nova.LCT.GigabitSystem.LS9929Caculater;
using Nova.LCT.GigabitSystem.LS9930Caculater;
using Nova.LCT.GigabitSystem.LS9935Caculater;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The settings of a receiving card (scan board).
    /// </summary>
    public class ScanBoardProperty
    {
        /// <summary>
        /// The 18-bit (22bit+) gray mode.
        /// </summary>
        public bool Enable22BitModel { get; set; }

        /// <summary>
        /// The 18-bit gamma data mode of the ICND2055 family.
        /// </summary>
        public bool Enable18BitModel { get; set; }

        /// <summary>
        /// Subfields a PWM chip splits each refresh into.
        /// </summary>
        public int SubFields { get; set; }

        /// <summary>
        /// Divider of the 125 MHz clock giving the gray clock (GCLK).
        /// </summary>
        public float GCLKRate { get; set; }

        /// <summary>
        /// Refreshes per frame (per vertical sync).
        /// </summary>
        public int RefNumPerVs { get; set; }

        /// <summary>
        /// Gray depth in bits.
        /// </summary>
        public byte GrayDepth { get; set; }

        /// <summary>
        /// Gamma in tenths (22 is gamma 2.2).
        /// </summary>
        public byte GammaValue { get; set; }

        /// <summary>
        /// Gray clocks of the brightest level.
        /// </summary>
        public int MaxGammaValue { get; set; }

        /// <summary>
        /// Low-gray stretch grade, 0 to 6.
        /// </summary>
        public int LowGray { get; set; }

        /// <summary>
        /// The card's gamma table: 256 entries, two bytes each, low byte first.
        /// </summary>
        public byte[] RedGammaTable { get; set; } = new byte[512];

        public StandardLedModuleProp StandardLedModuleProp { get; set; } = new StandardLedModuleProp();

        public ConfigFileVersion ConfigFileVersion { get; set; } = new ConfigFileVersion();

        /// <summary>
        /// Gamma settings of the auto-gamma driver chips.
        /// </summary>
        public LS9929Data LS9929Data { get; set; } = new LS9929Data();

        public LS9935Data LS9935Data { get; set; } = new LS9935Data();

        public LS9926Data LS9926Data { get; set; } = new LS9926Data();

        public LS9930Data LS9930Data { get; set; } = new LS9930Data();
    }
}
