using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// History of the coordinators reassignments.
    /// </summary>
    public class ReassignHistoryWindowModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ReassignHistoryWindowModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
