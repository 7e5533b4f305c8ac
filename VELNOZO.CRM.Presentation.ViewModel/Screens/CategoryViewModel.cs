/*
 * The categories tab of the tools menu, where new rows go to the controller's category insert.
 */
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Categories tab (tools menu): the category rows.
    /// </summary>
    public class CategoryViewModel : ToolsTableViewModel<category>
    {
        public CategoryViewModel(IToolsController controller) : base(controller, "Categories") { }

        /// <summary>
        /// Called by the base table model for each new row; this class adds no checks of its own.
        /// </summary>
        protected override void AddRow(category row)
        {
            this.Controller.AddNewcategory(row);
        }
    }
}
