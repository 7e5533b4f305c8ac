using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     The result of the connection check at the start; its DataContext is a CheckConnectionModel
    /// </summary>
    public partial class CheckConnectionDlg : Window
    {
        public CheckConnectionDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Public so the code that opened the dialog can close it from outside.
        /// </summary>
        public void CloseControl()
        {
            Close();
        }
    }
}
