/*
 * Builds an envelope insertion report from caller-supplied filters, returned as an unformatted
 * DataTable. The string and code filters become WHERE fragments, which are spliced into one large
 * SELECT ... INTO statement that recreates the server table InsertRepDataTable. A covers table
 * built from the same filters is then handed to JointTableUnf, and the result comes from
 * GetFinalUnfData. The steps must run in order: drop the table, create it, build and join the
 * covers, then read the final data. In the query, DockStatus uses only the newest
 * EnvelopeDocketStatus row per docket, and its CASE branches are tried top to bottom with the
 * first match winning.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VELNOZO.CRM.Domain;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// mailings, reps, camp and sl_payments are pasted verbatim inside IN (...), so each must
        /// already be a comma list in SQL literal form, with campaign names quoted. mailings and
        /// sl_payments are always applied, so each needs at least one value for the statement to
        /// parse. year is not used by the main query; it only reaches the covers builder.
        /// </summary>
        public System.Data.DataTable GetEnvSalesPerMailingReportDataUnformatted(string mailings, string reps, int rep_group, string camp, string year, string sl_payments, int payment_method)
        {
            // SELECT ... INTO creates its target table and fails if that table already exists, so
            // the previous run's InsertRepDataTable is removed first.
            DropTempTable("InsertRepDataTable");


            string paymentmethodcondstr = "";

            // -99 disables the payment method filter. Any other value adds an equality on
            // eo.paymentmethodid, e.g. 3 gives " and eo.paymentmethodid = 3 ".
            if (payment_method == -99)
            {
                paymentmethodcondstr = "";
            }
            else
            {
                paymentmethodcondstr = " and eo.paymentmethodid = " + payment_method + " ";
            }


            // Unlike reps and camp, this fragment has no empty-input branch and is always part of
            // the WHERE clause.
            string parametro = " and eo.paymentdetail in(" + sl_payments + ") ";
            string campana = "";
            // camp is compared to the quoted token exactly as written, quotes included. For
            // example, "'Print & Solo'" alone selects only null campaigns, and "'A','B'" gives a
            // plain IN list. "'A','Print & Solo'" keeps the whole list in the IN and also adds
            // rows whose campaign is null. A blank camp adds no campaign filter.
            if (camp.Trim() != string.Empty)
            {
                if (camp.Trim() == "'Print & Solo'")
                {
                    campana = " and campaign is null ";
                }
                else if (!camp.Contains("'Print & Solo'"))
                {
                    campana = " and campaign in (" + camp + ") ";
                }
                else
                {
                    campana = " and (campaign in (" + camp + ") or campaign is null) ";
                }
            }
            // This is the first WHERE condition and has no leading "and", so every other fragment
            // must start with " and ".
            string mails = " em.id in (" + mailings + ") ";
            string reps2 = "";
            // A blank reps string leaves reps2 empty, so orders for all reps are included.
            if (reps.Trim() != string.Empty)
            {
                reps2 = " and u.id in (" + reps + ") ";
            }
            string rep_sts = "";
            // rep_group 0 excludes six status letters and rep_group 1 excludes those six plus C
            // and P. 2 keeps only P, and any other value, negative ones included, keeps only C.
            // Groups 0 and 1 need the explicit "or eo.status is null" because a <> comparison with
            // NULL is not true, so null-status orders would otherwise be dropped.
            if (rep_group == 0)
            {
                rep_sts = " and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (rep_group == 1)
            {
                rep_sts = " and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (rep_group == 2)
            {
                rep_sts = " and eo.status = 'P' ";
            }
            else
            {
                rep_sts = " and eo.status = 'C' ";
            }

            #region | REP SQL |

            // Each row is one order per distinct campaign: grouping by ea.campaign splits an order
            // whose areas span several campaigns. zoneqty sums quantity + quantity_a over the
            // order's area rows. SubTotal adds each channel quantity times its rate, plus zoneqty
            // times rate. For example, solo 1000 at rate_solo 0.05 (50) plus zoneqty 2000 at rate
            // 0.02 (40) gives 90. hst is SubTotal * hst / 100 (90 * 13 / 100 = 11.7), and Total is
            // their sum (101.7). The casts give otherwise-null columns a fixed type in the created
            // table. An order with no docket status row gets nulls throughout and so matches the
            // first In Production branch.
            string rep_sql = @"select eo.totalqty,pm.PaymentMethod, edo.DocketNumber, (pt_text + '-' + ptd_text) as paytext, eo.commission, eo.shipping as Shipping, eo.franchise_rate, eo.changeorder as ChangeOrder,eo.notes, sour.display as Lead, cat.display as Categ, eo.status as Cnld, eo.order_num, eo.tracking, (es.description + ' ' + isnull(es.size, '')) As Size, eo.size as Stock,  eo.contract_number, cl.statusname, (u.fname + ' ' + u.lname) as FullName, cd.companyname, em.code, eo.hst as TAX, solo, print_only, eo.AddressedMail as addrMailqty, eo.MediaDistribution as mediaDistqty, eo.MOBO as moboqty, eo.Fulfillment as fulfillmentqty, eo.rate,eo.rate_solo,eo.rate_po,eo.rate_addr_mail, eo.rate_media_dist, eo.rate_mobo, eo.rate_fulfillment, 

(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a, 0))) as zoneqty, eo.GIS,
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal,
(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0))+ (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) + ((isnull(eo.solo,0) * isnull(eo.rate_solo,0)) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as Total,
(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0))+ (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) as hst,
(ISNULL(eo.solo,0) + ISNULL(eo.print_only,0) + ISNULL(eo.AddressedMail,0) + ISNULL(eo.MediaDistribution,0) + ISNULL(eo.MOBO,0) + ISNULL(eo.Fulfillment,0) + sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0))) as TotalQTYOrder,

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
,ea.campaign, cast('N/A' as varchar(200))  as CoverType, cast(do.Name as varchar(200)) as designOpt, edo.ArtworkRate, ppn.name as promocode 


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
left join designOptions do on edo.designOpt_id = do.ID

left join PaymentPromotion ppn on ppn.pp_id= eo.paymentpromotionid 

WHERE @mailing_cond_str @rep_cond_str @rep_group_cond_str @camp_cond_str @payparam @paymentmethodcondstr

group by eo.totalqty,es.description, es.size, eo.size, pm.PaymentMethod,  edo.DocketNumber, ptd.ptd_text, pt.pt_text, u2.fname, u2.lname,u2.id, u.shortName, eo.franchise_rate, eo.date_created, eo.date_modified, cd.id, em.date, solo, print_only, eo.AddressedMail, eo.MediaDistribution, eo.MOBO, eo.Fulfillment, eo.rate, eo.rate_solo, eo.rate_po, eo.rate_addr_mail, eo.rate_media_dist, eo.rate_mobo, eo.rate_fulfillment, eo.hst, em.code, cd.companyname, u.fname, u.lname, cl.statusName,
eo.order_num, eo.tracking, eo.contract_number, eo.status, ea.campaign, cat.display, sour.display, eo.commission, eo.shipping, eo.GIS, eo.changeorder, eo.notes,
CreativeCompleted, CreativeReceived, Approved, SToPrint, Printing, Bindery,CreativeRevision, OnProof, ApprToPrint, Mailed, DelVer,  edo.banner,ea.campaign, do.Name, edo.ArtworkRate, ppn.name  order by companyname";
            #endregion

            // The placeholders are plain text tokens, not SQL parameters. The WHERE clause becomes
            // the six fragments in sequence, e.g. " em.id in (5)  and eo.status = 'P'  and
            // eo.paymentdetail in(2) ".
            rep_sql = rep_sql.Replace("@mailing_cond_str", mails).Replace("@rep_cond_str", reps2).Replace("@rep_group_cond_str", rep_sts).Replace("@camp_cond_str", campana).Replace("@payparam", parametro).Replace("@paymentmethodcondstr", paymentmethodcondstr);

            DataTable datosDetalladosDetalleOrden = new DataTable();

            // dbConn3 stays closed here; the adapter opens and closes it while running the
            // command.
            SqlConnection dbConn3 = new SqlConnection(m_conn_str);
            SqlCommand rep_command = new SqlCommand(rep_sql, dbConn3);
            // 0 removes the time limit, so a long report query is never cut off by the client.
            rep_command.CommandTimeout = 0;

            // The statement writes its rows into InsertRepDataTable on the server. Fill is what
            // executes it, and the local table is not read again in this method.
            SqlDataAdapter da1 = new SqlDataAdapter(rep_command);
            da1.Fill(datosDetalladosDetalleOrden);

            // The covers data is built from the same filters as the main query plus year, though
            // the arguments are passed in a different order than this method receives them.
            DataTable coverDetDat = MakeCoversDetTemp1UnfNew(year, mailings, camp, reps, sl_payments, payment_method, rep_group);

            // This runs only after InsertRepDataTable has been recreated and filled above.
            JointTableUnf(coverDetDat);

            // The returned table comes from GetFinalUnfData, not from the DataTable filled earlier
            // in this method.
            return GetFinalUnfData();
        }
    }

}
