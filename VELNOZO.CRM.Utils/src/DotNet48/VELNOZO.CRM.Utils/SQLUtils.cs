/*
 * Loads one order by its numeric id from SQL Server and flattens the result into DTOs for the CRM
 * service. GetMagDetailsOrderByID runs one joined query over sales details. It fills separate
 * sales, production and release groups, turns blank columns into empty strings or zero and dates
 * into yyyy-MM-dd text, and derives a working-day range label from CPWeek.
 * GetEnvCovDetailsOrderByID runs a grouped query over an envelope cover order, sums quantity and
 * subtotal across its zone rows and builds a zone list, taking header fields from the first row.
 * Both methods build their own connection from the class field m_conn_str and return an unfilled
 * DTO when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Builds a DetailsMagOrder from a single salesdetails row and the rows joined to it. Only
        /// row 0 of the result is read. Date columns become yyyy-MM-dd strings, and empty columns
        /// become "" or 0. CPWeek becomes a "start - end" label that spans four working days past
        /// its start date.
        /// </summary>
        public DetailsMagOrder GetMagDetailsOrderByID(int id)
        {

            // The three groups are filled independently and only attached to OverallData at the
            // end, or in the CPWeek parse-failure branch.
            var OverallData = new DetailsMagOrder();
            var SalesData = new MagSalesData();
            var ProductionData = new MagProductionData();
            var ReleaseData = new MagReleaseData();

            // Every join is a left join, so a salesdetails row with no release, size, page,
            // production or payment rows still yields one row with those columns null. The id is
            // concatenated into the text as an integer, so the command has no SQL parameters.
            string SQlQr = @"select sd.id, sd.contractCanceled, sd.reasonCanceled, sd.coverLogo, sd.cleapDeals, sd.exclusive, sd.signedcontract, sd.acct_note, 
sd.entry_date, sd.subtotal, sd.rate, rs.displaycode, ad.adsize as adsizeid,ad.adsizedesc,pg.id as pagerequestid, pg.page,
pr.proof as SentToClient, pr.art_in as ArtIn, pr.art_so as ArtSignOff, pr.file_name as FileName, pr.artso_method,
rs.publication_id as publicationid,
rs.circulation, 
rs.due_date as DeadLine, rs.CPWeek, p.pt_text + ' - ' + ptd.ptd_shortname as Disp, pm.PaymentMethod
from salesdetails sd
left join releaseschedule rs on rs.id = sd.release_id
left join adsize ad on ad.adsize = sd.adsize
left join pagerequest pg on pg.id = sd.pagerequest
left join production pr on pr.salesdetail_id = sd.id
left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join paymenttype p on p.pt_id = ptd.ptd_paymenttype_id left join PaymentMethod pm on pm.ID = sd.PaymentMethodID where sd.id = " + id.ToString();

            DataTable DT = new DataTable();
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards,
            // so no explicit Open call is needed here.
            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlDataAdapter DA = new SqlDataAdapter(new SqlCommand(SQlQr, cn));
            DA.Fill(DT);

            // No matching salesdetails row: the returned object never has the sales, production or
            // release groups assigned.
            if(DT.Rows.Count == 0)
            {
                return OverallData;
            }

            // Data Pre-processing
            float ad = 0;
            int pageID = 0;
            int pd = 0;

            // TryParse leaves 0 when the column is null, because DBNull.ToString() gives "", or
            // when the text is not numeric. A missing size, page or publication therefore reads as
            // 0 rather than failing.
            float.TryParse(DT.Rows[0]["adsizeid"].ToString(), out ad);
            int.TryParse(DT.Rows[0]["pagerequestid"].ToString(), out pageID);
            int.TryParse(DT.Rows[0]["publicationid"].ToString(), out pd);

            SalesData.ID = DT.Rows[0]["id"].ToString();
            SalesData.AdSizeId = ad;
            SalesData.PageRequestId = pageID;
            SalesData.PublicationId = pd;
            // contractCanceled drives the status name: null or "" means Active, exactly "P"
            // (case-sensitive here) means Pending, and any other value means Cancelled.
            SalesData.Status = DT.Rows[0]["contractCanceled"].ToString();
            if(SalesData.Status == "")
            {
                SalesData.StatusName = "Active";
            }
            else if(SalesData.Status == "P")
            {
                SalesData.StatusName = "Pending";
            }
            else
            {
                SalesData.StatusName = "Cancelled";
            }
            
            SalesData.Reason = DT.Rows[0]["reasonCanceled"].ToString();
            SalesData.Logo = DT.Rows[0]["coverLogo"].ToString();
            SalesData.CleapDeals = DT.Rows[0]["cleapDeals"].ToString();
            SalesData.Exclusive = DT.Rows[0]["exclusive"].ToString();
            SalesData.SNContract = DT.Rows[0]["signedcontract"].ToString();
            SalesData.AccountNote = DT.Rows[0]["acct_note"].ToString();

            // Each date column goes through the same pattern: the DataRow value is rendered as
            // text in the current culture, then parsed back with Convert.ToDateTime. A null column
            // gives "" and is kept as "". Unparsable text throws a FormatException out of this
            // method.
            string temp_val = DT.Rows[0]["entry_date"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                SalesData.EntryDate = "";
            }
            else
            {
                DateTime dt1 = Convert.ToDateTime(temp_val.Trim());
                SalesData.EntryDate = dt1.ToString( "yyyy-MM-dd");
            }

            // A null subtotal or rate becomes 0. Otherwise Convert.ToDecimal parses the
            // current-culture text of the stored value.
            temp_val = DT.Rows[0]["subtotal"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                SalesData.SubTotal = 0;
            }
            else
            {
                SalesData.SubTotal = Convert.ToDecimal(temp_val.Trim());
            }

            temp_val = DT.Rows[0]["rate"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                SalesData.Rate = 0;
            }
            else
            {
                SalesData.Rate = Convert.ToDecimal(temp_val.Trim());
            }
            // The release schedule's displaycode is exposed as MailingName.
            SalesData.MailingName = DT.Rows[0]["displaycode"].ToString();
            SalesData.AdSize = DT.Rows[0]["adsizedesc"].ToString();
            SalesData.PageRequest = DT.Rows[0]["page"].ToString();
            SalesData.PaymentType = DT.Rows[0]["Disp"].ToString();
            SalesData.PaymentMethod = DT.Rows[0]["PaymentMethod"].ToString();

            // The production columns come from the left join on production.salesdetail_id. Without
            // a production row all of them read as "".
            temp_val = DT.Rows[0]["SentToClient"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                ProductionData.SentToClient = "";
            }
            else
            {
                DateTime dt1 = Convert.ToDateTime( temp_val.Trim());
                ProductionData.SentToClient = dt1.ToString("yyyy-MM-dd");
            }

            // DataRow column lookup falls back to a case-insensitive match, so "Artin" resolves to
            // the ArtIn alias, and "Circulation" below resolves to circulation.
            temp_val = DT.Rows[0]["Artin"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                ProductionData.ArtInWork = "";
            }
            else
            {
                DateTime dt1 = Convert.ToDateTime(temp_val.Trim());
                ProductionData.ArtInWork = dt1.ToString("yyyy-MM-dd");
            }

            temp_val = DT.Rows[0]["ArtSignOff"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                ProductionData.Approved = "";
            }
            else
            {
                DateTime dt1 = Convert.ToDateTime(temp_val.Trim());
                ProductionData.Approved = dt1.ToString("yyyy-MM-dd");
            }

            ProductionData.ApprovalMethod = DT.Rows[0]["artso_method"].ToString();
            ProductionData.FileName = DT.Rows[0]["FileName"].ToString();
            ReleaseData.Circulation = DT.Rows[0]["Circulation"].ToString();
            temp_val = DT.Rows[0]["DeadLine"].ToString();

            if (temp_val.Trim() == string.Empty)
            {
                ReleaseData.DeadLine = "";
            }
            else
            {
                DateTime dt1 = Convert.ToDateTime(temp_val.Trim());
                ReleaseData.DeadLine = dt1.ToString("yyyy-MM-dd");
            }

            // CPWeek holds the start of a copy week. The label runs from that date to the end of a
            // span of dayscount working days after it, stepping over Saturday and Sunday.
            string prm = DT.Rows[0]["CPWeek"].ToString();
            int dayscount = 4;
            if (prm.Trim() == string.Empty)
            {
                ReleaseData.CPWeek = "";
            }
            else
            {
                // dt is moved forward by the calculation, while dt55 keeps the original parsed
                // date for the start of the label.
                DateTime dt, dt55;
                try
                {
                   dt = Convert.ToDateTime(prm);
                   dt55 = Convert.ToDateTime(prm);
                }
                catch
                {
                    // Unlike the other date columns, a CPWeek value that cannot be parsed does not
                    // throw. It blanks CPWeek and returns the groups filled so far.
                    ReleaseData.CPWeek = "";
                    OverallData.SalesData = SalesData;
                    OverallData.ProductionData = ProductionData;
                    OverallData.ReleaseData = ReleaseData;
                    return OverallData;
                }


                // A weekend start is first moved to the following Monday, and that move uses up
                // one of the four days. Example: a Saturday start goes to Monday with dayscount 3.
                if (dt.DayOfWeek == DayOfWeek.Saturday)
                {
                    dt = dt.AddDays(2);
                    dayscount = dayscount - 1;
                }
                else if (dt.DayOfWeek == DayOfWeek.Sunday)
                {
                    dt = dt.AddDays(1);
                    dayscount = dayscount - 1;
                }

                // Adds whole weeks for every five working days. With dayscount 3 or 4 the integer
                // division gives 0, so this step adds nothing.
                dt = dt.AddDays((dayscount / 5) * 7);

                // The remaining working days, and the weekday test below, decide whether the span
                // crosses a weekend. DayOfWeek runs Sunday=0 to Saturday=6, and Friday is 5.
                int temploop = dayscount % 5;

                // If counting the remaining days would pass Friday, two extra days jump the
                // weekend. Example: Wednesday (3) + 4 = 7 > 5, so 6 days are added, giving the
                // next Tuesday. Monday (1) + 4 = 5 is not over, so the span ends that Friday.
                if ((((int)dt.DayOfWeek) + temploop) > (int)DayOfWeek.Friday)
                    temploop = temploop + 2;


                DateTime dt2 = dt.AddDays(temploop);

                // The label shows the start without a year and the end with one. Example: a Monday
                // 6 May start yields "06-May - 10-May-yyyy" with the end date's year. Month names
                // follow the current culture.
                string sdr = (dt55.ToString("dd-MMM") + " - " + dt2.ToString("dd-MMM-yyyy"));

                ReleaseData.CPWeek = sdr;
            }

            // Normal exit: all three groups are attached, whether or not CPWeek was blank.
            OverallData.SalesData = SalesData;
            OverallData.ProductionData = ProductionData;
            OverallData.ReleaseData = ReleaseData;



            return OverallData;
        }

        /// <summary>
        /// Builds a cover order summary from one envelope_cover_order and its zone rows. The query
        /// returns one row per zone, docket and status combination. Quantities and subtotals are
        /// summed over all rows, and each row adds an EnvZoneData entry. Order-level fields come
        /// from row 0, because the order columns are the same on every row.
        /// </summary>
        public CoverSalesData GetEnvCovDetailsOrderByID(int id)
        {
            CoverSalesData SalesData = new CoverSalesData();
            List<EnvZoneData> ZonesData = new List<EnvZoneData>();

            // QTY555 picks which circulation counts by flag: 2 sums both circulation and
            // circulationapt, 0 only circulationapt, and 1 only circulation. Any other flag gives
            // null. SubT555 is that quantity times eco.rate. DockStatus is a CASE over the latest
            // EnvelopeDocketStatus row for the docket, the one with the highest ID. SQL takes the
            // first WHEN that matches, so the order of the branches decides the status. Unmatched
            // combinations fall to ERROR, then Approved if Approved = 1, else Unknown. The id is
            // substituted textually for @coveridparam.
            string SQlQr = @"select distinct ea.tag as TAG, eco.id, p.pt_text + ' - ' + ptd.ptd_shortname as Disp, pm.PaymentMethod, eco.status as OrdStat, eco.tax as CoverTax, eco.order_num, ec.Name as Product, eco.rate, em.code, em.date, case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY555,
case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * eco.rate when flag = 0 then sum(isnull(ea.circulationapt,0)) * eco.rate when flag = 1 then sum(isnull(ea.circulation,0)) * eco.rate end  as SubT555,
ecd.DocketNum, ecd.Name as DocketName, ecd.Sheets, ecd.Location, ecd.Instr, ecd.ArtNotes,  ea.campaign, ea.zone, ea.name as zonename, ea.active as ZoneActive,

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

else 'Unknown' end  as DockStatus


from envelope_cover_order eco 
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
left join envelope_area ea on ea.id = ecoa.ZoneID
left join envelope_cover_docket ecd on ecd.MailingID = eco.mailing_id and ecd.Zone = ea.zone
left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype p on p.pt_id = ptd.ptd_paymenttype_id
left join PaymentMethod pm on pm.ID = eco.PaymentMethodID



where eco.ID = @coveridparam
group by eco.tax, pm.PaymentMethod, p.pt_text, ptd.ptd_shortname, eco.id, eco.order_num, ecd.DocketNum, ecd.Sheets, ecd.Location, ecd.Instr, ecd.ArtNotes,  ea.campaign, ea.zone, flag, eco.rate, em.code, em.date, 
eds.CreativeReceived, eds.Approved, eds.CreativeCompleted, eds.SToPrint, eds.Printing, eds.Bindery, eds.CreativeRevision, eds.OnProof, eds.ApprToPrint, eds.Mailed, eds.DelVer, ec.name, ea.name, ea.active, ecd.name, eco.status, ea.tag".Replace("@coveridparam", id.ToString());

            DataTable DT5 = new DataTable();
            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlDataAdapter DA5 = new SqlDataAdapter(new SqlCommand(SQlQr, cn));
            DA5.Fill(DT5);

            // No matching cover order: the returned CoverSalesData has none of its fields set here
            // and no zone list.
            if (DT5.Rows.Count == 0)
            {
                return SalesData;
            }

            // Running totals across every returned row, stored on the result after the loop.
            // Example: two zones with QTY555 1000 and 500 at rate 0.25 give 1500 and 250 + 125 =
            // 375.
            int QtySum = 0;
            decimal SubtototalSum = 0;
            for (int i = 0; i < DT5.Rows.Count; i++)
            {
                // A null QTY555 or SubT555 (flag not 0, 1 or 2) arrives as "" and is skipped, so
                // that row adds nothing to the totals.
                string qty101 = DT5.Rows[i]["QTY555"].ToString();
                if (qty101 != string.Empty)
                {
                    // Convert.ToInt32 expects integer text. A non-integer quantity string throws a
                    // FormatException here.
                    QtySum += Convert.ToInt32(qty101.Trim());
                }

                qty101 = DT5.Rows[i]["SubT555"].ToString();
                if (qty101 != string.Empty)
                {
                    SubtototalSum += Convert.ToDecimal(qty101.Trim());
                }

                // Add Zone Detail
                EnvZoneData rr1 = new EnvZoneData();
                // Each row becomes one zone entry, including rows whose zone columns are empty
                // because the left joins found no zone. The same zone can appear more than once if
                // it has several docket or status combinations.
                rr1.Campaign = DT5.Rows[i]["campaign"].ToString();
                rr1.Tag = DT5.Rows[i]["TAG"].ToString();
                rr1.Zone = DT5.Rows[i]["zone"].ToString();
                rr1.ZoneName = DT5.Rows[i]["ZoneName"].ToString();
                // The per-zone quantity repeats the total logic above: null means 0, otherwise the
                // summed circulation for that row.
                qty101 = DT5.Rows[i]["QTY555"].ToString();
                if (qty101 != string.Empty)
                {
                    rr1.Quantity = Convert.ToInt32(qty101);
                }
                else
                {
                    rr1.Quantity = 0;
                }

                rr1.Active = DT5.Rows[i]["ZoneActive"].ToString();

                ZonesData.Add(rr1);

                // Docket Data
                EnvDocketData rr2 = new EnvDocketData();
                rr2.DocketNumber = DT5.Rows[i]["DocketNum"].ToString();
                rr2.Sheets = DT5.Rows[i]["sheets"].ToString();
                rr2.Location = DT5.Rows[i]["location"].ToString();
                rr2.Instruction = DT5.Rows[i]["instr"].ToString();
                rr2.ArtNote = DT5.Rows[i]["artnotes"].ToString();
                rr2.DocketStatus = DT5.Rows[i]["DockStatus"].ToString();
                rr2.DocketName = DT5.Rows[i]["DocketName"].ToString();



            }


            // Order-level columns all come from envelope_cover_order or tables joined only through
            // it, so row 0 carries the same values as every other row.
            SalesData.ID = DT5.Rows[0]["id"].ToString();
            SalesData.Status = DT5.Rows[0]["OrdStat"].ToString();
            // Same mapping as the magazine order, except "p" also counts as Pending here because
            // the status is upper-cased first. Null or "" is Active, and anything else is
            // Cancelled.
            if (SalesData.Status == "")
            {
                SalesData.StatusName = "Active";
            }
            else if (SalesData.Status.ToUpper() == "P")
            {
                SalesData.StatusName = "Pending";
            }
            else
            {
                SalesData.StatusName = "Cancelled";
            }
            // A null tax becomes 0. It is compared to "" without trimming, so whitespace-only text
            // would reach Convert.ToDecimal.
            string tt = DT5.Rows[0]["CoverTax"].ToString();
            if (tt == string.Empty)
            {
                SalesData.Tax = 0;
            }
            else
            {
                SalesData.Tax = Convert.ToDecimal(tt);
            }
            SalesData.PaymentType = DT5.Rows[0]["Disp"].ToString();
            SalesData.PaymentMethod = DT5.Rows[0]["PaymentMethod"].ToString();
            SalesData.OrderNum = DT5.Rows[0]["order_num"].ToString();
            // The mailing's code is exposed as MailingName, and its date is formatted as
            // yyyy-MM-dd, or "" when null.
            SalesData.MailingName = DT5.Rows[0]["code"].ToString();
            string md = DT5.Rows[0]["date"].ToString();
            if (md.Trim() == string.Empty)
            {
                SalesData.MailingDate = "";
            }
            else
            {
                DateTime dt1 = Convert.ToDateTime(md.Trim());
                SalesData.MailingDate = dt1.ToString("yyyy-MM-dd");
            }
            SalesData.Product = DT5.Rows[0]["Product"].ToString();
            // The rate here is the order's own eco.rate, the same multiplier used for each row's
            // SubT555 in the query.
            string tmp = DT5.Rows[0]["rate"].ToString();
            if (tmp.Trim() != string.Empty)
            {
                SalesData.Rate = Convert.ToDecimal(tmp.Trim());
            }
            else

            {
                SalesData.Rate = 0;
            }

            // Totals accumulated over all rows in the loop, not recalculated from the zone list.
            SalesData.ZonesQuantity = QtySum;
            SalesData.OrderSubtotal = SubtototalSum;
            // Marks this summary as a cover order, since CoverSalesData carries no other field
            // naming its source.
            SalesData.OrderType = "Cover";
            SalesData.ZonesList = ZonesData;

            return SalesData;

        }
    }
}
