/*
 * Reads envelope orders, their order areas and their dockets from SQL Server into DTOs, and writes
 * mailing rows back to envelope_order. Each read method builds its query by concatenating integer
 * ids, fills a new DataTable through a SqlDataAdapter on a connection made from m_conn_str, then
 * copies the columns one at a time. Null or unparsable values become defaults through try/catch or
 * TryParse. UpdateMailings works the other way: it loads the matching envelope_order rows, edits
 * them or adds one, and lets a SqlCommandBuilder generate the commands that Update sends. The
 * methods share only the connection string, so they can be called in any order.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one EnvelopsOrder per envelope_order row with the given order_num, in mailing_id
        /// order, or an empty list when none match. Most numeric columns go through their own
        /// try/catch, so one bad or null value falls back to a default instead of failing the whole
        /// row.
        /// </summary>
        public List<EnvelopsOrder> GetMailingdByOrderNUm(int order_num)
        {
            List<EnvelopsOrder> res = new List<EnvelopsOrder>();
            // The left joins keep order rows that have no mailing, header, user or payment
            // records; the joined text columns then come back as DBNull. IsNull forces
            // paymentpromotion to 0 when it is null, which is what lets its conversion below run
            // without a catch.
            string str_sql = @"select pm.PaymentMethod as PMStr, (pt_text + '-' + ptd_text) as paymentdisplaytext, pp.name as paymentpromotiontext, u.shortname, code As Code, envelope_order.*,envelope_order.shipping as shipping2, IsNull(envelope_order.paymentpromotionid,0) as paymentpromotion 
                               from envelope_order 
                               left join envelope_mailing em on em.id = mailing_id 
                               left join salesheader sh on sh.id = envelope_order.header_id
                               left join users u on u.id = sh.assignedto

                               left join PaymentMethod pm on pm.ID = PaymentMethodID
                               left join paymenttypedetail ptd on ptd.ptd_id = paymentdetail
                               left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id 
                               left join paymentpromotion pp on pp.pp_id = paymentpromotionid
                               where envelope_order.order_num = " + order_num.ToString() + " ORDER BY mailing_id";

            DataTable dt_ord = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter appDA_ord = new SqlDataAdapter(new SqlCommand(str_sql, myConnection));
            // Fill opens the closed connection itself and closes it again after reading, so no
            // explicit Open or Close is needed.
            appDA_ord.Fill(dt_ord);

            for (int i = 0; i < dt_ord.Rows.Count; i++)
            {
                EnvelopsOrder e_order = new EnvelopsOrder();

                e_order.REP = dt_ord.Rows[i]["shortname"].ToString();
                // A DBNull column turns into "" through ToString, and Convert.ToInt32("") throws
                // FormatException. For example, a null runsize lands in the catch and becomes
                // 25500 instead of 0.
                try
                {
                    e_order.RunSize = System.Convert.ToInt32(dt_ord.Rows[i]["runsize"].ToString());
                }
                catch
                {
                    e_order.RunSize = 25500;
                }


                // Same pattern as runsize, but null or non-numeric values fall back to 0.
                try
                {
                    e_order.Solo = System.Convert.ToInt32(dt_ord.Rows[i]["solo"].ToString());
                }
                catch
                {
                    e_order.Solo = 0;
                }

                try
                {
                    e_order.AddressedMail = System.Convert.ToInt32(dt_ord.Rows[i]["AddressedMail"].ToString());
                }
                catch
                {
                    e_order.AddressedMail = 0;
                }


                try
                {
                    e_order.MediaDistribution = System.Convert.ToInt32(dt_ord.Rows[i]["MediaDistribution"].ToString());
                }
                catch
                {
                    e_order.MediaDistribution = 0;
                }

                try
                {
                    e_order.MOBO = System.Convert.ToInt32(dt_ord.Rows[i]["MOBO"].ToString());
                }
                catch
                {
                    e_order.MOBO = 0;
                }

                try
                {
                    e_order.Fulfillment = System.Convert.ToInt32(dt_ord.Rows[i]["Fulfillment"].ToString());
                }
                catch
                {
                    e_order.Fulfillment = 0;
                }


                // String columns are copied through ToString with no fallback, so a null value
                // becomes "" and not null.
                e_order.CustSize = dt_ord.Rows[i]["custom_stock"].ToString();
                e_order.Code = dt_ord.Rows[i]["Code"].ToString();

                // A row with no mailing_id maps to Mailing_id 0.
                try
                {
                    e_order.Mailing_id = System.Convert.ToInt32(dt_ord.Rows[i]["mailing_id"].ToString());
                }
                catch
                {
                    e_order.Mailing_id = 0;
                }


                try
                {
                    e_order.Stock_id = System.Convert.ToInt32(dt_ord.Rows[i]["stock_id"].ToString());
                }
                catch
                {
                    e_order.Stock_id = 0;
                }


                try
                {
                    e_order.Print_only = System.Convert.ToInt32(dt_ord.Rows[i]["print_only"].ToString());
                }
                catch
                {
                    e_order.Print_only = 0;
                }


                try
                {
                    e_order.TotalQty = System.Convert.ToInt32(dt_ord.Rows[i]["totalqty"].ToString());
                }
                catch
                {
                    e_order.TotalQty = 0;
                }


                try
                {
                    // ToString on a null column returns "", not null, so the null in the catch is
                    // reached only if the lookup itself throws.
                    e_order.Contract_number = dt_ord.Rows[i]["contract_number"].ToString();
                }
                catch
                {
                    e_order.Contract_number = null;
                }

                // TryParse leaves pdi at 0 when paymentdetail is null or text. For example, ""
                // gives Payment_type_id 0 and "12" gives 12.
                string pd = dt_ord.Rows[i]["paymentdetail"].ToString();
                int pdi = 0;
                int.TryParse(pd, out pdi);

                e_order.Payment_type_id = pdi;
                // No fallback is needed here because the query's IsNull always supplies a number.
                e_order.Payment_promotion_id = System.Convert.ToInt32(dt_ord.Rows[i]["paymentpromotion"].ToString());
                e_order.payment_type = dt_ord.Rows[i]["paymentdisplaytext"].ToString();
                e_order.paymentpromotion_type = dt_ord.Rows[i]["paymentpromotiontext"].ToString();
                e_order.Status = dt_ord.Rows[i]["status"].ToString();
                // header_id is converted without a catch, so this row expects a numeric header_id,
                // and any other value makes the whole call throw.
                e_order.Header_id = System.Convert.ToInt32(dt_ord.Rows[i]["header_id"].ToString());
                e_order.Reason = dt_ord.Rows[i]["reason"].ToString();
                e_order.ModificationReason = dt_ord.Rows[i]["ModificationReason"].ToString();


                // Decimal conversions parse the ToString text using the current culture; a null or
                // unparsable rate becomes 0.
                try
                {
                    e_order.Rate_Solo = System.Convert.ToDecimal(dt_ord.Rows[i]["rate_solo"].ToString());
                }
                catch
                {
                    e_order.Rate_Solo = 0;
                }


                try
                {
                    e_order.Rate_PO = System.Convert.ToDecimal(dt_ord.Rows[i]["rate_po"].ToString());
                }
                catch
                {
                    e_order.Rate_PO = 0;
                }


                try
                {
                    e_order.Rate_Addr_Mail = System.Convert.ToDecimal(dt_ord.Rows[i]["rate_addr_mail"].ToString());
                }
                catch
                {
                    e_order.Rate_Addr_Mail = 0;
                }


                try
                {
                    e_order.Rate_Media_Dist = System.Convert.ToDecimal(dt_ord.Rows[i]["rate_media_dist"].ToString());
                }
                catch
                {
                    e_order.Rate_Media_Dist = 0;
                }


                try
                {
                    e_order.Rate_MOBO = System.Convert.ToDecimal(dt_ord.Rows[i]["Rate_MOBO"].ToString());
                }
                catch
                {
                    e_order.Rate_MOBO = 0;
                }


                try
                {
                    e_order.Rate_Fulfillment = System.Convert.ToDecimal(dt_ord.Rows[i]["Rate_Fulfillment"].ToString());
                }
                catch
                {
                    e_order.Rate_Fulfillment = 0;
                }

                try
                {
                    e_order.Rate = System.Convert.ToDecimal(dt_ord.Rows[i]["rate"].ToString());
                }
                catch
                {
                    e_order.Rate = 0;
                }

                try
                {
                    e_order.Hst = System.Convert.ToDecimal(dt_ord.Rows[i]["hst"].ToString());
                }
                catch
                {
                    e_order.Hst = 0;
                }

                try
                {
                    e_order.Shipping = System.Convert.ToDecimal(dt_ord.Rows[i]["shipping"].ToString());
                }
                catch
                {
                    e_order.Shipping = 0;
                }


                try
                {
                    e_order.GIS = System.Convert.ToDecimal(dt_ord.Rows[i]["GIS"].ToString());
                }
                catch
                {
                    e_order.GIS = 0;
                }

                try
                {
                    e_order.SubTotal = System.Convert.ToDecimal(dt_ord.Rows[i]["subtotal"].ToString());
                }
                catch
                {
                    e_order.SubTotal = 0;
                }


                try
                {
                    e_order.Total = System.Convert.ToDecimal(dt_ord.Rows[i]["Total"].ToString());
                }
                catch
                {
                    e_order.Total = 0;
                }

                try
                {
                    e_order.Bill_amount = System.Convert.ToDecimal(dt_ord.Rows[i]["bill_amount"].ToString());
                }
                catch
                {
                    e_order.Bill_amount = 0;
                }

                // Unlike the numeric fields, the dates fall back to null rather than a default
                // value, so a missing bill_date shows up as no date.
                try
                {
                    e_order.Bill_date = System.Convert.ToDateTime(dt_ord.Rows[i]["bill_date"].ToString());
                }
                catch
                {
                    e_order.Bill_date = null;
                }

                try
                {
                    e_order.Contract_Date = System.Convert.ToDateTime(dt_ord.Rows[i]["contract_date"].ToString());
                }
                catch
                {
                    e_order.Contract_Date = null;
                }

                try
                {
                    e_order.Cheque_number = System.Convert.ToInt32(dt_ord.Rows[i]["cheque_number"].ToString());
                }
                catch
                {
                    e_order.Cheque_number = 0;
                }


                e_order.Terms = dt_ord.Rows[i]["terms"].ToString();
                e_order.Size = dt_ord.Rows[i]["Size"].ToString();

                // Tracking is left as null instead of 0 when the column is null or not numeric,
                // which keeps "no tracking" apart from a tracking value of 0.
                int trk = 0;
                try
                {
                    trk = System.Convert.ToInt32(dt_ord.Rows[i]["tracking"].ToString());
                    e_order.Tracking = trk;
                }
                catch
                {
                    e_order.Tracking = null;
                }

                decimal com = 0;
                try
                {
                    com = System.Convert.ToDecimal(dt_ord.Rows[i]["commission"].ToString());
                    e_order.Commission = com;
                }
                catch
                {
                    e_order.Commission = 0;
                }

                e_order.Notes = dt_ord.Rows[i]["notes"].ToString();
                e_order.ChangeOrder = dt_ord.Rows[i]["changeorder"].ToString();

                // A blank PaymentMethodID means there is no method: the id is null and the name is
                // "". A non-blank value that can't be parsed gets id 0 but still takes its name
                // from PMStr.
                string pmid = dt_ord.Rows[i]["PaymentMethodID"].ToString();
                if (pmid.Trim() == string.Empty)
                {
                    e_order.PaymentMethodID = null;
                    e_order.PaymentMethod = "";
                }
                else
                {
                    try
                    {
                        e_order.PaymentMethodID = System.Convert.ToInt32(pmid.Trim());
                    }
                    catch
                    {
                        e_order.PaymentMethodID = 0;
                    }

                    e_order.PaymentMethod = dt_ord.Rows[i]["PMStr"].ToString();
                }

                // Three outcomes: blank gives null, a parsable number gives that value, and
                // non-blank text that won't parse gives 0. For example, " 7.5 " is trimmed and
                // becomes 7.5.
                string fr = dt_ord.Rows[i]["franchise_rate"].ToString();

                if (fr.Trim() == string.Empty)
                {
                    e_order.FranchiseRate = null;
                }
                else
                {
                    try
                    {
                        e_order.FranchiseRate = System.Convert.ToDecimal(fr.Trim());
                    }
                    catch
                    {
                        e_order.FranchiseRate = 0;
                    }

                }

                res.Add(e_order);
            }

            return res;

        }

        /// <summary>
        /// Returns the date_created of the first row with this order_num that has one, already
        /// rendered as text through ToString in the current culture, or "" when no such row exists.
        /// </summary>
        private string GetNotNullDateCreated(int order_num)
        {
            string str_sql = "select order_num, date_created from envelope_order where order_num = " + order_num.ToString() + "  and date_created is not null";

            DataTable dt_ord = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter appDA_ord = new SqlDataAdapter(new SqlCommand(str_sql, myConnection));
            appDA_ord.Fill(dt_ord);

            if (dt_ord.Rows.Count == 0)
            {
                return "";
            }
            else
            {
                return dt_ord.Rows[0]["date_created"].ToString();
            }
        }

        /// <summary>
        /// Builds one EnvelopsOrderArea for each envelope_order_area row of the order and mailing.
        /// Quantity is chosen from the house and apartment flags worked out near the end of the
        /// loop.
        /// </summary>
        public List<EnvelopsOrderArea> GetAreasByOrderAndMailing(int order_id, int mailing_id)
        {
            List<EnvelopsOrderArea> res = new List<EnvelopsOrderArea>();
            // The left join to envelope_area keeps order areas whose area row is missing; in that
            // case Name, Zone, Code and the circulation columns come back as DBNull.
            string str_sql = @"select ea.active as ZActive, eoa.ishause as IsHause, eoa.isapt as IsApt, ea.name As Name, ea.Zone as Zone, ea.code As Code, ea.circulation As Circ, ea.circulationAPT As AptCirc , eoa.runout As RunOut, eoa.runout_a as RunOutA, eoa.quantity As Qty, eoa.quantity_a as QtyA, eoa.area_id As AreaID from envelope_order_area eoa
                              left join envelope_area ea on ea.id = eoa.area_id
                              where order_id = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString();

            DataTable dt_ord = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter appDA_ord = new SqlDataAdapter(new SqlCommand(str_sql, myConnection));
            appDA_ord.Fill(dt_ord);

            for (int i = 0; i < dt_ord.Rows.Count; i++)
            {
                EnvelopsOrderArea et = new EnvelopsOrderArea();

                // Any value other than "N" after trimming, including an empty or null zone flag,
                // is treated as active.
                if (dt_ord.Rows[i]["ZActive"].ToString().Trim() != "N")
                {
                    et.IsZoneActive = "Y";
                }
                else
                {
                    et.IsZoneActive = "N";
                }

                // These flags are set here and set again below; only the values from the Qty and
                // QtyA checks further down survive.
                et.IsCirculation = false;
                et.IsCirculationAPT = false;

                // AreaID and Qty are converted without a fallback, so each row needs numeric
                // values for both.
                et.Area_id = System.Convert.ToInt32(dt_ord.Rows[i]["AreaID"].ToString());
                et.Area = dt_ord.Rows[i]["Name"].ToString();
                et.Code = dt_ord.Rows[i]["Code"].ToString();
                et.Zone = dt_ord.Rows[i]["Zone"].ToString();
                et.ReassignQuantity = System.Convert.ToInt32(dt_ord.Rows[i]["Qty"].ToString());

                int qa = 0;
                try
                {
                    qa = System.Convert.ToInt32(dt_ord.Rows[i]["QtyA"].ToString());
                }
                catch
                {
                    qa = 0;
                }

                et.ReassignQuantityA = qa;
                et.IsCirculation = true;

                // This Quantity is temporary; the flag checks at the end of the loop always
                // overwrite it.
                et.Quantity = System.Convert.ToInt32(dt_ord.Rows[i]["Circ"].ToString());

                int t = 0;
                int tapel = 0;

                try
                {
                    t = System.Convert.ToInt32(dt_ord.Rows[i]["Circ"].ToString());
                }
                catch
                {
                    t = 0;
                }

                try
                {
                    // DataRow column lookups ignore case when there is no exact match, so
                    // "APTCirc" reads the AptCirc alias from the query.
                    tapel = System.Convert.ToInt32(dt_ord.Rows[i]["APTCirc"].ToString());
                }
                catch
                {
                    tapel = 0;
                }

                et.Circulation = t;
                et.CirculationApt = tapel;


                // RunOut is converted with ToUInt32 and no catch, so it has to hold a non-negative
                // integer; any nonzero value marks the area as run out.
                if (System.Convert.ToUInt32(dt_ord.Rows[i]["RunOut"].ToString()) == 0)
                {
                    et.IsRunOut = false;
                }
                else
                {
                    et.IsRunOut = true;
                }


                // RunOutA has a fallback, so a null value simply gives IsRunOutA false.
                int runa = 0;
                try
                {
                    runa = System.Convert.ToInt32(dt_ord.Rows[i]["RunOutA"].ToString());
                }
                catch
                {
                    runa = 0;
                }

                if (runa == 0)
                {
                    et.IsRunOutA = false;
                }
                else
                {
                    et.IsRunOutA = true;
                }



                int q = 0;
                int qap = 0;

                try
                {
                    q = System.Convert.ToInt32(dt_ord.Rows[i]["Qty"].ToString());
                }
                catch
                {
                    q = 0;
                }


                try
                {
                    qap = System.Convert.ToInt32(dt_ord.Rows[i]["QtyA"].ToString());
                }
                catch
                {
                    qap = 0;
                }

                // An ordered house quantity of zero means the house circulation is not part of
                // this order area.
                if (q == 0)
                {
                    et.IsCirculation = false;
                }
                else
                {
                    et.IsCirculation = true;
                }

                if (qap == 0)
                {
                    et.IsCirculationAPT = false;
                }
                else
                {
                    et.IsCirculationAPT = true;
                }

                // Both flags set gives house plus apartment circulation; for example, Circ 1200
                // and AptCirc 300 with Qty 5 and QtyA 2 gives 1500. With only house set, Quantity
                // is Circ.
                if (et.IsCirculationAPT && et.IsCirculation)
                {
                    et.Quantity = System.Convert.ToInt32(dt_ord.Rows[i]["Circ"].ToString()) + System.Convert.ToInt32(dt_ord.Rows[i]["AptCirc"].ToString());
                }
                else if (!et.IsCirculationAPT && et.IsCirculation)
                {
                    et.Quantity = System.Convert.ToInt32(dt_ord.Rows[i]["Circ"].ToString());
                }
                else
                {
                    // This branch covers apartment-only and also the case where both quantities
                    // are 0, so an area with Qty 0 and QtyA 0 still gets Quantity equal to its
                    // apartment circulation.
                    et.Quantity = tapel;
                }

                res.Add(et);
            }

            return res;
        }

        /// <summary>
        /// Returns null when there is no docket for the order and mailing. Otherwise every value is
        /// read from the last row returned, and that order is whatever the server sends, because
        /// the query has no ORDER BY.
        /// </summary>
        public DocksDTO GetDocksByMailingandOrder(int order_id, int mailing_id)
        {
            string str_sql = "select * from envelopedocket where DocketOrderID = " + order_id.ToString() + " and DocketMailingID = " + mailing_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter appDA = new SqlDataAdapter(new SqlCommand(str_sql, myConnection));
            appDA.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return null; ;
            }
            else
            {
                DocksDTO dk = new DocksDTO();
                dk.docket_num = dt.Rows[dt.Rows.Count - 1]["DocketNumber"].ToString();


                // Bit columns give "True" or "False" through ToString and a null bit gives "",
                // which is what the string checks below test for.
                string is_np = dt.Rows[dt.Rows.Count - 1]["IsInventory"].ToString();
                string is_banner = dt.Rows[dt.Rows.Count - 1]["Banner"].ToString();
                string wgt = dt.Rows[dt.Rows.Count - 1]["Weight"].ToString();

                decimal wgt_dec = 0;
                // A weight that is null or can't be parsed in the current culture becomes 0.
                decimal.TryParse(wgt, out wgt_dec);

                dk.Weight = wgt_dec;


                int designOpt_id = 0;
                int.TryParse(dt.Rows[dt.Rows.Count - 1]["designOpt_id"].ToString(), out designOpt_id);

                dk.DesignOpt_id = designOpt_id;

                int soloCampArea_id = 0;
                int.TryParse(dt.Rows[dt.Rows.Count - 1]["SoloCampArea_id"].ToString(), out soloCampArea_id);
                dk.SoloCampArea_id = soloCampArea_id;

                if (is_banner == "True")
                {
                    dk.Banner = true;
                }
                else
                {
                    dk.Banner = false;
                }

                // BannerINT keeps a three-way state that the bool Banner can't hold: 2 for null, 1
                // for "True" and 0 for "False".
                if (is_banner.Trim() == string.Empty)
                {
                    dk.BannerINT = 2;
                }
                else
                {
                    if (is_banner == "True")
                    {
                        dk.BannerINT = 1;
                    }
                    else
                    {
                        dk.BannerINT = 0;
                    }
                }



                // A null or non-numeric BannerEnum becomes 3.
                try
                {
                    dk.BannerEnum = int.Parse(dt.Rows[dt.Rows.Count - 1]["BannerEnum"].ToString());
                }
                catch (Exception)
                {
                    dk.BannerEnum = 3;
                }


                if (is_np == "True")
                {
                    dk.IsInventory = true;
                }
                else
                {
                    dk.IsInventory = false;
                }
                int inv = 0;
                try
                {
                    inv = System.Convert.ToInt32(dt.Rows[dt.Rows.Count - 1]["Inventory"].ToString());
                }
                catch
                {
                    inv = 0;
                }

                dk.Inventory = inv;

                // UpdatedSoloReqDate wins when it is present; SoloReqDate is used only when the
                // updated value is blank, and the result is null when both are blank. The
                // non-blank text is converted without a catch.
                string s_date = dt.Rows[dt.Rows.Count - 1]["SoloReqDate"].ToString();
                string us_date = dt.Rows[dt.Rows.Count - 1]["UpdatedSoloReqDate"].ToString();

                if (us_date.Trim() == string.Empty)
                {
                    if (s_date.Trim() == string.Empty)
                    {
                        dk.SoloReqDate = null;
                    }
                    else
                    {
                        dk.SoloReqDate = System.Convert.ToDateTime(s_date.Trim());
                    }

                }
                else
                {
                    dk.SoloReqDate = System.Convert.ToDateTime(us_date.Trim());
                }


                // TryParse sets the out value to 0 when it fails, so a null bookingType_id gives
                // 0, not the starting value of 1.
                int bt_i = 1;
                int.TryParse(dt.Rows[dt.Rows.Count - 1]["bookingType_id"].ToString(),out bt_i);

                dk.bookingType_id = bt_i;

                return dk;
            }
        }

        /// <summary>
        /// Returns the DocketNumber of the last returned matching docket, or -1 when there is none.
        /// The value is converted without a catch, so a null DocketNumber in that row throws.
        /// </summary>
        public int GetDocketNumBymailingAndOrder(int order_id, int mailing_id)
        {
            int res = -1;
            string str_sql = "select DocketNumber from envelopedocket where DocketOrderID = " + order_id.ToString() + " and DocketMailingID = " + mailing_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter appDA = new SqlDataAdapter(new SqlCommand(str_sql, myConnection));
            appDA.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return res;
            }
            else
            {
                res = System.Convert.ToInt32(dt.Rows[dt.Rows.Count - 1]["DocketNumber"].ToString());
                return res;
            }

        }

        /// <summary>
        /// Saves the EnvelopsOrder values to the envelope_order rows for this order and mailing.
        /// Existing rows are updated in place; if there are none, a new row is inserted and
        /// UpdateDocksAfterAddMailings is called. index, dock_num and the docket-related parameters
        /// are used only on that insert path.
        /// </summary>
        public void UpdateMailings(int index, int order_id, int mailing_id, EnvelopsOrder eo, int dock_num, bool is_inv, int inv, bool isBanner, int banner_ind, DateTime? po_date, int designOpt_id, int soloCampArea_id)
        {
            // The select lists every column so the row edits below and the commands made by the
            // builder cover the whole row.
            string str_ord = "select * from envelope_order where order_num = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString();

            DataTable dt_ord = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter appDA_ord = new SqlDataAdapter(new SqlCommand(str_ord, myConnection));

            DataSet ds = new DataSet();
            appDA_ord.Fill(ds, "envelope_order");

            // The builder is not stored, but its constructor attaches it to the adapter, and
            // Update then uses it to generate UPDATE and INSERT commands from the select. It has
            // to exist before Update runs.
            new SqlCommandBuilder(appDA_ord);

            if (ds.Tables["envelope_order"].Rows.Count > 0)
            {
                // Every matching row gets the same values, so duplicate rows for one order and
                // mailing are all overwritten alike.
                for (int ih = 0; ih < ds.Tables["envelope_order"].Rows.Count; ih++)
                {
                    ds.Tables["envelope_order"].Rows[ih]["runsize"] = eo.RunSize;
                    ds.Tables["envelope_order"].Rows[ih]["print_only"] = eo.Print_only;
                    ds.Tables["envelope_order"].Rows[ih]["solo"] = eo.Solo;
                    ds.Tables["envelope_order"].Rows[ih]["AddressedMail"] = eo.AddressedMail;
                    ds.Tables["envelope_order"].Rows[ih]["MediaDistribution"] = eo.MediaDistribution;
                    ds.Tables["envelope_order"].Rows[ih]["MOBO"] = eo.MOBO;
                    ds.Tables["envelope_order"].Rows[ih]["Fulfillment"] = eo.Fulfillment;
                    ds.Tables["envelope_order"].Rows[ih]["stock_id"] = eo.Stock_id;
                    ds.Tables["envelope_order"].Rows[ih]["totalqty"] = eo.TotalQty;
                    ds.Tables["envelope_order"].Rows[ih]["size"] = eo.Size;
                    ds.Tables["envelope_order"].Rows[ih]["custom_stock"] = eo.CustSize;
                    // Only date_modified is stamped on an update; date_created and enteredby keep
                    // their stored values.
                    ds.Tables["envelope_order"].Rows[ih]["date_modified"] = DateTime.Now;
                    ds.Tables["envelope_order"].Rows[ih]["Application"] = "Desktop";

                    // ModBy and ModificationReason are written only when they are set, so a null
                    // leaves the stored value unchanged, while a null TCirculation or
                    // TAPTCirculation is written as 0.
                    if (eo.ModBy != null)
                    {
                        ds.Tables["envelope_order"].Rows[ih]["modby_id"] = eo.ModBy;
                    }

                    if (eo.TCirculation != null)
                    {
                        ds.Tables["envelope_order"].Rows[ih]["tcirculation"] = eo.TCirculation;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[ih]["tcirculation"] = 0;
                    }


                    if (eo.TAPTCirculation != null)
                    {
                        ds.Tables["envelope_order"].Rows[ih]["taptcirculation"] = eo.TAPTCirculation;
                    }
                    else
                    {
                        ds.Tables["envelope_order"].Rows[ih]["taptcirculation"] = 0;
                    }

                    if (eo.ModificationReason != null)
                    {
                        ds.Tables["envelope_order"].Rows[ih]["ModificationReason"] = eo.ModificationReason;
                    }
                }



            }
            else
            {
                // No row exists yet for this order and mailing, so a new one is built from the
                // DTO; it is in memory only until Update below.
                DataRow dr_ord = ds.Tables["envelope_order"].NewRow();

                dr_ord["header_id"] = eo.Header_id;
                dr_ord["order_num"] = order_id;
                dr_ord["mailing_id"] = mailing_id;

                if (eo.TCirculation != null)
                {
                    dr_ord["tcirculation"] = eo.TCirculation;
                }
                else
                {
                    dr_ord["tcirculation"] = 0;
                }

                if (eo.TAPTCirculation != null)
                {
                    dr_ord["taptcirculation"] = eo.TAPTCirculation;
                }
                else
                {
                    dr_ord["taptcirculation"] = 0;
                }

                dr_ord["runsize"] = eo.RunSize;
                dr_ord["custom_stock"] = eo.CustSize;
                dr_ord["print_only"] = eo.Print_only;
                dr_ord["solo"] = eo.Solo;
                dr_ord["AddressedMail"] = eo.AddressedMail;
                dr_ord["MediaDistribution"] = eo.MediaDistribution;
                dr_ord["MOBO"] = eo.MOBO;
                dr_ord["Fulfillment"] = eo.Fulfillment;
                dr_ord["stock_id"] = eo.Stock_id;
                dr_ord["totalqty"] = eo.TotalQty;
                dr_ord["size"] = eo.Size;
                // A new row starts with no modification date and an empty status, and date_created
                // is set to now.
                dr_ord["date_modified"] = DBNull.Value;
                dr_ord["date_created"] = DateTime.Now;
                dr_ord["enteredby"] = eo.EnteredBy;
                dr_ord["Application"] = "Desktop";
                dr_ord["status"] = "";
                dr_ord["ModificationReason"] = eo.ModificationReason;

                ds.Tables["envelope_order"].Rows.Add(dr_ord);

                // This call runs before appDA_ord.Update, so it happens before the new
                // envelope_order row is written to the database.
                UpdateDocksAfterAddMailings(index, dock_num, order_id, mailing_id, is_inv, inv, isBanner, banner_ind, po_date, designOpt_id, soloCampArea_id);
            }

            // Sends every edited or added envelope_order row back to the database through the
            // commands generated by the SqlCommandBuilder.
            appDA_ord.Update(ds, "envelope_order");

        }

    }
}
