/*
 * Reads and writes docket, envelope-order, mailing and area data in SQL Server through ADO.NET,
 * sharing the class's m_conn_str connection string. The docket-view writers turn DTO lists into
 * DataTables with ToDataTable and pass them as table-valued parameters to stored procedures,
 * returning 1 when execution completes and 0 when it throws. The readers build SELECT text, fill a
 * DataTable through SqlDataAdapter, and either return that table or map its rows into DTOs.
 * ReplaceMailings first resolves key ids for every entry through GetKeyID, GetKeyID2 and
 * GetKeyID3, then passes one open connection and command to the three update helpers in turn.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Net.Http;
using Telerik.Windows.Controls;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Windows.Threading;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Domain;
namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Sends both lists to the stored procedure in a single call, so the column order
        /// ToDataTable produces must match the user-defined table types the procedure declares.
        /// Returns 1 when ExecuteNonQuery completes and 0 when it throws; a failure in conn.Open
        /// happens outside the try and propagates to the caller.
        /// </summary>
        public int CreateOrEditClientServiceDataFromDocketView(List<DocketCsEditDTO> m_cs_grid_edit_list, List<DocketDropJson> jsonStringList)
        {
            int result = 0;
                  
            DataTable csGridEditDatatable = m_cs_grid_edit_list.ToDataTable();
            DataTable jsonDataTable = jsonStringList.ToDataTable();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("CreateOrEditClientServiceDataFromDocketView", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue returns the new parameter, so setting SqlDbType to Structured on it
                // makes the DataTable go over the wire as a table-valued parameter.
                cmd.Parameters.AddWithValue("@listOfCSData", csGridEditDatatable).SqlDbType = SqlDbType.Structured;
                cmd.Parameters.AddWithValue("@JsonStringList", jsonDataTable).SqlDbType = SqlDbType.Structured;
                try
                {
                    // The affected-row count is ignored, so 1 means only that no exception was
                    // raised, even if the procedure changed no rows.
                    cmd.ExecuteNonQuery();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = 0;
                }
            }
            return result;
        }

        public int CreateOrEditDistributionDataFromDocketView(List<DocketDropStatusSoloReqDatesEditDTO> m_distribution_data_edit_list, List<DocketDropJson> jsonStringList)
        {
            int result = 0;
            DataTable dataTable = m_distribution_data_edit_list.ToDataTable();
            DataTable jsonDataTable = jsonStringList.ToDataTable();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("CreateOrEditDistributionDataFromDocketView", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ListOfmultipleDrop", dataTable).SqlDbType = SqlDbType.Structured;
                cmd.Parameters.AddWithValue("@JsonStringList", jsonDataTable).SqlDbType = SqlDbType.Structured;
                try
                {
                    cmd.ExecuteNonQuery();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = 0;
                }
            }
            return result;
        }

        public int CreateOrEditAccountingDataFromDocketView(List<DocketAccEditDTO> m_acc_grid_edit_list, List<DocketDropJson> jsonStringList)
        {
            int result = 0;
            DataTable allDataTable = m_acc_grid_edit_list.ToDataTable();
            DataTable jsonDataTable = jsonStringList.ToDataTable();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("CreateOrEditAccountingDataFromDocketView", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@listOfACCData", allDataTable).SqlDbType = SqlDbType.Structured;
                cmd.Parameters.AddWithValue("@JsonStringList", jsonDataTable).SqlDbType = SqlDbType.Structured;
                try
                {
                    cmd.ExecuteNonQuery();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = 0;
                }

            }
            return result;
        }

        /// <summary>
        /// Unlike the three writers above, this one sends a single table-valued parameter and no
        /// JSON list.
        /// </summary>
        public int CreateOrEditDocketDataFromDocketView(List<DocksEditDTO> listOfDocketData)
        {
            int result = 0;
            DataTable allDataTable = listOfDocketData.ToDataTable();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("CreateOrEditDocketDataFromDocketView", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@listOfDocketData", allDataTable).SqlDbType = SqlDbType.Structured;

                try
                {
                    cmd.ExecuteNonQuery();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = 0;
                }

            }
            return result;
        }

        /// <summary>
        /// Maps each result row by fixed ordinal: column 0 is not read, and Docket comes from the
        /// argument instead. Columns 1 to 5 must be non-null, because GetString and GetDateTime
        /// throw on DBNull. If the procedure's column order changes, these indexes must change with
        /// it.
        /// </summary>
        public List<DocketDropStatusHistory> GetDocketDropStatusHistory(int docket)
        {
            List<DocketDropStatusHistory> list = new List<DocketDropStatusHistory>();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                string sql = "GetDocketDropStatusHistory";
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Docket", docket));
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DocketDropStatusHistory dropStatusHistory = new DocketDropStatusHistory();
                        dropStatusHistory.Docket = docket;
                        dropStatusHistory.DropId = reader.GetString(1);
                        dropStatusHistory.UserName = reader.GetString(2);
                        dropStatusHistory.DataType = reader.GetString(3);
                        dropStatusHistory.OperationDate = reader.GetDateTime(4);
                        // Deserialize the JSON string
                        Dictionary<string, string> deserializedDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.GetString(5));
                        // Convert it to a list of key-value pairs
                        dropStatusHistory.StatusNameValues = new List<StatusNameValuePair>();                        
                        List<StatusNameValuePair> pairs = new List<StatusNameValuePair>();
                        foreach (var pair in deserializedDictionary.ToList())
                        {
                            StatusNameValuePair nametval = new StatusNameValuePair { StatusName = pair.Key, StatusValue = pair.Value };
                            pairs.Add(nametval);
                        }
                        dropStatusHistory.StatusNameValues = pairs;
                        list.Add(dropStatusHistory);
                    }
                }

            }
            return list;
        }

        /// <summary>
        /// Uses the same parameter name as CreateOrEditDocketDataFromDocketView but carries
        /// DocketStatusDTO rows, so the procedure's table type must match that DTO's columns.
        /// </summary>
        public int UpdateInsertMultiDocketStatus(List<DocketStatusDTO> listOfDocketStatus)
        {
            int result = 0;
            DataTable allDataTable = listOfDocketStatus.ToDataTable();          

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("UpdateInsertMultiDocketStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@listOfDocketData", allDataTable).SqlDbType = SqlDbType.Structured;

                try
                {
                    cmd.ExecuteNonQuery();
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = 0;
                }

            }
            return result;
        }

        /// <summary>
        /// Loads the users whose mdiversion is 1, ordered by first name. SqlDataAdapter.Fill opens
        /// the closed connection itself and closes it again after reading.
        /// </summary>
        public List<RepsDTO> GetAllSalesmans()
        {
            DataTable clients = new DataTable();
            string sql = "select id, fname, lname, shortname, supervisorID, user_division from users where mdiversion = 1  order by fname";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);
            List<RepsDTO> ret = new List<RepsDTO>();
            for (int i = 0; i < clients.Rows.Count; i++)
            {
                RepsDTO rep = new RepsDTO();
                // DataTable column lookup is case-insensitive when there is no exact match, so
                // "ID" finds the id column returned by the query.
                rep.ID = Convert.ToInt32((clients.Rows[i]["ID"]).ToString());
                rep.FName = clients.Rows[i]["fname"].ToString();
                rep.LName = clients.Rows[i]["lname"].ToString();
                rep.SName = clients.Rows[i]["shortname"].ToString();
                // FullName joins the two names with one space; fname X and lname Y give "X Y".
                rep.FullName = clients.Rows[i]["fname"].ToString() + " " + clients.Rows[i]["lname"].ToString();
                rep.user_div = clients.Rows[i]["user_division"].ToString();
                string superid = clients.Rows[i]["supervisorID"].ToString();
                // DBNull.ToString() returns an empty string, so a null supervisorID becomes 0,
                // while a padded value such as " 12 " is trimmed and parsed to 12.
                if (superid.Trim() == string.Empty)
                {
                    rep.SuperID = 0;
                }
                else
                {
                    rep.SuperID = Convert.ToInt32(superid.Trim());
                }
                // Every rep starts unchecked.
                rep.IsChecked = false;
                ret.Add(rep);
            }
            return ret;
        }

        /// <summary>
        /// Asks the scalar SQL function whether the vendor docket exists, and casts its result to
        /// bool, so the function must return a bit. A null or DBNull result fails the cast and,
        /// like any query error, is reported as false.
        /// </summary>
        public bool CheckVendorDocketExists(string vendorDocket)
        {
            bool docketfound = false;
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT dbo.CheckVendorDocketExists(@VendorDocket)";
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@VendorDocket", vendorDocket);
                try
                {
                    docketfound = (bool)cmd.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    docketfound = false;
                }
            }

            return docketfound;
        }

        /// <summary>
        /// Runs in two phases. First it resolves the order, area and docket keys for every entry,
        /// then it updates. Because all lookups finish before any update, a swap such as 5 to 7 and
        /// 7 to 5 still finds the rows that originally held each mailing, not the rows just moved.
        /// </summary>
        public void ReplaceMailings(int order_num, List<ReplacedMailings> l)
        {
            for (int i = 0; i < l.Count; ++i)
            {
                int omail = l[i].Origmailing;
                // GetKeyID returns -1 when no envelope_order row matches; the later update keyed
                // on -1 then changes nothing.
                int keyid = this.GetKeyID(order_num, omail);

                string keyid2 = this.GetKeyID2(order_num, omail);
                int keyid3 = this.GetKeyID3(order_num, omail);

                l[i].KeyID = keyid;

                // KeyID2 is only overwritten when at least one area row was found; otherwise the
                // entry keeps the KeyID2 it arrived with.
                if (keyid2 != String.Empty)

                    l[i].KeyID2 = keyid2;

                l[i].KeyID3 = keyid3;


            }

            // One connection and one command are shared by all updates; each helper replaces
            // CommandText before executing, so the calls must stay sequential.
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();

            foreach (ReplacedMailings ml in l)
            {
                int orig_m = ml.Origmailing;
                int new_m = ml.Newmailing;

                // Entries whose Newmailing is -99 are skipped, although their keys were still
                // looked up in the first loop.
                if (new_m != -99)
                {
                    // The order row is updated by KeyID, the area rows by the comma list in
                    // KeyID2, and the docket row by KeyID3.
                    this.ReplaceMailingInOrder(order_num, orig_m, new_m, con, cmd, ml.KeyID);
                    this.ReplaceMailingInArea(order_num, orig_m, new_m, con, cmd, ml.KeyID2);
                    this.ReplaceMailingInDocket(order_num, orig_m, new_m, con, cmd, ml.KeyID3);
                }
            }

            con.Close();
        }

        /// <summary>
        /// Builds the same query as GetOrderEnvReportData, plus optional filters on docket number
        /// and mailing code. "order by 5,1" sorts by the fifth selected column, em1.code, then by
        /// the first, zonename.
        /// </summary>
        public DataTable GetOrderEnvReportDataForSalesListEnv(int order_num, int? DockNum, string Mailing)
        {
            DataTable clients = new DataTable();
            string sql = "select distinct ea.zone as zonename, ed.DocketNumber as DNumber, ea.tag, eoa.mailing_id, em1.code, ea.name as AName, ea.code as ACode, eoa.quantity as AQty, eoa.quantity_a as AQty1, eoa.runout_rep as ARunOut, eoa.runout_rep_a as ARunOut1, ep.name as PName\r\n" +
                                    "from envelope_order_area eoa\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_order eo on eo.order_num = eoa.order_id\r\n" +
                                    "left join envelopedocket ed on ed.DocketOrderID = eoa.order_id and ed.DocketMailingID = eoa.mailing_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join envelope_publications ep on ep.id = em.publicationid\r\n" +
                                    "left join envelope_mailing em1 on em1.id = eoa.mailing_id\r\n" +
                                    "where eoa.order_id = " + order_num.ToString();

            if (DockNum.HasValue)
            {
                // DockNum is appended as integer text; for example, 1234 adds " and
                // ed.DocketNumber = 1234". Because this condition sits in the WHERE clause, area
                // rows with no matching envelopedocket drop out despite the left join.
                sql += " and ed.DocketNumber = " + DockNum;
            }


            if (Mailing != null)
            {
                // The same @Mailing value must match both the order's mailing code and the area
                // row's mailing code. The parameter is added further down under the same null
                // test, so the two checks must stay in step.
                sql += " and em.code = @Mailing and em1.code = @Mailing";
            }

            // Rows whose order status is one of the eight listed letters are excluded. Rows whose
            // order status is null, including those with no envelope_order match, are kept.
            sql += " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and eo.status <> 'P') or eo.status is null) order by 5,1";

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, con);
            if (Mailing != null)
                cmd.Parameters.AddWithValue("@Mailing", Mailing);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(clients);

            return clients;
        }

        /// <summary>
        /// Returns the unfiltered version of the sales-list query for one order, with the same
        /// status exclusion and the same sort by mailing code and zone name.
        /// </summary>
        public DataTable GetOrderEnvReportData(int order_num)
        {
            DataTable clients = new DataTable();
            string sql = "select distinct ea.zone as zonename, ed.DocketNumber as DNumber, ea.tag, eoa.mailing_id, em1.code, ea.name as AName, ea.code as ACode, eoa.quantity as AQty, eoa.quantity_a as AQty1, eoa.runout_rep as ARunOut, eoa.runout_rep_a as ARunOut1, ep.name as PName\r\n" +
                                    "from envelope_order_area eoa\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_order eo on eo.order_num = eoa.order_id\r\n" +
                                    "left join envelopedocket ed on ed.DocketOrderID = eoa.order_id and ed.DocketMailingID = eoa.mailing_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join envelope_publications ep on ep.id = em.publicationid\r\n" +
                                    "left join envelope_mailing em1 on em1.id = eoa.mailing_id\r\n" +
                                    "where eoa.order_id = " + order_num.ToString() +
                                    " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and eo.status <> 'P') or eo.status is null) order by 5,1";

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            return clients;
        }

        /// <summary>
        /// Returns every CoverAvailablePreset row for the user; with no presets the table is empty
        /// but still has the query's columns.
        /// </summary>
        public DataTable GetCoversPreset(int user_id)
        {
            DataTable clients = new DataTable();
            string sql = "select * from CoverAvailablePreset where userid = " + user_id.ToString();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            return clients;
        }

        /// <summary>
        /// Adds eoa.order_id as the first column and applies no ORDER BY. A null or empty list adds
        /// no filter, so every row that passes the status test comes back.
        /// </summary>
        public DataTable GetInsSummary2(List<EnvelopsOrder> mailings)
        {
            DataTable clients = new DataTable();
            string sql = "select distinct eoa.order_id, ea.zone as zonename, ed.DocketNumber as DNumber, ea.tag, eoa.mailing_id, em1.code, ea.name as AName, ea.code as ACode, eoa.quantity as AQty, eoa.quantity_a as AQty1, eoa.runout_rep as ARunOut, eoa.runout_rep_a as ARunOut1, ep.name as PName\r\n" +
                                             "from envelope_order_area eoa\r\n" +
                                             "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                             "left join envelope_order eo on eo.order_num = eoa.order_id\r\n" +
                                             "left join envelopedocket ed on ed.DocketOrderID = eoa.order_id and ed.DocketMailingID = eoa.mailing_id\r\n" +
                                             "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join envelope_publications ep on ep.id = em.publicationid\r\n" +
                                    "left join envelope_mailing em1 on em1.id = eoa.mailing_id\r\n" +
                                    "where  ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)";

            if (mailings != null && mailings.Count > 0)
            {                                
                sql += " and ( ";
                for (int i = 0; i < mailings.Count; i++)
                {
                    EnvelopsOrder m = mailings[i];
                    int order_num = m.OrderNum;
                    int mailing_id = m.Mailing_id;
                    int stock_id = m.Stock_id;
                    // Each entry adds one bracketed (order, mailing, stock) test, and tests are
                    // joined with " or ". For two entries the text becomes " and ( (…)  or  (…) )
                    // ". Because ed.StockID is tested, rows without a matching docket are
                    // excluded.
                    sql = sql + " (eoa.order_id = " + order_num.ToString() + " and eoa.mailing_id=" + mailing_id.ToString() + " and ed.StockID=" + stock_id.ToString() + ") ";
                    if (i < mailings.Count - 1)
                        sql += " or ";
                }
                sql += " ) ";
            }

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            return clients;
        }

        /// <summary>
        /// Returns true when no envelope_print_order row has the trimmed run number, and false when
        /// at least one does. po_value must be non-null, because Trim is called on it.
        /// </summary>
        public bool IsPOExists(string po_value)
        {
            DataTable clients = new DataTable();
            string sql = "select COUNT(*) as ddd from envelope_print_order where run_number = @RunNumber";

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.Parameters.AddWithValue("@RunNumber", po_value.Trim());
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(clients);

            // COUNT(*) without GROUP BY always returns exactly one row, so Rows[0] exists even
            // when nothing matches.
            if (Convert.ToInt32(clients.Rows[0]["ddd"].ToString()) > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the id of an envelope_order row for the order and mailing, or -1 when none
        /// matches. If several rows match, the query has no ORDER BY, so which id comes first is up
        /// to the server.
        /// </summary>
        private int GetKeyID(int order_num, int mailing_id)
        {
            DataTable clients = new DataTable();
            string sql = "select id from envelope_order where order_num = " + order_num.ToString() + " and mailing_id = " + mailing_id.ToString();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            int retval = -1;
            if (clients.Rows.Count > 0)
            {
                retval = Convert.ToInt32(clients.Rows[0]["id"].ToString());
            }
            return retval;
        }

        /// <summary>
        /// Returns the status of a matching envelope_order row, or an empty string when no row
        /// matches or the status is null.
        /// </summary>
        private string GetStatus(int order_num, int mailing_id)
        {
            DataTable clients = new DataTable();
            string sql = "select status from envelope_order where order_num = " + order_num.ToString() + " and mailing_id = " + mailing_id.ToString();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            string retval = "";
            if (clients.Rows.Count > 0)
            {
                retval = clients.Rows[0]["status"].ToString();
            }
            return retval;        
        }

        /// <summary>
        /// Returns the envelopedocket id for the order and mailing, or -1 when there is none.
        /// </summary>
        private int GetKeyID3(int order_num, int mailing_id)
        {
            DataTable clients = new DataTable();
            string sql = "select id from envelopedocket where docketorderid = " + order_num.ToString() + " and docketmailingid = " + mailing_id.ToString();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            int retval = -1;
            if (clients.Rows.Count > 0)
            {
                retval = Convert.ToInt32(clients.Rows[0]["id"].ToString());
            }
            return retval;
        }

        /// <summary>
        /// Collects every matching area id into a comma-separated string for use in an IN list. For
        /// example, rows 11, 12 and 15 give "11,12,15", and no rows give an empty string.
        /// </summary>
        private string GetKeyID2(int order_num, int mailing_id)
        {
            DataTable clients = new DataTable();
            string sql = "select id from envelope_order_area where order_id = " + order_num.ToString() + " and mailing_id = " + mailing_id.ToString();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(clients);

            string retval = "";
            if (clients.Rows.Count > 0)
            {
                for (int i = 0; i < clients.Rows.Count; i++)
                {
                    retval += clients.Rows[i]["id"].ToString();
                    if (i < clients.Rows.Count - 1)
                        retval += ",";
                }
            }
            return retval;
        }

        /// <summary>
        /// Finds the row by key alone; with key -1 the update affects no row and raises no error.
        /// </summary>
        private void ReplaceMailingInOrder(int order_num, int orig_m, int new_m, SqlConnection con, SqlCommand cmd, int key)
        {
            string update_query = "update envelope_order set mailing_id = " + new_m.ToString() + " where id = " + key.ToString();
            cmd.CommandText = update_query;
            cmd.ExecuteNonQuery();
        }

        private void ReplaceMailingInArea(int order_num, int orig_m, int new_m, SqlConnection con, SqlCommand cmd, string key)
        {
            // An empty key would produce "in ()", which SQL Server rejects, so the update is
            // skipped.
            if (key == String.Empty)
                return;

            string update_query = "update envelope_order_area set mailing_id = " + new_m.ToString() + " where id in (" + key + ")";
            cmd.CommandText = update_query;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Finds the docket row by its ID alone; with key -1 nothing is updated.
        /// </summary>
        private void ReplaceMailingInDocket(int order_num, int orig_m, int new_m, SqlConnection con, SqlCommand cmd, int key)
        {
            string update_query = "update envelopedocket set DocketMailingID = " + new_m.ToString() + " where ID = " + key.ToString();
            cmd.CommandText = update_query;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns every row of mailingyear.
        /// </summary>
        public DataTable GetYears()
        {
            string sql = "select * from mailingyear";
            DataTable years = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(years);

            return years;
        }

        public DataTable GetAllEnvMailings()
        {
            string sql = "select * from envelope_mailing";
            DataTable mailings = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(mailings);

            return mailings;
        }

        /// <summary>
        /// Keeps mailings from two years before the current year onward, including any later years;
        /// a current year Y admits Y-2, Y-1, Y and beyond. If no row has curr='Y', the subquery
        /// yields NULL and no mailings return. If several rows have it, SQL Server raises an error.
        /// </summary>
        public DataTable GetMostRecentEnvMailings()
        {
            string sql = "select * from envelope_mailing where mailingyear >= (select mailingyear-2 from mailingyear where curr='Y')";
            DataTable mailings = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(mailings);

            return mailings;
        }

        /// <summary>
        /// A pub_id of -1 returns mailings for all publications in the year; any other value
        /// restricts to that publication.
        /// </summary>
        public DataTable GetEnvelopsMailingsByYear(int year, int pub_id, string campaign = "")
        {

            string sql = "select distinct em.* from envelope_mailing em ";

            if (pub_id == -1)
                sql = sql + " where em.mailingyear = " + year.ToString();
            else
                sql = sql + " where em.mailingyear = " + year.ToString() + " and em.publicationid = " + pub_id.ToString();

            DataTable mailings = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(mailings);

            return mailings;
        }

        /// <summary>
        /// The conditions on ers sit in the WHERE clause, so only mailings with an active
        /// release-schedule row for the year survive the left join. DISTINCT collapses mailings
        /// that have several schedule rows.
        /// </summary>
        public DataTable GetEnvelopsMailingsForCoverAvalReport(int year, int pub_id, string campaign = "")
        {
            string sql = "select distinct em.* from envelope_mailing em ";
            sql += " left join envelope_release_schedule ers on ers.mailing_id = em.id ";

            if (pub_id == -1)
                sql = sql + " where em.mailingyear = " + year.ToString();
            else
                sql = sql + " where em.mailingyear = " + year.ToString() + " and em.publicationid = " + pub_id.ToString();

            sql = sql + " and ers.active='Y' and ers.year = " + year.ToString();

            // A null campaign also differs from "", so it adds the filter and is bound as an empty
            // string through the ?? below; only an explicit "" skips the campaign filter.
            if (campaign != "")
                sql = sql + " and ers.campaign = @Campaign";

            DataTable mailings = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, con);
            if (campaign != "")
                cmd.Parameters.AddWithValue("@Campaign", campaign ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(mailings);

            return mailings;
        }

        /// <summary>
        /// year must parse as an integer, or int.Parse throws FormatException. Below 2023,
        /// active_only false returns all areas for the year. From 2023 on, active_only is ignored
        /// and only active areas return.
        /// </summary>
        public DataTable GetEnvelopsAreas(string year, bool active_only, int mailing_id = 0)
        {

            string sql = "";
            if (int.Parse(year) < 2023)
            {
                if (!active_only)
                    sql = "select * from envelope_area where Year = " + year + " order by code";
                else
                {
                    sql = "select * from envelope_area where active = 'Y' and Year = " + year + " order by code";

                    if (mailing_id > 0)
                    {
                        // Campaign and panel are tested independently. An area matches if its
                        // campaign appears in any active schedule row for the mailing and its
                        // panel appears in any such row, even a different one.
                        sql = "select ea.* from envelope_area ea where ea.active = 'Y' and ea.Year = " + year +

                    " and ea.campaign in (select campaign from envelope_release_schedule where mailing_id = " + mailing_id.ToString() + " and active='Y' and year=" + year + ") and ea.panel in    (select panel from    envelope_release_schedule where mailing_id = " + mailing_id.ToString() + " and active='Y' and year=" + year + ") order by code";
                    }
                }

            }
            else
            {
                sql = "select * from envelope_area where active = 'Y' and Year = " + year + " order by code";

                if (mailing_id > 0)
                {
                    // For 2023 onward, the area must also be listed as active for this mailing and
                    // year in EnvZoneLevelActivationPerMailing.
                    sql = "select ea.* from envelope_area ea where ea.active = 'Y' and ea.Year = " + year +

                " and ea.campaign in (select campaign from envelope_release_schedule where mailing_id = " + mailing_id.ToString() + " and active='Y' and year=" + year + ") and ea.panel in    (select panel from    envelope_release_schedule where mailing_id = " + mailing_id.ToString() + " and active='Y' and year=" + year + ") and ea.Id in           (select zoneid from EnvZoneLevelActivationPerMailing  where mailingid  = " + mailing_id.ToString() + " and active='Y' and mailingyear=" + year + ") order by code";
                }

            }

            DataTable areas = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(areas);

            return areas;
        }

        /// <summary>
        /// The left join keeps areas that have no matching publication, with a null publication
        /// column.
        /// </summary>
        public DataTable GetMagazineAreas(bool active_only)
        {
            string sql = "";
            if (!active_only)
                sql = "select a.area, a.id, a.active, p.name as publication from areas a left join publications p on p.id = a.pub_id order by a.area";
            else
                sql = "select a.area, a.id, a.active, p.name as publication from areas a left join publications p on p.id = a.pub_id where a.active = 'Y' order by a.area";

            DataTable areas = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            da.Fill(areas);

            return areas;
        }

        /// <summary>
        /// Inserts a Zone_Rep row only when none exists with the same type, zone, rep and start
        /// date. End_Dt is not part of that test, so a repeat call with the same start date and a
        /// new end date changes nothing. Dates are written as eight digits with no separators, a
        /// format SQL Server reads the same under any language setting.
        /// </summary>
        public void AddMagZonesToRepforJasperReport(char type, int MagAreaIDs, int SelectedRep,DateTime SDate,DateTime EDate)
        {
            string sql = "IF NOT EXISTS (SELECT * FROM [dbo].[Zone_Rep] \r\n" +
"                   WHERE Zone_Tp = '" + type + "'\n" +
"                   AND Zone_Id = " + MagAreaIDs +"\r\n"+ 
"                   AND Rep_id =  " + SelectedRep +"\r\n" +
"                   AND Start_Dt = '" + SDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture) +"') \n" +
" INSERT INTO [dbo].[Zone_Rep] ([Zone_Tp],[Zone_Id],[Rep_id],[Start_Dt],[End_Dt]) VALUES ('"+type+"', "+MagAreaIDs+","+SelectedRep+", '"+SDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture)+"', '"+EDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture)+"')";

            DataTable areas = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, con));
            // Fill runs the statement; it returns no result set, so the areas table stays empty
            // and is discarded.
            da.Fill(areas);
        }
    }



}
