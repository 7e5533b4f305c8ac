/*
 * Builds the flyers-requested report for a set of mailings, narrowed by campaign and panels when a
 * campaign is given. It picks one of two SQL statements and turns the comma-separated mailing and
 * panel lists into numbered parameters, so the values are never pasted into the SQL text. It runs
 * the query into a DataTable, fills the MM column row by row through GetMultiDocks, and
 * bulk-copies the rows into FlyersRequiredTable. Then it builds cover flyers, hands them to
 * JoinFlyers, and returns what GetFinalRequitredFlyers reads back, so the calls must keep this
 * order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the final flyers table for the given mailings, not the table it queries itself.
        /// mailings and panels_str are comma lists, either plain or as single-quoted SQL literals.
        /// year is used only by the cover-flyers step. panels_str changes the SQL only when
        /// campaign is non-blank. campaign must not be null, because Trim is called on it. A null
        /// panels_str passes the non-empty checks below and becomes one empty panel value.
        /// </summary>
        public DataTable GetTableForFlyersRequestedReportNew(string mailings, string campaign, string year, string panels_str)
        {
            // Runs first, before any query, bulk copy or cover-flyer step, so whatever it does
            // always comes ahead of the inserts into FlyersRequiredTable.
            CleanFlyersReq();

            // Holds the full SQL text from one of the two branches, before its placeholders are
            // replaced.
            string table_command = "";
            // Stays empty when no panels are given, so replacing @condpanel with it removes the
            // placeholder and leaves no panel filter.
            string panel_part = "";
            // Example: "'M1', 'M2'" becomes ["M1", "M2"]. An empty string still gives one empty
            // element, so the IN list built from it is never empty.
            string[] mailing_values = SplitListValues(mailings);
            // Computed even when the panel filter goes unused, for example when campaign is blank.
            string[] panel_values = SplitListValues(panels_str);
            // Checks the raw string, not the trimmed one, so a string of only spaces counts as
            // non-empty and yields one empty panel value.
            if (panels_str != string.Empty)
            {
                // The Select overload with an index numbers the placeholders by position. For "1,
                // 3" this gives " and ea.panel in(@panel0, @panel1) ", and the leading "and" joins
                // it onto the campaign condition. The loop further down binds the values under the
                // same names, in the same order.
                panel_part = " and ea.panel in(" + string.Join(", ", panel_values.Select((v, k) => "@panel" + k)) + ") ";
            }

            // A campaign made only of whitespace counts as blank. This branch then uses the query
            // without campaign and panel conditions.
            if (campaign.Trim() == string.Empty)
            {
                // In the CASE, the first matching WHEN wins, so the branch order decides the
                // status. Each "x <> 1 or x is null" pair is there because "<> 1" alone is unknown
                // for NULL in SQL and would not match. Example: Approved=1, CreativeCompleted=1,
                // ApprToPrint=1 and no later flags fail 'Approved', because it needs
                // CreativeCompleted not equal to 1. They fail 'Ready To Print', because every term
                // of its extra OR is false. They reach 'Ready To Print/Mail'. The eds join takes
                // only the status row with the highest ID for each docket.
                table_command = "select distinct 'Z' as Flag, eo.size as szz, stat.statusName, con.companyname AS CompanyName, em.code AS Mailing, es.description AS Stock, isnull(dr.RunNumber,'') as RunNumber, ed.DocketNumber as FFF, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, " +
                                "       u.shortname AS REP, eo.tcirculation as HCirc, eo.taptcirculation as APTCirc, eo.print_only as PrintOnly, " +
                                "       eo.totalqty AS QTY, ed.size AS Size, ed.Sheets AS Sheets,eds.CreativeCompleted as Completed, eds.OnProof as Proof, " +
                                "       eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery, eds.ApprToPrint as ApprToPrint, eds.Mailed as Mailed, eds.DelVer as DelVer, ed.Location as Location, ed.Instructions as Instr,\r\n\r\n\r\n" +
								"case \r\n" +
								"--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n" +
								"--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n" +
								"-- New added (26-04-2019)\r\n" +
								"--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Production'\r\n\r\n" +
								"when eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Production'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'On Proof Depending'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Approved'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Ready To Print'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Ready To Print/Mail'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Sent To Print'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Printed'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Stock'\r\n\r\n" +
								"when (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Production'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Mailed'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\n" +
								"then 'Delivery Verified'\r\n\r\n" +
								"--New Added (26-04-2019)\r\n" +
								"when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\n" +
								"then 'ERROR'          \r\n\r\n" +
                                "when eds.Approved = 1 then 'Approved'\r\n\r\n" +
                                "else 'Unknown' end  as DockStatus,\r\n" +
                                "'' as MM,\r\n" +
                                "ers.mailing_date as InHomeDate,\r\n" +
                                "case when con.companyname in (select cd.companyname\r\n" +
																"							from digital_order do\r\n" +
																"							left join salesheader sh on sh.id = do.header_id\r\n" +
																"							left join contactdetails cd on cd.id = sh.lead_id\r\n" +
																"							left join categories c on c.id = sh.category_id\r\n" +
																"							left join clientstatus cl on cl.statusId = cd.clientStatus\r\n" +
																"							left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail\r\n" +
																"							left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\n" +
																"							left join PaymentMethod pm on pm.ID = do.paymentmethod\r\n" +
																"							left join users u on u.id = sh.assignedto\r\n" +
																"							left join users u1 on u1.id = sh.coordID\r\n" +
																"							left join users u2 on u2.id = do.entered_by\r\n" +
																"							left join users u3 on u3.id = sh.DigCoordID\r\n" +
																"							left join Digital_Products dp on dp.ID = do.product_id\r\n" +
                                                                "                            \r\n" +
																"							where ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) \r\n" +
																"							and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') and DocketMailingID in(@selected_mailings) and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) GROUP by companyname)\r\n" +
																"				then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n\r\n\r\n\r\n" +
                                "        from EnvelopeDocket ed " +
                                " left join envelope_order eo on eo.order_num = ed.DocketOrderID " +
                                " left join salesheader sh on sh.id = eo.header_id " +
                                " left join contactdetails con on con.id = sh.lead_id " +
                                " left join users u on u.id = sh.assignedto " +
                                " left join envelope_mailing em on em.id = ed.DocketMailingID " +
                                " left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID " +
                                " left join envelope_area ea on ea.id = eoa.area_id " +
                                " left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign  AND ers.panel = ea.panel\t\t\t\t\t\t" +
                                "\t\t\t\t\t" +
                                " left join envelope_stock es on es.id = ed.StockID" +
                                " left join clientstatus stat on stat.statusId = con.clientStatus " +
                                " left join DocketRunNumberQty dr ON dr.Docket = ed.docketnumber " +
                                " left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n" +
                                "          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD " +
                                " FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                "\r\n" +
                                "where DocketMailingID in(@selected_mailings) and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) order by con.companyname";

            }
            else
            {
                // Same columns and CASE as the blank-campaign query, with ea.campaign = @campaign
                // and the @condpanel slot added. These appear in both the outer WHERE and the
                // correlated BPP subquery. A company therefore counts as 'BPP' only against
                // dockets in the chosen campaign and panels. The subquery refers to ed, eo and ea
                // from the outer query, and @selected_mailings appears in both places. The outer
                // WHERE compares eo and ea columns directly, so rows with no matching order or
                // area are dropped even though those tables are left-joined.
                table_command = "select distinct 'Z' as Flag, eo.size as szz, stat.statusName, con.companyname AS CompanyName, em.code AS Mailing, es.description AS Stock, isnull(dr.RunNumber,'') as RunNumber, ed.DocketNumber as FFF, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, " +
                                "       u.shortname AS REP, eo.tcirculation as HCirc, eo.taptcirculation as APTCirc, eo.print_only as PrintOnly, " +
                                "       eo.totalqty AS QTY, ed.size AS Size, ed.Sheets AS Sheets,eds.CreativeCompleted as Completed, eds.OnProof as Proof, " +
                                "       eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery, eds.ApprToPrint as ApprToPrint, eds.Mailed as Mailed, eds.DelVer as DelVer, ed.Location as Location, ed.Instructions as Instr,\r\n\r\n" +
								"case \r\n" +
								"--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n" +
								"--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n" +
								"-- New added (26-04-2019)\r\n" +
								"--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Production'\r\n\r\n" +
								"when eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Production'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'On Proof Depending'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Approved'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Ready To Print'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Ready To Print/Mail'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Sent To Print'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Printed'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Stock'\r\n\r\n" +
								"when (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'In Production'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
								"then 'Mailed'\r\n\r\n" +
								"when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\n" +
								"then 'Delivery Verified'\r\n\r\n" +
								"--New Added (26-04-2019)\r\n" +
								"when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\n" +
								"then 'ERROR'      \r\n\r\n" +
                                "when eds.Approved = 1 then 'Approved'\r\n" +
                                "else 'Unknown' end  as DockStatus,\r\n" +
                                "'' as MM,\r\n" +
                                "ers.mailing_date as InHomeDate,\r\n" +
                                "case when con.companyname in (select cd.companyname\r\n" +
																"							from digital_order do\r\n" +
																"							left join salesheader sh on sh.id = do.header_id\r\n" +
																"							left join contactdetails cd on cd.id = sh.lead_id\r\n" +
																"							left join categories c on c.id = sh.category_id\r\n" +
																"							left join clientstatus cl on cl.statusId = cd.clientStatus\r\n" +
																"							left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail\r\n" +
																"							left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\n" +
																"							left join PaymentMethod pm on pm.ID = do.paymentmethod\r\n" +
																"							left join users u on u.id = sh.assignedto\r\n" +
																"							left join users u1 on u1.id = sh.coordID\r\n" +
																"							left join users u2 on u2.id = do.entered_by\r\n" +
																"							left join users u3 on u3.id = sh.DigCoordID\r\n" +
																"							left join Digital_Products dp on dp.ID = do.product_id \r\n" +
                                                                "                            \r\n" +
																"							where ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) \r\n" +
																"							and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') and DocketMailingID in(@selected_mailings) and ea.campaign = @campaign @condpanel and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) GROUP by companyname)\r\n" +
																"				then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n\r\n" +
                                "    from EnvelopeDocket ed " +
                                " left join envelope_order eo on eo.order_num = ed.DocketOrderID " +
                                " left join salesheader sh on sh.id = eo.header_id " +
                                " left join contactdetails con on con.id = sh.lead_id " +
                                " left join users u on u.id = sh.assignedto " +
                                " left join envelope_mailing em on em.id = ed.DocketMailingID " +
                                " left join envelope_stock es on es.id = ed.StockID" +
                                " left join clientstatus stat on stat.statusId = con.clientStatus " +
                                " left join DocketRunNumberQty dr ON dr.Docket = ed.docketnumber " +
                                " left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID " +
                                " left join envelope_area ea on ea.id = eoa.area_id " +
                                " left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign  AND ers.panel = ea.panel\t\t\t\t\t\t" +
                                "\r\n" +
                                " left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n" +
                                "          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD " +
                                " FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                "\r\n" +
                                "where DocketMailingID in(@selected_mailings) and ea.campaign = @campaign @condpanel and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) order by con.companyname";

                // string.Replace swaps every occurrence, so the panel filter lands in both the
                // subquery and the outer WHERE. When panel_part is empty, the placeholder simply
                // disappears.
                table_command = table_command.Replace("@condpanel", panel_part);

            }
            // Runs for both branches, and Replace covers each occurrence of @selected_mailings, in
            // the subquery and in the outer WHERE. Three mailings give "@mailing0, @mailing1,
            // @mailing2", matching the names bound in the loop below.
            table_command = table_command.Replace("@selected_mailings", string.Join(", ", mailing_values.Select((v, k) => "@mailing" + k)));

            // Receives the query rows. Its columns follow the select list, including the empty MM
            // placeholder that is filled in below.
            DataTable tbl = new DataTable();
            // The connection string comes from the instance field m_conn_str. The connection is
            // left closed here because Fill opens and closes a closed connection by itself.
            SqlConnection conn_report = new SqlConnection(this.m_conn_str);
            // The command text is final at this point. Every value is supplied as a parameter, and
            // only placeholder names were spliced into the text.
            SqlCommand command_report = new SqlCommand(table_command, conn_report);
            // Bound in both branches. In the blank-campaign query the text has no @campaign, so
            // the value is sent but not referenced.
            command_report.Parameters.AddWithValue("@campaign", campaign);
            // Uses the same index k as the placeholder text, so @mailingN always carries
            // mailing_values[N].
            for (int k = 0; k < mailing_values.Length; k++)
            {
                // Values go in as strings after SplitListValues has stripped the quotes, so quoted
                // literals like 'M1' are sent as M1.
                command_report.Parameters.AddWithValue("@mailing" + k, mailing_values[k]);
            }
            // Uses the same condition as the panel_part step, so the @panelN names line up with
            // the placeholders. The parameters are added even in the blank-campaign branch, where
            // the text has no @panel placeholders.
            if (panels_str != string.Empty)
            {
                // Index k matches the numbering used when panel_part was built.
                for (int k = 0; k < panel_values.Length; k++)
                {
                    // Each panel value is bound under the @panelN name that panel_part put into
                    // the IN list.
                    command_report.Parameters.AddWithValue("@panel" + k, panel_values[k]);
                }
            }
            // The adapter wraps the command. Its Fill opens the closed connection, reads the rows
            // and closes it again.
            SqlDataAdapter adapter_report = new SqlDataAdapter(command_report);
            // 120 * 10 gives 1200 seconds. This applies to the query run by Fill only. SqlBulkCopy
            // has its own BulkCopyTimeout, which is not set here.
            command_report.CommandTimeout = 120 * 10;
            // Fills tbl with one row per distinct combination of the selected columns, ordered by
            // company name.
            adapter_report.Fill(tbl);

            // Walks every row so that MM is set before the bulk copy, which sends the rows as they
            // stand.
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                // FFF is ed.DocketNumber. Each row must hold a value that parses as an integer, or
                // ToInt32 throws and the method stops before anything is copied.
                int docket_number = Convert.ToInt32(tbl.Rows[i]["FFF"].ToString().Trim());
                // One call per row, so N rows mean N calls to GetMultiDocks. Rows that share a
                // docket number each make their own call.
                string mm = GetMultiDocks(docket_number);
                // Replaces the '' placeholder that the query returned for MM.
                tbl.Rows[i]["MM"] = mm;
            }

            // Opened explicitly here, unlike for Fill, because SqlBulkCopy needs an open
            // connection passed in from outside.
            conn_report.Open();
            // TableLock takes a bulk update lock on the destination. FireTriggers runs its insert
            // triggers. UseInternalTransaction wraps each batch in its own transaction, and the
            // external transaction argument is null. With no ColumnMappings set, columns are
            // matched by position, so the select list order must line up with FlyersRequiredTable.
            SqlBulkCopy bulkCopyTable = new SqlBulkCopy(conn_report, SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.FireTriggers | SqlBulkCopyOptions.UseInternalTransaction, null);
            // All rows, including the MM values just filled in, go into this table.
            bulkCopyTable.DestinationTableName = "FlyersRequiredTable";
            // Sends every row of tbl in one WriteToServer call.
            bulkCopyTable.WriteToServer(tbl);
            // Closes the connection after the copy. The cover-flyer steps below do not use
            // conn_report.
            conn_report.Close();

            // Add Mailing Cover Flyers
            DataTable cover_flyers_tbl = MakeCoverFlyersNew(mailings, campaign, year, panels_str);
            // Cover flyers are built from the same four arguments, the only place year is used.
            // They are passed on after the bulk copy into FlyersRequiredTable has finished.
            JoinFlyers(cover_flyers_tbl);

            // The returned table comes from GetFinalRequitredFlyers, not from tbl. tbl only feeds
            // the bulk copy.
            return GetFinalRequitredFlyers();
        }

        /// <summary>
        /// Turns a comma list into raw values for SQL parameters. A null list is treated as empty,
        /// and an empty list gives one empty string, not an empty array.
        /// </summary>
        private static string[] SplitListValues(string list)
        {
            // Each item is trimmed. If it is at least two characters long and both starts and ends
            // with a single quote, one pair of quotes is removed and doubled quotes inside are
            // undone. Example: "'O''Neil', B7 ,'X'" gives ["O'Neil", "B7", "X"]. A lone "'" stays
            // as it is. A comma inside quotes still splits, so "'a,b'" gives "'a" and "b'", and
            // neither is stripped.
            return (list ?? string.Empty).Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'") ? v.Substring(1, v.Length - 2).Replace("''", "'") : v)
                .ToArray();
        }
    }
}
