using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for QBErrView.xaml
    /// </summary>
    public partial class QBErrView : Window
    {
        /// <summary>
        /// Only loads the XAML; the view has no code-behind logic.
        /// </summary>
        public QBErrView()
        {
            InitializeComponent();
        }
    }
}
