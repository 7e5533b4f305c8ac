using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ChangeCurrYearDlg.xaml
    /// </summary>
    public partial class ChangeCurrYearDlg : Window
    {
        /// <summary>
        /// Only loads the XAML; the dialog has no code-behind logic.
        /// </summary>
        public ChangeCurrYearDlg()
        {
            InitializeComponent();
        }
    }
}
