using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for PresetDlgCateg.xaml
    /// </summary>
    public partial class PresetDlgCateg : Window
    {
        /// <summary>
        /// Only loads the XAML; the dialog has no code-behind logic.
        /// </summary>
        public PresetDlgCateg()
        {
            InitializeComponent();
        }
    }
}
