/*
 * Keeps each QuotesDetails row's IsChecked flag in step with the grid's selection and shades grid
 * rows in alternating colours. On every selection change all rows are first unchecked, then only
 * the currently selected rows are checked again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class EditQuotesDlg : Window
    {
        /// <summary>
        /// Both brushes are created once per dialog and shared by every row the grid loads.
        /// </summary>
        System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Colors.White));
        System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Colors.LightBlue));

        public EditQuotesDlg()
        {
            InitializeComponent();
        }

        private void DetailsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing first means rows that were deselected lose their check, since the loop
            // below only sets flags.
            InitSelection();
            for (int i = 0; i < DetailsGrid.SelectedItems.Count; i++)
            {
                // the grid's new-row placeholder is no QuotesDetails
                QuotesDetails d = DetailsGrid.SelectedItems[i] as QuotesDetails;
                if (d != null)
                    d.IsChecked = true;
            }
        }

        private void InitSelection()
        {
            for (int i = 0; i < DetailsGrid.Items.Count; i++)
            {
                try
                {
                    ((QuotesDetails)DetailsGrid.Items[i]).IsChecked = false;
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        private void DetailsGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row index 0 gives 1 % 2 == 1, so it is white; index 1 gives LightBlue, and the
            // pattern alternates from there.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
        }
    }
}
