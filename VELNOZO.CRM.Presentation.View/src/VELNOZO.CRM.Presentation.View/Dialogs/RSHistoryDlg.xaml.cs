using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Every value saved for a release's page-count parameters (RSHistoryModel.History).
    /// </summary>
    public partial class RSHistoryDlg : Window
    {
        public RSHistoryDlg()
        {
            // Builds the window only; this class adds no behaviour of its own.
            InitializeComponent();
        }
    }
}
