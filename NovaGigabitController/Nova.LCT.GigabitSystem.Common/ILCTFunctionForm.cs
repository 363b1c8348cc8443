using System.Windows.Forms;
using Nova.LCT.GigabitSystem.UI;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The main window as the function dialogs call it back.
    /// </summary>
    public interface ILCTFunctionForm
    {
        /// <summary>
        /// The system-configuration dialog closed with the given result.
        /// </summary>
        void ReadRxCfgxAndInitFrm(FrmSysConfigMode frmConfig, DialogResult res);
    }
}
