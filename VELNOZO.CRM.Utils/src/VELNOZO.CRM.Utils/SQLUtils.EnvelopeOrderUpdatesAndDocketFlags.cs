/*
 * Reads and writes envelope order, order-area and docket data in SQL Server through ADO.NET data
 * adapters, each method building its own connection from the shared connection string m_conn_str.
 * The two update methods fill a DataSet with the matching rows, attach a SqlCommandBuilder, edit
 * or add rows in memory, and then call Update so the builder-generated commands write the changes
 * back. The read methods fill a DataTable and convert each quantity cell with Convert.ToInt32.
 * Most of them treat any value that fails to convert, NULL included, as 0 and add the results
 * across rows. GetMailingsByDocketNum makes two further queries per docket row, through
 * IsMailingActive and GetPrintOnlyByMailingIDForDocket, to build its labels.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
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
        /// Writes the financial fields of one order into the envelope_order rows of each mailing in
        /// eolist, one query and one Update per mailing. Shared values such as terms, rates, HST,
        /// shipping and GIS come from eo, while quantities and commission come from eolist[i].
        /// Subtotal and total are then recomputed from these. An empty eolist makes no database
        /// calls.
        /// </summary>
        public void UpdateFinOrderData(int order_id,EnvelopsOrder eo,  List<EnvelopsOrder> eolist)
        {
            for (int i=0;i< eolist.Count; i++)
            {
                int mailing_id = eolist[i].Mailing_id;
                string sql_stat = "select * from envelope_order where order_num = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString();
                DataTable dt_cust = new DataTable();
                SqlConnection conn_cust = new SqlConnection(m_conn_str);
                SqlCommand acomm_cust = new SqlCommand(sql_stat, conn_cust);
                SqlDataAdapter adapt_cust = new SqlDataAdapter(acomm_cust);
                DataSet ds = new DataSet();
                // Fill names the loaded table "envelope_order", and every later access goes
                // through that name, so the two must match.
                adapt_cust.Fill(ds, "envelope_order");
                // Creating the builder ties it to the adapter, which is how Update on the final
                // line of the loop gets an UPDATE command. SqlCommandBuilder can only generate one
                // if the select returns the table's primary key or a unique column.
                SqlCommandBuilder chds = new SqlCommandBuilder(adapt_cust);

                // Rows are only updated, never inserted here, so a mailing with no envelope_order
                // row for this order is silently left without one.
                for (int k=0;k<ds.Tables["envelope_order"].Rows.Count;k++)
                {
                    if (eo.Contract_number != null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["contract_number"] = eo.Contract_number;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["contract_number"] = DBNull.Value;
                    }
                    ds.Tables["envelope_order"].Rows[k]["paymentdetail"] = eo.Payment_type_id;
                    // A promotion id of 0 is treated like a missing one and stored as NULL.
                    if(eo.Payment_promotion_id==null || eo.Payment_promotion_id ==0)
                    {
                        ds.Tables["envelope_order"].Rows[k]["paymentpromotionid"] = DBNull.Value;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["paymentpromotionid"] = eo.Payment_promotion_id;
                    }
                    ds.Tables["envelope_order"].Rows[k]["status"] = eo.Status;
                    // Each rate follows the same rule: null or 0 is stored as NULL, so a zero rate
                    // is never written to the database.
                    if (eo.Rate == null || eo.Rate == 0) { ds.Tables["envelope_order"].Rows[k]["rate"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate"] = eo.Rate; }
                    if (eo.Rate_PO == null || eo.Rate_PO == 0) { ds.Tables["envelope_order"].Rows[k]["rate_po"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate_po"] = eo.Rate_PO; }
                    if (eo.Rate_Solo == null || eo.Rate_Solo == 0) { ds.Tables["envelope_order"].Rows[k]["rate_solo"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate_solo"] = eo.Rate_Solo; }
                    if (eo.Rate_Addr_Mail == null || eo.Rate_Addr_Mail == 0) { ds.Tables["envelope_order"].Rows[k]["rate_addr_mail"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate_addr_mail"] = eo.Rate_Addr_Mail; }
                    if (eo.Rate_Media_Dist == null || eo.Rate_Media_Dist == 0) { ds.Tables["envelope_order"].Rows[k]["rate_media_dist"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate_media_dist"] = eo.Rate_Media_Dist; }
                    if (eo.Rate_MOBO == null || eo.Rate_MOBO == 0) { ds.Tables["envelope_order"].Rows[k]["rate_mobo"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate_mobo"] = eo.Rate_MOBO; }
                    if (eo.Rate_Fulfillment == null || eo.Rate_Fulfillment == 0) { ds.Tables["envelope_order"].Rows[k]["rate_fulfillment"] = DBNull.Value; } else { ds.Tables["envelope_order"].Rows[k]["rate_fulfillment"] = eo.Rate_Fulfillment; }
                    ds.Tables["envelope_order"].Rows[k]["hst"] = eo.Hst;
                    // Shipping and GIS are split evenly across the mailings in eolist. For
                    // example, shipping 90 over 3 mailings gives 30 per mailing. Nullable .Value
                    // throws InvalidOperationException when eo.Shipping or eo.GIS has no value.
                    decimal shipping = eo.Shipping.Value / eolist.Count;
                    decimal GIS = eo.GIS.Value / eolist.Count;
                    int qty_val = 0;
                    int po_val = 0;
                    int so_val = 0;
                    int am_val = 0;
                    int medd_val = 0;
                    int mob_val = 0;
                    int ful_val = 0;
                    // The base quantity is priced only for zone-based mailings. Otherwise qty_val
                    // stays 0 and the base rate adds nothing to the subtotal.
                    if (eolist[i].IsZones)
                        qty_val = eolist[i].TotalQty.Value;
                    so_val = eolist[i].Solo.Value;
                    po_val = eolist[i].Print_only.Value;
                    am_val = eolist[i].AddressedMail.Value;
                    medd_val = eolist[i].MediaDistribution.Value;
                    mob_val = eolist[i].MOBO.Value;
                    ful_val = eolist[i].Fulfillment.Value;
                    // GetValueOrDefault turns a missing rate into 0, so that line item prices to 0
                    // in the sums below.
                    decimal rate_val = eo.Rate.GetValueOrDefault();
                    decimal rate_po_val = eo.Rate_PO.GetValueOrDefault();
                    decimal rate_so_val = eo.Rate_Solo.GetValueOrDefault();
                    decimal rate_am_val = eo.Rate_Addr_Mail.GetValueOrDefault();
                    decimal rate_medd_val = eo.Rate_Media_Dist.GetValueOrDefault();
                    decimal rate_mob_val = eo.Rate_MOBO.GetValueOrDefault();
                    decimal rate_ful_val = eo.Rate_Fulfillment.GetValueOrDefault();

                    decimal q_sum_val = (decimal)qty_val * rate_val;
                    decimal po_sum_val = (decimal)po_val * rate_po_val;
                    decimal so_sum_val = (decimal)so_val * rate_so_val;
                    decimal am_sum_val= (decimal)am_val * rate_am_val;
                    decimal medd_sum_val = (decimal)medd_val * rate_medd_val;
                    decimal mob_sum_val = (decimal)mob_val * rate_mob_val;
                    decimal ful_sum_val = (decimal)ful_val * rate_ful_val;
                    // Sum of each quantity times its rate, plus this mailing's share of shipping
                    // and GIS. Example: 1000 at 0.05 is 50, print-only 200 at 0.10 is 20, shipping
                    // share 30 and GIS 0 give a subtotal of 100.
                    decimal subtotal = q_sum_val+ po_sum_val+ so_sum_val + am_sum_val + medd_sum_val + mob_sum_val + ful_sum_val+ shipping + GIS;
                    // eo.Hst is a percentage, and the int cast drops any fraction of it before
                    // use. With Hst 13 and subtotal 100 this gives 13, so total on the next line
                    // is 113. A null Hst throws here.
                    decimal hst = (int)eo.Hst.Value*subtotal/100;
                    decimal total = subtotal+hst;
                    // Every row matched for this mailing receives the same subtotal and total.
                    ds.Tables["envelope_order"].Rows[k]["subtotal"] = subtotal;
                    ds.Tables["envelope_order"].Rows[k]["total"] = total;
                    if (eo.Bill_amount != null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["bill_amount"] = eo.Bill_amount;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["bill_amount"] = DBNull.Value;
                    }
                    if (eo.Bill_date != null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["bill_date"] = eo.Bill_date;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["bill_date"] = DBNull.Value;
                    }
                    if (eo.Contract_Date != null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["contract_date"] = eo.Contract_Date;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["contract_date"] = DBNull.Value;
                    }
                    if (eo.Cheque_number != null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["cheque_number"] = eo.Cheque_number;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["cheque_number"] = DBNull.Value;
                    }
                    ds.Tables["envelope_order"].Rows[k]["terms"] = eo.Terms;
                    if (eo.Tracking == null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["tracking"] = DBNull.Value;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["tracking"] = eo.Tracking;
                    }
                    // Commission is the only per-row field here taken from the mailing entry
                    // rather than from eo.
                    ds.Tables["envelope_order"].Rows[k]["commission"] = eolist[i].Commission;
                    ds.Tables["envelope_order"].Rows[k]["notes"] = eo.Notes;
                    ds.Tables["envelope_order"].Rows[k]["changeorder"] = eo.ChangeOrder;
                    if (eo.PaymentMethodID == null)
                    {
                        ds.Tables["envelope_order"].Rows[k]["PaymentMethodID"] = DBNull.Value;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[k]["PaymentMethodID"] = eo.PaymentMethodID;
                    }


                }
                // Sends the modified rows through the builder's UPDATE command. The adapter opens
                // and closes the connection itself, because it was created closed.
                adapt_cust.Update(ds, "envelope_order");
            }
        }

        /// <summary>
        /// Saves one area assignment for an order and mailing. It overwrites quantities and flags
        /// on every existing envelope_order_area row for the order, mailing and area, or inserts a
        /// new row when none exists.
        /// </summary>
        public void UpdateAreas(int order_id,int mailing_id, int area_id, EnvelopsOrderArea  eoa)
        {
            string sql_stat = "select * from envelope_order_area where order_id = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString()+ " and area_id = "+ area_id.ToString();
            DataTable dt_cust = new DataTable();
            SqlConnection conn_cust = new SqlConnection(m_conn_str);
            SqlCommand acomm_cust = new SqlCommand(sql_stat, conn_cust);
            SqlDataAdapter adapt_cust = new SqlDataAdapter(acomm_cust);
            DataSet ds = new DataSet();
            adapt_cust.Fill(ds, "envelope_order_area");
            // The builder must exist before Update so that UPDATE and INSERT commands can be
            // generated from the select.
            SqlCommandBuilder chds = new SqlCommandBuilder(adapt_cust);
            if(ds.Tables["envelope_order_area"].Rows.Count>0)
            {
                for (int i = 0; i < ds.Tables["envelope_order_area"].Rows.Count; i++)
                {
                    // A null ReassignQuantityA is stored as 0 in quantity_a, not as NULL.
                    ds.Tables["envelope_order_area"].Rows[i]["quantity"] = eoa.ReassignQuantity;
                    int q_a = 0;
                    if (eoa.ReassignQuantityA.HasValue)
                    {
                        q_a = eoa.ReassignQuantityA.Value;
                    }
                    ds.Tables["envelope_order_area"].Rows[i]["quantity_a"] = q_a;
                    // Each run-out state is written twice, as 1/0 in runout and as a boolean in
                    // runout_rep, and both must be kept in step.
                    if (eoa.IsRunOut)
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["runout"] = 1;
                        ds.Tables["envelope_order_area"].Rows[i]["runout_rep"] = true;
                    }
                    else
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["runout"] = 0;
                        ds.Tables["envelope_order_area"].Rows[i]["runout_rep"] = false;
                    }
                    if (eoa.IsRunOutA)
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["runout_a"] = 1;
                        ds.Tables["envelope_order_area"].Rows[i]["runout_rep_a"] = true;
                    }
                    else
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["runout_a"] = 0;
                        ds.Tables["envelope_order_area"].Rows[i]["runout_rep_a"] = false;
                    }

                    // IsCirculation maps to the ishause column and IsCirculationAPT to isapt, both
                    // stored as 1/0.
                    if (eoa.IsCirculation)
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["ishause"] = 1;
                    }
                    else
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["ishause"] = 0;
                    }
                    if (eoa.IsCirculationAPT)
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["isapt"] = 1;
                    }
                    else
                    {
                        ds.Tables["envelope_order_area"].Rows[i]["isapt"] = 0;
                    }
                    
                }
            }
            else
            {
                // NewRow takes its columns from the schema that Fill loaded even with zero rows.
                // The key columns order_id, area_id and mailing_id have to be set here because the
                // insert must carry them.
                DataRow drn = ds.Tables["envelope_order_area"].NewRow();
                drn["order_id"] = order_id;
                drn["area_id"] = area_id;
                drn["quantity"] = eoa.ReassignQuantity;
                int q_a = 0;
                if (eoa.ReassignQuantityA.HasValue)
                {
                    q_a = eoa.ReassignQuantityA.Value;
                }
                drn["quantity_a"] = q_a;
                drn["mailing_id"] = mailing_id;
                if (eoa.IsRunOut)
                {
                    drn["runout"] = 1;
                    drn["runout_rep"] = true;
                }
                else
                {
                    drn["runout"] = 0;
                    drn["runout_rep"] = false;
                }
                if (eoa.IsRunOutA)
                {
                    drn["runout_a"] = 1;
                    drn["runout_rep_a"] = true;
                }
                else
                {
                    drn["runout_a"] = 0;
                    drn["runout_rep_a"] = false;
                }
                if (eoa.IsCirculation)
                {
                    drn["ishause"] = 1;
                }
                else
                {
                    drn["ishause"] = 0;
                }
                if (eoa.IsCirculationAPT)
                {
                    drn["isapt"] = 1;
                }
                else
                {
                    drn["isapt"] = 0;
                }
                
                
                // A row added this way has Added state, so the Update call below runs the
                // builder's INSERT for it instead of an UPDATE.
                ds.Tables["envelope_order_area"].Rows.Add(drn);
            }
            adapt_cust.Update(ds, "envelope_order_area");

        }

        static string BuildInParameters(SqlCommand comm, string prefix, string values_list)
        {
            List<string> names = new List<string>();
            string[] parts = values_list.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                string name = "@" + prefix + i.ToString();
                comm.Parameters.AddWithValue(name, parts[i].Trim().Trim('\''));
                names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Returns the total of quantity plus quantity_a over all envelope_order_area rows of the
        /// order whose mailing is in the comma-separated mailing_ids. No matching rows gives 0.
        /// </summary>
        public int GetQtyZonesByOrderandMailing(int order_id, string mailing_ids)
        {
            DataTable dt_zones = new DataTable();
            SqlConnection conn_zones = new SqlConnection(m_conn_str);
            SqlCommand acomm_zones = new SqlCommand();
            acomm_zones.Connection = conn_zones;
            // The parameters are attached to acomm_zones while the IN list is built, so the same
            // command object must run the query.
            string sql_stat = "select * from envelope_order_area where order_id = " + order_id.ToString() + " and mailing_id in (" + BuildInParameters(acomm_zones, "m", mailing_ids) + ")";
            acomm_zones.CommandText = sql_stat;
            SqlDataAdapter adapt_zones = new SqlDataAdapter(acomm_zones);
            adapt_zones.Fill(dt_zones);
            int qty_final = 0;
            for (int i=0; i<dt_zones.Rows.Count;i++)
            {
                int qty_zones = 0;
                int qty_zones_A = 0;
                try
                {
                    // A NULL cell becomes an empty string through ToString, and Convert.ToInt32
                    // then throws FormatException. The catch turns that, and any other unparseable
                    // value, into 0.
                    qty_zones = Convert.ToInt32(dt_zones.Rows[i]["quantity"].ToString());
                }
                catch
                {
                    qty_zones = 0;
                }

                try
                {
                    qty_zones_A = Convert.ToInt32(dt_zones.Rows[i]["quantity_a"].ToString());
                }
                catch
                {
                    qty_zones_A = 0;
                }
                qty_final = qty_final + qty_zones + qty_zones_A;
            }
            return qty_final;
        }


        /// <summary>
        /// Same total as GetQtyZonesByOrderandMailing, but when zonesList is non-blank it joins
        /// envelope_area and keeps only areas whose zone is in the list. A blank or whitespace list
        /// skips the join and counts all areas.
        /// </summary>
        public int GetQtyZonesByOrderandMailingZones(int order_id, string mailing_ids, string zonesList)
        {
            string sql_stat = "";
            string add_zone = "";
            DataTable dt_zones = new DataTable();
            SqlConnection conn_zones = new SqlConnection(m_conn_str);
            SqlCommand acomm_zones = new SqlCommand();
            acomm_zones.Connection = conn_zones;
            if(zonesList.Trim()==string.Empty)
            {
                sql_stat = "select * from envelope_order_area where order_id = " + order_id.ToString() + " and mailing_id in (" + BuildInParameters(acomm_zones, "m", mailing_ids) + ")";
            }
            else
            {
                // The "z" prefix keeps the zone parameters apart from the "m" mailing parameters
                // that go into the same command.
                add_zone = " and ea.zone in ("+ BuildInParameters(acomm_zones, "z", zonesList) + ") ";
                sql_stat = "select * from envelope_order_area eoa inner join envelope_area ea on  eoa.area_id= ea.id where order_id = " + order_id.ToString() + " and mailing_id in (" + BuildInParameters(acomm_zones, "m", mailing_ids) + ")"+ add_zone;
            }
            acomm_zones.CommandText = sql_stat;
            SqlDataAdapter adapt_zones = new SqlDataAdapter(acomm_zones);
            adapt_zones.Fill(dt_zones);
            int qty_final = 0;
            for (int i = 0; i < dt_zones.Rows.Count; i++)
            {
                int qty_zones = 0;
                int qty_zones_A = 0;
                try
                {
                    qty_zones = Convert.ToInt32(dt_zones.Rows[i]["quantity"].ToString());
                }
                catch
                {
                    qty_zones = 0;
                }

                try
                {
                    qty_zones_A = Convert.ToInt32(dt_zones.Rows[i]["quantity_a"].ToString());
                }
                catch
                {
                    qty_zones_A = 0;
                }
                qty_final = qty_final + qty_zones + qty_zones_A;
            }
            return qty_final;
        }

        /// <summary>
        /// Returns one DocketIns per mailing code on the docket, holding the sum of quantity plus
        /// quantity_a over that mailing's area rows. NULL quantities count as 0 in SQL. Because of
        /// the left joins, a docket mailing with no area rows still yields its code, with a sum of
        /// 0. A mailing with no envelope_mailing match groups under a NULL code, which ToString
        /// turns into an empty DICode.
        /// </summary>
        public List<DocketIns> GetInsDataByDocketNum(int dock_num)
        {
            List<DocketIns> diList = new List<DocketIns>();
            string str_sql = "select distinct em.code As Code, sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as Insd from EnvelopeDocket ed\r\n" +
                                            "left join envelope_mailing em on em.id = DocketMailingID \r\n" +
                                            "left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " group by em.code";
            DataTable dt_data = new DataTable();
            SqlConnection conn_data = new SqlConnection(m_conn_str);
            SqlCommand acomm_data = new SqlCommand(str_sql, conn_data);
            SqlDataAdapter adapt_data = new SqlDataAdapter(acomm_data);
            adapt_data.Fill(dt_data);

            for(int i=0; i<dt_data.Rows.Count;i++)
            {
                DocketIns tmp_di = new DocketIns();
                tmp_di.DICode = dt_data.Rows[i]["Code"].ToString();
                int qty_val = 0;
                try
                {
                    // A value that cannot be converted to int is stored as 0 instead of failing
                    // the list.
                    qty_val = Convert.ToInt32(dt_data.Rows[i]["Insd"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                tmp_di.DIIns = qty_val;
                diList.Add(tmp_di);
            }
            return diList;
        }

        /// <summary>
        /// Builds one display label per docket row, made of the mailing code, "(C)" when the
        /// mailing is cancelled, and the print-only count. The docket's mailing ids are also
        /// returned through mailings_str as a comma list. Example: rows for mailings 12 (code A1,
        /// status C, print-only 500) and 15 (code B2, print-only 0) give "A1(C)  PO: 500", "B2  PO:
        /// 0" and "12,15".
        /// </summary>
        public List<string> GetMailingsByDocketNum(int docket_num, out string mailings_str)
        {
            List<string> retList = new List<string>();
            // Set before the query so the out parameter is assigned even when the docket has no
            // rows.
            mailings_str = "";
            string str_sql = "select em.code As Code, * from EnvelopeDocket left join envelope_mailing em on em.id = DocketMailingID " + 
                "where DocketNumber = " + docket_num.ToString();
            DataTable dt_data = new DataTable();
            SqlConnection conn_data = new SqlConnection(m_conn_str);
            SqlCommand acomm_data = new SqlCommand(str_sql, conn_data);
            SqlDataAdapter adapt_data = new SqlDataAdapter(acomm_data);
            adapt_data.Fill(dt_data);
            for(int i=0; i<dt_data.Rows.Count; i++)
            {
                string value = dt_data.Rows[i]["Code"].ToString();
                // Unlike the quantity reads, the id conversions here have no catch, so a NULL or
                // non-numeric DocketOrderID or DocketMailingID throws.
                if(!IsMailingActive(Convert.ToInt32(dt_data.Rows[i]["DocketOrderID"].ToString()), 
                            Convert.ToInt32(dt_data.Rows[i]["DocketMailingID"].ToString())))
                {
                    value = value + "(C)";
                }
                int mid = Convert.ToInt32(dt_data.Rows[i]["DocketMailingID"].ToString());
                int po = GetPrintOnlyByMailingIDForDocket(docket_num, mid);
                value = value + "  PO: " + po.ToString();
                retList.Add(value);
                mailings_str = mailings_str +mid.ToString();
                // A comma is added only between ids, never after the last one.
                if(i<dt_data.Rows.Count-1)
                {
                    mailings_str = mailings_str + ",";
                }
            }
            return retList;
        }

        /// <summary>
        /// Returns false only when the first envelope_order row for the order and mailing has
        /// status exactly "C". No row, or any other status, counts as active.
        /// </summary>
        bool IsMailingActive(int order, int mailing)
        {
            string sql_stat = "select * from envelope_order where order_num = " + order.ToString() + " and mailing_id = " + mailing.ToString();
            DataTable dt_cust = new DataTable();
            SqlConnection conn_cust = new SqlConnection(m_conn_str);
            SqlCommand acomm_cust = new SqlCommand(sql_stat, conn_cust);
            SqlDataAdapter adapt_cust = new SqlDataAdapter(acomm_cust);
            adapt_cust.Fill(dt_cust);
            if(dt_cust.Rows.Count > 0 && dt_cust.Rows[0]["status"].ToString()=="C")
                return false;
            else
                return true;
        }
        /// <summary>
        /// Returns the print_only value of the first envelope_order row joined to this docket and
        /// mailing, or 0 when there is no row or the value does not convert. The WHERE test against
        /// eo.order_num drops docket rows with no matching order, because that column is NULL for
        /// them.
        /// </summary>
        int GetPrintOnlyByMailingIDForDocket(int dock_num, int mailing_id)
        {
            string dicode_stat = "select eo.print_only AS PrintOnly, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num and DocketMailingID = "+ mailing_id.ToString();
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            if(dt_dicode.Rows.Count>0)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[0]["PrintOnly"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = qty_val;
            }
            return addt_val;
        }

        /// <summary>
        /// Adds print_only over every docket row that has an envelope_order row with the same
        /// mailing and order. Unconvertible or NULL values count as 0, and a docket with no matches
        /// returns 0.
        /// </summary>
        public int GetPrintOnlyForDocket(int dock_num)
        {
            string dicode_stat = "select eo.print_only AS PrintOnly, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = "+dock_num.ToString()+ " and DocketOrderID = eo.order_num";
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            for (int i=0;i<dt_dicode.Rows.Count;i++)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["PrintOnly"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = addt_val + qty_val;
            }
            return addt_val;
        }

        /// <summary>
        /// Same summing pattern as GetPrintOnlyForDocket, applied to the AddressedMail column.
        /// </summary>
        public int GetAddr_MailForDocket(int dock_num)
        {
            string dicode_stat = "select eo.AddressedMail, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num";
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            for (int i = 0; i < dt_dicode.Rows.Count; i++)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["AddressedMail"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = addt_val + qty_val;
            }
            return addt_val;
        }

        /// <summary>
        /// Same summing pattern, applied to MediaDistribution.
        /// </summary>
        public int GetMedia_DistForDocket(int dock_num)
        {
            string dicode_stat = "select eo.MediaDistribution, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num";
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            for (int i = 0; i < dt_dicode.Rows.Count; i++)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["MediaDistribution"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = addt_val + qty_val;
            }
            return addt_val;
        }

        /// <summary>
        /// Same summing pattern, applied to MOBO.
        /// </summary>
        public int GetMOBOForDocket(int dock_num)
        {
            string dicode_stat = "select eo.MOBO, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num";
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            for (int i = 0; i < dt_dicode.Rows.Count; i++)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["MOBO"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = addt_val + qty_val;
            }
            return addt_val;
        }

        /// <summary>
        /// Same summing pattern, applied to Fulfillment.
        /// </summary>
        public int GetFulfillmentForDocket(int dock_num)
        {
            string dicode_stat = "select eo.Fulfillment, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num";
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            for (int i = 0; i < dt_dicode.Rows.Count; i++)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["Fulfillment"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = addt_val + qty_val;
            }
            return addt_val;
        }

        /// <summary>
        /// Same summing pattern, applied to solo. The lookup "solo" finds the column aliased Solo
        /// because DataTable column names match case-insensitively.
        /// </summary>
        public int GetSoloForDocket(int dock_num)
        {
            string dicode_stat = "select eo.solo AS Solo, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num";
            int addt_val = 0;
            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);
            for (int i = 0; i < dt_dicode.Rows.Count; i++)
            {
                int qty_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["solo"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }
                addt_val = addt_val + qty_val;
            }
            return addt_val;
        }


        /// <summary>
        /// Returns the DocketOrderID of the first envelopedocket row with this docket number. There
        /// is no fallback: with no rows, Rows[0] throws, and a NULL id fails conversion.
        /// </summary>
        public int GetOrderNumByDock(int dock_num)
        {
            string dicode_stat = "select * from envelopedocket where DocketNumber = "+dock_num.ToString();
            DataTable dt_data = new DataTable();
            SqlConnection conn_data = new SqlConnection(m_conn_str);
            SqlCommand acomm_data = new SqlCommand(dicode_stat, conn_data);
            SqlDataAdapter adapt_data = new SqlDataAdapter(acomm_data);
            adapt_data.Fill(dt_data);

            return Convert.ToInt32(dt_data.Rows[0]["DocketOrderID"].ToString());
        }

        /// <summary>
        /// Reads every docket row joined to its envelope_order. The out parameter gets the sum of
        /// totalqty. The return value is the sum of solo, print-only, addressed mail, media
        /// distribution, MOBO and fulfillment, plus the Inventory value of the first row only.
        /// Example: two rows with totalqty 1000 and 500, solo 100 and print-only 50 each, and
        /// Inventory 20 give result 1500 and a return of 320.
        /// </summary>
        public int GetQTYForDocket(int dock_num, out int result)
        {
            string dicode_stat = "select eo.totalqty AS TQTY, eo.order_num, DocketNumber, * from EnvelopeDocket \r\n" +
                                            "left join envelope_order eo on DocketMailingID = eo.mailing_id\r\n" +
                                            "where DocketNumber = " + dock_num.ToString() + " and DocketOrderID = eo.order_num";
            // Set before the query so result is assigned even when no rows match.
            result = 0;
            int addt_val = 0;
            int solo_sum = 0;
            int am_sum = 0;
            int medd_sum = 0;
            int mobo_sum = 0;
            int ful_sum = 0;

            DataTable dt_dicode = new DataTable();
            SqlConnection conn_dicode = new SqlConnection(m_conn_str);
            SqlCommand acomm_dicode = new SqlCommand(dicode_stat, conn_dicode);
            SqlDataAdapter adapt_dicode = new SqlDataAdapter(acomm_dicode);
            adapt_dicode.Fill(dt_dicode);

            int qty_val_inv = 0;
            
            try
            {
                // Inventory is read once, from the first row. With no rows, Rows[0] throws
                // IndexOutOfRangeException, and the catch turns that into 0, so an empty docket
                // returns 0 with result 0.
                qty_val_inv = Convert.ToInt32(dt_dicode.Rows[0]["Inventory"].ToString());
            }
            catch
            {
                qty_val_inv = 0;
            }

            for (int i = 0; i < dt_dicode.Rows.Count; i++)
            {
                int qty_val = 0;
                int sl_val = 0;
                int po_val = 0;
                int am_val = 0;
                int medd_val = 0;
                int mobo_val = 0;
                int ful_val = 0;
                try
                {
                    qty_val = Convert.ToInt32(dt_dicode.Rows[i]["TQTY"].ToString());
                }
                catch
                {
                    qty_val = 0;
                }

                try
                {
                    sl_val = Convert.ToInt32(dt_dicode.Rows[i]["Solo"].ToString());
                }
                catch
                {
                    sl_val = 0;
                }

                try
                {
                    // Print_Only is read from the columns of envelope_order returned by the star
                    // select, matched case-insensitively.
                    po_val = Convert.ToInt32(dt_dicode.Rows[i]["Print_Only"].ToString());
                }
                catch
                {
                    po_val = 0;
                }

                try
                {
                    am_val = Convert.ToInt32(dt_dicode.Rows[i]["AddressedMail"].ToString());
                }
                catch
                {
                    am_val = 0;
                }

                try
                {
                    medd_val = Convert.ToInt32(dt_dicode.Rows[i]["MediaDistribution"].ToString());
                }
                catch
                {
                    medd_val = 0;
                }
                try
                {
                    mobo_val = Convert.ToInt32(dt_dicode.Rows[i]["MOBO"].ToString());
                }
                catch
                {
                    mobo_val = 0;
                }
                try
                {
                    ful_val = Convert.ToInt32(dt_dicode.Rows[i]["Fulfillment"].ToString());
                }
                catch
                {
                    ful_val = 0;
                }


                // Only totalqty feeds the out parameter. Every other quantity goes into the
                // returned total.
                result = result + qty_val;
                solo_sum = solo_sum + sl_val;
                addt_val = addt_val + po_val;
                am_sum = am_sum + am_val;
                medd_sum = medd_sum + medd_val;
                mobo_sum = mobo_sum + mobo_val;
                ful_sum = ful_sum + ful_val;

            }
            return solo_sum + addt_val + am_sum + medd_sum + mobo_sum + ful_sum+ qty_val_inv;
        }





    }
}
