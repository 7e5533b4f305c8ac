/*
 * Runs a modal dialog that splits one docket drop into several new drops and saves the split
 * through SQLUtils. Execute copies the source drop into fields, fills the two option lists and
 * shows the read-only source row, then adds the first editable row. Each editable row is six
 * controls in the NewDropSP grid, and every control's name ends in the row number. Add, delete,
 * Validate and OK all find controls by rebuilding these names for rows 1 to drops, so the names
 * must stay numbered without gaps. OK saves only when Validate leaves errorMessage empty, and the
 * caller reads m_result after the dialog closes.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VELNOZO.CRM.Utils;
using System.Windows.Input;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary> Interaction logic for the split drop dialog </summary>
    public partial class SplitDropDlgView : Window
    {
        /// <summary>
        /// Connection string passed to SQLUtils in btnOK_Click; the caller must set it before OK is
        /// pressed, since Execute does not set it.
        /// </summary>
        public string m_conn;
        /// <summary>
        /// Number of editable split rows now in NewDropSP, kept between 1 and 6 by the add and
        /// delete handlers; Validate and OK loop over rows 1 to this value.
        /// </summary>
        private int drops = 1;
        private int docket;
        private string initialDropId = string.Empty;
        /// <summary>
        /// One-based drop type id: combo index 0 maps to id 1, so the id minus one selects the list
        /// entry.
        /// </summary>
        private int initialDropTypeId = 1;
        private int InitialDropQty;
        private int DocketQty;
        /// <summary>
        /// Overwritten by Execute; when it has a value, the first new row's date is set one month
        /// after it.
        /// </summary>
        private DateTime? initialInHomeDate = DateTime.MinValue;
        private int initialSoloAreaId;
        private List<string> listOfSoloArea = new List<string>();
        private List<string> listOfDropType = new List<string>();
        /// <summary>
        /// IDs of the docket's drops as passed in by the caller; they are joined into
        /// dropsOfDocketStr for the substring checks below.
        /// </summary>
        private List<string> dropsOfDocket = new List<string>();
        private string dropsOfDocketStr = "";
        /// <summary>
        /// Starting point for the next-ID search: it begins as the docket's drop count, goes up by
        /// one for each row added and down by the number of rows deleted.
        /// </summary>
        private int existingDrops;
        /// <summary>
        /// Total of the split quantities computed by Validate and compared with InitialDropQty.
        /// </summary>
        private int sumOfDropQty;
 
        /// <summary>
        /// Rebuilt by Validate with only Docket, DropId and DropQty, then cleared and rebuilt in
        /// full by btnOK_Click before saving.
        /// </summary>
        public List<DocketDrop> splittedDrops = new List<DocketDrop>();
        /// <summary>
        /// Source for LoadSplittedDropsIntoInterface, which turns each entry into a numbered row.
        /// </summary>
        public List<DocketDrop> existingSplittedDrops = new List<DocketDrop>();
        private int userId = 1;
        /// <summary>
        /// Semicolon-separated list of validation errors; an empty string is what lets btnOK_Click
        /// save.
        /// </summary>
        private string errorMessage = string.Empty;
        /// <summary>
        /// 1 after a successful save, 0 after a failed one; it stays at its default if the dialog
        /// is cancelled.
        /// </summary>
        public int m_result;
        public SplitDropDlgView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The steps must run in this order: both lists are filled before Init binds the combo
        /// boxes to them, and ShowDialog blocks until the window closes, so the caller can read
        /// m_result and splittedDrops right after Execute returns.
        /// </summary>
        public void Execute(DocketDrop docketDrop, List<string> dropsOfInitialDocket, int userId)
        {
            docket = docketDrop.Docket;
            initialDropId = docketDrop.DropId;
            initialDropTypeId = docketDrop.DropTypeId;
            InitialDropQty = docketDrop.DropQty;
            DocketQty = docketDrop.DocketQty;
            initialInHomeDate = docketDrop.InHomeDate;
            initialSoloAreaId = docketDrop.SoloAreaId;
            dropsOfDocket = dropsOfInitialDocket;
            this.userId = userId;
            // Seeds the next-ID search. For example, two existing drops make the first new ID try
            // suffix 3.
            this.existingDrops = this.dropsOfDocket.Count;
            PopulateDropTypeList();
            PopulateSoloArea();
            Init();
            this.ShowDialog();
        }
        /// <summary>
        /// Fills the read-only source row at the top and then adds editable row 1.
        /// </summary>
        private void Init()
        {
            // load grid1
            dropsOfDocketStr = string.Join(",", dropsOfDocket);
            // The comma-joined string is kept in a field because the next-ID searches and Validate
            // test candidate IDs against it with Contains.
            this.lblAllDrops.Text = "Docket#: " + docket.ToString()  + " -- existing drops: " + dropsOfDocketStr;
            this.txtInitialDropId.Text = initialDropId;
            // The "#,###" format adds thousands separators, so 12500 shows as "12,500", while zero
            // shows as an empty string.
            this.txtInitialDropQty.Text = InitialDropQty.ToString("#,###");
            this.cmbInitialDropType.ItemsSource = listOfDropType;
            this.cmbInitialDropType.SelectedIndex = initialDropTypeId  - 1;
            this.dtInitialInHomeDate.SelectedDate = initialInHomeDate;
            this.cmbInitialArea.ItemsSource = listOfSoloArea;
            // The area id is used directly as the index, so 0 selects "N / A".
            this.cmbInitialArea.SelectedIndex = initialSoloAreaId;
            // Every field of the source row is locked; only the new rows can be edited.
            this.txtInitialDropId.IsReadOnly   =true;
            this.cmbInitialDropType.IsEnabled = false;
            this.txtInitialDropQty.IsReadOnly = true;
            this.cmbInitialArea.IsEnabled = false;
            this.dtInitialInHomeDate.IsEnabled = false;
            // load gid2
            LoadLoadNextAvailableDropIntoInterface();
        }
        /// <summary>
        /// Adds editable row 1 with the first free drop ID, default type and area, quantity 0, and
        /// a date one month after the source drop, then resets drops to 1.
        /// </summary>
        private void LoadLoadNextAvailableDropIntoInterface()
        {
            int i = this.existingDrops;
            // find next dropid
            string nextDropId = "";
            // Tries docket-N for increasing N until the ID is not a substring of the joined
            // existing IDs. For example, docket 500 with existing "500-1,500-2" and existingDrops
            // 2 gives "500-3" at once.
            do
            {
                i = i + 1;
                nextDropId = docket.ToString() + "-" + i.ToString();
            }
            while (dropsOfDocketStr.Contains(nextDropId));

            // j always ends up as 1, so this row always uses the suffix 1 that the rest of the
            // class expects for the first row.
            int j = 0;
            j = j + 1;
            // checkbox
            CheckBox chkInitDrop = new CheckBox();
            chkInitDrop.Width = this.chkInitialDrop.Width;
            chkInitDrop.Height = this.chkInitialDrop.Height;
            // Each row's control names share the same number suffix, which
            // FindControlByNameInUniformGrid and RenumberDropControls rely on.
            chkInitDrop.Name = "chkDrop" + j.ToString();
            chkInitDrop.Margin = new Thickness(12, 40, 0, 0);
            this.NewDropSP.Children.Add(chkInitDrop);

            // textbox
            TextBox txtDropId = new TextBox();
            txtDropId.Width = this.txtInitialDropId.Width;
            txtDropId.Height = this.txtInitialDropId.Height;
            txtDropId.Name = "txtDropId" + j.ToString();
            txtDropId.Text = nextDropId;
            txtDropId.Margin = new Thickness(10, 40, 0, 0);
            this.NewDropSP.Children.Add(txtDropId);
            txtDropId.IsReadOnly = true;
            // combobox dropType
            ComboBox cmbDropType = new ComboBox();
            cmbDropType.Width = this.cmbInitialDropType.Width;
            cmbDropType.Height = this.cmbInitialDropType.Height;
            cmbDropType.Name = "cmbDropType" + j.ToString();
            cmbDropType.Margin = new Thickness(10, 40, 0, 0);
            cmbDropType.ItemsSource = listOfDropType;
            // Index 0 is "Solo + Mail", which OK saves as type id 1.
            cmbDropType.SelectedIndex = 0;
            this.NewDropSP.Children.Add(cmbDropType);
            // textbox dropQty
            TextBox txtDropQty = new TextBox();
            txtDropQty.Width = this.txtInitialDropQty.Width;
            txtDropQty.Height = this.txtInitialDropQty.Height;
            txtDropQty.Name = "txtDropQty" + j.ToString();
            // Starts at zero so the row adds nothing to Validate's sum until a quantity is typed.
            txtDropQty.Text ="0";
            txtDropQty.Margin = new Thickness(10, 40, 0, 0);
            this.NewDropSP.Children.Add(txtDropQty);
            //  dtInhomeData
            DatePicker dtInHomeDate = new DatePicker();
            dtInHomeDate.Width = this.dtInitialInHomeDate.Width;
            dtInHomeDate.Height = this.dtInitialInHomeDate.Height;
            dtInHomeDate.Name = "dtInHomeDate" + j.ToString();
            dtInHomeDate.Margin = new Thickness(10, 40, 0, 0);
            this.NewDropSP.Children.Add(dtInHomeDate);
            if (initialInHomeDate.HasValue)
            {
                dtInHomeDate.SelectedDate = initialInHomeDate.Value.AddMonths(1);
            }
            // combobox area
            ComboBox cmbArea = new ComboBox();
            cmbArea.Width = this.cmbInitialArea.Width;
            cmbArea.Height = this.cmbInitialArea.Height;
            cmbArea.Name = "cmbArea" + j.ToString();
            cmbArea.Margin = new Thickness(10, 40, 0, 0);
            cmbArea.ItemsSource = listOfSoloArea;
            this.NewDropSP.Children.Add(cmbArea);
            cmbArea.SelectedIndex = 0;
            // Counts the new row so the next add begins its ID search one step higher.
            existingDrops = existingDrops + 1;
            drops = 1;
        }

        /// <summary>
        /// Builds one numbered row per entry of existingSplittedDrops, filled from that drop's own
        /// values; it does not change drops or existingDrops.
        /// </summary>
        private void LoadSplittedDropsIntoInterface()
        {
            int i = 0;
            foreach (DocketDrop docketDrop in this.existingSplittedDrops)
            {
                i = i + 1;
                // checkbox
                CheckBox chkInitDrop = new CheckBox();
                chkInitDrop.Width = this.chkInitialDrop.Width;
                chkInitDrop.Height = this.chkInitialDrop.Height;
                chkInitDrop.Name = "chkDrop" + i.ToString();
                chkInitDrop.Margin = new Thickness(12, 40, 0, 0);
                this.NewDropSP.Children.Add(chkInitDrop);

                // textbox
                TextBox txtDropId = new TextBox();
                txtDropId.Width = this.txtInitialDropId.Width;
                txtDropId.Height = this.txtInitialDropId.Height;
                txtDropId.Name = "txtDropId" + i.ToString();
                txtDropId.Text = docketDrop.DropId;
                txtDropId.Margin = new Thickness(10, 40, 0, 0);
                this.NewDropSP.Children.Add(txtDropId);
                txtDropId.IsReadOnly = true;
                // combobox dropType
                ComboBox cmbDropType = new ComboBox();
                cmbDropType.Width = this.cmbInitialDropType.Width;
                cmbDropType.Height = this.cmbInitialDropType.Height;
                cmbDropType.Name = "cmbDropType" + i.ToString();
                cmbDropType.Margin = new Thickness(10, 40, 0, 0);
                cmbDropType.ItemsSource = listOfDropType;
                // Converts the one-based type id back to a combo index.
                cmbDropType.SelectedIndex = docketDrop.DropTypeId - 1;
                this.NewDropSP.Children.Add(cmbDropType);
                // textbox dropQty
                TextBox txtDropQty = new TextBox();
                txtDropQty.Width = this.txtInitialDropQty.Width;
                txtDropQty.Height = this.txtInitialDropQty.Height;
                txtDropQty.Name = "txtDropQty" + i.ToString();
                txtDropQty.Text = docketDrop.DropQty.ToString();
                txtDropQty.Margin = new Thickness(10, 40, 0, 0);
                this.NewDropSP.Children.Add(txtDropQty);
                //  dtInhomeData
                DatePicker dtInHomeDate = new DatePicker();
                dtInHomeDate.Width = this.dtInitialInHomeDate.Width;
                dtInHomeDate.Height = this.dtInitialInHomeDate.Height;
                dtInHomeDate.Name = "dtInHomeDate" + i.ToString();
                dtInHomeDate.Margin = new Thickness(10, 40, 0, 0);
                this.NewDropSP.Children.Add(dtInHomeDate);
                // Reads InHomeDate.Value, so every entry here must have a date.
                dtInHomeDate.SelectedDate = docketDrop.InHomeDate.Value;
                // combobox area
                ComboBox cmbArea = new ComboBox();
                cmbArea.Width = this.cmbInitialArea.Width;
                cmbArea.Height = this.cmbInitialArea.Height;
                cmbArea.Name = "cmbArea" + i.ToString();
                cmbArea.Margin = new Thickness(10, 40, 0, 0);
                cmbArea.ItemsSource = listOfSoloArea;
                this.NewDropSP.Children.Add(cmbArea);
                cmbArea.SelectedIndex = docketDrop.SoloAreaId;
            }
        }
        /// <summary>
        /// List order defines the type ids: a type's position plus one is its DropTypeId.
        /// </summary>
        private void PopulateDropTypeList()
        {
            listOfDropType.Clear();
            listOfDropType.Add("Solo + Mail");
            listOfDropType.Add("Print Only");
            listOfDropType.Add("MOBO");
            listOfDropType.Add("POBO");
            listOfDropType.Add("Print + Hold");
        }
        /// <summary>
        /// The position in this list is the SoloAreaId, with "N / A" at 0, which Validate rejects.
        /// </summary>
        private void PopulateSoloArea()
        {
            listOfSoloArea.Clear();
            listOfSoloArea.Add("N / A");
            listOfSoloArea.Add("GTA");
            listOfSoloArea.Add("Western Ontario");
            listOfSoloArea.Add("Vancouver");
            listOfSoloArea.Add("Victoria / Kelowna");
            listOfSoloArea.Add("Ottawa / Montreal");
            listOfSoloArea.Add("Winnipeg");
            listOfSoloArea.Add("Halifax ST.John NB");
            listOfSoloArea.Add("Calgary / Edmonton");
            listOfSoloArea.Add("Saskatchewan");
            listOfSoloArea.Add("New Brunswick");
        }
        /// <summary>
        /// Adds one editable row, up to six in all, with the next free ID and dates spaced a month
        /// apart.
        /// </summary>
        private void btnAddDrop_Click(object sender, RoutedEventArgs e)
        {
            lblError.Text = "";
            // drops counts the rows, so rows are added only while there are fewer than six.
            if (drops == 6)
            {
                lblError.Text = "You have reached split drops limit";
                return;
            }
            // The count is raised first because the new row's name suffix and date offset both use
            // the new value.
            drops = drops + 1;

            
            // find next dropid
            int num = this.existingDrops;
            string nextDropId="";
            // Also skips IDs already shown in any TextBox of the grid, so the new ID differs from
            // rows added earlier in this session.
            do
            {
                num = num + 1;
                nextDropId = docket.ToString() + "-" + num.ToString();
            }
            while (dropsOfDocketStr.Contains(nextDropId) || NewDropSP.Children.OfType<TextBox>().Any(t => t.Text == nextDropId));

            // checkbox
            CheckBox chkInitDrop = new CheckBox();
            chkInitDrop.Width = this.chkInitialDrop.Width;
            chkInitDrop.Height = this.chkInitialDrop.Height;
            // Names use drops, which equals the new row's position because deletes renumber the
            // rows without gaps.
            chkInitDrop.Name = "chkDrop" + drops.ToString();
            chkInitDrop.Margin = new Thickness(12, 40, 0, 0);
            this.NewDropSP.Children.Add(chkInitDrop);

            // textbox
            TextBox txtDropId = new TextBox();
            txtDropId.Width = this.txtInitialDropId.Width;
            txtDropId.Height = this.txtInitialDropId.Height;
            txtDropId.Name = "txtDropId"+drops.ToString();
            txtDropId.Text = nextDropId;
            txtDropId.Margin = new Thickness(12, 40, 0, 0);
            this.NewDropSP.Children.Add(txtDropId);

            // combobox dropType
            ComboBox cmbDropType = new ComboBox();
            cmbDropType.Width = this.cmbInitialDropType.Width;
            cmbDropType.Height = this.cmbInitialDropType.Height;
            cmbDropType.Name = "cmbDropType" + drops.ToString();
            cmbDropType.Margin = new Thickness(12, 40, 0, 0);
            cmbDropType.ItemsSource = listOfDropType;
            cmbDropType.SelectedIndex = 0;
            this.NewDropSP.Children.Add(cmbDropType);
            // textbox dropQty
            TextBox txtDropQty = new TextBox();
            txtDropQty.Width = this.txtInitialDropQty.Width;
            txtDropQty.Height = this.txtInitialDropQty.Height;
            txtDropQty.Name = "txtDropQty" + drops.ToString();
            txtDropQty.Text = "0";
            txtDropQty.Margin = new Thickness(12, 40, 0, 0);
            this.NewDropSP.Children.Add(txtDropQty);
            //  dtInhomeData
            DatePicker dtInHomeDate = new DatePicker();
            dtInHomeDate.Width = this.dtInitialInHomeDate.Width;
            dtInHomeDate.Height = this.dtInitialInHomeDate.Height;
            dtInHomeDate.Name = "dtInHomeDate" + drops.ToString();
            dtInHomeDate.Margin = new Thickness(12, 40, 0, 0);
            this.NewDropSP.Children.Add(dtInHomeDate);
            if (dtInitialInHomeDate.SelectedDate != null)
            {
                // The source date plus drops months, read from the date picker: with a source date
                // of 10 Jan, row 2 gets 10 Mar and row 3 gets 10 Apr.
                DateTime dt = dtInitialInHomeDate.SelectedDate.Value.AddMonths(drops);
                dtInHomeDate.SelectedDate = dt;
            }

            // combobox area
            ComboBox cmbArea = new ComboBox();
            cmbArea.Width = this.cmbInitialArea.Width;
            cmbArea.Height = this.cmbInitialArea.Height;
            cmbArea.Name = "cmbArea" + drops.ToString();
            cmbArea.Margin = new Thickness(12, 40, 0, 0);
            cmbArea.ItemsSource = listOfSoloArea;
            this.NewDropSP.Children.Add(cmbArea);
            cmbArea.SelectedIndex = 0;
            // Moves the search start up so the next add does not retry this suffix.
            existingDrops = existingDrops + 1;
        }

        /// <summary>
        /// Removes every checked row except row 1, then updates the counters and renumbers the rest
        /// so the row numbers have no gaps.
        /// </summary>
        private void btnDeleteDrop_Click(object sender, RoutedEventArgs e)
        {
            lblError.Text = "";
            // Only one row is left, so deletion is refused. Row 1 is never removed below, so drops
            // stays at least 1.
            if (drops == 1)
            {
                lblError.Text = "A docket must have at least one drop.";
                return;
            }
            // Only the per-row checkboxes are in the grid, so the ticked boxes mark the rows to
            // delete.
            List<CheckBox> controlsToRemove = NewDropSP.Children.OfType<CheckBox>().Where(x => x.IsChecked ?? false).ToList();
            int ctrlToRemoveCount = 0;
            if (controlsToRemove.Count() > 0)
            {
                foreach (var item in controlsToRemove)
                {
                    // The row number is the suffix after "chkDrop", for example 3 from "chkDrop3".
                    int i = int.Parse(item.Name.Substring("chkDrop".Length));
                    // Row 1 is skipped even if ticked, and it is not counted in ctrlToRemoveCount.
                    if (i != 1)
                    {
                        string sTextbox = "txtDropId" + i.ToString();
                        TextBox textBox = FindControlByNameInUniformGrid<TextBox>(NewDropSP, sTextbox);
                        NewDropSP.Children.Remove(textBox);

                        string sDropType = "cmbDropType" + i.ToString();
                        ComboBox cmbDropType = FindControlByNameInUniformGrid<ComboBox>(NewDropSP, sDropType);
                        NewDropSP.Children.Remove(cmbDropType);

                        string s2 = "txtDropQty" + i.ToString();
                        TextBox textBoxDropQty = FindControlByNameInUniformGrid<TextBox>(NewDropSP, s2);
                        NewDropSP.Children.Remove(textBoxDropQty);

                        string sInHomeDate = "dtInHomeDate" + i.ToString();
                        DatePicker dtInHomeDate = FindControlByNameInUniformGrid<DatePicker>(NewDropSP, sInHomeDate);
                        NewDropSP.Children.Remove(dtInHomeDate); 

                        string sArea = "cmbArea" + i.ToString();
                        ComboBox cmbArea = FindControlByNameInUniformGrid<ComboBox>(NewDropSP, sArea);
                        NewDropSP.Children.Remove(cmbArea);
                        NewDropSP.Children.Remove(item);

                        ctrlToRemoveCount = ctrlToRemoveCount + 1;

                    }
                }
                // For example, with rows 1 to 4 and rows 2 and 3 ticked, two rows go, drops
                // becomes 2, and renumbering turns old row 4 into row 2.
                drops = drops - ctrlToRemoveCount;
                existingDrops = existingDrops - ctrlToRemoveCount;
                // Renumbering must follow the removals, otherwise the loops over 1 to drops would
                // look up names that no longer exist.
                RenumberDropControls();
            }
        }
        /// <summary>
        /// Renames the row controls in grid order: each "chkDrop" control starts a new number, and
        /// the controls after it take that same number.
        /// </summary>
        private void RenumberDropControls()
        {
            string[] prefixes = { "chkDrop", "txtDropId", "cmbDropType", "txtDropQty", "dtInHomeDate", "cmbArea" };
            int index = 0;
            foreach (FrameworkElement child in NewDropSP.Children.OfType<FrameworkElement>())
            {
                // Controls whose names match no prefix, such as the source row's controls, keep
                // their names and do not affect the count.
                string prefix = prefixes.FirstOrDefault(p => child.Name.StartsWith(p));
                if (prefix == null)
                    continue;
                if (prefix == "chkDrop")
                    index = index + 1;
                child.Name = prefix + index.ToString();
            }
        }
        /// <summary>
        /// Returns the first direct child of the grid that has type T and this exact name, or null
        /// when there is no match.
        /// </summary>
        private T FindControlByNameInUniformGrid<T>(UniformGrid grid, string name) where T : FrameworkElement
        {
            foreach (var child in grid.Children)
            {
                if (child is T control && control.Name == name)
                    return control;
            }
            return null;
        }
        
        /// <summary>
        /// Saves the split only if Validate reports no errors; each row is read into a DocketDrop
        /// and then into a DocketDropSplitDTO for SQLUtils.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Validate();
            if (this.errorMessage != string.Empty)
            {
                MessageBox.Show("Please check the error message");
                return;
            }
            // Discards the partial list left by Validate and rebuilds it with every field.
            this.splittedDrops.Clear();

            for (int i = 1; i <= this.drops; i++)
            {
                string txtDropId = "txtDropId" + i.ToString();
                string dropId = FindControlByNameInUniformGrid<TextBox>(NewDropSP, txtDropId).Text;

                string cmbDropType = "cmbDropType" + i.ToString();
                // Combo index plus one gives the type id; index 0 becomes 1.
                int dropTypeId = FindControlByNameInUniformGrid<ComboBox>(NewDropSP, cmbDropType).SelectedIndex + 1;

                string txtDropQty = "txtDropQty" + i.ToString();
                int dropQty;
                // A quantity that does not parse becomes 0 here, but Validate has already rejected
                // such text.
                int.TryParse(FindControlByNameInUniformGrid<TextBox>(NewDropSP, txtDropQty).Text.Trim(), out dropQty);

                string dtInHomeDate = "dtInHomeDate" + i.ToString();
                // Validate has already made sure every row has a date, so Value is read directly.
                DateTime inHomeDate = FindControlByNameInUniformGrid<DatePicker>(NewDropSP, dtInHomeDate).SelectedDate.Value;

                string cmbArea = "cmbArea" + i.ToString();
                // The area index is saved as the SoloAreaId with no offset.
                int soloArea = FindControlByNameInUniformGrid<ComboBox>(NewDropSP, cmbArea).SelectedIndex;
                splittedDrops.Add(new DocketDrop() { Docket = this.docket,
                    DropId = dropId,
                    DropTypeId = dropTypeId,
                    DropQty = dropQty,
                    InHomeDate = inHomeDate,
                    SoloAreaId = soloArea });
            }
            List<DocketDropSplitDTO> splittedDrops_dto = new List<DocketDropSplitDTO>();
            foreach (DocketDrop dd in this.splittedDrops)
            {
                splittedDrops_dto.Add(new DocketDropSplitDTO() {
                    Docket = dd.Docket,
                    DropId = dd.DropId,
                    DropTypeId = dd.DropTypeId,
                    DropQty = dd.DropQty,
                    InHomeDate = dd.InHomeDate,
                    SoloAreaId = dd.SoloAreaId
                });
            }

            SQLUtils sqLUtils = new SQLUtils(m_conn);
            // The source drop's id and type are sent with the new drops and the user id.
            Int32 res = sqLUtils.SplitSoloDropBySplittedDrops(this.initialDropId, this.initialDropTypeId, splittedDrops_dto, userId);

            // Only a return value of 1 counts as success; any other value leaves the dialog open
            // so the user can retry or cancel.
            if (res == 1)
            {
                MessageBox.Show("Splitting drops has been sucessfully updated");
                m_result = 1;
                this.Close();
            }
            else
            {
                m_result = 0;
                MessageBox.Show("Splitting drops failed");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            Validate();
        }
        /// <summary>
        /// Checks every row and the totals, collects all messages into errorMessage instead of
        /// stopping at the first, and shows the errors and the quantity sum in the labels.
        /// </summary>
        private void Validate()
        {
            this.lblError.Text = "";
            this.lblSummary.Text = "";
            int myInt = 0;
            // The list and errors are reset so that repeated runs do not keep results from earlier
            // runs.
            this.splittedDrops.Clear();
            this.errorMessage = "";
            for (int i = 1; i <= this.drops; i++)
            {      
                string txtDropId = "txtDropId" + i.ToString();
                string dropId = this.FindControlByNameInUniformGrid<TextBox>(NewDropSP, txtDropId).Text;
                if (dropId == string.Empty)
                {
                    this.errorMessage = this.errorMessage + "drop " + i.ToString() + " -  the dropId cannot be empty;";
                }
                // The docket number only has to appear somewhere in the ID; for docket 500, both
                // "500-3" and "X500" pass.
                if (dropId != string.Empty && !dropId.Contains(docket.ToString()))
                {
                    this.errorMessage = this.errorMessage + "drop " + i.ToString() + " -  the dropId should contain docket#;";
                }
                // This is a substring test on the joined string, so the ID counts as existing if
                // it matches any existing ID or any part of one.
                if (dropId != string.Empty && dropsOfDocketStr.Contains(dropId))
                {
                    this.errorMessage = this.errorMessage + "drop " + i.ToString() + " -  the dropId exists;";
                }
                string cmbDropType = "cmbDropType" + i.ToString();
                int dropTypeId = this.FindControlByNameInUniformGrid<ComboBox>(NewDropSP, cmbDropType).SelectedIndex + 1;

                string txtDropQty = "txtDropQty" + i.ToString();
                TextBox txtbox = FindControlByNameInUniformGrid<TextBox>(NewDropSP, txtDropQty);
                int dropQty = 0;
                // An empty quantity counts as 0 and is not an error.
                if (txtbox.Text.Trim() == string.Empty)
                {
                    dropQty = 0;
                }
                else
                {
                    // Text that does not parse adds an error and leaves the row's quantity at 0 in
                    // the sum.
                    if (int.TryParse(txtbox.Text.Trim(), out myInt))
                    {
                        dropQty = myInt;
                    }
                    else
                    {
                        this.errorMessage = this.errorMessage + "drop " + i.ToString() + " - drop qty is invalid;";
                    }
                }
                string dtInHomeDate = "dtInHomeDate" + i.ToString();
                DatePicker dt = FindControlByNameInUniformGrid<DatePicker>(NewDropSP, dtInHomeDate);
                DateTime? inHomeDate = null;
                if (dt.SelectedDate != null)
                {
                    inHomeDate = dt.SelectedDate;
                }
                if (inHomeDate == null)
                {
                    this.errorMessage = this.errorMessage + "drop " + i.ToString() + " - InHome date cannot be empty;";
                }

                string cmbArea = "cmbArea" + i.ToString();
                int soloArea = this.FindControlByNameInUniformGrid<ComboBox>(NewDropSP, cmbArea).SelectedIndex;
                // Index 0 ("N / A") and -1 (nothing selected) are both rejected.
                if (soloArea < 1)
                {
                    this.errorMessage = this.errorMessage + "drop " + i.ToString() + " - solo area cannot be N/A;";
                }
                // Only the fields needed for the duplicate and sum checks below are filled.
                splittedDrops.Add(new DocketDrop() { Docket = this.docket,
                    DropId = dropId,
                    DropQty = dropQty
                });
            }

            // Groups the rows by DropId to find any ID used more than once; each such ID adds one
            // message.
            var duplicatednamesList = splittedDrops.GroupBy(x => x.DropId)
                  .Where(g => g.Count() > 1)
                  .Select(lg => new { Key = lg.Key, Count = lg.Count() })
                  .ToList();               
            
            if (duplicatednamesList.Count > 0)
            {
                foreach (var item in duplicatednamesList)
                {
                    this.errorMessage = this.errorMessage + "duplicate dropId: " + item.Key + ";";
                }
            }
            // The split quantities may total less than the source quantity but not more. For
            // example, a source of 10,000 split 6,000 and 5,000 sums to 11,000 and fails.
            this.sumOfDropQty = this.splittedDrops.Sum(d => d.DropQty);
            if (this.sumOfDropQty > this.InitialDropQty)
            {
                this.errorMessage = this.errorMessage + "Sum of splitted drops has to be <=  initial drop quantity";
            }
            // With the "#,###" format a zero sum shows as an empty number.
            this.lblSummary.Text = "Sum of Drop Quantity: " + this.sumOfDropQty.ToString("#,###");
            // btnOK_Click checks errorMessage, not this label, to decide whether to save.
            this.lblError.Text =this.errorMessage;
        }
    }
    
}
