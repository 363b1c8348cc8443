using System.Windows;

namespace AutoUpgrade.Views
{
    /// <summary>
    /// The offline update window, bound to UpgradeSoftZipVM.
    /// </summary>
    public partial class UpgradeSoftZipWindow : Window
    {
        public UpgradeSoftZipWindow()
        {
            InitializeComponent();
        }
    }
}
