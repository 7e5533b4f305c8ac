/*
 * Reads and writes CRM sales data in SQL Server through ADO.NET. It covers report queries for
 * digital orders, envelope and magazine holds, new clients, RS product metadata and coordinator
 * lists, plus updates to announcements, contact details and digital orders. Each method makes its
 * own SqlConnection from the class's m_conn_str and builds SQL text by concatenation or by
 * placeholder Replace, then lets a SqlDataAdapter open and close the connection around Fill or
 * Update. Writes share one pattern: load the target rows into a DataSet, attach a
 * SqlCommandBuilder, change or add rows, then call Update. Apart from that connection string, no
 * state carries over between calls.
 */
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.InteropServices;
using VELNOZO.CRM.Domain;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
            
        /// <summary>
        /// Returns the digital orders whose Month column falls in the given month and year, joined
        /// out to client, category, status, payment, user and product names, sorted by company
        /// name. prod of -1 means every product. An empty or blank filter means no text match. The
        /// type argument is not read here.
        /// </summary>
        public DataTable GetDigitalProd(int type, int year, int month, int prod, string filter)
        {
            string prod_cond_str = "";
             
            // Doubles every single quote so the filter stays inside the quoted LIKE literal below,
            // for example a'b becomes a''b. Because filter is dereferenced here, a null filter
            // throws NullReferenceException.
            filter = filter.Replace("'", "''");

            // -1 is the "all products" value; any other number becomes an equality test on
            // do.product_id.
            if (prod == -1)
                prod_cond_str = "";
            else
                prod_cond_str = " and do.product_id = " + prod.ToString() + " ";

            string filter_cond = "";
            // The trimmed test only decides whether to filter. The untrimmed text, with its
            // spaces, is what goes into both LIKE patterns, which match on company name or product
            // name.
            if (filter.Trim() == string.Empty)
                filter_cond = "";
            else
                filter_cond = " and (cd.companyname like('%" + filter + "%') or dp.product_name like('%" + filter + "%')) ";

                // Orders with status C, L, Q, A, R, S or D are dropped, and orders with a null
                // status are kept. "cd.id is not null" removes orders whose header has no matching
                // contact, even though every join is a left join. HST is subtotal times tax over
                // 100 with nulls as 0, for example 200 and 13 give 26. A null bookingType_id joins
                // to booking type 1. The two @ tokens are plain text placeholders replaced below,
                // not SQL parameters.
                string sql = @"select do.contract_date as ContractDate, do.franchise_rate, do.contract_number, do.tracking_number, do.paymentdetail, ISNull(do.paymentpromotionid,0) as paymentpromotionid, do.paymentmethod, dp.product_name, do.Month as MMM, do.MonthDisp as MDisp, do.product_id, do.status, do.note as Notes, sh.id as HeaderID, do.ID as id, cd.id as ClientID, do.order_num, cd.companyname,cd.division, c.category, cl.statusName, (pt.pt_text + ' ' +  ptd.ptd_text) as PaymentType, pp.Name as PaymentPromotionType, pm.PaymentMethod as PaymentMethodName, 
do.price as Price, do.discount as Discount, do.tax as Tax, do.Fee as Fee, do.subtotal as SubT, ((IsNull(do.subtotal,0) * IsNull(do.tax,0))/100) as HST, do.total as Total,
u.shortname as REP, u1.shortname as Coord, u3.shortname as DigCoord, do.date_created, (u2.fname + ' ' + u2.lname) as EntBy, do.ModificationReason
,bt.Name as BookingType, bt.ID as BookingTypeID
from digital_order do
left join salesheader sh on sh.id = do.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join clientstatus cl on cl.statusId = cd.clientStatus
left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail
left join paymentpromotion pp on pp.pp_id = do.paymentpromotionid
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join PaymentMethod pm on pm.ID = do.paymentmethod
left join users u on u.id = sh.assignedto
left join users u1 on u1.id = sh.coordID
left join users u2 on u2.id = do.entered_by
left join users u3 on u3.id = sh.DigCoordID
left join Digital_Products dp on dp.ID = do.product_id
left join booking_types bt on ISNULL(do.bookingType_id, 1) = bt.Id
where ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) and cd.id is not null and MONTH(do.Month) = " + month.ToString() + " and YEAR(do.Month) = " + year.ToString() + " @prodcondstr @filtercondstr order by cd.companyname"
                .Replace("@prodcondstr", prod_cond_str).Replace("@filtercondstr", filter_cond);


            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            // Fill opens the closed connection, reads every row into dt, and closes it again. The
            // columns take the aliases from the select list.
            da.Fill(dt);

            return dt;

        }



        
        /// <summary>
        /// Writes each announcement with its own select and update round trip, in list order. There
        /// is no shared transaction, so if one item throws, the items already written stay written
        /// and later ones are not attempted.
        /// </summary>
        public void UpdateAnnouncements(List<AnnouncementsDTO> aList)
        {
            foreach (AnnouncementsDTO item in aList)
            {
                UpdateAnnouncement(item);
            }

        }

        /// <summary>
        /// Overwrites five columns of the Announcements row whose id equals item.ID. Other columns
        /// keep their stored values.
        /// </summary>
        void UpdateAnnouncement(AnnouncementsDTO item)
        {
            int id = item.ID;
            // Only one row is expected. If no row matches, the Rows[0] accesses below throw
            // IndexOutOfRangeException before anything is written.
            string strSql = "select * from Announcements where id = " + id.ToString();


            DataTable myOldData = new DataTable();
            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(strSql, conn1));
            DataSet dt_dataset = new DataSet();
            da.Fill(dt_dataset, "Announcements");
            // The builder derives the UPDATE command from this select when Update runs. For that,
            // the select must return a primary key or unique column of Announcements.
            SqlCommandBuilder builder = new SqlCommandBuilder(da);

            dt_dataset.Tables["Announcements"].Rows[0]["message"] = item.message1;
            dt_dataset.Tables["Announcements"].Rows[0]["subject"] = item.subject;
            dt_dataset.Tables["Announcements"].Rows[0]["date_created"] = item.date_created;
            // The DTO property mdi_id is stored in the column named mdi_mask.
            dt_dataset.Tables["Announcements"].Rows[0]["mdi_mask"] = item.mdi_id;
            dt_dataset.Tables["Announcements"].Rows[0]["importance"] = item.importance;

            // Sends only rows whose state is Modified, so the single edited row becomes one UPDATE
            // statement.
            da.Update(dt_dataset, "Announcements");

        }

        /// <summary>
        /// Inserts one digital_order row per entry in l_m. All rows share the order-level fields
        /// from item, and each row gets its own fee, subtotal, total and month from its entry. An
        /// empty l_m inserts nothing. fee_for_first is not read here.
        /// </summary>
        public void SaveDigitalOrder(DigitalOrderDTO item, List<DigitalMonths> l_m, bool fee_for_first)
        {

           // Selecting the whole table loads every existing digital_order row. The adapter gets
           // the column schema from it, and the builder derives an INSERT command from it.
           string  sql = "select * from digital_order";
            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            DataSet dt_dataset = new DataSet();
            da.Fill(dt_dataset, "digital_order");

            SqlCommandBuilder builder = new SqlCommandBuilder(da);


            // Each pass adds a new row in Added state. Nothing reaches the database until the
            // single Update after the loop.
            for (int i = 0; i < l_m.Count; i++)
            {
                DataRow drNew = dt_dataset.Tables["digital_order"].NewRow();

                drNew["Fee"] = l_m[i].Fee;
                drNew["subtotal"] = l_m[i].SubTotal;
                drNew["total"] = l_m[i].Total;

                // Year arrives as a value that Convert.ToInt32 parses. Together with Month_Num,
                // which must be 1 to 12, it builds the first day of that month. A bad month throws
                // ArgumentOutOfRangeException, and a non-numeric year throws FormatException, both
                // before any insert.
                int year = Convert.ToInt32(l_m[i].Year);
                int month_num = l_m[i].Month_Num;
                DateTime Monthh = new DateTime(year, month_num, 1);
                drNew["Month"] = Monthh;


                drNew["Application"] = "Desktop";
                drNew["MonthDisp"] = l_m[i].Month;
                drNew["date_created"] = item.DateCreated;

                // A nullable with no value is stored as DBNull so the column becomes SQL NULL. The
                // same rule applies to franchise_rate and contract_number below.
                if (!item.ContractDate.HasValue)
                    drNew["contract_date"] = DBNull.Value;
                else
                    drNew["contract_date"] = item.ContractDate;

                if (!item.FranchiseRate.HasValue)
                    drNew["franchise_rate"] = DBNull.Value;
                else
                    drNew["franchise_rate"] = item.FranchiseRate;

                drNew["entered_by"] = item.EnteredBy;
                drNew["status"] = item.Status;

                drNew["header_id"] = item.HeaderID;

                if (!item.ContractNumber.HasValue)
                    drNew["contract_number"] = DBNull.Value;
                else
                    drNew["contract_number"] = item.ContractNumber;

                // Whitespace-only tracking numbers are stored as NULL. A null TrackingNumberStr
                // throws NullReferenceException here.
                if (item.TrackingNumberStr.Trim() == string.Empty)
                    drNew["tracking_number"] = DBNull.Value;
                else
                    drNew["tracking_number"] = item.TrackingNumberStr;

                drNew["product_id"] = item.PruductID;
                drNew["quantity"] = item.QTY;
                drNew["price"] = item.Price;
                drNew["tax"] = item.Tax;
                drNew["paymentmethod"] = item.PaymentMethodID;
                drNew["paymentdetail"] = item.PaymentDetail;
                drNew["PaymentPromotionId"] = item.PaymentPromotionID;
                drNew["commission"] = item.Commission;
                drNew["discount"] = item.Discount;
                drNew["order_num"] = item.OrderNum;
                drNew["Note"] = item.Notes;
                drNew["bookingType_id"] = item.BookingTypeID;

                dt_dataset.Tables["digital_order"].Rows.Add(drNew);

            }

            // Only the rows added in the loop are in Added state, so Update issues one INSERT per
            // l_m entry and leaves the loaded rows untouched.
            da.Update(dt_dataset, "digital_order");
        }

        /// <summary>
        /// Rewrites most columns of one digital_order row. The row is found by its id column, using
        /// the order_num argument. Fee, header_id, order_num, entered_by and date_created are not
        /// touched. The editing user goes into modby_id instead.
        /// </summary>
        public void UpdateDigitalOrder(DigitalOrderDTO item, int order_num)
        {
            // If no row has this id, the first Rows[0] access throws IndexOutOfRangeException and
            // nothing is updated.
            string sql = "select * from digital_order where id = " + order_num.ToString() ;
            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            DataSet dt_dataset = new DataSet();
            da.Fill(dt_dataset, "digital_order");

            SqlCommandBuilder builder = new SqlCommandBuilder(da);

            // Same nullable-to-DBNull mapping as in SaveDigitalOrder, so clearing a value in the
            // DTO clears the column.
            if (!item.ContractDate.HasValue)
                dt_dataset.Tables["digital_order"].Rows[0]["contract_date"] = DBNull.Value;
            else
                dt_dataset.Tables["digital_order"].Rows[0]["contract_date"] = item.ContractDate;

            if (!item.FranchiseRate.HasValue)
                dt_dataset.Tables["digital_order"].Rows[0]["franchise_rate"] = DBNull.Value;
            else
                dt_dataset.Tables["digital_order"].Rows[0]["franchise_rate"] = item.FranchiseRate;


            // Stamped with the local machine clock at the moment of the edit.
            dt_dataset.Tables["digital_order"].Rows[0]["date_modified"] = DateTime.Now;

            if (!item.ContractNumber.HasValue)
                dt_dataset.Tables["digital_order"].Rows[0]["contract_number"] = DBNull.Value;
            else
                dt_dataset.Tables["digital_order"].Rows[0]["contract_number"] = item.ContractNumber;

            // Blank tracking numbers become NULL. A null TrackingNumberStr throws before Update
            // runs.
            if (item.TrackingNumberStr.Trim() == string.Empty)
                dt_dataset.Tables["digital_order"].Rows[0]["tracking_number"] = DBNull.Value;
            else
                dt_dataset.Tables["digital_order"].Rows[0]["tracking_number"] = item.TrackingNumberStr;

            dt_dataset.Tables["digital_order"].Rows[0]["product_id"] = item.PruductID;
            dt_dataset.Tables["digital_order"].Rows[0]["quantity"] = item.QTY;
            dt_dataset.Tables["digital_order"].Rows[0]["price"] = item.Price;
            dt_dataset.Tables["digital_order"].Rows[0]["tax"] = item.Tax;
            dt_dataset.Tables["digital_order"].Rows[0]["subtotal"] = item.SubTotal;
            dt_dataset.Tables["digital_order"].Rows[0]["total"] = item.Total;
            dt_dataset.Tables["digital_order"].Rows[0]["paymentmethod"] = item.PaymentMethodID;
            dt_dataset.Tables["digital_order"].Rows[0]["paymentdetail"] = item.PaymentDetail;
            dt_dataset.Tables["digital_order"].Rows[0]["PaymentPromotionId"] = item.PaymentPromotionID;
            dt_dataset.Tables["digital_order"].Rows[0]["commission"] = item.Commission;
            dt_dataset.Tables["digital_order"].Rows[0]["discount"] = item.Discount;
            dt_dataset.Tables["digital_order"].Rows[0]["status"] = item.Status;
            dt_dataset.Tables["digital_order"].Rows[0]["reason"] = item.Reason;
            dt_dataset.Tables["digital_order"].Rows[0]["Note"] = item.Notes;
            dt_dataset.Tables["digital_order"].Rows[0]["Application"] = "Desktop";
            dt_dataset.Tables["digital_order"].Rows[0]["modby_id"] = item.EnteredBy;
            // Unlike SaveDigitalOrder, Month is taken as given from the DTO and not rebuilt as the
            // first day of the month.
            dt_dataset.Tables["digital_order"].Rows[0]["Month"] = item.Month;
            dt_dataset.Tables["digital_order"].Rows[0]["MonthDisp"] = item.MonthDisp;
            dt_dataset.Tables["digital_order"].Rows[0]["ModificationReason"] = item.ModificationReason;
            dt_dataset.Tables["digital_order"].Rows[0]["bookingType_id"] = item.BookingTypeID;


            // Sends the one modified row as a single UPDATE statement built by the command
            // builder.
            da.Update(dt_dataset, "digital_order");

        }

        /// <summary>
        /// Returns every row and column of CancellationReasons, with no filter or order.
        /// </summary>
        public DataTable GetReasons()
        {
            string sql = "select * from CancellationReasons";
            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns every row and column of ModificationReasons, with no filter or order.
        /// </summary>
        public DataTable GetModReasons()
        {
            string sql = "select * from ModificationReasons";
            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists clients whose clientdate lies between start_date and end_date, inclusive at both
        /// ends because BETWEEN is used. There is one row per salesdetails line, ordered by rep
        /// first name, rep last name, then company.
        /// </summary>
        public DataTable GetNewClientSummaryrep(string start_date, string end_date, string selected_rep)
        {
            string rep_cond_str = "";
            // A blank selected_rep leaves out the rep condition, so every rep is included.
            // Otherwise the list passes through ToSafeIdList and is placed in an IN clause on
            // u.id.
            if (selected_rep.Trim() != string.Empty)
                rep_cond_str = " and u.id in(" + ToSafeIdList(selected_rep) + ") ";

            // The inner joins keep only clients that have a sales header, at least one
            // salesdetails row and an assigned user. The source join is a left join, so a missing
            // lead source leaves display null.
            string sql = @"select cd.id, cd.companyname, cd.clientdate, sd.subtotal, fname, lname, u.shortname, s.display, sd.mailingyear
                      from contactdetails cd inner join 
                      salesheader sh on sh.lead_id = cd.id inner join 
                      salesdetails sd on sd.salesheader_id = sh.id inner join 
                      users u on u.id = sh.assignedto left join
                      source s on s.id = sh.leadsourceid
                      where clientdate between @start_date and @end_date @rep_cond_str
                      order by u.fname, u.lname, cd.companyname"
                .Replace("@rep_cond_str", rep_cond_str);

            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn1);
            // The dates are sent as string parameters, and SQL Server converts them to the
            // clientdate type. A null argument becomes an empty string instead of failing in
            // AddWithValue.
            cmd.Parameters.AddWithValue("@start_date", start_date ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_date", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Copies a contactdetail entity onto its stored row. Some fields are always overwritten.
        /// loggedby, territory_id, clientdate, leadsource and clientStatus are written only when
        /// not null, and callinsourceid and categorygroupid only when not 0, so those keep their
        /// stored values otherwise.
        /// </summary>
        public void UpdateContactDetailsNew(contactdetail cd)
        {
            // Rows[0] below requires a row with this id. If none exists, IndexOutOfRangeException
            // is thrown and nothing is saved.
            string sql_string = "select * from contactdetails where id = " + cd.id;

            DataTable myOldData = new DataTable();
            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_string, conn1));


            DataSet dt_dataset = new DataSet();
            da.Fill(dt_dataset, "contactdetails");

            SqlCommandBuilder builder = new SqlCommandBuilder(da);

            if (cd.loggedby != null) {
                dt_dataset.Tables["contactdetails"].Rows[0]["loggedby"] = cd.loggedby;
            }
            dt_dataset.Tables["contactdetails"].Rows[0]["companyname"] = cd.companyname;
            dt_dataset.Tables["contactdetails"].Rows[0]["language"] = cd.language;
            dt_dataset.Tables["contactdetails"].Rows[0]["contactname"] = cd.contactname;
            dt_dataset.Tables["contactdetails"].Rows[0]["address"] = cd.address;
            dt_dataset.Tables["contactdetails"].Rows[0]["city"] = cd.city;
            dt_dataset.Tables["contactdetails"].Rows[0]["province"] = cd.province;
            dt_dataset.Tables["contactdetails"].Rows[0]["postalcode"] = cd.postalcode;
            dt_dataset.Tables["contactdetails"].Rows[0]["phone1"] = cd.phone1;
            dt_dataset.Tables["contactdetails"].Rows[0]["phone2"] = cd.phone2;
            dt_dataset.Tables["contactdetails"].Rows[0]["fax"] = cd.fax;
            dt_dataset.Tables["contactdetails"].Rows[0]["email"] = cd.email;
            dt_dataset.Tables["contactdetails"].Rows[0]["Opt_Out"] = cd.Opt_Out;
            dt_dataset.Tables["contactdetails"].Rows[0]["SMSOptIn"] = cd.SMSOptIn;
            dt_dataset.Tables["contactdetails"].Rows[0]["MobilePhone"] = cd.MobilePhone;
            dt_dataset.Tables["contactdetails"].Rows[0]["ContractAcctNumber"] = cd.contractAcctNumber;
            dt_dataset.Tables["contactdetails"].Rows[0]["CPCContractRate"] = cd.cPCContractRate;
            
          
            if (cd.territory_id != null) {
                dt_dataset.Tables["contactdetails"].Rows[0]["territory_id"] = cd.territory_id;
            }
            if (cd.clientdate != null) {
                dt_dataset.Tables["contactdetails"].Rows[0]["clientdate"] = cd.clientdate;
            }
            if (cd.leadsource != null) {
                dt_dataset.Tables["contactdetails"].Rows[0]["leadsource"] = cd.leadsource;
            }
            dt_dataset.Tables["contactdetails"].Rows[0]["active"] = cd.active;
            dt_dataset.Tables["contactdetails"].Rows[0]["website"] = cd.website; 
            dt_dataset.Tables["contactdetails"].Rows[0]["email2"] = cd.email2;
            // 0 is treated as "not set" here, so an existing callinsourceid cannot be cleared
            // through this method.
            if (cd.callinsourceid != 0) {
                dt_dataset.Tables["contactdetails"].Rows[0]["callinsourceid"] = cd.callinsourceid;
            }
            
            dt_dataset.Tables["contactdetails"].Rows[0]["artname"] = cd.artname;
            dt_dataset.Tables["contactdetails"].Rows[0]["artphone"] = cd.artphone;
            dt_dataset.Tables["contactdetails"].Rows[0]["artemail"] = cd.artemail;
            if (cd.categorygroupid != 0){
                dt_dataset.Tables["contactdetails"].Rows[0]["categorygroupid"] = cd.categorygroupid;
            }
            
            dt_dataset.Tables["contactdetails"].Rows[0]["artnotes"] = cd.artNotes;
            
            if (cd.clientStatus != null) {
                dt_dataset.Tables["contactdetails"].Rows[0]["clientStatus"] = cd.clientStatus;
            }
            
            dt_dataset.Tables["contactdetails"].Rows[0]["ExternalReference"] = cd.ExternalReference;
            dt_dataset.Tables["contactdetails"].Rows[0]["Division"] = cd.Division;
            dt_dataset.Tables["contactdetails"].Rows[0]["CustomNum"] = cd.CustomNum;
            dt_dataset.Tables["contactdetails"].Rows[0]["Country"] = cd.Country;

            // Sends the edited row as one UPDATE statement built by the command builder.
            da.Update(dt_dataset, "contactdetails");

        }
        /// <summary>
        /// Lists envelope orders that have no envelope_order_area row for their order and mailing,
        /// in the given mailing year, for clients with status 6, 10, 12, 8, 9 or 5. It returns solo
        /// and print-only flags with their rates.
        /// </summary>
        public DataTable GetHoldsDataEnvPO(int year, string months, string reps)
        {
            string months_str_cond = "";
            // An empty or blank months string means every month. Otherwise the months go through
            // ToSafeIdList and are matched against the month of the mailing date.
            if (months.Trim() == string.Empty)
                months_str_cond = "";
            else
                months_str_cond = " and MONTH(em.date) in(" + ToSafeIdList(months) + ") ";

            string rep_cond = "";
            if (reps.Trim() == string.Empty)
                rep_cond = "";
            else
                rep_cond = " and sh.assignedto in(" + ToSafeIdList(reps) + ") ";


            // eoa.area_id is null can only hold when the left join found no area row, so this
            // picks orders without areas. DISTINCT collapses duplicate rows that the joins can
            // produce. The inner join on clientstatus drops contacts whose status has no entry in
            // that table.
            string sql = @"select distinct isnull(eo.solo,0) as Solo, isnull(eo.print_only,0) as PO,  eo.order_num, em.code, es.description + ' ' + ISNULL(es.size, '') as Size , cd.companyname, cl.statusName, u.fname + ' ' + u.lname as REP, eo.subtotal, eo.rate_solo, eo.rate_po 
from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join envelope_mailing em on em.id = eo.mailing_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = eo.stock_id
left join users u on u.id = sh.assignedto
inner join clientstatus cl on cl.statusId = cd.clientStatus

where eoa.area_id is null and em.mailingyear = " + year.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and cd.clientStatus in(6,10,12,8,9,5) @monthscondstr @repscondstr order by cd.companyname "
                .Replace("@monthscondstr", months_str_cond).Replace("@repscondstr", rep_cond);


            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }
        
        /// <summary>
        /// Combines two hold lists into one table: envelope orders that do have area rows, and
        /// envelope cover orders. Both use the same year, status, month, rep and clientStatus
        /// rules.
        /// </summary>
        public DataTable GetHoldsDataEnv(int year, string months, string reps)
        {
            string months_str_cond = "";
            if (months.Trim() == string.Empty)
                months_str_cond = "";
            else
                months_str_cond = " and MONTH(em.date) in(" + ToSafeIdList(months) + ") ";

            string rep_cond = "";
            if (reps.Trim() == string.Empty)
                rep_cond = "";
            else
                rep_cond = " and sh.assignedto in(" + ToSafeIdList(reps) + ") ";


            // This half ends with "union", so it must be followed by sql1. Circ adds totalqty and
            // totalqty_a with nulls as 0, for example 1000 and null give 1000. Its nine columns
            // set the names and order of the combined result.
            string sql = @"select distinct isnull(eo.totalqty,0) + isnull(eo.totalqty_a,0) as Circ, eo.order_num, u.fname + ' ' + u.lname as REP, em.code, es.description + ' ' + ISNULL(es.size, '') as Size , cd.companyname, cl.statusName, eo.subtotal, eo.rate
from envelope_order eo

left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join envelope_mailing em on em.id = eo.mailing_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = eo.stock_id
left join users u on u.id = sh.assignedto
inner join clientstatus cl on cl.statusId = cd.clientStatus

where  em.mailingyear = " + year.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)  @monthscondstr @repscondstr  and cd.clientStatus in(6,10,12,8,9,5)  and eoa.area_id is not null union "
                .Replace("@monthscondstr", months_str_cond).Replace("@repscondstr", rep_cond);

            // This second select must list the same nine columns in the same order as the first:
            // Circ, order_num, REP, code, Size, companyname, statusName, subtotal, rate. Here Size
            // is the cover name. Its ORDER BY sorts the whole union.
            string sql1 = @"select distinct eco.qty as Circ, eco.order_num as order_num, u.fname + ' ' + u.lname as REP, em.code as code, ec.Name as Size, cd.companyname,  cl.statusName, eco.subtotal, eco.rate from envelope_cover_order eco
left join envelope_mailing em on em.id = eco.mailing_id
left join envelope_cover ec on ec.ID = eco.cover_id
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
inner join clientstatus cl on cl.statusId = cd.clientStatus
where  em.mailingyear = " + year.ToString() + " and ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null) @monthscondstr @repscondstr and cd.clientStatus in(6,10,12,8,9,5) order by cd.companyname";

            // Both halves contain the same placeholders, so each one is replaced separately with
            // the same month and rep conditions.
            sql1 = sql1.Replace("@monthscondstr", months_str_cond);
            sql1 = sql1.Replace("@repscondstr", rep_cond);


            // UNION, not UNION ALL, also removes rows that are identical across the two halves.
            string sql_final = sql + " " + sql1;

            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql_final, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists magazine sales lines for the mailing year, limited to active publications, the
        /// listed client statuses, and contracts not cancelled with codes C, L, Q, A, R, S or D.
        /// subtotal is circulation times rate, for example 5000 and 0.1 give 500.
        /// </summary>
        public DataTable GetMagHoldsData(int year, string months, string reps)
        {
            string months_str_cond = "";
            // Months here are matched against release_month_num of the release schedule, not
            // against a mailing date.
            if (months.Trim() == string.Empty)
                months_str_cond = "";
            else
                months_str_cond = " and rs.release_month_num in(" + ToSafeIdList(months) + ") ";

            string rep_cond = "";
            if (reps.Trim() == string.Empty)
                rep_cond = "";
            else
                rep_cond = " and sh.assignedto in(" + ToSafeIdList(reps) + ") ";


            // The WHERE tests on sd and pub drop any row where those left joins found nothing, so
            // in effect they act as inner joins. clientstatus is joined twice: cs supplies
            // CLStatus, and the inner join cl only removes contacts with an unknown status.
            string sql = @"select distinct u.fname + ' ' + u.lname as REP, cd.companyname as Companyname, cs.statusName as CLStatus, rs.displaycode as Mailing, pub.name as Publ, rs.circulation as Circ, sd.rate, (rs.circulation * sd.rate) as subtotal
                         from contactdetails cd
left JOIN salesheader AS sh ON cd.id = sh.lead_id 
left JOIN salesdetails AS sd ON sh.id = sd.salesheader_id 
left JOIN releaseschedule AS rs ON sd.release_id = rs.id 
left join publications pub on pub.id = rs.publication_id
left join clientstatus cs on cs.statusId = cd.clientStatus
left join users u on u.id = sh.assignedto
inner join clientstatus cl on cl.statusId = cd.clientStatus

where sd.mailingYear = " + year.ToString() + " @monthscondstr and pub.active = 'Y' and cd.clientStatus in(6,10,12,8,9,5) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D' ) or sd.contractCanceled is null ) @repscondstr order by companyname, Mailing"
                .Replace("@monthscondstr", months_str_cond).Replace("@repscondstr", rep_cond);


            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns every row and column of the named table, which feeds a drop-down list.
        /// </summary>
        public DataTable GetRSDropDownData(string table)
        {
            // ToSafeTableName keeps only letters, digits, underscores and dots, so "my-table"
            // becomes "mytable". A null or all-stripped name leaves nothing after "from", and the
            // query fails when filled.
            string sql = "select * from " + ToSafeTableName(table);
            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns one row per RSProdMeta entry, ordered by SortRank. Each row carries the latest
        /// stored value for product id, taken from the RSProdValues row with the highest ID for
        /// that meta entry and product. When no value row exists, all those columns are null.
        /// </summary>
        public DataTable GetRSMetaData(int id)
        {
            // Each of the eight subqueries repeats the same MAX(id) lookup, so they all read the
            // same RSProdValues row. AssignedName and SName resolve AssignedID to a user, and
            // UserName resolves User_ID. @prodid is swapped in as the integer text, not bound as a
            // parameter.
            string sql = @"select  rspm.id as metaid, rspm.name , rspm.shortname as ShortName,
(
   select value from RSProdValues
   where RS_Meta_ID = rspm.id  and RS_Prod_ID = @prodid and ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as ParValue,

(
   select StrValue from RSProdValues
   where RS_Meta_ID = rspm.id  and RS_Prod_ID = @prodid and ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as StrValue,

(
   select AssignedID from RSProdValues
   where RS_Meta_ID = rspm.id  and RS_Prod_ID = @prodid and RSProdValues.ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as AssignedID,
(
   select (u.fname + ' ' + u.lname) from RSProdValues
   left join users u on u.id = AssignedID
   where RS_Meta_ID = rspm.id and RS_Prod_ID = @prodid and RSProdValues.ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as AssignedName,
(
   select u.shortname from RSProdValues
   left join users u on u.id = AssignedID
   where RS_Meta_ID = rspm.id and RS_Prod_ID = @prodid and RSProdValues.ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as SName,

(
   select (u.fname + ' ' + u.lname) from RSProdValues
   left join users u on u.id = User_ID
   where RS_Meta_ID = rspm.id and RS_Prod_ID = @prodid and RSProdValues.ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as UserName,

(
   select Date_Modified from RSProdValues
   where RS_Meta_ID = rspm.id  and RS_Prod_ID = @prodid and ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as DateMod,
(
   select ID from RSProdValues
   where RS_Meta_ID = rspm.id  and RS_Prod_ID = @prodid and ID = (select MAX(id) from RSProdValues where RS_Meta_ID = rspm.ID and RS_Prod_ID = @prodid)
)as ID0
from RSProdMeta rspm order by rspm.SortRank"
                .Replace("@prodid", id.ToString());


            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists the distinct active coordinators referenced by sales headers. It skips coordID
        /// -999 and null and keeps only users whose mdiversion is 5, 3, 4, 8 or 9.
        /// </summary>
        public DataTable GetCoords1()
        {
            // The u.active test in WHERE also drops headers whose coordID has no matching user,
            // despite the left join.
            string sql = "select distinct u.fname + ' ' + u.lname as Coord, coordid from salesheader " +
             " left join users u on u.id = salesheader.coordID " +
             " where coordID <> -999 and coordID is not null and u.active = 'Y' and u.mdiversion in(5,3,4,8,9)  order by coord";

            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Lists active users with ProofingAccess 'Y' and mdiversion 5, 3, 4, 8 or 9, whether or
        /// not any sales header references them.
        /// </summary>
        public DataTable GetCoordsRS()
        {
            string sql = "select distinct u.fname + ' ' + u.lname as Coord, u.shortname as SName, u.id as coordid from users u " +
                         " where u.active = 'Y' and u.mdiversion in(5,3,4,8,9) and u.ProofingAccess = 'Y' order by coord";

            DataTable dt = new DataTable();

            SqlConnection conn1 = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn1));

            da.Fill(dt);

            return dt;

           
        }

        /// <summary>
        /// Returns midnight on the first day of the given date's month. A null date returns
        /// DateTime.Now, time included, not a month start.
        /// </summary>
        private DateTime getFirstDateOfMonth(DateTime? date)
        {
            if (date.HasValue)
            {
                DateTime tDate = date.Value;
                return new DateTime(tDate.Year, tDate.Month, 1);
            }
            else
                return DateTime.Now;
        }

        /// <summary>
        /// Returns the last day of the given date's month at midnight. A null date returns
        /// DateTime.Now.
        /// </summary>
        private DateTime getLastDateOfMonth(DateTime? date)
        {
            if (date.HasValue)
            {
                DateTime firstDay = getFirstDateOfMonth(date);
                // Goes to the first day of the next month and steps back one day, which handles
                // month lengths. For a February date in a leap year this gives the 29th.
                return firstDay.AddMonths(1).AddDays(-1);
            }
            else
                return DateTime.Now;
        }

        /// <summary>
        /// Filters the name character by character. char.IsLetterOrDigit also accepts non-ASCII
        /// letters and digits, and the dot lets a schema-qualified name such as dbo.Table through.
        /// </summary>
        private static string ToSafeTableName(string table)
        {
            return new string((table ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_' || c == '.').ToArray());
        }

    }
}
