/*
 * A WPF user control that shows digital sales rows in a grid and keeps each row's IsChecked flag
 * and the private m_dto_digital list in step with the grid selection. The context menu is set from
 * that list each time it opens, so it follows the most recent selection. Public methods restore a
 * given selection, build a comma-separated string of visible column headers, and collapse the
 * total columns.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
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
    /// Interaction logic for DigitalSalesListView.xaml
    /// </summary>
    public partial class DigitalSalesListView : UserControl
    {
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        /// <summary>
        /// Rebuilt on every SelectionChanged and read when the context menu opens.
        /// </summary>
        List<DigitalSalesListDataDTO> m_dto_digital = new List<DigitalSalesListDataDTO>();

        public DigitalSalesListView()
        {
            this.InitializeComponent();
            AdaptiveLayout();
        }

        public void AdaptiveLayout()
        {
            // The check runs once, from the constructor. On screens 1280 or wider the margins from
            // the XAML stay as they are.
            if (SystemParameters.PrimaryScreenWidth < 1280)
            {
                DateCreated.Margin = new Thickness(10, 105, 0, 0);
                StDate.Margin = new Thickness(94, 108, 0, 0);
                EndDate.Margin = new Thickness(240, 108, 0, 0);
                AllDates.Margin = new Thickness(380, 113, 0, 0);
            
            }
        }

        private void DataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // Index 0 gives (0 + 1) % 2 == 1, so it is white, and index 1 is light blue, so even
            // indexes are white and odd ones are light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;

            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void DataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // An empty grid leaves the menu items as the previous opening set them.
            if (SalesListGrid.Items.Count == 0)
            {
                return;
            }

            // No selection or a multi-row selection disables both items and resets the header,
            // dropping any rep name shown before.
            if (SalesListGrid.SelectedItems.Count != 1)
            {
                AddContractOpt.Header = "Add Contract";
                AddContractOpt.IsEnabled = false;
                ViewSalesDetails.IsEnabled = false;
            }
            else
            {
                // The cast requires every grid item to be a DigitalSalesListDataDTO.
                DigitalSalesListDataDTO row = (DigitalSalesListDataDTO)SalesListGrid.SelectedItems[0];
                AddContractOpt.Header = "Add Contract to " + row.REP;
                AddContractOpt.IsEnabled = true;
                ViewSalesDetails.IsEnabled = true;
            }

            // Collects the distinct OrdNum values of the selected rows. For OrdNum 5 and 5,
            // editing is enabled; for 5 and 7 it is disabled. An empty selection leaves the count
            // at 0, so editing is enabled.
            List<int> ordList = new List<int>();
            for(int i = 0; i < m_dto_digital.Count; i++)
            {
                int ord = m_dto_digital[i].OrdNum;
                if (!ordList.Contains(ord))
                {
                    ordList.Add(ord);
                }                    
            }

            if (ordList.Count > 1)
            {
                EditContractOpt.IsEnabled = false;
            }
            else
            {
                EditContractOpt.IsEnabled = true;
            }
        }

        private void InitSelectionDigital()
        {
            // Clears the flag on every item so that rows dropped from the selection lose their
            // mark before the selected ones are marked again.
            for(int x = 0; x < SalesListGrid.Items.Count; x++)
            {
                DigitalSalesListDataDTO row = (DigitalSalesListDataDTO)SalesListGrid.Items[x];

                row.IsChecked = false;
            }            
        }

        private void SalesListGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitSelectionDigital();
            m_dto_digital.Clear();

            // Marks and records the rows now selected, in SelectedItems order.
            for(int x = 0; x < SalesListGrid.SelectedItems.Count; x++)
            {
                DigitalSalesListDataDTO row = (DigitalSalesListDataDTO)SalesListGrid.SelectedItems[x];

                row.IsChecked = true;
                m_dto_digital.Add(row);
            }
        }

        public void Reselect(List<DigitalSalesListDataDTO> sel_l)
        {   
            // With no ItemsSource there are no rows to select, so nothing changes.
            if(SalesListGrid.ItemsSource == null)
            {
                return;
            }

            SalesListGrid.SelectedItems.Clear();
            for (int x = 0; x < sel_l.Count; x++)
            {
                // Items are added by reference, so sel_l must hold the same objects the grid is
                // bound to.
                SalesListGrid.SelectedItems.Add(sel_l[x]);
            }
        }

        public string GetDigitalHeaderString()
        {
            string str = "";
            for (int i = 0; i < SalesListGrid.Columns.Count; i++)
            {
                // Columns are read in collection order, and hidden ones are skipped entirely.
                if (SalesListGrid.Columns[i].Visibility == Visibility.Visible)
                {
                    str += SalesListGrid.Columns[i].Header.ToString().Trim();
                    if(i < SalesListGrid.Columns.Count - 1)
                    {
                        str += ",";
                    }                    
                }
            }

            return str;
        }

        public void MakeUnvisible()
        {
            string[] unvisibleArray = { "subtotal", "subt", "total" };
            makeUnvisibleByColName(unvisibleArray);
        }

        private void makeUnvisibleByColName(string[] unvisibleArray)
        {
            for (int i = 0; i < SalesListGrid.Columns.Count; i++)
            {
                // Matching uses the lowercased SortMemberPath, not the header, so "SubTotal" and
                // "Total" both match.
                string name = SalesListGrid.Columns[i].SortMemberPath.ToString();
                if (unvisibleArray.Contains(name.ToLower()))
                {
                    SalesListGrid.Columns[i].Visibility = Visibility.Collapsed;
                }
            }
        }

    }
}
