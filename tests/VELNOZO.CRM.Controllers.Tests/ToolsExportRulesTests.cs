/*
 * Runs the Env production view export on a hand-built table and checks the User Num, Status and
 * Sub Total columns of the resulting rows. No WPF and no database are involved.
 */
using System.Data;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Utils;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    // the Tools / Export rules that run without WPF and a database
    public class ToolsExportRulesTests
    {
        [Fact]
        public void Env_production_view_export_has_user_num_status_and_the_sub_total_where_the_franchise_user_may_see_money()
        {
            // Every column gets the default string type, which is why flags and money are set as
            // text.
            var dt = new DataTable();
            foreach (string c in new[] { "CompanyName", "Category", "REP", "Coord", "DigCoord", "StatusName", "ApprToPrint", "Tier", "DocketNumber", "jira_id",
                "ORDST", "Name", "size", "Stock", "BindInstr", "Inventory", "QTY", "SOLO", "SoloReqDate", "PrintOnly", "AddressedMail",
                "MediaDistribution", "MOBO", "Fulfillment", "DocketINV", "Sheets", "Instructions", "Location", "Division", "BookingType", "eo_id",
                "PrevDockNum", "CompanyDiv", "SubTotal", "CreativeRevision", "OnProof", "CreativeCompleted", "CreativeReceived", "Approved",
                "Printing", "bindery", "SToPrint", "Mailed", "DelVer" })
                dt.Columns.Add(c);
            DataRow own = dt.NewRow(), other = dt.NewRow(), both = dt.NewRow();
            // Division ON matches the "ON" passed below; with Approved and ApprToPrint set, the
            // status is expected to read Ready To Print and the sub total to be kept.
            own["PrevDockNum"] = "U-17"; own["CompanyDiv"] = "ON"; own["SubTotal"] = "250.50"; own["Approved"] = "True"; own["ApprToPrint"] = "True";
            // A QC row with no flags is expected to read In Production, with its sub total
            // replaced by N/A.
            other["PrevDockNum"] = "U-18"; other["CompanyDiv"] = "QC"; other["SubTotal"] = "99";
            // creative completed and approved to print, not sent to print
            both["PrevDockNum"] = "U-19"; both["CompanyDiv"] = "ON"; both["SubTotal"] = "10"; both["Approved"] = "True"; both["CreativeCompleted"] = "True"; both["ApprToPrint"] = "True";
            dt.Rows.Add(own);
            dt.Rows.Add(other);
            dt.Rows.Add(both);

            // Built with an empty connection string; here it is used only to lay out the export
            // table.
            SQLUtils utils = new SQLUtils("");
            // The export rows keep the order of the source rows, so row indexes 0 to 2 match own,
            // other and both.
            DataTable csv = utils.getEnvProdViewTable(ClientLists.EnvProdView(dt, utils, true, "ON"));

            Assert.Equal(new object[] { "U-17", "Ready To Print", "250.50" }, new object[] { csv.Rows[0]["User Num"], csv.Rows[0]["Status"], csv.Rows[0]["Sub Total"] });
            Assert.Equal(new object[] { "U-18", "In Production", "N/A" }, new object[] { csv.Rows[1]["User Num"], csv.Rows[1]["Status"], csv.Rows[1]["Sub Total"] });
            // The third row adds CreativeCompleted to the first row's flags and is expected to
            // read Ready To Print/Mail.
            Assert.Equal("Ready To Print/Mail", csv.Rows[2]["Status"]);
        }
    }
}
