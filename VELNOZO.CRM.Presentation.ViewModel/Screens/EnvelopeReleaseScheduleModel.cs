using System.Collections.Generic;
using System.Linq;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Envelope release schedule dialog: the mailing years it offers, the current one first.
    /// </summary>
    public class EnvelopeReleaseScheduleModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public EnvelopeReleaseScheduleModel(IToolsController controller)
        {
            this.controller = controller;
            string curr = controller.GetCurrYear().ToString();
            this.EnvMailingYears = controller.GetYears().OrderBy(p => p.Year != curr).ToList(); // the dialog opens on the first: the current year
        }

        public List<EnvelopsYears> EnvMailingYears { get; set; }
    }
}
