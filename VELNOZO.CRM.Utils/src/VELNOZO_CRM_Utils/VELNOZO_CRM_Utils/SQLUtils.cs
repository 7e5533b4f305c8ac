/*
 * Data-access helpers for a SQL Server CRM database: tags, release-schedule lookups, client
 * statuses, digital and envelope orders, and revenue totals. Each method builds its SQL as text
 * and makes its own SqlConnection from the field m_conn_str, which is the only state the methods
 * share. Reads fill a new DataTable through SqlDataAdapter, which opens and closes the connection
 * itself; writes open and close the connection by hand. querySql and querySqlToTable are shared by
 * several lookups that only need rows back. The tag methods work as a set: GetTagsSources lists
 * the tags that can be chosen, GetTags lists a contact's tags, and SaveTags and DelTags add and
 * remove rows in contactdetails_tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Domain;
using System.Windows.Forms;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Linq;
using System.Dynamic;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Runs one UNION of pending (stage 'P') magazine, envelope and envelope-cover orders with
        /// future dates, summed per customer, tracking number and month. The INTO clause in the
        /// first branch makes SQL Server write the whole union into a new table OpenOrdersData, so
        /// the statement fails if that table already exists. Magazine rows need a first-of-month
        /// date strictly after now; envelope rows need a mailing date on or after now. Rows whose
        /// status code is NULL fail the &lt;&gt; comparisons and are left out.
        /// </summary>
        void MakeTempOpenOrders()
        {
            // The magazine month is built as text from mailingYear, '-', release_month_num and
            // '-01', then converted to a date, so a month number 3 gives the first day of March of
            // that year.
            string sql = "SELECT 'Magazine' as product, cd.customNum as 'CustomerID', sd.trackingNumberINT, cd.companyname as 'Customer', cs.statusName as 'CustomerStatus',\r\n\tus.shortname as 'RepMgr', u.shortname as 'Rep',\r\n\t(CONVERT(date,CONVERT(VARCHAR(4),rs.mailingYear)+'-'+CONVERT(VARCHAR(2),rs.release_month_num)+'-01')) as Month,\r\n\tSUM(sd.subtotal) as Total\r\ninto OpenOrdersData FROM contactdetails cd\r\nleft join clientstatus cs on cs.statusId=cd.clientStatus\r\nleft join salesheader sh on sh.lead_id=cd.id\r\nleft join users u on u.id=sh.assignedto\r\nleft join users us on us.id=u.supervisorId\r\nleft join salesdetails sd on sd.salesheader_id=sh.id\r\nleft join releaseschedule rs on rs.id=sd.release_id\r\nWHERE sh.stage='P' and sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D'\r\nand CONVERT(date,CONVERT(VARCHAR(4),rs.mailingYear)+'-'+CONVERT(VARCHAR(2),rs.release_month_num)+'-01') > GETDATE()\r\nGROUP BY cd.customNum, sd.trackingNumberINT, cd.companyname, cs.statusName,\r\n\tus.shortname, u.shortname, rs.mailingYear, rs.release_month_num\r\nUNION\r\nSELECT 'Envelope' as product, cd.customNum as 'CustomerID', eo.tracking, cd.companyname as 'Customer',\r\n\tcs.statusName as 'CustomerStatus',\r\n\tus.shortname as 'RepMgr', u.shortname as 'Rep',\r\n\tCONVERT(date, em.date) as Month, SUM(eo.subtotal) as Total\r\nFROM contactdetails cd\r\nleft join clientstatus cs on cs.statusId=cd.clientStatus\r\nleft join salesheader sh on sh.lead_id=cd.id\r\nleft join users u on u.id=sh.assignedto\r\nleft join users us on us.id=u.supervisorId\r\nleft join envelope_order eo on eo.header_id=sh.id\r\nleft join envelope_mailing em on em.id=eo.mailing_id\r\nWHERE sh.stage='P' and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'\r\nand em.date >= GETDATE()\r\nGROUP BY cd.customNum, eo.tracking, cd.companyname, cs.statusName,\r\n\tus.shortname, u.shortname, em.date\r\nUNION\r\nSELECT 'Envelope Cover' as product, cd.customNum as 'CustomerID', eco.Tracking, cd.companyname as 'Customer',\r\n\tcs.statusName as 'Customer Status',\r\n\tus.shortname as 'RepMgr', u.shortname as 'Rep',\r\n\tCONVERT(date, em.date) as Month, SUM(eco.subtotal) as Total\r\nFROM contactdetails cd\r\nleft join clientstatus cs on cs.statusId=cd.clientStatus\r\nleft join salesheader sh on sh.lead_id=cd.id\r\nleft join users u on u.id=sh.assignedto\r\nleft join users us on us.id=u.supervisorId\r\nleft join envelope_cover_order eco on eco.header=sh.id\r\nleft join envelope_mailing em on em.id=eco.mailing_id\r\nWHERE sh.stage='P' and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'\r\nand em.date >= GETDATE()\r\nGROUP BY cd.customNum, eco.Tracking, cd.companyname, cs.statusName,\r\n\tus.shortname, u.shortname, em.date\r\n\t\r\nORDER BY cd.companyname";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(sql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
        }
        /// <summary>
        /// Returns every active tag with its group name. mdi values 0, 4 and 5 mean no group
        /// filter; any other value keeps only groups whose MDIVer equals mdi.
        /// </summary>
        public List<TagsDTO> GetTagsSources(int mdi)
        {
            string params_str = "";
            // For example, mdi 2 gives " and tg.MDIVer = 2", while mdi 4 leaves the text empty and
            // returns tags from all groups.
            if (mdi == 5 || mdi == 0 || mdi == 4)
                params_str = "";
            else
                params_str = " and tg.MDIVer = " + mdi.ToString();
            string strSql = "select t.ID, tg.Name as GrName, t.Name from tags t\r\nleft join tag_group tg on tg.ID = t.GroupID\r\nwhere t.Active = 'Y' @param_str";
            // @param_str is a plain text placeholder, not a SQL parameter: Replace puts the filter
            // text, or nothing, straight into the statement.
            strSql = strSql.Replace("@param_str", params_str);
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            List<TagsDTO> res = new List<TagsDTO>();
            for (int i = 0; i < t.Rows.Count; i++)
            {
                TagsDTO tg = new TagsDTO();
                // ID is read through its string form, so a NULL ID would give an empty string and
                // Convert.ToInt32 would throw.
                tg.TagID = Convert.ToInt32(t.Rows[i]["ID"].ToString());
                tg.Name = t.Rows[i]["Name"].ToString();
                tg.GroupName = t.Rows[i]["GrName"].ToString();
                res.Add(tg);
            }
            return res;
        }
        /// <summary>
        /// Deletes the given tags from one contact. tags is a comma-separated id list and passes
        /// through SafeIdList first, so items that are not numbers are dropped.
        /// </summary>
        public void DelTags(int lead_id, string tags)
        {
            // If no item in tags parses as a number, the list is empty and "in ()" is not valid
            // SQL; the error then lands in the catch below.
            string strSql = "delete from contactdetails_tag where ContactID = " + lead_id.ToString() + " and TagID in (" + SafeIdList(tags) + ")";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            // The connection is opened outside the try, so a failure to connect reaches the caller
            // instead of the message box.
            conn.Open();
            comm.CommandText = strSql;
            try
            {
                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Errors from the delete are shown to the user in a WinForms message box and not
                // passed on, so the caller cannot tell whether rows were removed.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            conn.Close();
        }
        /// <summary>
        /// Adds each tag in the list to the contact, one insert and one connection per tag. A null
        /// list throws when Count is read; an empty list does nothing.
        /// </summary>
        public void SaveTags(int lead_id, List<TagsDTO> tg)
        {
            for (int i = 0; i < tg.Count; i++)
            {
                SaveTags(lead_id, tg[i].TagID);
            }
        }
        /// <summary>
        /// Inserts one (ContactID, TagID) row. Any error from the insert is ignored, so the loop in
        /// the public overload carries on with the next tag and the caller gets no sign of the
        /// failure.
        /// </summary>
        private void SaveTags(int lead_id, int tag)
        {
            string strSql = "insert into contactdetails_tag (ContactID, TagID) Values(" + lead_id.ToString() + "," + tag.ToString() + ")";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            conn.Open();
            comm.CommandText = strSql;
            try
            {
                comm.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }
            conn.Close();
        }

        /// <summary>
        /// Turns a comma-separated string into a comma-separated list of whole numbers for an IN
        /// clause. Each item is trimmed and kept only if it parses as a long, and is then written
        /// back in its parsed form. For example "3, x,012" gives "3,12". Null input, or input with
        /// no numeric item, gives an empty string.
        /// </summary>
        private static string SafeIdList(string ids)
        {
            List<string> res = new List<string>();
            if (ids == null)
                return "";
            foreach (string part in ids.Split(','))
            {
                long val;
                if (long.TryParse(part.Trim(), out val))
                    res.Add(val.ToString());
            }
            return string.Join(",", res);
        }

        /// <summary>
        /// Returns all tags, active or not, with their group name as GR and a combined "group -
        /// tag" label as NNN. Rows are sorted by group name and then tag name. The group join is a
        /// left join, so tags without a group are still listed.
        /// </summary>
        public DataTable GetAllTags()
        {
            string strSql = "select t.ID, t.Name, tg.Name as GR, tg.Name + ' - ' + t.Name as NNN from Tags t\r\nleft join tag_group tg on tg.ID =t.GroupID order by tg.Name, t.Name";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            return t;
        }

        /// <summary>
        /// Returns the due date of one release-schedule row as day, short month name and four-digit
        /// year in the current culture. It returns "" when there is no row or the value cannot be
        /// read as a date, and returns the value unchanged when it is blank, which also covers
        /// NULL, since DBNull becomes an empty string.
        /// </summary>
        public string GetStringDueDateFromrelSchedule(int id)
        {
            string strSql = "select due_date from releaseschedule where id = " + id.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            if (t.Rows.Count == 0)
                return "";
            string res = t.Rows[0]["due_date"].ToString();
            if (res.Trim() == string.Empty)
                return res;
            DateTime? dt = null;
            try
            {
                // Convert.ToDateTime parses the text form of the column using the current culture,
                // so the result depends on how the value was turned into text.
                dt = Convert.ToDateTime(res);
            }
            catch
            {
                return "";
            }
            res = dt.Value.ToString("dd-MMM-yyyy");
            return res;

        }
        /// <summary>
        /// Returns the mailing number of one release-schedule row as text, or "" if the row does
        /// not exist or the value is NULL.
        /// </summary>
        public string GetMailingNumFromRelSchedule(int id)
        {
            string strSql = "select mailingnum from releaseschedule where id = " + id.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            // A CommandTimeout of 0 lets this query run with no time limit.
            comm.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            if (t.Rows.Count == 0)
                return "";
            return t.Rows[0]["mailingnum"].ToString();
        }
        /// <summary>
        /// Returns the status name of one release-schedule row. Because of the left join, a row
        /// with no matching status still comes back, with an empty name.
        /// </summary>
        public string GetMagStatusFromRelSchedule(int id)
        {
            string strSql = @"select rls.name from releaseschedule rs
                             left join releasestatus rls on rls.status_id = rs.status_id
                             where rs.id = " + id.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            if (t.Rows.Count == 0)
                return "";
            return t.Rows[0]["name"].ToString();
        }
        /// <summary>
        /// Returns a date range that starts at the row's CPWeek date and ends four working days
        /// later, skipping Saturday and Sunday. It returns "" when there is no row or the date
        /// cannot be parsed, and returns the value unchanged when it is blank.
        /// </summary>
        public string GetCPWeekFromRelSchedule(int id)
        {
            string strSql = "select CPWeek from releaseschedule where id = " + id.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            // add_day is the number of working days to count forward from the start date.
            int add_day = 4;
            if (t.Rows.Count == 0)
                return "";
            string res = t.Rows[0]["CPWeek"].ToString();
            if (res.Trim() == string.Empty)
                return res;
            DateTime? dt, start_dt;
            try
            {
                dt = Convert.ToDateTime(res);
                start_dt = Convert.ToDateTime(res);
            }
            catch
            {
                return "";
            }
            // A weekend start moves to the next Monday, and that Monday counts as one of the
            // working days, so only three more are added.
            if (dt.Value.DayOfWeek == DayOfWeek.Saturday)
            {
                dt = dt.Value.AddDays(2);
                add_day = add_day - 1;
            }
            else
            {
                if (dt.Value.DayOfWeek == DayOfWeek.Sunday)
                {
                    dt = dt.Value.AddDays(1);
                    add_day = add_day - 1;
                }
            }
            // Whole working weeks are added as seven calendar days. With add_day of 3 or 4 this
            // adds nothing, and the remainder is handled below.
            dt = dt.Value.AddDays((add_day / 5) * 7);
            int addit_day_inweek = add_day % 5;
            // DayOfWeek runs from Sunday 0 to Saturday 6, so if counting the remaining days would
            // pass Friday (5), two more days are added to step over the weekend. Wednesday (3) + 4
            // = 7 > 5 ends on the next Tuesday. Monday (1) + 4 = 5 ends on Friday. A Saturday
            // start becomes Monday with 3 days and ends on Thursday.
            if ((int)dt.Value.DayOfWeek + addit_day_inweek > (int)DayOfWeek.Friday)
                addit_day_inweek = addit_day_inweek + 2;
            DateTime? end_dt = dt.Value.AddDays(addit_day_inweek);
            // The start shown is the original CPWeek value, even when it fell on a weekend. Only
            // the end date carries the year.
            return start_dt.Value.ToString("dd-MMM") + " - " + end_dt.Value.ToString("dd-MMM-yyyy");

        }
        /// <summary>
        /// Returns the distinct tags attached to one contact. mdi 0, 4 or 5 returns all of them;
        /// otherwise flag 0 keeps tags whose group MDIVer equals mdi, and any other flag keeps tags
        /// whose group MDIVer differs from mdi.
        /// </summary>
        public List<TagsDTO> GetTags(int mdi, int lead_id, int flag)
        {
            string params_str = "";
            if (mdi == 5 || mdi == 0 || mdi == 4)
                params_str = "";
            else
                if (flag == 0)
                    params_str = " and tg.MDIVer = " + mdi.ToString();
                else
                    params_str = " and tg.MDIVer <> " + mdi.ToString();
            // The placeholder comes straight after the contact id with no space; this works
            // because every non-empty filter text begins with a space. With the <> filter, tags
            // with no group or no MDIVer give NULL and are left out.
            string strSql = "select distinct ct.TagID, t.Name from contactdetails_tag ct\r\nleft join Tags t on t.ID = ct.TagID\r\nleft join tag_group tg on tg.ID = t.GroupID where ct.ContactID = " + lead_id.ToString() + "@param_str";
            strSql = strSql.Replace("@param_str", params_str);

            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            List<TagsDTO> res = new List<TagsDTO>();
            for (int i = 0; i < t.Rows.Count; i++)
            {
                TagsDTO tg = new TagsDTO();
                tg.TagID = Convert.ToInt32(t.Rows[i]["TagID"].ToString());
                tg.Name = t.Rows[i]["Name"].ToString();
                res.Add(tg);
            }
            return res;
        }
        /// <summary>
        /// Returns the status name of one contact, or "" if the contact does not exist or has no
        /// matching status.
        /// </summary>
        public string GetClientStatus(int client_id)
        {
            string strSql = @"select cl.statusName from contactdetails cd 
left join clientstatus cl on cl.statusId = cd.clientStatus
where cd.id = " + client_id.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            if (t.Rows.Count == 0)
                return "";
            return t.Rows[0]["statusName"].ToString();
        }
        /// <summary>
        /// Follows a docket number to its envelope order, sales header and contact, and returns
        /// that contact's status name. If the docket leads to more than one distinct status, only
        /// the first row is returned, and with no ORDER BY which row comes first is not fixed.
        /// </summary>
        public string GetClientStatusByDocketNum(int dock_num)
        {
            string strSql = @"select distinct stat.statusName from envelopedocket envd 
left join envelope_order eo on eo.order_num = envd.DocketOrderID
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join clientstatus stat on stat.statusId = cd.clientStatus
left join users u on u.id = sh.assignedto

where envd.DocketNumber = " + dock_num.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            if (t.Rows.Count == 0)
                return "";
            return t.Rows[0]["statusName"].ToString();
        }
        /// <summary>
        /// Returns the order id stored for a docket number as text, or "" when there is no such
        /// docket. If several rows share the number, the first one returned is used.
        /// </summary>
        public string GetOrderByDocket(int docket_num)
        {
            string strSql = "select DocketOrderID from envelopedocket where DocketNumber = " + docket_num.ToString();
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            if (t.Rows.Count == 0)
                return "";
            return t.Rows[0]["DocketOrderID"].ToString();
        }

        /// <summary>
        /// Returns all columns of the active client statuses with statusid above 2, sorted by
        /// statusid.
        /// </summary>
        public DataTable GetExtClStatuses()
        {
            string strSql = "select * from clientstatus where statusid > 2 and active='Y' order by statusid";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            return t;
        }
        /// <summary>
        /// Returns every payment method row, sorted by PaymentMethod.
        /// </summary>
        public DataTable GetPaymentMethods()
        {
            string strSql = "select * from paymentmethod order by PaymentMethod";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            return t;
        }
        /// <summary>
        /// Returns the last identity value generated for the named table, using IDENT_CURRENT. The
        /// table name is the one value in this class sent as a real SQL parameter, and null is sent
        /// as an empty string.
        /// </summary>
        public int GetIdent(string table_name)
        {
            string strSql = "select IDENT_CURRENT(@table_name) as IdentVal";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            comm.Parameters.AddWithValue("@table_name", (object)table_name ?? "");
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            // If IDENT_CURRENT returns NULL, for example for a name that is not a table with an
            // identity column, the value becomes "" and Convert.ToInt32 throws. Values beyond the
            // int range throw as well.
            return Convert.ToInt32(t.Rows[0]["IdentVal"].ToString());
        }

        /// <summary>
        /// Loads full sales-detail rows, with ad size, release, mailing group, page and payment
        /// texts, for the SID values of the selected view rows. An empty selection makes "in()" and
        /// the fill throws.
        /// </summary>
        public DataTable MakeSalesDetailsFromProdView(List<DataRowView> selContacts)
        {
            string sid_list = "";
            // The SID values are joined with commas exactly as they appear, for example 4, 9 and
            // 15 become "4,9,15"; they are not checked the way SafeIdList checks them.
            for (int i = 0; i < selContacts.Count; i++)
            {
                string str_cont_id = selContacts[i]["SID"].ToString();
                sid_list += str_cont_id;
                if (i < selContacts.Count - 1)
                    sid_list += ",";
            }
            // subtotal is computed here as circulation times rate rather than read from the stored
            // column. The inner joins drop any detail that lacks an ad size, release, mailing
            // group or page request.
            string strSql = "select a.adsizedesc as adsize, sd.balance, rs.circulation, sd.cleapDeals, sd.contractCanceled, sd.contractdate, sd.contractLength ,\r\nsd.contractNumber, sd.coverLogo, sd.depostit, rs.displaycode as DisplayCode, mg.mailingName as MailingName, rs.mailingnum as MailingNum,\r\nsd.EnterBy as EnterBy, sd.entry_date as Entry_Date, sd.exclusive, sd.gst, sd.id, sd.overwritecom, pr.page,\r\n(pt_text + '-' + ptd_text) as PaymentDisplayText, pp.name as PaymentPromotionText, sd.rate, sd.reasonCanceled, rs.release_month, sd.runOut, sd.sales_division, sd.signedcontract, rs.circulation * sd.rate as subtotal, sd.total,\r\nsd.trackingNumber, sd.trackingNumberINT, sd.PaymentMethodID, pm.PaymentMethod, sd.acct_note, sd.ModificationReason\r\nfrom salesdetails sd \r\ninner join adsize a on a.adsize = sd.adsize\r\ninner join releaseschedule rs on rs.id = sd.release_id\r\ninner join mailinggroup mg on mg.mailinggroupid = rs.mailinggroup\r\ninner join pagerequest pr on pr.id = sd.pagerequest\r\nleft join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id \r\nleft join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\nleft join paymentpromotion pp on pp.pp_id = sd.paymentpromotion_id \r\nleft join PaymentMethod pm on pm.id = sd.PaymentMethodID where sd.id in(" + sid_list + ")";
            DataTable srcTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(srcTable);
            return srcTable;
        }
        /// <summary>
        /// Loads digital orders by id with product, entering rep and payment texts, sorted by id. A
        /// missing payment promotion comes back as 0. If ids has no numeric item, the IN list is
        /// empty and the query fails.
        /// </summary>
        public DataTable GetDigitalOrders1(string ids)
        {
            string strSql = "select do.contract_date as ContractDate, do.franchise_rate, do.MonthDisp as MonthDisp, do.ID as ID, do.Note as Note, do.order_num as OrderNum, do.Month as Month, do.Fee as Fee, do.paymentdetail, ISNull(do.paymentpromotionid,0) as paymentpromotionid, do.paymentmethod, do.product_id, dp.product_name, do.header_id, do.contract_number, do.tracking_number, do.quantity, do.status, do.reason,(pt_text + '-' + ptd_text) as Paymenttext, pp.Name as paymentpromotiontext, pm.PaymentMethod as PaymentMethodName, do.tax, \r\ndo.price, do.discount, do.subtotal, do.total, do.date_created, do.date_modified, u.fname + ' ' + u.lname as REP, do.commission, do.ModificationReason, do.bookingType_id\r\nfrom digital_order do\r\nleft join digital_products dp on dp.id = do.product_id\r\nleft join users u on u.id = do.entered_by\r\nleft join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail\r\nleft join paymentpromotion pp on pp.pp_id = do.paymentpromotionid\r\nleft join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\nleft join paymentmethod pm on pm.id = do.paymentmethod\r\nwhere do.id in(" + SafeIdList(ids) + ") order by do.id";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            return t;
        }

        /// <summary>
        /// Returns the first and last name of the user assigned to a sales header, joined by a
        /// space. It returns "" when the header does not exist, and a single space when the header
        /// has no matching user, because both names are then NULL.
        /// </summary>
        public string getSalesRep(int header)
        {
            string sql = "select distinct u.fname,u.lname from salesheader sh \r\n                left join users u on sh.assignedto = u.id \r\n                where sh.id=" + header.ToString();
            DataRowCollection row = querySql(sql);
            if (row == null || row.Count == 0) return "";
            DataRow current = row[0];

            return current["fname"].ToString() + " " + current["lname"].ToString();
        }
        /// <summary>
        /// Runs any SQL text and returns only the rows; the DataTable behind them is created anew
        /// on each call.
        /// </summary>
        public DataRowCollection querySql(string comm_str)
        {
            return querySqlToTable(comm_str).Rows;
        }
        /// <summary>
        /// Runs the given SQL text as is and returns a new table. No parameters are added and no
        /// errors are caught, so any failure goes back to the caller.
        /// </summary>
        public DataTable querySqlToTable(string comm_str)
        {
            DataTable sourceTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(sourceTable);
            return sourceTable;
        }
        /// <summary>
        /// Counts the distinct areas of a header's sales details entered within month_num months
        /// before the header's ShDateMod. It returns "" for no area, "SM" for one and "MM" for more
        /// than one.
        /// </summary>
        public string GetMultiSingleAreaWithinMonths(int header, int month_num)
        {
            // For month_num 6 the filter reads entry_date >= dateadd(mm,-6,ShDateMod). DISTINCT
            // counts a NULL area as one value, so details with no area still add one to the count.
            string sql = "select distinct ar.id from salesheader sh \r\n                left join salesdetails sd on sh.id = sd.salesheader_id \r\n                left join releaseschedule rs on rs.id = sd.release_id\r\n                left join areas ar on ar.id = rs.area_id \r\n                where sh.id=" + header.ToString() + " and sd.entry_date >= dateadd(mm,-" + month_num.ToString() + ",sh.ShDateMod)";
            DataRowCollection row = querySql(sql);
            if (row == null) return "";
            int row_count = row.Count;
            if (row_count == 0) return "";
            if (row_count == 1) return "SM"; else return "MM";
        }

        /// <summary>
        /// Returns the names of the digital products a header ordered within month_num months
        /// before its ShDateMod, joined by commas in order id order. Repeated products appear more
        /// than once, and a missing product name leaves an empty item.
        /// </summary>
        public string GetDigitalProductsWithinMonths(int header, int month_num)
        {
            string sql = @"select dp.product_name from digital_order do
            left join digital_products dp on dp.id = do.product_id
            left join salesheader sh on sh.id = do.header_id 
            where do.header_id = " + header.ToString() + " and do.date_created >= dateadd(mm,-" + month_num.ToString() + ",sh.ShDateMod) order by do.id";
            DataRowCollection row = querySql(sql);
            string retRes = "";
            if(row != null && row.Count > 0)
            {
                for(int i = 0; i < row.Count; i++)
                {
                    DataRow rr = row[i];
                    retRes += rr["product_name"].ToString();
                    if (i < row.Count - 1) retRes += ",";
                }
            }
            return retRes;
        }

        /// <summary>
        /// Adds up the subtotals of one client's uncanceled orders dated after InHomeDate and
        /// returns the sum as text in the current culture. type "I" uses envelope orders by
        /// mailing_date, "C" envelope cover orders by mailing_date, and "M" magazine details by
        /// CPWeek.
        /// </summary>
        public string GetTotalRevenueForJira(int ClientId, string InHomeDate, string type)
        {
            decimal retRes = 0;
            string sql = "";
            if(type == "I")
            {
                // Single quotes in InHomeDate are doubled so the value stays inside its SQL string
                // literal. A NULL status counts as uncanceled here. Because of DISTINCT, rows that
                // match in every selected column, including subtotal, are added only once.
                sql = "select distinct eo.subtotal, u.fname,u.lname,ps.name as prodname,ps.shortname as prodshortname,ers.e_signoff_date as ArtApprovalDate,ers.inserting_date as UploadingDate,ers.mailing_date as InHomeDate,case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End as SoloReqDate,cd.Tier,cd.ARC as AccountClassification,em.code as MailingNum  \r\n                    from envelope_order eo \r\n                    left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n                    left join envelope_area ea on ea.id = eoa.area_id\r\n                    left join envelope_mailing em on em.id = eo.mailing_id\r\n                    left join publications ps on ps.id = em.publicationid\r\n                    left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id\r\n                    left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign\r\n                    left join salesheader sh on sh.id = eo.header_id\r\n                    left join users u on u.id = sh.assignedto \r\n                    left join contactdetails cd on sh.lead_id = cd.id\r\n                    where cd.id =" + ClientId.ToString() + " and mailing_date > '"+ InHomeDate.ToString().Replace("'", "''") +"' and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'  ) or eo.status is null)";
            }
            else if(type == "C")
            {
                // Cover orders include order_num in the selection, so two orders with the same
                // subtotal still count separately.
                sql = "select distinct eco.order_num, eco.subtotal, em.code as MailingNum  \r\n                    from envelope_cover_order eco\r\n                    left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID\r\n\t\t\t\t\tleft join salesheader sh on sh.id = eco.header\r\n\t\t\t\t\tleft join users u on u.id = sh.assignedto\r\n\t\t\t\t\tleft join contactdetails cd on cd.id =sh.lead_id\r\n\t\t\t\t\tleft join envelope_area ea on ea.id = ecoa.ZoneID\r\n\t\t\t\t\tleft join envelope_mailing em on em.id = eco.mailing_id\r\n                    left join publications ps on ps.id = em.publicationid\r\n                    left join envelope_release_schedule ers on ers.mailing_id = eco.mailing_id and ers.campaign = ea.campaign\r\n                    where cd.id =" + ClientId.ToString() + " and mailing_date > '"+ InHomeDate.ToString().Replace("'", "''") + "' and ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)";
            }
            else if(type == "M")
            {
                // Inner joins mean a magazine detail counts only if it has a production row, an
                // assigned user and a publication. Rows are kept distinct by release id and
                // subtotal, so two details on the same release with equal subtotals count once.
                sql = "select distinct RS.id, sd.subtotal, rs.release_month,rs.mailingYear, rs.CPWeek as InHomeDate\r\n                    from contactdetails cd inner join \r\n                    salesheader sh on sh.lead_id = cd.id inner join \r\n                    salesdetails sd on sh.id = sd.salesheader_id inner join\r\n                    production p on p.salesdetail_id = sd.id inner join \r\n                    users u on sh.assignedto = u.id \r\n                    inner join releaseschedule rs on rs.id = sd.release_id \r\n                    inner join publications ps on rs.publication_id = ps.id \r\n                    left join categories c on c.id = sh.category_id left join \r\n                    pagerequest pr on pr.id = sd.pagerequest left join \r\n                    paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join\r\n                    users u1 on sh.coordID = u1.id left join\r\n                    clientstatus cs on cs.statusId = cd.clientStatus\r\n                    where cd.id =" + ClientId.ToString() + " and CPWeek > '"+ InHomeDate.ToString().Replace("'", "''") + "' and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null)";
            }
            // For any type other than I, C or M the SQL text stays empty and running it throws.
            DataRowCollection row = querySql(sql);
            if(row != null && row.Count > 0)
            {
                for(int i = 0; i < row.Count; i++)
                {
                    DataRow cur = row[i];
                    // A NULL subtotal becomes an empty string, which Convert.ToDecimal cannot
                    // parse, so it throws rather than adding zero.
                    retRes += Convert.ToDecimal(cur["subtotal"].ToString());
                }
            }
            return retRes.ToString();
        }
        /// <summary>
        /// Returns a header's digital orders whose Month falls in the given calendar year, with
        /// product, rep, last modifier, payment texts and booking type, sorted by id. Orders with
        /// no booking type are joined to the booking type whose Id is 1.
        /// </summary>
        public DataTable GetDigitalOrders(int header, int year)
        {
            string strSql = @"select do.contract_date as ContractDate, do.mgrnote, do.franchise_rate, do.MonthDisp as MonthDisp, do.ID as ID, do.Note as Note, do.order_num as OrderNum, do.Month as Month, do.Fee as Fee, do.paymentdetail, ISNull(do.paymentpromotionid,0) as paymentpromotionid, do.paymentmethod, do.product_id, dp.product_name, do.header_id, do.contract_number, do.tracking_number, do.quantity, do.status, do.reason,(pt_text + '-' + ptd_text) as Paymenttext, pp.Name as Paymentpromotiontext, pm.PaymentMethod as PaymentMethodName, do.tax, 
do.price, do.discount, do.subtotal, do.total, do.date_created, do.date_modified, u.fname + ' ' + u.lname as REP, u1.fname + ' ' + u1.lname as ModBy, do.commission , do.ModificationReason
,bt.Name as BookingType, bt.ID as BookingTypeID 
from digital_order do
left join digital_products dp on dp.id = do.product_id
left join users u on u.id = do.entered_by
left join users u1 on u1.id = do.modby_id
left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail
left join paymentpromotion pp on pp.pp_id = do.paymentpromotionid
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentmethod pm on pm.id = do.paymentmethod
left join booking_types bt on ISNULL(do.bookingType_id, 1) = bt.Id
where YEAR(do.Month) = " + year.ToString() + " and do.header_id = " + header.ToString()+" order by do.id";
            DataTable t = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(strSql, conn);
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(t);
            return t;
        }
    }
}
