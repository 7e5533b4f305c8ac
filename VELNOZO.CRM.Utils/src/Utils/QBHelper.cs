/*
 * Copies CRM data into a second database as customer, invoice header and invoice line rows, and
 * looks up the mapping tables that translate CRM values into that database's references. Lookups
 * read from the database behind m_crm_conn_str, while inserts and customer-existence checks use
 * m_qb_conn_str. MakeQBCustomer chains several reference lookups, each with a hard-coded fallback,
 * then writes one customer row whose AccountNumber is the CRM contact id; the IsQBCustomerExists
 * variants later count rows by that number or by full name. Each method opens its own connection
 * and shares only the two connection strings and m_is_test. Every inserted row carries the status
 * 'ADD'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class QBHelper
    {
        /// <summary>
        /// Writes one invoice header row from fo. A failed insert is reported in a message box and
        /// is not rethrown, so the caller carries on as if it had succeeded.
        /// </summary>
        private void MakeQBInvHeader(FinalQBOrder fo)
        {
            // These holders are typed object so each can be bound either as a string or as
            // DBNull.Value, which AddWithValue sends as SQL NULL.
            object currref_id = DBNull.Value;
            object currref_name = DBNull.Value;
            object exc_rate = DBNull.Value;
            object paymtd_id = DBNull.Value;

            // The literal text "null", not a C# null, marks a missing currency and sends SQL NULL
            // to all three currency columns. A C# null ListID or name does not match this test and
            // is stored as an empty string.
            if (fo.CurrencyRefListID == "null")
            {
                currref_id = DBNull.Value;
                currref_name = DBNull.Value;
                exc_rate = DBNull.Value;
            }
            else
            {
                currref_id = fo.CurrencyRefListID ?? string.Empty;
                currref_name = fo.CurrencyRef_FullName ?? string.Empty;
                // Boxing before ?? turns an empty nullable into a null object, which is then
                // replaced by DBNull.Value. Any value present is kept, for example 1.25 binds as
                // 1.25.
                exc_rate = (object)fo.ExchangeRate ?? DBNull.Value;
            }

            if (fo.PaymentMethod == "null")
            {
                paymtd_id = DBNull.Value;
            }
            else
            {
                paymtd_id = DBNull.Value;
            }

            object pp_str;
            // The same "null"-text rule applies here and to Tracking below: "null" gives SQL NULL,
            // a C# null gives an empty string, and any other text is stored as is.
            if (fo.PrePrinted == "null")
            {
                pp_str = DBNull.Value;
            }
            else
            {
                pp_str = fo.PrePrinted ?? string.Empty;
            }

            object tr_str;
            if (fo.Tracking == "null")
            {
                tr_str = DBNull.Value;
            }
            else
            {
                tr_str = fo.Tracking ?? string.Empty;
            }

            // Values are matched to columns by position, not by parameter name. CustomField2 gets
            // @CustomField6param (fo.Month), CustomField7 gets @CustomField7param, CustomField4
            // gets @CustoField8param (PrePrinted) and CustomField5 gets @CustomField11param
            // (Tracking). Keep the column list and the Values list in the same order when editing
            // either.
            string insert_st = @"insert into invoice (TxnID, TimeCreated, CustomerRef_ListID, CustomerRef_FullName, ClassRef_ListID, ClassRef_FullName, ARAccountRef_ListID, ARAccountRef_FullName, TemplateRef_ListID, TemplateRef_FullName,
                                BillAddress_Addr1, BillAddress_Addr2, BillAddress_Addr3, BillAddress_Addr4, BillAddress_Addr5, BillAddress_City, BillAddress_State, BillAddress_PostalCode, IsPending, IsFinanceCharge, 
                                TermsRef_ListID, TermsRef_FullName, DueDate, SalesRepRef_ListID, SalesRepRef_FullName, ShipDate, Subtotal, SalesTaxPercentage, SalesTaxTotal, CurrencyRef_ListID, CurrencyRef_FullName, 
                                ExchangeRate, CustomerSalesTaxCodeRef_ListID, CustomerSalesTaxCodeRef_FullName, CustomField2, CustomField7, CustomField4, CustomField5, Status)
                                
                                Values(@TxnIDparam, @TimeCreatedparam, @CustomerRef_ListIDparam, @CustomerRef_FullNameparam, @ClassRef_ListIDparam, @ClassRef_FullNameparam, @ARAccountRef_ListIDparam, @ARAccountRef_FullNameparam, @TemplateRef_ListIDparam, @TemplateRef_FullNameparam,
                                        @BillAddress_Addr1param, @BillAddress_Addr2param, @BillAddress_Addr3param, @BillAddress_Addr4param, @BillAddress_Addr5param, @BillAddressCityparam, @BillAddress_Stateparam, @BillAddress_PostalCodeparam, @IsPendingparam, @IsFinanceChargeparam,
                                        @TermsRef_ListIDparam, @TermsRef_FullNameparam, @DueDateparam, @SalesRepRef_ListIDparam, @SalesRepRef_FullNameparam, @ShipDateparam, @Subtotalparam, @SalesTaxPercentageparam, @SalesTaxTotalparam, @CurrencyRef_ListIDparam, @CurrencyRef_FullNameparam, 
                                        @ExchangeRateparam, @CustomerSalesTaxCodeRef_ListIDparam, @CustomerSalesTaxCodeRef_FullNameparam, @CustomField6param, @CustomField7param, @CustoField8param, @CustomField11param, 'ADD')";

            // A new connection is built for each call from m_qb_conn_str, so the insert runs
            // outside any transaction shared with the line inserts.
            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = myConn;
            cmd.Parameters.AddWithValue("@TxnIDparam", fo.TxnID ?? string.Empty);
            cmd.Parameters.AddWithValue("@TimeCreatedparam", fo.TimeCreated ?? string.Empty);
            cmd.Parameters.AddWithValue("@CustomerRef_ListIDparam", fo.CustomerRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@CustomerRef_FullNameparam", fo.CustomerRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@ClassRef_ListIDparam", fo.ClassRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@ClassRef_FullNameparam", fo.ClassRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@ARAccountRef_ListIDparam", fo.ARAccountRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@ARAccountRef_FullNameparam", fo.ARAccountRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@TemplateRef_ListIDparam", fo.TemplateRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@TemplateRef_FullNameparam", fo.TemplateRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr1param", fo.BillAddress_Addr1 ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr2param", fo.BillAddress_Addr2 ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr3param", fo.BillAddress_Addr3 ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr4param", fo.BillAddress_Addr4 ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Addr5param", fo.BillAddress_Addr5 ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddressCityparam", fo.BillAddress_City ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_Stateparam", fo.BillAddress_State ?? string.Empty);
            cmd.Parameters.AddWithValue("@BillAddress_PostalCodeparam", fo.BillAddress_PostalCode ?? string.Empty);
            // IsPending and IsFinanceCharge are always sent as the text "False", whatever fo
            // holds.
            cmd.Parameters.AddWithValue("@IsPendingparam", "False");
            cmd.Parameters.AddWithValue("@IsFinanceChargeparam", "False");
            cmd.Parameters.AddWithValue("@TermsRef_ListIDparam", fo.TermsRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@TermsRef_FullNameparam", fo.TermsRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@DueDateparam", fo.DueDate ?? string.Empty);
            cmd.Parameters.AddWithValue("@SalesRepRef_ListIDparam", fo.SalesRep_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@SalesRepRef_FullNameparam", fo.SalesRep_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@ShipDateparam", fo.ShipDate ?? string.Empty);
            // SubTotal and SalesTaxTotal use the boxing pattern so an empty value becomes SQL
            // NULL, not an empty string. SalesTaxPercentage below falls back to an empty string
            // instead.
            cmd.Parameters.AddWithValue("@Subtotalparam", (object)fo.SubTotal ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@SalesTaxPercentageparam", fo.SalesTaxPercentage ?? string.Empty);
            cmd.Parameters.AddWithValue("@SalesTaxTotalparam", (object)fo.SalesTaxTotal ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@CurrencyRef_ListIDparam", currref_id);
            cmd.Parameters.AddWithValue("@CurrencyRef_FullNameparam", currref_name);
            cmd.Parameters.AddWithValue("@ExchangeRateparam", exc_rate);
            cmd.Parameters.AddWithValue("@CustomerSalesTaxCodeRef_ListIDparam", fo.CustomerSalesTaxCodeRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@CustomerSalesTaxCodeRef_FullNameparam", fo.CustomerSalesTaxCodeRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@CustomField6param", fo.Month ?? string.Empty);
            cmd.Parameters.AddWithValue("@CustomField7param", paymtd_id);
            cmd.Parameters.AddWithValue("@CustoField8param", pp_str);
            cmd.Parameters.AddWithValue("@CustomField11param", tr_str);

            // Open is outside the try, so a connection failure throws to the caller. Only errors
            // from executing the insert are caught.
            myConn.Open();
            cmd.CommandText = insert_st;
            try
            {
                int n = cmd.ExecuteNonQuery();
            }
            catch (Exception eq)
            {
                // After the message box the method still reaches Close and returns normally, with
                // no row written.
                MessageBox.Show(eq.Message);
            }
            myConn.Close();
        }

        /// <summary>
        /// Inserts one invoice line row, tagging it with idkey in the IDKEY column. It handles
        /// errors the same way as the header insert: a failed execute is shown in a message box and
        /// swallowed.
        /// </summary>
        private void MakeQBInvLines(string idkey, FinalQBOrderLines final_line)
        {
            // Desc is bracketed because DESC is a reserved word in T-SQL. As in the header insert,
            // values map by position: CustomField2 receives final_line.ID and CustomField1
            // receives final_line.Type.
            string insert_st = @"insert into invoicelinedetail (TxnLineID, ItemRef_ListID, ItemRef_FullName, [Desc], Quantity, Rate, ClassRef_ListID, ClassRef_FullName, Amount, SalesTaxCodeRef_ListID, SalesTaxCodeRef_FullName, CustomField2, IDKEY, CustomField1)
                              
                              Values(@TxnLineIDparam, @ItemRef_ListIDparam, @ItemRef_FullNameparam, @Descparam, @Quantityparam, @Rateparam, @ClassRef_ListIDparam, @ClassRef_FullNameparam, @Amountparam, @SalesTaxCodeRef_ListIDparam, @SalesTaxCodeRef_FullNameparam, @IDParam, @IDKEYparm, @OrderTypeparam)";

            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = myConn;
            cmd.Parameters.AddWithValue("@TxnLineIDparam", final_line.TxnLineID ?? string.Empty);
            cmd.Parameters.AddWithValue("@ItemRef_ListIDparam", final_line.ItemRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@ItemRef_FullNameparam", final_line.ItenRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@Descparam", final_line.Desc ?? string.Empty);
            cmd.Parameters.AddWithValue("@Quantityparam", final_line.Quantity ?? string.Empty);
            cmd.Parameters.AddWithValue("@Rateparam", final_line.Rate ?? string.Empty);
            cmd.Parameters.AddWithValue("@ClassRef_ListIDparam", final_line.ClassRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@ClassRef_FullNameparam", final_line.ClassRef_FullName ?? string.Empty);
            // Amount is the only line value that becomes SQL NULL when empty. Every other missing
            // field is stored as an empty string.
            cmd.Parameters.AddWithValue("@Amountparam", (object)final_line.Amount ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@SalesTaxCodeRef_ListIDparam", final_line.SalesTaxCodeRef_ListID ?? string.Empty);
            cmd.Parameters.AddWithValue("@SalesTaxCodeRef_FullNameparam", final_line.SalesTaxCodeRef_FullName ?? string.Empty);
            cmd.Parameters.AddWithValue("@IDParam", final_line.ID ?? string.Empty);
            // A null idkey is stored as an empty string, so such lines still insert but carry a
            // blank key.
            cmd.Parameters.AddWithValue("@IDKEYparm", idkey ?? string.Empty);
            cmd.Parameters.AddWithValue("@OrderTypeparam", final_line.Type ?? string.Empty);
            myConn.Open();
            cmd.CommandText = insert_st;
            try
            {
                int n = cmd.ExecuteNonQuery();
            }
            catch (Exception eq)
            {
                MessageBox.Show(eq.Message);
            }
            myConn.Close();
        }

        /// <summary>
        /// Looks up the mapped ID (column QBID) in QBItemMap. An empty adsize filters on page and
        /// the caller's type. Any other adsize filters on page and adsize with type fixed to 'MAG',
        /// and the type argument is then ignored.
        /// </summary>
        public QBMaps GetItemMap(string page, string adsize, string type)
        {
            string result_str = "";
            // Only string.Empty selects the first branch. A null adsize is not equal to
            // string.Empty, so it takes the 'MAG' branch and binds an empty string for @adsize.
            if (adsize == string.Empty)
            {
                result_str = " where PReq = @page and type = @type ";
            }
            else
            {
                result_str = " where PReq = @page and ADSize = @adsize and type = 'MAG' ";
            }
            // The placeholder is swapped for a fixed where clause chosen above, which gives
            // "select * from QBItemMap  where PReq = @page ...". The user-supplied values still
            // travel as bound parameters.
            string selsql = "select * from QBItemMap @resultparam_str";
            selsql = selsql.Replace("@resultparam_str", result_str);
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            // All three parameters are bound whichever clause was chosen, even when the text does
            // not reference one of them.
            cmd.Parameters.AddWithValue("@page", page ?? string.Empty);
            cmd.Parameters.AddWithValue("@type", type ?? string.Empty);
            cmd.Parameters.AddWithValue("@adsize", adsize ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            // No match returns null rather than an empty QBMaps, so callers must test for null.
            if (rs.Rows.Count == 0)
            {
                return null;
            }
            QBMaps item_map = new QBMaps();
            // Only the first row is read when several match, and Name is always blank.
            item_map.ID = rs.Rows[0]["QBID"].ToString();
            item_map.Name = "";
            return item_map;
        }

        /// <summary>
        /// Reads the page request and ad size of one salesdetails row, returned in ID and Name.
        /// These are the two values that GetItemMap filters on.
        /// </summary>
        public QBMaps GetMagDataForItemMap(int id)
        {
            QBMaps item = new QBMaps();
            item.ID = "";
            item.Name = "";
            // Because id is an int, the text appended to the query is only its decimal digits.
            string selsql = @"select sd.pagerequest, sd.adsize from salesdetails sd
              where sd.id = " + id.ToString();
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows.Count == 0)
            {
                // Unlike the map lookups, a missing row returns an item with blank ID and Name,
                // not null.
                return item;
            }
            item.ID = rs.Rows[0]["pagerequest"].ToString();
            item.Name = rs.Rows[0]["adsize"].ToString();
            return item;
        }

        /// <summary>
        /// Looks up the mapped QBID in QBIssueMap by publication. With no tag it matches type
        /// 'ENV'. With a tag it matches that tag and type 'MAG'. Like GetItemMap, it builds its
        /// where clause by text replacement and returns null when nothing matches.
        /// </summary>
        public QBMaps GetIssueMap(string publ, string tag = "")
        {
            string result_str = "";
            if (tag == string.Empty)
            {
                result_str = " where publ = @publ and type = 'ENV' ";
            }
            else
            {
                result_str = " where publ = @publ and tag = @tag and type = 'MAG' ";
            }
            string selsql = "select * from QBIssueMap @resultparam_str";
            selsql = selsql.Replace("@resultparam_str", result_str);
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            cmd.Parameters.AddWithValue("@publ", publ ?? string.Empty);
            // @tag is bound even in the 'ENV' branch, where the query does not use it.
            cmd.Parameters.AddWithValue("@tag", tag ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows.Count == 0)
            {
                return null;
            }
            QBMaps qbm = new QBMaps();
            qbm.ID = rs.Rows[0]["QBID"].ToString();
            qbm.Name = "";
            return qbm;
        }

        /// <summary>
        /// Finds the publication id and mailing tag id behind a salesdetails row, returned in ID
        /// and Name. These are the publ and tag inputs GetIssueMap expects.
        /// </summary>
        public QBMaps GetMagDataForIssueMap(int id)
        {
            QBMaps item = new QBMaps();
            item.ID = "";
            item.Name = "";
            // With left joins, a row comes back whenever the salesdetails id exists, even if it
            // has no release schedule. The joined columns are then DBNull.
            string selsql = @"select rs.publication_id, rs.MailingTagID, mt.Name from salesdetails sd
              left join releaseschedule rs on rs.id = sd.release_id
              left join Magazines_Tag mt on mt.ID = rs.MailingTagID
              where sd.id = " + id.ToString();
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows.Count == 0)
            {
                return item;
            }
            // DBNull.ToString() yields an empty string, so a sales line without a release gives
            // blank ID and Name rather than an exception.
            item.ID = rs.Rows[0]["publication_id"].ToString();
            item.Name = rs.Rows[0]["MailingTagID"].ToString();
            return item;
        }

        /// <summary>
        /// Returns the campaign of an envelope area linked to an order, in ID. The type "I" reads
        /// envelope_order and its areas. Any other type reads envelope_cover_order and its zones.
        /// </summary>
        public QBMaps GetEnvDataForIssueMap(int id, string type)
        {
            QBMaps item = new QBMaps();
            item.ID = "";
            item.Name = "";
            string selsql = "";
            if (type == "I")
            {
                // top(1) keeps a single campaign when the order is linked to several areas.
                selsql = @"select top(1) ea.campaign from envelope_order eo 
left join envelope_order_area eoa on eoa.order_id = eo.order_num
left join envelope_area ea on ea.id = eoa.area_id
where eo.id = " + id.ToString();
            }
            else
            {
                selsql = @"select top(1) ea.campaign from envelope_cover_order ec 
left join envelope_cover_order_area ecoa on ecoa.OrderID = ec.ID
left join envelope_area ea on ea.id = ecoa.ZoneID
where ec.ID = " + id.ToString();
            }
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows.Count == 0)
            {
                // A missing order gives an item with blank ID, not null.
                return item;
            }
            item.ID = rs.Rows[0]["campaign"].ToString();
            item.Name = "";
            return item;
        }

        /// <summary>
        /// Returns the stock id (type "I") or the cover id (any other type) of an envelope order,
        /// in ID, for use with item mapping.
        /// </summary>
        public QBMaps GetEnvDataForItemMap(int id, string type)
        {
            QBMaps item = new QBMaps();
            item.ID = "";
            item.Name = "";
            string selsql = "";
            if (type == "I")
            {
                selsql = @"select top(1) es.id from envelope_order eo
left join envelope_stock es on es.id = eo.stock_id
where eo.id = " + id.ToString();
            }
            else
            {
                // This branch has no top(1), but only the first returned row is read below, so the
                // result is still a single id.
                selsql = @"select ec.id from envelope_cover_order eco
left join envelope_cover ec on ec.ID = eco.cover_id
where eco.id = " + id.ToString();
            }
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows.Count == 0)
            {
                return item;
            }
            item.ID = rs.Rows[0]["id"].ToString();
            item.Name = "";
            return item;
        }

        /// <summary>
        /// Maps a province and company to the tax reference stored in QBTaxesMap (QBTaxID,
        /// QBTaxText). It returns null when no row matches, so MakeQBCustomer can retry with its
        /// catch-all province.
        /// </summary>
        private QBReferences GetQBCustTaxFromMap(string province, string company)
        {
            string selsql = @"select * from QBTaxesMap where CRMProvince = @province and Company = @company ";
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_crm_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            cmd.Parameters.AddWithValue("@province", province ?? string.Empty);
            cmd.Parameters.AddWithValue("@company", company ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows.Count == 0)
            {
                return null;
            }
            QBReferences item = new QBReferences();
            item.ListID = rs.Rows[0]["QBTaxID"].ToString();
            item.FullName = rs.Rows[0]["QBTaxText"].ToString();
            return item;
        }

        /// <summary>
        /// Builds and inserts one customer row. It resolves each reference (type, terms, sales rep,
        /// tax, payment method, job type) with its own fallback. Each billing field is taken from
        /// billing_data and falls back to the matching contact field. The truncated company name,
        /// the contact name and the CRM id fill the name, contact and account columns.
        /// </summary>
        public void MakeQBCustomer(contactdetail ContactDetail, string short_name, string lead_source, int comp_flag, ContactDetailsBillingDTO billing_data)
        {
            QBReferences customer_tp_ref = null;
            // Despite its name, this flag is true when the category text is missing, whether the
            // contact, its categorygroup or its display is null. A true flag skips the lookup by
            // category.
            bool has_cateegory = false;
            if (ContactDetail == null)
            {
                has_cateegory = true;
            }
            else if (ContactDetail.categorygroup == null)
            {
                has_cateegory = true;
            }
            else if (ContactDetail.categorygroup.display == null)
            {
                has_cateegory = true;
            }

            if (!has_cateegory)
            {
                customer_tp_ref = GetQBCustomerReference("customertype", ContactDetail.categorygroup.display, "");
            }
            else
            {
                customer_tp_ref = null;
            }

            // With no category match, the fallback type is "Wholesale" when m_is_test is set and
            // "Other" otherwise.
            if (customer_tp_ref == null)
            {
                if (m_is_test)
                {
                    customer_tp_ref = GetQBCustomerReference("customertype", "Wholesale", "");
                }
                else
                {
                    customer_tp_ref = GetQBCustomerReference("customertype", "Other", "");
                }
            }

            // terms
            string tremvalue = billing_data.BillTermName;
            // Null or empty bill terms default to "Due on receipt" before the lookup.
            if (tremvalue == null || tremvalue == string.Empty)
            {
                tremvalue = "Due on receipt";
            }
            QBReferences customer_terms_ref = GetQBCustomerReference("terms", tremvalue, "");

            // sales rep
            QBReferences customer_salesrep_ref = GetQBCustomerReferenceRep("salesrep", short_name);
            // A missing sales rep is replaced by a reference whose ListID is the text "NULL". That
            // sentinel is turned into SQL NULL further down.
            if (customer_salesrep_ref == null)
            {
                customer_salesrep_ref = new QBReferences();
                customer_salesrep_ref.ListID = "NULL";
                customer_salesrep_ref.FullName = "NULL";
            }

            // company
            string company = @"VELNOZO";
            // comp_flag 1 keeps the first company value and any other number selects the
            // alternate. The company is passed to both the tax and payment-method maps.
            if (comp_flag != 1)
            {
                company = @"DRM";
            }
            string province = billing_data.BillProvince;
            // The billing province wins. An empty one falls back to the contact's province for the
            // tax lookup.
            if (province == null || province == string.Empty)
            {
                province = ContactDetail.province;
            }
            QBReferences customer_tax_ref = GetQBCustTaxFromMap(province, company);
            if (customer_tax_ref == null)
            {
                // If the province has no tax mapping for this company, the row for the catch-all
                // province "ZZ" is used. This can still be null, which later yields empty tax
                // columns.
                customer_tax_ref = GetQBCustTaxFromMap("ZZ", company);
            }

            int paymentmethod = billing_data.PrefPaymentMethod;
            QBReferences customer_paymeth_ref = null;
            // A preferred payment method of 0 goes straight to "Cheque". Any other code is mapped
            // per company, and an unmapped code also falls back to "Cheque".
            if (paymentmethod == 0)
            {
                customer_paymeth_ref = GetQBCustomerReferenceTax("paymentmethod", "Cheque", "");
            }
            else
            {
                customer_paymeth_ref = GetPaymentMethodMap(paymentmethod, company);
                if (customer_paymeth_ref == null)
                {
                    customer_paymeth_ref = GetQBCustomerReferenceTax("paymentmethod", "Cheque", "");
                }
            }

            // An unmatched lead source falls back to the job type "self generated".
            QBReferences customer_jobtype_ref = GetQBCustomerReference("jobtype", lead_source, "");
            if (customer_jobtype_ref == null)
            {
                customer_jobtype_ref = GetQBCustomerReference("jobtype", "self generated", "");
            }

            // names
            string firstname = "";
            string lastname = "";
            string text_nm = "";
            // The contact name is split on single spaces. Its first word becomes the first name
            // and its second word the last name, and further words are dropped. For example, "Ann
            // Marie Lee" gives first "Ann" and last "Marie", and a single word "Ann" fills both.
            if (ContactDetail.contactname != null && ContactDetail.contactname != string.Empty)
            {
                text_nm = ContactDetail.contactname;
                List<string> splitedparts = new List<string>();
                splitedparts.AddRange(text_nm.Split(' ').ToList());
                if (splitedparts.Count > 0)
                {
                    if (splitedparts.Count == 1)
                    {
                        firstname = splitedparts[0];
                        lastname = firstname;
                    }
                    else
                    {
                        firstname = splitedparts[0];
                        lastname = splitedparts[1];
                    }
                }
            }

            String c_nam = ContactDetail.companyname ?? string.Empty;
            String sublevel = "0";
            String isactive = "1";
            String caddr = "";
            object caddr2 = DBNull.Value;
            // A blank second address line is stored as SQL NULL, while blank values for the other
            // address fields below become empty strings.
            if (billing_data.BillAddr2 == null || billing_data.BillAddr2 == string.Empty)
            {
                caddr2 = DBNull.Value;
            }
            else
            {
                caddr2 = billing_data.BillAddr2;
            }
            // Each of the address, city, state, postal code, phone, fax and email fields follows
            // the same rule: use the billing value unless it is null or empty, else the contact's
            // value, else an empty string.
            if (billing_data.BillAddr == null || billing_data.BillAddr == string.Empty)
            {
                caddr = ContactDetail.address ?? string.Empty;
            }
            else
            {
                caddr = billing_data.BillAddr;
            }
            String ccity = "";
            if (billing_data.BillCity == null || billing_data.BillCity == string.Empty)
            {
                ccity = ContactDetail.city ?? string.Empty;
            }
            else
            {
                ccity = billing_data.BillCity;
            }

            String cstate = "";
            if (billing_data.BillProvince == null || billing_data.BillProvince == string.Empty)
            {
                cstate = ContactDetail.province ?? string.Empty;
            }
            else
            {
                cstate = billing_data.BillProvince;
            }

            String cpost = "";
            if (billing_data.BillPostal == null || billing_data.BillPostal == string.Empty)
            {
                cpost = ContactDetail.postalcode ?? string.Empty;
            }
            else
            {
                cpost = billing_data.BillPostal;
            }

            String ccountry = "";
            if (billing_data.BillCountry == null || billing_data.BillCountry == string.Empty)
            {
                // A missing billing country defaults to "Canada". There is no contact-level
                // fallback for the country.
                ccountry = "Canada";
            }
            else
            {
                ccountry = billing_data.BillCountry;
            }


            String cphone = "";
            if (billing_data.BillPhone == null || billing_data.BillPhone == string.Empty)
            {
                cphone = ContactDetail.phone1 ?? string.Empty;
            }
            else
            {
                cphone = billing_data.BillPhone;
            }

            String cfax = "";
            if (billing_data.BillFax == null || billing_data.BillFax == string.Empty)
            {
                cfax = ContactDetail.fax ?? string.Empty;
            }
            else
            {
                cfax = billing_data.BillFax;
            }

            String cemail = "";
            if (billing_data.BillEmail == null || billing_data.BillEmail == string.Empty)
            {
                cemail = ContactDetail.email ?? string.Empty;
            }
            else
            {
                cemail = billing_data.BillEmail;
            }

            // remaining references
            String ctp_r = customer_tp_ref != null ? customer_tp_ref.ListID ?? string.Empty : string.Empty;
            String ctp_n = customer_tp_ref != null ? customer_tp_ref.FullName ?? string.Empty : string.Empty;

            // A null type, terms or tax reference gives empty strings for both its ListID and
            // FullName columns.
            String cter_m = customer_terms_ref != null ? customer_terms_ref.ListID ?? string.Empty : string.Empty;
            String cter_n = customer_terms_ref != null ? customer_terms_ref.FullName ?? string.Empty : string.Empty;


            object cslr_m;
            object cslr_n;
            // The "NULL" sentinel set when no sales rep was found becomes DBNull here, so both
            // sales rep columns are stored as SQL NULL rather than the text "NULL".
            if (customer_salesrep_ref.ListID != "NULL")
            {
                cslr_m = customer_salesrep_ref.ListID ?? string.Empty;
                cslr_n = customer_salesrep_ref.FullName ?? string.Empty;
            }
            else
            {
                cslr_m = DBNull.Value;
                cslr_n = DBNull.Value;
            }

            String ctr_m = customer_tax_ref != null ? customer_tax_ref.ListID ?? string.Empty : string.Empty;
            String ctr_n = customer_tax_ref != null ? customer_tax_ref.FullName ?? string.Empty : string.Empty;
            String csal_t = "Canada";

            String cpymer_m = customer_paymeth_ref.ListID ?? string.Empty;
            String cpymer_n = customer_paymeth_ref.FullName ?? string.Empty;

            String cjob_m = customer_jobtype_ref.ListID ?? string.Empty;
            String cjob_n = customer_jobtype_ref.FullName ?? string.Empty;

            // The CRM contact id becomes AccountNumber. IsQBCustomerExists and IsQBCustomerExists2
            // look customers up by this value.
            String cacc_num = ContactDetail.id.ToString();
            String csta_t = "ADD";

            // The new row's ListID comes from GetRandomValue. It is placed into the SQL text
            // directly, as shown below.
            String lstid_par = GetRandomValue();
            String dummy_par = c_nam;
            // A company name whose trimmed length exceeds 41 is cut to its first 41 characters.
            // For example, a 50-character name is stored as 41 characters in Name, CompanyName and
            // BillAddress_Addr1.
            if (dummy_par.Trim().Length > 41)
            {
                dummy_par = dummy_par.Substring(0, 41);
            }

            // Values map by position. Name, CompanyName and BillAddress_Addr1 all take
            // @dummyparam, FullName takes the full company name, Addr2 takes the contact name,
            // Addr3 takes the street and Addr4 takes the second address line.
            string insert_st = @"insert into customer(ListID, Name, FullName, IsActive, Sublevel, CompanyName, BillAddress_Addr1, BillAddress_Addr2, BillAddress_Addr3, BillAddress_Addr4,  BillAddress_City, BillAddress_State,
BillAddress_PostalCode, BillAddress_Country, Phone, Fax, Email, Contact, CustomerTypeRef_ListID, CustomerTypeRef_FullName,
TermsRef_ListID, TermsRef_FullName, SalesRepRef_ListID, SalesRepRef_FullName, SalesTaxCodeRef_ListID, SalesTaxCodeRef_FullName, SalesTaxCountry,
PreferredPaymentMethodRef_ListID, PreferredPaymentMethodRef_FullName, JobTypeRef_ListID, JobTypeRef_FullName, AccountNumber, Status, FirstName, LastName)
Values (@listidpar, @dummyparam, @companynamepar, @isactivepar, @sublevelpar, @dummyparam, @dummyparam, @contactpar, @addrpar, @addr2par,   @citypar, @statepar, @postalpar, @countrypar, @phonepar, @faxpar, @emailpar, @contactpar, @customertyperefpar, 
@customertypenamepar, @termsrefpar, @termsrefnamepar, @salesrefpar, @salesrefname, @taxrefpar, @taxrefnamepar, @salestaxcountrypar, @paymentmethodrefpar, @paymentmethodnamepar, @jobtyperefpar, @jobtyperefnamepar, 
@customidpar, @statuspar, @fnpar, @lnpar)";

            // ListID, IsActive ("1") and Sublevel ("0") are written into the statement text before
            // execution instead of being bound. IsActive and Sublevel therefore appear as numeric
            // literals.
            insert_st = insert_st.Replace("@listidpar", lstid_par);
            insert_st = insert_st.Replace("@isactivepar", isactive);
            insert_st = insert_st.Replace("@sublevelpar", sublevel);

            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = myConn;
            // A single @dummyparam value feeds all three columns that reference it in the Values
            // list.
            cmd.Parameters.AddWithValue("@dummyparam", dummy_par);
            cmd.Parameters.AddWithValue("@companynamepar", c_nam);
            cmd.Parameters.AddWithValue("@addrpar", caddr);
            cmd.Parameters.AddWithValue("@citypar", ccity);
            cmd.Parameters.AddWithValue("@statepar", cstate);
            cmd.Parameters.AddWithValue("@postalpar", cpost);
            cmd.Parameters.AddWithValue("@countrypar", ccountry);
            cmd.Parameters.AddWithValue("@phonepar", cphone);
            cmd.Parameters.AddWithValue("@faxpar", cfax);
            cmd.Parameters.AddWithValue("@emailpar", cemail);
            cmd.Parameters.AddWithValue("@contactpar", text_nm);
            cmd.Parameters.AddWithValue("@fnpar", firstname);
            cmd.Parameters.AddWithValue("@lnpar", lastname);

            cmd.Parameters.AddWithValue("@customertyperefpar", ctp_r);
            cmd.Parameters.AddWithValue("@customertypenamepar", ctp_n);
            cmd.Parameters.AddWithValue("@termsrefpar", cter_m);
            cmd.Parameters.AddWithValue("@termsrefnamepar", cter_n);
           
            cmd.Parameters.AddWithValue("@salesrefpar", cslr_m);
            cmd.Parameters.AddWithValue("@salesrefname", cslr_n);
            
            cmd.Parameters.AddWithValue("@taxrefpar", ctr_m);
            cmd.Parameters.AddWithValue("@taxrefnamepar", ctr_n);
            cmd.Parameters.AddWithValue("@salestaxcountrypar", csal_t);

            cmd.Parameters.AddWithValue("@paymentmethodrefpar", cpymer_m);
            cmd.Parameters.AddWithValue("@paymentmethodnamepar", cpymer_n);
            cmd.Parameters.AddWithValue("@jobtyperefpar", cjob_m);
            cmd.Parameters.AddWithValue("@jobtyperefnamepar", cjob_n);
            cmd.Parameters.AddWithValue("@customidpar", cacc_num);
            cmd.Parameters.AddWithValue("@statuspar", csta_t);
            cmd.Parameters.AddWithValue("@addr2par", caddr2);

            // As with the invoice inserts, an open failure propagates to the caller, while an
            // execute failure is shown in a message box and the method returns normally.
            myConn.Open();
            cmd.CommandText = insert_st;
            try
            {
                int n = cmd.ExecuteNonQuery();
            }
            catch (Exception erq)
            {
                MessageBox.Show(erq.Message);
            }
            myConn.Close();
        }

        /// <summary>
        /// Returns true when at least one customer row has this AccountNumber. count(*) always
        /// yields exactly one row, so reading the first row is always valid.
        /// </summary>
        public bool IsQBCustomerExists(string id)
        {
            string selsql = "select count(*) as result from customer as result where accountnumber = @id";
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            cmd.Parameters.AddWithValue("@id", id ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            // The count is compared as text, so any count other than "0", such as 2 for
            // duplicates, returns true.
            if (rs.Rows[0]["result"].ToString() == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Checks for any customer with this exact FullName. Single quotes are doubled so that a
        /// name containing an apostrophe stays inside the string literal. A null fullname throws at
        /// Replace.
        /// </summary>
        public bool IsQBCustomerExists1(string fullname)
        {
            fullname = fullname.Replace("'", "''");
            string selsql = "select count(*) as result from customer as result where fullname = '" + fullname + "'";
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows[0]["result"].ToString() == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Like IsQBCustomerExists1, but it counts only rows whose AccountNumber is null. Rows
        /// inserted by MakeQBCustomer never match, because it always fills AccountNumber with the
        /// contact id.
        /// </summary>
        public bool IsQBCustomerExists3(string fullname)
        {
            fullname = fullname.Replace("'", "''");
            string selsql = "select count(*) as result from customer as result where fullname = '" + fullname + "' and AccountNumber is null";
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows[0]["result"].ToString() == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Same query and result as IsQBCustomerExists: true when any customer has this
        /// AccountNumber, with null treated as an empty string.
        /// </summary>
        public bool IsQBCustomerExists2(string acc_number)
        {
            string selsql = "select count(*) as result from customer as result where AccountNumber = @acc_number";
            DataTable rs = new DataTable();
            SqlConnection myConn = new SqlConnection(m_qb_conn_str);
            SqlCommand cmd = new SqlCommand(selsql, myConn);
            cmd.Parameters.AddWithValue("@acc_number", acc_number ?? string.Empty);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(rs);
            if (rs.Rows[0]["result"].ToString() == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }


    }
}
