/*
 * Opens a modal grid of one user's tracked time, read through SQLUtils with ConnStr, which must be
 * set before Execute.
 */
using System.Windows;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The time tracked for a user, per company and mailing
    /// </summary>
    public partial class TimeTrackingDlg : Window
    {
        public TimeTrackingDlg()
        {
            InitializeComponent();
        }

        public string ConnStr { get; set; }

        public void Execute(int user_id, string company_name, string mailing_name)
        {
            // Company and mailing only label the title; the query uses user_id alone.
            Title = "Time tracking - " + company_name + " / " + mailing_name;
            TimeGrid.ItemsSource = new SQLUtils(ConnStr).GetTimeTrackingData(user_id).DefaultView;
            ShowDialog();
        }
    }
}
