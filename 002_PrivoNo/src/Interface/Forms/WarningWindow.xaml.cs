/*
 * Modal warning dialog showing a title and a description, opened through OpenWarningWindow. Init
 * hides the shared progress bar if it is visible, applies the chosen WarningMode and shows the
 * dialog, then shows the progress bar again once the dialog closes. The title-bar system menu is
 * removed on load. Continue just closes the window, while Cancel closes it and throws the
 * exception given to OpenWarningWindow.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using PrivoNo.Resources;
using PrivoNo.Settings;

namespace PrivoNo.Interface.Forms
{
    public partial class WarningWindow : Window
    {
        /// <summary>
        /// These are the Win32 index of the window style value and the style bit for the title-bar
        /// system menu.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// Kept only so CancelButton_Click can throw it.
        /// </summary>
        private Exception _Exception;

        private WarningMode _WarningMode;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        
        private WarningWindow()
        {
            InitializeComponent();
            Title = Messages.WarningWindowWarningsAppearedTitle;
            ContinueButton.Content = Labels.WindowContinueButton;
            CancelButton.Content = Labels.WindowCancelButton;
        }

        /// <summary>
        /// Загрузка отдельного окна с предупреждениями
        /// </summary>
        public static void OpenWarningWindow(string warningTitle, string description, Exception ex, WarningMode warningMode = WarningMode.DEFAULT_WARNING)
        {
            var window = new WarningWindow();
            window.Init(warningTitle, description, ex, warningMode);
        }

        /// <summary>
        /// The progress bar is hidden first so it does not cover this modal window, and shown again
        /// when the user continues.
        /// </summary>
        private void Init(string warningTitle, string description, Exception ex, WarningMode warningMode)
        {
            // Remembers whether the bar was visible, so it is shown again afterwards only if it
            // was hidden here.
            bool progressHidden = ProgressBar.Instance.Visible;
            if (progressHidden)
                ProgressBar.Instance.Hide();
            
            _Exception = ex;
            _WarningMode = warningMode;
            
            ApplyMode();

            WarningTitle.Text = warningTitle; 
            WarningBox.Text = description;
            
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            new WindowInteropHelper(this).Owner = RuntimeSettings.Current.WindowHandle.Handle;
            // Blocks until the user presses a button; the following lines run after the window has
            // closed.
            ShowDialog();
            if (progressHidden)
                ProgressBar.Instance.Show();
        }

        private void ApplyMode()
        {
            // Only NO_CANCEL_WARNING changes the layout, leaving a single OK button; any other
            // mode keeps both Continue and Cancel.
            switch (_WarningMode)
            {
                case WarningMode.NO_CANCEL_WARNING:
                    CancelButton.Visibility = Visibility.Collapsed;
                    ContinueButton.Content = "OK";
                    break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU from the current style removes the system menu and close button
            // from the title bar, so the window is left through its own buttons.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }
        
        private void SkipButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Throws the exception passed to OpenWarningWindow once the window has been closed.
            throw _Exception;
        }
    }
}
