/*
 * Reads and writes envelope cover orders in SQL Server: which distribution zones a mailing covers,
 * the circulation each zone carries, which zones other orders on the same mailing and cover
 * already hold, and who holds them. Reads build SQL text, fill a DataTable through a
 * SqlDataAdapter, which opens and closes its connection itself, and return the table or values
 * taken from it. Saving an order inserts envelope_cover_order rows first, then reads back their
 * new IDs by order number to insert one envelope_cover_order_area row per zone. Each method opens
 * its own connection from m_conn_str, and no state is kept between calls.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Net.Http;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one row per campaign, zone and tag with summed circulation for the active areas
        /// of a year. flag picks the summed column: 0 sums circulationapt, 1 sums circulation, 2
        /// sums both. filter and exception_zones must not be null, because both are trimmed.
        /// </summary>
        public DataTable GetCoverZones(int year,string filter, string exception_zones, int flag)
        {
            // Text spliced in at @flag_param_str. Each flag value is tested on its own, so flag 1
            // yields " sum(ISNULL(circulation, 0)) as Circ ".
            string fl_str = "";
            if (flag == 0)
            {
                fl_str = " sum(ISNULL(circulationapt, 0)) as Circ ";
            }
            if (flag == 1)
            {
                fl_str = " sum(ISNULL(circulation, 0)) as Circ ";
            }
            if (flag == 2)
            {
                fl_str = " sum(ISNULL(circulation, 0) + IsNull(circulationapt, 0)) as Circ ";
            }
            string sql = "";

            // cmd is created before the SQL text is known so that AddListParameters can attach the
            // excluded-zone parameters to it; CommandText is set only after all the placeholders
            // have been replaced.
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand();
            cmd.Connection = sqlConnection;

            string exc_zones_param = "";
            if (exception_zones.Trim() == string.Empty)
            {
                exc_zones_param = "";
            }
            else
            {
                // @param is a text placeholder, not a SQL parameter; it is replaced at once by the
                // string that AddListParameters returns for this command.
                exc_zones_param = " and zone not in (@param) ";
                exc_zones_param = exc_zones_param.Replace("@param", AddListParameters(cmd, "exc_zone", exception_zones));
            }

            if (filter.Trim() == string.Empty)
            {
                sql = "select @flag_param_str, zone,tag, campaign from envelope_area \r\n                where Year = " + year.ToString() + " and active = 'Y' @exc_zones_param_param  group by campaign, zone,tag order by zone";
            }
            else
            {
                // The filter is matched as a substring of zone or tag through the real parameter
                // @filter_str, so a filter of "12" matches zone "A12" as well as tag "120".
                string like_str = " and (zone like ('%' + @filter_str + '%') or tag like ('%' + @filter_str + '%')) ";
                sql = "select @flag_param_str, zone,tag,campaign from envelope_area \r\n                where Year = " + year.ToString() + " and active = 'Y' @like_str @exc_zones_param_param  group by campaign, zone,tag order by zone";
                // @like_str is replaced first, and the text it inserts keeps @filter_str, which is
                // then bound as a parameter.
                sql = sql.Replace("@like_str", like_str);
            }
            // Replacing with an empty string removes the exclusion clause when no exception zones
            // were given.
            sql = sql.Replace("@exc_zones_param_param", exc_zones_param);
            sql = sql.Replace("@flag_param_str", fl_str);
            DataTable dt = new DataTable();
            cmd.CommandText = sql;
            // @filter_str is always added, even when the filter branch did not put it in the SQL.
            cmd.Parameters.AddWithValue("@filter_str", filter);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }
        /// <summary>
        /// Returns the name, tag and summed circulation of one active zone in a year. Unlike
        /// GetCoverZones, flag 2 sums both columns, 0 sums circulationapt and any other value sums
        /// circulation.
        /// </summary>
        public EnvZonesCoverDTO GetCoversZonesByZone(string zone, int year, int flag)
        {
            string sql = "";

            if (flag == 2)
            {
                sql = "select sum(ISNULL(circulation, 0) + IsNull(circulationapt, 0)) as Circ, zone,tag from envelope_area \r\n            where Year = " + year.ToString() + " and active = 'Y' and zone = @zone_str  group by zone,tag order by zone";
            }
            else if (flag == 0)
            {
                sql = "select sum(IsNull(circulationapt, 0)) as Circ, zone,tag from envelope_area \r\n            where Year = " + year.ToString() + " and active = 'Y' and zone = @zone_str  group by zone,tag order by zone";
            }
            else
            {
                sql = "select sum(IsNull(circulation, 0)) as Circ, zone,tag from envelope_area \r\n            where Year = " + year.ToString() + " and active = 'Y' and zone = @zone_str  group by zone,tag order by zone";
            }

            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            // A null zone is sent as an empty string, which matches no zone name.
            cmd.Parameters.AddWithValue("@zone_str", zone ?? "");
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            var zone_info = new EnvZonesCoverDTO();
            // Only the first row is read. With no matching row Rows[0] throws, and a zone with
            // several tags returns one row per tag, so only one tag's circulation ends up in Circ.
            zone_info.Name = dt.Rows[0]["zone"].ToString();
            zone_info.TAG = dt.Rows[0]["tag"].ToString();
            zone_info.Circ = Convert.ToInt32(dt.Rows[0]["Circ"].ToString());

            return zone_info;
        }
        /// <summary>
        /// Lists the distinct zone names already held by other orders on the same mailing and
        /// cover, leaving out order_num itself. Orders whose status is any of C, P, L, Q, A, R, S
        /// or D are ignored.
        /// </summary>
        public List<string> GetExceptionCoverZones(int mailing_id, int cover_id, int order_num)
        {
            List<string> exception_zones_list = new List<string>();

            // The condition ecoa.orderid = eco.id in the WHERE clause drops orders that have no
            // area rows, so the first left join acts as an inner join.
            string sql = "select ea.zone from envelope_cover_order eco\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\nwhere eco.mailing_id = " + mailing_id.ToString() + " and eco.cover_id = " + cover_id.ToString() + " and ecoa.orderid = eco.id and eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'   and eco.order_num <> " + order_num.ToString();

            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // An area row whose zone has no envelope_area match gives DBNull, which ToString
                // turns into "", so the list can hold an empty string.
                string zone = dt.Rows[i]["zone"].ToString();

                // Contains keeps the list distinct. An order that holds zone "A1" on two area rows
                // still adds it once.
                if (!exception_zones_list.Contains(zone))
                {
                    exception_zones_list.Add(zone);
                }
            }

            return exception_zones_list;
        }
        /// <summary>
        /// Checks whether dock_num appears in the comma-separated Docket column of any
        /// envelope_cover_order row. The whole table is loaded and matched in memory.
        /// </summary>
        public Boolean IsCoversDocketsExists(string dock_num)
        {
            string sql = "select * from envelope_cover_order";
            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            List<string> dockets = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string docket = dt.Rows[i]["Docket"].ToString();
                // Pieces are not trimmed, so a stored "12, 15" yields "12" and " 15". A lookup of
                // "15" then returns false, and the match is exact text.
                List<string> dock_list = docket.Split(',').ToList();
                for (int j = 0; j < dock_list.Count; j++)
                {
                    dockets.Add(dock_list[j]);
                }
            }

            return dockets.Contains(dock_num);

        }

        /// <summary>
        /// Same as the overload above, but no order is left out, so the zones of every order on the
        /// mailing and cover count.
        /// </summary>
        public List<string> GetExceptionCoverZones(int mailing_id, int cover_id)
        {
            List<string> exception_zones_list = new List<string>();

            string sql = "select ea.zone from envelope_cover_order eco\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\nwhere eco.mailing_id = " + mailing_id.ToString() + " and eco.cover_id = " + cover_id.ToString() + " and ecoa.orderid = eco.id and eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' ";

            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string zone = dt.Rows[i]["zone"].ToString();

                if (!exception_zones_list.Contains(zone))
                {
                    exception_zones_list.Add(zone);
                }
            }

            return exception_zones_list;
        }

        /// <summary>
        /// Returns order, company, rep, cover name and mailing code for the other orders on the
        /// mailing and cover whose zones text contains zone. Unlike the zone lists above, status P
        /// is not excluded here.
        /// </summary>
        public DataTable GetExceptionCoverZonesDetails(int mailing_id, int cover_id, string zone, int order_id)
        {
            // eco.zones is matched as a substring, so zone "A1" also matches an order whose zones
            // text holds "A10". order_id is compared against order_num.
            string sql = "select eco.order_num, cd.companyname, (u.fname + ' ' + u.lname) as REP, ec.Name, em.code, eco.zones\r\nfrom envelope_cover_order eco\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\nwhere eco.mailing_id = " + mailing_id.ToString() + " and eco.cover_id = " + cover_id.ToString() + " and eco.zones like('%' + @zones_param + '%') and eco.order_num <> " + order_id.ToString() + " and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";

            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            // A null zone becomes "", and '%' + '' + '%' then matches every non-null zones value.
            cmd.Parameters.AddWithValue("@zones_param", zone ?? "");
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Same details, but for several mailings and covers at once, with one row per order and
        /// zone taken from the area table instead of the zones text. The order order_num is left
        /// out.
        /// </summary>
        public DataTable GetExceptionCoverZonesDetailsNew(string mailing_ids, string cover_ids, int order_num)
        {
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            // Each id list becomes its own set of numbered parameters on the same command. An
            // empty list would leave "in()" in the SQL, so each list needs at least one number.
            string mailing_params = AddIntListParameters(cmd, "mailing_id", mailing_ids);
            string cover_params = AddIntListParameters(cmd, "cover_id", cover_ids);

            // The filter ea.zone is not null removes orders that have no area rows. distinct
            // collapses the rows that repeat when an order holds the same zone more than once.
            string sql = "select distinct eco.order_num, cd.companyname, (u.fname + ' ' + u.lname) as REP, ec.Name, em.code, ea.zone as zones\r\nfrom envelope_cover_order eco\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\n\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\n\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\n\r\nwhere eco.mailing_id in(" + mailing_params + ") and eco.cover_id in(" + cover_params + ")  and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'  and ea.zone is not null and eco.order_num <> " + order_num.ToString();

            DataTable dt = new DataTable();
            cmd.CommandText = sql;
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Same as the overload above, with no order left out.
        /// </summary>
        public DataTable GetExceptionCoverZonesDetailsNew(string mailing_ids, string cover_ids)
        {
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            string mailing_params = AddIntListParameters(cmd, "mailing_id", mailing_ids);
            string cover_params = AddIntListParameters(cmd, "cover_id", cover_ids);

            string sql = "select distinct eco.order_num, cd.companyname, (u.fname + ' ' + u.lname) as REP, ec.Name, em.code, ea.zone as zones\r\nfrom envelope_cover_order eco\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\n\r\nwhere eco.mailing_id in(" + mailing_params + ") and eco.cover_id in(" + cover_params + ")  and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' and ea.zone is not null";

            DataTable dt = new DataTable();
            cmd.CommandText = sql;
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        private static string AddIntListParameters(SqlCommand cmd, string prefix, string ids)
        {
            var names = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                string value = part.Trim();
                if (value == string.Empty)
                {
                    continue;
                }
                // The index comes from names.Count, so skipped blank items leave no gaps in the
                // numbering.
                string name = (prefix.StartsWith("@") ? prefix : "@" + prefix) + names.Count.ToString();
                cmd.Parameters.AddWithValue(name, int.Parse(value));
                names.Add(name);
            }
            return string.Join(",", names);
        }


        /// <summary>
        /// Returns the holder details for every order and zone on one mailing and cover, with no
        /// order left out. Orders without area rows drop out because of the ecoa.orderid = eco.id
        /// condition.
        /// </summary>
        public DataTable GetExceptionCoverZonesDetails(int mailing_id, int cover_id, string zone)
        {
            string sql = "select eco.order_num, cd.companyname, (u.fname + ' ' + u.lname) as REP, ec.Name, em.code, ea.zone as zones\r\nfrom envelope_cover_order eco\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\n\r\nwhere eco.mailing_id = " + mailing_id.ToString() + " and eco.cover_id = " + cover_id.ToString() + " and ecoa.orderid = eco.id and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";

            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Deletes the area rows of the order IDs in orders_ids, a comma-separated list that is put
        /// into the SQL text as given.
        /// </summary>
        private void DeleteCoverOrderArea(string orders_ids)
        {
            string sql = "delete from envelope_cover_order_area where orderid in(" + orders_ids + ")";
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            cmd.CommandText = sql;
            cmd.CommandTimeout = 1800;
            // Any error is caught and not passed on, and the connection is then closed. With an
            // empty list the statement reads "in()", which SQL Server rejects, and the caller
            // carries on.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {

            }
            sqlConnection.Close();
        }
        /// <summary>
        /// Deletes every envelope_cover_order row of one order number. As in the other delete
        /// helpers, errors are dropped here.
        /// </summary>
        private void DeleteCovers(int order_num)
        {
            string sql = "delete from envelope_cover_order where order_num = " + order_num.ToString();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            cmd.CommandText = sql;
            cmd.CommandTimeout = 1800;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {

            }
            sqlConnection.Close();
        }
        /// <summary>
        /// Deletes the ApprCoversDocket rows that match one docket text and cover ID exactly. A
        /// null argument is sent as DBNull, and = NULL matches no row.
        /// </summary>
        private void DeleteJiraID(string Dockets,string CoverID)
        {
            string sql = "delete from ApprCoversDocket where DocketNum = @docket_num and CoverID = @cover_id";
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();
            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@docket_num", (object)Dockets ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@cover_id", (object)CoverID ?? DBNull.Value);
            cmd.CommandTimeout = 1800;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {

            }
            sqlConnection.Close();
        }
        /// <summary>
        /// Replaces all rows of order order_num with the items in l, in this order: read the
        /// existing row IDs, delete the ApprCoversDocket rows of items with status "C", delete the
        /// area rows, delete the order rows, insert the new order rows, then insert the new area
        /// rows. Most values come from each item, and the order-wide values come from the
        /// arguments.
        /// </summary>
        public void OverwriteCoverOrder(List<EnvCoverOrderPreview1> l, int order_num, int header,
                                       string status, DateTime? created_date, int ent_by, int mod_by, string mod_reason,
                                        string contract_num, string tracking, int flag, string u_name, decimal commission, string notes,
                                        int payment, int paymentpromotionId, string change_order, int payment_method, List<EnvZonesCoverIndivDTO> indiv_zones_list, DateTime? contract_date, int bookingType_id
                                        )
        {
            try
            {
                // The IDs have to be read before DeleteCovers runs, since the area rows are found
                // by these IDs and the order rows are gone afterwards.
                List<EnvZonesCoverIndivDTO> order_ids = GetCoverOrderIds(order_num);

                string orders_ids = "";

                // Builds the comma list, so IDs 41, 42 and 43 give "41,42,43". An order with no
                // rows gives "".
                for (int k = 0; k < order_ids.Count; k++)
                {
                    orders_ids = orders_ids + order_ids[k].ID.ToString();
                    if (k < order_ids.Count - 1)
                    {
                        orders_ids = orders_ids + ",";
                    }
                }

                for (int i = 0; i < l.Count; i++)
                {
                    EnvCoverOrderPreview1 cover_order = l[i];
                    if (cover_order.Status == "C")
                    {
                        DeleteJiraID(cover_order.Dockets, cover_order.CoverID);
                    }
                }


                // Area rows are deleted before the order rows they point to.
                DeleteCoverOrderArea(orders_ids);
                DeleteCovers(order_num);

                // TOP 1 loads only the table schema and one existing row. SqlCommandBuilder
                // derives the INSERT from this select, and the loaded row stays unchanged, so
                // Update only inserts the rows added below.
                string sql = "select TOP 1 * from envelope_cover_order";
                DataTable dt = new DataTable();
                var sqlConnection = new SqlConnection(m_conn_str);
                var cmd = new SqlCommand(sql, sqlConnection);
                var adapter = new SqlDataAdapter(cmd);
                cmd.CommandTimeout = 1800;
                DataSet ds = new DataSet();
                adapter.Fill(ds, "envelope_cover_order");
                SqlCommandBuilder SelfGeneratedCommands = new SqlCommandBuilder(adapter);


                for (int i = 0; i < l.Count; i++)
                {
                    DataRow dr = ds.Tables["envelope_cover_order"].NewRow();
                    dr["Flag"] = flag;
                    dr["order_num"] = order_num;
                    dr["Application"] = "Desktop";
                    dr["paymentdetail"] = l[i].Payment;
                    dr["paymentpromotionID"] = l[i].PaymentPromotionID;
                    dr["header"] = l[i].HeaderID;

                    // A null status is stored as "" and is written back into the item as well.
                    if (l[i].Status == null)
                    {
                        l[i].Status = "";
                    }

                    dr["status"] = l[i].Status;
                    if (!contract_date.HasValue)
                    {
                        dr["contract_date"] = DBNull.Value;
                    }
                    else
                    {
                        dr["contract_date"] = contract_date;
                    }
                    if (!l[i].franchise_rate.HasValue)
                    {
                        dr["franchise_rate"] = DBNull.Value;
                    }
                    else
                    {
                        dr["franchise_rate"] = l[i].franchise_rate;
                    }


                    dr["mailing_id"] = l[i].MailingID;
                    dr["cover_id"] = l[i].CoverID;
                    dr["coverType_id"] = l[i].CoverTypeID;
                    dr["zones"] = l[i].Zone;
                    dr["tax"] = l[i].TAX;
                    // decimal.Round rounds half to even, so an HST of 12.345 is stored as 12.34
                    // and 12.355 as 12.36. rate keeps 10 places.
                    dr["hst"] = decimal.Round(l[i].HST, 2);
                    dr["rate"] = decimal.Round(l[i].Rate, 10);
                    dr["subtotal"] = decimal.Round(l[i].SubTotal, 2);
                    dr["ArtworkRate"] = decimal.Round(l[i].ArtworkRate, 2);
                    dr["designOpt_id"] = l[i].DesignOptID;
                    dr["total"] = decimal.Round(l[i].Total, 2);
                    dr["qty"] = l[i].QTY;
                    dr["Docket"] = l[i].Dockets;
                    // datecreated keeps the caller's value and may be null. datemod is set to now.
                    dr["datecreated"] = created_date;
                    DateTime date_now = DateTime.Now;
                    dr["datemod"] = date_now;
                    dr["EnterBy"] = ent_by;
                    dr["ModBy"] = mod_by;
                    dr["ModificationReason"] = mod_reason;
                    dr["Approval"] = l[i].Approval;
                    // ContractNum and Tracking are left unset, so they keep the column default,
                    // when their text is blank. contract_num and tracking must not be null, and
                    // tracking must parse as an int.
                    if (contract_num.Trim() != string.Empty)
                    {
                        dr["ContractNum"] = contract_num;
                    }
                    if (tracking.Trim() != string.Empty)
                    {
                        dr["Tracking"] = Convert.ToInt32(tracking);
                    }

                    // A missing commission is stored as 0.
                    if (!l[i].Commission.HasValue)
                    {
                        dr["Commission"] = 0.0M;
                    }
                    else
                    {
                        dr["Commission"] = l[i].Commission;
                    }
                    
                    dr["Notes"] = notes;
                    dr["changeorder"] = change_order;
                    if (l[i].PaymentMethodID.HasValue)
                    {
                        dr["PaymentMethodID"] = l[i].PaymentMethodID;
                    }
                    dr["bookingType_id"] = bookingType_id;
                    ds.Tables["envelope_cover_order"].Rows.Add(dr);
                    string docket = l[i].Dockets;
                    // Dockets must be comma-separated integers. An empty piece or a null Dockets
                    // throws, and the catch below rethrows.
                    List<string> dock_list = docket.Split(',').ToList();
                    for(int j=0; j<dock_list.Count; j++)
                    {
                        int dock_int = Convert.ToInt32(dock_list[j]);
                        // Each docket gets one EnvelopeDocketStatus row the first time it appears.
                        // These rows are written at once, before the order rows are sent by
                        // Update.
                        if(!IsDocketExistsInDetails(dock_int))
                        {
                            AddCoverDocketToDetails(dock_int, u_name);
                        }
                    }
                }
                // All new order rows are inserted in one Update. The database assigns their IDs,
                // and AddCoversOrdersAreas reads them back.
                adapter.Update(ds, "envelope_cover_order");
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                throw;
            }

            try
            {
                // Runs only after the order rows exist, because it looks up their IDs by
                // order_num.
                AddCoversOrdersAreas(order_num, indiv_zones_list);
            }
            catch(Exception ex)
            {
                Console.Write(ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Inserts the rows of a new order number, then its area rows. Unlike OverwriteCoverOrder,
        /// header, status, commission and the payment values come from the arguments and apply to
        /// every row, Approval starts as "N", datecreated is set to now and bookingType_id is taken
        /// from each item.
        /// </summary>
        public void SaveCoverOrder(List<EnvCoverOrderPreview1> l, int order_num, int header, string status, int enter_by,
                                   string contract_num, string tracking, int flag, string u_name, decimal commission, string notes,
                                   int paymenttype, int paymentpromotionid, string change_order, int payment_method,
                                   List<EnvZonesCoverIndivDTO> indiv_zones_list, DateTime? contract_date)
        {
            try
            {

                // Loads the schema so that SqlCommandBuilder can generate the INSERT; the fetched
                // row itself is not changed.
                string sql = "select top 1 * from envelope_cover_order";
                DataTable dt = new DataTable();
                var sqlConnection = new SqlConnection(m_conn_str);
                var cmd = new SqlCommand(sql, sqlConnection);
                var adapter = new SqlDataAdapter(cmd);
                cmd.CommandTimeout = 1800;
                DataSet ds = new DataSet();
                adapter.Fill(ds, "envelope_cover_order");
                SqlCommandBuilder SelfGeneratedCommands = new SqlCommandBuilder(adapter);

                for (int i = 0; i < l.Count; i++)
                {
                    DataRow dr = ds.Tables["envelope_cover_order"].NewRow();

                    dr["PaymentMethodID"] = payment_method;
                    dr["Flag"] = flag;
                    dr["order_num"] = order_num;
                    dr["Application"] = "Desktop";
                    dr["header"] = header;
                    dr["status"] = status;
                    dr["mailing_id"] = l[i].MailingID;
                    dr["cover_id"] = l[i].CoverID;
                    dr["coverType_id"] = l[i].CoverTypeID;
                    dr["zones"] = l[i].Zone;

                    if (!l[i].franchise_rate.HasValue)
                    {
                        dr["franchise_rate"] = DBNull.Value;
                    }
                    else
                    {
                        dr["franchise_rate"] = l[i].franchise_rate;
                    }

                    dr["tax"] = l[i].TAX;
                    // Money values are rounded half to even to 2 places, and rate to 10.
                    dr["hst"] = decimal.Round(l[i].HST, 2);
                    dr["rate"] = decimal.Round(l[i].Rate, 10);
                    dr["subtotal"] = decimal.Round(l[i].SubTotal, 2);
                    dr["total"] = decimal.Round(l[i].Total, 2);
                    dr["designOpt_id"] = l[i].DesignOptID;
                    dr["ArtworkRate"] = decimal.Round(l[i].ArtworkRate, 2);
                    dr["qty"] = l[i].QTY;
                    dr["EnterBy"] = enter_by;
                    dr["Docket"] = l[i].Dockets;
                    dr["Approval"] = "N";
                    dr["paymentdetail"] = paymenttype;
                    dr["paymentpromotionid"] = paymentpromotionid;
                    // Blank contract or tracking text leaves those columns unset. Neither argument
                    // may be null, and tracking must parse as an int.
                    if (contract_num.Trim() != string.Empty)
                    {
                        dr["ContractNum"] = contract_num;
                    }
                    if (tracking.Trim() != string.Empty)
                    {
                        dr["Tracking"] = Convert.ToInt32(tracking);
                    }
                    dr["Commission"] = commission;
                    dr["Notes"] = notes;
                    dr["changeorder"] = change_order;
                    DateTime date_time = DateTime.Now;
                    dr["datecreated"] = date_time;
                    if(!contract_date.HasValue)
                    {
                        dr["contract_date"] = DBNull.Value;
                    }
                    else
                    {
                        dr["contract_date"] = contract_date;
                    }
                    dr["bookingType_id"] = l[i].BookingTypeID;
                    ds.Tables["envelope_cover_order"].Rows.Add(dr);

                    string docket = l[i].Dockets;
                    // Each docket must parse as an int. A docket seen for the first time gets an
                    // EnvelopeDocketStatus row before the order rows are inserted.
                    List<string> dock_list = docket.Split(',').ToList();
                    for (int j = 0; j < dock_list.Count; j++)
                    {
                        int dock_int = Convert.ToInt32(dock_list[j]);

                        if (!IsDocketExistsInDetails(dock_int))
                        {
                            AddCoverDocketToDetails(dock_int, u_name);
                        }
                    }
                }
                adapter.Update(ds, "envelope_cover_order");
            }
            catch (Exception)
            {
                throw;
            }

            

            try
            {
                AddCoversOrdersAreas(order_num, indiv_zones_list);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Inserts one area row per zone ID for every saved row of order_num. Each row takes the
        /// zones of the indiv_zones_list entries that have the same mailing and cover. Example: a
        /// row with ID 80, mailing 4 and cover 9, and an entry (4, 9, "11,12"), gives rows (80, 11)
        /// and (80, 12).
        /// </summary>
        private void AddCoversOrdersAreas(int order_num, List<EnvZonesCoverIndivDTO> indiv_zones_list)
        {
            try
            {
                string sql1 = "select top 1 * from envelope_cover_order_area";
                DataTable dt1 = new DataTable();
                var sqlConnection1 = new SqlConnection(m_conn_str);
                var cmd1 = new SqlCommand(sql1, sqlConnection1);
                var adapter1 = new SqlDataAdapter(cmd1);
                cmd1.CommandTimeout = 1800;
                DataSet ds1 = new DataSet();
                adapter1.Fill(ds1, "envelope_cover_order_area");
                SqlCommandBuilder SelfGeneratedCommands1 = new SqlCommandBuilder(adapter1);
                // The IDs are read from the database, so the order rows must already be saved. Two
                // saved rows with the same mailing and cover each receive all the matching zones.
                List<EnvZonesCoverIndivDTO> order_ids = GetCoverOrderIds(order_num);
                for (int j = 0; j < order_ids.Count; j++)
                {
                    int order_id = order_ids[j].ID;
                    int mailing_id = order_ids[j].MailingID;
                    int cover_id = order_ids[j].CoverID;
                    List<EnvZonesCoverIndivDTO> list = indiv_zones_list.Where(p => p.MailingID == mailing_id && p.CoverID == cover_id).ToList();
                    for (int i = 0; i < list.Count; i++)
                    {
                        string Zones = list[i].ZonesID;
                        // ZonesID must be comma-separated integers, because an empty or
                        // non-numeric piece makes Convert.ToInt32 throw. The rows are inserted
                        // only after every order and zone has been processed.
                        List<string> zones_list = Zones.Split(',').ToList();

                        for (int k = 0; k < zones_list.Count; k++)
                        {
                            int zone_id = Convert.ToInt32(zones_list[k]);
                            DataRow dr1 = ds1.Tables["envelope_cover_order_area"].NewRow();
                            dr1["OrderID"] = order_id;
                            dr1["ZoneID"] = zone_id;
                            ds1.Tables["envelope_cover_order_area"].Rows.Add(dr1);
                        }
                    }

                }
                adapter1.Update(ds1, "envelope_cover_order_area");
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the ID, mailing_id and cover_id of each envelope_cover_order row with the given
        /// order number, and an empty list when there are none.
        /// </summary>
        private List<EnvZonesCoverIndivDTO> GetCoverOrderIds(int order_num)
        {
            List<EnvZonesCoverIndivDTO> retList1 = new List<EnvZonesCoverIndivDTO>();
            string sql = "select ID, mailing_id, cover_id from envelope_cover_order where order_num = " + order_num.ToString();
            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvZonesCoverIndivDTO item1 = new EnvZonesCoverIndivDTO();
                item1.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                item1.MailingID =  Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString());
                item1.CoverID = Convert.ToInt32(dt.Rows[i]["cover_id"].ToString());
                retList1.Add(item1);
            }

            return retList1;
        }
        /// <summary>
        /// Inserts one EnvelopeDocketStatus row holding the docket number, the current time and the
        /// user name. The TOP 1 select loads only the schema that SqlCommandBuilder needs for the
        /// insert.
        /// </summary>
        private void AddCoverDocketToDetails(int dock_num, string u_name)
        {
            string sql = "select top 1 * from EnvelopeDocketStatus order by id";
            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var adapter = new SqlDataAdapter(cmd);
            cmd.CommandTimeout = 1800;
            DataSet ds = new DataSet();
            adapter.Fill(ds, "EnvelopeDocketStatus");
            SqlCommandBuilder SelfGeneratedCommands = new SqlCommandBuilder(adapter);
            DataRow dr = ds.Tables["EnvelopeDocketStatus"].NewRow();
            dr["DocketID"] = dock_num;
            dr["OperationDate"] = DateTime.Now;
            dr["UserName"] = u_name;
            ds.Tables["EnvelopeDocketStatus"].Rows.Add(dr);
            adapter.Update(ds, "EnvelopeDocketStatus");
        }

        /// <summary>
        /// Counts the EnvelopeDocketStatus rows for the docket. COUNT(*) always returns one row, so
        /// reading Rows[0] is valid even when the count is 0.
        /// </summary>
        private Boolean IsDocketExistsInDetails(int dock_num)
        {
            string sql = "select COUNT(*) as RES from envelopedocketstatus where DocketID = " + dock_num.ToString();

            DataTable dt = new DataTable();
            var sqlConnection = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, sqlConnection);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            if (Convert.ToInt32(dt.Rows[0]["RES"].ToString()) == 0)
            {
                return false;
            }

            return true;
        }       
    }
}
