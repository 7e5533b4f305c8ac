/*
 * Reads and writes CRM rows in SQL Server using the connection string m_conn_str for each call,
 * opening a new SqlConnection every time. Read methods build a query, fill a DataTable through
 * SqlDataAdapter, and either return that table or copy its rows into DTOs. Write methods open a
 * connection, run one statement with ExecuteNonQuery and close it. Comma-separated lead, area and
 * mailing-group ids pass through ToIdList before they are spliced into IN lists. Quoted rep-name
 * lists pass through AddStringListParameters, which turns them into numbered command parameters.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the billing details stored for one lead, read from the first matching
        /// contactdetails_billing row. When no row exists, it returns a fresh DTO whose fields keep
        /// their defaults. When several rows exist, all rows but the first are ignored.
        /// </summary>
        public ContactDetailsBillingDTO GetContactBillingData(int lead_id)
        {
            ContactDetailsBillingDTO item = new ContactDetailsBillingDTO();
            // lead_id is an int, so its ToString can only add digits and a minus sign to the
            // statement.
            string sql = "select * from contactdetails_billing where LeadID = " + lead_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            // Fill opens the closed connection itself and returns it to the closed state
            // afterwards, so no explicit Open or Close is needed here.
            sqlAdap.Fill(dt);
            // An empty result returns the default DTO rather than null, so callers never need a
            // null check.
            if (dt.Rows.Count == 0)
                return item;
            // ToString on a DBNull column gives an empty string, so missing billing fields become
            // "" rather than null.
            item.BillAddr = dt.Rows[0]["BillAddr"].ToString();
            item.BillAddr2 = dt.Rows[0]["BillAddr2"].ToString();
            item.BillCity = dt.Rows[0]["BillCity"].ToString();
            item.BillProvince = dt.Rows[0]["BillProvince"].ToString();
            item.BillPostal = dt.Rows[0]["BillPostal"].ToString();
            item.BillPhone = dt.Rows[0]["BillPhone"].ToString();
            item.BillFax = dt.Rows[0]["BillFax"].ToString();
            item.BillEmail = dt.Rows[0]["BillEmail"].ToString();
            item.BillContactName = dt.Rows[0]["BillContactName"].ToString();
            // A bit column's ToString gives "True" or "False", and a NULL gives "", so anything
            // other than "True" maps to false.
            string str = dt.Rows[0]["BillOptOut"].ToString();
            if (str == "True")
                item.BillOptOut = true;
            else
                item.BillOptOut = false;
            str = dt.Rows[0]["BillExclFromQB"].ToString();
            if (str == "True")
                item.BillExclFromQB = true;
            else
                item.BillExclFromQB = false;
            item.BillCountry = dt.Rows[0]["BillCountry"].ToString();
            item.BillTermID = dt.Rows[0]["BillTermID"].ToString();
            item.BillTermName = dt.Rows[0]["BillTermName"].ToString();
            // Blank or NULL values map to 0. A non-numeric value such as "abc" makes
            // Convert.ToInt32 throw a FormatException.
            str = dt.Rows[0]["PrefPaymentMethod"].ToString();
            if (str.Trim() != string.Empty)
                item.PrefPaymentMethod = Convert.ToInt32(str.Trim());
            else
                item.PrefPaymentMethod = 0;
            return item;
        }


        /// <summary>
        /// Returns one row per distinct mix of contact, rep, active sales header and billing
        /// fields. Results are limited to the leads in clients and the rep short names in reps.
        /// </summary>
        public DataTable GetEnvBatchCustomerData(string clients, string reps)
        {
            // The conditions on u.shortname and sh.active reject the NULLs that a missing join
            // produces, so a lead without an active header or an assigned user drops out despite
            // the left joins.
            string sql = @"select distinct cd.contactname,  u.shortname, sh.id as Header, cd.companyname, cd.id as clientID, categ.display as categ, sh.LeadSourceName, cdb.BillExclFromQB,
cdb.BillAddr, cdb.BillAddr2, cdb.BillCity, cdb.BillCountry, cdb.BillEmail, cdb.BillFax, 
cdb.BillPhone, cdb.BillPostal,cdb.BillProvince, cdb.PrefPaymentMethod, cdb.BillTermID, cdb.BillTermName
from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
left join users u on u.id = sh.assignedto
left join contactdetails_billing cdb on cdb.LeadID = cd.id
left join categorygroup categ on categ.id = cd.categorygroupid
where cd.id in(@cl_param) and u.shortname in(@reps_param) and sh.active = 'Y'";
            // The ids are spliced in as literal numbers, so they must be replaced before the
            // command is built. The reps placeholder is different, because it needs parameters
            // attached to the command.
            sql = sql.Replace("@cl_param", ToIdList(clients));

            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand();
            sqlCmd.Connection = sqlConn;
            // The command must exist before this call, since AddStringListParameters adds @rep0,
            // @rep1 and so on to it. The placeholder is then replaced with those parameter names.
            // For example, "'AB','CD'" becomes "@rep0,@rep1".
            sql = sql.Replace("@reps_param", AddStringListParameters(sqlCmd, reps, "@rep"));
            sqlCmd.CommandText = sql;
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            DataSet dset = new DataSet();
            DataTable dt = new DataTable();
            sqlAdap.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns the digital orders for the given leads whose Month column falls in the given
        /// month and year. Orders with a status in the excluded letter set are left out.
        /// </summary>
        public DataTable GetDigitalsForQB(int month, int year, string leadids)
        {
            // NULL statuses are kept by the explicit "is null" branch, because != against NULL is
            // never true. The sh.active and u.active conditions also drop orders that have no
            // matching header or user.
            string sql = @"select dp.ID as prod_id, cd.province, Do.price as rate, Do.subtotal, do.total, do.tax, do.id, do.header_id as shid, cd.id as leadid, dp.product_name as displaycode  from digital_order do
left join salesheader sh on sh.id = do.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join Digital_Products dp on dp.ID = do.product_id
left join users u on u.id = sh.assignedto
where Month(do.Month) = " + month.ToString() + " and Year(do.Month) = " + year.ToString() + " and cd.id in(" + ToIdList(leadids) + " ) and ((do.status != 'C' and do.status != 'P' and do.status != 'L' and do.status != 'Q' and do.status != 'A' and do.status != 'R' and do.status != 'S' and do.status != 'D')  or do.status is null) and sh.active = 'Y' and u.active = 'Y'";

            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            DataSet dset = new DataSet();
            DataTable dt = new DataTable();
            sqlAdap.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns the magazine sales detail rows for one mailing group and publication, restricted
        /// to the given leads. Each row carries billing, contract and payment fields, plus a
        /// computed subtotal, gst and total.
        /// </summary>
        public DataTable GetMagazinesBatchData(int mailinggroup, int publ, string leadids)
        {
            // subtotal is circulation × rate. When release_day is 'GST' the gst column is subtotal
            // × 0.05, otherwise subtotal × 0.13, and total adds the two. For example, 1000 × 0.50
            // gives a subtotal of 500, a gst of 25 and a total of 525 in the 'GST' case, or 65 and
            // 565 otherwise. The inner joins drop any detail that lacks an adsize, a release, a
            // page request or a mailing group.
            string sql = @"select rs.publication_id as publid, rs.MailingTagID,  cd.contactname, categ.display as categ, sh.LeadSourceName, cdb.BillExclFromQB, cdb.BillAddr, cdb.BillAddr2, cdb.BillCity, cdb.BillCountry, cdb.BillEmail, cdb.BillFax, 
cdb.BillPhone, cdb.BillPostal,cdb.BillProvince, cdb.PrefPaymentMethod, cdb.BillTermID, cdb.BillTermName,
cd.companyname, cd.id as leadid, sd.id, sd.contractCanceled,sd.reasonCanceled, rs.displaycode, rs.release_month, a.adsizedesc, 
sd.adsize, pr.page, sd.pagerequest, sd.EnterBy, sh.id as SHID, u.shortname as REP,
rs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal, 
                        Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End as gst, 
                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'
                             Then (rs.circulation * sd.rate) * 0.05
                             Else (rs.circulation * sd.rate) * 0.13
                             End) as total, sd.depostit, sd.balance, sd.exclusive, sd.coverlogo, sd.contractLength, sd.runOut,
mg.mailingname, rs.mailingnum, (pt_text + '-' + ptd_text) as paymentdisplaytext, pp.name as paymentpromotiontext, sd.entry_date, signedcontract, contractdate, 
contractNumber, trackingNumber,trackingNumberINT, sd.cleapDeals,sd.overwritecom,sd.sales_division, sd.date_cancelled,
pm.PaymentMethod, sd.PaymentMethodID, sd.acct_note, sd.mag_sales_modify_date

from salesdetails sd inner join 
adsize a on sd.adsize = a.adsize inner join 
releaseschedule rs on rs.id = sd.release_id inner join
pagerequest pr on pr.id = sd.pagerequest inner join 
mailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join 
paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join
paymentpromotion pp on pp.pp_id = sd.paymentpromotion_id 
left join PaymentMethod pm on pm.ID = sd.PaymentMethodID
left join salesheader sh on sh.id = sd.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join contactdetails_billing cdb on cdb.LeadID = cd.id
left join categorygroup categ on categ.id = cd.categorygroupid   
where rs.mailingGroup = " + mailinggroup.ToString() + " and rs.publication_id = " + publ.ToString() + " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D')  or sd.contractCanceled is null) and sh.active = 'Y' and u.active = 'Y' and cd.id in(" + ToIdList(leadids) + ")";

            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            DataSet dset = new DataSet();
            DataTable dt = new DataTable();
            sqlAdap.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Lists only the promotions flagged Active = 'Y', mapping pp_id and Name. An empty table
        /// gives an empty list.
        /// </summary>
        public List<PaymentPromotionDto> GetAllPaymentPromotion()
        {
            List<PaymentPromotionDto> items = new List<PaymentPromotionDto>();
            string sql = "select * from paymentpromotion where Active = 'Y'";
            DataTable dt = new DataTable();
            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            sqlAdap.Fill(dt);
            if (dt.Rows.Count == 0)
                return items;

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                PaymentPromotionDto item = new PaymentPromotionDto();
                item.PaymentPromotionId = Convert.ToInt32(dt.Rows[j]["pp_id"].ToString());
                item.Name = dt.Rows[j]["Name"].ToString();
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Lists every promotion whatever its status, carrying the Active flag as text so callers
        /// can show or edit it.
        /// </summary>
        public List<PromotionDto> GetPromotionCodes()
        {
            List<PromotionDto> items = new List<PromotionDto>();
            string sql = "select * from paymentpromotion";
            DataTable dt = new DataTable();
            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            sqlAdap.Fill(dt);
            if (dt.Rows.Count == 0)
                return items;

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                PromotionDto item = new PromotionDto();
                item.PromotionId = Convert.ToInt32(dt.Rows[j]["pp_id"].ToString());
                item.Name = dt.Rows[j]["Name"].ToString();
                item.ShortName = dt.Rows[j]["ShortName"].ToString();
                item.Active = dt.Rows[j]["Active"].ToString();
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Adds a promotion only when no row with the same name exists. It returns true when a row
        /// was inserted.
        /// </summary>
        public bool InsertPromotionCode(string name, string shortName, string status)
        {
            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();

            // The existence check and the insert run as one batch. When the name is already
            // present, no rows are affected, so the method returns false.
            string sql = "IF NOT EXISTS (select * from [paymentpromotion] where name = @name) BEGIN INSERT INTO [paymentpromotion] (Name ,ShortName ,Active) VALUES (@name, @shortName, @status) END";

            command.CommandText = sql;
            // Null arguments are stored as empty strings, because AddWithValue would otherwise
            // pass a null value.
            command.Parameters.AddWithValue("@name", name ?? string.Empty);
            command.Parameters.AddWithValue("@shortName", shortName ?? string.Empty);
            command.Parameters.AddWithValue("@status", status ?? string.Empty);
            int result = command.ExecuteNonQuery();
            connection.Close();

            if (result > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Overwrites the name, short name and active flag of the promotion with the given pp_id.
        /// It returns false when no row has that id.
        /// </summary>
        public bool UpdatePromoCodeStatus(int PromotionId, string Name, string ShortName, string status)
        {
            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();

            // The id is an int, so splicing it in adds only digits. The text fields go through
            // parameters.
            string sql = "UPDATE paymentpromotion SET name = @name, shortname = @shortName, active = @status where pp_id = " + PromotionId.ToString();

            command.CommandText = sql;
            command.Parameters.AddWithValue("@name", Name ?? string.Empty);
            command.Parameters.AddWithValue("@shortName", ShortName ?? string.Empty);
            command.Parameters.AddWithValue("@status", status ?? string.Empty);
            int result = command.ExecuteNonQuery();
            connection.Close();

            if (result > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Points one salesdetails row at a payment promotion. The affected-row count is not
        /// checked, so an unknown Id changes nothing without any error.
        /// </summary>
        public void UpdateSalesDetailPaymentPromotion(int paymentpromotionId, int Id)
        {
            string sql = "update salesdetails set paymentpromotion_id= " + paymentpromotionId.ToString() + " where Id=" + Id.ToString();

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.CommandText = sql;
            command.ExecuteNonQuery();
            connection.Close();
        }

        /// <summary>
        /// Sets the design option of one salesdetails row.
        /// </summary>
        public void UpdateSalesDetailDesignOption(int designOpt_id, int Id)
        {
            // A designOpt_id of 0 is stored as 4 rather than 0.
            if (designOpt_id == 0)
                designOpt_id = 4;

            string sql = "update salesdetails set designOpt_id= " + designOpt_id.ToString() + " where Id=" + Id.ToString();

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.CommandText = sql;
            command.ExecuteNonQuery();
            connection.Close();
        }
        /// <summary>
        /// Sets the booking type of one salesdetails row, matched by Id.
        /// </summary>
        public void UpdateSalesDetailBookingType(int bookingType_id, int Id)
        {
            string sql = "update salesdetails set bookingType_id= " + bookingType_id.ToString() + " where Id=" + Id.ToString();

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.CommandText = sql;
            command.ExecuteNonQuery();
            connection.Close();
        }

        /// <summary>
        /// Sets ArtworkRate on the salesdetails row matched by Id.
        /// </summary>
        public void UpdateArtworkRate(int artworkRate, int release_id, int Id)
        {
            string sql = "update salesdetails set ArtworkRate = " + artworkRate.ToString() + " where Id=" + Id.ToString();

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.CommandText = sql;
            command.ExecuteNonQuery();
            connection.Close();
        }

        /// <summary>
        /// Stores the modification reason for one salesdetails row, with null saved as an empty
        /// string.
        /// </summary>
        public void UpdateSalesDetailModReason(string modReason, int Id)
        {
            string sql = "update salesdetails set ModificationReason= @modReason where Id=" + Id.ToString();

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.CommandText = sql;
            command.Parameters.AddWithValue("@modReason", modReason ?? string.Empty);
            command.ExecuteNonQuery();
            connection.Close();
        }
        /// <summary>
        /// Records one login, writing a SQL NULL when lastLoginDate has no value.
        /// </summary>
        public void AddUserLoginData(int userId, DateTime? lastLoginDate)
        {
            // The insert lists no columns, so it depends on userLoginHistory having the user id
            // first and the date second.
            string sql = "Insert into userLoginHistory values( " + userId.ToString() + ", @loginDate)";

            SqlConnection connection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand();
            command.Connection = connection;
            connection.Open();
            command.CommandText = sql;
            // The cast to object lets the ?? operator swap a null date for DBNull.Value, which is
            // what ADO.NET needs to send NULL.
            command.Parameters.AddWithValue("@loginDate", (object)lastLoginDate ?? DBNull.Value);
            command.ExecuteNonQuery();
            connection.Close();
        }
        /// <summary>
        /// Async variant that names its target columns. Both the connection and the command are
        /// disposed by the using blocks, even if the insert throws.
        /// </summary>
        public async Task AddUserLoginDataWithParam(int userId, DateTime? lastLoginDate)
        {
            using (SqlConnection con = new SqlConnection(m_conn_str))
            {
                using (SqlCommand insertCommand = con.CreateCommand())
                {
                    insertCommand.CommandText = "INSERT INTO userLoginHistory(UserId, DateTime) VALUES (@id,@loginDate)";
                    insertCommand.Parameters.AddWithValue("@id", userId);
                    insertCommand.Parameters.AddWithValue("@loginDate", lastLoginDate);
                    insertCommand.Connection.Open();
                    await insertCommand.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns the budget products for a year, with area shown as "- " plus the area name. For
        /// example, North becomes "- North", and a NULL area becomes "".
        /// </summary>
        public DataTable GetProductListForBudget(int year)
        {
            string sql = @"Select id, product, ISNULL(+ '- ' + area,'') as area from budgetProductByYear ";
            // Years up to 2019 read the rows whose year is NULL. Later years match their own year
            // exactly.
            if (year <= 2019)
                sql = sql + "where year is null";
            else
                sql = sql + "where year = " + year.ToString();
            DataTable dt = new DataTable();
            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            sqlAdap.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Returns the booking types sorted by Name, with the row flagged Def = 'Y' placed first.
        /// </summary>
        public List<BookingTypeDTO> GetAllBookingType()
        {
            string sql = "select * from booking_types";
            DataTable dt = new DataTable();
            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            sqlAdap.Fill(dt);

            List<BookingTypeDTO> items = new List<BookingTypeDTO>();
            // Filled in only by a Def = 'Y' row. It is inserted at index 0 even when no such row
            // exists, in which case the first entry keeps default values. When several rows are
            // flagged, the last one read wins.
            BookingTypeDTO def_item = new BookingTypeDTO();
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                BookingTypeDTO item = new BookingTypeDTO();
                if (dt.Rows[j]["Def"].ToString() != "Y")
                {
                    item.ID = Convert.ToInt32(dt.Rows[j]["Id"].ToString());
                    item.Name = dt.Rows[j]["Name"].ToString();

                    items.Add(item);
                }
                else
                {
                    def_item.ID = Convert.ToInt32(dt.Rows[j]["Id"].ToString());
                    def_item.Name = dt.Rows[j]["Name"].ToString();
                    def_item.IsDef = "Y";
                }
            }
            // Sorting happens before the insert, so the default entry stays at the top. For
            // example, rows C, A and default D give the order D, A, C.
            items = items.OrderBy(p => p.Name).ToList();
            items.Insert(0, def_item);

            return items;
        }

        /// <summary>
        /// Writes the same Jira id onto the envelope docket and the shared solo docket that have
        /// the given docket number, as two separate statements.
        /// </summary>
        public void updateJiraId(string JiraId, int docket, int docketId = 1)
        {
            // Doubling each single quote keeps a value such as O'Hara inside the SQL string
            // literal.
            string safeJiraId = (JiraId ?? string.Empty).Replace("'", "''");
            string sql = "";
            sql = "update envelopedocket  set jira_id='" + safeJiraId + "' where docketnumber =  " + docket.ToString();
            executeSql(sql);
            sql = "update SharedSoloDocket  set JiraId='" + safeJiraId + "' where docket =  " + docket.ToString();
            executeSql(sql);
        }
        /// <summary>
        /// Returns the release schedule for a year and publication. A month_num of 0 covers every
        /// month, and active_only limits the result to active releases.
        /// </summary>
        public DataTable GetMagazineSchedule(int year, int publ_id, int month_num, bool active_only, string is_fr, string div)
        {
            // The division filter is added only when is_fr is "Y". The matching @div parameter is
            // attached further down under the same condition.
            string div_param_str = "";
            if (is_fr == "Y")
            {
                div_param_str = " and mt.division = @div ";
            }
            string sql = "";
            // Four SQL variants cover active_only crossed with whether month_num is 0. All four
            // order the result by month, then by display code.
            if (active_only == true)
            {
                sql = @"select rs.id, rs.displaycode, rs.due_date, rs.CPWeek , isnull(rs.active,'N')  as Active 
                   from releaseschedule rs left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and active = 'Y' and rs.release_month_num = " + month_num.ToString() + " @divparamstr order by release_month_num, displaycode";

                if (month_num == 0)
                {
                    sql = @"select rs.id, rs.displaycode, rs.due_date, rs.CPWeek , isnull(rs.active,'N')  as Active 
                   from releaseschedule rs left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and active = 'Y'  @divparamstr order by release_month_num, displaycode";
                }
            }
            else
            {
                sql = @"select rs.id, rs.displaycode, rs.due_date, rs.CPWeek ,  isnull(rs.active,'N')  as Active 
                   from releaseschedule rs left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " and rs.release_month_num = " + month_num.ToString() + " @divparamstr order by release_month_num, displaycode";

                if (month_num == 0)
                {
                    sql = @"select rs.id, rs.displaycode, rs.due_date, rs.CPWeek ,  isnull(rs.active,'N')  as Active 
                   from releaseschedule rs left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mailingyear = " + year.ToString() + " and publication_id = " + publ_id.ToString() + " @divparamstr order by release_month_num, displaycode";
                }
            }
            // The placeholder is replaced by the division clause or by nothing. This must happen
            // before the command is built, so that @div appears only when the parameter is added.
            sql = sql.Replace("@divparamstr", div_param_str);
            DataTable dt = new DataTable();
            SqlConnection sqlConn = new SqlConnection(m_conn_str);
            SqlCommand sqlCmd = new SqlCommand(sql, sqlConn);
            if (is_fr == "Y")
                sqlCmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCmd);
            sqlAdap.Fill(dt);
            return dt;
        }

        public void ooop()
        {

        }

        /// <summary>
        /// Normalises a comma-separated id list into plain integers. For example, " 12, '34',,5 "
        /// becomes "12,34,5". Surrounding spaces and single quotes are stripped and empty items are
        /// dropped. A non-numeric item throws a FormatException, and one beyond the range of long
        /// throws an OverflowException. A null or blank input yields "", which leaves the IN list
        /// empty.
        /// </summary>
        private static string ToIdList(string ids)
        {
            return string.Join(",", (ids ?? string.Empty).Split(',')
                .Select(p => p.Trim().Trim('\''))
                .Where(p => p.Length > 0)
                .Select(p => long.Parse(p, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Parses a list of single-quoted SQL string literals and adds one parameter per value,
        /// named prefix plus its index. It returns the parameter names joined by commas.
        /// </summary>
        private static string AddStringListParameters(SqlCommand cmd, string list, string prefix)
        {
            List<string> names = new List<string>();
            string s = list ?? string.Empty;
            int i = 0;
            while (i < s.Length)
            {
                // Whitespace and commas between items are skipped, so "'A' ,  'B'" and "'A','B'"
                // parse the same way.
                if (char.IsWhiteSpace(s[i]) || s[i] == ',') { i++; continue; }
                // An optional N or n before the opening quote is accepted and dropped, so N'AB'
                // reads as AB.
                if ((s[i] == 'N' || s[i] == 'n') && i + 1 < s.Length && s[i + 1] == '\'') i++;
                // Every item must start with a quote. An unquoted value such as AB throws a
                // FormatException.
                if (s[i] != '\'') throw new FormatException("Invalid list value.");
                StringBuilder value = new StringBuilder();
                i++;
                while (true)
                {
                    // Reaching the end before the closing quote throws a FormatException, as with
                    // 'AB.
                    if (i >= s.Length) throw new FormatException("Invalid list value.");
                    if (s[i] == '\'')
                    {
                        // Two quotes in a row stand for one literal quote. For example, 'O''Neil'
                        // yields O'Neil.
                        if (i + 1 < s.Length && s[i + 1] == '\'') { value.Append('\''); i += 2; continue; }
                        i++;
                        break;
                    }
                    value.Append(s[i]);
                    i++;
                }
                // Names are numbered by how many values came before. Two items with the prefix
                // @rep give @rep0 and @rep1, and an empty list adds no parameters and returns "".
                string name = prefix + names.Count.ToString(CultureInfo.InvariantCulture);
                cmd.Parameters.AddWithValue(name, value.ToString());
                names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Inserts one 'Cover Bars' row into ExclusiveRep for each active release in the chosen
        /// mailing groups and areas. The allowing column holds the cover space still free.
        /// selected_areas must not be null, because Trim is called on it.
        /// </summary>
        public void MakeExclusivePageTableCoverBars(string mails_ids, string selected_categs_str, string selected_areas,
            List<int> cat_list, bool availableOnly)
        {          
            // allowing starts at 2 for publication 1 or 2, and at 1 otherwise. It then subtracts
            // the number in parentheses in each page name, counting only details whose
            // contractCanceled is ''. For example, two details on "Cover (0.5)" give 2 - 1.0 =
            // 1.0. When no detail matches, SUM is NULL, the difference is NULL, and IsNull turns
            // it into 0.
            string sql = @"insert into ExclusiveRep(category,mailing,allowing,area,area_id,month)
                select 'Cover Bars' as category,rs.displaycode as mailing,IsNull(
                (
                 SELECT Case When rs.publication_id in (1,2)
                             Then 2
                             Else 1
                        End
                          - Sum(Case When CharIndex('(', pr.page) > 0
                                     Then Convert(numeric(5, 2), SubString(pr.page,
                                                                           CharIndex('(', pr.page) + 1,
                                                                           CharIndex(')', pr.page) - CharIndex('(', pr.page) - 1
                                                                          )
                                                 )
                                     Else 0.0
                                End
                               )
                 FROM      salesdetails sd
                 LEFT JOIN pagerequest pr ON pr.id = sd.pagerequest
                 WHERE sd.release_id = rs.id AND sd.contractCanceled = '' AND CharIndex('(', pr.page) > 0
                ), 0) As allowing,ar.area as area, ar.id as area_id,rs.release_month_num as month
                from releaseschedule rs 
                left join areas ar on rs.area_id = ar.id
                where rs.active='Y' and rs.mailingGroup in (@cond1) @cond3
            ";
            string cond1_param = "", cond3_param = "";
            // The mailing-group ids are spliced in as literals after ToIdList normalises them.
            cond1_param = ToIdList(mails_ids);

            // With no areas chosen, the filter is ar.id <> -99. This also drops releases that have
            // no area row, because NULL <> -99 is not true.
            if (selected_areas.Trim() == string.Empty)
                cond3_param = " and ar.id <> -99 ";
            else
                cond3_param = " and ar.id in(" + ToIdList(selected_areas) + ") ";


            sql = sql.Replace("@cond1", cond1_param);
            sql = sql.Replace("@cond3", cond3_param);
            // The insert runs before the optional delete, so the delete can see the rows just
            // added.
            executeSql(sql);
            // Cover Bars rows whose allowing text is a zero form or starts with '-' are removed.
            // This applies to the whole table, not only to the rows from this call.
            if (availableOnly)
            {
                string del_sql = "delete from ExclusiveRep where category = 'Cover Bars' and (allowing = '0.00' or allowing = '0.0' or allowing = '0' or allowing like '-%')";
                executeSql(del_sql);
            }   
        }

        /// <summary>
        /// Builds the same Cover Bars rows, except the starting cover size comes from
        /// dbo.GetCoverSizeByPublicationId for pubId rather than the fixed 2 or 1.
        /// </summary>
        public void MakeExclusivePageTableCoverBarswithPubId(string mails_ids, string selected_categs_str, string selected_areas,
           List<int> cat_list, bool availableOnly, int pubId)
        {
            // When no non-canceled detail has a parenthesised page, the IsNull fallback is the
            // full cover size for pubId. An unsold release therefore shows its whole size as
            // allowing.
            string sql = @"insert into ExclusiveRep(category,mailing,allowing,area,area_id,month)
                select 'Cover Bars' as category,rs.displaycode as mailing,IsNull(
                (
                 SELECT dbo.GetCoverSizeByPublicationId(" + pubId.ToString() + @")  
                          - Sum(Case When CharIndex('(', pr.page) > 0
                                     Then Convert(numeric(5, 2), SubString(pr.page,
                                                                           CharIndex('(', pr.page) + 1,
                                                                           CharIndex(')', pr.page) - CharIndex('(', pr.page) - 1
                                                                          )
                                                 )
                                     Else 0.0
                                End
                               )
                 FROM      salesdetails sd
                 LEFT JOIN pagerequest pr ON pr.id = sd.pagerequest
                 WHERE sd.release_id = rs.id AND sd.contractCanceled = '' AND CharIndex('(', pr.page) > 0
                ), dbo.GetCoverSizeByPublicationId(" + pubId.ToString() + @")) As allowing,ar.area as area, ar.id as area_id,rs.release_month_num as month
                from releaseschedule rs 
                left join areas ar on rs.area_id = ar.id
                where rs.active='Y' and rs.mailingGroup in (@cond1) @cond3
            ";
            string cond1_param = "", cond3_param = "";
            cond1_param = ToIdList(mails_ids);

            // As in the method above, selected_areas must not be null, and a blank value falls
            // back to the ar.id <> -99 filter.
            if (selected_areas.Trim() == string.Empty)
                cond3_param = " and ar.id <> -99 ";
            else
                cond3_param = " and ar.id in(" + ToIdList(selected_areas) + ") ";


            sql = sql.Replace("@cond1", cond1_param);
            sql = sql.Replace("@cond3", cond3_param);
            executeSql(sql);
            // The optional delete removes Cover Bars rows with zero or negative allowing,
            // including rows inserted by earlier calls.
            if (availableOnly)
            {
                string del_sql = "delete from ExclusiveRep where category = 'Cover Bars' and (allowing = '0.00' or allowing = '0.0' or allowing = '0' or allowing like '-%')";
                executeSql(del_sql);
            }
        }
    }
   
}
