using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Envelope release schedule dialog: the mailing years it offers.
    /// </summary>
    public class EnvelopeReleaseScheduleModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public EnvelopeReleaseScheduleModel(IToolsController controller)
        {
            this.controller = controller;
            this.EnvMailingYears = controller.GetYears();
        }

        public List<EnvelopsYears> EnvMailingYears { get; set; }
    }
}
