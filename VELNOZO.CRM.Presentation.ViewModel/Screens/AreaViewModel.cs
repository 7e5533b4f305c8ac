using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Areas tab (tools menu): the area rows.
    /// </summary>
    public class AreaViewModel : ToolsTableViewModel<area>
    {
        public AreaViewModel(IToolsController controller) : base(controller, "Areas") { }

        protected override void AddRow(area row)
        {
            this.Controller.AddArea(row);
        }
    }
}
