/*
 * A sales-list grid control that lays out its filter controls by screen width, stripes its rows
 * and mirrors grid selection into each row's IsChecked flag. It also saves the user's column
 * order, widths and sort state in a caller-supplied XmlDocument. LoadGridData must run first: it
 * applies or creates a SalesList node of Field elements and keeps the document in m_doc. Later,
 * the sorting, reordering and default-view handlers read and update that node in m_doc. The column
 * widths captured in the constructor are the ones the default-view button restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using VELNOZO.CRM.Service.Contracts.DTO;


using System.Xml;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaktionslogik für SalesListView.xaml
    /// </summary>
    public partial class SalesListView : UserControl
    {
        /// <summary>
        /// Alternating row backgrounds: stripeOneColor1 for the first, third and later odd rows;
        /// stripeOneColor2 for the rows in between.
        /// </summary>
        private System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(Colors.White);
        private System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(Colors.LightBlue);

        public SalesListView()
        {
            // The designed widths are captured after InitializeComponent and before any saved
            // layout is applied, so m_def_l holds the XAML defaults that btnDefView_Click
            // restores.
            InitializeComponent();
            AdaptiveLayout();
            for (int i = 0; i < DataGridSalesList.Columns.Count; i++)
            {
                SalesListDefSize sz = new SalesListDefSize();
                sz.name = DataGridSalesList.Columns[i].SortMemberPath;
                if (DataGridSalesList.Columns[i].Width.IsAuto == true)
                {
                    // Auto-sized columns are recorded as the literal "Auto", because their
                    // Width.Value is not a usable fixed size.
                    sz.size = "Auto";
                }
                else
                {
                    sz.size = DataGridSalesList.Columns[i].Width.Value.ToString();
                }
                m_def_l.Add(sz);
            }
        }

        /// <summary>
        /// Screens 1440 pixels wide or more keep the XAML margins. Below that, the filter, export
        /// and submit controls are moved onto a lower row: at 1366 only the page controls,
        /// ExportCommand and Submit move. Below 1280, the category, tag, date and default-view
        /// controls are also spread along that row.
        /// </summary>
        public void AdaptiveLayout()
        {
            double w = SystemParameters.PrimaryScreenWidth;
            if (w < 1440)
            {
                if (w < 1280)
                {
                    ExclCateg.Margin = new Thickness(10, 105, 0, 0);
                    CategsList.Margin = new Thickness(80, 105, 0, 0);
                    MagTags.Margin = new Thickness(210, 105, 0, 0);
                    MagTagList.Margin = new Thickness(280, 105, 0, 0);
                    AllTags.Margin = new Thickness(420, 111, 0, 0);

                    ExclPages.Margin = new Thickness(480, 105, 0, 0);
                    PageList.Margin = new Thickness(550, 105, 0, 0);

                    ExportCommand.Margin = new Thickness(690, 108, 0, 0);
                    Submit.Margin = new Thickness(899, 17, 0, 0);
                    AllDates.Margin = new Thickness(790, 111, 0, 0);
                    btnDefView.Margin = new Thickness(870, 108, 0, 0);

                }
                else
                {
                    ExclPages.Margin = new Thickness(10, 105, 0, 0);
                    PageList.Margin = new Thickness(80, 105, 0, 0);

                    ExportCommand.Margin = new Thickness(220, 108, 0, 0);
                    Submit.Margin = new Thickness(330, 108, 0, 0);
                }
            }
        }
        public DataGrid GetSalesListGrid()
        {
            return DataGridSalesList;
        }
        
        private void DataGridSalesList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Zero-based indexes 0, 2, 4 give 1, 3, 5 after the +1, so they get stripeOneColor1;
            // index 1 gets stripeOneColor2.
            if ((e.Row.GetIndex() + 1) % 2 == 1) // odd
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }
        /// <summary>
        /// The layout document last passed to LoadGridData. It stays null until then, and the
        /// handlers below that read its SalesList node depend on it.
        /// </summary>
        XmlDocument m_doc;
        private void InitSelection()
        {
            // Clears IsChecked on every row so that, after a selection change, only the currently
            // selected rows end up checked. Items that don't cast to SalesListDataDto are skipped
            // by the empty catch.
            for (int i = 0; i < DataGridSalesList.Items.Count; i++)
            {
                try
                {
                    SalesListDataDto row = (SalesListDataDto)DataGridSalesList.Items[i];
                    row.IsChecked = false;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Reset first, then mark, so rows that were deselected lose their check even though the
        /// event reports only the latest change.
        /// </summary>
        private void DataGridSalesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitSelection();
            for (int i = 0; i < DataGridSalesList.SelectedItems.Count; i++)
            {
                try
                {
                    SalesListDataDto row = (SalesListDataDto)DataGridSalesList.SelectedItems[i];
                    row.IsChecked = true;
                }
                catch
                {
                }
            }

        }

        private void DataGridSalesList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // With nothing selected, the menu items keep whatever header and enabled state they
            // had when the menu last opened.
            if (DataGridSalesList.Items.Count == 0 || DataGridSalesList.SelectedItems.Count == 0)
            {
                return;
            }
            // Adding a contract and viewing details each need exactly one row, so a multi-row
            // selection disables both and puts back the generic header.
            if (DataGridSalesList.SelectedItems.Count > 1)
            {
                AddContractOpt.Header = "Add Contract";
                AddContractOpt.IsEnabled = false;
                ViewSalesDetails.IsEnabled = false;
                return;
            }
            SalesListDataDto row = (SalesListDataDto)DataGridSalesList.SelectedItems[0];
            AddContractOpt.Header = "Add Contract to " + row.Rep;
            AddContractOpt.IsEnabled = true;
            ViewSalesDetails.IsEnabled = true;
        }

        public void MakeUnvisible()
        {
            string[] unvisibleArray = {"subtotal", "total"};
            makeUnvisibleByColName(unvisibleArray);
        }
        /// <summary>
        /// Matching is done on the lower-cased SortMemberPath, so names in unvisibleArray must be
        /// lower case: a "SubTotal" column matches "subtotal".
        /// </summary>
        private void makeUnvisibleByColName(string[] unvisibleArray)
        {
            for (int i = 0; i < DataGridSalesList.Columns.Count; i++)
            {
                string sortMemberPath = DataGridSalesList.Columns[i].SortMemberPath.ToString();
                if (unvisibleArray.Contains(sortMemberPath.ToLower()))
                {
                    DataGridSalesList.Columns[i].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Requires doc to have a DocumentElement. On first use it builds a SalesList node holding
        /// one default Field per column: DispIndex -1, Sort NO, Ddir ASC and the current size.
        /// Otherwise it applies each column's stored entry and appends default entries for columns
        /// that have none.
        /// </summary>
        public void LoadGridData(XmlDocument doc)
        {
            /// <SalesList>
            ///   <Field Name="FirstName" DispIndex="2" Sort="YES" Ddir="ASC"/>
            /// </SalesList>
            bool to_refresh = false;
            XmlNode fnode = doc.DocumentElement.SelectSingleNode("SalesList");
            if (fnode == null)
            {
                fnode = doc.CreateElement("SalesList");
                doc.DocumentElement.AppendChild(fnode);
                for (int i = 0; i < DataGridSalesList.Columns.Count; i++)
                {
                    string colname = DataGridSalesList.Columns[i].SortMemberPath.Trim();
                    XmlElement fr = doc.CreateElement("Field");
                    fr.SetAttribute("Name", colname);
                    fr.SetAttribute("DispIndex", "-1");
                    fr.SetAttribute("Sort", "NO");
                    fr.SetAttribute("Ddir", "ASC");
                    if (DataGridSalesList.Columns[i].Width.IsAuto == true)
                    {
                        fr.SetAttribute("Size", "Auto");
                    }
                    else
                    {
                        fr.SetAttribute("Size", DataGridSalesList.Columns[i].Width.Value.ToString());
                    }
                    fnode.AppendChild(fr);
                }
            }
            else
            {
                // Clear sort
                DataGridSalesList.Items.SortDescriptions.Clear();
                for (int i = 0; i < DataGridSalesList.Columns.Count; i++)
                {
                    string colname = DataGridSalesList.Columns[i].SortMemberPath.Trim();
                    XmlElement fr = (XmlElement)fnode.SelectSingleNode(string.Format("Field[@Name='{0}']", colname));
                    if (fr != null)
                    {
                        int dx = Convert.ToInt32(fr.GetAttribute("DispIndex"));
                        // A DispIndex of -1 leaves the column wherever the XAML or earlier moves
                        // placed it.
                        if (dx != -1)
                        {
                            DataGridSalesList.Columns[i].DisplayIndex = dx;
                        }
                        string sortstate = fr.GetAttribute("Sort");
                        string sortdir = fr.GetAttribute("Ddir");
                        // Every Field marked YES adds a SortDescription in column order, so
                        // several YES entries give a multi-level sort. The column's SortDirection
                        // is set as well so its header arrow matches.
                        if (sortstate == "YES")
                        {
                            to_refresh = true;
                            if (sortdir == "ASC")
                            {
                                DataGridSalesList.Items.SortDescriptions.Add
                                (
                                    new System.ComponentModel.SortDescription(DataGridSalesList.Columns[i].SortMemberPath,
                                    System.ComponentModel.ListSortDirection.Ascending)
                                );
                            }
                            else
                            {
                                DataGridSalesList.Items.SortDescriptions.Add
                                (
                                    new System.ComponentModel.SortDescription(DataGridSalesList.Columns[i].SortMemberPath,
                                    System.ComponentModel.ListSortDirection.Descending)
                                );
                            }
                            DataGridSalesList.Columns[i].SortDirection = null;
                            if (sortdir == "ASC")
                            {
                                DataGridSalesList.Columns[i].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                            }
                            else
                            {
                                DataGridSalesList.Columns[i].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                            }
                        }

                        string sz = fr.GetAttribute("Size");
                        // An empty Size attribute leaves the column's current width as it is;
                        // "Auto" and numeric text are applied.
                        if (sz.Trim() != string.Empty)
                        {
                            if (sz == "Auto")
                            {
                                DataGridSalesList.Columns[i].Width = DataGridLength.Auto;
                            }
                            else
                            {
                                DataGridSalesList.Columns[i].Width = Convert.ToDouble(sz);
                            }
                        }
                    }
                    else
                    {
                        fr = doc.CreateElement("Field");
                        fr.SetAttribute("Name", colname);
                        fr.SetAttribute("DispIndex", "-1");
                        fr.SetAttribute("Sort", "NO");
                        fr.SetAttribute("Ddir", "ASC");
                        if (DataGridSalesList.Columns[i].Width.IsAuto == true)
                        {
                            fr.SetAttribute("Size", "Auto");
                        }
                        else
                        {
                            fr.SetAttribute("Size", DataGridSalesList.Columns[i].Width.Value.ToString());
                        }
                        fnode.AppendChild(fr);
                    }
                }
            }
            // The items view is refreshed only when at least one sort description was added.
            if (to_refresh)
            {
                DataGridSalesList.Items.Refresh();
            }
            m_doc = doc;
        }
        /// <summary>
        /// Resets every Field marked Sort="YES" back to "NO", so after a header click only the
        /// clicked column is recorded as sorted.
        /// </summary>
        private void InitSort()
        {
            XmlNode fnode = m_doc.DocumentElement.SelectSingleNode("SalesList");
            string fr = "YES";
            XmlNodeList nl = fnode.SelectNodes(string.Format("Field[@Sort='{0}']", fr));
            for (int i = 0; i < nl.Count; i++)
            {
                ((XmlElement)nl[i]).SetAttribute("Sort", "NO");
            }
        }
        /// <summary>
        /// Set while btnDefView_Click rewrites DisplayIndex values, so ColumnDisplayIndexChanged
        /// doesn't write each intermediate move into the document.
        /// </summary>
        bool m_def_view = false;
        List<SalesListDefSize> m_def_l = new List<SalesListDefSize>();
        
        /// <summary>
        /// Resets the grid to its default view: ascending sort on CompanyName only, columns in
        /// declaration order and the widths captured in the constructor. It records the same state
        /// in m_doc, so m_doc must already have been set by LoadGridData.
        /// </summary>
        private void btnDefView_Click(object sender, RoutedEventArgs e)
        {
            m_def_view = true;
            // CompanyName - sorting
            DataGridColumn cl = DataGridSalesList.Columns.Where(p => p.SortMemberPath == @"CompanyName").FirstOrDefault();
            // Refresh view
            DataGridSalesList.Items.SortDescriptions.Clear();
            DataGridSalesList.Items.SortDescriptions.Add
            (
                new System.ComponentModel.SortDescription(cl.SortMemberPath,
                System.ComponentModel.ListSortDirection.Ascending)
            );
            // Clearing every header arrow before setting CompanyName's keeps any arrow left by an
            // earlier sort from staying visible.
            foreach (DataGridColumn col in DataGridSalesList.Columns)
            {
                col.SortDirection = null;
            }
            cl.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            DataGridSalesList.Items.Refresh();
            // Refresh doc
            XmlNode fnode = m_doc.DocumentElement.SelectSingleNode("SalesList");
            for (int i = 0; i < DataGridSalesList.Columns.Count; i++)
            {
                string colname = DataGridSalesList.Columns[i].SortMemberPath;
                XmlElement fr = (XmlElement)fnode.SelectSingleNode(string.Format("Field[@Name='{0}']", colname));
                if (fr != null)
                {
                    
                    if (fr.GetAttribute("Name") == @"CompanyName")
                    {
                        fr.SetAttribute("Sort", "YES");
                    }
                    else
                    {
                        fr.SetAttribute("Sort", "NO");
                    }
                    // DispIndex is written as the declaration index i, matching the DisplayIndex
                    // assigned to the column just below.
                    fr.SetAttribute("DispIndex", i.ToString());
                    fr.SetAttribute("Ddir", "ASC");
                }
                DataGridSalesList.Columns[i].DisplayIndex = i;

                // Columns with no captured default keep their current width.
                SalesListDefSize szr = m_def_l.Where(p=> p.name == colname).FirstOrDefault();
                if (szr != null)
                {
                    if (szr.size == "Auto")
                    {
                        DataGridSalesList.Columns[i].Width = DataGridLength.Auto;
                    }
                    else
                    {
                        DataGridSalesList.Columns[i].Width = Convert.ToDouble(szr.size.Trim());
                    }
                }
            }
            m_def_view = false;
        }

        /// <summary>
        /// Sorting fires before the grid flips the column's direction, so the stored Ddir is the
        /// opposite of the current one. A column now Ascending is saved as "DESC"; an unsorted
        /// (null) or Descending column is saved as "ASC".
        /// </summary>
        private void DataGridSalesList_Sorting(object sender, DataGridSortingEventArgs e)
        {
            /// <Field Name="FirstName" DispIndex="2" Sort="YES" Ddir="ASC"/>
            InitSort();

            string colname = e.Column.SortMemberPath;
            XmlNode fnode = m_doc.DocumentElement.SelectSingleNode("SalesList");
            XmlElement fr = (XmlElement)fnode.SelectSingleNode(string.Format("Field[@Name='{0}']", colname));
            if (fr != null)
            {
                fr.SetAttribute("Sort", "YES");
                fr.SetAttribute("Ddir", e.Column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "DESC" : "ASC");
            }
        }

        private void DataGridSalesList_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
            // The default-view reset writes DispIndex itself, and before LoadGridData there is no
            // document to update.
            if (m_def_view)
            {
                return;
            }
            if (m_doc == null)
            {
                return;
            }
            string colname =  e.Column.SortMemberPath;
            int dx = e.Column.DisplayIndex;
            XmlNode fnode = m_doc.DocumentElement.SelectSingleNode("SalesList");
            XmlElement fr = (XmlElement)fnode.SelectSingleNode(string.Format("Field[@Name='{0}']", colname));
            if (fr != null)
            {
                fr.SetAttribute("DispIndex", dx.ToString());
            }
        }
    }

    /// <summary>
    /// One column's designed width, keyed by its SortMemberPath; size is either "Auto" or a number
    /// as text.
    /// </summary>
    public class SalesListDefSize
    {
        public string name { get; set; }
        public string size { get; set; }

        public SalesListDefSize()
        {
        }
    }

}
