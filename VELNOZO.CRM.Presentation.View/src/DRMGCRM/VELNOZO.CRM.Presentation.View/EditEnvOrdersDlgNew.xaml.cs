using System;
using System.Windows;
using Telerik.Windows.Controls;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {

        /// <summary>
        /// Validates data to be saved.
        /// </summary>
        private bool validateForm()
        {
            // A stock must be selected before validation runs. Only descriptions containing "Solo"
            // or "solo" make the date mandatory.
            string _description = ((EnvelopsStocks)cbStock1.SelectedItem).Description;
            //Date should be mandatory only for solo
            if (_description.IndexOf("Solo") >= 0 || _description.IndexOf("solo") >= 0)
            {
                if (!DPDatePO1.SelectedDate.HasValue)
                {
                    MessageBox.Show("Date is mandatory for solo product.");
                    return false;
                }
            }

            // Any other stock passes without a date.
            return true;
        }
    }
}
