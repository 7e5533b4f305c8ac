using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for UserProfileDlg.xaml
    /// </summary>
    public partial class UserProfileDlg : Window
    {
        /// <summary>
        /// Only loads the XAML; the dialog has no code-behind logic.
        /// </summary>
        public UserProfileDlg()
        {
            InitializeComponent();
        }
    }
}
