using System;
using System.Threading;
using System.Windows.Forms;
using Nova.LCT.GigabitSystem.Log;
using Nova.Windows.Forms;

namespace Nova.Diagnostics.ExceptionHandle
{
    /// <summary>
    /// Catches the exceptions nothing else handles: logs them and tells the user.
    /// </summary>
    public static class ExceptionHandle
    {
        /// <summary>
        /// Hooks the UI thread's and the application domain's unhandled exceptions.
        /// </summary>
        public static void InitializeUIThreadExceptionHandler()
        {
            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowError(e.Exception);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ShowError(e.ExceptionObject);
        }

        private static void ShowError(object error)
        {
            SystemLogCtrl.Error(Convert.ToString(error));
            string text = error is Exception ex ? ex.Message : Convert.ToString(error);
            CustomMessageBox.ShowCustomMessageBox(null, text, "", MessageBoxButtons.OK, MessageBoxIconType.Error);
        }
    }
}
