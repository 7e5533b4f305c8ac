/*
 * Backs a dialog that adds or edits one row of a lead source table. The constructor arguments fix
 * which table, row, parent and values are edited. OK checks the display text, hands the row to the
 * controller to save and then closes the dialog. Cancel closes it without saving.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Add / edit a lead source (or a lead source detail: table callinsource) of the lead sources dialog.
    /// </summary>
    public class AddEditLeadSourceDlgModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public AddEditLeadSourceDlgModel(IToolsController controller, string tableName, string opName, int id, int parentId, string display, string selectedActive)
        {
            this.controller = controller;
            this.TableName = tableName;
            this.OpName = opName;
            this.Id = id;
            this.ParentId = parentId;
            this.Display = display;
            this.SelectedActive = selectedActive;
            // With opName "Add", table "callinsource" gives the title "Add Lead Source Detail",
            // and any other table gives "Add Lead Source".
            this.Title = opName + (tableName == "callinsource" ? " Lead Source Detail" : " Lead Source");
            // These are the choices for the active flag, but SelectedActive is passed on as given
            // and is not checked against this list.
            this.ActiveList = new List<string> { "Y", "N" };
            this.OkCommand = new RelayCommand(this.Ok);
            this.CancelCommand = new RelayCommand(() => this.controller.CloseAddEditLeadSource());
        }

        public string TableName { get; set; }

        public string OpName { get; set; }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public string Display { get; set; }

        public string SelectedActive { get; set; }

        public List<string> ActiveList { get; private set; }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        private void Ok()
        {
            // Blank or null text leaves the dialog open with nothing saved. Otherwise the text is
            // trimmed before saving, and the dialog closes only after SaveLeadSource returns.
            if (string.IsNullOrWhiteSpace(this.Display))
            {
                return;
            }
            this.controller.SaveLeadSource(this.TableName, this.Id, this.ParentId, this.Display.Trim(), this.SelectedActive);
            this.controller.CloseAddEditLeadSource();
        }
    }
}
