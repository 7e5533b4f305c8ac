/*
 * Reads and writes envelope docket, mailing, cover and print-order data in SQL Server through
 * ADO.NET. Each method builds its SQL as a string, opens a new SqlConnection from m_conn_str, and
 * either fills a DataTable or executes a command. GetDocketSizes runs a fixed sequence: it resets
 * PrintDockSizes, reads the stock rows, writes them into PrintDockSizes in two seven-row column
 * pairs, then reads that table back. SaveEnvPO inserts a print-order row first and uses the
 * identity it returns to stamp and store the docket XML, which GetCoverPOData later parses for a
 * per-docket quantity. Several reads expand a comma-separated id list into command parameters
 * through AddIntListParameters.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns mailing-area rows for order 233 and mailings 21 and 22, with the same columns as
        /// GetMailingsAreas: mailing code, both quantities, campaign, a constant Ins of 1, and PO,
        /// the print_only total of that order for the row's mailing.
        /// </summary>
        public DataTable GetTest()
        {
            string q = "select em.code, eoa.quantity, eoa.quantity_a,  ea.campaign, 1 as Ins  , ";
            q += "( ";
            q += "   select sum(print_only) from envelope_order where order_num = 233 and mailing_id = eoa.mailing_id ";
            q += ") as PO ";
            q += "from envelope_order_area eoa ";
            q += "left join envelope_area ea on ea.id = eoa.area_id ";
            q += "left join envelope_mailing em on em.id = eoa.mailing_id ";
            q += "where order_id = 233 and mailing_id in(22,21) ";
            q += "order by em.code ";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill opens the closed connection, runs the query and closes the connection again, so
            // the method needs no explicit Open.
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Looks up the docket's order number and mailing ids first, then fills them into the query
        /// text. For example, a docket on order 233 with mailings 21 and 22 yields "order_id = 233
        /// and eoa.mailing_id in(21,22)". The PO subquery sums print_only per mailing for that
        /// order.
        /// </summary>
        public DataTable GetMailingsAreas(int dock_num)
        {
            // The -1 is only a placeholder, because GetDocketMailings always assigns the out value
            // before it reads any row.
            int order_num = -1;

            // A docket with no envelopedocket rows makes GetDocketMailings throw when it reads row
            // 0, so nothing below runs.
            string mailing_ids = this.GetDocketMailings(dock_num, out order_num);


            string q = "select em.code, eoa.quantity, eoa.quantity_a,  ea.campaign, 1 as ins, ";
            q += "( ";
            q += "   select sum(print_only) from envelope_order where order_num = @ordernumstr and mailing_id = eoa.mailing_id ";
            q += ") as PO ";

            q += "from envelope_order_area eoa ";
            q += "left join envelope_area ea on ea.id = eoa.area_id ";
            q += "left join envelope_mailing em on em.id = eoa.mailing_id ";
            q += "where order_id = @ordernumstr and eoa.mailing_id in(@mailingsstr) ";
            // Rows are grouped by mailing code and, within one code, ordered by campaign.
            q += "order by em.code, campaign ";

            // The values are spliced into the text rather than bound as SqlParameters. Replace
            // changes every occurrence, so both uses of @ordernumstr get the order number. The
            // comma-joined ids become the literal in(...) list.
            q = q.Replace("@ordernumstr", order_num.ToString());
            q = q.Replace("@mailingsstr", mailing_ids);

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;


        }

        public DataTable GetDocketSizes(int dock_num)
        {
            // Both calls run before the stock read. MakePrintDockSizes only updates existing
            // PrintDockSizes rows by rownum and never inserts, so it fills whatever rows are
            // present when it runs.
            this.DeleteComparingData("PrintDockSizes");
            this.InitDockSizes();

            // Descr joins description and size with a space, and isnull turns a missing size into
            // an empty string.
            string q = "select ss.id,(ss.description + ' ' + isnull(ss.size, '')) as Descr, ";
            q += "( ";
            // For a stock used on this docket, the subquery yields 'X', and distinct collapses
            // several matching docket rows into one value. With no matching row the subquery
            // yields NULL, which reaches MakePrintDockSizes as DBNull and becomes an empty string
            // there.
            q += "    select distinct case StockID when NULL  then '' else 'X' end as PPP from envelopedocket env ";
            q += "    where env.StockID = ss.id and env.DocketNumber = @docknumstr ";
            q += "    ";
            q += ") as DDD ";
            q += "from envelope_stock ss";

            q = q.Replace("@docknumstr", dock_num.ToString());

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            // The caller receives the re-read PrintDockSizes table, not dt, so the result reflects
            // the two-column layout written here.
            this.MakePrintDockSizes(dt);

            return GetFinalPrintDocketSizes();
        }


        private DataTable GetFinalPrintDocketSizes()
        {
            string q = "select * from printdocksizes";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Lays the stock rows out as a two-column sheet. Rows 0 to 6 go into Descr and DDD at
        /// rownum 1 to 7. Row 7 onward goes into Descr1 and DDD1, starting again at rownum 1. For
        /// 10 stock rows, rownum 1 to 3 get a second column and rownum 4 to 7 keep only the first.
        /// From row 14 on, n wraps again and overwrites Descr1 values already written.
        /// </summary>
        private void MakePrintDockSizes(DataTable dt)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = myConnection;
            myConnection.Open();
            int n = 1;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A DBNull cell turns into an empty string through ToString here.
                string descr = dt.Rows[i]["Descr"].ToString();
                string yes_or_nothing = dt.Rows[i]["DDD"].ToString();
                string descr_var = "";
                string yn = "";

                if (i < 7)
                {
                    descr_var = "Descr";
                    yn = "DDD";
                }
                else
                {
                    descr_var = "Descr1";
                    yn = "DDD1";
                }

                // The column names come only from the fixed literals above, and the cell values
                // are bound as parameters.
                string query = "Update PrintDockSizes set " + descr_var + "=@descr," + yn + "=@ddd where rownum = " + n.ToString();
                myCommand.CommandText = query;
                // The same command object is reused on every pass. Without Clear, each pass would
                // add another @descr and @ddd to the ones already there.
                myCommand.Parameters.Clear();
                myCommand.Parameters.AddWithValue("@descr", descr);
                myCommand.Parameters.AddWithValue("@ddd", yes_or_nothing);
                myCommand.ExecuteNonQuery();
                n++;

                // n cycles through 1 to 7, matching the seven rownum slots per column.
                if (n > 7)
                {
                    n = 1;
                }
            }


            myConnection.Close();

        }

        /// <summary>
        /// Returns the docket's mailing ids as a comma-joined list and its order number through
        /// order_num. Rows (21, 233) and (22, 233) give "21,22" and 233. Only row 0 supplies the
        /// order number, so a docket spanning several orders reports the first one read.
        /// </summary>
        private string GetDocketMailings(int dock_num, out int order_num)
        {
            order_num = -1;

            string q = "select env.DocketMailingID, env.DocketOrderID, em.code from envelopedocket env ";
            q += "left join envelope_mailing em on em.id = env.DocketMailingID ";
            q += "where env.DocketNumber = " + dock_num.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            string mailing_ids = "";

            // With no rows, Rows[0] throws. A DBNull DocketOrderID becomes an empty string here,
            // and Convert.ToInt32 rejects that with a FormatException.
            order_num = Convert.ToInt32(dt.Rows[0]["DocketOrderID"].ToString());

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each id passes through an int conversion before it is appended, so only integer
                // text reaches the list spliced into GetMailingsAreas. A null id throws here.
                mailing_ids += Convert.ToInt32(dt.Rows[i]["DocketMailingID"].ToString()).ToString();

                // The comma goes only between items, so the list never ends with one.
                if (i < dt.Rows.Count - 1)
                {
                    mailing_ids += ",";
                }
            }

            return mailing_ids;

        }

        /// <summary>
        /// Lists a company's earlier dockets, those numbered below curr_dock_num, ordered by docket
        /// number. NonActiveS is 'N' only when NonActive is 1 and 'Y' otherwise, including when it
        /// is NULL. The column named username carries ed.PrevDockNum. Convert style 111 formats
        /// DateCreated as yyyy/mm/dd text.
        /// </summary>
        public DataTable GetPrevDockData(int company_id, int curr_dock_num)
        {
            string q = "select distinct case when ed.NonActive = 1 then 'N' else 'Y' end as NonActiveS, ed.Instructions as Description, cd.companyname, ed.Quantity as docket_qty, u.shortname as rep, " +
                "ed.DocketNumber as dock_num, em.code as mailing, ed.PrevDockNum as username, ed.Name as name, ed.Location as Location, ";
            q+= "Convert(varchar(10), DateCreated, 111) as date_created  from envelopedocket ed ";
            q += "left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID ";
            q += "left join salesheader sh on sh.id = eo.header_id ";
            q += "left join contactdetails cd on cd.id = sh.lead_id ";
            q += "left join envelope_mailing em on em.id = ed.DocketMailingID ";
            q += "left join users u on u.id = sh.assignedto ";
            // Because the filter is on sh.lead_id, dockets without a matching sales header drop
            // out, since their lead_id is NULL.
            q += "where sh.lead_id = " + company_id.ToString() + " and ed.DocketNumber < " + curr_dock_num.ToString() +" order by ed.DocketNumber";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns docket number, mailing id and mailing code for each docket in the
        /// comma-separated list, ordered by docket number.
        /// </summary>
        public DataTable GetEnvMailingsByDocket(string dockets_str)
        {
            string q = "select ed.DocketNumber, em.id, em.code from envelopedocket ed ";
            q += "            left join envelope_mailing em on em.id = ed.DocketMailingID ";
            // The trailing \r\n ends this SQL line comment, so the where clause appended next
            // still runs.
            q += "            --left join envelope_stock es on es.id = ed.StockID\r\n";
            // The command is created before the SQL text is complete because AddIntListParameters
            // receives it along with the raw list, and the text it returns becomes the in(...)
            // list.
            SqlCommand cmd = new SqlCommand();

            q += "            where ed.DocketNumber in(" + AddIntListParameters(cmd, "@docket", dockets_str) + ") order by ed.DocketNumber";


            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            // CommandText is set only after the list has been expanded into q.
            cmd.CommandText = q;
            cmd.Connection = conn;

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;

        }

        /// <summary>
        /// Returns the same three columns as GetEnvMailingsByDocket, but for cover dockets.
        /// DocketNum is aliased to DocketNumber so callers can read both results the same way.
        /// </summary>
        public DataTable GetEnvCoverMailingsByDocket(string dockets_str)
        {
            string q = "select ecd.DocketNum as DocketNumber, em.id, em.code from envelope_cover_docket ecd ";
            q += "            left join envelope_mailing em on em.id = ecd.mailingid ";
            q += "            --left join envelope_stock es on es.id = ed.StockID\r\n";
            SqlCommand cmd = new SqlCommand();

            // The list expansion works the same way as in GetEnvMailingsByDocket: the text
            // AddIntListParameters returns for this cmd fills the in(...) list.
            q += "            where ecd.DocketNum in(" + AddIntListParameters(cmd, "@docket", dockets_str) + ") order by ecd.DocketNum";


            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            cmd.CommandText = q;
            cmd.Connection = conn;

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;

        }

        /// <summary>
        /// Returns one row per docket for its order. QTY adds quantity and quantity_a over the
        /// docket's areas, counting NULL as 0. SOLO, PrintOnly, AddressedMail, MediaDistribution,
        /// MOBO and Fulfillment each total that column of envelope_order for the order, limited to
        /// the given mailings.
        /// </summary>
        public DataTable GerPrintOrderData(int docket, string mailings)
        {

            string q = "select ed.DocketNumber, ed.Inventory as Inventory,  sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as QTY, ";

            q += "(  ";
            q += "  select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id in(@mailings_str) ";
            q += ") as SOLO, ";
            q += "( ";
            q += "  select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id in(@mailings_str) ";
            q += ") as PrintOnly, ";
            q += "( ";
            q += "    select sum(AddressedMail) from envelope_order where order_num = ed.DocketOrderID and mailing_id in(@mailings_str) ";
            q += ") as AddressedMail, ";
            q += "( ";
            q += "    select sum(MediaDistribution) from envelope_order where order_num = ed.DocketOrderID and mailing_id in(@mailings_str) ";
            q += ") as MediaDistribution, ";
            q += "( ";
            q += "    select sum(MOBO) from envelope_order where order_num = ed.DocketOrderID and mailing_id in(@mailings_str) ";
            q += ") as MOBO, ";
            q += "( ";
            q += "    select sum(Fulfillment) from envelope_order where order_num = ed.DocketOrderID and mailing_id in(@mailings_str) ";
            q += ") as Fulfillment ";

            q += "from EnvelopeDocket ed ";
            // No eo column is selected. When the extra condition holds, every envelope_order row
            // of the order matches, and each one repeats the eoa rows that feed QTY. When it
            // fails, the left join keeps a single row with NULLs.
            q += "left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num) ";
            q += "left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID ";
            // Grouping on order, docket and inventory collapses the joined rows to one result row
            // per docket.
            q += "where ed.DocketMailingID in(@mailings_str) and ed.DocketNumber = " + docket.ToString() + " group by ed.DocketOrderID, ed.DocketNumber, ed.Inventory order by DocketNumber";

            SqlCommand cmd = new SqlCommand();

            // One AddIntListParameters call supplies the list text, and Replace copies it into all
            // seven in(...) spots. The parameters are therefore added to cmd once but referenced
            // several times. A mailings value of "21,22" expands once and is reused everywhere.
            q = q.Replace("@mailings_str", AddIntListParameters(cmd, "@mailing", mailings));

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            cmd.CommandText = q;
            cmd.Connection = conn;

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Returns the same columns as GerPrintOrderData, but every mailing filter sits behind a
        /// SQL line comment. The six totals therefore cover all mailings of the docket's order, and
        /// rows are chosen by docket number alone.
        /// </summary>
        public DataTable GerPrintOrderDataNoMailing(int docket, string mailings)
        {

            string q = "select ed.DocketNumber, ed.Inventory as Inventory,  sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as QTY, ";

            q += "(  ";
            // The \r\n closes the -- comment, so the following ") as SOLO" stays live SQL. The
            // same holds for the other five subqueries.
            q += "  select sum(solo) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)\r\n";
            q += ") as SOLO, ";
            q += "( ";
            q += "  select sum(print_only) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)\r\n";
            q += ") as PrintOnly, ";
            q += "( ";
            q += "    select sum(AddressedMail) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)\r\n";
            q += ") as AddressedMail, ";
            q += "( ";
            q += "    select sum(MediaDistribution) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)\r\n";
            q += ") as MediaDistribution, ";
            q += "( ";
            q += "    select sum(MOBO) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)\r\n";
            q += ") as MOBO, ";
            q += "( ";
            q += "    select sum(Fulfillment) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)\r\n";
            q += ") as Fulfillment ";

            q += "from EnvelopeDocket ed ";
            q += "left join envelope_order eo on eo.order_num = ed.DocketOrderID --and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)\r\n";
            q += "left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID ";
            // "where" stays live while the commented-out mailing condition is skipped, so the
            // docket condition on the next line becomes the whole filter.
            q += "where --ed.DocketMailingID in(@mailings_str) and\r\n";
            q += "ed.DocketNumber = " + docket.ToString() + " group by ed.DocketOrderID, ed.DocketNumber, ed.Inventory order by DocketNumber";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Delegates to the stored procedure GetPrintOrderDataByDocketNoMailing. The using blocks
        /// dispose the command and connection even if Fill throws. Because the connection is
        /// already open, Fill leaves it open and the using block closes it.
        /// </summary>
        public DataTable GetPrintOrderDataNoMailing(int docket)
        {
           
            DataTable dt = new DataTable();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand("GetPrintOrderDataByDocketNoMailing", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DocketNumber", docket));

                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    da.Fill(dt);
                }
            }

            return dt;
        }



        /// <summary>
        /// Builds cover rows in the same column layout as GerPrintOrderData, with Inventory and the
        /// six totals fixed at '0'. QTY comes from the zone's circulation: doubled for covers 5 and
        /// 6, unchanged for cover 1, and 0 when circulation is NULL. A circulation of 1200
        /// therefore gives 2400 for cover 5. The -- line inside the verbatim literal is an SQL
        /// comment ended by the literal's real line break. The status test excludes C, L, Q, A, R,
        /// S and D but keeps NULL status explicitly, since &lt;&gt; against NULL is never true.
        /// Requiring ecoa.ZoneID = ea.id in the where clause keeps only zones present in the cover
        /// order's area list.
        /// </summary>
        public DataTable GetCoverPrintOrderData(int docket, string mailings)
        {
            string q = @"select DISTINCT ecd.DocketNum, '0' as Inventory, ISNULL(case when eco.cover_id in (5,6) then (ea.circulation * 2) when eco.cover_id in (1) then ea.circulation end,0) as QTY
                --case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as QTY
                , '0' as SOLO, '0' as PrintOnly, '0' as AddressedMail, '0' as MediaDistribution, '0' as MOBO, '0' as Fulfillment
                from envelope_cover_docket ecd
                right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
                left join salesheader sh on sh.id = eco.header
                left join contactdetails cd on cd.id = sh.lead_id
                left join envelope_cover ec on ec.id = eco.cover_id
                left join envelope_mailing em on em.id = eco.mailing_id
                left join users u on u.id = sh.assignedto
                left join envelope_area ea on ea.zone = ecd.zone
                left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID
                left join categories c on c.id = sh.category_id
                left join clientstatus cs on cs.statusId = cd.clientStatus
                left join users u1 on u1.id = sh.coordID
                left join users u3 on u3.id = sh.digcoordid
                left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
                left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
                and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)

                where ea.Year = em.mailingyear and ecd.DocketNum = " + docket.ToString() + " and ec.id in(1,5,6) and ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status IS null) and ecoa.ZoneID = ea.id  group by eco.cover_id, ecd.DocketNum, flag, ea.circulation ,ea.circulationapt order by DocketNum";

            q = q.Replace("@mailings_str", mailings);

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Uses the same joins and status filter as GetCoverPrintOrderData, but without the
        /// cover-type restriction and with every value column constant, QTY included. Since
        /// DISTINCT sees only DocketNum and constants, it returns at most one row for the docket,
        /// which shows whether any qualifying cover order exists.
        /// </summary>
        public DataTable GetCoverPrintOrderDataUpdate(int docket, string mailings)
        {
            string q = @"select DISTINCT ecd.DocketNum, '0' as Inventory, 0 as QTY, '0' as SOLO, '0' as PrintOnly, '0' as AddressedMail, '0' as MediaDistribution, '0' as MOBO, '0' as Fulfillment
                from envelope_cover_docket ecd
                right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
                left join salesheader sh on sh.id = eco.header
                left join contactdetails cd on cd.id = sh.lead_id
                left join envelope_cover ec on ec.id = eco.cover_id
                left join envelope_mailing em on em.id = eco.mailing_id
                left join users u on u.id = sh.assignedto
                left join envelope_area ea on ea.zone = ecd.zone
                left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID
                left join categories c on c.id = sh.category_id
                left join clientstatus cs on cs.statusId = cd.clientStatus
                left join users u1 on u1.id = sh.coordID
                left join users u3 on u3.id = sh.digcoordid
                left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
                left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
                and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
                where ea.Year = em.mailingyear and ecd.DocketNum = " + docket.ToString() + " and ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status IS null) and ecoa.ZoneID = ea.id  group by eco.cover_id, ecd.DocketNum, flag, ea.circulation ,ea.circulationapt order by DocketNum";

            q = q.Replace("@mailings_str", mailings);

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Finds the ordered quantity for one docket inside PO docket XML. LIKE first narrows the
        /// rows to docket_data text containing DocketNum="…". Each row's XML is then parsed, and
        /// QtyPerDocketOrdered is read from the root's Docket child carrying that DocketNum. If
        /// several rows match, the last one read wins. The result is 0 when no row or no element
        /// matches.
        /// </summary>
        public int GetCoverPOData(int po_id, string docket_num)
        {
            string q = "select * from envelope_po_docket where po_id = " + po_id.ToString() + " and docket_data like '%DocketNum=\"' + @docket_num + '\"%'";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);
            // A null docket_num is bound as an empty string, so the pattern becomes
            // '%DocketNum=""%'.
            cmd.Parameters.AddWithValue("@docket_num", docket_num ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return 0;
            }

            int quantity = 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string xml = dt.Rows[i]["docket_data"].ToString();

                XmlDocument doc = new XmlDocument();
                // LoadXml throws if a row's docket_data is not well-formed XML, which ends the
                // whole lookup.
                doc.LoadXml(xml);

                XmlElement root = doc.DocumentElement;

                // The XPath is relative to the root element, so only direct Docket children are
                // searched.
                XmlElement node = (XmlElement)root.SelectSingleNode(string.Format("Docket[@DocketNum='{0}']", docket_num));

                if (node != null)
                {
                    // GetAttribute returns an empty string when the attribute is absent, and
                    // Convert.ToInt32 rejects that with an exception.
                    quantity = Convert.ToInt32((node).GetAttribute("QtyPerDocketOrdered").Trim());
                }

            }



            return quantity;
        }

        /// <summary>
        /// Asks the stored procedure GetCoverInsertQuantityNoXML for the docket's quantity. Any
        /// failure inside the try returns 0, including a NULL or non-int scalar, which makes the
        /// cast throw. int.Parse runs before the try, so a non-numeric or null docket_num throws to
        /// the caller instead.
        /// </summary>
        public int GetCoverPODataNoXML(string docket_num)
        {
            int qty = 0;

            int d = int.Parse(docket_num);

            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand("GetCoverInsertQuantityNoXML", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@DocketNumber", d));

                        qty = (int)cmd.ExecuteScalar();

                    }
                }
            }
            catch(Exception ex)
            {
                qty = 0;
            }

            return qty;

        }


        /// <summary>
        /// Only suppliers whose active flag is 'Y' are returned, sorted by company name.
        /// </summary>
        public DataTable GetEnvSuppliers()
        {
            string q = "select * from envelope_supplier where active = 'Y' order by company_name";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }

        /// <summary>
        /// The order is required: SavePODetails returns the new print-order identity as text, for
        /// example "57". That value then becomes the po_id stored on the docket row and stamped
        /// into its XML.
        /// </summary>
        public void SaveEnvPO(EnvPrintOrderDetailsDTO po_details, EnvPODocket po_docket)
        {
            string row_id = this.SavePODetails(po_details);

            this.SavePODockets(po_docket, Convert.ToInt32(row_id.Trim()));

           
        }


        /// <summary>
        /// Updates the existing order row and then replaces its docket XML. Unlike SaveEnvPO, it
        /// stores the XML exactly as given, without setting a po_id attribute.
        /// </summary>
        public void UpdateEnvPO(EnvPrintOrderDetailsDTO po_details, EnvPODocket po_docket, int order_id)
        {
            this.UpdatePODetails(po_details, order_id);

            this.UpdatePODockets(po_docket, order_id);
        }

        /// <summary>
        /// An aggregate without group by always returns one row. When the docket has no inventory
        /// rows, the sum is NULL, ToString gives an empty string, and the method returns 0. Rows
        /// with quantity_d 10 and 15 return 25.
        /// </summary>
        public int GetCurrInvByDocket(int dock_num)
        {
            string q = "select sum(quantity_d) as CurrInv from envelope_docket_inventory where DocketID = " + dock_num.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            int result = 0;

            string value = dt.Rows[0]["CurrInv"].ToString();

            if (value == string.Empty)
            {
                return result;
            }

            result = Convert.ToInt32(value.Trim());

            return result;
        }

        /// <summary>
        /// Binds the seven text fields through ToSqlText. UpdatePODetails and SavePODetails both
        /// call it after setting CommandText, and their SQL refers to exactly these parameter
        /// names.
        /// </summary>
        private static void AddPOTextParameters(SqlCommand command, EnvPrintOrderDetailsDTO po_details)
        {
            command.Parameters.AddWithValue("@run_number", ToSqlText(po_details.RunNumber));
            command.Parameters.AddWithValue("@changeorder", ToSqlText(po_details.ChangeOrder));
            command.Parameters.AddWithValue("@venderdocket", ToSqlText(po_details.VenderDocket));
            command.Parameters.AddWithValue("@formnumber", ToSqlText(po_details.FormNumber));
            command.Parameters.AddWithValue("@notes", ToSqlText(po_details.Notes));
            command.Parameters.AddWithValue("@is_custom", ToSqlText(po_details.IsCustom));
            command.Parameters.AddWithValue("@sheet_size", ToSqlText(po_details.SheetSize));
        }

        /// <summary>
        /// Rewrites every field of one envelope_print_order row. The two branches differ only in
        /// date_received: NULL in the first, a yyyy/MM/dd literal in the second. Numbers and dates
        /// are spliced into the text, while the text fields and date_to_ship are bound as
        /// parameters. DateOrdered and DateModified are read through .Value, so either being null
        /// throws before anything is sent.
        /// </summary>
        private void UpdatePODetails(EnvPrintOrderDetailsDTO po_details, int order_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            string query = "";
            DateTime? date_to_ship = po_details.DateToShip;

            if (po_details.DateReceived == null)
            {
                string dateordered = po_details.DateOrdered.Value.ToString("yyyy/MM/dd");
                string moddate = po_details.DateModified.Value.ToString("yyyy/MM/dd");
                query = "Update envelope_print_order ";
                query += "set run_number = @run_number, date_to_ship = @datetoship, changeorder = @changeorder,  VenderDocket = @venderdocket, FormNumber = @formnumber, Notes = @notes,  is_custom = @is_custom, qty_printed = " + po_details.QtyPrinted.ToString() + ", sheet_count = " + po_details.SheetCount.ToString() + ", print_stock = " + po_details.PrintStock.ToString() +
                    ", sheet_size = @sheet_size, supplier_id = " + po_details.SupplierID.ToString() +
                    ", quantity = " + po_details.Quantity.ToString() + ", date_ordered = '" + dateordered + "', date_received = null, date_modified = '" + moddate + "' where ID = " + order_id.ToString();
            }
            else
            {
                string dateordered = po_details.DateOrdered.Value.ToString("yyyy/MM/dd");
                string moddate = po_details.DateModified.Value.ToString("yyyy/MM/dd");
                string datereceived = po_details.DateReceived.Value.ToString("yyyy/MM/dd");
                query = "Update envelope_print_order ";
                query += "set run_number = @run_number, date_to_ship = @datetoship, changeorder = @changeorder,  VenderDocket = @venderdocket,  FormNumber = @formnumber, Notes = @notes,  is_custom = @is_custom, qty_printed = " + po_details.QtyPrinted.ToString() + ", sheet_count = " + po_details.SheetCount.ToString() + ", print_stock = " + po_details.PrintStock.ToString() +
                    ", sheet_size = @sheet_size, supplier_id = " + po_details.SupplierID.ToString() +
                    ", quantity = " + po_details.Quantity.ToString() + ", date_ordered = '" + dateordered + "', date_received = '" + datereceived + "', date_modified = '" + moddate + "' where ID = " + order_id.ToString();
         
            }


            myCommand.CommandText = query;
            // A parameter whose Value is null counts as not supplied, so the branch below switches
            // it to DBNull.Value to send SQL NULL.
            myCommand.Parameters.AddWithValue("@datetoship", date_to_ship);
            if (date_to_ship == null)
            {
                myCommand.Parameters["@datetoship"].Value = DBNull.Value;
            }
            AddPOTextParameters(myCommand, po_details);

            myCommand.ExecuteNonQuery();

            myConnection.Close();

        }

        /// <summary>
        /// Every envelope_po_docket row with this po_id gets the new docket_data. A null DocketData
        /// is stored as an empty string.
        /// </summary>
        private void UpdatePODockets(EnvPODocket po_docket, int order_id)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            string q = "Update envelope_po_docket set docket_data = @docket_data where po_id = " + order_id.ToString();

            cmd.CommandText = q;
            cmd.Parameters.AddWithValue("@docket_data", po_docket.DocketData ?? string.Empty);
            cmd.ExecuteNonQuery();

            conn.Close();
        }

        /// <summary>
        /// The date arrives as text, and SQL Server converts it for date_received. A null date is
        /// sent as an empty string.
        /// </summary>
        public void UpdatePrintReceivedDate(int order_id, string date)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            string q = "Update envelope_print_order set date_received = @date_received where id = " + order_id.ToString();

            cmd.CommandText = q;
            cmd.Parameters.AddWithValue("@date_received", date ?? string.Empty);
            cmd.ExecuteNonQuery();

            conn.Close();
        }


        /// <summary>
        /// Returns po_id and docket_data for every PO docket row, unfiltered.
        /// </summary>
        public DataTable AllGetPODockets()
        {
            string q = "select po_id, docket_data from envelope_po_docket";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }

        /// <summary>
        /// Inserts a print order and returns its new identity as text. date_created is set from the
        /// current time and date_modified starts NULL. date_received is NULL or a yyyy/MM/dd
        /// literal depending on DateReceived. SELECT SCOPE_IDENTITY() runs in the same batch, so
        /// ExecuteScalar returns the id this insert created, for example 57 as "57".
        /// </summary>
        private string SavePODetails(EnvPrintOrderDetailsDTO po_details)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            string query = "";
            DateTime? date_to_ship = po_details.DateToShip;
            DateTime date_now = DateTime.Now;

            if (po_details.DateReceived == null)
            {
                string dateordered = po_details.DateOrdered.Value.ToString("yyyy/MM/dd");
                query = "INSERT INTO envelope_print_order (date_to_ship, sheet_count, print_stock, sheet_size, run_number, supplier_id, ";
                query += "quantity, user_id, date_ordered, date_received, date_created, date_modified, qty_printed ,is_custom, changeorder, venderDocket, formNumber, Notes) ";
                query += "Values (@datetoship, " + po_details.SheetCount.ToString() + ", " + po_details.PrintStock.ToString() + ", @sheet_size,";
                query += "@run_number," + po_details.SupplierID.ToString() + "," + po_details.Quantity.ToString() + "," + po_details.UserID.ToString() + ",";
                query += "'" + dateordered + "', null, @datecreated ,null," + po_details.QtyPrinted.ToString() + ", @is_custom ,@changeorder , @venderdocket , @formnumber, @notes);SELECT SCOPE_IDENTITY()";
            }
            else
            {
                string dateordered = po_details.DateOrdered.Value.ToString("yyyy/MM/dd");
                string datereceived = po_details.DateReceived.Value.ToString("yyyy/MM/dd");
                query = "INSERT INTO envelope_print_order (date_to_ship, sheet_count, print_stock, sheet_size, run_number, supplier_id, ";
                query += "quantity, user_id, date_ordered, date_received, date_created, date_modified, qty_printed ,is_custom, changeorder, venderDocket, formNumber, Notes) ";
                query += "Values (@datetoship, " + po_details.SheetCount.ToString() + ", " + po_details.PrintStock.ToString() + ", @sheet_size,";
                query += "@run_number," + po_details.SupplierID.ToString() + "," + po_details.Quantity.ToString() + "," + po_details.UserID.ToString() + ",";
                query += "'" + dateordered + "', '" + datereceived + "', @datecreated, null," + po_details.QtyPrinted.ToString() + ", @is_custom, @changeorder , @venderdocket , @formnumber, @notes);SELECT SCOPE_IDENTITY()";
            }


            myCommand.CommandText = query;
            myCommand.Parameters.AddWithValue("@datetoship", date_to_ship);
            myCommand.Parameters.AddWithValue("@datecreated", date_now);
            // As in UpdatePODetails, a null ship date must be sent as DBNull.Value for the column
            // to receive NULL.
            if (date_to_ship == null)
            {
                myCommand.Parameters["@datetoship"].Value = DBNull.Value;
            }
            AddPOTextParameters(myCommand, po_details);

            object op = myCommand.ExecuteScalar();

            myConnection.Close();

            return op.ToString();
        }


        /// <summary>
        /// Stores the docket XML for a new print order. The document element must be named
        /// PO_Order; otherwise SelectSingleNode returns null and SetAttribute throws. The po_id
        /// attribute is set to the new order id, and the caller's po_docket.DocketData is replaced
        /// with the stamped XML before the insert. GetCoverPOData later reads the Docket children
        /// of this same root.
        /// </summary>
        private void SavePODockets(EnvPODocket po_docket, int ID)
        {
            XmlDocument order_xml = new XmlDocument();
            order_xml.LoadXml(po_docket.DocketData);

            XmlElement order_po = (XmlElement)order_xml.SelectSingleNode("PO_Order");

            order_po.SetAttribute("po_id", ID.ToString());

            po_docket.DocketData = order_xml.OuterXml;

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            string query = "INSERT INTO envelope_po_docket (po_id, docket_data) ";
            query += "Values(" + ID.ToString() + ", @docket_data)";

            myCommand.CommandText = query;
            myCommand.Parameters.AddWithValue("@docket_data", po_docket.DocketData);
            myCommand.ExecuteScalar();

            myConnection.Close();

        }

        /// <summary>
        /// Returns the full envelope_print_order row for the id, or an empty table when no such row
        /// exists.
        /// </summary>
        public DataTable GetPrintOrderById(int order_id)
        {
            string q = "select * from envelope_print_order where id = " + order_id.ToString();


            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(q, conn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);


            return dt;
        }



    }
}
