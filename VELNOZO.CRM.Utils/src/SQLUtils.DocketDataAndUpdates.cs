/*
 * Reads and writes envelope docket data in SQL Server through ADO.NET. GetDocketData loads one
 * docket's row, joined to its mailing code, into a DocksDTO, and GetStatusDocks loads the docket's
 * newest status row. UpdateDocketsNew writes a DocksDTO back through a SqlCommandBuilder-generated
 * update, and for each row it first cancels or restores the matching envelope_order record via
 * AutoUpdMailings. UpdateExtSoloReqDate applies a batch of solo request date changes: "Def."
 * entries go to EnvelopeDocket and "Ext." entries go to ExtSoloReqDates as updates, inserts or
 * deletes, all through one reused command and two shared helpers. CheckUserDocketDupl tests
 * whether another docket already uses a previous-docket value, and UpdatePpr inserts or updates a
 * meetings_ppr row using querySql and executeSql from the rest of the class.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns null when no row matches; otherwise maps the first row. Blank nullable columns
        /// become null, and guarded conversions fall back to defaults. StockID and DateCreated are
        /// converted without a guard, so a NULL there throws out of the method.
        /// </summary>
        public DocksDTO GetDocketData(int docket_num)
        {
            DocksDTO ddto = new DocksDTO();
            // The implicit join keeps only dockets whose DocketMailingID matches an
            // envelope_mailing id, so a docket without such a mailing row reads as not found.
            string comm_str = "select  EnvelopeDocket.*,envelope_mailing.code from EnvelopeDocket,envelope_mailing where envelope_mailing.id=EnvelopeDocket.DocketMailingID and DocketNumber = " + docket_num.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards,
            // so no explicit Open is needed here.
            SqlDataAdapter adapt = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapt.Fill(dt);
            if (dt.Rows.Count == 0)
                return null;
            // DBNull.ToString() yields an empty string, so the trim check maps both SQL NULL and
            // blank text to null; any other non-numeric text throws in Convert.ToInt32.
            string d = dt.Rows[0]["folding_id"].ToString();
            if (d.Trim() == string.Empty)
                ddto.folding_id = null;
            else ddto.folding_id = Convert.ToInt32(d.Trim());

            d = dt.Rows[0]["perf_id"].ToString();
            if (d.Trim() == string.Empty)
                ddto.perf_id = null;
            else ddto.perf_id = Convert.ToInt32(d.Trim());

            d = dt.Rows[0]["perf_num"].ToString();
            if (d.Trim() == string.Empty)
                ddto.perf_num = null;
            else ddto.perf_num = Convert.ToInt32(d.Trim());

            d = dt.Rows[0]["scoring_id"].ToString();
            if (d.Trim() == string.Empty)
                ddto.scoring_id = null;
            else ddto.scoring_id = Convert.ToInt32(d.Trim());

            d = dt.Rows[0]["scoring_num"].ToString();
            if (d.Trim() == string.Empty)
                ddto.scoring_num = null;
            else ddto.scoring_num = Convert.ToInt32(d.Trim());

            // These two are copied as text, so a NULL arrives as an empty string.
            string pt = dt.Rows[0]["PerfTimes"].ToString();
            string st = dt.Rows[0]["ScorefTimes"].ToString();
            ddto.PerfTimes = pt;
            ddto.ScorefTimes = st;

            // A non-blank UpdatedSoloReqDate takes precedence over SoloReqDate. For example, with
            // SoloReqDate set and UpdatedSoloReqDate NULL the original date is used; with both
            // set, the updated one is used.
            string ssr = dt.Rows[0]["SoloReqDate"].ToString();
            string ussr = dt.Rows[0]["UpdatedSoloReqDate"].ToString();
            if (ussr.Trim() == string.Empty)
            {
                if (ssr.Trim() == string.Empty)
                    ddto.SoloReqDate = null;
                else
                    ddto.SoloReqDate = Convert.ToDateTime(ssr.Trim());
            }
            else
            {
                ddto.SoloReqDate = Convert.ToDateTime(ussr.Trim());
            }
                 
            ddto.name = dt.Rows[0]["Name"].ToString();
            // Convert.ToDateTime throws on the empty string produced by NULL, so the catch turns
            // both NULL and unparsable text into a null Date.
            try
            {
                ddto.Date = Convert.ToDateTime(dt.Rows[0]["date"].ToString());
            }
            catch
            {
                ddto.Date = null;
            }
            try
            {
                ddto.po_ready = Convert.ToDateTime(dt.Rows[0]["PO_Ready"].ToString());
            }
            catch
            {
                ddto.po_ready = null;
            }
            // A bit column's text is "True" or "False", and NULL gives "", so Banner is true only
            // for "True".
            if (dt.Rows[0]["Banner"].ToString() != "True")
                ddto.Banner = false;
            else
                ddto.Banner = true;
            // BannerINT keeps the three-state value: 2 for NULL, 1 for true, 0 for false.
            // UpdateDocketsNew maps it back to NULL, true or false when saving.
            string _banner = dt.Rows[0]["Banner"].ToString();
            if (_banner.Trim() == string.Empty)
                ddto.BannerINT = 2;
            else if (_banner.Trim() == "True")
                ddto.BannerINT = 1;
            else
                ddto.BannerINT = 0;
            // A NULL or non-integer BannerEnum falls back to 3, the same value UpdateDocketsNew
            // writes if assignment fails.
            try
            {
                ddto.BannerEnum = int.Parse(dt.Rows[0]["BannerEnum"].ToString());
            }
            catch (Exception)
            {
                ddto.BannerEnum = 3;
            }
            // The test is inverted compared with Banner: only the literal "False" gives false, so
            // a NULL NonActive makes the docket non-active.
            if (dt.Rows[0]["NonActive"].ToString() == "False")
                ddto.non_active = false;
            else
                ddto.non_active = true;

            // -1 marks a missing or unparsable Quantity.
            try
            {
                ddto.docket_qty = Convert.ToInt32(dt.Rows[0]["Quantity"].ToString());
            }
            catch
            {
                ddto.docket_qty = -1;
            }
            ddto.instruction = dt.Rows[0]["Instructions"].ToString();
            // Unlike its neighbours, this conversion has no guard: a NULL or non-numeric StockID
            // raises FormatException to the caller.
            ddto.stock_id = Convert.ToInt32(dt.Rows[0]["StockID"].ToString());
            ddto.email = dt.Rows[0]["EMail"].ToString();
            ddto.Size = dt.Rows[0]["Size"].ToString();
            ddto.ArtRecNotes = dt.Rows[0]["ArtRecNotes"].ToString();
            ddto.AcctNotes = dt.Rows[0]["AcctNotes"].ToString();
            string fn = dt.Rows[0]["filename"].ToString();
            ddto.FileName = fn;
            try
            {
                ddto.ReceivedON = Convert.ToDateTime(dt.Rows[0]["RecOn"].ToString());
            }
            catch
            {
                ddto.ReceivedON = null;
            }
            ddto.ArtSentNotes = dt.Rows[0]["ArtSentNotes"].ToString();
            try
            {
                ddto.SentON = Convert.ToDateTime(dt.Rows[0]["SentOn"].ToString());
            }
            catch
            {
                ddto.SentON = null;
            }

            ddto.Sheets = dt.Rows[0]["Sheets"].ToString();
            // code comes from the joined envelope_mailing row, not from EnvelopeDocket itself.
            ddto.Mmailing = dt.Rows[0]["code"].ToString();
            ddto.Location = dt.Rows[0]["Location"].ToString();

            ddto.prev_docket_num = dt.Rows[0]["PrevDockNum"].ToString();
            // -1 stands for a NULL or non-integer BinderyInstrID.
            int bin = -1;
            try
            {
                bin = Convert.ToInt32(dt.Rows[0]["BinderyInstrID"].ToString());
            }
            catch
            {
                bin = -1;
            }
            ddto.BinID = bin;
            // Inventory falls back to 0 when it is NULL or unparsable.
            int qty = 0;
            try
            {
                qty = Convert.ToInt32(dt.Rows[0]["Inventory"].ToString().Trim());
            }
            catch
            {
                qty = 0;
            }
            ddto.Inventory = qty;
            if (dt.Rows[0]["IsInventory"].ToString() == "True")
                ddto.IsInventory = true;
            else
                ddto.IsInventory = false;

            // The same blank-to-null date pattern is applied to InductionDate, ShipDate and
            // DeliveryDate, reusing st_date.
            string st_date = string.Empty;
            st_date = dt.Rows[0]["InductionDate"].ToString();
            if (st_date.Trim() == string.Empty)
                ddto.induction_date = null;
            else
                ddto.induction_date = Convert.ToDateTime(st_date.Trim());

            st_date = dt.Rows[0]["ShipDate"].ToString();
            if (st_date.Trim() == string.Empty)
                ddto.ship_date = null;
            else
                ddto.ship_date = Convert.ToDateTime(st_date.Trim());

            st_date = dt.Rows[0]["DeliveryDate"].ToString();
            if (st_date.Trim() == string.Empty)
                ddto.delivery_date = null;
            else
                ddto.delivery_date = Convert.ToDateTime(st_date.Trim());

            ddto.dom_no = dt.Rows[0]["DomNo"].ToString();
            // Weight is parsed from its text form, so any failure, including NULL, leaves 0.
            decimal w = 0;
            try
            {
                w = Convert.ToDecimal(dt.Rows[0]["Weight"].ToString().Trim());
            }
            catch
            {
                w = 0;
            }
            ddto.Weight = w;

            decimal p = 0;
            try
            {
                // The unboxing cast succeeds only when the stored value is exactly a decimal;
                // DBNull or another numeric type throws InvalidCastException, and Panel becomes 0.
                p = (decimal)dt.Rows[0]["panel"];
            }
            catch
            {
                p = 0;
            }
            ddto.Panel = p;
            // The unboxing cast throws when DateCreated is NULL.
            ddto.date_created = (DateTime)dt.Rows[0]["DateCreated"];            

            ddto.CustomQuote = dt.Rows[0]["CustomQuote"].ToString();

            // Convert.ToBoolean accepts the "True"/"False" text of a bit column,
            // case-insensitively.
            string ned = dt.Rows[0]["NoExpiryDate"].ToString();
            if (ned.Trim() == string.Empty)
                ddto.NoExpiryDate = null;
            else
                ddto.NoExpiryDate = Convert.ToBoolean(ned);

            string ned_date = string.Empty;
            ned_date = dt.Rows[0]["ExpiryDate"].ToString();
            if (ned_date.Trim() == string.Empty)
                ddto.ExpiryDate = null;
            else
                ddto.ExpiryDate = Convert.ToDateTime(ned_date);
            
            return ddto;
        }

        /// <summary>
        /// Returns true when no docket other than dock_num has PrevDockNum equal to dock_num_u, so
        /// true means the value is free. The Latin1_General_CS_AS collation makes the comparison
        /// case-sensitive, so "ab12" and "AB12" count as different. A null dock_num_u is compared
        /// as an empty string.
        /// </summary>
        public bool CheckUserDocketDupl(int dock_num,string dock_num_u)
        {            
            string comm_str = "select count(*) as result from envelopedocket where DocketNumber <> " + dock_num.ToString() + "and PrevDockNum = @prev_dock_num COLLATE Latin1_General_CS_AS";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(comm_str, conn);
            cmd.Parameters.AddWithValue("@prev_dock_num", dock_num_u ?? string.Empty);
            SqlDataAdapter adapt = new SqlDataAdapter(cmd);
            adapt.Fill(dt);
            // count(*) always returns exactly one row, so Rows[0] exists.
            if (dt.Rows[0]["result"].ToString() == "0")
                return true;
            return false;
        }

        /// <summary>
        /// Works in two passes, each on its own connection. First, "Def." entries update the docket
        /// row in EnvelopeDocket; then "Ext." entries change ExtSoloReqDates. Entries whose type is
        /// neither value are ignored. One SqlCommand is reused for every statement in a pass.
        /// </summary>
        public void UpdateExtSoloReqDate(List<DocketExtensionsSoloReqDates> l)
        {
            string comm_str = "";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // ExecuteNonQuery, unlike DataAdapter.Fill, needs an already open connection.
            conn.Open();

            // Def. entries write updatedsoloreqdate and leave SoloReqDate untouched, so
            // GetDocketData afterwards reports the updated date.
            List<DocketExtensionsSoloReqDates> l1 = l.Where(p => p.type == "Def.").ToList();
            for (int i = 0; i < l1.Count; i++)
            {
                // SoloQty, docket_num and mailing_id are concatenated into the text. The dates,
                // flags and area id are bound as parameters by UpdateDefaultSoloReqDate.
                comm_str = "Update envelopedocket set updatedsoloreqdate = @dateparam, SoloEarlyDate = @earlyDate, ASAP = @asap, PT = @pt, SoloCampArea_id = @SoloCampArea_id, SoloQTY = " + l1[i].SoloQty.ToString() + " where docketnumber = " + l1[i].docket_num.ToString() + " and DocketmailingID = " + l1[i].mailing_id.ToString();
                UpdateDefaultSoloReqDate(comm_str, cmd, l1[i].ExtDate, l1[i].ExtEarlyDate, l1[i].ASAP, l1[i].PT,l1[i].SoloCampArea_id, 0, 0, false);
                // Clearing is needed because AddWithValue on the reused command would otherwise
                // add a second set of the same parameter names on the next iteration.
                cmd.Parameters.Clear();
            }
            conn.Close();
            List<DocketExtensionsSoloReqDates> l2 = l.Where(p => p.type == "Ext.").ToList();
            List<int> selectedIDs = new List<int>();
            int current_ID = 0;
            if (l2.Count > 0)
            {
                conn = new SqlConnection(m_conn_str);
                cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();
                // Walks the Ext. entries from last to first and uses selectedIDs so that only the
                // first occurrence met per ID is applied, meaning the last entry in the list wins.
                // For example, with [ID 7 "E", ID 7 "D"] only the delete runs.
                for (int i = l2.Count-1; i >= 0; i--)
                {
                    string id1 = l2[i].ID.ToString();
                    // TryParse leaves current_ID at 0 when the ID text does not parse.
                    Int32.TryParse(id1, out current_ID);
                    if (!selectedIDs.Contains(current_ID))
                    {
                        selectedIDs.Add(current_ID);
                        string act = l2[i].oper;                                                
                        // An edit on a negative ID is treated as an add, so that entry is inserted
                        // rather than updated.
                        if (act == "E" && current_ID < 0)
                            act = "A";
                        if (act == "E")
                        {
                            comm_str = "Update ExtSoloReqDates set updated_solo_req_date = @dateparam, solo_early_date = @earlyDate, ASAP = @asap, PT = @pt, SoloCampArea_id = @SoloCampArea_id, SoloQty = " + l2[i].SoloQty.ToString() + " where docket_num = " + l2[i].docket_num.ToString() + " and mailing_id = " + l2[i].mailing_id.ToString() + " and id = " + id1;
                            UpdateDefaultSoloReqDate(comm_str, cmd, l2[i].ExtDate, l2[i].ExtEarlyDate, l2[i].ASAP, l2[i].PT, l2[i].SoloCampArea_id, 0, 0, false);
                            cmd.Parameters.Clear();
                        }
                        else if (act == "A")
                        {
                            // The insert fills solo_req_date rather than updated_solo_req_date,
                            // and it binds mailing_id and docket_num through @mailingparam and
                            // @docketparam, which is why is_ins is true here.
                            comm_str = "Insert Into ExtSoloReqDates (solo_req_date, solo_early_date , ASAP , PT, SoloCampArea_id, mailing_id, docket_num, SoloQty) values(@dateparam, @earlyDate, @asap, @pt, @SoloCampArea_id, @mailingparam, @docketparam, " + l2[i].SoloQty.ToString() + " )";
                            UpdateDefaultSoloReqDate(comm_str, cmd, l2[i].ExtDate, l2[i].ExtEarlyDate, l2[i].ASAP, l2[i].PT, l2[i].SoloCampArea_id, l2[i].docket_num, l2[i].mailing_id, true);
                            cmd.Parameters.Clear();
                        }
                        else
                        if (act == "D" && current_ID > 0)
                        {
                            comm_str = "delete from ExtSoloReqDates where id = " + id1;
                            DelDefaultSoloReqDate(comm_str, cmd);
                        }
                    }
                }
                conn.Close();
            }
        }

        /// <summary>
        /// Runs the given statement on the caller's command, whose connection the caller has
        /// already opened.
        /// </summary>
        private void DelDefaultSoloReqDate(string comm_str, SqlCommand cmd)
        {
            cmd.CommandText = comm_str;            
            cmd.ExecuteNonQuery();
        }

        private void UpdateDefaultSoloReqDate(string comm_str, SqlCommand cmd, DateTime? new_date, DateTime? earlyDate, bool asap, bool pt, int SoloCampArea_id, int dock_num, int mailing_id, bool is_ins)
        {                        
            cmd.CommandText = comm_str;
            cmd.Parameters.AddWithValue("@dateparam", new_date);
            // DBNull.Value is what ADO.NET sends as SQL NULL, so a missing early date is stored as
            // NULL.
            if(!earlyDate.HasValue)
                cmd.Parameters.AddWithValue("@earlyDate", DBNull.Value);
            else
                cmd.Parameters.AddWithValue("@earlyDate", earlyDate);
            cmd.Parameters.AddWithValue("@asap", asap);
            cmd.Parameters.AddWithValue("@pt", pt);
            cmd.Parameters.AddWithValue("@SoloCampArea_id", SoloCampArea_id);
            if (is_ins)
            {
                cmd.Parameters.AddWithValue("@mailingparam", mailing_id);
                cmd.Parameters.AddWithValue("@docketparam", dock_num);
            }            
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Looks up meetings_ppr by meeting_id and inserts a row when none exists, otherwise
        /// updates it. Each nullable decimal is written only when it has a value, so a null leaves
        /// the existing column unchanged on update and is omitted from the insert.
        /// customerCloseSale maps to customer_close_price.
        /// </summary>
        public void UpdatePpr(int m_meetingid,
        bool sold, bool follow_up, string mainInterest,
            decimal? customerAverageSale,
            decimal? customerCloseSale,
            decimal? customerLeadsRequestQuote,
            decimal? quotePrice,
            int resultId)
        {
            string sql = "select * from meetings_ppr where meeting_id=" + m_meetingid;

            var dr = querySql(sql);
            // The booleans are rendered as 1 or 0 literals for the SQL text.
            var sold_r = sold == true ? "1" : "0";
            var follow_up_r = follow_up == true ? "1" : "0";
            // Single quotes are doubled so the text stays inside its SQL string literal; for
            // example, it's becomes it''s.
            string safeInterest = (mainInterest ?? string.Empty).Replace("'", "''");
            if (dr == null || dr.Count == 0)
            {
                // The column list and the values list use the same HasValue checks in the same
                // order, which keeps them aligned. For example, with only quotePrice set:
                // (meeting_id,result_id,sold,follow_up,main_interest,quote_price)
                // values(5,2,1,0,'x',12.5).
                sql = "insert into meetings_ppr(meeting_id,result_id,sold,follow_up,main_interest";
                if (customerAverageSale.HasValue)
                    sql += ",customer_average_sale";
                if (customerCloseSale.HasValue)
                    sql += ",customer_close_price";
                if (customerLeadsRequestQuote.HasValue)
                    sql += ",customer_leads_request_quote";
                if (quotePrice.HasValue)
                    sql += ",quote_price";

                sql += ") values(";

                sql += m_meetingid + ",";
                sql += resultId + ",";
                sql += sold_r + ",";
                sql += follow_up_r + ",";
                sql += "'" + safeInterest + "'";

                if (customerAverageSale.HasValue)
                    sql += "," + customerAverageSale;
                if (customerCloseSale.HasValue)
                    sql += "," + customerCloseSale;
                if (customerLeadsRequestQuote.HasValue)
                    sql += "," + customerLeadsRequestQuote;
                if (quotePrice.HasValue)
                    sql += "," + quotePrice;

                sql += ")";
            }
            else
            {
                // The update always rewrites result, sold, follow_up and main_interest; the
                // decimals are appended only when set.
                sql = "update meetings_ppr set result_id=" + resultId + ",sold=" + sold_r + ",follow_up=" + follow_up_r + ",main_interest='" + safeInterest + "'";

                if (customerAverageSale.HasValue)
                    sql += ",customer_average_sale=" + customerAverageSale;
                if (customerCloseSale.HasValue)
                    sql += ",customer_close_price=" + customerCloseSale;
                if (customerLeadsRequestQuote.HasValue)
                    sql += ",customer_leads_request_quote=" + customerLeadsRequestQuote;
                if (quotePrice.HasValue)
                    sql += ",quote_price=" + quotePrice;

                sql += " where meeting_id = " + m_meetingid;
            }

            this.executeSql(sql);
        }

        /// <summary>
        /// Reads every status row for the docket ordered by ID and uses only the last one, so the
        /// highest ID decides the flags. Returns null when there are no status rows. Each flag is
        /// true only for "True", so NULL reads as false. Only the status flags are filled in; the
        /// other DocksDTO members keep their defaults.
        /// </summary>
        public DocksDTO GetStatusDocks(int docket_num)
        {
            DocksDTO ddto = new DocksDTO();
            string comm_str = "select  * from EnvelopeDocketStatus where DocketID = " + docket_num.ToString() + " order by ID";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapt = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapt.Fill(dt);
            if (dt.Rows.Count == 0)
                return null;

            // Index of the last row; for example, 3 rows give index 2.
            int cnt = dt.Rows.Count - 1;
            if (dt.Rows[cnt]["CreativeReceived"].ToString() != "True")
                ddto.CreativeReceived = false;
            else
                ddto.CreativeReceived = true;

            if (dt.Rows[cnt]["CreativeCompleted"].ToString() != "True")
                ddto.CreativeCompleted = false;
            else
                ddto.CreativeCompleted = true;

            if (dt.Rows[cnt]["OnProof"].ToString() != "True")
                ddto.OnProof = false;
            else
                ddto.OnProof = true;

            if (dt.Rows[cnt]["Approved"].ToString() != "True")
                ddto.Approved = false;
            else
                ddto.Approved = true;

            if (dt.Rows[cnt]["Printing"].ToString() != "True")
                ddto.Printing = false;
            else
                ddto.Printing = true;

            if (dt.Rows[cnt]["Bindery"].ToString() != "True")
                ddto.Bindery = false;
            else
                ddto.Bindery = true;

            if (dt.Rows[cnt]["CreativeRevision"].ToString() != "True")
                ddto.CreativeRevision = false;
            else
                ddto.CreativeRevision = true;

            if (dt.Rows[cnt]["SToPrint"].ToString() != "True")
                ddto.SToPrint = false;
            else
                ddto.SToPrint = true;

            if (dt.Rows[cnt]["ApprToPrint"].ToString() != "True")
                ddto.ApprToPrint = false;
            else
                ddto.ApprToPrint = true;

            if (dt.Rows[cnt]["Mailed"].ToString() != "True")
                ddto.Mailed = false;
            else
                ddto.Mailed = true;

            if (dt.Rows[cnt]["DelVer"].ToString() != "True")
                ddto.DelVer = false;
            else
                ddto.DelVer = true;

            return ddto;
        }

        /// <summary>
        /// When b is false, the order's mailing is marked 'C' with a cancellation reason. When b is
        /// true, status and reason are cleared unless GetStatus reports "P". In that case sql stays
        /// empty and the final check skips execution.
        /// </summary>
        private void AutoUpdMailings(int order, int mailing, bool b)
        {
            string sql = "";
            if (b == false)
                sql = "Update envelope_order set status = 'C', Reason = 'Docket Cancelled' where order_num = " + order.ToString() + " and mailing_id = " + mailing.ToString();
            else
            {
                if (this.GetStatus(order, mailing) != "P")
                    sql = "Update envelope_order set status = '', Reason = '' where order_num = " + order.ToString() + " and mailing_id = " + mailing.ToString();
            }
            if (sql != "")
                this.executeSql(sql);
        }

        /// <summary>
        /// Loads the matching docket rows into a DataSet, overwrites their columns from ddto, and
        /// saves them through the UPDATE that SqlCommandBuilder derives from the select. The
        /// builder needs the select to stay a single-table query that returns the key column.
        /// AutoUpdMailings runs per row before adapter.Update, so envelope_order changes are
        /// written even if the docket update later fails.
        /// </summary>
        public void UpdateDocketsNew(int dock_id, DocksDTO ddto, bool is_solo)
        {
            string sql = "select * from EnvelopeDocket where DocketNumber = " + dock_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            DataSet ds = new DataSet();
            adapter.Fill(ds, "EnvelopeDocket");
            // The builder attaches to the adapter and supplies its update command when
            // adapter.Update runs.
            SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(adapter);

            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DataRow row = ds.Tables[0].Rows[i];

                row["Name"] = ddto.name;

                // Each unset nullable value is written as DBNull.Value so the column becomes SQL
                // NULL.
                if (!ddto.Date.HasValue)
                    row["Date"] = DBNull.Value;
                else
                    row["Date"] = ddto.Date;

                if (!ddto.po_ready.HasValue)
                    row["PO_Ready"] = DBNull.Value;
                else
                    row["PO_Ready"] = ddto.po_ready;

                row["Weight"] = ddto.Weight;
                row["panel"] = ddto.Panel;

                row["DocketNum"] = ddto.docket_num;
                row["PrevDockNum"] = ddto.prev_docket_num;
                row["StockID"] = ddto.stock_id;
                row["Instructions"] = ddto.instruction;
                row["Email"] = ddto.email;
                row["Size"] = ddto.Size;

                if (!ddto.art_sign_off.HasValue)
                    row["ArtSignOff"] = DBNull.Value;
                else
                    row["ArtSignOff"] = ddto.art_sign_off;

                if (!ddto.art_output.HasValue)
                    row["ArtOutput"] = DBNull.Value;
                else
                    row["ArtOutput"] = ddto.art_output;

                if (!ddto.art_final.HasValue)
                    row["ArtFinal"] = DBNull.Value;
                else
                    row["ArtFinal"] = ddto.art_final;

                row["ArtRecNotes"] = ddto.ArtRecNotes;
                row["AcctNotes"] = ddto.AcctNotes;
                row["CustomQuote"] = ddto.CustomQuote;

                if (!ddto.ReceivedON.HasValue)
                    row["RecON"] = DBNull.Value;
                else
                    row["RecOn"] = ddto.ReceivedON;

                row["ArtSentNotes"] = ddto.ArtSentNotes;

                if (!ddto.SentON.HasValue)
                    row["SentOn"] = DBNull.Value;
                else
                    row["SentOn"] = ddto.SentON;

                row["Sheets"] = ddto.Sheets;
                row["MMailing"] = ddto.Mmailing;

                // A null Location is stored as an empty string, not NULL.
                if (ddto.Location == null)
                    row["Location"] = "";
                else
                    row["Location"] = ddto.Location;

                row["Quantity"] = ddto.docket_qty;
                row["NonActive"] = ddto.non_active;
                // DateModified is stamped with the local time of the machine running this code on
                // every save.
                row["DateModified"] = DateTime.Now;
                row["filename"] = ddto.FileName;

                // Any BannerINT other than 0 or 1, including the 2 that GetDocketData uses for
                // NULL, writes NULL.
                if (ddto.BannerINT == 0)
                    row["Banner"] = false;
                else if (ddto.BannerINT == 1)
                    row["Banner"] = true;
                else
                    row["Banner"] = DBNull.Value;

                try
                {
                    row["BannerEnum"] = ddto.BannerEnum;
                }
                catch (Exception)
                {
                    row["BannerEnum"] = 3;
                }

                if (ddto.folding_id != null)
                    row["folding_id"] = ddto.folding_id;
                else
                    row["folding_id"] = DBNull.Value;

                if (ddto.perf_id != null)
                    row["perf_id"] = ddto.perf_id;
                else
                    row["perf_id"] = DBNull.Value;

                if (ddto.scoring_id != null)
                    row["scoring_id"] = ddto.scoring_id;
                else
                    row["scoring_id"] = DBNull.Value;

                row["PerfTimes"] = ddto.PerfTimes;
                row["ScorefTimes"] = ddto.ScorefTimes;

                if (ddto.induction_date != null)
                    row["InductionDate"] = ddto.induction_date;
                else
                    row["InductionDate"] = DBNull.Value;

                if (ddto.ship_date != null)
                    row["ShipDate"] = ddto.ship_date;
                else
                    row["ShipDate"] = DBNull.Value;

                if (ddto.delivery_date != null)
                    row["DeliveryDate"] = ddto.delivery_date;
                else
                    row["DeliveryDate"] = DBNull.Value;

                // An empty dom_no is stored as NULL, so reading it back yields "" either way.
                if (ddto.dom_no == null || ddto.dom_no.ToString() == string.Empty)
                    row["DomNo"] = DBNull.Value;
                else
                    row["DomNo"] = ddto.dom_no;

                // The cast to object gives both branches of the conditional a common type.
                row["NoExpiryDate"] = ddto.NoExpiryDate.HasValue ? (object)ddto.NoExpiryDate.Value : DBNull.Value;
                if (ddto.ExpiryDate.HasValue)
                    row["ExpiryDate"] = ddto.ExpiryDate;
                else
                    row["ExpiryDate"] = DBNull.Value;

                // The order and mailing ids come from the loaded row; a NULL in either throws
                // FormatException before anything is saved.
                int ord = Convert.ToInt32(row["DocketOrderID"].ToString());
                int mailing = Convert.ToInt32(row["DocketMailingID"].ToString());
                bool b = true;
                // A non-active docket cancels its order mailing; an active one restores it,
                // subject to the "P" check in AutoUpdMailings.
                if (ddto.non_active == true)
                    b = false;
                AutoUpdMailings(ord, mailing, b);
            }
            // Writes all changed rows in one call. If no row matched dock_id, the loop never ran,
            // so nothing is written and no order is touched.
            adapter.Update(ds, "EnvelopeDocket");
        }        
    }
}
