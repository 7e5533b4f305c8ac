using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Generate cover dockets dialog: the dockets generated for the year.
    /// </summary>
    public class GenerateCoverDocketModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public GenerateCoverDocketModel(IToolsController controller)
        {
            this.controller = controller;
        }

        public List<CoverDockets> docketsList_new = new List<CoverDockets>();
    }
}
