using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Rep selection, shown in a dialog window; its DataContext is a RepSelectionViewModel
    ///     (OK / Cancel close it through CLOSE_ART_NOT_IN_EMAIL_LIST_REPORT_VIEW)
    /// </summary>
    public partial class RepSelectionView : UserControl
    {
        /// <summary>
        /// No logic of its own; everything lives in the XAML and the model.
        /// </summary>
        public RepSelectionView()
        {
            InitializeComponent();
        }
    }
}
