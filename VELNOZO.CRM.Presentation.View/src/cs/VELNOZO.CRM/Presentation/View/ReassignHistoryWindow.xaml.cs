using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ReassignHistoryWindow.xaml
    /// </summary>
    public partial class ReassignHistoryWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; the window has no code-behind logic.
        /// </summary>
        public ReassignHistoryWindow()
        {
            InitializeComponent();
        }
    }
}
