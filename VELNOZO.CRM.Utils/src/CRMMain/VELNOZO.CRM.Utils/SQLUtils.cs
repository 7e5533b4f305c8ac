/*
 * Builds report staging tables and handles sales-opportunity records in SQL Server with ADO.NET
 * and SQL text assembled from strings, all through m_conn_str. Unformatted covers-report rows are
 * copied one INSERT at a time into InsertRepDataTable and read back sorted by company. The covers
 * sales-by-rep flow fetches orders, stages them in bulk and then drops and rebuilds UnstuffDetails
 * and CoversPartTable with SELECT INTO, so those steps must run in the order shown. Opportunity
 * methods create, update, close and read salesheader_opportunity rows. The current stage is the
 * newest row in salesheader_opportunity_stage. Text values are quoted by doubling single quotes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Copies each DataTable row into InsertRepDataTable with one INSERT per row over a single
        /// open connection. Each numeric column is parsed separately. A failed integer parse
        /// becomes the SQL literal Null or 0, and a failed decimal parse becomes 0. Text columns
        /// have their single quotes doubled. If an INSERT throws, rows already inserted remain in
        /// the table.
        /// </summary>
        private void JointTableUnf(DataTable dt)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            
            conn.Open();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string pay_method_str = dt.Rows[i]["paymentmethod"].ToString();
                string change_order_str = dt.Rows[i]["ChangeOrder"].ToString();
                // This constant fills the Report column; the Banner column gets an empty string.
                string Banner_str = "Covers Report";
                string lead_str = dt.Rows[i]["Lead"].ToString();
                string categ_str = dt.Rows[i]["Categ"].ToString();
                // The Contains check just skips the Replace when there is nothing to double; the
                // result is the same as always replacing.
                if (categ_str.Contains("'"))
                {
                    categ_str = categ_str.Replace("'", "''");
                }
                string cnld_str = dt.Rows[i]["cnld"].ToString();
                string tracking_str = "Null";

                int tracking_int = 0;
                try
                {
                    // Tracking is written without quotes. For example "42" becomes 42, while empty
                    // or non-numeric text such as "abc" becomes the SQL keyword Null.
                    tracking_int = Convert.ToInt32(dt.Rows[i]["Tracking"].ToString());
                    tracking_str = tracking_int.ToString();
                }
                catch
                {
                    tracking_str = "Null";
                }
                string num = dt.Rows[i]["contract_number"].ToString();

                string st = dt.Rows[i]["statusName"].ToString();



                string rep = dt.Rows[i]["REP"].ToString();


                string comp = dt.Rows[i]["companyname"].ToString();
                if (comp.Contains("'"))
                {
                    comp = comp.Replace("'", "''");
                }

                string code = dt.Rows[i]["code"].ToString();

                // Tax, rate, subtotal, total, HST, commission and artwork rate all follow one
                // rule: an unparsable value becomes 0. For example a blank tax writes 0.
                decimal tax_dec = 0;
                try
                {
                    tax_dec = Convert.ToDecimal(dt.Rows[i]["tax"].ToString());
                }
                catch
                {
                    tax_dec = 0;
                }
                string tax = tax_dec.ToString();

                decimal rate_dec = 0;
                try
                {
                    rate_dec = Convert.ToDecimal(dt.Rows[i]["rate"].ToString());
                }
                catch
                {
                    rate_dec = 0;
                }
                string rate = rate_dec.ToString();



                int qty_int = 0;
                try
                {
                    // QTY is parsed as an integer and stored in the zoneqty column; text such as
                    // "12.5" fails the parse and gives 0.
                    qty_int = Convert.ToInt32(dt.Rows[i]["QTY"].ToString());
                    
                }
                catch
                {
                    qty_int = 0;
                }
                string zone = qty_int.ToString();



                decimal sub_total_dec = 0;
                try
                {
                    sub_total_dec = Convert.ToDecimal(dt.Rows[i]["SubT"].ToString());
                }
                catch
                {
                    sub_total_dec = 0;
                }
                string sub_total = sub_total_dec.ToString();



                decimal total_int = 0;
                try
                {
                    total_int = Convert.ToDecimal(dt.Rows[i]["Total"].ToString());
                }
                catch
                {
                    total_int = 0;
                }
                string total = total_int.ToString();




                decimal hst_int = 0;
                try
                {
                    hst_int = Convert.ToDecimal(dt.Rows[i]["HST"].ToString());
                }
                catch
                {
                    hst_int = 0;
                }
                string hst = hst_int.ToString();


                // MailingYear is written into the INSERT without quotes, while MailingMonth is
                // quoted.
                string m_year = dt.Rows[i]["MailingYear"].ToString();
                string m_month = dt.Rows[i]["MailingMonth"].ToString();


                string m_ns = dt.Rows[i]["shortname"].ToString();
                string m_name = dt.Rows[i]["Name"].ToString().Replace("'", "''");


                string super_dv_str = "Null";
                int super_dv_str_int = 0;
                try
                {
                    // The SuperID parse works like Tracking: a valid integer is written as is, and
                    // anything else becomes unquoted Null.
                    super_dv_str_int = Convert.ToInt32(dt.Rows[i]["SuperID"].ToString());
                    super_dv_str = super_dv_str_int.ToString();
                }
                catch
                {
                    super_dv_str = "Null";
                }


                string spnsr = dt.Rows[i]["SuperName"].ToString().Replace("'", "''");
                string custn = dt.Rows[i]["CustmNum"].ToString();

                // The Publication column always gets the constant "Envelope".
                string ptype = "Envelope";

                string dte_c = dt.Rows[i]["datecreated"].ToString();
                string dte_m = dt.Rows[i]["datemodified"].ToString();



                decimal cms_int = 0;
                try
                {
                    cms_int = Convert.ToDecimal(dt.Rows[i]["commission"].ToString());
                }
                catch
                {
                    cms_int = 0;
                }
                string cms = cms_int.ToString();



                string nts = dt.Rows[i]["notes"].ToString().Replace("'", "''");
                string paytxt = dt.Rows[i]["paytext"].ToString().Replace("'", "''");
                string franchise_rate_str = dt.Rows[i]["franchise_rate"].ToString();

                // A blank or whitespace-only franchise rate becomes SQL null; any other text is
                // written unquoted as read.
                if(franchise_rate_str.Trim() == string.Empty)
                {
                    franchise_rate_str = "null";
                }


                string campaign_str = dt.Rows[i]["campaign"].ToString();

                string cover_type_str = dt.Rows[i]["CoverType"].ToString();
                string design_type_str = dt.Rows[i]["designOpt"].ToString();


                decimal artwork_rate_dec = 0;
                try
                {
                    artwork_rate_dec = Convert.ToDecimal(dt.Rows[i]["artworkRate"].ToString());
                }
                catch
                {
                    artwork_rate_dec = 0;
                }
                string artwork_rate_str = artwork_rate_dec.ToString();
                // Values map to the column list by position. Source REP goes to Fullname,
                // shortname goes to REP, Name goes to page and CustmNum goes to CustomNum.
                // DockStatus and Banner get empty strings.
                string qry = "insert into InsertRepDataTable (PaymentMethod,ChangeOrder, Lead, Categ, Cnld, tracking, " +
                    "contract_number, statusname, Fullname, companyname, code, tax,rate, zoneqty, subtotal, total, " +
                    "hst, Report, MailingYear, MailingMonth, REP, SuperID, SuperName, CustomNum, Publication, dateCreated, " +
                    "page, commission, notes, paytext, DockStatus, DateModified,Banner, franchise_rate, campaign, coverType, designOpt, artworkRate) values(" + 
                    
                    "'" + pay_method_str.Replace("'", "''") + "', "  + "'" + change_order_str.Replace("'", "''") + "', '" + lead_str.Replace("'", "''") +
                    "','" + categ_str + "','" + cnld_str.Replace("'", "''") + "'," + tracking_str +
                    ",'" + num.Replace("'", "''") + "','" + st.Replace("'", "''") + "','" + rep.Replace("'", "''") + "','" + comp + "','" + code.Replace("'", "''") + "'," + 
                    tax + "," + rate + "," + zone + "," + sub_total + "," + total + "," + hst + ",'" + 
                    Banner_str + "'," + m_year + ",'" + m_month.Replace("'", "''") + "','" + m_ns.Replace("'", "''") + "'," + super_dv_str + ",'" +
                    spnsr + "','" + custn.Replace("'", "''") + "','" + ptype + "','" + dte_c.Replace("'", "''") + "','" + m_name + "' " +
                    "," + cms.ToString() + ", '" + nts + "', '" + paytxt + "', '', '" + dte_m.Replace("'", "''") + "'," + "''," + franchise_rate_str  + ", '" + campaign_str.Replace("'", "''") + "','" + cover_type_str.Replace("'", "''") + "','" + design_type_str.Replace("'", "''") + "'," + artwork_rate_str + ")";

                // The same SqlCommand is reused, and only its text changes for each row.
                cmd.CommandText = qry;
                cmd.ExecuteNonQuery();
            }
            
            conn.Close();
        }


        /// <summary>
        /// Solo variant of JointTableUnf with the same per-row conversion and positional INSERT. It
        /// leaves out campaign, coverType, designOpt and artworkRate, and adds SoloReqDate,
        /// TransmittedDate and OrderedQTY.
        /// </summary>
        private void JointTableSoloUnf(DataTable dt)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string pay_method_str = dt.Rows[i]["paymentmethod"].ToString();
                string change_order_str = dt.Rows[i]["ChangeOrder"].ToString();
                string Banner_str = "Covers Report";
                string lead_str = dt.Rows[i]["Lead"].ToString();
                string categ_str = dt.Rows[i]["Categ"].ToString();
                if (categ_str.Contains("'"))
                {
                    categ_str = categ_str.Replace("'", "''");
                }
                string cnld_str = dt.Rows[i]["cnld"].ToString();
                string tracking_str = "Null";

                int tracking_int = 0;
                try
                {
                    tracking_int = Convert.ToInt32(dt.Rows[i]["Tracking"].ToString());
                    tracking_str = tracking_int.ToString();
                }
                catch
                {
                    tracking_str = "Null";
                }
                string num = dt.Rows[i]["contract_number"].ToString();

                string st = dt.Rows[i]["statusName"].ToString();



                string rep = dt.Rows[i]["REP"].ToString();


                string comp = dt.Rows[i]["companyname"].ToString();
                if (comp.Contains("'"))
                {
                    comp = comp.Replace("'", "''");
                }

                string code = dt.Rows[i]["code"].ToString();

                decimal tax_dec = 0;
                try
                {
                    tax_dec = Convert.ToDecimal(dt.Rows[i]["tax"].ToString());
                }
                catch
                {
                    tax_dec = 0;
                }
                string tax = tax_dec.ToString();

                decimal rate_dec = 0;
                try
                {
                    rate_dec = Convert.ToDecimal(dt.Rows[i]["rate"].ToString());
                }
                catch
                {
                    rate_dec = 0;
                }
                string rate = rate_dec.ToString();



                int qty_int = 0;
                try
                {
                    qty_int = Convert.ToInt32(dt.Rows[i]["QTY"].ToString());

                }
                catch
                {
                    qty_int = 0;
                }
                string zone = qty_int.ToString();



                decimal sub_total_dec = 0;
                try
                {
                    sub_total_dec = Convert.ToDecimal(dt.Rows[i]["SubT"].ToString());
                }
                catch
                {
                    sub_total_dec = 0;
                }
                string sub_total = sub_total_dec.ToString();



                decimal total_int = 0;
                try
                {
                    total_int = Convert.ToDecimal(dt.Rows[i]["Total"].ToString());
                }
                catch
                {
                    total_int = 0;
                }
                string total = total_int.ToString();




                decimal hst_int = 0;
                try
                {
                    hst_int = Convert.ToDecimal(dt.Rows[i]["HST"].ToString());
                }
                catch
                {
                    hst_int = 0;
                }
                string hst = hst_int.ToString();


                string m_year = dt.Rows[i]["MailingYear"].ToString();
                string m_month = dt.Rows[i]["MailingMonth"].ToString();


                string m_ns = dt.Rows[i]["shortname"].ToString();
                string m_name = dt.Rows[i]["Name"].ToString().Replace("'", "''");


                string super_dv_str = "Null";
                int super_dv_str_int = 0;
                try
                {
                    super_dv_str_int = Convert.ToInt32(dt.Rows[i]["SuperID"].ToString());
                    super_dv_str = super_dv_str_int.ToString();
                }
                catch
                {
                    super_dv_str = "Null";
                }


                string spnsr = dt.Rows[i]["SuperName"].ToString().Replace("'", "''");
                string custn = dt.Rows[i]["CustmNum"].ToString();

                string ptype = "Envelope";

                string dte_c = dt.Rows[i]["datecreated"].ToString();
                string dte_m = dt.Rows[i]["datemodified"].ToString();



                decimal cms_int = 0;
                try
                {
                    cms_int = Convert.ToDecimal(dt.Rows[i]["commission"].ToString());
                }
                catch
                {
                    cms_int = 0;
                }
                string cms = cms_int.ToString();



                string nts = dt.Rows[i]["notes"].ToString().Replace("'", "''");
                string paytxt = dt.Rows[i]["paytext"].ToString().Replace("'", "''");
                string franchise_rate_str = dt.Rows[i]["franchise_rate"].ToString();
                if (franchise_rate_str.Trim() == string.Empty)
                {
                    franchise_rate_str = "null";
                }


                // If reading the column throws, for example because the DataTable lacks it, the
                // fallback text Null is used. The INSERT puts it inside quotes, so it is stored as
                // the characters Null and not as SQL NULL.
                string SoloReqDate_str = "";
                try
                {
                    SoloReqDate_str = dt.Rows[i]["SoloReqDate"].ToString();
                }
                catch
                {
                    SoloReqDate_str = "Null";
                }



                string TransmittedDate_str = "";
                try
                {
                    TransmittedDate_str = dt.Rows[i]["TransmittedDate"].ToString();
                }
                catch
                {
                    TransmittedDate_str = "Null";
                }


                // OrderedQTY falls back to 0 when it is not a whole number and is written unquoted
                // as the last value.
                int qty_ordered_int = 0;
                try
                {
                    qty_ordered_int = Convert.ToInt32(dt.Rows[i]["OrderedQTY"].ToString());
                }
                catch
                {
                    qty_ordered_int = 0;
                }


                string qry = "insert into InsertRepDataTable (PaymentMethod,ChangeOrder, Lead, Categ, Cnld, tracking, " +
                    "contract_number, statusname, Fullname, companyname, code, tax,rate, zoneqty, subtotal, total, " +
                    "hst, Report, MailingYear, MailingMonth, REP, SuperID, SuperName, CustomNum, Publication, dateCreated, " +
                    "page, commission, notes, paytext, DockStatus, DateModified,Banner, franchise_rate, SoloReqDate, TransmittedDate, OrderedQTY) values(" +

                    "'" + pay_method_str.Replace("'", "''") + "', " + "'" + change_order_str.Replace("'", "''") + "', '" + lead_str.Replace("'", "''") +
                    "','" + categ_str + "','" + cnld_str.Replace("'", "''") + "'," + tracking_str +
                    ",'" + num.Replace("'", "''") + "','" + st.Replace("'", "''") + "','" + rep.Replace("'", "''") + "','" + comp + "','" + code.Replace("'", "''") + "'," +
                    tax + "," + rate + "," + zone + "," + sub_total + "," + total + "," + hst + ",'" +
                    Banner_str + "'," + m_year + ",'" + m_month.Replace("'", "''") + "','" + m_ns.Replace("'", "''") + "'," + super_dv_str + ",'" +
                    spnsr + "','" + custn.Replace("'", "''") + "','" + ptype + "','" + dte_c.Replace("'", "''") + "','" + m_name + "' " +
                    "," + cms.ToString() + ", '" + nts + "', '" + paytxt + "', '', '" + dte_m.Replace("'", "''") + "'," + "''," + franchise_rate_str + ",'" + SoloReqDate_str.Replace("'", "''") + "', '" + TransmittedDate_str.Replace("'", "''") + "', " +
                    qty_ordered_int.ToString() + ")";

                cmd.CommandText = qry;
                cmd.ExecuteNonQuery();
            }

            conn.Close();
        }



        /// <summary>
        /// Returns every InsertRepDataTable row ordered by companyname. SqlDataAdapter.Fill opens
        /// the closed connection itself and closes it again afterwards.
        /// </summary>
        private DataTable GetFinalUnfData()
        {
            string qry = "select * from InsertRepDataTable order by companyname";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            cmd.Connection = conn;

            cmd.CommandText = qry;
            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Rebuilds the sales-by-rep-per-mailing work tables. Orders are fetched and then staged in
        /// bulk after the old bulk data is cleared. The three work tables are dropped because
        /// SELECT INTO cannot create a table that already exists. UnstuffDetails, limited to the
        /// year, is rebuilt, then CoversPartTable is built from it. Nothing is returned, so callers
        /// read the tables afterwards.
        /// </summary>
        private void GetCoversSalesByRepMailings(int year, string reps, string camps, string st_date, string end_date, bool all_date, bool incl_em, string mailings, string sl_payment)
        {
            DataTable dt = MakeCoversOrdersDataForSalesByRepMailingsNew(year, st_date, end_date, all_date, mailings);

            DeleteUnstuffCoversDataBulk();
            MakeUnStuffCoversOrderNewBulk(dt);

            DropTempTable("UnstuffDetails");
            DropTempTable("CoversPartTable");
            DropTempTable("CoversPartTable1");

            MakeUnstuffDetails2(reps, camps, incl_em, sl_payment, year);
            MakeCoversPartTable();
        }


        /// <summary>
        /// Creates UnstuffDetails with SELECT INTO from UnstuffCoversOrderBulk for one mailing
        /// year. The payment filter always applies. The rep and campaign filters apply only when
        /// their lists are not blank. Each filter is text spliced into a placeholder, and the list
        /// helpers receive cmd along with a name prefix.
        /// </summary>
        private void MakeUnstuffDetails2(string reps, string camps, bool incl_em, string sl_payment, int year)
        {
            SqlCommand cmd = new SqlCommand();
            string pymnt_str = " and eco.paymentdetail IN(" + AddInListParameters(cmd, "@pay", sl_payment) + ") ";

            string rep_param_str = "";
            if (reps.Trim() == string.Empty)
            {
                rep_param_str = "";
            }
            else
            {
                rep_param_str = " and u.id in (" + AddInListParameters(cmd, "@rep", reps) + ") ";
            }




            string camps_param_str = "";
            if (camps.Trim() == string.Empty)
            {
                camps_param_str = "";
            }
            else
            {
                camps_param_str = " and ea.campaign in (" + AddListParameters(cmd, "@camp", camps) + ") ";
            }



            string qry_str = "";
            if (!incl_em)
            {
                // SubT depends on uf.flag. Flag 2 uses regular plus apartment circulation, 0 uses
                // apartment only and 1 uses regular only, each times rate; any other flag gives
                // NULL. For example, with circ 100, circAPT 50 and rate 0.2, flag 2 gives 30, flag
                // 0 gives 10 and flag 1 gives 20.
                qry_str = "select em.code, u.id, u.shortname, u.fname + ' ' + u.lname as DDD,  'Z' + ea.campaign as Name, sum(ea.circulation) as circ, sum(ea.circulationAPT) as circAPT, uf.order_num, uf.mailing_id, uf.cover_id, uf.zones, uf.rate, uf.tax, uf.header, uf.Flag ,\r\n" +
    "case when uf.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * uf.rate when uf.flag = 0 then sum(isnull(ea.circulationapt,0)) * uf.rate when uf.flag = 1 then sum(isnull(ea.circulation,0)) * uf.rate end  as SubT\r\n" +
    "into UnstuffDetails from UnstuffCoversOrderBulk uf\r\n\r\n" +
    "left join envelope_mailing em on em.id = uf.mailing_id\r\n" +
    "left join envelope_area ea on ea.zone = uf.zones and ea.Year = em.mailingyear\r\n" +
    "left join envelope_cover_order_area ecoa on ecoa.zoneid = ea.id\r\n" +
    "left join envelope_cover_order eco on eco.order_num = uf.order_num and uf.mailing_id = eco.mailing_id and uf.cover_id = eco.cover_id\r\n"

   + "left join salesheader sh on sh.id = uf.header\r\n"
   + "left join users u on u.id = sh.assignedto\r\n"

   + "where ea.Year = @yearparam and em.mailingyear = @yearparam and ea.id = ecoa.ZoneID and ecoa.OrderID = eco.ID   --and ea.active = 'Y' \r\n" +

   "--ea.Year = em.mailingyear\r\n" +

   "@repsparams @campsparams @paymentparamstr\r\n" +
   "group by em.code, u.id, u.shortname, u.fname, u.lname, ea.campaign, uf.order_num, uf.mailing_id, uf.cover_id, uf.zones, uf.rate, uf.tax, uf.header, uf.Flag\r\n" +
   "order by shortname, uf.zones";
            }
            else
            {
                // When incl_em is set, Name also carries the mailing code. For example campaign A
                // with code X1 gives "ZA(X1)" instead of "ZA", so the same campaign in different
                // mailings groups apart later.
                qry_str = "select em.code, u.id, u.shortname, u.fname + ' ' + u.lname as DDD,  'Z' + ea.campaign + '(' + em.code + ')' as Name, sum(ea.circulation) as circ, sum(ea.circulationAPT) as circAPT, uf.order_num, uf.mailing_id, uf.cover_id, uf.zones, uf.rate, uf.tax, uf.header, uf.Flag ,\r\n" +
    "case when uf.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * uf.rate when uf.flag = 0 then sum(isnull(ea.circulationapt,0)) * uf.rate when uf.flag = 1 then sum(isnull(ea.circulation,0)) * uf.rate end  as SubT\r\n" +
    "into UnstuffDetails from UnstuffCoversOrderBulk uf\r\n\r\n" +
    "left join envelope_mailing em on em.id = uf.mailing_id\r\n" +
    "left join envelope_area ea on ea.zone = uf.zones and ea.Year = em.mailingyear\r\n" +
    "left join envelope_cover_order_area ecoa on ecoa.zoneid = ea.id\r\n" +
    "left join envelope_cover_order eco on eco.order_num = uf.order_num and uf.mailing_id = eco.mailing_id and uf.cover_id = eco.cover_id\r\n"

   + "left join salesheader sh on sh.id = uf.header\r\n"
   + "left join users u on u.id = sh.assignedto\r\n"

   + "where ea.Year = @yearparam and em.mailingyear = @yearparam  and ea.id = ecoa.ZoneID and ecoa.OrderID = eco.ID --and ea.active = 'Y' \r\n" +

   "--ea.Year = em.mailingyear\r\n" +

   "@repsparams @campsparams @paymentparamstr\r\n" +
   "group by em.code, u.id, u.shortname, u.fname, u.lname, ea.campaign, uf.order_num, uf.mailing_id, uf.cover_id, uf.zones, uf.rate, uf.tax, uf.header, uf.Flag\r\n" +
   "order by shortname, uf.zones";
            }
            // Each Replace swaps every copy of a placeholder. The "--" SQL comments end at their
            // \r\n, so the placeholder line that follows them is still live SQL. An empty filter
            // leaves only spaces on that line.
            qry_str = qry_str.Replace("@repsparams", rep_param_str);
            qry_str = qry_str.Replace("@campsparams", camps_param_str);
            qry_str = qry_str.Replace("@paymentparamstr", pymnt_str);
            // The year is put into the SQL text as a number and appears twice in the WHERE clause.
            qry_str = qry_str.Replace("@yearparam", year.ToString());



            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // A CommandTimeout of 0 removes the time limit for this statement.
            cmd.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            cmd.Connection = conn;

            cmd.CommandText = qry_str;
            // Fill is used here to run the SELECT INTO. The statement returns no rows, so dt stays
            // empty and the result lives in UnstuffDetails.
            da.Fill(dt);
        }



        /// <summary>
        /// Fetches cover orders joined to their mailing and leaves out orders with status C, L, A,
        /// Q, R, S or D. With all_date set, orders are chosen by mailing year. Otherwise year is
        /// ignored and creation dates are compared as style 111 text (yyyy/mm/dd) between st_date
        /// and end_date inclusive, so the bounds must be in that form. A blank mailings list drops
        /// the mailing filter.
        /// </summary>
        private DataTable MakeCoversOrdersDataForSalesByRepMailings(int year, string st_date, string end_date, bool all_date, string mailings)
        {
            SqlCommand cmd = new SqlCommand();
            string qry = "";
            string mailings_param_str = "";
            if(mailings.Trim() == string.Empty)
            {
                mailings_param_str = "";
            }
            else
            {
                mailings_param_str = " and eco.mailing_id in (" + AddInListParameters(cmd, "@mailing", mailings) + ") ";
            }
            if (all_date)
            {
                qry = "select * from envelope_cover_order eco\r\n" +
                    "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                    "where em.mailingyear = " + year.ToString() + " and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'A' and eco.status <> 'Q' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'  @mailingsparam_str";
            }
            else
            {
                qry = "select * from envelope_cover_order eco\r\n" +
                    "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                    "where CONVERT(varchar(10), eco.datecreated, 111) between '" + st_date.Replace("'", "''") + "' and '" + end_date.Replace("'", "''") + "' and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' @mailingsparam_str";
            }

            qry = qry.Replace("@mailingsparam_str", mailings_param_str);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            cmd.Connection = conn;

            cmd.CommandText = qry;
            da.Fill(dt);

            return dt;
        }



        /// <summary>
        /// Same pipeline as GetCoversSalesByRepMailings, but it uses MakeUnstuffDetails, which has
        /// no year filter and no mailing code in Name. It always returns null, and callers read the
        /// rebuilt tables instead.
        /// </summary>
        private DataTable GetCoversSalesByRepPubl(int year, string reps, string camps, string st_date, string end_date, bool all_date, string sl_payment)
        {
            DataTable dt = MakeCoversOrdersDataForSalesByRepPublNew(year, st_date, end_date, all_date);

            DeleteUnstuffCoversDataBulk();
            MakeUnStuffCoversOrderNewBulk(dt);

            DropTempTable("UnstuffDetails");
            DropTempTable("CoversPartTable");
            DropTempTable("CoversPartTable1");

            MakeUnstuffDetails(reps, camps, sl_payment);
            MakeCoversPartTable();

            return null;
        }


        /// <summary>
        /// Creates CoversPartTable by summing SubT for each rep shortname, rep full name and
        /// publication Name, with Flag 'E' on every row. UnstuffDetails must already exist and
        /// CoversPartTable must not.
        /// </summary>
        private void MakeCoversPartTable()
        {   
            string qry = "select 'E' as Flag, shortname, ddd as UName, Name as Publ, sum(SubT) as SubT  \r\n                 into CoversPartTable from Unstuffdetails uf\r\n                 group by shortname, ddd , Name";


            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            cmd.Connection = conn;

            cmd.CommandText = qry;
            da.Fill(dt);
        }


        /// <summary>
        /// Works like MakeUnstuffDetails2, except the area year is tied to the mailing's year
        /// instead of a fixed year. It also omits em.code from the columns and grouping, so Name is
        /// always "Z" plus the campaign.
        /// </summary>
        private void MakeUnstuffDetails(string reps, string camps, string sl_payment)
        {
            SqlCommand cmd = new SqlCommand();
            string pymnt_str = " and eco.paymentdetail IN(" + AddInListParameters(cmd, "@pay", sl_payment) + ") ";

            string rep_param_str = "";
            if (reps.Trim() == string.Empty)
            {
                rep_param_str = "";
            }
            else
            {
                rep_param_str = " and u.id in (" + AddInListParameters(cmd, "@rep", reps) + ") ";
            }




            string camps_param_str = "";
            if (camps.Trim() == string.Empty)
            {
                camps_param_str = "";
            }
            else
            {
                camps_param_str = " and ea.campaign in (" + AddListParameters(cmd, "@camp", camps) + ") ";
            }



            string qry_str = "select u.id, u.shortname, u.fname + ' ' + u.lname as DDD,  'Z' + ea.campaign as Name, sum(ea.circulation) as circ, sum(ea.circulationAPT) as circAPT, uf.order_num, uf.mailing_id, uf.cover_id, uf.zones, uf.rate, uf.tax, uf.header, uf.Flag ,\r\n" +
    "case when uf.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * uf.rate when uf.flag = 0 then sum(isnull(ea.circulationapt,0)) * uf.rate when uf.flag = 1 then sum(isnull(ea.circulation,0)) * uf.rate end  as SubT\r\n" +
    "into UnstuffDetails from UnstuffCoversOrderBulk uf\r\n\r\n" +
    "left join envelope_mailing em on em.id = uf.mailing_id\r\n" +
    "left join envelope_area ea on ea.zone = uf.zones and ea.Year = em.mailingyear\r\n" +
    "left join envelope_cover_order_area ecoa on ecoa.zoneid = ea.id\r\n" +
    "left join envelope_cover_order eco on eco.order_num = uf.order_num and uf.mailing_id = eco.mailing_id and uf.cover_id = eco.cover_id\r\n"

   + "left join salesheader sh on sh.id = uf.header\r\n"
   + "left join users u on u.id = sh.assignedto\r\n"

   + "where ea.Year = em.mailingyear and ea.id = ecoa.ZoneID and ecoa.OrderID = eco.ID  --and ea.active = 'Y' \r\n"
   + "@repsparams @campsparams @paymentparamstr\r\n" +
   "group by u.id, u.shortname, u.fname, u.lname, ea.campaign, uf.order_num, uf.mailing_id, uf.cover_id, uf.zones, uf.rate, uf.tax, uf.header, uf.Flag\r\n" +
   "order by shortname, uf.zones";
            qry_str = qry_str.Replace("@repsparams", rep_param_str);
            qry_str = qry_str.Replace("@campsparams", camps_param_str);
            qry_str = qry_str.Replace("@paymentparamstr", pymnt_str);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            cmd.Connection = conn;

            cmd.CommandText = qry_str;
            da.Fill(dt);
        }




        /// <summary>
        /// Same order query as MakeCoversOrdersDataForSalesByRepMailings, with the same status
        /// exclusions and date rule, but with no mailing filter.
        /// </summary>
        private DataTable MakeCoversOrdersDataForSalesByRepPubl(int year, string st_date, string end_date, bool all_date)
        {
            string qry = "";

            if (all_date)
            {
                qry = "select * from envelope_cover_order eco\r\n" +
                    "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                    "where em.mailingyear = " + year.ToString() + " and eco.status <> 'C' and eco.status <> 'L' and  eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";
            }
            else
            {
                qry = "select * from envelope_cover_order eco\r\n" +
                    "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                    "where CONVERT(varchar(10), eco.datecreated, 111) between '" + st_date.Replace("'", "''") + "' and '" + end_date.Replace("'", "''") + "' and eco.status <> 'C' and eco.status <> 'L' and  eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";
            }

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            cmd.Connection = conn;

            cmd.CommandText = qry;
            da.Fill(dt);

            return dt;
        }



        /// <summary>
        /// Adds a stage history row stamped with the server's GETDATE(). Readers treat the row with
        /// the highest id for an opportunity as its current stage.
        /// </summary>
        public void addOpportunityStage(int loggedBy, int opportunity_id, int opportunitystage_id)
        {
            string qry = "insert into salesheader_opportunity_stage(opportunity_id, opportunitystage_id, loggedBy, date_created) \r\n                values(" + opportunity_id.ToString() + "," + opportunitystage_id.ToString() + "," + loggedBy.ToString() + ",GETDATE())";

            executeSql(qry);
        }


        /// <summary>
        /// Creates an opportunity on the contact's recent active sales header and returns 0 without
        /// inserting when GetRecentActiveSalesHeaderByLead gives 0 or less. Optional fields join
        /// the column list and the value list only when present. Both lists are built in the same
        /// order and must stay matched. Otherwise the result is what executeScalar returns for the
        /// INSERT.
        /// </summary>
        public int createOpportunity(int contact_id, OpportunityViewModel data)
        {
            int id_salesheader = GetRecentActiveSalesHeaderByLead(contact_id);
            if(id_salesheader <= 0)
            {
                return 0;
            }
            string qry = "insert into salesheader_opportunity(salesheader_id,";
            if(data.LeadSourceID.HasValue)
            {
                qry = qry + "leadsource_id,";
            }
            if (data.LeadSourceDetailID.HasValue)
            {
                qry = qry + "leadsourcedetails_id,";
            }
            if (data.Name != null)
            {
                qry = qry + "name,";
            }
            if(data.Value.HasValue)
            {
                qry = qry + "value,";
            }
            if(data.CloseDate.HasValue)
            {
                qry = qry + "close_date,";
            }
            // New opportunities always start with active 1 and closed 0, and date_created is set
            // by the server.
            qry = qry + "date_created,active,closed)";

            qry = qry + "values(" + id_salesheader.ToString() + ",";
            if (data.LeadSourceID.HasValue)
            {
                qry = qry + data.LeadSourceID.ToString() + ",";
            }
            if (data.LeadSourceDetailID.HasValue)
            {
                qry = qry + data.LeadSourceDetailID.ToString() + ",";
            }
            if (data.Name != null)
            {
                qry = qry + "'" + data.Name.Replace("'", "''") + "',";
            }
            if (data.Value.HasValue)
            {
                qry = qry + data.Value.ToString() + ",";
            }
            if (data.CloseDate.HasValue)
            {
                // CloseDate is written as DateTime's current-culture ToString text inside quotes,
                // so SQL Server must be able to parse that format.
                qry = qry + "'" + data.CloseDate.ToString() + "',";
            }
            qry = qry + "GETDATE(),1,0)";

            return executeScalar(qry);
        }


        /// <summary>
        /// Updates only the fields that are present. Each SET item ends with a comma, and the final
        /// Trim and TrimEnd remove the trailing one; for example Name and Active alone give "name =
        /// 'x',active=1 where id = 5". A null or empty ContractNum is skipped, so this method
        /// cannot clear contract_num.
        /// </summary>
        public void updateOpportunity(OpportunityViewModel data)
        {
            string qry = "update salesheader_opportunity set ";
            if (data.LeadSourceID.HasValue)
            {
                qry = qry + "leadsource_id = " + data.LeadSourceID.ToString() + ",";
            }
            if (data.LeadSourceDetailID.HasValue)
            {
                qry = qry + "leadsourcedetails_id = " + data.LeadSourceDetailID.ToString() + ",";
            }
            if (data.Name != null)
            {
                qry = qry + "name = '" + data.Name.Replace("'", "''") + "',";
            }
            if (data.Value.HasValue)
            {
                qry = qry + "value = " + data.Value.ToString() + ",";
            }
            if (data.Active.HasValue)
            {
                // Nullable booleans are written as 1 or 0 for the bit columns.
                qry = qry + "active=" + (data.Active.Value ? 1 : 0).ToString() + ",";
            }
            if (data.Closed.HasValue)
            {
                qry = qry + "closed=" + (data.Closed.Value ? 1 : 0).ToString() + ",";
            }
            if (data.CloseDate.HasValue)
            {
                qry = qry + "close_date='" + data.CloseDate.ToString() + "',";
            }
            if (data.Won.HasValue)
            {
                qry = qry + "won=" + (data.Won.Value ? 1 : 0).ToString() + ",";
            }
            if (data.ContractNum != null && data.ContractNum != "")
            {
                qry = qry + "contract_num='" + data.ContractNum.Replace("'", "''") + "',";
            }
            qry = qry.Trim().TrimEnd(',');
            qry = qry + " where id = " + data.ID.ToString();

            executeSql(qry);
        }


        /// <summary>
        /// Finds the opportunity with this contract number and takes the first row returned. A null
        /// contract number is searched as an empty string. recent_stage_id is the stage of that
        /// opportunity's newest history row, or NULL when it has none. The method returns null when
        /// nothing matches.
        /// </summary>
        public OpportunityViewModel getOpportunitybyContractNum(string ContractNum)
        {
            string qry = "select so.*,(select top 1 opportunitystage_id from salesheader_opportunity_stage where opportunity_id = so.id order by id desc) as recent_stage_id from salesheader_opportunity so where contract_num = '" + (ContractNum ?? "").Replace("'", "''") + "'";
            DataRowCollection rows = querySql(qry);
            OpportunityViewModel data = null;
            if (rows != null && rows.Count > 0)
            {
                data = formOpportunityViewModel(rows[0]);
            }

            return data;
        }
        /// <summary>
        /// Loads one opportunity by id with its latest stage id, or returns null if the id is not
        /// found.
        /// </summary>
        public OpportunityViewModel getOpportunity(int opportunity_id)
        {
            string qry = "select so.*,(select top 1 opportunitystage_id from salesheader_opportunity_stage where opportunity_id = " + opportunity_id.ToString() + " order by id desc) as recent_stage_id from salesheader_opportunity so where id = " + opportunity_id.ToString();

            DataRowCollection rows = querySql(qry);
            OpportunityViewModel data = null;
            if (rows != null && rows.Count > 0)
            {
                data = formOpportunityViewModel(rows[0]);
            }

            return data;
        }

        /// <summary>
        /// Marks the opportunity inactive and closed with the server date. SQL Server turns the
        /// strings 'False' and 'True' into bit values. Won is left as it was.
        /// </summary>
        public void CloseOpportunity(int opportunity_id)
        {
            string qry = "update salesheader_opportunity set active='False',closed='True',close_date=GETDATE() where id=" + opportunity_id.ToString();
            executeSql(qry);
        }
        /// <summary>
        /// Returns the stage row for id, or null when there is none. formOpportunityStagesViewModel
        /// fills only Closed and Won.
        /// </summary>
        public OpportunityStagesViewModel getOpportunityStage(int id)
        {
            OpportunityStagesViewModel data = null;
            string qry = "select * from opportunity_stages where id = " + id.ToString();
            DataRowCollection rows = querySql(qry);
            if(rows != null && rows.Count > 0)
            {
                DataRow row = rows[0];
                data = formOpportunityStagesViewModel(row);
            }
            return data;
        }

        /// <summary>
        /// Returns every stage row in the order the server returns them; the list is empty, not
        /// null, when there are none.
        /// </summary>
        public List<OpportunityStagesViewModel> getOpportunityStages()
        {
            List<OpportunityStagesViewModel> data = new List<OpportunityStagesViewModel>();
            string qry = "select * from opportunity_stages";
            DataRowCollection rows = querySql(qry);
            if(rows != null && rows.Count > 0)
            {
                for(int i=0;i<rows.Count;i++)
                {
                    DataRow row = rows[i];
                    OpportunityStagesViewModel o_stage = formOpportunityStagesViewModel(row);
                    data.Add(o_stage);
                }
            }

            return data;
        }
        /// <summary>
        /// Returns the active opportunity with the highest id among all sales headers of the
        /// contact, or null if there is none.
        /// </summary>
        public OpportunityViewModel getRecentOpportunity(int ContactID)
        {
            string qry = "select top 1 so.*,(select top 1 opportunitystage_id from salesheader_opportunity_stage where opportunity_id = so.id order by id desc) as recent_stage_id from salesheader_opportunity so, salesheader sh where sh.lead_id = " + ContactID.ToString() + " and so.active = 1 and sh.id=so.salesheader_id order by so.id desc";
            DataRowCollection rows = querySql(qry);
            OpportunityViewModel data = null;
            if (rows != null && rows.Count > 0)
            {
                data = formOpportunityViewModel(rows[0]);
            }
            return data;
        }

        /// <summary>
        /// Returns all of the contact's opportunities, active or not, in no set order; the list is
        /// empty when there are none.
        /// </summary>
        public List<OpportunityViewModel> getOpportunities(int ContactID)
        {
            string qry = "select so.*,(select top 1 opportunitystage_id from salesheader_opportunity_stage where opportunity_id = so.id order by id desc) as recent_stage_id from salesheader_opportunity so, salesheader sh where sh.lead_id = " + ContactID.ToString() + " and sh.id=so.salesheader_id";
            DataRowCollection rows = querySql(qry);
            List<OpportunityViewModel> data = new List<OpportunityViewModel>();
            if(rows != null && rows.Count > 0)
            {
                for(int i=0;i<rows.Count;i++)
                {
                    DataRow row = rows[i];
                    OpportunityViewModel oData = formOpportunityViewModel(row);
                    data.Add(oData);
                }
            }
            return data;
        }

        /// <summary>
        /// Resolves the contact through the opportunity's sales header. It returns 0 when there is
        /// no row, and also when lead_id is null or not an integer, because TryParse then leaves 0.
        /// </summary>
        public int getContactIDforOpportunity(int opportunity_id)
        {
            int contact_id = 0;

            string qry = "select sh.lead_id from salesheader sh, salesheader_opportunity so where so.salesheader_id = sh.id and so.id = " + opportunity_id.ToString();
            DataRowCollection rows = querySql(qry);
            if(rows != null && rows.Count > 0)
            {
                int.TryParse(rows[0]["lead_id"].ToString(), out contact_id);
            }

            return contact_id;
        }

        /// <summary>
        /// Maps a row to the view model and turns each DBNull into null. The row must include
        /// recent_stage_id, so only rows from the queries above that add that alias fit. StageID
        /// becomes 0 when no stage exists. A DBNull id throws when Convert.ToInt32 runs.
        /// </summary>
        private OpportunityViewModel formOpportunityViewModel(DataRow row)
        {
            OpportunityViewModel data = new OpportunityViewModel();
            data.ID = Convert.ToInt32(row["id"]);
            data.StageID = row["recent_stage_id"] == DBNull.Value ? 0 : Convert.ToInt32(row["recent_stage_id"]);
            data.LeadSourceID = row["leadsource_id"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["leadsource_id"]);
            data.LeadSourceDetailID = row["leadsourcedetails_id"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["leadsourcedetails_id"]);
            data.Name = row["name"] == DBNull.Value ? null : row["name"].ToString();
            data.Value = row["value"] == DBNull.Value ? (decimal?)null : Convert.ToDecimal(row["value"]);
            data.CloseDate = row["close_date"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["close_date"]);
            data.Active = row["active"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["active"]);
            data.Closed = row["closed"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["closed"]);
            data.Won = row["won"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["won"]);
            data.ContractNum = row["contract_num"] == DBNull.Value ? null : row["contract_num"].ToString();
            return data;
        }

        /// <summary>
        /// Only Closed and Won are copied; a DBNull in either becomes null.
        /// </summary>
        private OpportunityStagesViewModel formOpportunityStagesViewModel(DataRow row)
        {
            OpportunityStagesViewModel data = new OpportunityStagesViewModel();
            data.Closed = row["closed"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["closed"]);
            data.Won = row["won"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["won"]);
            return data;
        }
    }
}
