using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Common;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Production update (art in / proof / sign-off / all) for the selected area or for all areas; Submit and Cancel
    /// go to the production controller as messages.
    /// </summary>
    public class ProductionUpdateViewModel : ScreenViewModelBase
    {
        public ProductionUpdateViewModel(int productionId)
        {
            this.ProductionId = productionId;
            this.SelectedDate = DateTime.Today;
            this.IsUpdateCurrentArea = true;
            this.DialogResult = DialogResults.Cancel;
            this.SubmitCommand = new RelayCommand(() => Messenger.Default.Send(Messages.ProductionUpdateSubmit));
            this.CancelCommand = new RelayCommand(() => Messenger.Default.Send(Messages.ProductionUpdateCancel));
        }

        public int ProductionId { get; private set; }

        public DialogResults DialogResult { get; set; }

        /// <summary>The update types the user picks from.</summary>
        public List<UpdateTypes> UpdateTypesList
        {
            get { return Enum.GetValues(typeof(UpdateTypes)).Cast<UpdateTypes>().ToList(); }
        }

        public UpdateTypes UpdateType { get; set; }

        public bool IsUpdateCurrentArea { get; set; }

        public bool IsUpdateAllArea { get; set; }

        public bool IsBlankChecked { get; set; }

        public DateTime SelectedDate { get; set; }

        /// <summary>The sign-off methods (the controller's art methods).</summary>
        public List<string> SignOffMethods { get; set; }

        public string SelectedSingOffMethod { get; set; }

        public RelayCommand SubmitCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }
    }
}
