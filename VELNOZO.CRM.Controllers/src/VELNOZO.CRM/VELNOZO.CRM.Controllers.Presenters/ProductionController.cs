/*
 * Drives the production screens of the CRM. It answers MvvmLight messages that open the docked
 * production grid and its art-update window. From the grid's row actions it opens client cards,
 * copy, time-tracking, art-status, page-count (RS) and history dialogs, and it maps SQLUtils
 * DataTables into DTOs for the view models. Views call back through IProductionController, so
 * state lives in fields: the open views and models, the client card's starting values, and the
 * export parameters a background worker reads. New screens are added to DocumentsList and
 * activated, and NewDocumentClosed resets or saves state when one closes.
 */
namespace VELNOZO.CRM.Controllers
{
  using VELNOZO.CRM.Common;
  using AvalonDock;
  using VELNOZO.CRM.Common.Base.Controllers;
  using VELNOZO.CRM.Domain;
  using VELNOZO.CRM.Presentation.View;
  using VELNOZO.CRM.Presentation.ViewModel;
  using VELNOZO.CRM.Presentation.ViewModel.Common;
  using VELNOZO.CRM.Presentation.ViewModel.Controllers;
  using VELNOZO.CRM.Presentation.ViewModel.Model;
  using VELNOZO.CRM.Service.Contracts;
  using VELNOZO.CRM.Service.Contracts.DTO;
  using VELNOZO.CRM.Utils;
  using GalaSoft.MvvmLight.Messaging;
  using Spaxsys.Controls;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Xml;

  /// <summary>
  /// Implements IProductionController on ControllerBase, using the inherited DocumentsList and
  /// DockManager throughout. An instance registers for messages in its constructor and keeps its
  /// open views in fields, so later calls from those views reach the same screens.
  /// </summary>
  public class ProductionController : ControllerBase, IProductionController
  {
    /// <summary>
    /// Background worker created anew for each batch export; only its DoWork handler is attached.
    /// </summary>
    private BackgroundWorker m_worker;
    /// <summary>
    /// The client card's view model. It is non-null while a card is open and is nulled by the card
    /// document's Closed handler, which lets ShowSelectedClient, Upl and ContractChanged tell
    /// whether a card is live.
    /// </summary>
    private NewContactViewModel newContactViewModel;
    private CopyViewProdDetailsModel copyViewProdDetailsModel;
    private CopyViewProdDetails copyViewProdDetails;
    private IProfileController profileController;
    /// <summary>
    /// Created on the first ShowProduction message and reset to null when the production document
    /// closes, so the next ShowProduction rebuilds the whole grid view.
    /// </summary>
    private ProductionViewModel productionViewModel;
    /// <summary>
    /// The client card view opened last, handed to the client list controller so both controllers
    /// work on the same card.
    /// </summary>
    private NewContactView m_new_contact_view;

    /// <summary>
    /// Shows a modal copy-details dialog filled from one production row. A DBNull value becomes an
    /// empty string through ToString.
    /// </summary>
    public void ShowCopyView(DataRow dr)
    {
      copyViewProdDetailsModel = new CopyViewProdDetailsModel(this);
      copyViewProdDetails = new CopyViewProdDetails { DataContext = copyViewProdDetailsModel };

      // Column names are fixed here; the row's table must have all nine, or the DataRow indexer
      // throws ArgumentException.
      copyViewProdDetailsModel.CompanyName = dr["companyname"].ToString();
      copyViewProdDetailsModel.FileName = dr["file_name"].ToString();
      copyViewProdDetailsModel.AdSize = dr["adsize"].ToString();
      copyViewProdDetailsModel.RunOut = dr["runOut"].ToString();
      copyViewProdDetailsModel.Category = dr["category"].ToString();
      copyViewProdDetailsModel.Page = dr["page"].ToString();
      copyViewProdDetailsModel.ArtIn = dr["art_in"].ToString();
      copyViewProdDetailsModel.ArtSo = dr["art_so"].ToString();
      copyViewProdDetailsModel.ArtSoMethod = dr["artso_method"].ToString();

      // SpecData joins company and file name with one space, e.g. company "Example Co" and file
      // "ad12.pdf" give "Example Co ad12.pdf".
      copyViewProdDetailsModel.SpecData =
      copyViewProdDetailsModel.CompanyName + " " + copyViewProdDetailsModel.FileName;

      // ShowDialog blocks until the dialog closes; nothing is read back from the model afterwards.
      copyViewProdDetails.ShowDialog();
    }

    /// <summary>
    /// Empty body: selecting a sales detail has no effect in this controller.
    /// </summary>
    public void SelectedListToView(SalesDetailDto item)
    {
    }

    /// <summary>
    /// Built without a connection string and used here only for the header-to-column map that
    /// MakeProduvtionMap fills and GetSortedCol reads; database calls go through m_sql_utils1 or a
    /// fresh SQLUtils.
    /// </summary>
    private SQLUtils m_sql_utils = new SQLUtils();

    /// <summary>
    /// Registers for messages first, then resolves the domain service and client list controller.
    /// m_sql_utils1 needs the domain service's connection string, so that resolve must come before
    /// it.
    /// </summary>
    public ProductionController()
    {
      RegisterMessages();
      domainModelService = Unity.ResolveFor<IDomainModelService>();
      clientListController = Unity.ResolveFor<IClientListController>();
      // The cast to the concrete ClientListController throws InvalidCastException if the resolved
      // IClientListController is another type; the concrete type is needed for
      // SetNewContactViewObj.
      m_cc = (ClientListController) clientListController;
      m_sql_utils1 = new SQLUtils(domainModelService.GetConnStrForAfapter());
    }

    private void RegisterMessages()
    {
        // Every Messages value sent through the default messenger reaches Messagehandler, which
        // dispatches on the value.
        Messenger.Default.Register<Messages>(this, new Action<Messages>(Messagehandler));
    }

    /// <summary>
    /// Resolves the profile controller on every call and stores it in profileController, which
    /// SetSize, GetUserDetail and the export worker later read without resolving it themselves.
    /// </summary>
    public UserProfile GetCurrentUserProfile()
    {
        profileController = Unity.ResolveFor<IProfileController>();
        return profileController.CurrentUserProfile;
    }

    /// <summary>
    /// Returns the mapped value for the production grid's sorted column, and the column's display
    /// name through disp_col. It needs the production view built and ProdMap filled, which the
    /// ShowProduction branch does, and it depends on ProdMap containing that header.
    /// </summary>
    public string GetSortedCol(out string disp_col)
    {
        var a = m_production_view.SortedCol;
        disp_col = a;
        // ProdMap is keyed by the grid header, the same names GetHeaderList supplied when the map
        // was made.
        return m_sql_utils.ProdMap[a];
    }

    /// <summary>
    /// Dispatches messenger notifications. ShowProduction opens or re-activates the production
    /// document. ProductionUpdate opens the update window, and the Cancel and Submit messages close
    /// it. WinResize saves grid column widths, and DocClose does nothing.
    /// </summary>
    private void Messagehandler(VELNOZO.CRM.Common.Messages message)
    {
      if (message == VELNOZO.CRM.Common.Messages.ShowProduction)
      {
        // First open, or first open after the document closed: the view model, view, document and
        // column visibility are all built here.
        if (this.productionViewModel == null)
        {
          this.productionViewModel = new ProductionViewModel(this);
          productionViewModel.Title = "Production view";
          productionview = new ProductionView();
          // Context-menu actions on grid rows come back through ProductionRowAction.
          productionview.OnRowAction += this.ProductionRowAction;

          productionview.DataContext = productionViewModel;
          // The grid layout comes from the profile's GridViewsData XML, the same document SetSize
          // writes column widths into.
          productionview.LoadGridData(profileController.GridViewsData);
          productionViewModel.CLGrid = productionview.GetGrid();

          // The document wraps the view; the cast back to ProductionView a few lines down is of
          // this same object.
          AvalonDock.DocumentContent newDc = new AvalonDock.DocumentContent
          {
            Content = (ProductionView)productionview
          };
          newDc.Title = "Production view";

          // Closeable, and its Closed event runs NewDocumentClosed, which nulls the view model so
          // the next open rebuilds.
          newDc.IsCloseable = true;
          newDc.Closed += new EventHandler(this.NewDocumentClosed);

          // m_production_view and productionview refer to the same ProductionView.
          // m_production_view is the one checked by ShowSelectedClient, GetSortedCol and the
          // Make...Visible wrappers.
          m_production_view = (ProductionView)newDc.Content;

          m_production_view.FranchiseData = productionViewModel.FranchiseData;

          m_prod_header_list = m_production_view.GetHeaderList();
          // The header list feeds the map GetSortedCol reads, so sort lookups only work after this
          // runs.
          m_sql_utils.MakeProduvtionMap(m_prod_header_list);
          UserProfile profile = GetCurrentUserProfile();
          // PT visibility depends on mdiversion and operid_str, and Contains is a substring test.
          // With mdiversion 1 and operid_str "3,11", PT shows because "11" is found; a null
          // operid_str keeps it hidden. mdiversion 0 always shows it.
          if (profile.UserDetails.mdiversion != 0)
          {
            if (profile.UserDetails.operid_str == null)
            {
              m_production_view.MakePTVisible(false);
            }
            else if (profile.UserDetails.operid_str.Contains("10") || profile.UserDetails.operid_str.Contains("11"))
            {
              m_production_view.MakePTVisible(true);
            }
            else
            {
              m_production_view.MakePTVisible(false);
            }
          }
          else
          {
            m_production_view.MakePTVisible(true);
          }
          // With mdiversion 1 or 2, Fin is hidden, Company shows only when operid_str contains
          // "9", and Status is left untouched. Any other value shows Company and Status; then 0
          // and 5 keep Fin and Status shown, while other values hide both. For example, mdiversion
          // 3 ends with Company shown and Fin and Status hidden.
          if (profile.UserDetails.mdiversion == 1 || profile.UserDetails.mdiversion == 2)
          {
            m_production_view.MakeFinVisible(false);
            int val_company = 9;
            string type = val_company.ToString();

            if (profile.UserDetails.operid_str == null)
            {
              m_production_view.MakeCompanyVisible(false);
            }
            else if (profile.UserDetails.operid_str.Contains(type))
            {
              m_production_view.MakeCompanyVisible(true);
            }
            else
            {
              m_production_view.MakeCompanyVisible(false);
            }
          }
          else
          {
            m_production_view.MakeCompanyVisible(true);
            m_production_view.MakeStatusVisible(true);
            if (profile.UserDetails.mdiversion == 0 || profile.UserDetails.mdiversion == 5)
            {
              m_production_view.MakeFinVisible(true);
              m_production_view.MakeStatusVisible(true);
            }
            else
            {
              m_production_view.MakeFinVisible(false);
              m_production_view.MakeStatusVisible(false);
            }
          }
          // The return skips the lookup below, which only serves a view model that already exists.
          DocumentsList.Add(newDc);
          DockManager.ActiveContent = newDc;
          return;
        }

        // When the view model exists, the document is looked up by title; if it is still open, it
        // is just activated.
        var found_prod_view = DocumentsList.Where(doc => doc.Title == productionViewModel.Title).FirstOrDefault();
        if (found_prod_view != null)
        {
          DockManager.ActiveContent = found_prod_view;
          return;
        }
        else
        {
          // The view model exists but no document carries its title: the existing view is wrapped
          // in a new document, keeping its grid state, without running the visibility setup again.
          AvalonDock.DocumentContent newDc = new AvalonDock.DocumentContent
          {
            Content = (ProductionView)productionview
          };
          newDc.Title = productionViewModel.Title;
          newDc.Closed += new EventHandler(this.NewDocumentClosed);
          DocumentsList.Add(newDc);
          DockManager.ActiveContent = newDc;
          return;
        }
      }
      else if (message == VELNOZO.CRM.Common.Messages.ProductionUpdate)
      {
        // Update window for the production row currently selected in productionViewModel. The
        // sign-off choices are the names from FillArtMethodsList.
        productionUpdateViewModel = new ProductionUpdateViewModel(productionViewModel.ProductionIdSelected);
        productionUpdateViewModel.SignOffMethods = FillArtMethodsList().Select(m => m.Name).ToList();
        produtionUpdateView = new ProductionUpdateView();
        produtionUpdateView.DataContext = productionUpdateViewModel;
        produtionUpdateWindow = new DialogWindow();
        produtionUpdateWindow.Title = "Production Update Window";
        produtionUpdateWindow.Content = produtionUpdateView;

        produtionUpdateWindow.Show();
        // Applies the chosen update to the current area or to all areas when the view model
        // reports Ok.
        if (productionUpdateViewModel.DialogResult == DialogResults.Ok)
        {
          if (productionUpdateViewModel.IsUpdateCurrentArea)
          {
            UpdateCurrentArea(productionUpdateViewModel.UpdateType);
          }
          else if (productionUpdateViewModel.IsUpdateAllArea)
          {
            UpdateAllAreas(productionUpdateViewModel.UpdateType);
          }
        }
      }
      else if (message == VELNOZO.CRM.Common.Messages.ProductionUpdateCancel)
      {
        // Cancel and submit both close the window only while the view is set, then null the view,
        // so a repeated message does nothing.
        if (produtionUpdateView != null)
        {
          produtionUpdateWindow.Close();
          produtionUpdateView = null;
        }
      }
      else if (message == VELNOZO.CRM.Common.Messages.ProductionUpdateSubmit)
      {
        // Applies the update before the window closes, because UpdateAllAreas and
        // UpdateCurrentArea read the file name from produtionUpdateView.
        ProcessProductionUpdate();
        if (produtionUpdateView != null)
        {
          produtionUpdateWindow.Close();
          produtionUpdateView = null;
        }
      }
      else if (message == VELNOZO.CRM.Common.Messages.WinResize) // resize event
      {
        // Saves the production grid's column widths into the profile XML under the ProdMagList
        // node on every window resize.
        if (productionview != null)
        {
          SetSize(productionview.GetGrid(), "ProdMagList");
        }
      }
      else if (message == VELNOZO.CRM.Common.Messages.DocClose)
      {
      }
    }

    /// <summary>
    /// Applies a submitted update: all areas first, then the current area, each when its flag is
    /// set. Both run when both flags are true, and nothing happens if the window was never opened.
    /// </summary>
    private void ProcessProductionUpdate()
    {
      if (productionUpdateViewModel == null)
      {
        return;
      }

      if (productionUpdateViewModel.IsUpdateAllArea)
      {
        UpdateAllAreas(productionUpdateViewModel.UpdateType);
      }

      if (productionUpdateViewModel.IsUpdateCurrentArea)
      {
        UpdateCurrentArea(productionUpdateViewModel.UpdateType);
      }
    }

    /// <summary>
    /// Only stores the value in m_production_view_parent.
    /// </summary>
    public void SetProductionViewParent(int parent_val)
    {
        m_production_view_parent = parent_val;
    }

    /// <summary>
    /// Updates the selected production across all areas using the type chosen in the update window,
    /// then the file name if one was entered. It reports success when the final result is positive.
    /// </summary>
    private void UpdateAllAreas(UpdateTypes type)
    {
      if (productionUpdateViewModel == null)
      {
        return;
      }
      // The result stays -1 when the type matches no case, so with no file name either, the
      // failure message appears.
      int result = -1;
      switch (type)
      {
        case UpdateTypes.ArtIn:
          // Each case passes SelectedDate, the selected production id and IsBlankChecked; SignOff
          // and All also pass the chosen sign-off method.
          result = domainModelService.UpdateArtInAllAreas(productionUpdateViewModel.SelectedDate, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
        break;

        case UpdateTypes.Proof:
          result = domainModelService.UpdateProofAll(productionUpdateViewModel.SelectedDate, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;
        case UpdateTypes.SignOff:
          result = domainModelService.UpdateSignOffAll(productionUpdateViewModel.SelectedDate, productionUpdateViewModel.SelectedSingOffMethod, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;
        case UpdateTypes.All:
          result = domainModelService.UpdateArtStatusAllAreaFull(productionUpdateViewModel.SelectedDate, productionUpdateViewModel.SelectedSingOffMethod, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;
      }

      // A non-null file name replaces result with the file-name update's count, so the message
      // then reflects that update. For example, a date update returning 0 and a file update
      // returning 3 give "Update successful".
      String fileName = produtionUpdateView.GetFileName();
      if (fileName != null)
      {
        result = domainModelService.UpdateFileNameAllAreas(fileName, productionViewModel.ProductionIdSelected);
      }

      // Success refreshes the grid data through the view model; failure leaves the grid as it is.
      if (result > 0)
      {
        MessageBox.Show("Update successful", "Production Update", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        productionViewModel.UpdateDataAfterSaving();
      }
      else
      {
        MessageBox.Show("Update failed, please try again.", "Production Update", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Same view as productionview, set when the document is first built; closing the document does
    /// not clear it.
    /// </summary>
    private ProductionView m_production_view;
    /// <summary>
    /// Column headers of the production grid, taken when the view is built and used to make the
    /// sort map.
    /// </summary>
    private List<string> m_prod_header_list;
    /// <summary>
    /// Shared SQLUtils bound to the adapter connection string, used by the RS, meta, franchise, SOM
    /// and export queries.
    /// </summary>
    private SQLUtils m_sql_utils1;

    /// <summary>
    /// Closes the art-status dialog if one was ever opened; the reference is kept after closing.
    /// </summary>
    public void CloseProductionUpdateViewNew()
    {
      if (m_production_update_new_view != null)
      {
        m_production_update_new_view.Close();
      }
    }

    /// <summary>
    /// Shows the art-status dialog modally. Flag 0 means one production, prod_id. Any other flag
    /// means the list prodids, and prod_id is ignored. On Accept it writes the art result of each
    /// id through a new SQLUtils, then returns the button code to the caller.
    /// </summary>
    public int ShowProductionUpdateViewNew(int prod_id, List<int> prodids, int flag)
    {
      m_production_update_new_view_model = new ProductionUpdateNewViewModel(this);
      m_production_update_new_view = new ProductionUpdateNewView();
      m_production_update_new_view.Owner = m_production_update_new_view_model.MainWindow;
      m_production_update_new_view.DataContext = m_production_update_new_view_model;
      List<int> lids = new List<int>();
      // Single production: the dialog starts from that production's data, and its ArtResult is
      // written as it is.
      if (flag == 0)
      {
        lids.Add(prod_id);
        m_production_update_new_view_model.LIDS = lids;
        m_production_update_new_view_model.PrepareDefaultData(prod_id);
        m_production_update_new_view.ShowDialog();

        // ButtonCode 1 is Accept; any other code writes nothing.
        if (m_production_update_new_view_model.ButtonCode == 1) //Accept
        {
          SQLUtils dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
          dbutil.UpdateArtmagazines(prod_id, m_production_update_new_view_model.ArtResult);
          // productionViewModel is null once the production document has closed, so the refresh is
          // skipped then.
          if (productionViewModel != null)
          {
            productionViewModel.UpdateDataAfterSaving();
          }
        }
      }
      else
      {
        lids = prodids;
        m_production_update_new_view_model.LIDS = lids;
        // One id seeds the defaults from that production; several ids pass -1, the value
        // GetArtProductionData treats as a multiple choice.
        if (prodids.Count == 1)
        {
          m_production_update_new_view_model.PrepareDefaultData(prodids[0]);
        }
        else
        {
          m_production_update_new_view_model.PrepareDefaultData(-1);
        }
        m_production_update_new_view.ShowDialog();
        if (m_production_update_new_view_model.ButtonCode == 1) //Accept
        {
          SQLUtils dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());

          // Each production's result comes from GetArtResult applied to that production's own
          // stored art data, read again per id.
          foreach (int m_prod_id in prodids)
          {
            dbutil.UpdateArtmagazines(m_prod_id, m_production_update_new_view_model.GetArtResult(GetArtProductionData(m_prod_id)));
          }
        }
      }
      return m_production_update_new_view_model.ButtonCode;
    }

    /// <summary>
    /// Counts areas for the given ids through a fresh SQLUtils.
    /// </summary>
    public int GetAreasQTY(List<int> ids)
    {
      SQLUtils dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetAreasQTY(ids);
    }

    /// <summary>
    /// Reads the stored proof, art-in and sign-off dates, plus file name and art method, for one
    /// production. An id of -1 returns null dates, an empty file name and method "NA". Otherwise
    /// only the first row is read, so an empty result table throws IndexOutOfRangeException.
    /// </summary>
    public ArtProductionData GetArtProductionData(int prod_id)
    {
      ArtProductionData apd = new ArtProductionData();
      if (prod_id == -1) //multiple choice
      {
        apd.ProofDate = null;
        apd.ArtInDate = null;
        apd.SignOffDate = null;
        apd.FileName = "";
        apd.ArtMethod = "NA";
      }
      else
      {
        // A fresh SQLUtils per call, built from the adapter connection string.
        SQLUtils dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
        DataTable dt1 = dbutil.GetArtProductionData(prod_id);
        // Blank or whitespace date text, including DBNull, which ToString turns into "", becomes
        // null. Other text is parsed by Convert.ToDateTime in the current culture and throws
        // FormatException if it is not a date.
        string field1 = dt1.Rows[0]["SentToClient"].ToString();
        if (field1.Trim() != string.Empty)
        {
          apd.ProofDate = Convert.ToDateTime(field1);
        }
        else
        {
          apd.ProofDate = null;
        }
        field1 = dt1.Rows[0]["ArtInWork"].ToString();
        if (field1.Trim() != string.Empty)
        {
          apd.ArtInDate = Convert.ToDateTime(field1);
        }
        else
        {
          apd.ArtInDate = null;
        }
        field1 = dt1.Rows[0]["ArtSignOff"].ToString();
        if (field1.Trim() != string.Empty)
        {
          apd.SignOffDate = Convert.ToDateTime(field1);
        }
        else
        {
          apd.SignOffDate = null;
        }
        apd.FileName = dt1.Rows[0]["FileName"].ToString();
        apd.ArtMethod = dt1.Rows[0]["artso_method"].ToString();
      }
      return apd;
    }

    /// <summary>
    /// Fixed sign-off method list with IDs 0 to 4 in this order; the update window only takes the
    /// names.
    /// </summary>
    public List<ArtMethods> FillArtMethodsList()
    {
      List<ArtMethods> l = new List<ArtMethods>();
      ArtMethods item1 = new ArtMethods();
      item1.ID = 0;
      item1.Name = "Faxed";
      l.Add(item1);
      item1 = new ArtMethods();
      item1.ID = 1;
      item1.Name = "Email";
      l.Add(item1);
      item1 = new ArtMethods();
      item1.ID = 2;
      item1.Name = "Signed";
      l.Add(item1);
      item1 = new ArtMethods();
      item1.ID = 3;
      item1.Name = "Verbal";
      l.Add(item1);
      item1 = new ArtMethods();
      item1.ID = 4;
      item1.Name = "By Rep";
      l.Add(item1);
      return l;
    }

    /// <summary>
    /// Single-area counterpart of UpdateAllAreas: the same type switch, file-name override and
    /// messages, but calling the per-area service methods.
    /// </summary>
    private void UpdateCurrentArea(UpdateTypes type)
    {
      int result = -1;
      switch (type)
      {
        case UpdateTypes.ArtIn:
          result = domainModelService.UpdateArtIn(productionUpdateViewModel.SelectedDate, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;

        case UpdateTypes.Proof:
          result = domainModelService.UpdateProof(productionUpdateViewModel.SelectedDate, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;
        case UpdateTypes.SignOff:
          result = domainModelService.UpdateSignOff(productionUpdateViewModel.SelectedDate, productionUpdateViewModel.SelectedSingOffMethod, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;
        case UpdateTypes.All:
          result = domainModelService.UpdateArtStatusAll(productionUpdateViewModel.SelectedDate, productionUpdateViewModel.SelectedSingOffMethod, productionViewModel.ProductionIdSelected, productionUpdateViewModel.IsBlankChecked);
          break;
      }

      String fileName = produtionUpdateView.GetFileName();
      if (fileName != null)
      {
        result = domainModelService.UpdateFileName(fileName, productionViewModel.ProductionIdSelected);
      }

      if (result > 0)
      {
        MessageBox.Show("Update successful", "Production Update", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        productionViewModel.UpdateDataAfterSaving();
      }
      else
      {
        MessageBox.Show("Update failed, please try again.", "Production Update", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }

    /// <summary>
    /// Handles Closed for production and RS documents. A closed ProductionView nulls
    /// productionViewModel so the next ShowProduction rebuilds it; grid widths are saved; and an RS
    /// view's timer is stopped.
    /// </summary>
    private void NewDocumentClosed(object sender, System.EventArgs e)
    {
      if (((AvalonDock.DocumentContent)sender).Content is ProductionView)
      {
        productionViewModel = null;
      }
      // productionview itself is never cleared, so once the grid has been built, widths are saved
      // whenever any of these documents closes.
      if (productionview != null)
      {
        SetSize(productionview.GetGrid(), "ProdMagList");
      }

      var dc = (AvalonDock.DocumentContent)sender;
      var content = dc.Content;
      if (content is RSProductionView)
      {
          var control = content as RSProductionView;
          if (control != null)
          {
              // The cast throws if the RS view's DataContext is not an RSProductionViewModel.
              var rsProductionViewModel = (RSProductionViewModel)control.DataContext;
              rsProductionViewModel.StopTimer();
          }
      }
    }

    /// <summary>
    /// Writes each column's width into the profile XML under the named child of the root. The Field
    /// whose Name equals the column's SortMemberPath gets Size "Auto" or the numeric width; a
    /// column 120 wide writes Size="120". Columns without a matching Field, and a missing node, are
    /// skipped. Only the in-memory XmlDocument changes here.
    /// </summary>
    private void SetSize(DataGrid grid, string node)
    {
      XmlNode n = profileController.GridViewsData.DocumentElement.SelectSingleNode(node);
      if (n == null)
      {
        return;
      }

      for (int i = 0; i < grid.Columns.Count; i++)
      {
        string sortKey = grid.Columns[i].SortMemberPath;
        XmlElement el1 = (XmlElement)n.SelectSingleNode(string.Format("Field[@Name='{0}']", sortKey));
        if (el1 != null)
        {
          if (grid.Columns[i].Width.IsAuto)
          {
            el1.SetAttribute("Size", "Auto");
          }
          else
          {
            el1.SetAttribute("Size", grid.Columns[i].Width.Value.ToString());
          }
        }
      }
    }

    /// <summary>
    /// Opens the time-tracking dialog with the adapter connection string; Execute receives the
    /// user, company and mailing name.
    /// </summary>
    public void ShowTimeTracking(string company_name, int user_id, string mailing_name)
    {
      TimeTrackingDlg dlg = new TimeTrackingDlg();
      dlg.ConnStr = domainModelService.GetConnStrForAfapter();
      dlg.Execute(user_id, company_name, mailing_name);
    }

    /// <summary>
    /// Pane created once for client cards; OnExecComm replaces it with a new one when the Document
    /// command runs.
    /// </summary>
    AvalonDock.DockablePane NewContactPane = null;

    /// <summary>
    /// Closes the open client card after the card reports a deletion (b true).
    /// </summary>
    void OnContactDeleted(bool b)
    {
      if (b)
          if (this.NewContactDocument != null)
              this.NewContactDocument.Close();
    }

    /// <summary>
    /// Opens the client card for leadId as a document, replacing any card already open. Calls are
    /// ignored while the production view reports IsHeader or IsScroll. Otherwise it loads the
    /// contact, builds a fresh NewContactViewModel and records the contact's starting values so Upl
    /// can restore them.
    /// </summary>
    public void ShowSelectedClient(int leadId)
    {
      if (m_production_view != null)
      {
        if (m_production_view.IsHeader == true)
        {
          return;
        }
        if (m_production_view.IsScroll == true)
        {
          return;
        }
      }

      var item = domainModelService.GetContactDetailById(leadId);

      AvalonDock.ResizingPanel rp = DockManager.Content as AvalonDock.ResizingPanel;

      // Closing the previous card can already run its Closed handler, which disposes and nulls the
      // view model; the inner check keeps Dispose from being called twice in that case.
      if (newContactViewModel != null) // for avoiding double calling
      {
        NewContactDocument.Close();
        if (newContactViewModel != null)
        {
          newContactViewModel.Dispose();
        }
        newContactViewModel = null;
      }

      // The pane is added to the dock layout only once, and only when the dock's root content is a
      // ResizingPanel.
      if (NewContactPane == null)
      {
        NewContactPane = new AvalonDock.DockablePane();
        if (rp != null)
        {
            rp.Children.Add(NewContactPane);
        }
      }
      newContactViewModel = new NewContactViewModel(this.clientListController, false, 1);
      newContactViewModel.ContactDetail = item;
      newContactViewModel.OnContactDeleted += this.OnContactDeleted;
      // Starting values go into both the view model and this controller's orig fields, and Upl
      // reads the controller copies. Any exception here is swallowed, leaving the later fields
      // unset.
      try
      {
        newContactViewModel.m_contact_name_orig = item.contactname;
        m_contact_name_orig = item.contactname;

        newContactViewModel.m_companynameorig = item.companyname;
        m_companynameorig = item.companyname;

        newContactViewModel.m_extreferenceorig = item.ExternalReference;
        m_extreferenceorig = item.ExternalReference;

        newContactViewModel.m_addrorig = item.address;
        m_addrorig = item.address;

        newContactViewModel.m_cityorig = item.city;
        m_cityorig = item.city;

        newContactViewModel.Province = item.province;
        m_provinceorig = item.province;

        // The province is matched by ShortName; FirstOrDefault gives null when no province has
        // that name.
        newContactViewModel.m_selectedprovinceorig = newContactViewModel.Provinces.Where(p => p.ShortName == item.province).FirstOrDefault();

        m_selectedprovince = newContactViewModel.Provinces.Where(p => p.ShortName == item.province).FirstOrDefault();

        newContactViewModel.m_postalcodeorig = item.postalcode;
        m_postalcodeorig = item.postalcode;

        newContactViewModel.m_phone1orig = item.phone1;
        m_phone1orig = item.phone1;
        newContactViewModel.m_phone2orig = item.phone2;
        m_phone2orig = item.phone2;

        newContactViewModel.m_email1orig = item.email;
        m_email1orig = item.email;

        // email2 is kept only in the view model, so Upl does not restore it.
        newContactViewModel.m_email2orig = item.email2;

        newContactViewModel.m_faxoriginal = item.fax;
        m_faxoriginal = item.fax;

        newContactViewModel.m_websiteoriginal = item.website;
        m_websiteoriginal = item.website;

        newContactViewModel.m_artnameorig = item.artname;
        m_artnameorig = item.artname;

        newContactViewModel.m_artphoneorig = item.artphone;
        m_artphoneorig = item.artphone;

        newContactViewModel.m_artemailorig = item.artemail;
        m_artemailorig = item.artemail;

        newContactViewModel.m_artnotesorig = item.artNotes;
        m_artnotesorig = item.artNotes;
      }
      catch
      {
      }

      // Each card is a new dockable document titled with the company name and shown as a document
      // in the dock manager.
      NewContactDocument = new AvalonDock.DockableContent();
      NewContactDocument.Title = item.companyname;
      NewContactDocument.IsCloseable = true;
      NewContactDocument.DockableStyle = DockableStyle.TopBorder;
      NewContactDocument.Content = new NewContactView { DataContext = newContactViewModel };

      m_new_contact_view = (NewContactView)NewContactDocument.Content;
      // Removing each handler before adding it keeps exactly one subscription of ContractChanged
      // and Upl per view.
      m_new_contact_view.OnContractChanged -= new NewContactView.ShowContactChanged(this.ContractChanged);
      m_new_contact_view.OnContractChanged += new NewContactView.ShowContactChanged(this.ContractChanged);
      m_new_contact_view.OnUploaded -= new NewContactView.Uploaded(this.Upl);
      m_new_contact_view.OnUploaded += new NewContactView.Uploaded(this.Upl);

      // Hands the view to the client list controller so it works on the same card.
      m_cc.SetNewContactViewObj(m_new_contact_view);

      // Closing the card disposes and drops its view model; ShowSelectedClient, Upl and
      // ContractChanged all test for that null.
      NewContactDocument.Closed += (sender, arg) =>
      {
        newContactViewModel.Dispose();
        newContactViewModel = null;
      };

      // Every command binding of the document routes to OnExecComm, once per binding.
      for (int i = 0; i < NewContactDocument.CommandBindings.Count; i++)
      {
        CommandBinding cmm = NewContactDocument.CommandBindings[i];
        cmm.Executed -= new ExecutedRoutedEventHandler(this.OnExecComm);
        cmm.Executed += new ExecutedRoutedEventHandler(this.OnExecComm);
      }

      NewContactDocument.ShowAsDocument(DockManager);
      // Loading flags are cleared after the card is shown, and Mouse.OverrideCursor goes back to
      // the arrow.
      newContactViewModel.loadingPage = false;
      newContactViewModel.loadingCounter = 0;
      Mouse.OverrideCursor = Cursors.Arrow;
    }

    /// <summary>
    /// Dock document of the open client card; null until the first card opens.
    /// </summary>
    private AvalonDock.DockableContent NewContactDocument = null;
    /// <summary>
    /// Holds the value passed to SetProductionViewParent; 0 until set.
    /// </summary>
    private int m_production_view_parent = 0;

    /// <summary>
    /// Runs on the card's OnUploaded event. When the view model's m_button_code is 0, every
    /// editable field is set back to the value the card opened with. Exceptions from the setters
    /// are swallowed.
    /// </summary>
    void Upl()
    {
      if (newContactViewModel == null)
      {
        return;
      }
      if (newContactViewModel.m_button_code == 0)
      {
        try
        {
          newContactViewModel.ContactName = m_contact_name_orig;
          newContactViewModel.CompanyName = m_companynameorig;
          newContactViewModel.ExternalReference = m_extreferenceorig;
          newContactViewModel.Address = m_addrorig;
          newContactViewModel.City = m_cityorig;
          newContactViewModel.Province = m_provinceorig;
          newContactViewModel.SelectedProvince = m_selectedprovince;
          newContactViewModel.PostalCode = m_postalcodeorig;
          newContactViewModel.Phone1 = m_phone1orig;
          newContactViewModel.Phone2 = m_phone2orig;
          newContactViewModel.Email1 = m_email1orig;
          newContactViewModel.Fax = m_faxoriginal;
          newContactViewModel.Website = m_websiteoriginal;
          newContactViewModel.Artname = m_artnameorig;
          newContactViewModel.Artphone = m_artphoneorig;
          newContactViewModel.Artemail = m_artemailorig;
          newContactViewModel.ArtNotes = m_artnotesorig;
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Passes the contract group index chosen in the view to the card's view model, if a card is
    /// open.
    /// </summary>
    void ContractChanged(int ind)
    {
      if (newContactViewModel != null)
      {
        newContactViewModel.SelectedContractsGroup = ind;
      }
    }

    /// <summary>
    /// Values the current client card opened with, filled by ShowSelectedClient and read by Upl.
    /// </summary>
    private string m_contact_name_orig;
    private clientstatus m_selectedclientstatus;
    private string m_companynameorig;
    private string m_extreferenceorig;
    private categorygroup m_selectedcategorygroup;
    private source m_selectedleadsourceorig;
    private string m_addrorig;
    private string m_cityorig;
    private string m_provinceorig;
    private ProvincesDTO m_selectedprovince;
    private string m_postalcodeorig;
    private string m_phone1orig;
    private string m_phone2orig;
    private string m_email1orig;
    private string m_faxoriginal;
    private string m_websiteoriginal;
    private string m_artnameorig;
    private string m_artphoneorig;
    private string m_artemailorig;
    private string m_artnotesorig;

    /// <summary>
    /// For the routed command named "Document", a new DockablePane becomes NewContactPane and is
    /// added to the root ResizingPanel if there is one; other commands are ignored.
    /// </summary>
    private void OnExecComm(object sender, ExecutedRoutedEventArgs ee)
    {
      if (((RoutedCommand)ee.Command).Name == "Document")
      {
        AvalonDock.ResizingPanel rp = DockManager.Content as AvalonDock.ResizingPanel;
        NewContactPane = new AvalonDock.DockablePane();
        if (rp != null)
        {
            rp.Children.Add(NewContactPane);
        }
      }
    }

    /// <summary>
    /// The update window's model, view and window. The view is nulled on cancel or submit, and both
    /// area-update methods read the file name from it.
    /// </summary>
    private ProductionUpdateViewModel productionUpdateViewModel;
    private ProductionUpdateView produtionUpdateView;
    private DialogWindow produtionUpdateWindow;

    private IDomainModelService domainModelService;
    private ClientListController m_cc;
    private IClientListController clientListController;

    private ProductionView productionview;
    private ProductionUpdateNewView m_production_update_new_view;
    private ProductionUpdateNewViewModel m_production_update_new_view_model;

    /// <summary>
    /// Latest RS page-count view and model. Each new RS document replaces both, so the methods
    /// using them act on the RS view opened most recently.
    /// </summary>
    private RSProductionViewModel m_rs_production_view_model;
    private RSProductionView m_rs_production_view;

    /// <summary>
    /// Disposes the update window's view model if one was created; no other view or model is
    /// disposed here.
    /// </summary>
    public override void Dispose()
    {
      if (productionUpdateViewModel != null)
      {
        productionUpdateViewModel.Dispose();
      }
    }

    /// <summary>
    /// This and the similar wrappers do nothing when the production view has not been built.
    /// </summary>
    public void MakeMailingVisible(bool b)
    {
      if (m_production_view != null)
      {
        m_production_view.MakeMailingVisible(b);
      }
    }

    /// <summary>
    /// This and the lookups below each build a SQLUtils from the adapter connection string and
    /// return its result unchanged.
    /// </summary>
    public int GetLastYearFromDB()
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetLastYearFromDB();
    }
    
    public string GetStringDueDateFromrelSchedule(int id)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetStringDueDateFromrelSchedule(id);
    }

    public string GetMailingNumFromRelSchedule(int id)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetMailingNumFromRelSchedule(id);
    }

    public string GetCPWeekFromRelSchedule(int id)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetCPWeekFromRelSchedule(id);
    }
    
    public string getSalesRep(int header)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.getSalesRep(header);
    }

    public string GetMultiSingleAreaWithinMonths(int header, int month_num)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetMultiSingleAreaWithinMonths(header, month_num);
    }

    /// <summary>
    /// Calls the SQLUtils method GetDigitalProductsWithinMonths, whose name differs from this one.
    /// </summary>
    public string GetDigitalProductNamesWithinMonths(int header, int month_num)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetDigitalProductsWithinMonths(header, month_num);
    }

    /// <summary>
    /// Forwards all out values from SQLUtils; MakeJiraData copies them into a JiraData.
    /// </summary>
    public void GetExtJiraData(string release_id, string adsizeid, out string mailingmonth, out string mailing_num, out string mailing_year, out string short_name, out string area, out string adsize, out string magazineTagName, out string InHomeDate, out int pubId)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      dbutil.GetExtJiraData(release_id, adsizeid, out mailingmonth, out mailing_num, out mailing_year, out short_name, out area, out adsize, out magazineTagName, out InHomeDate, out pubId);
    }

    public string GetTotalRevenueForJira(int ClientId, string InHomeDate, string type)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetTotalRevenueForJira(ClientId, InHomeDate, type);
    }
    
    public string GetMagStatusFromRelSchedule(int id)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetMagStatusFromRelSchedule(id);
    }

    /// <summary>
    /// Selected production grid rows, or null when the production view does not exist; callers must
    /// check for null.
    /// </summary>
    public List<DataRowView> GetSelectedProdItems()
    {
      if (m_production_view != null)
      {
        return m_production_view.GetSelectedItems();
      }
      return null;
    }

    public List<DataRowView> GetSelectedProdItemsPending() {
      if (m_production_view != null) {
      return m_production_view.GetSelectedItemsPending();
      }
      return null;
      }

    /// <summary>
    /// Cancels the given sales details through the client list controller, always passing "Y".
    /// ProductionRowAction treats a positive return as success.
    /// </summary>
    public int CancelMailings(List<SalesDetailDto> l)
    {
      return clientListController.CancelMailing(l, "Y");
    }

    /// <summary>
    /// Wraps one ProdData built from the arguments in a list. mnum and status are trimmed, so null
    /// values there throw NullReferenceException.
    /// </summary>
    public List<ProdData> GetProdData(string circ, string deadline, string mnum, string cpweek, string status)
    {
      List<ProdData> l = new List<ProdData>();
      ProdData pd = new ProdData();
      pd.Circ = circ;
      pd.Deadline = deadline;
      pd.Mnum = mnum.Trim();
      pd.CPWeek = cpweek;
      pd.StatusName = status.Trim();
      l.Add(pd);
      return l;
    }

    /// <summary>
    /// Loads the sales details behind the given grid rows and maps each DataTable row to a
    /// SalesDetailDto. Blank amounts become zero, and blank dates and integers become null.
    /// Non-blank text must parse, or Convert throws. DBNull reads as "" through ToString and counts
    /// as blank.
    /// </summary>
    public List<SalesDetailDto> MakeSalesDetailsFromProdView(List<DataRowView> l)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      DataTable dt1 = dbutil.MakeSalesDetailsFromProdView(l);
      List<SalesDetailDto> l_res = new List<SalesDetailDto>();
      for (int i = 0; i < dt1.Rows.Count; i++)
      {
        SalesDetailDto item = new SalesDetailDto();
        item.AdSize = dt1.Rows[i]["adsize"].ToString();
        // For example, " 12.50 " trims to "12.50" and becomes 12.50m in a culture with a dot
        // decimal separator, while "" becomes 0.
        string field1 = dt1.Rows[i]["balance"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Balance = decimal.Zero;
        }
        else
        {
          item.Balance = Convert.ToDecimal(field1.Trim());
        }
        field1 = dt1.Rows[i]["circulation"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Circulation = decimal.Zero;
        }
        else
        {
          item.Circulation = Convert.ToDecimal(field1.Trim());
        }
        item.CleapDeals = dt1.Rows[i]["cleapDeals"].ToString();
        item.ContractCanceled = dt1.Rows[i]["contractCanceled"].ToString();

        field1 = dt1.Rows[i]["contractdate"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.ContractDate = null;
        }
        else
        {
          item.ContractDate = Convert.ToDateTime(field1.Trim());
        }
        field1 = dt1.Rows[i]["contractLength"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.ContractLength = null;
        }
        else
        {
          item.ContractLength = Convert.ToInt32(field1.Trim());
        }
        field1 = dt1.Rows[i]["ContractNumber"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.ContractNumber = null;
        }
        else
        {
          item.ContractNumber = Convert.ToInt32(field1.Trim());
        }
        item.CoverLogo = dt1.Rows[i]["CoverLogo"].ToString();
        // The column name "depostit" is read as it stands; the table must contain it.
        field1 = dt1.Rows[i]["depostit"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Deposit = decimal.Zero;
        }
        else
        {
          item.Deposit = Convert.ToDecimal(field1.Trim());
        }
        item.DisplayCode = dt1.Rows[i]["DisplayCode"].ToString();
        item.EnterBy = dt1.Rows[i]["EnterBy"].ToString();
        field1 = dt1.Rows[i]["entry_date"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.EntryDate = null;
        }
        else
        {
          item.EntryDate = Convert.ToDateTime(field1.Trim());
        }
        item.Exclusive = dt1.Rows[i]["exclusive"].ToString();
        field1 = dt1.Rows[i]["gst"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Gst = decimal.Zero;
        }
        else
        {
          item.Gst = Convert.ToDecimal(field1.Trim());
        }

        // id is required: a blank id throws FormatException.
        item.Id = Convert.ToInt32(dt1.Rows[i]["id"].ToString());

        item.MailingName = dt1.Rows[i]["MailingName"].ToString();
        item.Mailingnum = dt1.Rows[i]["MailingNum"].ToString();

        field1 = dt1.Rows[i]["overwritecom"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.OverWriteCom = null;
        }
        else
        {
          item.OverWriteCom = Convert.ToDecimal(field1.Trim());
        }

        item.Page = dt1.Rows[i]["Page"].ToString();
        item.Paymentdisplaytext = dt1.Rows[i]["PaymentDisplayText"].ToString();

        field1 = dt1.Rows[i]["rate"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Rate = decimal.Zero;
        }
        else
        {
          item.Rate = Convert.ToDecimal(field1.Trim());
        }

        item.ReasonCanceled = dt1.Rows[i]["reasonCanceled"].ToString();
        item.ModificationReason = dt1.Rows[i]["ModificationReason"].ToString();
        item.ReleaseMonth = dt1.Rows[i]["release_month"].ToString();
        item.RunOut = dt1.Rows[i]["RunOut"].ToString();
        item.SalesDivision = dt1.Rows[i]["sales_division"].ToString();
        item.SignedContract = dt1.Rows[i]["signedcontract"].ToString();

        field1 = dt1.Rows[i]["subtotal"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.SubTotal = decimal.Zero;
        }
        else
        {
          item.SubTotal = Convert.ToDecimal(field1.Trim());
        }
        field1 = dt1.Rows[i]["total"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Total = decimal.Zero;
        }
        else
        {
          item.Total = Convert.ToDecimal(field1.Trim());
        }

        item.TrackingNumber = dt1.Rows[i]["TrackingNumber"].ToString();

        field1 = dt1.Rows[i]["trackingNumberINT"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.TrackingNumberINT = null;
        }
        else
        {
          item.TrackingNumberINT = Convert.ToInt32(field1.Trim());
        }
        field1 = dt1.Rows[i]["PaymentMethodID"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.PaymentMethodID = null;
        }
        else
        {
          item.PaymentMethodID = Convert.ToInt32(field1.Trim());
        }
        item.PaymentMethod = dt1.Rows[i]["PaymentMethod"].ToString();

        item.AcctNote = dt1.Rows[i]["acct_note"].ToString();

        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// Shows financial approval for the lead id strings and the comma-joined SIDs; a positive
    /// return makes ProductionRowAction refresh the grid.
    /// </summary>
    public int ShowFinAppr(List<string> LIDS, string SLIDS)
    {
      return clientListController.ShowFinAppr(LIDS, SLIDS);
    }

    /// <summary>
    /// Resolves the client list controller again before delegating, replacing the instance stored
    /// at construction.
    /// </summary>
    public List<int> GetReleasesBySalesIds(string ids)
    {
      clientListController = Unity.ResolveFor<IClientListController>();
      return clientListController.GetReleasesBySalesIds(ids);
    }

    public bool ShowEditMagDlg(List<SalesDetailDto> l, int year, List<int> release_ids_list, List<int> categ_ids_list)
    {
      clientListController = Unity.ResolveFor<IClientListController>();
      return clientListController.ShowEditMagContractsDlg(l,year, release_ids_list, categ_ids_list);
    }

    /// <summary>
    /// Thin pass-throughs to the shared m_sql_utils1.
    /// </summary>
    public List<MagTagReleaseDto> GetMagTagByReleaseID(int release_id)
    {
      return m_sql_utils1.GetMagTagByReleaseID(release_id);
    }

    public string GetMonthByMGrId(int gr_id)
    {
      return m_sql_utils1.GetMonthByMGrId(gr_id);
    }

    /// <summary>
    /// Activates an open document whose title matches case-insensitively, e.g. "page count june"
    /// finds "Page Count June". Otherwise it builds a new RS document, hooks its close handler and
    /// activates it.
    /// </summary>
    public void ShowRSProductionView(string title, string type, int key_id, int parent_key_id, string division, bool is_fr)
    {
      // Case-insensitive title match; RefreshSelection and SelectiondCount use the same rule.
      var found_prod_view = DocumentsList.Where(doc => doc.Title.ToUpper() == title.ToUpper()).FirstOrDefault();
      if (found_prod_view != null)
      {
        DockManager.ActiveContent = found_prod_view;
        return;
      }
      DocumentContent dc = InitRSProductionView(title, type, key_id, parent_key_id, division, is_fr);
      dc.Closed += new EventHandler(this.NewDocumentClosed);
      DocumentsList.Add(dc);
      DockManager.ActiveContent = dc;
    }

    /// <summary>
    /// Rows of the latest RS view model, or null before any RS view has been opened.
    /// </summary>
    public List<RSProductionsDTO> getRSProductionView()
    {
      if (m_rs_production_view_model != null)
      {
        return m_rs_production_view_model.RSList;
      }
      return null;
    }


    /// <summary>
    /// Builds the RS view model for the current user and wraps its view in a document titled title.
    /// The title is stored on both model and view, because the refresh and selection methods find
    /// documents by it.
    /// </summary>
    private AvalonDock.DocumentContent InitRSProductionView(string title, string type, int key_id, int parent_key_id, string division, bool is_fr)
    {
      UserProfile profile = GetCurrentUserProfile();
      // Type, KeyID and ParentKeyID are set before Refresh(0) runs, and MakeOrig follows the
      // refresh.
      m_rs_production_view_model = new RSProductionViewModel(this, division, is_fr);
      m_rs_production_view_model.Type = type;
      m_rs_production_view_model.KeyID = key_id;
      m_rs_production_view_model.ParentKeyID = parent_key_id;
      m_rs_production_view_model.Title777 = title;
      m_rs_production_view_model.UserID = profile.UserDetails.id;
      m_rs_production_view_model.UserName = profile.UserDetails.fname + " " + profile.UserDetails.lname;
      m_rs_production_view_model.Refresh(0);
      m_rs_production_view_model.MakeOrig();

      m_rs_production_view = new RSProductionView();
      m_rs_production_view.DataContext = m_rs_production_view_model;
      // Selection changes call InitDetails on the latest model; history requests open
      // ShowRSHistory for the row's ReleaseID0.
      m_rs_production_view.OnSelectChanged -= new RSProductionView.SelectChanged(this.SelecteChangedCommand);
      m_rs_production_view.OnSelectChanged += new RSProductionView.SelectChanged(this.SelecteChangedCommand);
      m_rs_production_view.OnShowHistory += item => ShowRSHistory(item.ReleaseID0);
      m_rs_production_view.Title = title;
      DocumentContent dc = new DocumentContent { Content = m_rs_production_view };
      dc.Title = title;
      return dc;
    }

    private void SelecteChangedCommand()
    {
      if (m_rs_production_view_model != null)
      {
        m_rs_production_view_model.InitDetails();
      }
    }

    /// <summary>
    /// Maps each page-count row to an RSProductionsDTO with IsChanged and IsChecked false. The
    /// other numeric and date columns become null when blank.
    /// </summary>
    public List<RSProductionsDTO> GetRsData(string type, int key_id, int parent_key_id, string division, bool is_fr)
    {
      List<RSProductionsDTO> l_res = new List<RSProductionsDTO>();
      DataTable dt1 = m_sql_utils1.GetRsData(type, key_id, parent_key_id, division, is_fr);
      for (int i = 0; i < dt1.Rows.Count; i++)
      {
        RSProductionsDTO item = new RSProductionsDTO();
        item.IsChanged = false;
        item.IsChecked = false;
        // Convert.ToInt32 throws FormatException when ReleaseID0 or circulation is blank.
        item.ReleaseID0 = Convert.ToInt32(dt1.Rows[i]["ReleaseID0"].ToString());
        item.Area = dt1.Rows[i]["Area"].ToString();
        item.Circulation = Convert.ToInt32(dt1.Rows[i]["circulation"].ToString());

        string field2;
        field2 = dt1.Rows[i]["AdSize"].ToString();
        int flag;
        // TryParse sets flag to 0 when WIN or HVAC is blank or not an integer, so no reset is
        // needed between the two.
        int.TryParse(dt1.Rows[i]["WIN"].ToString(), out flag);
        item.WIN = flag;
        int.TryParse(dt1.Rows[i]["HVAC"].ToString(), out flag);
        item.HVAC = flag;
        if (field2.Trim() == string.Empty)
        {
          item.AdSize = null;
        }
        else
        {
          item.AdSize = Convert.ToDecimal(field2.Trim());
        }
        field2 = dt1.Rows[i]["PageCount"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.PageCount = null;
        }
        else
        {
          item.PageCount = Convert.ToInt32(field2.Trim());
        }
        // PageLeft is PageCount minus AdSize when both exist: 16 pages and an ad size of 12.5
        // leave 3.5 and GoodPageLeft "1", while 16 and 18 leave -2 and "0". If either value is
        // missing, PageLeft is null and GoodPageLeft is "1".
        if (item.PageCount != null && item.AdSize != null)
        {
          decimal temp1 = (decimal)item.PageCount - (decimal)item.AdSize;
          item.PageLeft = temp1;
          if (temp1 < 0)
          {
            item.GoodPageLeft = "0";
          }
          else
          {
            item.GoodPageLeft = "1";
          }
        }
        else
        {
          item.PageLeft = null;
          item.GoodPageLeft = "1";
        }
        field2 = dt1.Rows[i]["FC"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.FC = null;
        }
        else
        {
          item.FC = Convert.ToDecimal(field2.Trim());
        }
        field2 = dt1.Rows[i]["BC"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.BC = null;
        }
        else
        {
          item.BC = Convert.ToDecimal(field2.Trim());
        }
        field2 = dt1.Rows[i]["CB"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.CB = null;
        }
        else
        {
          item.CB = Convert.ToDecimal(field2.Trim());
        }
        field2 = dt1.Rows[i]["ApprLeft"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.ApprLeft = null;
        }
        else
        {
          item.ApprLeft = Convert.ToInt32(field2.Trim());
        }
        field2 = dt1.Rows[i]["OnHold"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.OnHold = null;
        }
        else
        {
          item.OnHold = Convert.ToInt32(field2.Trim());
        }
        field2 = dt1.Rows[i]["RSPID"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.RSPID = null;
        }
        else
        {
          item.RSPID = Convert.ToInt32(field2.Trim());
        }
        field2 = dt1.Rows[i]["ReleaseID"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.ReleaseID = null;
        }
        else
        {
          item.ReleaseID = Convert.ToInt32(field2.Trim());
        }
        item.RSPUser = dt1.Rows[i]["RSPUser"].ToString();
        item.Plates = dt1.Rows[i]["Plates"].ToString();
        field2 = dt1.Rows[i]["FillOrder"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.FillOrder = null;
        }
        else
        {
          item.FillOrder = Convert.ToInt32(field2.Trim());
        }
        field2 = dt1.Rows[i]["ProjectUpload"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.ProjectUpload = null;
        }
        else
        {
          item.ProjectUpload = Convert.ToDateTime(field2.Trim());
        }
        field2 = dt1.Rows[i]["StatusID"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.StatusID = null;
        }
        else
        {
          item.StatusID = Convert.ToInt32(field2.Trim());
        }
        item.Status = dt1.Rows[i]["Status"].ToString();

        field2 = dt1.Rows[i]["PrinterID"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.PrinterID = null;
        }
        else
        {
          item.PrinterID = Convert.ToInt32(field2.Trim());
        }
        item.Printer = dt1.Rows[i]["Printer"].ToString();
        item.RS = dt1.Rows[i]["RS"].ToString();
        field2 = dt1.Rows[i]["DateModified"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.DateModified = null;
        }
        else
        {
          item.DateModified = Convert.ToDateTime(field2.Trim());
        }
        field2 = dt1.Rows[i]["DateAtCP"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.DateAtCP = null;
        }
        else
        {
          item.DateAtCP = Convert.ToDateTime(field2.Trim());
        }
        field2 = dt1.Rows[i]["DateAtUploaded"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.DateAtUploaded = null;
        }
        else
        {
          item.DateAtUploaded = Convert.ToDateTime(field2.Trim());
        }
        field2 = dt1.Rows[i]["DateAtPressApp"].ToString();
        if (field2.Trim() == string.Empty)
        {
          item.DateAtPressApp = null;
        }
        else
        {
          item.DateAtPressApp = Convert.ToDateTime(field2.Trim());
        }
        // Flag columns compare the exact text "True"; anything else, including DBNull and "False",
        // shows as N. Rep, CovA, FillApp, Bal and SampA use the padded "  Y  "/"  N  " form; the B
        // columns use plain "Y"/"N".
        field2 = dt1.Rows[i]["Rep"].ToString();
        if (field2 == "True")
        {
          item.Rep = "  Y  ";
        }
        else if (field2 == "False")
        {
          item.Rep = "  N  ";
        }
        else
        {
          item.Rep = "  N  ";
        }
        field2 = dt1.Rows[i]["CovA"].ToString();
        if (field2 == "True")
        {
          item.Cova = "  Y  ";
        }
        else if (field2 == "False")
        {
          item.Cova = "  N  ";
        }
        else
        {
          item.Cova = "  N  ";
        }
        field2 = dt1.Rows[i]["FillApp"].ToString();
        if (field2 == "True")
        {
          item.FillApp = "  Y  ";
        }
        else if (field2 == "False")
        {
          item.FillApp = "  N  ";
        }
        else
        {
          item.FillApp = "  N  ";
        }
        item.Prelim = dt1.Rows[i]["Prelim"].ToString();
        item.Proof = dt1.Rows[i]["Proof"].ToString();
        item.Press = dt1.Rows[i]["Press"].ToString();
        field2 = dt1.Rows[i]["PrelimB"].ToString();
        if (field2 == "True")
        {
          item.PrelimB = "Y";
        }
        else if (field2 == "False")
        {
          item.PrelimB = "N";
        }
        else
        {
          item.PrelimB = "N";
        }
        field2 = dt1.Rows[i]["ProofB"].ToString();
        if (field2 == "True")
        {
          item.ProofB = "Y";
        }
        else if (field2 == "False")
        {
          item.ProofB = "N";
        }
        else
        {
          item.ProofB = "N";
        }
        field2 = dt1.Rows[i]["PressB"].ToString();
        if (field2 == "True")
        {
          item.PressB = "Y";
        }
        else if (field2 == "False")
        {
          item.PressB = "N";
        }
        else
        {
          item.PressB = "N";
        }
        field2 = dt1.Rows[i]["Bal"].ToString();
        if (field2 == "True")
        {
          item.Bal = "  Y  ";
        }
        else if (field2 == "False")
        {
          item.Bal = "  N  ";
        }
        else
        {
          item.Bal = "  N  ";
        }
        field2 = dt1.Rows[i]["SampA"].ToString();
        if (field2 == "True")
        {
          item.SampA = "  Y  ";
        }
        else if (field2 == "False")
        {
          item.SampA = "  N  ";
        }
        else
        {
          item.SampA = "  N  ";
        }
        item.OakSam = dt1.Rows[i]["OakSam"].ToString();
        item.BarSam = dt1.Rows[i]["BarSam"].ToString();
        item.WinSam = dt1.Rows[i]["WinSam"].ToString();
        item.ScarSam = dt1.Rows[i]["ScarSam"].ToString();
        // HL is trimmed before the comparison, unlike the other flags.
        field2 = dt1.Rows[i]["HL"].ToString();
        if (field2.Trim() == "True")
        {
          item.RSHL = "Y";
        }
        else if (field2.Trim() == "False")
        {
          item.RSHL = "N";
        }
        else
        {
          item.RSHL = "N";
        }
        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// Finds the RS document whose view Title equals title exactly (case-sensitive) and passes the
    /// list to it. It stops at the first match and does nothing when none matches.
    /// </summary>
    public void RefreshSelectionNew(List<RSProductionsDTO> l, string title)
    {
      foreach (DocumentContent dc in this.DocumentsList)
      {
        var content = dc.Content;
        if (content is RSProductionView)
        {
          var prod_docr = (RSProductionView)content;
          if ((prod_docr != null) && (prod_docr.Title == title))
          {
            prod_docr.RefreshSelectionNew(l);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Refreshes the items of the first RS grid whose view Title equals title exactly.
    /// </summary>
    public void RefreshRS(string title)
    {
      DocumentContent dc_to_delete = null;
      foreach (DocumentContent dc in this.DocumentsList)
      {
        var content = dc.Content;
        if (content is RSProductionView)
        {
          var prod_docr = (RSProductionView)content;
          if ((prod_docr != null) && (prod_docr.Title == title))
          {
            prod_docr.RsGrid.Items.Refresh();
            return;
          }
        }
      }

      if (dc_to_delete != null)
      {
        ((RSProductionView)dc_to_delete.Content).RsGrid.Items.Refresh();
      }
    }

    /// <summary>
    /// Scrolls the latest RS view to item; does nothing before any RS view exists.
    /// </summary>
    public void AutoScrollRS(RSProductionsDTO item)
    {
      if (m_rs_production_view != null)
      {
        m_rs_production_view.AutoScrollRS(item);
      }
    }

    /// <summary>
    /// Builds the parameter rows for one RS production. Every row shares the same coordinator list
    /// instance, which ends with a "&lt;No Selected&gt;" entry whose ID is -1.
    /// </summary>
    public List<RSProductionMetaDTO> GetRSMetaData(int id)
    {
      List<AssignedDataDTO> l_assigned = new List<AssignedDataDTO>();
      List<RSProductionMetaDTO> l_res = new List<RSProductionMetaDTO>();

      // Coordinators are queried once per call, before the meta rows.
      DataTable dt1 = m_sql_utils1.GetCoordsRS();

      for (int i = 0; i < dt1.Rows.Count; i++)
      {
        AssignedDataDTO item1 = new AssignedDataDTO();
        item1.ID = Convert.ToInt32(dt1.Rows[i]["coordid"].ToString());
        item1.Name = dt1.Rows[i]["Coord"].ToString();
        item1.SName = dt1.Rows[i]["SName"].ToString();
        l_assigned.Add(item1);
      }
      AssignedDataDTO non_item = new AssignedDataDTO();
      non_item.ID = -1;
      non_item.Name = "<No Selected>";
      non_item.SName = "";
      l_assigned.Add(non_item);// for empty value

      DataTable dt = m_sql_utils1.GetRSMetaData(id);
      String field1 = "";
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        RSProductionMetaDTO item = new RSProductionMetaDTO();
        item.ShortName = dt.Rows[i]["ShortName"].ToString();
        field1 = dt.Rows[i]["ID0"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.ID0 = null;
        }
        else
        {
          item.ID0 = Convert.ToInt32(field1.Trim());
        }
        item.ID = Convert.ToInt32(dt.Rows[i]["metaid"].ToString());
        item.Name = dt.Rows[i]["Name"].ToString();
        field1 = dt.Rows[i]["ParValue"].ToString();
        // ParValue is false only for "" or exactly "False"; "True" or any other text gives true.
        if (field1 == string.Empty || field1 == "False")
        {
          item.BinValue = false;
        }
        else
        {
          item.BinValue = true;
        }
        item.ListAssigned = l_assigned;
        item.StrValue = dt.Rows[i]["StrValue"].ToString();
        field1 = dt.Rows[i]["AssignedID"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.SelectedAssigned = null;
          item.AssignedName = "";
          item.SName = "";
        }
        else
        {
          item.AssignedID = Convert.ToInt32(field1.Trim());
          // Matched by ID in the shared list; an AssignedID with no coordinator leaves
          // SelectedAssigned null, while SName still comes from the row.
          item.SelectedAssigned = item.ListAssigned.Where(p => p.ID == item.AssignedID).FirstOrDefault();
          item.SName = dt.Rows[i]["SName"].ToString();
        }
        item.IsChanged = false;
        item.UserName = dt.Rows[i]["UserName"].ToString();
        field1 = dt.Rows[i]["DateMod"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.DateModified = null;
        }
        else
        {
          item.DateModified = Convert.ToDateTime(field1.Trim());
        }
        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// Maps a drop-down table's rows; ID must be an integer, and HasDate is kept as text.
    /// </summary>
    public List<RSDropDownDataDTO> GetRSDropDownData(string table)
    {
      DataTable dt = m_sql_utils1.GetRSDropDownData(table);
      List<RSDropDownDataDTO> l_res = new List<RSDropDownDataDTO>();
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        RSDropDownDataDTO item = new RSDropDownDataDTO();
        item.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
        item.Name = dt.Rows[i]["Name"].ToString();
        item.HasDate = dt.Rows[i]["HasDate"].ToString();
        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// With both bounds non-zero, lists every multiple of 4 from start to end inclusive, each with
    /// ID 0; for example, 2 to 14 gives 4, 8, 12. If either bound is 0, it returns the two fixed
    /// entries "4/0" and "4/4" with ID 1.
    /// </summary>
    public List<RSDropDownDataDTO> GetRSDropConstantsData(int start, int end)
    {
      List<RSDropDownDataDTO> l_res = new List<RSDropDownDataDTO>();
      if (start != 0 && end != 0)
      {
        for (int i = start; i <= end; i++)
        {
          if (i % 4 == 0)
          {
            RSDropDownDataDTO item = new RSDropDownDataDTO();
            item.ID = 0;
            item.Name = (i).ToString();
            l_res.Add(item);
          }
        }
      }
      else
      {
        RSDropDownDataDTO item = new RSDropDownDataDTO();
        item.ID = 1;
        item.Name = "4/0";
        l_res.Add(item);
        item = new RSDropDownDataDTO();
        item.ID = 1;
        item.Name = "4/4";
        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// Same list as GetRSDropConstantsData plus 6, 10 and 14, then sorted. For example, 4 to 12
    /// gives 4, 8, 12, 6, 10, 14, sorted to 4, 6, 8, 10, 12, 14. With a zero bound it gives 4/0,
    /// 4/4, 6, 10, 14, and the stable OrderBy keeps 4/0 ahead of 4/4.
    /// </summary>
    public List<RSDropDownDataDTO> GetRSDropConstantsDataExtra(int start, int end)
    {
      List<RSDropDownDataDTO> l_res = new List<RSDropDownDataDTO>();
      if (start != 0 && end != 0)
      {
        for (int i = start; i <= end; i++)
        {
          if (i % 4 == 0)
          {
            RSDropDownDataDTO item = new RSDropDownDataDTO();
            item.ID = 0;
            item.Name = (i).ToString();
            l_res.Add(item);
          }
        }
      }
      else
      {
        RSDropDownDataDTO item = new RSDropDownDataDTO();
        item.ID = 1;
        item.Name = "4/0";
        l_res.Add(item);
        item = new RSDropDownDataDTO();
        item.ID = 1;
        item.Name = "4/4";
        l_res.Add(item);
      }
      RSDropDownDataDTO item1 = new RSDropDownDataDTO();
      item1.ID = 0;
      item1.Name = (6).ToString();
      l_res.Add(item1);
      RSDropDownDataDTO item2 = new RSDropDownDataDTO();
      item2.ID = 0;
      item2.Name = (10).ToString();
      l_res.Add(item2);
      RSDropDownDataDTO item3 = new RSDropDownDataDTO();
      item3.ID = 0;
      item3.Name = (14).ToString();
      l_res.Add(item3);
      // Split('/')[0] takes "4" from "4/0"; int.Parse needs every name to start with a number.
      l_res = l_res.OrderBy(item => int.Parse(item.Name.Split('/')[0])).ToList();
      return l_res;
    }

    /// <summary>
    /// Writes one edited RS row through m_sql_utils1.
    /// </summary>
    public void UpdateRSData(RSProductionsDTO item)
    {
      m_sql_utils1.UpdateRSData(item);
    }

    /// <summary>
    /// Saves the meta list for prod_id under user_id.
    /// </summary>
    public void UpdateMeta(List<RSProductionMetaDTO> l, int prod_id, int user_id)
    {
      m_sql_utils1.UpdateMeta(l, prod_id, user_id);
    }

    /// <summary>
    /// History of parameter changes for one production; -1 returns an empty list without a query.
    /// </summary>
    public List<RSMetaHistory> GetMetaHistory(int prod_id)
    {
      List<RSMetaHistory> l_res = new List<RSMetaHistory>();
      if (prod_id == -1) //multiple choice
      {
        return l_res;
      }

      DataTable dt1 = m_sql_utils1.GetMetaHistory(prod_id);
      for (int i = 0; i < dt1.Rows.Count; i++)
      {
        RSMetaHistory item = new RSMetaHistory();
        item.Param = dt1.Rows[i]["Name"].ToString();
        string field1 = dt1.Rows[i]["Date_Modified"].ToString();
        if (field1.Trim() == string.Empty)
        {
          item.Date_Modified = null;
        }
        else
        {
          item.Date_Modified = Convert.ToDateTime(field1.Trim());
        }
        item.Assigned = dt1.Rows[i]["Assigned"].ToString();
        item.User = dt1.Rows[i]["User"].ToString();
        field1 = dt1.Rows[i]["Value"].ToString();
        // Value shows "  X  " for "False" or blank and "  V  " for anything else.
        if (field1 == "False" || field1 == string.Empty)
        {
          item.Value = "  X  ";
        }
        else
        {
          item.Value = "  V  ";
        }
        item.StrValue = dt1.Rows[i]["StrValue"].ToString();
        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// True when no RS view exists; otherwise the view's own answer.
    /// </summary>
    public bool IsGlobalParamEnbl()
    {
      bool is_void = true;
      if (m_rs_production_view != null)
      {
        is_void = m_rs_production_view.IsGlobalParamEnbl();
      }
      return is_void;
    }

    /// <summary>
    /// Targets the document whose title matches the latest RS model's Title777, so an RS view must
    /// have been opened first; the document content is cast to RSProductionView.
    /// </summary>
    public void RefreshSelection(RSProductionsDTO item, List<int> indexed_l)
    {
      String title = m_rs_production_view_model.Title777;
      var found_prod_view = DocumentsList.Where(doc => doc.Title.ToUpper() == title.ToUpper()).FirstOrDefault();
      if (found_prod_view != null)
      {
        ((RSProductionView)found_prod_view.Content).RefreshSelection( item, indexed_l);
      }
    }

    /// <summary>
    /// Selection count of that same latest RS document, or 0 when it is not open.
    /// </summary>
    public int SelectiondCount()
    {
      String title = m_rs_production_view_model.Title777;
      var found_prod_view = DocumentsList.Where(doc => doc.Title.ToUpper() == title.ToUpper()).FirstOrDefault();
      if (found_prod_view != null)
      {
        return ((RSProductionView)found_prod_view.Content).SelectiondCount();
      }
      return 0;
    }
    
    /// <summary>
    /// Pass-throughs to m_sql_utils1 for the RS id check, status percentage and HL list.
    /// </summary>
    public bool GetRSId(int rs_id0)
    {
      return m_sql_utils1.GetRSId(rs_id0);
    }

    public string GetStatusPercent(int parent_id, int id, int type)
    {
      return m_sql_utils1.GetStatusPercent(parent_id, id, type);
    }

    public List<int> GetRSHLList()
    {
      return m_sql_utils1.GetRSHLList();
    }

    // the production grid's context menu: the screen each action names, for the selected rows
    private void ProductionRowAction(string action, List<DataRowView> rows)
    {
      // Single-row data comes from rows[0], so the list must not be empty; multi-row actions use
      // every row. Column values go through RowText and RowInt, which accept alternative column
      // names.
      DataRowView row = rows[0];
      UserProfile profile = GetCurrentUserProfile();
      // The mailing group selected in the production view model; page count and batch export do
      // nothing without one.
      MailingGroupDto group = productionViewModel.SelectedGroup;
      switch (action)
      {
        case "Client card":
          // The lead id comes from "leadid" or, if that column is absent, from "lead_id".
          ShowSelectedClient(RowInt(row, "leadid", "lead_id"));
          break;
        case "Copy view":
          ShowCopyView(row.Row);
          break;
        case "Time tracking":
          ShowTimeTracking(RowText(row, "companyname"), profile.UserDetails.id, RowText(row, "Mailing", "displaycode"));
          break;
        case "Art status":
          // Flag 1 when more than one row is selected, so ShowProductionUpdateViewNew uses the id
          // list; with one row it uses rows[0]'s prodid.
          ShowProductionUpdateViewNew(RowInt(row, "prodid"), rows.Select(r => RowInt(r, "prodid")).ToList(), rows.Count > 1 ? 1 : 0);
          break;
        case "Page count":
          // Opens an RS view of type "1" keyed by the group's MailingGroupId with parent key 0,
          // titled "Page Count " plus the mailing name.
          if (group != null)
            ShowRSProductionView("Page Count " + group.MailingName, "1", group.MailingGroupId, 0, profile.UserDetails.user_division, domainModelService.IsFRVer());
          break;
        case "Financial approval":
          // Lead ids go as strings and the SIDs as one comma-joined string, e.g. SIDs 5 and 9 give
          // "5,9"; a positive result refreshes the grid.
          if (ShowFinAppr(rows.Select(r => RowInt(r, "leadid", "lead_id").ToString()).ToList(), string.Join(",", rows.Select(r => RowInt(r, "SID")))) > 0)
            productionViewModel.UpdateDataAfterSaving();
          break;
        case "Cancel mailings":
          if (CancelMailings(MakeSalesDetailsFromProdView(rows)) > 0)
            productionViewModel.UpdateDataAfterSaving();
          break;
        case "Edit magazine order":
          // Each sales detail gets the booking type and design option of the row whose SID equals
          // its Id; First throws if no row matches.
          List<SalesDetailDto> sales = MakeSalesDetailsFromProdView(rows);
          foreach (SalesDetailDto sd in sales)
          {
            DataRowView r = rows.First(p => RowInt(p, "SID") == sd.Id);
            sd.BookingType = RowText(r, "BookingType");
            sd.BookingTypeID = RowInt(r, "BookingTypeID");
            sd.DesignOpt = RowText(r, "DesignOpt");
          }
          // The year falls back to the current year when no group is selected.
          if (ShowEditMagDlg(sales, group == null ? DateTime.Today.Year : group.MailingYear, rows.Select(r => RowInt(r, "releaseid")).ToList(),
            rows.Select(r => RowInt(r, "categid")).ToList()))
            productionViewModel.UpdateDataAfterSaving();
          break;
        case "QuickBooks batch export":
          // Starts the background batch export for the comma-joined lead ids of the selected rows
          // and the group's keys.
          if (group != null)
            MakeBatchMagazinesOrdersExport(string.Join(",", rows.Select(r => RowInt(r, "leadid", "lead_id"))), group.MailingGroupId,
              group.PublicationId, group.ReleaseMonthNumber, group.MailingYear);
          break;
        case "Edit Jira id":
          // Every selected row becomes a "production" Jira parameter. The grid refreshes after the
          // dialog whatever its outcome, since the call returns nothing to test.
          ShowEditJiraIdDlg(rows.Select(r => new JiraTableParam { JiraTableName = "production", JiraTableID = RowInt(r, "prodid") }).ToList(), RowText(row, "jira_id"));
          productionViewModel.UpdateDataAfterSaving();
          break;
        case "Jira issue":
          ShowJiraIssueDlg(MakeJiraData(row), 0);
          break;
        case "SOM":
          // The SOM is looked up by rows[0]'s releaseid; when none is found, the user gets a
          // message instead.
          SOMEDTO som = m_sql_utils1.GetMagazineSOM(RowInt(row, "releaseid"));
          if (som != null)
            ShowSOMDialog(profile.UserDetails.id, som);
          else
            MessageBox.Show("No statement of mailing holds this mailing.", "SOM", MessageBoxButton.OK, MessageBoxImage.Information);
          break;
      }
    }

    // the Jira issue's fields of a production row: its release and ad size, client, rep and revenue after the in-home date
    private JiraData MakeJiraData(DataRowView row)
    {
      // Client, Jira id and coordinator come straight from the row; the rest is queried by
      // release, ad size, sales header and lead id.
      JiraData jd = new JiraData { Client = RowText(row, "companyname"), JiraID = RowText(row, "jira_id"), Coord = RowText(row, "Coord") };
      string month, num, year, publ, area, adsize, tag, inhome;
      int pub_id;
      GetExtJiraData(RowText(row, "releaseid"), RowText(row, "adsize"), out month, out num, out year, out publ, out area, out adsize, out tag, out inhome, out pub_id);
      jd.MailingMonth = month; jd.MailingNum = num; jd.MailingYear = year; jd.Publication = publ; jd.Area = area; jd.AdSize = adsize;
      jd.MagazineTag = tag; jd.InHomeDate = inhome;
      jd.Rep = getSalesRep(RowInt(row, "salesheader_id"));
      jd.DueDate = GetStringDueDateFromrelSchedule(RowInt(row, "releaseid"));
      jd.MagStatus = GetMagStatusFromRelSchedule(RowInt(row, "releaseid"));
      // Revenue uses the in-home date returned by GetExtJiraData, with type "M", so that call must
      // run first.
      jd.Revenue = GetTotalRevenueForJira(RowInt(row, "leadid"), inhome, "M");
      return jd;
    }

    /// <summary>
    /// Reads the first listed column that the row's table has; e.g. ("leadid", "lead_id") reads
    /// lead_id when leadid is absent. Returns "" when none exists, and DBNull also reads as "".
    /// </summary>
    private static string RowText(DataRowView row, params string[] columns)
    {
      string column = columns.FirstOrDefault(c => row.Row.Table.Columns.Contains(c));
      return column == null ? string.Empty : row[column].ToString();
    }

    /// <summary>
    /// Parses RowText as an int, giving 0 for a missing column or blank or non-numeric text.
    /// </summary>
    private static int RowInt(DataRowView row, params string[] columns)
    {
      int value;
      return int.TryParse(RowText(row, columns), out value) ? value : 0;
    }

    /// <summary>
    /// Shows the RS history dialog modally for one release; the model fills its history before the
    /// dialog is built.
    /// </summary>
    public void ShowRSHistory(int id)
    {
      this.m_hist_mod = new RSHistoryModel(this);
      m_hist_mod.FillHistory(id);
      m_hist_dlg = new RSHistoryDlg();
      m_hist_dlg.Owner = m_hist_mod.MainWindow;
      m_hist_dlg.DataContext = m_hist_mod;
      m_hist_dlg.ShowDialog();
    }

    /// <summary>
    /// Saves HL flags for the given rows against the whole id list.
    /// </summary>
    public void UpdateRSHL(List<int> whole_list, List<RSProductionsDTO> l)
    {
      m_sql_utils1.UpdateRSHL(whole_list, l);
    }

    public List<FranchiseProductionDataDTO> GetWholeFranchiseData(string division)
    {
      return m_sql_utils1.GetWholeFranchiseData(division);
    }

    public void MakeFinVisible(bool b)
    {
      if (m_production_view != null)
      {
        m_production_view.MakeFinVisible(b);
      }
    }

    public int GetCirculationByRelease(string ids)
    {
      return m_sql_utils1.GetCirculationByRelease(ids);
    }

    /// <summary>
    /// Orders franchise totals as Local, OutBound, then InBound and External only when is_fr is
    /// "N", then Grand. A name missing from list is added as a null entry, so the result always has
    /// 3 or 5 items.
    /// </summary>
    public List<FranchiseProductionTotalDTO> FillGrandData(List<FranchiseProductionTotalDTO> list, string is_fr)
    {
      List<FranchiseProductionTotalDTO> l_res = new List<FranchiseProductionTotalDTO>();
      FranchiseProductionTotalDTO item = list.Where(p => p.Name == "Local").FirstOrDefault();
      l_res.Add(item);
      item = list.Where(p => p.Name == "OutBound").FirstOrDefault();
      l_res.Add(item);
      if (is_fr == "N")
      {
        item = list.Where(p => p.Name == "InBound").FirstOrDefault();
        l_res.Add(item);
        item = list.Where(p => p.Name == "External").FirstOrDefault();
        l_res.Add(item);
      }
      item = list.Where(p => p.Name == "Grand").FirstOrDefault();
      l_res.Add(item);
      return l_res;
    }

    /// <summary>
    /// Maps approval-detail rows. In Page, each run of three spaces becomes one, and SubTotal
    /// becomes 0 when it does not parse, because TryParse sets field4 to 0 on failure.
    /// </summary>
    public List<RSApprDetailDTO> GetApprDetail(string area, int? releaseID)
    {
      List<RSApprDetailDTO> l_res = new List<RSApprDetailDTO>();
      DataTable dt1 = m_sql_utils1.GetApprDetail(area, releaseID);
      decimal field4 = new decimal();
      for (int i = 0; i < dt1.Rows.Count; i++)
      {
        RSApprDetailDTO item = new RSApprDetailDTO();
        item.ClientName = dt1.Rows[i]["ClientName"].ToString();
        item.RepFullName = dt1.Rows[i]["RepFullName"].ToString();
        item.CoordFullName = dt1.Rows[i]["CoordFullName"].ToString();
        item.JiraID = dt1.Rows[i]["JiraID"].ToString();
        item.Page = dt1.Rows[i]["Page"].ToString().Replace("   ", " ");
        decimal.TryParse(dt1.Rows[i]["SubTotal"].ToString(), out field4);
        item.Subtotal = field4;
        l_res.Add(item);
      }
      return l_res;
    }

    /// <summary>
    /// Delegates to the client list controller with the table name "production".
    /// </summary>
    public void ShowEditJiraIdDlg(List<JiraTableParam> param, string jira_id)
    {
      clientListController.ShowEditJiraIdDlg("production", param, jira_id);
    }

    /// <summary>
    /// Shows jira_id in the production view if it has been built.
    /// </summary>
    public void refreshJiraIdInMain(string jira_id)
    {
      if (productionview != null)
      {
        productionview.refreshJiraId(jira_id);
      }
    }

    public void ShowJiraIssueDlg(JiraData jd, int def_type)
    {
      clientListController.ShowJiraIssueDlg("Production", jd, def_type);
    }

    /// <summary>
    /// Runs on the background worker. It gathers batch export data for the parameters stored by
    /// MakeBatchMagazinesOrdersExport, checks it against the QB database through QBHelper, and
    /// hands it to the dialog. Customers are grouped by leadid, headers by leadid and shid, and
    /// every row becomes a magazine line; digital lines for the same month, year and leads follow.
    /// </summary>
    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      QBHelper dbHelper_ = new QBHelper();
      // profileController must already be set and be a ProfileController, or this cast fails.
      QBDRMGConstandData cd = ((ProfileController)profileController).QBDRMGConstData;

      string connStr_ = this.domainModelService.GetQBConnStrVelnozo();
      string connStrDrm_ = this.domainModelService.GetQBConnStrDrm();
      string trackCRMConnStr = this.domainModelService.GetConnStrForAfapter();
      dbHelper_.CRMConnStr = trackCRMConnStr;

      dbHelper_.QBConnStr = connStr_;

      DataTable dt = m_sql_utils1.GetMagazinesBatchData(m_mailinggroup, m_pub_id, m_leadsids);
      List<BatchQBCustomer> l = new List<BatchQBCustomer>();
      List <BatchQBHeader> l_header = new List<BatchQBHeader>();
      List<BatchLnes> lines_list = new List<BatchLnes>();
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        var lead_id = dt.Rows[i]["leadid"].ToString();
        var shid = dt.Rows[i]["shid"].ToString();
        BatchQBCustomer item = new BatchQBCustomer();
        // A customer is built only from the first row of each lead; later rows of that lead reuse
        // it.
        item = l.Where(p => p.lead_id == lead_id).FirstOrDefault();
        if (item == null)
        {
          item = new BatchQBCustomer();
          item.lead_id = lead_id;
          item.companyname = dt.Rows[i]["companyname"].ToString();
          item.rep = dt.Rows[i]["REP"].ToString();
          item.leadsourcename = dt.Rows[i]["leadsourcename"].ToString();
          item.billaddr = dt.Rows[i]["billaddr"].ToString();
          item.billaddr2 = dt.Rows[i]["billaddr2"].ToString();
          item.billcity = dt.Rows[i]["billcity"].ToString();
          item.billcountry = dt.Rows[i]["billcountry"].ToString();
          item.billemail = dt.Rows[i]["billemail"].ToString();
          item.billfax = dt.Rows[i]["billfax"].ToString();
          item.billphone = dt.Rows[i]["billphone"].ToString();
          item.billpostal = dt.Rows[i]["billpostal"].ToString();
          item.billprovince = dt.Rows[i]["billprovince"].ToString();

          // A blank PrefpaymentMethod becomes 0, which the billing check below treats as missing.
          string field1 = dt.Rows[i]["PrefpaymentMethod"].ToString();
          if (field1.Trim() == string.Empty)
          {
            item.paymentmethod = 0;
          }
          else
          {
            item.paymentmethod = Convert.ToInt32(field1.Trim());
          }
          // Exclusion is false for blank or exactly "False", and true otherwise.
          field1 = dt.Rows[i]["BillExclFromQB"].ToString();
          if (field1.Trim() == string.Empty || field1 == "False")
          {
            item.ExcludeFromQB = false;
          }
          else
          {
            item.ExcludeFromQB = true;
          }
          item.termid = dt.Rows[i]["BillTermID"].ToString();
          item.termname = dt.Rows[i]["BillTermname"].ToString();
          item.categorygroup = dt.Rows[i]["categ"].ToString();
          item.contactdetail = dt.Rows[i]["contactname"].ToString();

          // Billing is flagged incomplete when any required billing field is blank or the payment
          // method is 0; IsErrBilling_str then reads " No", otherwise "  Yes".
          if (item.billaddr.Trim() == string.Empty
            || item.billcity.Trim() == string.Empty
            || item.billpostal.Trim() == string.Empty
            || item.billcountry.Trim() == string.Empty
            || item.billprovince.Trim() == string.Empty
            || item.billphone.Trim() == string.Empty
            || item.paymentmethod == 0
            || item.termid.Trim() == string.Empty
            )
          {
            item.IsErrBilling = true;
            item.IsErrBilling_str = " No";
          }
          else
          {
            item.IsErrBilling = false;
            item.IsErrBilling_str = "  Yes";
          }
          bool bflag = true;
          // SearchResult is 0 when the lead id is found in QB, 1 when only the company name is
          // found, and 3 when neither is; the 2 set here is always replaced by the name search.
          bflag = dbHelper_.IsQBCustomerExists(item.lead_id);
          if (bflag)
          {
            item.SearchResult = 0;
          }
          else
          {
            item.SearchResult = 2;
          }

          if (!bflag)
          {
            bflag = dbHelper_.IsQBCustomerExists3(item.companyname);
            if (bflag)
            {
              item.SearchResult = 1;
            }
            else
            {
              item.SearchResult = 3;
            }
          }

          // A customer found neither by id nor by name, but whose name IsQBCustomerExists1
          // matches, is renamed with its lead id; for example, "Example Co" for lead 42 becomes
          // "Example Co_42".
          if (bflag == false)
          {
            var fl = dbHelper_.IsQBCustomerExists1(item.companyname);
            if (fl == true)
            {
              item.companyname = item.companyname + "_" + item.lead_id;
            }
          }

          // IsExist follows the last search, so a customer found by name counts as existing.
          if (bflag == false)
          {
            item.IsExist = false;
            item.IsExist_str = " No";
          }
          else
          {
            item.IsExist = true;
            item.IsExist_str = " Yes";
          }
          l.Add(item);
        }

        BatchQBHeader item11 = new BatchQBHeader();
        // One header per leadid and shid pair; repeated pairs keep the first row's header values.
        item11 = l_header.Where(p => p.lead_id == lead_id && p.id == shid).FirstOrDefault();
        if (item11 == null)
        {
          item11 = new BatchQBHeader();
          item11.id = shid;
          item11.lead_id = lead_id;
          item11.rep = dt.Rows[i]["Rep"].ToString();
          item11.month = dt.Rows[i]["release_month"].ToString();
          item11.tracking = dt.Rows[i]["trackingnumber"].ToString();
          item11.mailing_tag = dt.Rows[i]["mailingTagID"].ToString();
          item11.publ_id = dt.Rows[i]["publid"].ToString();
          l_header.Add(item11);
        }

        BatchLnes item2 = new BatchLnes();
        item2.id = dt.Rows[i]["id"].ToString();
        item2.sh_id = dt.Rows[i]["shid"].ToString();
        item2.lead_id = dt.Rows[i]["leadid"].ToString();
        item2.displaycode = dt.Rows[i]["displaycode"].ToString();
        item2.adsizedesc = dt.Rows[i]["adsizedesc"].ToString();
        item2.adsize = dt.Rows[i]["adsize"].ToString();
        item2.page = dt.Rows[i]["page"].ToString();
        item2.pagerequest = dt.Rows[i]["pagerequest"].ToString();
        item2.circulation = dt.Rows[i]["circulation"].ToString();
        item2.rate = dt.Rows[i]["rate"].ToString();
        item2.gst = dt.Rows[i]["gst"].ToString();
        item2.total = dt.Rows[i]["total"].ToString();
        item2.IsExists = false;
        item2.mapErr = false;
        item2.subtotal = dt.Rows[i]["subtotal"].ToString();
        item2.type = "M";

        // A magazine line found in QB is marked as existing and also sets its customer's order
        // flag.
        if (dbHelper_.IsOrdersExistsInQB2(item2.id, "M"))
        {
          item2.IsExists = true;
          item.IsOrderExists = true;
          item.IsOrderExists_str = "  Y";
        }
        else
        {
          item2.IsExists = false;
          item.IsOrderExists = false;
        }
        lines_list.Add(item2);
      }

      List<BatchLnes> l_digitals = new List<BatchLnes>();
      // Digital lines are chosen by month number, year and lead ids, not by mailing group and
      // publication.
      DataTable dt2 = m_sql_utils1.GetDigitalsForQB(m_month_mum, m_year, m_leadsids);

      for (int i = 0; i < dt2.Rows.Count; i++)
      {
        // Digital rows have no ad size or page request. The description repeats displaycode, page
        // holds prod_id, circulation is "1", tax fills gst, and type is "D".
        BatchLnes item2 = new BatchLnes();
        item2.id = dt2.Rows[i]["id"].ToString();
        item2.sh_id = dt2.Rows[i]["shid"].ToString();
        item2.lead_id = dt2.Rows[i]["leadid"].ToString();
        item2.displaycode = dt2.Rows[i]["displaycode"].ToString();
        item2.adsizedesc = dt2.Rows[i]["displaycode"].ToString();
        item2.adsize = "";
        item2.page = dt2.Rows[i]["prod_id"].ToString();
        item2.pagerequest = "";
        item2.circulation = "1";
        item2.rate = dt2.Rows[i]["rate"].ToString();
        item2.gst = dt2.Rows[i]["tax"].ToString();
        item2.total = dt2.Rows[i]["total"].ToString();
        item2.IsExists = false;
        item2.mapErr = false;
        item2.subtotal = dt2.Rows[i]["subtotal"].ToString();
        item2.type = "D";

        if (dbHelper_.IsOrdersExistsInQB2(item2.id, "D"))
        {
          item2.IsExists = true;
        }
        else
        {
          item2.IsExists = false;
        }
        l_digitals.Add(item2);
      }
      // Digital lines follow all magazine lines in the list given to the dialog.
      lines_list.AddRange(l_digitals);

      // dlg is the dialog created in MakeBatchMagazinesOrdersExport. It receives the lists, the
      // helper, m_sql_utils1, the current user id and OperationType 0 before Execute runs.
      dlg.controller = this;
      dlg.l_customer = l;
      dlg.l_header = l_header;
      dlg.lines_list = lines_list;
      dlg.constanddata = cd;
      dlg.qb_helper = dbHelper_;

      UserProfile profile = GetCurrentUserProfile();
      dlg.UserID = profile.UserDetails.id;
      dlg.sql_utils = m_sql_utils1;
      dlg.OperationType = 0;
      dlg.Execute();
    }

    /// <summary>
    /// Batch export dialog, replaced on each export.
    /// </summary>
    private QBBatchImportDlg dlg;

    /// <summary>
    /// Stores the export parameters in fields, creates the dialog and runs worker_DoWork on a new
    /// BackgroundWorker. The worker reads these fields, so they must keep their values until it has
    /// read them.
    /// </summary>
    public void MakeBatchMagazinesOrdersExport(string leadids, int mailinggroup, int publid, int month_num, int year)
    {
      m_leadsids = leadids;
      m_mailinggroup = mailinggroup;
      m_pub_id = publid;
      m_month_mum = month_num;
      m_year = year;
      // A new dialog and worker are created on each call; only DoWork is subscribed.
      dlg = new QBBatchImportDlg();
      m_worker = new BackgroundWorker();
      m_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
      // Starts the background operation
      m_worker.RunWorkerAsync("");
    }

    /// <summary>
    /// Export parameters set by MakeBatchMagazinesOrdersExport and read by worker_DoWork.
    /// </summary>
    private string m_leadsids;
    private int m_mailinggroup;
    private int m_pub_id;
    private int m_year;
    private int m_month_mum;
    /// <summary>
    /// History dialog and model of the last ShowRSHistory call.
    /// </summary>
    private RSHistoryDlg m_hist_dlg;
    private RSHistoryModel m_hist_mod;

    /// <summary>
    /// SOM dialogs are opened and closed through the client list controller.
    /// </summary>
    public void ShowSOMDialog(int user_id, SOMEDTO item)
    {
      clientListController.ShowSOMDialog(user_id, item);
    }

    public void CloseSOMDialog()
    {
      clientListController.CloseSOMDialog();
    }

    /// <summary>
    /// Selected ids read straight from productionview's lists.
    /// </summary>
    public List<int> GetSelectedItems()
    {
      return productionview.selectedItems;
    }

    public List<int> GetSelectedItemsPending()
    {
      return productionview.selectedItemsPending;
    }
    /// <summary>
    /// Mailing-year lookups forwarded to m_sql_utils1.
    /// </summary>
    public List<MagazineDTO> GetPublicationsByMailingYear(int mailyear)
    {
      List<MagazineDTO> l = new List<MagazineDTO>();
      return m_sql_utils1.GetPublicationsByMailingYear(mailyear);
    }
    
    public List<MailingGroupDto> GetMailingGroupsByMailingYear(int mailyear)
    {
      List<MailingGroupDto> l = new List<MailingGroupDto>(); 
      return m_sql_utils1.GetMailingGroupsByMailingYear(mailyear);
    }

    public List<MagTagReleaseDto> GetMagTagByMailingYear(int mailYear)
    {
      return m_sql_utils1.GetMagTagByMailingYear(mailYear);
    }

    public List<ReleaseScheduleDto> GetReleaseScheduleByMailingYear(int mailYear)
    {
        return m_sql_utils1.GetReleaseScheduleByMailingYear(mailYear);
    }

    /// <summary>
    /// Reads the user from profileController, so GetCurrentUserProfile must have run first.
    /// </summary>
    public user GetUserDetail()
    {
      return this.profileController.CurrentUserProfile.UserDetails;
    }
    
    /// <summary>
    /// Fresh SQLUtils lookups: the mailing id for a magazine mailing text, and the envelope mailing
    /// data for an id.
    /// </summary>
    public int GetMailingIdByMagazineMailing(string mailing)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetMailingIdByMagazineMailing(mailing);
    }

    public EnvelopsMailing GetEnvelopeMailingDataByID(int id)
    {
      var dbutil = new SQLUtils(this.domainModelService.GetConnStrForAfapter());
      return dbutil.GetEnvelopeMailingDataByID(id);
    }
  }
}
