/*
 * Drives the main window through reflection and its menus against a live controller connection
 * that lists COM3 to COM5. It checks what the window shows and what it writes to the cards, to
 * files and to settings, and which analytics events it logs. Private fields and methods are
 * reached with Field and Call. Menu clicks that open a modal dialog go through ClickAndAnswer,
 * whose timer acts on the dialog from inside the dialog's own message loop. LoadedForm comes first
 * in every menu test, since it keeps the updater from starting and waits until the controller list
 * is filled. NextEvent wraps any step whose event is checked and reads only the log lines that
 * step adds.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Nova.GigabitController;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Files;
using Nova.LCT.GigabitSystem.UI;
using Nova.LCT.Message.Client;
using Nova.Message.Common;
using Xunit;

namespace Embedded.Tests.Parts
{
    public class FormMainTests
    {
        /// <summary>
        /// Reads a non-public instance field of FormMain by name, such as a menu item or the proxy;
        /// public fields aren't matched by these flags.
        /// </summary>
        private static T Field<T>(object form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static object Call(object form, string name)
        {
            // A Type argument selects static methods of that type, as for Program; any other
            // object selects FormMain's instance and static methods.
            Type type = form as Type ?? typeof(FormMain);
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | (form is Type ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
            // The target is null for a static call. No arguments are passed, so only parameterless
            // methods can be called, and the return value (null for void) is handed back.
            return type.GetMethod(name, flags).Invoke(form is Type ? null : form, null);
        }

        /// <summary>
        /// The first line of the event (any event when null) the analytics stand-in wrote within a
        /// few seconds after the call, or null.
        /// </summary>
        private static string NextEvent(Action call, string name = null)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShenceEvents.log");
            // Counting the lines already there means only what call appends is searched, so events
            // from earlier tests in the same log never match.
            int before = File.Exists(file) ? File.ReadAllLines(file).Length : 0;
            call();
            // Thirty polls 100 ms apart make a window of about three seconds, and the whole log is
            // reread on each poll.
            for (int i = 0; i < 30; i++)
            {
                Thread.Sleep(100);
                string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                // With a name, a line matches only if it holds the JSON pair "event":"<name>", for
                // example "event":"lct_start"; without a name, the first new line of any event is
                // returned.
                string line = lines.Skip(before).FirstOrDefault(l => name == null || l.Contains("\"event\":\"" + name + "\""));
                if (line != null)
                {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// The user-defined command files, name and text in turn, in place of any there.
        /// </summary>
        private static void CommandFiles(params string[] nameAndText)
        {
            Directory.CreateDirectory(ConstValue.User_Defined);
            // Clearing out every file keeps files left by other tests out of the menu the form
            // builds from this folder.
            foreach (string file in Directory.GetFiles(ConstValue.User_Defined))
            {
                File.Delete(file);
            }
            // Arguments go in pairs, so "a.txt", "text" writes text to a.txt; each file is named
            // by the first string of its pair.
            for (int i = 0; i < nameAndText.Length; i += 2)
            {
                File.WriteAllText(Path.Combine(ConstValue.User_Defined, nameAndText[i]), nameAndText[i + 1]);
            }
        }

        /// <summary>
        /// The main window as Program.Main shows it, once it lists the stand-in's controllers; the
        /// updater's setting AutoStartState keeps the updater from starting.
        /// </summary>
        private static FormMain LoadedForm()
        {
            string updater = Path.Combine(Application.StartupPath, "AutoUpgrade");
            Directory.CreateDirectory(updater);
            // An empty executable and a configuration whose AutoStartState is true are all the
            // form finds in its updater folder.
            File.WriteAllText(Path.Combine(updater, "AutoUpgrade.exe"), "");
            File.WriteAllText(Path.Combine(updater, "AutoUpgrade.exe.config"),
                "<configuration><appSettings><add key=\"AutoStartState\" value=\"true\" /></appSettings></configuration>");
            // Show returns at once, unlike a modal display, so the helper can go on to wait while
            // the form fills its list.
            FormMain form = new FormMain();
            form.Show();
            // A first row in listView_Equipment is the sign that the controllers were read; the
            // tests then rely on that list and on the proxy that filled it.
            ImagequalityEditTests.WaitFor(() => Field<ListView>(form, "listView_Equipment").Items.Count > 0);
            return form;
        }

        /// <summary>
        /// Clicks a menu entry of the main window and lets answer act on the dialog it must open.
        /// </summary>
        private static void ClickAndAnswer<T>(FormMain form, string menu, Action<T> answer) where T : Form
        {
            // Only the timer sets this, once a dialog of type T was found and answered, so a click
            // that opens no such dialog fails the final assert.
            bool answered = false;
            // A Windows Forms timer ticks on the UI thread, so it keeps ticking inside the
            // dialog's modal message loop while PerformClick is blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only a modal form of type T counts, so a non-modal window of the same type left
                // open by an earlier step is passed over.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    // Stopping before answer runs keeps the timer from handling the same dialog
                    // twice if it ticks again while answer is still at work.
                    timer.Stop();
                    answered = true;
                    // Setting DialogResult on a modal form closes it, which ends the modal loop
                    // and lets PerformClick return.
                    answer(dialog);
                }
            };
            timer.Start();
            // PerformClick raises Click synchronously and returns only after the dialog it opens
            // has been closed.
            Field<ToolStripMenuItem>(form, menu).PerformClick();
            timer.Dispose();
            Assert.True(answered);
        }

        [Fact]
        public void TheStartListsTheStandInsControllersAndReportsThem()
        {
            FormMain form = null;
            // The form is created inside the action, so the lct_start event it sends while loading
            // is the one caught.
            string start = NextEvent(() => form = LoadedForm(), "lct_start");
            using (form)
            {
                ListView list = Field<ListView>(form, "listView_Equipment");
                // The three ports appear in this order, and COM5's second column shows the type
                // T3.
                Assert.Equal(new[] { "COM3", "COM4", "COM5" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("T3", list.Items[2].SubItems[1].Text);
                // The start event carries the controllers' ids, comma-separated, in its IdListVar
                // field.
                Assert.Contains("\"IdListVar\":\"1,12545,38402\"", start);
            }
        }

        [Fact]
        public void TheProgramPutsItselfIntoTheFirewallsAuthorizedApplications()
        {
            // Program is looked up by its full name in FormMain's assembly, and NetFwAddApps is
            // invoked as a static method with a display name and an executable path.
            Type program = typeof(FormMain).Assembly.GetType("Nova.GigabitController.Program");
            program.GetMethod("NetFwAddApps").Invoke(null, new object[] { "SyveTra", "/opt/NovaGigabitController.exe" });
            // The Windows Firewall manager is created from its ProgID, and the authorized
            // applications of its current profile are read back.
            NetFwTypeLib.INetFwMgr manager = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(NetFwTypeLib.ProgIdTypes.GetTypeFromProgID("HNetCfg.FwMgr"));
            // Single fails when no entry, or more than one, has that image path, so the call must
            // add exactly one.
            NetFwTypeLib.INetFwAuthorizedApplication app = manager.LocalPolicy.CurrentProfile.AuthorizedApplications.Cast<NetFwTypeLib.INetFwAuthorizedApplication>()
                .Single(a => a.ProcessImageFileName == "/opt/NovaGigabitController.exe");
            // The entry must carry the name given to NetFwAddApps and must be enabled.
            Assert.Equal("SyveTra", app.Name);
            Assert.True(app.Enabled);
        }

        [Fact]
        public void ScreenConfigurationReadsThePortOpensItsScreensAndRestoresOrReloadsThem()
        {
            using (FormMain form = LoadedForm())
            {
                // Retry on the mode dialog opens the screen window for the selected port, with its
                // screens read from that port.
                ClickAndAnswer<FrmSysConfigMode>(form, "ToolStripMenuItem_ScreenConfig", d => d.DialogResult = DialogResult.Retry);
                FrmLedScreenConfig screens = Field<FrmLedScreenConfig>(form, "_ledScreenConfig");
                // COM3 is selected when nothing is chosen. It has two screens, the first 1920
                // wide, and the scan board view ends as Done.
                Assert.Equal("COM3", screens.SelectedPortName);
                Assert.Equal(2, screens.LEDDisplayInfo.Count);
                Assert.Equal(1920, screens.LEDDisplayInfo[0].GetScreenSize().Width);
                Assert.Equal(Nova.LCT.Ncp.Manager.NcpFileModel.ScanBdShowType.Done, screens.ScanBdShow);
                Assert.True(screens.Visible);

                // A second Retry on the same port keeps the same window object and shows it again
                // instead of building a new one.
                ClickAndAnswer<FrmSysConfigMode>(form, "ToolStripMenuItem_ScreenConfig", d => d.DialogResult = DialogResult.Retry);
                Assert.Same(screens, Field<FrmLedScreenConfig>(form, "_ledScreenConfig"));
                Assert.True(screens.Visible);

                // Here the dialog's only combo box is switched to COM4 before Retry; Single fails
                // if the dialog has no combo box or several.
                ClickAndAnswer<FrmSysConfigMode>(form, "ToolStripMenuItem_ScreenConfig", d =>
                {
                    d.Controls.OfType<ComboBox>().Single().SelectedItem = "COM4";
                    d.DialogResult = DialogResult.Retry;
                });
                // Moving to COM4 reuses the window, points it at the new port and reloads its
                // screens, which come back empty from COM4.
                Assert.Equal("COM4", screens.SelectedPortName);
                Assert.Empty(screens.LEDDisplayInfo);
            }
        }

        [Fact]
        public void ImageQualityAfterApplyToAllRestoresTheGammaOfTheCardReadFromThePort()
        {
            using (FormMain form = LoadedForm())
            {
                // OK runs first, so the screens of COM3 are loaded before the image quality dialog
                // opens.
                ClickAndAnswer<FrmSysConfigMode>(form, "ToolStripMenuItem_ScreenConfig", d => d.DialogResult = DialogResult.OK);
                // Controls.Find searches nested controls too, so btnRecoveryGamma is found
                // wherever it sits in the dialog; it is clicked and the dialog closed.
                ClickAndAnswer<ImagequalityEngine.ImagequalityEdit>(form, "ToolStripMenuItem_ImageQuality", d =>
                {
                    ((Button)d.Controls.Find("btnRecoveryGamma", true)[0]).PerformClick();
                    d.Close();
                });
                // A reader built on the form's own proxy and on COM3 checks what the card holds
                // now, apart from anything the form shows.
                Nova.LCT.Ncp.Manager.DataFromScannerForNcp card = new Nova.LCT.Ncp.Manager.DataFromScannerForNcp(Field<ILCTServerBaseProxy>(form, "_proxy"), "COM3");
                // ScannerGammaValueAddr is read one byte at a time until it holds 28 or WaitFor
                // gives up.
                Assert.True(ImagequalityEditTests.WaitFor(() => card.ReadData((uint)Nova.Equipment.Protocol.AddressMapping.ScannerGammaValueAddr, 1)[0] == 28));
            }
        }

        [Fact]
        public void CancelAndOkLeaveNoScreenWindowOpenAndUnlock()
        {
            using (FormMain form = LoadedForm())
            {
                // Cancel must leave _ledScreenConfig null, so no screen window is kept.
                ClickAndAnswer<FrmSysConfigMode>(form, "ToolStripMenuItem_ScreenConfig", d => d.DialogResult = DialogResult.Cancel);
                Assert.Null(Field<FrmLedScreenConfig>(form, "_ledScreenConfig"));

                // OK builds the window but keeps it hidden, marks it to send its screen
                // information and loads both screens of COM3.
                ClickAndAnswer<FrmSysConfigMode>(form, "ToolStripMenuItem_ScreenConfig", d => d.DialogResult = DialogResult.OK);
                FrmLedScreenConfig screens = Field<FrmLedScreenConfig>(form, "_ledScreenConfig");
                Assert.False(screens.Visible);
                Assert.True(screens.IsSendScreenInfo);
                Assert.Equal(2, screens.LEDDisplayInfo.Count);
            }
        }
    
        [Fact]
        public void UserDefinedMenuListsAtMostTheMaxCountAndAClickWritesTheFile()
        {
            // Three files face a menu that may list only two. a.txt starts with a line beginning
            // with #, then a line ending in address 0x100 and the bytes 0x12 0x34 that the click
            // should write.
            CommandFiles("a.txt", "# two bytes\n0 0 0 0x100 0x12 0x34\n", "b.txt", "0 0 0 0x200 1\n", "c.txt", "0 0 0 0x300 1\n");
            using (FormMain form = LoadedForm())
            {
                ILCTServerBaseProxy proxy = Field<ILCTServerBaseProxy>(form, "_proxy");
                ToolStripMenuItem menu = Field<ToolStripMenuItem>(form, "ToolStripMenuItem_Information");
                // Only two entries appear for three files, and the first is named after a.txt
                // without its extension.
                Assert.Equal(2, menu.DropDownItems.Count);
                Assert.Equal("a", menu.DropDownItems[0].Text);

                // The click is expected to write a.txt's bytes through the form's proxy.
                menu.DropDownItems[0].PerformClick();

                byte[] stored = null;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    // Two bytes are read back from address 0x100 on COM3 with every index 0; the
                    // callback takes the reply data and releases the wait.
                    proxy.SendRequestReadData(new PackageRequestReadData("COM3", 0, 0, 0, 0, 0x100, 2, null, (s, e) =>
                    {
                        stored = ((PackageRequestReadData)e.Request).ReplyData;
                        done.Set();
                    }));
                    // Three seconds is the limit for the reply, so a missing reply fails here
                    // instead of hanging the test.
                    Assert.True(done.WaitOne(3000));
                }
                Assert.Equal(new byte[] { 0x12, 0x34 }, stored);
            }
        }
    
        [Fact]
        public void AMissingCommandFileIsReportedWhenClicked()
        {
            // The menu is built while removed.txt exists; the file is then deleted, so the entry
            // points at nothing when clicked.
            CommandFiles("removed.txt", "0 0 0 0x100 1\n");
            using (FormMain form = LoadedForm())
            {
                File.Delete(Path.Combine(ConstValue.User_Defined, "removed.txt"));
                ToolStripItem item = Field<ToolStripMenuItem>(form, "ToolStripMenuItem_Information").DropDownItems[0];
                string shown = null;
                // The message box blocks PerformClick in its own loop. This timer ticks on the UI
                // thread every 200 ms, records the message of each open box and closes the box so
                // the click can return.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    foreach (Nova.Windows.Forms.CustomMessageBox box in Application.OpenForms.OfType<Nova.Windows.Forms.CustomMessageBox>().ToList())
                    {
                        shown = box.Message;
                        box.Close();
                    }
                };
                timer.Start();
                item.PerformClick();
                timer.Stop();
                // Only the message of the last box closed is kept, and it must be the missing-file
                // text.
                Assert.Equal("不存在该文档!", shown);
            }
        }

        [Fact]
        public void AnalyticsEventsGoToTheirChannelsAndNoneWithThePrivacySwitchOn()
        {
            FormMain form = null;
            // As in the start test, the form is created inside the action so that lct_start is
            // captured.
            string start = NextEvent(() => form = LoadedForm(), "lct_start");
            using (form)
            {
                // COM5 is an asynchronous T3: its SN comes from AsyncDeviceVersion.
                Assert.Contains("\"SnListVar\":\"SN0000000001,SN0000000002,SN0000000003\"", start);
                // Each label handed to HandleShenceData goes out under its own event name; the
                // first call passes no table and the second an empty one.
                Assert.Contains("\"event\":\"lct_home_page_click\"", NextEvent(() => form.HandleShenceData("画质引擎", null)));
                Assert.Contains("\"event\":\"operation_LCT\"", NextEvent(() => form.HandleShenceData("发送", new Hashtable())));
                // The search label is sent as lct_config_search, and the table's values go with
                // it, so A1 shows up in the logged line.
                string search = NextEvent(() => form.HandleShenceData("云端配置文件搜索", new Hashtable { { "search_type_var", "sn" }, { "value", "A1" }, { "result_var", "ok" } }));
                Assert.Contains("\"event\":\"lct_config_search\"", search);
                Assert.Contains("A1", search);

                // With the privatization switch on, no event of any kind may be logged within the
                // three-second wait.
                CloudBuryPointManager.Helper.ShenceDataHelper.SetConfigValue("PingBossPrivatizationSwitch", "true");
                try
                {
                    Assert.Null(NextEvent(() => form.HandleShenceData("画质引擎", null)));
                }
                finally
                {
                    // The switch is turned back off in finally, so later tests still see their
                    // events even if the assert fails.
                    CloudBuryPointManager.Helper.ShenceDataHelper.SetConfigValue("PingBossPrivatizationSwitch", "false");
                }
            }
        }

        [Fact]
        public void UpdateTmpFilesReplaceTheirFiles()
        {
            // The folder sits under the startup path, where RecoverUpdateTmpFile finds the .utmp
            // file without being told about it.
            string folder = Path.Combine(Application.StartupPath, "UtmpTest");
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "a.dll"), "old");
                File.WriteAllText(Path.Combine(folder, "a.dll.utmp"), "new");
                // RecoverUpdateTmpFile is static, so the Type is passed and the method runs
                // without an instance.
                Call(typeof(FormMain), "RecoverUpdateTmpFile");
                Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "a.dll")));
                // The .utmp file's text replaces a.dll's, and the .utmp file is gone afterwards.
                Assert.False(File.Exists(Path.Combine(folder, "a.dll.utmp")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PasswordIsReadFromConfigXmlThenConfigTxtThenTheInstallFolder()
        {
            string xml = ConstValue.CONFIG_FOLDER + "PassWord.xml";
            string txt = ConstValue.CONFIG_FOLDER + "PassWord.txt";
            // Both files are deleted first, so the new form can only fall back to the built-in
            // default.
            File.Delete(xml);
            File.Delete(txt);
            using (FormMain form = new FormMain())
            {
                // With neither file in CONFIG_FOLDER, ADVANCED_USER_PW holds DEFAULT_PASSWORD.
                Assert.Equal("DEFAULT_PASSWORD", Field<string>(form, "ADVANCED_USER_PW"));
                try
                {
                    Directory.CreateDirectory(ConstValue.CONFIG_FOLDER);
                    // With only the text file present, GetPassWord takes its whole content as the
                    // password.
                    File.WriteAllText(txt, "fromtxt");
                    Call(form, "GetPassWord");
                    Assert.Equal("fromtxt", Field<string>(form, "ADVANCED_USER_PW"));
                    // The XML file, written for the AdvanceUser entry, is added while the text
                    // file is still there, so fromxml winning shows that the XML file is read
                    // first.
                    PasswordLogFile.CreateDefaultPasswordFile(xml, PasswordLogType.AdvanceUser.ToString(), "fromxml");
                    Call(form, "GetPassWord");
                    Assert.Equal("fromxml", Field<string>(form, "ADVANCED_USER_PW"));
                }
                finally
                {
                    // Both files are removed even on failure, so other tests start without a saved
                    // password.
                    File.Delete(xml);
                    File.Delete(txt);
                }
            }
        }

        [Fact]
        public void ReadConfigFileTakesTheSavedLanguageOrChinese()
        {
            Type program = typeof(FormMain).Assembly.GetType("Nova.GigabitController.Program");
            // Without the application config file, ReadConfigFile falls back to Chinese, and the
            // message box's language file points at the zh-CN resources.
            File.Delete(ConstValue.APPLICATION_CONFIG_FILE);
            Call(program, "ReadConfigFile");
            Assert.EndsWith(@"Lang\zh-CN\FormMain.zh-CN.resources", Nova.Windows.Forms.CustomMessageBox.LangFileName);

            string langFolder = Path.Combine(Application.StartupPath, "Lang", "en");
            Directory.CreateDirectory(langFolder);
            Directory.CreateDirectory(ConstValue.CONFIG_FOLDER);
            try
            {
                // The saved language, en, is taken from the LastLangExtern element.
                File.WriteAllText(ConstValue.APPLICATION_CONFIG_FILE, "<ProgramConfig><LastLangExtern>en</LastLangExtern></ProgramConfig>");
                using (ResourceWriter writer = new ResourceWriter(Path.Combine(langFolder, "FormMain.en.resources")))
                {
                    // The resources file holds the FormMain_String table, and ReadConfigFile must
                    // load it, as the ProgramHasStart entry read back from _hsLangTable shows.
                    writer.AddResource("FormMain_String", new Hashtable { { "ProgramHasStart", "Already running" } });
                }
                Call(program, "ReadConfigFile");
                Assert.EndsWith(@"Lang\en\FormMain.en.resources", Nova.Windows.Forms.CustomMessageBox.LangFileName);
                // _hsLangTable is a static non-public field of Program that holds the strings
                // loaded for the chosen language.
                Hashtable table = (Hashtable)program.GetField("_hsLangTable", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Equal("Already running", table["ProgramHasStart"]);
            }
            finally
            {
                File.Delete(ConstValue.APPLICATION_CONFIG_FILE);
                // The whole Lang folder under the startup path is deleted along with the config
                // file.
                Directory.Delete(Path.Combine(Application.StartupPath, "Lang"), true);
            }
        }
    }
}
