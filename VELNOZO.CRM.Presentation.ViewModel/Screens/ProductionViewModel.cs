using System.Collections.Generic;
using System.Data;
using Unity;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Service.Contracts;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Production grid tab: its grid, the selected production row and the franchise totals of the user's division.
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
        }

        public DataGrid CLGrid { get; set; }

        public int ProductionIdSelected { get; set; }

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
