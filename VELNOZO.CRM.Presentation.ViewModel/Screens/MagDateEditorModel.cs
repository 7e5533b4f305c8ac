/*
 * Sets the due date and CP date on the checked magazine releases of the year, publication and
 * month chosen in the base editor. Load fetches the rows for that choice, and Update writes the
 * dates for the checked ids, then loads again so the grid shows the stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Magazine due dates editor: the checked releases get the due date and the CP week.
    /// </summary>
    public class MagDateEditorModel : MagEditorModelBase
    {
        private List<MagDateEditorDTO> m_rows = new List<MagDateEditorDTO>();

        public MagDateEditorModel(IToolsController controller) : base(controller, "Magazine Due Dates")
        {
            // Both dates default to today.
            this.DueDate = DateTime.Today;
            this.CPDate = DateTime.Today;
            this.UpdateCommand = new RelayCommand(this.Update);
            this.CloseCommand = new RelayCommand(() => this.Controller.CloseMagDateEditor());
        }

        public List<MagDateEditorDTO> Rows
        {
            get { return this.m_rows; }
            set
            {
                this.m_rows = value;
                this.RaisePropertyChanged("Rows");
            }
        }

        public DateTime DueDate { get; set; }

        public DateTime CPDate { get; set; }

        public RelayCommand UpdateCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        protected override void Load()
        {
            this.Rows = this.Controller.GetDisps(this.SelectedYear, this.SelectedPublication.ID, this.SelectedMonth.monthNum, this.ActiveOnly);
        }

        private void Update()
        {
            // The ids of the checked rows are joined with commas, for example rows 3, 7 and 9 give
            // "3,7,9"; with none checked the result is empty.
            string ids = string.Join(",", this.Rows.Where(p => p.IsChecked).Select(p => p.ID));
            // Nothing is written unless the base editor reports a complete choice and at least one
            // row is checked.
            if (!this.IsChosen || ids == "")
            {
                return;
            }
            this.Controller.UpdateDueDate(this.SelectedYear, this.SelectedPublication.ID, this.SelectedMonth.monthNum, ids, this.DueDate, this.CPDate);
            // The reload replaces Rows, so check marks are cleared after each update.
            this.Load();
        }
    }
}
