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

    public class JiraSettingView : ReportPickerWindow { }
    public class StartupView : ReportPickerControl { }
    public class SalesDash : ReportPickerControl { }
    public class QuickBookCustomers : ReportPickerControl { }
    public class QuickBookVendors : ReportPickerControl { }
    public class QuickBookBrowserView : ReportPickerControl { }
    public class UserTreeView : ReportPickerControl { }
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

    public class UserManagementNew : ReportPickerWindow
    {
        public void AutoScroll(UsersDTO item)
        {
            ScreenGrid.ScrollTo(this, item);
        }
    }

    public class MeetingsView : ReportPickerControl
    {
        public bool IsHeader { get; set; }
    }

    /// <summary>
    ///     Operations of a user (special operations) beside the user management form
    /// </summary>
    public class UserManagementView : ReportPickerControl
    {
        private readonly ListBox m_opers = new ListBox { SelectionMode = SelectionMode.Multiple, DisplayMemberPath = "name", SelectedValuePath = "id", MaxHeight = 200 };
        private readonly ComboBox m_oper = new ComboBox { DisplayMemberPath = "name", SelectedValuePath = "id", MinWidth = 200 };

        public UserManagementView()
        {
            DataContextChanged += (s, e) =>
            {
                var panel = new DockPanel();
                var opers = new StackPanel();
                opers.Children.Add(new TextBlock { Text = "Operation" });
                opers.Children.Add(m_oper);
                opers.Children.Add(new TextBlock { Text = "Special operations" });
                opers.Children.Add(m_opers);
                DockPanel.SetDock(opers, Dock.Right);
                panel.Children.Add(opers);
                panel.Children.Add(ModelForm.Build(DataContext));
                Content = panel;
            };
        }

        public void FillOperations(DataTable dt, int? sel_id)
        {
            m_oper.ItemsSource = dt.DefaultView;
            SetOperId(sel_id);
        }

        public void FillOperations1(DataTable dt, int? sel_id)
        {
            m_opers.ItemsSource = dt.DefaultView;
        }

        public void SetOperId(int? oper_id)
        {
            m_oper.SelectedValue = oper_id;
        }

        public void SetExistedSpec1(string list_operations)
        {
            m_opers.SelectedItems.Clear();
            var ids = (list_operations ?? "").Split(',').Select(p => p.Trim()).ToList();
            foreach (DataRowView row in m_opers.Items)
                if (ids.Contains(Convert.ToString(row["id"])))
                    m_opers.SelectedItems.Add(row);
        }

        public string GetSelectedSpecOperations()
        {
            return string.Join(",", m_opers.SelectedItems.OfType<DataRowView>().Select(r => Convert.ToString(r["id"])));
        }

        public int SelectedOper
        {
            get { return m_oper.SelectedValue == null ? 0 : Convert.ToInt32(m_oper.SelectedValue); }
        }
    }

    /// <summary>
    ///     Change of password: the current one, the new one twice
    /// </summary>
    public class ChangePasswordDlg0 : Window
    {
        private readonly PasswordBox m_old = new PasswordBox();
        private readonly PasswordBox m_new = new PasswordBox();
        private readonly PasswordBox m_confirm = new PasswordBox();
        private string m_current;

        public ChangePasswordDlg0()
        {
            Title = "Change password";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var panel = new StackPanel { Margin = new Thickness(8), MinWidth = 250 };
            panel.Children.Add(new TextBlock { Text = "Current password" });
            panel.Children.Add(m_old);
            panel.Children.Add(new TextBlock { Text = "New password" });
            panel.Children.Add(m_new);
            panel.Children.Add(new TextBlock { Text = "Confirm new password" });
            panel.Children.Add(m_confirm);
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(0, 8, 0, 0) };
            ok.Click += (s, e) => Accept();
            panel.Children.Add(ok);
            Content = panel;
        }

        public int ButtonCode { get; private set; }

        public string NewPsw { get; private set; }

        /// <summary>
        ///     forced: the old password was just entered (log-in with an expired password)
        /// </summary>
        public void Execute(string current_password, string entered_password, bool forced)
        {
            m_current = current_password;
            if (forced)
            {
                m_old.Password = entered_password;
                m_old.IsEnabled = false;
            }
            ButtonCode = 0;
            ShowDialog();
        }

        private void Accept()
        {
            if (m_old.Password != m_current)
            {
                MessageBox.Show("The current password is not right.", "Change password");
                return;
            }
            if (m_new.Password.Length == 0 || m_new.Password != m_confirm.Password || m_new.Password == m_current)
            {
                MessageBox.Show("Enter a new password twice, different from the current one.", "Change password");
                return;
            }
            NewPsw = m_new.Password;
            ButtonCode = 1;
            Close();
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
    ///     The Jira tags of the user's version, one per row
    /// </summary>
    public class ManageTagsItemView : Window
    {
        public string m_conn;

        public void Execute(List<TagsDTO> items)
        {
            Title = "Manage Jira tags";
            Width = 500;
            Height = 400;
            Content = new DataGrid { ItemsSource = items, AutoGenerateColumns = true };
            ShowDialog();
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
    ///     Reps and the teams (supervisors) they belong to
    /// </summary>
    public class TeamMapping : Window
    {
        private readonly SQLUtils m_su;

        public TeamMapping(SQLUtils su)
        {
            m_su = su;
        }

        public bool ISFR { get; set; }

        public void Execute()
        {
            Title = "Team mapping";
            Width = 600;
            Height = 500;
            Content = new DataGrid { ItemsSource = m_su.GetActiveSalesmans().DefaultView, IsReadOnly = true };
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
            Content = new DataGrid { ItemsSource = m_su.GetAnnouncments(), IsReadOnly = true, HeadersVisibility = DataGridHeadersVisibility.None };
        }
    }

    /// <summary>
    ///     The QuickBooks customers of the open company file beside the CRM, to check the mapping
    /// </summary>
    public class QBMap
    {
        public void Test()
        {
            var qb = Common.Base.Controllers.ControllerBase.Container.ResolveFor<Service.Contracts.IQbService>();
            var win = new Window
            {
                Title = "QuickBooks mapping",
                Width = 700,
                Height = 500,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
                Content = new DataGrid { ItemsSource = qb.GetAllCustomers(), IsReadOnly = true }
            };
            win.ShowDialog();
        }
    }
}
