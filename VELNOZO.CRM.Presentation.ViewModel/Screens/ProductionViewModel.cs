using System.Collections.Generic;
using System.Data;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Service.Contracts;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Production grid tab: the mailing year and group (or franchise release) whose rows the grid shows, the selected
    /// production row and the franchise releases of the user's division.
    /// </summary>
    public class ProductionViewModel : ScreenViewModelBase
    {
        private readonly IProductionController controller;
        private List<FranchiseProductionDataDTO> franchiseData;
        private DataView productionRows;

        public ProductionViewModel(IProductionController controller)
        {
            this.controller = controller;
            this.LoadFranchiseData();
            this.UpdateCommand = new RelayCommand(() => Messenger.Default.Send(Messages.ProductionUpdate));
        }

        // held as object: the model's fields load without WPF
        private object clGrid;

        public DataGrid CLGrid
        {
            get { return this.clGrid as DataGrid; }
            set { this.clGrid = value; }
        }

        public int ProductionIdSelected { get; set; }

        /// <summary>Opens the production update for the selected row (the controller reads ProductionIdSelected).</summary>
        public RelayCommand UpdateCommand { get; private set; }

        /// <summary>
        /// The production rows of the picked key (LoadProductionRows), as the production grid shows them.
        /// </summary>
        public DataView ProductionRows
        {
            get { return this.productionRows; }
            set
            {
                this.productionRows = value;
                this.RaisePropertyChanged("ProductionRows");
            }
        }

        private DataRowView m_selectedRow;

        /// <summary>The grid's selected row; its production id is the one the updates use.</summary>
        public DataRowView SelectedRow
        {
            get { return this.m_selectedRow; }
            set
            {
                this.m_selectedRow = value;
                int id;
                this.ProductionIdSelected = value != null && int.TryParse(value["prodid"].ToString(), out id) ? id : 0;
                this.RaisePropertyChanged("SelectedRow");
            }
        }

        private List<int> m_years;

        public List<int> Years
        {
            get
            {
                if (this.m_years == null)
                {
                    var service = ControllerBase.Container == null ? null : ControllerBase.Container.Resolve<IDomainModelService>();
                    this.m_years = service == null ? new List<int>() : service.GetAllMailingYear().Select(y => y.mailingYear1).OrderBy(y => y).ToList();
                }
                return this.m_years;
            }
        }

        private int? m_selectedYear;

        /// <summary>The mailing year; picking one lists its mailing groups.</summary>
        public int? SelectedYear
        {
            get { return this.m_selectedYear; }
            set
            {
                this.m_selectedYear = value;
                this.RaisePropertyChanged("SelectedYear");
                this.Groups = value == null ? new List<MailingGroupDto>() : this.controller.GetMailingGroupsByMailingYear(value.Value);
            }
        }

        private List<MailingGroupDto> m_groups;

        public List<MailingGroupDto> Groups
        {
            get { return this.m_groups; }
            set
            {
                this.m_groups = value;
                this.RaisePropertyChanged("Groups");
            }
        }

        private MailingGroupDto m_selectedGroup;

        /// <summary>The mailing group whose rows the grid shows.</summary>
        public MailingGroupDto SelectedGroup
        {
            get { return this.m_selectedGroup; }
            set
            {
                this.m_selectedGroup = value;
                this.RaisePropertyChanged("SelectedGroup");
                if (value != null)
                {
                    this.LoadProductionRows("1", value.MailingGroupId, 0);
                }
            }
        }

        private FranchiseProductionDataDTO m_selectedRelease;

        /// <summary>A release of the franchise data: the grid shows that release's rows.</summary>
        public FranchiseProductionDataDTO SelectedRelease
        {
            get { return this.m_selectedRelease; }
            set
            {
                this.m_selectedRelease = value;
                this.RaisePropertyChanged("SelectedRelease");
                if (value != null)
                {
                    this.LoadProductionRows("2", value.releaseID, 0);
                }
            }
        }

        public List<FranchiseProductionDataDTO> FranchiseData
        {
            get { return this.franchiseData; }
            set
            {
                this.franchiseData = value;
                this.RaisePropertyChanged("FranchiseData");
            }
        }

        /// <summary>
        /// After an update was saved: the totals are read again and the grid shows the saved values.
        /// </summary>
        public void UpdateDataAfterSaving()
        {
            this.LoadFranchiseData();
            if (this.rowsType != null)
            {
                this.LoadProductionRows(this.rowsType, this.rowsKey, this.rowsParent);
            }
            if (this.CLGrid != null)
            {
                this.CLGrid.Items.Refresh();
            }
        }

        private string rowsType;
        private int rowsKey;
        private int rowsParent;

        /// <summary>
        /// Reads the production rows of a release (type "2"), of a mailing group (type "1") or of a magazine tag within a
        /// mailing group (other types, parent = the group), for the user's division.
        /// </summary>
        public void LoadProductionRows(string type, int key_id, int parent_id)
        {
            this.rowsType = type;
            this.rowsKey = key_id;
            this.rowsParent = parent_id;
            var service = ControllerBase.Container == null ? null : ControllerBase.Container.Resolve<IDomainModelService>();
            var profile = this.controller.GetCurrentUserProfile();
            if (service == null || profile == null || profile.UserDetails == null)
            {
                return;
            }
            // sendmsg "Y" marks a franchise (FR) user, as the profile controller reads it
            bool isFr = profile.UserDetails.sendmsg == "Y";
            string division = profile.UserDetails.user_division;
            this.ProductionRows = service.GetProductionDetailsCustSort(key_id, string.Empty, type, parent_id, division, isFr ? "Y" : "N", isFr, division).DefaultView;
        }

        private void LoadFranchiseData()
        {
            var profile = this.controller.GetCurrentUserProfile();
            string division = profile != null && profile.UserDetails != null ? profile.UserDetails.user_division : null;
            this.FranchiseData = this.controller.GetWholeFranchiseData(division);
        }
    }
}
