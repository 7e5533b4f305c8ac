/*
 * A WPF user control for the first step of adding envelope mailings. It shows mailings in a
 * striped grid, copies the grid selection onto each item's IsChecked flag and shows how many are
 * selected. It fills the booking-type, campaign-type and schedule combo boxes. When the order type
 * is "Shared Solo", it lets a second client be searched for and chosen. su must be assigned before
 * the load methods or a search run, and headerId2 then holds the chosen client's header id.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddEnvMailingsStep0.xaml
    /// </summary>
    public partial class AddEnvMailingsStep0 : UserControl
    {
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        public string m_conn;
        /// <summary>
        /// Stays 0 until btnChoose_Click stores the header id of the chosen second client.
        /// </summary>
        public int headerId2 = 0;
        /// <summary>
        /// Used by LoadCampType, LoadSubscriptionMailingSchedule and ClientSearch_Click with no
        /// null check, so it must be set first.
        /// </summary>
        public SQLUtils su;
        public AddEnvMailingsStep0()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecks every grid item; any item that is not an EnvelopsMailing is skipped by the
        /// empty catch.
        /// </summary>
        private void InitSel()
        {

            for (int i = 0; i < DataGridEnvMailings.Items.Count; i++)
            {
                try
                {
                    ((EnvelopsMailing)DataGridEnvMailings.Items[i]).IsChecked = false;
                }
                catch
                {
                }
            }

        }

        private void DataGridEnvMailings_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Index 0 gives (0+1)%2 == 1, so the first row is white, the second light blue, and so
            // on alternately.
            if ((e.Row.GetIndex() + 1) % 2 == 1)

                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
        }

        private void DataGridEnvMailings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing all flags first lets deselected rows lose their check before only the
            // current selection is re-checked.
            InitSel();
            for (int i = 0; i < DataGridEnvMailings.SelectedItems.Count; i++)
            {
                try
                {
                    ((EnvelopsMailing)DataGridEnvMailings.SelectedItems[i]).IsChecked = true;
                }
                catch
                {
                }
            }
            ChageSubscriptionLength(DataGridEnvMailings.SelectedItems.Count);
        }
        private void ChageSubscriptionLength(int SubLength)
        {
            textboxSubscriptionLength.Text = SubLength.ToString();

        }

        public void LoadBookingType(List<BookingTypeDTO> l)
        {
            cbBookingType.ItemsSource = l;
            // Preselects the first entry whose IsDef is "Y"; with none, FirstOrDefault yields null
            // and nothing is selected.
            cbBookingType.SelectedItem = l.Where(p => p.IsDef == "Y").FirstOrDefault();
        }

        public void LoadCampType()
        {
            List<CampTypeDTO> l = su.GetCampType();
            cbCampType.ItemsSource = l;
            cbCampType.SelectedItem = l.FirstOrDefault();
        }

        public void LoadSubscriptionMailingSchedule()
        {
            List<SubscriptionMailingScheduleDTO> l = su.GetSubscriptionMailingSchedule();
            cbSubscriptionMailingSchedule.ItemsSource = l;
            cbSubscriptionMailingSchedule.SelectedItem = l.Where(p => p.Def == "Y").FirstOrDefault();

        }

        private void cbOrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Expects a non-null EnvOrderType selection, since its Notes and Name are read
            // directly.
            EnvOrderType envOrdT = (EnvOrderType)cbOrderType.SelectedItem;
            txtOrderTypeDesc.Text = envOrdT.Notes;
            // Only this exact name enables the second-client box, search and choose buttons; any
            // other type disables them.
            if (envOrdT.Name == "Shared Solo")
            {
                txtSecondClientName.IsEnabled = true;
                btnChoose.IsEnabled = true;
                btnClientSearch.IsEnabled = true;
            }
            else
            {
                txtSecondClientName.IsEnabled = false;
                btnChoose.IsEnabled = false;
                btnClientSearch.IsEnabled = false;
            }
        }

        private void btnChoose_Click(object sender, RoutedEventArgs e)
        {
            // With no match selected, headerId2 and the name box keep their previous values.
            if (ListOfMatch.SelectedItem == null)
                return;
            headerId2 = ((ClientNameHeaderDTO)ListOfMatch.SelectedItem).HeaderId;
            txtSecondClientName.Text = ((ClientNameHeaderDTO)ListOfMatch.SelectedItem).ClientName;
        }

        private void ClientSearch_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed text of the second-client box is the search criteria, and the results
            // replace the match list.
            string searchCriteria = txtSecondClientName.Text.Trim();
            List<ClientNameHeaderDTO> l = su.ClientSearchResult(searchCriteria);
            ListOfMatch.ItemsSource = l;
        }
    }
}
