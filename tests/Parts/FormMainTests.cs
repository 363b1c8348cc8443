using System.IO;
using System.Reflection;
using System.Threading;
using Nova.LCT.GigabitSystem.Common;
using Nova.Message.Common;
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
            System.IntPtr handle = form.Handle;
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
    
        [Fact]
        public void UserDefinedMenuListsAtMostTheMaxCountAndAClickWritesTheFile()
        {
            Directory.CreateDirectory(ConstValue.User_Defined);
            foreach (string file in Directory.GetFiles(ConstValue.User_Defined))
            {
                File.Delete(file);
            }
            File.WriteAllText(Path.Combine(ConstValue.User_Defined, "a.txt"), "# two bytes\n0 0 0 0x100 0x12 0x34\n");
            File.WriteAllText(Path.Combine(ConstValue.User_Defined, "b.txt"), "0 0 0 0x200 1\n");
            File.WriteAllText(Path.Combine(ConstValue.User_Defined, "c.txt"), "0 0 0 0x300 1\n");
            ILCTServerBaseProxy proxy;
            using (FormMain form = ConnectedForm(out proxy))
            {
                typeof(FormMain).GetMethod("UserDefinedInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                ToolStripMenuItem menu = Field<ToolStripMenuItem>(form, "ToolStripMenuItem_Information");
                Assert.Equal(2, menu.DropDownItems.Count);
                Assert.Equal("a", menu.DropDownItems[0].Text);

                menu.DropDownItems[0].PerformClick();

                byte[] stored = null;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    proxy.SendRequestReadData(new PackageRequestReadData("COM3", 0, 0, 0, 0, 0x100, 2, null, (s, e) =>
                    {
                        stored = ((PackageRequestReadData)e.Request).ReplyData;
                        done.Set();
                    }));
                    Assert.True(done.WaitOne(3000));
                }
                Assert.Equal(new byte[] { 0x12, 0x34 }, stored);
            }
        }
    }
}
