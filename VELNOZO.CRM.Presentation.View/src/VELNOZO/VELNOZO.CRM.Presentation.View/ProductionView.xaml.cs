/*
 * Code-behind for a production grid of DataRowView rows whose columns are generated automatically.
 * Column groups are shown or hidden by header substring, and m_shown remembers each choice so
 * columns generated later get it too, along with saved widths from an XML document. Selected rows
 * come back as prodid lists, and context-menu items raise OnRowAction with their header and those
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The production grid: the rows of the production view model, with its column groups shown or hidden
    /// </summary>
    public partial class ProductionView : UserControl
    {
        /// <summary>
        /// Null until LoadGridData runs; saved widths apply only to columns generated after that.
        /// </summary>
        private XmlDocument m_grid_views;
        private List<FranchiseProductionDataDTO> m_franchise_data;
        /// <summary>
        /// Maps a header substring to its last chosen visibility; a repeat call for the same part
        /// overwrites it.
        /// </summary>
        private readonly Dictionary<string, bool> m_shown = new Dictionary<string, bool>();

        /// <summary>
        ///     An action of the grid's context menu on the selected rows (the controller opens the screen it names)
        /// </summary>
        public delegate void RowAction(string action, List<DataRowView> rows);
        public event RowAction OnRowAction;

        public ProductionView()
        {
            InitializeComponent();
        }

        public bool IsHeader { get; set; }
        public bool IsScroll { get; set; }
        public string SortedCol { get; set; }

        /// <summary>
        ///     The releases of the user's division: the Release list
        /// </summary>
        public List<FranchiseProductionDataDTO> FranchiseData
        {
            get { return m_franchise_data; }
            set
            {
                m_franchise_data = value;
                cbRelease.ItemsSource = value;
            }
        }

        public List<int> selectedItems
        {
            // Each selected row needs a prodid value that converts to int.
            get { return GetSelectedItems().Select(r => Convert.ToInt32(r["prodid"])).ToList(); }
        }

        public List<int> selectedItemsPending
        {
            get { return GetSelectedItemsPending().Select(r => Convert.ToInt32(r["prodid"])).ToList(); }
        }

        // the column sizes saved for the grid (node ProdMagList), applied as the columns are made
        public void LoadGridData(XmlDocument gridViews)
        {
            m_grid_views = gridViews;
        }

        public DataGrid GetGrid()
        {
            return ProductionGrid;
        }

        public List<string> GetHeaderList()
        {
            // Visible columns only, with headers trimmed and lower-cased, in the grid's column
            // order.
            return ProductionGrid.Columns.Where(c => c.Visibility == Visibility.Visible).Select(c => Convert.ToString(c.Header).Trim().ToLower()).ToList();
        }

        public List<DataRowView> GetSelectedItems()
        {
            return ProductionGrid.SelectedItems.OfType<DataRowView>().ToList();
        }

        public List<DataRowView> GetSelectedItemsPending()
        {
            // Rows from tables lacking a contractCanceled column drop out, as do rows whose value
            // is not exactly "Pending".
            return GetSelectedItems().Where(r => r.Row.Table.Columns.Contains("contractCanceled") && Convert.ToString(r["contractCanceled"]) == "Pending").ToList();
        }

        /// <summary>
        /// Matching is by substring, so each part toggles every column whose lower-cased header
        /// contains it.
        /// </summary>
        public void MakePTVisible(bool b) { ShowColumns("ptd_", b); }
        public void MakeFinVisible(bool b) { ShowColumns("fin", b); }
        public void MakeCompanyVisible(bool b) { ShowColumns("company", b); }
        public void MakeStatusVisible(bool b) { ShowColumns("status", b); }
        public void MakeMailingVisible(bool b) { ShowColumns("mailing", b); }

        public void refreshJiraId(string jira_id)
        {
            ProductionGrid.Items.Refresh();
        }

        private void ShowColumns(string part, bool visible)
        {
            m_shown[part] = visible;
            // Headers are lower-cased first, so parts must be passed in lower case to match.
            foreach (DataGridColumn c in ProductionGrid.Columns.Where(c => Convert.ToString(c.Header).ToLower().Contains(part)))
                c.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ProductionGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            string header = e.PropertyName.ToLower();
            // Matches on the property name; if several remembered parts match, the last one
            // enumerated sets the visibility.
            foreach (KeyValuePair<string, bool> part in m_shown.Where(p => header.Contains(p.Key)))
                e.Column.Visibility = part.Value ? Visibility.Visible : Visibility.Collapsed;
            // Widths come from Field elements with a Name and a Size under the root's ProdMagList
            // child; a missing piece or a Size that does not parse keeps the default width.
            XmlNode n = m_grid_views == null || m_grid_views.DocumentElement == null ? null : m_grid_views.DocumentElement.SelectSingleNode("ProdMagList");
            XmlElement field = n == null ? null : (XmlElement)n.SelectSingleNode(string.Format("Field[@Name='{0}']", e.PropertyName));
            double size;
            if (field != null && double.TryParse(field.GetAttribute("Size"), out size))
                e.Column.Width = size;
        }

        private void RowAction_Click(object sender, RoutedEventArgs e)
        {
            List<DataRowView> rows = GetSelectedItems();
            // Nothing is raised without a listener or selected rows; the action passed is the menu
            // item's header text.
            if (OnRowAction != null && rows.Count > 0)
                OnRowAction(Convert.ToString(((MenuItem)sender).Header), rows);
        }
    }
}
