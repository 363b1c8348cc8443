/*
 * Builds and shows a modal dialog with an icon, a wrapped message and a row of buttons that mirror
 * a MessageBoxButtons choice. ShowCustomMessageBox sets the properties on a new instance and then
 * shows it. The layout is built only in OnLoad, so these properties must be set before the dialog
 * is shown. Each button carries its own DialogResult, which closes the dialog and becomes the
 * value returned to the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nova.Windows.Forms
{
    /// <summary>
    /// The program's modal message box: an icon, the message and the buttons asked for.
    /// </summary>
    public class CustomMessageBox : Form
    {
        /// <summary>
        /// Boxes created after this is set stay above other windows.
        /// </summary>
        public static bool IsShowTopMost { get; set; }

        /// <summary>
        /// The language file of the program's texts.
        /// </summary>
        public static string LangFileName { get; set; }

        public string Message { get; set; }

        public MessageBoxIconType MessageType { get; set; }

        public MessageBoxButtons Buttons { get; set; }

        public CustomMessageBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // AutoSize with GrowAndShrink makes the form fit the table built in OnLoad, which is
            // why no fixed size is set.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // CenterParent centers the box on the owner passed to ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            // The static flag is read here once, so changing it later does not affect a box that
            // already exists.
            TopMost = IsShowTopMost;
        }

        /// <summary>
        /// Shows a box with the given text, caption, buttons and icon; returns the button chosen.
        /// </summary>
        public static DialogResult ShowCustomMessageBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIconType icon)
        {
            // The using block disposes the form after ShowDialog has returned its result.
            using (CustomMessageBox msg = new CustomMessageBox())
            {
                msg.Text = caption;
                msg.Message = text;
                msg.Buttons = buttons;
                msg.MessageType = icon;
                return msg.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Lays the box out from the properties set before it is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10) };
            // Only the Error type gets the error icon; every other MessageBoxIconType value falls
            // back to the information icon.
            Icon icon = MessageType == MessageBoxIconType.Error ? SystemIcons.Error : SystemIcons.Information;
            table.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = new Size(32, 32) }, 0, 0);
            // A MaximumSize height of 0 sets no height limit, so long text wraps at 400 pixels and
            // the label grows downward.
            table.Controls.Add(new Label { Text = Message, AutoSize = true, MaximumSize = new Size(400, 0), Margin = new Padding(10) }, 1, 0);
            // In a right-to-left flow, the first control added sits at the right edge.
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            DialogResult[] results = GetResults(Buttons);
            // Buttons are added from last to first into the right-to-left panel, so they read in
            // GetResults order from left to right. For YesNo, No goes in first at the right and
            // Yes ends up to its left.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                // The button text is the enum name, such as OK or Cancel.
                Button button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                buttonPanel.Controls.Add(button);
                // The first result (OK, Yes, Abort or Retry) becomes the button that Enter
                // presses.
                if (i == 0)
                {
                    AcceptButton = button;
                }
            }
            table.Controls.Add(buttonPanel, 0, 1);
            // The button row spans both columns, below the icon and the message.
            table.SetColumnSpan(buttonPanel, 2);
            Controls.Add(table);
            // The base call raises Load only after all controls exist, so Load handlers see the
            // full layout.
            base.OnLoad(e);
        }

        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                // OK, and any value without its own case, gives a single OK button.
                default:
                    return new[] { DialogResult.OK };
            }
        }
    }
}
