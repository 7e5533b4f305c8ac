/*
 * Reads envelope production and docket print data from SQL Server through ADO.NET, and keeps the
 * scratch tables DocketZones and PrintDockSizes. GetDockPrintData is the main path. It reads the
 * docket row, then follows its order to the sales header for customer data, to the order and
 * mailing for stock and size, and to the bindery instruction name. It then totals the docket's
 * mailings and their zones into one PrintDockDTO. Each method builds its own SqlConnection from
 * m_conn_str: adapter reads let Fill open and close it, while the command-based writers open and
 * close it themselves. DocketZones is shared state that IntializeDockZones seeds, MakeDockZones
 * fills, GetDockZones and GetZonesHiddenPars read, and CleanDockZones empties.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Runs the stored procedure with six filters and returns its result set as one table. The
        /// six parameter names must match the procedure's declared names, so renaming one here
        /// breaks the call.
        /// </summary>
        public System.Data.DataTable GetEnvProd(int mailing_id, String campaign, String zone, String fsa, String type, String panel)
        {
            System.Data.DataTable dt = new System.Data.DataTable();


            // The connection is left closed here because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again when the fill completes.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            string proc_sql = "GetEnvProdByMailingIdTypeCampaignPanelMoreOrderTypes";
            System.Data.SqlClient.SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(proc_sql, conn)
            {
                CommandType = System.Data.CommandType.StoredProcedure,
                Parameters =
                {
                    new System.Data.SqlClient.SqlParameter("@mailingId", mailing_id),
                    new System.Data.SqlClient.SqlParameter("@campaign", campaign),
                    new System.Data.SqlClient.SqlParameter("@zone", zone),
                    new System.Data.SqlClient.SqlParameter("@fsa", fsa),
                    new System.Data.SqlClient.SqlParameter("@type", type),
                    new System.Data.SqlClient.SqlParameter("@panel", panel),
                },
                CommandTimeout = 1200
            });

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists every bindery instruction mapped to a stock with its default flag. Because of the
        /// left join, a mapping whose BinID has no instruction row still appears, with a null Name.
        /// </summary>
        public System.Data.DataTable GetBinderyInstrByStock(int stock_id)
        {
            string strSql = @"select ebm.BinID,  eb.Name, ebm.ISDefault from Envelope_bindery_instr_map ebm
            left join envelope_bindery_instr eb on eb.ID = ebm.BinID
            where ebm.StockID = " + stock_id.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            

            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Same mapping as GetBinderyInstrByStock, but keeps only instructions with an OrderBy
        /// below 99 and sorts by it. Because the filter tests eb columns, map rows with no matching
        /// instruction row drop out despite the left join.
        /// </summary>
        public System.Data.DataTable GetBinderyInstrOptions(int stock_id)
        {
            string strSql = @"select ebm.BinID,  eb.Name, ebm.ISDefault from Envelope_bindery_instr_map ebm
            left join envelope_bindery_instr eb on eb.ID = ebm.BinID 
            where  eb.orderby is not null  and eb.OrderBy<99 and ebm.StockID = " + stock_id.ToString() + " order by eb.orderby ";

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Builds the print view of one docket by chaining three lookups: docket and customer
        /// details, mailing totals, then zone totals for the docket's order and mailings. The
        /// docket quantity adds only zones, solo, print-only and inventory. For example, zones 500,
        /// solo 100, print-only 50 and inventory 25 give 675. The addressed-mail, media, MOBO and
        /// fulfillment totals are copied to the DTO but not summed.
        /// </summary>
        public PrintDockDTO GetDockPrintData(int dock_num)
        {
            PrintDockDTO ans = new PrintDockDTO();

            String udocket_num;
            String docket_name;
            String cust_name;
            String cust_categ;
            String cust_email;
            String rep;
            String bindery_instr;
            String stock;
            String size;
            int inventory = 0;
            Boolean is_inventory = false;
            Boolean banner = false;
            String instr;
            String art_instr;
            int order_num = 0;
            
            // Runs first because it supplies order_num, which the zone lookup needs. A docket
            // number with no row makes its Rows[0] access throw, so nothing after this runs.
            GetSinglePrintDocketData(dock_num, out udocket_num, out docket_name, out cust_name, out cust_categ, out cust_email, out rep, out bindery_instr, out stock, out size, out inventory, out is_inventory, out banner, out instr, out art_instr, out order_num);


            int tot_solo = 0;
            int tot_po = 0;
            int tot_addr_mail = 0;
            int tot_media_dist = 0;
            int tot_mobo = 0;
            int tot_fulfillment = 0;
            List<String> mailings = null;
            List<int> mailings_ids = null;

            GetMailingsData(dock_num, out mailings_ids, out mailings, out tot_solo, out tot_po, out tot_addr_mail, out tot_media_dist, out tot_mobo, out tot_fulfillment);

            // Joins the mailing codes with commas and no trailing comma, so ["A","B","C"] becomes
            // "A,B,C", and an empty list gives "".
            String mailings_str = "";
            for (int i = 0; i < mailings.Count; i++)
            {
                mailings_str += mailings[i];
                if (i < mailings.Count - 1)
                {
                    mailings_str += ",";
                }
            }

            List<String> zones = null;
            int zones_tot = 0;
            List<int> zones_ids = null;

            // The zone query needs at least one mailing id. With none, the call is skipped, zones
            // stays null and zones_tot stays 0.
            if (mailings_ids.Count > 0)
                GetZonesData(order_num, String.Join(",", mailings_ids), out zones_ids, out zones, out zones_tot);

            int total_dock_qty = zones_tot + tot_solo + tot_po + inventory;

            ans.DocketNum = dock_num;
            ans.UDockNum = udocket_num;
            ans.TotDockQTY = total_dock_qty;
            ans.DocketName = docket_name;
            ans.Mailings = mailings_str;
            ans.CustName = cust_name;
            ans.CustCateg = cust_categ;
            ans.CustEMail = cust_email;
            ans.REP = rep;
            ans.BinderyInstr = bindery_instr;
            ans.Stock = stock;
            ans.Size = size;
            ans.SoloQTY = tot_solo;
            ans.POQty = tot_po;
            ans.Addr_MailQty = tot_addr_mail;
            ans.Media_DistQty = tot_media_dist;
            ans.MOBOQty = tot_mobo;
            ans.FulfillmentQty = tot_fulfillment;
            ans.Inventory = inventory;
            ans.IsInventory = is_inventory;
            ans.Banner = banner;
            ans.Instr = instr;
            ans.ArtInstr = art_instr;
            ans.Zones = zones;
            // Deletes every row of DocketZones after the DTO is filled; the returned object does
            // not depend on that table.
            CleanDockZones();

            return ans;
        }

        /// <summary>
        /// Lays the zone names out in DocketZones as up to five columns of 15 rows, after seeding
        /// rows 1 to 15 through IntializeDockZones. Index i selects the column and j the row. For
        /// example, index 17 goes to zone2 at RowNum 3, and indices 60 and up all take the zone5
        /// branch.
        /// </summary>
        private void MakeDockZones(List<String> zones)
        {
            IntializeDockZones();

            SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = conn;

            conn.Open();

            string upd_str = "";
            int i = 0;

            while (i < zones.Count)
            {
                // The inner loop always runs 15 passes, so i can pass the last index. zones[i]
                // then throws ArgumentOutOfRangeException, which the empty catch swallows. With 20
                // zones, indices 20 to 29 write nothing and the outer loop ends with i at 30.
                for (int j = 0; j < 15; j++)
                {
                    if (i <= 14)
                    {
                        try
                        {
                            upd_str = "update DocketZones set zone1 = @zone where RowNum = " + (j + 1).ToString();

                            command.CommandText = upd_str;
                            // The parameter collection is reused across updates, so it is cleared
                            // before each new @zone value is added.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@zone", zones[i]);
                            command.ExecuteNonQuery();
                        }
                        catch { }
                    }
                    else if (i >= 15 && i <= 29)
                    {
                        try
                        {
                            upd_str = "update DocketZones set zone2 = @zone where RowNum = " + (j + 1).ToString();

                            command.CommandText = upd_str;
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@zone", zones[i]);
                            command.ExecuteNonQuery();
                        }
                        catch { }
                    }
                    else if (i >= 30 && i <= 44)
                    {
                        try
                        {
                            upd_str = "update DocketZones set zone3 = @zone where RowNum = " + (j + 1).ToString();

                            command.CommandText = upd_str;
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@zone", zones[i]);
                            command.ExecuteNonQuery();
                        }
                        catch { }
                    }
                    else if (i >= 45 && i <= 59)
                    {
                        try
                        {
                            upd_str = "update DocketZones set zone4 = @zone where RowNum = " + (j + 1).ToString();

                            command.CommandText = upd_str;
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@zone", zones[i]);
                            command.ExecuteNonQuery();
                        }
                        catch { }
                    }
                    else
                    {
                        try
                        {
                            upd_str = "update DocketZones set zone5 = @zone where RowNum = " + (j + 1).ToString();

                            command.CommandText = upd_str;
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@zone", zones[i]);
                            command.ExecuteNonQuery();
                        }
                        catch { }
                    }

                    i++;
                }
            }

            conn.Close();
        }

        /// <summary>
        /// Inserts rows 1 to 15 with all five zone columns null, so the updates in MakeDockZones
        /// have a row to match for each RowNum. There is no catch here, so a failed insert
        /// propagates to the caller.
        /// </summary>
        private void IntializeDockZones()
        {

            SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = conn;

            conn.Open();

            for (int i = 0;i<15;i++)
            {
                String ins_str = "INSERT INTO DocketZones (zone1, zone2, zone3, zone4, zone5, RowNum) VALUES (null, null, null,null,null, " + (i + 1).ToString() + ")";

                command.CommandText = ins_str;
                command.ExecuteNonQuery();
            }

            conn.Close();
        }

        /// <summary>
        /// Seeds PrintDockSizes with seven empty rows numbered 1 to 7, in the same way
        /// IntializeDockZones seeds DocketZones.
        /// </summary>
        private void InitDockSizes()
        {

            SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = conn;

            conn.Open();

            for (int i = 0; i < 7; i++)
            {
                String ins_str = "INSERT INTO PrintDockSizes (Descr, DDD, Descr1, DDD1, rownum) VALUES (null, null, null,null," + (i + 1).ToString() + ")";

                command.CommandText = ins_str;
                command.ExecuteNonQuery();
            }

            conn.Close();
        }

        /// <summary>
        /// Removes all DocketZones rows, whichever call created them. Any error from the delete is
        /// swallowed, so the caller carries on even if rows remain.
        /// </summary>
        private void CleanDockZones()
        {
            String del_str = "delete from DocketZones";

            SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
            command.Connection = conn;

            conn.Open();

            command.CommandText = del_str;

            try
            {
                command.ExecuteNonQuery();
            }
            catch { }

            conn.Close();
        }

        /// <summary>
        /// Collects distinct area ids, distinct zone labels and the summed quantities for one order
        /// across a comma-separated list of mailing ids. The labels come from the tag column, not
        /// the zone column.
        /// </summary>
        private void GetZonesData(int order_num, String mailing_ids, out List<int> zones_ids, out List<String> zones, out int zones_tot)
        {
            zones_ids = new List<int>();
            zones = new List<string>();
            zones_tot = 0;

            string strSql = @"select eoa.quantity, eoa.quantity_a, eoa.area_id, ea.code, ea.tag, ea.zone  from envelope_order_area eoa 
                 left join envelope_area ea on ea.id = eoa.area_id
                 where order_id = " + order_num.ToString() + " and mailing_id in(@mailingsstr)";

            // Keeps only entries that parse as integers before they are spliced into the statement
            // text in place of the placeholder. For example, "12, 7,x" becomes "12,7", and a null
            // argument is treated as empty.
            String safe_ids = String.Join(",", (mailing_ids ?? "").Split(',').Select(s => s.Trim()).Where(s => { int n; return int.TryParse(s, out n); }));

            // This is a plain text replacement, not a SQL parameter, which is why the list is
            // filtered to integers first.
            strSql = strSql.Replace("@mailingsstr", safe_ids);

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int id = Convert.ToInt32(dt.Rows[i]["area_id"].ToString());
                String zone = dt.Rows[i]["tag"].ToString();

                if (!zones_ids.Contains(id)) zones_ids.Add(id);
                // Labels are compared with the current culture and ignoring case, so "North" and
                // "NORTH" are kept once, and the first spelling seen is the one stored.
                if (!zones.Contains(zone, StringComparer.CurrentCultureIgnoreCase)) zones.Add(zone);

                int q1 = 0;
                try
                {
                    // A null quantity turns into "" through DBNull.ToString, and Convert.ToInt32
                    // throws on it, so the catch counts it as 0.
                    q1 = Convert.ToInt32(dt.Rows[i]["quantity"].ToString());
                }
                catch
                {
                    q1 = 0;
                }

                int q2 = 0;
                try
                {
                    q2 = Convert.ToInt32(dt.Rows[i]["quantity_a"].ToString());
                }
                catch
                {
                    q2 = 0;
                }

                // Every row adds to the total even when its area or label was already seen. For
                // example, rows (100, null) and (50, 25) give 175.
                zones_tot = zones_tot + (q1 + q2);
            }
        }

        /// <summary>
        /// Reads every EnvelopeDocket row for a docket, with each row's order flags and mailing
        /// code. It appends one code and one id per row, with no de-duplication, and sums the six
        /// quantity columns.
        /// </summary>
        private void GetMailingsData(int dock_num, out List<int> mailings_ids, out List<String> mailings, out int tot_solo, out int tot_po, out int tot_addr_mail, out int tot_media_dist, out int tot_mobo, out int tot_fulfillment)
        {
            mailings = new List<string>();
            mailings_ids = new List<int>();
            tot_po = 0;
            tot_solo = 0;
            tot_addr_mail = 0;
            tot_media_dist = 0;
            tot_mobo = 0;
            tot_fulfillment = 0;

            string strSql = @"select eo.order_num, eo.mailing_id, em.code, eo.print_only, eo.solo, eo.addressedmail, eo.mediadistribution, eo.MOBO, eo.Fulfillment from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID
left join envelope_mailing em on em.id = ed.DocketMailingID
where ed.DocketNumber = " + dock_num.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // DataRow lookups by column name fall back to a case-insensitive match, so "Code"
                // finds the selected em.code column.
                mailings.Add(dt.Rows[i]["Code"].ToString());
                // mailing_id comes from the left-joined order. A docket row with no matching order
                // gives "", and this unguarded conversion throws out of the method.
                mailings_ids.Add(Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString()));

                int tp = 0;
                int ts = 0;
                int ta = 0;
                int tm = 0;
                int tmb = 0;
                int tf = 0;

                try
                {
                    // Each quantity has its own guard, so one null or non-numeric column counts as
                    // 0 without dropping the row's other values.
                    tp = Convert.ToInt32(dt.Rows[i]["print_only"].ToString());
                }
                catch
                {
                    tp = 0;
                }

                try
                {
                    ts = Convert.ToInt32(dt.Rows[i]["solo"].ToString());
                }
                catch
                {
                    ts = 0;
                }

                try
                {
                    ta = Convert.ToInt32(dt.Rows[i]["addressedmail"].ToString());
                }
                catch
                {
                    ta = 0;
                }

                try
                {
                    tm = Convert.ToInt32(dt.Rows[i]["mediadistribution"].ToString());
                }
                catch
                {
                    tm = 0;
                }

                try
                {
                    tmb = Convert.ToInt32(dt.Rows[i]["MOBO"].ToString());
                }
                catch
                {
                    tmb = 0;
                }

                try
                {
                    tf = Convert.ToInt32(dt.Rows[i]["Fulfillment"].ToString());
                }
                catch
                {
                    tf = 0;
                }

                tot_solo = tot_solo + ts;
                tot_po = tot_po + tp;
                tot_addr_mail = tot_addr_mail + ta;
                tot_media_dist = tot_media_dist + tm;
                tot_mobo = tot_mobo + tmb;
                tot_fulfillment = tot_fulfillment + tf;
            }
        }

        /// <summary>
        /// Fills every out value from the first EnvelopeDocket row for the number. It then makes
        /// four follow-up queries: the order's header id, the customer and rep for that header,
        /// stock and size for the order and mailing, and the bindery name.
        /// </summary>
        private void GetSinglePrintDocketData(int docket_num, out String udocket_num, out String docket_name, out String cust_name, out String cust_categ, out String cust_email, out String rep, out String bindery_instr, out String stock, out String size, out int inventory, out Boolean is_inventory, out Boolean banner, out String instr, out String art_instr, out int order_num)
        {
            
            string strSql = "select * from EnvelopeDocket where DocketNumber = " + docket_num.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            order_num = Convert.ToInt32(dt.Rows[0]["DocketOrderID"].ToString());
            int mailing_id = Convert.ToInt32(dt.Rows[0]["DocketMailingID"].ToString());
            docket_name = dt.Rows[0]["Name"].ToString();
            udocket_num = dt.Rows[0]["PrevDockNum"].ToString();
            // A bit column converts to "True" or "False", and a null converts to "", so anything
            // other than "True" leaves the flag false.
            if (dt.Rows[0]["Banner"].ToString() == "True")
            {
                banner = true;
            }
            else
            {
                banner = false;
            }
            if (dt.Rows[0]["IsInventory"].ToString() == "True")
            {
                is_inventory = true;
            }
            else
            {
                is_inventory = false;
            }

            inventory = 0;
            try
            {
                inventory = Convert.ToInt32(dt.Rows[0]["Inventory"].ToString());
            }
            catch
            {
                inventory = 0;
            }

            instr = dt.Rows[0]["Instructions"].ToString();
            art_instr = dt.Rows[0]["ArtRecNotes"].ToString();

            // Order must be kept: the header id comes from order_num, and only then can the
            // customer row be found.
            int cust_id = GetHeaderByOrderNum(order_num);
            GetCustomData(cust_id, out cust_name, out cust_categ, out cust_email, out rep);
            GetOrderDataByOrderAndMailing(order_num, mailing_id, out stock, out size);
            int bindery_id = -1;
            try
            {
                // A null or missing bindery id falls back to -1, and GetBindery returns an empty
                // string when no row matches the id it is given.
                bindery_id = Convert.ToInt32(dt.Rows[0]["BinderyInstrID"].ToString());
            }
            catch
            {
                bindery_id = -1;
            }
            bindery_instr = GetBindery(bindery_id);
        }

        /// <summary>
        /// Reads customer name, email, category and the assigned user's short name for one sales
        /// header. The left joins mean a missing contact, user or category gives an empty string
        /// rather than a lost row. A header id with no row makes Rows[0] throw.
        /// </summary>
        private void GetCustomData(int header_id, out String cust_name, out String cust_categ, out String cust_email, out String rep)
        {
            string strSql = @"select cd.companyname as CompanyName, cd.email as CompanyEmail, c.Category as CustCateg, u.shortname as REP  from salesheader sh
                left join contactdetails cd on cd.id = sh.lead_id
                left join users u on u.id = sh.assignedto
                left join categories c on c.id = sh.category_id
                where sh.id = " + header_id.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            cust_name = dt.Rows[0]["CompanyName"].ToString();
            cust_categ = dt.Rows[0]["CustCateg"].ToString();
            cust_email = dt.Rows[0]["CompanyEmail"].ToString();
            rep = dt.Rows[0]["REP"].ToString();
        }

        /// <summary>
        /// Returns header_id from the first envelope_order row for the order number. Without an
        /// ORDER BY, if an order has several rows, which one comes first is not fixed, so they are
        /// expected to share the header.
        /// </summary>
        private int GetHeaderByOrderNum(int order_num)
        {
            string strSql = "select * from envelope_order where order_num = " + order_num.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0]["header_id"].ToString());
        }

        /// <summary>
        /// Reads size and a combined stock label for one order and mailing pair. IsNull turns a
        /// null stock size into '', so "Window" with no size reads "Window " with a trailing space,
        /// and "Window" with "9x12" reads "Window 9x12".
        /// </summary>
        private void GetOrderDataByOrderAndMailing(int order_id, int mailing_id, out String stock, out String size)
        {
            string strSql = @"select eo.size as Size, (es.description + ' ' + IsNull(es.size, '')) as Stock from envelope_order eo 
                              left join envelope_stock es on es.id = eo.stock_id
                              where eo.order_num = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            stock = dt.Rows[0]["Stock"].ToString();
            size = dt.Rows[0]["Size"].ToString();

        }

        /// <summary>
        /// Maps a bindery instruction id to its Name, returning an empty string when no row has
        /// that id.
        /// </summary>
        private String GetBindery(int bindery_id)
        {
            string strSql = "select * from envelope_bindery_instr where id = " + bindery_id.ToString();

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);



            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            if(dt.Rows.Count == 0)
            {
                return "";
            }

            return dt.Rows[0]["Name"].ToString();
        }

        /// <summary>
        /// Returns whatever rows DocketZones holds at the moment of the call, with no filter or
        /// ordering.
        /// </summary>
        public System.Data.DataTable GetDockZones()
        {
            string strSql = "select * from docketzones";

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Reports for each of the five zone columns whether any DocketZones row has a value in it,
        /// as "Y" or "N".
        /// </summary>
        public void GetZonesHiddenPars(out String z1, out String z2, out String z3, out String z4, out String z5)
        {
            z1 = GetHiddesPars("Zone1");
            z2 = GetHiddesPars("Zone2");
            z3 = GetHiddesPars("Zone3");
            z4 = GetHiddesPars("Zone4");
            z5 = GetHiddesPars("Zone5");
        }

        /// <summary>
        /// The column name is concatenated into the statement, so it must be a real DocketZones
        /// column; the only callers pass the fixed names Zone1 to Zone5.
        /// </summary>
        private String GetHiddesPars(String field)
        {
            string strSql = "select * from docketzones where " + field + " is not null";

            System.Data.DataTable dt = new System.Data.DataTable();


            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);

            SqlDataAdapter da;
            da = new System.Data.SqlClient.SqlDataAdapter(new System.Data.SqlClient.SqlCommand(strSql, conn));
            da.Fill(dt);

            // "N" means the column is null in every row, or the table is empty; a single non-null
            // row gives "Y".
            if(dt.Rows.Count == 0)
            {
                return "N";
            }

            return "Y";
        }
    }
}
