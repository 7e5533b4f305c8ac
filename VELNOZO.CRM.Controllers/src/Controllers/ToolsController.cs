/*
 * Runs the tools menu of a desktop CRM. It listens for MVVM Light messenger messages, opens the
 * matching modal dialog or docked document, and serves the view models it creates with data read
 * from and written to the database. Most dialog view models get this controller in their
 * constructor and call back into its public methods. Those methods mostly build a fresh SQLUtils
 * from the adapter connection string, run one query or command, and map DataTable rows into DTO
 * lists. Instance fields hold the most recently opened dialog of each kind, so the Close, Refresh
 * and AutoScroll calls act on that instance, and several of them assume it was shown first. Docked
 * area, category, message and page request documents are reused by title and filled
 * asynchronously, with the results applied on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Model;
using VELNOZO.CRM.Service.Contracts;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Common;
using Spaxsys.Controls;
using System.Windows;
using System.ComponentModel;
using System.Data;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Windows.Controls;
using AvalonDock;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    /// Holds no static state. Each dialog or docked document it opens stays referenced in an
    /// instance field until the next opening of the same kind replaces it.
    /// </summary>
    public class ToolsController : ControllerBase, IToolsController
    {

        #region Private members…

        /// <summary>
        /// Created on the first area document and reused for later ones. Its Title identifies an
        /// open area document in DocumentsList, and Dispose releases it.
        /// </summary>
        private AreaViewModel areaViewModel;
        private IClientListController clientListController;
        /// <summary>
        /// Runs the arc calculation off the UI thread. Each MakeArc message replaces it with a new
        /// worker.
        /// </summary>
        BackgroundWorker m_worker;
        UserProfileDlg m_user_profile_dlg;
        UserProfileModel m_user_profile_model;
        private CategoryViewModel categoryViewModel;
        private MessageViewModel messageViewModel;
        private PageRequestViewModel pageRequestViewModel;
        /// <summary>
        /// The release setup view model, view and window live together. They are created on the
        /// first ShowReleaseSetupDialog message, reshown while non-null, and all cleared by
        /// ReleaseSetupWindowClosed.
        /// </summary>
        private ReleaseSetupViewModel releaseSetupViewModel;
        private ReleaseSetupView releaseSetupView;
        private DialogWindow releaseSetupWindow;
        /// <summary>
        /// Resolved once in the constructor. It supplies the adapter, commission and QB connection
        /// strings used here, as well as the entity-level reads and writes.
        /// </summary>
        private readonly IDomainModelService domainModelService;
        IProfileController profileController;
        PresetCategModel m_preset_categ_model;
        PresetCompniesModel m_preset_companies;

        PresetCompaniesDlg m_preset_companies_dlg;
        PresetDlgCateg m_preset_dlg_categ;
        ChangeCurrYearDlg curr_year_dlg;
        ChangeCurrYearModel curr_year_model;
        GenerateCoverDocketsView m_gen_cover_docket_view;
        /// <summary>
        /// GenerateCoverDockets appends each new docket to this model's docketsList_new, so the
        /// cover docket dialog must already be open when docket generation runs.
        /// </summary>
        GenerateCoverDocketModel m_gen_cover_docket_model;
        EnvelopeReleaseScheduleModel m_env_schedule_model;
        Envelope_Release_Schedule_Dlg m_env_release_scgedule_dlg;
        MagDateEditor m_mag_date_editor;
        MagReleaseEditor m_mag_release_editor;

        MagDateEditorModel m_mag_date_editor_model;
        MagReleaseEditorModel m_mag_release_editor_model;
        MagStatusEditor m_mag_status_editor;
        MagStatusEditorModel m_mag_status_editor_model;
        ToolsLSView m_tools_ls_view;
        /// <summary>
        /// SaveLeadSource pushes inserted and updated rows into this model, so it only works after
        /// ShowToolsLS has run.
        /// </summary>
        ToolsLSModel m_tools_ls_model;
        ToolsCatView m_tools_cat_view;
        ToolsCatModel m_tools_cat_model;
        ReassignWindowModel m_reassign_window_model;
        /// <summary>
        /// Read by GetSelectedReassignItems. It stays null until the first ReassignWindow message
        /// arrives.
        /// </summary>
        ReassignWindow m_reassign_window;
        PromotionCodeSetup m_promocode_window;
        PromotionCodeSetupViewModel m_promocode_viewmodel;
        ReassignHistoryWindow m_reassign_history_window;
        ReassignHistoryWindowModel m_reassign_history_window_model;
        AddEditLeadSourceDlgModel m_add_edit_leadsource_dlg_model;
        AddEditLeadSourceDlg m_add_edit_leadsource_dlg;
        AssignZonesToRepViewModel m_assign_zone_to_rep_dlg_model;
        AssignZonesToRep m_assign_zone_to_rep_dlg;
        QBErrModel m_qb_err_model;
        QBErrView m_qb_err_view;
        ReassignCoords m_reasiign_coord_view;
        ReassignCoordsModel m_reassign_coords_model;
        string m_new_password;
        int m_button_change_password_code;
     

        /// <summary>
        /// Resolves the domain, profile and client list services from the Unity container, then
        /// subscribes to messenger messages, so the controller reacts to menu messages as soon as
        /// it is built.
        /// </summary>
        public ToolsController()            
        {
            domainModelService = Unity.ResolveFor<IDomainModelService>();
            profileController = Unity.ResolveFor<IProfileController>();
            clientListController = Unity.ResolveFor<IClientListController>();            
            RegisterMessages();
        }
        #region Viewmodel related code

        private void RegisterMessages()
        {
            // Two message enums feed two handlers. Messages drives the docked documents and
            // release setup; ExtraMessages drives the modal tool dialogs.
            Messenger.Default.Register<Messages>(this, Messagehandler);
            Messenger.Default.Register<ExtraMessages>(this, MessageHandlerExtra);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a single-quoted SQL literal; for
        /// example O'Neil becomes O''Neil. Null passes through as null, which string concatenation
        /// then turns into an empty literal between the quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds a new status editor model and window on each call and blocks in ShowDialog until
        /// the window closes. The fields keep the instance so CloseMagStatusEditor and the
        /// select-all helpers can reach it.
        /// </summary>
        private void ShowMagStatusEditor()
        {
            m_mag_status_editor_model = new MagStatusEditorModel(this);
            m_mag_status_editor = new MagStatusEditor
            {
                Owner = m_mag_status_editor_model.MainWindow,
                DataContext = m_mag_status_editor_model
            };
            m_mag_status_editor.ShowDialog();
        }
        /// <summary>
        /// Opens the magazine release editor and keeps it in m_mag_release_editor for
        /// CloseMagReleaseEditor. The MagazineSchedule message routes here.
        /// </summary>
        private void ShowMagDateEditor()
        {
            m_mag_release_editor_model = new MagReleaseEditorModel(this);
            m_mag_release_editor = new MagReleaseEditor
            {
                Owner = m_mag_release_editor_model.MainWindow,
                DataContext = m_mag_release_editor_model
            };
            m_mag_release_editor.ShowDialog();
        }

        /// <summary>
        /// Like most data methods in this controller, it builds a new SQLUtils from the adapter
        /// connection string for this one call instead of keeping a helper alive between calls.
        /// </summary>
        public bool isActiveSalesHeader(int lead_id, int rep_id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.isActiveSalesHeader(lead_id, rep_id);
        }

        /// <summary>
        /// Maps a sales header id to its lead id through SQLUtils; the lookup and any missing-row
        /// handling live there.
        /// </summary>
        public int GetLeadIDBySHID(int id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetLeadIDBySHID(id);
        }

        /// <summary>
        /// Sends the command text exactly as given. No escaping is applied here, so any literal
        /// values must already be quoted by the caller.
        /// </summary>
        public void execSql(string comm_str)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.executeSql(comm_str);
        }
        /// <summary>
        /// Returns the stage text SQLUtils reports for the lead, unchanged.
        /// </summary>
        public string GetStageByLeadID(int lead_id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetStageByLeadID(lead_id);
        }
        /// <summary>
        /// Returns whatever table SQLUtils.querySqlToTable produces for the query text, without
        /// remapping columns.
        /// </summary>
        public DataTable querySqlToTable(string comm_str)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.querySqlToTable(comm_str);
        }
        /// <summary>
        /// Builds the rep picker list: a blank entry first, then one entry per user row ordered by
        /// first name. When IsFR is true, the query is limited to users of division DIV; otherwise
        /// every user with mdiversion 1 is listed.
        /// </summary>
        public List<ComboBoxRepsPairs> getRepsByDIV(bool IsFR, string DIV, int MDI, int LoggedID)
        {
            List<ComboBoxRepsPairs> res = new List<ComboBoxRepsPairs>();

            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            string comm_str = "";
            if (!IsFR)
            {
                comm_str = "select id, (fname + ' ' + lname) as FullName, supervisorID as Super from users where mdiversion = 1  order by fname";
            }
            else
            {
                
                // DIV goes through EscapeSql before it is placed inside the quoted literal.
                comm_str = "select id, (fname + ' ' + lname) as FullName, supervisorID as Super from users where mdiversion = 1 and user_division = '" + EscapeSql(DIV) + "'  order by fname";
            }
            
            
            DataTable dt = utils.querySqlToTable(comm_str);

            
            

            // The first entry is the empty choice, with -999 in both the id and supervisor slots,
            // so it never matches a real user.
            res.Add(new ComboBoxRepsPairs("", -999, -999));

            
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string LName = dt.Rows[i]["FullName"].ToString();
                // This is a direct cast, so the id column must come back as a boxed int rather
                // than another numeric type.
                int LValue = (int)dt.Rows[i]["id"];
                string lsuper = dt.Rows[i]["Super"].ToString();
                int ss = -999;
                // A blank supervisor column maps to -999. Any other text is trimmed and must parse
                // as an integer, so " 17 " becomes 17, while non-numeric text makes
                // Convert.ToInt32 throw.
                if (lsuper.Trim() == string.Empty)
                {
                    ss = -999;
                }
                else
                {
                    ss = Convert.ToInt32(lsuper.Trim());
                }
                res.Add(new ComboBoxRepsPairs(LName, LValue, ss));    
            }
            

            // For MDI 4, the list narrows to reps whose supervisor is LoggedID, with a fresh blank
            // entry in front. Example: reps A (supervisor 5) and B (supervisor 9) with LoggedID 5
            // give [blank, A]. If no rep has that supervisor, the full list is returned unchanged.
            if (MDI == 4)
            {
                List<ComboBoxRepsPairs> s = res.Where(p => p.m_super_id == LoggedID).ToList();
                if (s.Count > 0)
                {
                    ComboBoxRepsPairs q = new ComboBoxRepsPairs("", -999, -999);
                    s.Insert(0, q);
                    res = s;
                }

            }
            return res;
        }

        /// <summary>
        /// Returns the rows selected in the reassign window's grid, or null if no reassign window
        /// has been opened yet.
        /// </summary>
        public List<ReassignItem> GetSelectedReassignItems()
        {
            if (m_reassign_window == null)
            {
                return null;
            }
            return m_reassign_window.GetSelectedDataGrid();
        }
        /// <summary>
        /// Dispatches each tool-menu message to its dialog. Every branch runs on the caller's
        /// thread and most block in ShowDialog; only MakeArc hands its work to a BackgroundWorker.
        /// </summary>
        private void MessageHandlerExtra(ExtraMessages message)
        {
            switch (message)
            {
                case ExtraMessages.CommissionRate:
                    {
                        // The commission rate dialog works directly against the database through
                        // the adapter connection string it is given before Execute.
                        CommissionRateDlg dlg = new CommissionRateDlg();
                
                        string connStr = domainModelService.GetConnStrForAfapter();
                        dlg.SetConnStrForAdapter(connStr);
                        dlg.Execute();
                    }
                    break;
                case ExtraMessages.ReassignWindow:
                    {
                        // A new model and window are built per message. m_reassign_window keeps
                        // the latest one so GetSelectedReassignItems can read its selection.
                        m_reassign_window_model = new ReassignWindowModel(this);
                        m_reassign_window = new ReassignWindow
                        {
                            Owner = m_reassign_window_model.MainWindow,
                            DataContext = m_reassign_window_model
                        };
                        m_reassign_window.ShowDialog();
                    }
                    break;
                case ExtraMessages.ClientChangePsw:
                    {
                        // The stored password is handed to the dialog, which returns the
                        // replacement in NewPsw.
                        UserProfile upr = GetCurrentUserProfile();
                        string curr_psw = upr.UserDetails.password;

                        ChangePasswordDlg0 dlg = new ChangePasswordDlg0();
                        dlg.Execute(curr_psw, "", false);

                        // A button code of 0 ends handling with no update. Any other code stores
                        // the new password, stamps today as its creation date and persists the
                        // user through the profile controller.
                        if (dlg.ButtonCode == 0)
                        {
                            return;
                        }
                        upr.UserDetails.password = dlg.NewPsw;
                        upr.UserDetails.DatePswCreated = DateTime.Today;
                        profileController.UpdateUser(upr.UserDetails);
                    }
                    break;
                case ExtraMessages.SHRPresets:
                    {
                        ShowPresetDlgCateg();
                    }
                    break;
                    case ExtraMessages.CompPresets:
                    {
                        ShowPresetDlgComp();
                    }
                    break;
                case ExtraMessages.CurrYear:
                    {

                        ShowCurrYearDialog();



                    }
                    break;
                case ExtraMessages.EnvSchedule:
                    {
                        ShowEnvSchedule();
                    }
                    break;
                case ExtraMessages.UserBudget:
                    {
                        ShowUserBudget();
                    }
                    break;
                case ExtraMessages.UserProfile:
                    {
                        ShowUserProfile();
                    }
                    break;
                case ExtraMessages.MagStatusesEditor:
                    {
                        ShowMagStatusEditor();
                    }
                    break;
                    case ExtraMessages.Announcements:
                    {
                        ShowAnnouncments();
                    }
                    break;
                case ExtraMessages.EditAnnouncements:
                    {
                        // ShowEditAnnouncments returns the view's ButtonKey, and only a key of 1
                        // triggers the announcement refresh on the profile controller.
                        if (ShowEditAnnouncments() == 1)
                        {
                            profileController.RefrAnn();
                        }
                        
                    }
                    break;
                case ExtraMessages.Reassign:
                    {
                        ShowReassignCoords();
                    }
                    break;
                case ExtraMessages.LeadSources:
                    {
                        ShowToolsLS();
                    }
                    break;
                case ExtraMessages.Categories:
                    {
                        ShowToolsCat();
                    }
                    break;
                case ExtraMessages.AssignZoneToRep:
                    {
                        m_assign_zone_to_rep_dlg_model = new AssignZonesToRepViewModel(this);
                        m_assign_zone_to_rep_dlg = new AssignZonesToRep
                        {
                            Owner = m_assign_zone_to_rep_dlg_model.MainWindow,
                            DataContext = m_assign_zone_to_rep_dlg_model
                        };

                        m_assign_zone_to_rep_dlg.ShowDialog();
                    }
                    break;
                case ExtraMessages.MakeArc:
                    {
                        // Each MakeArc message creates a new worker. DoWork runs MakeArc on a
                        // thread-pool thread so the UI stays responsive. The empty string argument
                        // is not read by the handler.
                        m_worker = new BackgroundWorker();
                        m_worker.DoWork += worker_DoWork;
                        m_worker.RunWorkerAsync(@"");
                    }
                    break;
                case ExtraMessages.QBTracking:
                    {
                        ShowQBTracking();
                    }
                    break;
                case ExtraMessages.PromotionSetup:
                    {
                        ShowPromotionSetup();
                    }
                    break;
                case ExtraMessages.MagazineSchedule:
                    {
                        ShowMagDateEditor();
                    }
                    break;
                case ExtraMessages.buildCoverDockets:
                    {
                        ShowGenCoverDockets();
                    }
                    break;
            }
        }

        private void PrepareMakeArc()
        {
        }

        /// <summary>
        /// Worker entry point. It runs off the UI thread, so the work it calls must not touch WPF
        /// objects.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            MakeArc();
        }

        /// <summary>
        /// Delegates the whole calculation to SQLUtils.CalculateArc against the adapter database;
        /// nothing is returned or reported back to the UI.
        /// </summary>
        private void MakeArc()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.CalculateArc();
        }


        /// <summary>
        /// Opens the QB error view with a new QBErrModel. FillQBErr, UpdateQBStatus and CloseQBErr
        /// are the controller calls that act on this view's data and window.
        /// </summary>
        private void ShowQBTracking()
        {
            m_qb_err_model = new QBErrModel(this);
            m_qb_err_view = new QBErrView
            {
                Owner = m_qb_err_model.MainWindow,
                DataContext = m_qb_err_model
            };
            m_qb_err_view.ShowDialog();
        }

        /// <summary>
        /// Opens the category tools view and keeps the instance so CategRefresh1, CategRefresh2,
        /// CategAutoScroll, CategAutoScroll2 and CloseToolsCatView reach it.
        /// </summary>
        private void ShowToolsCat()
        {
            m_tools_cat_model = new ToolsCatModel(this);
            m_tools_cat_view = new ToolsCatView
            {
                Owner = m_tools_cat_model.MainWindow,
                DataContext = m_tools_cat_model
            };
            m_tools_cat_view.ShowDialog();
        }

        /// <summary>
        /// Opens the lead source tools view and stores both view and model. SaveLeadSource and the
        /// LS scroll and refresh calls depend on these two fields.
        /// </summary>
        private void ShowToolsLS()
        {
            m_tools_ls_model = new ToolsLSModel(this);
            m_tools_ls_view = new ToolsLSView
            {
                Owner = m_tools_ls_model.MainWindow,
                DataContext = m_tools_ls_model
            };
            m_tools_ls_view.ShowDialog();
        }

        /// <summary>
        /// Forwards to the open lead source view. The field is used without a null check, so the LS
        /// scroll and refresh calls are only valid after ShowToolsLS.
        /// </summary>
        public void LSAutoScroll(ParentToolsDataDTO item)
        {
            m_tools_ls_view.AutoScroll(item);
        }
        public void LSAutoScroll2(ChildToolsDataDTO item)
        {
            m_tools_ls_view.AutoScroll2(item);
        }
        public void LSRefresh1()
        {
            m_tools_ls_view.Refresh1();
        }
        public void LSRefresh2()
        {
            m_tools_ls_view.Refresh2();
        }

        /// <summary>
        /// Forwards to the open category view. Like the other Categ calls, it needs ShowToolsCat to
        /// have run, since the field is used without a null check.
        /// </summary>
        public void CategAutoScroll(ParentToolsDataDTO item)
        {
            m_tools_cat_view.AutoScroll(item);
        }
        public void CategRefresh1()
        {
            m_tools_cat_view.Refresh1();
        }
        public void CategRefresh2()
        {
            m_tools_cat_view.Refresh2();
        }
        public void CategAutoScroll2(ChildToolsDataDTO item)
        {
            m_tools_cat_view.AutoScroll2(item);
        }

        /// <summary>
        /// Maps category group rows to parent DTOs with Status "C" and InternalID equal to ID.
        /// UpdateCatData later matches children to parents by these internal ids.
        /// </summary>
        public List<ParentToolsDataDTO> GetCatGroupsAll()
        {
            List<ParentToolsDataDTO> l = new List<ParentToolsDataDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetCatGroupsAll();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ParentToolsDataDTO p = new ParentToolsDataDTO();
                p.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                p.Name = dt.Rows[i]["display"].ToString().Trim();
                p.Active = dt.Rows[i]["Active"].ToString();
                p.Status = "C";
                p.InternalID = p.ID;
                l.Add(p);
            }
            return l;
        }

        /// <summary>
        /// Same mapping as GetCatGroupsAll, over the lead source list: trimmed display text, Status
        /// "C" and InternalID copied from ID.
        /// </summary>
        public List<ParentToolsDataDTO> GetAllLS()
        {
            List<ParentToolsDataDTO> l = new List<ParentToolsDataDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetAllLeadSourcesList();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ParentToolsDataDTO p = new ParentToolsDataDTO();
                p.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                p.Name = dt.Rows[i]["display"].ToString().Trim();
                p.Active = dt.Rows[i]["Active"].ToString();
                p.Status = "C";
                p.InternalID = p.ID;
                l.Add(p);

            }
            return l;
        }

        /// <summary>
        /// Pass-through lookups keyed by sales header id; each opens its own SQLUtils on the
        /// adapter connection.
        /// </summary>
        public int GetCategIDBySHID(int id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetCategIDBySHID(id);
        }
        public string GetIndustryCategIDBySHID(int id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetIndustryCategIDBySHID(id);
        }
        public void UpdateClientStatusInContDetail1(string lead_id, int num)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateClientStatusInContDetail1(lead_id, num);
        }
        /// <summary>
        /// Opens the add/edit dialog for one row of tableName. The operation name, ids, display
        /// text and active flag travel to the model, which saves through SaveLeadSource.
        /// </summary>
        public void ShowAddEditLeadSourceDlg(string tableName, string opName, int id, int parent_id, string display, string selectedActive)
        {
            m_add_edit_leadsource_dlg_model = new AddEditLeadSourceDlgModel(this , tableName, opName, id, parent_id, display, selectedActive);
            m_add_edit_leadsource_dlg = new AddEditLeadSourceDlg
            {
                Owner = m_add_edit_leadsource_dlg_model.MainWindow,
                DataContext = m_add_edit_leadsource_dlg_model
            };
            m_add_edit_leadsource_dlg.ShowDialog();
        }

        /// <summary>
        /// Does nothing when no add/edit dialog has been opened.
        /// </summary>
        public void CloseAddEditLeadSource()
        {
            if (m_add_edit_leadsource_dlg != null)
            {
                m_add_edit_leadsource_dlg.Close();
            }
        }
        /// <summary>
        /// Writes one lead source row and mirrors it in the open lead source model. Id 0 means
        /// insert; any other Id updates that row. The callinsource table holds detail rows: it
        /// carries source_id on insert and is keyed by callin_id on update, while other tables are
        /// keyed by id.
        /// </summary>
        public void SaveLeadSource(string tableName, int Id, int ParentId, string Display, string SelectedActive)
        {
            string csql = "";
            // Unlike the other data methods, this one takes its connection string from
            // Config.getSqlConnectionString rather than from the domain service.
            SQLUtils utils = new SQLUtils(Config.getSqlConnectionString(null));
            if (Id == 0)
            {
                if (tableName == "callinsource")
                {
                    // Text values go through EscapeSql, while ParentId and Id are integers
                    // appended directly. The trailing SELECT SCOPE_IDENTITY() makes the batch
                    // return the new row's identity.
                    csql = "insert into " + tableName + "(display,active,source_id) values('" + EscapeSql(Display) + "','" + EscapeSql(SelectedActive) + "'," + ParentId.ToString() + ");select SCOPE_IDENTITY()";
                }
                else
                {
                    csql = "insert into " + tableName + "(display,active) values('" + EscapeSql(Display) + "','" + EscapeSql(SelectedActive) + "');select SCOPE_IDENTITY()";
                }
                
            }
            else
            {
                if (tableName == "callinsource")
                {
                    csql = "update " + tableName + " set display='" + EscapeSql(Display) + "',active='" + EscapeSql(SelectedActive) + "' where callin_id=" + Id.ToString();
                }
                else
                {
                    csql = "update " + tableName + " set display='" + EscapeSql(Display) + "',active='" + EscapeSql(SelectedActive) + "' where id=" + Id.ToString();
                }
                
            }
            if (csql != "")
            {
                if (Id == 0)
                {
                    // executeScalar returns the identity from the insert batch, which replaces Id
                    // so the model receives the real key; for example, a new identity of 42
                    // reaches the model as 42, not 0.
                    Id = utils.executeScalar(csql);
                    if (tableName == "callinsource")
                    {
                        // Requires m_tools_ls_model from ShowToolsLS. Detail rows and top-level
                        // sources go to different model methods so each lands in its own grid.
                        m_tools_ls_model.AddLeadSourceDetail(Id, Display, SelectedActive);
                    }
                    else
                    {
                        m_tools_ls_model.AddLeadSource(Id, Display, SelectedActive);
                    }
                    
                }
                else
                {
                    utils.executeSql(csql);
                    if (tableName == "callinsource")
                    {
                        m_tools_ls_model.UpdateLeadSourceDetail(Id, Display, SelectedActive);
                    }
                    else
                    {
                        m_tools_ls_model.UpdateLeadSource(Id, Display, SelectedActive);
                    }
                }
            }
        }

        /// <summary>
        /// Child category rows. ParentID comes from the categorygroup column and is copied to
        /// InternalParentID, so it matches the parent's InternalID when the tree is saved.
        /// </summary>
        public List<ChildToolsDataDTO> GetCatAll()
        {
            List<ChildToolsDataDTO> l = new List<ChildToolsDataDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetCatAll();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ChildToolsDataDTO p = new ChildToolsDataDTO();
                p.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                p.ParentID = Convert.ToInt32(dt.Rows[i]["categorygroup"].ToString());
                p.Name = dt.Rows[i]["category"].ToString().Trim();
                p.Active = dt.Rows[i]["Active"].ToString();
                p.Status = "C";
                p.InternalParentID = p.ParentID;
                p.InternalID = p.ID;
                l.Add(p);
            }
            return l;
        }

        /// <summary>
        /// Lead source details: callin_id becomes the id and source_id the parent. Both are copied
        /// into the internal ids used to pair children with parents on save.
        /// </summary>
        public List<ChildToolsDataDTO> GetAllLSDetails()
        {
            List<ChildToolsDataDTO> l = new List<ChildToolsDataDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetLeadSourcesDetailsBySourceAll();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ChildToolsDataDTO p = new ChildToolsDataDTO();
                p.ID = Convert.ToInt32(dt.Rows[i]["callin_id"].ToString());
                p.ParentID = Convert.ToInt32(dt.Rows[i]["source_id"].ToString());
                p.Name = dt.Rows[i]["display"].ToString().Trim();
                p.Active = dt.Rows[i]["Active"].ToString();
                p.Status = "C";
                p.InternalParentID = p.ParentID;
                p.InternalID = p.ID;
                l.Add(p);
            }
            return l;
        }
        /// <summary>
        /// Saves the edited category tree. Parents with Status "M" are updated in place and keep
        /// their ID; any other status is inserted, and the id returned by AddCat is used. Children
        /// are matched by InternalParentID to the parent's InternalID, so children of a
        /// just-inserted parent get its new database id.
        /// </summary>
        public void UpdateCatData(List<ParentToolsDataDTO> pl, List<ChildToolsDataDTO> cl)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            for (int i = 0; i < pl.Count; i++)
            {
                ParentToolsDataDTO pl_item = pl[i];
                int id = -1;
                if (pl_item.Status == "M")
                {
                    id = pl_item.ID;
                    utils.UpdateCat(pl_item);
                }
                else
                {
                    id = (System.Convert.ToInt32(utils.AddCat(pl_item)));
                }
                // Example: a new parent with InternalID 7 is inserted and AddCat returns 53, so a
                // child with InternalParentID 7 and Status "A" is then added under 53. A child
                // whose parent is not in pl is never visited.
                List<ChildToolsDataDTO> chl = cl.Where(p => p.InternalParentID == pl_item.InternalID).ToList();
                for (int k = 0; k < chl.Count; k++)
                {
                    // Status "A" inserts the child under the resolved parent id. Every other
                    // status, including the "C" set on load, goes to UpdateCatDetails.
                    if (chl[k].Status == "A")
                    {
                        utils.AddCatDetails(chl[k], id);
                    }
                    else
                    {
                        utils.UpdateCatDetails(chl[k]);
                    }
                }
            }
            IClientListController c = Unity.ResolveFor<IClientListController>();
            // The client list's category data is refreshed only when at least one parent was
            // processed.
            if (pl.Count > 0)
            {
                c.RefreshContactCategory();        
            }
        }
        /// <summary>
        /// Same two-level save as UpdateCatData, applied to lead sources and their details, and
        /// followed by a lead source refresh in the client list when pl is not empty.
        /// </summary>
        public void UpdateLSData(List<ParentToolsDataDTO> pl, List<ChildToolsDataDTO> cl)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            for (int i = 0; i < pl.Count; i++)
            {
                ParentToolsDataDTO pl_item = pl[i];
                int id = -1;
                if (pl_item.Status == "M")
                {
                    id = pl_item.ID;
                    utils.UpdateLS(pl_item);
                }
                else
                {
                    id = (System.Convert.ToInt32(utils.AddLS(pl_item)));
                }
                // Children pair with their parent through the internal ids, so a new source's
                // details receive the id AddLS returned.
                List<ChildToolsDataDTO> chl = cl.Where(p => p.InternalParentID == pl_item.InternalID).ToList();
                for (int k = 0; k < chl.Count; k++)
                {
                    if (chl[k].Status == "A")
                    {
                        utils.AddLSDetails(chl[k], id);
                    }
                    else
                    {
                        utils.UpdateLSDetails(chl[k]);
                    }
                }
            }
            IClientListController c = Unity.ResolveFor<IClientListController>();
            if (pl.Count > 0)
            {
                c.RefreshLeadSource();
            }
        }

        /// <summary>
        /// Does nothing when no lead source view has been opened.
        /// </summary>
        public void CloseToolsLSView()
        {
            if (m_tools_ls_view != null)
            {
                m_tools_ls_view.Close();
            }
        }

        /// <summary>
        /// Opens the coordinator reassignment window; the Reassign message routes here. A new model
        /// and view are built on every call.
        /// </summary>
        public void ShowReassignCoords()
        {
            m_reassign_coords_model = new ReassignCoordsModel(this);
            m_reasiign_coord_view = new ReassignCoords
            {
                Owner = m_reassign_coords_model.MainWindow,
                DataContext = m_reassign_coords_model
            };
            m_reasiign_coord_view.ShowDialog();



        }



        /// <summary>
        /// Opens the announcement editor and returns the key of the button that closed it. The
        /// scope value passed in is -99 when the user's mdiversion is 0, and the user's own id
        /// otherwise.
        /// </summary>
        private int ShowEditAnnouncments()
        {
            int mdiver = -99;
            UserProfile upr = GetCurrentUserProfile();
            if (upr.UserDetails.mdiversion != 0)
            {
                mdiver = upr.UserDetails.id;
            }

            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            AnnouncementsEditView view = new AnnouncementsEditView();
            view.Execute(utils, mdiver);

            return view.ButtonKey;
        }

        /// <summary>
        /// Writes one history row per company in l. Each row records the company's previous
        /// coordinator, the chosen coordinator's name and the current user's full name, all under
        /// the same date text.
        /// </summary>
        public void saveReassignHistory(List<CoordsDTO> l, RepsDTO SelectedCandidateCoord)
        {

            UserProfile upr = GetCurrentUserProfile();
            string UserName = upr.UserDetails.fname + " " + upr.UserDetails.lname;
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            
            string company = "";
            string from = "";
            string to = SelectedCandidateCoord.FName;
            DateTime dt = DateTime.Now;
            // The date text is year/month/day without zero padding, so month 3 and day 5 appear as
            // 3/5 after the year.
            string mod = dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString();


            for (int i = 0; i < l.Count; i++)
            {
                CoordsDTO cd = l[i];
                company = cd.CompanyName;               
                from = cd.Coord;
                utils.saveReassignHistory(mod, company, from, to, UserName);
            }

        }
        /// <summary>
        /// Wires the view's save and delete events to the handlers below before Execute, so
        /// announcements are written while the view is still open.
        /// </summary>
        public void ShowAnnouncments()
        {
            UserProfile upr = GetCurrentUserProfile();
            int user_id = upr.UserDetails.id;
            int mdiver = upr.UserDetails.mdiversion;

            AnnouncmentsView view = new AnnouncmentsView();
            
            view.OnSaveAnnouncement += new AnnouncmentsView.SaveAnnouncement(SaveAnnouncement);
            view.OnDeleteAnnouncements += new AnnouncmentsView.DeleteAnnouncements(DeleteAnnouncements);
            view.Execute(user_id, mdiver);
            
        }
        /// <summary>
        /// Deletes announcements in the from/to range chosen in the view. Both strings go to
        /// SQLUtils unchanged.
        /// </summary>
        private void DeleteAnnouncements(string from, string to)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.DeleteAnnouncements(from, to);
        }
        /// <summary>
        /// Saves one announcement DTO raised by the view's save event.
        /// </summary>
        private void SaveAnnouncement(AnnouncementsDTO item)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.SaveAnnouncement(item);
        }

        /// <summary>
        /// Does nothing when no profile dialog has been opened.
        /// </summary>
        public void CloseUserProfile()
        {
            if (m_user_profile_dlg != null)
            {
                m_user_profile_dlg.Close();
            }
        }
        /// <summary>
        /// The model receives the current user's details object. SaveUserProfile and
        /// CloseUserProfile are the callbacks available to it.
        /// </summary>
        private void ShowUserProfile()
        {
            UserProfile upr = GetCurrentUserProfile();
            m_user_profile_model = new UserProfileModel(this, upr.UserDetails);
            m_user_profile_dlg = new UserProfileDlg
            {
                Owner = m_user_profile_model.MainWindow,
                DataContext = m_user_profile_model
            };
            m_user_profile_dlg.ShowDialog();
        }
        /// <summary>
        /// The team list is filtered to the user's division only in the FR version and when the
        /// user's sendmsg flag is exactly "Y". In every other case all teams are offered.
        /// </summary>
        private void ShowUserBudget()
        {
            bool list_isFiltered = false;
            bool is_fr = domainModelService.IsFRVer();
            string div = profileController.CurrentUserProfile.UserDetails.user_division;
            if (!is_fr)
            {
                list_isFiltered = false;
            }
            else
            {
                if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                {
                    list_isFiltered = false;
                }
                else
                {
                    list_isFiltered = true;
                }
            }

            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            IClientListController vc = Unity.ResolveFor<IClientListController>();
            List<mailingyear> lmys = GetAllMailingYears();
            List<RepsDTO> lt = vc.GetREPTeam();
            lt.Insert(0, new RepsDTO { ID = -99, FName = "All", user_div = "Dummy" }); // the dialog's "all teams" entry
            // The "Dummy" division on the All entry keeps it through the filter. Both sides are
            // upper-cased, so division "east" keeps teams in "EAST" as well as All.
            if (list_isFiltered)
            {
                lt = lt.Where(p => p.user_div.ToUpper() == div.ToUpper() || p.user_div == "Dummy").ToList();
            }
            // The dialog receives the SQL helper, this controller, the filter flag and the
            // division in its constructor; teams, mailing years and products are assigned
            // afterwards, before Execute.
            UserBudgetDlg dlg = new UserBudgetDlg(utils , this, list_isFiltered,  div);
            dlg.m_teams_l = lt;
            dlg.m_years_l = lmys;

            List<QuotesProducts> lp = vc.QuotesProductsList(false, false);
            dlg.m_products_l = lp;
            UserProfile upr = GetCurrentUserProfile();
            int mdiver = upr.UserDetails.mdiversion;
            int user_id = upr.UserDetails.id;
            dlg.Execute(mdiver, user_id);
        }
        /// <summary>
        /// Opens promotion setup. GetPromotionCodes, InsertPromotionCode and UpdatePromoCodeStatus
        /// are the data calls behind its model.
        /// </summary>
        public void ShowPromotionSetup() {
            m_promocode_viewmodel = new PromotionCodeSetupViewModel(this);
            m_promocode_window = new PromotionCodeSetup() {
                Owner = m_promocode_viewmodel.MainWindow,
                DataContext = m_promocode_viewmodel
            };
            m_promocode_window.ShowDialog();
        }
        public List<PromotionDto> GetPromotionCodes() {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetPromotionCodes();
        }

        public bool InsertPromotionCode(string name, string shortName, string status) {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.InsertPromotionCode(name, shortName, status);
        }

        /// <summary>
        /// Sends the promotion's id, name, short name and Active value together. The bool result
        /// comes straight from SQLUtils.
        /// </summary>
        public bool UpdatePromoCodeStatus(PromotionDto promo) {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.UpdatePromoCodeStatus(promo.PromotionId, promo.Name, promo.ShortName, promo.Active);

        }
        /// <summary>
        /// Resolves the profile controller from the container on each call rather than using the
        /// field set in the constructor.
        /// </summary>
        public void SaveUserProfile(user usr)
        {
            IProfileController pc = Unity.ResolveFor<IProfileController>();
            pc.UpdateUser(usr);
        }

        /// <summary>
        /// Team membership comes from the client list controller, resolved fresh on each call.
        /// </summary>
        public  List<RepsDTO> GetRepsByTeam(int team_id)
        {
            IClientListController vc = Unity.ResolveFor<IClientListController>();
            return vc.GetREPSByTeam(team_id);
        }

        /// <summary>
        /// Unlike most dialogs here, this window gets no Owner. SetCurrYear and CloseCurrYearDlg
        /// are its callbacks.
        /// </summary>
        private void ShowCurrYearDialog()
        {
            curr_year_model = new ChangeCurrYearModel(this);
            curr_year_dlg = new ChangeCurrYearDlg()
            {
                DataContext = curr_year_model
            };
            curr_year_dlg.ShowDialog();
        }
        private void PasswordChanged(string new_password, int button_code)
        {
            m_button_change_password_code = button_code;
            m_new_password = new_password;
        }
        public List<RepsDTO> GetRepTeam()
        {
            IClientListController vc = Unity.ResolveFor<IClientListController>();
            return vc.GetREPTeam();
        }
        /// <summary>
        /// Reads active areas for the current calendar year and maps each row. Numeric columns go
        /// through Convert.ToInt32 of their text, so a blank Circulation, CirculationApt or Id
        /// stops the load with an exception.
        /// </summary>
        public List<EnvelopsArea> GetEnvArea()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            string year = DateTime.Today.Year.ToString();
            DataTable dt = utils.GetEnvelopsAreas(year, true, 0);

            List<EnvelopsArea> l = new List<EnvelopsArea>();
            foreach (DataRow dr in dt.Rows)
            {
                EnvelopsArea s = new EnvelopsArea();

                s.Active = dr["Active"].ToString();
                s.Campaign = dr["Campaign"].ToString();
                s.Circulation = Convert.ToInt32(dr["Circulation"].ToString());
                s.CirculationApt = Convert.ToInt32(dr["CirculationApt"].ToString());
                s.Code = dr["code"].ToString();
                s.Division = dr["Division"].ToString();
                s.Id = Convert.ToInt32(dr["Id"].ToString());
                s.Name = dr["Name"].ToString();
                s.Tag = dr["Tag"].ToString();
                s.Zone = dr["Zone"].ToString();

                l.Add(s);
            }

            return l;
        }
        /// <summary>
        /// Maps magazine areas, taking the display text from the Publication column and the id from
        /// Id.
        /// </summary>
        public List<AreasDTO> GetMagArea()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetMagazineAreas(true);

            List<AreasDTO> l = new List<AreasDTO>();
            foreach (DataRow dr in dt.Rows)
            {
                AreasDTO adt = new AreasDTO();
                adt.Area = dr["Area"].ToString();
                adt.ID = Convert.ToInt32(dr["Id"].ToString());
                adt.Display = dr["Publication"].ToString();
                l.Add(adt);
                
            }

            return l;
        }
        /// <summary>
        /// Uses the commission database connection and makes one SQLUtils call per area id, each
        /// with the same type, rep and date range.
        /// </summary>
        public void AddMagZonesToRepforJasperReport(char type, List<int> MagAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetCommisionDBConnStr());
            for (int i = 0; i < MagAreaIDs.Count; i++)
            {
                utils.AddMagZonesToRepforJasperReport(type, MagAreaIDs[i], SelectedRep, SDate, EDate);
            }
            
        }
        /// <summary>
        /// Same loop as the magazine version, with one SQLUtils call per envelope area id on the
        /// commission connection.
        /// </summary>
        public void AddEnvZonesToRepforJasperReport(char type, List<int> EnvAreaIDs, int SelectedRep, DateTime SDate, DateTime EDate)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetCommisionDBConnStr());
            for (int i = 0; i < EnvAreaIDs.Count; i++)
            {
                utils.AddMagZonesToRepforJasperReport(type, EnvAreaIDs[i], SelectedRep, SDate, EDate);
            }

        }
        /// <summary>
        /// Reads the rep's zone assignments from the commission database. Start and end dates are
        /// kept as the column text rather than parsed.
        /// </summary>
        public List<RepAreasDTO> GetRepAreaList(int repId)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetCommisionDBConnStr());
            DataTable dt = utils.GetRepAreaList(repId);

            List<RepAreasDTO> l = new List<RepAreasDTO>();
            foreach (DataRow dr in dt.Rows)
            {
                RepAreasDTO adt = new RepAreasDTO();
                adt.Zone_Rep_Id = Convert.ToInt32(dr["Zone_Rep_Id"].ToString());
                adt.Zone_Tp = dr["Zone_Tp"].ToString(); ;
                adt.Zone_Id = Convert.ToInt32(dr["Zone_Id"].ToString());
                adt.Rep_id = Convert.ToInt32(dr["Rep_id"].ToString());
                adt.RepName = dr["RepName"].ToString();
                adt.Start_Dt = dr["Start_Dt"].ToString();
                adt.End_Dt = dr["End_Dt"].ToString();
                adt.Area = dr["Area"].ToString();
                l.Add(adt);

            }

            return l;
        }

        /// <summary>
        /// Name is the product followed directly by the area with no separator, so "Cover" and
        /// "North" give "CoverNorth".
        /// </summary>
        public List<QuotesProducts> GetProductListForBudget(int year)
        {
            List<QuotesProducts> lqp = new List<QuotesProducts>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetProductListForBudget(year);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                QuotesProducts qp = new QuotesProducts();
                qp.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                qp.Name = dt.Rows[i]["product"].ToString() + dt.Rows[i]["area"].ToString();
                lqp.Add(qp);

            }
            return lqp;
        }

        /// <summary>
        /// Applies rep changes for a list of contracts. Without is_add, each item goes to
        /// EditRepGlobal with its rep, coordinator and cleaned flag. With is_add, a new contract is
        /// created for the lead. When is_transfer is also set, current sales details are moved onto
        /// the sales header for the new rep.
        /// </summary>
        public void UpdateRepsData(List<UpdatedRepsData> l, bool is_add, bool is_transfer)
        {
            IClientListController clc = Unity.ResolveFor<IClientListController>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());

            for (int i = 0; i < l.Count; i++)
            {
                
                UpdatedRepsData urd = l[i];
                int uid = urd.m_id;
                int? urep = urd.m_rep;
                int? ucoord = urd.m_coord;
                int ulead_id = urd.m_lead_id;
                string ustage = urd.m_stage;
                int ucateg = urd.m_categ_id;
                string uindcateg = urd.m_industry_categ_id;
                bool uis_cleaned = urd.m_coord_cleaned;

                if (!is_add)
                {
                    clc.EditRepGlobal(uid, urep, ucoord, uis_cleaned);
                }
                else
                {
                    
                    // A missing or non-positive rep returns from the whole method, so no later
                    // items in l are handled.
                    if(urep == null)
                    {
                        return;
                    }
                    if(urep <= 0)
                    {
                        return;
                    }
                    // Every existing sales header of the lead is set to status "N" before the new
                    // contract is added.
                    List<int> sh = utils.GetSalesHeadersByLead(ulead_id);
                    foreach (int lid in sh)
                    {
                        clc.UpdateSHStatus(lid, "N");
                    }
                    // A null coordinator is passed to AddNewContractGlobal as -999.
                    int ccoord;
                    if (ucoord == null)
                    {
                        ccoord = -999;
                    }
                    else
                    {
                        ccoord = (int)ucoord;
                    }
                    clc.AddNewContractGlobal(ulead_id, ustage, (int)urep, ccoord, ucateg, uindcateg);
                    if (is_transfer)
                    {
                        if (urep != null)
                        {
                            // Today, formatted yyyy/MM/dd, is the cut-off date given to the three
                            // transfer-candidate queries.
                            string cur_date = DateTime.Today.ToString("yyyy/MM/dd");
                            // Looks up the sales header for this lead and the new rep; it receives
                            // the transferred details.
                            int cand_sh = utils.GetSalesheaderByLeadAndAssign(ulead_id, (int)urep);
                            // Magazine details are moved one at a time through the domain service.
                            // Each is stamped with today's date, the current user and the Desktop
                            // application tag; ids with no matching detail are skipped.
                            List<int> list_of_mags = utils.GetMagSalesDetailsTransfersCandidates(urd.m_id, cur_date);
                            foreach (int sd_id in list_of_mags)
                            {
                                VELNOZO.CRM.Domain.salesdetail s = domainModelService.GetSalesDetailById(sd_id);
                                if(s != null)
                                {
                                    s.salesheader_id = cand_sh;
                                    s.mag_sales_modify_date = DateTime.Today;
                                    int logged = GetCurrentUserProfile().UserDetails.id;
                                    s.modby_id = logged;
                                    s.Application = "Desktop";
                                    domainModelService.UpdateSalesDetail(s);
                                }
                            }
                            List<int> list_of_envs = utils.GetEnvSalesDetailsTransfersCandidates(urd.m_id, cur_date);
                            // Envelope detail ids are joined with commas, so 12, 15 and 20 become
                            // "12,15,20". An empty list skips the split call.
                            string s1 = "";
                            for (int k = 0; k < list_of_envs.Count; k++)
                            {
                                s1 += list_of_envs[k];
                                if (k < list_of_envs.Count - 1)
                                {
                                    s1 += ",";
                                }
                            }
                            if (s1.Trim() != string.Empty)
                            {
                                utils.SplitEnvMailingsByHeader(cand_sh, s1);
                            }

                            // Cover details use the same comma join, and their split call also
                            // records the current user id.
                            List<int> list_of_cov = utils.GetCovSalesDetailsTransfersCandidates(urd.m_id, cur_date);
                            s1 = "";
                            for (int k = 0; k < list_of_cov.Count; k++)
                            {
                                s1 += list_of_cov[k];
                                if (k < list_of_cov.Count - 1)
                                {
                                    s1 += ",";
                                }
                            }
                            if (s1.Trim() != string.Empty)
                            {
                                int userid = this.profileController.CurrentUserProfile.UserDetails.id;
                                utils.SplitCovMailingsByHeader(cand_sh, s1, userid);
                            }
                        }

                    }

                }
            }


        }
        #endregion




        /// <summary>
        /// Loads the messages according to the message sent by View model.
        /// </summary>
        /// <param name="message"></param>
        private void Messagehandler(Messages message)
        {
            // Each document case first looks for an open document whose Title equals the view
            // model's Title and activates it. Otherwise it builds a new document, adds it to
            // DocumentsList and makes it active. The lookup runs only once the view model exists,
            // since it is created on first use.
            switch (message)
            {
                case Messages.AreaMenuClick:
                    {
                        if (areaViewModel != null)
                        {
                            var existingDocument = DocumentsList.Where(doc => doc.Title == areaViewModel.Title).FirstOrDefault();

                            if (existingDocument != null)
                            {
                                DockManager.ActiveContent = existingDocument;
                                return;
                            }
                        }

                        var content = InitilizeAreaViewModel();
                        DocumentsList.Add(content);
                        DockManager.ActiveContent = content;

                        break;
                    }

                case Messages.CategMenuClick:
                    {
                        if (categoryViewModel != null)
                        {
                            var existingDocument = DocumentsList.Where(doc => doc.Title == categoryViewModel.Title).FirstOrDefault();

                            if (existingDocument != null)
                            {
                                DockManager.ActiveContent = existingDocument;
                                return;
                            }
                        }

                        var content = InitilizeCategoryViewModel();
                        DocumentsList.Add(content);
                        DockManager.ActiveContent = content;

                        break;
                    }

                case Messages.MessageMenuClick:
                    {
                        if (messageViewModel != null)
                        {
                            var existingDocument = DocumentsList.Where(doc => doc.Title == messageViewModel.Title).FirstOrDefault();

                            if (existingDocument != null)
                            {
                                DockManager.ActiveContent = existingDocument;
                                return;
                            }
                        }

                        var content = InitilizeMessageViewModel();
                        DocumentsList.Add(content);
                        DockManager.ActiveContent = content;

                        break;
                    }

                case Messages.RequestMenuClick:
                    {
                        if (pageRequestViewModel != null)
                        {
                            var existingDocument = DocumentsList.Where(doc => doc.Title == pageRequestViewModel.Title).FirstOrDefault();

                            if (existingDocument != null)
                            {
                                DockManager.ActiveContent = existingDocument;
                                return;
                            }
                        }

                        var content = InitilizePageRequestViewModel();
                        DocumentsList.Add(content);
                        DockManager.ActiveContent = content;

                        break;
                    }

                // The release setup window is created once and reshown while it exists. Closing it
                // fires ReleaseSetupWindowClosed, which clears all three fields so the next
                // message builds a new one.
                case Messages.ShowReleaseSetupDialog: //Release Setup Menu
                    {
                        if (releaseSetupViewModel == null)
                        {
                            releaseSetupWindow = new DialogWindow();
                            releaseSetupWindow.Closed += ReleaseSetupWindowClosed;
                            releaseSetupViewModel = new ReleaseSetupViewModel(this);
                            releaseSetupView = new ReleaseSetupView
                            {
                                DataContext = releaseSetupViewModel
                            };
                            releaseSetupWindow.Content = releaseSetupView;
                            releaseSetupWindow.Owner = releaseSetupViewModel.MainWindow;
                            releaseSetupWindow.ShowDialog();
                        }
                        else
                        {
                            releaseSetupWindow.ShowDialog();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// View models are created once and reused. Each call builds a new view and DocumentContent
        /// around the view model and starts an asynchronous reload of its grid.
        /// </summary>
        private DocumentContent InitilizePageRequestViewModel()
        {
            if (pageRequestViewModel == null)
            {
                pageRequestViewModel = new PageRequestViewModel(this);
            }
            var view = new PageRequestView()
            {
                DataContext = pageRequestViewModel
            };

            var content = new DocumentContent { Content = view };
            content.Title = pageRequestViewModel.Title;
            PopulatePageRequestData();
            content.Closed += NewDocumentClosed;
            return content;

        }
        private DocumentContent InitilizeMessageViewModel()
        {
            if (messageViewModel == null)
            {
                messageViewModel = new MessageViewModel(this);
            }
            var view = new MessagesView()
            {
                DataContext = messageViewModel
            };

            var content = new DocumentContent { Content = view };
            content.Title = messageViewModel.Title;
            PopulateMessageData();
            content.Closed += NewDocumentClosed;
            return content;
        }

        private DocumentContent InitilizeCategoryViewModel()
        {
            if (categoryViewModel == null)
            {
                categoryViewModel = new CategoryViewModel(this);
            }
            var view = new CategoryView()
            {
                DataContext = categoryViewModel
            };

            var content = new DocumentContent { Content = view };
            content.Title = categoryViewModel.Title;
            PopulateCategoryData();
            content.Closed += NewDocumentClosed;
            return content;
        }
        private DocumentContent InitilizeAreaViewModel()
        {
            if (areaViewModel == null)
            {
                areaViewModel = new AreaViewModel(this);
            }
            var view = new AreaView
            {
                DataContext = areaViewModel
            };

            var content = new DocumentContent { Content = view };
            content.Title = areaViewModel.Title;
            PopulateAreaData();
            content.Closed += NewDocumentClosed;
            return content;
        }
        /// <summary>
        /// Populates the page request data.
        /// </summary>
        private void PopulatePageRequestData()
        {
            // Captures the UI scheduler first, so this must be called on the UI thread. The fetch
            // runs on the thread pool and the continuation assigns the grid on the UI thread. The
            // continuation runs whether or not the fetch succeeded, so a failed fetch leaves the
            // grid with the empty list created here.
            var uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            var pageRequestData = new List<pagerequest>();
            Task.Factory.StartNew(() => { pageRequestData = domainModelService.GetAllPageRequests(); }).ContinueWith(p =>
            {
                pageRequestViewModel.DataGridList =
                    new System.Collections.ObjectModel.ObservableCollection<pagerequest>(
                        pageRequestData);
            }, uiContext);
        }

        /// <summary>
        /// Populates the message data.
        /// </summary>
        private void PopulateMessageData()
        {
            // Same background-fetch, UI-continuation pattern as PopulatePageRequestData, for
            // messages.
            var uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            var messageData = new List<message>();
            Task.Factory.StartNew(() => { messageData = domainModelService.GetAllMessages(); }).ContinueWith(p =>
            {
                messageViewModel.DataGridList =
                    new System.Collections.ObjectModel.ObservableCollection<message>(
                        messageData);
            }, uiContext);
        }
        /// <summary>
        /// Populates the area data.
        /// </summary>
        private void PopulateAreaData()
        {
            // Same pattern for areas. AddArea later reads this grid to derive new ids, so it
            // depends on the load having finished.
            var uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            var areaData = new List<area>();
            Task.Factory.StartNew(() => { areaData = domainModelService.GetAllArea(); }).ContinueWith(p =>
            {
                areaViewModel.DataGridList =
                    new System.Collections.ObjectModel.ObservableCollection<area>(
                        areaData);
            }, uiContext);
        }

        /// <summary>
        /// Populates the category data.
        /// </summary>
        private void PopulateCategoryData()
        {
            // Same pattern for categories. AddNewcategory derives ids from this grid.
            var uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            var categoryData = new List<category>();
            Task.Factory.StartNew(() => { categoryData = domainModelService.GetAllCategory(); }).ContinueWith(p =>
            {
                categoryViewModel.DataGridList =
                    new System.Collections.ObjectModel.ObservableCollection<category>(
                        categoryData);
            }, uiContext);
        }


        private static void NewDocumentClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public override void Dispose()
        {
            // The release setup view model is not handled here; it is disposed when its window
            // closes.
            if (areaViewModel != null)
            {
                areaViewModel.Dispose();
            }
            if (categoryViewModel != null)
            {
                categoryViewModel.Dispose();
            }
            if (messageViewModel != null)
            {
                messageViewModel.Dispose();
            }
        }

        /// <summary>
        /// Adds the area.
        /// </summary>
        /// <param name="areaData">The area data.</param>
        public void AddArea(area areaData)
        {
            // New ids come from the grid, not the database: the highest id shown plus one, so ids
            // 3, 8 and 5 give 9. The row is written only when the grid has at least one row to
            // derive the id from.
            var rows = areaViewModel.DataGridList.OrderByDescending(u => u.id).FirstOrDefault();
            if (rows != null)
            {
                var uniqueId = rows.id + 1;
                areaData.id = uniqueId;
                domainModelService.AddArea(areaData);
            }
        }

        /// <summary>
        /// Adds the new category.
        /// </summary>
        /// <param name="category">The category.</param>
        public void AddNewcategory(category category)
        {
            // Same highest-id-plus-one rule, over the category grid.
            var rows = categoryViewModel.DataGridList.OrderByDescending(u => u.id).FirstOrDefault();
            if (rows != null)
            {
                var uniqueId = rows.id + 1;
                category.id = uniqueId;
                domainModelService.AddCatagory(category);
            }
        }

        /// <summary>
        /// Adds the new page request.
        /// </summary>
        /// <param name="pagerequestRow">The pagerequest row.</param>
        public void AddNewPageRequest(pagerequest pagerequestRow)
        {
            // Same highest-id-plus-one rule, over the page request grid.
            var rows = pageRequestViewModel.DataGridList.OrderByDescending(u => u.id).FirstOrDefault();
            if (rows != null)
            {
                var uniqueId = rows.id + 1;
                pagerequestRow.id = uniqueId;
                domainModelService.AddPageRequest(pagerequestRow);
            }
        }

        /// <summary>
        /// Saves the member data.
        /// </summary>
        public void SaveData()
        {
            domainModelService.Save();
        }

        public string GetUserEMail(int id)
        {
            // Email lookups by user id, each through its own SQLUtils on the adapter connection.
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetUserEMail(id);
        }
        public string GetSupervisorEmail(int id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetSupervisorEmail(id);
        }
        /// <summary>
        /// Finishes the scedule.
        /// </summary>
        /// <param name="generatedSchedule">The generated schedule.</param>
        /// <param name="make_validation"></param>
        public void FinishReleaseWizard(System.Collections.ObjectModel.ObservableCollection<releaseschedule> generatedSchedule, bool make_validation)
        {
            //Do validation before adding release shedule data in DB
            if (make_validation)
            {
                // With make_validation, a null schedule shows a warning, and the loop adds each
                // row through the domain service.
                if (generatedSchedule == null)
                {
                    MessageBox.Show("There are no records to add.", "VELNOZO.CRM Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                var status = false;
                if (generatedSchedule != null)
                    foreach (var releaseschedule in generatedSchedule)
                    {
                        status = domainModelService.AddReleaseSchedule(releaseschedule);
                    }

                // A false status shows an error and returns without closing, leaving the window
                // open.
                if (status == false)
                {
                    MessageBox.Show("There are errors while adding release data.", "VELNOZO.CRM Critical Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }
            }

            // Closing the window fires ReleaseSetupWindowClosed, which clears the release setup
            // fields. Without make_validation, this is the only step taken.
            releaseSetupWindow.Close();
        }
        /// <summary>
        /// Releases the setup window closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ReleaseSetupWindowClosed(object sender, EventArgs e)
        {
            // Disposes the view model and nulls all three release setup fields, so the next
            // ShowReleaseSetupDialog message starts fresh.
            releaseSetupView = null;
            releaseSetupViewModel.Dispose();
            releaseSetupViewModel = null;
            releaseSetupWindow = null;
        }

        /// <summary>
        /// Opens the reassignment history window. GetReassignHistory maps the rows shown in it.
        /// </summary>
        public void ViewReassignHistory()
        {
            m_reassign_history_window_model = new ReassignHistoryWindowModel(this);
            m_reassign_history_window = new ReassignHistoryWindow
            {
                Owner = m_reassign_history_window_model.MainWindow,
                DataContext = m_reassign_history_window_model
            };
            m_reassign_history_window.ShowDialog();
        }

        /// <summary>
        /// Finds all mailing years.
        /// </summary>
        /// <returns></returns>
        public List<mailingyear> GetAllMailingYears()
        {
            // The mailing, publication, area and month lookups below are direct pass-throughs to
            // the domain service.
            return domainModelService.GetAllMailingYear();
        }

        public List<mailinggroup> GetAllMailingGroups()
        {
            return domainModelService.GetAllMailingGroups();
        }

        /// <summary>
        /// Finds the publications by mailing year.
        /// </summary>
        /// <returns></returns>
        public List<publication> GetPublicationsByMailingYear(int mailingYear)
        {
            return domainModelService.GetPublicationsByMailingYear(mailingYear);
        }
        public List<publication> GetAllPublications()
        {
            return domainModelService.GetAllPublications();
        }

        /// <summary>
        /// Finds the area by publication.
        /// </summary>
        /// <param name="pubid">The pubid.</param>
        /// <returns></returns>
        public List<area> GetAreaByPublication(int pubid)
        {
            return domainModelService.GetAreaByPublicationId(pubid);
        }

        /// <summary>
        /// Finds all areas.
        /// </summary>
        /// <returns></returns>
        public List<area> GetAllArea()
        {
            return domainModelService.GetAllArea();
        }

        /// <summary>
        /// Finds all months.
        /// </summary>
        /// <returns></returns>
        public List<month> GetAllMonths()
        {
            return domainModelService.GetAllMonths();
        }

        /// <summary>
        /// Gets the current user.
        /// </summary>
        /// <returns></returns>
        public UserProfile GetCurrentUserProfile()
        {
            // Reads the profile controller's current profile on every call, so it reflects any
            // change made there.
            return profileController.CurrentUserProfile;
        }

        /// <summary>
        /// Maps category groups by id and display text; the display text is not trimmed here.
        /// </summary>
        public List<CategoryGroupDTO> GetGategGroupList()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable tempNums = utils.GetCatgGrTable();
            List<CategoryGroupDTO> res = new List<CategoryGroupDTO>();
            for (int i = 0; i < tempNums.Rows.Count; i++)
            {
                CategoryGroupDTO catg = new CategoryGroupDTO();
                catg.ID = Convert.ToInt32(tempNums.Rows[i]["id"].ToString());
                catg.Name = tempNums.Rows[i]["display"].ToString();
                res.Add(catg);
            }
            return res;
        }
        /// <summary>
        /// A null selection and the group with ID 1 both map to -999 before the query; any other
        /// group id passes through. Every category starts unchecked.
        /// </summary>
        public List<CategsDTO> GetCategories(CategoryGroupDTO selected)
        {
            List<CategsDTO> res = new List<CategsDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            int group_id;
            if(selected == null)
            {
                group_id = -999;
            }
            else
            {
                if (selected.ID == 1)
                {
                    group_id = -999;
                }
                else
                {
                    group_id = selected.ID;
                }
            }
            DataTable dt = utils.GetCategoriesByGroup(group_id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CategsDTO catg = new CategsDTO();
                catg.ID = Convert.ToInt32(dt.Rows[i]["categoryID"].ToString());
                catg.Name = dt.Rows[i]["category_name"].ToString();
                catg.Group = Convert.ToInt32(dt.Rows[i]["categorygrID"].ToString());
                catg.IsChecket = false;
                res.Add(catg);
            }

            return res;
        }
        /// <summary>
        /// The preset dialogs get no Owner. ClosePresetCompanies and ClosePresetCategs close them
        /// and use the fields without a null check, so they need the dialog to have been shown.
        /// </summary>
        public void ShowPresetDlgComp()
        {
            m_preset_companies = new PresetCompniesModel(this);
            m_preset_companies_dlg = new PresetCompaniesDlg
            {
                DataContext = m_preset_companies

            };
            m_preset_companies_dlg.ShowDialog();
        }
        public void ShowPresetDlgCateg()
        {
            m_preset_categ_model = new PresetCategModel(this);
            m_preset_dlg_categ = new PresetDlgCateg
            {
                DataContext = m_preset_categ_model

            };
            m_preset_dlg_categ.ShowDialog();
        }

        /// <summary>
        /// Both user_id and only_me are passed straight to the query. Every id column must convert
        /// to an integer.
        /// </summary>
        public List<PresetDataDTO> GetPresetData(int user_id, bool only_me)
        {
            List<PresetDataDTO> lp = new List<PresetDataDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetPresetsData(user_id, only_me);
            for(int i = 0; i < dt.Rows.Count; i++)
            {
                PresetDataDTO p = new PresetDataDTO();
                p.UserID = Convert.ToInt32(dt.Rows[i]["UserID"].ToString());
                p.ListID = Convert.ToInt32(dt.Rows[i]["ListID"].ToString());
                p.ListName = dt.Rows[i]["Name"].ToString();
                p.CategID = Convert.ToInt32(dt.Rows[i]["CategID"].ToString());
                p.CategName = dt.Rows[i]["CategName"].ToString();
                lp.Add(p);
            }
            return lp;
        }

        public List<PresetCompaniesDTO> GetPresetCompaniesData(int user_id, bool only_me)
        {
            List<PresetCompaniesDTO> lp = new List<PresetCompaniesDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetPresetCompaniesData(user_id, only_me);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                PresetCompaniesDTO p = new PresetCompaniesDTO();
                p.UserID = Convert.ToInt32(dt.Rows[i]["UserID"].ToString());
                p.ListID = p.ListID = Convert.ToInt32(dt.Rows[i]["ListID"].ToString());
                p.ListName = dt.Rows[i]["Name"].ToString();
                p.CompanyID = Convert.ToInt32(dt.Rows[i]["CompanyID"].ToString());
                p.CompanyName = dt.Rows[i]["CompanyName"].ToString();
                p.CompanyAddr = dt.Rows[i]["CompanyAddr"].ToString();
                lp.Add(p);
            }
            return lp;
        }
        /// <summary>
        /// Both save methods hand the whole list and the only_me flag to SQLUtils in one call.
        /// </summary>
        public void SavePresetsCategs(int user_id, List<PresetDataDTO> list, bool only_me)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.SavePresetsCategs(user_id, list, only_me);
        }
        public void SavePresetCompanies(int user_id, List<PresetCompaniesDTO> list, bool only_me)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.SavePresetCompanies(user_id, list, only_me);
        }

        public void ClosePresetCategs()
        {
            m_preset_dlg_categ.Close();
        }
        public void ClosePresetCompanies()
        {
            m_preset_companies_dlg.Close();
        }

        /// <summary>
        /// filter is handed to SQLUtils as given, and every company starts unchecked.
        /// </summary>
        public List<CompaniesForPresetDTO> GetCompaniesForPreset(string filter)
        {
            List<CompaniesForPresetDTO> l = new List<CompaniesForPresetDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetCompaniesForPreset(filter);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                string comp = dt.Rows[i]["companyname"].ToString();
                string addr = dt.Rows[i]["address"].ToString();
                CompaniesForPresetDTO c = new CompaniesForPresetDTO();
                c.ID = id;
                c.Name = comp;
                c.Addr = addr;
                c.IsChecked = false;
                l.Add(c);
            }
            return l;
        }

        public void SetCurrYear(int year)
        {
                SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
                utils.SetCurrYear(year);
        }

        public void CloseCurrYearDlg()
        {
            curr_year_dlg.Close();
        }

        /// <summary>
        /// The schedule dialog is run through Execute, with the adapter connection string and the
        /// model's mailing years, rather than through ShowDialog.
        /// </summary>
        private void ShowEnvSchedule()
        {
            m_env_schedule_model = new EnvelopeReleaseScheduleModel(this);
            m_env_release_scgedule_dlg = new Envelope_Release_Schedule_Dlg()
            {
                Owner = m_env_schedule_model.MainWindow,
                DataContext = m_env_schedule_model
            };
            string constr = domainModelService.GetConnStrForAfapter();
            m_env_release_scgedule_dlg.Execute(constr , m_env_schedule_model.EnvMailingYears);
        }

        /// <summary>
        /// Keeps the model in m_gen_cover_docket_model, which GenerateCoverDockets appends new
        /// dockets to.
        /// </summary>
        private void ShowGenCoverDockets()
        {
            m_gen_cover_docket_model = new GenerateCoverDocketModel(this);
            m_gen_cover_docket_view = new GenerateCoverDocketsView
            {
                Owner = m_gen_cover_docket_model.MainWindow,
                DataContext = m_gen_cover_docket_model

            };
            m_gen_cover_docket_view.ShowDialog();
        }
        public List<EnvelopsYears> GetYears()
        {
            IClientListController al = Unity.ResolveFor<IClientListController>();
            return al.GetYears();
        }
        public int GetCurrYear()
        {
            IClientListController al = Unity.ResolveFor<IClientListController>();
            return al.GetCurrYear();
        }
        /// <summary>
        /// A Docket value that does not convert to an integer, such as an empty column, becomes
        /// null instead of failing the load. MailingID and Year must convert.
        /// </summary>
        public List<CoverDockets> GetCoverDockets(int year)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            List<CoverDockets> l = new List<CoverDockets>();
            DataTable dt = utils.GetCoversDockets(year);
            
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CoverDockets cd = new CoverDockets();

                int? docket;

                try
                {
                    docket = Convert.ToInt32(dt.Rows[i]["Docket"].ToString());
                }
                catch
                {
                    docket = null;
                }

                cd.Docket = docket;
                cd.MailingID = Convert.ToInt32(dt.Rows[i]["MailingID"].ToString());
                cd.MailingName = dt.Rows[i]["Mailing"].ToString();
                cd.Zone = dt.Rows[i]["Zone"].ToString();
                cd.Year = Convert.ToInt32(dt.Rows[i]["Year"].ToString());
           
                l.Add(cd);

            }
            return l;
        }
        /// <summary>
        /// Reads global value key 2, the same key UpdateGlobalValue writes.
        /// </summary>
        public int GetGlobalValue()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetGlobalValue(2);
        }
        /// <summary>
        /// Fills gaps in the docket grid. Every pairing of a mailing of the year with a distinct
        /// zone that has no entry in list gets a new docket, numbered consecutively from
        /// start_docket. New entries go both into list and into the open dialog model's
        /// docketsList_new.
        /// </summary>
        public void GenerateCoverDockets(int start_docket, int year, ref List<CoverDockets> list)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            
            
            DataTable dt_mailings = utils.GetEnvelopsMailingsByYear(year, -1, "");
            List<EnvelopsMailing> lm = new List<EnvelopsMailing>(); 
            for (int j = 0; j < dt_mailings.Rows.Count; j++)
            {
                EnvelopsMailing env = new EnvelopsMailing();
                env.Id = Convert.ToInt32(dt_mailings.Rows[j]["id"].ToString());
                env.Code = dt_mailings.Rows[j]["code"].ToString();
                lm.Add(env);
            }


            DataTable geAreasdt = utils.GetEnvelopsAreas(year.ToString(), true, 0);
            // Each zone is collected once, in first-seen order, so several areas sharing a zone
            // count once.
            List<string> lzones = new List<string>();
            for (int i = 0; i < geAreasdt.Rows.Count; i++)
            {
                string s = geAreasdt.Rows[i]["Zone"].ToString();
                if (!lzones.Contains(s))
                {
                    lzones.Add(s);
                }
            }

            for (int i = 0; i < lm.Count; i++)
            {
                
                for (int j = 0; j < lzones.Count; j++)
                {
                    // Example: mailings M1 and M2, zones A and B, a list already holding M1/A and
                    // start_docket 100. M1/B gets 100, M2/A gets 101 and M2/B gets 102. Mailings
                    // form the outer loop, so numbering runs mailing by mailing.
                    CoverDockets cd = list.Where(p => p.MailingID == lm[i].Id && p.Zone == lzones[j]).FirstOrDefault();
                    if (cd == null)
                    {

                        cd = new CoverDockets();
                        cd.MailingID = lm[i].Id;
                        cd.MailingName = lm[i].Code;
                        cd.Zone = lzones[j];
                        cd.Docket = start_docket;
                        cd.Year = year;
                        list.Add(cd);
                        m_gen_cover_docket_model.docketsList_new.Add(cd);
                        start_docket++;
                    }
                }

            }
         }
        /// <summary>
        /// Saves the docket list in one SQLUtils call.
        /// </summary>
        public void SaveCoverDockets(List<CoverDockets> l)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.SaveCoverDockets(l);
        }
        public void CloseCoverDockets()
        {
            if (m_gen_cover_docket_view != null)
            {
                m_gen_cover_docket_view.Close();
            }
        }
        /// <summary>
        /// Stores the docket value under global key 2, read back by GetGlobalValue.
        /// </summary>
        public void UpdateGlobalValue(int docket)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateGlobalValue(2, docket);
        }

        public List<CoverDockets> GetCoverDocketsCandidates()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetCoverDocketsCandidates();
        }

        /// <summary>
        /// The out parameter is filled by the client list controller alongside the year list.
        /// </summary>
        public List<int> GetMailingYearList(out int curr)
        {
            IClientListController c = Unity.ResolveFor<IClientListController>();
            return c.GetMailingYearList(out curr);
        }

        /// <summary>
        /// Maps publications for the year by publication_id and name.
        /// </summary>
        public List<MagReleasePubl> GetPublicationMagList(int year)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());

            DataTable dt = utils.GetPublicationMagList(year);
            List<MagReleasePubl> lp = new List<MagReleasePubl>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagReleasePubl magReleasePublitem = new MagReleasePubl();
                magReleasePublitem.ID = Convert.ToInt32(dt.Rows[i]["publication_id"].ToString());
                magReleasePublitem.Name = dt.Rows[i]["name"].ToString();
                lp.Add(magReleasePublitem);
            }
            return lp;
        }
        /// <summary>
        /// A blank due_date or CPWeek becomes null. Any other text is parsed by Convert.ToDateTime
        /// under the current culture, and unparsable text throws.
        /// </summary>
        public List<MagStatusEditorDTO> GetDisps1(int year, int publ_id, int month_num, bool active_only)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetDisps1(year, publ_id, month_num, active_only);
            List<MagStatusEditorDTO> l = new List<MagStatusEditorDTO>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagStatusEditorDTO m = new MagStatusEditorDTO();
                m.ID = m.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                m.DisplayCode = dt.Rows[i]["displaycode"].ToString();
                string date_s = "";
                date_s = dt.Rows[i]["due_date"].ToString().Trim();
                if (date_s.Trim() == string.Empty)
                {
                    m.DueDate = null;
                }
                else
                {
                    m.DueDate = Convert.ToDateTime(date_s.Trim());
                }
                date_s = dt.Rows[i]["CPWeek"].ToString().Trim();
                if (date_s.Trim() == string.Empty)
                {
                    m.CPWeek = null;
                }
                else
                {
                    m.CPWeek = Convert.ToDateTime(date_s.Trim());
                }
                m.StatusName = dt.Rows[i]["Name"].ToString();
                m.IsChecked = false;
                l.Add(m);
            }
            return l;
        }
        /// <summary>
        /// Same row mapping as GetDisps1, but with the Active flag instead of a status name. The
        /// user's sendmsg flag and division go to the query along with the filters.
        /// </summary>
        public List<MagDateEditorDTO> GetDisps(int year, int publ_id, int month_num, bool active_only)
        {
            string cs = domainModelService.GetConnStrForAfapter();

            UserProfile upr = GetCurrentUserProfile();
            string send = upr.UserDetails.sendmsg;
            string div = upr.UserDetails.user_division;
            SQLUtils utils = new SQLUtils(cs);
            DataTable dt = utils.GetDisps(year, publ_id, month_num, active_only, send, div);
            List<MagDateEditorDTO> l = new List<MagDateEditorDTO>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagDateEditorDTO m = new MagDateEditorDTO();
                m.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                m.DisplayCode = dt.Rows[i]["displaycode"].ToString();
                string date_s = "";
                date_s = dt.Rows[i]["due_date"].ToString().Trim();
                if (date_s.Trim() == string.Empty)
                {
                    m.DueDate = null;
                }
                else
                {
                    m.DueDate = Convert.ToDateTime(date_s.Trim());
                }
                date_s = dt.Rows[i]["CPWeek"].ToString().Trim();
                if (date_s.Trim() == string.Empty)
                {
                    m.CPWeek = null;
                }
                else
                {
                    m.CPWeek = Convert.ToDateTime(date_s.Trim());
                }
                m.Active = dt.Rows[i]["Active"].ToString();
                m.IsChecked = false;
                l.Add(m);
            }
            return l;
        }
        /// <summary>
        /// Acts only when a date editor instance is held in m_mag_date_editor.
        /// </summary>
        public void DateEditorSelectAll()
        {
            if (m_mag_date_editor != null)
            {
                m_mag_date_editor.SelectAll();
            }
        }
        public void DateEditorDeSelectAll()
        {
            if (m_mag_date_editor != null)
            {
                m_mag_date_editor.DeselectAll();
            }
        }
        /// <summary>
        /// The variants ending in 1 act on the status editor rather than on the date editor.
        /// </summary>
        public void DateEditorSelectAll1()
        {
            if (m_mag_status_editor != null)
            {
                m_mag_status_editor.SelectAll();
            }
        }
        public void DateEditorDeSelectAll1()
        {
            if (m_mag_status_editor != null)
            {
                m_mag_status_editor.DeselectAll();
            }
        }


        /// <summary>
        /// ids is a prebuilt id list string that is passed to SQLUtils unchanged, together with the
        /// year, publication and month filters.
        /// </summary>
        public void UpdateDueDate(int year, int publ_id, int month, string ids, DateTime due_date, DateTime cp_date)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateDueDate(year, publ_id, month, ids, due_date, cp_date);
        }

        public void UpdateMagStatus(int year, int publ_id, int month, string ids, int status_id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateMagStatus(year, publ_id, month, ids, status_id);
        }

        public void CloseMagDateEditor()
        {
            if (m_mag_date_editor != null)
            {
                m_mag_date_editor.Close();
            }
        }

        /// <summary>
        /// Maps magazine statuses. Both ID and Status_ID are kept, so callers can tell the row key
        /// from the status code.
        /// </summary>
        public List<MagStatusesDTO> GetMagStatusesList()
        {
            List<MagStatusesDTO> l = new List<MagStatusesDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetMagStatuses();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagStatusesDTO m = new MagStatusesDTO();
                m.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                m.StatusID = Convert.ToInt32(dt.Rows[i]["Status_ID"].ToString());
                m.Name = dt.Rows[i]["Name"].ToString();
                l.Add(m);
            }
            return l;
        }

        public void CloseMagStatusEditor()
        {
            if (m_mag_status_editor != null)
            {
                m_mag_status_editor.Close();
            }
        }
        /// <summary>
        /// Built in code with no query. The list order is the display order, and each ID equals its
        /// index.
        /// </summary>
        public List<StatusesDTO> GetStatuses()
        {
            List<StatusesDTO> l = new List<StatusesDTO>();
            StatusesDTO s = new StatusesDTO();
            s.ID = 0;
            s.Name = "Active Only";
            l.Add(s);
            s = new StatusesDTO();
            s.ID = 1;
            s.Name = "Inactive";
            l.Add(s);
            s = new StatusesDTO();
            s.ID = 2;
            s.Name = "All";
            l.Add(s);

            return l;

        }
        /// <summary>
        /// Stage keys: "P" for clients, "S" for leads, and an empty key for Show All.
        /// </summary>
        public List<StagesDto> GetStages()
        {
            List<StagesDto> l = new List<StagesDto>();
            StagesDto s = new StagesDto();
            s.ID = 0;
            s.Name = "Clients";
            s.Key = "P";
            l.Add(s);
            s = new StagesDto();
            s.ID = 1;
            s.Name = "Leads";
            s.Key = "S";
            l.Add(s);
            s = new StagesDto();
            s.ID = 2;
            s.Name = "Show All";
            s.Key = "";
            l.Add(s);

            return l;

        }



        /// <summary>
        /// Merges candidate coordinators from the database with existing ones not already present,
        /// skipping the -1 and -2 placeholder entries that GetExistingsCoords adds. The result is
        /// sorted by name, ignoring case, with a -999 "&lt;Clear Coordinator&gt;" entry first.
        /// </summary>
        public List<RepsDTO> GetCoordsCandidates(List<RepsDTO> existing_coords)
        {
            List<RepsDTO> l = new List<RepsDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetCoordsCandidates();
            
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                RepsDTO r = new RepsDTO();
                r.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                r.FName = dt.Rows[i]["Coord"].ToString();
                l.Add(r);
            }
            for (int i = 0; i < existing_coords.Count; i++)
            {
                int id = existing_coords[i].ID;
                // Example: candidates Ann (4) and bob (7), plus existing Cy (9), Ann (4) and <No
                // selection> (-1), give [<Clear Coordinator>, Ann, bob, Cy].
                if (id != -1 && id != -2 && l.Where(p => p.ID == id).FirstOrDefault() == null)
                {
                    l.Add(existing_coords[i]);
                }
            }
            l.Sort((p1, p2) => (string.Compare(p1.FName, p2.FName, true)));
            RepsDTO r2 = new RepsDTO();
            r2.ID = -999;
            r2.FName = "<Clear Coordinator>";
            l.Insert(0, r2);
            return l;
        }

        /// <summary>
        /// Two placeholder entries lead the list: -1 for no selection at index 0, and -2 for
        /// clients without coordinators at index 1.
        /// </summary>
        public List<RepsDTO> GetExistingsCoords()
        {
            List<RepsDTO> res = new List<RepsDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetExistingsCoords();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                RepsDTO r = new RepsDTO();
                r.ID = Convert.ToInt32(dt.Rows[i]["coordID"].ToString());
                
                r.FName = dt.Rows[i]["Coord"].ToString();
                res.Add(r);
            }
            RepsDTO r1 = new RepsDTO();
            r1.ID = -1;
            r1.FName = "<No selection>";
            res.Insert(0, r1);
            RepsDTO r2 = new RepsDTO();
            r2.ID = -2;
            r2.FName = "<Clients without coords>";
            res.Insert(1, r2);

            return res;
        }
        /// <summary>
        /// Returns the total row count for the same filters that GetCoordsData pages through, so a
        /// pager can work out the number of pages.
        /// </summary>
        public int GetTotalResultCountOfCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            return utils.GetTotalResultCountOfCoordsData(coord_id, stage_key, filter, c_status, dig_coord_id);
        }
        /// <summary>
        /// pageNum and pageSize go straight to the query, and every row starts unchecked.
        /// </summary>
        public List<CoordsDTO> GetCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id, int pageNum, int pageSize)
        {
            List<CoordsDTO> l = new List<CoordsDTO>();
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetCoordsData(coord_id, stage_key, filter, c_status, dig_coord_id, pageNum, pageSize);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CoordsDTO cord = new CoordsDTO();

                cord.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                cord.CompanyName = dt.Rows[i]["companyname"].ToString();
                cord.ContactName = dt.Rows[i]["contactname"].ToString();
                cord.Addr = dt.Rows[i]["address"].ToString();
                cord.City = dt.Rows[i]["city"].ToString();
                cord.Phone = dt.Rows[i]["phone1"].ToString();
                cord.REP = dt.Rows[i]["REP"].ToString();
                cord.Stage = dt.Rows[i]["Stage"].ToString();
                cord.Coord = dt.Rows[i]["Coord"].ToString();
                cord.Status = dt.Rows[i]["statusName"].ToString();
                cord.DigCoord = dt.Rows[i]["DigCoord"].ToString();
                cord.last_activity = dt.Rows[i]["last_activity"].ToString();
                cord.IsChecked = false;
                l.Add(cord);
            }
            return l;
        }
        /// <summary>
        /// sh_ids is a prebuilt id string passed to SQLUtils as is.
        /// </summary>
        public void UpdateCoordsInSH(string sh_ids, int coord_id)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateCoordsInSH(sh_ids, coord_id);
        }
        public void UpdateDigCoordsInSH(string sh_ids, int coord_id, string name)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateDigCoordsInSH(sh_ids, coord_id, name);
        }
        /// <summary>
        /// Makes one EditCoordGlobal call per sales header id, through a freshly resolved client
        /// list controller.
        /// </summary>
        public void EditCoordGlobal(List<int> sales_header_ids, int coord_id)
        {
            IClientListController c = Unity.ResolveFor<IClientListController>();
            for (int i = 0; i < sales_header_ids.Count; i++)
            {
                c.EditCoordGlobal(sales_header_ids[i], coord_id);
            }
        }
        /// <summary>
        /// Same per-header loop for digital coordinators, passing the name along with the id.
        /// </summary>
        public void EditDigCoordGlobal(List<int> sales_header_ids, int coord_id, string name)
        {
            IClientListController c = Unity.ResolveFor<IClientListController>();
            for (int i = 0; i < sales_header_ids.Count; i++)
            {
                c.EditDigCoordGlobal(sales_header_ids[i], coord_id, name);
            }
        }
        /// <summary>
        /// Does nothing when no category tools view has been opened.
        /// </summary>
        public void CloseToolsCatView()
        {
            if (m_tools_cat_view != null)
            {
                m_tools_cat_view.Close();
            }
        }

        /// <summary>
        /// Builds QBHelper from the QB and adapter connection strings plus the test flag. Each
        /// error row gets an init flag from MakeInitFlag; a non-blank flag is prefixed with two
        /// spaces, and a blank one is stored as returned.
        /// </summary>
        public List<QBErr> FillQBErr()
        {
            string cs_velnozo = domainModelService.GetQBConnStrVelnozo();
            string cs_afapter = domainModelService.GetConnStrForAfapter();
            bool m_isTest = domainModelService.GetIsTest();


            QBHelper h = new QBHelper(cs_velnozo, cs_afapter, m_isTest);
            List<QBErr> l = new List<QBErr>();
            DataTable dt = h.GetQBErr();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                QBErr q = new QBErr();

                q.err_num = dt.Rows[i]["Error_Num"].ToString();
                q.err_tbl = dt.Rows[i]["Error_Table"].ToString();
                q.err_field = dt.Rows[i]["Error_Field"].ToString();
                q.IDKEY = dt.Rows[i]["IDKEY"].ToString();
                q.err_desc = dt.Rows[i]["Error_Desc"].ToString();
                // TIME_DATE must parse as a date, or the load throws.
                q.date_time = Convert.ToDateTime(dt.Rows[i]["TIME_DATE"].ToString());
                q.ischecked = false;
                string init_flag =  h.MakeInitFlag(q.IDKEY, q.err_tbl, q.err_field);
                if (init_flag.Trim() != string.Empty)
                {
                    init_flag = "  " + init_flag;
                }
                q.initialized = init_flag;
                l.Add(q);
            }

            return l; 
        }
        public void CloseQBErr()
        {
            if (m_qb_err_view != null)
            {
                m_qb_err_view.Close();
            }
        }
        /// <summary>
        /// Uses the same three QBHelper inputs as FillQBErr and hands the whole list to
        /// InitQBImportStatus.
        /// </summary>
        public void UpdateQBStatus(List<QBErr> list)
        {
            string cs_velnozo = domainModelService.GetQBConnStrVelnozo();
            string cs_afapter = domainModelService.GetConnStrForAfapter();
            bool m_isTest = domainModelService.GetIsTest();
            QBHelper h = new QBHelper(cs_velnozo, cs_afapter, m_isTest);
            h.InitQBImportStatus(list);
        }

        /// <summary>
        /// Same mapping as GetDisps, plus Activated, which is true only when Active is exactly "Y".
        /// </summary>
        public List<MagReleaseEditorDTO> GetMagazineSchedule(int year, int publ_id, int month_num, bool active_only)
        {
            string cs = domainModelService.GetConnStrForAfapter();

            UserProfile upr = GetCurrentUserProfile();
            string send = upr.UserDetails.sendmsg;
            string div = upr.UserDetails.user_division;
            SQLUtils utils = new SQLUtils(cs);
            DataTable dt = utils.GetMagazineSchedule(year, publ_id, month_num, active_only, send, div);
            List<MagReleaseEditorDTO> l = new List<MagReleaseEditorDTO>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagReleaseEditorDTO m = new MagReleaseEditorDTO();
                m.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                m.DisplayCode = dt.Rows[i]["displaycode"].ToString();
                string date_s = "";
                date_s = dt.Rows[i]["due_date"].ToString().Trim();
                if (date_s.Trim() == string.Empty)
                {
                    m.DueDate = null;
                }
                else
                {
                    m.DueDate = Convert.ToDateTime(date_s.Trim());
                }
                date_s = dt.Rows[i]["CPWeek"].ToString().Trim();
                if (date_s.Trim() == string.Empty)
                {
                    m.CPWeek = null;
                }
                else
                {
                    m.CPWeek = Convert.ToDateTime(date_s.Trim());
                }
                m.Active = dt.Rows[i]["Active"].ToString();
                m.Activated = m.Active == "Y" ? true : false;
                m.IsChecked = false;
                l.Add(m);
            }
            return l;
        }
        public void CloseMagReleaseEditor()
        {
            if (m_mag_release_editor != null)
            {
                m_mag_release_editor.Close();
            }
        }

        /// <summary>
        /// Sends the whole activation list to SQLUtils in one call.
        /// </summary>
        public void UpdateActivation(List<MagReleaseActivationDTO> listToUpdate)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            utils.UpdateActivation(listToUpdate);
        }

        public bool IsFRVer()
        {
            return domainModelService.IsFRVer();
        }

        /// <summary>
        /// One ReassignItem per row. SID and RepId must convert to integers, while the other
        /// columns are kept as text.
        /// </summary>
        public List<ReassignItem> GetReassignData(int rep_id, string stage)
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetReassignData(rep_id, stage);
            List<ReassignItem> l = new List<ReassignItem>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ReassignItem r = new ReassignItem();
                r.SID = Convert.ToInt32(dt.Rows[i]["SID"].ToString());
                r.Rep = dt.Rows[i]["Rep"].ToString();
                r.RepId = Convert.ToInt32(dt.Rows[i]["RepId"].ToString());
                r.Coord = dt.Rows[i]["Coord"].ToString();
                r.Company = dt.Rows[i]["Company"].ToString();
                r.StatusName = dt.Rows[i]["StatusName"].ToString();
                r.Contact = dt.Rows[i]["Contact"].ToString();
                r.Addr = dt.Rows[i]["Addr"].ToString();
                r.Post = dt.Rows[i]["Post"].ToString();
                r.City = dt.Rows[i]["City"].ToString();
                r.Phone = dt.Rows[i]["Phone"].ToString();
                r.Email = dt.Rows[i]["Email"].ToString();
                r.SHLeadSourceName = dt.Rows[i]["SHLeadSourceName"].ToString();
                r.SHLeadSourceDetailsName = dt.Rows[i]["SHLeadSourceDetailsName"].ToString();
                r.AT = dt.Rows[i]["AT"].ToString();
                l.Add(r);
            }
            return l;
        }

        /// <summary>
        /// ReassignDate is parsed with Convert.ToDateTime, so a blank or unparsable value stops the
        /// load.
        /// </summary>
        public List<ReassignHistory> GetReassignHistory()
        {
            SQLUtils utils = new SQLUtils(domainModelService.GetConnStrForAfapter());
            DataTable dt = utils.GetReassignHistory();
            List<ReassignHistory> l = new List<ReassignHistory>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ReassignHistory h = new ReassignHistory();
                h.ReassignDate = Convert.ToDateTime(dt.Rows[i]["ReassignDate"].ToString());
                h.Company = dt.Rows[i]["Company"].ToString();
                h.RepBefore = dt.Rows[i]["RepBefore"].ToString();
                h.RepAfter = dt.Rows[i]["RepAfter"].ToString();
                h.CoordBefore = dt.Rows[i]["CoordBefore"].ToString();
                h.CoordAfter = dt.Rows[i]["CoordAfter"].ToString();
                h.ReassignedBy = dt.Rows[i]["ReassignedBy"].ToString();
                l.Add(h);
            }
            return l;
        }
    #endregion
    }
}
