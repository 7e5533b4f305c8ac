/*
 * Lets the user pick a rep, shows the areas already assigned to that rep, and assigns the checked
 * magazine and envelope areas for a date range. Choosing a rep reloads its area list. Assign sends
 * the checked ids per area type to the controller and then reloads the list, so new assignments
 * appear at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Assign zones to a rep (dialog of the tools menu): the rep's zones, and the checked magazine areas (type M) and
    /// envelope areas (type I) assigned to him for the dates.
    /// </summary>
    public class AssignZonesToRepViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private ComboBoxRepsPairs m_selectedRep;
        private List<RepAreasDTO> m_repAreas = new List<RepAreasDTO>();

        public AssignZonesToRepViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Assign Zones To Rep";
            user u = controller.GetCurrentUserProfile().UserDetails;
            // The first argument is true only when IsFRVer returns true and the user's sendmsg is
            // "Y"; division, MDI version and user id come from the current profile.
            this.Reps = controller.getRepsByDIV(controller.IsFRVer() && u.sendmsg == "Y", u.user_division, u.mdiversion, u.id);
            this.MagAreas = controller.GetMagArea();
            this.EnvAreas = controller.GetEnvArea();
            // The range defaults to the whole current calendar year, 1 January through 31
            // December.
            this.StartDate = new DateTime(DateTime.Today.Year, 1, 1);
            this.EndDate = new DateTime(DateTime.Today.Year, 12, 31);
            this.AssignCommand = new RelayCommand(this.Assign);
        }

        public List<ComboBoxRepsPairs> Reps { get; private set; }

        public ComboBoxRepsPairs SelectedRep
        {
            get { return this.m_selectedRep; }
            set
            {
                this.m_selectedRep = value;
                this.RaisePropertyChanged("SelectedRep");
                // Every assignment reloads the rep's areas, including setting the same rep again
                // or setting null.
                this.LoadRepAreas();
            }
        }

        public List<RepAreasDTO> RepAreas
        {
            get { return this.m_repAreas; }
            set
            {
                this.m_repAreas = value;
                this.RaisePropertyChanged("RepAreas");
            }
        }

        public List<AreasDTO> MagAreas { get; private set; }

        public List<EnvelopsArea> EnvAreas { get; private set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public RelayCommand AssignCommand { get; private set; }

        private void LoadRepAreas()
        {
            // A null rep or a rep id of zero or less gives an empty list without calling the
            // controller.
            this.RepAreas = this.SelectedRep == null || this.SelectedRep.m_rep_id <= 0 ? new List<RepAreasDTO>() : this.controller.GetRepAreaList(this.SelectedRep.m_rep_id);
        }

        private void Assign()
        {
            // Without a valid rep, nothing is assigned and the list is not reloaded.
            if (this.SelectedRep == null || this.SelectedRep.m_rep_id <= 0)
            {
                return;
            }
            List<int> mag = this.MagAreas.Where(p => p.IsChecked).Select(p => p.ID).ToList();
            List<int> env = this.EnvAreas.Where(p => p.IsChecked).Select(p => p.Id).ToList();
            // Each type is sent only when at least one of its areas is checked, so with nothing
            // checked only the reload below runs.
            if (mag.Count > 0)
            {
                this.controller.AddMagZonesToRepforJasperReport('M', mag, this.SelectedRep.m_rep_id, this.StartDate, this.EndDate);
            }
            if (env.Count > 0)
            {
                this.controller.AddEnvZonesToRepforJasperReport('I', env, this.SelectedRep.m_rep_id, this.StartDate, this.EndDate);
            }
            // Reloading picks up the rows just written; the check marks on the area lists stay as
            // they are.
            this.LoadRepAreas();
        }
    }
}
