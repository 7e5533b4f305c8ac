using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Add / edit a lead source (or a lead source detail: table callinsource) of the lead sources dialog.
    /// </summary>
    public class AddEditLeadSourceDlgModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public AddEditLeadSourceDlgModel(IToolsController controller, string tableName, string opName, int id, int parentId, string display, string selectedActive)
        {
            this.controller = controller;
            this.TableName = tableName;
            this.OpName = opName;
            this.Id = id;
            this.ParentId = parentId;
            this.Display = display;
            this.SelectedActive = selectedActive;
        }

        public string TableName { get; set; }

        public string OpName { get; set; }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public string Display { get; set; }

        public string SelectedActive { get; set; }
    }
}
