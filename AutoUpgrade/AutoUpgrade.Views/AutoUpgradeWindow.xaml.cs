using System.Windows;

namespace AutoUpgrade.Views
{
    /// <summary>
    /// The online update window, bound to AutoUpgradeVM.
    /// </summary>
    public partial class AutoUpgradeWindow : Window
    {
        public AutoUpgradeWindow()
        {
            InitializeComponent();
        }
    }
}
