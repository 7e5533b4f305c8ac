/*
 * Builds and runs the envelope sales-per-mailing report query for one division, turning the
 * caller's filter arguments into SQL conditions. Comma-separated filter lists go through
 * AddListParameters, which adds numbered SqlParameters to one shared list and returns their names
 * for IN (...) lists. Fixed condition fragments are spliced into the WHERE clause by replacing
 * @-placeholders in the query text. The query writes its grouped per-order rows into
 * InsertRepDataTable with SELECT INTO. The method calls DropTempTable first, then
 * MakeCoversDetTemp1NewFR, runs the query, then calls JointTable1 and GetFinal, and returns
 * GetFinal's table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace VELNOZO.CRM.Utils
{
	public partial class SQLUtils
	{
		/// <summary>
		/// Builds the WHERE conditions one filter at a time and runs a single SELECT INTO on the
		/// m_conn_str connection. mailings and sl_paynents always produce an IN condition, while
		/// reps and camp add one only when not blank. A payment_method of -99 means no
		/// payment-method filter. Exceptions from any step reach the caller unchanged.
		/// </summary>
		public DataTable GetEnvSalesPerMailingReportDataFR(int flag, string div, string mailings, string reps, int rep_group, string camp, string year, string sl_paynents, int payment_method)
		{
			string frcondstr = "";
			// A flag of 0 keeps customers whose own division is @div. Any other flag keeps
			// customers from other divisions whose ordered area belongs to @div.
			if (flag == 0)
			{
				frcondstr = " and cd.division = @div ";
			}
			else
			{
				frcondstr = " and (cd.Division <> @div and ea.Division = @div) ";
			}

			// SQL Server rejects a SELECT INTO when the target table already exists, and the query
			// below creates InsertRepDataTable that way, so this call with that name comes before
			// the query runs.
			DropTempTable("InsertRepDataTable");

			var paymentmethodcond = "";
			// -99 leaves payment method unfiltered; any other value is written into the text as a
			// number, so 3 gives " and eo.PaymentMethodID = 3 ".
			if (payment_method == -99)
			{
				paymentmethodcond = "";
			}
			else
			{
				paymentmethodcond = " and eo.PaymentMethodID = " + payment_method + " ";
			}

			// Every AddListParameters call below adds to this list, each under its own prefix
			// (plist, clist, mlist, rlist) so the generated names stay distinct; the whole list is
			// attached to the command later.
			var listParameters = new List<SqlParameter>();

			// Added even when sl_paynents is blank, unlike the reps and camp conditions.
			var paystr = " and eo.paymentdetail in(" + AddListParameters(listParameters, "plist", sl_paynents) + ") ";

			var camp_cond_str = "";
			// "'Print & Solo'" alone keeps only orders with no campaign, and "'Spring','Fall'"
			// keeps those two campaigns. "'Spring','Print & Solo'" keeps Spring, campaigns stored
			// as the text Print & Solo, and orders with no campaign. The equality test uses the
			// trimmed string, while Contains uses the untrimmed one.
			if (camp.Trim() != string.Empty)
			{
				if (camp.Trim() == "'Print & Solo'")
				{
					camp_cond_str = " and campaign is null ";
				}
				else if (!camp.Contains("'Print & Solo'"))
				{
					camp_cond_str = " and campaign in (" + AddListParameters(listParameters, "clist", camp) + ") ";
				}
				else
				{
					camp_cond_str = " and (campaign in (" + AddListParameters(listParameters, "clist", camp) + ") or campaign is null) ";
				}
			}

			// Always present and placed first in the WHERE clause, so the other fragments, which
			// all begin with "and", can follow it directly.
			var mailing_cond_str = " em.id in (" + AddListParameters(listParameters, "mlist", mailings) + ") ";
			var rep_cond_str = "";
			if (reps.Trim() != string.Empty)
			{
				rep_cond_str = " and u.id in (" + AddListParameters(listParameters, "rlist", reps) + ") ";
			}

			var rep_group_cond_str = "";
			// rep_group 0 drops statuses L, Q, A, R, S and D, and 1 also drops P and C. 2 keeps
			// only P, and any other value keeps only C. The first two need "or eo.status is null"
			// because a <> comparison with NULL is never true, so null-status orders would
			// otherwise drop out.
			if (rep_group == 0)
			{
				rep_group_cond_str = " and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
			}
			else if (rep_group == 1)
			{
				rep_group_cond_str = " and ((eo.status <> 'P' and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
			}
			else if (rep_group == 2)
			{
				rep_group_cond_str = " and eo.status = 'P' ";
			}
			else
			{
				rep_group_cond_str = " and eo.status = 'C' ";
			}

			// SubTotal adds each quantity times its rate, with nulls counted as 0. The zone
			// quantity is quantity plus quantity_a summed over the joined area rows, multiplied by
			// eo.rate. hst is SubTotal times eo.hst / 100, and Total is SubTotal plus hst.
			// Example: solo 1000 at 0.05 is 50 and zone quantity 2000 at 0.10 is 200, giving a
			// SubTotal of 250; with hst 13 the tax is 32.5 and the Total 282.5. ea.campaign is in
			// the GROUP BY, so an order whose areas span campaigns yields one row per campaign.
			var query = "select eo.totalqty,eo.franchise_rate, eo.date_created as DateCreated, eo.date_modified as DateModified, eo.size as Stock, pm.PaymentMethod, edo.DocketNumber, (pt_text + '-' + ptd_text) as paytext, eo.commission, eo.changeorder as ChangeOrder,   eo.status, eo.order_num, eo.tracking, (es.description + ' ' + isnull(es.size, '')) As Size, eo.contract_number, cl.statusname, (u.fname + ' ' + u.lname) as REP, cd.companyname, em.code, eo.hst as TAX, solo, print_only, eo.rate,eo.rate_solo,eo.rate_po, eo.rate_addr_mail, eo.rate_media_dist, eo.rate_mobo, eo.rate_fulfillment, eo.AddressedMail as addrMailqty, eo.MediaDistribution as mediaDistqty, eo.MOBO as moboqty, eo.Fulfillment as fulfillmentqty,\r\n"
				+ "(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a, 0))) as zoneqty, eo.shipping as Shipping, eo.GIS,\r\n"
				+ "((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal,\r\n"
				+ "(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) + ((isnull(eo.solo,0) * isnull(eo.rate_solo,0)) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as Total,\r\n"
				+ "(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (isnull(eo.AddressedMail,0) * isnull(eo.rate_addr_mail,0)) + (isnull(eo.MediaDistribution,0) * isnull(eo.rate_media_dist,0)) + (isnull(eo.MOBO,0) * isnull(eo.rate_mobo,0)) + (isnull(eo.Fulfillment,0) * isnull(eo.rate_fulfillment,0)) + (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) as hst,\r\n"
				+ "(ISNULL(eo.solo,0) + ISNULL(eo.print_only,0) + ISNULL(eo.AddressedMail,0) + ISNULL(eo.MediaDistribution,0) + ISNULL(eo.MOBO,0) + ISNULL(eo.Fulfillment,0) + sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0))) as TotalQTYOrder,\r\n"
				+ "\r\n"
				+ "\r\n"
				+ "case \r\n"
				+ "--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n"
				+ "\r\n"
				+ "--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n"
				+ "-- New added (26-04-2019)\r\n"
				+ "--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'In Production'\r\n"
				+ "\r\n"
				+ "when eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'In Production'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'On Proof Depending'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'Approved'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'Ready To Print'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'Ready To Print/Mail'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'Sent To Print'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'Printed'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'In Stock'\r\n"
				+ "\r\n"
				+ "when (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'In Production'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\n"
				+ "then 'Mailed'\r\n"
				+ "\r\n"
				+ "when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\n"
				+ "then 'Delivery Verified'\r\n"
				+ "\r\n"
				+ "--New Added (26-04-2019)\r\n"
				+ "when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\n"
				+ "then 'ERROR'      \r\n"
				+ "\r\n"
				+ "when eds.Approved = 1 then 'Approved'\r\n"
				+ "\r\n"
				+ "\r\n"
				+ "else 'Unknown' end  as DockStatus,\r\n"
				+ "\r\n"
				+ " \r\n"
				+ "case when edo.Banner is null then 'No Selected' when edo.Banner = 0 then 'Value' when edo.Banner = 1 then 'Premium'  else 'No Selected' end as Banner\r\n"
				+ ",ea.campaign, cast('N/A' as varchar(200))  as CoverType, cast(do.Name as varchar(200)) as designOpt, edo.ArtworkRate, ppn.name as promocode \r\n"
				+ "\r\n"
				+ "into InsertRepDataTable from envelope_order eo\r\n"
				+ "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n"
				+ "left join envelope_area ea on ea.id = eoa.area_id\r\n"
				+ "left join envelope_mailing em on em.id = eo.mailing_id\r\n"
				+ "left join salesheader sh on sh.id = eo.header_id\r\n"
				+ "left join contactdetails cd on cd.id = sh.lead_id\r\n"
				+ "left join users u on u.id = sh.assignedto\r\n"
				+ "left join clientstatus cl on cl.statusId = cd.clientStatus\r\n"
				+ "left join envelope_stock es on es.id = eo.stock_id\r\n"
				+ "left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail\r\n"
				+ "left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id \r\n"
				+ "\r\n"
				+ "left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id\r\n"
				+ "left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID \r\n"
				+ "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)\r\n"
				+ "\r\n"
				+ "left join PaymentMethod pm on pm.id = eo.PaymentMethodID\r\n"
				+ "left join designOptions do on edo.designOpt_id = do.ID\r\n"
				+ "left join PaymentPromotion ppn on ppn.pp_id= eo.paymentpromotionid \r\n"
				+ "\r\n"
				+ "\r\n"
				+ "WHERE @mailing_cond_str @rep_cond_str @rep_group_cond_str @camp_cond_str @paystr @paymentmethodcond @frcondstr\r\n"
				+ "\r\n"
				+ "group by eo.totalqty,eo.date_created, eo.franchise_rate, eo.date_modified, eo.size, pm.PaymentMethod,  edo.DocketNumber, ptd.ptd_text, pt.pt_text, eo.commission, eo.shipping, eo.GIS, eo.changeorder, solo, print_only, eo.AddressedMail, eo.MediaDistribution, eo.MOBO, eo.Fulfillment, eo.rate, eo.rate_solo, eo.rate_po, eo.rate_addr_mail, eo.rate_media_dist, eo.rate_mobo, eo.rate_fulfillment, eo.hst, em.code, cd.companyname, u.fname, u.lname, cl.statusName,\r\n"
				+ "eo.order_num, eo.tracking, eo.contract_number, eo.status,es.size, es.description,\r\n"
				+ "CreativeCompleted, CreativeReceived, Approved, SToPrint, Printing, Bindery,CreativeRevision, OnProof, ApprToPrint, Mailed, DelVer, edo.Banner,ea.campaign, do.Name, edo.ArtworkRate, ppn.name ";

			// These are plain text substitutions made before the command exists, so afterwards the
			// only @ names left in the text are @div and the generated list parameters. No
			// placeholder contains another, so the order of these calls does not change the
			// result.
			query = query.Replace("@mailing_cond_str", mailing_cond_str);
			query = query.Replace("@rep_cond_str", rep_cond_str);
			query = query.Replace("@rep_group_cond_str", rep_group_cond_str);
			query = query.Replace("@camp_cond_str", camp_cond_str);
			query = query.Replace("@paystr", paystr);
			query = query.Replace("@paymentmethodcond", paymentmethodcond);
			query = query.Replace("@frcondstr", frcondstr);

			// Receives the same filters and runs before the main query. Its table goes to
			// JointTable1 only after the SELECT INTO has been executed.
			DataTable second = MakeCoversDetTemp1NewFR(flag, div, year, mailings, camp, reps, sl_paynents, payment_method, rep_group);
			var final = new DataTable();
			try
			{
				var first = new DataTable();
				var conn = new SqlConnection(m_conn_str);
				// CommandTimeout is in seconds, so the statement may run for up to 1000 seconds.
				var cmd = new SqlCommand(query, conn) { CommandTimeout = 1000 };
				// A null div becomes an empty string, so @div always carries a value.
				cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
				cmd.Parameters.AddRange(listParameters.ToArray());
				var a = new SqlDataAdapter(cmd);
				// Runs the SELECT INTO, which writes the rows to InsertRepDataTable on the server.
				// DockStatus there uses the docket's EnvelopeDocketStatus row with the highest ID,
				// and its CASE takes the first branch that matches. With every flag null, or with
				// no status row, the first branch gives 'In Production'. With Approved = 1 and
				// CreativeRevision null, each "(x <> 1 or x = 1)" test is not true, so the row
				// reaches the late "Approved = 1" branch.
				a.Fill(first);
				JointTable1(second);

				final = GetFinal();
			}
			catch (Exception)
			{
				throw;
			}

			return final;
		}

		private static string AddListParameters(List<SqlParameter> parameters, string prefix, string list)
		{
			var names = new List<string>();
			list = list ?? string.Empty;
			var pos = 0;
			while (pos < list.Length)
			{
				while (pos < list.Length && char.IsWhiteSpace(list[pos])) pos++;
				// Trailing whitespace after the last comma ends the loop here rather than adding
				// an empty item.
				if (pos >= list.Length) break;
				object value;
				if (list[pos] == '\'')
				{
					var sb = new StringBuilder();
					pos++;
					while (pos < list.Length)
					{
						if (list[pos] == '\'')
						{
							// A doubled quote inside a quoted item stands for one quote character,
							// and a single quote ends the item. Without a closing quote, the item
							// runs to the end of the input.
							if (pos + 1 < list.Length && list[pos + 1] == '\'') { sb.Append('\''); pos += 2; continue; }
							pos++;
							break;
						}
						sb.Append(list[pos++]);
					}
					// Anything between the closing quote and the next comma is skipped, so "'A'
					// x,'B'" yields A and B.
					value = sb.ToString();
					while (pos < list.Length && list[pos] != ',') pos++;
				}
				else
				{
					// An unquoted item ends at the next comma or at the end of the input. An empty
					// item, such as the middle of "1,,2", becomes an empty string parameter.
					var end = list.IndexOf(',', pos);
					if (end < 0) end = list.Length;
					var token = list.Substring(pos, end - pos).Trim();
					pos = end;
					int number;
					// "007" becomes int 7, while "1.5" or "abc" stay strings, so each parameter's
					// SQL type follows its own text.
					value = int.TryParse(token, out number) ? (object)number : token;
				}
				// Steps past the comma the item ended on. At the end of the input this moves pos
				// beyond Length, which ends the loop.
				pos++;
				// Numbering starts from names.Count, which is 0 on every call, so callers sharing
				// one parameter list must pass distinct prefixes.
				var name = "@" + prefix + names.Count;
				parameters.Add(new SqlParameter(name, value));
				names.Add(name);
			}
			return string.Join(",", names);
		}
	}
}
