/*
 * Shows invoice rows in a CRM grid (GridCRM) and a second grid (GridQB), striping the rows of both
 * white and light blue by position, with one shared pair of brushes. GridCRM allows only one
 * selected row at a time. DisplayTotal writes the sum and count of the invoices held in m_dto_list
 * to a label. InitSel sets IsChecked to false on every invoice item in GridCRM.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for QBCompareDlg.xaml
    /// </summary>
    public partial class QBCompareDlg : UserControl
    {
        /// <summary>
        /// Source for DisplayTotal's sum and count; it starts empty, so the label reads a zero
        /// total with a count of 0 until items are added.
        /// </summary>
        private List<InvoicesCRMDTO> m_dto_list = new List<InvoicesCRMDTO>();

        /// <summary>
        /// Both grids use the same two brush instances for their row backgrounds.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        

        public QBCompareDlg()
        {
            this.InitializeComponent();
            this.GridCRM.SelectionMode = DataGridSelectionMode.Single;
        }

        private void checkBoxMode_Click(object sender, RoutedEventArgs e)
        {
          
        }

        private void InitSel()
        {
            for (int i = 0; i < this.GridCRM.Items.Count; i++)
            {
                try
                {
                    // An item that is not an InvoicesCRMDTO makes this cast throw, and the empty
                    // catch skips that item so the loop reaches the remaining rows.
                    InvoicesCRMDTO crm_inv = (InvoicesCRMDTO)this.GridCRM.Items[i];
                    crm_inv.IsChecked = false;
                }
                catch
                {
                }
            }
        }

        private void GridCRM_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void DisplayTotal()
        {
            this.CRMLabelTotal.Content = "";

            decimal sum_crm = 0;
            foreach (InvoicesCRMDTO inv_mgr in m_dto_list)
            {
                sum_crm += inv_mgr.CRMSubtotal;
            }
            // Formats the sum in the current culture's currency style and appends the count; for
            // example, subtotals 10.50 and 4.50 give a 15.00 total and "(2)".
            this.CRMLabelTotal.Content = "Sub Total: " + sum_crm.ToString("c") + " (" + m_dto_list.Count.ToString() + ")";
        }

      
        /// <summary>
        /// A row's colour depends on its index at load time. Indexes 0, 2 and 4 give an odd value
        /// after adding one and are painted white, while indexes 1 and 3 are painted light blue.
        /// </summary>
        private void GridCRM_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //// adding conditional row styling
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = this.stripeOneColor1;
            }
            else
            {
                e.Row.Background = this.stripeOneColor2;
            }
        }

        /// <summary>
        /// Uses the same stripe rule and the same brushes as GridCRM, so the two grids match row
        /// for row.
        /// </summary>
        private void GridQB_LoadingRow(object sender, DataGridRowEventArgs e)
        {

            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = this.stripeOneColor1;
            }
            else
            {
                e.Row.Background = this.stripeOneColor2;
            }
        }
    }
}
