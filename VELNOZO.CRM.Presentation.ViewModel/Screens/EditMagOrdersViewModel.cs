/*
 * Applies a chosen booking type and a chosen design option to a set of magazine sales. Save writes
 * each chosen value per sale through the controller, mirrors it on the in-memory sale so the grid
 * shows it without a reload, then raises Saved. The year, release ids and category ids are only
 * kept for the caller.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Edit magazine orders: the selected sales (with the year, release and category ids they were picked with), the
    /// booking type and design to give them; Save writes the picked ones to every sale.
    /// </summary>
    public class EditMagOrdersViewModel : ScreenViewModelBase
    {
        private readonly IClientListController controller;

        public EditMagOrdersViewModel(IClientListController controller, List<SalesDetailDto> sales, int year, List<int> release_ids_list, List<int> categ_ids_list)
        {
            this.controller = controller;
            this.Sales = sales;
            this.Year = year;
            this.ReleaseIds = release_ids_list;
            this.CategIds = categ_ids_list;
            // The year is appended to the title, for example "Edit magazine orders 2024" for 2024.
            this.Title = "Edit magazine orders " + year;
            this.SaveCommand = new RelayCommand(this.Save);
        }

        /// <summary>Raised after Save (the dialog closes with OK).</summary>
        public event Action Saved;

        public List<SalesDetailDto> Sales { get; private set; }

        public int Year { get; private set; }

        public List<int> ReleaseIds { get; private set; }

        public List<int> CategIds { get; private set; }

        public List<BookingTypeDTO> BookingTypes { get; set; }

        public List<DesignOptionDTO> Designs { get; set; }

        public BookingTypeDTO SelectedBookingType { get; set; }

        public DesignOptionDTO SelectedDesign { get; set; }

        public RelayCommand SaveCommand { get; private set; }

        private void Save()
        {
            // Each sale costs up to two controller calls, one per chosen value.
            foreach (SalesDetailDto item in this.Sales)
            {
                // A null selection leaves that field untouched on every sale, so only one of the
                // two values can be changed.
                if (this.SelectedBookingType != null)
                {
                    this.controller.UpdateSalesDetailBookingType(this.SelectedBookingType.ID, item.Id);
                    item.BookingTypeID = this.SelectedBookingType.ID;
                    // Both the id and the display name are set, so the bound row stays consistent
                    // with what was written.
                    item.BookingType = this.SelectedBookingType.Name;
                }
                if (this.SelectedDesign != null)
                {
                    this.controller.UpdateSalesDetailDesignOption(this.SelectedDesign.ID, item.Id);
                    item.DesignOpt = this.SelectedDesign.Name;
                }
            }
            // Saved is raised even when neither value was chosen and nothing was written.
            if (this.Saved != null)
            {
                this.Saved();
            }
        }
    }
}
