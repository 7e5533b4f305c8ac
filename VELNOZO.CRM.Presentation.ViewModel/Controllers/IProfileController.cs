using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using AvalonDock;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Model;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Log in, users and the profile of the logged user; the other controllers read the profile through it.
    /// </summary>
    public interface IProfileController
    {
        UserProfile CurrentUserProfile { get; }
        XmlDocument GridViewsData { get; set; }
        void SetDocManager(DockingManager dockManager, ObservableCollection<DocumentContent> documentsList);
        void UpdateUser(user userToUpdate);
        void RefrAnn();
        List<DashMyLeadsDTO> PopulateLeadsDashList();
        List<DashMyClientDTO> PopulateClientDashList();
        DashNewClientSum PopulateDashNewCliet();
        List<DashQuotes> PopulateDashQoutes();
        List<DashTotal> PopulateDashTotal();
        DashPipe PopulateDashPipe(List<DashQuotes> q_l, List<DashTotal> t_l);
        List<DashCallIn2> GetdashCallIn2();
    }
}
