using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Production grid and release schedule; the export reads the page-count view through it.
    /// </summary>
    public interface IProductionController
    {
        List<RSProductionsDTO> getRSProductionView();
    }
}
