/*
 * Builds and shows this controller's modal pickers and the Sales Analysis chart document, using
 * the current user's profile to decide which options each picker exposes. Each method creates a
 * fresh view model and window, stores both in controller fields and then blocks in ShowDialog;
 * callers read the user's choices from those fields or return values once the dialog closes. The
 * same pattern runs through every method: read mdiversion and the user id from profileController,
 * set visibility flags on the view model, then build the window with the view model as DataContext
 * and Owner taken from it. Class fields such as m_showrep_type, m_is_team and m_multi_oper_visible
 * are set outside these methods and change how the next dialog is configured, so they must hold
 * the wanted values before the call.
 */
using AvalonDock;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Services;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using Action = System.Action;

using AnalysisReport = VELNOZO.CRM.Presentation.View.Reports.brateviaDataSetTableAdapters.LeadSalesPercentageSaleSummeryTableAdapter;
using DialogWindow = Spaxsys.Controls.DialogWindow;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        private void ShowSalesAnalysisView()
        {
            // Called with all defaults, so the rep list, source and type controls are not shown;
            // it replaces the datePickerViewModel field, and that field is read below once the
            // modal dialog closes.
            ShowDatePickerDialog();

            // Only an explicit Cancel aborts; any other dialog result goes on to query the chosen
            // range.
            if (datePickerViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

            var sDate = datePickerViewModel.SelectedStartDate;
            var eDate = datePickerViewModel.SelectedEndDate;
            var chartData = new List<KeyValuePair<string, double>>();
            var ds = new brateviaDataSet.LeadSalesPercentageSaleSummeryDataTable();
            // A new SqlConnection is built from the controller's connection string for this one
            // fill; the table adapter alias points at the lead sales percentage summary adapter.
            var ta = new AnalysisReport { Connection = new SqlConnection(connectionString) };
            // Fills the typed table with one row per data row returned for the start and end
            // dates; each row carries assignedto, fname, lname, lead and sold columns used below.
            ta.Fill(ds, sDate, eDate);
            // An empty result shows a warning and leaves any open Sales Analysis tab untouched.
            if (!ds.AsEnumerable().Any())
            {
                MessageBox.Show("No records found, try again with different date", "Sales Analysis",
                       MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;

            }
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;

            List<SalesAnalysisDto> salesPeople;
            // With mdiversion 3 the chart keeps only rows whose assignedto matches an id in the
            // user's ReportingUsers; every other value of mdiversion keeps all rows. Distinct uses
            // SalesAnalysisDto's own equality, so repeated rows for one person fold into one entry
            // only as far as that type's Equals treats them as equal.
            if (mdiversion == 3)
                salesPeople = ds.AsEnumerable().Where(leadItem =>
                    profileController.CurrentUserProfile.ReportingUsers.Any(p => p.id == leadItem.Field<int>("assignedto"))).Select(leadItem => new SalesAnalysisDto
                    {
                        AssignedTo = leadItem.Field<int>("assignedto"),
                        FName = leadItem.Field<string>("fname"),
                        LName = leadItem.Field<string>("lname")
                    }).Distinct().ToList();
            else
                salesPeople = ds.AsEnumerable().Select(leadItem => new SalesAnalysisDto
                {
                    AssignedTo = leadItem.Field<int>("assignedto"),
                    FName = leadItem.Field<string>("fname"),
                    LName = leadItem.Field<string>("lname")
                }).Distinct().ToList();

            foreach (SalesAnalysisDto salesPerson in salesPeople)
            {
                // The lambdas below capture pid, so each iteration filters on that person's
                // AssignedTo.
                var pid = salesPerson;
                // Leads and sold are summed over all rows for the person before dividing, so the
                // percentage is weighted by lead count rather than averaged per row.
                var leads = ds.AsEnumerable().Where(l => l.Field<int>("assignedto") == pid.AssignedTo).Sum(sd => sd.Field<int>("lead"));
                var sold = ds.AsEnumerable().Where(l => l.Field<int>("assignedto") == pid.AssignedTo).Sum(sd => sd.Field<int>("sold"));
                var key = $"{salesPerson.FName} {salesPerson.LName}";
                // The cast to double keeps the fraction; for example 10 sold out of 40 leads gives
                // 0.25 * 100 = 25.0, while integer division would give 0.
                var perc = (((double)sold / leads) * 100);
                // Labels are first and last name joined by a space, so two people with the same
                // name produce two points with the same label.
                chartData.Add(new KeyValuePair<string, double>(key, perc));
            }

            // A new view model is created on each run, so reopening the report with other dates
            // replaces the chart data rather than merging it.
            salesAnalysisViewModel = new SalesAnalysisViewModel(this)
            {
                ChartData = chartData
            };

            //create a new document-content in the dock-panel
            var tab = DocumentsList.Where(doc => doc.Title == "Sales Analysis").FirstOrDefault();

            // An existing tab is reused by title: its view gets the new view model and is brought
            // to the front, so only one Sales Analysis document stays open. The cast assumes the
            // tab's content is a SalesAnalysisView.
            if (tab != null)
            {
                ((SalesAnalysisView)tab.Content).DataContext = salesAnalysisViewModel;
                DockManager.ActiveContent = tab;
                return;
            }

            var dc = new DocumentContent();
            var reportview = new SalesAnalysisView
            {
                DataContext = salesAnalysisViewModel
            };
            dc.Content = reportview;
            dc.Title = "Sales Analysis";
            // The Closed handler is attached before the document is added to DocumentsList, so the
            // controller is told when the user closes the tab.
            dc.Closed += NewDocumentClosed;
            DocumentsList.Add(dc);
            // Setting ActiveContent after adding shows the new document as the selected tab.
            DockManager.ActiveContent = dc;
        }
        private void ShowAccountsSalesPerMailingReportView()
        {
            // The nested Model initializer sets ReportType on the Model object the view model
            // already holds; it does not replace Model.
            accountsalesPerMailingReportViewModel = new ReportHostViewModel(this)
            {
                Model =
                {
                    ReportType = ReportTypes.AccountSalesPerMailing
                }
            };

            // The document title, report type and view model are handed to CreateReportDocument,
            // which builds the report tab.
            CreateReportDocument("Accounts Sales Per-Mailing", ReportTypes.AccountSalesPerMailing, accountsalesPerMailingReportViewModel);

        }
        private void ShowNewClientPicker()
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            // The picker model gets the user id and mdiversion so it can limit what the current
            // user may choose.
            m_new_client_picker_model = new NewClientPickerModel(this, userid, mdiversion);
            m_new_client_picker = new NewClientPicker
            {
                Owner = m_new_client_picker_model.MainWindow,
                DataContext = m_new_client_picker_model
            };
            // Modal: the call returns only after the picker closes, and the choices stay in
            // m_new_client_picker_model.
            m_new_client_picker.ShowDialog();
        }
        /// <summary>
        /// Each flag turns one control of the date picker on or off; when off, most use Hidden,
        /// which in WPF keeps the control's layout space, while the type selector uses Collapsed
        /// and frees its space.
        /// </summary>
        private void ShowDatePickerView(bool isRepListVisible = true, bool isPaymentTypeVisible = false, bool isSourceVisible = false, bool joint = false, bool MR = false, bool isTypes = false)
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            datePickerViewModel = new DatePickerViewModel(this, mdiversion, userid);
            if (isTypes)
                datePickerViewModel.IsTypeVisible = Visibility.Visible;
            else
                datePickerViewModel.IsTypeVisible = Visibility.Collapsed;

            // The multiple-reps area is shown only when MR is true; within it, users with
            // mdiversion 1 cannot pick all reps, while every other role can.
            if (!MR)
                datePickerViewModel.MRepsVisible = Visibility.Hidden;
            else
            {
                datePickerViewModel.MRepsVisible = Visibility.Visible;
                if (mdiversion == 1)
                    datePickerViewModel.IsAllRepsEnbl = false;
                else
                    datePickerViewModel.IsAllRepsEnbl = true;
            }
            if (!joint)
                datePickerViewModel.JointVis = Visibility.Hidden;
            else
                datePickerViewModel.JointVis = Visibility.Visible;
            // Rep type visibility comes from the m_showrep_type field, not from a parameter, so it
            // must be set before this call.
            if (!m_showrep_type)
                datePickerViewModel.RepTypeVisible = Visibility.Hidden;
            else
                datePickerViewModel.RepTypeVisible = Visibility.Visible;
            if (!isSourceVisible)
                datePickerViewModel.IsSourceVisible = Visibility.Hidden;
            else
                datePickerViewModel.IsSourceVisible = Visibility.Visible;

            if (isRepListVisible)
                datePickerViewModel.IsRepListVisible = Visibility.Visible;
            else
                datePickerViewModel.IsRepListVisible = Visibility.Hidden;
            if (isPaymentTypeVisible)
                datePickerViewModel.IsPaymentTypeVisible = Visibility.Visible;
            else
                datePickerViewModel.IsPaymentTypeVisible = Visibility.Hidden;

            datePickerView = new DatePickerView
            {
                Owner = datePickerViewModel.MainWindow,
                DataContext = datePickerViewModel
            };

            // mdiversion is read again from the profile and passed to EnableAll, which adjusts the
            // window's controls for that value before it is shown.
            int iv = profileController.CurrentUserProfile.UserDetails.mdiversion;
            datePickerView.EnableAll(iv);
            datePickerView.ShowDialog();
        }
        /// <summary>
        /// Public counterpart used by callers and by ShowSalesAnalysisView; it returns the same
        /// view model stored in datePickerViewModel, whose DialogResult and selected dates are
        /// valid once ShowDialog returns.
        /// </summary>
        public DatePickerViewModel ShowDatePickerDialog(bool isRepListVisible = false, bool issourcevis = false, bool isTypes = false)
        {
            //create new datepickermodel
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            datePickerViewModel = new DatePickerViewModel(this, mdiversion, userid);
            // Rep type, joint and multiple-reps controls are always hidden here, unlike
            // ShowDatePickerView where parameters decide them.
            datePickerViewModel.RepTypeVisible = Visibility.Hidden;
            datePickerViewModel.JointVis = Visibility.Hidden;
            datePickerViewModel.MRepsVisible = Visibility.Hidden;
            if (isTypes)
                datePickerViewModel.IsTypeVisible = Visibility.Visible;
            else
                datePickerViewModel.IsTypeVisible = Visibility.Collapsed;

            // When issourcevis is true the source control is left as the new view model sets it by
            // default; only false forces it Hidden.
            if (!issourcevis)
                datePickerViewModel.IsSourceVisible = Visibility.Hidden;
            if (isRepListVisible)
                datePickerViewModel.IsRepListVisible = Visibility.Visible;
            else
                datePickerViewModel.IsRepListVisible = Visibility.Hidden;
            // The m_multi_oper_visible field, set outside this method, decides whether the
            // multiple-selection control appears.
            if (m_multi_oper_visible)
                datePickerViewModel.IsMultipleVisible = Visibility.Visible;
            else
                datePickerViewModel.IsMultipleVisible = Visibility.Hidden;

            datePickerView = new DatePickerView
            {
                Owner = datePickerViewModel.MainWindow,
                DataContext = datePickerViewModel
            };
            int iv = profileController.CurrentUserProfile.UserDetails.mdiversion;
            datePickerView.EnableAll(iv);
            datePickerView.ShowDialog();
            return datePickerViewModel;
        }
        private void ShowRepSelectionView()
        {
            // This view model is built with -1 in place of the mdiversion and user id that the
            // other rep selection methods pass, and the coordinator part is always collapsed.
            repSelectionViewModel = new RepSelectionViewModel(this, -1, -1, false)
            {
                IsCoordPartVisible = Visibility.Collapsed
            };

            // The generic DialogWindow hosts a RepSelectionView; no Owner is set here, unlike the
            // other dialogs.
            repSelectionView = new DialogWindow
            {
                Title = "Rep Selection",
                Content = new RepSelectionView(),
                DataContext = repSelectionViewModel
            };
            repSelectionView.ShowDialog();
        }
        public int ShowRepSelectionWindow(bool show_rep_part)
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            // The coordinator part shows only when show_rep_part is true.
            repSelectionViewModel = new RepSelectionViewModel(this, mdiversion, userid, false);

            if (show_rep_part)
                repSelectionViewModel.IsCoordPartVisible = Visibility.Visible;
            else
                repSelectionViewModel.IsCoordPartVisible = Visibility.Collapsed;

            repSelectionView = new DialogWindow
            {
                Title = "Rep Selection",
                Content = new RepSelectionView(),
                DataContext = repSelectionViewModel
            };
            repSelectionView.ShowDialog();
            // Returns the selected contact's id, or -1 when the dialog closed with nothing
            // selected, whatever the dialog result.
            if (repSelectionViewModel.SelectedContact != null)
                return repSelectionViewModel.SelectedContact.id;
            return -1;
        }
        /// <summary>
        /// Opens the rep/coordinator dialog preloaded from the sales header and returns the chosen
        /// rep id through the return value and the coordinator and alternate user through out
        /// parameters. Every path assigns all out values: -999 means no coordinator or alternate
        /// (or cleared), and -1 on every value means no rep was chosen.
        /// </summary>
        public int ShowRepCoordSelectionWindow(out int coord_id, out int alter_id, out string alter_name, salesheader sh)
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            repSelectionViewModel = new RepSelectionViewModel(this, mdiversion, userid, false);
            repSelectionViewModel.IsCoordPartVisible = Visibility.Visible;
            // The rep is preselected from sh.users; coordinator and alternate are preselected only
            // when the header has them.
            repSelectionViewModel.SelectedContact = sh.users;
            if (sh.usercoord != null)
                repSelectionViewModel.SelectedCoord = sh.usercoord;
            if (sh.alteruserid != null)
            {
                // The alternate is looked up by id in AlterUserList; if that id is not in the
                // list, SelectedAlter becomes null and the dialog opens with no alternate.
                repSelectionViewModel.SelectedAlter = repSelectionViewModel.AlterUserList.Where(p => p.id == sh.alteruserid).FirstOrDefault();
            }

            repSelectionView1 = new RepSelectionView1
            {
                Title = "Rep/Coord Selection",
                Owner = repSelectionViewModel.MainWindow,
                DataContext = repSelectionViewModel
            };
            repSelectionView1.ShowDialog();
            // Cancel returns -1 with -999 for coordinator and alternate and an empty name, which
            // differs from the no-rep case below that uses -1.
            if (repSelectionViewModel.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                coord_id = -999;
                alter_id = -999;
                alter_name = "";
                return -1;
            }
            if (repSelectionViewModel.SelectedContact != null)
            {
                if (repSelectionViewModel.SelectedCoord != null)
                {
                    // A selected coordinator is still reported as -999 when the clear option is
                    // ticked, so the caller can remove an existing coordinator. For example, with
                    // coordinator 5 selected and IsClearCoord true, coord_id is -999.
                    if (repSelectionViewModel.IsClearCoord == true)
                        coord_id = -999;
                    else
                        coord_id = repSelectionViewModel.SelectedCoord.id;
                }
                else
                    coord_id = -999;

                if (repSelectionViewModel.SelectedAlter != null)
                {
                    // Same rule for the alternate user: clearing gives -999 and an empty name even
                    // when one is selected.
                    if (repSelectionViewModel.IsClearAlterUser == true)
                    {
                        alter_id = -999;
                        alter_name = "";
                    }
                    else
                    {
                        alter_id = repSelectionViewModel.SelectedAlter.id;
                        // The name is first and last name joined by a space; for example an
                        // alternate with id 7 gives alter_id 7 and that joined name.
                        alter_name = repSelectionViewModel.SelectedAlter.fname + " " + repSelectionViewModel.SelectedAlter.lname;
                    }
                }
                else
                {
                    alter_id = -999;
                    alter_name = "";
                }
                return repSelectionViewModel.SelectedContact.id;
            }
            // Reached only when the dialog was not cancelled but no rep is selected.
            coord_id = -1;
            alter_id = -1;
            alter_name = "";
            return -1;
        }
        private void ShowAccHoldsPicker()
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            // The role passed to the model is the user's mdiversion value itself.
            int role_id = mdiversion;
            m_acc_holds_model = new AccountHoldsReportModel(this, role_id, userid);
            m_acc_holds_model.MailingYear = GetMailingYearList();
            // For mdiversion 1 the current user is made the default user in the picker, before the
            // window is built.
            if (mdiversion == 1)
            {
                m_acc_holds_model.MakeDefaultUser(profileController.CurrentUserProfile.UserDetails.id);
            }


            m_acc_holds_picker = new AccountHoldsReportPicket
            {
                Owner = m_acc_holds_model.MainWindow,
                DataContext = m_acc_holds_model
            };
            m_acc_holds_picker.ShowDialog();
        }
        private void ShowMailingListPickerViewNew()
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            mailingListPickerViewNewModel = new MailingListPickerViewNewModel(this);
            mailingListPickerViewNewModel.MailingYear = GetMailingYearList();

            // As in the account holds picker, mdiversion 1 presets the current user as the
            // default.
            if (mdiversion == 1)
            {
                mailingListPickerViewNewModel.MakeDefaultUser(profileController.CurrentUserProfile.UserDetails.id);
            }
            mailingListPickerViewNew = new MalingListPickerViewNew
            {
                Owner = mailingListPickerViewNewModel.MainWindow,
                DataContext = mailingListPickerViewNewModel
            };
            mailingListPickerViewNew.ShowDialog();
        }
        private void ShowMailingListPickerView(bool c_visible, bool isnotice, publication sel_item, bool showdataparameers = false, bool showPaymentType = true, bool show_team = false)
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            // m_is_team is passed into the model and also decides below whether the team control
            // is made visible.
            mailingListPickerViewModel = new MailingListPickerViewModel(this, userid, mdiversion, m_is_team);
            mailingListPickerViewModel.MailingYear = GetMailingYearList();
            // MagTagVis and NoticeVisible are only changed in one direction; otherwise they keep
            // the view model's default visibility.
            if (!m_show_tags_cond)
                mailingListPickerViewModel.MagTagVis = Visibility.Hidden;
            // When all payment types can be shown, the option starts unticked.
            if (m_show_all_pay_type)
            {
                mailingListPickerViewModel.IsShowAllPaymentTypes = Visibility.Visible;
                mailingListPickerViewModel.IsAllPaymentTypes = false;
            }
            else
            {
                mailingListPickerViewModel.IsShowAllPaymentTypes = Visibility.Collapsed;
            }
            if (m_is_team)
            {
                mailingListPickerViewModel.IsTeam = Visibility.Visible;
            }
            mailingListPickerViewModel.IsPayMethod = Visibility.Collapsed;
            if (isnotice)
                mailingListPickerViewModel.NoticeVisible = Visibility.Visible;
            if (showdataparameers)
                mailingListPickerViewModel.DataParameters = Visibility.Visible;
            else
                mailingListPickerViewModel.DataParameters = Visibility.Hidden;

            mailingListPickerViewModel.IsVisibleSctiveMailings = Visibility.Hidden;

            mailingListPickerViewModel.ControlsStackVislibility = Visibility.Hidden;
            if (mdiversion == 1)
                mailingListPickerViewModel.RBVisibility = Visibility.Hidden; // a rep sees his own sales only, as in the advanced picker; set before the window is built (no change notice)
            mailingListPickerView = new MailingListPickerView
            {
                Owner = mailingListPickerViewModel.MainWindow,
                DataContext = mailingListPickerViewModel
            };
            // The preselected publication is set after the window is built, so the window must
            // react to this change through the view model.
            if (sel_item != null)
            {
                mailingListPickerViewModel.SelectedPubl = sel_item;
            }

            // With contracts visible, the view's current index is saved in m_selected_index and
            // ShowChanged is subscribed; removing it first keeps the handler attached at most
            // once.
            mailingListPickerView.MakeContractsVisible(c_visible);
            if (c_visible)
            {
                m_selected_index = mailingListPickerView.SelectedIndex();
                mailingListPickerView.OnContractChanged -= ShowChanged;
                mailingListPickerView.OnContractChanged += ShowChanged;
            }
            // The unformatted rep option is always hidden and the units selection is customized
            // before the dialog opens.
            mailingListPickerView.MakeUnformattedRepVisible(false);
            mailingListPickerView.CustomizeSelectedUnits();

            if (showPaymentType == false)
                mailingListPickerViewModel.IsPaymentTypeVisible = Visibility.Hidden;
            // Users with mdiversion 1 never see the reps list for sales per mailing; other users
            // see it only when m_show_reps_second_time is set and their sendmsg value is not "Y".
            if (profileController.CurrentUserProfile.UserDetails.mdiversion == 1)
                mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Collapsed;
            else
            {
                if (m_show_reps_second_time)
                {
                    if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                        mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Visible;
                    else
                        mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Collapsed;
                }
                else
                    mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Collapsed;
            }

            // Single selection must be applied before ShowDialog, since the call blocks until the
            // window closes.
            if (m_make_single_selection)
                mailingListPickerView.MakeSingleSelection();
            mailingListPickerView.ShowDialog();

        }
        /// <summary>
        /// Opens the mailing list picker with its controls stack hidden and returns the selected
        /// mailing list ids as the view model formats them.
        /// </summary>
        public string ShowShowMailingListPickerWindow()
        {
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int userid = profileController.CurrentUserProfile.UserDetails.id;
            mailingListPickerViewModel = new MailingListPickerViewModel(this, userid, mdiversion, m_is_team);
            mailingListPickerViewModel.MailingYear = GetMailingYearList();
            mailingListPickerViewModel.ControlsStackVislibility = Visibility.Hidden;
            mailingListPickerView = new MailingListPickerView
            {
                Owner = mailingListPickerViewModel.MainWindow,
                DataContext = mailingListPickerViewModel
            };
            mailingListPickerView.ShowDialog();
            // Only an OK result returns the selection; any other result returns String.Empty.
            if (mailingListPickerViewModel.DialogResult == System.Windows.Forms.DialogResult.OK)
                return mailingListPickerViewModel.MailingListIds;
                
            return String.Empty;
        }
    }
}
