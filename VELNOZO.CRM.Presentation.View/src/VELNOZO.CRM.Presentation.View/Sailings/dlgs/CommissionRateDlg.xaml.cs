/*
 * Edits commission rates in a grid, one publication, page and ad size at a time. Execute fills the
 * three combo boxes from the database before loading the grid, so the selection handlers have
 * already recorded m_pub_id, m_page_id and m_adsize when FillGrid first queries with them. The
 * m_just_loaded flag is true until that first load. While it is true, selection changes only
 * record the new id. Once it is false, each change first offers to save the current rows and then
 * reloads the grid. UpdateData and DeleteCommssionData write to the database and then call
 * FillGrid, which also clears the changed flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data.SqlClient;
using System.Drawing;
namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for CommissionRateDlg.xaml
    /// </summary>
    public partial class CommissionRateDlg : Window
    {
        public CommissionRateDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These two brushes alternate as row backgrounds in DataGridCommissions_LoadingRow.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
        SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);

        private int m_pub_id;
        private int m_page_id;
        private double m_adsize;
        /// <summary>
        /// Set by any cell change and cleared by FillGrid; CheckForSaving prompts only while it is
        /// true.
        /// </summary>
        private bool m_is_changed;
        private DataTable dt = new DataTable("CommissionRate");
        /// <summary>
        /// Stays true through the combo fills in Execute, so the selection handlers neither prompt
        /// nor reload before the grid has been loaded once.
        /// </summary>
        private bool m_just_loaded = true;
        private string connectionString;
        /// <summary>
        /// The order matters: the combos set the three filter values that FillGrid reads, and the
        /// modal dialog opens only after the data is in place.
        /// </summary>
        public void Execute()
        {
            FillComboPub();
            FillComboPage();
            FillComboAdSize();

            FillGrid();

            ShowDialog();
        }

        /// <summary>
        /// The connection string must be set before Execute, because every query opens a new
        /// connection with it.
        /// </summary>
        public void SetConnStrForAdapter(string conn_str)
        {
            connectionString = conn_str;
        }

        /// <summary>
        /// Reloads the rows that match the current publication, page and ad size into the shared
        /// table dt. This clears the unsaved-change flag and ends the initial-load phase.
        /// </summary>
        private void FillGrid()
        {
            m_is_changed = false;

            var cmdText = string.Empty;
            dt.Rows.Clear();
            // WPF refuses Items.Clear while ItemsSource is set, so the source is detached first.
            DataGridCommissions.ItemsSource = null;
            DataGridCommissions.Items.Clear();
            using (SqlConnection CN = new SqlConnection(connectionString))
            {
                var cmd = new SqlCommand("SELECT * from CommissionRate where PubId = @pubId and PageId = @pageId" +
                                                                " and AdSize = @adSize Order By ID, PubId, PageId, AdSize, ComissionRate", CN);
                cmd.Parameters.AddWithValue("@pubId", m_pub_id);
                cmd.Parameters.AddWithValue("@pageId", m_page_id);
                cmd.Parameters.AddWithValue("@adSize", m_adsize);
                var da = new SqlDataAdapter(cmd);
                var ds = new DataSet();
                // The adapter opens and closes the connection itself. The rows go into the same
                // table that the grid binds to through its DefaultView.
                da.Fill(dt);
                DataGridCommissions.ItemsSource = dt.DefaultView;

                // From here on, combo selection changes prompt for saving and reload the grid.
                m_just_loaded = false;
            }
        }

        /// <summary>
        /// Loads active publications into ComboPub as name and id pairs, sorted by name.
        /// </summary>
        private void FillComboPub()
        {

            List<ComboBoxPairsPub> comboCollection = new List<ComboBoxPairsPub>();

            SqlConnection SqlCon = new SqlConnection(connectionString);
            string stmt = "select id, name from publications where active = 'Y' order by name";
            var selectedComboTable = new DataTable();
            var selectedDataAdapter = new SqlDataAdapter(new SqlCommand(stmt, SqlCon));
            selectedDataAdapter.Fill(selectedComboTable);

            for (int i = 0; i < selectedComboTable.Rows.Count; i++)
            {
                string pub_name = selectedComboTable.Rows[i]["name"].ToString();
                // The cast requires the id column to come back as an int; any other type throws
                // here.
                int pub_id = (int)selectedComboTable.Rows[i]["id"];
                comboCollection.Add(new ComboBoxPairsPub(pub_name, pub_id));
            }
            // These strings must match the property names of ComboBoxPairsPub exactly, or the
            // combo shows and returns nothing useful.
            ComboPub.DisplayMemberPath = "m_pub_name";
            ComboPub.SelectedValuePath = "m_pub_id";
            ComboPub.ItemsSource = comboCollection;
            // Choosing the first entry raises the selection change that records m_pub_id. With no
            // rows the index stays -1 and no id is recorded.
            ComboPub.SelectedIndex = 0;
        }

        /// <summary>
        /// Reuses the publication pair type for pages, so the page text is stored in m_pub_name and
        /// its id in m_pub_id.
        /// </summary>
        private void FillComboPage()
        {

            List<ComboBoxPairsPub> comboCollection = new List<ComboBoxPairsPub>();

            SqlConnection SqlCon = new SqlConnection(connectionString);
            string stmt = "select id, page from pagerequest where active = 'Y' order by page";
            var selectedComboTable = new DataTable();
            var selectedDataAdapter = new SqlDataAdapter(new SqlCommand(stmt, SqlCon));
            selectedDataAdapter.Fill(selectedComboTable);

            for (int i = 0; i < selectedComboTable.Rows.Count; i++)
            {
                string pub_name = selectedComboTable.Rows[i]["page"].ToString();
                int pub_id = (int)selectedComboTable.Rows[i]["id"];
                comboCollection.Add(new ComboBoxPairsPub(pub_name, pub_id));
            }
            ComboPage.DisplayMemberPath = "m_pub_name";
            ComboPage.SelectedValuePath = "m_pub_id";
            ComboPage.ItemsSource = comboCollection;
            ComboPage.SelectedIndex = 0;
        }

        /// <summary>
        /// Ad sizes are keyed by a double value rather than an int id.
        /// </summary>
        private void FillComboAdSize()
        {

            List<ComboBoxPairsdSize> comboCollection = new List<ComboBoxPairsdSize>();

            SqlConnection SqlCon = new SqlConnection(connectionString);
            string stmt = "select adsize, adsizedesc from adsize order by adsizedesc";
            var selectedComboTable = new DataTable();
            var selectedDataAdapter = new SqlDataAdapter(new SqlCommand(stmt, SqlCon));
            selectedDataAdapter.Fill(selectedComboTable);

            for (int i = 0; i < selectedComboTable.Rows.Count; i++)
            {
                string ad_size_desc = selectedComboTable.Rows[i]["adsizedesc"].ToString();
                // The adsize column must come back as a double for this unboxing cast to succeed.
                double ad_size = (double)selectedComboTable.Rows[i]["adsize"];
                comboCollection.Add(new ComboBoxPairsdSize(ad_size_desc, ad_size));
            }
            ComboAdSize.DisplayMemberPath = "m_adsize_desc";
            ComboAdSize.SelectedValuePath = "m_ad_size";
            ComboAdSize.ItemsSource = comboCollection;
            ComboAdSize.SelectedIndex = 0;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Moving the current cell counts as a change even when no value was edited, so leaving
        /// such a selection can still bring up the save prompt.
        /// </summary>
        private void DataGridCommissions_CurrentCellChanged(object sender, EventArgs e)
        {
            m_is_changed = true;
        }

        /// <summary>
        /// Offers to save first, so the rows being replaced are written under the old publication
        /// id. Only then is the new id recorded.
        /// </summary>
        private void ComboPub_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_just_loaded)
                CheckForSaving();
            m_pub_id = (int)ComboPub.SelectedValue;
            // During the initial fill the id is recorded but the grid is not loaded; Execute calls
            // FillGrid itself afterwards.
            if (m_just_loaded)
                return;


            FillGrid();
        }

        private void ComboPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_just_loaded)
                CheckForSaving();
            m_page_id = (int)ComboPage.SelectedValue;
            if (m_just_loaded)
                return;


            FillGrid();
        }

        private void ComboAdSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_just_loaded)
                CheckForSaving();
            m_adsize = (double)ComboAdSize.SelectedValue;
            if (m_just_loaded)
                return;


            FillGrid();
        }

        /// <summary>
        /// Writes every grid row back, one command per row, over a single open connection. A row
        /// with an id is updated. A row without one, such as a new row just typed in, is inserted
        /// under the current publication, ad size and page.
        /// </summary>
        private void UpdateData()
        {
            SqlConnection SqlCon = new SqlConnection(connectionString);
            string selectUpdate = "";
            SqlCommand SqlCom = new SqlCommand();
            SqlCom.Connection = SqlCon;
            SqlCon.Open();
            for (int i = 0; i < DataGridCommissions.Items.Count; i++)
            {
                DataRowView dataRowView = DataGridCommissions.Items[i] as DataRowView;
                // Skips any item that is not a DataRowView, such as the grid's blank new-item
                // placeholder row.
                if (dataRowView != null)
                {
                    // Columns are read by position from the SELECT * result: index 0 is taken as
                    // the id, 4 as the commission rate and 5 as the minimum rate.
                    var data = dataRowView[0].ToString();
                    string comm_rate = dataRowView[4].ToString();
                    string min_rate = dataRowView[5].ToString();
                    SqlCom.Parameters.Clear();
                    // An empty id means the row has not been stored yet. For example, a row with
                    // id 7 becomes an update where id = 7, while a new row becomes an insert.
                    if (data != string.Empty)
                    {
                        selectUpdate = "Update commissionrate set comissionrate=@commRate, MinRate=@minRate where id=@id";
                        SqlCom.Parameters.AddWithValue("@id", data);
                    }
                    else
                    {
                        selectUpdate = "insert into commissionrate (PubId, AdSize, PageId,comissionrate, MinRate) VALUES (" +
                            "@pubId, @adSize, @pageId, @commRate, @minRate)";
                        SqlCom.Parameters.AddWithValue("@pubId", m_pub_id);
                        SqlCom.Parameters.AddWithValue("@adSize", m_adsize);
                        SqlCom.Parameters.AddWithValue("@pageId", m_page_id);
                    }
                    SqlCom.Parameters.AddWithValue("@commRate", comm_rate.Trim());
                    SqlCom.Parameters.AddWithValue("@minRate", min_rate.Trim());
                    SqlCom.CommandText = selectUpdate;
                    // A failing row shows its error and the loop carries on with the next row, so
                    // earlier writes stay in place.
                    try
                    {
                        SqlCom.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Rate Commissions", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            SqlCon.Close();

            // Reloading picks up the ids given to inserted rows and clears the changed flag.
            FillGrid();
        }

        /// <summary>
        /// Asks for confirmation and then deletes every selected row that has an id, all in one
        /// parameterized IN statement.
        /// </summary>
        private void DeleteCommssionData()
        {
            if (MessageBox.Show("The selected records will be deleted Continue?", "Rate Commissions",
                 MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            SqlConnection SqlCon = new SqlConnection(connectionString);
            // For example, two selected rows with ids produce "delete from commissionrate where id
            // in (@id0,@id1)", with each id bound to its own parameter.
            string selectUpdate = "delete from commissionrate where id in (";
            SqlCommand SqlCom = new SqlCommand();
            SqlCom.Connection = SqlCon;
            SqlCon.Open();
            int idCount = 0;
            for (int i = 0; i < DataGridCommissions.SelectedItems.Count; i++)
            {
                DataRowView dataRowView = DataGridCommissions.SelectedItems[i] as DataRowView;
                if (dataRowView != null)
                {
                    var data = dataRowView[0].ToString();
                    if (data != string.Empty)
                    {
                        if (idCount > 0)
                            selectUpdate += ",";
                        string paramName = "@id" + idCount;
                        selectUpdate += paramName;
                        SqlCom.Parameters.AddWithValue(paramName, data.Trim());
                        idCount++;
                    }
                }
            }
            selectUpdate += ")";
            SqlCom.CommandText = selectUpdate;
            // When no selected row has an id, the list would be empty, so nothing is run; the grid
            // is still reloaded.
            if (idCount > 0)
                SqlCom.ExecuteNonQuery();
            SqlCon.Close();

            FillGrid();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            DeleteCommssionData();
        }


        private void DataGridCommissions_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void DataGridCommissions_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void DataGridCommissions_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var b = DataGridCommissions.SelectedItem;
        }

        /// <summary>
        /// Runs UpdateData only when the grid is flagged as changed and the user answers Yes.
        /// Answering No leaves the edits unsaved, and the next reload discards them.
        /// </summary>
        private void CheckForSaving()
        {
            if (m_is_changed &&
                MessageBox.Show("You have changed some data. Do you want do save data?",
                                 "Rate Commissions",
                                 MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                // save
                UpdateData();
            }
        }

        /// <summary>
        /// Gives one last chance to save before the window closes.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {

            CheckForSaving();
            this.Close();
        }

        /// <summary>
        /// Colours rows Aqua and Beige by index. Rows that virtualization has not created yet are
        /// scrolled into view so that a container exists for them.
        /// </summary>
        private void NiceRows()
        {
            for (int i = 0; i < DataGridCommissions.Items.Count; i++)
            {
                DataGridRow row = (DataGridRow)this.DataGridCommissions.ItemContainerGenerator.ContainerFromIndex(i);
                if (row == null)
                {
                    // Forces layout so the generator can produce the container for row i after it
                    // is scrolled into view.
                    DataGridCommissions.UpdateLayout();
                    DataGridCommissions.ScrollIntoView(DataGridCommissions.Items[i]);
                    row = (DataGridRow)DataGridCommissions.ItemContainerGenerator.ContainerFromIndex(i);
                }

                if (row != null)
                {
                    if (i % 2 == 0)
                        row.Background = System.Windows.Media.Brushes.Aqua;
                    else
                        row.Background = System.Windows.Media.Brushes.Beige;
                }
            }
        }

        /// <summary>
        /// Stripes rows as they are generated. With (index + 1) % 2, index 0 gives 1 and gets
        /// White, while index 1 gives 0 and gets LightBlue.
        /// </summary>
        private void DataGridCommissions_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
            ;
        }
    }


    /// <summary>
    /// A display and value pair for the publication and page combos, read by name through
    /// DisplayMemberPath and SelectedValuePath.
    /// </summary>
    public class ComboBoxPairsPub
    {
        public ComboBoxPairsPub(string pub_name, int pub_id)
        {
            m_pub_name = pub_name;
            m_pub_id = pub_id;
        }

        public string m_pub_name { get; set; }
        public int m_pub_id { get; set; }
    }

    /// <summary>
    /// A display and value pair for the ad size combo, where the value is a double.
    /// </summary>
    public class ComboBoxPairsdSize
    {
        public ComboBoxPairsdSize(string ad_size_desc, double ad_size)
        {
            m_ad_size = ad_size;
            m_adsize_desc = ad_size_desc;
        }

        public string m_adsize_desc { get; set; }
        public double m_ad_size { get; set; }
    }
}
