/*
 * Lists releases for the chosen year, publication and month, and gives every checked row the
 * selected status in a single controller call. It then reloads the rows. The statuses are fetched
 * once, in the constructor. Update is bound straight to UpdateCommand, not through LoadRows, so it
 * checks its own preconditions.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Magazine status editor (dialog of the tools menu): the checked releases get the chosen status.
    /// </summary>
    public class MagStatusEditorModel : MagEditorModelBase
    {
        private List<MagStatusEditorDTO> m_rows = new List<MagStatusEditorDTO>();

        public MagStatusEditorModel(IToolsController controller) : base(controller, "Magazine Statuses")
        {
            this.Statuses = controller.GetMagStatusesList();
            this.UpdateCommand = new RelayCommand(this.Update);
            this.CloseCommand = new RelayCommand(() => this.Controller.CloseMagStatusEditor());
        }

        public List<MagStatusEditorDTO> Rows
        {
            get { return this.m_rows; }
            set
            {
                this.m_rows = value;
                this.RaisePropertyChanged("Rows");
            }
        }

        public List<MagStatusesDTO> Statuses { get; private set; }

        public MagStatusesDTO SelectedStatus { get; set; }

        public RelayCommand UpdateCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        protected override void Load()
        {
            this.Rows = this.Controller.GetDisps1(this.SelectedYear, this.SelectedPublication.ID, this.SelectedMonth.monthNum, this.ActiveOnly);
        }

        private void Update()
        {
            // Checked rows 12 and 15 give "12,15". With no row checked the result is "".
            string ids = string.Join(",", this.Rows.Where(p => p.IsChecked).Select(p => p.ID));
            // A year, publication and month, a status and at least one checked row are all
            // required; otherwise nothing is sent.
            if (!this.IsChosen || this.SelectedStatus == null || ids == "")
            {
                return;
            }
            this.Controller.UpdateMagStatus(this.SelectedYear, this.SelectedPublication.ID, this.SelectedMonth.monthNum, ids, this.SelectedStatus.StatusID);
            // Rows is replaced with what the controller now returns for the same choice.
            this.Load();
        }
    }
}
