using System;
using System.Data;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     The ExtraMessages reports whose .rdlc takes more than one data set or parameters
    /// </summary>
    public partial class ReportHostController
    {
        // insertion order: the insertions of the picked mailing, campaign and zones (house circulation), as the insertion and cover order
        private void InitializeInsOrderReport()
        {
            // The FR query and the "Local/In Bound" label apply only in the FR build and only for
            // a user whose sendmsg is "Y". Every other user gets the house query and a blank FR
            // parameter.
            bool fr = service.IsFRVer() && profileController.CurrentUserProfile.UserDetails.sendmsg == "Y";
            string user_div = profileController.CurrentUserProfile.UserDetails.user_division;
            InseryionOrderPickerModel m = m_ins_order_picker_model;
            SQLUtils ut = new SQLUtils(connectionString);
            DataTable dt;
            if (!fr)
                dt = ut.GetInsertionOrderData1(m.SelectedMailing.Id, m.CampaignName, m.Z_S, 0, m.ShowFlag, m.SelectedYear.Year);
            else
                dt = ut.GetInsertionOrderData1FR(m.SelectedMailing.Id, m.CampaignName, m.Z_S, 0, m.ShowFlag, m.SelectedYear.Year, user_div);

            InsertionOrderReport.Model.ReportPath = m_st_path + "\\Reports\\InvReport3.rdlc";
            // An empty campaign name prints as "ALL". The four parameter names must match those
            // declared in InvReport3.rdlc.
            InsertionOrderReport.Model.ReportParameters = new[]
            {
                new ReportParameter("Camp", m.CampaignName == string.Empty ? "ALL" : m.CampaignName),
                new ReportParameter("Mailing", m.SelectedMailing.Code),
                new ReportParameter("RepDate", DateTime.Now.ToString()),
                new ReportParameter("FR", fr ? "Local/In Bound" : "")
            };
            // The name "IndDataSet3" binds the table to the data set of that name in the .rdlc.
            InsertionOrderReport.Model.ReportDataSources.Add(new ReportDataSource { Name = "IndDataSet3", Value = dt });
        }

        // retention of new and existing customers by rep, with the customers of each
        private void InitializeRetentionReport()
        {
            string st = m_retention_picker_model.StartDate.ToString("yyyy/MM/dd");
            string end = m_retention_picker_model.EndDate.ToString("yyyy/MM/dd");
            string reps = m_retention_picker_model.SelectedRepsStr;
            SQLUtils sql = new SQLUtils(connectionString);
            // the details read the reps of the work tables that the totals fill
            DataTable new_ret = sql.GetNewCustomerRetData(st, end, reps);
            DataTable ext_ret = sql.GetExtCustomerRetData(st, end, reps);
            // Each name must match a data set of the retention .rdlc. The totals take the picked
            // reps, and the details take only the date range.
            retentionReport.Model.ReportDataSources.Add(new ReportDataSource { Name = "NewRetDataSet", Value = new_ret });
            retentionReport.Model.ReportDataSources.Add(new ReportDataSource { Name = "ExtRetDataSet", Value = ext_ret });
            retentionReport.Model.ReportDataSources.Add(new ReportDataSource { Name = "NewRetDetailsDataSet", Value = sql.GetNewCustomerRetDataDetails(st, end) });
            retentionReport.Model.ReportDataSources.Add(new ReportDataSource { Name = "ExtRetDetailsDataSet", Value = sql.GetExtCustomerRetDataDetails(st, end) });
        }
    }
}
