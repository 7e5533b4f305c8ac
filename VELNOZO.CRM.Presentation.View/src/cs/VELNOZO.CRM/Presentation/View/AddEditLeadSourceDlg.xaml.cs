using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEditLeadSourceDlg.xaml
    /// </summary>
    public partial class AddEditLeadSourceDlg : Window
    {
        /// <summary>
        /// Only loads the XAML; the dialog has no code-behind logic.
        /// </summary>
        public AddEditLeadSourceDlg()
        {
            InitializeComponent();
        }
    }
}
