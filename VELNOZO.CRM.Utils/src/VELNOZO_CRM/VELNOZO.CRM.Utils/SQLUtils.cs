/*
 * Reads and updates the CRM's SQL Server tables for envelope, cover and digital orders. Some
 * methods return report rows as DataTables, and others move orders to a different sales header.
 * Every method builds its SQL as text and fills named placeholders such as @circcond with
 * fragments by string replacement. Real SqlCommand parameters carry only text values such as
 * campaign, code and division. Most methods open their own connection from the m_conn_str field,
 * so calls need no particular order; UpdateSoloReqDate hands its statement to executeSql instead.
 * Envelope-order transfers run stored procedures, while cover and digital transfers issue direct
 * UPDATE statements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Telerik.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Data;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Returns the rows of one mailing joined across docket, order, area, contact and latest
        /// docket status. circ picks the circulation column and the area flag: 0 selects the house
        /// figures, and any other value selects the apartment ones. campaign and z_code narrow the
        /// rows only when they are non-blank after trimming, which gives four query variants. Both
        /// must be non-null because Trim is called on them.
        /// </summary>
        public DataTable GetInsertionOrderData(int mailing_id, string campaign, string z_code, int circ)
        {
            string circcond_str = "";
            string circfield_str = "";
            // Example: circ = 0 turns @circfield into ea.circulation as Circ and appends and
            // eoa.ishause = 1, so only areas flagged ishause come back. circ = 2 uses
            // circulationAPT and isapt instead.
            if (circ == 0)
            {
                circcond_str = " and eoa.ishause = 1";
                circfield_str = "ea.circulation as Circ";
            }
            else
            {
                circcond_str = " and eoa.isapt = 1";
                circfield_str = "ea.circulationAPT as Circ";
            }

            DataTable io_data = new DataTable();

            string sql_str = "";
            // Blank campaign and blank code returns every area of the mailing that has a code. A
            // value of only spaces counts as blank in these tests, but the branches below send the
            // untrimmed value as the parameter.
            if (campaign.Trim() == string.Empty && z_code.Trim() == string.Empty)
            {
                // DockStatus tries its WHEN branches in order, and the first match wins. The test
                // (CreativeReceived = 1 or CreativeReceived <> 1) holds for any non-null value, so
                // it only rules out NULL. Example: Completed 1, Approved 1, Printing 1 and Bindery
                // 0 fails In Stock and yields Printing. When no status row joins, every flag is
                // NULL and the result is Unknown. The subquery keeps only the status row with the
                // highest ID per docket. Orders with status C, L, Q, A, R, S or D are excluded.
                sql_str = "select distinct eoa.runout_rep, @circfield, ed.Instructions, ea.code, ea.campaign, ea.name, eoa.quantity, stat.statusName, con.companyname AS CompanyName, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, u.shortname AS REP, es.description AS Size, ed.Location as Location,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof,eds.Approved as Approved, \r\neds.Printing as Printing, eds.CreativeReceived as CRR, eds.Bindery as Bind,\r\n\r\ncase when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\n\r\nelse 'Unknown' end  as DockStatus \r\n\r\n\r\n\r\nfrom EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails con on con.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_mailing em on em.id = ed.DocketMailingID\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join clientstatus stat on stat.statusId = con.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\nand eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\nwhere DocketMailingID = " + mailing_id.ToString() + " and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' @circcond ";
            }
            else if (campaign.Trim() != string.Empty && z_code.Trim() == string.Empty)
            {
                // With a campaign only, the query adds ea.campaign = @campaign, and the code is
                // required only to be non-null.
                sql_str = "select distinct eoa.runout_rep, @circfield, ed.Instructions, ea.code, ea.campaign, ea.name, eoa.quantity, stat.statusName, con.companyname AS CompanyName, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, u.shortname AS REP, es.description AS Size, ed.Location as Location,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof,eds.Approved as Approved, \r\neds.Printing as Printing, eds.CreativeReceived as CRR, eds.Bindery as Bind,\r\n\r\ncase when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\n\r\nelse 'Unknown' end  as DockStatus \r\n\r\n\r\n\r\nfrom EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails con on con.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_mailing em on em.id = ed.DocketMailingID\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join clientstatus stat on stat.statusId = con.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\nand eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\nwhere DocketMailingID = " + mailing_id.ToString() + "and ea.campaign = @campaign and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' @circcond ";
            }
            else if (campaign.Trim() == string.Empty && z_code.Trim() != string.Empty)
            {
                // With a code only, the query adds ea.code = @z_code and leaves the campaign
                // unfiltered.
                sql_str = "select distinct eoa.runout_rep, @circfield, ed.Instructions, ea.code, ea.campaign, ea.name, eoa.quantity, stat.statusName, con.companyname AS CompanyName, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, u.shortname AS REP, es.description AS Size, ed.Location as Location,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof,eds.Approved as Approved, \r\neds.Printing as Printing, eds.CreativeReceived as CRR, eds.Bindery as Bind,\r\n\r\ncase when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\n\r\nelse 'Unknown' end  as DockStatus \r\n\r\n\r\n\r\nfrom EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails con on con.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_mailing em on em.id = ed.DocketMailingID\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join clientstatus stat on stat.statusId = con.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\nand eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\nwhere DocketMailingID = " + mailing_id.ToString() + "and ea.code = @z_code and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' @circcond ";
            }
            else
            {
                // With both given, the area must match the code and the campaign.
                sql_str = "select distinct eoa.runout_rep, @circfield, ed.Instructions, ea.code, ea.campaign, ea.name, eoa.quantity, stat.statusName, con.companyname AS CompanyName, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, u.shortname AS REP, es.description AS Size, ed.Location as Location,\r\neds.CreativeCompleted as Completed, eds.OnProof as Proof,eds.Approved as Approved, \r\neds.Printing as Printing, eds.CreativeReceived as CRR, eds.Bindery as Bind,\r\n\r\ncase when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Received' \r\nwhen eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\nwhen eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\n\r\nelse 'Unknown' end  as DockStatus \r\n\r\n\r\n\r\nfrom EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails con on con.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join envelope_mailing em on em.id = ed.DocketMailingID\r\nleft join envelope_stock es on es.id = ed.StockID\r\nleft join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join clientstatus stat on stat.statusId = con.clientStatus\r\n\r\nleft join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\nand eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\nwhere DocketMailingID = " + mailing_id.ToString() + "and ea.code = @z_code and ea.campaign = @campaign and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' @circcond ";
            }

            // Placeholders are swapped for literal SQL before the command is built, so they are
            // never parameters. Each placeholder name must not occur inside another, or one
            // Replace would corrupt the other.
            sql_str = sql_str.Replace("@circcond", circcond_str);
            sql_str = sql_str.Replace("@circfield", circfield_str);

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand my_command = new SqlCommand(sql_str, myConnection);
            // Both parameters are added in every branch, even when the chosen query names neither
            // of them.
            my_command.Parameters.AddWithValue("@campaign", campaign);
            my_command.Parameters.AddWithValue("@z_code", z_code);
            SqlDataAdapter my_adapter = new SqlDataAdapter(my_command);
            // Fill opens the closed connection itself and closes it again once the rows are read.
            my_adapter.Fill(io_data);

            return io_data;
        }

        /// <summary>
        /// Moves the cover orders whose id is in orders_id to the sales header header. It also
        /// stamps them with today's date and with u_id as the modifying user. orders_id is
        /// converted into the IN list by ToIdList.
        /// </summary>
        public void SplitCovMailingsByHeader(int header, string orders_id, int u_id)
        {
            DateTime dt = System.DateTime.Now;
            // Only the local date is stored, formatted as yyyy/MM/dd, so the time of day is not
            // kept.
            string s = dt.ToString("yyyy/MM/dd");

            string upd_mod_date_str = " ,datemod = '" + s + "', modby = " + u_id.ToString() + " ";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            // This matches rows by id, whereas MakeCovTransfer matches cover orders by order_num.
            string sql_str = "update envelope_cover_order set header = " + header.ToString() + " @upd_mod_date_str where id in(" + ToIdList(orders_id) + ")";
            sql_str = sql_str.Replace("@upd_mod_date_str", upd_mod_date_str);

            myCommand.CommandText = sql_str;
            myCommand.ExecuteNonQuery();

            // The connection was opened by hand above, so it is closed by hand here once the
            // update has run.
            myConnection.Close();
        }

        /// <summary>
        /// Sets a docket's SoloReqDate to the date part of SoloReqDateValue, written as yyyy-MM-dd,
        /// so any time component is dropped.
        /// </summary>
        public void UpdateSoloReqDate(int EnvelopeDocketID, DateTime SoloReqDateValue)
        {
            string updateSQlStmt = "update envelopedocket set SoloReqDate = '" + SoloReqDateValue.ToString("yyyy-MM-dd") + "' where id = " + EnvelopeDocketID.ToString();

            executeSql(updateSQlStmt);
        }

        /// <summary>
        /// Passes the new header id and the order-id string to a stored procedure that does the
        /// move. Unlike SplitCovMailingsByHeader, no ToIdList conversion happens here, so the
        /// procedure receives the string exactly as given.
        /// </summary>
        public void SplitEnvMailingsByHeader(int header, string orders_id)
        {
            // The using block disposes of the connection even when the procedure throws.
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();

                SqlCommand cmd = new SqlCommand("UpdateEnvelopeOrderAndSharedSoloDocketWithNewHeaderIdandOrderString", myConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@HeaderId", header);
                cmd.Parameters.AddWithValue("@OrderIds", orders_id);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception exception)
                {
                    // Only the inner exception is written to the console, which prints an empty
                    // line when there is none. throw; then rethrows the original exception with
                    // its stack trace, so callers still see the failure.
                    Console.WriteLine(exception.InnerException);
                    throw;
                }
            }
        }

        /// <summary>
        /// Moves the envelope orders whose order numbers are in ids to header to_header in one
        /// stored-procedure call. The numbers travel as a table rather than as a comma string.
        /// </summary>
        public void MakeEnvTransfer(List<int> ids, int to_header)
        {
            List<OrderNumberDTO> ListOfOrders = new List<OrderNumberDTO>();
            // Each order number gets a 1-based sequence Id in list order. For example, ids [501,
            // 733] become rows (1, 501) and (2, 733). Duplicate numbers stay as separate rows.
            int ind1 = 0;
            foreach (var ee in ids)
            {
                ind1 = ind1 + 1;
                ListOfOrders.Add(new OrderNumberDTO { Id = ind1, OrderNumber = ee });
            }

            // The resulting table is what the procedure receives as @OrderNumbers.
            DataTable dt = ListOfOrders.ToDataTable();

            // With an empty list, no database call is made and the method does nothing beyond
            // building the table.
            if (ids.Count > 0)
            {
                using (SqlConnection myConnection = new SqlConnection(m_conn_str))
                {
                    myConnection.Open();

                    SqlCommand cmd = new SqlCommand("UpdateEnvelopeOrderAndSharedSoloDocketWithNewHeaderIdandOrders", myConnection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@HeaderId", to_header);
                    // AddWithValue with a DataTable sends it as a structured, table-valued
                    // parameter. Its columns must line up with the table type the procedure
                    // declares.
                    cmd.Parameters.AddWithValue("@OrderNumbers", dt);
                    // The timeout is 1200 seconds, twenty minutes, in place of the 30-second
                    // default.
                    cmd.CommandTimeout = 1200;

                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception exception)
                    {
                        // This logs and rethrows in the same way as SplitEnvMailingsByHeader.
                        Console.WriteLine(exception.InnerException);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the digital orders whose ids are in from_l to header header and sets date_modified
        /// to today's local date. Unlike the cover-order updates, no modifying user is recorded.
        /// </summary>
        public void MakeDigTransfer(int header, List<int> from_l)
        {
            DateTime dt = System.DateTime.Now;
            string s = dt.ToString("yyyy/MM/dd");
            string mode_date_str = " ,date_modified = '" + s + "' ";

            string ids_str = "";
            // Builds the comma list by hand, with a comma after every item but the last. For
            // example, [4, 9, 12] gives 4,9,12.
            for (int j = 0; j < from_l.Count; j++)
            {
                ids_str = ids_str + from_l[j].ToString();
                if (j < from_l.Count - 1)
                {
                    ids_str = ids_str + ",";
                }
            }

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            // The placeholder sits right after the header number. Because the replacement text
            // begins with a space and a comma, it adds date_modified as a second SET column.
            string sql_str = "update digital_order set header_id = " + header.ToString() + "@moddateparam where id in (" + ids_str + ")";
            sql_str = sql_str.Replace("@moddateparam", mode_date_str);

            myCommand.CommandText = sql_str;
            // The update may run for up to 1200 seconds before the command times out.
            myCommand.CommandTimeout = 1200;
            myCommand.ExecuteNonQuery();

            myConnection.Close();
        }

        /// <summary>
        /// Moves cover orders to to_header, matching them by order_num, and stamps today's date and
        /// u_id as the modifying user.
        /// </summary>
        public void MakeCovTransfer(List<int> ids, int to_header, int u_id)
        {
            // string.Join produces the same comma list as the loop in MakeDigTransfer; for
            // example, [4, 9] becomes 4,9.
            string ids_str = string.Join(",", ids);

            DateTime dt = System.DateTime.Now;
            string s = dt.ToString("yyyy/MM/dd");

            string upd_mod_date_str = " ,datemod = '" + s + "', modby = " + u_id.ToString() + " ";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();
            string sql_str = "update envelope_cover_order set header = " + to_header.ToString() + " @upd_mod_date_str where order_num in( " + ids_str + ")";
            sql_str = sql_str.Replace("@upd_mod_date_str", upd_mod_date_str);

            myCommand.CommandText = sql_str;
            myCommand.CommandTimeout = 1200;
            myCommand.ExecuteNonQuery();

            myConnection.Close();
        }

        /// <summary>
        /// Lists companies with live orders in the f_mailing mailings but no live order in any
        /// s_mailing mailing, with their revenue from the first set. Both mailing arguments are id
        /// lists passed through ToIdList. rep = -99 means all reps; any other value switches to the
        /// reps_ids list, and rep is not used further. is_fr limits the rows to division div.
        /// </summary>
        public DataTable GetDataForNotInByMailing1(string f_mailing, string s_mailing, int rep, string reps_ids, string camp, bool is_fr, string div)
        {
            string fr_cond_str = "";
            string ufr_cond_str = "";

            // Both division conditions share the @div parameter, so with is_fr the area and the
            // assigned user must both be in division div.
            if (is_fr == true)
            {
                fr_cond_str = " and ea.division = @div ";
                ufr_cond_str = " and u.user_division = @div ";
            }

            string camp_cond_str = "";
            // A blank camp keeps every area that has some campaign, while a non-blank camp must
            // match exactly. Because the area join is a left join, either test also drops orders
            // with no matched area.
            if (camp.Trim() != string.Empty)
            {
                camp_cond_str = " and ea.campaign = @camp ";
            }
            else
            {
                camp_cond_str = " and ea.campaign is not null ";
            }

            DataTable io_data = new DataTable();

            string sql_str = "";

            if (rep == -99)
            {
                // REV adds each area's quantity and quantity_a, multiplies by the order's rate,
                // and treats NULLs as 0. Example: quantity 1000, quantity_a 200 and rate 0.05 give
                // 60, summed over the group. The NOT IN subquery finds contacts with a live order
                // in the second set. Live means status NULL or not one of C, L, Q, A, R, S or D.
                // Rows sort by the fourth column, Rep, then by company name.
                sql_str = "select distinct SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * IsNull(so.rate,0)) as REV, cd.companyname, c.category, (u.fname + ' ' + u.lname) as Rep, cd.contactname, cd.phone1, cd.city, cd.email from contactdetails cd\r\ninner join salesheader sh on cd.id = sh.lead_id\r\ninner join envelope_order so on sh.id = so.header_id\r\ninner join users u on u.id = sh.assignedto\r\nleft  join categories c on c.id = sh.category_id\r\n\r\nleft join envelope_order_area eoa on eoa.order_id = so.order_num and eoa.mailing_id = so.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\n\r\nwhere sh.stage = 'P' @camp_cond_str and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) and\r\ncd.id not in\r\n(\r\n   select cd.id from contactdetails cd\r\n   inner join salesheader sh on cd.id = sh.lead_id\r\n   inner join envelope_order so on sh.id = so.header_id\r\n   inner join users u on u.id = sh.assignedto\r\n   where sh.stage = 'P' and so.mailing_id in(@smailing)  and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) ) and so.mailing_id in(@fmailing) @frcondstr @ufrcondstr group by cd.companyname, c.category, u.fname, u.lname, cd.contactname, cd.phone1, cd.city, cd.email  order by 4,2";
            }
            else
            {
                // This is the same query, limited to sales headers assigned to one of reps_ids.
                sql_str = "select distinct SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * IsNull(so.rate,0)) as REV, cd.companyname, c.category, (u.fname + ' ' + u.lname) as Rep, cd.contactname, cd.phone1, cd.city, cd.email from contactdetails cd\r\ninner join salesheader sh on cd.id = sh.lead_id\r\ninner join envelope_order so on sh.id = so.header_id\r\ninner join users u on u.id = sh.assignedto\r\nleft  join categories c on c.id = sh.category_id\r\n\r\nleft join envelope_order_area eoa on eoa.order_id = so.order_num and eoa.mailing_id = so.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\n\r\n\r\nwhere sh.stage = 'P' @camp_cond_str and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) and\r\ncd.id not in\r\n(\r\n   select cd.id from contactdetails cd\r\n   inner join salesheader sh on cd.id = sh.lead_id\r\n   inner join envelope_order so on sh.id = so.header_id\r\n   inner join users u on u.id = sh.assignedto\r\n\r\n   where sh.stage = 'P' and so.mailing_id in(@smailing) and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) ) and so.mailing_id in(@fmailing) and sh.assignedto in(" + ToIdList(reps_ids) + ") @frcondstr @ufrcondstr group by cd.companyname, c.category, u.fname, u.lname, cd.contactname, cd.phone1, cd.city, cd.email order by 4,2";
            }

            // The mailing lists and condition fragments are pasted into the text. Any @camp and
            // @div the fragments bring in stay as real parameters after replacement.
            sql_str = sql_str.Replace("@smailing", ToIdList(s_mailing));
            sql_str = sql_str.Replace("@fmailing", ToIdList(f_mailing));
            sql_str = sql_str.Replace("@camp_cond_str", camp_cond_str);
            sql_str = sql_str.Replace("@frcondstr", fr_cond_str);
            sql_str = sql_str.Replace("@ufrcondstr", ufr_cond_str);

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand mycommand = new SqlCommand(sql_str, myConnection);
            mycommand.Parameters.AddWithValue("@camp", camp);
            // A null div is sent as DBNull; it is compared only when is_fr put @div into the
            // query.
            mycommand.Parameters.AddWithValue("@div", (object)div ?? DBNull.Value);
            SqlDataAdapter myadapter = new SqlDataAdapter(mycommand);
            myadapter.Fill(io_data);

            return io_data;
        }

        /// <summary>
        /// Returns companies with a live order in mailing f_mailing and none in s_mailing, without
        /// revenue. rep = -99 lists all reps; otherwise the rows are limited to headers assigned to
        /// that rep id.
        /// </summary>
        public DataTable GetDataForNotInByMailing(int f_mailing, int s_mailing, int rep)
        {
            DataTable io_data = new DataTable();

            string sql_str = "";

            if (rep == -99)
            {
                // The columns are company, category, rep name, contact, phone, city and email;
                // order by 3,1 sorts by Rep, then by company name.
                sql_str = "select distinct cd.companyname, c.category, (u.fname + ' ' + u.lname) as Rep, cd.contactname, cd.phone1, cd.city, cd.email from contactdetails cd\r\ninner join salesheader sh on cd.id = sh.lead_id\r\ninner join envelope_order so on sh.id = so.header_id\r\ninner join users u on u.id = sh.assignedto\r\nleft  join categories c on c.id = sh.category_id\r\nwhere sh.stage = 'P' and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) and\r\ncd.id not in\r\n(\r\n   select cd.id from contactdetails cd\r\n   inner join salesheader sh on cd.id = sh.lead_id\r\n   inner join envelope_order so on sh.id = so.header_id\r\n   inner join users u on u.id = sh.assignedto\r\n   where sh.stage = 'P' and so.mailing_id = " + s_mailing.ToString() + " and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) ) and so.mailing_id = " + f_mailing.ToString() + " order by 3,1";
            }
            else
            {
                sql_str = "select distinct cd.companyname, c.category, (u.fname + ' ' + u.lname) as Rep, cd.contactname, cd.phone1, cd.city, cd.email from contactdetails cd\r\ninner join salesheader sh on cd.id = sh.lead_id\r\ninner join envelope_order so on sh.id = so.header_id\r\ninner join users u on u.id = sh.assignedto\r\nleft  join categories c on c.id = sh.category_id\r\nwhere sh.stage = 'P' and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) and\r\ncd.id not in\r\n(\r\n   select cd.id from contactdetails cd\r\n   inner join salesheader sh on cd.id = sh.lead_id\r\n   inner join envelope_order so on sh.id = so.header_id\r\n   inner join users u on u.id = sh.assignedto\r\n   where sh.stage = 'P' and so.mailing_id = " + s_mailing.ToString() + " and ((so.status <> 'C' and so.status <> 'L' and so.status <> 'Q' and so.status <> 'A' and so.status <> 'R' and so.status <> 'S' and so.status <> 'D') or so.status is null) ) and so.mailing_id = " + f_mailing.ToString() + " and sh.assignedto = " + rep.ToString() + " order by 3,1";
            }

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            // The adapter opens and closes the connection itself while filling the table.
            SqlDataAdapter myadapter = new SqlDataAdapter(new SqlCommand(sql_str, myConnection));
            myadapter.Fill(io_data);

            return io_data;
        }
    }

}
