/*
 * Shows client rows in ClientListGrid and keeps the grid's column layout (display order, width and
 * sort) in a ClientList element of an XmlDocument supplied by the caller. LoadGridData has to run
 * first: it either builds one Field element per column from the current grid or applies the stored
 * values to the columns, and then keeps the document in m_doc. After that, sorting and column
 * reordering write back into that document, but only when the OS major version is above 5. The
 * default-view button restores the original column order, the widths captured in the constructor
 * and an ascending sort on companyname, and it rewrites the stored fields to match. Selection
 * handling mirrors the selected rows into each ClientDetailsDto's IsChecked flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Interaction logic for ClientListView.xaml
    /// </summary>
    public partial class ClientListView : System.Windows.Controls.UserControl
    {
        #region Variable Declaration

        /// <summary>
        /// Set true by a column header click and cleared by the next mouse move over the grid;
        /// exposed as IsHeader.
        /// </summary>
        private bool m_is_header;
        /// <summary>
        /// True only while the default-view button reorders columns, so that
        /// ColumnDisplayIndexChanged does not store the intermediate indexes those changes raise.
        /// </summary>
        private bool m_def_view;
        private bool m_just_loaded;
        /// <summary>
        /// Layout document from the last LoadGridData call; while it is null, display index changes
        /// are not stored.
        /// </summary>
        private XmlDocument m_doc;
        /// <summary>
        /// Column names and widths as declared in XAML, captured in the constructor before any
        /// stored layout is applied; the default view restores widths from it.
        /// </summary>
        private List<SalesDefSize> m_def_l = new List<SalesDefSize>();
        /// <summary>
        /// Header text of the column sorted last.
        /// </summary>
        private string m_sorted_col = "";

        /// <summary>
        /// OS major version; layout changes are written to m_doc only when it is above 5.
        /// </summary>
        private int m_osver;

        #endregion

        #region Constructors

        /// <summary>
        ///     Class constructor -
        ///     Initialises component
        /// </summary>
        public ClientListView()
        {
            m_osver = Environment.OSVersion.Version.Major;
            InitializeComponent();
            // Starts true; a row double click sets it false, and nothing in this class sets it
            // back.
            IsScroll = true;
            //Initialize default view
            for (int i = 0; i < ClientListGrid.Columns.Count; i++)
            {
                SalesDefSize t = new SalesDefSize();
                t.name = ClientListGrid.Columns[i].SortMemberPath;
                // Widths are kept as text: "Auto" for auto-sized columns, otherwise the numeric
                // value, for example 120 becomes "120". btnDefView_Click parses it back.
                if (ClientListGrid.Columns[i].Width.IsAuto)
                    t.size = "Auto";
                else
                    t.size = ClientListGrid.Columns[i].Width.Value.ToString();
                m_def_l.Add(t);

            }


        }

       
        #endregion
        #region Properties

        /// <summary>
        ///     Gets and sets the sorted column
        /// </summary>
        public string SortedCol
        {
            get
            {
                return m_sorted_col;
            }
            set
            {
                m_sorted_col = value;
            }
        }

        /// <summary>
        ///     Gets and sets the new grid loading flag
        /// </summary>
        public bool IsJustLoaded
        {

            get
            {
                return m_just_loaded;
            }
            set
            {
                m_just_loaded = value;
            }
        }

        /// <summary>
        ///     Gets and sets the data grid sorting header hit
        /// </summary>
        public bool IsHeader
        {

            get
            {
                return m_is_header;
            }
            set
            {
                m_is_header = value;
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        ///     Retrieves the header list
        /// </summary>
        public List<string> GetHeaderList()
        {
            List<string> l = new List<string>();
            
            for (int i = 0; i < ClientListGrid.Columns.Count; i++)
            {
                // Only visible columns are included, and headers are trimmed and lowercased, for
                // example " Company " becomes "company".
                if (ClientListGrid.Columns[i].Visibility == Visibility.Visible)
                    l.Add(ClientListGrid.Columns[i].Header.ToString().Trim().ToLower());
            }
            return l;
        }


        /// <summary>
        ///     Gets the reference of Client List Grid
        /// </summary>
        public DataGrid GetClientListGrid()
        {
            return this.ClientListGrid;
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Initializes item selection
        /// </summary>
        private void InitSelection()
        {
            // Clears IsChecked on all items, skipping any item whose cast to ClientDetailsDto
            // throws.
            for (int i = 0; i < ClientListGrid.Items.Count; i++)
            {
                try
                {
                    ClientDetailsDto d = (ClientDetailsDto)ClientListGrid.Items[i];
                    d.IsChecked = false;
                }
                catch
                {
                }
            }
            int c = ClientListGrid.SelectedItems.Count;
            // The label shows the grid's selected row count, not a count of checked items.
            lblItems.Content = "Selected Items " + c.ToString();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        ///     Handles the selection event
        /// </summary>
        private void ClientListGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing first leaves only the currently selected rows checked, and it also
            // refreshes the count label.
            InitSelection();
            for (int i = 0; i < ClientListGrid.SelectedItems.Count; i++)
            {
                try
                {
                    ClientDetailsDto c = (ClientDetailsDto)ClientListGrid.SelectedItems[i];
                    c.IsChecked = true;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        ///     Handles the grid loaded event
        /// </summary>
        private void ClientListGrid_Loaded(object sender, RoutedEventArgs e)
        {

        }
        
        /// <summary>
        ///     Handles mouse move
        /// </summary>
        private void ClientListGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // Because any move clears the flag, IsHeader is true only between a header click and
            // the next mouse move over the grid.
            m_is_header = false;
        }

        /// <summary>
        ///     Handles row dbl click
        /// </summary>
        private void OnRowDoubleClicked(object sender, RoutedEventArgs e)
        {
            // Cleared on a row double click so that callers reading IsScroll can tell a double
            // click happened.
            IsScroll = false;
        }

        /// <summary>
        ///     On click event for sorted gird column header
        /// </summary>
        private void columnHeader_Click(System.Object sender, RoutedEventArgs e)
        {
            m_is_header = true;
        }

        /// <summary>
        ///     Handles the sorting event
        /// </summary>
        private void ClientListGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // Only one sorted column is stored, so every existing Sort=YES mark is cleared before
            // the clicked column is marked.
            if (m_osver > 5)
            {
                InitSort();
                string colpath = e.Column.SortMemberPath;
                XmlElement node = (XmlElement)m_doc.DocumentElement.SelectSingleNode("ClientList").SelectSingleNode(String.Format("Field[@Name='{0}']", colpath));
                if (node != null)
                {
                    node.SetAttribute("Sort", "YES");
                    // Sorting is raised before the grid flips the column's direction, so the
                    // stored direction is the one it is about to get: a column now Ascending is
                    // stored as "DESC", and one that is unsorted or Descending is stored as "ASC".
                    node.SetAttribute("Ddir", e.Column.SortDirection == ListSortDirection.Ascending ? "DESC" : "ASC");
                }
            }
            // Recorded on every sort, whatever the OS version.
            m_sorted_col = e.Column.Header.ToString();
        }
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        /// <summary>
        ///     Event handler to sets alternate colours to the data grid
        /// </summary>
        private void ClientListGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int rd = e.Row.GetIndex();
            // Sets this control's own border thickness as well, then copies that value to the row.
            this.BorderThickness = new Thickness(0.1, 0.1, 0.1, 0.1);
            e.Row.BorderThickness = this.BorderThickness;
            e.Row.BorderBrush = System.Windows.Media.Brushes.LightGray;
            if ((rd + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        public void PopulateData(ListCollectionView l)
        {
            // Invoke runs the rebinding synchronously on the UI thread, so this method can be
            // called from a background thread.
            this.Dispatcher.Invoke(() =>
            {
                // Clearing ItemsSource first makes the grid rebind even when the same view
                // instance is passed again.
                ClientListGrid.ItemsSource = null;
                ClientListGrid.ItemsSource = l;
            });            
        }

        /// <summary>
        /// Shows the wait label; PleaseWait1 clears its text but leaves it visible.
        /// </summary>
        public void PleaseWait()
        {
            this.LBL.Visibility = Visibility.Visible;
            LBL.Content = "Please Wait...";
        }
        public void PleaseWait1()
        {
            this.LBL.Content = "";
        }

        private bool m_scroll;
        public bool IsScroll
        {
            get
            {
                return m_scroll;
            }
            set
            {
                m_scroll = value;
            }
        }
        private void ClientListGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void ClientListGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {


            if (m_osver > 5)
            {
                if (m_def_view == true)
                    return;
                if (m_doc == null) return;
                string colpath = e.Column.SortMemberPath;
                int ind = e.Column.DisplayIndex;
                // The column's SortMemberPath is the key that matches a Field element's Name
                // attribute.
                XmlElement node = (XmlElement)m_doc.DocumentElement.SelectSingleNode("ClientList").SelectSingleNode(String.Format("Field[@Name='{0}']", colpath));
                if (node != null)
                {
                    // Stores the column's new position so that LoadGridData can restore it next
                    // time.
                    node.SetAttribute("DispIndex", ind.ToString());
                }
            }
        }

        public void LoadGridData(XmlDocument doc)
        {
            bool any_sort = false;
            // No ClientList element means there is no saved layout yet. One Field is written per
            // column with DispIndex -1 (keep XAML position), Sort NO, Ddir ASC and the current
            // width.
            XmlNode node = doc.DocumentElement.SelectSingleNode("ClientList");
            if (node == null)
            {
                node = doc.CreateElement("ClientList");
                doc.DocumentElement.AppendChild(node);
                for (int i = 0; i < ClientListGrid.Columns.Count; i++)
                {
                    string colpath = ClientListGrid.Columns[i].SortMemberPath.Trim();
                    XmlElement f = doc.CreateElement("Field");
                    f.SetAttribute("Name", colpath);
                    f.SetAttribute("DispIndex", "-1");
                    f.SetAttribute("Sort", "NO");
                    f.SetAttribute("Ddir", "ASC");
                    if (ClientListGrid.Columns[i].Width.IsAuto)
                        f.SetAttribute("Size", "Auto");
                    else
                        f.SetAttribute("Size", ClientListGrid.Columns[i].Width.Value.ToString());

                    node.AppendChild(f);
                }
            }
            else
            {
                // With a saved layout, existing sorts are cleared and the stored values are
                // applied column by column.
                ClientListGrid.Items.SortDescriptions.Clear();
                for (int i = 0; i < ClientListGrid.Columns.Count; i++)
                {
                    string colpath = ClientListGrid.Columns[i].SortMemberPath.Trim();
                    XmlElement f = (XmlElement)node.SelectSingleNode(String.Format("Field[@Name='{0}']", colpath));
                    if (f != null)
                    {
                        int ind = Convert.ToInt32(f.GetAttribute("DispIndex"));
                        // -1 leaves the column at its XAML position.
                        if (ind != -1)
                            ClientListGrid.Columns[i].DisplayIndex = ind;
                        string sort = f.GetAttribute("Sort");
                        string dir = f.GetAttribute("Ddir");
                        if (sort == "YES")
                        {
                            any_sort = true;
                            // Any Ddir other than "ASC" is applied as descending.
                            if (dir == "ASC")
                                ClientListGrid.Items.SortDescriptions.Add(new SortDescription(ClientListGrid.Columns[i].SortMemberPath, ListSortDirection.Ascending));
                            else
                                ClientListGrid.Items.SortDescriptions.Add(new SortDescription(ClientListGrid.Columns[i].SortMemberPath, ListSortDirection.Descending));
                            // SortDescriptions orders the items, while the column's SortDirection
                            // sets the arrow shown in its header.
                            ClientListGrid.Columns[i].SortDirection = null;
                            if (dir == "ASC")
                                ClientListGrid.Columns[i].SortDirection = ListSortDirection.Ascending;
                            else
                                ClientListGrid.Columns[i].SortDirection = ListSortDirection.Descending;
                        }

                        string size = f.GetAttribute("Size");
                        // A blank size leaves the XAML width. "Auto" sets auto width, and any
                        // other value is parsed as a number, for example "150" gives 150.
                        if (size.Trim() != String.Empty)
                        {
                            if (size == "Auto")
                                ClientListGrid.Columns[i].Width = DataGridLength.Auto;
                            else
                            {
                                ClientListGrid.Columns[i].Width = Convert.ToDouble(size);
                            }
                        }

                    }
                    else
                    {
                        // A column with no stored Field gets one with default values appended, so
                        // the document then covers every column.
                        f = doc.CreateElement("Field");
                        f.SetAttribute("Name", colpath);
                        f.SetAttribute("DispIndex", "-1");
                        f.SetAttribute("Sort", "NO");
                        f.SetAttribute("Ddir", "ASC");
                        if (ClientListGrid.Columns[i].Width.IsAuto)
                            f.SetAttribute("Size", "Auto");
                        else
                            f.SetAttribute("Size", ClientListGrid.Columns[i].Width.Value.ToString());
                        node.AppendChild(f);
                    }
                }
            }
            // The view is refreshed only if a stored sort was applied.
            if (any_sort)
                ClientListGrid.Items.Refresh();
            // The caller's document is kept and later changed in place by the sort, reorder and
            // default-view handlers.
            m_doc = doc;
        }


        private void InitSort()
        {
            XmlNode node = m_doc.DocumentElement.SelectSingleNode("ClientList");
            string sort = "YES";
            string xpath = String.Format("Field[@Sort='{0}']", sort);
            // Selects every field currently marked as sorted so they can all be reset to NO.
            XmlNodeList nl = node.SelectNodes(xpath);
            for (int i = 0; i < nl.Count; i++)
            {
                ((XmlElement)nl[i]).SetAttribute("Sort", "NO");
            }
        }

        private void btnDefView_Click(object sender, RoutedEventArgs e)
        {

            m_def_view = true;
            // The default view sorts ascending on the column whose SortMemberPath is companyname.
            DataGridColumn c = ClientListGrid.Columns.Where(p => p.SortMemberPath == "companyname").FirstOrDefault();
            // If clearing the current sort throws, the handler stops without changing anything
            // else.
            try
            {
                ClientListGrid.Items.SortDescriptions.Clear();
            }
            catch

            {
                return;
            }
            ClientListGrid.Items.SortDescriptions.Add(new SortDescription(c.SortMemberPath, ListSortDirection.Ascending));
            foreach (DataGridColumn item in ClientListGrid.Columns)
            {
                // Clears the header arrows on all columns so that only companyname shows one.
                item.SortDirection = null;
            }
            c.SortDirection = ListSortDirection.Ascending;
            ClientListGrid.Items.Refresh();
            XmlNode node = m_doc.DocumentElement.SelectSingleNode("ClientList");
            for (int i = 0; i < ClientListGrid.Columns.Count; i++)
            {
                string colpath = ClientListGrid.Columns[i].SortMemberPath;
                XmlElement f = (XmlElement)node.SelectSingleNode(String.Format("Field[@Name='{0}']", colpath));
                if (f != null)
                {
                    if (f.GetAttribute("Name") == "companyname")
                        f.SetAttribute("Sort", "YES");
                    else
                        f.SetAttribute("Sort", "NO");
                    // The stored index is the column's position in the Columns collection, which
                    // is its XAML order.
                    f.SetAttribute("DispIndex", i.ToString());
                    f.SetAttribute("Ddir", "ASC");
                }
                // Setting DisplayIndex raises ColumnDisplayIndexChanged, which returns early here
                // because m_def_view is true.
                ClientListGrid.Columns[i].DisplayIndex = i;

                // Widths come from the snapshot taken in the constructor, not from the document.
                SalesDefSize v = m_def_l.Where(p => p.name == colpath).FirstOrDefault();
                if (v != null)
                {
                    if (v.size == "Auto")
                        ClientListGrid.Columns[i].Width = DataGridLength.Auto;
                    else
                        ClientListGrid.Columns[i].Width = Convert.ToDouble(v.size.Trim());
                }


            }
            m_def_view = false;


        }
        public void ResetClientListInterface()
        {


        }
        #endregion
    }


    /// <summary>
    /// Name and width of one column as declared in XAML; size holds "Auto" or a number as text.
    /// </summary>
    public class SalesDefSize
    {
        public string name { get; set; }
        public string size { get; set; }
   
    }
}
