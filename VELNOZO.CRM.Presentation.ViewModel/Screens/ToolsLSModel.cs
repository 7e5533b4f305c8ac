using System.Collections.ObjectModel;
using System.Linq;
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

        public ToolsLSModel(IToolsController controller)
        {
            this.controller = controller;
            this.LeadSources = new ObservableCollection<ParentToolsDataDTO>(controller.GetAllLS());
            this.LeadSourceDetails = new ObservableCollection<ChildToolsDataDTO>(controller.GetAllLSDetails());
        }

        public ObservableCollection<ParentToolsDataDTO> LeadSources { get; private set; }

        public ObservableCollection<ChildToolsDataDTO> LeadSourceDetails { get; private set; }

        public void AddLeadSource(int id, string display, string active)
        {
            this.LeadSources.Add(new ParentToolsDataDTO { ID = id, Name = display, Active = active });
        }

        public void UpdateLeadSource(int id, string display, string active)
        {
            var item = this.LeadSources.FirstOrDefault(p => p.ID == id);
            if (item != null)
            {
                item.Name = display;
                item.Active = active;
            }
        }

        public void AddLeadSourceDetail(int id, string display, string active)
        {
            this.LeadSourceDetails.Add(new ChildToolsDataDTO { ID = id, Name = display, Active = active });
        }

        public void UpdateLeadSourceDetail(int id, string display, string active)
        {
            var item = this.LeadSourceDetails.FirstOrDefault(p => p.ID == id);
            if (item != null)
            {
                item.Name = display;
                item.Active = active;
            }
        }
    }
}
