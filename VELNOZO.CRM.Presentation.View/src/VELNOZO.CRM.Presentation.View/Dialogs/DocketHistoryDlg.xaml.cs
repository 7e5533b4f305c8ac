/*
 * Shows the status history of one docket in a modal grid, with the docket number in the window
 * title.
 */
using System.Collections.Generic;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The status history of a cover docket (edit cover docket).
    /// </summary>
    public partial class DocketHistoryDlg : Window
    {
        public DocketHistoryDlg()
        {
            InitializeComponent();
        }

        public void Execute(string docket_num, List<DocketsHist> history)
        {
            Title = "Docket history: " + docket_num;
            // Filled before ShowDialog, which blocks until the window closes, so the rows are
            // there when it opens.
            dataGridItems.ItemsSource = history;
            ShowDialog();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
