/*
 * Builds two sales reports on SQL Server by splicing filter fragments into large SQL templates
 * with string Replace and filling DataTables through SqlDataAdapter. The solo report first drops
 * InsertRepDataTable, recreates it with SELECT INTO from envelope orders, and then passes a
 * cover-side table built with the same filters through helper methods before returning their final
 * table. The cover report runs one grouped SELECT over cover orders and returns its rows directly.
 * In both, an empty filter string means no filter. Id lists are spliced in as text, while the
 * year, dates, tracking text, division and campaigns are bound as command parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Runtime;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Builds the WHERE fragments, runs a SELECT INTO that materialises the solo rows into
        /// InsertRepDataTable, and then hands the rest of the work to MakeCoversDetTemp1UnfNew,
        /// JointTableSoloUnf and GetFinalUnfData. The returned table is the one GetFinalUnfData
        /// yields. Every string argument must be non-null because each is trimmed or passed to
        /// ToIdList.
        /// </summary>
        public DataTable GetSoloSalesPerMailingReportDataUnformatted(string mailings, string reps, int rep_group, string camp, string year, string sl_payments, int payment_method)
        {
            // SQL Server's SELECT INTO creates its target table and fails if that table already
            // exists, so any copy left by an earlier run must be dropped before the query below.
            DropTempTable("InsertRepDataTable");

            string payment_cond_str = "";
            // -99 means no payment-method filter. Any other value is spliced in as an equality on
            // eo.paymentmethodid, for example 3 gives " and eo.paymentmethodid = 3 ".
            if (payment_method != -99)
            {
                payment_cond_str = " and eo.paymentmethodid = " + payment_method.ToString() + " ";
            }

            // The payment-detail filter is added on every call, with no check for an empty
            // sl_payments.
            string payparam = " and eo.paymentdetail in(" + ToIdList(sl_payments) + ") ";

            // Only the exact text 'Print & Solo', including its single quotes, adds a condition,
            // and that condition keeps rows whose campaign is null. Any other non-empty campaign
            // text leaves the query unfiltered by campaign.
            string camp_con_str = "";
            // check if camp string is empty or has print & solo

            if (camp.Trim() != String.Empty)
                if (camp.Trim() == "'Print & Solo'")
                    camp_con_str = " and campaign is null ";

            string mailing_con_str = "";

            // This fragment goes first after WHERE in the template, so unlike the other fragments
            // it has no leading "and". Either branch must yield a complete condition, or the WHERE
            // clause would start with "and".
            if (mailings.Trim() != String.Empty)
            {
                // mailings are selected
                mailing_con_str = " em.id in (" + ToIdList(mailings) + ") ";
            }
            else
            {
                // With no mailings chosen, rows are limited to the year bound as @mailing_year
                // below.
                mailing_con_str = " em.mailingyear = @mailing_year";
            }

            string rep_con_str = "";

            if (reps.Trim() != String.Empty)
            {
                rep_con_str = " and u.id in (" + ToIdList(reps) + ") ";
            }

            // prepare rep group query
            string rep_gr_cond_str = "";
            // In SQL, status <> 'X' is unknown when status is null, so groups 0 and 1 add "or
            // eo.status is null" to keep orders with no status. Group 0 keeps every status except
            // L, Q, A, R, S and D. Group 1 also drops C and P. Group 2 keeps only P, and any other
            // value keeps only C.
            if (rep_group == 0)
            {
                // all
                rep_gr_cond_str = " and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (rep_group == 1)
            {
                // new
                rep_gr_cond_str = " and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (rep_group == 2)
            {
                // primary
                rep_gr_cond_str = " and eo.status = 'P' ";
            }
            else
            {
                // closed
                rep_gr_cond_str = " and eo.status = 'C' ";
            }

            // Each placeholder named @..._str or @payparam is plain text replaced before
            // execution, not a parameter. Rows are grouped per order, docket and statement, and
            // zone quantities are summed. SubTotal is psc_ordered × rate_solo + zoneqty × rate,
            // hst is SubTotal × eo.hst / 100, and Total is SubTotal + hst. For example, 1000 ×
            // 0.05 + 2000 × 0.03 = 110, tax 13 gives 14.3, and Total is 124.3. DockStatus reads
            // only the newest EnvelopeDocketStatus row (the MAX ID) and takes the first matching
            // WHEN. A docket with no status row has all flags null, so it lands on the first
            // branch, 'In Production'.
            string ds = @"select som.date_tx AS TransmittedDate, som.psc_ordered AS OrderedQTY,  case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End as SoloReqDate, eo.totalqty, pm.PaymentMethod, edo.DocketNumber, (pt_text + '-' + ptd_text) as paytext, eo.commission, eo.shipping/(Select count(*) from statement_of_mailing_details) as Shipping, eo.franchise_rate, eo.changeorder as ChangeOrder,eo.notes, sour.display as Lead, cat.display as Categ, ea.campaign, eo.status as Cnld, eo.order_num, eo.tracking, (es.description + ' ' + isnull(es.size, '')) As Size, eo.size as Stock,  eo.contract_number, cl.statusname, (u.fname + ' ' + u.lname) as FullName, cd.companyname, em.code, eo.hst as TAX, solo, print_only, eo.rate,eo.rate_solo,eo.rate_po, 

(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a, 0))) as zoneqty,
((isnull(som.psc_ordered,0) * (isnull(eo.rate_solo,0))) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal,
(((isnull(som.psc_ordered,0) * (isnull(eo.rate_solo,0))) + (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) + ((isnull(som.psc_ordered,0) * (isnull(eo.rate_solo,0))) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as Total,
(((isnull(som.psc_ordered,0) * (isnull(eo.rate_solo,0))) + (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) as hst,
(ISNULL(som.psc_ordered,0) + sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0))) as TotalQTYOrder,
'Insertion Report' As Report, 
Year(em.date) as MailingYear, case when MONTH(em.date) = 1 then  'January' 
when MONTH(em.date) = 2 then  'February' when MONTH(em.date) = 3 then  'March' 
when MONTH(em.date) = 4 then  'April' when MONTH(em.date) = 5 then  'May' 
when MONTH(em.date) = 6 then  'Jun' when MONTH(em.date) = 7 then  'Jul' 
when MONTH(em.date) = 8 then  'August' when MONTH(em.date) = 9 then  'September'  
when MONTH(em.date) = 10 then  'October' when MONTH(em.date) = 11 then  'November' else 'December' end as MailingMonth, u.shortName as REP, u2.id as SuperID, u2.fname + ' ' + u2.lname as SuperName,

cd.id as CustomNum, 'Envelope' As Publication, eo.date_created as dateCreated, eo.date_modified as dateModified, cast(null as DateTime) as ContractDate, null as ContractLength, cast(null as float) as AdSize, cast(null as varchar(max))  as Page, 
cast(null as varchar(max)) as Payment,  cast(null as varchar(max)) as Clip, cast(null as float) as OverWriteCom, null as Percent1, null as Division,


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

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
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
case when edo.Banner is null then 'No Selected' when edo.Banner = 0 then 'Value' when edo.Banner = 1 then 'Premium'  else 'No Selected' end as Banner
, cast('N/A' as varchar(200))  as CoverType, cast(do.Name as varchar(200)) as designOpt, edo.ArtworkRate


into InsertRepDataTable from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join clientstatus cl on cl.statusId = cd.clientStatus
left join categorygroup cat on cat.id = cd.categorygroupid
left join source sour on sour.id = sh.LeadSourceID
left join users u2 on u.supervisorId = u2.id
left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id 
left join envelope_stock es on es.id = eo.stock_id


left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)

left join PaymentMethod pm on pm.id = eo.PaymentMethodID
left join statement_of_mailing_details somd on somd.key_number = edo.DocketNumber 
left join statement_of_mailing som on somd.somid = som.id
left join designOptions do on edo.designOpt_id = do.ID

WHERE @mailing_cond_str @rep_cond_str @rep_group_cond_str @camp_cond_str @payparam @paymentmethodcondstr

group by som.date_tx, som.psc_ordered, edo.SoloReqDate, edo.UpdatedSoloReqDate, eo.totalqty,es.description, es.size, eo.size, pm.PaymentMethod,  edo.DocketNumber, ptd.ptd_text, pt.pt_text, u2.fname, u2.lname,u2.id, u.shortName, eo.franchise_rate, eo.date_created, eo.date_modified, cd.id, em.date, solo, print_only, eo.rate, eo.rate_solo, eo.rate_po, eo.hst, em.code, cd.companyname, u.fname, u.lname, cl.statusName,
eo.order_num, eo.tracking, eo.contract_number, eo.status, ea.campaign, cat.display, sour.display, eo.commission, eo.shipping, eo.changeorder, eo.notes,
CreativeCompleted, CreativeReceived, Approved, SToPrint, Printing, Bindery,CreativeRevision, OnProof, ApprToPrint, Mailed, DelVer,  edo.banner, do.Name, edo.ArtworkRate order by companyname, edo.DocketNumber, em.code, som.date_tx".Replace("@mailing_cond_str", mailing_con_str).Replace("@rep_cond_str", rep_con_str).Replace("@rep_group_cond_str", rep_gr_cond_str).Replace("@camp_cond_str", camp_con_str).Replace("@payparam", payparam).Replace("@paymentmethodcondstr", payment_cond_str);

            DataTable dt_res = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // A CommandTimeout of 0 lets the statement run with no time limit, since this
            // aggregate can be slow over a whole year.
            SqlCommand cmd = new SqlCommand(ds, conn) { CommandTimeout = 0 };
            // The year is bound on every call, and null is turned into an empty string so the
            // parameter always has a value. When specific mailings are chosen, the SQL never
            // refers to @mailing_year.
            cmd.Parameters.AddWithValue("@mailing_year", year ?? string.Empty);
            SqlDataAdapter ad = new SqlDataAdapter(cmd);
            // Fill opens and closes the connection itself. Because the statement is a SELECT INTO,
            // its effect is the new InsertRepDataTable table on the server.
            ad.Fill(dt_res);

            // The cover helper takes the same filters in a different order: year first, then
            // mailings, campaign, reps, payments, payment method and rep group last. Keep that
            // order when changing either signature.
            DataTable t = MakeCoversDetTemp1UnfNew(year, mailings, camp, reps, sl_payments, payment_method, rep_group);
            JointTableSoloUnf(t);
            // The caller gets this method's result, not the table filled above.
            return GetFinalUnfData();
        }


        /// <summary>
        /// Runs a single grouped query over envelope_cover_order for one mailing year, adding
        /// optional filters for rep group, mailings, users, client status, campaigns, company name,
        /// entered-by users, creation dates, tags, tracking or contract number, and franchise
        /// division. It returns the filled table as is. Every string filter except selected_year
        /// and div is trimmed, so each must be non-null. An empty string turns that filter off.
        /// </summary>
        public DataTable SalesEnvDataCovers777(string selected_year, string mailings, string user, string camp,
                int sales_gr, string cl_filter, string enteredby,
                string st_date, string end_date, string tags, bool is_track_search,
                string track_search, bool isfr, string div, int rep_gr)
        {

            string rep_gr_cond_str = "";
            // These are the same status sets as the solo report, applied to eco.status. The null
            // check keeps unstatused orders for groups 0 and 1.
            if (rep_gr == 0)
            {
                // all
                rep_gr_cond_str = " and ((eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) ";
            }
            else if (rep_gr == 1)
            {
                // new
                rep_gr_cond_str = " and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) ";
            }
            else if (rep_gr == 2)
            {
                // primary
                rep_gr_cond_str = " and eco.status = 'P' ";
            }
            else
            {
                // closed
                rep_gr_cond_str = " and eco.status = 'C' ";
            }

            string tags_str = "";
            if (tags.Trim() != String.Empty)
            {
                // Tags come through a left join on contactdetails_tag, so a client with several
                // tags yields several rows before the GROUP BY below merges them.
                tags_str = " and ct.TagID in(" + ToIdList(tags) + ") ";
            }

            string date_cond_str = "";
            // The date filter is used only when both ends are given. BETWEEN includes both dates,
            // and CAST to DATE drops the time of day so orders created on end_date still match.
            if (st_date.Trim() != String.Empty && end_date.Trim() != String.Empty)
            {

                date_cond_str = " and CAST(eco.datecreated as DATE) between @st_date and @end_date ";
            }

            string enteredbycond_str = "";
            if (enteredby.Trim() != String.Empty)
            {
                enteredbycond_str = " and eco.EnterBy in (" + ToIdList(enteredby) + ") ";
            }

            string cl_cond_str = "";
            if (cl_filter.Trim() != String.Empty)
            {
                // Doubling single quotes keeps the name text inside the SQL string literal, so
                // "O'Neil" becomes "O''Neil".
                cl_filter = cl_filter.Replace("'", "''");
                // Without "*", the name matches anywhere, so "Smith" gives like ('%Smith%'). With
                // "*", the user's wildcards are used as written, so "Sm*th" gives like ('Sm%th')
                // and matches only names that start with "Sm" and end with "th".
                if (!cl_filter.Contains("*"))
                    cl_cond_str = " and cd.companyname like ('%" + cl_filter + "%') ";
                else
                {
                    cl_filter = cl_filter.Replace("*", "%");
                    cl_cond_str = " and cd.companyname like ('" + cl_filter + "') ";
                }
            }

            string camp_con_str = "";
            string[] camp_values = new string[0];
            if (camp.Trim() != String.Empty)
            {
                // The campaign text arrives as a quoted list. For example, "'A','B'" loses its
                // outer quotes to become "A','B", then splits on "','" into ["A", "B"]. The
                // fragment becomes " and ea.campaign in ( @campaign0, @campaign1 )", and the loop
                // further down binds one parameter per value under matching names.
                camp_values = camp.Trim().Trim('\'').Split(new[] { "','" }, StringSplitOptions.None);
                camp_con_str = " and ea.campaign in ( " + string.Join(", ", camp_values.Select((c, i) => "@campaign" + i.ToString(CultureInfo.InvariantCulture))) + " )";
            }

            string user_cond_str = "";
            if (user.Trim() != String.Empty)
            {
                user_cond_str = " and u.id in (" + ToIdList(user) + ") ";
            }

            string mailing_cond_str = "";
            if (mailings.Trim() != String.Empty)
            {
                mailing_cond_str = " and eco.mailing_id in (" + ToIdList(mailings) + ") ";
            }

            string clientstatus_cond_str = "";
            // Group 1 also keeps clients with no status. Group 2 covers several ids, groups 3 to
            // 12 each select the single status id equal to the group number, and any other value
            // leaves client status unfiltered.
            if (sales_gr == 1)
            {
                //Prospect
                clientstatus_cond_str = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10)) ";
            }
            else if (sales_gr == 2)
            {
                //Active
                clientstatus_cond_str = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (sales_gr == 3)
            {
                clientstatus_cond_str = " and cd.clientStatus in(3) ";
            }
            else if (sales_gr == 4)
            {
                clientstatus_cond_str = " and cd.clientStatus in(4) ";
            }
            else if (sales_gr == 5)
            {
                clientstatus_cond_str = " and cd.clientStatus in(5) ";
            }
            else if (sales_gr == 6)
            {
                clientstatus_cond_str = " and cd.clientStatus in(6) ";
            }
            else if (sales_gr == 7)
            {
                clientstatus_cond_str = " and cd.clientStatus in(7) ";
            }
            else if (sales_gr == 8)
            {
                clientstatus_cond_str = " and cd.clientStatus in(8) ";
            }
            else if (sales_gr == 9)
            {
                clientstatus_cond_str = " and cd.clientStatus in(9) ";
            }
            else if (sales_gr == 10)
            {
                clientstatus_cond_str = " and cd.clientStatus in(10) ";
            }
            else if (sales_gr == 11)
            {
                clientstatus_cond_str = " and cd.clientStatus in(11) ";
            }
            else if (sales_gr == 12)
            {
                clientstatus_cond_str = " and cd.clientStatus in(12) ";
            }
            else
            {
                clientstatus_cond_str = "";
            }

            string track_cond_str = "";
            // is_track_search picks which column is searched: Tracking when true, ContractNum when
            // false. The same text rules apply to both.
            if (is_track_search)
            {
                // Text with "*" becomes a LIKE once the parameter below turns "*" into "%", so
                // "AB*" matches "AB%". A lone "*" after trimming adds no filter at all.
                if (track_search.Contains("*"))
                {
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and eco.Tracking like(@track_search)";
                    }

                    else
                        track_cond_str = "";
                }
                else if (track_search.Trim() == string.Empty)
                    track_cond_str = " and (eco.Tracking is null or DataLength(eco.Tracking) = 0) ";
                else
                    track_cond_str = " and eco.Tracking = @track_search";
            }
            else
            {

                // Empty search text here matches only a null ContractNum, while the Tracking
                // branch also accepts a zero-length value.
                if (track_search.Contains("*"))
                {
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and eco.ContractNum like(@track_search)";
                    }
                    else
                        track_cond_str = "";
                }
                else if (track_search.Trim() == string.Empty)
                    track_cond_str = " and eco.ContractNum is null";
                else
                    track_cond_str = " and eco.ContractNum = @track_search";

            }
            // This is always added, and it sits beside the template's own ea.Year = @sel_year, so
            // both the mailing year and the zone year must equal the selected year.
            string year_con_str = " and em.mailingyear = @sel_year ";

            string fr_cond_str = "";
            // When either comparison on ea.Division is unknown, both halves fail, so this keeps
            // clients whose division equals @div and whose zone division is not null.
            if (isfr)
                fr_cond_str = " and ((cd.Division = @div and ea.Division = @div) or (cd.Division = @div and ea.Division <> @div)) ";

            // SubT is eco.subtotal plus ArtworkRate (null counts as 0), HST is SubT × tax / 100.0,
            // and Total is SubT + HST. For example, 200 + 50 = 250, tax 13 gives 32.5, and Total
            // is 282.5. A null tax makes HST and Total null. The subcategory column joins the
            // distinct category names with ", " through FOR XML PATH, and STUFF removes the
            // leading separator. Orders with no booking type join to booking_types id 1. GROUP BY
            // collapses the extra rows that area and tag joins create for each order.
            string ds = @"select cd.id as LID,sh.LeadSourceName,sh.LeadSourceDetailsName, eco.contract_date as ContractDate, eco.franchise_rate, c.statusId as CLID, 
eco.datecreated as DateCreated, eco.datemod as DateModified, eco.changeorder as ChangeOrder, u1.fname + ' ' + u1.lname as EnteredBy,
sh.id, cd.id as CustomNum, c1.display, STUFF((select distinct ', ' + sc.category From categories sc where sc.categorygroup = c1.id For XML Path('')),1,2,'') subcategory, em.code, 
Cast(eco.order_num as varchar(max)) As OrderNum, eco.ContractNum, eco.Tracking, eco.status, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,
cd.division,c.statusName, ec.Name, eco.rate, eco.tax,
(eco.subtotal + IsNull(eco.ArtworkRate,0.0)) as SubT,
eco.qty as QTY, 
--eco.hst as HST,
(eco.subtotal + IsNull(eco.ArtworkRate,0.0))*eco.tax/100.0 as HST,
--eco.total as Total, 
(eco.subtotal + IsNull(eco.ArtworkRate,0.0)) +(eco.subtotal + IsNull(eco.ArtworkRate,0.0))*eco.tax/100.0 as Total,
--case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when eco.flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT,
--case when eco.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when eco.flag = 0 then sum(isnull(ea.circulationapt,0)) when eco.flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, 
--case when eco.flag = 2 then ((sum(ea.circulation + ea.circulationAPT) * eco.Rate) * eco.tax) / 100 
--when eco.flag = 0 then ((sum(ea.circulationAPT) * eco.Rate) * eco.tax) / 100 
--when eco.flag = 1 then ((sum(ea.circulation) * eco.Rate) * eco.tax) / 100 
--end as HST,
--case when eco.flag = 2 then (sum(ea.circulation + ea.circulationAPT) * eco.Rate) + (((sum(ea.circulation + ea.circulationAPT) * eco.Rate) * eco.tax) / 100) 
--when eco.flag = 0 then (sum(ea.circulationApt) * eco.Rate) + (((sum(ea.circulationAPT) * eco.Rate) * eco.tax) / 100) 
--when eco.flag = 1 then (sum(ea.circulation) * eco.Rate) + (((sum(ea.circulation) * eco.Rate) * eco.tax) / 100) 
--end as Total
(pt_text + '-' + ptd_text) as PaymentDisplayText, pp.Name as PromotionText, pm.PaymentMethod
,IsNull(eco.ArtworkRate,0.0) as ArtworkRate, 
d.Name as DesignOpt,
bt.Name as BookingType, bt.ID as BookingTypeID
from envelope_cover_order eco
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
left join salesheader sh on sh.id = eco.header
left join users u on u.id = sh.assignedto
left join contactdetails cd on cd.id =sh.lead_id
left join envelope_area ea on ea.id = ecoa.ZoneID
left join envelope_mailing em on em.id = eco.mailing_id
left join clientstatus c on c.statusId = cd.clientStatus
left join envelope_cover ec on ec.ID = eco.cover_id

left join categorygroup c1 on c1.id = cd.categorygroupid
left join users u1 on u1.id = eco.EnterBy
left join contactdetails_tag ct on ct.ContactID = cd.id

left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id 
left join paymentMethod pm on pm.id = eco.paymentmethodid
left join paymentpromotion pp on pp.pp_id = eco.paymentpromotionid
left join designOptions d on eco.designOpt_id = d.id
left join booking_types bt on ISNULL(eco.bookingType_id, 1) = bt.Id
where ea.Year = @sel_year and ea.active = 'Y' @rep_gr_cond_str @mailing_cond_str @user_cond_str  @clientstatus_cond_str @camp_cond_str  @cl_cond_str @enterbycond_str @date_cond_str @covers_cond_str @track_cond_str @year_cond_str @frcond_str " +
" group by bt.id, bt.name, d.Name, eco.ArtworkRate,eco.subtotal,eco.qty,sh.LeadSourceDetailsName,sh.LeadSourceName,eco.franchise_rate,eco.hst,eco.total, eco.contract_date, c.statusId, "
+ " cd.id, eco.datecreated, eco.datemod, eco.changeorder, u1.fname, u1.lname, sh.id, cd.CustomNum,cd.division, c1.id, c1.display, c.statusName, em.code, eco.order_num, eco.flag, eco.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name, eco.ContractNum, eco.Tracking, eco.status, eco.tax, pt.pt_text + '-' + ptd.ptd_text,pp.name, pm.PaymentMethod order by cd.companyname";

            // No placeholder name contains another, and none of the inserted fragments contains
            // placeholder text, so the replacement order does not change the result.
            ds = ds.Replace("@mailing_cond_str", mailing_cond_str);
            ds = ds.Replace("@user_cond_str", user_cond_str);
            ds = ds.Replace("@clientstatus_cond_str", clientstatus_cond_str);
            ds = ds.Replace("@camp_cond_str", camp_con_str);
            ds = ds.Replace("@cl_cond_str", cl_cond_str);
            ds = ds.Replace("@enterbycond_str", enteredbycond_str);
            ds = ds.Replace("@date_cond_str", date_cond_str);
            // The tag fragment fills the @covers_cond_str slot.
            ds = ds.Replace("@covers_cond_str", tags_str);
            ds = ds.Replace("@track_cond_str", track_cond_str);
            ds = ds.Replace("@year_cond_str", year_con_str);
            ds = ds.Replace("@frcond_str", fr_cond_str);
            ds = ds.Replace("@rep_gr_cond_str", rep_gr_cond_str);

            DataTable dt_res = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // No CommandTimeout is set, so the SqlCommand default applies, unlike the solo report.
            SqlCommand cmd = new SqlCommand()
            {
                Connection = conn,
                CommandText = ds
            };
            // Parameters are bound even when their fragment was left out. The year is coalesced to
            // empty so it always has a value.
            cmd.Parameters.AddWithValue("@sel_year", selected_year ?? string.Empty);
            cmd.Parameters.AddWithValue("@st_date", st_date);
            cmd.Parameters.AddWithValue("@end_date", end_date);
            // The "*" to "%" swap matters only for the LIKE branches. Equality branches never
            // contain "*", so their text is bound unchanged.
            cmd.Parameters.AddWithValue("@track_search", track_search.Replace("*", "%"));
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            // The names must match the @campaignN list built in the campaign fragment, both
            // indexed from 0 with invariant digits.
            for (int i = 0; i < camp_values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@campaign" + i.ToString(CultureInfo.InvariantCulture), camp_values[i]);
            }
            SqlDataAdapter ad = new SqlDataAdapter(cmd);
            ad.Fill(dt_res);
            // The grouped rows go straight back to the caller, sorted by company name.
            return dt_res;
        }
    }
}
