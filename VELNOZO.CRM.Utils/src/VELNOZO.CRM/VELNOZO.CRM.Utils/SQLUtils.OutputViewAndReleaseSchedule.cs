/*
 * Builds and runs SQL Server queries for a docket output view and for release schedules, and
 * writes changes back to release schedule and contact rows. Each query method assembles a SQL
 * string from optional condition fragments, swaps them into placeholder tokens with string
 * Replace, attaches any SqlParameters, and fills a DataTable through a SqlDataAdapter on a new
 * connection built from m_conn_str. BuildInList turns a comma-separated list of literals into
 * numbered parameters; the docket view and both release-schedule update methods use it. The update
 * methods read the matching rows into a DataSet, change column values in memory, and push them
 * back through an UPDATE that a SqlCommandBuilder derives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using System.Data;
using System.Data.SqlClient;

using System.Windows.Controls;
using System.Web;
using System.Dynamic;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        private static string BuildInList(string list, string prefix, List<SqlParameter> prms)
        {
            // Collects the names in order; its Count also supplies the index for the next
            // parameter name.
            var names = new List<string>();
            // A single cursor over the list, advanced by every branch below; each pass of the
            // outer loop consumes one item and the comma after it.
            int i = 0;
            while (i < list.Length)
            {
                while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                // Holds either a string or a long, so each SqlParameter's type follows the form of
                // its item.
                object value;
                // A leading quote starts a string item; anything else is read as an integer.
                if (i < list.Length && list[i] == '\'')
                {
                    var sb = new System.Text.StringBuilder();
                    // Steps past the opening quote.
                    i++;
                    while (true)
                    {
                        // Reaching the end before a closing quote, as in "'abc", throws instead of
                        // taking the rest as the value.
                        if (i >= list.Length) throw new ArgumentException("Unterminated value in list.");
                        if (list[i] == '\'')
                        {
                            // Two quotes in a row are the SQL-style escape for one literal quote,
                            // so "'it''s'" yields it's; a lone quote ends the item.
                            if (i + 1 < list.Length && list[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(list[i++]);
                    }
                    value = sb.ToString();
                }
                else
                {
                    // An unquoted item runs up to the next comma or the end of the list. It is
                    // trimmed and must parse as a whole number in long range, or long.Parse throws
                    // FormatException or OverflowException. An empty item, as in "1,,2" or a list
                    // of only whitespace, also throws FormatException.
                    int start = i;
                    while (i < list.Length && list[i] != ',') i++;
                    value = long.Parse(list.Substring(start, i - start).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
                }
                while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                // After an item only a comma or the end may follow, so "'a' b" throws. A trailing
                // comma, as in "1,", is consumed and ends the loop without adding an empty item.
                if (i < list.Length)
                {
                    if (list[i] != ',') throw new ArgumentException("Invalid list.");
                    i++;
                }
                // The index is names.Count read before the add, giving prefix0, prefix1, and so on
                // in list order.
                string name = prefix + names.Count.ToString();
                prms.Add(new SqlParameter(name, value));
                names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Returns one row per docket with company, rep, dates, inventory, stock, campaign, panel,
        /// zones, drops and a derived DockStatus. Orders whose status is C, L, Q, A, R, S or D are
        /// excluded, but dockets with no matching order are kept. Optional filters become SQL
        /// fragments dropped into placeholders in the main query; list filters go through
        /// BuildInList, so their values travel as parameters. All five string arguments are trimmed
        /// or searched, so none may be null.
        /// </summary>
        public DataTable GetOutputViewWithZone(DateTime? fdate, DateTime? tdate, string filter, string mailingList, string campList, string panelList, string zonesList)
        {
            // Shared by every BuildInList call below; each list uses its own prefix, so names such
            // as @campitem0 and @panelitem0 never collide.
            var prms = new List<SqlParameter>();
            string filtercondstr = "";
            string campcondstr = "";
            string panelcondstr = "";
            string zonecondstr = "";
            string comp_list_camp = "";
            string mailingcondstr = "";

            if (campList.Trim() != String.Empty)
                if (campList.Contains("Print & Solo"))
                {
                    // A campaign list that names "Print & Solo" also matches dockets with no
                    // campaign, which the query reports as campaign 'Print & Solo' through ISNULL.
                    comp_list_camp = " ea.campaign IS NULL"; 
                }
                   

            // The raw campaign IN fragment has no leading "and"; the branches below wrap it in
            // different ways depending on whether "Print & Solo" is present.
            if (campList.Trim() != String.Empty)
                campcondstr = "  ea.campaign in (" + BuildInList(campList, "@campitem", prms) + ") ";

            // The panel and zone fragments are used only inside the combined campaign condition
            // built below; their own placeholders are blanked later.
            if (panelList.Trim() != String.Empty)
                panelcondstr = " and ea.panel in (" + BuildInList(panelList, "@panelitem", prms) + ") ";

            if (zonesList.Trim() != String.Empty)
                zonecondstr = " and ea.zone in (" + BuildInList(zonesList, "@zoneitem", prms) + ") ";

            // "Print & Solo" together with other campaigns: a row matches when it meets the
            // campaign, panel and zone lists together, or when it has no campaign. Example:
            // "'Print & Solo','Spring'" gives and (( ea.campaign in (@campitem0,@campitem1) ...)
            // or ( ea.campaign IS NULL)).
            if (campList.Contains("Print & Solo") && campList.Contains(","))
                campcondstr = " and ( (" + campcondstr + panelcondstr + zonecondstr + ") or (" + comp_list_camp + "))";

            // "Print & Solo" with no comma in the list keeps only dockets with no campaign, and
            // the panel and zone lists are not applied.
            if (campList.Contains("Print & Solo") && !campList.Contains(","))
                campcondstr = " and " + comp_list_camp;
            
            // Without "Print & Solo", the campaign, panel and zone lists must all match. With an
            // empty campList no campaign condition is added, and the panel and zone lists have no
            // effect.
            if (campList.Trim() != String.Empty && !campList.Contains("Print & Solo"))
            {
                campcondstr = " and (" + campcondstr + panelcondstr + zonecondstr + ")";
            }

            

            //-----------------------------------mailing string ---------------------
            if (mailingList.Trim() != String.Empty)
                mailingcondstr = " and ed.DocketMailingID in (" + BuildInList(mailingList, "@mailingitem", prms) + ") ";


            //-------------comp-name-filter-------------------

            if (filter.Trim() != String.Empty)
            {
                // Quotes are doubled because the filter text is placed directly inside a SQL
                // string literal for the LIKE match; % and _ in the filter still act as LIKE
                // wildcards.
                filter = filter.Replace("'", "''");
                filtercondstr = " and cd.companyname like('%" + filter + "%') ";

                int docket_num;
                // A filter that parses as an int also matches the docket number exactly, so "1234"
                // finds docket 1234 or any company whose name contains 1234.
                if (int.TryParse(filter, out docket_num))
                {
                    filtercondstr = " and ((ed.DocketNumber = " + docket_num.ToString() + ") or (cd.companyname like('%" + filter + "%'))) ";
                }
            }



            //----------------------main-query-env-orders----------------------------

            var sqlstr = @"select distinct (
  select top 1 sh.lead_id from envelope_order 
  left join salesheader sh on sh.id = header_id
  
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
) as CompanyID,
(
  select top 1 cd.companyname from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join contactdetails cd on cd.id = lead_id
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
) as CompanyName,
Isnull(ed.BannerEnum, 3) as BannerEnum, 
(
  select top 1 stat.statusName from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join contactdetails cd on cd.id = lead_id
  left join clientstatus stat on stat.statusId = cd.clientStatus
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
) as ClientStatus,
ed.DocketNumber, 
dbo.[CalculateInHomeDateByDocketOutput](ed.DocketNumber,ed.DocketMailingID) as InHomeDate,  
dbo.[CalculateTargetShipDateByDocketOutput](ed.DocketNumber,ed.DocketMailingID) as TargetShipDate,  

ed.DocketOrderID, ed.NonActive, 
(
   select sum(quantity_d) from envelope_docket_inventory where DocketID = ed.DocketNumber
) AS Inventory,
ed.PrevDockNum AS DocketUserName, ed.Inventory as dockInventory,
(
  select max(size) from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C'and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D' 
) as Stock,
(est.description + '   ' + isnull(est.size,'')) as size, 'production' as jira_table_name, ed.jira_id,
eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, eds.ApprToPrint, eds.Mailed, eds.DelVer, 
(
  select top 1 u.shortname from envelope_order 
  left join salesheader sh on sh.id = header_id
  left join users u on u.id = sh.assignedto
  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
) as REP,
'-999' as prodid,
case 
--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' 

--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' 
-- New added (26-04-2019)
--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'On Proof Depending'

when eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print/Mail'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Sent To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Printed'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Stock'

when (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) 
then 'Mailed'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 
then 'Delivery Verified'

--New Added (26-04-2019)
when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   
then 'ERROR' 

when eds.Approved = 1 then 'Approved'



else 'Unknown' end  as DockStatus, 
ISNULL(ea.campaign, 'Print & Solo') as campaign,
ISNULL(ea.panel, '') as panel , 
--ISNULL(ea.zone, 'panel') as zone
dbo.GetZonesByDocketNumberType(ed.docketNumber, 'I', ea.campaign, ea.panel )  as zones,
--dbo.CalculateDocketDrops(ed.docketNumber) as DocketDrops  
--dbo.CalculateDocketDropsMoreDropStatus(ed.docketNumber) as DocketDrops
--dbo.CalculateDocketDropsMoreDropStatusPrintandHold(ed.docketNumber) as DocketDrops
dbo.CalculateDocketDropsMoreDropStatusPrintandHoldExpired(ed.docketNumber) as DocketDrops
from EnvelopeDocket ed
left join envelope_bindery_instr ebm on ebm.ID = ed.binderyinstrid
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketMailingID = eo.mailing_id  and eo.header_id=(select min(header_id) from envelope_order where order_num=ed.DocketOrderID)      -- (select MAX(DocketMailingID) from EnvelopeDocket where DocketMailingID = eo.mailing_id)
--and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign
left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)
left join envelope_stock est on est.id = ed.StockID
left join envelope_docket_inventory edi on edi.DocketID = ed.DocketNumber
left join salesheader sh on sh.id = header_id
left join contactdetails cd on cd.id = lead_id
where  --ed.DocketNumber= 239073 AND 
((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'  ) or eo.status is null) @FDatecondstr @TDatecondstr @mailingcondstr @campcondstr @panelcondstr  @zonecondstr    @filtercondstr  
group by ed.jira_id,ed.DocketOrderID, ed.DocketNumber, Isnull(ed.BannerEnum, 3),ea.campaign, ea.panel, ed.Inventory, ed.PrevDockNum, ed.DocketMailingID, ed.NonActive, eds.OnProof,est.description, est.size, eds.Approved, eds.bindery, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.SToPrint, eds.Printing, eds.OperationDate, eds.ApprToPrint, eds.Mailed, eds.DelVer order by CompanyName, ed.DocketNumber";

            
            //---------------------date-filter-cond-------------------------
            if(mailingList.Trim() == String.Empty)
            {
                // The sign-off date bounds from the release schedule apply only when no mailing
                // list is given; both ends are inclusive, and either end may be left open.
                if (fdate.HasValue)
                    sqlstr = sqlstr.Replace("@FDatecondstr", " and ers.e_signoff_date >= '" + fdate.Value.ToString("MM/dd/yyyy") + "' ");
                else
                    sqlstr = sqlstr.Replace("@FDatecondstr", "");

                if (tdate.HasValue)
                    sqlstr = sqlstr.Replace("@TDatecondstr", " and ers.e_signoff_date <= '" + tdate.Value.ToString("MM/dd/yyyy") + "' ");
                else
                    sqlstr = sqlstr.Replace("@TDatecondstr", ""); ;
            }
            else
            {
                // A mailing selection replaces the date range, so both date placeholders are
                // cleared.
                sqlstr = sqlstr.Replace("@FDatecondstr", "");
                sqlstr = sqlstr.Replace("@TDatecondstr", ""); 
            }

            

            // Every placeholder must be replaced, even by an empty string, or its token would
            // reach SQL Server as an undeclared variable. The filter fragment goes in last, so
            // text typed into the filter is never scanned by a later Replace.
            sqlstr = sqlstr.Replace("@mailingcondstr", mailingcondstr);
            sqlstr = sqlstr.Replace("@campcondstr", campcondstr);
            // The panel and zone conditions are already inside campcondstr, so their own slots are
            // emptied.
            sqlstr = sqlstr.Replace("@panelcondstr", "");
            sqlstr = sqlstr.Replace("@zonecondstr", "");
            sqlstr = sqlstr.Replace("@filtercondstr", filtercondstr);
            
            // DockStatus in each row is the first WHEN that holds, top to bottom, over the latest
            // EnvelopeDocketStatus row for the docket. With every flag null, or no status row at
            // all, the first WHEN holds and gives 'In Production'. Approved = 1 alone gives
            // 'Approved'. Approved, CreativeCompleted and ApprToPrint all 1 fail both 'Approved'
            // and 'Ready To Print' and give 'Ready To Print/Mail'.
            DataTable dt_res = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            // CommandTimeout is in seconds, so 1800 lets the query run for up to 30 minutes.
            var cmd = new SqlCommand(sqlstr, conn) { CommandTimeout = 1800 };
            // Adds every parameter that BuildInList created, including ones whose fragment did not
            // end up in the query text.
            cmd.Parameters.AddRange(prms.ToArray());
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill opens the closed connection for the query and closes it again afterwards.
            da.Fill(dt_res);

            return dt_res;
        }



        /// <summary>
        /// Lists the distinct publications that have an active release schedule row in the given
        /// mailing year, ordered by publication name; a publication id with no row in publications
        /// comes back with a null name.
        /// </summary>
        public DataTable GetPublicationMagList(int year)
        {
            string sqlstr = @"select distinct rs.publication_id, pub.name from releaseschedule rs
left join publications pub on pub.id = rs.publication_id
where mailingyear = " + year.ToString() + @" and rs.active = 'Y' order by pub.name";

            DataTable dt_res = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlstr, conn));
            da.Fill(dt_res);

            return dt_res;
        }



        /// <summary>
        /// Returns the release schedule rows for one year, publication and release month, with the
        /// status name joined from ReleaseStatus, optionally limited to active ('Y') rows.
        /// </summary>
        public DataTable GetDisps1(int year, int publ_id, int month_num, bool active_only)
        {
            

            string sqlstr = "";
            // The two queries differ only in the rs.active = 'Y' condition.
            if(active_only)
            {
                sqlstr = @"select rs.id, rs.displaycode, rst.Name, rs.due_date, rs.CPWeek from releaseschedule rs
                   left join ReleaseStatus rst on rst.Status_ID = rs.status_id
                   where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and rs.active = 'Y' and rs.release_month_num = " + month_num.ToString() + " order by displaycode";
            }
            else
            {
                sqlstr = @"select rs.id, rs.displaycode, rst.Name, rs.due_date, rs.CPWeek from releaseschedule rs
                   left join ReleaseStatus rst on rst.Status_ID = rs.status_id
                   where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and rs.release_month_num = " + month_num.ToString() + " order by displaycode";
            }
            

            DataTable dt_res = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlstr, conn));
            da.Fill(dt_res);

            return dt_res;
        }


        /// <summary>
        /// Like GetDisps1, but returns the Active flag (null shown as 'N') in place of the status
        /// name, and can limit rows to one division through Magazines_Tag.
        /// </summary>
        public DataTable GetDisps(int year, int publ_id, int month_num, bool active_only, string is_fr, string div)
        {
            string divparamstr = "";
            // Division filtering applies only when is_fr is exactly "Y"; any other value,
            // including null, returns all divisions.
            if (is_fr == "Y")
                divparamstr = " and mt.division = @div ";

            string sqlstr = "";
            if (active_only)
            {
                sqlstr = @"select rs.id, rs.displaycode, rs.due_date, rs.CPWeek , isnull(rs.active,'N')  as Active 
                   from releaseschedule rs left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and active = 'Y' and rs.release_month_num = " + month_num.ToString() + " @divparamstr order by displaycode";
            }
            else
            {
                sqlstr = @"select rs.id, rs.displaycode, rs.due_date, rs.CPWeek ,  isnull(rs.active,'N')  as Active 
                   from releaseschedule rs left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and rs.release_month_num = " + month_num.ToString() + " @divparamstr order by displaycode";
            }
            // The placeholder becomes either the division clause or nothing, while @div itself
            // stays a parameter.
            sqlstr = sqlstr.Replace("@divparamstr", divparamstr);

            DataTable dt_res = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sqlstr, conn);
            // @div is always added, even when the clause is absent, and a null div is sent as an
            // empty string.
            cmd.Parameters.AddWithValue("@div", div ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt_res);

            return dt_res;
        }


        /// <summary>
        /// Returns the active release schedule rows for a year with their mailing group name,
        /// optionally narrowed by publication and by a substring of displaycode. area_filter must
        /// not be null because it is trimmed.
        /// </summary>
        public DataTable GetReleaseDataByPublAndAreaFilter(int year, int publ_id, string area_filter)
        {
            string areacondstr = "";
            if(area_filter.Trim() != String.Empty)
            {
                // The filter is a parameter joined to % on the server, so any % or _ inside it
                // still acts as a LIKE wildcard.
                areacondstr = " and displaycode like('%' + @area_filter + '%') ";
            }

            string publcondstr = "";
            // -99 means any publication, so no publication condition is added.
            if(publ_id != -99)
            {
                publcondstr = " and res.publication_id = " + publ_id.ToString() + " ";
            }

            var sqlstr = @"select res.id, mg.mailingName, res.displaycode from releaseschedule res
left join mailinggroup mg on mg.mailingGroupId = res.mailingGroup
where res.mailingYear = " + year.ToString() + @" @areacond @publcond and res.active = 'Y' order by res.displaycode";

            // Each placeholder is replaced by its fragment or removed; @area_filter is bound below
            // even when its clause is absent.
            sqlstr = sqlstr.Replace("@areacond", areacondstr).Replace("@publcond", publcondstr);

            DataTable dt_res = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sqlstr, conn);
            cmd.Parameters.AddWithValue("@area_filter", area_filter);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt_res);

            return dt_res;
        }


        /// <summary>
        /// Gives the same result as GetReleaseDataByPublAndAreaFilter, with an extra Magazines_Tag
        /// join so that rows can be limited to one division.
        /// </summary>
        public DataTable GetReleaseDataByPublAndAreaFilterFR(int year, int publ_id, string area_filter, string div)
        {
            string areacondstr = "";
            string divcondstr = "";
            // Here any non-empty div turns on the division filter, unlike GetDisps, which keys on
            // is_fr.
            if (!String.IsNullOrEmpty(div))
                divcondstr = " and mt.division = @div ";
            if (area_filter.Trim() != String.Empty)
            {
                areacondstr = " and displaycode like('%' + @area_filter + '%') ";
            }

            string publcondstr = "";
            if (publ_id != -99)
            {
                publcondstr = " and res.publication_id = " + publ_id.ToString() + " ";
            }

            var sqlstr = @"select res.id, mg.mailingName, res.displaycode from releaseschedule res
left join mailinggroup mg on mg.mailingGroupId = res.mailingGroup
left join Magazines_Tag mt on mt.ID = res.MailingTagID
where res.mailingYear = " + year.ToString() + @" @areacond @publcond @divcond and res.active = 'Y' order by res.displaycode";

            sqlstr = sqlstr.Replace("@areacond", areacondstr).Replace("@publcond", publcondstr).Replace("@divcond", divcondstr);

            DataTable dt_res = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sqlstr, conn);
            cmd.Parameters.AddWithValue("@area_filter", area_filter);
            cmd.Parameters.AddWithValue("@div", div ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt_res);

            return dt_res;
        }



        /// <summary>
        /// Sets status_id on the release schedule rows whose ids are in the list and that also
        /// match the given year, publication and month; ids outside that scope are left alone. ids
        /// goes through BuildInList, so it must be a comma-separated list of integers or quoted
        /// values with at least one entry.
        /// </summary>
        public void UpdateMagStatus(int year, int publ_id, int month, string ids, int status_id)
        {
            var prms = new List<SqlParameter>();
            var sqlstr = @"select * from releaseschedule rs where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and rs.release_month_num = " + month.ToString() + " and id in(" + BuildInList(ids, "@iditem", prms) + ")";
            

            using (var  conn = new SqlConnection(m_conn_str))
            {
                // The select carries the id parameters, so the adapter and the command builder
                // both work from this one parameterized select.
                var selcmd = new SqlCommand(sqlstr, conn);
                selcmd.Parameters.AddRange(prms.ToArray());
                var  adapter = new SqlDataAdapter(selcmd);
                var dataset = new DataSet();
                adapter.Fill(dataset, "releaseschedule");

                // Creating the builder attaches it to the adapter, which then derives the UPDATE
                // for adapter.Update from the select; the variable is not read again. Deriving it
                // needs the table's primary key among the selected columns, which select * returns
                // when the table has one.
                var cmdb1 = new SqlCommandBuilder(adapter);

                // With no matching rows, nothing is sent back.
                if (dataset.Tables["releaseschedule"].Rows.Count > 0)
                {
                    for (int i = 0; i < dataset.Tables["releaseschedule"].Rows.Count; i++)
                    {
                        // Every matching row gets the same status_id; only modified rows are
                        // written on Update.
                        dataset.Tables["releaseschedule"].Rows[i]["status_id"] = status_id;
                    }

                    // Sends one UPDATE per modified row. Under the builder's default conflict
                    // option, a row changed elsewhere since the read makes Update throw
                    // DBConcurrencyException.
                    adapter.Update(dataset, "releaseschedule");
                }
            }
        }

        
        /// <summary>
        /// Follows the same read-modify-write pattern as UpdateMagStatus, but sets due_date and
        /// CPWeek on every matching row to the two given dates.
        /// </summary>
        public void UpdateDueDate(int year, int publ_id, int month, string ids, DateTime due_date, DateTime cp_date)
        {
            var prms = new List<SqlParameter>();
            var sqlstr = @"select * from releaseschedule rs where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and rs.release_month_num = " + month.ToString() + " and id in(" + BuildInList(ids, "@iditem", prms) + ")";


            using (var conn = new SqlConnection(m_conn_str))
            {
                var selcmd = new SqlCommand(sqlstr, conn);
                selcmd.Parameters.AddRange(prms.ToArray());
                var adapter = new SqlDataAdapter(selcmd);
                var dataset = new DataSet();
                adapter.Fill(dataset, "releaseschedule");

                // The builder must exist before adapter.Update so that the UPDATE command can be
                // derived.
                var cmdb1 = new SqlCommandBuilder(adapter);

                if (dataset.Tables["releaseschedule"].Rows.Count > 0)
                {
                    for (int i = 0; i < dataset.Tables["releaseschedule"].Rows.Count; i++)
                    {
                        dataset.Tables["releaseschedule"].Rows[i]["due_date"] = due_date;
                        dataset.Tables["releaseschedule"].Rows[i]["CPWeek"] = cp_date;
                    }

                    // Writes back only the rows whose dates were assigned above.
                    adapter.Update(dataset, "releaseschedule");
                }
            }
        }



        /// <summary>
        /// Overwrites the address, phone, e-mail and contact columns of the one contactdetails row
        /// found by lead_id. Each null argument clears its column to DBNull, while an empty string
        /// is stored as it is. If no row has that id, nothing is written.
        /// </summary>
        public void SaveExtDataFromCoord(int lead_id, string addr, string city, string phone, string artphone, string fax, string email, string artcontact, string provinve, string postal, string contact, string artemail)
        {
            var sqlstr = @"select * from contactdetails where id = " + lead_id.ToString(); 


            using (var conn = new SqlConnection(m_conn_str))
            {
                var adapter = new SqlDataAdapter(new SqlCommand(sqlstr, conn));
                var dataset = new DataSet();
                adapter.Fill(dataset, "contactdetails");

                // Lets adapter.Update derive the UPDATE for contactdetails from the select above.
                var cmdb1 = new SqlCommandBuilder(adapter);

                if (dataset.Tables["contactdetails"].Rows.Count > 0)
                {
                    // Argument names do not always match the column names: phone goes to phone1,
                    // postal to postalcode, provinve to province, artcontact to artname and
                    // contact to contactname.
                    if (addr != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["address"] = addr;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["address"] = DBNull.Value;
                    }

                    if (city != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["city"] = city;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["city"] = DBNull.Value;
                    }

                    if (provinve != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["province"] = provinve;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["province"] = DBNull.Value;
                    }

                    if (postal != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["postalcode"] = postal;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["postalcode"] = DBNull.Value;
                    }

                    if (phone != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["phone1"] = phone;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["phone1"] = DBNull.Value;
                    }

                    if (artphone != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["artphone"] = artphone;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["artphone"] = DBNull.Value;
                    }


                    if (fax != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["fax"] = fax;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["fax"] = DBNull.Value;
                    }


                    if (email != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["email"] = email;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["email"] = DBNull.Value;
                    }

                    if (artcontact != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["artname"] = artcontact;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["artname"] = DBNull.Value;
                    }

                    if (contact != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["contactname"] = contact;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["contactname"] = DBNull.Value;
                    }

                    if (artemail != null)
                    {
                        dataset.Tables["contactdetails"].Rows[0]["artemail"] = artemail;
                    }
                    else
                    {
                        dataset.Tables["contactdetails"].Rows[0]["artemail"] = DBNull.Value;
                    }

                    // Writes all the column changes to that one row in a single update.
                    adapter.Update(dataset, "contactdetails");
                }
            }
        }
    }
}
