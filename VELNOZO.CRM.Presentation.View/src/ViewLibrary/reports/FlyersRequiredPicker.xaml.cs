/*
 * Shows mailings in a data grid whose rows alternate white and light blue, and keeps each
 * mailing's IsChecked flag in step with the grid's row selection. On load it hands the grid's item
 * list to any subscriber of OnPresetmailings, so callers can preset flags or selection before the
 * user acts.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class FlyersRequiredPicker : Window
    {
        public delegate void PresetSelectMailing(List<EnvelopsMailing> sel_l);
        public event PresetSelectMailing OnPresetmailings;
        public FlyersRequiredPicker()
        {
            InitializeComponent();

            // Exposes the grid to code that holds the window.
            Grid = DataGiridMailings;

        }
        private void DataGiridMailings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears every flag first, so rows that were deselected lose their check before the
            // selected ones are set again.
            InitSel();
            for (int i = 0; i < DataGiridMailings.SelectedItems.Count; i++)
            {
                try
                {
                    ((EnvelopsMailing)DataGiridMailings.SelectedItems[i]).IsChecked = true;
                }
                catch { }
            }

        }
        private void DataGiridMailings_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Index 0 gives 1 % 2 == 1, so the first row is white and the second light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        private void InitSel()
        {
            for (int i = 0; i < DataGiridMailings.Items.Count; i++)
            {
                try
                {
                    ((EnvelopsMailing)DataGiridMailings.Items[i]).IsChecked=false;
                }
                catch
                { }
            }
        }
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        public DataGrid Grid { get; set; }
        public void PresetReselectCovermailings(List<EnvelopsMailing> sel_l)
        {
        }

        private void DataGiridMailings_Initialized(object sender, EventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (OnPresetmailings != null)
            {
                // The subscriber receives the same list the grid binds to, not a copy.
                List<EnvelopsMailing> sel_l = (List<EnvelopsMailing>)DataGiridMailings.ItemsSource;
                OnPresetmailings(sel_l);
            }
        }


    }
}
