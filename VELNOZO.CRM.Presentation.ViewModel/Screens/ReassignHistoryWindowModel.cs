/*
 * Shows the coordinator reassignment history, read once from the tools controller when the model
 * is built; the list is not reread afterward, so later reassignments need a new model.
 */
using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// History of the coordinators reassignments.
    /// </summary>
    public class ReassignHistoryWindowModel : ScreenViewModelBase
    {
        public ReassignHistoryWindowModel(IToolsController controller)
        {
            this.Title = "Reassign History";
            this.History = controller.GetReassignHistory();
        }

        public List<ReassignHistory> History { get; private set; }
    }
}
