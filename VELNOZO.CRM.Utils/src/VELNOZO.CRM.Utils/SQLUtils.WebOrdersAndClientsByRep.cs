/*
 * Writes web-submitted envelope insert orders and magazine ad orders into the CRM database, and
 * lists a rep's web clients. Envelope orders go through AddWebInsOrder0, which reserves blocks of
 * order and docket numbers in two global counters. AddWebInsOrder1 then inserts one envelope_order
 * row and one EnvelopeDocket row per item, plus zone, solo-date and docket-status records.
 * Magazine orders go through AddWebMagOrder, which inserts a salesdetails row and a production row
 * for each item. Both order paths first resolve the sales header and the entering user through
 * GetHeaderID. GetWebClientsByRepNew assembles a dynamic client query from stage, role, status
 * group, name and date filters, and GetCountOfWebClientsByRepNew counts its default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.WebControls;
using System.Collections;
using System.Net.Mail;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Entry point for envelope insert orders. Items sharing an OrderNum form one order, and
        /// items sharing both OrderNum and DocketNum form one docket. Numbers are reserved up front
        /// by advancing the two global counters by the number of orders and dockets. The starting
        /// values are then handed to AddWebInsOrder1, which assigns the numbers in the same
        /// sequence. Returns the new envelope_order ids, one per item.
        /// </summary>
        public ArrayList AddWebInsOrder0(List<UpdInsOrder> litems, int client_id, int rep_id)
        {
            string ent_by = "";
            // When no sales header matches the client and rep, header is 0 and ent_by is "0", and
            // the rows are still inserted with those values.
            int header = GetHeaderID(client_id, rep_id, out ent_by);
            // GroupBy keeps groups in order of first appearance, so order numbers follow the
            // sequence of the submitted list.
            var grouped_list = litems.GroupBy(u => u.OrderNum)
                         .Select(grp => grp.ToList())
                         .ToList();
            // Example: counter 1 holds 100 and the items carry OrderNums A, A, B. That makes two
            // groups, so the counter becomes 102 and AddWebInsOrder1 assigns 101 to A and 102 to
            // B.
            int last_real_order_num = GetGlobalValue(1);
            int newlast_real_order_num = last_real_order_num + grouped_list.Count;
            UpdateGlobalValue(1, newlast_real_order_num);
            // last_real_docket1 keeps the starting value, because last_real_docket_num is advanced
            // in the loop below and only its final value is written back.
            int last_real_docket_num = GetGlobalValue(2);
            int last_real_docket1 = last_real_docket_num;
            List<UpdInsOrder> docket_num_list = new List<UpdInsOrder>();
            // Counts distinct (OrderNum, DocketNum) pairs. Example: (A,1), (A,1), (A,2), (B,1)
            // give three pairs, so counter 2 moves from 50 to 53. AddWebInsOrder1 groups dockets
            // within each order and hands out 51 and 52 to order A and 53 to order B, matching
            // this count.
            foreach (UpdInsOrder ins in litems)
            {
                UpdInsOrder d = docket_num_list.Where(p => p.OrderNum == ins.OrderNum && p.DocketNum == ins.DocketNum).FirstOrDefault();
                if (d == null)
                {
                    d = new UpdInsOrder();
                    d.OrderNum = ins.OrderNum;
                    d.DocketNum = ins.DocketNum;
                    docket_num_list.Add(d);
                    last_real_docket_num++;
                }
            }
            UpdateGlobalValue(2, last_real_docket_num);


            return AddWebInsOrder1(grouped_list, header, ent_by, last_real_order_num, last_real_docket1);
        }

        /// <summary>
        /// Performs the inserts for the numbers reserved in AddWebInsOrder0. Both counters arrive
        /// holding the last used value and are incremented before use, so the first order and the
        /// first docket get counter+1. Within each order group, every item first becomes an
        /// envelope_order row, then dockets are written per DocketNum sub-group. The returned
        /// ArrayList holds the envelope_order ids in item order.
        /// </summary>
        private ArrayList AddWebInsOrder1(List<List<UpdInsOrder>> grouped_list, int header, string ent_by, int last_real_order_num, int last_real_docket_num)
        {
            ArrayList al = new ArrayList();
            int new_order_id = 0;
            for (int i = 0; i < grouped_list.Count; i++)
            {
                List<UpdInsOrder> orders_list = grouped_list[i];
                // Docket grouping happens inside one order group, so equal DocketNum values in
                // different orders receive different docket numbers.
                var grouped_dockets = orders_list.GroupBy(u => u.DocketNum).Select(grp => grp.ToList()).ToList();

                last_real_order_num++;
                for (int y = 0; y < orders_list.Count; y++) 
                {
                    // Every item in the group shares the same order number, but each gets its own
                    // envelope_order row and id.
                    new_order_id = InsertEnvOrder(last_real_order_num, orders_list[y], header, ent_by);
                    al.Add(new_order_id);
                    // Overwritezones runs once per zone, with the shared order number and the
                    // item's mailing id. An empty ZonesList writes no zones.
                    if (orders_list[y].ZonesList.Count > 0)
                    {
                        for (int z = 0; z < orders_list[y].ZonesList.Count; z++)
                        {
                            Overwritezones(last_real_order_num, orders_list[y].MailingID, orders_list[y].ZonesList[z]);
                        }
                    }
                }

                for (int y = 0; y < grouped_dockets.Count; y++)
                {
                    List<UpdInsOrder> orders_by_docket = grouped_dockets[y];
                    // Quantities are summed over every item in the docket group, so the inventory
                    // figure covers the whole docket. 25000 is the same value InsertEnvOrder
                    // stores as runsize.
                    int zones_qty = orders_by_docket.Sum(x => x.ZonesQTY);
                    int po_qty = orders_by_docket.Sum(x => x.PrintOnlyQTY);
                    int solo_qty = orders_by_docket.Sum(x => x.SoloQTY);

                    last_real_docket_num++;
                    int inv = CalculateInv(zones_qty, (po_qty + solo_qty), 25000);
                    // Each item in the docket group gets its own EnvelopeDocket row, all carrying
                    // the same docket number, order number and inventory value.
                    for (int b = 0; b < orders_by_docket.Count; b++)
                    {
                        CreateNewDocket1(last_real_docket_num, orders_by_docket[b], inv, last_real_order_num);
                        string sql = "";
                        // Extra solo request dates are optional, and a null or empty list writes
                        // nothing. Each entry is stored against the item's mailing id and the
                        // docket number. Single quotes in the date text are doubled, and a null
                        // date is written as an empty string.
                        if (orders_by_docket[b].ExtSoloReqDates != null && orders_by_docket[b].ExtSoloReqDates.Count > 0)
                        {
                            for (int s = 0; s < orders_by_docket[b].ExtSoloReqDates.Count; s++)
                            {
                                ExtSoloReqDates dt = orders_by_docket[b].ExtSoloReqDates[s];
                                sql = "insert into ExtSoloReqDates(mailing_id,docket_num,solo_req_date,SoloQty) values(" + orders_by_docket[b].MailingID.ToString() + "," + last_real_docket_num.ToString() + ",'" + ("" + dt.solo_req_date).Replace("'", "''") + "'," + dt.SoloQty.ToString() + ")";
                                executeSql(sql);
                            }
                        }
                        // The docket status is created once per docket, after the last item's
                        // EnvelopeDocket row has been written.
                        if (b == (orders_by_docket.Count - 1))
                        {
                            CreateDocketStatus(last_real_docket_num);
                        }
                    }
                }
            }
            return al;
        }

        /// <summary>
        /// Inserts one envelope_order row and returns its id. The first query loads a single row
        /// only so the DataSet gets the table's schema. SqlCommandBuilder then derives the INSERT
        /// that Update runs for the new row. Fill and Update open and close the connection
        /// themselves.
        /// </summary>
        private int InsertEnvOrder(int last_real_order_num, UpdInsOrder item, int header, string entby)
        {
            string new_order_sql = "select top 1 * from envelope_order order by id";
            DataTable orders = new DataTable();
            SqlConnection sccon_sc = new SqlConnection(m_conn_str);
            SqlDataAdapter ad_sc = new SqlDataAdapter(new SqlCommand(new_order_sql, sccon_sc));
            DataSet DS_sc = new DataSet();
            ad_sc.Fill(DS_sc, "envelope_order");
            SqlCommandBuilder cb = new SqlCommandBuilder(ad_sc);
            DataRow drw = DS_sc.Tables["envelope_order"].NewRow();

            drw["header_id"] = header;
            // A null or empty contract number is stored as NULL rather than as an empty string.
            if ((item.ContractNumber == null) || (item.ContractNumber == string.Empty))
            {
                drw["contract_number"] = DBNull.Value;
            }
            else
            {
                drw["contract_number"] = item.ContractNumber;
            }
            drw["Application"] = "WEBSO";
            drw["status"] = item.Status;
            drw["mailing_id"] = item.MailingID;
            drw["stock_id"] = item.SizeID;
            drw["print_only"] = item.PrintOnlyQTY;
            drw["solo"] = item.SoloQTY;
            // totalqty is the zones quantity when it is nonzero, otherwise print-only plus solo.
            // tcirculation always receives the zones quantity, including 0.
            if (item.ZonesQTY == 0)
            {
                drw["totalqty"] = item.PrintOnlyQTY + item.SoloQTY;
            }
            else
            {
                drw["totalqty"] = item.ZonesQTY;
            }
            drw["tcirculation"] = item.ZonesQTY;
            drw["shipping"] = item.Shipping;
            drw["hst"] = item.Tax;
            decimal ins_rate = 0;
            decimal solo_rate = 0;
            decimal p_rate = 0;
            decimal insert_subtotal_calc = 0;
            decimal poprint_subtotal_calc = 0;
            decimal solo_subtotal_calc = 0;
            // All three rate fields follow one rule. A value of -1 means a subtotal was supplied,
            // and the per-unit rate is derived from it. Any other value is the per-unit rate, and
            // the subtotal is quantity times rate rounded to two places. Example: ZonesQTY 1000
            // and RateIns 0.085 give p_rate 85.00 and rate 0.085. RateIns -1 with InsSubTotal 90
            // gives rate 0.09 and p_rate 90. A -1 rate with zero quantity leaves both at 0, which
            // avoids dividing by zero.
            if (item.RateIns == -1)
            {
                if (item.ZonesQTY != 0)
                {
                    ins_rate = item.InsSubTotal / item.ZonesQTY;
                    p_rate = item.InsSubTotal;
                }
            } else
            {
                p_rate = item.ZonesQTY * item.RateIns;
                p_rate = Math.Round(p_rate, 2);
                ins_rate = item.RateIns;
            }
            // In this block poprint_subtotal_calc holds the print-only per-unit rate, later stored
            // in rate_po, and insert_subtotal_calc holds the print-only subtotal.
            if (item.RatePO == -1)
            {
                if (item.PrintOnlyQTY != 0)
                {
                    poprint_subtotal_calc = item.POSubTotal / item.PrintOnlyQTY;
                    insert_subtotal_calc = item.POSubTotal;
                }
            }
            else
            {
                insert_subtotal_calc = item.PrintOnlyQTY * item.RatePO;
                insert_subtotal_calc = Math.Round(insert_subtotal_calc, 2);
                poprint_subtotal_calc = item.RatePO;
            }
            if (item.RateSolo == -1)
            {
                if (item.SoloQTY != 0)
                {
                    solo_rate = item.SoloSubTotal / item.SoloQTY;
                    solo_subtotal_calc = item.SoloSubTotal;
                }
            }
            else
            {
                solo_subtotal_calc = item.SoloQTY * item.RateSolo;
                solo_subtotal_calc = Math.Round(solo_subtotal_calc, 2);
                solo_rate = item.RateSolo;
            }
            // Tax is a percentage applied to the summed subtotal, and shipping is added after tax.
            // Example: subtotal 200, Tax 13 and Shipping 10 give tax 26 and total 236. The total
            // is not rounded here.
            decimal subtotal = solo_subtotal_calc + insert_subtotal_calc + p_rate;
            decimal total_tax = (item.Tax * subtotal / 100);
            decimal total = subtotal + total_tax + item.Shipping;
            drw["rate_po"] = poprint_subtotal_calc;
            drw["rate_solo"] = solo_rate;
            drw["rate"] = ins_rate;
            drw["subtotal"] = subtotal;
            drw["total"] = total;
            drw["date_created"] = DateTime.Now;
            drw["paymentdetail"] = item.PaymentType;
            // taptcirculation 0, runsize 25000, publid 1 and commission 0 are fixed for every web
            // order written here.
            drw["taptcirculation"] = 0;
            drw["order_num"] = last_real_order_num;
            drw["enteredby"] = entby; 
            drw["size"] = item.Stock;
            drw["runsize"] = 25000;
            drw["publid"] = 1;
            drw["commission"] = 0;
            drw["PaymentMethodID"] = item.PaymentMethod;
            DS_sc.Tables["envelope_order"].Rows.Add(drw);
            ad_sc.Update(DS_sc, "envelope_order");

            // The new id is taken as the highest id under this header, read right after the
            // insert. If no row matches, MAX yields NULL, its text is empty, TryParse fails and
            // the method returns 0.
            string sel_id = "select max(id) as id from envelope_order where header_id=" + header.ToString() + " order by id desc";
            orders = new DataTable();
            sccon_sc = new SqlConnection(m_conn_str);
            SqlDataAdapter ad_q = new SqlDataAdapter(new SqlCommand(sel_id, sccon_sc));
            ad_q.Fill(orders);
            int new_order_id = 0;
            if (orders.Rows.Count > 0)
            {
                int.TryParse(orders.Rows[0]["id"].ToString(), out new_order_id);
            }
            return new_order_id;
        }

        /// <summary>
        /// Inserts one EnvelopeDocket row for a single order item, using the same schema-loading
        /// pattern as InsertEnvOrder. The table is filled so SqlCommandBuilder can build the
        /// INSERT. Quantity is the item's zones quantity, and the row is marked active and as
        /// inventory with the given inventory figure.
        /// </summary>
        public void CreateNewDocket1(int docket_num, UpdInsOrder order_data, int inventory, int ord_num)
        {
            string sql = "select * from EnvelopeDocket order by id";
            DataTable orders = new DataTable();
            SqlConnection sccon_sc = new SqlConnection(m_conn_str);
            SqlDataAdapter adap = new SqlDataAdapter(new SqlCommand(sql, sccon_sc));
            DataSet ds = new DataSet();

            adap.Fill(ds, "EnvelopeDocket");
            SqlCommandBuilder cb = new SqlCommandBuilder(adap);

            DataRow drw = ds.Tables["EnvelopeDocket"].NewRow();

            drw["DocketNumber"] = docket_num;
            drw["DocketOrderID"] = ord_num;
            drw["Quantity"] = order_data.ZonesQTY;
            drw["StockID"] = order_data.SizeID;
            drw["DocketMailingID"] = order_data.MailingID;
            drw["NonActive"] = false;
            drw["DateCreated"] = DateTime.Now;
            drw["IsInventory"] = 1;
            drw["Inventory"] = inventory;
            // Only 0 and 1 are stored as Banner values. Any other number becomes NULL.
            if (order_data.Banner == 0)
            {
                drw["Banner"] = 0;
            } else if (order_data.Banner == 1)
            {
                drw["Banner"] = 1;
            } else
            {
                drw["Banner"] = DBNull.Value;
            }
            // Null, empty or whitespace-only text becomes NULL. Other text is parsed with
            // Convert.ToDateTime, which uses the current culture and throws FormatException on
            // text it cannot parse. In that case the docket row is not inserted.
            if ((order_data.SoloReqDate == null) || (order_data.SoloReqDate.Trim() == string.Empty))
            {
                drw["SoloReqDate"] = DBNull.Value;
            } else
            {
                DateTime time = Convert.ToDateTime(order_data.SoloReqDate.Trim());
                drw["SoloReqDate"] = time;
            }

            ds.Tables["EnvelopeDocket"].Rows.Add(drw);
            adap.Update(ds, "EnvelopeDocket");
        }

        /// <summary>
        /// Entry point for magazine ad orders. The header is resolved once, then each item gets a
        /// salesdetails row followed by a production row. Returns the new salesdetails ids in item
        /// order.
        /// </summary>
        public ArrayList AddWebMagOrder(List<AddWebMagazineOrder> litems, int client_id, int rep_id)
        {
            ArrayList al = new ArrayList();
            string ent_by = "";
            int new_order_id = 0;
            int header = GetHeaderID(client_id, rep_id, out ent_by);
            for (int i = 0; i < litems.Count; i++)
            {
                // InsertAddOrder returns the identity as text. If that text does not parse,
                // new_order_id becomes 0, and that 0 is still added to the list and passed to
                // AddProduction.
                int.TryParse(InsertAddOrder(litems[i], header, ent_by), out new_order_id);
                al.Add(new_order_id);
                AddProduction(new_order_id);
            }
            return al;
        }

        /// <summary>
        /// Finds the sales header linking this client (lead_id) to this rep (assignedto) and
        /// returns its id, with the assigned user's first and last name in ent_by. With several
        /// matches, the first row returned is used. With none, it returns 0 and sets ent_by to "0".
        /// </summary>
        public int GetHeaderID (int client_id, int rep_id, out string ent_by)
        {
            string select = "select u.fname + ' ' + u.lname as EntBy,  sh.id  from salesheader sh\r\nleft join users u on u.id = sh.assignedto where sh.assignedto = " + rep_id.ToString() + " and sh.lead_id = " + client_id.ToString() + "";
            DataTable orders = new DataTable();
            SqlConnection sccon_sc = new SqlConnection(m_conn_str);
            SqlDataAdapter ad_sc = new SqlDataAdapter(new SqlCommand(select, sccon_sc));
            ad_sc.Fill(orders);
            if (orders.Rows.Count == 0)
            {
                ent_by = "0";
                return 0;
            }
            else
            {
                int idex = Convert.ToInt32(orders.Rows[0]["id"].ToString());
                ent_by = orders.Rows[0]["EntBy"].ToString();
                return idex;
            }
        }

        /// <summary>
        /// Inserts one salesdetails row and returns the new id as text. The INSERT and SELECT
        /// SCOPE_IDENTITY() run as one batch, so ExecuteScalar yields the identity created by this
        /// insert. Deposit, balance, archive, the tracking fields and the sales division are fixed
        /// literals, and the application is marked WEBSO.
        /// </summary>
        private string InsertAddOrder(AddWebMagazineOrder item, int header, string ent_by)
        {
            string insert = @"INSERT INTO salesdetails (salesheader_id, release_id, adsize, pagerequest, circulation, rate, subtotal, gst, total, depostit, balance, active, archive, mailingyear, exclusive, coverlogo, paymenttypedetail_id, entry_date, signedcontract, contractnumber, trackingnumber, contractlength, contractCanceled, trackingnumberint, cleapDeals, sales_division, PaymentmethodID, EnterBy, Application) 
            values(@salesheaderparam, @releaseidparam, @adsizeparam, @pagerequestparam, @circulationparam, @rateparam, @subtotalparam, @gstparam, @totalparam, 0, 0, 'Y', 0, @mailingyearparam, 'N', @coverlogoparam, @paydetailparam, @entrydateparam, @signedparam, @contractnumparam, '', @contractlengthparam, @contractCanceledparam, 0, @cleapdealsparam, 'VELNOZO', @paymentmethodparam, @entbyparam, 'WEBSO');" + "SELECT SCOPE_IDENTITY()";
            decimal gst_calc = 0;
            decimal subtotal_calc = 0;
            // Subtotal rules: a rate other than -1 gives rate times circulation, rounded to two
            // places. Rate -1 with a subtotal other than -1 uses that subtotal, and both at -1
            // give 0. Example: rate 1.25 and circulation 2000 give 2500.00. With Tax 13, GST is
            // 325 and the total is 2825.00.
            if (item.Rate != -1)
            {
                subtotal_calc = item.Rate * item.Circualtion;
                subtotal_calc = Math.Round(subtotal_calc, 2);
            }
            if (item.Rate == -1 && item.Subtotal != -1)
            {
                subtotal_calc = item.Subtotal;
            }
            if (item.Rate == -1 && item.Subtotal == -1)
            {
                subtotal_calc = 0;
            }
            // GST is a percentage of the subtotal and is stored unrounded. Only the total is
            // rounded.
            gst_calc = subtotal_calc * item.Tax / 100;
            decimal total_calc = subtotal_calc + gst_calc;
            total_calc = Math.Round(total_calc, 2);
            SqlConnection sccon_sc = new SqlConnection(m_conn_str);
            SqlCommand sccmd = new SqlCommand();
            sccmd.Connection = sccon_sc;
            sccon_sc.Open();
            sccmd.CommandText = insert;
            sccmd.Parameters.AddWithValue("@salesheaderparam", header);
            sccmd.Parameters.AddWithValue("@releaseidparam", item.ReleaseID);
            sccmd.Parameters.AddWithValue("@adsizeparam", item.AdSizeID);
            sccmd.Parameters.AddWithValue("@pagerequestparam", item.PageRequestID);
            sccmd.Parameters.AddWithValue("@circulationparam", item.Circualtion);
            // The raw rate is stored, including the -1 marker when a subtotal was supplied
            // instead.
            sccmd.Parameters.AddWithValue("@rateparam", item.Rate);
            sccmd.Parameters.AddWithValue("@subtotalparam", subtotal_calc);
            sccmd.Parameters.AddWithValue("@gstparam", gst_calc);
            sccmd.Parameters.AddWithValue("@totalparam", total_calc);
            sccmd.Parameters.AddWithValue("@mailingyearparam", item.MaylingYear);
            sccmd.Parameters.AddWithValue("@coverlogoparam", item.CoverLogo);
            sccmd.Parameters.AddWithValue("@paydetailparam", PaymentTypeDef);
            sccmd.Parameters.AddWithValue("@entrydateparam", DateTime.Today);
            sccmd.Parameters.AddWithValue("@signedparam", item.SignedContract);
            sccmd.Parameters.AddWithValue("@contractnumparam", item.ContractNumber);
            sccmd.Parameters.AddWithValue("@contractlengthparam", item.ContractNumber);
            sccmd.Parameters.AddWithValue("@contractCanceledparam", item.Status);
            sccmd.Parameters.AddWithValue("@cleapdealsparam", item.CleapDeals);
            sccmd.Parameters.AddWithValue("@paymentmethodparam", PaymentMethodDef);
            sccmd.Parameters.AddWithValue("@entbyparam", ent_by);
            object id = sccmd.ExecuteScalar();
            sccon_sc.Close();
            return id.ToString();
        }

        /// <summary>
        /// Creates the production entry for a new salesdetails row, unassigned (rep_id 0), with
        /// status 1, marked active and dated today.
        /// </summary>
        private void AddProduction(int sales_id)
        {
            string insert = "insert into production (salesdetail_id, rep_id, dateassigned, status, active) values(@salesparam, 0, @assigndate, 1, 'Y')";
            SqlConnection sccon_sc = new SqlConnection(m_conn_str);
            SqlCommand sccmd = new SqlCommand();
            sccmd.Connection = sccon_sc;
            sccon_sc.Open();
            sccmd.CommandText = insert;
            sccmd.Parameters.AddWithValue("@salesparam", sales_id);
            sccmd.Parameters.AddWithValue("@assigndate", DateTime.Today);
            sccmd.ExecuteNonQuery();
            sccon_sc.Close();
        }

        /// <summary>
        /// Counts the rows GetWebClientsByRepNew returns for status group 1 with no name or date
        /// filters. Because no date is given, no TOP clause is added, so the limit of 0 has no
        /// effect.
        /// </summary>
        public int GetCountOfWebClientsByRepNew(string stage, int rep, int role)
        {
            DataTable clients_list = GetWebClientsByRepNew(stage, rep, role, 1, "", null, null, 0);
            return clients_list.Rows.Count;
        }

        /// <summary>
        /// Builds and runs the client list query. Stage "P" uses its own select, whose UUY column
        /// holds the latest date across magazine, envelope, cover and digital orders, meetings and
        /// notes. Any other stage uses a UUY drawn from meetings and notes only, and "ALL" drops
        /// the stage filter. Each filter is appended as text ending in "and", and the placeholders
        /// are replaced after the whole string is built. The result passes through
        /// RemoveDuplicateRows on the id column before it is returned.
        /// </summary>
        public DataTable GetWebClientsByRepNew(string stage, int rep, int role, int st_gr, string company_name, string dateassigned_start, string dateassigned_end, int limit)
        {
            // Single quotes are doubled because the name is later placed inside a quoted LIKE
            // pattern. A name containing an apostrophe would otherwise end the literal early.
            if (company_name != null)
            {
                company_name = company_name.Replace("'", "''");
            }
            string status_group_cond = "";
            // Status groups: 1 covers contacts with no status or with statuses 1, 5, 6, 7, 8, 9,
            // 10 or 12. Group 2 covers 2, 3, 4 and 11. Groups 3 to 12 each select that single
            // status, and any other value adds no status filter.
            if (st_gr == 1)
            {
                status_group_cond = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            }
            else if (st_gr == 2)
            {
                status_group_cond = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (st_gr == 3)
            {
                status_group_cond = " and cd.clientStatus in(3) ";
            }
            else if (st_gr == 4)
            {
                status_group_cond = " and cd.clientStatus in(4) ";
            }
            else if (st_gr == 5)
            {
                status_group_cond = " and cd.clientStatus in(5) ";
            }
            else if (st_gr == 6)
            {
                status_group_cond = " and cd.clientStatus in(6) ";
            }
            else if (st_gr == 7)
            {
                status_group_cond = " and cd.clientStatus in(7) ";
            }
            else if (st_gr == 8)
            {
                status_group_cond = " and cd.clientStatus in(8) ";
            }
            else if (st_gr == 9)
            {
                status_group_cond = " and cd.clientStatus in(9) ";
            }
            else if (st_gr == 10)
            {
                status_group_cond = " and cd.clientStatus in(10) ";
            }
            else if (st_gr == 11)
            {
                status_group_cond = " and cd.clientStatus in(11) ";
            }
            else if (st_gr == 12)
            {
                status_group_cond = " and cd.clientStatus in(12) ";
            }
            else
            {
                status_group_cond = "";
            }
            DataTable open_clients = new DataTable();
            SqlConnection sccon_sc = new SqlConnection(m_conn_str);

            string new_st_gr = "and (cd.clientStatus is null or cd.clientStatus in(1,2,5,6,7,8,9,10))";

            // Fragment spliced into the "P" stage query through @lastactivep. It adds the latest
            // active meeting date and the latest sale note date to the union of order dates.
            string lastactivep = @"UNION ALL
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id ";

            // Complete UUY column for stages other than "P", spliced in through @lastactives. It
            // is the later of the contact's latest active meeting date and latest sale note date.
            string lastactives = @"(
    SELECT MAX(dt) FROM (
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id 
            ) as dt
) as UUY";


            string selcom = @"select DISTINCT ";
            // TOP is added whenever a start or end date text is non-empty, even if that text later
            // fails to parse. With a limit of 0, the query then returns no rows.
            if (((dateassigned_start != null) && (dateassigned_start != "")) || ((dateassigned_end != null) && (dateassigned_end != "")))
            {
                selcom = selcom + " top " + limit.ToString();
            }
            if (stage == "P")
            {
                // UUY is the maximum date over several sources, skipping rows whose status is 'C'
                // or 'P'. The sources are the magazine release date, the envelope and cover
                // mailing dates, the digital order month, and the meeting and note dates from
                // @lastactivep. The release date is built from the mailing year and the release
                // month zero-padded to two digits, with the day fixed at 01.
                selcom += " cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, c.display as CategoryGroupName, sh.category_ID as CategoryID, categ.category as CategoryName,  sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName as SourceDisp,sh.Stage,\r\n\r\n(\r\n    SELECT MAX(dt) FROM (\r\n            SELECT MAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)\r\n            ) as dt FROM salesheader sh2\r\n            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id\r\n            left join releaseschedule rs on rs.id = sd.release_id\r\n            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P') or sd.contractCanceled is null)\r\n            \r\n            UNION ALL\r\n            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n            left join envelope_order eo on eo.header_id=sh2.id\r\n            left join envelope_mailing em on eo.mailing_id=em.id\r\n            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P') or eo.status is null)\r\n            \r\n            UNION ALL\r\n            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n            left join envelope_cover_order eco on eco.header=sh2.id\r\n            left join envelope_mailing em on eco.mailing_id=em.id\r\n            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P') or eco.status is null)\r\n            \r\n            \r\n            UNION ALL\r\n            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2\r\n            left join digital_order do on do.header_id=sh2.id\r\n            left join contactdetails cd2 on cd2.id = sh2.lead_id\r\n            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P') or do.status is null)\r\n            \r\n            @lastactivep\r\n            \r\n            \r\n    ) as dt\r\n) as UUY ";
                selcom += " from contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid --left join\r\n\t--salesdetails sd on sd.salesheader_id = sh.id left join\r\n\t--releaseschedule rs on rs.id = sd.release_id \r\n\tLEFT join source sour on sour.id = cd.leadsource\r\n    left join categories categ on categ.id = sh.category_id\r\n    \r\n    --left join envelope_order eo on eo.header_id = sh.id\r\n    --left join envelope_mailing em on em.id = eo.mailing_id \r\n  \t\r\n\twhere ";
                // Roles 0 and 5 see every rep's clients. Any other role is limited to headers
                // assigned to the given rep.
                switch (role)
                {
                    case 0:
                        break;
                    case 5:
                        break;
                    default:
                        selcom = selcom + " assignedto = " + rep.ToString() + " and ";
                        break;
                }
                if ((company_name != null) && (company_name != ""))
                {
                    selcom = selcom + " cd.companyname like '%" + company_name + "%' and ";
                }
                DateTime dummy_date;
                // A parseable start date is widened to midnight and a parseable end date to
                // 23:59:59, so both boundary days are fully included. Text that does not parse
                // adds no condition.
                if (dateassigned_start != null && dateassigned_start != "" && DateTime.TryParse(dateassigned_start.Trim(), out dummy_date))
                {
                    dateassigned_start = new DateTime(dummy_date.Year, dummy_date.Month, dummy_date.Day, 0, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
                    selcom = selcom + " sh.dateassigned >= '" + dateassigned_start + "' and ";
                }
                if (dateassigned_end != null && dateassigned_end != "" && DateTime.TryParse(dateassigned_end.Trim(), out dummy_date))
                {
                    dateassigned_end = new DateTime(dummy_date.Year, dummy_date.Month, dummy_date.Day, 23, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
                    selcom = selcom + " sh.dateassigned <= '" + dateassigned_end + "' and ";
                }
                // In this branch the stage value is placed into the query text directly. The other
                // branch passes it through @stageparam instead.
                selcom = selcom + " sh.stage = '" + stage + "' @statgrcond and sh.active = 'Y' ";
            }
            else
            {
                selcom += " cd.*, sh.dateassigned, sh.LeadSourceName as leadsourcedisplay, u.shortname, c.display as CategoryGroupName, sh.category_ID as CategoryID, categ.category as CategoryName,sh.Stage, sh.LeadSourceDetailsName as CallInDisp, @lastactives ";
                selcom += "from contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n    left join categories categ on categ.id = sh.category_id\r\n\twhere ";
                switch (role)
                {
                    case 0:
                        break;
                    case 5:
                        break;
                    default:
                        selcom = selcom + " assignedto = " + rep.ToString() + " and ";
                        break;
                }
                if ((company_name != null) && (company_name != ""))
                {
                    selcom = selcom + " cd.companyname like '%" + company_name + "%' and ";
                }
                DateTime dummy_date;
                if (dateassigned_start != null && dateassigned_start != "" && DateTime.TryParse(dateassigned_start.Trim(), out dummy_date))
                {
                    dateassigned_start = new DateTime(dummy_date.Year, dummy_date.Month, dummy_date.Day, 0, 0, 0).ToString("yyyy-MM-dd HH:mm:ss");
                    selcom = selcom + " sh.dateassigned >= '" + dateassigned_start + "' and ";
                }
                if (dateassigned_end != null && dateassigned_end != "" && DateTime.TryParse(dateassigned_end.Trim(), out dummy_date))
                {
                    dateassigned_end = new DateTime(dummy_date.Year, dummy_date.Month, dummy_date.Day, 23, 59, 59).ToString("yyyy-MM-dd HH:mm:ss");
                    selcom = selcom + " sh.dateassigned <= '" + dateassigned_end + "' and ";
                }
                selcom += " sh.active = 'Y' ";
                // "ALL" lists every stage. Any other value filters through the @stageparam
                // parameter bound below.
                if (stage != "ALL")
                {
                    selcom = selcom + " and sh.stage = @stageparam ";
                }
                selcom += " @statgrcond ";
            }
            selcom += " order by cd.companyname ";
            // All three placeholders are resolved before the command is created. @lastactives and
            // @lastactivep differ only in their last letter, so neither Replace touches the
            // other's text.
            selcom = selcom.Replace("@statgrcond", status_group_cond);
            selcom = selcom.Replace("@lastactivep", lastactivep);
            selcom = selcom.Replace("@lastactives", lastactives);
            SqlCommand cmd = new SqlCommand(selcom, sccon_sc);
            // A null stage is bound as an empty string. The parameter is added even when the query
            // text does not reference it, as in the "P" branch.
            cmd.Parameters.AddWithValue("@stageparam", (object)stage ?? "");
            SqlDataAdapter dt_ad = new SqlDataAdapter(cmd);
            dt_ad.Fill(open_clients);
            open_clients = RemoveDuplicateRows(open_clients, "id");
            return open_clients;
        }
    }
}
