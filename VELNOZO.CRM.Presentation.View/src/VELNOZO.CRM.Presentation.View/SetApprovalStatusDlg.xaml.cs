/*
 * A WPF dialog that lists cover and docket rows, lets the user flip the approval flag of the
 * selected rows between Y and N, and saves only the flipped rows when OK is clicked. Execute binds
 * a sorted list, resets ButtonCode, shows the totals and blocks in ShowDialog. The status button
 * edits the bound rows and records each change in m_l. OK passes m_l to SQLUtils using m_conn,
 * which the caller must set first.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
	/// <summary>
	/// Interaction logic for SetApprovalStatusDlg.xaml
	/// </summary>
	public partial class SetApprovalStatusDlg : Window
	{
        /// <summary>
        /// Pending changes, holding one entry per CoverID and docketnum pair with the new flag
        /// unpadded.
        /// </summary>
        private List<CoversDocketData> m_l = new List<CoversDocketData>();
        public string m_conn;
        public SetApprovalStatusDlg()
        {
            InitializeComponent();

        }

        public int ButtonCode { get; set; }
        public void Execute(List<CoversDocketData> list)
        {
            // sort by docketnum ease up reading

            list = list.OrderBy(p => p.docketnum).ToList();

            dataGrid.ItemsSource = list;
            ButtonCode = 0;
            GetTotals();
            ShowDialog();

        }

        void GetTotals()
        {
            // The cast holds because Execute always binds a List.
            var items = (List<CoversDocketData>)dataGrid.ItemsSource;
            var TotalSelected = items.Count;
            // Trimming is needed because the status button stores padded values. A value other
            // than Y or N counts in neither total.
            var TotalApproved = items.Where(p => p.Appr.Trim() == "Y").ToList().Count();
            var TotalNotApproved = items.Where(p => p.Appr.Trim() == "N").ToList().Count();

            lblTotal.Content = "Total Selected: " + TotalSelected.ToString("n0") +
                              " Total Approved " + TotalApproved.ToString("n0") +
                              " Total Not Approved " + TotalNotApproved.ToString("n0");
        }

        private void brnStatus_Click(object sender, RoutedEventArgs e)
        {
            if (dataGrid.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please select item");
                return;
            }

            // change display for each selected item
            for (int ii = 0; ii < dataGrid.SelectedItems.Count; ii++)
            {
                var p = new CoversDocketData();


                var status = ((CoversDocketData)dataGrid.SelectedItems[ii]).Appr;
                var id = ((CoversDocketData)dataGrid.SelectedItems[ii]).CoverID;
                var docketnum = ((CoversDocketData)dataGrid.SelectedItems[ii]).docketnum;
                p.CoverID = id;
                p.docketnum = docketnum;

                // default is the status in DB
                if (status.Trim() == "N")
                {
                    ((CoversDocketData)dataGrid.SelectedItems[ii]).Appr = "      Y";
                    // The grid row gets a padded value for display, while the saved entry gets the
                    // bare letter. Any status other than N, such as a blank one, becomes N.
                    p.Appr = "Y";
                }

                else
                {
                    ((CoversDocketData)dataGrid.SelectedItems[ii]).Appr = "      N";
                    p.Appr = "N";
                }
                // The earlier entry is dropped first, so flipping a row N→Y→N saves only N.
                m_l.RemoveAll(x => x.CoverID == p.CoverID && x.docketnum == p.docketnum);
                m_l.Add(p);

            }
            dataGrid.Items.Refresh();
            GetTotals();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Only rows the user flipped are saved, and the list is empty if none were flipped.
            new SQLUtils(m_conn).SaveApprovalCoversStatus1(m_l);
            ButtonCode = 1;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            this.Close();
        }


    }
}
