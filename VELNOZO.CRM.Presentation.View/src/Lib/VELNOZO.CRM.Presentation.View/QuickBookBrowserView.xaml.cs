/*
 * Lets the user pick a QuickBooks company file with a standard open-file dialog and hands the
 * chosen path to the view model as its new file.
 */
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The QuickBooks company files (QuickBookBrowserViewModel)
    /// </summary>
    public partial class QuickBookBrowserView : UserControl
    {
        public QuickBookBrowserView()
        {
            InitializeComponent();
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog { Title = "QuickBooks company file", Filter = "QuickBooks company files (*.qbw)|*.qbw|All files (*.*)|*.*" };
            // ShowDialog returns a nullable bool, so comparing with true skips both Cancel and a
            // closed dialog. DataContext must be a QuickBookBrowserViewModel, or the cast throws.
            if (dlg.ShowDialog() == true)
            {
                ((QuickBookBrowserViewModel)DataContext).NewFile = dlg.FileName;
            }
        }
    }
}
