/*
 * Drives an admin reporting panel: the user picks years, months, companies, reps, payment type and
 * contract status, and five data grids are filled with DataTables from SQLUtils.GetAdminReports
 * for report types 1 to 5. Each filter-change handler calls InitFilter to reset the per-grid
 * filter boxes and summary checkboxes, then calls MakeData once per report type. MakeData reads
 * the controls, stores the chosen values in the m_ fields, and returns null when a required choice
 * is missing, which leaves that grid as it was. The per-grid filter boxes and summary checkboxes
 * re-query the names tempRep1 to tempRep5 through the SQLUtils pivot methods, using the stored
 * years. The buttons raise OnMakeAdmReport for checked reports and OnMakeDrill for a selected row,
 * passing the values stored by the last MakeData.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    public partial class AdminReportToolsView : UserControl
    {
        /// <summary>
        /// Connection string given to every SQLUtils created here. Nothing in this class assigns
        /// it, so it must be set from outside before any handler runs a query.
        /// </summary>
        public string m_conn_str;

        /// <summary>
        /// Set to true in the constructor. The first checkBoxAllComp_Click only clears it and
        /// returns without refreshing anything.
        /// </summary>
        private bool just_loaded;

        /// <summary>
        /// The fourth argument is true only for the first report raised in one Button_Click_1
        /// batch. The fifth is the page-break flag, which is true when that report's summary box is
        /// unchecked.
        /// </summary>
        public delegate void MakeAdmReports(string table_name, string filter, string title, bool b, bool details, int report_type);
        public event MakeAdmReports OnMakeAdmReport;

        /// <summary>
        /// Quoted, comma-joined month names from the last MakeData, or empty when no month filter
        /// applies. It is passed on in drill-down events.
        /// </summary>
        private string m_sel_months;
        /// <summary>
        /// Company IDs joined by GetSelectedYearsString, or empty when the all-companies box is
        /// ticked.
        /// </summary>
        private string m_sel_comp;

        /// <summary>
        /// Rep ID from the last MakeData. -99 is the value MakeData stores when all reps is ticked,
        /// and the field starts with that same value.
        /// </summary>
        private int m_rep_id = -99;
        /// <summary>
        /// Year string from the last MakeData, in the format GetSelectedYearsString produces. It is
        /// sent with drill-down events.
        /// </summary>
        private string m_sel_years;
        /// <summary>
        /// Payment type ID from the last MakeData, forwarded by the drill buttons.
        /// </summary>
        private int m_pd_id;

        /// <summary>
        /// Arguments: report type, the stored selection strings and IDs, the contract-type index,
        /// that grid's filter text, the row's key column, a title, and the stored rep ID list.
        /// </summary>
        public delegate void MakeDrill(int report_type, string years, string months, int payment, int rep, string devisions, int contr_type, string filter, int key, string title, string repsids);
        public event MakeDrill OnMakeDrill;

        /// <summary>
        /// Rep ID list built by MakeData: empty, a single ID, or every ID in comboBoxReps joined by
        /// commas.
        /// </summary>
        private string m_repsids;

        /// <summary>
        /// While true, the filter text boxes' TextChanged handlers and the summary click handlers
        /// return at once. It starts true, so nothing re-queries until InitFilter has run once.
        /// </summary>
        private bool filter_init = true;
        /// <summary>
        /// Years from the last successful MakeData. It starts empty, which makes the grid-1 filter
        /// and summary handlers return before any report has been built.
        /// </summary>
        private List<int> m_years = new List<int>();

        /// <summary>
        /// Brush for rows whose index is even; NiceRows alternates it with stripeOneColor2.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);

        /// <summary>
        /// Brush for rows whose index is odd.
        /// </summary>
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public AdminReportToolsView()
        {
            // Set before InitializeComponent so the flag is in place before any event from the
            // all-companies box can reach checkBoxAllComp_Click.
            just_loaded = true;

            InitializeComponent();

            // Starts with all companies selected, so MakeData ignores the company list until the
            // box is cleared.
            this.checkBoxAllComp.IsChecked = true;
            //Active,Cancel,Pending,All

            comboBoxContractType.Items.Add("Show Active Only");
            // Item positions matter: MakeData and the drill buttons send
            // comboBoxContractType.SelectedIndex, so index 0 is active, 1 cancel, 2 pending and 3
            // all.
            comboBoxContractType.Items.Add("Show Cancel Only");
            comboBoxContractType.Items.Add("Show Pending Only");
            comboBoxContractType.Items.Add("Show All");
            // Active only is the default contract status sent with the first query.
            comboBoxContractType.SelectedIndex = 0;
        }

        /// <summary>
        /// Joins integers with commas. A single value is written twice, so [5] gives "5,5", while
        /// [5,6] gives "5,6" and an empty list gives "". MakeData uses it for both years and
        /// company IDs.
        /// </summary>
        private string GetSelectedYearsString(List<int> selected_years)
        {
            string years_list = "";

            if (selected_years.Count == 1)
            {
                // The one-item case duplicates the value rather than returning it alone.
                years_list += selected_years[0].ToString() + "," + selected_years[0].ToString();
            }
            else
            {
                for (int i = 0; i < selected_years.Count; i++)
                {
                    years_list += selected_years[i].ToString();

                    if (i < selected_years.Count - 1)
                    {
                        years_list += ",";
                    }
                }
            }

            return years_list;
        }

        /// <summary>
        /// Wraps each name in single quotes and joins them with commas. A single name is written
        /// twice, so ["A"] gives "'A','A'", ["A","B"] gives "'A','B'", and an empty list gives "".
        /// </summary>
        private string GetSelectedMonthsString(List<string> selected_str_months)
        {
            string months_list = "";

            if (selected_str_months.Count == 1)
            {
                // Same duplication rule as GetSelectedYearsString, applied to quoted names.
                months_list += "'" + selected_str_months[0] + "'," + "'" + selected_str_months[0] + "'";
            }
            else
            {
                for (int i = 0; i < selected_str_months.Count; i++)
                {
                    months_list += "'" + selected_str_months[i] + "'";

                    if (i < selected_str_months.Count - 1)
                    {
                        months_list += ",";
                    }
                }
            }

            return months_list;
        }

        private void comboBoxYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Filters are reset first because the grids are about to be reloaded with unfiltered,
            // non-summary data, and the text boxes and summary checkboxes must agree with that.
            this.InitFilter();

            // MakeData is called once per report type (1 to 5). Each call re-reads every control
            // and re-stores the same selection fields.
            DataTable dod = this.MakeData(1);

            // A null result means a required selection is missing, so the grid keeps its previous
            // rows.
            if (dod != null)
            {
                // ItemsSource is cleared before Items.Clear because WPF throws if Items is changed
                // while an ItemsSource is in use.
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }
        }

        /// <summary>
        /// Builds the filter arguments from the current controls, stores them in the m_ fields for
        /// the pivot and drill handlers, and returns the GetAdminReports table for report_type. It
        /// returns null when a needed selection is absent. Fields assigned before an early return
        /// keep their new values even though no grid is reloaded.
        /// </summary>
        private DataTable MakeData(int report_type)
        {
            string devisions = "";
            string months = "";
            string years_list = "";

            // The months list is checked first, so events raised while the control is still being
            // populated do nothing.
            if (this.comboBoxMonths.ItemsSource == null)
            {
                return null;
            }

            // The casts assume the combo boxes are bound to List<MonthDTO>, List<CompaniesDTO> and
            // List<MailingYearsDTO>; only ticked items (IsChecked == true) are used.
            List<MonthDTO> dd = (List<MonthDTO>)comboBoxMonths.ItemsSource;

            List<MonthDTO> selected_months = dd.Where(p => p.IsChecked == true).ToList<MonthDTO>();

            // No ticked month, or the first item selected, both send an empty month string,
            // meaning no month filter.
            if (selected_months.Count == 0 || this.comboBoxMonths.SelectedIndex == 0)
            {
                months = "";
                m_sel_months = "";
            }
            else
            {
                List<string> ms_months = new List<string>();

                foreach (MonthDTO item in selected_months)
                {
                    ms_months.Add(item.MName);
                }
                // For example, ticked months "A" and "B" give "'A','B'", which is stored for
                // drill-downs as well.
                months = this.GetSelectedMonthsString(ms_months);
                m_sel_months = months;
            }

            // .Value is read directly, so the box is expected to hold true or false.
            if (this.checkBoxAllComp.IsChecked.Value)
            {
                devisions = "";
                m_sel_comp = "";
            }
            else
            {
                List<CompaniesDTO> dc = (List<CompaniesDTO>)comboBoxComp.ItemsSource;

                List<CompaniesDTO> selected_comp = dc.Where(p => p.IsChecked == true).ToList<CompaniesDTO>();

                // Companies are being filtered but none is ticked, so no query runs for this
                // report.
                if (selected_comp.Count == 0)
                {
                    return null; 
                }

                List<int> ms_comp = new List<int>();

                foreach (CompaniesDTO item in selected_comp)
                {
                    ms_comp.Add(item.ID);
                }

                // Company IDs go through the year helper, so one ticked company with ID 7 becomes
                // "7,7".
                devisions = this.GetSelectedYearsString(ms_comp);
                m_sel_comp = devisions;
            }

            int rep_id = 0;

            // -99 stands for all reps in both the query argument and the stored field.
            if (checkBoxAllReps.IsChecked.Value)
            {
                rep_id = -99;
                m_rep_id = -99;
            }
            else
            {
                // A specific rep is expected but none is chosen, so there is nothing to query.
                if (this.comboBoxReps.SelectedItem == null)
                {
                    return null;
                }

                RepsDTO r = (RepsDTO)this.comboBoxReps.SelectedItem;
                rep_id = r.ID;
                m_rep_id = rep_id;
            }


            List<MailingYearsDTO> a = (List<MailingYearsDTO>)this.comboBoxYear.ItemsSource;

            List<MailingYearsDTO> selected_years = a.Where(p => p.IsChecked == true).ToList<MailingYearsDTO>();

            // With no ticked year there is nothing to query, and m_years keeps its previous list.
            if (selected_years.Count == 0)
            {
                return null;
            }

            List<int> years = new List<int>();

            foreach (MailingYearsDTO item in selected_years)
            {
                int m = item.Year;

                years.Add(m);
            }

            // m_years is the list the pivot handlers reuse, so it changes only when a valid year
            // selection reaches this point.
            m_years = years;

            years_list = this.GetSelectedYearsString(years);

            m_sel_years = years_list;

            // The payment type is read after the year fields are stored, so a null here leaves the
            // new years recorded but no grid reloaded.
            PaymentTypeDto payment_type = (PaymentTypeDto)this.comboBoxPayment.SelectedItem;

            if (payment_type == null)
            {
                return null;
            }

            string repsids = "";

            // A team item with ID -99 means no team restriction. Then repsids is empty for all
            // reps, or the single chosen rep ID.
            if (((RepsDTO)(comboBoxTeam.SelectedItem)).ID == -99)
            {
                if (checkBoxAllReps.IsChecked.Value)
                {
                    repsids = "";
                }
                else
                {
                    repsids = rep_id.ToString();
                }
            }
            else
            {
                if (checkBoxAllReps.IsChecked.Value)
                {
                    repsids = "";

                    // With a team chosen and all reps ticked, every rep currently in comboBoxReps
                    // is listed; items with IDs 3, 5 and 8 give "3,5,8".
                    for (int i = 0; i < comboBoxReps.Items.Count; i++)
                    {
                        int id = ((RepsDTO)comboBoxReps.Items[i]).ID;

                        repsids += id.ToString();

                        if (i < comboBoxReps.Items.Count - 1)
                        {
                            repsids += ",";
                        }

                    }
                }
                else
                {
                    // With a specific rep chosen, the team choice does not widen the list; only
                    // that rep's ID is sent.
                    repsids = rep_id.ToString();
                }
            }
            

            int pay_id = payment_type.PaymentTypeId;
            m_pd_id = pay_id;

            // A new SQLUtils is created for each call, using the current m_conn_str.
            SQLUtils b_sql = new SQLUtils(m_conn_str);
            m_repsids = repsids;

            // Passes the year list and its string form, the payment, rep and company filters, the
            // month string, the contract-type index and the rep ID list.
            return b_sql.GetAdminReports(years, report_type, years_list, pay_id, rep_id, devisions, true, months, this.comboBoxContractType.SelectedIndex,repsids);
        }

        private void comboBoxPayment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same reload sequence as the year handler, run after the payment type changes.
            this.InitFilter();

            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }

        }

        private void comboBoxReps_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Filters are reset even when no rep is selected, so the filter boxes clear as the
            // selection changes.
            this.InitFilter();

            // A null selection, such as the one checkBoxAllReps_Click sets, stops here without
            // querying; that click handler then reloads the grids itself.
            if (this.comboBoxReps.SelectedItem == null)
            {
                return;
            }

            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }
        }

        private void checkBoxAllReps_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxAllReps_Click(object sender, RoutedEventArgs e)
        {
            // Runs on both checking and unchecking, so the filters clear either way.
            this.InitFilter();

            // When unticked, nothing reloads until a rep is picked in comboBoxReps, whose handler
            // then runs MakeData.
            if (!checkBoxAllReps.IsChecked.Value)
            {
                return;
            }
            // The rep selection is cleared before MakeData runs; MakeData ignores comboBoxReps
            // while all reps is ticked.
            this.comboBoxReps.SelectedItem = null;

            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }
            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                // Grid 5 gets the new table directly in this handler.
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }
        }

        private void textBoxF1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Returns while InitFilter is blanking the boxes, so clearing them does not start
            // pivot queries.
            if (this.filter_init)
            {
                return;
            }

            // No report has been built yet, so there are no years to pivot.
            if (m_years.Count == 0)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // Works on the data left by the last GetAdminReports run under the name tempRep1.
            // Plain pivot when the summary box is off, subtotal pivot when it is on, each filtered
            // by the trimmed text.
            if (!checkBoxSummary1.IsChecked.Value)
            {
                df = sql.MakePivot(m_years, "tempRep1", this.textBoxF1.Text.Trim());
            }
            else
            {
                df = sql.MakePivotSubTotal(m_years, "tempRep1", this.textBoxF1.Text.Trim());
            }

            if (df != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = df.DefaultView;
            }
        }

        private void textBoxF2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same pattern as textBoxF1_TextChanged for grid 2 and tempRep2, without the
            // empty-year check.
            if (this.filter_init)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // The summary box chooses between MakePivot and MakePivotSubTotal.
            if (!checkBoxSummary2.IsChecked.Value)
            {
                df = sql.MakePivot(m_years, "tempRep2", this.textBoxF2.Text.Trim());
            }
            else
            {
                df = sql.MakePivotSubTotal(m_years, "tempRep2", this.textBoxF2.Text.Trim());
            }

            if (df != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = df.DefaultView;
            }
        }

        private void textBoxF3_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same pattern for grid 3 and tempRep3.
            if (this.filter_init)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // Summary box on gives MakePivotSubTotal; off gives MakePivot.
            if (!checkBoxSummary3.IsChecked.Value)
            {
                df = sql.MakePivot(m_years, "tempRep3", this.textBoxF3.Text.Trim());
            }
            else
            {
                df = sql.MakePivotSubTotal(m_years, "tempRep3", this.textBoxF3.Text.Trim());
            }

            if (df != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = df.DefaultView;
            }
        }

        /// <summary>
        /// Blanks the five filter boxes and unticks the five summary boxes so they match the
        /// unfiltered data about to be loaded.
        /// </summary>
        private void InitFilter()
        {
            // Raising the flag first makes the TextChanged handlers fired by the blanking return
            // at once.
            this.filter_init = true;

            this.textBoxF1.Text = "";
            this.textBoxF2.Text = "";
            this.textBoxF3.Text = "";
            this.textBoxF4.Text = "";
            this.textBoxF5.Text = "";

            // Lowered right after the text boxes are cleared, so later typing filters again.
            this.filter_init = false;

            // The summary boxes are reset after the flag is lowered.
            this.checkBoxSummary1.IsChecked = false;
            this.checkBoxSummary2.IsChecked = false;
            this.checkBoxSummary3.IsChecked = false;
            this.checkBoxCummary4.IsChecked = false;
            this.checkBoxSummary5.IsChecked = false;
        }

        private List<int> GetSelectedYears()
        {

            return null;
        }

        private void dataGridRep1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Stripes the row, then checks column 0. This runs for every loaded row, not once per
            // grid.
            this.NiceRows(e);

            // The LEADID column is hidden but stays in the row data, where btnDrill1_Click reads
            // it.
            if (dataGridRep1.Columns[0].Header.ToString() == "LEADID")
            {
                dataGridRep1.Columns[0].Visibility = Visibility.Hidden;
            }
            else
            {
                dataGridRep1.Columns[0].Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Alternates backgrounds by row index: index 0 gives (0+1)%2 == 1, which is white, and
        /// index 1 gives light blue.
        /// </summary>
        private void NiceRows(DataGridRowEventArgs e)
        {
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void dataGridRep2_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Same striping and LEADID hiding for grid 2, whose hidden key Button_Click_2 reads.
            this.NiceRows(e);

            if (dataGridRep2.Columns[0].Header.ToString() == "LEADID")
            {
                dataGridRep2.Columns[0].Visibility = Visibility.Hidden;
            }
            else
            {
                dataGridRep2.Columns[0].Visibility = Visibility.Visible;
            }
        }

        private void dataGridRep3_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Same striping and LEADID hiding for grid 3, used by btnDrill3_Click.
            this.NiceRows(e);

            if (dataGridRep3.Columns[0].Header.ToString() == "LEADID")
            {
                dataGridRep3.Columns[0].Visibility = Visibility.Hidden;
            }
            else
            {
                dataGridRep3.Columns[0].Visibility = Visibility.Visible;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Uses the ticked entries of comboBoxReports, whose IDs are the report types 1 to 5.
            List<AdmReportsDTO> a = (List<AdmReportsDTO>)comboBoxReports.ItemsSource;

            List<AdmReportsDTO> selected_reports = a.Where(p => p.IsChecked == true).ToList<AdmReportsDTO>();

            // Without a ticked report the user is told so and no event is raised.
            if (selected_reports.Count == 0)
            {
                MessageBox.Show("Please select one or more reports.");
                return;
            }

            // Every branch below either sets this flag or skips the report, so this starting value
            // is never sent.
            bool BreakAfterPageFlag = true;

            if (this.OnMakeAdmReport != null)
            {
                // Counts only reports actually raised, because skipped ones continue before the
                // increment.
                int ind = 0;

                // For each report the ID picks a grid, its temp name and its filter text. Any ID
                // other than 1 to 4 is treated as report 5.
                foreach (AdmReportsDTO selected_report in selected_reports)
                {
                    int report_type = selected_report.ID;
                    string table_name = "";
                    string filter = "";

                    if (report_type == 1)//Publication
                    {
                        // A grid that was never filled is skipped.
                        if (this.dataGridRep1.ItemsSource == null)
                        {
                            continue;
                        }

                        table_name = "tempRep1";
                        filter = this.textBoxF1.Text.Trim();
                        // Summary off sets the page-break flag to true; summary on sets it to
                        // false. The same rule holds in each branch.
                        if (!this.checkBoxSummary1.IsChecked.Value)
                        {
                            BreakAfterPageFlag = true;
                        }
                        else
                        {
                            BreakAfterPageFlag = false;
                        }
                    }
                    else if (report_type == 2)//Client
                    {
                        if (this.dataGridRep2.ItemsSource == null)
                        {
                            continue;
                        }

                        table_name = "tempRep2";
                        filter = this.textBoxF2.Text.Trim();
                        if (!this.checkBoxSummary2.IsChecked.Value)
                        {
                            BreakAfterPageFlag = true;
                        }
                        else
                        {
                            BreakAfterPageFlag = false;
                        }
                    }
                    else if (report_type == 3)//Category
                    {
                        if (this.dataGridRep3.ItemsSource == null)
                        {
                            continue;
                        }

                        table_name = "tempRep3";
                        filter = this.textBoxF3.Text.Trim();
                        if (!this.checkBoxSummary3.IsChecked.Value)
                        {
                            BreakAfterPageFlag = true;
                        }
                        else
                        {
                            BreakAfterPageFlag = false;
                        }
                    }
                    else if (report_type == 4)//Company
                    {
                        if (this.dataGridRep4.ItemsSource == null)
                        {
                            continue;
                        }

                        table_name = "tempRep4";
                        filter = this.textBoxF4.Text.Trim();
                        if (!this.checkBoxCummary4.IsChecked.Value)
                        {
                            BreakAfterPageFlag = true;
                        }
                        else
                        {
                            BreakAfterPageFlag = false;
                        }
                    }
                    else
                    {
                        if (this.dataGridRep5.ItemsSource == null)
                        {
                            continue;
                        }

                        table_name = "tempRep5";
                        filter = this.textBoxF5.Text.Trim();
                        if (!this.checkBoxSummary5.IsChecked.Value)
                        {
                            BreakAfterPageFlag = true;
                        }
                        else
                        {
                            BreakAfterPageFlag = false;
                        }
                    }

                    string title = selected_report.Name;
                    
                    // Only the first raised report gets true. With reports 1 and 3 ticked and grid
                    // 1 empty, report 3 is skipped to first and gets true.
                    if (ind == 0)
                    {
                        this.OnMakeAdmReport.Invoke(table_name, filter, title, true, BreakAfterPageFlag, report_type);
                    }
                    else
                    {
                        this.OnMakeAdmReport.Invoke(table_name, filter, title, false, BreakAfterPageFlag, report_type);
                    }

                    ind++;
                }
            }
        }

        private void CheckBox_Checked_1(object sender, RoutedEventArgs e)
        {

        }

        private void comboBoxComp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Filters reset before the company label and grids are rebuilt.
            this.InitFilter();

            string s = "";


            this.tbDivs.Text = "";

            List<CompaniesDTO> dc = (List<CompaniesDTO>)comboBoxComp.ItemsSource;

            List<CompaniesDTO> selected_comp = dc.Where(p => p.IsChecked == true).ToList<CompaniesDTO>();

            // The label lists the ShortName of each ticked company followed by a space, e.g. "A B
            // ", even while all companies is ticked.
            foreach (CompaniesDTO item in selected_comp)
            {
                s += item.ShortName + " ";
            }

            this.tbDivs.Text = s;

            // If all companies is ticked, MakeData ignores the ticked list; otherwise it returns
            // null when no company is ticked.
            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }
            
            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }

        }

        private void checkBoxAllComp_Click(object sender, RoutedEventArgs e)
        {
            // The first click only consumes just_loaded, so it neither resets filters nor reloads
            // grids.
            if (this.just_loaded)
            {
                this.just_loaded = false;
                return;
            }

            // Unlike checkBoxAllReps_Click, this reloads on both checking and unchecking.
            this.InitFilter();

            // The company selection is cleared; when the box is unticked, MakeData still reads
            // each company's IsChecked value.
            this.comboBoxComp.SelectedItem = null;


            // Same five-grid reload as the other filter handlers.
            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Drill-down for the client grid; nothing happens without a selected row.
            DataRowView dr = dataGridRep2.SelectedItem as DataRowView;

            if (dr != null)
            {
                // The key comes from the hidden LEADID column. An empty or non-numeric value makes
                // Convert.ToInt32 throw FormatException.
                int filter_id = Convert.ToInt32(dr["LEADID"].ToString());
                string filter = dr["Name"].ToString();
                string title = "Clients Details " + filter;

                if (this.OnMakeDrill != null)
                {
                    // Sends the selection stored by the last MakeData, not the current control
                    // values, together with the current contract-type index and filter text.
                    this.OnMakeDrill(2, m_sel_years, m_sel_months, m_pd_id, m_rep_id, m_sel_comp, comboBoxContractType.SelectedIndex, textBoxF2.Text.Trim(), filter_id, title,m_repsids);
                }
            }
        }

        private void checkBoxSummary1_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while InitFilter runs.
            if (this.filter_init)
            {
                return;
            }

            // No years stored yet, so there is nothing to pivot.
            if (m_years.Count == 0)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            // The new check state picks the pivot form; the current filter text is applied either
            // way.
            if (!checkBoxSummary1.IsChecked.Value)
            {
                DataTable df = sql.MakePivot(m_years, "tempRep1", this.textBoxF1.Text.Trim());

                if (df != null)
                {
                    this.dataGridRep1.ItemsSource = null;
                    this.dataGridRep1.Items.Clear();
                    this.dataGridRep1.ItemsSource = df.DefaultView;
                }
            }
            else
            {
                DataTable df = sql.MakePivotSubTotal(m_years, "tempRep1", this.textBoxF1.Text.Trim());

                if (df != null)
                {
                    this.dataGridRep1.ItemsSource = null;
                    this.dataGridRep1.Items.Clear();
                    this.dataGridRep1.ItemsSource = df.DefaultView;
                }
            }
        }

        private void checkBoxSummary2_Click(object sender, RoutedEventArgs e)
        {
            // Grid 2 version of checkBoxSummary1_Click.
            if (this.filter_init)
            {
                return;
            }

            if (m_years.Count == 0)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            // Unchecked gives MakePivot; checked gives MakePivotSubTotal on tempRep2.
            if (!checkBoxSummary2.IsChecked.Value)
            {
                DataTable df = sql.MakePivot(m_years, "tempRep2", this.textBoxF2.Text.Trim());

                if (df != null)
                {
                    this.dataGridRep2.ItemsSource = null;
                    this.dataGridRep2.Items.Clear();
                    this.dataGridRep2.ItemsSource = df.DefaultView;
                }
            }
            else
            {
                DataTable df = sql.MakePivotSubTotal(m_years, "tempRep2", this.textBoxF2.Text.Trim());

                if (df != null)
                {
                    this.dataGridRep2.ItemsSource = null;
                    this.dataGridRep2.Items.Clear();
                    this.dataGridRep2.ItemsSource = df.DefaultView;
                }
            }
        }

        private void checkBoxSummary3_Click(object sender, RoutedEventArgs e)
        {
            // Grid 3 version of checkBoxSummary1_Click.
            if (this.filter_init)
            {
                return;
            }

            if (m_years.Count == 0)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            // Unchecked gives MakePivot; checked gives MakePivotSubTotal on tempRep3.
            if (!checkBoxSummary3.IsChecked.Value)
            {
                DataTable df = sql.MakePivot(m_years, "tempRep3", this.textBoxF3.Text.Trim());

                if (df != null)
                {
                    this.dataGridRep3.ItemsSource = null;
                    this.dataGridRep3.Items.Clear();
                    this.dataGridRep3.ItemsSource = df.DefaultView;
                }
            }
            else
            {
                DataTable df = sql.MakePivotSubTotal(m_years, "tempRep3", this.textBoxF3.Text.Trim());

                if (df != null)
                {
                    this.dataGridRep3.ItemsSource = null;
                    this.dataGridRep3.Items.Clear();
                    this.dataGridRep3.ItemsSource = df.DefaultView;
                }
            }
        }

        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {

            // Handles a month selection change: resets filters, reloads the grids and rebuilds the
            // month label.
            this.InitFilter();

            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            // The report 5 table is built here, but grid 5 is assigned after the label is updated.
            dod = this.MakeData(5);

            List<MonthDTO> months_vmd = (List<MonthDTO>)comboBoxMonths.ItemsSource;

            // The label lists the MName of each ticked month followed by a space.
            List<MonthDTO> selected_months = months_vmd.Where(p => p.IsChecked == true).ToList<MonthDTO>();

            string s = "";

            tbMonths.Text = s;

            foreach (MonthDTO item in selected_months)
            {
                s += item.MName + " ";
            }

            this.tbMonths.Text = s;
            //Check if All months is selected = set "" - All months
            if (selected_months.FirstOrDefault(p => p.NMonth == 0) != null)
            {
                tbMonths.Text = "";
            }

            // Grid 5 is filled last, after the label work.
            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }
        }

        private void comboBoxContractType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same full reload, so the new contract-type index reaches every report.
            this.InitFilter();

            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }

        }

        private void btnDrill1_Click(object sender, RoutedEventArgs e)
        {
            // Drill-down for grid 1 with report type 1, keyed on the hidden LEADID column and
            // titled from Name.
            DataRowView dr = dataGridRep1.SelectedItem as DataRowView;

            if (dr != null)
            {
                int filter_id = Convert.ToInt32(dr["LEADID"].ToString());
                string filter = dr["Name"].ToString();
                string title = "Publications Details " + filter;

                if (this.OnMakeDrill != null)
                {
                    // Uses the same stored selection fields as the other drill buttons.
                    this.OnMakeDrill(1, m_sel_years, m_sel_months, m_pd_id, m_rep_id, m_sel_comp,comboBoxContractType.SelectedIndex, textBoxF1.Text.Trim(), filter_id, title, m_repsids);
                }
            }
        }

        private void btnDrill3_Click(object sender, RoutedEventArgs e)
        {
            // Drill-down for grid 3 with report type 3, keyed on LEADID and titled from Name.
            DataRowView dr = dataGridRep3.SelectedItem as DataRowView;

            if (dr != null)
            {
                int filter_id = Convert.ToInt32(dr["LEADID"].ToString());
                string filter = dr["Name"].ToString();
                string title = "Categories " + filter;

                if (this.OnMakeDrill != null)
                {
                    this.OnMakeDrill(3, m_sel_years, m_sel_months, m_pd_id, m_rep_id, m_sel_comp,comboBoxContractType.SelectedIndex,textBoxF3.Text.Trim(), filter_id, title, m_repsids);
                }
            }
        }

        private void dataGridRep4_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Grid 4 striping; its LEADID column feeds btnDrill4_Click.
            this.NiceRows(e);

            if (dataGridRep4.Columns[0].Header.ToString() == "LEADID")
            {
                dataGridRep4.Columns[0].Visibility = Visibility.Hidden;
            }
            else
            {
                dataGridRep4.Columns[0].Visibility = Visibility.Visible;
            }
        }

        private void checkBoxCummary4_Click(object sender, RoutedEventArgs e)
        {
            // Grid 4 summary toggle, ignored while InitFilter runs.
            if (this.filter_init)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // Unchecked gives MakePivot; checked gives MakePivotSubTotal on tempRep4 with the text
            // from textBoxF4.
            if (!checkBoxCummary4.IsChecked.Value)
            {
                df = sql.MakePivot(m_years, "tempRep4", this.textBoxF4.Text.Trim());
            }
            else
            {
                df = sql.MakePivotSubTotal(m_years, "tempRep4", this.textBoxF4.Text.Trim());
            }

            if (df != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = df.DefaultView;
            }
        }

        private void textBoxF4_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Ignored while InitFilter blanks the box.
            if (this.filter_init)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // The summary box picks the pivot form for tempRep4.
            if (!checkBoxCummary4.IsChecked.Value)
            {
                df = sql.MakePivot(m_years, "tempRep4", this.textBoxF4.Text.Trim());
            }
            else
            {
                df = sql.MakePivotSubTotal(m_years, "tempRep4", this.textBoxF4.Text.Trim());
            }

            if (df != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = df.DefaultView;
            }
        }

        private void btnDrill4_Click(object sender, RoutedEventArgs e)
        {
            // Drill-down for grid 4 with report type 4, keyed on LEADID.
            DataRowView dr = dataGridRep4.SelectedItem as DataRowView;

            if (dr != null)
            {
                int filter_id = Convert.ToInt32(dr["LEADID"].ToString());
                string filter = dr["Name"].ToString();
                string title = "Companies Details " + filter;

                if (this.OnMakeDrill != null)
                {
                    this.OnMakeDrill(4, m_sel_years, m_sel_months, m_pd_id, m_rep_id, m_sel_comp,comboBoxContractType.SelectedIndex, textBoxF4.Text.Trim(), filter_id, title,m_repsids);
                }
            }
        }

        //By Reps Report
        private void dataGridRep5_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Grid 5 uses a key column named id instead of LEADID; it is hidden here and read by
            // btnDrill5_Click.
            this.NiceRows(e);

            if (dataGridRep5.Columns[0].Header.ToString() == "id")
            {
                dataGridRep5.Columns[0].Visibility = Visibility.Hidden;
            }
            else
            {
                dataGridRep5.Columns[0].Visibility = Visibility.Visible;
            }
        }

        private void checkBoxSummary5_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while InitFilter runs.
            if (this.filter_init)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // Grid 5 uses MakePivotRate for both modes and passes the summary state to it, rather
            // than choosing between two methods.
            df = sql.MakePivotRate(m_years, "tempRep5", this.textBoxF5.Text.Trim(), checkBoxSummary5.IsChecked.Value);
            
            if (df != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = df.DefaultView;
            }
        }

        private void textBoxF5_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Ignored while InitFilter blanks the box.
            if (this.filter_init)
            {
                return;
            }

            SQLUtils sql = new SQLUtils(m_conn_str);

            DataTable df = null;

            // Same MakePivotRate call as the summary toggle, with the new filter text.
            df = sql.MakePivotRate(m_years, "tempRep5", this.textBoxF5.Text.Trim(), checkBoxSummary5.IsChecked.Value);
        
            if (df != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = df.DefaultView;
            }
        }

        private void btnDrill5_Click(object sender, RoutedEventArgs e)
        {
            // Drill-down for grid 5 with report type 5.
            DataRowView dr = dataGridRep5.SelectedItem as DataRowView;

            if (dr != null)
            {
                // Keyed on the hidden id column and titled from the Rep Name column.
                int filter_id = Convert.ToInt32(dr["id"].ToString());
                string filter = dr["Rep Name"].ToString();

                string title = "Reps Details " + filter;

                if (this.OnMakeDrill != null)
                {
                    this.OnMakeDrill(5, m_sel_years, m_sel_months, m_pd_id, m_rep_id, m_sel_comp, comboBoxContractType.SelectedIndex, textBoxF5.Text.Trim(), filter_id, title,m_repsids);
                }
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Manual refresh: resets filters and rebuilds all five grids from the current
            // controls.
            this.InitFilter();

            // Any report whose MakeData returns null keeps its previous rows.
            DataTable dod = this.MakeData(1);

            if (dod != null)
            {
                this.dataGridRep1.ItemsSource = null;
                this.dataGridRep1.Items.Clear();
                this.dataGridRep1.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(2);

            if (dod != null)
            {
                this.dataGridRep2.ItemsSource = null;
                this.dataGridRep2.Items.Clear();
                this.dataGridRep2.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(3);

            if (dod != null)
            {
                this.dataGridRep3.ItemsSource = null;
                this.dataGridRep3.Items.Clear();
                this.dataGridRep3.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(4);

            if (dod != null)
            {
                this.dataGridRep4.ItemsSource = null;
                this.dataGridRep4.Items.Clear();
                this.dataGridRep4.ItemsSource = dod.DefaultView;
            }

            dod = this.MakeData(5);

            if (dod != null)
            {
                this.dataGridRep5.ItemsSource = null;
                this.dataGridRep5.Items.Clear();
                this.dataGridRep5.ItemsSource = dod.DefaultView;
            }
        }
    }
}
