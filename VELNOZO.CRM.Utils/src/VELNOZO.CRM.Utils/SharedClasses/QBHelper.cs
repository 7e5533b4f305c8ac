/*
 * Builds invoice export rows from the CRM database's envelope and cover orders, and resets or
 * reads import status flags in the QuickBooks database. The envelope queries read rows through a
 * DataTable and map each one to an ExpQBInvoicesOrders. Insert orders are tagged Type "I" and
 * cover orders Type "C". Missing or unreadable values mostly become zero, empty text or null. The
 * status methods build table and key column names from a fixed set and pass the record id as a SQL
 * parameter. Reads use the CRM connection string m_crm_conn_str, and error and status work uses
 * m_qb_conn_str.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#region
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;
using Newtonsoft.Json;
using System.Net.Http;
using System.Windows.Forms;
using System.Resources;


using VELNOZO.CRM.Utils;
#endregion

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        #region Envelope related Queries

        /// <summary>
        /// Returns one invoice row per open insert order of the given header and mailing year. When
        /// em_id is positive, it keeps orders of that mailing that have at least one area in the
        /// given campaign. Otherwise it keeps orders whose mailing date falls in the given month.
        /// Each row is first filled into an EnvelopsOrder, and the fields the export needs are
        /// copied into an ExpQBInvoicesOrders.
        /// </summary>
        private List<ExpQBInvoicesOrders> GetInsEnvOrders(int year, int header_id, int publ_id, int month, string month_str, int em_id = 0, string campaign = null)
        {
            List<ExpQBInvoicesOrders> qb_order_list = new List<ExpQBInvoicesOrders>();
            List<EnvelopsOrder> eo_list = new List<EnvelopsOrder>();

            // The docket join takes the highest DocketMailingID among dockets whose
            // DocketMailingID equals the order's mailing_id. The status join takes the
            // EnvelopeDocketStatus row with the highest ID for that docket. Area quantities are
            // summed over envelope_order_area rows, so the long group by must list every other
            // selected column. If either sum is null, totalqty is null. Only orders whose status
            // is null or empty are included.
            string sel = @"select edo.Banner, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery, pm.paymentmethod, eo.commission, eo.reason, eo.tracking, eo.order_num, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, (sum(eoa.quantity) + sum(eoa.quantity_a)) as totalqty, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum,  eo.header_id, em.Code,  (pt_text + '-' + ptd_text) as paymentdisplaytext, es.description, es.size As Stock_Size, 
contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, date_created, date_modified, enteredby, status, terms, eo.changeorder
from envelope_order eo left join
envelope_stock es on es.id = eo.stock_id left join
paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail left join 
paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join
envelope_mailing em on em.id = eo.mailing_id left join
EnvelopeDocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = (select MAX(DocketMailingID) from EnvelopeDocket where DocketMailingID = eo.mailing_id)

left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join paymentmethod pm on pm.id = eo.paymentmethodid

left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)

where em.mailingyear = " + year.ToString() + " and eo.header_id = " + header_id.ToString() + " and (eo.status is null or eo.status = '') " + (em_id > 0 ? "and eo.mailing_id = " + em_id.ToString() + " and exists(select 1 from envelope_order_area ca left join envelope_area cea on cea.id = ca.area_id where ca.order_id = eo.order_num and ca.mailing_id = eo.mailing_id and cea.campaign = @campaign)" : "and Month(em.date) = " + month.ToString()) + "  group by edo.Banner, pm.paymentmethod, eo.reason, eo.tracking, eo.order_num, eo.changeorder, eo.size,  eo.mailing_id, eo.custom_stock, eo.tcirculation, eo.print_only, eo.solo, eo.id, eo.stock_id, eo.paymentdetail, edo.DocketNumber, edo.PrevDockNum, eo.header_id, em.Code,  pt_text, ptd_text, es.description, es.size , contract_number, custom_stock, rate, rate_po, rate_solo, hst, subtotal, total, bill_amount, bill_date, eo.contract_date, cheque_number, shipping, date_created, date_modified, enteredby, status, terms, commission, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.OnProof, eds.Approved, eds.SToPrint, eds.Printing,eds.Bindery";
            DataTable dt = new DataTable();
            // The connection is not opened here; SqlDataAdapter.Fill opens a closed connection for
            // the read and closes it afterwards.
            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlCommand sel_cmd = new SqlCommand(sel, conn);
            // The campaign parameter is always added, even when the month filter is used and the
            // text does not reference it; a null campaign is sent as an empty string.
            sel_cmd.Parameters.AddWithValue("@campaign", campaign ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(sel_cmd);
            da.Fill(dt);

            // A null column reads as an empty string through ToString, and Convert.ToInt32 or
            // ToDecimal throws on empty text. Each try/catch below therefore turns a null or
            // unparsable value into its fallback of 0 or null.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvelopsOrder eo = new EnvelopsOrder();
                ExpQBInvoicesOrders rrr = new ExpQBInvoicesOrders();
                eo.PaymentMethod = dt.Rows[i]["paymentmethod"].ToString();
                rrr.PaymentMethod = eo.PaymentMethod;
                // This Size is overwritten further down by the stock description, so the exported
                // Size is "description (stock size)".
                eo.Size = dt.Rows[i]["Size"].ToString();
                rrr.Size = eo.Size;
                try
                {
                    eo.OrderNum = Convert.ToInt32(dt.Rows[i]["order_num"].ToString());
                }
                catch
                {
                    eo.OrderNum = 0;
                }
                rrr.OrderNum = eo.OrderNum.ToString();


                try
                {
                    eo.Solo = Convert.ToInt32(dt.Rows[i]["solo"].ToString());
                }
                catch
                {
                    eo.Solo = 0;
                }
                // Solo falls back to 0 rather than null, so this cast always has a value.
                rrr.SoloQTY = (int)eo.Solo;

                try
                {
                    eo.Rate_PO = Convert.ToDecimal(dt.Rows[i]["rate_po"].ToString());
                }
                catch
                {
                    eo.Rate_PO = null;
                }
                // Nullable rates are turned into 0.00 for the export row, so later arithmetic
                // never sees null.
                if (eo.Rate_PO == null)
                {
                    rrr.PORate = 0.00M;
                }
                else
                {
                    rrr.PORate = (decimal)eo.Rate_PO;
                }
                try
                {
                    eo.Rate_Solo = Convert.ToDecimal(dt.Rows[i]["rate_solo"].ToString());
                }
                catch
                {
                    eo.Rate_Solo = null;
                }
                if (eo.Rate_Solo == null)
                {
                    rrr.SoloRate = 0.00M;
                }
                else
                {
                    rrr.SoloRate = (decimal)eo.Rate_Solo;
                }
                // The order id is converted without a fallback, so a row whose id cannot be parsed
                // stops the whole read with an exception.
                eo.Id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                rrr.OrderID = eo.Id;
                eo.Code = dt.Rows[i]["Code"].ToString();
                rrr.Mailing = eo.Code;
                eo.payment_type = dt.Rows[i]["paymentdisplaytext"].ToString();
                rrr.PaymentType = eo.payment_type;
                // Stock description and size are joined as, for example, "Gloss (9x12)"; a missing
                // stock gives " ()".
                eo.Stock_desc = dt.Rows[i]["description"].ToString() + " (" + dt.Rows[i]["Stock_Size"].ToString() + ")";
                rrr.Size = eo.Stock_desc;
                try
                {
                    eo.TCirculation = Convert.ToInt32(dt.Rows[i]["tcirculation"].ToString());
                }
                catch
                {
                    eo.TCirculation = 0;
                }

                try
                {
                    eo.Payment_details_id = Convert.ToInt32(dt.Rows[i]["paymentdetail"].ToString());
                }
                catch
                {
                    eo.Payment_details_id = null;
                }

                try
                {
                    eo.Stock_id = Convert.ToInt32(dt.Rows[i]["stock_id"].ToString());
                }
                catch (Exception)
                {
                    eo.Stock_id = 0;
                }

                try
                {
                    eo.Quantity = Convert.ToInt32(dt.Rows[i]["totalqty"].ToString());
                }
                catch
                {
                    eo.Quantity = null;
                }

                try
                {
                    eo.Contract_number = dt.Rows[i]["contract_number"].ToString();
                }
                catch
                {
                    eo.Contract_number = null;
                }

                eo.Custom_stock = dt.Rows[i]["custom_stock"].ToString();

                try
                {
                    eo.Rate = Convert.ToDecimal(dt.Rows[i]["rate"].ToString());
                }
                catch
                {
                    eo.Rate = null;
                }
                if (eo.Rate == null)
                {
                    rrr.Rate = 0.00M;
                }
                else
                {
                    rrr.Rate = (decimal)eo.Rate;
                }

                try
                {
                    eo.Hst = Convert.ToDecimal(dt.Rows[i]["hst"].ToString());
                }
                catch
                {
                    eo.Hst = null;
                }

                // The hst column is a percentage and is truncated to a whole number here: 13.5
                // becomes 13.
                if (eo.Hst == null)
                {
                    rrr.TaxPr = 0;
                    rrr.GST = 0.00M;
                }
                else
                {
                    rrr.TaxPr = (int)eo.Hst;
                }


                try
                {
                    eo.SubTotal = Convert.ToDecimal(dt.Rows[i]["subtotal"].ToString());

                }
                catch
                {
                    eo.SubTotal = null;
                }
                // GST is derived from the subtotal and the truncated percentage. A subtotal of
                // 250.00 with hst 13 gives 250.00 * 13 / 100 = 32.50. When hst is null, TaxPr
                // stays 0, so GST comes out 0.00 either way.
                if (eo.SubTotal == null)
                {
                    rrr.SubTotal = 0.00M;
                    rrr.GST = 0.00M;
                }
                else
                {
                    rrr.SubTotal = (decimal)eo.SubTotal;
                    rrr.GST = rrr.SubTotal * rrr.TaxPr / 100;
                }


                try
                {
                    eo.Total = Convert.ToDecimal(dt.Rows[i]["total"].ToString());
                }
                catch
                {
                    eo.Total = null;
                }
                if (eo.Total == null)
                {
                    rrr.Total = 0.00M;
                }
                else
                {
                    rrr.Total = (decimal)eo.Total;
                }

                try
                {
                    eo.Bill_amount = Convert.ToDecimal(dt.Rows[i]["bill_amount"].ToString());
                }
                catch
                {
                    eo.Bill_amount = null;
                }

                try
                {
                    eo.Bill_date = Convert.ToDateTime(dt.Rows[i]["bill_date"].ToString());
                }
                catch
                {
                    eo.Bill_date = null;
                }

                try
                {
                    eo.Contract_Date = Convert.ToDateTime(dt.Rows[i]["contract_date"].ToString());
                }
                catch
                {
                    eo.Contract_Date = null;
                }

                try
                {
                    eo.Cheque_number = Convert.ToInt32(dt.Rows[i]["cheque_number"].ToString());
                }
                catch
                {
                    eo.Cheque_number = null;
                }

                try
                {
                    eo.Shipping = Convert.ToDecimal(dt.Rows[i]["shipping"].ToString());
                }
                catch
                {
                    eo.Shipping = null;
                }
                if (eo.Shipping == null)
                {
                    rrr.Shipping = 0.00M;
                }
                else
                {
                    rrr.Shipping = (decimal)eo.Shipping;
                }

                try
                {
                    eo.Date_created = Convert.ToDateTime(dt.Rows[i]["date_created"].ToString());
                }
                catch
                {
                    eo.Date_created = null;
                }
                // EntryDate takes the created date as is, so it stays null when date_created is
                // missing or unparsable.
                rrr.EntryDate = eo.Date_created;
                try
                {
                    eo.Date_modified = Convert.ToDateTime(dt.Rows[i]["date_modified"].ToString());
                }
                catch
                {
                    eo.Date_modified = null;
                }

                try
                {
                    eo.DocketNum = Convert.ToInt32(dt.Rows[i]["DocketNumber"].ToString());
                }
                catch
                {
                    eo.DocketNum = null;
                }

                eo.UserDocketNum = dt.Rows[i]["PrevDockNum"].ToString();
                eo.Status = dt.Rows[i]["status"].ToString();
                eo.Reason = dt.Rows[i]["reason"].ToString();
                eo.CustSize = dt.Rows[i]["custom_stock"].ToString();
                eo.Terms = dt.Rows[i]["terms"].ToString();
                eo.EnteredBy = dt.Rows[i]["enteredby"].ToString();
                // mailing_id has no fallback and is always present here, because the where clause
                // requires a joined mailing.
                eo.Mailing_id = Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString());
                eo.ChangeOrder = dt.Rows[i]["changeorder"].ToString();

                // The empty check matters because totalqty is null when the order has no area
                // rows. The earlier Quantity read of the same column uses a catch instead.
                if (dt.Rows[i]["totalqty"].ToString().Trim() != string.Empty)
                {
                    eo.TotalQty = Convert.ToInt32(dt.Rows[i]["totalqty"].ToString());
                }
                else
                {
                    eo.TotalQty = 0;
                }
                // TotalQty is never null at this point, so the cast cannot fail.
                rrr.QTY = (int)eo.TotalQty;

                try
                {
                    eo.Print_only = Convert.ToInt32(dt.Rows[i]["print_only"].ToString());
                }
                catch
                {
                    eo.Print_only = 0;
                }
                rrr.POQTY = (int)eo.Print_only;
                try
                {
                    // The column is selected as "tracking". DataTable column lookup falls back to
                    // a case-insensitive match, so "Tracking" finds it.
                    eo.Tracking = Convert.ToInt32(dt.Rows[i]["Tracking"].ToString());
                }
                catch
                {
                    eo.Tracking = null;
                }
                if (eo.Tracking == null)
                {
                    rrr.Tracking = "";
                }
                else
                {
                    rrr.Tracking = eo.Tracking.ToString();
                }


                try
                {
                    eo.Commission = Convert.ToDecimal(dt.Rows[i]["commission"].ToString());
                }
                catch
                {
                    eo.Commission = 0.00M;
                }

                rrr.Page = "";
                // "I" marks an insert order; the cover queries below use "C" for the same field.
                rrr.Type = "I";
                rrr.ItemMap = "";
                rrr.MonthNum = month;
                rrr.MonthName = month_str;

                string temp_str = "";
                temp_str = dt.Rows[i]["Banner"].ToString();
                // A bit column reads as "True" or "False". An empty value or "False" gives Banner
                // 0, and anything else gives 1.
                if (temp_str.Trim() == string.Empty)
                {
                    rrr.Banner = 0;
                }
                else
                {
                    if (temp_str == "False")
                    {
                        rrr.Banner = 0;
                    }
                    else
                    {
                        rrr.Banner = 1;
                    }
                }

                // SizeID comes from stock_id; empty text becomes 0, but a non-numeric value would
                // throw.
                temp_str = dt.Rows[i]["stock_id"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    rrr.SizeID = 0;
                }
                else
                {
                    rrr.SizeID = Convert.ToInt32(temp_str.Trim());
                }

                eo_list.Add(eo);

                // Only qb_order_list is returned; the EnvelopsOrder objects stay local to this
                // method.
                qb_order_list.Add(rrr);

            }
            return qb_order_list;
        }

        /// <summary>
        /// Returns invoice rows for the open cover orders whose ids appear in a comma-separated
        /// list, ordered by order number. Each row is mapped the same way as in GetCovEnvOrders,
        /// except for how the tax percentage is cut down to a whole number.
        /// </summary>
        public List<ExpQBInvoicesOrders> GetCovEnvOrdersForFlag1(string ids, int month, string month_str)
        {
            List<ExpQBInvoicesOrders> ret_list = new List<ExpQBInvoicesOrders>();

            // A null list is treated as empty text. Splitting it still yields one empty entry, so
            // the query is built with one parameter holding "".
            string[] id_parts = (ids ?? "").Split(',');
            List<string> id_params = new List<string>();
            // Each id gets its own parameter name. For "12, 15" the names are @id0 and @id1, and
            // the in-list becomes "in (@id0, @id1)" with values "12" and "15" after trimming.
            for (int j = 0; j < id_parts.Length; j++)
            {
                id_params.Add("@id" + j.ToString());
            }

            // Only the generated parameter names are placed into the text; the id values
            // themselves travel as parameters.
            string sel = @"select pm.PaymentMethod, (pt_text + '-' + ptd_text) as Paymenttext,  eco.commission as Commission, eco.ID as ID, eco.mailing_id as MailingID, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, eco.subtotal as SubTotal, eco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.contract_date as ContractDate, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy, Approval as Approval, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.changeorder
from envelope_cover_order eco
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = eco.EnterBy
left join users u1 on u1.id = eco.ModBy
left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = eco.paymentmethodid
where eco.id in (@idsparam) and (eco.status is null or eco.status = '') order by eco.order_num ".Replace("@idsparam", string.Join(", ", id_params));
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlCommand sel_cmd = new SqlCommand(sel, conn);
            for (int j = 0; j < id_parts.Length; j++)
            {
                sel_cmd.Parameters.AddWithValue(id_params[j], id_parts[j].Trim());
            }
            SqlDataAdapter da = new SqlDataAdapter(sel_cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string temp_str = "";
                ExpQBInvoicesOrders ret_ins = new ExpQBInvoicesOrders();
                ret_ins.PaymentMethod = dt.Rows[i]["PaymentMethod"].ToString();
                ret_ins.PaymentType = dt.Rows[i]["Paymenttext"].ToString();
                ret_ins.OrderID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                ret_ins.OrderNum = dt.Rows[i]["OrderNum"].ToString();
                // CoverID and ID are converted without fallbacks, so a row with a missing cover id
                // throws.
                ret_ins.CoverID = Convert.ToInt32(dt.Rows[i]["CoverID"].ToString().Trim());
                temp_str = dt.Rows[i]["QTY"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.QTY = 0;
                }
                else
                {
                    ret_ins.QTY = Convert.ToInt32(temp_str.Trim());
                }
                ret_ins.POQTY = 0;
                ret_ins.SoloQTY = 0;
                ret_ins.Mailing = dt.Rows[i]["Mailing"].ToString();
                ret_ins.Size = dt.Rows[i]["Cover"].ToString();
                // The tax text is cut at the first dot before conversion, so "13.75" gives 13.
                temp_str = dt.Rows[i]["Tax"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.TaxPr = 0;
                }
                else
                {
                    if (temp_str.Contains("."))
                    {
                        temp_str = temp_str.Substring(0, temp_str.IndexOf('.'));
                    }
                    ret_ins.TaxPr = Convert.ToInt32(temp_str.Trim());
                }
                // Unlike insert orders, GST here is the stored hst amount itself and is not
                // computed from the subtotal.
                temp_str = dt.Rows[i]["HST"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.GST = 0.00M;
                }
                else
                {
                    ret_ins.GST = Convert.ToDecimal(temp_str.Trim());
                }

                temp_str = dt.Rows[i]["Rate"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.Rate = 0.00M;
                }
                else
                {
                    ret_ins.Rate = Convert.ToDecimal(temp_str.Trim());
                }
                // Cover orders carry no solo, print-only or shipping charges, so those fields are
                // set to zero.
                ret_ins.SoloRate = 0.00M;
                ret_ins.PORate = 0.00M;
                temp_str = dt.Rows[i]["SubTotal"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.SubTotal = 0.00M;
                }
                else
                {
                    ret_ins.SubTotal = Convert.ToDecimal(temp_str.Trim());
                }
                temp_str = dt.Rows[i]["Total"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.Total = 0.00M;
                }
                else
                {
                    ret_ins.Total = Convert.ToDecimal(temp_str.Trim());
                }
                ret_ins.Shipping = 0.00M;
                ret_ins.MonthNum = month;
                ret_ins.MonthName = month_str;
                // "C" marks a cover order in the export list.
                ret_ins.Type = "C";
                ret_ins.ItemMap = "";
                // An empty created date gives a null EntryDate, while a non-empty value that
                // cannot be parsed throws.
                temp_str = dt.Rows[i]["DateCreated"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.EntryDate = null;
                }
                else
                {
                    ret_ins.EntryDate = Convert.ToDateTime(temp_str.Trim());
                }
                ret_ins.Tracking = dt.Rows[i]["Tracking"].ToString();
                ret_list.Add(ret_ins);
            }
            return ret_list;
        }

        /// <summary>
        /// Returns invoice rows for the open cover orders of one header and mailing year. It uses
        /// the same mailing-or-month choice as GetInsEnvOrders, and its rows are shaped like those
        /// of GetCovEnvOrdersForFlag1.
        /// </summary>
        private List<ExpQBInvoicesOrders> GetCovEnvOrders(int year, int header_id, int publ_id, int month, string month_str, int em_id = 0, string campaign = null)
        {
            List<ExpQBInvoicesOrders> ret_list = new List<ExpQBInvoicesOrders>();

            // With a positive em_id, the campaign check goes through envelope_cover_order_area by
            // the cover order's ID and zone, not by order number and mailing.
            string sel = @"select pm.PaymentMethod, (pt_text + '-' + ptd_text) as Paymenttext,  eco.commission as Commission, eco.ID as ID, eco.mailing_id as MailingID, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, eco.subtotal as SubTotal, eco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.contract_date as ContractDate, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy, Approval as Approval, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.changeorder
from envelope_cover_order eco
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = eco.EnterBy
left join users u1 on u1.id = eco.ModBy
left join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = eco.paymentmethodid
where eco.header = " + header_id.ToString() + " and em.mailingyear = " + year.ToString() + " " + (em_id > 0 ? "and eco.mailing_id = " + em_id.ToString() + " and exists(select 1 from envelope_cover_order_area ca left join envelope_area cea on cea.id = ca.ZoneID where ca.OrderID = eco.ID and cea.campaign = @campaign)" : "and Month(em.date) = " + month.ToString()) + " and (eco.status is null or eco.status = '') order by eco.order_num ";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlCommand sel_cmd = new SqlCommand(sel, conn);
            // The campaign is sent as a parameter, and null becomes an empty string, so the exists
            // clause matches only areas with an empty campaign.
            sel_cmd.Parameters.AddWithValue("@campaign", campaign ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(sel_cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string temp_str = "";
                ExpQBInvoicesOrders ret_ins = new ExpQBInvoicesOrders();
                ret_ins.PaymentMethod = dt.Rows[i]["PaymentMethod"].ToString();
                ret_ins.PaymentType = dt.Rows[i]["Paymenttext"].ToString();
                ret_ins.OrderID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                ret_ins.OrderNum = dt.Rows[i]["OrderNum"].ToString();
                ret_ins.CoverID = Convert.ToInt32(dt.Rows[i]["CoverID"].ToString().Trim());
                temp_str = dt.Rows[i]["QTY"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.QTY = 0;
                }
                else
                {
                    ret_ins.QTY = Convert.ToInt32(temp_str.Trim());
                }
                ret_ins.POQTY = 0;
                ret_ins.SoloQTY = 0;
                ret_ins.Mailing = dt.Rows[i]["Mailing"].ToString();
                ret_ins.Size = dt.Rows[i]["Cover"].ToString();
                temp_str = dt.Rows[i]["Tax"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.TaxPr = 0;
                }
                else
                {
                    // The tax is parsed as a decimal and floored, so "13.75" gives 13.
                    decimal temppp = Convert.ToDecimal(temp_str.Trim());
                    ret_ins.TaxPr = (int)Math.Floor(temppp);
                }
                // As with the id-list query, the stored hst value is used directly as the GST
                // amount.
                temp_str = dt.Rows[i]["HST"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.GST = 0.00M;
                }
                else
                {
                    ret_ins.GST = Convert.ToDecimal(temp_str.Trim());
                }

                temp_str = dt.Rows[i]["Rate"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.Rate = 0.00M;
                }
                else
                {
                    ret_ins.Rate = Convert.ToDecimal(temp_str.Trim());
                }
                ret_ins.SoloRate = 0.00M;
                ret_ins.PORate = 0.00M;
                temp_str = dt.Rows[i]["SubTotal"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.SubTotal = 0.00M;
                }
                else
                {
                    ret_ins.SubTotal = Convert.ToDecimal(temp_str.Trim());
                }
                temp_str = dt.Rows[i]["Total"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.Total = 0.00M;
                }
                else
                {
                    ret_ins.Total = Convert.ToDecimal(temp_str.Trim());
                }
                ret_ins.Shipping = 0.00M;
                ret_ins.MonthNum = month;
                ret_ins.MonthName = month_str;
                ret_ins.Type = "C";
                ret_ins.ItemMap = "";
                temp_str = dt.Rows[i]["DateCreated"].ToString();
                if (temp_str.Trim() == string.Empty)
                {
                    ret_ins.EntryDate = null;
                }
                else
                {
                    ret_ins.EntryDate = Convert.ToDateTime(temp_str.Trim());
                }
                ret_ins.Tracking = dt.Rows[i]["Tracking"].ToString();
                ret_list.Add(ret_ins);
            }
            return ret_list;

        }




        #endregion

        #region QB Queries to get the errors so far
        /// <summary>
        /// Returns every row of error_table in the QuickBooks database, oldest TIME_DATE first.
        /// </summary>
        public DataTable GetQBErr()
        {
            DataTable dt = new DataTable();
            string sel = "select * from error_table order by TIME_DATE";
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sel, conn));
            da.Fill(dt);
            return dt;
        }
        #endregion
        #region CRM info related to QB
        /// <summary>
        /// Looks up the QuickBooks payment method for a CRM payment method id. It returns null when
        /// no mapping row exists, and otherwise reads QBID and QBName from the first row only.
        /// </summary>
        private QBReferences GetPaymentMethodMap(int crm_id, string company)
        {
            QBReferences ret_code = null;
            string sel = "select * from QBPaymentMethodMap where crmid = " + crm_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_crm_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sel, conn));
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return ret_code;
            }

            ret_code = new QBReferences();
            ret_code.ListID = dt.Rows[0]["QBID"].ToString();
            ret_code.FullName = dt.Rows[0]["QBName"].ToString();
            return ret_code;
        }


        #endregion
        #region Common ones
        /// <summary>
        /// Common stuff made into one, to initialize the flags to start again
        /// </summary>
        public void InitQBImportStatus(List<QBErr> err_list)
        {
            // An empty list does nothing; each error is reset on its own by the private overload.
            for (int i = 0; i < err_list.Count; i++)
            {
                InitQBImportStatus(err_list[i]);
            }
        }


        /// <summary>
        /// Returns "*" when the invoice, invoice line or customer record with this id exists and
        /// its status is null or blank. It returns an empty string for any other table name, when
        /// no record exists, or when the status is already set. After InitQBImportStatus clears a
        /// status, this method reports "*" for that record.
        /// </summary>
        public string MakeInitFlag(string id, string table, string field)
        {
            // Table and column names cannot be SQL parameters, so they are replaced into the text.
            // Only the id is bound as a parameter.
            string sel = "select status from @table_param where @field_param = @id_value";
            string this_id_key = "";
            string my_table = table;

            // The table check ignores case. The caller's spelling is what goes into the query, so
            // it can only be one of the three names in any letter case.
            if (my_table.ToLower() == "invoice")
            {
                this_id_key = "TxnID";
            }
            else if (my_table.ToLower() == "invoicelinedetail")
            {
                this_id_key = "TxnLineID";
            }
            else if (my_table.ToLower() == "customer")
            {
                this_id_key = "ListID";
            }
            else
            {
                return "";
            }
            sel = sel.Replace("@table_param", my_table);
            sel = sel.Replace("@field_param", this_id_key);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand sel_cmd = new SqlCommand(sel, conn);
            // A null id is sent as an empty string, which normally matches no record and gives "".
            sel_cmd.Parameters.AddWithValue("@id_value", id ?? "");
            SqlDataAdapter da = new SqlDataAdapter(sel_cmd);
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            // Only the first matching row's status is inspected.
            if (dt.Rows[0]["status"].ToString().Trim() == string.Empty)
            {
                return "*";
            }
            return "";
        }
        /// <summary>
        /// Clears the import status of the record named by the error so that it is imported again
        /// </summary>
        private void InitQBImportStatus(QBErr item)
        {
            // err_tbl selects both the table to update and its key column. An
            // "invoice:invoicelinedetail" error is skipped with no change.
            string my_table = item.err_tbl;
            string my_id_key = "";

            if (my_table.ToLower() == "invoice")
            {
                my_id_key = "TxnID";
            }
            else if (my_table.ToLower() == "invoice:invoicelinedetail")
            {
                return;
            }
            else if (my_table.ToLower() == "customer")
            {
                my_id_key = "ListID";
            }
            else
            {
                // An unknown table shows a message box naming it and leaves the database
                // unchanged.
                MessageBox.Show("Please add " + item.err_tbl + " to map");
                return;
            }
            // Setting status to null marks the record as not yet imported. As in MakeInitFlag,
            // only the table and column names are replaced into the text.
            string up = "update @table_param set status = null where @field_param = @idkey_value";
            up = up.Replace("@table_param", my_table);
            up = up.Replace("@field_param", my_id_key);
            SqlConnection conn = new SqlConnection(m_qb_conn_str);
            SqlCommand up_cmd = new SqlCommand();
            up_cmd.Connection = conn;
            // The connection is opened before the try, so a failure to open is not caught here.
            conn.Open();
            up_cmd.CommandText = up;
            // A null IDKEY is sent as an empty string, which normally updates no row.
            up_cmd.Parameters.AddWithValue("@idkey_value", (object)item.IDKEY ?? "");
            // A failing update shows its message in a dialog and does not rethrow, so the loop in
            // the list overload goes on with the next error.
            try
            {
                up_cmd.ExecuteNonQuery();
            }

            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
            conn.Close();
        }
        /// <summary>
        /// Refer to this for the timestamp creation. it does it within a millisecond
        /// </summary>
        string GetRandomValue()
        {
            // Four bytes from the cryptographic generator form an unsigned number, which is
            // reduced to the range 0 to 99,999,999.
            byte[] randomNumber = new byte[4];
            System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(randomNumber);

            uint ui = BitConverter.ToUInt32(randomNumber, 0) % 100000000;

            // DateTime.Millisecond is always 0 to 999.
            int millisecond = DateTime.Now.Millisecond;
            if (millisecond > 1000)
                millisecond = millisecond + 1;

            // Neither part is padded, so the length varies: 4567 and millisecond 89 give "456789",
            // and 45678 with 9 gives "456789" too.
            return ui.ToString() + millisecond.ToString();
        }
        #endregion
    }
}
