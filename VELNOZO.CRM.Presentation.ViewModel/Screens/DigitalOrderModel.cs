using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// A digital order of a sales header: added for the picked months (AddDigitalOrderDlg) or one of the header's orders
    /// edited (EditDigitalOrderDlg); OK saves it.
    /// </summary>
    public class DigitalOrderModel : ScreenViewModelBase
    {
        private readonly IClientListController controller;
        private DigitalOrderDTO order;

        /// <param name="orders">null to add an order; the header's orders to edit one of them</param>
        public DigitalOrderModel(IClientListController controller, DigitalOrderDTO order, List<DigitalMonths> months, List<DigitalOrderDTO> orders)
        {
            this.controller = controller;
            this.order = order;
            this.Months = months;
            this.Orders = orders;
            this.OkCommand = new RelayCommand(this.Ok);
        }

        /// <summary>Raised once the order is saved (the dialog closes).</summary>
        public event Action Saved;

        /// <summary>The order added, or the one of Orders selected.</summary>
        public DigitalOrderDTO Order
        {
            get { return this.order; }
            set
            {
                this.order = value;
                this.RaisePropertyChanged("Order");
            }
        }

        /// <summary>The months of the year to add the order for (the dialog checks the selected ones).</summary>
        public List<DigitalMonths> Months { get; private set; }

        public List<DigitalOrderDTO> Orders { get; private set; }

        public List<QuotesProducts> Products { get; set; }

        public List<PaymentMethodsDTO> PaymentMethods { get; set; }

        public List<PaymentPromotionDto> PaymentPromotions { get; set; }

        public List<PaymentTypeDto> PaymentTypes { get; set; }

        public List<BookingTypeDTO> BookingTypes { get; set; }

        public RelayCommand OkCommand { get; private set; }

        private void Ok()
        {
            if (this.Order == null || this.Order.PruductID == 0)
                return;
            // subtotal: price times quantity less the discount; total: with the header's tax (percent)
            this.Order.SubTotal = this.Order.Price * this.Order.QTY - this.Order.Discount;
            this.Order.Total = this.Order.SubTotal + this.Order.SubTotal * this.Order.Tax / 100;
            if (this.Orders != null)
            {
                this.controller.UpdateDigitalOrder(this.Order);
            }
            else
            {
                List<DigitalMonths> chosen = this.Months.Where(p => p.IsChecked).ToList();
                if (chosen.Count == 0)
                    return;
                foreach (DigitalMonths month in chosen)
                {
                    month.SubTotal = this.Order.SubTotal;
                    month.Total = this.Order.Total;
                    // the fee once, on the first month
                    month.Fee = month == chosen[0] ? this.Order.Fee : 0;
                }
                this.controller.SaveDigitalOrder(this.Order, chosen);
            }
            if (this.Saved != null)
                this.Saved();
        }
    }
}
