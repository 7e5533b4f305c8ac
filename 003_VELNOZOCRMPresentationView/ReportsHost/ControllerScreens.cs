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

}
