/*
 * Shows the QuickBooks import errors and sends the ones the user checked back to the tools
 * controller. It then reads the error list again so the grid shows the updated status.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks import errors (dialog of the tools menu): the checked errors' rows are set for a new import.
    /// </summary>
    public class QBErrModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private List<QBErr> m_errors;

        public QBErrModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "QuickBooks Import Errors";
            this.Errors = controller.FillQBErr();
            this.UpdateCommand = new RelayCommand(this.Update);
            // Close goes straight to the controller; nothing is saved.
            this.CloseCommand = new RelayCommand(() => this.controller.CloseQBErr());
        }

        public List<QBErr> Errors
        {
            get { return this.m_errors; }
            set
            {
                this.m_errors = value;
                this.RaisePropertyChanged("Errors");
            }
        }

        public RelayCommand UpdateCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        private void Update()
        {
            // Only rows whose ischecked flag is set are collected.
            List<QBErr> l = this.Errors.Where(p => p.ischecked).ToList();
            // When nothing is checked, Update makes no call and leaves the list as it is.
            if (l.Count > 0)
            {
                this.controller.UpdateQBStatus(l);
                this.Errors = this.controller.FillQBErr();
            }
        }
    }
}
