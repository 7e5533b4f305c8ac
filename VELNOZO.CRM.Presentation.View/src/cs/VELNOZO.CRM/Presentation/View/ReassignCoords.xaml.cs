using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ReassignCoords.xaml
    /// </summary>
    public partial class ReassignCoords : Window
    {
        /// <summary>
        /// Only loads the XAML; the window has no code-behind logic.
        /// </summary>
        public ReassignCoords()
        {
            InitializeComponent();
        }
    }
}
