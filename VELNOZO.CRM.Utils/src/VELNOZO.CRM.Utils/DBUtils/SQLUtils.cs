/*
 * Reads CRM sales data from SQL Server into DataTables and turns the rows into DTOs.
 * GetMagExclData1 and GetCovExclData1 collect the orders that share an exclusive slot: magazine
 * orders in one release and category, or cover orders that share a mailing, cover and zone with a
 * given order. GetWholeList builds the filtered quotes listing by dropping optional filter clauses
 * into placeholder tokens in its SQL text, with AddInParameters turning comma lists into numbered
 * parameters. GetWholeListForPrint returns raw rows for one contract, and
 * CheckDuplicateEnvCoverOrder counts matching cover orders. Each query method builds its own
 * connection from the shared m_conn_str field.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Method to get Exclusive data for an opportunity
        /// </summary>
        /// <param name="publication_id">Product Id</param>
        /// <param name="year">Edition Year</param>
        /// <param name="month">Edition Month</param>
        /// <param name="categoty">Category ID</param>
        /// <param name="rel_id">Release Id</param>
        public List<ExclData> GetMagExclData1(int publication_id, int year, int month, int categoty, string rel_id)
        {
            // Orders are grouped per salesdetails row, so OrderCount is the number of joined rows
            // for that order, such as one per production row. The "or contractCanceled is null"
            // branch is needed because a NULL compared with != gives unknown, so without it orders
            // that have no cancel code would be dropped. Only rows whose exclusive flag is neither
            // 'N' nor 'Y' remain. The admin table is joined on category and the release's
            // publication, and the WHERE clause fixes both category and release, so every row
            // carries the same fromtab value.
            string selectQuery = "select u.shortname, cd.companyname, u.shortname, sd.id as OrderID,  count(*) as OrderCount, c.id as catid,  category as Categ, sd.exclusive as Excl, eat.Excl as fromtab, rs.displaycode as DispCode, sd.release_id as ExceptID\r\nfrom contactdetails cd left join \r\nsalesheader sh on sh.lead_id = cd.id inner join \r\nsalesdetails sd on sh.id = sd.salesheader_id inner join\r\nproduction p on p.salesdetail_id = sd.id inner join \r\nusers u on sh.assignedto = u.id inner join \r\nreleaseschedule rs on rs.id = sd.release_id left join\r\ncategories c on c.id = sh.category_id left join \r\npagerequest pr on pr.id = sd.pagerequest left join \r\npaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id\r\nleft join ExlusiveAdminTable eat on eat.CategID = sh.category_id and rs.publication_id = eat.PublID\r\nwhere sd.release_id <> -1 and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D' ) or sd.contractCanceled is null) and sd.exclusive <> 'N' and sd.exclusive <> 'Y' and sh.category_id = " + categoty.ToString() + " and rs.id = @relid" +
        "  group by u.shortname, cd.companyname, u.shortname, sd.id, category,rs.displaycode, sd.release_id, sd.exclusive, eat.Excl, c.id";

            // SqlDataAdapter.Fill opens the closed connection itself and closes it again
            // afterwards, so no explicit Open is needed.
            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm1 = new SqlCommand(selectQuery, conn);
            comm1.Parameters.AddWithValue("@relid", rel_id);
            SqlDataAdapter adapter = new SqlDataAdapter(comm1);
            adapter.Fill(table);
            // Callers get null rather than an empty list when nothing matches, and must check for
            // it.
            if (table.Rows.Count == 0)
            {
                return null;
            }

            List<ExclData> exclDatas = new List<ExclData>();

            var z = 0;
            // The limit is read from the first row only, which is enough because the query gives
            // every row the same fromtab. A NULL from the left join becomes an empty string
            // through DBNull.ToString, so z stays 0.
            string fromtable = table.Rows[0]["fromtab"].ToString();
            if (fromtable != string.Empty)
            {
                z = Convert.ToInt32(fromtable);
            }

            // Adds up OrderCount over rows whose limit is not -1. If no row passes the filter, Sum
            // returns DBNull, its string is empty, and the check below yields an empty list.
            fromtable = table.Compute("Sum(OrderCount)", "fromtab <> -1").ToString();

            // Rows are returned only once the slot is full. With a limit of 3 and rows counting 2
            // and 1, the sum is 3, 3 >= 3 holds, and both rows are returned. With counts of 1 and
            // 1 the sum is 2 and the list stays empty.
            if (fromtable != string.Empty && Convert.ToInt32(fromtable) >= z)
            {

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    ExclData exclData = new ExclData();
                    exclData.Company = table.Rows[i]["companyname"].ToString();
                    exclData.OrderID = table.Rows[i]["OrderID"].ToString();
                    exclData.Disp = table.Rows[i]["DispCode"].ToString();
                    // The query selects shortname twice. Fill gives the second copy a numbered
                    // name, so "shortname" reads the first copy.
                    exclData.REP = table.Rows[i]["shortname"].ToString();
                    exclData.Sold = Convert.ToInt32(table.Rows[i]["OrderCount"].ToString());
                    // Every item carries the shared limit, while Sold keeps that order's own row
                    // count.
                    exclData.Excl = z;
                    exclData.Category = table.Rows[i]["Categ"].ToString();
                    exclData.Type = "M";
                    exclDatas.Add(exclData);
                }
            }
            return exclDatas;
        }

        /// <summary>
        /// Method to get Exclusive data for an cover order
        /// </summary>
        /// <param name="order_id">Order id</param>
        public List<ExclData> GetCovExclData1(int order_id)
        {
            // The three subqueries take the mailing, the cover and the zone list of the given
            // order, so the result is every cover order, including the given one, that shares its
            // mailing and cover and overlaps at least one of its zones. The integer id is written
            // into each @orderidparam token by Replace, so the command carries no parameters. A
            // NULL status fails the <> tests, so such orders are dropped. DISTINCT still leaves
            // one row per order and overlapping zone, so an order sharing two zones appears twice.
            string selectQuery = "select distinct categ.category, eco.id as OrderID, eco.order_num, cd.companyname, u.shortname as REP, ec.Name, em.code, ea.zone as zones\r\nfrom envelope_cover_order eco\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\nleft join categories categ on categ.id = sh.category_id\r\n\r\nwhere eco.mailing_id = (select mailing_id from envelope_cover_order eco1 where eco1.id = @orderidparam) and eco.cover_id =  (select cover_id from envelope_cover_order eco2 where eco2.id = @orderidparam)\r\n and ecoa.ZoneID in(select ZoneID from envelope_cover_order_area ecoa1 where ecoa1.OrderID = @orderidparam)  \r\n and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' and ea.zone is not null".Replace("@orderidparam", order_id.ToString());

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm1 = new SqlCommand(selectQuery, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(comm1);
            adapter.Fill(table);
            if (table.Rows.Count == 0)
            {
                // As in the magazine method, no matching rows gives null, not an empty list.
                return null;
            }

            List<ExclData> exclDatas = new List<ExclData>();

            for (int i = 0; i < table.Rows.Count; i++)
            {
                ExclData exclData = new ExclData();
                exclData.Category = table.Rows[i]["category"].ToString();
                exclData.OrderID = table.Rows[i]["OrderID"].ToString();
                // "CompanyName" finds the companyname column because DataRow lookup by name
                // ignores case when only one column matches.
                exclData.Company = table.Rows[i]["CompanyName"].ToString();
                exclData.REP = table.Rows[i]["REP"].ToString();
                // For cover rows Disp holds the cover's name and Mailing the mailing code, which
                // is how they are told apart from magazine rows marked "M".
                exclData.Disp = table.Rows[i]["Name"].ToString();
                exclData.Mailing = table.Rows[i]["Code"].ToString();
                exclData.Zones = table.Rows[i]["zones"].ToString();
                exclData.Type = "C";
                exclDatas.Add(exclData);
            }
            return exclDatas;
        }

        /// <summary>
        /// Method to get Quotes listing
        /// </summary>
        public List<QuotesNewData> GetWholeList(string rep_ids, string status, string from, string to, string search)
        {
            // Each clause defaults to empty, so when a filter is not given its placeholder token
            // is replaced with nothing and the WHERE clause is unchanged.
            string status_clause = "";
            string date_clause = "";
            string rep_clause = "";
            string search_clause = "";
            // Shared by all IN lists, so parameter names are numbered across filters. Status
            // "'A','R'" then reps "5,7" give @status0, @status1, @rep2 and @rep3.
            List<KeyValuePair<string, string>> inParameters = new List<KeyValuePair<string, string>>();

            if (status != string.Empty)
            {
                // 'N' stands for quotes with no status yet. It is rewritten to '' so its parameter
                // value becomes an empty string, and "or status is null" picks up the NULL rows.
                // For example "'N','A'" matches NULL, empty and 'A'.
                if (status.Contains("'N'"))
                {
                    status_clause = " and (cdt.Status in(" + AddInParameters(inParameters, "status", status.Replace("'N'", "''")) + ") or cdt.status is null) ";
                }
                else
                {
                    status_clause = " and cdt.Status in(" + AddInParameters(inParameters, "status", status) + ") ";
                }
            }
            // Both bounds are needed. Casting CreatedDate to DATE drops the time part, so BETWEEN
            // takes in the whole last day.
            if (from != string.Empty && to != string.Empty)
            {
                date_clause = " and CAST(cdt.CreatedDate as DATE) between @datefrom and @dateto ";
            }
            if (rep_ids != string.Empty)
            {
                rep_clause = " and cdt.CreatedBy in(" + AddInParameters(inParameters, "rep", rep_ids) + ") ";
            }
            if (search != string.Empty)
            {
                // One @searchtext value is matched as a substring against the company name from
                // each of the four order chains.
                search_clause = " and (cd.companyname like('%' + @searchtext + '%') or cd1.companyname like('%' + @searchtext + '%') or cd2.companyname like('%' + @searchtext + '%') or cd3.companyname like('%' + @searchtext + '%')) ";
            }


            // Each contract is joined to its orders through SalesOrderContracts, and soc.Type
            // picks the chain that supplies the company fields: E envelope, D digital, M
            // salesdetails, C cover. Because every chain's first join tests the type, only one
            // chain is non-NULL per row. QTY for E adds the area quantities, solo and print-only
            // counts; D is always 1; M uses the release circulation; C adds the zone circulations.
            // The filter tokens sit after the fixed WHERE conditions and before ORDER BY, which is
            // why every clause starts with " and".
            string selectQuery = "select distinct case soc.Type when 'E' then cd.companyname when 'D' then cd1.companyname when 'M' then cd2.companyname when 'C' then cd3.companyname end as CompName ,  \r\n\r\ncase soc.Type when 'E' then cd.address when 'D' then cd1.address when 'M' then cd2.address when 'C' then cd3.address end as CompAddr ,\r\ncase soc.Type when 'E' then cd.phone1 when 'D' then cd1.phone1 when 'M' then cd2.phone1 when 'C' then cd3.phone1 end as Phone ,  \r\ncase soc.Type when 'E' then cd.contactname when 'D' then cd1.contactname when 'M' then cd2.contactname when 'C' then cd3.contactname end as CompContact ,  \r\ncase soc.Type when 'E' then cd.City when 'D' then cd1.city when 'M' then cd2.city when 'C' then cd3.city end as City ,  \r\ncase soc.Type when 'E' then cd.postalcode when 'D' then cd1.postalcode when 'M' then cd2.postalcode when 'C' then cd3.postalcode end as PostalCode ,  \r\ncase soc.Type when 'E' then cd.Country when 'D' then cd1.Country when 'M' then cd2.Country when 'C' then cd3.Country end as Country , \r\ncase soc.Type when 'E' then cd.Province when 'D' then cd1.Province when 'M' then cd2.Province when 'C' then cd3.Province end as Province , \r\ncase soc.Type when 'E' then cd.id when 'D' then cd1.id when 'M' then cd2.id when 'C' then cd3.id end as LeadID , \r\ncase soc.Type when 'E' then (select categ.display from categorygroup categ where categ.id = cd.categorygroupid) when 'D' then (select categ.display from categorygroup categ where categ.id = cd1.categorygroupid) when 'M' then (select categ.display from categorygroup categ where categ.id = cd2.categorygroupid) when 'C' then (select categ.display from categorygroup categ where categ.id = cd3.categorygroupid) end as Categ ,  \r\n\r\ncdt.ID, soc.Type, cdt.ContractNum, soc.Order_ID, cdt.AttachmentID,\r\n\r\ncase soc.Type when 'E' then (select subtotal from envelope_order eos where eos.id = soc.Order_ID) when 'D' then (select subtotal from digital_order dos where dos.id = soc.Order_ID)   \r\nwhen 'M' then (select subtotal from salesdetails sds where sds.id = soc.Order_ID) when 'C' then (select subtotal from envelope_cover_order ecos where ecos.ID = soc.Order_ID) end as PPP,\r\n\r\ncase soc.Type when 'E' then (select rate from envelope_order eos where eos.id = soc.Order_ID) when 'D' then (select dos.price from digital_order dos where dos.id = soc.Order_ID)   \r\nwhen 'M' then (select rate from salesdetails sds where sds.id = soc.Order_ID) when 'C' then (select rate from envelope_cover_order ecos where ecos.ID = soc.Order_ID) end as Rate, \r\n\r\ncase soc.Type when 'E' then (select rate_solo from envelope_order eos where eos.id = soc.Order_ID) when 'D' then 0\r\nwhen 'M' then 0 when 'C' then 0 end as RateSolo, \r\n\r\ncase soc.Type when 'E' then (select rate_po from envelope_order eos where eos.id = soc.Order_ID) when 'D' then 0\r\nwhen 'M' then 0 when 'C' then 0 end as RatePO, \r\n\r\ncase soc.Type when 'E' then (select IsNull((sum(eoa.quantity) + sum(eoa.quantity_a)),0) + ISNULL(eos4.solo,0) + ISNULL(eos4.print_only,0) as totalqty from envelope_order eos4 left join envelope_order_area eoa on eoa.order_id = eos4.order_num and eoa.mailing_id = eos4.mailing_id where eos4.id = soc.Order_ID group by eos4.id, eos4.print_only, eos4.solo) when 'D' then 1\r\nwhen 'M' then (select rs.circulation from salesdetails sds4 LEFT join releaseschedule rs on rs.id = sds4.release_id where sds4.id = soc.Order_ID) \r\nwhen 'C' then (select sum(ea4.circulation) from envelope_cover_order ecos4 LEFT join envelope_cover_order_area ecoa on ecoa.OrderID = ecos4.ID LEFT join envelope_area ea4 on ea4.id = ecoa.ZoneID where ecos4.ID = soc.Order_ID) end as QTY, \r\n\r\ncase soc.Type when 'E' then (select es.size + ' ' + ISNULL(es.description, '') from envelope_order eos1 LEFT join envelope_stock es on es.id = eos1.stock_id where eos1.id = soc.Order_ID) \r\nwhen 'D' then (select dp.product_name from digital_order dos1 left join Digital_Products dp on dp.ID = dos1.product_id  where dos1.id = soc.Order_ID) \r\nwhen 'C' then (select ec.Name from envelope_cover_order eco1 left join envelope_cover ec on ec.ID = eco1.cover_id  where eco1.id = soc.Order_ID) \r\nwhen 'M' then (select ad.adsizedesc + ' ' + pg.page from salesdetails sds1 left join adsize ad on ad.adsize = sds1.adsize LEFT join pagerequest pg on pg.id = sds1.pagerequest where sds1.id = soc.Order_ID)\r\nend as Product,\r\n\r\ncase soc.Type when 'E' then (select em.code from envelope_order eos2 LEFT join envelope_mailing em on em.id = eos2.mailing_id where eos2.id = soc.Order_ID) \r\nwhen 'D' then (select DATENAME(month,[month]) + ' ' + Convert(varchar(4), YEAR([month] )) from digital_order dos2   where dos2.id = soc.Order_ID) \r\nwhen 'C' then (select em1.code from envelope_cover_order eco2 left join envelope_mailing em1 on em1.ID = eco2.mailing_id  where eco2.id = soc.Order_ID) \r\nwhen 'M' then (select rs.displaycode from salesdetails sds2 left join releaseschedule rs on rs.id = sds2.release_id where sds2.id = soc.Order_ID)\r\nend as Mailing,\r\n\r\n\r\n\r\n\r\nu.fname + ' '  + u.lname as CreatedBy, cdt.Status, cdt.CreatedDate\r\nfrom ContractDetailsTable cdt \r\nleft join SalesOrderContracts soc on soc.ContractID = cdt.ID \r\n\r\nleft join envelope_order eo on eo.id = soc.Order_ID and soc.Type = 'E'\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nleft join digital_order do on do.id = soc.Order_ID and soc.Type = 'D'\r\nleft join salesheader sh1 on sh1.id = do.header_id\r\nleft join contactdetails cd1 on cd1.id = sh1.lead_id\r\n\r\nleft join salesdetails sd on sd.id = soc.Order_ID and soc.Type = 'M'\r\nleft join salesheader sh2 on sh2.id = sd.salesheader_id\r\nleft join contactdetails cd2 on cd2.id = sh2.lead_id\r\n\r\nleft join envelope_cover_order eco on eco.id = soc.Order_ID and soc.Type = 'C'\r\nleft join salesheader sh3 on sh3.id = eco.header\r\nleft join contactdetails cd3 on cd3.id = sh3.lead_id\r\n\r\n\r\n\r\n\r\nleft join users u on u.id = cdt.CreatedBy\r\nwhere soc.Order_ID is not null  --and cdt.ID = 68 \r\nand (cd.companyname is not null or cd1.companyname is not null or cd2.companyname is not null or cd3.companyname is not null)\r\n@repsparamstr @searchparamstr @dateparamstr @statusparamstr\r\norder by cdt.ContractNum".Replace("@repsparamstr", rep_clause).Replace("@searchparamstr", search_clause).Replace("@dateparamstr", date_clause).Replace("@statusparamstr", status_clause);

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm1 = new SqlCommand(selectQuery, conn);
            // These three are always bound, so they exist whenever the date or search clause
            // refers to them.
            comm1.Parameters.AddWithValue("@datefrom", from ?? string.Empty);
            comm1.Parameters.AddWithValue("@dateto", to ?? string.Empty);
            comm1.Parameters.AddWithValue("@searchtext", search ?? string.Empty);
            // Binds the numbered IN-list values collected by AddInParameters, whose names match
            // the ones already written into the clauses.
            foreach (KeyValuePair<string, string> inParameter in inParameters)
            {
                comm1.Parameters.AddWithValue(inParameter.Key, inParameter.Value);
            }
            SqlDataAdapter adapter = new SqlDataAdapter(comm1);
            adapter.Fill(table);
            
            List<QuotesNewData> quotesNewDatas = new List<QuotesNewData>();
            // Unlike the exclusive-data methods, an empty result comes back as an empty list.
            if (table.Rows.Count == 0)
            {
                return quotesNewDatas;
            }
            for (int i = 0; i < table.Rows.Count; i++)
            {
                QuotesNewData quotesNewData = new QuotesNewData();
                quotesNewData.Attch = table.Rows[i]["AttachmentID"].ToString();
                quotesNewData.CompName = table.Rows[i]["CompName"].ToString();
                quotesNewData.CompAddr = table.Rows[i]["CompAddr"].ToString();
                quotesNewData.Phone = table.Rows[i]["Phone"].ToString();
                quotesNewData.CpmpContact = table.Rows[i]["CompContact"].ToString();
                quotesNewData.Category = table.Rows[i]["Categ"].ToString();
                quotesNewData.ContractID = Convert.ToInt32(table.Rows[i]["ID"].ToString());
                quotesNewData.City = table.Rows[i]["City"].ToString();
                quotesNewData.Country = table.Rows[i]["Country"].ToString();
                quotesNewData.Province = table.Rows[i]["Province"].ToString();
                // "leadID" matches the LeadID column because the name lookup ignores case.
                quotesNewData.lead_id = Convert.ToInt32(table.Rows[i]["leadID"].ToString());
                
                string typ = "";
                typ = table.Rows[i]["Type"].ToString();
                
                // Any type other than M, E or C, including D, is shown as "Digital".
                if (typ == "M")
                {
                    quotesNewData.Type = "Magazine";
                }
                else if (typ == "E")
                {
                    quotesNewData.Type = "Insertion";
                }
                else if (typ == "C")
                {
                    quotesNewData.Type = "Cover";
                }
                else
                {
                    quotesNewData.Type = "Digital";
                }

                quotesNewData.ContractNum = table.Rows[i]["ContractNum"].ToString();
                quotesNewData.OrderID = Convert.ToInt32(table.Rows[i]["Order_ID"].ToString());

                // One string is reused for each numeric column. A NULL reads as an empty string
                // and becomes 0, so a subquery that finds no order row yields a zero amount.
                string subtotal = "";
                subtotal = table.Rows[i]["PPP"].ToString();
                if (subtotal == string.Empty)
                {
                    quotesNewData.OrderSubtotal = 0M;
                }
                else
                {
                    quotesNewData.OrderSubtotal = Convert.ToDecimal(subtotal);
                }

                subtotal = table.Rows[i]["Rate"].ToString();
                if (subtotal == string.Empty)
                {
                    quotesNewData.Rate = 0M;
                }
                else
                {
                    quotesNewData.Rate = Convert.ToDecimal(subtotal);
                }

                subtotal = table.Rows[i]["RateSolo"].ToString();
                if (subtotal == string.Empty)
                {
                    quotesNewData.RateSolo = 0M;
                }
                else
                {
                    quotesNewData.RateSolo = Convert.ToDecimal(subtotal);
                }

                subtotal = table.Rows[i]["RatePO"].ToString();
                if (subtotal == string.Empty)
                {
                    quotesNewData.RatePO = 0M;
                }
                else
                {
                    quotesNewData.RatePO = Convert.ToDecimal(subtotal);
                }

                subtotal = table.Rows[i]["QTY"].ToString();
                if (subtotal == string.Empty)
                {
                    quotesNewData.QTY = 0;
                }
                else
                {
                    quotesNewData.QTY = Convert.ToInt32(subtotal);
                }

                quotesNewData.Product = table.Rows[i]["Product"].ToString();
                quotesNewData.Mailing = table.Rows[i]["Mailing"].ToString();
                quotesNewData.CreatedBy = table.Rows[i]["CreatedBy"].ToString();

                string statusValue = "";
                statusValue = table.Rows[i]["Status"].ToString();
                // An empty status is shown as "New", which matches the 'N' filter that selects
                // NULL or empty statuses.
                if (statusValue == string.Empty)
                {
                    quotesNewData.Status = "New";
                }
                else if (statusValue.ToUpper() == "A")
                {
                    quotesNewData.Status = "Accepted";
                }
                else if (statusValue.ToUpper() == "R")
                {
                    quotesNewData.Status = "Rejected";
                }
                else if (statusValue.ToUpper() == "Q")
                {
                    quotesNewData.Status = "Quote";
                }
                else
                {
                    quotesNewData.Status = "Unknown";
                }

                string createdDate = "";
                createdDate = table.Rows[i]["CreatedDate"].ToString();
                // When CreatedDate is NULL the property keeps its default value.
                if (createdDate != string.Empty)
                {
                    quotesNewData.CreatedDate = Convert.ToDateTime(createdDate);
                }

                // Builds a running total per contract from the last item already added with the
                // same ContractID. A contract whose orders have subtotals 100 and 50 gives
                // ContractSubTotal values of 100 and 150, so the contract's last row holds its
                // full total.
                QuotesNewData quotesNewData1 = quotesNewDatas.Where((QuotesNewData p) => p.ContractID == quotesNewData.ContractID).LastOrDefault();
                if (quotesNewData1 != null)
                {
                    quotesNewData.ContractSubTotal = quotesNewData1.ContractSubTotal + quotesNewData.OrderSubtotal;
                }
                else
                {
                    quotesNewData.ContractSubTotal = quotesNewData.OrderSubtotal;
                }
                quotesNewDatas.Add(quotesNewData);
            }
            return quotesNewDatas;
        }

        private static string AddInParameters(List<KeyValuePair<string, string>> parameters, string prefix, string list)
        {
            List<string> names = new List<string>();
            foreach (string item in list.Split(','))
            {
                string name = "@" + prefix + parameters.Count.ToString();
                parameters.Add(new KeyValuePair<string, string>(name, item.Trim().Trim('\'')));
                names.Add(name);
            }
            return string.Join(", ", names);
        }

        /// <summary>
        /// Method to get data for print quote
        /// </summary>
        public DataTable GetWholeListForPrint(int id, bool top)
        {
            // When top is set, only one row is wanted, so the row-number column is left out.
            // Otherwise each row is numbered in order_id order.
            string row_num = " ROW_NUMBER() OVER(Order by order_id) AS Row, ";
            string top_1 = "";
            if (top)
            {
                top_1 = " top 1 ";
                row_num = "";
            }

            // The select list matches GetWholeList's, minus AttachmentID and plus the creator's
            // email and phone numbers, and it is limited to the single contract id. The tokens
            // become "top 1" or the ROW_NUMBER expression, giving for example "select distinct top
            // 1 ..." when top is true.
            string selectQuery = ("select distinct @topparamstr @rowparamstr case soc.Type when 'E' then cd.companyname when 'D' then cd1.companyname when 'M' then cd2.companyname when 'C' then cd3.companyname end as CompName ,  \r\n\r\ncase soc.Type when 'E' then cd.address when 'D' then cd1.address when 'M' then cd2.address when 'C' then cd3.address end as CompAddr ,\r\ncase soc.Type when 'E' then cd.phone1 when 'D' then cd1.phone1 when 'M' then cd2.phone1 when 'C' then cd3.phone1 end as Phone ,  \r\ncase soc.Type when 'E' then cd.contactname when 'D' then cd1.contactname when 'M' then cd2.contactname when 'C' then cd3.contactname end as CompContact ,  \r\ncase soc.Type when 'E' then cd.City when 'D' then cd1.city when 'M' then cd2.city when 'C' then cd3.city end as City ,  \r\ncase soc.Type when 'E' then cd.postalcode when 'D' then cd1.postalcode when 'M' then cd2.postalcode when 'C' then cd3.postalcode end as PostalCode ,  \r\ncase soc.Type when 'E' then cd.Country when 'D' then cd1.Country when 'M' then cd2.Country when 'C' then cd3.Country end as Country , \r\ncase soc.Type when 'E' then cd.Province when 'D' then cd1.Province when 'M' then cd2.Province when 'C' then cd3.Province end as Province , \r\ncase soc.Type when 'E' then cd.id when 'D' then cd1.id when 'M' then cd2.id when 'C' then cd3.id end as LeadID , \r\ncase soc.Type when 'E' then (select categ.display from categorygroup categ where categ.id = cd.categorygroupid) when 'D' then (select categ.display from categorygroup categ where categ.id = cd1.categorygroupid) when 'M' then (select categ.display from categorygroup categ where categ.id = cd2.categorygroupid) when 'C' then (select categ.display from categorygroup categ where categ.id = cd3.categorygroupid) end as Categ ,  \r\n\r\ncdt.ID, soc.Type, cdt.ContractNum, soc.Order_ID, \r\n\r\ncase soc.Type when 'E' then (select subtotal from envelope_order eos where eos.id = soc.Order_ID) when 'D' then (select subtotal from digital_order dos where dos.id = soc.Order_ID)   \r\nwhen 'M' then (select subtotal from salesdetails sds where sds.id = soc.Order_ID) when 'C' then (select subtotal from envelope_cover_order ecos where ecos.ID = soc.Order_ID) end as PPP,\r\n\r\ncase soc.Type when 'E' then (select rate from envelope_order eos where eos.id = soc.Order_ID) when 'D' then (select dos.price from digital_order dos where dos.id = soc.Order_ID)   \r\nwhen 'M' then (select rate from salesdetails sds where sds.id = soc.Order_ID) when 'C' then (select rate from envelope_cover_order ecos where ecos.ID = soc.Order_ID) end as Rate, \r\n\r\ncase soc.Type when 'E' then (select rate_solo from envelope_order eos where eos.id = soc.Order_ID) when 'D' then 0\r\nwhen 'M' then 0 when 'C' then 0 end as RateSolo, \r\n\r\ncase soc.Type when 'E' then (select rate_po from envelope_order eos where eos.id = soc.Order_ID) when 'D' then 0\r\nwhen 'M' then 0 when 'C' then 0 end as RatePO, \r\n\r\ncase soc.Type when 'E' then (select IsNull((sum(eoa.quantity) + sum(eoa.quantity_a)),0) + ISNULL(eos4.solo,0) + ISNULL(eos4.print_only,0) as totalqty from envelope_order eos4 left join envelope_order_area eoa on eoa.order_id = eos4.order_num and eoa.mailing_id = eos4.mailing_id where eos4.id = soc.Order_ID group by eos4.id, eos4.print_only, eos4.solo) when 'D' then 1\r\nwhen 'M' then (select rs.circulation from salesdetails sds4 LEFT join releaseschedule rs on rs.id = sds4.release_id where sds4.id = soc.Order_ID) \r\nwhen 'C' then (select sum(ea4.circulation) from envelope_cover_order ecos4 LEFT join envelope_cover_order_area ecoa on ecoa.OrderID = ecos4.ID LEFT join envelope_area ea4 on ea4.id = ecoa.ZoneID where ecos4.ID = soc.Order_ID) end as QTY, \r\n\r\ncase soc.Type when 'E' then (select es.size + ' ' + ISNULL(es.description, '') from envelope_order eos1 LEFT join envelope_stock es on es.id = eos1.stock_id where eos1.id = soc.Order_ID) \r\nwhen 'D' then (select dp.product_name from digital_order dos1 left join Digital_Products dp on dp.ID = dos1.product_id  where dos1.id = soc.Order_ID) \r\nwhen 'C' then (select ec.Name from envelope_cover_order eco1 left join envelope_cover ec on ec.ID = eco1.cover_id  where eco1.id = soc.Order_ID) \r\nwhen 'M' then (select ad.adsizedesc + ' ' + pg.page from salesdetails sds1 left join adsize ad on ad.adsize = sds1.adsize LEFT join pagerequest pg on pg.id = sds1.pagerequest where sds1.id = soc.Order_ID)\r\nend as Product,\r\n\r\ncase soc.Type when 'E' then (select em.code from envelope_order eos2 LEFT join envelope_mailing em on em.id = eos2.mailing_id where eos2.id = soc.Order_ID) \r\nwhen 'D' then (select DATENAME(month,[month]) + ' ' + Convert(varchar(4), YEAR([month] )) from digital_order dos2   where dos2.id = soc.Order_ID) \r\nwhen 'C' then (select em1.code from envelope_cover_order eco2 left join envelope_mailing em1 on em1.ID = eco2.mailing_id  where eco2.id = soc.Order_ID) \r\nwhen 'M' then (select rs.displaycode from salesdetails sds2 left join releaseschedule rs on rs.id = sds2.release_id where sds2.id = soc.Order_ID)\r\nend as Mailing,\r\n\r\n\r\n\r\n\r\nu.fname + ' '  + u.lname as CreatedBy, cdt.Status, cdt.CreatedDate, u.email, u.phone1, u.phone2, u.cellphone\r\nfrom ContractDetailsTable cdt \r\nleft join SalesOrderContracts soc on soc.ContractID = cdt.ID \r\n\r\nleft join envelope_order eo on eo.id = soc.Order_ID and soc.Type = 'E'\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\nleft join digital_order do on do.id = soc.Order_ID and soc.Type = 'D'\r\nleft join salesheader sh1 on sh1.id = do.header_id\r\nleft join contactdetails cd1 on cd1.id = sh1.lead_id\r\n\r\nleft join salesdetails sd on sd.id = soc.Order_ID and soc.Type = 'M'\r\nleft join salesheader sh2 on sh2.id = sd.salesheader_id\r\nleft join contactdetails cd2 on cd2.id = sh2.lead_id\r\n\r\nleft join envelope_cover_order eco on eco.id = soc.Order_ID and soc.Type = 'C'\r\nleft join salesheader sh3 on sh3.id = eco.header\r\nleft join contactdetails cd3 on cd3.id = sh3.lead_id\r\n\r\n\r\n\r\n\r\nleft join users u on u.id = cdt.CreatedBy\r\nwhere soc.Order_ID is not null  --and cdt.ID = 68 \r\nand (cd.companyname is not null or cd1.companyname is not null or cd2.companyname is not null or cd3.companyname is not null) and cdt.id = " 
                + id.ToString() + " order by cdt.ContractNum").Replace("@topparamstr", top_1).Replace("@rowparamstr", row_num);

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm1 = new SqlCommand(selectQuery, conn);
            SqlDataAdapter adapter = new SqlDataAdapter(comm1);
            adapter.Fill(table);

            // The table is returned as filled, so callers read the columns by the SQL aliases
            // above.
            return table;
        }

        /// <summary>
        /// Method to check if there are duplicate envelope cover orders
        /// </summary>
        public bool CheckDuplicateEnvCoverOrder(int mailing_id, int cover_id, int header, int zone, string category)
        {
            // Counts area rows of cover orders that match mailing, cover, header and zone. The
            // correlated subquery only finds a row when the header's own category is an active one
            // named by @category, and it then compares category groups. If no such category
            // exists, the comparison is NULL and the count is 0.
            string selectQuery = "Select COUNT(*) AS totalDuplicate from envelope_cover_order eco\r\nInner Join envelope_cover_order_area ecoa ON ecoa.OrderID = eco.id\r\nInner Join salesheader sh ON sh.id = eco.header\r\nInner Join categories c ON c.id = sh.category_id\r\nWHERE eco.mailing_id = " + mailing_id.ToString() + " AND eco.cover_id = " + cover_id.ToString() + " AND eco.header = " + header.ToString() + " AND ecoa.ZoneID = " + zone.ToString() + " AND c.categorygroup = (Select categorygroup from categories where category = @category and active = 'Y' AND sh.category_id = id)";

            DataTable table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm1 = new SqlCommand(selectQuery, conn);
            comm1.Parameters.AddWithValue("@category", category ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(comm1);
            adapter.Fill(table);
            if(table.Rows.Count == 0)
            {
                return false;
            }
            // Any match counts as a duplicate. A count of 1 or more returns true.
            if (Convert.ToInt32(table.Rows[0]["totalDuplicate"].ToString()) > 0)
            {
                return true;
            }
            else
            {
                return false;

            }
        }
    }
}
