/*
 * Runs ADO.NET queries against a SQL Server database for envelope cover dockets, print orders,
 * print stock, release schedules and order summaries, and opens a separate connection from
 * m_conn_str in each method. The cover-docket search joins name matches from envelope_cover_docket
 * with header/docket pairs unpacked from envelope_cover_order, then queries the docket name and
 * company for each pair. The print-order report is built in two steps: MakePrintOrderPrintTable
 * empties EnvPrintOrderPrint and inserts one row per item with totals from
 * GetPrintOrderSummaryExt, and GetPrintOrderPrint reads those rows back, so it only shows data
 * after the build has run. For release schedules, MakeEnvReleaseSchedule inserts missing
 * mailing/campaign/panel rows, ResetEnvreleaseSchedule rewrites circulation from envelope_area
 * totals, and UpdateEnvSchedule1 and UpdateEnvSchedule write edited rows back through a
 * SqlCommandBuilder.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /*
            This function gets the cover docket name by passing the cover docket number.
        */
        public string GetCoverDockName(int dock_num)
        {
            // The docket number is an int, so it is concatenated straight into the query text; if
            // several rows match, only the first row's Name is used.
            string q = "select Name from envelope_cover_docket where DocketNum = " + dock_num.ToString() + "";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again, which is
            // why no explicit Open is called here or in the other read methods built this way.
            ad4.Fill(dt);
            string res = "";
            // No matching docket gives an empty string, so callers cannot tell an unknown docket
            // from a docket with a blank name.
            if (dt.Rows.Count > 0)
            {
                res = dt.Rows[0]["Name"].ToString();
            }
            return res;
        }

        /*
           This function gets the cover docket data search results by passing any search string.
       */
        public List<SearchResult> GetCoversDocketDataByDocketName(string name)
        {
            // l1 holds every docket whose name contains the search text. l2 holds every
            // header/docket pair from the whole order table; it is loaded once and then filtered
            // in memory for each docket.
            List<DocketSearch1> l1 = GetDocketsAllByName(name);
            List<DocketSearch2> l2 = GetAllDocketsInOrder();
            List<SearchResult> list = new List<SearchResult>();
            for (int i = 0; i < l1.Count; i++)
            {
                int dnum = l1[i].DockNum;
                // One docket can appear under several headers, so each match is handled as its own
                // header/docket pair.
                List<DocketSearch2> res = l2.Where(p => p.DockNum == dnum).ToList();
                if (res.Count > 0)
                {
                    for (int j = 0; j < res.Count; j++)
                    {
                        int header = res[j].Header;
                        int dock_num = res[j].DockNum;
                        // Each pair costs two more round trips: one for the docket name and one
                        // for the company rows of the header.
                        string dock_name = GetCoverDockName(dock_num);
                        DataTable dt = GetCompanyForCovers(header);
                        // A header missing from salesheader returns no rows here, so that pair
                        // produces no search result at all.
                        for (int k = 0; k < dt.Rows.Count; k++)
                        {
                            SearchResult sr = new SearchResult();
                            sr.Docket = dock_num + "";
                            sr.Header = header;
                            sr.Name = dock_name;
                            // A header with no matching contact still gives one row;
                            // DBNull.ToString() turns its null companyname into an empty string.
                            sr.Company = dt.Rows[k]["companyname"].ToString();
                            // Results are unique by Header plus Docket text, and only the first
                            // company row for a pair is kept. For example, header 12 with docket 5
                            // and two company rows gives one result carrying the first company.
                            // This check also absorbs a docket listed twice in the same order row.
                            SearchResult sr1 = list.Where(p => p.Header == header && p.Docket == dock_num.ToString()).FirstOrDefault();
                            if (sr1 == null)
                            {
                                list.Add(sr);
                            }
                        }
                    }
                }
            }
            // Results keep the order of l1 first and then the order of l2 within each docket.
            return list;
        }

        /*
            for the given header get company
        */
        private DataTable GetCompanyForCovers(int header)
        {
            // The left join starts from salesheader, so the header id alone decides whether a row
            // comes back.
            string q = "select cd.companyname from salesheader sh left join contactdetails cd on cd.id = sh.lead_id where sh.id = " + header + "";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
           This function gets all the cover docket numbers based on passing name.
       */
        private List<DocketSearch1> GetDocketsAllByName(string name)
        {
            List<DocketSearch1> list = new List<DocketSearch1>();
            // The search text is bound as a parameter and wrapped in % wildcards inside the SQL. A
            // null or empty name becomes '%%', which matches every non-null Name. Any % or _ typed
            // by the user also acts as a LIKE wildcard.
            string q = "Select * from envelope_cover_docket where name like('%' + @name + '%')";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            cmd4.Parameters.AddWithValue("@name", name ?? "");
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DocketSearch1 ds = new DocketSearch1();
                // The docket number goes from the column's text to an int; a null DocketNum
                // becomes "" and Convert.ToInt32 throws FormatException.
                ds.DockNum = Convert.ToInt32(dt.Rows[i]["DocketNum"].ToString());
                ds.Name = dt.Rows[i]["Name"].ToString();
                list.Add(ds);
            }
            return list;
        }

        /*
            This function gets all cover dockets with header.
        */
        private List<DocketSearch2> GetAllDocketsInOrder()
        {
            List<DocketSearch2> list = new List<DocketSearch2>();
            // The whole order table is read on every search, with no filter.
            string q = "select * from envelope_cover_order";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string cd = dt.Rows[i]["Docket"].ToString();
                int header = Convert.ToInt32(dt.Rows[i]["Header"].ToString());
                // Docket holds comma-separated docket numbers, and each one becomes a pair with
                // the row's Header. For example, Header 40 with Docket "3,7" gives (40,3) and
                // (40,7). Int32 parsing allows spaces around a number, so "3, 7" also works. An
                // empty Docket or a trailing comma produces an empty element and throws
                // FormatException.
                List<string> list1 = cd.Split(',').ToList();
                for (int j = 0; j < list1.Count; j++)
                {
                    DocketSearch2 ds = new DocketSearch2();
                    ds.Header = header;
                    ds.DockNum = Convert.ToInt32(list1[j]);
                    list.Add(ds);
                }
            }
            return list;
        }
        /*
            This function is used to get print stock details
        */
        public DataTable GetAllPrintStock()
        {
            // Rows are sorted by stock name.
            string q = "select * from PrintStock order by name";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
            This function is used to make print order print table from PO list contining PO summary and additional summary.
        */
        public void MakePrintOrderPrintTable(List<EnvPrintOrderViewData> poList)
        {
            // All existing rows are deleted first, so the table holds only this call's items.
            // Errors from the delete are swallowed, which means the inserts still run on top of
            // any old rows if the delete failed.
            CleanPrintOrderPrint();
            for (int i = 0; i < poList.Count; i++)
            {
                // Each item opens its own connection and runs three queries. No transaction covers
                // the delete and the inserts, so an exception on one item stops the loop and
                // leaves the rows inserted so far.
                FillPrintOrderPrintTablewithInSoQty(poList[i]);
            }
        }

        /*
            This function is used to get order contining PO summary and additional summary.
        */
        public DataTable GetPrintOrderPrint()
        {
            // This returns whatever the last MakePrintOrderPrintTable run left in the table,
            // ordered by DocketNum.
            string q = "select * from envprintorderprint order by DocketNum";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
            This function is used to get the campaigns and the quantities by kind of a docket's envelope orders.
        */
        public PrintOrderSummaryExt GetPrintOrderSummaryExt(string type, string docket_num, string mailing, int qty)
        {
            PrintOrderSummaryExt s = new PrintOrderSummaryExt();
            int docket = 0;
            // If docket_num does not parse, TryParse leaves docket at 0, and both the campaign
            // query and the totals query then run for docket 0.
            int.TryParse(docket_num, out docket);
            s.Campaign = GetCapmForEnvPrintOrderPrint(docket);
            // There is one row per envelope_order linked to the docket through envelopedocket by
            // order number and mailing id. InsertQty sums quantity plus quantity_a over that
            // order's area rows, with nulls treated as 0; an order with no area rows still gets
            // InsertQty 0 through the left join. The other columns are per-order values with nulls
            // treated as 0. Grouping by eo.id keeps orders separate, and the loop below adds them
            // together.
            string q = "select sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) as InsertQty, isnull(eo.solo,0) as SoloQty, isnull(eo.print_only,0) as POQty, isnull(eo.AddressedMail,0) as AddressQty, isnull(eo.MediaDistribution,0) as MediaQty, isnull(eo.MOBO,0) as MOBOQty, isnull(eo.Fulfillment,0) as FullfillmentQty from envelopedocket edo\r\ninner join envelope_order eo on eo.order_num = edo.DocketOrderID and eo.mailing_id = edo.DocketMailingID\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nwhere edo.DocketNumber = @docket group by eo.id, eo.solo, eo.print_only, eo.AddressedMail, eo.MediaDistribution, eo.MOBO, eo.Fulfillment";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            cmd4.Parameters.AddWithValue("@docket", docket);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // These are totals across all orders of the docket. For example, order A has areas
                // 100+20 and 50+0 with solo 300, and order B has no areas with print_only 500; the
                // result is InsertQty 170, SoloQty 300 and POQty 500. Only Campaign and these
                // seven quantities are set here; Folding, RepName, FoldSize, FlatSize and ArtNotes
                // keep whatever value the new object starts with.
                s.InsertQty += Convert.ToInt32(dt.Rows[i]["InsertQty"]);
                s.SoloQty += Convert.ToInt32(dt.Rows[i]["SoloQty"]);
                s.POQty += Convert.ToInt32(dt.Rows[i]["POQty"]);
                s.AddressQty += Convert.ToInt32(dt.Rows[i]["AddressQty"]);
                s.MediaQty += Convert.ToInt32(dt.Rows[i]["MediaQty"]);
                s.MOBOQty += Convert.ToInt32(dt.Rows[i]["MOBOQty"]);
                s.FullfillmentQty += Convert.ToInt32(dt.Rows[i]["FullfillmentQty"]);
            }
            return s;
        }

        /*
            This function is used to get campaigns for env print print order.
        */
        private string GetCapmForEnvPrintOrderPrint(int docket_num)
        {
            List<string> list = new List<string>();
            // The left joins keep a docket even when it has no area or campaign, in which case the
            // campaign comes back null. DISTINCT removes repeated docket/campaign pairs.
            string q = "select distinct edo.DocketNumber, ea.campaign from envelopedocket edo\r\nleft join envelope_order eo on eo.order_num = edo.DocketOrderID and eo.mailing_id = edo.DocketMailingID\r\nleft join envelope_order_area eoa on eoa.order_id = edo.DocketOrderID and eoa.mailing_id = edo.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nwhere edo.DocketNumber = " + docket_num + "";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string cp = dt.Rows[i]["campaign"].ToString();
                // Null campaigns become "" through ToString and are dropped here, along with
                // all-space values. The duplicate check compares untrimmed text, so " X" and "X"
                // would both be kept.
                if (cp.Trim() != string.Empty)
                {
                    if (!list.Contains(cp))
                    {
                        list.Add(cp);
                    }
                }
            }
            string res = "";
            // The campaigns are joined with commas and no spaces: ["A","B"] gives "A,B", and an
            // empty list gives "".
            for (int i = 0; i < list.Count; i++)
            {
                res += list[i];
                if (i < list.Count - 1)
                {
                    res += ",";
                }
            }
            return res;
        }

        /*
            This function is used to fill print order print table with PO printed and additional summary.
        */
        private void FillPrintOrderPrintTablewithInSoQty(EnvPrintOrderViewData item)
        {
            // This connection is used only for the final insert; the summary queries below run on
            // their own connections.
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            string client = item.Client;
            string mailing = item.FMailing;
            // Lifted multiplication: if either operand is a null nullable value, panels is null
            // and gets stored as DBNull. Otherwise, for example, 2 up times 4 panels gives 8.
            decimal? panels = item.NumUp * item.Panels;
            string umj = item.UserDocketNum;
            int qty = 0;
            try
            {
                // qty is only passed on to GetPrintOrderSummaryExt.
                qty = item.QtyPerDocketOrdered;
            }
            catch (Exception) { qty = 0; }
            // A second instance built from the same connection string runs the campaign and
            // quantity queries for this item's docket.
            SQLUtils su = new SQLUtils(m_conn_str);
            PrintOrderSummaryExt s = su.GetPrintOrderSummaryExt(item.Type, item.DocketNum, mailing, qty);
            string camp = s.Campaign;
            // QtyPerDocket and the seven summed quantities are put into the SQL text with
            // ToString. Every other value is bound as a parameter.
            string q = @"Insert into EnvPrintOrderPrint 
            (DocketNum, Client, Size, NumUp, Panels, QTY, Mailing, Camp, UserDocketNum, InsertQty, SoloQty, POQty, AddressQty, MediaQty, MOBOQty, FullfillmentQty, Folding, RepName, FoldSize, FlatSize, ArtNotes)
              Values (@DocketNum, @Client ,@Size ,@NumUp,@Panels," + item.QtyPerDocket.ToString() + " ,@Mailing,@Camp,@UserDocketNum," + s.InsertQty.ToString() + "," + s.SoloQty.ToString() + "," + s.POQty.ToString() + "," + s.AddressQty.ToString() + "," + s.MediaQty.ToString() + "," + s.MOBOQty.ToString() + "," + s.FullfillmentQty.ToString() + ",@Folding,@RepName,@FoldSize,@FlatSize,@ArtNotes)";
            cmd.CommandText = q;
            // NumUp, Panels and DocketNum are stored as DBNull when null, while the string columns
            // get "" instead of null.
            cmd.Parameters.AddWithValue("@NumUp", (object)item.NumUp ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Panels", (object)panels ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@DocketNum", (object)item.DocketNum ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Client", client ?? "");
            cmd.Parameters.AddWithValue("@Size", item.Size ?? "");
            cmd.Parameters.AddWithValue("@Mailing", mailing ?? "");
            cmd.Parameters.AddWithValue("@Camp", camp ?? "");
            cmd.Parameters.AddWithValue("@UserDocketNum", umj ?? "");
            cmd.Parameters.AddWithValue("@Folding", s.Folding ?? "");
            cmd.Parameters.AddWithValue("@RepName", s.RepName ?? "");
            cmd.Parameters.AddWithValue("@FoldSize", s.FoldSize ?? "");
            cmd.Parameters.AddWithValue("@FlatSize", s.FlatSize ?? "");
            cmd.Parameters.AddWithValue("@ArtNotes", s.ArtNotes ?? "");
            // An exception here goes up to MakePrintOrderPrintTable and ends its loop.
            cmd.ExecuteNonQuery();
            sqlConnection.Close();
        }

        /*
            This function is used to clean flyers required table.
        */
        private void CleanFlyersReq()
        {
            // Every row of FlyersRequiredTable is deleted. Any error from the delete is swallowed,
            // so a caller cannot tell whether the table was emptied.
            string q = "delete from FlyersRequiredTable";
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            cmd.CommandText = q;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }
            sqlConnection.Close();
        }
        /*
            This function is used to clean env print order print.
        */
        private void CleanPrintOrderPrint()
        {
            // Every row of EnvPrintOrderPrint is deleted, with errors swallowed the same way as
            // above. MakePrintOrderPrintTable relies on this before it inserts.
            string q = "delete from EnvPrintOrderPrint";
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            cmd.CommandText = q;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }
            sqlConnection.Close();
        }

        /*
          This function is used to get sheet count by print stock.
        */
        public DataTable GetSheetCountByPrintStock(int stock_id)
        {
            // Rows are sorted by isnew descending, so a caller that reads the first row gets the
            // one with the highest isnew value.
            string q = "select * from PrintStockSheetCount where stockid = " + stock_id + " order by isnew desc";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
          This function is used to get panels by docket.
        */
        public decimal? GetPanelsByDocket(int docket_num)
        {
            // A docket with stockid 15 takes its panel count from its own panel column; any other
            // docket takes it from the joined envelope_stock row. Both branches fall back to 0.0,
            // so a found docket gives 0 rather than null when no value is set.
            string q = "select case when ed.stockid = 15 then Isnull(ed.panel,0.0) else Isnull(es.panels,0.0) end as panels  from envelopedocket ed left join envelope_stock es on es.id = ed.StockID where ed.DocketNumber = " + docket_num + "";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            decimal? res = null;
            // A docket with no row gives null; when there are several rows, only the first is
            // read.
            if (dt.Rows.Count == 0) return res;
            string ds = dt.Rows[0]["panels"].ToString();
            if (ds.Trim() == string.Empty)
            {
                res = null;
            }
            else
            {
                // The text comes from ToString in the current culture and is parsed back with
                // Convert.ToDecimal in the same culture.
                res = Convert.ToDecimal(ds.Trim());
            }
            return res;
        }
        /// <summary>
        /// The GetCampaignsByDocket stored procedure is run, and the first column of the last row
        /// it returns is kept; no rows gives "". SqlDataReader.GetString throws if that value is
        /// DBNull or not a string.
        /// </summary>
        public string GetCampaignsByDocket(string docketNumber)
        {
            string camp = "";
            using (SqlConnection con = new SqlConnection(m_conn_str))
            {
                con.Open();

                // The using block disposes the connection, which also closes it, even if the
                // procedure throws.
                SqlCommand cmd = new SqlCommand("GetCampaignsByDocket", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@docketNumber", docketNumber));

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        camp = dr.GetString(0);
                    }
                }
            }
            return camp;
        }

        /// <summary>
        /// This overload takes a string and returns the stored procedure's raw text. The int
        /// overload above builds its query inline and returns a decimal? instead. Like
        /// GetCampaignsByDocket, only the last row's first column is kept.
        /// </summary>
        public string GetPanelsByDocket(string docketNumber)
        {
            string panels = "";
            using (SqlConnection con = new SqlConnection(m_conn_str))
            {
                con.Open();

                SqlCommand cmd = new SqlCommand("GetPanelsByDocket", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@docketNumber", docketNumber));

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        panels = dr.GetString(0);
                    }
                }
            }
            return panels;
        }

        /*
            This function is used to get env release schedules by year.
        */
        public DataTable GetCurrentEnvScheduleByYear(int year)
        {
            // Only active schedules for the year are returned, ordered by mailing code and then
            // campaign. The left joins keep schedules that have no mailing or stage row, leaving
            // code or display null. The key is returned as IDPK.
            string q = @"select ers.id as IDPK, ers.stage_ID, ers.year, ers.mailing_id, em.code, ers.campaign, ers.panel, erst.display, ers.circulation, ers.schedule_circ, ers.e_signoff_date, ers.i_signoff_date, ers.inserting_date, ers.mailing_date, ers.active, ers.IssueNum 
                                from envelope_release_schedule ers 
                                left join envelope_mailing em on em.id = ers.mailing_id
                                left join envelope_release_stage erst on erst.ID = ers.stage_ID
                                where  ers.active='Y' AND year = " + year + " order by em.code, ers.campaign";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
            This function is used to reset the env release schedule based on passed campaigns.
        */
        public void ResetEnvreleaseSchedule(List<string> camps, int year)
        {
            // For each campaign, the circulation total is computed and then written, which takes
            // two round trips per campaign. A campaign listed twice repeats the same work with the
            // same result.
            foreach (var camp in camps)
            {
                int circ = GetResetCirc(camp, year);
                UpdateEnvReleaseScheduleNewDefCirc(circ, camp, year);
            }
        }

        /*
          This function is used to update the env release schedule by circulation, campaign and year.
        */
        private void UpdateEnvReleaseScheduleNewDefCirc(int res_circ, string camp, int year)
        {
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            // Every schedule row for the campaign and year is updated, whatever its mailing, and
            // only circulation changes; schedule_circ is left as it was.
            string q = "Update envelope_release_schedule set circulation = " + res_circ.ToString() + " where campaign = @camp and year = " + year + "";
            cmd.CommandText = q;
            cmd.Parameters.AddWithValue("@camp", camp ?? "");
            cmd.ExecuteNonQuery();
            sqlConnection.Close();
        }

        /*
           This function is used to get circulation count by campaign and year.
        */
        private int GetResetCirc(string camp, int year)
        {
            // SUM skips rows where either column is null, because the addition yields null. For
            // example, rows (1000,200) and (500,NULL) give 1200. If no rows match, SUM returns
            // NULL, which reads as "" and results in 0.
            string q = "select sum(circulation + circulationAPT) as circ from envelope_area where Year = " + year + " and campaign = @camp and active = 'Y'";
            int res = 0;
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            cmd4.Parameters.AddWithValue("@camp", camp ?? "");
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                string ss = dt.Rows[0]["circ"].ToString();
                if (ss.Trim() == string.Empty)
                {
                    res = 0;
                }
                else
                {
                    res = Convert.ToInt32(ss.Trim());
                }
            }
            return res;
        }
        /*
            This function is used to make env release schedule.
        */
        public void MakeEnvReleaseSchedule(DataTable mailings, int year)
        {
            // If no active default stage exists, tag stays -99, and that value is written into
            // stage_id of every new row.
            int tag = GetDefaultTag();
            // The campaign/panel totals are read once and reused for every mailing.
            DataTable dt = GetCampaignsForReleaseSchedule(year);
            for (int i = 0; i < mailings.Rows.Count; i++)
            {
                int mailing_id = Convert.ToInt32(mailings.Rows[i]["ID"].ToString());
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    string camp = dt.Rows[j]["campaign"].ToString();
                    string panel = dt.Rows[j]["panel"].ToString();
                    int circ;
                    string cs = dt.Rows[j]["Circ"].ToString();
                    // An empty Circ means SUM returned NULL for that campaign/panel group, and it
                    // is treated as 0.
                    if (cs == string.Empty)
                    {
                        circ = 0;
                    }
                    else
                    {
                        circ = Convert.ToInt32(cs);
                    }
                    // Every mailing is paired with every campaign/panel group, and existing rows
                    // are left untouched, so calling this again only adds rows that are missing.
                    // For example, 3 mailings times 4 groups means 12 existence checks and at most
                    // 12 inserts.
                    if (!IsScheduleExists(mailing_id, camp, panel, year))
                    {
                        // This year check runs only after a missing row is found, and it returns
                        // from the whole method. For years below 2018 the lookups still run, but
                        // nothing is inserted.
                        if (year < 2018) return;
                        AddSchedule(year, mailing_id, camp, circ, tag, panel);
                    }
                }
            }
        }

        /*
           This function is used to get default tag.
       */
        private int GetDefaultTag()
        {
            int res = -99;
            string q = "select id from envelope_release_stage where active = 'Y' and IsDefault = 'Y'";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            if (dt.Rows.Count > 0)
            {
               // If more than one stage is marked default, the first row returned is used.
               return Convert.ToInt32(dt.Rows[0]["ID"].ToString());
            }
            return res;
        }

        /*
           This function is used to add schedule to env release schedules using mailing.
       */
        private void AddSchedule(int year, int mailing_id, string camp, int circ, int tag, string panel)
        {
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            // circ is stored as both circulation and schedule_circ, and new rows are always
            // active. The numeric values are concatenated into the SQL text, while campaign and
            // panel are bound as parameters.
            string q = "INSERT INTO envelope_release_schedule (mailing_id, year, campaign, circulation, stage_id, active, schedule_circ, panel) VALUES (" + mailing_id + ", " + year + ", @camp," + circ + "," + tag + ", 'Y', " + circ + ", @panel )";
            cmd.CommandText = q;
            cmd.Parameters.AddWithValue("@camp", camp ?? "");
            cmd.Parameters.AddWithValue("@panel", panel ?? "");
            cmd.ExecuteNonQuery();
            sqlConnection.Close();
        }

        /*
           This function is used to get campaigns for release schedule.
       */
        private DataTable GetCampaignsForReleaseSchedule(int year)
        {
            // There is one row per campaign/panel pair among the year's active areas. A group
            // whose rows all have a null in the addition gets a NULL Circ.
            string q = "select campaign, panel, sum(circulation + circulationAPT) as Circ from envelope_area where Year = " + year + " and active = 'Y' group by campaign, panel order by campaign";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
           This function is used to check schedule already existing using mailing id, campaign, panel and year.
       */
        private bool IsScheduleExists(int mailing_id, string camp, string panel, int year)
        {
            // COUNT(*) always returns exactly one row, so Rows[0] is present. A null panel from
            // envelope_area reads as "" in MakeEnvReleaseSchedule, and AddSchedule stores "" too,
            // so the check matches the rows it created itself.
            string q = "select count(*) as res from envelope_release_schedule where year = " + year + " and mailing_id = " + mailing_id + " and campaign = @camp and panel = @panel";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            cmd4.Parameters.AddWithValue("@camp", camp ?? "");
            cmd4.Parameters.AddWithValue("@panel", panel ?? "");
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            if (dt.Rows[0]["res"].ToString() == "0") return false; else return true;
        }

        /*
           This function is used to update env release schedules.
       */
        public void UpdateEnvSchedule1(EnvReleaseSchedule item)
        {
            // The single row with this ID is loaded into a DataSet so the adapter can write
            // changes back.
            string s = "select * from envelope_release_schedule where ID = " + item.ID + "";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlDataAdapter ap2 = new SqlDataAdapter(s, con4);
            DataSet ds2 = new DataSet();
            ap2.Fill(ds2, "envelope_release_schedule");
            // The builder attaches itself to the adapter and supplies the UPDATE that Update
            // needs. It needs a primary key or unique column in the selected table, and it must
            // exist before ap2.Update runs even though the variable is never read.
            SqlCommandBuilder bd2 = new SqlCommandBuilder(ap2);
            // An ID with no row means nothing is written.
            if (ds2.Tables["envelope_release_schedule"].Rows.Count > 0)
            {
                // Each nullable date is stored as DBNull when null and as its value otherwise.
                // This method also always overwrites stage_ID, but it does not touch active or
                // schedule_circ.
                if (item.E_SignOff == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["e_signoff_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["e_signoff_date"] = item.E_SignOff;
                }
                if (item.I_SignOff == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["i_signoff_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["i_signoff_date"] = item.I_SignOff;
                }

                if (item.InsetingDate == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["inserting_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["inserting_date"] = item.InsetingDate;
                }
                if (item.MailinggDate == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["mailing_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["mailing_date"] = item.MailinggDate;
                }
                ds2.Tables["envelope_release_schedule"].Rows[0]["stage_ID"] = item.StageID;
                if (item.IssueNum==null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["IssueNum"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[0]["IssueNum"] = item.IssueNum;
                }
                // Only the modified row is sent. By default the builder's WHERE clause compares
                // the originally read values, so a row changed by someone else since the Fill
                // raises DBConcurrencyException.
                ap2.Update(ds2, "envelope_release_schedule");
            }
        }       

        /*
          This function is used to update env release schedules.
      */
        public void UpdateEnvSchedule(List<EnvReleaseSchedule> list)
        {
            List<string> str_list = new List<string>();
            string id_list = "";
            // The IDs are joined with commas: [5,9] gives "5,9". An empty list produces "in ( )",
            // which SQL Server rejects, so Fill throws.
            for (int i = 0; i < list.Count; i++)
            {
                id_list += list[i].ID.ToString();
                if (i < list.Count - 1)
                {
                    id_list += ",";
                }
            }
            // Ordering by ID lets row i be matched with list[i] after the list is reordered below.
            string s = "select * from envelope_release_schedule where id in (" + id_list + " ) order by ID";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlDataAdapter ap2 = new SqlDataAdapter(s, con4);
            DataSet ds2 = new DataSet();
            ap2.Fill(ds2, "envelope_release_schedule");
            SqlCommandBuilder bd2 = new SqlCommandBuilder(ap2);
            // The list is rebuilt in table row order, taking the first input item with each
            // fetched ID. For example, input IDs [9,5] fetch rows 5 then 9, so the list becomes
            // [item5, item9]. IDs with no row drop out, and for a duplicate ID only its first item
            // is applied.
            list = ds2.Tables["envelope_release_schedule"].Rows.Cast<DataRow>().Select(r => list.First(p => p.ID.ToString() == r["ID"].ToString())).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                // A null Active throws NullReferenceException before any row is saved.
                ds2.Tables["envelope_release_schedule"].Rows[i]["active"] = list[i].Active.Trim();
                if (list[i].E_SignOff == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["e_signoff_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["e_signoff_date"] = list[i].E_SignOff;
                }
                if (list[i].I_SignOff == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["i_signoff_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["i_signoff_date"] = list[i].I_SignOff;
                }

                if (list[i].InsetingDate == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["inserting_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["inserting_date"] = list[i].InsetingDate;
                }
                if (list[i].MailinggDate == null)
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["mailing_date"] = DBNull.Value;
                }
                else
                {
                    ds2.Tables["envelope_release_schedule"].Rows[i]["mailing_date"] = list[i].MailinggDate;
                }
                // schedule_circ and active are written here, but unlike UpdateEnvSchedule1,
                // stage_ID is not changed.
                ds2.Tables["envelope_release_schedule"].Rows[i]["schedule_circ"] = list[i].ScheduleCirc;
                // The cast to object lets ?? choose between the value and DBNull.Value.
                ds2.Tables["envelope_release_schedule"].Rows[i]["IssueNum"] = (object)list[i].IssueNum ?? DBNull.Value;

            }
            // One Update call sends an UPDATE for every changed row, with the same concurrency
            // checks as the single-row version.
            ap2.Update(ds2, "envelope_release_schedule");
        }

        /*
         This function is used to get inserting sum.
        */
        public DataTable GetInsAreasEnvOrderSum(int order_num)
        {
            // Stat is 'Active' for a null or empty status, 'Cancel' for 'C' and 'Pending' for
            // anything else. ROH and ROA show 'X' when the runout flag equals 'True'. The
            // unqualified order_id is eoa.order_id, so there is one row per area of the order
            // across all its mailings, sorted by mailing code and then area code.
            string q = "select case when eo.status is null then 'Active' when eo.status = '' then 'Active' when eo.status = 'C' then 'Cancel' else 'Pending' end as Stat, em.code, ea.code as ACode, ea.name, eoa.quantity, eoa.quantity_a, case when eoa.runout_rep = 'True' then 'X' else '' end as ROH, case when eoa.runout_rep_a = 'True' then 'X' else '' end as ROA  from envelope_order_area eoa\r\nleft join envelope_mailing em on em.id = eoa.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_order eo on eo.order_num = eoa.order_id and eo.mailing_id = eoa.mailing_id\r\nwhere order_id = " + order_num.ToString() + " order by em.code, ACode";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }

        /*
         This function is used to get finance partial order summary.
        */
        public DataTable GetFinPartEnvOrderSum(int order_num)
        {
            // There is one row per mailing of the order. ZonesST is rate times the summed area
            // quantities, POST is print_only times rate_po, SoloST is rate_solo times solo, and
            // MailingST is their sum. For example, rate 0.10 with areas 1000+200 and 500+0 gives
            // ZonesST 170; print_only 300 at 0.05 gives 15; solo 0 gives 0; so MailingST is 185. A
            // mailing with no area rows sums to NULL, which makes both ZonesST and MailingST NULL.
            string q = "select  em.code,\r\neo.rate, eo.rate_po, eo.rate_solo, (eo.rate * (sum(eoa.quantity + eoa.quantity_a))) as ZonesST, (eo.print_only * eo.rate_po) as POST, (eo.rate_solo * eo.solo) as SoloST, eo.hst, eo.shipping, eo.status, eo.reason,\r\n\r\n((eo.rate * (sum(eoa.quantity + eoa.quantity_a))) + (eo.print_only * eo.rate_po) + (eo.rate_solo * eo.solo)) as MailingST\r\n \r\nfrom envelope_order eo\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n\r\n\r\nwhere eo.order_num = "+ order_num.ToString() + " group by em.code, eo.rate, eo.rate_po, eo.rate_solo, eo.print_only, eo.solo, eo.hst, eo.shipping, eo.status, eo.reason";
            DataTable dt = new DataTable();
            SqlConnection con4 = new SqlConnection(m_conn_str);
            SqlCommand cmd4 = new SqlCommand(q, con4);
            SqlDataAdapter ad4 = new SqlDataAdapter(cmd4);
            ad4.Fill(dt);
            return dt;
        }        
    }
}
