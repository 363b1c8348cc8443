using AutoUpgrade.Entities;
using AutoUpgrade.ViewModel;
using AutoUpgrade.Views;
using System;
using System.Windows;

namespace AutoUpgrade
{
    /// <summary>
    /// The updater. Started by the main program as "4 &lt;product name&gt; &lt;version&gt; &lt;1|2&gt;" it
    /// checks the server for a newer package; started without arguments it installs a zip package.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            App app = new App();
            Window window;
            if (args.Length >= 4)
            {
                AutoUpgradeVM vm = new AutoUpgradeVM
                {
                    Mode = (UpgradeEnum)int.Parse(args[0]),
                    SoftName = args[1],
                    LocalSoftVer = args[2],
                    PublishState = (PublishType)int.Parse(args[3]),
                };
                window = new AutoUpgradeWindow { DataContext = vm };
                vm.DetectingVersionVisible = Visibility.Visible;
                vm.DetectUpgraderInfo();
            }
            else
            {
                window = new UpgradeSoftZipWindow { DataContext = new UpgradeSoftZipVM() };
            }
            app.Run(window);
        }

        /// <summary>
        /// Ends the updater with the exit code.
        /// </summary>
        public static new void Exit(int exitCode)
        {
            Current.Shutdown(exitCode);
        }
    }
}
