/*
 * Runs the user-profile side of the desktop client: login, password ageing, user administration
 * dialogs and the startup dashboard. Control enters mostly through MvvmLight messages registered
 * in the constructor, so Messagehandler and MessageHandlerExtra11 route requests to dialogs and
 * document tabs in the AvalonDock manager. A successful OnLogin builds CurrentUserProfile, which
 * most later methods dereference, and then sends LoadStartupData, which may rebuild the dashboard
 * through FillDash. The Populate and Get methods read DataTables through a fresh SQLUtils built on
 * the domain service's connection string and map each row to DTOs for the dashboard and management
 * views.
 */
namespace VELNOZO.CRM.Controllers
{
    using AvalonDock;

    using VELNOZO.CRM.Common;
    using VELNOZO.CRM.Common.Base.Controllers;
    using VELNOZO.CRM.Domain;
    using VELNOZO.CRM.Presentation.View;
    using VELNOZO.CRM.Presentation.ViewModel;
    using VELNOZO.CRM.Presentation.ViewModel.Controllers;
    using VELNOZO.CRM.Presentation.ViewModel.Model;
    using VELNOZO.CRM.Service.Contracts;
    using VELNOZO.CRM.Service.Contracts.DTO;
    using VELNOZO.CRM.Utils;

    using GalaSoft.MvvmLight.Messaging;

    using Spaxsys.Controls;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Data;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Xml;
    using System.Xml.Linq;

    public class ProfileController : ControllerBase, IProfileController
    {
        #region Fields
        /// <summary>
        /// Receives each Messages value added to the ribbon's CommandList. It is emptied on
        /// LoginAfterSwitch and exposed read-only through RecentMessgaes.
        /// </summary>
        private readonly ObservableCollection<Messages> recentMessgaes = new ObservableCollection<Messages>();
        /// <summary>
        /// Sales dashboard control, built by FillDash only when the user's mdiversion is 1.
        /// </summary>
        private UserControl m_sl;
        /// <summary>
        /// Announcement control built by FillDash. It is always a DashAnnoun, and RefrAnn, RefrDash
        /// and dispatcherTimer_Tick cast it back to that type to refresh it.
        /// </summary>
        private UserControl m_ann;
        /// <summary>
        /// Model behind m_sl. RefrDash reloads it when the Startup tab becomes active, but only if
        /// it has been created.
        /// </summary>
        private SalesDashModel m_sales_dash_model;
        /// <summary>
        /// Static, so the last logged user's "fname lname" is visible to every instance. OnLogin
        /// sets it to empty when the user name is unknown.
        /// </summary>
        public static string m_u_name = "";
        /// <summary>
        /// Static copy of the adapter connection string, refreshed on every login attempt whether
        /// or not the user exists.
        /// </summary>
        public static string m_conn_str;
        /// <summary>
        /// Copied into both user profiles at login and returned by IsWEBInProd. The field is
        /// public, so outside code can change it before a login.
        /// </summary>
        public bool SOWEBInProd = true;
        private readonly RibbonViewModel ribbonViewModel;
        /// <summary>
        /// Holds the last operation id that GetSpecId read from the view.
        /// </summary>
        private int m_spec_id;
        private UserManagementViewModel userManagementViewModel;
        private UserManagementView userManagementView;
        private UserProfile currentUserProfile;
        private readonly IDomainModelService domainService;
        /// <summary>
        /// Static and shared by all instances. GetDispacherTimer hands out whatever timer has been
        /// stored here, or null if none has.
        /// </summary>
        public static DispatcherTimer aTimer;
        /// <summary>
        /// True until the first LoadStartupData message has been handled. It lets that first
        /// message skip a second FillDash.
        /// </summary>
        private bool m_just_loaded = true;
        private UserTreeViewModel userTreeViewModel;
        /// <summary>
        /// Kept after ShowUserMappingDialog so that a TEAM_MAPPING_CLOSE message can close the open
        /// dialog.
        /// </summary>
        private DialogWindow userMappingDialog;
        private StartupViewModel startupViewModel;
        private StartupView startupView;
        /// <summary>
        /// Both of these are replaced on every ShowUserManagementNew call. The window reference
        /// stays set after it closes, which AutoScrollUsers relies on.
        /// </summary>
        private UserManagementModelNew m_user_management_model_new = null;
        private UserManagementNew m_user_management_new = null;
        private JiraSetingModel m_jiraSetting_model = null;
        private JiraSettingView m_jiraSettingView = null;
        private ManageTagsItemView m_ManageTagsItemView = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Registers message handlers first, then resolves services. The handlers only use
        /// domainService when a message arrives, which can only happen after construction.
        /// </summary>
        public ProfileController()
        {
            // Both paths leave SOWEBInProd true, because the field initializer already sets it.
            if (Config.MODE == "LOCAL")
            {
                SOWEBInProd = true;
            }

            this.RegisterMessages();

            // Every SQLUtils in this class is built from this service's GetConnStrForAfapter
            // value, so this must resolve before any data method runs.
            this.domainService = this.Unity.ResolveFor<IDomainModelService>();

            this.ribbonViewModel = this.Unity.ResolveFor<RibbonViewModel>();
            // Subscribes for the controller's lifetime. Every ribbon command that is added gets
            // mirrored into recentMessgaes.
            this.ribbonViewModel.CommandList.CollectionChanged += this.CommandListCollectionChanged;

            this.CreateDefaultRecentViews();

            // Starts with empty credentials, so SaveJiraLoginData can assign fields without a null
            // check.
            JiraLogin = new JiraDTOLogin();
            JiraLogin.UserName = string.Empty;
            JiraLogin.Password = string.Empty;
        }
        #endregion

        #region Methods

        private void CreateDefaultRecentViews()
        {
        }
        public DispatcherTimer GetDispacherTimer()
        {
            return aTimer;
        }
        /// <summary>
        /// Only Add actions are mirrored. Removals, replacements and resets in the ribbon list
        /// leave recentMessgaes unchanged.
        /// </summary>
        private void CommandListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Takes only the first new item, so a single Add event carrying several items
                // records just one of them.
                var message = (Messages)e.NewItems[0];
                this.recentMessgaes.Add(message);
            }
        }

        /// <summary>
        /// Builds a new model and window on each call and blocks in ShowDialog until the window
        /// closes. The model receives this controller so it can call back into the management
        /// methods below.
        /// </summary>
        private void ShowUserManagementNew()
        {
            this.m_user_management_model_new = new UserManagementModelNew(this);
            this.m_user_management_new = new UserManagementNew
            {
                Owner = this.m_user_management_model_new.MainWindow,
                DataContext = this.m_user_management_model_new
            };
            // Modal; control returns here only after the window closes.
            this.m_user_management_new.ShowDialog();
        }
        /// <summary>
        /// Same pattern as ShowUserManagementNew: a new model and window on every call, shown
        /// modally over the model's MainWindow.
        /// </summary>
        private void ShowJiraSettingView()
        {
            this.m_jiraSetting_model = new JiraSetingModel(this);
            this.m_jiraSettingView = new JiraSettingView
            {
                Owner = this.m_jiraSetting_model.MainWindow,
                DataContext = this.m_jiraSetting_model
            };
            this.m_jiraSettingView.ShowDialog();
        }
        /// <summary>
        /// Needs a logged-in user, because the tag sources are filtered by the current user's
        /// mdiversion. Calling it before OnLogin has set CurrentUserProfile throws.
        /// </summary>
        private void ShowManageTagsView()
        {
            int versionNum = this.CurrentUserProfile.UserDetails.mdiversion;
            // The list is loaded here, and the view also gets its own connection string,
            // presumably for queries made while it is open.
            List<TagsDTO> itemsSourceList = new SQLUtils(this.domainService.GetConnStrForAfapter()).GetManageTagsSources(versionNum);

            ManageTagsItemView manageTagsItem = new ManageTagsItemView()
            {
                m_conn = this.domainService.GetConnStrForAfapter()
            };
            manageTagsItem.Execute(itemsSourceList);
        }

        /// <summary>
        /// The MvvmLight messenger dispatches by message type. Every int sent through
        /// Messenger.Default therefore reaches PaymenTypeChangeHandler, whatever the sender meant
        /// by it.
        /// </summary>
        private void RegisterMessages()
        {
            Messenger.Default.Register<Messages>(this, this.Messagehandler);
            Messenger.Default.Register<int>(this, this.PaymenTypeChangeHandler);
            Messenger.Default.Register<ExtraMessages>(this, this.MessageHandlerExtra11);
        }
        /// <summary>
        /// ExtraMessages values without a case here are ignored.
        /// </summary>
        private void MessageHandlerExtra11(ExtraMessages message)
        {
            switch (message)
            {
                case ExtraMessages.EditManageMDISource:
                    MessageBox.Show("Dummy");
                    break;
                case ExtraMessages.UserManagementNew:
                    this.ShowUserManagementNew();
                    break;
                case ExtraMessages.JiraSetting:
                    this.ShowJiraSettingView();
                    break;
                case ExtraMessages.ManageJiraTags:
                    this.ShowManageTagsView();
                    break;
            }
        }
        /// <summary>
        /// Before the first successful login there is no profile, and the payment type sent is
        /// dropped.
        /// </summary>
        private void PaymenTypeChangeHandler(int obj)
        {
            if (this.CurrentUserProfile != null)
            {
                this.CurrentUserProfile.PaymentType = obj;
            }
        }

        /// <summary>
        /// Central router for Messages. Values not listed fall through with no effect; note that
        /// this handler also receives the messages it sends itself.
        /// </summary>
        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.OpenUserManagement:
                    // Reuses an open tab: a document whose title equals the view model's title is
                    // activated, and the method returns early instead of adding a duplicate.
                    if (userManagementViewModel != null)
                    {
                        var currentDocuments = this.DocumentsList.Where(doc => doc.Title == this.userManagementViewModel.Title).FirstOrDefault();
                        if (currentDocuments != null)
                        {
                            this.DockManager.ActiveContent = currentDocuments;
                            return;
                        }
                    }
                    // Reached on first use or after the tab was closed.
                    // InitilizeUserManagementViewModel keeps the view model but builds a new view
                    // each time.
                    var documentContent = this.InitilizeUserManagementViewModel();
                    this.DocumentsList.Add(documentContent);
                    this.DockManager.ActiveContent = documentContent;
                    break;
                case Messages.LoginView:
                    // The login window is sized from the main window and shown modally. OnLogin
                    // and login_Cancel decide what happens next.
                    var loginViewModel = new LoginView(this.MainWindow.ActualHeight, this.MainWindow.ActualWidth);
                    loginViewModel.Login += this.OnLogin;
                    loginViewModel.Cancel += this.login_Cancel;
                    loginViewModel.Owner = this.MainWindow;
                    loginViewModel.ShowDialog();
                    break;

                case Messages.LoginAfterSwitch:
                    // ToList takes a snapshot, so closing documents does not happen while
                    // DocumentsList itself is being enumerated. The Startup tab is kept, and
                    // OnLogin later reuses it.
                    if (this.DocumentsList != null)
                    {
                        this.DocumentsList
                            .Where(window => window.Title != "Startup")
                            .ToList()
                            .ForEach(x => x.Close());
                        // Assumes a user is logged in. CurrentUserProfile must be non-null
                        // whenever DocumentsList exists.
                        this.CurrentUserProfile.ResetToDefaultProfile();
                        this.recentMessgaes.Clear();
                    }

                    // Both sends go back through the messenger. The second one reaches the
                    // LoginView case of this same handler, so a user switch ends at the login
                    // dialog.
                    Messenger.Default.Send(Common.Messages.ClearAndLoadData);
                    Messenger.Default.Send(Common.Messages.LoginView);
                    break;
                // Closes the dialog opened by ShowUserMappingDialog. It does nothing if that
                // dialog was never opened.
                case Messages.TEAM_MAPPING_CLOSE:
                    if (userMappingDialog != null)
                    {
                        userMappingDialog.Close();
                    }

                    break;
                case Messages.TEAM_MAPPING_OPEN:
                    this.ShowTeamMappingDlg();
                    break;
                case Messages.LoadStartupData:
                    // After the first message this stays false, so every later login, such as one
                    // after Switch user, refills the dashboard.
                    if (this.m_just_loaded)
                    {
                        // the first log-in has just filled the dashboard (InitilizeStartupViewModel)
                        this.m_just_loaded = false;
                        break;
                    }

                    // a log-in after Switch user: the dashboard and announcements of the new user
                    this.FillDash();
                    break;
            }
        }

        /// <summary>
        /// Opens the team-mapping dialog with its own SQLUtils connection.
        /// </summary>
        private void ShowTeamMappingDlg()
        {
            TeamMapping dlg = new TeamMapping(new SQLUtils(this.domainService.GetConnStrForAfapter()));
            // ISFR is true only for the exact value "Y". Any other sendmsg value, including null,
            // gives false.
            if (this.CurrentUserProfile.UserDetails.sendmsg == "Y")
            {
                dlg.ISFR = true;
            }
            else
            {
                dlg.ISFR = false;
            }
            dlg.Execute();
        }

        /// <summary>
        /// Builds a new UserTreeViewModel for each call and shows it modally. The dialog reference
        /// is stored so a TEAM_MAPPING_CLOSE message can close it.
        /// </summary>
        public void ShowUserMappingDialog(Window owner)
        {
            userTreeViewModel = new UserTreeViewModel(this);
            userMappingDialog = new DialogWindow
            {
                Title = "User Mapping",
                Content = new UserTreeView(),
                DataContext = userTreeViewModel,
            };

            userMappingDialog.ShowDialog();
        }

        /// <summary>
        /// Delegates to the report host controller with false as its argument and returns its int
        /// result unchanged.
        /// </summary>
        public int ShowRepSelectionWindow()
        {
            return this.Unity.ResolveFor<IReportHostController>().ShowRepSelectionWindow(false);
        }

        /// <summary>
        /// Cancelling the login dialog ends the whole application, including when it was opened
        /// after a user switch.
        /// </summary>
        private void login_Cancel(object sender, EventArgs e)
        {
            if (sender is LoginView loginView)
            {
                loginView.Close();
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Handles the Login event. It validates the user, enforces password age, checks for a
        /// client update, builds the profile and dashboard, records the login, and finally sends
        /// LoadStartupData. Because it is async void, any exception after the await is not returned
        /// to the LoginView.
        /// </summary>
        private async void OnLogin(object sender, EventArgs e)
        {
            var loginView = sender as LoginView;

            // Only a LoginView sender is handled; anything else is ignored.
            if (loginView == null)
                return;

            // Looks up the user by the typed name. A null result makes the test at the end of the
            // method fail, so the LoginFailed branch runs.
            var userDetails = this.domainService.GetUserEntity(loginView.userName);
            if (userDetails != null)
            {
                m_u_name = userDetails.fname + " " + userDetails.lname;
                m_conn_str = this.domainService.GetConnStrForAfapter();
            }
            else
            {
                m_u_name = string.Empty;
                m_conn_str = this.domainService.GetConnStrForAfapter();
            }

            // pass_matched starts true, but it only counts when userDetails is non-null, which the
            // combined test below also requires.
            string pass_from_db = "";
            bool pass_matched = true;
            if (userDetails != null)
            {
                pass_from_db = userDetails.password;
                string pass_from_user = loginView.passwrd.Password;
                // A trimmed exact match accepts the password; the nested checks repeat that same
                // comparison and also end on true. Otherwise PasswordUtils.ValidatePassword
                // decides, given the typed value first and the stored value second.
                if (pass_from_user.Trim() == pass_from_db.Trim())
                {
                    if (userDetails != null)
                    {
                        if (userDetails.password.Trim() == pass_from_user.Trim())
                        {
                            pass_matched = true;
                        }
                        else
                        {
                            pass_matched = false;
                        }
                    }
                    else
                    {
                        pass_matched = false;
                    }
                }
                else
                {
                    pass_matched = PasswordUtils.ValidatePassword(pass_from_user, pass_from_db);
                }
            }

            // All three must hold: the user exists, the password matched, and the account's active
            // flag is exactly "Y". Any failure reaches LoginFailed and leaves the dialog open.
            if (userDetails != null
                && pass_matched == true
                && userDetails.active == "Y")
            {
                SQLUtils su = new SQLUtils(this.domainService.GetConnStrForAfapter());
                bool set_new_pass = false;
                // A user with no recorded password date must set a new password before entering.
                if (userDetails.DatePswCreated == null)
                {
                    set_new_pass = true;
                }
                else
                {
                    DateTime dtPassCreated = (DateTime)userDetails.DatePswCreated;
                    // Global value 4 serves as the password's maximum age in days. Example: set on
                    // 1 March with a limit of 90, on 31 May the age is 91, which is greater than
                    // 90, so a change is forced. At exactly 90 days it is not.
                    int days = su.GetGlobalValue(4);
                    if ((int)(DateTime.Today - dtPassCreated).TotalDays > days)
                    {
                        set_new_pass = true;
                    }
                }
                if (set_new_pass == true)
                {
                    ChangePasswordDlg0 ch1 = new ChangePasswordDlg0();
                    // Passes the stored password, the typed one and true to the change dialog.
                    ch1.Execute(userDetails.password, loginView.passwrd.Password, true);
                    // A ButtonCode of 0 aborts the login before loginView.Close runs, so the modal
                    // login window stays open for another try.
                    if (ch1.ButtonCode == 0)
                    {
                        return;
                    }
                    else
                    {
                        // The changed password and today's date live only on the entity until
                        // UpdateUser below saves it.
                        userDetails.password = ch1.NewPsw;
                        userDetails.DatePswCreated = DateTime.Today;
                    }
                }
                else
                {
                    // Reached only when the age is at most the limit, so days_left is never
                    // negative. Example: created 1 January with 90 days ends on 1 April. On 30
                    // March days_left is 2, which gives the "2 day(s)" warning; on 1 April it is
                    // 0, which gives the "expire today" message.
                    int days = su.GetGlobalValue(4);
                    DateTime dtPassCreated = (DateTime)userDetails.DatePswCreated;
                    int days_left = (int)(dtPassCreated.AddDays(days) - DateTime.Today).TotalDays;
                    if (days_left <= 3)
                    {
                        if (days_left != 0)
                        {
                            MessageBox.Show("Your password will expire in " + days_left.ToString() + " day(s).");
                        }
                        else
                        {
                            MessageBox.Show("Your password will expire today. Please set a new password now.");
                        }
                    }
                }

                // From here the login itself has succeeded. The login window is closed before the
                // possibly slow update check is awaited.
                loginView.CheckUpd();
                loginView.Close();

                // If the server reports a newer version, only the updater window is shown and the
                // method returns. No profile or dashboard is built.
                if (await this.checkForUpdate())
                {
                    VersionUpdaterView versionUpdater = new VersionUpdaterView(
                        this.MainWindow.ActualHeight,
                        this.MainWindow.ActualWidth);

                    versionUpdater.ShowDialog();
                    return;
                }
                // A fresh profile on each login, so nothing from a previous user is carried over.
                this.CurrentUserProfile = new UserProfile();

                domainService.GetIsTest();
                // The ribbon keeps its own profile object, so both it and this controller's
                // profile receive the same flag and user.
                CurrentUserProfile.SOWEBInProd = SOWEBInProd;
                this.CurrentUserProfile.SetUser(userDetails);
                this.ribbonViewModel.CurrnetUserProfile.SOWEBInProd = SOWEBInProd;
                this.ribbonViewModel.CurrnetUserProfile.SetUser(userDetails);

                // Fetches every user through the domain service and keeps only those whose
                // supervisorId equals the logged user's id.
                this.CurrentUserProfile.ReportingUsers = this.GetAllUsers()
                    .Where(p => p.supervisorId == userDetails.id)
                    .ToList();

                // On the first login the Startup tab is created and RefrDash is hooked to
                // ActiveDocumentChanged. The tab cannot be closed afterwards, so that handler is
                // attached only once; later logins just point the existing view model at the new
                // profile.
                if (!this.DocumentsList.Any(p => p.Title == "Startup"))
                {
                    DocumentContent startupDocument = this.InitilizeStartupViewModel();
                    this.DocumentsList.Add(startupDocument);
                    this.DockManager.ActiveContent = startupDocument;
                    this.DockManager.ActiveDocumentChanged += this.RefrDash;
                }
                else
                {
                    this.startupViewModel.CurrentUserProfile = CurrentUserProfile;
                }

                // Stamps the login time on the entity and records it through SQLUtils. UpdateUser
                // then saves the entity, which also persists any password changed above.
                userDetails.lastLogDate = DateTime.Now;
                su.AddUserLoginDataWithParam(userDetails.id, userDetails.lastLogDate);

                this.UpdateUser(userDetails);
                // SaveViewsGridData later writes this document out to the temp folder.
                GridViewsData = su.MakeGridViewsData();
                // These statics on SQLUtils affect later SQLUtils queries everywhere, so they must
                // be set before LoadStartupData triggers the dashboard loads.
                SQLUtils.m_mdi = userDetails.mdiversion;
                SQLUtils.m_curr = su.GetCurrYear();
                // Sent last, so the handler sees the fully built profile. On the first login it is
                // skipped through m_just_loaded; on later logins it refills the dashboard.
                Messenger.Default.Send(Common.Messages.LoadStartupData);
            }
            else 
            {
                loginView.LoginFailed();
            }
        }

        /// <summary>
        /// Reports whether the server's version number is higher than the local one. Any failure,
        /// such as a network error, bad XML or a missing VerNum attribute, returns false, so login
        /// simply carries on.
        /// </summary>
        public async Task<bool> checkForUpdate()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var xml = await client.GetStringAsync(Config.updaterVersionUri);
                    var xmlDocument = XDocument.Parse(xml);
                    // Root.Attribute returns null when the attribute is absent. The resulting
                    // exception lands in the catch below.
                    int srvVer = Convert.ToInt32(xmlDocument.Root.Attribute("VerNum").Value);

                    // Uses only the last three characters of Config.VERSION. Example: "1.0.125"
                    // gives 125, so a server VerNum of 126 returns true and 125 returns false.
                    int locVer = Convert.ToInt32(Config.VERSION.Substring(Config.VERSION.Length - 3));

                    return srvVer > locVer;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the startup view model only once and fills its dashboard for the current
        /// profile. It needs CurrentUserProfile set, because FillDash reads it. Each call still
        /// wraps a new StartupView in a new DocumentContent.
        /// </summary>
        private DocumentContent InitilizeStartupViewModel()
        {
            if (this.startupViewModel == null)
            {
                this.startupViewModel = new StartupViewModel(this);
                this.startupViewModel.CurrentUserProfile = this.CurrentUserProfile;
                this.FillDash();

                // Shows the test-environment indicator only when the domain service reports a test
                // database.
                if (domainService.IsTest() == false)
                {
                    startupViewModel.IsTest = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    startupViewModel.IsTest = System.Windows.Visibility.Visible;
                }
            }

            this.startupView = new StartupView { DataContext = this.startupViewModel };

            var content = new DocumentContent() { Content = this.startupView };
            content.Title = this.startupViewModel.Title;
            // Not closeable, locked, and any Closing event is cancelled. The Startup tab stays for
            // the life of the window, which LoginAfterSwitch and OnLogin rely on.
            content.IsCloseable = false;
            content.IsLocked = true;
            content.Closed += this.NewDocumentClosed;
            content.Closing += (sender, arg) => { arg.Cancel = true; };
            return content;
        }

        // the announcements of the logged user's MDI group and, for MDI 1, the user's sales dashboard
        private void FillDash()
        {
            // Needs startupViewModel to exist. It is called only after InitilizeStartupViewModel
            // has created it.
            SQLUtils su = new SQLUtils(this.domainService.GetConnStrForAfapter());
            int mdiId = this.CurrentUserProfile.UserDetails.mdiversion;

            // Replaces the announcement control on every call, so the refresh methods always act
            // on the newest one.
            this.m_ann = new DashAnnoun(su, mdiId);
            ((DashAnnoun)this.m_ann).PopulateAnnoun();
            m_ann.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            m_ann.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            startupViewModel.DashAnnoun = m_ann;

            // Any mdiversion other than 1 hides the sales dashboard. The Dash control from an
            // earlier call is not cleared, only hidden.
            if (this.CurrentUserProfile.UserDetails.mdiversion != 1)
            {
                this.startupViewModel.DashVisible = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.startupViewModel.DashVisible = System.Windows.Visibility.Visible;
                m_sales_dash_model = new SalesDashModel(this);
                // The sales model is filtered by the logged user's id before it loads.
                m_sales_dash_model.REPID = this.CurrentUserProfile.UserDetails.id;
                m_sales_dash_model.PopulateData();
                this.m_sl = new SalesDash { DataContext = this.m_sales_dash_model };
                this.m_sl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                this.m_sl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                this.startupViewModel.Dash = m_sl;
            }
        }

        /// <summary>
        /// Refreshes announcements on each tick. The null check covers ticks that arrive before the
        /// first FillDash.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (this.m_ann != null)
            {
                ((DashAnnoun)m_ann).PopulateAnnoun();
            }
        }

        /// <summary>
        /// Keeps one view model but builds a new view each call. The view is filled from the
        /// special-operations table, with the current user's operid as the preselected value, so a
        /// logged-in profile is required.
        /// </summary>
        private DocumentContent InitilizeUserManagementViewModel()
        {
            if (this.userManagementViewModel == null)
            {
                this.userManagementViewModel = new UserManagementViewModel(this);
            }

            this.userManagementView = new UserManagementView { DataContext = this.userManagementViewModel };

            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).GetSpecOperTable();

            int? sel_id = this.CurrentUserProfile.UserDetails.operid;
            this.userManagementView.FillOperations(dt, sel_id);
            this.userManagementView.FillOperations1(dt, sel_id);

            var content = new DocumentContent() { Content = this.userManagementView };
            content.Title = this.userManagementViewModel.Title;
            content.Closed += this.NewDocumentClosed;
            return content;
        }

        /// <summary>
        /// Ignored until the user management view has been created.
        /// </summary>
        public void SetExistedSpec(int? oper_id)
        {
            if (this.userManagementView != null)
            {
                this.userManagementView.SetOperId(oper_id);
            }
        }

        public void SetExistedSpec1(string list_operations)
        {
            if (this.userManagementView != null)
            {
                this.userManagementView.SetExistedSpec1(list_operations);
            }
        }
        /// <summary>
        /// Unlike the setters above, this has no null guard. The user management view must already
        /// exist.
        /// </summary>
        public string GetSelectedSpecOperations()
        {
            return this.userManagementView.GetSelectedSpecOperations();
        }
        /// <summary>
        /// Also requires the view. It caches the selection in m_spec_id as a side effect.
        /// </summary>
        public int GetSpecId()
        {
            this.m_spec_id = this.userManagementView.SelectedOper;
            return this.m_spec_id;
        }
        /// <summary>
        /// Wraps the service result in a new collection on every call, so changes to the returned
        /// collection do not affect other callers.
        /// </summary>
        public ObservableCollection<user> GetAllUsers()
        {
            return new ObservableCollection<user>(this.domainService.GetAllUsers());
        }
        public List<cellprovider> GetAllCellProviders()
        {
            return this.domainService.GetAllCellProviders();
        }
        public List<sendmessage> GetAllSendMessages()
        {
            return this.domainService.GetAllSendMessages();
        }
        public List<usergroup> GetAllUserGroups()
        {
            return this.domainService.GetAllUserGroups();
        }
        public List<mdiVersion> GetAllMdiVersions()
        {
            return this.domainService.GetAllMdiVersions();
        }
        /// <summary>
        /// The new id is the highest id in the grid list plus one. For example, ids 3, 7 and 5 give
        /// 8. When the list is empty, nothing is added or saved and newUser is left unchanged.
        /// </summary>
        public void AddNewUser(user newUser)
        {
            user user = this.userManagementViewModel.DataGridList.OrderByDescending(u => u.id).FirstOrDefault();
            if (user != null)
            {
                var newId = user.id + 1;
                newUser.id = newId;
                this.domainService.AddUser(newUser);
                this.domainService.Save();
            }
        }
        /// <summary>
        /// Walks the whole logical tree below the view. Any element with a validation error makes
        /// the result false, and All stops at the first failure.
        /// </summary>
        public bool IsValidNewUser()
        {
            if (Validation.GetHasError(this.userManagementView))
            {
                return false;
            }

            // GetChildren can also yield non-visual content such as strings, so OfType keeps only
            // DependencyObjects before recursing.
            return LogicalTreeHelper.GetChildren(this.userManagementView).OfType<DependencyObject>().All(child => this.IsValid(child));
        }
        private bool IsValid(DependencyObject obj)
        {
            if (Validation.GetHasError(obj))
            {
                return false;
            }

            return LogicalTreeHelper.GetChildren(obj).OfType<DependencyObject>().All(child => this.IsValid(child));
        }
        /// <summary>
        /// An id of 0 marks a new entity, which is added before saving. For any other id the entity
        /// is assumed to be tracked already, so only Save runs. Exceptions are caught and
        /// discarded, so callers get no failure signal.
        /// </summary>
        public void UpdateUser(user userToUpdate)
        {
            try
            {
                if (userToUpdate.id == 0)
                {
                    this.domainService.AddUser(userToUpdate);
                    this.domainService.Save();
                }
                else
                {
                    this.domainService.Save();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The duplicate checks open a new SQLUtils on each call. The edit variant also takes the
        /// id of the record being edited.
        /// </summary>
        public bool CheckShortNameDuplForEdit(string shortname, int id)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).CheckShortNameDuplForEdit(shortname, id);
        }
        public bool CheckShortNameDupl(string shortname)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).CheckShortNameDupl(shortname);
        }

        public bool IsUserNameexists(string user_name)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).IsUserNameexists(user_name);
        }

        private void NewDocumentClosed(object sender, EventArgs e)
        {
        }
        #endregion

        #region IProfileController Members
        public override void Dispose()
        {
        }
        public ObservableCollection<Messages> RecentMessgaes
        {
            get { return this.recentMessgaes; }
        }
        /// <summary>
        /// The note methods pass straight through to the domain service with no caching.
        /// </summary>
        public IEnumerable<NoteDto> GetAllNotes(int userId)
        {
            return this.domainService.GetAllNotes(userId);
        }

        public void SaveNotes(IEnumerable<NoteDto> noteDtos)
        {
            this.domainService.SaveNotes(noteDtos);
        }

        public void DeleteNotes(IEnumerable<NoteDto> noteDtos)
        {
            this.domainService.DeleteNotes(noteDtos);
        }

        /// <summary>
        /// Calls Save on the shared domain service, which commits whatever changes it is tracking
        /// at that moment.
        /// </summary>
        public void SaveUserMapping()
        {
            this.domainService.Save();
        }
        #endregion

        /// <summary>
        /// Inserts a new user row through SQLUtils and always returns 1, whatever row was created.
        /// </summary>
        public int GetLastUser()
        {
            SQLUtils su = new SQLUtils(this.domainService.GetConnStrForAfapter());
            su.InsertNewUser();
            return 1;
        }
        /// <summary>
        /// Maps each company row to a DTO, unchecked. With flag true, a "&lt;Select All&gt;" entry
        /// with ID -99 is put first, so consumers can tell it apart from real companies.
        /// </summary>
        public List<CompaniesDTO> GetDivisionsList(bool flag = false)
        {
            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).GetAllCompanies();
            List<CompaniesDTO> list = new List<CompaniesDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CompaniesDTO userDto = new CompaniesDTO();
                userDto.ID = Convert.ToInt32(dt.Rows[i]["companyId"].ToString());
                userDto.IsChecked = false;
                userDto.Name = dt.Rows[i]["companyName"].ToString();
                userDto.ShortName = dt.Rows[i]["companyShortName"].ToString();
                list.Add(userDto);
            }
            if (flag == true)
            {
                CompaniesDTO userDto1 = new CompaniesDTO();
                userDto1.ID = -99;
                userDto1.IsChecked = false;
                userDto1.Name = "<Select All>";
                userDto1.ShortName = "<Select All>";
                list.Insert(0, userDto1);
            }

            return list;
        }
        public List<DashMyLeadsDTO> PopulateLeadsDashList()
        {
            List<DashMyLeadsDTO> list = new List<DashMyLeadsDTO>();

            // Only leads assigned to the logged-in user are loaded.
            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).PopulateLeadsDashList(
                this.CurrentUserProfile.UserDetails.id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DashMyLeadsDTO item = new DashMyLeadsDTO();
                item.lead_id = Convert.ToInt32(dt.Rows[i]["lead_id"].ToString());
                item.company_name = dt.Rows[i]["companyname"].ToString();
                item.contact = dt.Rows[i]["contact"].ToString();
                string sdate = dt.Rows[i]["dateassigned"].ToString();
                // A blank dateassigned becomes null. Any other text must parse as a date, or
                // Convert.ToDateTime throws.
                if (sdate.Trim() == string.Empty)
                {
                    item.date_assigned = null;
                }
                else
                {
                    item.date_assigned = Convert.ToDateTime(sdate.Trim());
                }

                item.source_details = dt.Rows[i]["LeadSource"].ToString();
                item.category = dt.Rows[i]["category"].ToString();
                item.status = dt.Rows[i]["status"].ToString();
                item.source_details_gr = dt.Rows[i]["LeadSourceGR"].ToString();
                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Same mapping as the leads list, plus a stage label and the lead source.
        /// </summary>
        public List<DashMyClientDTO> PopulateClientDashList()
        {
            List<DashMyClientDTO> list = new List<DashMyClientDTO>();

            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).PopulateClientDashList(this.CurrentUserProfile.UserDetails.id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DashMyClientDTO item = new DashMyClientDTO();
                item.lead_id = Convert.ToInt32(dt.Rows[i]["lead_id"].ToString());
                item.company_name = dt.Rows[i]["companyname"].ToString();
                item.contact = dt.Rows[i]["contact"].ToString();
                string sdate = dt.Rows[i]["dateassigned"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.date_assigned = null;
                }
                else
                {
                    item.date_assigned = Convert.ToDateTime(sdate.Trim());
                }

                item.source_details = dt.Rows[i]["LeadSourceDetails"].ToString();
                item.category = dt.Rows[i]["category"].ToString();
                item.status = dt.Rows[i]["status"].ToString();
                sdate = dt.Rows[i]["stage"].ToString();
                // Trimmed and case-insensitive: "p" or " P " gives "Client", and every other
                // value, blank included, gives "Lead".
                if (sdate.Trim().ToUpper() == "P")
                {
                    item.stage = "Client";
                }
                else
                {
                    item.stage = "Lead";
                }

                item.source = dt.Rows[i]["LeadSource"].ToString();

                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Counts new clients by source for the logged user, from the first day of the previous
        /// month up to now. It returns null when the query yields no rows.
        /// </summary>
        public DashNewClientSum PopulateDashNewCliet()
        {
            DashNewClientSum item = null;
            DateTime lastMonth = DateTime.Now;
            DateTime m_lastMonth;
            // In January the month before is December of the previous year, which new
            // DateTime(year, 0, 1) could not express. In any other month the start is the 1st of
            // month − 1.
            if (lastMonth.Month != 1)
            {
                m_lastMonth = new DateTime(lastMonth.Year, lastMonth.Month - 1, 1);
            }
            else
            {
                m_lastMonth = new DateTime(lastMonth.Year - 1, 12, 1);
            }
            DateTime last = DateTime.Now;
            // In a custom format string, "/" is replaced by the current culture's date separator,
            // so the text passed to SQL depends on the machine's culture.
            string sfirstMonth = m_lastMonth.ToString("yyyy/MM/dd");
            string slastMonth = last.ToString("yyyy/MM/dd");
            string uId = this.CurrentUserProfile.UserDetails.id.ToString();
            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).NewCl22(sfirstMonth, slastMonth, uId);
            if (dt.Rows.Count > 0)
            {
                item = new DashNewClientSum();
                string s;
                s = dt.Rows[0]["CallIn"].ToString();
                // A blank count is treated as 0 rather than failing to parse.
                if (s.Trim() == string.Empty)
                {
                    item.CallIn = 0;
                }
                else
                {
                    item.CallIn = Convert.ToInt32(s.Trim());
                }

                s = dt.Rows[0]["SelfGenerated"].ToString();
                if (s.Trim() == string.Empty)
                {
                    item.SelfGenerated = 0;
                }
                else
                {
                    item.SelfGenerated = Convert.ToInt32(s.Trim());
                }

                s = dt.Rows[0]["Telemarketing"].ToString();
                if (s.Trim() == string.Empty)
                {
                    item.TeleNarketing = 0;
                }
                else
                {
                    item.TeleNarketing = Convert.ToInt32(s.Trim());
                }

                s = dt.Rows[0]["Other"].ToString();
                if (s.Trim() == string.Empty)
                {
                    item.Other = 0;
                }
                else
                {
                    item.Other = Convert.ToInt32(s.Trim());
                }

                return item;
            }

            return item;
        }
        public void RefrAnn()
        {
            if (this.m_ann != null)
            {
                ((DashAnnoun)this.m_ann).PopulateAnnoun();
            }
        }
        private void RefrDash(object sender, EventArgs e)
        {
            if (((DockingManager)sender).ActiveDocument == null)
            {
                return;
            }

            if (((DockingManager)sender).ActiveDocument.Title != "Startup")
            {
                return;
            }

            if (this.m_sales_dash_model != null)
            {
                this.m_sales_dash_model.PopulateData();
            }

            if (this.m_ann != null)
            {
                ((DashAnnoun)this.m_ann).PopulateAnnoun();
            }
        }

        public void ShowSelectedClient(int leadId, int stat)
        {
            this.Unity.ResolveFor<IClientListController>().ShowSelectedClient(leadId, -1, false, false);
        }

        public List<DashCallIn2> GetdashCallIn2()
        {
            List<DashCallIn2> list = new List<DashCallIn2>();
            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).PopulateDashCallIn2(this.CurrentUserProfile.UserDetails.id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DashCallIn2 item = new DashCallIn2();
                string sdate = dt.Rows[i]["dateassigned"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.date_assigned = null;
                }
                else
                {
                    item.date_assigned = Convert.ToDateTime(sdate.Trim());
                }

                item.lead_id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                sdate = dt.Rows[i]["datelogged"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.date_logged = null;
                }
                else
                {
                    item.date_logged = Convert.ToDateTime(sdate.Trim());
                }

                item.company_name = dt.Rows[i]["companyname"].ToString();
                item.city = dt.Rows[i]["city"].ToString();
                sdate = dt.Rows[i]["stage"].ToString();
                if (sdate.Trim().ToUpper() == "P")
                {
                    item.stage = "Client";
                }
                else
                {
                    item.stage = "Lead";
                }

                item.logby = dt.Rows[i]["loggedby"].ToString();
                item.source = dt.Rows[i]["display"].ToString();
                item.contact = dt.Rows[i]["contactname"].ToString();
                item.phone = dt.Rows[i]["phone1"].ToString();
                sdate = dt.Rows[i]["MeetDate"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.meeting_date = null;
                }
                else
                {
                    item.meeting_date = Convert.ToDateTime(sdate.Trim());
                }

                item.meeting_result = dt.Rows[i]["MeetResult"].ToString();
                item.notes = dt.Rows[i]["notes"].ToString();
                sdate = dt.Rows[i]["LastD"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.noted_d = null;
                }
                else
                {
                    item.noted_d = Convert.ToDateTime(sdate.Trim());
                }

                list.Add(item);
            }

            return list;
        }
        public List<DashQuotes> PopulateDashQoutes()
        {
            List<DashQuotes> list = new List<DashQuotes>();

            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).PopulateDashQoutes(this.CurrentUserProfile.UserDetails.id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DashQuotes item = new DashQuotes();
                if (dt.Rows[i]["active"].ToString() == string.Empty)
                {
                    item.active = "Y";
                }
                else
                {
                    item.active = "N";
                }
                item.add_terms = dt.Rows[i]["add_terms"].ToString();
                item.notes = dt.Rows[i]["notes"].ToString();
                item.stage_id = Convert.ToInt32(dt.Rows[i]["stage_id"].ToString());
                item.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                item.lead_id = Convert.ToInt32(dt.Rows[i]["lead_id"].ToString());
                string sdate = dt.Rows[i]["date_created"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.date_created = null;
                }
                else
                {
                    item.date_created = Convert.ToDateTime(sdate.Trim());
                }

                sdate = dt.Rows[i]["date_modified"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.date_modified = null;
                }
                else
                {
                    item.date_modified = Convert.ToDateTime(sdate.Trim());
                }

                item.quote_name = dt.Rows[i]["quote_name"].ToString();
                sdate = dt.Rows[i]["probability"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.probability = 0;
                }
                else
                {
                    item.probability = Convert.ToInt32(sdate.Trim());
                }

                sdate = dt.Rows[i]["presentation_date"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.presentation_date = null;
                }
                else
                {
                    item.presentation_date = Convert.ToDateTime(sdate.Trim());
                }

                sdate = dt.Rows[i]["closing_date"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.closing_date = null;
                }
                else
                {
                    item.closing_date = Convert.ToDateTime(sdate.Trim());
                }

                sdate = dt.Rows[i]["stage"].ToString();
                if (sdate.Trim().ToUpper() == "P")
                {
                    item.stage = "Client";
                }
                else
                {
                    item.stage = "Lead";
                }

                item.company_name = dt.Rows[i]["companyname"].ToString();
                sdate = dt.Rows[i]["SubT"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.SubT = 0;
                }
                else
                {
                    item.SubT = Convert.ToDecimal(sdate.Trim());
                }

                item.quote_stage = dt.Rows[i]["qstage"].ToString();
                sdate = dt.Rows[i]["dateassigned"].ToString();
                if (sdate.Trim() == string.Empty)
                {
                    item.date_assigned = null;
                }
                else
                {
                    item.date_assigned = Convert.ToDateTime(sdate.Trim());
                }

                list.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Builds one row per product group with three sums for the logged user: from the 1st of
        /// the previous month to now, year to date, and the same span one year earlier. A final
        /// "Total" row adds up the four group rows.
        /// </summary>
        public List<DashTotal> PopulateDashTotal()
        {
            List<DashTotal> list = new List<DashTotal>();

            DashTotal item = new DashTotal();

            DateTime lastMonth = DateTime.Now;
            DateTime m_lastMonth;
            if (lastMonth.Month != 1)
            {
                m_lastMonth = new DateTime(lastMonth.Year, lastMonth.Month - 1, 1);
            }
            else
            {
                m_lastMonth = new DateTime(lastMonth.Year - 1, 12, 1);
            }

            DateTime dtLast = lastMonth;

            string sfirstMonth = m_lastMonth.ToString("yyyy/MM/dd");
            string slastMonth = dtLast.ToString("yyyy/MM/dd");
            // Year to date runs from 1 January of the current year to now.
            DateTime dtFYFirst = new DateTime(lastMonth.Year, 1, 1);

            string sfirstMonthFY = dtFYFirst.ToString("yyyy/MM/dd");
            string slastMonthFY = dtLast.ToString("yyyy/MM/dd");

            DateTime dt_prev_YF = new DateTime(lastMonth.Year - 1, 1, 1);
            DateTime dtLast_prev_YF;
            // The earlier-year span ends on the same day and month last year. On 29 February the
            // previous year cannot be a leap year, so the else branch moves the end to 28
            // February.
            if (DateTime.IsLeapYear(lastMonth.Year - 1) == true)
            {
                dtLast_prev_YF = new DateTime(lastMonth.Year - 1, lastMonth.Month, lastMonth.Day);
            }
            else
            {
                int day_ = 0;
                if (lastMonth.Day == 29 && lastMonth.Month == 2)
                {
                    day_ = lastMonth.Day - 1;
                }
                else
                {
                    day_ = lastMonth.Day;
                }
                dtLast_prev_YF = new DateTime(lastMonth.Year - 1, lastMonth.Month, day_);
            }

            string sfirstMonth_prev = dt_prev_YF.ToString("yyyy/MM/dd");
            string slastMonth_prev = dtLast_prev_YF.ToString("yyyy/MM/dd");

            int uId = this.CurrentUserProfile.UserDetails.id;

            SQLUtils su = new SQLUtils(this.domainService.GetConnStrForAfapter());
            item.Name = "Magazines";
            // Each query must return at least one row with a numeric SubT, because only Rows[0] is
            // read and Convert.ToDecimal does the parsing.
            decimal m = Convert.ToDecimal(su.GetDashTotalMagazines(uId, sfirstMonth, slastMonth).Rows[0]["SubT"].ToString());
            item.CurrMonth = m;
            m = Convert.ToDecimal(su.GetDashTotalMagazines(uId, sfirstMonthFY, slastMonthFY).Rows[0]["SubT"].ToString());
            item.YTD = m;
            m = Convert.ToDecimal(su.GetDashTotalMagazines(uId, sfirstMonth_prev, slastMonth_prev).Rows[0]["SubT"].ToString());
            item.YTD_1 = m;
            list.Add(item);

            item = new DashTotal();
            item.Name = "PO & Solo";
            m = Convert.ToDecimal(su.GetDashInsertionPO(uId, sfirstMonth, slastMonth).Rows[0]["SubT"].ToString());
            item.CurrMonth = m;
            m = Convert.ToDecimal(su.GetDashInsertionPO(uId, sfirstMonthFY, slastMonthFY).Rows[0]["SubT"].ToString());
            item.YTD = m;
            m = Convert.ToDecimal(su.GetDashInsertionPO(uId, sfirstMonth_prev, slastMonth_prev).Rows[0]["SubT"].ToString());
            item.YTD_1 = m;
            list.Add(item);

            item = new DashTotal();
            item.Name = "Envelopes";
            // Envelopes combine two sources: insertions plus covers, summed separately for each of
            // the three periods.
            decimal m1 = 0;
            decimal m1_1 = Convert.ToDecimal(su.GetDashInsertion(uId, sfirstMonth, slastMonth).Rows[0]["SubT"].ToString());
            decimal m2_1 = Convert.ToDecimal(su.GetDashCovers(uId, sfirstMonth, slastMonth).Rows[0]["SubT"].ToString());

            m1 = m1_1 + m2_1;
            item.CurrMonth = m1;

            decimal m11 = 0;
            m1_1 = Convert.ToDecimal(su.GetDashInsertion(uId, sfirstMonthFY, slastMonthFY).Rows[0]["SubT"].ToString());
            m2_1 = Convert.ToDecimal(su.GetDashCovers(uId, sfirstMonthFY, slastMonthFY).Rows[0]["SubT"].ToString());
            m11 = m1_1 + m2_1;
            item.YTD = m11;

            decimal m21 = 0;
            m1_1 = Convert.ToDecimal(su.GetDashInsertion(uId, sfirstMonth_prev, slastMonth_prev).Rows[0]["SubT"].ToString());
            m2_1 = Convert.ToDecimal(su.GetDashCovers(uId, sfirstMonth_prev, slastMonth_prev).Rows[0]["SubT"].ToString());
            m21 = m1_1 + m2_1;

            item.YTD_1 = m21;
            list.Add(item);

            item = new DashTotal();
            item.Name = "Digital";
            m = Convert.ToDecimal(su.GetDashDigital(uId, sfirstMonth, slastMonth).Rows[0]["SubT"].ToString());
            item.CurrMonth = m;
            m = Convert.ToDecimal(su.GetDashDigital(uId, sfirstMonthFY, slastMonthFY).Rows[0]["SubT"].ToString());
            item.YTD = m;
            m = Convert.ToDecimal(su.GetDashDigital(uId, sfirstMonth_prev, slastMonth_prev).Rows[0]["SubT"].ToString());
            item.YTD_1 = m;
            list.Add(item);

            decimal TotalCM = 0;
            decimal Total_YTD = 0;
            decimal Total_YTD_1 = 0;
            // Runs before the Total row is appended, so the total covers only the four group rows.
            foreach (DashTotal itm in list)
            {
                TotalCM = TotalCM + itm.CurrMonth;
                Total_YTD = Total_YTD + itm.YTD;
                Total_YTD_1 = Total_YTD_1 + itm.YTD_1;
            }
            DashTotal total = new DashTotal()
            {
                Name = "Total",
                CurrMonth = TotalCM,
                YTD = Total_YTD,
                YTD_1 = Total_YTD_1,
            };

            list.Add(total);

            return list;
        }
        /// <summary>
        /// Lead and high-priority lead counts come from SQL. Quotes is the sum of SubT across q_l,
        /// and Cliets is the sum of CurrMonth across every entry in t_l, exactly as passed in.
        /// </summary>
        public DashPipe PopulateDashPipe(List<DashQuotes> q_l, List<DashTotal> t_l)
        {
            DashPipe item = new DashPipe();

            SQLUtils tp = new SQLUtils(this.domainService.GetConnStrForAfapter());
            int CC_1_c_1 = tp.GetPipeLeads(this.CurrentUserProfile.UserDetails.id);
            int CC_1_c_1_HP = tp.GetPipeHPLeads(this.CurrentUserProfile.UserDetails.id);

            decimal CC_1_c_2 = 0;
            for (int i = 0; i < q_l.Count; i++)
            {
                CC_1_c_2 = CC_1_c_2 + q_l[i].SubT;
            }

            decimal CC_2_c = 0;
            for (int i = 0; i < t_l.Count; i++)
            {
                CC_2_c = CC_2_c + t_l[i].CurrMonth;
            }

            item.Leads = CC_1_c_1;
            item.LeadsHP = CC_1_c_1_HP;
            item.Quotes = CC_1_c_2;
            item.Cliets = CC_2_c;
            return item;
        }
        /// <summary>
        /// Returns the same global value 4 that OnLogin uses as the password's maximum age in days.
        /// </summary>
        public int GetPasswordDays()
        {
            SQLUtils tp = new SQLUtils(this.domainService.GetConnStrForAfapter());
            return tp.GetGlobalValue(4);
        }

        /// <summary>
        /// These quote methods resolve the client-list controller on each call and pass their
        /// arguments and results through unchanged.
        /// </summary>
        public List<QuoutesHeader> GetHeadersForQuotes(int client_id, int user_id)
        {
            IClientListController clientListController = this.Unity.ResolveFor<IClientListController>();
            return clientListController.GetHeadersForQuotes(client_id, user_id);
        }
        public List<QuotesDetails> GetQuotesDetailsByQuote(int quoute_id, string selected_product, string selected_pr_details)
        {
            IClientListController clientListController = this.Unity.ResolveFor<IClientListController>();
            return clientListController.GetQuotesDetailsByQuote(quoute_id, selected_product, selected_pr_details);
        }
        public bool ShowEditQuotesDlg(int quote_id, int user_id, QuoutesHeader h_item, List<QuotesDetails> quoteDetailsList, bool restrict_user)
        {
            IClientListController clientListController = this.Unity.ResolveFor<IClientListController>();
            return clientListController.ShowEditQuotesDlg(quote_id, user_id, h_item, quoteDetailsList, restrict_user);
        }
        /// <summary>
        /// Kept only in memory on JiraLogin; nothing is persisted here.
        /// </summary>
        public void SaveJiraLoginData(string user_name, string password)
        {
            JiraLogin.UserName = user_name;
            JiraLogin.Password = password;
        }
        /// <summary>
        /// Writes GridViewsData, which OnLogin loaded, to GridViewsData.xml in the user's temp
        /// folder. Before a login it is null and nothing is written.
        /// </summary>
        public void SaveViewsGridData()
        {
            string strTempDir = System.IO.Path.GetTempPath();
            if (this.GridViewsData != null)
            {
                this.GridViewsData.Save(strTempDir + "\\GridViewsData.xml");
            }
        }
        public XmlDocument GridViewsData { get; set; }
        public JiraDTOLogin JiraLogin { get; set; }
        /// <summary>
        /// Same shape as GetDivisionsList: rows map to unchecked DTOs, and flag true prepends a
        /// "&lt;Select All&gt;" entry with ID -99.
        /// </summary>
        public List<MDIDTO> GetMDIList(bool flag)
        {
            SQLUtils su = new SQLUtils(this.domainService.GetConnStrForAfapter());
            List<MDIDTO> list = new List<MDIDTO>();
            DataTable dt = su.GetMDIList();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MDIDTO userDto = new MDIDTO();
                userDto.ID = Convert.ToInt32(dt.Rows[i]["itemValue"].ToString());
                userDto.Name = dt.Rows[i]["itemDescription"].ToString();
                userDto.IsChecked = false;
                list.Add(userDto);
            }
            if (flag == true)
            {
                MDIDTO userDto1 = new MDIDTO();
                userDto1.ID = -99;
                userDto1.Name = "<Select All>";
                userDto1.IsChecked = false;
                list.Insert(0, userDto1);
            }

            return list;
        }
        /// <summary>
        /// Passes all filters through to SQL and maps each row. Blank login dates, desktop or
        /// mobile, become null instead of failing to parse.
        /// </summary>
        public List<UsersDTO> GetusersManagementData(bool active_only, string mdis, string filter, bool donot, bool fronly, string div_filter)
        {
            DataTable dt = new SQLUtils(this.domainService.GetConnStrForAfapter()).GetUsersManagementData(active_only, mdis, filter, donot, fronly, div_filter);
            List<UsersDTO> list = new List<UsersDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                UsersDTO userDto = new UsersDTO();
                userDto.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                userDto.Div = dt.Rows[i]["user_division"].ToString();
                userDto.FullName = dt.Rows[i]["FullName"].ToString();
                userDto.ShortName = dt.Rows[i]["ShortName"].ToString();
                userDto.Phone = dt.Rows[i]["phone1"].ToString();
                userDto.CellPhone = dt.Rows[i]["cellphone"].ToString();
                userDto.Email = dt.Rows[i]["email"].ToString();
                userDto.Active = dt.Rows[i]["active"].ToString();
                userDto.MDI = dt.Rows[i]["itemDescription"].ToString();
                string s = dt.Rows[i]["lastLogDate"].ToString();
                if (s.Trim() == string.Empty)
                {
                    userDto.LastLog = null;
                }
                else
                {
                    userDto.LastLog = Convert.ToDateTime(s.Trim());
                }

                s = dt.Rows[i]["lastLogDateMobile"].ToString();
                if (s.Trim() == string.Empty)
                {
                    userDto.LastLogDateMobile = null;
                }
                else
                {
                    userDto.LastLogDateMobile = Convert.ToDateTime(s.Trim());
                }

                list.Add(userDto);
            }

            return list;
        }
        public UsersDetailsDTO GetUserDetail(int id)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).GetUserDetail(id);
        }
        public List<SpecOperationsDTO> GetSpecOpersManagement()
        {
            SQLUtils su = new SQLUtils(this.domainService.GetConnStrForAfapter());
            List<SpecOperationsDTO> list = new List<SpecOperationsDTO>();
            DataTable dt = su.GetSpecOperTable();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SpecOperationsDTO userDto = new SpecOperationsDTO();
                userDto.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                userDto.Name = dt.Rows[i]["operation"].ToString();
                userDto.IsChecked = false;
                list.Add(userDto);
            }

            return list;
        }
        public void UpdateUsermanagementData(user usr)
        {
            new SQLUtils(this.domainService.GetConnStrForAfapter()).UpdateUsermanagementData(usr);
        }
        /// <summary>
        /// Works only while m_user_management_new is set. That field stays set after its window
        /// closes and is replaced by the next ShowUserManagementNew.
        /// </summary>
        public void AutoScrollUsers(UsersDTO item)
        {
            if (this.m_user_management_new != null)
            {
                this.m_user_management_new.AutoScroll(item);
            }
        }
        /// <summary>
        /// The settings methods in this group open a new SQLUtils and return its result unchanged.
        /// </summary>
        public List<JiraDrop> RetriveJiraSettingOfPublication(string url, string userName, string password)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).RetriveJiraSettingOfDESUsers(url, userName, password);
        }
        public int UpdateJiraSettingOfPublication(List<JiraDrop> listOfJiras)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).UpdateJiraSettingOfPublication(listOfJiras);
        }
        public List<JiraUser> RetriveUserJiraSetting(string url, string userName, string password)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).RetriveJiraSettingOfUser(url, userName, password);
        }
        public int UpdateJiraSettingOfUser(List<JiraUser> listOfJiraUsers)
        {
            return new SQLUtils(this.domainService.GetConnStrForAfapter()).UpdateJiraSettingOfUser(listOfJiraUsers);
        }

        /// <summary>
        /// Null until the first successful OnLogin. Most dashboard and management methods
        /// dereference it, so they must not run before login.
        /// </summary>
        public UserProfile CurrentUserProfile
        {
            get
            {
                return this.currentUserProfile;
            }
            set
            {
                this.currentUserProfile = value;
            }
        }

        /// <summary>
        /// Gets or sets the current user id.
        /// </summary>
        /// <value>
        /// The current user id.
        /// </value>
        public int CurrentUserId { get; set; }

        /// <summary>
        /// Reports the same flag that OnLogin copied into both user profiles.
        /// </summary>
        public bool IsWEBInProd()
        {
            return SOWEBInProd;
        }

        /// <summary>
        /// Gets or sets the class list velnozo.
        /// </summary>
        /// <value>
        /// The class list velnozo.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_classListVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the class list drm.
        /// </summary>
        /// <value>
        /// The class list drm.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_classListDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the issues list velnozo.
        /// </summary>
        /// <value>
        /// The issues list velnozo.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_issuesListVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the issues list drm.
        /// </summary>
        /// <value>
        /// The issues list drm.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_issuesListDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax codes velnozo.
        /// </summary>
        /// <value>
        /// The tax codes velnozo.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_taxCodesVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax codes drm.
        /// </summary>
        /// <value>
        /// The tax codes drm.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_taxCodesDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the accounts velnozo.
        /// </summary>
        /// <value>
        /// The accounts velnozo.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_accountsVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the accounts drm.
        /// </summary>
        /// <value>
        /// The accounts drm.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_accountsDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the templates VELNOZO.
        /// </summary>
        /// <value>
        /// The templates VELNOZO.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_templatesVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the templates DRM.
        /// </summary>
        /// <value>
        /// The templates DRM.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_templatesDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the terms VELNOZO.
        /// </summary>
        /// <value>
        /// The terms VELNOZO.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_termsVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the terms DRM.
        /// </summary>
        /// <value>
        /// The terms DRM.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_termsDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the reps VELNOZO.
        /// </summary>
        /// <value>
        /// The reps VELNOZO.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_repsVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the reps DRM.
        /// </summary>
        /// <value>
        /// The reps DRM.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_repsDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the currency VELNOZO.
        /// </summary>
        /// <value>
        /// The currency VELNOZO.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_currencyVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the currency DRM.
        /// </summary>
        /// <value>
        /// The currency DRM.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_currencyDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the payment method VELNOZO.
        /// </summary>
        /// <value>
        /// The payment method VELNOZO.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_PaymentMethodVELNOZO
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the payment method DRM.
        /// </summary>
        /// <value>
        /// The payment method DRM.
        /// </value>
        public List<ExpQBInvoicesOrdersLinesIssue> m_PaymentMethodDRM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the qb data const VELNOZO.
        /// </summary>
        /// <value>
        /// The qb data const VELNOZO.
        /// </value>
        public QBDRMGConstandData QBDRMGConstData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the qb data const DRM.
        /// </summary>
        /// <value>
        /// The qb data const DRM.
        /// </value>
        public QBDRMConstandData QBDRMConstData
        {
            get;
            set;
        }
    }
}
