/*
 * Builds sales-per-mailing report tables for envelope orders by creating the work table
 * InsertRepDataTable with a SELECT ... INTO query, adding cover-order rows to it, and reading the
 * whole table back. Each public report method builds its WHERE fragments from the caller's
 * selections. It passes one shared parameter list to AddListParameters, places the returned text
 * inside IN(...), and then adds that list to the command. The order of calls matters: the old
 * table is dropped, the SELECT ... INTO creates it, a JointTable method inserts the cover rows,
 * and GetFinal returns every row. The table has a fixed name in the database, and these steps pass
 * data to each other through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one row per order for the chosen mailings, plus cover rows. Money columns are
        /// computed in SQL, with nulls counted as 0. SubTotal adds each quantity times its rate
        /// (solo, print only, addressed mail, media distribution, MOBO, fulfillment), plus the
        /// summed zone quantity times eo.rate. hst is SubTotal times eo.hst / 100, and Total is
        /// SubTotal plus hst. Example: solo 100 at 0.2 and zone quantity 1000 at 0.05 give SubTotal
        /// 70; with eo.hst 10 that is 7 of tax and a Total of 77.
        /// </summary>
        public DataTable GetEnvSalesPerMailingReportData
        (
            string mailings,
            string reps,
            int rep_group,
            string camp,
            string year,
            string sl_paynents,
            int payment_method
        )
        {
            // The SELECT ... INTO below creates InsertRepDataTable, and SQL Server rejects SELECT
            // ... INTO when a table of that name already exists, so this call has to stay ahead of
            // the query.
            DropTempTable("InsertRepDataTable");
            // Receives the parameters from every AddListParameters call below; the whole list is
            // attached to the command in one AddRange just before it runs.
            var listParameters = new List<SqlParameter>();
            string pmcond = "";
            // -99 means no payment-method filter. Any other value, e.g. 5, becomes the literal
            // text " and eo.PaymentMethodID = 5 ".
            if (payment_method == -99)
            {
                pmcond = "";
            }
            else
            {
                pmcond = " and eo.PaymentMethodID = " + payment_method.ToString() + " ";
            }
            // The payment-detail filter is placed in the query whatever else is selected.
            string paystr = " and eo.paymentdetail in("
             + AddListParameters(listParameters, "plist", sl_paynents) + ") ";
            string camp_cond_str = "";
            // An empty or all-space camp applies no campaign filter, and a null camp throws on
            // Trim. The item 'Print & Solo', quotes included, is matched as campaign IS NULL
            // rather than as a campaign name.
            if (camp.Trim() != string.Empty)
            {
                // Exact match after trimming: only rows with a null campaign are wanted.
                if (camp.Trim() == "'Print & Solo'")
                    camp_cond_str = " and campaign is null ";

                else if (!camp.Contains("'Print & Solo'"))
                {
                    // No 'Print & Solo' item in the selection, so a plain IN list of the chosen
                    // campaigns.
                    camp_cond_str = " and campaign in ("
                    + AddListParameters(listParameters, "clist", camp) + ") ";
                }

                else
                {
                    // Mixed selection, e.g. 'Print & Solo' plus one named campaign: a row passes
                    // with a listed campaign or with a null campaign. The whole camp string,
                    // 'Print & Solo' included, still goes to AddListParameters.
                    camp_cond_str = " and (campaign in ("
                    + AddListParameters(listParameters, "clist", camp) + ") or campaign is null) ";
                }
            }

            // The mailing condition opens the WHERE clause, so unlike the other fragments it has
            // no leading "and". Every other fragment starts with " and " and may be empty.
            string mailing_cond_str = " em.id in ("
                           + AddListParameters(listParameters, "mlist", mailings) + ") ";
            string rep_cond_str = "";
            // Empty reps means all reps; otherwise only orders assigned to the listed user ids
            // pass.
            if (reps.Trim() != string.Empty)
            {
                rep_cond_str = " and u.id in ("
                + AddListParameters(listParameters, "rlist", reps) + ") ";
            }
            string rep_group_cond_str = "";
            // rep_group picks the order-status filter. 0 keeps every status except L, Q, A, R, S
            // and D. 1 also drops C and P. 2 keeps only P, and any other value, e.g. 3 or -1,
            // keeps only C. The "or eo.status is null" parts keep orders with no status in groups
            // 0 and 1, because a NULL compared with <> is not true in SQL.
            if (rep_group == 0)
            {
                rep_group_cond_str = " and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (rep_group == 1)
            {
                rep_group_cond_str = " and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (rep_group == 2)
            {
                rep_group_cond_str = " and eo.status = 'P' ";
            }
            else
            {
                rep_group_cond_str = " and eo.status = 'C' ";
            }
            // The DockStatus CASE takes the first WHEN that matches, so branch order decides
            // overlaps. Tests like (x <> 1 or x = 1) are false when x is NULL. A docket with
            // Approved = 1 but a null CreativeRevision therefore skips those branches and reaches
            // the late "when eds.Approved = 1" fallback. When every flag is NULL, including orders
            // with no docket or no status row, the first branch gives 'In Production'. Only the
            // newest EnvelopeDocketStatus row per docket (MAX(ID)) is joined. The GROUP BY lists
            // every non-aggregate column so zone quantities sum per order.
            string str = "select eo.totalqty,eo.franchise_rate, eo.date_created as DateCreated, " +
                "eo.date_modified as DateModified, eo.size as Stock, pm.PaymentMethod, " +
                "edo.DocketNumber, (pt_text + '-' + ptd_text) as paytext, eo.commission, " +
                "eo.changeorder as ChangeOrder,   eo.status, " +
                "eo.order_num, eo.tracking, (es.description + ' ' + isnull(es.size, '')) As Size, " +
                "eo.contract_number, cl.statusname, (u.fname + ' ' + u.lname) as REP, cd.companyname, " +
                "em.code, eo.hst as TAX, solo, print_only, eo.rate,eo.rate_solo,eo.rate_po, " +
                "eo.rate_addr_mail, eo.rate_media_dist, eo.rate_mobo, eo.rate_fulfillment, " +
                "eo.AddressedMail as addrMailqty, eo.MediaDistribution as mediaDistqty, " +
                "eo.MOBO as moboqty, eo.Fulfillment as fulfillmentqty,\r\n" +
                "(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a, 0))) as zoneqty, " +
                "eo.shipping as Shipping, eo.GIS,\r\n" +
                "((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) " +
                "+ (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * " +
                "isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + " +
                "(isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + " +
                "(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal,\r\n" +
                "(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + " +
                "(isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + " +
                "(isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + " +
                "(isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + " +
                "(isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + " +
                "(isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + " +
                "(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) + " +
                "((isnull(eo.solo,0) * isnull(eo.rate_solo,0)) + " +
                "(isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + " +
                "(isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + " +
                "(isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + " +
                "(isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + " +
                "(isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) " +
                " + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as Total,\r\n" +
                "(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + " +
                "(isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + " +
                "(isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + " +
                "(isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + " +
                "(isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + " +
                "(isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + " +
                "(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) as hst,\r\n" +
                "(ISNULL(eo.solo,0) + ISNULL(eo.print_only,0) + ISNULL(eo.AddressedMail,0) + " +
                "ISNULL(eo.MediaDistribution,0) + ISNULL(eo.MOBO,0) + ISNULL(eo.Fulfillment,0) + " +
                "sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0))) as TotalQTYOrder,\r\n\r\n\r\n" +
                "case \r\n" +
                "--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n-- New added (26-04-2019)\r\n--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\n" +
                "when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) " +
                "and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null " +
                "or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) " +
                "and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) " +
                "and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n" +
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
                "when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)  " +
                " \r\nthen 'ERROR'          \r\n\r\n" +
                "when eds.Approved = 1 then 'Approved'\r\n\r\n" +
                "else 'Unknown' end  as DockStatus,\r\n \r\n" +
                "case when edo.Banner is null then 'No Selected' " +
                "when edo.Banner = 0 then 'Value' " +
                "when edo.Banner = 1 then 'Premium'  " +
                "else 'No Selected' end as Banner\r\n,ea.campaign, " +
                "cast('N/A' as varchar(200))  as CoverType, " +
                "cast(do.Name as varchar(200)) as designOpt, edo.ArtworkRate, ppn.name as promocode \r\n\r\n" +
                "into InsertRepDataTable from envelope_order eo\r\n" +
                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                "left join salesheader sh on sh.id = eo.header_id\r\n" +
                "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join clientstatus cl on cl.statusId = cd.clientStatus\r\n" +
                "left join envelope_stock es on es.id = eo.stock_id\r\n" +
                "left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail\r\n" +
                "left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n\r\n" +
                "left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id\r\n" +
                "left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID \r\n" +
                "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)\r\n\r\n" +
                "left join PaymentMethod pm on pm.id = eo.PaymentMethodID\r\n" +
                "left join designOptions do on edo.designOpt_id = do.ID\r\n" +
                "left join PaymentPromotion ppn on ppn.pp_id= eo.paymentpromotionid \r\n" +
                "WHERE @mailing_cond_str @rep_cond_str @rep_group_cond_str @camp_cond_str @paystr @paymentmethodcond\r\n\r\n" +
                "group by eo.totalqty,eo.date_created, eo.franchise_rate, eo.date_modified, eo.size, pm.PaymentMethod,  edo.DocketNumber, " +
                "ptd.ptd_text, pt.pt_text, eo.commission, eo.shipping, eo.GIS, eo.changeorder, solo, print_only, eo.AddressedMail, " +
                "eo.MediaDistribution, eo.MOBO, eo.Fulfillment, eo.rate, eo.rate_solo, eo.rate_po, eo.rate_addr_mail, " +
                "eo.rate_media_dist, eo.rate_mobo, eo.rate_fulfillment, eo.hst, em.code, cd.companyname, u.fname, u.lname, cl.statusName,\r\n" +
                "eo.order_num, eo.tracking, eo.contract_number, eo.status,es.size, es.description,\r\nCreativeCompleted, CreativeReceived, " +
                "Approved, SToPrint, Printing, Bindery,CreativeRevision, OnProof, ApprToPrint, Mailed, DelVer, edo.Banner,ea.campaign, " +
                "do.Name, edo.ArtworkRate, ppn.name ";
            // The @ tokens in the query text are markers, not SQL parameters. Each is replaced by
            // its fragment here before the command is built, so all six must be replaced, or SQL
            // Server reports an undeclared variable. An empty fragment simply drops out of the
            // WHERE clause.
            str = str.Replace("@mailing_cond_str", mailing_cond_str);
            str = str.Replace("@rep_cond_str", rep_cond_str);
            str = str.Replace("@rep_group_cond_str", rep_group_cond_str);
            str = str.Replace("@camp_cond_str", camp_cond_str);
            str = str.Replace("@paystr", paystr);
            str = str.Replace("@paymentmethodcond", pmcond);
            // Cover data is fetched with the same mailing, campaign, rep, payment and status
            // selections. It is merged into InsertRepDataTable only after the query below has
            // created the table.
            DataTable covers_table
                = MakeCoversDetTemp1New(year,
                    mailings, camp, reps, sl_paynents, payment_method, rep_group);
            DataTable dataTable = new DataTable();
            try
            {
                DataTable table = new DataTable();
                SqlConnection conn = new SqlConnection(m_conn_str);
                // 1000 seconds for the SELECT ... INTO. The detail method and GetFinal use 0,
                // which in ADO.NET means no time limit.
                SqlCommand cmd = new SqlCommand(str, conn) { CommandTimeout = 1000 };
                cmd.Parameters.AddRange(listParameters.ToArray());
                conn.Open();
                // ExecuteNonQuery suits SELECT ... INTO, which returns no rows to the client; the
                // rows are read back later by GetFinal.
                cmd.ExecuteNonQuery();
                conn.Close();
                // The inserted cover values take the column types that SELECT ... INTO gave the
                // table. CoverType and designOpt are cast to varchar(200) in the query, so values
                // longer than 'N/A' fit there; a bare 'N/A' literal would make the column three
                // characters wide.
                JointTable1(covers_table);
                // Reads the table after the cover rows are in, so the result holds both order rows
                // and cover rows. With no ORDER BY, row order is left to the server.
                dataTable = GetFinal();
            }

            catch (Exception)
            {
                throw;
            }
            return dataTable;

        }


        /// <summary>
        /// Per-rep detail: one row per order (TypeData 'Z') with zone quantity ZQTY, total QTY
        /// (zones + print only + solo) and a SubTotal from the solo, print-only and zone rates,
        /// plus cover rows (TypeData 'A') added by JointTables. Status is fixed to exclude C, P, L,
        /// Q, A, R, S and D, and null-status orders fail those tests too. Example: zones 800 at
        /// 0.05, print only 200 at 0.1 and no solo give ZQTY 800, QTY 1000 and SubTotal 60.
        /// </summary>
        public DataTable GetEnvSalesPerMailingReportRepDetData
            (
            string mailings,
            string reps,
            string camp,
            string selected_year,
            string sl_payments,
            bool is_fr,
            string div
            )
        {
            // As in the summary method, the work table must be gone before SELECT ... INTO
            // recreates it.
            DropTempTable("InsertRepDataTable");
            var listParameters = new List<SqlParameter>();
            string div_cond = "";
            // is_fr adds a division filter whose value travels as the real SQL parameter @div,
            // added to the command after the list parameters.
            if (is_fr)
            {
                div_cond = " and cd.division = @div ";
            }
            // The payment-detail filter is placed in both query shapes below.
            string paystr = " and eo.paymentdetail IN ("
                            + AddListParameters(listParameters, "plist", sl_payments) + ") ";

            string camp_cond_str = "";
            // pr_solo picks one of the two query shapes below. It is false only when camp is
            // exactly 'Print & Solo', and stays true for an empty camp.
            bool pr_solo = true;
            if (camp.Trim() != string.Empty)
            {
                if (camp.Trim() == "'Print & Solo'")
                {
                    camp_cond_str = " and campaign is null ";
                    pr_solo = false;
                }

                else
                {
                    if (!camp.Contains("'Print & Solo'"))
                    {
                        // No 'Print & Solo' item: only areas in the listed campaigns qualify an
                        // order.
                        camp_cond_str = " and campaign in ("
                      + AddListParameters(listParameters, "clist", camp) + ") ";
                    }

                    else
                    {
                        // Mixed selection: an area qualifies with a listed campaign or a null
                        // campaign.
                        camp_cond_str = " and (campaign in ("
                        + AddListParameters(listParameters, "clist", camp) + ") or campaign is null) ";
                    }
                    pr_solo = true;
                }
            }

            // Opens the WHERE clause, so it has no leading "and".
            string mailing_cond_str = " em.id in ("
                                       + AddListParameters(listParameters, "mlist", mailings) + ") ";
            string rep_cond_str = "";
            if (reps.Trim() != string.Empty)
            {
                rep_cond_str = " and u.id in ("
                + AddListParameters(listParameters, "rlist", reps) + ") ";
            }

            string str = "";
            // Campaign shape: the campaign test sits inside an EXISTS over the order's area rows,
            // so an order qualifies when any one of its areas matches. ZQTY still sums all of the
            // order's area rows in that mailing. With an empty camp, the EXISTS only requires at
            // least one area row for the order in the mailing.
            if (pr_solo)
            {
                // Grouping by eo.id keeps orders apart even when all their text columns are equal;
                // rows are sorted by rep shortname, then last and first name.
                str = "select (pt_text + '-' + ptd_text) as paytext,\r\n" +
                                    "u.shortname, (u.fname+' '+u.lname) as rep, cd.companyname, cs.statusName, em.code, " +
                                    "eo.contract_number, eo.print_only, " +
                                    "eo.solo, eo.tracking,--eo.totalqty,\r\n" +
                                    "(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0))) as ZQTY,\r\n" +
                                    "(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) + isnull(eo.print_only,0) " +
                                    "+ ISNULL(eo.solo,0)) as QTY,  --eo.subtotal\r\n" +
                                    "((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + " +
                                    "(isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + " +
                                    "(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal, " +
                                    "'Z' as TypeData, Cast('' as varchar(max)) As Cover\r\n" +
                                    "into InsertRepDataTable from  envelope_order eo\r\n" +
                                    "left join envelope_mailing em on eo.mailing_id=em.id\r\n" +
                                    "left join salesheader sh on eo.header_id=sh.id\r\n" +
                                    "left join contactdetails cd on sh.lead_id=cd.id\r\n" +
                                    "left join clientstatus cs on cd.clientStatus=cs.statusId\r\n" +
                                    "left join users u on sh.assignedto = u.id\r\n" +
                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n\r\n" +
                                    "left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail\r\n" +
                                    "left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n\r\n" +
                                    "where @mailings_params_str @rep_cond_param_str @payparamstr @frcondstr\r\n" +
                                    "and eo.status <> 'C'  and eo.status <> 'P' and eo.status <> 'L' and " +
                                    "eo.status <> 'Q' and eo.status <> 'A' and eo.status <> " +
                                    "'R' and eo.status <> 'S' and eo.status <> 'D' \r\n" +
                                    "and exists (\r\n" +
                                    "\tSELECT * from envelope_order_area eoa\r\n" +
                                    "\tLEFT JOIN envelope_area ea on eoa.area_id=ea.id\r\n" +
                                    "\tWHERE eoa.order_id = eo.order_num\r\n" +
                                    "\tAND eoa.mailing_id = em.id @camp_param_str\r\n" +
                                    ")\r\n" +
                                    "group by  eo.id,\r\n" +
                                    "ptd.ptd_text, pt.pt_text, u.shortname, u.lname, u.fname, cd.companyname, cs.statusName, em.code, " +
                                    "eo.contract_number, eo.print_only, eo.solo,\r\n" +
                                    "eo.rate_po, eo.rate_solo, eo.rate, eo.tracking\r\n" +
                                    "order by u.shortname, u.lname, u.fname ";
                // Five text markers are replaced here; none of them are SQL parameters.
                str = str.Replace("@mailings_params_str", mailing_cond_str);
                str = str.Replace("@rep_cond_param_str", rep_cond_str);
                str = str.Replace("@camp_param_str", camp_cond_str);
                str = str.Replace("@payparamstr", paystr);
                str = str.Replace("@frcondstr", div_cond);
            }

            else
            {
                // Null-campaign shape, used only for an exact 'Print & Solo' selection. Instead of
                // an area test, it keeps orders with a positive solo or print-only quantity, and
                // its text has no campaign marker to replace.
                str = "select (pt_text + '-' + ptd_text) as paytext,\r\n" +
                                    "u.shortname, (u.fname+' '+u.lname) as rep, cd.companyname, cs.statusName, em.code, " +
                                    "eo.contract_number, eo.print_only, " +
                                    "eo.solo, eo.tracking,--eo.totalqty,\r\n" +
                                    "(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0))) as ZQTY,\r\n" +
                                    "(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) + isnull(eo.print_only,0) " +
                                    "+ ISNULL(eo.solo,0)) as QTY,  --eo.subtotal\r\n" +
                                    "((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + " +
                                    "(isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + " +
                                    "(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal, " +
                                    "'Z' as TypeData, Cast('' as varchar(max)) As Cover\r\n" +
                                    "into InsertRepDataTable from  envelope_order eo\r\n" +
                                    "left join envelope_mailing em on eo.mailing_id=em.id\r\n" +
                                    "left join salesheader sh on eo.header_id=sh.id\r\n" +
                                    "left join contactdetails cd on sh.lead_id=cd.id\r\n" +
                                    "left join clientstatus cs on cd.clientStatus=cs.statusId\r\n" +
                                    "left join users u on sh.assignedto = u.id\r\n" +
                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n\r\n" +
                                    "left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail\r\n" +
                                    "left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n\r\n" +
                                    "where @mailings_params_str @rep_cond_param_str @payparamstr @frcondstr " +
                                    "--and eoa.area_id is null\r\n" +
                                    "and eo.status <> 'C'  and eo.status <> 'P' and eo.status <> 'L' and " +
                                    "eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' " +
                                    "and eo.status <> 'S' and eo.status <> 'D' \r\n" +
                                    "and ( eo.solo>0.0 or eo.print_only>0.0) \r\n" +
                                    "group by eo.id, \r\n" +
                                    "ptd.ptd_text, pt.pt_text, u.shortname, u.lname, u.fname, cd.companyname, cs.statusName, em.code, eo.contract_number, eo.print_only, eo.solo,\r\n" +
                                    "eo.rate_po, eo.rate_solo, eo.rate, eo.tracking\r\n" +
                                    "order by u.shortname, u.lname, u.fname ";

                str = str.Replace("@mailings_params_str", mailing_cond_str);
                str = str.Replace("@rep_cond_param_str", rep_cond_str);
                str = str.Replace("@payparamstr", paystr);
                str = str.Replace("@frcondstr", div_cond);

            }

            DataTable ds = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // 0 removes the command time limit.
            SqlCommand cmd = new SqlCommand(str, conn) { CommandTimeout = 0 };
            cmd.Parameters.AddRange(listParameters.ToArray());
            if (is_fr)
            {
                // A null div is sent as SQL NULL, and cd.division = NULL is never true, so no
                // order would pass the division filter.
                cmd.Parameters.AddWithValue("@div", (object)div ?? DBNull.Value);
            }
            SqlDataAdapter adapt = new SqlDataAdapter(cmd);
            // Fill runs the SELECT ... INTO, which returns no result set, so ds stays empty; the
            // rows are read later by GetFinal. Fill opens and closes the closed connection itself.
            adapt.Fill(ds);

            // Cover rows are fetched with the same selections, including the division choice.
            DataTable covers_table
                = MakeCoversDetTempNew(selected_year,
                    mailings, camp, reps, sl_payments, is_fr, div);


            // Unlike JointTable1, JointTables maps fixed cover columns onto named table columns
            // and tags each row TypeData 'A'.
            JointTables(covers_table);
            return GetFinal();
        }

        /// <summary>
        /// Reads every row of the work table on a fresh connection, which Fill opens and closes.
        /// The table must have been created by one of the report queries first, or the select
        /// fails.
        /// </summary>
        private DataTable GetFinal()
        {
            string query = "select * from InsertRepDataTable";
            DataTable ds = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapt = new SqlDataAdapter(new SqlCommand(query, conn) { CommandTimeout = 0 });
            adapt.Fill(ds);
            return ds;
        }

        // adds the cover rows to InsertRepDataTable, in the columns that the table and the rows share
        private void JointTable1(DataTable dt)
        {
            // "top 0" returns the work table's columns with no rows, giving the schema to match
            // against.
            SqlConnection conn = new SqlConnection(m_conn_str);
            DataTable target = new DataTable();
            new SqlDataAdapter(new SqlCommand("select top 0 * from InsertRepDataTable", conn)).Fill(target);
            List<string> cols = new List<string>();
            // Only columns whose names exist in both tables are copied.
            // DataColumnCollection.Contains ignores case, so "rep" matches "REP".
            foreach (DataColumn c in dt.Columns)
            {
                if (target.Columns.Contains(c.ColumnName))
                    cols.Add(c.ColumnName);
            }
            // With no shared column there is nothing to insert, and returning here avoids an
            // INSERT with an empty column list.
            if (cols.Count == 0)
                return;
            // Column names are bracketed and values go as positional parameters. With shared
            // columns code and REP, the text is "Insert into InsertRepDataTable ([code], [REP])
            // Values (@p0, @p1)".
            SqlCommand cmd_i = new SqlCommand("Insert into InsertRepDataTable ([" + string.Join("], [", cols) + "]) Values (@p" + string.Join(", @p", Enumerable.Range(0, cols.Count)) + ")", conn);
            conn.Open();
            foreach (DataRow r in dt.Rows)
            {
                // Cleared and re-added per row, so each insert carries only that row's values.
                // DBNull cells are passed through AddWithValue and arrive as SQL NULL.
                cmd_i.Parameters.Clear();
                for (int k = 0; k < cols.Count; k++)
                    cmd_i.Parameters.AddWithValue("@p" + k, r[cols[k]]);
                // One round trip per cover row on the connection opened above.
                cmd_i.ExecuteNonQuery();
            }
            conn.Close();
        }

        /// <summary>
        /// Copies each cover row into the work table one INSERT at a time on a single open
        /// connection. It maps OrderNum to contract_number, Name to Cover and SubT to SubTotal, and
        /// marks the row TypeData 'A'. The cover table must supply code, OrderNum, REP,
        /// companyname, statusName, Name, SubT, QTY and paytext, or the row indexer throws.
        /// </summary>
        private void JointTables(DataTable dt)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd_i = new SqlCommand();
            cmd_i.Connection = conn;
            conn.Open();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // ToString turns DBNull cells into empty strings, so these text columns are sent
                // as "" rather than NULL.
                string code = dt.Rows[i]["code"].ToString();
                string ordernum = dt.Rows[i]["OrderNum"].ToString();
                string rep = dt.Rows[i]["REP"].ToString();
                string comp = dt.Rows[i]["companyname"].ToString();
                string contr_status = dt.Rows[i]["statusName"].ToString();
                string cover = dt.Rows[i]["Name"].ToString();
                decimal subtotal = 0;
                // A blank or non-numeric SubT, e.g. "" from a DBNull cell, is stored as 0 instead
                // of ending the loop.
                try
                {
                    subtotal = Convert.ToDecimal(dt.Rows[i]["SubT"].ToString());
                }
                catch
                {
                    subtotal = 0;
                }
                int qty = 0;
                // QTY is parsed the same way. Decimal text such as "12.5" or a value beyond the
                // int range fails Convert.ToInt32 and becomes 0.
                try
                {
                    qty = Convert.ToInt32(dt.Rows[i]["QTY"].ToString());
                }
                catch
                {
                    qty = 0;
                }

                string paymettxt = dt.Rows[i]["paytext"].ToString();
                // contract_number receives the cover's order number, so cover rows line up with
                // order rows on that column in the result.
                string ins_query = "Insert into InsertRepDataTable (rep, companyname, " +
                    "statusName, code, contract_number, SubTotal, QTY, Cover, TypeData, paytext) Values " +
                    "(@rep, @comp, @contr_status, @code, @ordernum, @subtotal, @qty, @cover, 'A', @paytext)";
                cmd_i.CommandText = ins_query;
                cmd_i.Parameters.Clear();
                cmd_i.Parameters.AddWithValue("@rep", rep);
                cmd_i.Parameters.AddWithValue("@comp", comp);
                cmd_i.Parameters.AddWithValue("@contr_status", contr_status);
                cmd_i.Parameters.AddWithValue("@code", code);
                cmd_i.Parameters.AddWithValue("@ordernum", ordernum);
                cmd_i.Parameters.AddWithValue("@subtotal", subtotal);
                cmd_i.Parameters.AddWithValue("@qty", qty);
                cmd_i.Parameters.AddWithValue("@cover", cover);
                cmd_i.Parameters.AddWithValue("@paytext", paymettxt);
                cmd_i.ExecuteNonQuery();
            }
            conn.Close();
        }


        /// <summary>
        /// Returns cover rows for a year. For each unstuffed cover order it sums area circulation
        /// according to un.flag and multiplies by un.Rate: 2 uses circulation plus circulationapt,
        /// 0 only circulationapt, 1 only circulation, and any other flag gives NULL SubT and QTY.
        /// Example: flag 1 with areas of circulation 500 and 300 at rate 0.04 gives QTY 800 and
        /// SubT 32. The WHERE tests on ea mean a cover order with no active area for the year
        /// yields no row.
        /// </summary>
        DataTable MakeCoversDetTemp(string year,
            string mailings, string camp,
            string reps, string sl_payment)
        {
            // The payment-detail filter is always applied; sl_payment is placed as text inside
            // IN(...).
            string paystr = " and eco.paymentdetail IN(" + sl_payment + ")";
            string campparam_str = "";
            // An empty camp applies no campaign filter.
            if (camp.Trim() != string.Empty)
            {
                campparam_str = " and ea.campaign in ("
                + camp + ") ";
            }

            string repparam_str = "";
            // An empty reps applies no rep filter.
            if (reps.Trim() != string.Empty)
            {
                repparam_str = " and u.id in ("
                + reps + ") ";
            }
            // The output columns carry the names JointTables reads: code, OrderNum, REP,
            // companyname, statusName, Name, SubT, QTY and paytext. OrderNum is cast to
            // varchar(max).
            string query = "select (pt_text + '-' + ptd_text) as paytext, " +
                "em.code,  Cast(un.order_num as varchar(max)) As OrderNum, " +
                " (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,\r\n" +
                "c.statusName, ec.Name,\r\n" +
                "--sum(ea.circulation + ea.circulationAPT) * un.Rate as SubT,\r\n" +
                "--sum(ea.circulation + ea.circulationAPT) as QTY, 'A' as TypeData\r\n" +
                "case when un.flag = 2 then " +
                "sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) " +
                "* un.rate when un.flag = 0 then sum(isnull(ea.circulationapt,0)) " +
                "* un.rate when un.flag = 1 then sum(isnull(ea.circulation,0)) " +
                "* un.rate end  as SubT,\r\ncase when un.flag = 2 " +
                "then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) " +
                "when un.flag = 0 then sum(isnull(ea.circulationapt,0)) " +
                "when un.flag = 1 then sum(isnull(ea.circulation,0)) " +
                "end as QTY, 'A' as TypeData\r\n\r\n\r\n" +
                "from UnstuffCoversOrder un \r\n" +
                "left join envelope_cover_order eco on eco.order_num = un.order_num and eco.cover_id = un.cover_id\r\n" +
                "left join salesheader sh on sh.id = eco.header\r\n" +
                "left join users u on u.id = sh.assignedto\r\n" +
                "left join contactdetails cd on cd.id =sh.lead_id\r\n" +
                "left join envelope_area ea on ea.zone = un.zones\r\n" +
                "left join envelope_mailing em on em.id = un.mailing_id\r\n" +
                "left join clientstatus c on c.statusId = cd.clientStatus\r\n" +
                "left join envelope_cover ec on ec.ID = un.cover_id\r\n\r\n" +
                "left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\n" +
                "left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n\r\n" +
                "where ea.active = 'Y' and ea.Year = @year and eco.mailing_id in(" + mailings + ") " +
                "@campparam_str @repparam_str " +
                "@payparamstr "
                +
                "group by ptd.ptd_text, pt.pt_text, c.statusName, em.code, un.order_num, un.flag, " +
                "un.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name order by shortname";
            // The three markers are text placeholders, replaced before the command is built; only
            // @year stays a real parameter.
            query = query.Replace("@campparam_str", campparam_str);
            query = query.Replace("@repparam_str", repparam_str);
            query = query.Replace("@payparamstr", paystr);
            DataTable ds = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn) { CommandTimeout = 0 };
            // A null year is sent as SQL NULL, and ea.Year = NULL matches no row, so the result
            // would be empty.
            cmd.Parameters.AddWithValue("@year", (object)year ?? DBNull.Value);
            SqlDataAdapter adapt = new SqlDataAdapter(cmd);
            // Fill opens and closes the connection itself.
            adapt.Fill(ds);
            return ds;
        }


    }
}
