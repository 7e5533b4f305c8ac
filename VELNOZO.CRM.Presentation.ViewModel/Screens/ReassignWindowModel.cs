/*
 * Moves clients of one rep to another rep, filtered by stage. Choosing FromRep or SelectedStage
 * reloads the client rows at once through their setters. Reassign takes the rows selected in the
 * grid, as reported by the controller rather than a bound property, builds one update record for
 * each with its lead, stage and categories looked up from the controller, and sends them in one
 * call with the IsAdd and IsTransfer flags before reloading.
 */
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
    /// Reassign clients to reps (dialog of the tools menu): the clients of a rep; the rows selected in the grid go to
    /// another rep (or get a new contract with him, with their future orders if transferred).
    /// </summary>
    public class ReassignWindowModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private ComboBoxRepsPairs m_fromRep;
        private StagesDto m_selectedStage;
        private List<ReassignItem> m_items = new List<ReassignItem>();

        public ReassignWindowModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Reassign";
            user u = controller.GetCurrentUserProfile().UserDetails;
            // The rep list depends on the current user: the first argument is true only in the
            // franchise version when the user's sendmsg is Y, and the user's division, mdiversion
            // and ID are passed as well.
            this.Reps = controller.getRepsByDIV(controller.IsFRVer() && u.sendmsg == "Y", u.user_division, u.mdiversion, u.id);
            this.Stages = controller.GetStages();
            // Setting the field rather than the property skips a Load here; with no FromRep yet,
            // it would only clear the rows.
            this.m_selectedStage = this.Stages.FirstOrDefault();
            this.ReassignCommand = new RelayCommand(this.Reassign);
        }

        public List<ComboBoxRepsPairs> Reps { get; private set; }

        public List<StagesDto> Stages { get; private set; }

        public ComboBoxRepsPairs FromRep
        {
            get { return this.m_fromRep; }
            set
            {
                this.m_fromRep = value;
                this.RaisePropertyChanged("FromRep");
                this.Load();
            }
        }

        public StagesDto SelectedStage
        {
            get { return this.m_selectedStage; }
            set
            {
                this.m_selectedStage = value;
                this.RaisePropertyChanged("SelectedStage");
                this.Load();
            }
        }

        public ComboBoxRepsPairs ToRep { get; set; }

        /// <summary>A new contract for the new rep (the old ones closed) rather than a change of rep.</summary>
        public bool IsAdd { get; set; }

        /// <summary>With a new contract: the orders still to come move to it.</summary>
        public bool IsTransfer { get; set; }

        public List<ReassignItem> Items
        {
            get { return this.m_items; }
            set
            {
                this.m_items = value;
                this.RaisePropertyChanged("Items");
            }
        }

        public RelayCommand ReassignCommand { get; private set; }

        private void Load()
        {
            // A missing rep, a rep ID of 0 or less, or no stage gives an empty list instead of a
            // query.
            if (this.FromRep == null || this.FromRep.m_rep_id <= 0 || this.SelectedStage == null)
            {
                this.Items = new List<ReassignItem>();
                return;
            }
            this.Items = this.controller.GetReassignData(this.FromRep.m_rep_id, this.SelectedStage.Key);
        }

        private void Reassign()
        {
            // The selection comes from the controller, which reads the grid, not from Items.
            List<ReassignItem> selected = this.controller.GetSelectedReassignItems();
            // Nothing is written without a target rep whose ID is positive and at least one
            // selected row.
            if (this.ToRep == null || this.ToRep.m_rep_id <= 0 || selected == null || selected.Count == 0)
            {
                return;
            }
            List<UpdatedRepsData> l = new List<UpdatedRepsData>();
            foreach (ReassignItem item in selected)
            {
                UpdatedRepsData urd = new UpdatedRepsData();
                urd.m_id = item.SID;
                urd.m_rep = this.ToRep.m_rep_id;
                // The stage is looked up from the lead ID found just before, so these two calls
                // must stay in this order; each row costs four controller lookups.
                urd.m_lead_id = this.controller.GetLeadIDBySHID(item.SID);
                urd.m_stage = this.controller.GetStageByLeadID(urd.m_lead_id);
                urd.m_categ_id = this.controller.GetCategIDBySHID(item.SID);
                urd.m_industry_categ_id = this.controller.GetIndustryCategIDBySHID(item.SID);
                l.Add(urd);
            }
            // All records go in one call with both flags as set; the source rep's list is then
            // reloaded to show the state after the update.
            this.controller.UpdateRepsData(l, this.IsAdd, this.IsTransfer);
            this.Load();
        }
    }
}
