/*
 * Reads and writes the billing row tied to a lead, and builds the option lists behind drop-down
 * boxes, most of them from database tables and two from fixed values. Each method makes its own
 * SqlConnection from m_conn_str; SqlDataAdapter.Fill opens and closes it when it starts closed.
 * UpdateWebContactDetailsBill needs an existing billing row and AddWebContactDetailsBill inserts a
 * new one; IsBilling counts those rows. Most list builders turn each row into an ID and Name pair
 * and pick a default entry by a fixed ID or name. GetMagHelperData is a generic loader whose table
 * and column names come from the caller.
 */
namespace VELNOZO.CRM.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using System.Web;
    using System.Web.Hosting;
    using System.Data.SqlClient;

    using VELNOZO.CRM.Domain;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using VELNOZO.CRM.Service.Contracts.DTO;

    public partial class SQLUtils
    {
        /// <summary>
        /// Selects the billing rows for the lead, overwrites the columns of the first row from the
        /// DTO and writes it back through the adapter. At least one row must exist, or Rows[0]
        /// throws IndexOutOfRangeException. If several rows match, only the first is changed.
        /// </summary>
        private void UpdateWebContactDetailsBill(int lead_id, ContactDetailsBillingDTO cdbdto)
        {
            string sqry = "select * from contactdetails_billing where LeadID = " + lead_id.ToString();

            // The connection is never opened here; Fill and Update open and close it themselves.
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            DataSet ds = new DataSet();
            myCommand.Fill(ds, "contactdetails_billing");
            // Creating the builder attaches it to the adapter, which then generates the UPDATE
            // command from the select's schema. The variable is not used again, but without this
            // line Update has no command and throws. The table needs a primary key or unique
            // column for the command to be built.
            SqlCommandBuilder cb = new SqlCommandBuilder(myCommand);

            // Each optional text field follows the same pattern: a value is copied and null
            // becomes DBNull.Value, so the column is stored as SQL NULL.
            if (cdbdto.BillAddr != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillAddr"] = cdbdto.BillAddr;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillAddr"] = DBNull.Value;
            }

            if (cdbdto.BillCity != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillCity"] = cdbdto.BillCity;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillCity"] = DBNull.Value;
            }

            if (cdbdto.BillProvince != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillProvince"] = cdbdto.BillProvince;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillProvince"] = DBNull.Value;
            }

            if (cdbdto.BillPostal != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillPostal"] = cdbdto.BillPostal;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillPostal"] = DBNull.Value;
            }

            if (cdbdto.BillPhone != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillPhone"] = cdbdto.BillPhone;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillPhone"] = DBNull.Value;
            }

            if (cdbdto.BillFax != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillFax"] = cdbdto.BillFax;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillFax"] = DBNull.Value;
            }

            if (cdbdto.BillEmail != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillEmail"] = cdbdto.BillEmail;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillEmail"] = DBNull.Value;
            }
            // Opt-out, term and payment-method values are copied as they are, with no null
            // mapping.
            ds.Tables["contactdetails_billing"].Rows[0]["BillOptOut"] = cdbdto.BillOptOut;

            if (cdbdto.BillAddr2 != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillAddr2"] = cdbdto.BillAddr2;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillAddr2"] = DBNull.Value;
            }

            if (cdbdto.BillCountry != null)
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillCountry"] = cdbdto.BillCountry;
            }
            else
            {
                ds.Tables["contactdetails_billing"].Rows[0]["BillCountry"] = DBNull.Value;
            }

            ds.Tables["contactdetails_billing"].Rows[0]["BillTermID"] = cdbdto.BillTermID;
            ds.Tables["contactdetails_billing"].Rows[0]["BillTermName"] = cdbdto.BillTermName;
            ds.Tables["contactdetails_billing"].Rows[0]["PrefPaymentmethod"] = cdbdto.PrefPaymentMethod;

            // Update sends only rows whose state is Modified, so this writes back just the edited
            // first row.
            myCommand.Update(ds, "contactdetails_billing");
        }

        /// <summary>
        /// Inserts one new billing row built from the DTO, using the same adapter and
        /// command-builder approach as the update.
        /// </summary>
        private void AddWebContactDetailsBill(int lead_id, ContactDetailsBillingDTO cdbdto)
        {
            // top(0) returns no rows, only the column schema, so the DataTable has the right
            // columns for NewRow and the builder can generate INSERT.
            string sqry = "select top(0) * from contactdetails_billing";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            DataSet ds = new DataSet();
            myCommand.Fill(ds, "contactdetails_billing");
            SqlCommandBuilder cb = new SqlCommandBuilder(myCommand);

            DataRow dr = ds.Tables["contactdetails_billing"].NewRow();

            // LeadID links the new billing row to its lead; the value comes from the DTO.
            dr["LeadID"] = cdbdto.LeadID;

            if (cdbdto.BillAddr != null)
            {
                dr["BillAddr"] = cdbdto.BillAddr;
            }
            else
            {
                dr["BillAddr"] = DBNull.Value;
            }

            if (cdbdto.BillCity != null)
            {
                dr["BillCity"] = cdbdto.BillCity;
            }
            else
            {
                dr["BillCity"] = DBNull.Value;
            }

            if (cdbdto.BillProvince != null)
            {
                dr["BillProvince"] = cdbdto.BillProvince;
            }
            else
            {
                dr["BillProvince"] = DBNull.Value;
            }

            if (cdbdto.BillPostal != null)
            {
                dr["BillPostal"] = cdbdto.BillPostal;
            }
            else
            {
                dr["BillPostal"] = DBNull.Value;
            }

            if (cdbdto.BillPhone != null)
            {
                dr["BillPhone"] = cdbdto.BillPhone;
            }
            else
            {
                dr["BillPhone"] = DBNull.Value;
            }

            if (cdbdto.BillFax != null)
            {
                dr["BillFax"] = cdbdto.BillFax;
            }
            else
            {
                dr["BillFax"] = DBNull.Value;
            }

            if (cdbdto.BillEmail != null)
            {
                dr["BillEmail"] = cdbdto.BillEmail;
            }
            else
            {
                dr["BillEmail"] = DBNull.Value;
            }

            // The flag is stored as the text True or False, which the DataRow converts to the
            // column's type. Any value other than true becomes False.
            if (cdbdto.BillOptOut == true)
            {
                dr["BillOptOut"] = "True";
            }
            else
            {
                dr["BillOptOut"] = "False";
            }

            if (cdbdto.BillAddr2 != null)
            {
                dr["BillAddr2"] = cdbdto.BillAddr2;
            }
            else
            {
                dr["BillAddr2"] = DBNull.Value;
            }

            if (cdbdto.BillCountry != null)
            {
                dr["BillCountry"] = cdbdto.BillCountry;
            }
            else
            {
                dr["BillCountry"] = DBNull.Value;
            }

            dr["BillTermID"] = cdbdto.BillTermID;
            dr["BillTermName"] = cdbdto.BillTermName;
            dr["PrefPaymentMethod"] = cdbdto.PrefPaymentMethod;

            // The row is only in Added state once it is in the table; Update then runs the
            // generated INSERT for it.
            ds.Tables["contactdetails_billing"].Rows.Add(dr);
            myCommand.Update(ds, "contactdetails_billing");
        }

        /// <summary>
        /// Reports whether the lead has at least one billing row.
        /// </summary>
        public bool IsBilling(int contact_id)
        {
            // count(0) always returns exactly one row, so Rows[0] below exists even when nothing
            // matches.
            string sqry = "select count(0) as res from contactdetails_billing where LeadID = " + contact_id.ToString();
            DataTable dt1 = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt1);
            // The count is compared as text: a count of 2 gives "2", which is not "0", so the
            // result is true. Only a count of 0 gives false.
            if (dt1.Rows[0]["res"].ToString() != "0")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the category of one sales header row. An id with no matching row updates nothing
        /// and raises no error.
        /// </summary>
        private void UpdateHeaderCateg(int header_id, int category_id)
        {
            string sqry = "update salesheader set category_id = " + category_id.ToString() + " where id = " + header_id.ToString();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            // ExecuteNonQuery needs an open connection, unlike the adapter calls elsewhere, so it
            // is opened and closed here.
            myConnection.Open();
            myCommand.CommandText = sqry;
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }

        /// <summary>
        /// Lists active companies, sorted by short name, as ID and Name pairs.
        /// </summary>
        public WEBClientDropBoxesData GetDivisions()
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData res = null;

            string sqry = "Select * from company where companyActive = 'Y' order by companyShortName";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt);
            // With no active rows the method returns null, not an empty result, so callers must
            // check for null.
            if (dt.Rows.Count == 0)
            {
                return res;
            }
            res = new WEBClientDropBoxesData();
            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();
                // The ID is parsed from text. A NULL column gives an empty string, and
                // Convert.ToInt32 then throws FormatException.
                a_dto.ID = Convert.ToInt32(dt.Rows[i]["companyID"].ToString());
                a_dto.Name = dt.Rows[i]["companyShortName"].ToString();
                lst.Add(a_dto);
            }

            // The entry with ID 1 becomes the default. If no such entry exists, DefaultData is
            // null.
            var deff = lst.Where(p => p.ID == 1).FirstOrDefault();
            res.DefaultData = deff;
            res.List = lst;
            return res;
        }

        /// <summary>
        /// Lists the active call-in sources for one source id, ordered by display text, with no
        /// default.
        /// </summary>
        public WEBClientDropBoxesData GetClientSourcesDetails(int source)
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData res = null;

            // calliin source
            string sqry = "Select * from callinsource where active = 'Y' and source_id = " + source.ToString() + " order by display";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt);
            // An unknown or inactive source id gives no rows, so the method returns null.
            if (dt.Rows.Count == 0)
            {
                return res;
            }
            res = new WEBClientDropBoxesData();
            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();
                a_dto.ID = Convert.ToInt32(dt.Rows[i]["callin_id"].ToString());
                a_dto.Name = dt.Rows[i]["display"].ToString();
                lst.Add(a_dto);
            }

            // No default is chosen for this list.
            res.DefaultData = null;
            res.List = lst;
            return res;
        }

        /// <summary>
        /// Lists the active sources, ordered by display text, and uses the entry with ID 6 as the
        /// default, or null if it is not present.
        /// </summary>
        public WEBClientDropBoxesData GetClientSources()
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData res = null;

            string sqry = "Select * from source where active = 'Y' order by display";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return res;
            }
            res = new WEBClientDropBoxesData();
            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();
                a_dto.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                a_dto.Name = dt.Rows[i]["display"].ToString();
                lst.Add(a_dto);
            }

            var deff = lst.Where(p => p.ID == 6).FirstOrDefault();
            res.DefaultData = deff;
            res.List = lst;
            return res;
        }

        /// <summary>
        /// Lists the deals a rep may use, ordered by description. The query has no active filter;
        /// rows are filtered in the loop instead.
        /// </summary>
        public WEBClientDropBoxesData GetWebClipDeals()
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData res = null;

            string sqry = "select * from cleapdeals order by Description";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt);
            // Null is returned only when the table is empty. If every row is skipped below, the
            // result is an object with an empty list.
            if (dt.Rows.Count == 0)
            {
                return res;
            }
            res = new WEBClientDropBoxesData();
            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A bit column gives the text "False" when it is false, so those rows are skipped.
                // A NULL gives "" and is kept.
                if (dt.Rows[i]["CanUsedByRep"].ToString() == "False")
                {
                    continue;
                }
                WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();
                a_dto.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                a_dto.Name = dt.Rows[i]["description"].ToString();
                lst.Add(a_dto);
            }
            res.DefaultData = null;
            res.List = lst;
            return res;
        }

        /// <summary>
        /// Lists the payment-type details whose IDs are allowed for reps. Each name is built as the
        /// type text, a dash, then the detail text.
        /// </summary>
        public WEBClientDropBoxesData GetPaymentTypes()
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData res = null;

            // The allowed IDs are joined into the IN list; for example, IDs 3 and 5 give "in
            // (3,5)". An empty ID list gives "in ()", which SQL Server rejects, so Fill throws.
            // With the left join, a detail with no matching type has NULL pt_text. String
            // concatenation with NULL then yields NULL under the default setting, so the name is
            // empty.
            string sqry = "select pt.ptd_id, p.pt_text + ' - ' + pt.ptd_text as display from paymenttypedetail pt\r\n" +
                            "left join paymenttype p on p.pt_id = pt.ptd_paymenttype_id " +
                            "where pt.ptd_id in (" + string.Join(",", Config.getPaymentTypeDetailsIDsforRep()) + ") order by display";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return res;
            }
            res = new WEBClientDropBoxesData();
            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();
                a_dto.ID = Convert.ToInt32(dt.Rows[i]["ptd_id"].ToString());
                a_dto.Name = dt.Rows[i]["display"].ToString();
                lst.Add(a_dto);
            }

            // The entry with ID 1 is the default, or null if the allowed IDs do not include it.
            var deff = lst.Where(p => p.ID == 1).FirstOrDefault();
            res.DefaultData = deff;
            res.List = lst;
            return res;
        }

        /// <summary>
        /// Lists the payment methods whose IDs are allowed for reps, ordered by name. The default
        /// is the entry with ID 2, or null if it is absent.
        /// </summary>
        public WEBClientDropBoxesData GetWebPaymentMethods()
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData res = null;

            // As in GetPaymentTypes, the configured IDs form the IN list, and an empty list makes
            // the query fail.
            string sqry = "Select * from Paymentmethod where id in(" + string.Join(",", Config.getPaymentMethodsIDsforRep()) + ") order by PaymentMethod";

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return res;
            }
            res = new WEBClientDropBoxesData();

            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();
                a_dto.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                a_dto.Name = dt.Rows[i]["PaymentMethod"].ToString();
                lst.Add(a_dto);
            }

            var deff = lst.Where(p => p.ID == 2).FirstOrDefault();
            res.DefaultData = deff;
            res.List = lst;
            return res;
        }

        /// <summary>
        /// Lists active digital products with their prices, ordered by name. Unlike the drop-down
        /// loaders, it returns an empty list, not null, when there are no rows.
        /// </summary>
        public List<WebDigitalProducts> GetWebDigProucts()
        {
            List<WebDigitalProducts> lst = new List<WebDigitalProducts>();

            string sqry = "select * from digital_products where active = 'Y' order by product_name";
            DataTable dt1 = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt1);

            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                WebDigitalProducts dp = new WebDigitalProducts();
                dp.ID = Convert.ToInt32(dt1.Rows[i]["id"].ToString());
                string _price = dt1.Rows[i]["price"].ToString();
                // A NULL or blank price becomes zero. Otherwise the text is parsed with the
                // current culture, so "12.50" gives 12.50 where "." is the decimal separator.
                if (_price.Trim() == string.Empty)
                {
                    dp.Price = Decimal.Zero;
                }
                else
                {
                    dp.Price = Convert.ToDecimal(_price.Trim());
                }
                dp.ProductName = dt1.Rows[i]["Product_Name"].ToString();

                lst.Add(dp);
            }

            return lst;
        }

        /// <summary>
        /// Builds the province list from fixed values without a database call. The placeholder
        /// comes first with ID -1, then the codes with IDs 0 to 12 in list order. Each Description
        /// is the code followed by a name.
        /// </summary>
        public WEBClientDropBoxesData GetProvinces()
        {
            WEBClientDropBoxesData result = new WEBClientDropBoxesData();

            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();

            WEBContactDetaildDropBoxesListData province = new WEBContactDetaildDropBoxesListData();

            // need a canada placeholder
            province.ID = -1;
            province.Name = "CANADA";
            province.Description = province.Name ?? "";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 0;
            province.Name = "AB";
            province.Description = province.Name + " Alberta";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 1;
            province.Name = "BC";
            province.Description = province.Name + " British Columbia";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 2;
            province.Name = "MB";
            province.Description = province.Name + " Manitoba";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 3;
            province.Name = "NB";
            province.Description = province.Name + " New Brunswick";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 4;
            province.Name = "NL";
            province.Description = province.Name + " Newfaunland/Labr";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 5;
            province.Name = "NT";
            province.Description = province.Name + " Northwest";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 6;
            province.Name = "NS";
            province.Description = province.Name + " Nova Scotia";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 7;
            province.Name = "NU";
            province.Description = province.Name + " Nunavut";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 8;
            province.Name = "ON";
            province.Description = province.Name + " Ontario";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 9;
            province.Name = "PE";
            province.Description = province.Name + " Prince Edward";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 10;
            province.Name = "QC";
            province.Description = province.Name + " Quebec";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 11;
            province.Name = "SK";
            province.Description = province.Name + " Saskatchewan";
            lst.Add(province);

            province = new WEBContactDetaildDropBoxesListData();
            province.ID = 12;
            province.Name = "YT";
            province.Description = province.Name + " Yukon";
            lst.Add(province);

            // The default is found by the code "ON", which is the entry with ID 8 in this list.
            var deff = lst.Where(p => p.Name == "ON").FirstOrDefault();
            result.DefaultData = deff;
            result.List = lst;
            return result;
        }

        /// <summary>
        /// Returns a single fixed country entry, which is also the default.
        /// </summary>
        public WEBClientDropBoxesData GetCountries()
        {
            WEBClientDropBoxesData res = new WEBClientDropBoxesData();
            List<WEBContactDetaildDropBoxesListData> lst = new List<WEBContactDetaildDropBoxesListData>();
            WEBContactDetaildDropBoxesListData a_dto = new WEBContactDetaildDropBoxesListData();

            // add canada, should be ok in any case
            a_dto.ID = 1;
            a_dto.Name = "Canada";
            lst.Add(a_dto);

            res.List = lst;
            // ToUpper makes the match case-insensitive, so "Canada" matches "CANADA" and the only
            // entry becomes the default.
            res.DefaultData = lst.Where(p => p.Name.ToUpper() == "CANADA").FirstOrDefault();
            return res;
        }

        // returns a list of all active options from give table
        public List<MagSalesOrdersHelperData> GetMagHelperData(int def_id, string table, string id_field, string name_field, string active_field, string extra_param = "")
        {
            // The field and table names are placed into the SQL text as given, so they must be
            // valid column and table names. The active column is compared with 'Y'.
            List<MagSalesOrdersHelperData> lst = new List<MagSalesOrdersHelperData>();
            string sqry = "select " + id_field + " as ID ," + name_field + " as Name from " + table + " where " + active_field + " =  'Y' " +
                          "@extraparamstr order by " + name_field;
            // extra_param is inserted between "'Y' " and "order by". It must start with a clause
            // such as "and type = 3" and end with a space. For example, "and type = 3 " gives "...
            // = 'Y' and type = 3 order by Name". The default "" leaves "'Y' order by".
            sqry = sqry.Replace("@extraparamstr", extra_param);
            DataTable dt1 = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(sqry, myConnection));
            myCommand.Fill(dt1);

            // fill the gien array with the dropbox list from the database
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                MagSalesOrdersHelperData dp = new MagSalesOrdersHelperData();
                dp.ID = Convert.ToInt32(dt1.Rows[i]["ID"].ToString());
                dp.Name = dt1.Rows[i]["Name"].ToString();
                lst.Add(dp);
            }

            // An empty list is returned before the default step, so lst[0] below always exists.
            if (lst.Count == 0)
            {
                return lst;
            }

            // get the default values for both:
            if (def_id != -1)
            {
                lst[0].DefID = def_id;
                var def_item = lst.Where(p => p.ID == def_id).FirstOrDefault();
                lst[0].DefName = def_item != null ? def_item.Name : "";
            }
            else
            {
                lst[0].DefID = -1;
                lst[0].DefName = "";
            }

            return lst;
        }

    }
}
