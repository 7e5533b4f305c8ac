using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     Telemarketing: the lead lists and the leads waiting to be assigned to a rep
    /// </summary>
    public class TeleMarketingController : ControllerBase, ITeleMarketingController
    {
        private readonly IDomainModelService domainModelService;

        public TeleMarketingController()
        {
            domainModelService = Unity.ResolveFor<IDomainModelService>();
            Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.ShowLeadsList:
                    var leads = new LeadsListView();
                    Unity.ResolveFor<ClientListController>().ShowDocument("Leads", leads);
                    leads.PopulateData(Leads());
                    break;
                case Messages.ShowLeadsListXP:
                    var leadsXP = new LeadsListViewXP();
                    Unity.ResolveFor<ClientListController>().ShowDocument("Leads XP", leadsXP);
                    leadsXP.PopulateData(Leads());
                    break;
                case Messages.ShowLeadsToAssign:
                    Unity.ResolveFor<ClientListController>().ShowDocument("Leads To Assign", new LeadsToAssignView { DataContext = getAllLeadsToAssign() });
                    break;
            }
        }

        // the leads (contacts not yet at the client stage)
        private ListCollectionView Leads()
        {
            return new ListCollectionView(new SQLUtils(domainModelService.GetConnStrForAfapter()).GetClientsNew("L", 0).DefaultView);
        }

        public List<ContactDetailDto> getAllLeadsToAssign()
        {
            int count = domainModelService.GetLeadsToBeAssignedRowCount("");
            return domainModelService.GetLeadsToBeAssigned(0, count, "").ToList();
        }

        public override void Dispose()
        {
        }
    }
}
