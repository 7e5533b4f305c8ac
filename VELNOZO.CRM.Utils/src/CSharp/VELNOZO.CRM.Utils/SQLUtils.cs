/*
 * Saves web-edited magazine sales, cover orders and insert orders to SQL Server. Every statement
 * runs on its own newly opened connection, with no transaction across steps, so a failure part-way
 * leaves earlier writes in place. Magazine and cover items work out rate and subtotal from
 * whichever one the caller supplied (-1 means not supplied), add tax, and write one update; cover
 * zones are then deleted and re-inserted. UpdateWebInsOrder drives the insert path: zones, a
 * mailing move, one of three docket operations, extra solo request dates, docket inventory and the
 * order row. The connection string m_conn_str is the one field these methods read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Web;

using VELNOZO.CRM.Service.Contracts.DTO;


#region ORIG

namespace VELNOZO.CRM.Utils
{   
    public partial class SQLUtils
    {
        #region SaveSales

        /// <summary>
        /// Writes one salesdetails row from the item. A rate of 0.15 with Circulation 1000 gives
        /// subtotal 150.00. With Rate -1 and SubTotal 150, the rate becomes 150 / 1000 = 0.15, kept
        /// to 10 places. If Circulation is 0 on that path, a DivideByZeroException is thrown before
        /// anything is written.
        /// </summary>
        private void UpdateWebMagItem(MagSalesData item)
        {
            int iModById = item.ModById;

            string sID = item.ID;
            decimal decSubtotal = 0;
            decimal decRate = 0;

            decimal decGST = 0;
            decimal decTotal = 0;
            // The tax is turned from a percentage into a fraction, e.g. 13 becomes 0.13. item.ID
            // must parse as an int, or Convert throws before the update runs.
            decimal decTaxRate = GetTaxByOrder(Convert.ToInt32(item.ID), "salesdetails", "salesheader_id") / 100;
            string sStatus = item.Status;
            // When both Rate and SubTotal are supplied, Rate wins, because the next branch needs
            // Rate to be -1.
            if (item.Rate != -1)
            {
                decSubtotal = item.Rate * item.Circulation;
                decSubtotal = System.Math.Round(decSubtotal, 2);
                decRate = item.Rate;
            }
            if (item.Rate == -1 && item.SubTotal != -1)
            {
                decRate = item.SubTotal / item.Circulation;
                decRate=decimal.Round(decRate, 10);
                decSubtotal = item.SubTotal;
            }
            // When neither is supplied, the row is saved with a zero rate and a zero subtotal.
            if (item.Rate == -1 && item.SubTotal == -1)
            {
                decSubtotal = 0;
                decRate = 0;
            }
            // GST is left unrounded and only the total is rounded. Subtotal 150.00 at 0.13 stores
            // gst 19.5000 and Total 169.50.
            decGST = decSubtotal * decTaxRate;
            decTotal = decSubtotal + decGST;
            decTotal = System.Math.Round(decTotal, 2);
            // A null, empty or whitespace-only CleapDeals puts a literal NULL into the SQL. Any
            // other value is sent through the @cleapdeals parameter.
            string deals = "null";
            if (item.CleapDeals == null || item.CleapDeals.Trim() == string.Empty)  
            {
                deals = "NULL";
            }
            else
            {
                deals = "@cleapdeals";
            }
            // The timestamp is formatted with the current culture and embedded as a quoted string,
            // so the database server must be able to parse that format.
            string current_modified_date = System.DateTime.Now.ToString();
            // The sizes, payment ids, computed amounts and modifier id are concatenated as text.
            // Status, logo, signed contract, deals and id go as parameters, and Application is
            // always set to 'WEBSO'.
            string sql_command_str = "update salesdetails set contractCanceled=@status,adsize = " + item.AdSize + 
                                                  ", pagerequest = " + item.PageRequest + ", Rate =  " + decRate.ToString() + 
                                                  ", subtotal = " + decSubtotal.ToString() + ", gst = " + 
                                                  decGST.ToString() + ", Total = " + decTotal.ToString() + 
                                                  ", CoverLogo = @logo, signedcontract = @sncontract, PaymentTypedetail_id = " + item.PaymentType + ", PaymentMethodID = " + item.PaymentMethod + ", cleapdeals = " + deals +
                                                  ", mag_sales_modify_date = '" + current_modified_date + "', modby_id = " + iModById + 
                                                  ", Application = 'WEBSO' where id = @id";
            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            // A null status, logo or signed contract is stored as an empty string, while a null
            // deals value or id becomes DBNull.
            sql_command.Parameters.AddWithValue("@status", sStatus ?? string.Empty);
            sql_command.Parameters.AddWithValue("@logo", item.Logo ?? string.Empty);
            sql_command.Parameters.AddWithValue("@sncontract", item.SNContract ?? string.Empty);
            sql_command.Parameters.AddWithValue("@cleapdeals", (object)item.CleapDeals ?? DBNull.Value);
            sql_command.Parameters.AddWithValue("@id", (object)sID ?? DBNull.Value);
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// For each cover item, the method records its ID, updates the order row, and then replaces
        /// all its zone rows. Deleting before inserting makes the stored zones exactly match
        /// ZonesList, and duplicates in the list become duplicate rows. If ZonesList is null, an
        /// exception is thrown after the update and delete have already committed. The returned
        /// list holds the IDs in input order. rep_id is written as ModBy.
        /// </summary>
        public ArrayList UpdateCoversOrder(List<CoverSalesData> items, int rep_id)
        {
            ArrayList ordersList = new ArrayList();
            for (int i = 0; i < items.Count; i++)
            {
                ordersList.Add(items[i].ID);
                UpdateWebCovItem(items[i], rep_id);
                DeleteZoneFromCover(items[i].ID);
                for (int j = 0; j < items[i].ZonesList.Count; j++)
                {
                    AddZoneToCover(items[i].ID, items[i].ZonesList[j].ID.ToString());
                }
            }
            return ordersList;
        }

        /// <summary>
        /// Inserts one order-to-zone link per call, each on its own connection.
        /// </summary>
        private void AddZoneToCover(string order_id, string zone_id)
        {
            string sql_command_str = "insert into envelope_cover_order_area (OrderID, ZoneID) values (@orderid, @zoneid)";

            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlCommand cm = new SqlCommand
            {
                Connection = cn
            };
            cm.Parameters.AddWithValue("@orderid", (object)order_id ?? DBNull.Value);
            cm.Parameters.AddWithValue("@zoneid", (object)zone_id ?? DBNull.Value);
            cn.Open();
            cm.CommandText = sql_command_str;
            cm.ExecuteNonQuery();
            cn.Close();
        }

        /// <summary>
        /// Removes every zone link of the order, so a later AddZoneToCover loop rebuilds the set
        /// from scratch.
        /// </summary>
        private void DeleteZoneFromCover(string order_id)
        {
            string sql_command_str = "delete from envelope_cover_order_area where OrderID = @orderid";

            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlCommand cm = new SqlCommand
            {
                Connection = cn
            };
            cm.Parameters.AddWithValue("@orderid", (object)order_id ?? DBNull.Value);
            cn.Open();
            cm.CommandText = sql_command_str;
            cm.ExecuteNonQuery();
            cn.Close();
        }

        /// <summary>
        /// SqlDataAdapter.Fill opens and closes the connection itself. An order with no zones gives
        /// an empty list, and a NULL zoneid makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        private List<int> GetCoversZonesByOrder(string order_id)
        {
            List<int> zonesList = new List<int>();
            string sql_command_str = "select zoneid from envelope_cover_order_area where OrderID = @orderid";

            DataTable spl = new DataTable();
            SqlCommand sql_command = new SqlCommand(sql_command_str, new SqlConnection(m_conn_str));
            sql_command.Parameters.AddWithValue("@orderid", (object)order_id ?? DBNull.Value);
            SqlDataAdapter sda = new SqlDataAdapter(sql_command);

            sda.Fill(spl);

            for (int i = 0; i < spl.Rows.Count; i++)
            {
                zonesList.Add(Convert.ToInt32(spl.Rows[i]["zoneid"].ToString()));
            }
            return zonesList;
        }

        /// <summary>
        /// Unlike the magazine path, the first branch also needs OrderSubtotal to be -1. When both
        /// Rate and OrderSubtotal are supplied, no branch matches and the rate and subtotal stay 0.
        /// A rate of 2.5 over 40 zones gives a subtotal of 100.00.
        /// </summary>
        private void UpdateWebCovItem(CoverSalesData item, int rep_id)
        {
            decimal decTax = 0;
            decimal decSubtotal = 0;
            decimal decRate = 0;
            decimal decTotal = 0;

            string sStatus = item.Status;
            if (item.OrderSubtotal == -1 && item.Rate != -1)
            {
                decSubtotal = item.Rate * item.ZonesQuantity;
                decSubtotal = System.Math.Round(decSubtotal, 2);
                decRate = item.Rate;
            }
            if (item.Rate == -1 && item.OrderSubtotal != -1)
            {
                // If ZonesQuantity is 0 here, a DivideByZeroException is thrown.
                decRate = item.OrderSubtotal / item.ZonesQuantity;
                decRate = decimal.Round(decRate, 10);
                decSubtotal = item.OrderSubtotal;
            }
            if (item.Rate == -1 && item.OrderSubtotal == -1)
            {
                decSubtotal = 0;
                decRate = 0;
            }
            // item.Tax is a percentage. Tax 13 on subtotal 200 gives hst 26 and total 226.00; a
            // zero on either side gives no tax.
            if ((decSubtotal == decimal.Zero) || (item.Tax == decimal.Zero))
            {
                decTax = 0;
            }
            else
            {
                decTax = ((item.Tax * decSubtotal) / 100);
            }

            decTotal = decSubtotal + decTax;
            decTotal = decimal.Round(decTotal, 2);

            string current_modified_date = System.DateTime.Now.ToString();
            // The tax column gets the percentage and the hst column gets the computed amount.
            // rep_id is written as ModBy.
            string sql_command_str = "update envelope_cover_order set status=@status,cover_id = " + item.ProductID +
                                                  ",  qty = " + item.ZonesQuantity + ", tax = " + item.Tax +
                                                  ", hst = " + decTax.ToString() + ", rate = " + decRate.ToString() +
                                                  ", subtotal = " + decSubtotal.ToString() + ", total = " +
                                                  decTotal.ToString() + ", ModBy = " + rep_id + ", paymentdetail = " + item.PaymentType + ", PaymentMethodID = " + item.PaymentMethod + ", datemod = '" +
                                                  current_modified_date + "', Application = 'WEBSO' where id = @id";
            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_command.Parameters.AddWithValue("@status", sStatus ?? string.Empty);
            sql_command.Parameters.AddWithValue("@id", (object)item.ID ?? DBNull.Value);
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }
        #endregion

        #region SaveOrders

        /// <summary>
        /// Replaces the zone rows of one order on one mailing. The delete runs first, so the insert
        /// loop leaves exactly the given zones. The arguments to DeleteZones are passed mailing
        /// first, which matches its parameter order.
        /// </summary>
        private void ZonesChanged(List<int> Zones, int order_num, int mailing_id)
        {
            DeleteZones(mailing_id, order_num);

            for (int i = 0; i < Zones.Count; i++)
            {
                Overwritezones(order_num, mailing_id, Zones[i]);
            }
        }

        private void Overwritezones(int order_num, int mailing_id, int area_id)
        {
            string sql_command_str = @"insert into envelope_order_area (order_id, area_id, quantity, runout, runout_rep, mailing_id, ishause, isapt, quantity_a, runout_a, runout_rep_a)
                 select  @orderidparam, @areaidparam,  circulation, 0, 0, @mailingidparam, 1, 0, 0, 0, 0  from envelope_area where id = @areaidparam";
            sql_command_str = sql_command_str.Replace("@orderidparam", order_num.ToString());
            sql_command_str = sql_command_str.Replace("@areaidparam", area_id.ToString());
            sql_command_str = sql_command_str.Replace("@mailingidparam", mailing_id.ToString());

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// Deletes only the rows matching both the order number and the mailing, so other mailings
        /// of the same order keep their zones.
        /// </summary>
        private void DeleteZones(int mailing_num, int order_num)
        {
            string sql_command_str = "delete from envelope_order_area where order_id = " + order_num + " and mailing_id = " + mailing_num;

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// Matches by the envelopedocket row id. GetOrigMailingDocketID can pass -1 here.
        /// </summary>
        private void UpdateMailingInDockets(int id, int mailing_id)
        {
            string sql_command_str = "Update envelopedocket set DocketMailingID = " + mailing_id.ToString() + " where id = " + id.ToString();

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// Points the order row, matched by its id rather than its order number, at the new
        /// mailing.
        /// </summary>
        private void UpdateMailingInOrder(int id, int mailing_id)
        {
            string sql_command_str = "Update envelope_order set mailing_id = " + mailing_id.ToString() + " where id = " + id.ToString();

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// Only zone rows still on the original mailing orig are moved, so rows already under
        /// mailing_id are left alone.
        /// </summary>
        private void UpdateMailingInZones(int mailing_id, int zone_id, int order_num, int orig)
        {
            string sql_command_str = "Update envelope_order_area set mailing_id = " + mailing_id.ToString() + 
                      " where order_id = " + order_num.ToString() + " and area_id = " + zone_id.ToString() + " and mailing_id = " + orig.ToString();

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// Returns the ID of the first docket row for this docket number, order and mailing, or -1
        /// when there is none.
        /// </summary>
        private int GetOrigMailingDocketID(int order_num, int docket_num, int mailing_id)
        {
            int id = -1;

            string sql_command_str = @"select ID from envelopedocket where docketnumber = " + docket_num +
                                                        " and DocketOrderID = " + order_num.ToString() +
                                                        " and DocketMailingID = " + mailing_id.ToString();


            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            if (spl.Rows.Count == 0)
            {
                return id;
            }

            id = Convert.ToInt32(spl.Rows[0]["id"].ToString());
            return id;
        }

        /// <summary>
        /// A null or empty list returns before the delete, so stored dates stay as they are.
        /// Otherwise, rows under OldMailingID are deleted and each date is re-inserted under
        /// MailingID. Both statements use the same DocketNum, which the caller passes as the target
        /// docket.
        /// </summary>
        private void UpdateExtSoloReqDates(int MailingID, int OldMailingID, int DocketNum, List<ExtSoloReqDates> ExtSoloReqDates)
        {
            if (ExtSoloReqDates == null || ExtSoloReqDates.Count == 0)
                return;
            string sql_command_str = "delete from ExtSoloReqDates where mailing_id=" + OldMailingID.ToString() + " and docket_num=" + DocketNum.ToString();
            executeSql(sql_command_str);
            for (int i = 0; i < ExtSoloReqDates.Count; i++)
            {
                var elem = ExtSoloReqDates[i];
                sql_command_str = "insert into ExtSoloReqDates(mailing_id,docket_num,solo_req_date,SoloQty) " +
                    "values(@mailingid, @docketnum, @soloreqdate, @soloqty)";
                SqlConnection sql_conn = new SqlConnection(m_conn_str);
                SqlCommand sql_command = new SqlCommand
                {
                    Connection = sql_conn
                };
                sql_command.Parameters.AddWithValue("@mailingid", MailingID);
                sql_command.Parameters.AddWithValue("@docketnum", DocketNum);
                sql_command.Parameters.AddWithValue("@soloreqdate", (object)elem.solo_req_date ?? DBNull.Value);
                sql_command.Parameters.AddWithValue("@soloqty", (object)elem.SoloQty ?? DBNull.Value);
                sql_conn.Open();
                sql_command.CommandText = sql_command_str;
                sql_command.ExecuteNonQuery();
                sql_conn.Close();
            }
        }

        /// <summary>
        /// Processes each insert order in turn, and the returned list holds their OrderIDs in input
        /// order. The steps run in this order: zone rewrite, mailing move, choice of operation,
        /// solo dates, then the docket work for that operation. Every step commits on its own.
        /// </summary>
        public ArrayList UpdateWebInsOrder(List<UpdInsOrder> list)
        {
            ArrayList ordersList = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                ordersList.Add(list[i].OrderID);
                // Zones are rewritten under the new MailingID, before any mailing move below.
                if (list[i].IsZonesChanged && list[i].ZonesList != null)
                {
                    ZonesChanged(list[i].ZonesList, list[i].OrderNum, list[i].MailingID);
                }
                // The docket row id is looked up while the row still carries OrigMailingID. That
                // is why the lookup must come before UpdateMailingInDockets changes
                // DocketMailingID.
                if (list[i].MailingID != list[i].OrigMailingID)
                {
                    int docket_id = GetOrigMailingDocketID(list[i].OrderNum, list[i].DocketNum, list[i].OrigMailingID);
                    UpdateMailingInOrder(list[i].OrderID, list[i].MailingID);
                    UpdateMailingInDockets(docket_id, list[i].MailingID);
                    for (int j = 0; list[i].ZonesList != null && j < list[i].ZonesList.Count; j++)
                    {
                        UpdateMailingInZones(list[i].MailingID, list[i].ZonesList[j], list[i].OrderNum, list[i].OrigMailingID);
                    }
                }

                // 1 - docket new, 2 - moved, 3 - update
                int operation, target_docket_id;
                operation = -1;
                target_docket_id = 0;
                // DocketNum -1 selects operation 1. Operation 2 is chosen when IsMovedDocket says
                // so. For both, the docket worked on is the one now stored for this order and
                // mailing. Otherwise, operation 3 uses the given DocketNum directly.
                if (list[i].DocketNum == -1)
                {
                    operation = 1;
                    target_docket_id = GetWebDocketNumByMailingAndOrder(list[i].MailingID, list[i].OrderNum);
                }
                else if (IsMovedDocket(list[i].MailingName, list[i].OrderNum, list[i].DocketNum))
                {
                    operation = 2;
                    target_docket_id = GetWebDocketNumByMailingAndOrder(list[i].MailingID, list[i].OrderNum);
                }
                else
                {
                    operation = 3;
                    target_docket_id = list[i].DocketNum;
                }
                // Solo request dates are rewritten before the docket operation runs, keyed by the
                // chosen target docket.
                UpdateExtSoloReqDates(list[i].MailingID, list[i].OrigMailingID, target_docket_id, list[i].ExtSoloReqDates);
                if (operation == 1)
                {
                    #region New
                    // step 0
                    int global = -1;
                    // The counter read from GetGlobalValue(2) is incremented here and written back
                    // with UpdateGlobalValue after UpdateOperationDataForOperation1 has used it.
                    global = GetGlobalValue(2);
                    global++;

                    string is_inv;
                    int max_val;
                    string ids;
                    // GetStep0 returns the other order ids on the target docket, the run size and
                    // the inventory flag.
                    GetStep0(list[i].OrderID, list[i].OrderNum, target_docket_id, out is_inv, out max_val, out ids);
                    int inv = 0;
                    // When other orders share the docket, their combined quantities come from
                    // GetQTY. This order's zones, solo and print-only quantities are added only
                    // when HowManySameDockets counts more than one. The CalculateInv result is
                    // cast to int and written to the docket.
                    if (ids != string.Empty)
                    {
                        int combined_zones, combined_non_zones;
                        GetQTY(out combined_zones, out combined_non_zones, ids);
                        if (HowManySameDockets(list[i].OrderNum, target_docket_id) > 1)
                        {
                            combined_zones += list[i].ZonesQTY;
                            combined_non_zones = combined_non_zones + list[i].SoloQTY + list[i].PrintOnlyQTY;
                        }
                        long vals = CalculateInv(combined_zones, combined_non_zones, max_val);
                        UpdateInventory(target_docket_id, (int)vals);
                        inv = (int)vals;
                    }
                    else
                    {
                        ids = list[i].OrderID.ToString();
                        long vals = CalculateInv(list[i].ZonesQTY, list[i].SoloQTY + list[i].PrintOnlyQTY, max_val);
                        UpdateInventory(target_docket_id, (int)vals);
                        inv = (int)vals;
                    }


                    UpdateOperationDataForOperation1(global, list[i], list[i].OrderID, inv);


                    // step 1
                    UpdateGlobalValue(2, global);

                    // After the new data is written, the docket rows of this order and mailing
                    // under the target number are deleted. A status cleanup follows when
                    // IsDeleteStatus allows it.
                    DeleteOldDocket(list[i].OrderNum, list[i].MailingID, target_docket_id);

                    if (IsDeleteStatus(target_docket_id))
                    {
                        DeleteOldDocketStatus(target_docket_id);
                    }
                    #endregion
                }
                if (operation == 3)
                {
                    #region Update
                    // Inventory is recomputed only when the docket is flagged Y.
                    string is_inv;
                    int max_val;
                    string ids;
                    GetStep0(list[i].OrderID, list[i].OrderNum, target_docket_id, out is_inv, out max_val, out ids);

                    if (is_inv == "Y")
                    {
                        if (ids != string.Empty)
                        {
                            int combined_zones, combined_non_zones;
                            GetQTY(out combined_zones, out combined_non_zones, ids);
                            if (HowManySameDockets(list[i].OrderNum, target_docket_id) > 1)
                            {
                                combined_zones += list[i].ZonesQTY;
                                combined_non_zones = combined_non_zones + list[i].SoloQTY + list[i].PrintOnlyQTY;
                            }
                            long val = CalculateInv(combined_zones, combined_non_zones, max_val);
                            UpdateInventory(target_docket_id, (int)val);
                        }
                        else
                        {
                            ids = list[i].OrderID.ToString();
                            long val = CalculateInv(list[i].ZonesQTY, list[i].SoloQTY + list[i].PrintOnlyQTY, max_val);
                            UpdateInventory(target_docket_id, (int)val);
                        }
                    }
                    // The current order is appended to ids, so "12,15" with OrderID 20 becomes
                    // "12,15,20". With no other orders and a Y flag, this gives "20,20"; with no
                    // other orders and an N flag, it gives ",20".
                    string updated_ids = ids.ToString() + "," + list[i].OrderID.ToString();
                    UpdateOperationDataForOperation3(target_docket_id, updated_ids, list[i], list[i].OrderID);
                    #endregion
                }
                if (operation == 2)
                {
                    #region Moved
                    // Operation 2 moves the order to the docket named by DocketNum. inv3 is
                    // computed from every order already there plus this order's quantities,
                    // limited by that docket's run size.
                    int combined_zones = 0, combined_non_zones = 0;

                    int this_solo = list[i].PrintOnlyQTY + list[i].SoloQTY;
                    int this_zones = list[i].ZonesQTY;

                    int limit = 0;
                    string target_is_inv;
                    string ids3 = GetTargetIds(list[i].DocketNum, out limit, out target_is_inv);

                    GetQTY(out combined_zones, out combined_non_zones, ids3);

                    int upd_zones = this_zones + combined_zones;
                    int upd_non_zones = this_solo + combined_non_zones;

                    long inv3 = CalculateInv(upd_zones, upd_non_zones, limit);

                    string is_inv;
                    int max_val;
                    string ids;
                    // target_docket_id here is the order's current docket. Its inventory is
                    // recomputed below from the orders that share it.
                    GetStep0(list[i].OrderID, list[i].OrderNum, target_docket_id, out is_inv, out max_val, out ids);


                    // Stock and size are read from the destination docket's orders before the move
                    // changes any rows.
                    VELNOZO.CRM.Service.Contracts.DTO.WebDocketData target_docket_data = GetTargetDocketData(list[i].DocketNum);


                    if (ids != string.Empty)
                    {
                        int combined_zones2, combined_non_zones2;
                        GetQTY(out combined_zones2, out combined_non_zones2, ids);
                        if (HowManySameDockets(list[i].OrderNum, target_docket_id) > 1)
                        {
                            combined_zones2 += list[i].ZonesQTY;
                            combined_non_zones2 = combined_non_zones2 + list[i].SoloQTY + list[i].PrintOnlyQTY;
                        }
                        long vals = CalculateInv(combined_zones2, combined_non_zones2, max_val);
                        UpdateInventory(target_docket_id, (int)vals);
                    }
                    else
                    {
                        ids = list[i].OrderID.ToString();
                        long vals = CalculateInv(list[i].ZonesQTY, list[i].SoloQTY + list[i].PrintOnlyQTY, max_val);
                        UpdateInventory(target_docket_id, (int)vals);
                    }


                    // The destination docket rows are copied first, and the old docket rows are
                    // deleted after that. The order row then takes the destination's stock and
                    // size.
                    MoveMailingToDocket(list[i].OrderNum, list[i].MailingID, list[i].DocketNum, (int)inv3);
                    DeleteOldDocket(list[i].OrderNum, list[i].MailingID, target_docket_id);
                    UpdateOperationDataForOperation2(target_docket_data, list[i], list[i].OrderID);


                    if (IsDeleteStatus(target_docket_id))
                    {
                        DeleteOldDocketStatus(target_docket_id);
                    }
                    #endregion
                }
            }
            return ordersList;
        }

        /// <summary>
        /// Loads the order row with select * and lets SqlCommandBuilder generate the UPDATE. The
        /// builder needs the table to return a primary key or unique column. If the id matches no
        /// row, Rows[0] throws before anything is written.
        /// </summary>
        private void UpdateOperationDataForOperation2(VELNOZO.CRM.Service.Contracts.DTO.WebDocketData target_docket_data, UpdInsOrder order_data, int order_id)
        {
            string sql = "select * from envelope_order where id = " + order_id.ToString();
            DataTable datatb = new DataTable();

            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, cn));

            DataSet ds = new DataSet();
            da.Fill(ds, "envelope_order");
            SqlCommandBuilder cb = new SqlCommandBuilder(da);
            
            ds.Tables["envelope_order"].Rows[0]["modby_id"] = order_data.ModBy;
            ds.Tables["envelope_order"].Rows[0]["application"] = "WEBSO";
            // GetTargetDocketData stores the size column in stock and stock_id in size_id, so this
            // crossed assignment puts each value back into its original column.
            ds.Tables["envelope_order"].Rows[0]["stock_id"] = target_docket_data.size_id;
            ds.Tables["envelope_order"].Rows[0]["size"] = target_docket_data.stock;
            ds.Tables["envelope_order"].Rows[0]["print_only"] = order_data.PrintOnlyQTY;
            ds.Tables["envelope_order"].Rows[0]["solo"] = order_data.SoloQTY;
            ds.Tables["envelope_order"].Rows[0]["status"] = order_data.Status;
            ds.Tables["envelope_order"].Rows[0]["date_modified"] = DateTime.Now;

            // With no zones, the total quantity is solo plus print-only. Otherwise it is the zone
            // count alone.
            if (order_data.ZonesQTY == 0)
            {
                ds.Tables["envelope_order"].Rows[0]["totalqty"] = order_data.SoloQTY + order_data.PrintOnlyQTY;
            }
            else
            {
                ds.Tables["envelope_order"].Rows[0]["totalqty"] = order_data.ZonesQTY;
            }
                
                
            
            ds.Tables["envelope_order"].Rows[0]["hst"] = order_data.Tax;
            ds.Tables["envelope_order"].Rows[0]["shipping"] = order_data.Shipping;
            ds.Tables["envelope_order"].Rows[0]["rate_po"] = order_data.RatePO;
            ds.Tables["envelope_order"].Rows[0]["paymentdetail"] = order_data.PaymentType;
            ds.Tables["envelope_order"].Rows[0]["paymentmethodid"] = order_data.PaymentMethod;

            decimal qwe = 0;
            decimal asd = 0;
            decimal zxc = 0;
            decimal ert = 0;
            decimal dfg = 0;
            decimal cvb = 0;

            // Each of insert, print-only and solo follows the same rule. A rate of -1 means the
            // rate is derived as subtotal / quantity, with the subtotal kept unrounded. A quantity
            // of 0 then leaves both rate and subtotal at 0, whatever subtotal was supplied.
            // Otherwise the subtotal is quantity × rate, rounded to 2 places.
            if (order_data.RateIns == -1)
            {
                if (order_data.ZonesQTY != 0)
                {
                    qwe = order_data.InsSubTotal / order_data.ZonesQTY;
                    ert = order_data.InsSubTotal;
                }
                else
                {
                    qwe = 0;
                }
            }
            else
            {
                ert = order_data.ZonesQTY * order_data.RateIns;
                ert = decimal.Round(ert, 2);
                qwe = order_data.RateIns;
            }
            if (order_data.RatePO == -1)
            {
                if (order_data.PrintOnlyQTY != 0)
                {
                    zxc = order_data.POSubTotal / order_data.PrintOnlyQTY;
                    dfg = order_data.POSubTotal;
                }
                else
                {
                    zxc = 0;
                }
            }
            else
            {
                dfg = order_data.PrintOnlyQTY * order_data.RatePO;
                dfg = decimal.Round(dfg, 2);
                zxc = order_data.RatePO;
            }

            if (order_data.RateSolo == -1)
            {
                if (order_data.SoloQTY != 0)
                {
                    asd = order_data.SoloSubTotal / order_data.SoloQTY;
                    cvb = order_data.SoloSubTotal;
                }
                else
                {
                    asd = 0;
                }
            }
            else
            {
                // SoloQTY 500 at RateSolo 0.12 gives cvb 60.00 and a stored rate_solo of 0.12.
                cvb = order_data.SoloQTY * order_data.RateSolo;
                cvb = decimal.Round(cvb, 2);
                asd = order_data.RateSolo;

            }
            // Tax is a percentage of the summed subtotals, and shipping is added after tax, with
            // no rounding. Subtotals 60 + 40 + 100 = 200 at Tax 13 with shipping 10 give a total
            // of 236.
            decimal tsubtotal = cvb + dfg + ert;
            decimal ttax = (order_data.Tax * tsubtotal) / 100;
            decimal ttotal = tsubtotal + ttax + order_data.Shipping;

            // This value replaces the rate_po written from order_data.RatePO earlier, so a -1 rate
            // is never saved.
            ds.Tables["envelope_order"].Rows[0]["rate_po"] = zxc;
            ds.Tables["envelope_order"].Rows[0]["rate_solo"] = asd;
            ds.Tables["envelope_order"].Rows[0]["rate"] = qwe;
            ds.Tables["envelope_order"].Rows[0]["subtotal"] = tsubtotal;
            ds.Tables["envelope_order"].Rows[0]["total"] = ttotal;            

            // Sends only the changed row back through the generated UPDATE command.
            da.Update(ds, "envelope_order");
        }

        /// <summary>
        /// Copies every distinct row with the source docket number, replacing the mailing, order
        /// and inventory. The placeholders are filled in as integer text. UpdateInventory then sets
        /// the inventory on every row with that docket number, including the new copies.
        /// </summary>
        private void MoveMailingToDocket(int order_num, int mailing_id, int docket_num, int inventory)
        {
            string sql_com = @"insert into envelopedocket (DocketMailingID, DocketOrderID, DocketNumber, Inventory, IsInventory, Instructions, ArtRecNotes, Sheets, Location, DateCreated, DateModified, PrevDockNum, Banner, SoloReqDate, filename, 
folding_id, perf_id, scoring_id, perf_num, scoring_num, InductionDate, ShipDate, DeliveryDate, DomNo, name, stockid)
select distinct @mailingparam, @ordernumparam, DocketNumber, @inventoryparam, IsInventory, Instructions, ArtRecNotes, Sheets, Location, DateCreated, DateModified, PrevDockNum, Banner, SoloReqDate, filename, 
folding_id, perf_id, scoring_id, perf_num, scoring_num, InductionDate, ShipDate, DeliveryDate, DomNo, name,stockid
from envelopedocket where docketnumber = @docketnumparam";
            sql_com = sql_com.Replace("@mailingparam", mailing_id.ToString());
            sql_com = sql_com.Replace("@ordernumparam", order_num.ToString());
            sql_com = sql_com.Replace("@inventoryparam", inventory.ToString());
            sql_com = sql_com.Replace("@docketnumparam", docket_num.ToString());

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_com;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();


            UpdateInventory(docket_num, inventory);
        }

        /// <summary>
        /// Deletes only the rows that match all three of order number, mailing and docket number.
        /// </summary>
        private void DeleteOldDocket(int order_num, int mailing_id, int master_docket)
        {
            string sql_command_str = "delete from envelopedocket where DocketOrderID = " + order_num.ToString() + " and DocketMailingID = " + mailing_id.ToString() +
                                     @" and docketnumber = " + master_docket;

            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// Matches by docket number, not row id, so every row of the docket gets the same
        /// inventory. It also always sets isinventory to 1.
        /// </summary>
        private void UpdateInventory(int docket_num, int inventory)
        {
            string sql_command_str = "update envelopedocket set inventory = " + inventory +
                                     ", isinventory = 1 where docketnumber = " + docket_num.ToString();
            SqlConnection sql_conn = new SqlConnection(m_conn_str);
            SqlCommand sql_command = new SqlCommand
            {
                Connection = sql_conn
            };
            sql_conn.Open();
            sql_command.CommandText = sql_command_str;
            sql_command.ExecuteNonQuery();
            sql_conn.Close();
        }

        /// <summary>
        /// The WHERE on the joined docket drops unmatched orders, so the left join acts as an inner
        /// join. Only the first row is used, and when no order is on the docket, Rows[0] throws an
        /// IndexOutOfRangeException.
        /// </summary>
        private VELNOZO.CRM.Service.Contracts.DTO.WebDocketData GetTargetDocketData(int target_docket)
        {
            VELNOZO.CRM.Service.Contracts.DTO.WebDocketData tdd = new VELNOZO.CRM.Service.Contracts.DTO.WebDocketData();

            string sql_command_str = @"select distinct eo.stock_id, eo.size from envelope_order eo
left join envelopedocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id where ed.DocketNumber = " + target_docket;


            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            tdd.stock = spl.Rows[0]["size"].ToString();
            tdd.size_id = spl.Rows[0]["stock_id"].ToString();

            return tdd;
        }

        /// <summary>
        /// ids is inserted verbatim into IN (...), so it must be a non-empty comma-separated list
        /// of integers. Only the first row's values are returned, and banner and soloreq come back
        /// as empty text when their columns are NULL.
        /// </summary>
        private void GetTargetDocketData(string ids, out string stock, out int size_id, out string banner, out string soloreq)
        {
            string sql_command_str = @"select  eo.stock_id, eo.size, eop.Banner, eop.SoloReqDate
from envelope_order eo 
left join envelopedocket eop on eop.DocketOrderID = eo.order_num and eop.DocketMailingID = eo.mailing_id where eo.id in (" + ids + ")";


            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            stock = spl.Rows[0]["size"].ToString();
            size_id = Convert.ToInt32(spl.Rows[0]["stock_id"].ToString());
            banner = spl.Rows[0]["banner"].ToString();
            soloreq = spl.Rows[0]["soloreqdate"].ToString();
        }

        /// <summary>
        /// Joins every order id on the docket with commas, so rows 12, 15 and 20 give "12,15,20".
        /// The inventory flag is returned as raw text such as "True", not the Y/N that GetStep0
        /// gives. The flag and run size come from the first row, so a docket with no orders throws
        /// an IndexOutOfRangeException.
        /// </summary>
        private string GetTargetIds(int docket_num, out int max_val, out string is_inv)
        {
            string sql_command_str = @"select eo.runsize, eop.isinventory, eo.id as idis,  eo.solo, eo.print_only, eo.stock_id, eo.size 
from envelope_order eo 
left join envelopedocket eop on eop.DocketOrderID = eo.order_num and eop.DocketMailingID = eo.mailing_id where eop.DocketNumber = " + docket_num.ToString();

            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            string ids = "";
            for (int i = 0; i < spl.Rows.Count; i++)
            {
                ids += spl.Rows[i]["idis"].ToString();
                if (i < spl.Rows.Count - 1)
                {
                    ids += ",";
                }
            }

            is_inv = spl.Rows[0]["isinventory"].ToString();
            max_val = Convert.ToInt32(spl.Rows[0]["runsize"].ToString());
            return ids;
        }

        /// <summary>
        /// Counts the order rows joined to docket rows for this order number and docket number.
        /// UpdateWebInsOrder adds the current order's quantities only when this is above 1.
        /// </summary>
        private int HowManySameDockets(int master_order_num, int master_docket)
        {
            string sql_command_str = @"select count(*) as ddd from envelope_order eo 
                left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketOrderID = " + master_order_num.ToString() + " and edo.DocketNumber = " + master_docket.ToString();

            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            return Convert.ToInt32(spl.Rows[0]["ddd"].ToString());
        }

        /// <summary>
        /// With no matching rows, it returns flag N, run size 0 and empty ids. Otherwise the bit
        /// column's text "True" maps to Y. The run size comes from the first row, and ids lists
        /// every other order id. For example, rows 12, 20 and 15 with master_id 20 give "12,15"
        /// once the trailing comma is removed.
        /// </summary>
        private void GetStep0(int master_id, int master_order_num, int master_docket, out string is_inv, out int max_val, out string ids)
        {
            string sql_command_str = @"select distinct edo.IsInventory, edo.Inventory, eo.runsize, eo.id from envelope_order eo 
                left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketOrderID = " + master_order_num.ToString() + " and edo.DocketNumber = " + master_docket.ToString();

            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            if (spl.Rows.Count == 0)
            {
                is_inv = "N";
                max_val = 0;
                ids = "";
                return;
            }

            if (spl.Rows[0]["IsInventory"].ToString() == "True")
            {
                is_inv = "Y";
            }
            else
            {
                is_inv = "N";
            }
            max_val = Convert.ToInt32(spl.Rows[0]["runsize"].ToString());

            ids = "";
            for (int i = 0; i < spl.Rows.Count; i++)
            {
                string id_tmp = spl.Rows[i]["id"].ToString();
                if (id_tmp != master_id.ToString())
                {
                    ids = ids + id_tmp;
                    ids = ids + ",";
                }
            }
            if (ids.Trim() != string.Empty)
            {
                ids = ids.Remove(ids.Length - 1);
            }
        }

        /// <summary>
        /// Returns the first docket number stored for this order and mailing. If there is none,
        /// Rows[0] throws an IndexOutOfRangeException, which stops UpdateWebInsOrder for operations
        /// 1 and 2.
        /// </summary>
        private int GetWebDocketNumByMailingAndOrder(int mailing_id, int order_num)
        {
            string sql_command_str = @"select distinct edo.DocketNumber from envelopedocket edo 
                 where edo.DocketOrderID = " + order_num.ToString() + " and DocketMailingID = " + mailing_id.ToString();

            DataTable spl = new DataTable();
            SqlDataAdapter sda = new SqlDataAdapter(
                    new SqlCommand(sql_command_str, new SqlConnection(m_conn_str)));

            sda.Fill(spl);

            return Convert.ToInt32(spl.Rows[0]["docketnumber"].ToString());
        }

        #endregion
    }
}

#endregion
