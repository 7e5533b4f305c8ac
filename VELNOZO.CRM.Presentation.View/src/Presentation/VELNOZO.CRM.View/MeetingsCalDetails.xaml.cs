/*
 * Shows one calendar meeting in a modal WPF dialog and saves what the user records about it
 * through an IClientListController. Execute fills the fields, loads the result choices and stored
 * figures through SQLUtils, builds the probability list, then blocks in ShowDialog. ConnStr must
 * be set before Execute, because LoadPpr reads it, and Controller must be set before any button is
 * used. Saving writes the result, the figures, the probability, a note and any new date, then sets
 * ButtonCode, NewRes and NewProb for the caller to read once Execute returns. The date and time
 * pickers feed DateTimeChanged, and the four figure boxes feed salesDataTextChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using System.Globalization;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for MeetingsCalDetails.xaml
    /// </summary>
    public partial class MeetingsCalDetails : Window
    {
        /// <summary>
        /// Meeting key passed to every Controller update and to LoadPpr.
        /// </summary>
        private int m_meetingid;
        private int m_lead_id;
        private bool m_just_loaded = true;
        /// <summary>
        /// Row backgrounds for dataGrid_LoadingRow: white for rows at even indexes, light blue for
        /// rows at odd indexes.
        /// </summary>
        private System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
        private System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);
        public bool is_sales;
        private ClientDetailsDto m_clientDTO;
        private DateTime m_pres_date;
        private int m_user_id;
        private int m_header_id;
        /// <summary>
        /// Original start from Execute; DateTimeChanged takes the date or the time from it when
        /// only one picker has a value.
        /// </summary>
        private DateTime m_start;
        /// <summary>
        /// Set by DateTimeChanged when either picker has a value; only then does saving write
        /// m_new_date and possibly send a notification.
        /// </summary>
        private bool m_time_chanhged;
        /// <summary>
        /// Starts as the original start and is replaced by DateTimeChanged with the rebuilt start.
        /// </summary>
        private DateTime m_new_date;

        public MeetingsCalDetails(bool is_web_in_prod)
        {
            InitializeComponent();
        }
        public string ConnStr
        {
            get;
            set;
        }

        /// <summary>
        /// 0 when the dialog closes by Button_Click_1, Button_Click_3 or without saving; 1 only
        /// after Button_Click_2 completes.
        /// </summary>
        public int ButtonCode
        {
            get;
            set;
        }
        /// <summary>
        /// Reset to -1 by Execute and set only on save, so -1 tells the caller no result was
        /// written in this run.
        /// </summary>
        public int NewRes
        {
            get;
            set;
        }
        public int NewProb
        {
            get;
            set;
        }
        /// <summary>
        /// Recomputes three break-even labels from price, average sale, close rate and
        /// leads-requesting-quote percentage. It stops if any box is empty, and text that fails to
        /// parse counts as 0. Each label needs the one before it and a nonzero divisor, and a label
        /// is not cleared when a later step stops, so it keeps its last value. Example: price 1000
        /// and sale 200 give 5 sales; leads 50 gives 5 / 0.5 = 10 quotes; close 25 gives 10 / 0.25
        /// = 40 leads.
        /// </summary>
        private void salesDataTextChanged(object sender, TextChangedEventArgs e)
        {
            string strSales = customerAverageSale.Text;
            string strClose = customerCloseRate.Text;
            string strLeads = customerLeadsRequestQuote.Text;
            string strPrice = quotePrice.Text;
            if (strSales == "")
            {
                return;
            }
            if (strClose == "")
            {
                return;
            }
            if (strLeads == "")
            {
                return;
            }
            if (strPrice == "")
            {
                return;
            }
            decimal sales = 0;
            decimal close = 0;
            decimal leads = 0;
            decimal price = 0;
            decimal.TryParse(strSales, out sales);
            decimal.TryParse(strClose, out close);
            decimal.TryParse(strLeads, out leads);
            decimal.TryParse(strPrice, out price);
            if (sales == 0)
            {
                return;
            }
            // Ceiling rounds up, so 1000 / 300 = 3.33 shows as 4.
            this.salesBreakEven.Content = Math.Ceiling((price / sales));
            if (leads == 0)
            {
                return;
            }
            this.quotesBreakEven.Content = Math.Ceiling(((price / sales) / (leads / 100)));
            if (close == 0)
            {
                return;
            }
            this.leadsBreakEven.Content = Math.Ceiling((((price / sales) / (leads / 100)) / (close / 100)));
        }

        /// <summary>
        /// Execute for Meeting
        /// </summary>
        /// <param name="city"></param>
        /// <param name="lead_id"></param>
        /// <param name="contact"></param>
        /// <param name="rep"></param>
        /// <param name="addr"></param>
        /// <param name="phone"></param>
        /// <param name="email"></param>
        /// <param name="company"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="meetingid"></param>
        /// <param name="meetingresid"></param>
        /// <param name="probability"></param>
        public void Execute(int user_id,
                            int header_id,
                            string city,
                            int lead_id,
                            string source_str, 
                            string contact,
                            string rep,
                            string addr,
                            string phone,
                            string email,
                            string company,
                            DateTime start,
                            DateTime end,
                            int meetingid,
                            int meetingresid,
                            int probability,
                            string meettype)
        {
            // Fills the dialog for one meeting and shows it modally. Control returns to the caller
            // only after the window closes, and by then ButtonCode, NewRes and NewProb hold the
            // outcome.
            this.checkBoxNotification.IsChecked = false;
            m_new_date = start;
            m_just_loaded = true;
            m_meetingid = meetingid;
            m_start = start;
            m_lead_id = lead_id;
            this.textBoxContact.Text = contact;
            this.textBoxRep.Text = rep;
            this.textBoxAddr.Text = addr;
            this.textboxPhone.Text = phone;
            this.textBoxEmail.Text = email;
            this.textBoxCity.Text = city;
            this.textBoxClient.Text = company;
            this.textBoxmeetingType.Text = meettype;
            // Start and end use the en-US "yyyy/MM/dd hh:mm tt" format because Button_Click_2
            // parses textBoxStart back with the same culture.
            this.textBoxStart.Text = start.ToString("yyyy/MM/dd hh:mm tt", new CultureInfo("en-US"));
            this.textBoxEnd.Text = end.ToString("yyyy/MM/dd hh:mm tt", new CultureInfo("en-US"));
            this.textBoxLead.Text = source_str;
            // Loads stored figures by m_meetingid; the meetingresid argument is not used here.
            LoadPpr(m_meetingid);
            LoadProbability(probability);
            ButtonCode = 0;
            // -1 marks "not changed" until a save assigns real values.
            NewRes = -1;
            NewProb = -1;
            this.textBoxNote.Text = "";
            ClientDetailsDto clientDTO = new ClientDetailsDto();
            clientDTO.companyname = company;
            clientDTO.contactname = contact;
            clientDTO.id = lead_id;
            m_clientDTO = clientDTO;
            m_pres_date = start;
            m_user_id = user_id;
            m_header_id = header_id;
            // Clearing both pickers makes DateTimeChanged finish in its both-null case, which
            // resets m_time_chanhged so an earlier run's reschedule is not saved again.
            this.datePicker.SelectedDate = null;
            this.timePicker.SelectedValue = null;
            m_just_loaded = false;
            ShowDialog();
        }
        /// <summary>
        /// Fills cbResult from every row of GetAllMeetingsResult, using the ID and Name columns,
        /// then restores the first stored figures row for the given meeting, if any.
        /// Convert.ToInt32 throws if an ID is not numeric text.
        /// </summary>
        private void LoadPpr(int meetingresid)
        {
            SQLUtils l_SQLUtils = new SQLUtils(ConnStr);

            DataTable dtbl_res = l_SQLUtils.GetAllMeetingsResult();

            List<MeetingResDTO> r_items = new List< MeetingResDTO>();

            for (int i = 0; i < dtbl_res.Rows.Count; i++)
            {
                int id = Convert.ToInt32(dtbl_res.Rows[i]["ID"].ToString());
                string desc = dtbl_res.Rows[i]["Name"].ToString();
                MeetingResDTO tmpmeetres = new MeetingResDTO();
                tmpmeetres.ID = id;
                tmpmeetres.Desc = desc;
                r_items.Add(tmpmeetres);
            }
            this.cbResult.ItemsSource = r_items;


            DataRowCollection prp = l_SQLUtils.GetMeetingsPpr(meetingresid);
            if ((prp != null) &&((prp.Count > 0)))
            {
                DataRow row = prp[0];
                string solds = row["sold"].ToString();

                // Boolean columns are matched by their string form, so only a value whose text is
                // "True" checks the box; anything else, including a null value, unchecks it.
                if (solds == "True")
                {
                    this.sold.IsChecked = true;
                }
                else
                {
                    this.sold.IsChecked = false;
                }
                string follow_ups = row["follow_up"].ToString();
                if (follow_ups == "True")
                {
                    this.follow_up.IsChecked = true;
                }
                else
                {
                    this.follow_up.IsChecked = false;
                }
                this.mainInterst.Text = row["main_interest"].ToString();
                this.quotePrice.Text = row["quote_price"].ToString();
                this.customerAverageSale.Text = row["customer_average_sale"].ToString();
                this.customerCloseRate.Text = row["customer_close_price"].ToString();
                this.customerLeadsRequestQuote.Text = row["customer_leads_request_quote"].ToString();
                string results = row["result_id"].ToString();
                int resultId = 0;
                int.TryParse(results, out resultId);
                // A result_id of 0, a negative value or text that will not parse leaves the combo
                // box unselected.
                if (resultId>0)
                {
                    // Selection is found by ID in the new list; if no item matches, FirstOrDefault
                    // gives null and nothing is selected.
                    this.cbResult.SelectedItem = r_items.Where((MeetingResDTO p) => p.ID == resultId).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Offers five fixed steps: 0, 25, 50, 75 and 100. -1 leaves the combo box unselected, and
        /// any value not in the list, such as 30, also ends with no selection.
        /// </summary>
        private void LoadProbability(int probability)
        {
            List<MeetingProbabilityDTO> items = new List<MeetingProbabilityDTO>();
            MeetingProbabilityDTO tmp = new MeetingProbabilityDTO();
            tmp.ID = 1;
            tmp.ProbabilityValue = 0;
            items.Add(tmp);

            tmp = new MeetingProbabilityDTO();
            tmp.ID = 2;
            tmp.ProbabilityValue = 25;
            items.Add(tmp);

            tmp = new MeetingProbabilityDTO();
            tmp.ID = 3;
            tmp.ProbabilityValue = 50;
            items.Add(tmp);

            tmp = new MeetingProbabilityDTO();
            tmp.ID = 4;
            tmp.ProbabilityValue = 75;
            items.Add(tmp);

            tmp = new MeetingProbabilityDTO();
            tmp.ID = 5;
            tmp.ProbabilityValue = 100;
            items.Add(tmp);

            this.cbProbability.ItemsSource = items;
            if (probability != -1)
            {
                MeetingProbabilityDTO item = items.Where((MeetingProbabilityDTO p) => p.ProbabilityValue == probability).FirstOrDefault();
                this.cbProbability.SelectedItem = item;
            }
        }
        /// <summary>
        /// Closes without saving anything.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            Close();
        }

        /// <summary>
        /// Saves the dialog. A result is required only for meetings that start before today. The
        /// figures are passed on as nullable decimals, and the probability, note and date changes
        /// are written in turn before ButtonCode becomes 1.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            MeetingResDTO selitem = (MeetingResDTO)this.cbResult.SelectedItem;

            // textBoxStart is compared with midnight today, so a meeting starting any time later
            // today counts as future and needs no result. One starting before today needs a
            // result. A start of exactly midnight today matches neither case and gets the "Result
            // cannot be empty" message.
            if (((Convert.ToDateTime(this.textBoxStart.Text, new CultureInfo("en-US")) < DateTime.Today) && (selitem != null)) || (Convert.ToDateTime(this.textBoxStart.Text, new CultureInfo("en-US")) > DateTime.Today))
            {
                // With no selection, -1 is stored as the result and as NewRes.
                int selresid = selitem == null ? -1 : selitem.ID;
                NewRes = selresid;
                // The result is written before the figures below are parsed, so a format message
                // returns with the result already stored and the dialog still open.
                Controller.UpdateMeetingRes(m_meetingid, selresid);

                
                decimal quote_price = decimal.MinusOne;
                string str_price = quotePrice.Text.Trim();

                decimal? vqp = null;
                // Empty text sends null, "0" sends 0, and any other text must parse with
                // decimal.TryParse under the current culture. The same pattern repeats for the
                // three boxes below.
                if (!string.IsNullOrEmpty(str_price))
                {
                    if (str_price == "0")
                    {
                        vqp = 0M;
                    }
                    else
                    {
                        if (!decimal.TryParse(str_price, out quote_price))
                        {
                            MessageBox.Show("Quote price is not in decimal format.", "VELNOZO CRM", MessageBoxButton.OKCancel);
                            return;
                        }
                        vqp = quote_price;
                    }
                }

                decimal customer_average_sales_price = decimal.MinusOne;
                string str_customer_average_sales_price = customerAverageSale.Text.Trim();

                decimal? vaps = null;
                if (!string.IsNullOrEmpty(str_customer_average_sales_price))
                {
                    if (str_customer_average_sales_price == "0")
                    {
                        vaps = 0M;
                    }
                    else
                    {
                        if (!decimal.TryParse(str_customer_average_sales_price, out customer_average_sales_price))
                        {
                            MessageBox.Show("Customer Average Sale is not in decimal format.", "VELNOZO CRM", MessageBoxButton.OKCancel);
                            return;
                        }
                        vaps = customer_average_sales_price;
                    }
                }

                decimal customer_close_price = decimal.MinusOne;
                string str_customer_close_price = customerCloseRate.Text.Trim();

                decimal? vcp = null;
                if (!string.IsNullOrEmpty(str_customer_close_price))
                {
                    if (str_customer_close_price == "0")
                    {
                        vcp = 0M;
                    }
                    else
                    {
                        if (!decimal.TryParse(str_customer_close_price, out customer_close_price))
                        {
                            MessageBox.Show("Customer Close Sale is not in decimal format.", "VELNOZO CRM", MessageBoxButton.OKCancel);
                            return;
                        }
                        vcp = customer_close_price;
                    }
                }

                decimal customer_leads_request_quote = decimal.MinusOne;
                string str_customer_leads_request_quote = customerLeadsRequestQuote.Text.Trim();

                decimal? vlrq = null;
                if (!string.IsNullOrEmpty(str_customer_leads_request_quote))
                {
                    if (str_customer_leads_request_quote == "0")
                    {
                        vlrq = 0M;
                    }
                    else
                    {
                        if (!decimal.TryParse(str_customer_leads_request_quote, out customer_leads_request_quote))
                        {
                            MessageBox.Show("Customer Leads that Request a Quote is not in decimal format.", "VELNOZO CRM", MessageBoxButton.OKCancel);
                            return;
                        }
                        vlrq = customer_leads_request_quote;
                    }
                }

                // UpdatePpr takes the figures in the order average sale, close rate, leads, quote
                // price, which differs from the order they are parsed here.
                Controller.UpdatePpr(m_meetingid,
                                     (bool)this.sold.IsChecked, 
                                     (bool)this.follow_up.IsChecked, 
                                     this.mainInterst.Text, 
                                     vaps, 
                                     vcp, 
                                     vlrq, 
                                     vqp, 
                                     selresid);
            }
            else
            {
                MessageBox.Show("Result cannot be empty.", "VELNOZO CRM", MessageBoxButton.OKCancel);
                return;
            }
            MeetingProbabilityDTO selitem_p = (MeetingProbabilityDTO)this.cbProbability.SelectedItem;
            // Probability is written only when an item is selected; otherwise NewProb stays -1.
            if (selitem_p != null)
            {
                int selprob = selitem_p.ProbabilityValue;
                NewProb = selprob;
                Controller.UpdateProbability(m_meetingid, selprob);
            }
            if (this.textBoxNote.Text.Trim() != string.Empty)
            {
                string notes = textBoxNote.Text.Trim();
                // Notes are trimmed and cut to their first 1000 characters before being stored
                // against the lead.
                if (notes.Trim().Length > 1000)
                {
                    notes = notes.Substring(0,1000);
                }
                Controller.AddSaleNote(notes.Trim(), m_lead_id);
            }
            if (this.m_time_chanhged)
            {
                Controller.UpdateMeetingDate(m_meetingid, m_new_date);
                // A notification is sent only for a rescheduled meeting, and only when the box is
                // checked. Its date and time strings use the current culture's short formats.
                if(this.checkBoxNotification.IsChecked == true)
                {
                    Controller.MakeAutoNotificationFromCalendar(this.textBoxRep.Text.Trim(),
                                                            this.textBoxClient.Text.Trim(),
                                                            this.textBoxCity.Text.Trim(),
                                                            m_new_date.ToShortDateString(),
                                                            m_new_date.ToShortTimeString(),
                                                            this.textBoxContact.Text.Trim(),
                                                            this.textBoxAddr.Text.Trim(),
                                                            this.textboxPhone.Text.Trim(),
                                                            m_lead_id,
                                                            m_user_id,
                                                            m_meetingid,
                                                            m_new_date,
                                                            this.textBoxEmail.Text.Trim(),
                                                            this.textBoxLead.Text.Trim()
                                                          );
                }
            }
            ButtonCode = 1;
            Close();
        }

        /// <summary>
        /// Opens the client view for this lead, then closes without saving.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Controller.ShowSelectedClient(m_lead_id, -1, false, false);
            ButtonCode = 0;
            Close();
        }

        public IClientListController Controller
        {
            set;
            get;
        }

        /// <summary>
        /// Shows a caller-supplied note list in the grid; rows are striped by dataGrid_LoadingRow.
        /// </summary>
        public void LoadNotes(List<LSNotes> lnotes)
        {
            this.dataGrid.ItemsSource = lnotes;
        }

        /// <summary>
        /// Index 0 gives (0 + 1) % 2 = 1 and a white row; index 1 gives 0 and a light blue row.
        /// Both branches assign a brush, so a reused row never keeps its previous colour.
        /// </summary>
        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (((e.Row.GetIndex() + 1) % 2) == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        /// <summary>
        /// A header id of -1 blocks adding quotes. Otherwise the quote dialog opens with the
        /// meeting date, user and client, and the quote list is requested again after it returns.
        /// </summary>
        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            if (m_header_id == -1)
            {
                MessageBox.Show("No Header for selected REP and client");
                return;
            }
            Controller.ShowAddQoutesDlg(m_pres_date, m_user_id, 0, m_clientDTO, true);
            LoadQuotes();
        }

        private void LoadQuotes()
        {
            Controller.GetQuotesListForCalendar(m_header_id);
        }

        private void datePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTimeChanged();
        }

        private void timePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTimeChanged();
        }
        /// <summary>
        /// Rebuilds the start from whichever pickers have values, takes the missing part from
        /// m_start and sets seconds to 0. Example: original start 09:30 on some day, and only the
        /// time picker set to 2:15 PM, gives that day at 14:15. The end is always start plus 30
        /// minutes, 14:45 here, whatever the original length.
        /// </summary>
        private void DateTimeChanged()
        {
            // DateTime.Now is only a placeholder; each case below that does not return replaces
            // it.
            DateTime dt_date_start = DateTime.Now;

            if (this.datePicker.SelectedDate == null && this.timePicker.SelectedValue == null)
            {
                // With both pickers empty, nothing is rescheduled and the start and end boxes keep
                // their text.
                this.m_time_chanhged = false;
                return;
            }
            if (this.datePicker.SelectedDate == null && this.timePicker.SelectedValue != null)
            {
                DateTime? date_now = this.timePicker.SelectedValue;
                int hour = ((DateTime)date_now).Hour;
                int minutes = ((DateTime)date_now).Minute;
                dt_date_start = new DateTime(this.m_start.Year, this.m_start.Month, this.m_start.Day, hour, minutes, 0);
                this.m_time_chanhged = true;
            }
            if (this.datePicker.SelectedDate != null && this.timePicker.SelectedValue == null)
            {
                dt_date_start = new DateTime(this.datePicker.SelectedDate.Value.Year, this.datePicker.SelectedDate.Value.Month, this.datePicker.SelectedDate.Value.Day,
                    this.m_start.Hour, this.m_start.Minute, 0);
                this.m_time_chanhged = true;
            }
            if (this.datePicker.SelectedDate != null && this.timePicker.SelectedValue != null)
            {
                DateTime? date_now = this.timePicker.SelectedValue;
                int hour = ((DateTime)date_now).Hour;
                int minutes = ((DateTime)date_now).Minute;
                dt_date_start = new DateTime(this.datePicker.SelectedDate.Value.Year, this.datePicker.SelectedDate.Value.Month, this.datePicker.SelectedDate.Value.Day, hour, minutes, 0);
                this.m_time_chanhged = true;
            }
            DateTime enddate = dt_date_start.AddMinutes(30);
            this.textBoxStart.Text = dt_date_start.ToString("yyyy/MM/dd hh:mm tt", new CultureInfo("en-US"));
            this.textBoxEnd.Text = enddate.ToString("yyyy/MM/dd hh:mm tt", new CultureInfo("en-US"));
            // Button_Click_2 writes this value only when m_time_chanhged is true.
            this.m_new_date = dt_date_start;
        }
    }
}
