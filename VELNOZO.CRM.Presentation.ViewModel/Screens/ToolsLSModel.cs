/*
 * Shows lead sources and their details in two linked grids, and routes every add or edit through
 * the tools controller's dialog. Each command passes the row kind ("source" or "callinsource"),
 * the mode, the row ID, the parent source ID, the name and the active flag. A new row uses 0, an
 * empty name and "Y". The controller later calls the public Add and Update methods with the saved
 * ID, name and flag, and they change the local collections without reloading them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Lead sources dialog: the sources and their details (call-in sources); the tools controller saves an added or
    /// edited row and hands it back here.
    /// </summary>
    public class ToolsLSModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private ParentToolsDataDTO m_selectedLeadSource;

        public ToolsLSModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Lead Sources";
            this.LeadSources = new ObservableCollection<ParentToolsDataDTO>(controller.GetAllLS());
            this.LeadSourceDetails = new ObservableCollection<ChildToolsDataDTO>(controller.GetAllLSDetails());
            this.AddSourceCommand = new RelayCommand(() => this.controller.ShowAddEditLeadSourceDlg("source", "Add", 0, 0, "", "Y"));
            this.EditSourceCommand = new RelayCommand(this.EditSource);
            this.AddDetailCommand = new RelayCommand(this.AddDetail);
            this.EditDetailCommand = new RelayCommand(this.EditDetail);
            this.CloseCommand = new RelayCommand(() => this.controller.CloseToolsLSView());
        }

        public ObservableCollection<ParentToolsDataDTO> LeadSources { get; private set; }

        public ObservableCollection<ChildToolsDataDTO> LeadSourceDetails { get; private set; }

        public ParentToolsDataDTO SelectedLeadSource
        {
            get { return this.m_selectedLeadSource; }
            set
            {
                this.m_selectedLeadSource = value;
                this.RaisePropertyChanged("SelectedLeadSource");
                // SourceDetails is a list built on each read, so it must be raised whenever the
                // selection or the details change.
                this.RaisePropertyChanged("SourceDetails");
            }
        }

        /// <summary>The details of the selected source.</summary>
        public List<ChildToolsDataDTO> SourceDetails
        {
            get
            {
                // Details are matched on ParentID equal to the source's database ID; with no
                // source selected the grid gets an empty list.
                return this.SelectedLeadSource == null ? new List<ChildToolsDataDTO>() : this.LeadSourceDetails.Where(p => p.ParentID == this.SelectedLeadSource.ID).ToList();
            }
        }

        public ChildToolsDataDTO SelectedLeadSourceDetail { get; set; }

        public RelayCommand AddSourceCommand { get; private set; }

        public RelayCommand EditSourceCommand { get; private set; }

        public RelayCommand AddDetailCommand { get; private set; }

        public RelayCommand EditDetailCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        private void EditSource()
        {
            ParentToolsDataDTO s = this.SelectedLeadSource;
            if (s != null)
            {
                this.controller.ShowAddEditLeadSourceDlg("source", "Edit", s.ID, 0, s.Name, s.Active);
            }
        }

        private void AddDetail()
        {
            if (this.SelectedLeadSource != null)
            {
                // The selected source's ID goes as the parent, so a detail cannot be added before
                // a source is picked.
                this.controller.ShowAddEditLeadSourceDlg("callinsource", "Add", 0, this.SelectedLeadSource.ID, "", "Y");
            }
        }

        private void EditDetail()
        {
            ChildToolsDataDTO d = this.SelectedLeadSourceDetail;
            if (d != null)
            {
                this.controller.ShowAddEditLeadSourceDlg("callinsource", "Edit", d.ID, d.ParentID, d.Name, d.Active);
            }
        }

        public void AddLeadSource(int id, string display, string active)
        {
            // The row takes the ID the controller hands back, so later edits can find it in
            // UpdateLeadSource.
            this.LeadSources.Add(new ParentToolsDataDTO { ID = id, Name = display, Active = active });
        }

        public void UpdateLeadSource(int id, string display, string active)
        {
            var item = this.LeadSources.FirstOrDefault(p => p.ID == id);
            if (item != null)
            {
                item.Name = display;
                item.Active = active;
                // Putting the same item back at its own index raises a Replace change on the
                // collection, which makes bound grids redraw the row with its new name and flag.
                this.LeadSources[this.LeadSources.IndexOf(item)] = item;
            }
        }

        // a new detail belongs to the source selected when it was added
        public void AddLeadSourceDetail(int id, string display, string active)
        {
            // With no source selected the detail gets ParentID 0, so it shows only under a source
            // whose ID is 0.
            this.LeadSourceDetails.Add(new ChildToolsDataDTO { ID = id, ParentID = this.SelectedLeadSource == null ? 0 : this.SelectedLeadSource.ID, Name = display, Active = active });
            this.RaisePropertyChanged("SourceDetails");
        }

        public void UpdateLeadSourceDetail(int id, string display, string active)
        {
            var item = this.LeadSourceDetails.FirstOrDefault(p => p.ID == id);
            if (item != null)
            {
                item.Name = display;
                item.Active = active;
            }
            // This is raised even when no detail has that ID; the rebuilt list is what shows the
            // edited name and flag.
            this.RaisePropertyChanged("SourceDetails");
        }
    }
}
