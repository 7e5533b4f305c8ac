/*
 * Lists the mailing years and lets the user make one the current year through the controller.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Current mailing year (dialog of the tools menu): the mailing years, the current one chosen.
    /// </summary>
    public class ChangeCurrYearModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ChangeCurrYearModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Current Mailing Year";
            int curr;
            // The controller returns the year list and, through the out parameter, the year to
            // preselect.
            this.Years = controller.GetMailingYearList(out curr);
            this.SelectedYear = curr;
            this.OkCommand = new RelayCommand(() =>
            {
                // The year is stored before the dialog closes; Cancel closes it without storing
                // anything.
                this.controller.SetCurrYear(this.SelectedYear);
                this.controller.CloseCurrYearDlg();
            });
            this.CancelCommand = new RelayCommand(() => this.controller.CloseCurrYearDlg());
        }

        public List<int> Years { get; private set; }

        public int SelectedYear { get; set; }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
