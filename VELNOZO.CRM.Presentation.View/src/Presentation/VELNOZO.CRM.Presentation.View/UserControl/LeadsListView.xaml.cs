/*
 * Shows leads in a DataGrid and keeps its column layout (order, widths and sort) in an XmlDocument
 * supplied by the caller. The constructor records the XAML column widths in m_def_l. LoadGridData
 * reads or creates a LeadList node with one Field element per column, applies it to the grid and
 * keeps the document in m_doc. The Sorting and ColumnDisplayIndexChanged handlers write the user's
 * changes back into those Field elements. btnDefView_Click restores the company-name sort,
 * collection order and recorded widths in both the grid and the document. The handlers that touch
 * m_doc rely on LoadGridData having run first, and the document is edited here but never saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for LeadsListView.xaml
    /// </summary>
    public partial class LeadsListView : UserControl
    {
        /// <summary>
        /// Document passed to LoadGridData; the handlers edit its LeadList node in place, so their
        /// changes appear in the caller's document.
        /// </summary>
        private XmlDocument m_doc;
        /// <summary>
        /// Major OS version read at construction; sort and reorder tracking run only when it is
        /// above 5.
        /// </summary>
        private int m_osver;
        /// <summary>
        /// True while btnDefView_Click reassigns display indices, so
        /// DataGrid_ColumnDisplayIndexChanged does not overwrite the DispIndex values that method
        /// writes itself.
        /// </summary>
        private bool m_def_view;

        public DataGrid GetleadsDatagrid()
        {
            return DataGrid;
        }

        /// <summary>
        /// Below a primary screen width of 1280, as SystemParameters reports it, the three grouping
        /// controls move to fixed margins; at 1280 or more the XAML margins are kept.
        /// </summary>
        public void AdaptiveLayout()
        {
            double m_ScreenWidth = SystemParameters.PrimaryScreenWidth;

            if (m_ScreenWidth < 1280.0)
            {
                Group.Margin = new Thickness(10, 80, 0, 0);
                GroupList.Margin = new Thickness(55, 80, 0, 0);
                GroupByTag.Margin = new Thickness(210, 86, 0, 0);
            }
        }

        /// <summary>
        /// Alternating row backgrounds used by DataGrid_LoadingRow_1.
        /// </summary>
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
  
        /// <summary>
        /// Column widths as declared in XAML, captured in the constructor before any saved layout
        /// changes them; btnDefView_Click uses them to restore defaults.
        /// </summary>
        private List<LeadsDefSize> m_def_l = new List<LeadsDefSize>();

        public LeadsListView()
        {
            m_osver = Environment.OSVersion.Version.Major;
            InitializeComponent();

            lblItems.Content = "Selected Items 0";
            // IsScroll starts true and is cleared by OnRowDoubleClicked.
            IsScroll = true;

            // One entry per column, keyed by SortMemberPath; the width is kept as the text "Auto"
            // or the number, e.g. a width of 120 becomes "120", the same format LoadGridData
            // writes to the Size attribute.
            for (int i = 0; i < DataGrid.Columns.Count; i++)
            {
                LeadsDefSize p = new LeadsDefSize();
                p.name = DataGrid.Columns[i].SortMemberPath;

                if (DataGrid.Columns[i].Width.IsAuto)
                {
                    p.size = "Auto";
                }
                else
                {
                    p.size = DataGrid.Columns[i].Width.Value.ToString();
                }
                m_def_l.Add(p);
            }
        }

        private void DataGrid_LoadingRow_1(object sender, DataGridRowEventArgs e)
        {
            // Index 0 gives (0+1)%2 = 1 and a white row, index 1 gives 0 and light blue, so rows
            // alternate starting with white.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void DataGrid_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // Every item is unchecked first, so IsChecked ends up matching the current selection
            // exactly; items that are not ClientDetailsDto fail the cast and are skipped by the
            // empty catch.
            InitSelection();
            for (int i = 0; i < DataGrid.SelectedItems.Count; i++)
            {
                try
                {
                    ((VELNOZO.CRM.Service.Contracts.DTO.ClientDetailsDto)DataGrid.SelectedItems[i]).IsChecked = true;
                }
                catch
                {

                }
            }
            // The label shows the grid's selected count, e.g. "Selected Items 3".
            int ic = DataGrid.SelectedItems.Count;
            lblItems.Content = "Selected Items " + ic.ToString();


        }

        private void InitSelection()
        {
            for (int i = 0; i < DataGrid.Items.Count; i++)
            {
                try
                {
                    ((VELNOZO.CRM.Service.Contracts.DTO.ClientDetailsDto)DataGrid.Items[i]).IsChecked = false;
                }
                catch
                {

                }
            }
        }

        public void PopulateData(ListCollectionView l)
        {
            // Invoke runs the assignment synchronously on the control's UI thread, so other
            // threads can call this; clearing ItemsSource first makes the grid rebind even when
            // the same view is passed again.
            this.Dispatcher.Invoke((Action)(() =>
            {
                DataGrid.ItemsSource = null;
                DataGrid.ItemsSource = l ;
            }));
        }

        public void PleaseWait()
        {
            LBL.Content = "Please Wait...";
        }

        public void PleaseWait1()
        {
            LBL.Content = "";
        }

        public bool IsScroll
        {
            get; set;
        }
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void OnRowDoubleClicked(object sender, RoutedEventArgs e)
        {
            IsScroll = false;
        }

        /// <summary>
        /// Applies the LeadList layout in doc to the grid, creating it when absent; it has to run
        /// before the sort and reorder handlers and btnDefView_Click, which all read m_doc.
        /// </summary>
        public void LoadGridData(XmlDocument doc)
        {
            bool is_sort = false;
            XmlNode def_node = doc.DocumentElement.SelectSingleNode("LeadList");

            // First use: each column gets a Field with DispIndex -1, Sort NO, Ddir ASC and its
            // current width, and nothing is applied to the grid.
            if (def_node == null)
            {
                def_node = doc.CreateElement("LeadList");
                doc.DocumentElement.AppendChild(def_node);


                for (int i = 0; i < DataGrid.Columns.Count; i++)
                {
                    string name = DataGrid.Columns[i].SortMemberPath.Trim();
                    XmlElement e = doc.CreateElement("Field");
                    e.SetAttribute("Name", name);
                    e.SetAttribute("DispIndex", "-1");
                    e.SetAttribute("Sort", "NO");
                    e.SetAttribute("Ddir", "ASC");

                    if (DataGrid.Columns[i].Width.IsAuto)
                    {
                        e.SetAttribute("Size", "Auto");
                    }
                    else
                    {
                        e.SetAttribute("Size", DataGrid.Columns[i].Width.Value.ToString());
                    }

                    def_node.AppendChild(e);
                }
            }
            else
            {
                // Saved sorts replace any sort the view already had.
                DataGrid.Items.SortDescriptions.Clear();

                for (int i = 0; i < DataGrid.Columns.Count; i++)
                {
                    string name = DataGrid.Columns[i].SortMemberPath.Trim();

                    // The Field is found by the trimmed SortMemberPath in its Name attribute.
                    XmlElement e = (XmlElement)def_node.SelectSingleNode(string.Format("Field[@Name='{0}']", name));

                    if (e != null)
                    {
                        int disp_index = Convert.ToInt32(e.GetAttribute("DispIndex"));

                        
                        // -1 means no saved position, so the XAML order is kept.
                        if (disp_index != -1)
                        {
                            DataGrid.Columns[i].DisplayIndex = disp_index;
                        }

                        string sort = e.GetAttribute("Sort");
                        string ddir = e.GetAttribute("Ddir");

                        // Every Field marked YES adds a sort key in column order, so two YES
                        // fields give a two-level sort; the column's SortDirection is set too so
                        // its header shows the arrow, and any Ddir other than ASC sorts
                        // descending.
                        if (sort == "YES")
                        {
                            is_sort = true;

                            if (ddir == "ASC")
                            {
                                DataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(DataGrid.Columns[i].SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));
                            }
                            else
                            {
                                DataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(DataGrid.Columns[i].SortMemberPath, System.ComponentModel.ListSortDirection.Descending));
                            }
                                

                            DataGrid.Columns[i].SortDirection = null;


                            if (ddir == "ASC")
                            {
                                DataGrid.Columns[i].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                            }
                            else
                            {
                                DataGrid.Columns[i].SortDirection = System.ComponentModel.ListSortDirection.Descending;
                            }
                        }

                        string size = e.GetAttribute("Size");

                        // An empty Size leaves the width alone; otherwise "Auto" or a number such
                        // as "150" is applied.
                        if (size.Trim() != string.Empty)
                        {
                            if (size == "Auto")
                            {
                                DataGrid.Columns[i].Width = DataGridLength.Auto;
                            }
                            else
                            {
                                DataGrid.Columns[i].Width = Convert.ToDouble(size);
                            }
                        }
                    }
                    else
                    {
                        // A column without a Field gets one with the same defaults as the
                        // first-use branch, so later lookups by name find it.
                        e = doc.CreateElement("Field");
                        e.SetAttribute("Name", name);
                        e.SetAttribute("DispIndex", "-1");
                        e.SetAttribute("Sort", "NO");
                        e.SetAttribute("Ddir", "ASC");

                        if (DataGrid.Columns[i].Width.IsAuto)
                        {
                            e.SetAttribute("Size", "Auto");
                        }
                        else
                        {
                            e.SetAttribute("Size", DataGrid.Columns[i].Width.Value.ToString());
                        }

                        def_node.AppendChild(e);
                    }

                }
            }

            // The view is refreshed only when at least one saved sort was added.
            if (is_sort)
            {
                DataGrid.Items.Refresh();
            }

            // Stored last, so on the first call the reorder handler, which returns while m_doc is
            // null, ignores the DisplayIndex changes made above.
            m_doc = doc;

        }

        /// <summary>
        /// Marks every Field Sort NO so the document records a single sorted column, the one about
        /// to be set by DataGrid_Sorting.
        /// </summary>
        private void InitSort()
        {
            XmlNode def_node = m_doc.DocumentElement.SelectSingleNode("LeadList");

            string sort = "YES";

            XmlNodeList nl = def_node.SelectNodes(string.Format("Field[@Sort='{0}']", sort));

            for (int i = 0; i < nl.Count; i++)
            {
                ((XmlElement)nl[i]).SetAttribute("Sort", "NO");
            }

        }

        /// <summary>
        /// Records a header click as the only sorted column in the LeadList document, only when the
        /// OS major version is above 5.
        /// </summary>
        private void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
                if (m_osver > 5)
                {
                    InitSort();

                    string name = e.Column.SortMemberPath;

                    XmlElement ele = (XmlElement)m_doc.DocumentElement.SelectSingleNode("LeadList").SelectSingleNode(string.Format("Field[@Name='{0}']", name));

                    if (ele != null)
                    {
                        ele.SetAttribute("Sort", "YES");
                        // Sorting is raised before the grid flips direction, so the stored Ddir is
                        // the direction the click will produce: a column now Ascending is saved as
                        // DESC, one with null or Descending as ASC.
                        ele.SetAttribute("Ddir", e.Column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "DESC" : "ASC");
                    }
                }
        }

        private void DataGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {

            if (m_osver > 5)
            {
                if (m_def_view)
                {
                    return;
                }

                // m_doc is null until LoadGridData finishes, which covers display index changes
                // raised while that method applies saved positions.
                if (m_doc == null)
                {
                    return;
                }

                string name = e.Column.SortMemberPath;

                // The column's new position is stored so a later LoadGridData with this document
                // puts it back there.
                int def_index = e.Column.DisplayIndex;

                XmlElement ele = (XmlElement)m_doc.DocumentElement.SelectSingleNode("LeadList").SelectSingleNode(string.Format("Field[@Name='{0}']", name));

                if (ele != null)
                {
                    ele.SetAttribute("DispIndex", def_index.ToString());
                }

            }
        }

        /// <summary>
        /// Resets the grid and the LeadList document to the default view: ascending company-name
        /// sort, columns in their collection order and XAML widths.
        /// </summary>
        private void btnDefView_Click(object sender, RoutedEventArgs e)
        {
            m_def_view = true;

            DataGridColumn sort_column = DataGrid.Columns.Where(p => p.SortMemberPath == "companyname").FirstOrDefault();

            // Any pending cell or row edit is ended first, since a collection view throws when its
            // sort descriptions change during an edit.
            DataGrid.CommitEdit();
            DataGrid.CommitEdit();
            DataGrid.CancelEdit();
            DataGrid.CancelEdit();

            // If no column has SortMemberPath companyname, sort_column is null and the exception
            // is swallowed, so only the sort reset is skipped while the order and width reset
            // below still runs.
            try
            {
              DataGrid.Items.SortDescriptions.Clear();
              DataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(sort_column.SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));


              // Every header arrow is cleared before the one on the company-name column is set.
              foreach (DataGridColumn dc in DataGrid.Columns)
              {
                  dc.SortDirection = null;
              }

              sort_column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;

              DataGrid.Items.Refresh();
            }
            catch
            {

            }

            XmlNode def_node = m_doc.DocumentElement.SelectSingleNode("LeadList");

            // Column i gets DisplayIndex i, e.g. the third column in Columns goes back to position
            // 2, and its Field records the same index with Ddir ASC; only companyname is marked
            // Sort YES.
            for (int i = 0; i < DataGrid.Columns.Count; i++)
            {
                string name = DataGrid.Columns[i].SortMemberPath;

                XmlElement e1 = (XmlElement)def_node.SelectSingleNode(string.Format("Field[@Name='{0}']", name));

                if (e1 != null)
                {
                    if (e1.GetAttribute("Name") == "companyname")
                    {
                        e1.SetAttribute("Sort", "YES");
                    }
                    else
                    {
                        e1.SetAttribute("Sort", "NO");
                    }

                    e1.SetAttribute("DispIndex", i.ToString());
                    e1.SetAttribute("Ddir", "ASC");
                }

                DataGrid.Columns[i].DisplayIndex = i;

                // Widths come from the constructor snapshot; a column missing from it keeps its
                // current width.
                LeadsDefSize obj = m_def_l.Where(p => p.name == name).FirstOrDefault();

                if (obj != null)
                {
                    if (obj.size == "Auto")
                    {
                        DataGrid.Columns[i].Width = DataGridLength.Auto;
                    }
                    else
                    {
                        DataGrid.Columns[i].Width = Convert.ToDouble(obj.size.Trim());
                    }
                }

            }

            m_def_view = false;

        }
    }

    /// <summary>
    /// Name and width text of one column as declared in XAML, captured by the LeadsListView
    /// constructor.
    /// </summary>
    public class LeadsDefSize
    {
        public string name
        {
            get;
            set;
        }

        public string size
        {
            get;
            set;
        }

        public LeadsDefSize()
        {

        }
    }
}
