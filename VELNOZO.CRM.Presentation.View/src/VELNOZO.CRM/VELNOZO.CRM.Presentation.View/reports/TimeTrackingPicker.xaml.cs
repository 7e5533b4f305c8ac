/*
 * Modal picker whose Execute shows the dialog and, once it closes, turns the ReportPickerModel's
 * DialogResult into DlgResult: 1 for OK, 0 for anything else.
 */
using System.Collections.Generic;
using System.Windows;
using VELNOZO.CRM.Presentation.ViewModel.Reports;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Time report: the users whose time to show
    /// </summary>
    public partial class TimeTrackingPicker : Window
    {
        public TimeTrackingPicker()
        {
            InitializeComponent();
        }

        public Dictionary<int, string> UsersDict { get; set; }

        public int DlgResult { get; private set; }

        public void Execute()
        {
            ShowDialog();
            // Runs only after ShowDialog returns; the DataContext must be a ReportPickerModel.
            DlgResult = ((ReportPickerModel)DataContext).DialogResult == System.Windows.Forms.DialogResult.OK ? 1 : 0;
        }
    }
}
