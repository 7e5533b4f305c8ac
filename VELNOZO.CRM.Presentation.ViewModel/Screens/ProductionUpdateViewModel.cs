using System;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Common;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Production update (art in / proof / sign-off) for the selected area or for all areas.
    /// </summary>
    public class ProductionUpdateViewModel : ScreenViewModelBase
    {
        public ProductionUpdateViewModel(int productionId)
        {
            this.ProductionId = productionId;
            this.SelectedDate = DateTime.Today;
            this.IsUpdateCurrentArea = true;
            this.DialogResult = DialogResults.Cancel;
        }

        public int ProductionId { get; private set; }

        public DialogResults DialogResult { get; set; }

        public UpdateTypes UpdateType { get; set; }

        public bool IsUpdateCurrentArea { get; set; }

        public bool IsUpdateAllArea { get; set; }

        public bool IsBlankChecked { get; set; }

        public DateTime SelectedDate { get; set; }

        public string SelectedSingOffMethod { get; set; }
    }
}
