using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The "Startup" tab: the sales dashboard and the announcements of StartupViewModel
    /// </summary>
    public partial class StartupView : UserControl
    {
        /// <summary>
        /// Only builds the XAML; its content comes through the DataContext.
        /// </summary>
        public StartupView()
        {
            InitializeComponent();
        }
    }
}
