/*
 * Reads a command file line by line, checks the numbers on each line, and sends the trailing bytes
 * as one write request per target port, waiting for each reply before going on.
 * ExecuteUserDefineCommand parses the lines and picks the ports, TryParseNumber reads each field,
 * and Write turns one line into a request through the proxy. Write blocks until the request's
 * callback fires or the timeout runs out. Problems are collected while the whole file runs, then
 * logged and shown together in one error box at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.Message.Client;
using Nova.Message.Common;

namespace Nova.LCT.GigabitSystem.UI
{
    /// <summary>
    /// 自检: runs user-defined command files on the hardware. A command file holds one write per
    /// line, "sender port scanBoard address byte byte ...", numbers decimal or 0x-hex; blank lines
    /// and lines starting with # are skipped. Each write goes to the given port, or to every
    /// connected port when none is given.
    /// </summary>
    public class SelfTest : Form
    {
        /// <summary>
        /// In milliseconds. This is both the request's own timeout and the longest wait for its
        /// callback, so each port of each line can hold the calling thread for about three seconds.
        /// </summary>
        private const int WRITE_TIMEOUT = 3000;

        private readonly ILCTServerBaseProxy _proxy;
        private readonly string _portName;
        private readonly bool _isDemoMode;
        private string _frmMainLangFile;
        private string _protocolLangFile;

        public SelfTest(ILCTServerBaseProxy proxy, string portName, bool isDemoMode)
        {
            _proxy = proxy;
            _portName = portName;
            _isDemoMode = isDemoMode;
        }

        public void UpdateFont(Font font)
        {
            // A null font keeps the current one.
            if (font != null)
            {
                this.Font = font;
            }
        }

        public void UpdateLanguage(string frmMainLangFile, string protocolLangFile)
        {
            _frmMainLangFile = frmMainLangFile;
            _protocolLangFile = protocolLangFile;
        }

        /// <summary>
        /// Sends every command of the file; a bad line or a failed write is logged and shown, and the rest still run.
        /// </summary>
        public void ExecuteUserDefineCommand(string filePath)
        {
            List<string> errors = new List<string>();
            // A missing or unreadable file throws here, and nothing in this method catches it, so
            // that case shows no error box.
            string[] lines = File.ReadAllLines(filePath);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                // Trim runs first, so a # that follows leading spaces still marks a comment line.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // Spaces, tabs and commas all separate fields, and a run of them counts as one, so
                // "1, 2  3" gives three fields.
                string[] parts = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                uint[] values = new uint[parts.Length];
                // Fields 0 to 3 are sender, port, scan board and address, so at least one data
                // byte in field 4 is required. A line of exactly four numbers is rejected.
                bool valid = parts.Length >= 5;
                for (int j = 0; valid && j < parts.Length; j++)
                {
                    // Each field has its own upper limit. Index 3 (the address) takes any 32-bit
                    // value, index 2 (the scan board) at most 0xFFFF, and every other field, each
                    // data byte included, at most 0xFF. The loop stops at the first bad field. For
                    // example, 0x100 in field 4 fails, so the whole line is reported and nothing
                    // is sent for it.
                    valid = TryParseNumber(parts[j], out values[j]) && values[j] <= (j == 3 ? uint.MaxValue : j == 2 ? 0xFFFFu : 0xFFu);
                }
                if (!valid)
                {
                    // The reported line number is 1-based and also counts skipped blank and
                    // comment lines, so it matches the line's position in the file.
                    errors.Add(string.Format("{0} 第{1}行: {2}", Path.GetFileName(filePath), i + 1, line));
                    continue;
                }
                byte[] data = new byte[parts.Length - 4];
                for (int j = 0; j < data.Length; j++)
                {
                    // Fields 4 onward are the data. They were all checked against 0xFF, so the
                    // cast keeps every value.
                    data[j] = (byte)values[j + 4];
                }
                List<string> ports = new List<string>();
                if (string.IsNullOrEmpty(_portName))
                {
                    // With no port given, the write goes to every key in the proxy's equipment
                    // table as it stands for this line. If the table is empty, the line sends
                    // nothing and reports no error.
                    ports.AddRange(_proxy.EquipmentTable.Keys);
                }
                else
                {
                    ports.Add(_portName);
                }
                foreach (string port in ports)
                {
                    // The range checks above make these casts lossless. A failure is recorded per
                    // port, so one line can add several errors.
                    if (!Write(port, (byte)values[0], (byte)values[1], (ushort)values[2], values[3], data))
                    {
                        errors.Add(string.Format("{0} 第{1}行: {2} ({3})", Path.GetFileName(filePath), i + 1, line, port));
                    }
                }
            }
            foreach (string error in errors)
            {
                SystemLogCtrl.Error("SelfTest>>" + error);
            }
            if (errors.Count > 0)
            {
                // The box appears only when something failed; a run with no errors shows nothing.
                Nova.Windows.Forms.CustomMessageBox.ShowCustomMessageBox(this, string.Join(Environment.NewLine, errors), "", MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Error);
            }
        }

        private bool Write(string port, byte sender, byte outputPort, ushort scanBoard, uint address, byte[] data)
        {
            bool succeed = false;
            // The callback sets succeed before it sets the event, so once WaitOne returns true,
            // the value read on the return line is the one the callback wrote.
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The 32-bit address is split into its high and low 16-bit halves; for example,
                // 0x00012345 becomes 0x0001 and 0x2345.
                PackageRequestWriteData request = new PackageRequestWriteData(port, 0xFE, sender, 1, outputPort, scanBoard,
                    (ushort)(address >> 16), (ushort)(address & 0xFFFF), 0, TimeSpan.FromMilliseconds(WRITE_TIMEOUT), "UserDefine",
                    false, data, data.Length, null,
                    (s, e) =>
                    {
                        // A write counts as successful only if the transfer result is Ok and the
                        // acknowledge code is zero.
                        succeed = e.Request.CommResult == Nova.IO.Port.CommResults.Ok && e.Request.AckCode == 0;
                        done.Set();
                    });
                // The order matters. If the proxy refuses the request, there is no wait at all. If
                // the callback does not arrive within the timeout, the result is false whatever
                // succeed holds.
                return _proxy.SendRequestWriteData(request) && done.WaitOne(WRITE_TIMEOUT) && succeed;
            }
        }

        private static bool TryParseNumber(string text, out uint value)
        {
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                // Only hex digits may follow the 0x or 0X prefix, so a bare prefix or any non-hex
                // character fails.
                return uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            }
            // NumberStyles.None allows plain decimal digits only, with no sign, spaces or
            // separators, so -1 or +5 makes the whole line invalid.
            return uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
