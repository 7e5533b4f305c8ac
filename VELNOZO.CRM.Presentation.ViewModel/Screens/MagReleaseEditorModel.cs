/*
 * Lists the magazine releases of the chosen year, publication and month, and on Save sends back
 * only the rows whose Activated box no longer matches their stored Active flag. Save then closes
 * the dialog, whether or not anything changed.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Magazine release schedule editor (dialog of the tools menu): releases activated or deactivated in the grid are saved.
    /// </summary>
    public class MagReleaseEditorModel : MagEditorModelBase
    {
        private List<MagReleaseEditorDTO> m_rows = new List<MagReleaseEditorDTO>();

        public MagReleaseEditorModel(IToolsController controller) : base(controller, "Magazine Schedule")
        {
            this.SaveCommand = new RelayCommand(this.Save);
            this.CloseCommand = new RelayCommand(() => this.Controller.CloseMagReleaseEditor());
        }

        public List<MagReleaseEditorDTO> Rows
        {
            get { return this.m_rows; }
            set
            {
                this.m_rows = value;
                this.RaisePropertyChanged("Rows");
            }
        }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        protected override void Load()
        {
            // In the shown code this runs only through LoadRows, after IsChosen, so
            // SelectedPublication and SelectedMonth are not null here.
            this.Rows = this.Controller.GetMagazineSchedule(this.SelectedYear, this.SelectedPublication.ID, this.SelectedMonth.monthNum, this.ActiveOnly);
        }

        // the releases whose Activated box differs from their active flag
        private void Save()
        {
            // Only "Y" counts as active. For example, Active "Y" with Activated false is sent as
            // (ID, false), while Active "N" with Activated false is skipped.
            List<MagReleaseActivationDTO> l = this.Rows.Where(p => p.Activated != (p.Active == "Y")).Select(p => new MagReleaseActivationDTO { ID = p.ID, Activated = p.Activated }).ToList();
            // With no changed rows the update call is skipped, but the dialog still closes.
            if (l.Count > 0)
            {
                this.Controller.UpdateActivation(l);
            }
            this.Controller.CloseMagReleaseEditor();
        }
    }
}
