using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Messages tab (tools menu): the message rows.
    /// </summary>
    public class MessageViewModel : ToolsTableViewModel<message>
    {
        public MessageViewModel(IToolsController controller) : base(controller, "Messages") { }
    }
}
