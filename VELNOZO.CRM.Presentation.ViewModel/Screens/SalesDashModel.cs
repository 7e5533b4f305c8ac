using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The rep's sales dashboard on the startup tab: leads, clients, new clients, quotes, totals, pipe and call-ins.
    /// </summary>
    public class SalesDashModel : ScreenViewModelBase
    {
        private readonly IProfileController controller;

        public SalesDashModel(IProfileController controller)
        {
            this.controller = controller;
        }

        public int REPID { get; set; }

        public List<DashMyLeadsDTO> LeadsList { get; private set; }

        public List<DashMyClientDTO> ClientsList { get; private set; }

        public DashNewClientSum NewClients { get; private set; }

        public List<DashQuotes> Quotes { get; private set; }

        public List<DashTotal> Totals { get; private set; }

        public DashPipe Pipe { get; private set; }

        public List<DashCallIn2> CallIns { get; private set; }

        public void PopulateData()
        {
            this.LeadsList = this.controller.PopulateLeadsDashList();
            this.ClientsList = this.controller.PopulateClientDashList();
            this.NewClients = this.controller.PopulateDashNewCliet();
            this.Quotes = this.controller.PopulateDashQoutes();
            this.Totals = this.controller.PopulateDashTotal();
            this.Pipe = this.controller.PopulateDashPipe(this.Quotes, this.Totals);
            this.CallIns = this.controller.GetdashCallIn2();
            this.RaisePropertyChanged(string.Empty);
        }
    }
}
