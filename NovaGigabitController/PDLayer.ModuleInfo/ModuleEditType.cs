/*
 * Names four module edit kinds with fixed numeric values, each carrying a DescriptionAttribute
 * display label.
 */
using System.ComponentModel;

namespace PDLayer.ModuleInfo
{
    public enum ModuleEditType
    {
        [Description("描点")]
        Draw = 0,
        [Description("裁剪")]
        Cut = 1,
        [Description("抽行")]
        PumpRow = 2,
        [Description("抽列")]
        PumpCol = 3
    }
}
