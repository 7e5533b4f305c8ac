using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for MagReleaseEditor.xaml
    /// </summary>
    public partial class MagReleaseEditor : Window
    {
        /// <summary>
        /// Only loads the XAML; the editor has no code-behind logic.
        /// </summary>
        public MagReleaseEditor()
        {
            InitializeComponent();
        }
    }
}
