/*
 * Lists the cover dockets of a mailing year, numbers the missing ones, and stores them. Changing
 * the year reloads its dockets and drops any generated but unsaved ones. Generate hands a copy of
 * the list to the controller, which fills in numbers from StartDocket. Save stores the new
 * dockets, advances the global counter past the highest number, and closes the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Generate cover dockets dialog: the year's cover dockets; Generate numbers the mailing / zone pairs without one
    /// from the start docket (the controller adds them to docketsList_new), Save stores those.
    /// </summary>
    public class GenerateCoverDocketModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private int m_selectedYear;
        private List<CoverDockets> m_dockets = new List<CoverDockets>();

        public GenerateCoverDocketModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Generate Cover Dockets";
            // Years come as strings; Convert.ToInt32 throws if one is not numeric.
            this.Years = controller.GetYears().Select(p => System.Convert.ToInt32(p.Year)).ToList();
            this.StartDocket = controller.GetGlobalValue();
            // This must come after the controller is set, because the setter loads dockets through
            // it; the field initializers have already created docketsList_new.
            this.SelectedYear = controller.GetCurrYear();
            this.GenerateCommand = new RelayCommand(this.Generate);
            this.SaveCommand = new RelayCommand(this.Save);
            this.CloseCommand = new RelayCommand(() => this.controller.CloseCoverDockets());
        }

        public List<CoverDockets> docketsList_new = new List<CoverDockets>();

        public List<int> Years { get; private set; }

        public int SelectedYear
        {
            get { return this.m_selectedYear; }
            set
            {
                this.m_selectedYear = value;
                // Switching years discards dockets generated for the previous year that were not
                // saved.
                this.docketsList_new.Clear();
                this.Dockets = this.controller.GetCoverDockets(value);
                this.RaisePropertyChanged("SelectedYear");
            }
        }

        public int StartDocket { get; set; }

        public List<CoverDockets> Dockets
        {
            get { return this.m_dockets; }
            set
            {
                this.m_dockets = value;
                this.RaisePropertyChanged("Dockets");
            }
        }

        public RelayCommand GenerateCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }

        private void Generate()
        {
            // The controller gets a copy by reference and may replace it; assigning the result
            // raises "Dockets" so the grid shows the new numbers.
            List<CoverDockets> l = new List<CoverDockets>(this.Dockets);
            this.controller.GenerateCoverDockets(this.StartDocket, this.SelectedYear, ref l);
            this.Dockets = l;
        }

        // the next docket number is kept for the next generation
        private void Save()
        {
            // With nothing generated, nothing is saved, but the dialog still closes.
            if (this.docketsList_new.Count > 0)
            {
                this.controller.SaveCoverDockets(this.docketsList_new);
                // A docket without a number counts as 0; for example, new dockets 101 to 105 set
                // the global value to 106.
                this.controller.UpdateGlobalValue(this.docketsList_new.Max(p => p.Docket ?? 0) + 1);
                this.docketsList_new.Clear();
            }
            this.controller.CloseCoverDockets();
        }
    }
}
