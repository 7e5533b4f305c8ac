/*
 * Lets the user pick a payment type, promotion and method from three lists and hands the choice
 * back through two properties. Execute fills the combo boxes and blocks in ShowDialog. After it
 * returns, the caller reads ButtonCode and, when it is 1, PaymentProps. Cancel or closing the
 * window leaves ButtonCode at 0, and on a fresh dialog PaymentProps stays null.
 */
using System.Collections.Generic;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Sets the payment type, promotion and method of the selected order lines (edit envelope / cover order dialogs):
    /// what is not picked stays null and is not changed.
    /// </summary>
    public partial class EditPaymentProps : Window
    {
        public EditPaymentProps()
        {
            InitializeComponent();
        }

        /// <summary>1 when OK was pressed.</summary>
        public int ButtonCode { get; private set; }

        public PaymentPropsData PaymentProps { get; private set; }

        public void Execute(List<PaymentTypeDto> types, List<PaymentPromotionDto> promotions, List<PaymentMethodsDTO> methods)
        {
            comboBoxPaymentType.ItemsSource = types;
            comboBoxPaymentPromotion.ItemsSource = promotions;
            comboBoxPaymentMethod.ItemsSource = methods;
            ShowDialog();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The as casts give null when a combo has no selection, and each null becomes a null
            // id and text below. For example, with only a method picked, ptype_id and pptype_id
            // stay null while pmethod_id and pmethod_str are set.
            var type = comboBoxPaymentType.SelectedItem as PaymentTypeDto;
            var promotion = comboBoxPaymentPromotion.SelectedItem as PaymentPromotionDto;
            var method = comboBoxPaymentMethod.SelectedItem as PaymentMethodsDTO;
            PaymentProps = new PaymentPropsData
            {
                ptype_id = type == null ? (int?)null : type.PaymentTypeId,
                ptype_str = type == null ? null : type.Displaytext,
                pptype_id = promotion == null ? (int?)null : promotion.PaymentPromotionId,
                pptype_str = promotion == null ? null : promotion.Name,
                pmethod_id = method == null ? (int?)null : method.PaymentMethodID,
                pmethod_str = method == null ? null : method.PaymentMethod
            };
            // Set only after PaymentProps is built, so a caller that sees 1 finds it filled in.
            ButtonCode = 1;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            Close();
        }
    }

    /// <summary>
    /// The payment properties picked in EditPaymentProps (null: not picked).
    /// </summary>
    public class PaymentPropsData
    {
        public int? ptype_id { get; set; }
        public string ptype_str { get; set; }
        public int? pptype_id { get; set; }
        public string pptype_str { get; set; }
        public int? pmethod_id { get; set; }
        public string pmethod_str { get; set; }
    }
}
