using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Art status of one production row (or of the selected rows, LIDS): the values the dialog edits and how it was closed.
    /// </summary>
    public class ProductionUpdateNewViewModel : ScreenViewModelBase
    {
        private readonly IProductionController controller;

        public ProductionUpdateNewViewModel(IProductionController controller)
        {
            this.controller = controller;
        }

        public List<int> LIDS { get; set; }

        /// <summary>1 when the dialog was accepted.</summary>
        public int ButtonCode { get; set; }

        public ArtProductionData ArtResult { get; set; }

        public void PrepareDefaultData(int prod_id)
        {
            this.ArtResult = this.controller.GetArtProductionData(prod_id);
        }
    }
}
