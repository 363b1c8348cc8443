using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// Descriptor of a program: version "V1.0.0" lists its functions by name in functionSupport,
    /// later versions list them in functions with an enable flag.
    /// </summary>
    public class ProgramIniInfo
    {
        public string version { get; set; }

        public ProgramIniData data { get; set; }

        public List<string> functionSupport { get; set; }

        public List<ProgramFunction> functions { get; set; }
    }
}
