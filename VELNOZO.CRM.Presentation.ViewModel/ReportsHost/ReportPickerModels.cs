/*
 * Holds the view models behind the report picker dialogs. Each one gathers the user's choices and
 * turns them into the forms the report queries take: comma-separated id lists, quoted text lists,
 * or -99 meaning every item. ReportPickerModel supplies the shared string helpers and the Service
 * and Sql accessors that many subclasses use to load reps, mailings, campaigns and payment types;
 * others ask the IReportHostController they are given. Setters of a year, publication or campaign
 * reload the dependent lists and raise PropertyChanged so the grids refresh. A picker finishes by
 * setting DialogResult (and sometimes ButtonCode), then either closes its own window, sends a
 * Messages or ExtraMessages value, or calls a Close method of its controller, which then reads the
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.ViewModel.Reports
{
    /// <summary>
    ///     Base of the report pickers' models: the owner window of the dialog, how it was closed and the lists
    ///     that several pickers offer (reps, years)
    /// </summary>
    public class ReportPickerModel : ViewModelBase
    {
        /// <summary>
        /// DialogResult starts as Cancel. A dialog closed any other way than OK, such as by the
        /// window's close box, therefore reads as cancelled.
        /// </summary>
        public ReportPickerModel()
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        public Window MainWindow
        {
            get { return Application.Current.MainWindow; }
        }

        public System.Windows.Forms.DialogResult DialogResult { get; set; }

        // the payment types a picker lists (its constructor loads them) and the picked ones
        public List<PaymentTypeDto> PaymentTypes { get; protected set; }
        /// <summary>
        /// PaymentTypeIds matches these entries against PaymentTypes with List.Contains. They must
        /// therefore be equal to items of that list.
        /// </summary>
        public List<PaymentTypeDto> SelectedPaymentTypes { get; set; }

        // the payment type details (ptd.ptd_id); none picked = all of them
        public string PaymentTypeIds
        {
            // Example: PaymentTypes with ids 4, 5 and 6 and nothing selected give "4,5,6"; with
            // only 5 selected the result is "5". A picker that never loads PaymentTypes gets an
            // empty string, because IdList returns "" for a null list.
            get { return CheckedOrAll(PaymentTypes, p => SelectedPaymentTypes.Contains(p), p => p.PaymentTypeId); }
        }

        protected static global::VELNOZO.CRM.Service.Contracts.IDomainModelService Service
        {
            // Resolved from ControllerBase's static Container on every read, so Container must be
            // set before any picker is built.
            get { return ControllerBase.Container.ResolveFor<global::VELNOZO.CRM.Service.Contracts.IDomainModelService>(); }
        }

        protected static SQLUtils Sql
        {
            // Creates a new SQLUtils on the configured connection string at each read. The helpers
            // below read it once per query, not once per row.
            get { return new SQLUtils(Config.getSqlConnectionString(null)); }
        }

        /// <summary>
        ///     The active reps (users table) as the pickers list them
        /// </summary>
        protected static List<RepsDTO> ActiveReps()
        {
            // Returns one row per active rep. The columns used are id, fname, lname, shortname,
            // user_division and supervisorID.
            DataTable dta = Sql.GetActiveSalesmans();
            var lst = new List<RepsDTO>();
            for (int i = 0; i < dta.Rows.Count; i++)
            {
                // supervisorID is trimmed before the test, so a blank value becomes SuperID 0.
                // SalesByRepSumPickerModel lists exactly the reps with SuperID 0 as teams.
                string sp = dta.Rows[i]["supervisorID"].ToString().Trim();
                // FullName joins the first and last names with one space, so fname "A" and lname
                // "B" give "A B". id and a non-blank supervisorID must be numeric text, or
                // Convert.ToInt32 throws.
                lst.Add(new RepsDTO
                {
                    ID = Convert.ToInt32(dta.Rows[i]["id"].ToString()),
                    FName = dta.Rows[i]["fname"].ToString(),
                    LName = dta.Rows[i]["lname"].ToString(),
                    SName = dta.Rows[i]["shortname"].ToString(),
                    FullName = dta.Rows[i]["fname"] + " " + dta.Rows[i]["lname"],
                    user_div = dta.Rows[i]["user_division"].ToString(),
                    SuperID = sp == string.Empty ? 0 : Convert.ToInt32(sp)
                });
            }
            return lst;
        }

        /// <summary>
        ///     The ids of the checked items, comma separated (the form the report queries take)
        /// </summary>
        public static string IdList<T>(IEnumerable<T> items, Func<T, bool> isChecked, Func<T, object> id)
        {
            // Keeps the list order. For example, ids 3, 7 and 9 with 3 and 9 checked give "3,9".
            // When nothing is checked, or the list is null, the result is "". Each id is written
            // with ToString, so text ids pass through as they are.
            return items == null ? string.Empty : string.Join(",", items.Where(isChecked).Select(p => id(p).ToString()));
        }

        protected static user AsUser(RepsDTO rep)
        {
            // Copies only the id, the two names and the short name into a new user on every call.
            // Any other user field stays at its default.
            return rep == null ? null : new user { id = rep.ID, fname = rep.FName, lname = rep.LName, shortname = rep.SName };
        }

        /// <summary>
        ///     Closes the picker's window; DialogResult tells the controller whether the choices were accepted
        /// </summary>
        protected void CloseDialog(bool ok)
        {
            // DialogResult is set before the window closes, so a caller waiting on the dialog sees
            // the right value.
            DialogResult = ok ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
            // Finds the window whose DataContext is this very picker. If no window has it, only
            // DialogResult changes and nothing closes.
            Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(p => p.DataContext == this);
            if (window != null)
                window.Close();
        }

        /// <summary>
        ///     Text values as the report queries take them in an in (...): 'A','B'
        /// </summary>
        public static string QuotedList(IEnumerable<string> values)
        {
            // Wraps each value in single quotes and doubles any quote inside it. So A and B give
            // 'A','B', and it's gives 'it''s'. An empty or null list gives "".
            return values == null ? string.Empty : string.Join(",", values.Select(p => "'" + p.Replace("'", "''") + "'"));
        }

        /// <summary>
        ///     The ids of the checked items, or of all of them when none is checked (the queries take no empty in ())
        /// </summary>
        public static string CheckedOrAll<T>(IEnumerable<T> items, Func<T, bool> isChecked, Func<T, object> id)
        {
            // Example: ids 3, 7 and 9 with none checked give "3,7,9"; with only 7 checked the
            // result is "7". An empty or null list still gives "", because the fallback has
            // nothing to list.
            string ids = IdList(items, isChecked, id);
            return ids.Length > 0 ? ids : IdList(items, p => true, id);
        }

        /// <summary>
        ///     The flyers-required pickers continue with a mailing, and with a campaign / rep where "All" is unticked
        /// </summary>
        public static bool HasPicks(int mailings, bool all_camps, string camps, bool all_reps, string reps)
        {
            // Example: with 2 mailings, all_camps false, camps "'A'" and all_reps true, the result
            // is true. With 0 mailings it is false whatever else is set. With all_camps false and
            // camps "", it is false.
            return mailings > 0 && (all_camps || camps != string.Empty) && (all_reps || reps != string.Empty);
        }

        /// <summary>
        ///     The payment method id as the report queries take it: -99 for every method
        /// </summary>
        public static int MethodOrAll(PaymentMethodsDTO method)
        {
            // A method that is null, or has a null id, gives -99. A method with id 4 gives 4.
            return method == null || method.PaymentMethodID == null ? -99 : method.PaymentMethodID.Value;
        }
    }

    /// <summary>
    ///     A picker of a date range (the dates of most pickers)
    /// </summary>
    public class DateRangePickerModel : ReportPickerModel
    {
        public DateRangePickerModel()
        {
            // The range defaults to 1 January of the current year through today.
            StartDate = new DateTime(DateTime.Today.Year, 1, 1);
            EndDate = DateTime.Today;
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class NewClientPickerModel : DateRangePickerModel
    {
        public NewClientPickerModel(IReportHostController controller, int userid, int mdiversion)
        {
            // Both commands only set DialogResult; neither closes a window nor sends a message.
            OkCommand = new RelayCommand(() => this.DialogResult = System.Windows.Forms.DialogResult.OK);
            CancelCommand = new RelayCommand(() => this.DialogResult = System.Windows.Forms.DialogResult.Cancel);
        }

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
    }

    public class DatePickerViewModel : ReportPickerModel
    {
        private readonly int m_userid;

        public DatePickerViewModel(IReportHostController controller, int mdiversion, int userid)
        {
            m_userid = userid;
            SelectedStartDate = new DateTime(DateTime.Today.Year, 1, 1);
            SelectedEndDate = DateTime.Today;
            RepsList = ActiveReps();
            // Starts on the logged user when he is among the active reps. Otherwise it is null, so
            // SelectedUser is null and SelectedSalesRepId is 0.
            SelectedRep = RepsList.FirstOrDefault(p => p.ID == userid);
            // True for every mdiversion except 1.
            IsAllUsers = mdiversion != 1;
            PaymentTypes = Service.GetAllPaymentTypes().ToList();
            SelectedPaymentTypes = new List<PaymentTypeDto>();
            // the payment types and the rate per thousand show where the controller asks for them
            IsPaymentTypeVisible = IsMultipleVisible = Visibility.Collapsed;
            // OK and Cancel both go through Close, which sends the same message. Only DialogResult
            // tells the two apart.
            OkCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.OK));
            CancelCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.Cancel));
        }

        public DateTime SelectedStartDate { get; set; }
        public DateTime SelectedEndDate { get; set; }
        public List<RepsDTO> RepsList { get; private set; }
        public RepsDTO SelectedRep { get; set; }
        public bool IsAllUsers { get; set; }
        public bool IsAllMRep { get; set; }
        public bool IsAllRepsEnbl { get; set; }
        // average dollar rate: the rate per thousand
        public bool IsMulti { get; set; }

        public user SelectedUser
        {
            // Builds a new user from SelectedRep on every read, or null when no rep is chosen.
            get { return AsUser(SelectedRep); }
        }

        public int SelectedSalesRepId
        {
            get { return SelectedRep == null ? 0 : SelectedRep.ID; }
        }

        // the checked reps of the multi-rep list; none checked = all
        public string SelectedReps
        {
            // IsAllMRep gives "" even when reps are checked, and having no reps checked also gives
            // "". Either way, "" means all reps.
            get { return IsAllMRep ? string.Empty : IdList(RepsList, p => p.IsChecked, p => p.ID); }
        }

        public string RepsSingleIds
        {
            // Returns the same string as SelectedReps.
            get { return SelectedReps; }
        }

        /// <summary>
        /// The Visibility properties not set in the constructor keep Visibility's default, Visible.
        /// None of them raises PropertyChanged, so the view sees only values set before it binds.
        /// </summary>
        public Visibility IsTypeVisible { get; set; }
        public Visibility MRepsVisible { get; set; }
        public Visibility JointVis { get; set; }
        public Visibility RepTypeVisible { get; set; }
        public Visibility IsSourceVisible { get; set; }
        public Visibility IsRepListVisible { get; set; }
        public Visibility IsPaymentTypeVisible { get; set; }
        public Visibility IsMultipleVisible { get; set; }

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private void Close(System.Windows.Forms.DialogResult result)
        {
            this.DialogResult = result;
            Messenger.Default.Send(Messages.CLOSE_SHOW_LEAD_SALES_VIEWED);
        }
    }

    /// <summary>
    ///     Area picker (production not in area, not in any sales area): the areas (releases) of a mailing year, all or those
    ///     of a publication that the filter selects, and the rep
    /// </summary>
    public class AreaPickerViewModel : ReportPickerModel
    {
        private readonly IReportHostController m_controller;
        private int m_year;

        public AreaPickerViewModel(IReportHostController controller)
        {
            m_controller = controller;
            RepsList = controller.GetActiveSalesmans();
            PublList = controller.GetPublDto(true);
            GridList = new List<ReleaseDto>();
            // IsAllPubl starts true, so the first year chosen lists the areas of every
            // publication.
            IsAllPubl = true;
            AreaFilter = string.Empty;
            ShowCommand = new RelayCommand(() => this.ShowAreas());
            OkCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.OK));
            CancelCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.Cancel));
        }

        public string Title { get; set; }
        public List<int> MailingYear { get; set; }

        public int SelectedMailingYear
        {
            get { return m_year; }
            set
            {
                // Choosing a year reloads the grid at once. Changing the publication, IsAllPubl or
                // AreaFilter does not; ShowCommand reloads for those.
                m_year = value;
                this.ShowAreas();
            }
        }

        public List<ReleaseDto> GridList { get; set; }
        public ReleaseDto SelectedMailing { get; set; }
        public List<PublicationsDTO> PublList { get; private set; }
        public PublicationsDTO SelectedPubl { get; set; }
        public bool IsAllPubl { get; set; }
        public string AreaFilter { get; set; }
        public List<RepsDTO> RepsList { get; private set; }
        public RepsDTO SelectedRep { get; set; }
        public Visibility IsReps { get; set; }
        public bool IsAllRepsEnbl { get; set; }
        public bool IsRepsEnbl { get; set; }

        public RelayCommand ShowCommand { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private void ShowAreas()
        {
            // With all publications, or no publication chosen, the grid gets the year's areas.
            // Otherwise it gets the releases of the chosen publication filtered by AreaFilter
            // (null becomes ""), with an empty division.
            if (this.IsAllPubl || this.SelectedPubl == null)
                this.GridList = m_controller.GetAreaInformation(m_year);
            else
                this.GridList = m_controller.GetReleaseDataByPublAndAreaFilter(m_year, this.SelectedPubl.ID, this.AreaFilter ?? string.Empty, string.Empty);
            // GridList is an auto-property, so the grid learns of the new list only through this
            // explicit notification.
            RaisePropertyChanged("GridList");
        }

        private void Close(System.Windows.Forms.DialogResult result)
        {
            this.DialogResult = result;
            // Sends the same message for OK and Cancel; DialogResult, set first, tells them apart.
            Messenger.Default.Send(Messages.CLOSE_AREA_PICKER_VIEW);
        }
    }

    /// <summary>
    ///     The mailing-list picker's choices: mailings of a year and publication, tags, team, rep (one, or several checked),
    ///     companies, contract entry dates
    /// </summary>
    public class MailingListPickerModel : DateRangePickerModel
    {
        private readonly IReportHostController m_controller;
        private int m_year;
        private publication m_publ;
        private List<MailingDto> m_mailings;
        private List<RepsDTO> m_single_reps;
        private bool m_coords;
        private readonly int m_log_id;
        private readonly int m_mdi;

        public MailingListPickerModel(IReportHostController controller, int logId, int mdiVersion, bool isTeam)
        {
            m_controller = controller;
            m_log_id = logId;
            m_mdi = mdiVersion;
            GridList = new List<MailingDto>();
            // no team chosen: "No Selected" (-99)
            TeamsList = new List<RepsDTO> { new RepsDTO { ID = -99, FullName = "No Selected" } };
            // The teams come after the "No Selected" entry, so index 0 stays the placeholder.
            TeamsList.AddRange(controller.GetREPTeam());
            SelectedTeam = TeamsList[0];
            RepsList = controller.GetActiveSalesmans();
            // the rep of the report: a rep (mdiversion 1) himself, the others all reps (0) unless they choose one
            SingleRepsList = new List<RepsDTO> { new RepsDTO { ID = 0, FullName = "All" } };
            SingleRepsList.AddRange(RepsList);
            // For mdiversion 1, FirstOrDefault gives null when logId is not among the active reps.
            // SelectedSalesRepId then reads 0, the same id as "All".
            SelectedRep = mdiVersion == 1 ? SingleRepsList.FirstOrDefault(p => p.ID == logId) : SingleRepsList[0];
            TagsList = controller.GetMagTags();
            Publications = controller.GetPublications();
            CompaniesList = new List<CompaniesDTO>();
            // Both commands only set DialogResult; neither closes a window nor sends a message.
            OkCommand = new RelayCommand(() => this.DialogResult = System.Windows.Forms.DialogResult.OK);
            CancelCommand = new RelayCommand(() => this.DialogResult = System.Windows.Forms.DialogResult.Cancel);
        }

        public List<publication> Publications { get; private set; }

        public List<int> MailingYear { get; set; }

        public int SelectedMailingYear
        {
            get { return m_year; }
            set
            {
                m_year = value;
                // Each set reloads the mailings, even when the year is unchanged.
                this.ShowMailings();
            }
        }

        public publication SelectedPubl
        {
            get { return m_publ; }
            set
            {
                m_publ = value;
                // A publication chosen before any year only stores the choice. The mailings load
                // once a year is set.
                if (m_year > 0)
                    this.ShowMailings();
            }
        }

        public List<MailingDto> GridList
        {
            get { return m_mailings; }
            set
            {
                m_mailings = value;
                // Setting GridList raises PropertyChanged, so ShowMailings only has to assign the
                // list.
                RaisePropertyChanged("GridList");
            }
        }

        public List<RepsDTO> TeamsList { get; private set; }
        public RepsDTO SelectedTeam { get; set; }
        public List<RepsDTO> RepsList { get; private set; }

        // the reps of the single-rep choice, "All" (0) first
        public List<RepsDTO> SingleRepsList
        {
            get { return m_single_reps; }
            set
            {
                m_single_reps = value;
                RaisePropertyChanged("SingleRepsList");
            }
        }

        public RepsDTO SelectedRep { get; set; }
        public List<MagazinesTagsDto> TagsList { get; set; }
        public List<CompaniesDTO> CompaniesList { get; set; }
        // the single-rep list holds the coordinators
        public bool IsRepsAsCoords
        {
            get { return m_coords; }
            set
            {
                m_coords = value;
                // Every set calls the controller's FillCoords, even when the value is unchanged.
                m_controller.FillCoords();
            }
        }

        public bool IsAllPaymentTypes { get; set; }

        // no entry-date range (use_entry_date of the no-signed-contract query)
        public bool IsAllDates { get; set; }

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public int SelectedSalesRepId
        {
            get { return SelectedRep == null ? 0 : SelectedRep.ID; }
        }

        public IEnumerable<MailingDto> GetSeletectedMailings()
        {
            // The filter is lazy: it reads GridList and the IsChecked flags when it is enumerated,
            // not when this method is called.
            return GridList.Where(p => p.IsChecked);
        }

        public string MailingListIds
        {
            // There is no fallback here: with no mailing checked the result is "", unlike the
            // CheckedOrAll strings.
            get { return IdList(GridList, p => p.IsChecked, p => p.MailingGroupId); }
        }

        public string RepsIds
        {
            // Gives "" when no rep is checked; RepsOrAll is the variant that falls back to every
            // rep.
            get { return IdList(RepsList, p => p.IsChecked, p => p.ID); }
        }

        // production by mailing: a rep (mdiversion 1) himself, the others the checked reps (none: all reps), never an empty in ()
        public string RepsOrAll
        {
            // Example: with mdiversion 1 and log id 12 the result is "12", whatever is checked.
            // For other users with no rep checked, it lists every active rep's id.
            get { return m_mdi == 1 ? m_log_id.ToString() : CheckedOrAll(RepsList, p => p.IsChecked, p => p.ID); }
        }

        public string TagsIds
        {
            get { return IdList(TagsList, p => p.IsChecked, p => p.ID); }
        }

        public string TagsNames
        {
            // Joins the names with commas, without quotes; a name containing a comma would be
            // split by any reader of this string.
            get { return IdList(TagsList, p => p.IsChecked, p => p.Name); }
        }

        // none checked = every company
        public string CompanyIds
        {
            // Example: companies 1, 2 and 3 with none checked give "1,2,3"; with only 2 checked
            // the result is "2".
            get { return IdList(CompaniesList, p => p.IsChecked || !CompaniesList.Any(c => c.IsChecked), p => p.ID); }
        }

        // the mailings of the year, of the chosen publication or of all
        public void ShowMailings()
        {
            // Example: chosen publication 4 gives "4". With none chosen, every publication's id is
            // joined, such as "1,2,5".
            string publs = this.SelectedPubl != null ? this.SelectedPubl.id.ToString() : string.Join(",", this.Publications.Select(p => p.id));
            this.GridList = m_controller.GetMailingsByListPublsAndYear(publs, m_year, false, string.Empty);
        }

        // the users that the picker offers (id, name): "All" (0) first; the rep stays chosen if listed
        public void SetSingleReps(Dictionary<int, string> users, int default_id)
        {
            // "All" (id 0) is inserted before the users, in the dictionary's order.
            var l = new List<RepsDTO> { new RepsDTO { ID = 0, FullName = "All" } };
            l.AddRange(users.Select(p => new RepsDTO { ID = p.Key, FullName = p.Value }));
            // Read before the list is replaced, so the previous choice can be found again in the
            // new list.
            int id = SelectedRep != null ? SelectedRep.ID : default_id;
            SingleRepsList = l;
            // Example: with users 3 and 8 and rep 8 chosen, rep 8 stays chosen. With no rep chosen
            // and a default_id of 5 that is not listed, the choice falls back to "All".
            SelectedRep = l.FirstOrDefault(p => p.ID == id) ?? l[0];
            // SelectedRep is an auto-property, so the combo learns of the new choice only through
            // this call. SingleRepsList is set first, so the combo already holds the new items.
            RaisePropertyChanged("SelectedRep");
        }
    }

    public class MailingListPickerViewModel : MailingListPickerModel
    {
        private Visibility m_multi_year;
        /// <summary>
        /// m_regular_year is never set here, so the regular year list starts Visible, Visibility's
        /// default. m_payment_types likewise starts Visible.
        /// </summary>
        private Visibility m_regular_year;
        private Visibility m_payment_types;

        public MailingListPickerViewModel(IReportHostController controller, int logId, int mdiVersion, bool isTeam)
            : base(controller, logId, mdiVersion, isTeam)
        {
            // the years of an unformatted report show once it is asked for
            m_multi_year = Visibility.Collapsed;
            // the team, the notice and the entry dates show where the controller asks for them
            IsTeam = NoticeVisible = DataParameters = Visibility.Collapsed;
            // The payment types load after the base constructor has built the team, rep and tag
            // lists.
            PaymentTypes = Service.GetAllPaymentTypes().ToList();
            SelectedPaymentTypes = new List<PaymentTypeDto>();
        }


        /// <summary>
        /// These auto-properties raise no PropertyChanged; only the three properties with backing
        /// fields below notify the view when changed later.
        /// </summary>
        public Visibility IsPayMethod { get; set; }
        public Visibility RBVisibility { get; set; }
        public Visibility ControlsStackVislibility { get; set; }
        public Visibility IsRepsForSalesPerMailingVisible { get; set; }
        public Visibility IsRegularUsersVisible { get; set; }
        public Visibility IsExtraUsersVisible { get; set; }
        public Visibility IsSignOffVisible { get; set; }

        // set after the picker's window is built (no signed contract hides it)
        public Visibility IsPaymentTypeVisible
        {
            get { return m_payment_types; }
            set
            {
                m_payment_types = value;
                RaisePropertyChanged("IsPaymentTypeVisible");
            }
        }

        public Visibility IsMultiYearVisible
        {
            get { return m_multi_year; }
            set
            {
                m_multi_year = value;
                RaisePropertyChanged("IsMultiYearVisible");
            }
        }

        public Visibility IsRegularYearVisible
        {
            get { return m_regular_year; }
            set
            {
                m_regular_year = value;
                RaisePropertyChanged("IsRegularYearVisible");
            }
        }

        public Visibility MagTagVis { get; set; }
        public Visibility IsShowAllPaymentTypes { get; set; }
        public Visibility IsTeam { get; set; }
        public Visibility NoticeVisible { get; set; }
        public Visibility DataParameters { get; set; }
        public Visibility IsVisibleSctiveMailings { get; set; }
    }

    /// <summary>
    ///     A picker with a year list (from MailingYear), a rep list with a default rep and an OK key
    /// </summary>
    public class YearRepPickerModel : DateRangePickerModel
    {
        private List<int> m_years;

        public YearRepPickerModel()
        {
            // This constructor loads the active reps itself and builds ContinueCommand and
            // CancelCommand.
            RepsList = ActiveReps();
            ContinueCommand = new RelayCommand(() => this.Continue());
            CancelCommand = new RelayCommand(() => this.Cancel());
        }

        /// <summary>
        /// This constructor takes the rep list from the caller and builds no commands. The
        /// subclasses that use it declare their own OkCommand and CancelCommand.
        /// </summary>
        protected YearRepPickerModel(List<RepsDTO> reps)
        {
            RepsList = reps;
        }

        // the newest year is picked first
        public List<int> MailingYear
        {
            get { return m_years; }
            set
            {
                m_years = value;
                // Example: the years Y-1 and Y select Y. The assignment goes through the virtual
                // SelectedMailingYear, so the subclasses' overrides load that year's mailings. A
                // null or empty list leaves the year as it was.
                if (value != null && value.Count > 0)
                    SelectedMailingYear = value.Last();
            }
        }

        public virtual int SelectedMailingYear { get; set; }
        public List<RepsDTO> RepsList { get; set; }
        public RepsDTO SelectedRep { get; set; }
        /// <summary>
        /// Continue sets 1 and Cancel sets 0. ButtonKey reads and writes this same value.
        /// </summary>
        public int ButtonCode { get; set; }

        public int ButtonKey
        {
            get { return ButtonCode; }
            set { ButtonCode = value; }
        }

        public void MakeDefaultUser(int user_id)
        {
            // A user who is not an active rep leaves SelectedRep null and ticks nothing. A ticked
            // rep is then included in SelectedRepsStr.
            SelectedRep = RepsList.FirstOrDefault(p => p.ID == user_id);
            if (SelectedRep != null)
                SelectedRep.IsChecked = true;
        }

        public RelayCommand ContinueCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        protected virtual void Continue()
        {
            // ButtonCode is set before CloseDialog, so it is already in place when the window
            // closes.
            ButtonCode = 1;
            CloseDialog(true);
        }

        protected virtual void Cancel()
        {
            ButtonCode = 0;
            CloseDialog(false);
        }

        // the checked reps (none: all reps)
        public string SelectedRepsStr
        {
            // Gives "" when no rep is checked.
            get { return IdList(RepsList, p => p.IsChecked, p => p.ID); }
        }

        /// <summary>
        ///     The magazine mailings (mailing groups) of the publications ("": all of them) in the year
        /// </summary>
        protected static List<MailingDto> MagazineMailings(string publs, int year)
        {
            // "" becomes every publication's id from Service. For example, publications 1, 2 and 5
            // give "1,2,5".
            if (publs == string.Empty)
                publs = string.Join(",", Service.GetAllPublications().Select(p => p.id));
            // Each row gives the mailing group id from its MailingID column and the display name
            // from MC.
            return Sql.GetMailingsByListPublsAndYear(publs, year).AsEnumerable().Select(r => new MailingDto
            {
                MailingGroupId = Convert.ToInt32(r["MailingID"].ToString()),
                DisplayName = r["MC"].ToString()
            }).ToList();
        }
    }

    /// <summary>
    ///     Art not signed off: the mailings of a year (the one picked gives the mailing group) and the rep
    /// </summary>
    public class MailingListPickerViewNewModel : YearRepPickerModel
    {
        private readonly IReportHostController m_controller;
        private int m_year;

        /// <summary>
        /// The reps come from the controller through the protected base constructor, so no base
        /// commands are built.
        /// </summary>
        public MailingListPickerViewNewModel(IReportHostController controller)
            : base(controller.GetActiveSalesmans())
        {
            m_controller = controller;
            Mailings = new List<MailingDto>();
            OkCommand = new RelayCommand(() => this.Close(1));
            CancelCommand = new RelayCommand(() => this.Close(0));
        }

        public override int SelectedMailingYear
        {
            get { return m_year; }
            set
            {
                m_year = value;
                // This override keeps the year in its own field and does not call the base setter.
                // Each year loads the mailings of every publication the controller lists, with
                // false and an empty division passed.
                this.Mailings = m_controller.GetMailingsByListPublsAndYear(string.Join(",", m_controller.GetPublications().Select(p => p.id)), value, false, string.Empty);
                RaisePropertyChanged("Mailings");
            }
        }

        public List<MailingDto> Mailings { get; private set; }
        public MailingDto SelectedMailing { get; set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        // OK needs a mailing
        private void Close(int key)
        {
            // OK without a chosen mailing does nothing: the picker stays open and ButtonKey keeps
            // its value.
            if (key == 1 && this.SelectedMailing == null)
                return;
            this.ButtonKey = key;
            // ButtonKey is set before the controller closes the picker, so the controller can read
            // it.
            m_controller.CloseMailingListPickerViewNew();
        }
    }

    public class AccountHoldsReportModel : YearRepPickerModel
    {
        public AccountHoldsReportModel(IReportHostController controller, int role_id, int userid)
        {
            // The public base constructor has already loaded the active reps. MakeDefaultUser
            // chooses and ticks the logged user among them.
            MakeDefaultUser(userid);
        }
    }

    public class DigitalSalesPicketModel : YearRepPickerModel
    {
        public DigitalSalesPicketModel(IReportHostController controller, IClientListController clientListController, int division_mgr, int user_id)
        {
            MakeDefaultUser(user_id);
        }
    }

    public class CampaignContributionPickerModel : YearRepPickerModel
    {
        private readonly IReportHostController m_controller;

        public CampaignContributionPickerModel(IReportHostController controller, IClientListController clientListController)
            : base(controller.GetActiveSalesmans())
        {
            m_controller = controller;
            // The years come from the client list controller; the other controller only closes the
            // picker.
            Years = clientListController.GetYears();
            OkCommand = new RelayCommand(() => this.Close(1));
            CancelCommand = new RelayCommand(() => this.Close(0));
        }

        public List<EnvelopsYears> Years { get; private set; }
        public EnvelopsYears SelectedYear { get; set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private void Close(int code)
        {
            // Close sets ButtonCode, 1 for OK and 0 for Cancel, then lets the controller close the
            // picker. Nothing is checked before closing.
            this.ButtonCode = code;
            m_controller.CloseCampaignContributionPicker();
        }
    }

    /// <summary>
    ///     Company statistic (company-50): the mailings of a year and a preset list of companies
    /// </summary>
    public class CompanyStatisticModel : YearRepPickerModel
    {
        private readonly List<PresetCompaniesDTO> m_presets;
        private PresetListsDTO m_list;

        public CompanyStatisticModel(IReportHostController controller)
        {
            Mailings = new List<MailingDto>();
            Companies = new List<PresetCompaniesDTO>();
            // Needs a logged user: a null UserDetails throws here.
            int user_id = controller.GetProflle().CurrentUserProfile.UserDetails.id;
            // Each row becomes one company of one preset list. A list of several companies
            // therefore comes back as several rows.
            m_presets = Sql.GetPresetCompaniesData(user_id, false).AsEnumerable().Select(r => new PresetCompaniesDTO
            {
                UserID = Convert.ToInt32(r["UserID"].ToString()),
                ListID = Convert.ToInt32(r["ListID"].ToString()),
                ListName = r["Name"].ToString(),
                CompanyID = Convert.ToInt32(r["CompanyID"].ToString()),
                CompanyName = r["CompanyName"].ToString(),
                CompanyAddr = r["CompanyAddr"].ToString()
            }).ToList();
            // Example: three rows of list 1 and user 2, plus one row of list 4 and user 2, give
            // two lists. Each is named after its first row, and they are sorted by name.
            PresetLists = m_presets.GroupBy(p => new { p.ListID, p.UserID })
                .Select(g => new PresetListsDTO { ListID = g.Key.ListID, UserID = g.Key.UserID, ListName = g.First().ListName })
                .OrderBy(p => p.ListName).ToList();
        }

        public override int SelectedMailingYear
        {
            get { return base.SelectedMailingYear; }
            set
            {
                // The base value is set first, so SelectedMailingYear reads the new year while the
                // mailings load.
                base.SelectedMailingYear = value;
                Mailings = MagazineMailings(string.Empty, value);
                RaisePropertyChanged("Mailings");
            }
        }

        public List<MailingDto> Mailings { get; private set; }
        public List<PresetListsDTO> PresetLists { get; private set; }
        public List<PresetCompaniesDTO> Companies { get; private set; }

        // the companies of the chosen preset list
        public PresetListsDTO SelectedPresetList
        {
            get { return m_list; }
            set
            {
                m_list = value;
                // Matches on both ListID and UserID, the same pair the lists were grouped by. A
                // null list gives an empty company list.
                Companies = value == null ? new List<PresetCompaniesDTO>() : m_presets.Where(p => p.ListID == value.ListID && p.UserID == value.UserID).ToList();
                RaisePropertyChanged("Companies");
            }
        }

        public string SelectedMailingsStr
        {
            get { return CheckedOrAll(Mailings, p => p.IsChecked, p => p.MailingGroupId); }
        }

        public string SelectedCompaniesStr
        {
            // Takes every company of the chosen list, with no check boxes involved. It gives ""
            // when no list is chosen.
            get { return IdList(Companies, p => true, p => p.CompanyID); }
        }
    }

    public class MailingListPickerForAverageViewModel : YearRepPickerModel
    {
        public MailingListPickerForAverageViewModel(IReportHostController controller, int mdiVersion, int userid)
        {
            // MakeDefaultUser chooses and ticks the logged user among the active reps that the
            // public base constructor has loaded.
            MakeDefaultUser(userid);
            Mailings = new List<MailingDto>();
        }

        // the mailings of the year (the view's grid; the controller reads the selected rows on Continue)
        public override int SelectedMailingYear
        {
            get { return base.SelectedMailingYear; }
            set
            {
                base.SelectedMailingYear = value;
                // Each year replaces the grid with the magazine mailings of every publication.
                Mailings = MagazineMailings(string.Empty, value);
                RaisePropertyChanged("Mailings");
            }
        }

        public List<MailingDto> Mailings { get; private set; }
        public bool IsShowAllMailings { get; set; }
        public bool IsYearOnly { get; set; }
        public bool IsMulti { get; set; }
        public bool IsCheckedInSales { get; set; }

        protected override void Continue()
        {
            // Continue does not close a window. It sets DialogResult and sends the message, which
            // is handled elsewhere.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Messenger.Default.Send(ExtraMessages.ReportMsgContinueMailingPicker);
        }

        protected override void Cancel()
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Messenger.Default.Send(ExtraMessages.ReportMsgCancelMailingPicker);
        }
        public Visibility IsCategLVisible { get; set; }
        public Visibility RBVisible { get; set; }
        public Visibility IsShowAllMailingsVisible { get; set; }
        public Visibility IsAverageControlsVisible { get; set; }
    }

    public class RepSelectionViewModel : ReportPickerModel
    {
        public RepSelectionViewModel(IReportHostController controller, int mdiversion, int userid, bool all)
        {
            // The active reps are loaded directly from Sql, not through the controller.
            List<RepsDTO> reps = ActiveReps();
            ContactList = reps.Select(AsUser).ToList();
            // AlterUserList is the same list object as ContactList, not a copy.
            AlterUserList = ContactList;
            // Null when the user is not among the active reps.
            SelectedContact = ContactList.FirstOrDefault(p => p.id == userid);
            OkCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.OK));
            CancelCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.Cancel));
        }

        public List<user> ContactList { get; private set; }
        public user SelectedContact { get; set; }
        public user SelectedCoord { get; set; }
        public List<user> AlterUserList { get; private set; }
        public user SelectedAlter { get; set; }
        public bool IsClearCoord { get; set; }
        public bool IsClearAlterUser { get; set; }
        public Visibility IsCoordPartVisible { get; set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private void Close(System.Windows.Forms.DialogResult result)
        {
            this.DialogResult = result;
            // Sends the same message for OK and Cancel; DialogResult tells them apart.
            Messenger.Default.Send(Messages.CLOSE_ART_NOT_IN_EMAIL_LIST_REPORT_VIEW);
        }
    }

    /// <summary>
    ///     Category availability: the categories and the areas (releases) of a mailing year
    /// </summary>
    public class CategoryPickerViewModel : ReportPickerModel
    {
        private readonly IReportHostController m_controller;
        private int m_year;

        public CategoryPickerViewModel(IReportHostController controller)
        {
            m_controller = controller;
            // The years come from the controller and are loaded once. Choosing one loads that
            // year's releases.
            MailingYear = controller.GetMailingYearList();
            CategsList = controller.GetCategsList();
            Releases = new List<ReleaseDto>();
            OkCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.OK));
            CancelCommand = new RelayCommand(() => this.Close(System.Windows.Forms.DialogResult.Cancel));
        }

        public List<int> MailingYear { get; private set; }

        public int SelectedMailingYear
        {
            get { return m_year; }
            set
            {
                m_year = value;
                // Each set reloads the releases, even when the year is unchanged.
                this.Releases = m_controller.GetAreaInformation(value);
                RaisePropertyChanged("Releases");
            }
        }

        public List<CategsDTO> CategsList { get; private set; }
        public List<ReleaseDto> Releases { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public string CategIds
        {
            // Categories are ticked through IsChecket. It gives "" when none is ticked.
            get { return IdList(CategsList, p => p.IsChecket, p => p.ID); }
        }

        public string ReleaseIds
        {
            get { return IdList(Releases, p => p.IsChecked, p => p.ReleaseId); }
        }

        private void Close(System.Windows.Forms.DialogResult result)
        {
            this.DialogResult = result;
            Messenger.Default.Send(Messages.CLOSE_SHOW_SEARCH_CATEGORY_VIEWED);
        }
    }

    public class SumTimePickerModel : YearRepPickerModel
    {
        public SumTimePickerModel(IReportHostController controller)
        {
            // Publ starts as "", so the report covers every mailing until text is typed.
            Publ = string.Empty;
        }

        // the start of the mailing names to report on ("": all)
        public string Publ { get; set; }
    }

    /// <summary>
    ///     Sales by rep summary: dates or mailing year, reps / team, publications, campaigns, payment types
    /// </summary>
    public class SalesByRepSumPickerModel : YearRepPickerModel
    {
        private RepsDTO m_team;
        private readonly List<RepsDTO> m_all_reps;

        public SalesByRepSumPickerModel(IReportHostController controller, int div_mgr, int user_id)
        {
            // m_all_reps is the same list object the public base constructor loaded. Team
            // filtering below swaps RepsList but keeps this full list.
            m_all_reps = RepsList;
            TeamsList = new List<RepsDTO> { new RepsDTO { ID = -99, FullName = "All" } };
            // A team is any rep with SuperID 0, that is, one whose supervisorID was blank.
            TeamsList.AddRange(RepsList.Where(p => p.SuperID == 0));
            // Choosing "All" here unticks every rep, including any that were ticked earlier.
            SelectedTeam = TeamsList[0];
            PublList = Service.GetAllPublications().Select(p => new PublicationsDTO { ID = p.id, FullName = p.name, SName = p.shortname }).ToList();
            CampsList = new List<CampaignsDTO>();
            PaymentTypes = Service.GetAllPaymentTypes().ToList();
            SelectedPaymentTypes = new List<PaymentTypeDto>();
            // no division: the sales of every division
            DIV = string.Empty;
        }

        public List<RepsDTO> TeamsList { get; private set; }

        // a team lists its reps only, and picks them (the report covers the team its Team parameter names)
        public RepsDTO SelectedTeam
        {
            get { return m_team; }
            set
            {
                m_team = value;
                // Example: choosing team 5 lists rep 5 and the reps whose SuperID is 5, and ticks
                // exactly those. Choosing "All" (-99) or null lists every rep and ticks none.
                RepsList = value == null || value.ID == -99 ? m_all_reps : m_all_reps.Where(p => p.ID == value.ID || p.SuperID == value.ID).ToList();
                m_all_reps.ForEach(p => p.IsChecked = value != null && value.ID != -99 && RepsList.Contains(p));
                RaisePropertyChanged("RepsList");
            }
        }

        // the campaigns of the year
        public override int SelectedMailingYear
        {
            get { return base.SelectedMailingYear; }
            set
            {
                base.SelectedMailingYear = value;
                // Takes the distinct campaign names of the year, so a campaign that appears on
                // several rows is listed once.
                CampsList = Sql.GetCampaignsByYear(value, false).AsEnumerable().Select(r => r["campaign"].ToString()).Distinct()
                    .Select(c => new CampaignsDTO { Campaign = c }).ToList();
                RaisePropertyChanged("CampsList");
                // Called after the campaigns are loaded, so an override sees the new year's lists.
                OnYearChanged(value);
            }
        }

        protected virtual void OnYearChanged(int year)
        {
        }

        public List<PublicationsDTO> PublList { get; set; }
        public List<CampaignsDTO> CampsList { get; set; }
        public bool IsAllDates { get; set; }
        public bool SoloIncluded { get; set; }
        public bool SoloOnly { get; set; }
        public bool CoversIncl { get; set; }
        public string DIV { get; set; }

        public virtual string SelectedPublStr
        {
            get { return IdList(PublList, p => p.IsChecked, p => p.ID); }
        }

        // the campaigns as the queries compare them: 'A','B'
        public string SelectedCampsStr
        {
            // Example: campaigns A and B ticked give 'A','B'. With none ticked the result is "".
            get { return QuotedList(CampsList.Where(p => p.IsChecked).Select(p => p.Campaign)); }
        }

        // the payment type details (sd.paymenttypedetail_id / eo.paymentdetail); none picked = all of them
        public string SelectedPayments
        {
            get { return CheckedOrAll(PaymentTypes, p => SelectedPaymentTypes.Contains(p), p => p.PaymentTypeId); }
        }

        public string SelectedPaymentsStr
        {
            // Gives "All" when nothing is picked. Otherwise it joins the display names with ", "
            // for the report's heading.
            get { return SelectedPaymentTypes.Count == 0 ? "All" : string.Join(", ", SelectedPaymentTypes.Select(p => p.Displaytext)); }
        }
    }

    public class SalesByRepSumModel1 : SalesByRepSumPickerModel
    {
        public SalesByRepSumModel1(IReportHostController controller, int div_mgr, int user_id)
            : base(controller, div_mgr, user_id)
        {
            EnvMailings = new List<EnvelopsMailing>();
            MagMailings = new List<MailingDto>();
        }

        public PublicationsDTO SelectedPubl { get; set; }
        public List<MailingDto> MagMailings { get; set; }
        public List<EnvelopsMailing> EnvMailings { get; set; }
        public bool InclCovers { get; set; }
        public bool MagOnly { get; set; }
        public bool EnvOnly { get; set; }
        public bool IncludeEM { get; set; }

        // the checked magazine mailings (the query's rs.mailingGroup in (...); none: all)
        public override string SelectedPublStr
        {
            // This override returns the checked magazine mailing groups, not publications. It
            // gives "" when none is checked.
            get { return IdList(MagMailings, p => p.IsChecked, p => p.MailingGroupId); }
        }

        public string EnvMailingsCodes
        {
            get { return IdList(EnvMailings, p => p.IsChecked, p => p.Code); }
        }

        public string EnvMailingsStr
        {
            get { return IdList(EnvMailings, p => p.IsChecked, p => p.Id); }
        }

        // the envelope mailings of the year
        protected override void OnYearChanged(int year)
        {
            // Runs from the base year setter, so the envelope mailings reload along with the
            // campaigns.
            EnvMailings = EnvYearPickerModel.EnvelopeMailings(year);
            RaisePropertyChanged("EnvMailings");
        }

        // the magazine mailings of the selected year and publication (when the publication is picked)
        public void MagMailingsPupulate()
        {
            // Not called by any setter here, so it must be called after a publication is chosen.
            // With no publication the list is empty.
            MagMailings = SelectedPubl == null ? new List<MailingDto>() : MagazineMailings(SelectedPubl.ID.ToString(), SelectedMailingYear);
            RaisePropertyChanged("MagMailings");
        }
    }

    /// <summary>
    ///     Pickers over the envelope years, campaigns and mailings (envelope, solo, cover, insertion reports)
    /// </summary>
    public class EnvYearPickerModel : DateRangePickerModel
    {
        public EnvYearPickerModel()
        {
            Years = new List<EnvelopsYears>();
            Campaigns = new List<CampaignsDTO>();
            Mailings = new List<EnvelopsMailing>();
            // The reps load in the constructor and are shared by every envelope picker.
            RepsList = ActiveReps();
            ContinueCommand = new RelayCommand(() => this.Continue());
            // Cancel closes the window at once. Continue may be overridden to demand picks first.
            CancelCommand = new RelayCommand(() => CloseDialog(false));
        }

        private EnvelopsYears m_year;
        private CampaignsDTO m_campaign;

        public List<EnvelopsYears> Years { get; private set; }

        // the campaigns and envelope mailings of the chosen year
        public EnvelopsYears SelectedYear
        {
            get { return m_year; }
            set
            {
                m_year = value;
                int year;
                // A null year, or one whose Year text is not a number (such as "abc"), is stored
                // but leaves the lists as they were. OnZonesChanged is not called in that case.
                if (value == null || !int.TryParse(value.Year, out year))
                    return;
                // Campaigns keep their division here; SalesByRepSumPickerModel instead keeps only
                // the distinct names.
                Campaigns = Sql.GetCampaignsByYear(year, true).AsEnumerable()
                    .Select(r => new CampaignsDTO { Campaign = r["campaign"].ToString(), Division = r["division"].ToString() }).ToList();
                Mailings = EnvelopeMailings(year);
                RaisePropertyChanged("Campaigns");
                RaisePropertyChanged("Mailings");
                // Called after the year's lists are in place, so overrides can read the new
                // campaign.
                OnZonesChanged();
            }
        }
        public List<CampaignsDTO> Campaigns { get; set; }

        public CampaignsDTO SelectedCampaign
        {
            get { return m_campaign; }
            set
            {
                m_campaign = value;
                // Each campaign change, null included, asks the subclasses to list their zones
                // again.
                OnZonesChanged();
            }
        }

        public List<EnvelopsMailing> Mailings { get; set; }
        public EnvelopsMailing SelectedMailing { get; set; }
        public List<RepsDTO> RepsList { get; set; }
        public RepsDTO SelectedRep { get; set; }
        public bool IsAllCamps { get; set; }
        public bool IsAllReps { get; set; }
        public int ShowFlag { get; set; }

        public RelayCommand ContinueCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        protected virtual void Continue()
        {
            CloseDialog(true);
        }

        // the year or the campaign changed: the pickers with zones list them again
        protected virtual void OnZonesChanged()
        {
        }

        public void PopulateYears(List<EnvelopsYears> years)
        {
            Years = years;
            // Chooses the last year. An empty list gives null, so nothing loads.
            SelectedYear = years.LastOrDefault();
        }

        // the envelope mailings of the year
        public static List<EnvelopsMailing> EnvelopeMailings(int year)
        {
            // Both Name and Code come from the code column. Each mailing gets the year it was
            // loaded for.
            return Sql.GetEnvelopsMailingsByYear(year, -1, "").AsEnumerable()
                .Select(r => new EnvelopsMailing { Id = Convert.ToInt32(r["id"].ToString()), Code = r["code"].ToString(), Name = r["code"].ToString(), MailingYear = year }).ToList();
        }

        // the checked envelope mailings (none: all of the year)
        public string SelectedMailingsStr
        {
            get { return CheckedOrAll(Mailings, p => p.IsChecked, p => p.Id); }
        }

        // the checked campaigns as the queries compare them: 'A','B' (none: all)
        public string SelectedCampaignsStr
        {
            // IsAllCamps gives "" even when campaigns are ticked.
            get { return IsAllCamps ? string.Empty : QuotedList(Campaigns.Where(p => p.IsChecked).Select(p => p.Campaign)); }
        }

        // the checked reps (none: all)
        public string SelectedRepsStr
        {
            // IsAllReps gives "" even when reps are ticked.
            get { return IsAllReps ? string.Empty : IdList(RepsList, p => p.IsChecked, p => p.ID); }
        }
    }

    public class EnvSalesPerCampPickerModel : EnvYearPickerModel
    {
        public EnvSalesPerCampPickerModel(IReportHostController controller)
        {
        }

        public bool SoloOnly { get; set; }
    }

    public class EnvSalesPerMailingPickerModel : EnvYearPickerModel
    {
        public EnvSalesPerMailingPickerModel(IReportHostController controller, int division_mgr, int user_id)
        {
            // The logged user is chosen but not ticked, so SelectedRepsStr leaves him out unless
            // he is ticked.
            SelectedRep = RepsList.FirstOrDefault(p => p.ID == user_id);
            PaymentTypes = Service.GetAllPaymentTypes().ToList();
            SelectedPaymentTypes = new List<PaymentTypeDto>();
            // The payment methods load from Sql; MethodOrAll turns the choice into an id.
            PaymentMethods = Sql.GetPaymentMethods().AsEnumerable().Select(r => new PaymentMethodsDTO
            {
                PaymentMethodID = Convert.ToInt32(r["PaymentMethodID"].ToString()),
                PaymentMethod = r["PaymentMethod"].ToString()
            }).ToList();
        }

        public int REPID { get; set; }
        public bool IsRepsEnbl { get; set; }
        public bool IsTeamEnbl { get; set; }
        public bool IsSwitchReps { get; set; }
        public bool IsUnfEnbl { get; set; }
        public bool IsUnformatted { get; set; }
        public Visibility IsShowVisible { get; set; }
        public Visibility IsShowVisible1 { get; set; }
        public Visibility IsPaymentMethod { get; set; }

        public List<PaymentMethodsDTO> PaymentMethods { get; private set; }
        public PaymentMethodsDTO SelectedPaymentMethod { get; set; }

        // the payment type details (eo.paymentdetail); none picked = all of them
        public string SelectedPayments
        {
            get { return CheckedOrAll(PaymentTypes, p => SelectedPaymentTypes.Contains(p), p => p.PaymentTypeId); }
        }

        public int SelectedPaymentMethodId
        {
            get { return MethodOrAll(SelectedPaymentMethod); }
        }

        // a division manager (REPID set) sees his own sales
        public string RepsForQuery
        {
            // Example: REPID 15 gives "15" whatever is ticked. REPID 0 gives SelectedRepsStr.
            get { return REPID > 0 ? REPID.ToString() : SelectedRepsStr; }
        }
    }

    public class SoloSalesPerMailingPickerModel : EnvSalesPerMailingPickerModel
    {
        public SoloSalesPerMailingPickerModel(IReportHostController controller, int division_mgr, int user_id)
            : base(controller, division_mgr, user_id)
        {
        }
    }

    public class CoversOrderPickerModel : EnvYearPickerModel
    {
        public CoversOrderPickerModel(IReportHostController controller)
        {
        }

        // the report is of one mailing
        protected override void Continue()
        {
            // Continue without a mailing does nothing, and the picker stays open.
            if (SelectedMailing != null)
                base.Continue();
        }
    }

    /// <summary>
    ///     Envelope clients of the first mailing that are not in the second one
    /// </summary>
    public class NotInMailingEnvPickerModel : EnvYearPickerModel
    {
        public NotInMailingEnvPickerModel(IReportHostController controller, int division_mgr, int user_id, bool full, string division)
        {
            // Starts on all reps, so RepForQuery is -99 until IsAllReps is turned off and reps are
            // ticked.
            IsAllReps = true;
            IsEnblAllReps = true;
            RepsEnbl = true;
        }

        public bool IsEnblAllReps { get; set; }
        public bool RepsEnbl { get; set; }
        public EnvelopsMailing SelectedMailing2 { get; set; }

        // the query's rep: -99 for all reps, else the checked reps filter
        public int RepForQuery
        {
            get { return RepOrAll(SelectedRepsStr); }
        }

        public static int RepOrAll(string reps)
        {
            // Example: "" gives -99, and "3,7" gives 0.
            return reps == string.Empty ? -99 : 0;
        }

        // both mailings are needed (the query's in (...) of each)
        protected override void Continue()
        {
            // The picker stays open until both mailings are chosen.
            if (SelectedMailing != null && SelectedMailing2 != null)
                base.Continue();
        }
    }

    public class InseryionOrderPickerModel : EnvYearPickerModel
    {
        public InseryionOrderPickerModel(IReportHostController controller, bool full, string division)
        {
            // Starts on all campaigns, so CampaignName is "" until IsAllCamps is turned off.
            IsAllCamps = true;
            Zones = new List<EnvelopsArea>();
        }

        public List<EnvelopsArea> Zones { get; set; }
        public bool IsAllZones { get; set; }
        public bool IsAllPanels { get; set; }
        public Visibility IsCompletedOnlyVisible { get; set; }

        // the checked zones' codes ('A1','B2'; none with "all zones")
        public string Z_S
        {
            // Example: zones A1 and B2 ticked give 'A1','B2'. IsAllZones gives "" even when zones
            // are ticked.
            get { return IsAllZones ? string.Empty : QuotedList(Zones.Where(p => p.IsChecked).Select(p => p.Code)); }
        }

        // the zones (codes) of the year and campaign
        protected override void OnZonesChanged()
        {
            int year;
            // The same guard as the year setter: a null or non-numeric year loads no zones.
            if (SelectedYear == null || !int.TryParse(SelectedYear.Year, out year))
                return;
            // With no campaign chosen, the query gets "" as the campaign.
            Zones = Sql.GetListZonesByYearCampaign(year, SelectedCampaign == null ? string.Empty : SelectedCampaign.Campaign, true, string.Empty).AsEnumerable()
                .Select(r => new EnvelopsArea { Code = r["code"].ToString(), Name = r["name"].ToString() }).ToList();
            RaisePropertyChanged("Zones");
        }

        public string CampaignName
        {
            // Gives "" when all campaigns are wanted or none is chosen.
            get { return IsAllCamps || SelectedCampaign == null ? string.Empty : SelectedCampaign.Campaign; }
        }

        // the reports are of one mailing
        protected override void Continue()
        {
            // Continue without a mailing does nothing, and the picker stays open.
            if (SelectedMailing != null)
                base.Continue();
        }
    }

    public class InsertionAndCoverOrderPickerModel : InseryionOrderPickerModel
    {
        public InsertionAndCoverOrderPickerModel(IReportHostController controller, bool full, string division)
            : base(controller, full, division)
        {
        }

        public int CircSelected { get; set; }
        public bool WithMoney { get; set; }
    }

    public class RetentionPickerModel : YearRepPickerModel
    {
        public RetentionPickerModel(IReportHostController controller, int div_mgr, int user_id)
        {
            // MakeDefaultUser chooses and ticks the logged user among the active reps.
            MakeDefaultUser(user_id);
        }

        public bool ShowDetails { get; set; }
    }

    public class SalesActivityPickerModel : YearRepPickerModel
    {
        public SalesActivityPickerModel(IReportHostController controller, int div_mgr, int user_id)
        {
            MakeDefaultUser(user_id);
        }
    }

    public class InactiveClientsPickerModel : YearRepPickerModel
    {
        public InactiveClientsPickerModel(IReportHostController controller, int div_mgr, int user_id)
        {
            MakeDefaultUser(user_id);
        }
    }

    /// <summary>
    ///     Exclusive page / category reports: the mailings of a year, their areas, and the pages or categories
    /// </summary>
    public class ExclusiveRepPickerModel : YearRepPickerModel
    {
        private readonly IReportHostController m_controller;
        private List<AreasDTO> m_areas;

        public ExclusiveRepPickerModel(IReportHostController controller)
        {
            m_controller = controller;
            Mailings = new List<MailingDto>();
            SelectedAreas = new List<AreasDTO>();
            // Pages and categories load once, and Continue sends only one of the two sets to the
            // controller.
            Pages = controller.GetPagesList();
            Categs = controller.GetCategsList();
            // Passes the checked mailings, or every mailing of the year when none is checked, with
            // empty tag ids.
            AreasCommand = new RelayCommand(() => m_controller.GetAreasByMailings(SelectedMailingsStr, string.Empty));
        }

        public override int SelectedMailingYear
        {
            get { return base.SelectedMailingYear; }
            set
            {
                base.SelectedMailingYear = value;
                Mailings = MagazineMailings(string.Empty, value);
                RaisePropertyChanged("Mailings");
            }
        }

        public List<MailingDto> Mailings { get; private set; }

        // the areas of the checked mailings (the controller fills them)
        public List<AreasDTO> AreasList
        {
            get { return m_areas; }
            set
            {
                m_areas = value;
                RaisePropertyChanged("AreasList");
            }
        }

        public List<AreasDTO> SelectedAreas { get; set; }
        public List<PagesRequestDTO> Pages { get; private set; }
        public List<CategsDTO> Categs { get; private set; }
        public bool IsAvailableOnly { get; set; }
        public Visibility IsPageRep { get; set; }
        public Visibility IsCategRep { get; set; }

        public RelayCommand AreasCommand { get; private set; }

        public string SelectedMailingsStr
        {
            // Example: none checked gives every mailing group of the year; with 12 checked the
            // result is "12".
            get { return CheckedOrAll(Mailings, p => p.IsChecked, p => p.MailingGroupId); }
        }

        // the picks the controller fills the ExclusiveRep table with
        protected override void Continue()
        {
            // The three strings are written before base.Continue closes the window, so the
            // controller reads them already filled.
            m_controller.SelectedMailingsStr = SelectedMailingsStr;
            m_controller.SelectedAreasStr = IdList(SelectedAreas, p => true, p => p.ID);
            // A page report sends the ticked pages; any other sends the ticked categories. Either
            // gives "" when none is ticked.
            m_controller.SelectedCategoriesStr = IsPageRep == Visibility.Visible ? IdList(Pages, p => p.IsChecket, p => p.ID) : IdList(Categs, p => p.IsChecket, p => p.ID);
            base.Continue();
        }
    }

    /// <summary>
    ///     Flyers required / envelope revenue / distribution pickers: year, publication, campaign(s), mailing(s), zones, reps
    /// </summary>
    public class FlyersRequiredPickerModel : EnvYearPickerModel
    {
        public FlyersRequiredPickerModel(IReportHostController controller, int mdiversion, int log_id, bool preset, int team_id,
            bool allow_send_mail, string div, bool spec_camp)
        {
            // SID keeps the logged user's id.
            SID = log_id;
            IsAllCamps = true;
            IsAllReps = true;
            IsMUsersEnabled = true;
            // a rep (mdiversion 1) can't switch to all / other reps: the controller sets it false
            SwitchReps = true;
            Zones = new List<EnvelopsArea>();
            // MRepsList is the same list object as RepsList, so a tick shows in both.
            MRepsList = RepsList;
            // Starts on the logged user when he is an active rep; otherwise it is null.
            SingleRep = RepsList.FirstOrDefault(p => p.ID == log_id);
            CoversList = new List<EnvCoverDTO>();
            Publications = new List<EnvelopsPublication>();
            PanelsList = new List<PanelsDTO>();
        }

        public string TitlePicker { get; set; }
        public List<EnvelopsPublication> Publications { get; private set; }
        public EnvelopsPublication SelectedPublication { get; set; }
        public List<EnvelopsArea> Zones { get; private set; }

        // the checked zones (none: the data call takes every zone of the campaign)
        public List<EnvelopsArea> ZonesList
        {
            get { return Zones.Where(p => p.IsChecked).ToList(); }
        }

        public List<RepsDTO> MRepsList { get; set; }
        public RepsDTO MSelectedRep { get; set; }
        public List<EnvCoverDTO> CoversList { get; set; }
        public DataGridSelectionMode SelMode { get; set; }
        public int SID { get; set; }
        // 0 house and apartment, 1 house, 2 apartment circulation
        public int CircType { get; set; }
        // jobs outstanding: the production step not done yet (0 completed ... 4 bindery, 5 any)
        public int StatusIndex { get; set; }
        public bool IsSalesMan { get; set; }
        public bool SwitchReps { get; set; }
        public bool IsMUsersEnabled { get; set; }
        public bool MIsTeam { get; set; }
        public bool IsHause { get; set; }
        public bool BookingOnly { get; set; }

        public List<EnvelopsMailing> EnvReleaseList
        {
            get { return Mailings; }
        }

        public List<EnvelopsMailing> M_L
        {
            // Rebuilt on each read from the ticks of Mailings.
            get { return Mailings.Where(p => p.IsChecked).ToList(); }
        }

        public new user SelectedRep
        {
            // Hides the base RepsDTO SelectedRep with a user. Each read builds a new user from
            // SingleRep, or gives null.
            get { return AsUser(base.SelectedRep); }
        }

        // the single rep of the reps combo
        public RepsDTO SingleRep
        {
            get { return base.SelectedRep; }
            set { base.SelectedRep = value; }
        }

        // the single campaign of the campaign combo ("": all campaigns)
        public string SelectedCampaignName
        {
            // Gives "" when all campaigns are wanted or none is chosen.
            get { return IsAllCamps || SelectedCampaign == null ? string.Empty : SelectedCampaign.Campaign; }
        }

        public List<RepsDTO> MultiSelectedUsers { get; set; }

        // the checked campaigns as the queries compare them: 'A','B'
        public string SelectedMultiCamp
        {
            get { return QuotedList(Campaigns.Where(p => p.IsChecked).Select(p => p.Campaign)); }
        }

        public string SelectedMailingCode
        {
            // The code of the first ticked mailing, or "" when none is ticked.
            get { return M_L.Count == 0 ? string.Empty : M_L[0].Code; }
        }

        public string SelectedReleases
        {
            get { return IdList(Mailings, p => p.IsChecked, p => p.Id); }
        }

        public string SelectedReleasesCode
        {
            get { return IdList(Mailings, p => p.IsChecked, p => p.Code); }
        }

        public List<PanelsDTO> PanelsList { get; private set; }

        // the checked panels as the queries compare them: 'A','B' (none: all)
        public string SelectedPanels
        {
            get { return QuotedList(PanelsList.Where(p => p.IsChecked).Select(p => p.Panel)); }
        }

        public string SelectedCoversStr
        {
            get { return IdList(CoversList, p => p.IsChecked, p => p.ID); }
        }

        public void PopulatePubl(List<EnvelopsPublication> l)
        {
            Publications = l;
            // Chooses the first publication, or null for an empty list.
            SelectedPublication = l.FirstOrDefault();
        }

        // the covers picker variant lists the covers to choose from
        public void SetCoversPicker()
        {
            // Each cover comes from the ID and Name columns.
            DataTable dt = Sql.GetCovers();
            CoversList = dt.AsEnumerable().Select(r => new EnvCoverDTO { ID = Convert.ToInt32(r["ID"].ToString()), Name = r["Name"].ToString() }).ToList();
        }

        public Visibility IsZoneVisible { get; set; }
        public Visibility CircVisible { get; set; }
        public Visibility IsRepsVisible { get; set; }
        public Visibility IsSingleRepsVisible { get; set; }
        public Visibility IsMUserVisible { get; set; }
        public Visibility VisBooking { get; set; }
        public Visibility IsPanelVisible { get; set; }
        public Visibility CoversVis { get; set; }
        public Visibility IsStatFilter { get; set; }
        public Visibility IsMultiCampaignVisible { get; set; }
        public Visibility IsCampaignVisible { get; set; }

        // the zones of the year and campaign
        protected override void OnZonesChanged()
        {
            // Does nothing until a year is chosen and Zones exists.
            if (SelectedYear == null || Zones == null)
                return;
            // With no campaign chosen, the query gets "" as the campaign.
            Zones = Sql.GetZonesForCoversList(SelectedCampaign == null ? string.Empty : SelectedCampaign.Campaign, SelectedYear.Year);
            RaisePropertyChanged("Zones");
            // the panels of the year and campaign, where the picker shows them
            if (IsPanelVisible != Visibility.Visible)
                return;
            // The panels load only if IsPanelVisible is already Visible when the year or campaign
            // changes. Year text that is not a number throws in Convert.ToInt32.
            PanelsList = Sql.GetPanelsByCampaign(Convert.ToInt32(SelectedYear.Year), SelectedCampaign == null ? string.Empty : SelectedCampaign.Campaign, true).AsEnumerable()
                .Select(r => r["panel"].ToString()).Distinct().Select(p => new PanelsDTO { Panel = p }).ToList();
            RaisePropertyChanged("PanelsList");
        }

        protected override void Continue()
        {
            // a mailing, and the campaign / rep of the list shown where "All" is unticked
            string camps = IsMultiCampaignVisible == Visibility.Visible ? SelectedMultiCamp : SelectedCampaign == null ? string.Empty : SelectedCampaign.Campaign;
            // The reps come from the single combo when it is shown, otherwise from the ticked
            // multi list. Example: with the combo shown and SingleRep 12, reps is "12".
            string reps = IsSingleRepsVisible == Visibility.Visible ? (SingleRep == null ? string.Empty : SingleRep.ID.ToString()) : IdList(MRepsList, p => p.IsChecked, p => p.ID);
            // When the reps list is hidden, the rep test is passed as all reps, so only the
            // mailing and campaigns count.
            if (!HasPicks(M_L.Count, IsAllCamps, camps, IsAllReps || IsRepsVisible != Visibility.Visible, reps))
                return;
            MultiSelectedUsers = MRepsList.Where(p => p.IsChecked).ToList();
            // A CircType of 0 or 1 makes IsHause true; 2 makes it false.
            IsHause = CircType != 2;
            // Continue does not close a window. It sets DialogResult and sends the message, which
            // is handled elsewhere.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Messenger.Default.Send(ExtraMessages.ReportMessageContinueFlyers);
        }
    }

    /// <summary>
    ///     Comparison report pickers: the year, the years to compare, the months and the reps / publications
    /// </summary>
    public class ComparisonPickerModel : ReportPickerModel
    {
        public ComparisonPickerModel()
        {
            int year = DateTime.Today.Year;
            // Lists five years, from the current year minus 4 up to the current year. For a
            // current year Y this gives Y-4 through Y, with Y chosen.
            MailingYearsCompare = Enumerable.Range(year - 4, 5).Select(y => new MailingYearsDTO { Year = y }).ToList();
            SelectedYear = MailingYearsCompare.Last();
            // The month names use the invariant culture, so they are English whatever the user's
            // culture.
            MonthsList = Enumerable.Range(1, 12).Select(m => new MonthDTO
            {
                NMonth = m,
                MName = System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m)
            }).ToList();
            RepsList = ActiveReps();
            ContinueCommand = new RelayCommand(() => CloseDialog(true));
            CancelCommand = new RelayCommand(() => CloseDialog(false));
        }

        public RelayCommand ContinueCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public MailingYearsDTO SelectedYear { get; set; }
        public List<MailingYearsDTO> MailingYearsCompare { get; set; }
        public List<MonthDTO> MonthsList { get; set; }
        public List<RepsDTO> RepsList { get; set; }
    }

    public class ComparisonPickerPublModel : ComparisonPickerModel
    {
        public ComparisonPickerPublModel()
        {
            PublList = new List<PublicationsDTO>();
        }

        public List<PublicationsDTO> PublList { get; set; }
    }

    /// <summary>
    ///     Time report: the users whose time to show (none: all that the user may see)
    /// </summary>
    public class TimeTrackingPickerModel : ReportPickerModel
    {
        public TimeTrackingPickerModel(Dictionary<int, string> users)
        {
            // The users keep the dictionary's enumeration order.
            Users = users.Select(p => new RepsDTO { ID = p.Key, FullName = p.Value }).ToList();
            ContinueCommand = new RelayCommand(() => CloseDialog(true));
            CancelCommand = new RelayCommand(() => CloseDialog(false));
        }

        public List<RepsDTO> Users { get; private set; }
        public RelayCommand ContinueCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public string SelectedUsers
        {
            // Gives "" when no user is ticked.
            get { return IdList(Users, p => p.IsChecked, p => p.ID); }
        }
    }

    /// <summary>
    ///     The connection check at the start: whether the CRM database answers (the controller's CheckConnection)
    /// </summary>
    public class CheckConnectionModel : ReportPickerModel
    {
        private readonly IReportHostController m_controller;

        public CheckConnectionModel(IReportHostController controller)
        {
            m_controller = controller;
            // The database is checked once, when the picker is built. Result keeps that answer and
            // is not checked again.
            Result = controller.CheckConnection() ? 1 : 0;
            CloseCommand = new RelayCommand(() => m_controller.CloseCheckConnDlg());
        }

        // 1 when the CRM database answers
        public int Result { get; private set; }

        public string ResultText
        {
            get { return Result == 1 ? "The connection to the CRM database is working." : "The CRM database does not answer. Check the network connection and the database server."; }
        }

        public RelayCommand CloseCommand { get; private set; }
    }

    public class SalesAnalysisViewModel : ReportPickerModel
    {
        public SalesAnalysisViewModel(IReportHostController controller)
        {
        }

        public List<KeyValuePair<string, double>> ChartData { get; set; }
    }
}
