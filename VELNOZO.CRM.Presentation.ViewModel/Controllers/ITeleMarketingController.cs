using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// Telemarketing: leads to assign (the export of ExportController reads them).
    /// </summary>
    public interface ITeleMarketingController
    {
        /// <summary>
        /// The lowercase name must be matched exactly by implementations and callers.
        /// </summary>
        List<ContactDetailDto> getAllLeadsToAssign();
    }
}
