/*
 * Loads the production rows for a type, key and parent key within the division and franchise flag
 * given at construction, plus the meta data and approval rows of the selected row. The caller sets
 * Type, KeyID and ParentKeyID before Refresh, which reads the rows and can start a DispatcherTimer
 * that keeps rereading them until StopTimer. InitDetails reads the details of SelectedItem. Save
 * writes the rows and meta entries flagged IsChanged, stamped with UserID, then rereads the rows
 * and takes a new snapshot through MakeOrig.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Release schedule / page-count view: the rows of the selected key (type, key, parent key) and the details
    /// (meta data, approval) of the selected row; Save writes the edited rows, their highlight and the edited meta data.
    /// </summary>
    public class RSProductionViewModel : ScreenViewModelBase
    {
        private readonly IProductionController controller;
        private readonly string division;
        private readonly bool isFr;
        private List<RSProductionsDTO> rsList;
        private List<RSProductionsDTO> origList;
        private RSProductionsDTO selectedItem;
        private List<RSProductionMetaDTO> metaData;
        /// <summary>
        /// Null while no periodic refresh runs; Refresh creates it once, and StopTimer stops and
        /// clears it so a later Refresh with a positive interval can start a new one.
        /// </summary>
        private DispatcherTimer timer;

        public RSProductionViewModel(IProductionController controller, string division, bool is_fr)
        {
            this.controller = controller;
            this.division = division;
            this.isFr = is_fr;
            this.SaveCommand = new RelayCommand(this.Save);
        }

        public RelayCommand SaveCommand { get; private set; }

        private List<RSApprDetailDTO> m_apprDetails;

        /// <summary>The selected row's sales not signed off yet.</summary>
        public List<RSApprDetailDTO> ApprDetails
        {
            get { return this.m_apprDetails; }
            set
            {
                this.m_apprDetails = value;
                this.RaisePropertyChanged("ApprDetails");
            }
        }

        public string Type { get; set; }

        public int KeyID { get; set; }

        public int ParentKeyID { get; set; }

        public string Title777 { get; set; }

        public int UserID { get; set; }

        public string UserName { get; set; }

        public List<RSProductionsDTO> RSList
        {
            get { return this.rsList; }
            set
            {
                this.rsList = value;
                this.RaisePropertyChanged("RSList");
            }
        }

        public RSProductionsDTO SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                this.selectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
            }
        }

        public List<RSProductionMetaDTO> MetaData
        {
            get { return this.metaData; }
            set
            {
                this.metaData = value;
                this.RaisePropertyChanged("MetaData");
            }
        }

        /// <summary>
        /// Reads the rows again; a positive interval (seconds) keeps refreshing them until StopTimer.
        /// </summary>
        public void Refresh(int seconds)
        {
            this.RSList = this.controller.GetRsData(this.Type, this.KeyID, this.ParentKeyID, this.division, this.isFr);
            // Only the first positive interval starts a timer; while one exists a new interval is
            // ignored, so Refresh(30) then Refresh(10) keeps ticking every 30 seconds.
            if (seconds > 0 && this.timer == null)
            {
                this.timer = new DispatcherTimer { Interval = System.TimeSpan.FromSeconds(seconds) };
                // The tick passes 0 so a timed reread never starts another timer; a
                // DispatcherTimer ticks on the dispatcher it was created on, so setting the bound
                // RSList here stays on that thread.
                this.timer.Tick += (s, e) => this.Refresh(0);
                this.timer.Start();
            }
        }

        /// <summary>
        /// Keeps the rows as read, to tell later which ones were changed.
        /// </summary>
        public void MakeOrig()
        {
            // ToList builds a new list, so replacing RSList later leaves this snapshot as it was;
            // the row objects themselves are shared, not cloned. A null RSList gives an empty
            // snapshot.
            this.origList = this.RSList == null ? new List<RSProductionsDTO>() : this.RSList.ToList();
        }

        public void InitDetails()
        {
            // With no selected row both lists become empty rather than null, so the bound grids
            // clear; meta data is keyed by the row's ReleaseID0, approvals by its Area and
            // ReleaseID0.
            this.MetaData = this.SelectedItem == null ? new List<RSProductionMetaDTO>() : this.controller.GetRSMetaData(this.SelectedItem.ReleaseID0);
            this.ApprDetails = this.SelectedItem == null ? new List<RSApprDetailDTO>() : this.controller.GetApprDetail(this.SelectedItem.Area, this.SelectedItem.ReleaseID0);
        }

        // the rows and meta values the user edited (IsChanged), by this user
        private void Save()
        {
            // A null row list counts as no changes; each changed row is stamped with the current
            // user and local time before its own update call.
            List<RSProductionsDTO> changed = this.RSList == null ? new List<RSProductionsDTO>() : this.RSList.Where(p => p.IsChanged).ToList();
            foreach (RSProductionsDTO item in changed)
            {
                item.RSPUserID = this.UserID.ToString();
                item.DateModified = System.DateTime.Now;
                this.controller.UpdateRSData(item);
            }
            if (changed.Count > 0)
            {
                // The highlight list is read fresh and sent once with all changed rows, and only
                // when at least one row changed.
                this.controller.UpdateRSHL(this.controller.GetRSHLList(), changed);
            }
            List<RSProductionMetaDTO> meta = this.MetaData == null ? new List<RSProductionMetaDTO>() : this.MetaData.Where(p => p.IsChanged).ToList();
            // Meta edits are written under the selected row's ReleaseID0, so without a selected
            // row they are not saved.
            if (this.SelectedItem != null && meta.Count > 0)
            {
                this.controller.UpdateMeta(meta, this.SelectedItem.ReleaseID0, this.UserID);
            }
            // Rereading with 0 leaves any running timer as it is; MakeOrig then snapshots the rows
            // as saved.
            this.Refresh(0);
            this.MakeOrig();
        }

        public void StopTimer()
        {
            // Does nothing when no timer is running.
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer = null;
            }
        }
    }
}
