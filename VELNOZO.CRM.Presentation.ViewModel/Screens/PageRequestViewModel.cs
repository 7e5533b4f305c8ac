using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Page requests tab (tools menu): the page request rows.
    /// </summary>
    public class PageRequestViewModel : ToolsTableViewModel<pagerequest>
    {
        public PageRequestViewModel(IToolsController controller) : base(controller, "Page Requests") { }

        protected override void AddRow(pagerequest row)
        {
            this.Controller.AddNewPageRequest(row);
        }
    }
}
