using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AssignZonesToRep.xaml
    /// </summary>
    public partial class AssignZonesToRep : Window
    {
        /// <summary>
        /// Only loads the XAML; the window has no code-behind logic.
        /// </summary>
        public AssignZonesToRep()
        {
            InitializeComponent();
        }
    }
}
