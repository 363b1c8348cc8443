using System.Reflection;
using System.Windows.Forms;
using Nova.GigabitController;
using Nova.LCT.GigabitSystem.UI;
using Nova.LCT.Message.Client;
using Nova.LCT.Message.UI.Client;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class FormMainTests
    {
        private static T Field<T>(object form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static FormMain ConnectedForm(out ILCTServerBaseProxy proxy)
        {
            FormMain form = new FormMain();
            proxy = new LCTServerMessageProxyAsyncDevice();
            proxy.Initalize();
            proxy.ConnectController();
            typeof(FormMain).GetField("_proxy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, proxy);
            form.CreateControl();
            return form;
        }

        [Fact]
        public void ScreenConfigurationReadsThePortAndOpensItsScreens()
        {
            ILCTServerBaseProxy proxy;
            using (FormMain form = ConnectedForm(out proxy))
            {
                FrmSysConfigMode dialog = new FrmSysConfigMode(proxy, form);
                dialog.Show();
                dialog.DialogResult = DialogResult.Retry;
                dialog.Close();

                FrmLedScreenConfig screens = Field<FrmLedScreenConfig>(form, "_ledScreenConfig");
                Assert.Equal("COM3", screens.SelectedPortName);
                Assert.Equal(2, screens.LEDDisplayInfo.Count);
                Assert.Equal(1920, screens.LEDDisplayInfo[0].GetScreenSize().Width);
                Assert.Equal(Nova.LCT.Ncp.Manager.NcpFileModel.ScanBdShowType.Done, screens.ScanBdShow);
                Assert.True(screens.Visible);
                Assert.Equal(0, Field<int>(form, "_stripBtLockState"));
            }
        }

        [Fact]
        public void CancelAndOkLeaveNoScreenWindowOpenAndUnlock()
        {
            ILCTServerBaseProxy proxy;
            using (FormMain form = ConnectedForm(out proxy))
            {
                typeof(FormMain).GetField("_stripBtLockState", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 1);
                FrmSysConfigMode dialog = new FrmSysConfigMode(proxy, form);
                dialog.Show();
                dialog.DialogResult = DialogResult.Cancel;
                dialog.Close();
                Assert.Null(Field<FrmLedScreenConfig>(form, "_ledScreenConfig"));
                Assert.Equal(0, Field<int>(form, "_stripBtLockState"));

                dialog = new FrmSysConfigMode(proxy, form);
                dialog.Show();
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
                FrmLedScreenConfig screens = Field<FrmLedScreenConfig>(form, "_ledScreenConfig");
                Assert.False(screens.Visible);
                Assert.True(screens.IsSendScreenInfo);
                Assert.Equal(2, screens.LEDDisplayInfo.Count);
            }
        }
    }
}
