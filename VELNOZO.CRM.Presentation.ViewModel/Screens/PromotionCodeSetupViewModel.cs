/*
 * Lists promotion codes for editing, adds new ones and saves edits through the tools controller.
 * Add and Save both write through the controller and then read the whole list again, so the grid
 * shows what was stored rather than the objects the user edited.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Promotion codes setup (dialog of the tools menu): the codes, edited in the grid, and a new code.
    /// </summary>
    public class PromotionCodeSetupViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;
        private List<PromotionDto> m_codes;

        public PromotionCodeSetupViewModel(IToolsController controller)
        {
            this.controller = controller;
            this.Title = "Promotion Codes";
            this.Codes = controller.GetPromotionCodes();
            // Y and N are the only choices offered for the active flag, and a new code starts as
            // active.
            this.ActiveList = new List<string> { "Y", "N" };
            this.NewActive = "Y";
            this.AddCommand = new RelayCommand(this.Add);
            this.SaveCommand = new RelayCommand(this.Save);
        }

        public List<PromotionDto> Codes
        {
            get { return this.m_codes; }
            set
            {
                this.m_codes = value;
                this.RaisePropertyChanged("Codes");
            }
        }

        public List<string> ActiveList { get; private set; }

        public string NewName { get; set; }

        public string NewShortName { get; set; }

        public string NewActive { get; set; }

        public RelayCommand AddCommand { get; private set; }

        public RelayCommand SaveCommand { get; private set; }

        private void Add()
        {
            // A blank or whitespace name adds nothing. The name is trimmed; the short name is
            // passed as typed.
            if (string.IsNullOrWhiteSpace(this.NewName))
            {
                return;
            }
            this.controller.InsertPromotionCode(this.NewName.Trim(), this.NewShortName, this.NewActive);
            this.Codes = this.controller.GetPromotionCodes();
        }

        private void Save()
        {
            // Every code in the list is sent, whether or not it was edited.
            foreach (PromotionDto promo in this.Codes)
            {
                this.controller.UpdatePromoCodeStatus(promo);
            }
            this.Codes = this.controller.GetPromotionCodes();
        }
    }
}
