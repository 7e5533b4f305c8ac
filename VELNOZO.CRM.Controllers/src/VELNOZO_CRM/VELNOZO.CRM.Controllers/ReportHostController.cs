/*
 * Builds and opens the modal picker dialogs that collect parameters for each report type, as part
 * of the report host controller. Each Show method reads the current user's profile details where
 * needed and resolves an IClientListController from Unity when years must be listed. It then
 * creates a picker model that is handed this controller, and creates the matching window with that
 * model as DataContext and the model's MainWindow as Owner. Models and windows are kept in
 * instance fields, so the public Close and selection methods can reach the last dialog opened.
 * Several pickers derive a flag from service.IsFRVer() and the user's sendmsg value that limits
 * rep and team choices. The revenue picker is filled with users, publications, ad sizes and
 * circulation rows, and reloads its circulations whenever its filter event fires.
 */
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using View = VELNOZO.CRM.Presentation.View;

namespace VELNOZO.CRM.Controllers
{
  /// <summary>
  /// ReportHostController is an application controller handling report types and report data
  /// </summary>
  public partial class ReportHostController : ControllerBase, IReportHostController
  {
    #region Private and Protected

    /// <summary>
    /// Opens the inactive clients picker for the current user, passing the user's mdiversion and id
    /// to the model. The window is stored in m_inactive_client_picker so CloseInactiveClientsPicker
    /// can reach it.
    /// </summary>
    private void ShowInactiveClientsPicker()
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      m_inactive_client_picker_model = new InactiveClientsPickerModel(this, div_mgr, user_id);
      // The Owner comes from the model's MainWindow, which ties the dialog to that window.
      // ShowDialog then blocks this method until the picker is closed.
      m_inactive_client_picker = new View.Reports.InactivieClientsPicker
      {
        Owner = m_inactive_client_picker_model.MainWindow,
        DataContext = m_inactive_client_picker_model
      };

      m_inactive_client_picker.ShowDialog();
    }

    /// <summary>
    /// Does nothing if no inactive clients picker has been created yet. Otherwise it closes the
    /// window most recently created by ShowInactiveClientsPicker.
    /// </summary>
    public void CloseInactiveClientsPicker()
    {
      if (m_inactive_client_picker != null)
      {
        m_inactive_client_picker.Close();
      }
    }

    /// <summary>
    /// Opens the campaign contribution picker. Its model is built from this controller and a client
    /// list controller resolved from Unity.
    /// </summary>
    private void ShowCampaignContributionPicker()
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_campaign_contribution_model = new CampaignContributionPickerModel(this, client_list_controller);
      m_campaign_contribution_picker = new View.Reports.CampaignContributionPicker
      {
        Owner = m_campaign_contribution_model.MainWindow,
        DataContext = m_campaign_contribution_model
      };

      m_campaign_contribution_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the digital sales picker, giving the model the client list controller, the user's
    /// mdiversion and the user's id.
    /// </summary>
    private void ShowDigitalSalesPicker()
    {
      var division_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_digital_sales_picker_model = new DigitalSalesPicketModel(this, client_list_controller, division_mgr, user_id);
      // The mailing year list is set after the model is built and before the window binds to it,
      // so the list is in place when the dialog first renders.
      m_digital_sales_picker_model.MailingYear = GetMailingYearList();
      m_digital_sales_picker = new View.Reports.DigitalSalesPicker
      {
        Owner = m_digital_sales_picker_model.MainWindow,
        DataContext = m_digital_sales_picker_model
      };

      m_digital_sales_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the sales activity picker, with the model built from the current user's mdiversion and
    /// id.
    /// </summary>
    private void ShowSalesActivityPicker()
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      m_sales_activity_picker_model = new SalesActivityPickerModel(this, div_mgr, user_id);
      m_sales_activity_picker = new View.Reports.SalesActivityPicker
      {
        Owner = m_sales_activity_picker_model.MainWindow,
        DataContext = m_sales_activity_picker_model
      };

      m_sales_activity_picker.ShowDialog();
    }

    /// <summary>
    /// Does nothing if the retention picker was never created. Otherwise it closes the window most
    /// recently opened by ShowRetentionPicker.
    /// </summary>
    public void CloseRetentionPicker()
    {
      if (m_retention_picker != null)
      {
        m_retention_picker.Close();
      }
    }

    /// <summary>
    /// Opens the retention picker for the current user and keeps the window in m_retention_picker
    /// for CloseRetentionPicker.
    /// </summary>
    private void ShowRetentionPicker()
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      m_retention_picker_model = new RetentionPickerModel(this, div_mgr, user_id);
      m_retention_picker = new View.Reports.RetentionPicker
      {
        Owner = m_retention_picker_model.MainWindow,
        DataContext = m_retention_picker_model
      };

      m_retention_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the envelope sales per campaign picker. This model takes only the controller; it needs
    /// no user details.
    /// </summary>
    private void ShowEnvSalesPerCampPicker()
    {
      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_camp_picker_model = new EnvSalesPerCampPickerModel(this);
      // Years from client_list_controller.GetYears() are loaded into the model before the view is
      // created, so the year list exists when binding starts.
      m_camp_picker_model.PopulateYears(client_list_controller.GetYears());

      m_camp_picker = new View.Reports.EnvSalesPerCampPicker
      {
        Owner = m_camp_picker_model.MainWindow,
        DataContext = m_camp_picker_model
      };

      m_camp_picker.ShowDialog();
    }

    /// <summary>
    /// Closes the campaign picker only if one was created; the field keeps the last window shown.
    /// </summary>
    public void CloseEnvSalesPerCampPicker()
    {
      if (m_camp_picker != null)
      {
        m_camp_picker.Close();
      }
    }

    /// <summary>
    /// Opens the envelope sales per mailing picker. b controls IsShowVisible1, the locked-rep rule
    /// below and the window title. b1 only controls whether IsPaymentMethod is Visible or Hidden.
    /// </summary>
    private void ShowEnvSalesPerMailingPicker(bool b, bool b1)
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var division_mgr = div_mgr;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_env_sales_per_mailing_model = new EnvSalesPerMailingPickerModel(this, division_mgr, user_id);
      if (b)
      {
        m_env_sales_per_mailing_model.IsShowVisible1 = Visibility.Visible;
      }
      else
      {
        m_env_sales_per_mailing_model.IsShowVisible1 = Visibility.Hidden;
      }

      if (b1)
      {
        m_env_sales_per_mailing_model.IsPaymentMethod = Visibility.Visible;
      }
      else
      {
        m_env_sales_per_mailing_model.IsPaymentMethod = Visibility.Hidden;
      }

      // When mdiversion is 1, REPID is pinned to the current user's id and IsShowVisible is
      // hidden. For any other value, REPID is -1 and IsShowVisible is shown.
      if (div_mgr == 1)
      {
        m_env_sales_per_mailing_model.REPID = profileController.CurrentUserProfile.UserDetails.id;
        m_env_sales_per_mailing_model.IsShowVisible = Visibility.Hidden;
      }
      else
      {
        m_env_sales_per_mailing_model.REPID = -1;
        m_env_sales_per_mailing_model.IsShowVisible = Visibility.Visible;
      }

      // Trace of the outcomes. With IsFRVer true, b true, sendmsg "Y" and mdiversion 2, all reps
      // are forced and the rep, team, switch and unformatted options are all disabled. With
      // IsFRVer true and b false, only the team option is disabled. With IsFRVer false, nothing
      // here changes.
      var FRVer = service.IsFRVer();
      // IsUnfEnbl starts as true and is cleared only in the locked branch just below.
      m_env_sales_per_mailing_model.IsUnfEnbl = true;
      if ((FRVer == true) && (b == true))
      {
        // The lock applies only when sendmsg is exactly "Y" and mdiversion is not 1. For a user
        // with mdiversion 1, REPID stays pinned as set above.
        if ((profileController.CurrentUserProfile.UserDetails.sendmsg == "Y") && (div_mgr != 1))
        {
          m_env_sales_per_mailing_model.IsAllReps = true;
          m_env_sales_per_mailing_model.IsRepsEnbl = false;
          m_env_sales_per_mailing_model.IsTeamEnbl = false;
          m_env_sales_per_mailing_model.IsSwitchReps = false;
          m_env_sales_per_mailing_model.IsUnformatted = false;
          m_env_sales_per_mailing_model.IsUnfEnbl = false;
        }
      }
      else if (FRVer == true)
      {
        m_env_sales_per_mailing_model.IsTeamEnbl = false;
      }

      // Years are loaded after all the flags are set and before the window binds to the model.
      m_env_sales_per_mailing_model.PopulateYears(client_list_controller.GetYears());
      m_env_sales_per_mailing_picker = new View.Reports.EnvSalesPerMailingPicker
      {
        Owner = m_env_sales_per_mailing_model.MainWindow,
        DataContext = m_env_sales_per_mailing_model
      };
      // The title depends on b alone: the plain title when b is true, the "By REP" title when b is
      // false.
      if (b)
      {
        m_env_sales_per_mailing_picker.Title = "Sales Per Mailing Picker";
      }
      else
      {
        m_env_sales_per_mailing_picker.Title = "Sales Per Mailing By REP Picker";
      }

      m_env_sales_per_mailing_picker.ShowDialog();
    }

    /// <summary>
    /// Follows the same steps as ShowEnvSalesPerMailingPicker, but with the solo model and window.
    /// One difference: the locked branch leaves IsUnformatted and IsUnfEnbl unchanged, so IsUnfEnbl
    /// stays true.
    /// </summary>
    private void ShowSoloSalesPerMailingPicker(bool b, bool b1)
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var division_mgr = div_mgr;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();


      m_solo_sales_per_mailing_model = new SoloSalesPerMailingPickerModel(this, division_mgr, user_id);
      if (b)
      {
        m_solo_sales_per_mailing_model.IsShowVisible1 = Visibility.Visible;
      }
      else
      {
        m_solo_sales_per_mailing_model.IsShowVisible1 = Visibility.Hidden;
      }

      if (b1)
      {
        m_solo_sales_per_mailing_model.IsPaymentMethod = Visibility.Visible;
      }
      else
      {
        m_solo_sales_per_mailing_model.IsPaymentMethod = Visibility.Hidden;
      }

      if (div_mgr == 1)
      {
        m_solo_sales_per_mailing_model.REPID = profileController.CurrentUserProfile.UserDetails.id;
        m_solo_sales_per_mailing_model.IsShowVisible = Visibility.Hidden;
      }
      else
      {
        m_solo_sales_per_mailing_model.REPID = -1;
        m_solo_sales_per_mailing_model.IsShowVisible = Visibility.Visible;
      }

      var FRVer = service.IsFRVer();
      m_solo_sales_per_mailing_model.IsUnfEnbl = true;
      // With IsFRVer and b both true, the rep controls are locked for users whose sendmsg is "Y"
      // and whose mdiversion is not 1. With IsFRVer true and b false, only the team option is
      // disabled.
      if ((FRVer == true) && (b == true))
      {
        if ((profileController.CurrentUserProfile.UserDetails.sendmsg == "Y") && (div_mgr != 1))
        {
          m_solo_sales_per_mailing_model.IsAllReps = true;
          m_solo_sales_per_mailing_model.IsRepsEnbl = false;
          m_solo_sales_per_mailing_model.IsTeamEnbl = false;
          m_solo_sales_per_mailing_model.IsSwitchReps = false;
        }
      }
      else if (FRVer == true)
      {
        m_solo_sales_per_mailing_model.IsTeamEnbl = false;
      }

      m_solo_sales_per_mailing_model.PopulateYears(client_list_controller.GetYears());
      m_solo_sales_per_mailing_picker = new View.Reports.SoloSalesPerMailingPicker
      {
        Owner = m_solo_sales_per_mailing_model.MainWindow,
        DataContext = m_solo_sales_per_mailing_model
      };
      // The solo title also depends only on b. A false b gives the "By REP" title.
      if (b)
      {
        m_solo_sales_per_mailing_picker.Title = "Solo Sales Per Mailing Picker";
      }
      else
      {
        m_solo_sales_per_mailing_picker.Title = "Solo Sales Per Mailing By REP Picker";
      }
      m_solo_sales_per_mailing_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the sales by rep summary picker. The model gets the user's mdiversion and id, and the
    /// mailing year list is loaded before the view binds.
    /// </summary>
    private void ShowSalesByRepSumPicker()
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      m_sales_by_rep_sum_picker_model = new SalesByRepSumPickerModel(this, div_mgr, user_id);
      m_sales_by_rep_sum_picker_model.MailingYear = GetMailingYearList();

      m_sales_by_rep_sum_picker = new View.Reports.SalesByRepSumPicker
      {
        Owner = m_sales_by_rep_sum_picker_model.MainWindow,
        DataContext = m_sales_by_rep_sum_picker_model
      };

      m_sales_by_rep_sum_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the "not in mailing" envelope picker. q0 is true only when IsFRVer() is true and
    /// sendmsg equals "Y". For example, IsFRVer true with sendmsg "N" gives false. q0 is passed to
    /// the model together with the user's user_division.
    /// </summary>
    private void ShowNotInByMailingEnvPicker()
    {
      bool q0;
      var FRVer = service.IsFRVer();
      var sUserDivision = profileController.CurrentUserProfile.UserDetails.user_division;
      if (FRVer == false)
      {
        q0 = false;
      }
      else
      {
        if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
        {
          q0 = false;
        }
        else
        {
          q0 = true;
        }
      }
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var division_mgr = div_mgr;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_not_in_mailing_env_picker_model = new NotInMailingEnvPickerModel(this, division_mgr, user_id, q0, sUserDivision);
      m_not_in_mailing_env_picker_model.PopulateYears(client_list_controller.GetYears());
      // For a user with mdiversion 1, this selects the rep from RepsList whose ID matches the
      // user's id and marks it checked. It also turns off and disables the all-reps choice and
      // disables the rep list. It runs after the constructor, which is what fills RepsList.
      if (div_mgr == 1)
      {
        // FirstOrDefault yields null when no entry in RepsList has a matching ID.
        m_not_in_mailing_env_picker_model.SelectedRep = m_not_in_mailing_env_picker_model.RepsList.Where(p => p.ID == profileController.CurrentUserProfile.UserDetails.id).FirstOrDefault();
        m_not_in_mailing_env_picker_model.SelectedRep.IsChecked = true;
        m_not_in_mailing_env_picker_model.IsAllReps = false;
        m_not_in_mailing_env_picker_model.IsEnblAllReps = false;
        m_not_in_mailing_env_picker_model.RepsEnbl = false;
      }
      m_not_in_mailing_env_pucker_view = new View.Reports.NotInMailingEnvPicker
      {
        Owner = m_not_in_mailing_env_picker_model.MainWindow,
        DataContext = m_not_in_mailing_env_picker_model
      };

      m_not_in_mailing_env_pucker_view.ShowDialog();
    }

    /// <summary>
    /// Opens the covers order picker. The model is built first, then loaded with the years from the
    /// client list controller before the view is created.
    /// </summary>
    private void ShowEnvCoversPicker()
    {
      m_covers_order_picker_mode = new CoversOrderPickerModel(this);

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_covers_order_picker_mode.PopulateYears(client_list_controller.GetYears());

      m_covers_order_picker_view = new View.Reports.CoversOrderPicker
      {
        Owner = m_covers_order_picker_mode.MainWindow,
        DataContext = m_covers_order_picker_mode
      };

      m_covers_order_picker_view.ShowDialog();
    }

    /// <summary>
    /// Opens the insertion order picker. q0 follows the same rule as in
    /// ShowNotInByMailingEnvPicker: IsFRVer() and sendmsg "Y" must both hold.
    /// </summary>
    private void ShowInsertionOrderPick(int flag)
    {
      bool q0;
      var FRVer = service.IsFRVer();
      var sUserDivision = profileController.CurrentUserProfile.UserDetails.user_division;
      if (FRVer == false)
      {
        q0 = false;
      }
      else
      {
        if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
        {
          q0 = false;
        }
        else
        {
          q0 = true;
        }
      }

      m_ins_order_picker_model = new InseryionOrderPickerModel(this, q0, sUserDivision);

      // A flag of 1 preselects all campaigns and all zones and hides the completed-only option.
      // Any other flag leaves the model's own defaults in place.
      if (flag == 1)
      {
        m_ins_order_picker_model.IsAllCamps = true;
        m_ins_order_picker_model.IsAllZones = true;
        m_ins_order_picker_model.IsCompletedOnlyVisible = Visibility.Hidden;
      }

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_ins_order_picker_model.PopulateYears(client_list_controller.GetYears());

      m_ins_order_picker = new View.Reports.InsertionOrderPicker
      {
        Owner = m_ins_order_picker_model.MainWindow,
        DataContext = m_ins_order_picker_model
      };
      m_ins_order_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the insertion and cover order picker using the same steps as ShowInsertionOrderPick.
    /// FullDisplayVersion is true only when IsFRVer() is true and sendmsg equals "Y".
    /// </summary>
    private void ShowInsertionAndCoverOrderPick(int flag)
    {
      bool FullDisplayVersion;
      var fullDisplayWrapper = service.IsFRVer();

      var sUserDivision = profileController.CurrentUserProfile.UserDetails.user_division;
      if (fullDisplayWrapper == false)
      {
        FullDisplayVersion = false;
      }
      else
      {
        if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
        {
          FullDisplayVersion = false;
        }
        else
        {
          FullDisplayVersion = true;
        }
      }

      m_ins_cov_order_picker_model = new InsertionAndCoverOrderPickerModel(this, FullDisplayVersion, sUserDivision);

      // As with insertion orders, a flag of 1 selects all campaigns and zones and hides the
      // completed-only option.
      if (flag == 1)
      {
        m_ins_cov_order_picker_model.IsAllCamps = true;
        m_ins_cov_order_picker_model.IsAllZones = true;
        m_ins_cov_order_picker_model.IsCompletedOnlyVisible = Visibility.Hidden;
      }

      IClientListController client_list_controller = Unity.ResolveFor<IClientListController>();

      m_ins_cov_order_picker_model.PopulateYears(client_list_controller.GetYears());

      m_ins_cov_order_picker = new View.Reports.InsertionAndCoverOrderPicker
      {
        Owner = m_ins_cov_order_picker_model.MainWindow,
        DataContext = m_ins_cov_order_picker_model
      };
      m_ins_cov_order_picker.ShowDialog();
    }

    /// <summary>
    /// Opens the time summary picker. Its model takes only the controller, and no user or year data
    /// is loaded here.
    /// </summary>
    private void ShowTimeSumPicker()
    {
      m_sumtimemodel = new SumTimePickerModel(this);

      m_timeSumPicker = new View.Reports.TimeSummaryPicker
      {
        Owner = m_sumtimemodel.MainWindow,
        DataContext = m_sumtimemodel
      };

      m_timeSumPicker.ShowDialog();
    }

    /// <summary>
    /// Opens the time tracking picker. Users from GetPeopleGrList are sorted case-insensitively by
    /// FullName and mapped from id to name.
    /// </summary>
    private void ShowTrackingPicker()
    {
      timeTrackingPicker = new View.Reports.TimeTrackingPicker();

      var usersList = GetPeopleGrList();
      usersList.Sort((p1, p2) => String.Compare(p1.FullName, p2.FullName, true));
      Dictionary<int, string> usersDict = new Dictionary<int, string>();
      for (int i = 0; i < usersList.Count; i++)
      {
        var user = usersList[i];
        int id = user.id;
        string value = user.FullName;
        // The empty catch makes a repeated id skip its later entries, so the name that comes first
        // in sorted order is kept. For example, id 5 as "Brown" and id 5 as "adams" keeps "adams".
        try
        {
          usersDict.Add(id, value);
        }
        catch { }
      }

      // The same dictionary is given to both the view and its model. Execute opens the window
      // instead of ShowDialog, and no Owner is assigned here.
      timeTrackingPicker.UsersDict = usersDict;
      timeTrackingPicker.DataContext = new TimeTrackingPickerModel(usersDict);
      timeTrackingPicker.Execute();
    }

    /// <summary>
    /// Fills and opens the revenue report picker. It loads users, publications, mailing years, ad
    /// sizes and an initial circulation list, then calls Excecute.
    /// </summary>
    private void ShowRevenueReportDlg()
    {
      revenueReportPicker = new View.Reports.RevenueReportPicker();

      // Removing the handler before adding it leaves RevenueFilterChanged subscribed exactly once
      // on this window.
      revenueReportPicker.OnFilterCircrChanged -= RevenueFilterChanged;
      revenueReportPicker.OnFilterCircrChanged += RevenueFilterChanged;

      var usersList = GetUsersList();
      usersList.Sort((p1, p2) => String.Compare(p1.FullName, p2.FullName, true));
      Dictionary<int, string> usersDict = new Dictionary<int, string>();
      for (int i = 0; i < usersList.Count; i++)
      {
        var user = usersList[i];
        int id = user.id;
        string value = user.FullName;
        // Dictionary.Add throws on a repeated key. This loop has no catch, so every user id from
        // GetUsersList must be distinct.
        usersDict.Add(id, value);
      }

      revenueReportPicker.UsersDict = usersDict;

      var publicationList = GetPublications();
      // Publications are sorted case-insensitively by name and keyed by id, and Add again requires
      // unique ids.
      publicationList.Sort((p1, p2) => String.Compare(p1.name, p2.name, true));
      Dictionary<int, string> publDict = new Dictionary<int, string>();
      for (int i = 0; i < publicationList.Count; i++)
      {
        var mag = publicationList[i];
        int id = mag.id;
        string value = mag.name;
        publDict.Add(id, value);
      }

      revenueReportPicker.PublDict = publDict;

      revenueReportPicker.YearsList = GetMailingYearList();

      // Ad sizes are sorted by description and keyed by adsizeDecimal cast to double. Two sizes
      // with equal decimal values would collide on Add.
      List<adsize> adsizesList = service.GetAllAdsize().ToList();
      adsizesList.Sort((p1, p2) => String.Compare(p1.adsizedesc, p2.adsizedesc, true));
      Dictionary<double, string> adsizesdict = new Dictionary<double, string>();
      for (int i = 0; i < adsizesList.Count; i++)
      {
        var size = adsizesList[i];
        double id = (double)size.adsizeDecimal;
        string value = size.adsizedesc;
        adsizesdict.Add(id, value);
      }
      revenueReportPicker.AdSizeDict = adsizesdict;

      // The first circulation list is loaded with empty strings for both the years filter and the
      // publication filter.
      DataTable data_tbl = GetRevenueMailingData("", "");
      List<CirculationsRevenue> circs_list = new List<CirculationsRevenue>();
      // Each row's ID and Circ columns are parsed from their string form into an int and a double.
      // Display is kept as text, and every entry is created with false as its last argument.
      for (int i = 0; i < data_tbl.Rows.Count; i++)
      {
        var q0 = Convert.ToInt32(data_tbl.Rows[i]["ID"].ToString());
        var q1 = Convert.ToDouble(data_tbl.Rows[i]["Circ"].ToString());
        var q2 = data_tbl.Rows[i]["Display"].ToString();
        var circ = new CirculationsRevenue(q0, q1, q2, false);
        circs_list.Add(circ);
      }

      revenueReportPicker.CircList = circs_list;

      revenueReportPicker.Excecute();
    }

    /// <summary>
    /// Handles the picker's filter event. It reloads the circulation rows for the chosen years and
    /// publications and replaces CircList on the open window with a new list.
    /// </summary>
    private void RevenueFilterChanged(string years_str, string publ_str)
    {
      var DataTable = GetRevenueMailingData(years_str, publ_str);
      List<CirculationsRevenue> circs_list = new List<CirculationsRevenue>();
      for (int i = 0; i < DataTable.Rows.Count; i++)
      {
        var q0 = Convert.ToInt32(DataTable.Rows[i]["ID"].ToString());
        var q1 = Convert.ToDouble(DataTable.Rows[i]["Circ"].ToString());
        var q2 = DataTable.Rows[i]["Display"].ToString();
        var circ = new CirculationsRevenue(q0, q1, q2, false);
        circs_list.Add(circ);
      }

      revenueReportPicker.CircList = circs_list;
    }

    /// <summary>
    /// Creates a new SQLUtils on connectionString for each call and returns its DataTable. A null
    /// result is passed back as null.
    /// </summary>
    DataTable GetRevenueMailingData(string years, string publ)
    {
      var sqlUtils = new SQLUtils(connectionString);
      var dt = sqlUtils.GetRevenueMailingData(years, publ);
      if (dt == null)
        return null;
      return dt;
    }

    /// <summary>
    /// Opens the company statistics picker. The mailing years are set in the model's object
    /// initializer, so they are present before the view binds.
    /// </summary>
    private void ShowCompanyStatisticPicker()
    {
      m_company_stat_model = new CompanyStatisticModel(this) { MailingYear = GetMailingYearList() };

      m_company_stat_picker = new View.Reports.CompanyStatisticPicker
      {
        Owner = m_company_stat_model.MainWindow,
        DataContext = m_company_stat_model
      };

      m_company_stat_picker.ShowDialog();
    }

    /// <summary>
    /// Closes the company statistics window. It expects ShowCompanyStatisticPicker to have created
    /// m_company_stat_picker first.
    /// </summary>
    public void CloseCopmanyStat()
    {
      m_company_stat_picker.Close();
    }

    /// <summary>
    /// Opens the second sales by rep summary picker. It wires the window's OnPublChecked event so
    /// that checking a publication reloads the mailings in the model.
    /// </summary>
    private void ShowSalesByRepSumPicker1()
    {
      var div_mgr = profileController.CurrentUserProfile.UserDetails.mdiversion;
      var user_id = profileController.CurrentUserProfile.UserDetails.id;

      m_sales_by_rep_sum_model1 = new SalesByRepSumModel1(this, div_mgr, user_id);
      m_sales_by_rep_sum_model1.MailingYear = GetMailingYearList();

      m_sales_by_rep_sum_picker1 = new View.Reports.SalesByRepSumPicker1
      {
        Owner = m_sales_by_rep_sum_model1.MainWindow,
        DataContext = m_sales_by_rep_sum_model1
      };

      // The handler is attached after the model field is assigned, so PublChecked always finds the
      // model built for this window.
      m_sales_by_rep_sum_picker1.OnPublChecked -= PublChecked;
      m_sales_by_rep_sum_picker1.OnPublChecked += PublChecked;

      m_sales_by_rep_sum_picker1.ShowDialog();
    }

    /// <summary>
    /// Forwards the publication-checked event to the current model's MagMailingsPupulate.
    /// </summary>
    void PublChecked()
    {
      m_sales_by_rep_sum_model1.MagMailingsPupulate();
    }

    /// <summary>
    /// Selects every row in the second rep summary picker's grid. It returns at once if that picker
    /// has not been opened yet.
    /// </summary>
    public void SelectAllPublRepSumData()
    {
      if (m_sales_by_rep_sum_picker1 == null)
      {
        return;
      }
      for (int i = 0; i < m_sales_by_rep_sum_picker1.DataGr.Items.Count; i++)
      {
        // Each grid item is cast to MailingDto before it is added to the selection, so every row
        // must hold a MailingDto for the cast to succeed.
        m_sales_by_rep_sum_picker1.DataGr.SelectedItems.Add((MailingDto)m_sales_by_rep_sum_picker1.DataGr.Items[i]);
      }
    }

    /// <summary>
    /// Opens the exclusive rep picker. A true flag shows the category view and hides the page view;
    /// a false flag shows the page view and hides the category view.
    /// </summary>
    private void ShowExclusivePicket(bool flag)
    {
      exclusive_picker_model = new ExclusiveRepPickerModel(this);
      exclusive_picker_model.MailingYear = GetMailingYearList();
      if (flag)
      {
        exclusive_picker_model.IsPageRep = Visibility.Hidden;
        exclusive_picker_model.IsCategRep = Visibility.Visible;
      }
      else
      {
        exclusive_picker_model.IsPageRep = Visibility.Visible;
        exclusive_picker_model.IsCategRep = Visibility.Hidden;
      }
      exclusive_picker_view = new View.Reports.ExclusiveRepPickerView
      {
        Owner = exclusive_picker_model.MainWindow,
        DataContext = exclusive_picker_model
      };
      // The view receives a direct reference to this controller before ShowDialog blocks, so the
      // reference is set while the dialog is open.
      exclusive_picker_view.m_report_host_contr = this;
      exclusive_picker_view.ShowDialog();
    }
    #endregion
  }
}
