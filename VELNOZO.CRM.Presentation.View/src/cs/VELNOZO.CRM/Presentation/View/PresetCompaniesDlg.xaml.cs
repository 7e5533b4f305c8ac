using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for PresetCompaniesDlg.xaml
    /// </summary>
    public partial class PresetCompaniesDlg : Window
    {
        /// <summary>
        /// Only loads the XAML; the dialog has no code-behind logic.
        /// </summary>
        public PresetCompaniesDlg()
        {
            InitializeComponent();
        }
    }
}
