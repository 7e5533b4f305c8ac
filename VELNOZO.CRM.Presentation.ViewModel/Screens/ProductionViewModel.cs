using System.Collections.Generic;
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

        public ProductionViewModel(IProductionController controller)
        {
            this.controller = controller;
            this.LoadFranchiseData();
        }

        public DataGrid CLGrid { get; set; }

        public int ProductionIdSelected { get; set; }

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
            if (this.CLGrid != null)
            {
                this.CLGrid.Items.Refresh();
            }
        }

        private void LoadFranchiseData()
        {
            var profile = this.controller.GetCurrentUserProfile();
            string division = profile != null && profile.UserDetails != null ? profile.UserDetails.user_division : null;
            this.FranchiseData = this.controller.GetWholeFranchiseData(division);
        }
    }
}
