using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Administration tools; the rep budget dialog reads reps and products through it.
    /// </summary>
    public interface IToolsController
    {
        List<RepsDTO> GetRepsByTeam(int team_id);
        List<QuotesProducts> GetProductListForBudget(int year);
        List<EnvelopsYears> GetYears();
        List<ParentToolsDataDTO> GetAllLS();
        List<ChildToolsDataDTO> GetAllLSDetails();
        void SaveData();
    }
}
