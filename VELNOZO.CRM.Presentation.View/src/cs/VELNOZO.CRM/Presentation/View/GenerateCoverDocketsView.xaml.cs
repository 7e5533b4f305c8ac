using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for GenerateCoverDocketsView.xaml
    /// </summary>
    public partial class GenerateCoverDocketsView : Window
    {
        /// <summary>
        /// Only loads the XAML; the view has no code-behind logic.
        /// </summary>
        public GenerateCoverDocketsView()
        {
            InitializeComponent();
        }
    }
}
