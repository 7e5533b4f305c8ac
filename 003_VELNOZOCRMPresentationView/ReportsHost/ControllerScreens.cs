using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Common.Base.Controllers;

namespace VELNOZO.CRM.Presentation.View
{
    // The screens that no 003 file holds and that only the controllers open, in their plainest working form: the model
    // form of their DataContext (ReportPickerWindow / ReportPickerControl) plus the members the controllers call.

    public class ReleaseSetupView : ReportPickerWindow { }
    public class ChangeCurrYearDlg : ReportPickerWindow { }
    public class UserProfileDlg : ReportPickerWindow { }
    public class ReassignHistoryWindow : ReportPickerWindow { }
    public class ReassignCoords : ReportPickerWindow { }
    public class AssignZonesToRep : ReportPickerWindow { }
    public class QBErrView : ReportPickerWindow { }
    public class PromotionCodeSetup : ReportPickerWindow { }
    public class GenerateCoverDocketsView : ReportPickerWindow { }
    public class PresetDlgCateg : ReportPickerWindow { }
    public class PresetCompaniesDlg : ReportPickerWindow { }
    public class MagReleaseEditor : ReportPickerWindow { }
    public class AddEditLeadSourceDlg : ReportPickerWindow { }
    public class CopyViewProdDetails : ReportPickerWindow { }
    public class RSHistoryDlg : ReportPickerWindow { }
    public class ProductionUpdateNewView : ReportPickerWindow { }
    public class MessagesView : ReportPickerControl { }
    public class PageRequestView : ReportPickerControl { }
    public class RepSelectionView : ReportPickerControl { }

    /// <summary>
    ///     A dialog or tab whose model holds a list that the user selects in: the first grid of the model form
    /// </summary>
    public static class ScreenGrid
    {
        public static DataGrid Find(DependencyObject root)
        {
            if (root == null)
                return null;
            if (root is DataGrid)
                return (DataGrid)root;
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                DataGrid grid = Find(child as DependencyObject);
                if (grid != null)
                    return grid;
            }
            return null;
        }

        public static void ScrollTo(DependencyObject root, object item)
        {
            DataGrid grid = Find(root);
            if (grid != null && item != null)
            {
                grid.SelectedItem = item;
                grid.ScrollIntoView(item);
            }
        }

        public static void Refresh(DependencyObject root)
        {
            DataGrid grid = Find(root);
            if (grid != null)
                grid.Items.Refresh();
        }
    }

    public class MagStatusEditor : ReportPickerWindow
    {
        public void SelectAll()
        {
            DataGrid grid = ScreenGrid.Find(this);
            if (grid != null) grid.SelectAll();
        }

        public void DeselectAll()
        {
            DataGrid grid = ScreenGrid.Find(this);
            if (grid != null) grid.UnselectAll();
        }
    }

    public class MagDateEditor : MagStatusEditor { }

    public class ToolsCatView : ReportPickerWindow
    {
        public void AutoScroll(ParentToolsDataDTO item)
        {
            ScreenGrid.ScrollTo(this, item);
        }

        public void AutoScroll2(ChildToolsDataDTO item)
        {
            ScreenGrid.ScrollTo(this, item);
        }

        public void Refresh1()
        {
            ScreenGrid.Refresh(this);
        }

        public void Refresh2()
        {
            ScreenGrid.Refresh(this);
        }
    }

    public class ReassignWindow : ReportPickerWindow
    {
        public List<ReassignItem> GetSelectedDataGrid()
        {
            DataGrid grid = ScreenGrid.Find(this);
            return grid == null ? new List<ReassignItem>() : grid.SelectedItems.OfType<ReassignItem>().ToList();
        }
    }

    public class ProductionUpdateView : UserControl
    {
        // the update's choices over Submit / Cancel (the production controller does the update on Submit)
        public ProductionUpdateView()
        {
            DataContextChanged += (s, e) =>
            {
                var submit = new Button { Content = "Submit", Width = 75, Margin = new Thickness(4) };
                var cancel = new Button { Content = "Cancel", Width = 75, Margin = new Thickness(4) };
                submit.Click += (o, a) => GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(Common.Messages.ProductionUpdateSubmit);
                cancel.Click += (o, a) => GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(Common.Messages.ProductionUpdateCancel);
                var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
                buttons.Children.Add(submit);
                buttons.Children.Add(cancel);
                var panel = new DockPanel();
                DockPanel.SetDock(buttons, Dock.Bottom);
                panel.Children.Add(buttons);
                panel.Children.Add(ModelForm.Build(DataContext));
                Content = panel;
            };
        }

        // the art file picked for the update
        public string GetFileName()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog { Title = "Art file" };
            return dlg.ShowDialog() == true ? dlg.FileName : string.Empty;
        }
    }

    /// <summary>
    ///     The production grid: the rows of the production view model, with its column groups shown or hidden
    /// </summary>
    public class ProductionView : UserControl
    {
        private XmlDocument m_grid_views;

        /// <summary>
        ///     An action of the grid's context menu on the selected rows (the controller opens the screen it names)
        /// </summary>
        public delegate void RowAction(string action, List<DataRowView> rows);
        public event RowAction OnRowAction;

        public static readonly string[] RowActions = { "Client card", "Copy view", "Time tracking", "Art status", "Page count", "Financial approval", "Cancel mailings", "Edit magazine order", "QuickBooks batch export" };

        public ProductionView()
        {
            // the mailing group whose production rows the grid shows (year, then group)
            DataContextChanged += (s, e) =>
            {
                var model = DataContext as Presentation.ViewModel.ProductionViewModel;
                if (model == null)
                    return;
                var years = new ComboBox { MinWidth = 80, Margin = new Thickness(4) };
                var groups = new ComboBox { MinWidth = 250, Margin = new Thickness(4), DisplayMemberPath = "MailingName" };
                years.ItemsSource = ControllerBase.Container.ResolveFor<Service.Contracts.IDomainModelService>().GetAllMailingYear().Select(y => y.mailingYear1).OrderBy(y => y).ToList();
                years.SelectionChanged += (o, a) =>
                {
                    if (years.SelectedItem != null)
                        groups.ItemsSource = new SQLUtils(Config.getSqlConnectionString(null)).GetMailingGroupsByMailingYear((int)years.SelectedItem);
                };
                groups.SelectionChanged += (o, a) =>
                {
                    var group = groups.SelectedItem as MailingGroupDto;
                    SelectedGroup = group;
                    if (group != null)
                        model.LoadProductionRows("1", group.MailingGroupId, 0);
                };
                var bar = new StackPanel { Orientation = Orientation.Horizontal };
                bar.Children.Add(new TextBlock { Text = "Mailing year", VerticalAlignment = VerticalAlignment.Center });
                bar.Children.Add(years);
                bar.Children.Add(new TextBlock { Text = "Mailing", VerticalAlignment = VerticalAlignment.Center });
                bar.Children.Add(groups);
                var panel = new DockPanel();
                DockPanel.SetDock(bar, Dock.Top);
                panel.Children.Add(bar);
                panel.Children.Add(ModelForm.Build(model));
                Content = panel;
            };
            Loaded += (s, e) =>
            {
                var menu = new ContextMenu();
                foreach (string action in RowActions)
                {
                    var item = new MenuItem { Header = action };
                    item.Click += (o, a) =>
                    {
                        List<DataRowView> rows = GetSelectedItems();
                        if (OnRowAction != null && rows.Count > 0)
                            OnRowAction(action, rows);
                    };
                    menu.Items.Add(item);
                }
                GetGrid().ContextMenu = menu;
            };
        }

        public bool IsHeader { get; set; }
        public bool IsScroll { get; set; }
        public string SortedCol { get; set; }

        /// <summary>
        ///     The mailing group whose rows the grid shows
        /// </summary>
        public MailingGroupDto SelectedGroup { get; private set; }
        public List<FranchiseProductionDataDTO> FranchiseData { get; set; }

        public List<int> selectedItems
        {
            get { return GetSelectedItems().Select(r => Convert.ToInt32(r.Row[0])).ToList(); }
        }

        public List<int> selectedItemsPending
        {
            get { return GetSelectedItemsPending().Select(r => Convert.ToInt32(r.Row[0])).ToList(); }
        }

        public void LoadGridData(XmlDocument gridViews)
        {
            m_grid_views = gridViews;
        }

        // the grid of the production rows (a DataView), else the first grid of the screen
        public DataGrid GetGrid()
        {
            DataGrid rows = FindRowsGrid(this);
            return rows ?? ScreenGrid.Find(this) ?? new DataGrid();
        }

        private static DataGrid FindRowsGrid(DependencyObject root)
        {
            if (root is DataGrid && (((DataGrid)root).ItemsSource is DataView || Equals(((DataGrid)root).Tag, "ProductionRows")))
                return (DataGrid)root;
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                DataGrid grid = child is DependencyObject ? FindRowsGrid((DependencyObject)child) : null;
                if (grid != null)
                    return grid;
            }
            return null;
        }

        public List<string> GetHeaderList()
        {
            return GetGrid().Columns.Where(c => c.Visibility == Visibility.Visible).Select(c => Convert.ToString(c.Header).Trim().ToLower()).ToList();
        }

        public List<DataRowView> GetSelectedItems()
        {
            return GetGrid().SelectedItems.OfType<DataRowView>().ToList();
        }

        public List<DataRowView> GetSelectedItemsPending()
        {
            return GetSelectedItems().Where(r => r.Row.Table.Columns.Contains("Status") && Convert.ToString(r["Status"]) == "Pending").ToList();
        }

        public void MakePTVisible(bool b) { ShowColumns("payment", b); }
        public void MakeFinVisible(bool b) { ShowColumns("fin", b); }
        public void MakeCompanyVisible(bool b) { ShowColumns("company", b); }
        public void MakeStatusVisible(bool b) { ShowColumns("status", b); }
        public void MakeMailingVisible(bool b) { ShowColumns("mailing", b); }

        public void refreshJiraId(string jira_id)
        {
            GetGrid().Items.Refresh();
        }

        private void ShowColumns(string part, bool visible)
        {
            foreach (DataGridColumn c in GetGrid().Columns.Where(c => Convert.ToString(c.Header).ToLower().Contains(part)))
                c.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>
    ///     The release schedule / page count grid
    /// </summary>
    public class RSProductionView : ReportPickerControl
    {
        public delegate void SelectChanged();
        public event SelectChanged OnSelectChanged;

        // "History" of the chosen row (context menu)
        public delegate void ShowHistory(RSProductionsDTO item);
        public event ShowHistory OnShowHistory;

        public RSProductionView()
        {
            Loaded += (s, e) =>
            {
                DataGrid grid = ScreenGrid.Find(this);
                if (grid != null)
                {
                    grid.SelectionChanged += (o, a) => { if (OnSelectChanged != null) OnSelectChanged(); };
                    var history = new MenuItem { Header = "History" };
                    history.Click += (o, a) =>
                    {
                        var item = grid.SelectedItem as RSProductionsDTO;
                        if (item != null && OnShowHistory != null)
                            OnShowHistory(item);
                    };
                    grid.ContextMenu = new ContextMenu { Items = { history } };
                }
            };
        }

        public string Title { get; set; }

        public DataGrid RsGrid
        {
            get { return ScreenGrid.Find(this) ?? new DataGrid(); }
        }

        public void RefreshSelectionNew(List<RSProductionsDTO> l)
        {
            RsGrid.SelectedItems.Clear();
            foreach (RSProductionsDTO item in l)
                RsGrid.SelectedItems.Add(item);
        }

        public void RefreshSelection(RSProductionsDTO item, List<int> indexed_l)
        {
            RsGrid.Items.Refresh();
            RsGrid.ScrollIntoView(item);
        }

        public int SelectiondCount()
        {
            return RsGrid.SelectedItems.Count;
        }

        // the global parameters apply when one row only is chosen
        public bool IsGlobalParamEnbl()
        {
            return SelectiondCount() <= 1;
        }

        public void AutoScrollRS(RSProductionsDTO item)
        {
            ScreenGrid.ScrollTo(this, item);
        }
    }

    /// <summary>
    ///     A new version is out: where to get it
    /// </summary>
    public class VersionUpdaterView : Window
    {
        public VersionUpdaterView(double height, double width)
        {
            Title = "New version";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBlock { Margin = new Thickness(16), Text = "A new version of VELNOZO CRM is available.\nPlease install it from " + Config.updaterVersionUri + " and restart the program." };
        }
    }

    /// <summary>
    ///     The time tracked for a user, per company and mailing
    /// </summary>
    public class TimeTrackingDlg : Window
    {
        public string ConnStr { get; set; }

        public void Execute(int user_id, string company_name, string mailing_name)
        {
            Title = "Time tracking - " + company_name + " / " + mailing_name;
            Width = 600;
            Height = 400;
            Content = new DataGrid { ItemsSource = new SQLUtils(ConnStr).GetTimeTrackingData(user_id).DefaultView, IsReadOnly = true };
            ShowDialog();
        }
    }

    /// <summary>
    ///     The announcements of the startup dashboard
    /// </summary>
    public class DashAnnoun : UserControl
    {
        private readonly SQLUtils m_su;
        private readonly int m_mdi;

        public DashAnnoun(SQLUtils su, int mdiId)
        {
            m_su = su;
            m_mdi = mdiId;
        }

        public void PopulateAnnoun()
        {
            Content = new DataGrid { ItemsSource = m_su.GetAnnouncments().Where(a => a.mdi_id == m_mdi).ToList(), IsReadOnly = true, HeadersVisibility = DataGridHeadersVisibility.None };
        }
    }

    /// <summary>
    ///     Posting an announcement (text and dates) or deleting those of a date range
    /// </summary>
    public class AnnouncmentsView : Window
    {
        public delegate void SaveAnnouncement(AnnouncementsDTO item);
        public delegate void DeleteAnnouncements(string from, string to);

        public event SaveAnnouncement OnSaveAnnouncement;
        public event DeleteAnnouncements OnDeleteAnnouncements;

        public void Execute(int user_id, int mdiver)
        {
            var item = new AnnouncementsDTO();
            var from = new DatePicker { SelectedDate = DateTime.Today };
            var to = new DatePicker { SelectedDate = DateTime.Today.AddDays(7) };
            var save = new Button { Content = "Post", Width = 75, Margin = new Thickness(4) };
            var delete = new Button { Content = "Delete in dates", Width = 110, Margin = new Thickness(4) };
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(ModelForm.Build(item));
            panel.Children.Add(new TextBlock { Text = "From / to" });
            panel.Children.Add(from);
            panel.Children.Add(to);
            panel.Children.Add(save);
            panel.Children.Add(delete);
            save.Click += (s, e) => { if (OnSaveAnnouncement != null) OnSaveAnnouncement(item); Close(); };
            delete.Click += (s, e) =>
            {
                if (OnDeleteAnnouncements != null)
                    OnDeleteAnnouncements(from.SelectedDate.Value.ToString("yyyy-MM-dd"), to.SelectedDate.Value.ToString("yyyy-MM-dd"));
                Close();
            };
            Title = "Announcements";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = panel;
            ShowDialog();
        }
    }

    /// <summary>
    ///     The announcements of the version, to edit
    /// </summary>
    public class AnnouncementsEditView : Window
    {
        public int ButtonKey { get; private set; }

        public void Execute(SQLUtils utils, int mdiver)
        {
            List<AnnouncementsDTO> items = utils.GetAnnouncments();
            var grid = new DataGrid { ItemsSource = items };
            var ok = new Button { Content = "OK", Width = 75, Margin = new Thickness(4) };
            ok.Click += (s, e) => { utils.UpdateAnnouncements(items); ButtonKey = 1; Close(); };
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(grid);
            Title = "Edit announcements";
            Width = 600;
            Height = 400;
            Content = panel;
            ButtonKey = 0;
            ShowDialog();
        }
    }

}
