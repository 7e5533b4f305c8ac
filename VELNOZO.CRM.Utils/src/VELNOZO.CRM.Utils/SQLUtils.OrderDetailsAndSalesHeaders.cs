/*
 * Reads CRM order and sales data from SQL Server into DTOs or raw DataTables for the SQLUtils
 * partial class. Each method builds a SQL string with its integer or date arguments written into
 * the text. It then fills a fresh DataTable through a SqlDataAdapter on a new connection made from
 * m_conn_str and maps the columns by name. The envelope and digital order readers take order-level
 * fields from the first row only, so they throw if the id matches nothing; the envelope reader
 * also sums per-zone rows and derives subtotals. The sales-header and opportunity readers widen or
 * narrow their WHERE clause by a role code, and the opportunity reader regroups stage totals per
 * supervisor.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Builds one envelope order's detail: one zone entry per result row, plus sales figures
        /// and a single docket taken from the first row. Order-level columns repeat on every row,
        /// so reading them from Rows[0] is enough. An id with no matching order leaves the table
        /// empty, and Rows[0] then throws IndexOutOfRangeException.
        /// </summary>
        public DetailEnvOrder GetEnvDetailsOrderByID(int id)
        {
            DetailEnvOrder aDetail = new DetailEnvOrder();
            EnvSalesData salesData = new EnvSalesData();
            // Receives exactly one entry, built from the first row further down.
            List<EnvDocketData> docketData = new List<EnvDocketData>();
            List<EnvZoneData> zoneData = new List<EnvZoneData>();
            // DockStatus is a CASE over the EnvelopeDocketStatus row with the highest ID for the
            // docket. Its WHEN branches are tried top-down and the first true one wins. A NULL
            // flag fails both '<> 1' and '= 1', so a branch written as 'X <> 1 or X = 1' passes
            // only when X is non-NULL. With no status row every flag is NULL, and the first branch
            // yields 'In Production'. Example: CreativeRevision 0, OnProof 0, Approved 1,
            // CreativeCompleted 1, ApprToPrint 1 and the rest NULL fails branches one to five and
            // gives 'Ready To Print/Mail'.
            String Sql = string.Concat(@"select distinct p.pt_text + ' - ' + ptd.ptd_shortname as Disp, pm.PaymentMethod, ea.id as ZoneID,  ea.tag as tag, eo.status as OrdStat, edo.Instructions, edo.Location, edo.ArtRecNotes, edo.PrevDockNum, eft.Name as Folding, ept.Name as Perf, est.Name as Scoring, edo.banner, edo.Name as DocketName, eo.shipping,  eo.id, eo.order_num, em.code, em.date, (sum(eoa.quantity) + sum(eoa.quantity_a)) as zoneqty, 
eo.print_only, eo.solo, eo.rate, eo.rate_po, eo.rate_solo, es.description + ' ' + es.size as Size, ea.zone, eoa.quantity, ea.active,  ea.name as ZoneName, ea.campaign, 
edo.DocketNumber, edo.Inventory, eo.stock_id,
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



from envelope_order eo
left join envelope_mailing em on em.id = eo.mailing_id
left join envelope_stock es on es.id = eo.stock_id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join EnvelopeDocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
left join envelope_folding_table eft on eft.Id = edo.folding_id
left join envelope_perf_table ept on ept.Id = edo.perf_id
left join envelope_scoring_table est on est.Id = edo.scoring_id

left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail
left join paymenttype p on p.pt_id = ptd.ptd_paymenttype_id
left join PaymentMethod pm on pm.ID = eo.PaymentMethodID

left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)
where eo.id = @orderidparam
group by ea.id, pm.PaymentMethod, p.pt_text, ptd.ptd_shortname, eo.id, eo.order_num, em.code, em.date, eo.print_only, eo.solo, eo.rate, eo.rate_po, eo.rate_solo, es.description, es.size, ea.zone, eoa.quantity,
ea.name, ea.campaign, edo.DocketNumber, edo.Inventory, eo.stock_id,
eds.CreativeReceived, eds.Approved, eds.CreativeCompleted, eds.SToPrint, eds.Printing, eds.Bindery, eds.CreativeRevision, eds.OnProof, eds.ApprToPrint, eds.Mailed, eds.DelVer, eo.shipping, edo.Name, edo.banner, 
eft.Name,est.Name,ept.Name, edo.PrevDockNum, ea.active, edo.Instructions, edo.Location, edo.ArtRecNotes, eo.status, ea.tag"
      ).Replace("@orderidparam", id.ToString());
            System.Data.DataTable dataTable = new System.Data.DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand(Sql, sqlConnection));

            // Fill opens the closed connection, runs the query and closes it again; the table gets
            // one column per select alias.
            dataAdapter.Fill(dataTable);

            // Running total of zoneqty across all rows; it becomes ZonesQuantity and drives
            // ZoneSubtotal.
            int zones_quanty = 0;
            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                // zoneqty adds SUM(quantity) and SUM(quantity_a) for the row's group. If either
                // sum is NULL, for instance when every quantity_a is NULL, the total is NULL and
                // arrives here as an empty string, which is skipped. Example: rows with 1000,
                // empty and 500 give 1500.
                var txtCheck = dataTable.Rows[i]["zoneqty"].ToString();
                if (txtCheck != String.Empty)
                {
                    zones_quanty += Convert.ToInt32(txtCheck.Trim());
                }

                // A row whose area join found nothing still produces an entry, with ID 0, Quantity
                // 0 and empty text fields.
                EnvZoneData itemZone = new EnvZoneData();
                itemZone.Campaign = dataTable.Rows[i]["campaign"].ToString();
                itemZone.Zone = dataTable.Rows[i]["zone"].ToString();
                if (dataTable.Rows[i]["ZoneID"].ToString() != String.Empty) {
                    itemZone.ID = Convert.ToInt32(dataTable.Rows[i]["ZoneID"].ToString());
                } else {
                    itemZone.ID = 0;
                }
               itemZone.ZoneName = dataTable.Rows[i]["ZoneName"].ToString();
                itemZone.Tag = dataTable.Rows[i]["tag"].ToString();
                // This is the row's own eoa.quantity from the GROUP BY, not zoneqty, so quantity_a
                // is not included here.
                var txtCheck2 = dataTable.Rows[i]["quantity"].ToString();
               if(txtCheck2 != String.Empty)
                {
                    itemZone.Quantity = Convert.ToInt32(txtCheck2);
                }
               else
                {
                    itemZone.Quantity = 0;
                }
                // DataTable column lookup falls back to a case-insensitive match, so 'Active'
                // finds the ea.active alias. The same holds for 'Shipping', 'size', 'docketnumber'
                // and the other differently cased names below.
                itemZone.Active = dataTable.Rows[i]["Active"].ToString();
                zoneData.Add(itemZone);
            }

            // From here on, order-level values are read from the first row only.
            salesData.ID = dataTable.Rows[0]["id"].ToString();
            salesData.OrderNum = dataTable.Rows[0]["order_num"].ToString();
            salesData.PaymentType = dataTable.Rows[0]["Disp"].ToString();
            salesData.PaymentMethod = dataTable.Rows[0]["PaymentMethod"].ToString();
            int id_stock=0;
            // TryParse leaves id_stock at 0 when stock_id is NULL or not numeric.
            int.TryParse(dataTable.Rows[0]["stock_id"].ToString(), out id_stock);
            salesData.StockId = id_stock;
            salesData.Status = dataTable.Rows[0]["OrdStat"].ToString();
            // Mapping: an empty status (a NULL also reads as empty) gives Active, 'P' in either
            // case gives Pending, and any other value gives Cancelled.
            if (salesData.Status == "")
            {
                salesData.StatusName = "Active";
            } else if (salesData.Status.ToUpper()== "P")
            {
                salesData.StatusName = "Pending";
            }
            else
            {
                salesData.StatusName = "Cancelled";
            }
            salesData.MailingName = dataTable.Rows[0]["code"].ToString();
           
            // The mailing date is re-emitted as a yyyy-MM-dd string.
            DateTime dt = Convert.ToDateTime(dataTable.Rows[0]["date"].ToString());
            salesData.MailingDate = dt.ToString("yyyy-MM-dd");
            salesData.ZonesQuantity = zones_quanty;
            // Each numeric column below falls back to 0 when NULL; non-empty text is trimmed
            // before conversion.
            var txtCheck1 = dataTable.Rows[0]["print_only"].ToString();
            if (txtCheck1 != String.Empty)
            {
                salesData.PrintOnlyQuantity = Convert.ToInt32(txtCheck1.Trim());
            }
            else
            {
                salesData.PrintOnlyQuantity = 0;
            }
            txtCheck1 = dataTable.Rows[0]["solo"].ToString();
            if (txtCheck1 != String.Empty)
            {
                salesData.SoloQuantity = Convert.ToInt32(txtCheck1.Trim());
            }
            else
            {
                salesData.SoloQuantity = 0;
            }
            txtCheck1 = dataTable.Rows[0]["rate"].ToString();
            if (txtCheck1 != String.Empty)
            {
                salesData.Rate = Convert.ToDecimal(txtCheck1.Trim());
            }
            else
            {
                salesData.Rate = 0;
            }
            txtCheck1 = dataTable.Rows[0]["rate_po"].ToString();
            if (txtCheck1 != String.Empty)
            {
                salesData.PrintOnlyRate = Convert.ToDecimal(txtCheck1.Trim());
            }
            else
            {
                salesData.PrintOnlyRate = 0;
            }
            txtCheck1 = dataTable.Rows[0]["rate_solo"].ToString();
            if (txtCheck1 != String.Empty)
            {
                salesData.SoloRate = Convert.ToDecimal(txtCheck1.Trim());
            }
            else
            {
                salesData.SoloRate = 0;
            }
  
            // Each subtotal is quantity times rate. Example: 1500 zone pieces at 0.12 give 180.00,
            // 200 print-only pieces at 0.15 give 30.00 and no solo gives 0, so OrderSubtotal is
            // 210.00. Shipping is read afterwards and is not part of OrderSubtotal.
            salesData.ZoneSubtotal = salesData.ZonesQuantity * salesData.Rate;
            salesData.PrintOnlySubtotal = salesData.PrintOnlyQuantity * salesData.PrintOnlyRate;
            salesData.SoloSubtotal = salesData.SoloQuantity * salesData.SoloRate;
            salesData.OrderSubtotal = salesData.ZoneSubtotal + salesData.PrintOnlySubtotal + salesData.SoloSubtotal;
            // A NULL shipping value becomes 0.
            txtCheck1 = dataTable.Rows[0]["Shipping"].ToString();
            if (txtCheck1 == string.Empty)
                salesData.Shipping = 0;
            else
                salesData.Shipping = Convert.ToDecimal(txtCheck1);

            // Only the first row's campaign decides the type: any non-empty value marks an
            // insertion. An order with no zone row, or a first zone without a campaign, counts as
            // print job / solo.
            if (dataTable.Rows[0]["campaign"].ToString() != string.Empty)
            {
                salesData.OrderType = "Insertion";
            } else
            {
                salesData.OrderType = "Print Job / Solo";
            }
            salesData.Product = dataTable.Rows[0]["size"].ToString();

                // The single docket comes from the first row; docket columns in later rows are not
                // read.
                EnvDocketData itemDocket = new EnvDocketData();
                itemDocket.DocketNumber = dataTable.Rows[0]["docketnumber"].ToString();
                itemDocket.UserDocketNumber = dataTable.Rows[0]["PrevDockNum"].ToString();
                itemDocket.DocketName = dataTable.Rows[0]["DocketName"].ToString();
                itemDocket.DocketInventory = dataTable.Rows[0]["Inventory"].ToString();
                itemDocket.DocketStatus = dataTable.Rows[0]["DockStatus"].ToString();
                itemDocket.DocketFolding = dataTable.Rows[0]["folding"].ToString();
                itemDocket.DocketPerf = dataTable.Rows[0]["perf"].ToString();
                itemDocket.DocketScoring = dataTable.Rows[0]["scoring"].ToString();
                txtCheck1 = dataTable.Rows[0]["banner"].ToString();
                // Blank or whitespace banner text gives 'No banner', exactly '0' gives 'Value',
                // and any other value gives 'Premium'.
                if (txtCheck1.Trim() == string.Empty)
                    itemDocket.DocketBanner = "No banner";
                else if (txtCheck1.Trim()=="0")
                    itemDocket.DocketBanner = "Value";
                else
                    itemDocket.DocketBanner = "Premium";
                itemDocket.Instruction = dataTable.Rows[0]["Instructions"].ToString();
                itemDocket.Location = dataTable.Rows[0]["Location"].ToString();
                itemDocket.ArtNote = dataTable.Rows[0]["ArtRecNotes"].ToString();
                docketData.Add(itemDocket);

            aDetail.SalesData = salesData;
            aDetail.DocketData = docketData;
            aDetail.ZonesData = zoneData;

            return aDetail;
        }

        /// <summary>
        /// Reads one digital order by its ID from the first result row. The joins are all left
        /// joins, so a missing product or payment row gives empty strings. An id with no match
        /// throws on Rows[0].
        /// </summary>
        public DetailDigitalOrder GetDigitalDetailsOrderByID(int id)
        {
            // Rate is read from the order's price column and MailingDate from its month column.
            String Sql = @"select p.pt_text + ' - ' + ptd.ptd_shortname as Disp, pm.PaymentMethod, Do.month as MailingDate, do.ID, do.order_num, do.price as Rate, do.subtotal, do.discount, do.fee, do.note,  dp.product_name, do.status
from digital_order do
left join Digital_Products dp on dp.ID = do.product_id 
left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail
left join paymenttype p on p.pt_id = ptd.ptd_paymenttype_id
left join PaymentMethod pm on pm.ID = do.PaymentMethod 
where do.ID = " + id.ToString();

            System.Data.DataTable dataTable = new System.Data.DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand(Sql, sqlConnection));
            dataAdapter.Fill(dataTable);

            DetailDigitalOrder aDetail = new DetailDigitalOrder();
            aDetail.ID = dataTable.Rows[0]["id"].ToString();
            aDetail.Status = dataTable.Rows[0]["status"].ToString();
            // Same status mapping as the envelope reader: empty gives Active, 'P' in either case
            // gives Pending, anything else gives Cancelled.
            if (aDetail.Status == "")
            {
                aDetail.StatusName = "Active";
            }
            else if (aDetail.Status.ToUpper() == "P")
            {
                aDetail.StatusName = "Pending";
            }
            else
            {
                aDetail.StatusName = "Cancelled";
            }
            aDetail.OredrNum = dataTable.Rows[0]["order_num"].ToString();
            // Rate, Subtotal, Discount and Fee each default to 0 when NULL or blank. They are
            // copied as stored and not recomputed from one another.
            var txtCheck = dataTable.Rows[0]["rate"].ToString();
            if (txtCheck.Trim() != string.Empty)
            {
                aDetail.Rate = Convert.ToDecimal(txtCheck.Trim());
            }
            else
            {
                aDetail.Rate = 0;
            }
            txtCheck = dataTable.Rows[0]["Subtotal"].ToString();
            if (txtCheck.Trim() != string.Empty)
            {
                aDetail.Subtotal = Convert.ToDecimal(txtCheck.Trim());
            }
            else
            {
                aDetail.Subtotal = 0;
            }
            txtCheck = dataTable.Rows[0]["discount"].ToString();
            if (txtCheck.Trim() != string.Empty)
            {
                aDetail.Discount = Convert.ToDecimal(txtCheck.Trim());
            }
            else
            {
                aDetail.Discount = 0;
            }
            txtCheck = dataTable.Rows[0]["fee"].ToString();
            if (txtCheck.Trim() != string.Empty)
            {
                aDetail.Fee = Convert.ToDecimal(txtCheck.Trim());
            }
            else
            {
                aDetail.Fee = 0;
            }
            aDetail.Note = dataTable.Rows[0]["note"].ToString();
            aDetail.Product = dataTable.Rows[0]["Product_name"].ToString();
            txtCheck = dataTable.Rows[0]["MailingDate"].ToString();
            // An empty month is not parsed and gets a fixed date string instead; any other value
            // is parsed and re-emitted as yyyy-MM-dd.
            if (txtCheck.Trim() == string.Empty)
            {
                aDetail.MailingDate = "1900-01-01";
            }
            else
            {
                DateTime dt = Convert.ToDateTime(txtCheck.Trim());
                aDetail.MailingDate = dt.ToString("yyyy-MM-dd");
            }
            aDetail.PaymentType = dataTable.Rows[0]["Disp"].ToString();
            aDetail.PaymentMethod = dataTable.Rows[0]["PaymentMethod"].ToString();
            return aDetail;
        }

        #region UHML
        /// <summary>
        /// Returns every column of the contactdetails_billing rows whose LeadID equals cust_id, or
        /// an empty table when none match.
        /// </summary>
        public DataTable GetContactDetailsBillingsDataTable(int cust_id)
        {
            String Sql = "select * from contactdetails_billing where " +
                " LeadID = " + cust_id.ToString();
            System.Data.DataTable dataTable = new System.Data.DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand(Sql, sqlConnection));
            dataAdapter.Fill(dataTable);
            return dataTable;
        }


        /// <summary>
        /// Returns every salesheader column for rows that are both assigned to rep_id and linked to
        /// cust_id. Both filters always apply here, unlike in GetSalesHeaderData.
        /// </summary>
        public DataTable GetSalesHeaderDataTable(int rep_id, int cust_id)
        {
            String Sql = "select * from salesheader where " +
                " assignedto = " + rep_id.ToString() +" and lead_id = " + cust_id.ToString();
            System.Data.DataTable dataTable = new System.Data.DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand(Sql, sqlConnection));
            dataAdapter.Fill(dataTable);
            return dataTable;
        }

        /// <summary>
        /// Lists id and category_id of a customer's sales headers. Roles 0 and 5 see every header
        /// of the customer; any other role sees only headers assigned to rep_id.
        /// </summary>
        public List<SalesHeaderData> GetSalesHeaderData(int rep_id,int role_id, int cust_id)
        {
            int item_id = 0;

            List<SalesHeaderData> itemList = new List<SalesHeaderData>();

            String Sql = "select id, category_id from salesheader where ";
            // The switch only appends the rep filter with a trailing 'and', so the lead filter
            // added after it completes the WHERE clause in every case. Example: role 3, rep 12,
            // cust 40 gives 'where  assignedto = 12 and  lead_id = 40'; role 0 gives 'where
            // lead_id = 40'.
            switch (role_id)
            {
                case 0: // admin
                    {
 
                         break;
                    }
                case 5: // mdi
                    {

                        break;
                    }
                default:
                    {
                        Sql =  Sql + " assignedto = " + rep_id.ToString() + " and ";
                        break;
                    }
            }
            Sql = Sql + " lead_id = " + cust_id.ToString();

            System.Data.DataTable dataTable = new System.Data.DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand(Sql, sqlConnection));
            dataAdapter.Fill(dataTable);

            // Returning here yields the same empty list that the loop would leave.
            if (dataTable.Rows.Count == 0)
            {
                return itemList;
            }

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                SalesHeaderData a = new SalesHeaderData();
                var t = dataTable.Rows[i];
                // item_id is reused for both columns. TryParse sets it to 0 when a value is NULL
                // or not numeric, so a value never carries over from the previous read.
                int.TryParse(dataTable.Rows[i]["id"].ToString(), out item_id);
                a.id = item_id;
                int.TryParse(dataTable.Rows[i]["category_id"].ToString(), out item_id);
                a.category_id = item_id;
                itemList.Add(a);
            }
            return itemList;
        }

        /// <summary>
        /// Summarises opportunities per supervisor and stage: count, summed value and average days
        /// open. Only opportunities whose current stage record falls in the date range are counted.
        /// </summary>
        public List<UsersOpportunity> GetOpportunityStatisticsByUser(int user_id, int mdi,DateTime start_date,DateTime end_date)
        {
            List<UsersOpportunity> itemList = new List<UsersOpportunity>();
            // Joins each stage record to its opportunity, sales header, assigned user and that
            // user's supervisor; users without a supervisor drop out through the inner join. The
            // subquery keeps only the record with the highest opportunitystage_id per opportunity,
            // and that record's date_created must lie between the two dates. Days open run from
            // the opportunity's creation to that record's date when the opportunity is closed,
            // otherwise to now. AVG over integer DATEDIFF values stays integer.
            String Sql = @"SELECT supervisor.id as supervisor_id, (supervisor.fname + ' ' + supervisor.lname) as supervisor_name, opportunity_stages.id, opportunity_stages.name, opportunity_stages.closed, opportunity_stages.won, opportunity_stages.sort,
                              COUNT(salesheader_opportunity_stage.opportunity_id) AS total_opportunity, 
                              SUM(salesheader_opportunity.value) AS total_value, 
                              AVG(DATEDIFF(day, salesheader_opportunity.date_created, CASE WHEN salesheader_opportunity.closed = 1 THEN salesheader_opportunity_stage.date_created ELSE GETDATE()END)) AS average_days_open
                              FROM  opportunity_stages INNER JOIN salesheader_opportunity_stage 
						            ON salesheader_opportunity_stage.opportunitystage_id = opportunity_stages.id  
					                INNER JOIN salesheader_opportunity 
					                ON salesheader_opportunity.id = salesheader_opportunity_stage.opportunity_id 
					                INNER JOIN salesheader 
					                ON salesheader.id = salesheader_opportunity.salesheader_id
						            INNER JOIN users u
						            ON u.id = salesheader.assignedto
                                    INNER JOIN users supervisor
                                    ON u.supervisorId = supervisor.id
                              WHERE salesheader_opportunity.active = 1 AND salesheader_opportunity_stage.date_created BETWEEN '" + start_date.ToString("yyyy-MM-dd") + "' AND '" + end_date.ToString("yyyy-MM-dd") + "' AND salesheader_opportunity_stage.opportunitystage_id = (SELECT TOP 1 opportunitystage_id FROM salesheader_opportunity_stage WHERE opportunity_id = salesheader_opportunity.id ORDER BY opportunitystage_id DESC)";

            // mdi 4 narrows the result to users whose supervisor is user_id. Values 0 and 5 add no
            // user filter, and any other value restricts it to user_id's own opportunities.
            if (mdi == 4)
            {
                Sql = Sql + " and u.supervisorId = " + user_id.ToString();
            }
            else
            {
                switch (mdi)
                {
                    case 0: // admin
                    case 5: // mdi
                        break;
                    default:
                        Sql = Sql + " and u.id = " + user_id.ToString();
                        break;
                }
            }

            // Grouping by stage and supervisor gives one row per pair, and ORDER BY sort yields
            // the rows in stage sort order.
            Sql += " Group By opportunity_stages.id,supervisor.id,supervisor.lname,supervisor.fname, opportunity_stages.name, opportunity_stages.closed, opportunity_stages.won, opportunity_stages.sort ORDER BY sort ";

            System.Data.DataTable dataTable = new System.Data.DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand(Sql, sqlConnection));
            dataAdapter.Fill(dataTable);
            
            int item_supervisor_id = 0;

            if (dataTable.Rows.Count == 0)
            {
                return itemList;
            }

            // Each row becomes one OpportunityStatistics appended to its supervisor's entry, which
            // is created on first sight. Entries therefore appear in the order in which their
            // supervisor first shows up in the sorted rows.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                decimal item_value = 0;

                OpportunityStatistics item = new OpportunityStatistics();
                item.StageID = Convert.ToInt32(dataTable.Rows[i]["id"].ToString());
                item.StageName = dataTable.Rows[i]["name"].ToString();
                item.TotalOpportunity = Convert.ToInt32(dataTable.Rows[i]["total_opportunity"].ToString());
                // total_value uses TryParse, so a NULL sum becomes 0; the other numeric columns go
                // through Convert and expect a value.
                decimal.TryParse(dataTable.Rows[i]["total_value"].ToString(), out item_value);
                item.TotalValue = item_value;
                item.AvgDaysOpen = Convert.ToInt32(dataTable.Rows[i]["average_days_open"].ToString());
                // Bit columns come back as booleans whose text is 'True' or 'False', which
                // Convert.ToBoolean parses back.
                item.StageClosed = Convert.ToBoolean(dataTable.Rows[i]["closed"].ToString());
                item.StageWon = Convert.ToBoolean(dataTable.Rows[i]["won"].ToString());
                int.TryParse(dataTable.Rows[i]["supervisor_id"].ToString(), out item_supervisor_id);

                bool found = false;
                UsersOpportunity temp = new UsersOpportunity();
                // Linear search by SupervisorID; on a match the newly created temp is replaced by
                // the stored entry.
                for (int j = 0; j < itemList.Count; j++)
                {//iterate through list for supervisor
                    if (itemList[j].SupervisorID == item_supervisor_id)
                    {//supervisor found
                        temp = itemList[j];
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    temp.SupervisorID = item_supervisor_id;
                    temp.SupervisorName = dataTable.Rows[i]["supervisor_name"].ToString();
                    temp.Stats = new List<OpportunityStatistics>();
                    itemList.Add(temp);
                }
                temp.Stats.Add(item);
            }

            return itemList;
        }
        #endregion
    }

}
