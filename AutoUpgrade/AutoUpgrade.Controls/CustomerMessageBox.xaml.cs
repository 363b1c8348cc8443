using System.Windows;

namespace AutoUpgrade.Controls
{
    /// <summary>
    /// A modal message with an OK button.
    /// </summary>
    public partial class CustomerMessageBox : Window
    {
        public CustomerMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message until the user closes it.
        /// </summary>
        public static bool? ShowDialog(string message)
        {
            CustomerMessageBox box = new CustomerMessageBox();
            box.MessageText.Text = message;
            box.Owner = Application.Current.MainWindow;
            return box.ShowDialog();
        }
    }
}
