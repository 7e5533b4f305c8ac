/*
 * Reads and writes CRM records in SQL Server through ADO.NET: announcements, reassignment history,
 * contact-detail attachments, user budgets, estimated order values and art-production dates on
 * production rows, plus lists of order ids for invoice synchronization. Writes use one of two
 * patterns. One fills a DataSet with a SqlDataAdapter and lets a SqlCommandBuilder derive the
 * INSERT or UPDATE that da.Update sends. The other runs a SqlCommand directly and shows any
 * execution error in a MessageBox instead of throwing. Each method creates its own connection from
 * m_conn_str, so calls share no state and need no order. BuildIdListParameters turns a
 * comma-separated id string into SQL parameters for the three queries that filter with in(...).
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Security.Policy;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Inserts one announcement. The select of the whole table exists to give the DataSet its
        /// schema, so NewRow has every column, and so the command builder can derive the INSERT
        /// from the column list. Update then sends only the row added here.
        /// </summary>
        public void SaveAnnouncement(AnnouncementsDTO item)
        {
            string sql_select = "select * from Announcements";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql_select, conn);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "Announcements");
            // The builder attaches itself to the adapter. Without it, da.Update has no
            // InsertCommand and throws for the added row.
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);

            // NewRow returns a detached row shaped like the table. The id column is never assigned
            // in this method.
            DataRow dr = myDataSet.Tables["Announcements"].NewRow();

            //id, user_id, message, subject, date_created, mdi_mask
           
            dr["user_id"] = item.user_id;
            dr["message"] = item.message;
            dr["subject"] = item.subject;
            dr["date_created"] = item.date_created;
            // The DTO's mdi_id is stored in the mdi_mask column. The readers below map it back
            // into mdi_id.
            dr["mdi_mask"] = item.mdi_id;
            dr["importance"] = item.importance;           

            // Adding the row gives it the Added state, and that state is what makes Update issue
            // an INSERT for it.
            myDataSet.Tables["Announcements"].Rows.Add(dr);

            // apply changes
            da.Update(myDataSet, "Announcements");
        }

        /// <summary>
        /// Writes one reassignment record. RepBefore and RepAfter are always written as empty
        /// literals, and only the coordinator fields carry values.
        /// </summary>
        public void saveReassignHistory(string ReassignDate, string company, string CoordBefore, string CoordAfter, string ReassignedBy)
        {
            string sql_insert = "insert into reassignhistory (ReassignDate, Company, RepBefore, RepAfter, CoordBefore, CoordAfter, ReassignedBy) Values(@ReassignDate, @Company, '', '', @CoordBefore, @CoordAfter, @ReassignedBy)";
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // The connection is opened outside the try, so a failure to connect propagates to the
            // caller. Only a failure of the insert itself is caught and shown.
            conn.Open();

            cmd.CommandText = sql_insert;
            // A parameter whose value is a plain null counts as not supplied and makes the command
            // fail, so every null argument is sent as an empty string.
            cmd.Parameters.AddWithValue("@ReassignDate", (object)ReassignDate ?? "");
            cmd.Parameters.AddWithValue("@Company", (object)company ?? "");
            cmd.Parameters.AddWithValue("@CoordBefore", (object)CoordBefore ?? "");
            cmd.Parameters.AddWithValue("@CoordAfter", (object)CoordAfter ?? "");
            cmd.Parameters.AddWithValue("@ReassignedBy", (object)ReassignedBy ?? "");
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Execution errors are swallowed by the catch, so this Close also runs after a failed
            // insert. The caller is not told that the insert failed.
            conn.Close();

        }
        /// <summary>
        /// Deletes announcements whose date_created lies between from and to, with both ends
        /// inclusive. The bounds arrive as strings, and SQL Server converts them when comparing.
        /// Null bounds are sent as empty strings. Error handling matches saveReassignHistory.
        /// </summary>
        public void DeleteAnnouncements(string from, string to)
        {
            string sql_delete = "delete from Announcements where date_created <= @to and date_created >= @from";
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            cmd.CommandText = sql_delete;
            cmd.Parameters.AddWithValue("@to", (object)to ?? "");
            cmd.Parameters.AddWithValue("@from", (object)from ?? "");
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            conn.Close();
        }

        // данные для новостного окошка
        public List<AnnouncementsDTO> GetAnnouncments1(int user_id)
        {           
            List<AnnouncementsDTO> itemList = new List<AnnouncementsDTO>();

            // A user_id of -99 turns the filter off, so the query returns the latest announcements
            // from every user. Any other value limits the result to that user's announcements.
            string wherecondstr = "";
            if( user_id != -99)
            {
                // user_id is an int, so only digits and a possible minus sign enter the SQL text
                // here.
                wherecondstr = " where an.user_id = " + user_id.ToString() + " ";
            }

            DateTime currentdate = DateTime.Now;
            DateTime period = currentdate.AddDays(-7);
            string currentdatestr = currentdate.ToString("yyyy/MM/dd");
            string perioddatestr = period.ToString("yyyy/MM/dd");

            // Returns the five rows with the highest id, newest first when ids increase. Because
            // of the left join, an announcement keeps its place even when its user row is missing.
            // user_name then concatenates to NULL under SQL Server's default null handling and is
            // read back as an empty string.
            string sql = @"select top(5) u.fname + ' ' + u.lname as user_name, an.id, an.user_id, an.message, an.subject, an.date_created, an.mdi_mask, an.importance 
             from announcements an
             left join users u on u.id = an.user_id @wherecondstr order by id desc";

            // A textual substitution rather than a parameter. When wherecondstr is empty, the
            // query has no where clause at all.
            sql = sql.Replace("@wherecondstr", wherecondstr);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // Fill opens the closed connection itself and closes it again when done.
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn));
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AnnouncementsDTO item = new AnnouncementsDTO();

                // These fields are read through ToString and then Convert. A NULL in any int or
                // date column becomes an empty string, so the conversion throws and the whole call
                // fails.
                item.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                item.user_id = Convert.ToInt32(dt.Rows[i]["user_id"].ToString());
                item.message = dt.Rows[i]["message"].ToString();
                // message1 keeps the text exactly as stored. message loses every CR and LF, so
                // "a\r\nb" becomes "ab" with no space added.
                item.message1 = item.message;
                item.message = item.message.Replace("\n", "");
                item.message = item.message.Replace("\r", "");
                item.subject = dt.Rows[i]["subject"].ToString();
                item.date_created = Convert.ToDateTime(dt.Rows[i]["date_created"].ToString());
                item.mdi_id = Convert.ToInt32(dt.Rows[i]["mdi_mask"].ToString());
                item.importance = Convert.ToInt32(dt.Rows[i]["importance"].ToString());
                item.user_name = dt.Rows[i]["user_name"].ToString();

                // Maps the stored mask to a label: 0 gives Sales, 1 gives Admin, and every other
                // value, including negative ones, gives Management.
                if (item.mdi_id == 0)
                {
                    item.mdi_str = "Sales";
                }
                else if(item.mdi_id == 1)
                {
                    item.mdi_str = "Admin";
                }
                else
                {
                    item.mdi_str = "Management";
                }

                // Only 0 is Regular. Any other value, for example 2, is labelled High.
                if (item.importance == 0)
                {
                    item.importance_str = "Regular";
                }
                else
                {
                    item.importance_str = "High";
                }


                itemList.Add(item);
            }

            return itemList;

        }
       

        /// <summary>
        /// Uses the same projection as GetAnnouncments1, but returns up to 50 rows with no user
        /// filter. It leaves message1, mdi_str and importance_str unset and does not strip line
        /// breaks from message.
        /// </summary>
        public List<AnnouncementsDTO> GetAnnouncments()
        {
            List<AnnouncementsDTO> itemList = new List<AnnouncementsDTO>();

            DateTime currentdate = DateTime.Now;
            DateTime period = currentdate.AddDays(-7);
            string currentdatestr = currentdate.ToString("yyyy/MM/dd");
            string perioddatestr = period.ToString("yyyy/MM/dd");

            string sql = @"select top(50) u.fname + ' ' + u.lname as user_name, an.id, an.user_id, an.message, an.subject, an.date_created, an.mdi_mask, an.importance 
             from announcements an
             left join users u on u.id = an.user_id
             order by id desc";  

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sql, conn));
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AnnouncementsDTO item = new AnnouncementsDTO();

                item.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                item.user_id = Convert.ToInt32(dt.Rows[i]["user_id"].ToString());
                item.message = dt.Rows[i]["message"].ToString();
                item.subject = dt.Rows[i]["subject"].ToString();
                item.date_created = Convert.ToDateTime(dt.Rows[i]["date_created"].ToString());
                item.mdi_id = Convert.ToInt32(dt.Rows[i]["mdi_mask"].ToString());
                item.importance = Convert.ToInt32(dt.Rows[i]["importance"].ToString());
                item.user_name = dt.Rows[i]["user_name"].ToString();

                itemList.Add(item);
            }

            return itemList;
        }


        /// <summary>
        /// Inserts one attachment record, following the same load-schema, add-row, Update pattern
        /// as SaveAnnouncement.
        /// </summary>
        public void SaveNewAtth(ContactDetailsAttachmentsDTO item)
        {
            string sql_select = "select * from contactdetails_attachments";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql_select, conn);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "contactdetails_attachments");
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);

            DataRow dr = myDataSet.Tables["contactdetails_attachments"].NewRow();

            //id, contactdetails_id, user_id, date_created, description, content_type
            dr["contactdetails_id"] = item.contactdetails_id;
            dr["user_id"] = item.user_id;
            dr["date_created"] = item.date_created;
            dr["attachment_id"] = item.attachment_id;
            dr["content_type"] = item.content_type;
            dr["description"] = item.description;


            myDataSet.Tables["contactdetails_attachments"].Rows.Add(dr);

            // apply changes
            da.Update(myDataSet, "contactdetails_attachments");
        }

        /// <summary>
        /// Finds the attachment row by lead id and old attachment id, then overwrites its fields.
        /// When no row matches, nothing is written and no error is raised. When several rows match,
        /// only the first is changed. The builder can only derive the UPDATE if select * returns a
        /// primary key or unique column.
        /// </summary>
        public void UpdateAtth(ContactDetailsAttachmentsDTO item, string old_attchment_id)
        {
            string sql = "select * from contactdetails_attachments where contactdetails_id = " + item.contactdetails_id.ToString() + " and attachment_id = @old_attchment_id";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand selectCmd = new SqlCommand(sql, conn);
            selectCmd.Parameters.AddWithValue("@old_attchment_id", (object)old_attchment_id ?? "");
            SqlDataAdapter da = new SqlDataAdapter(selectCmd);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "contactdetails_attachments");
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);

            // Only one table was filled, so Tables[0] is the same table as
            // "contactdetails_attachments".
            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                // The attachment id itself is replaced. After this call, the row can only be found
                // by item.attachment_id, no longer by old_attchment_id.
                myDataSet.Tables["contactdetails_attachments"].Rows[0]["attachment_id"] = item.attachment_id;
                myDataSet.Tables["contactdetails_attachments"].Rows[0]["user_id_mod"] = item.user_id_mod;
                myDataSet.Tables["contactdetails_attachments"].Rows[0]["date_modified"] = item.date_modified;
                myDataSet.Tables["contactdetails_attachments"].Rows[0]["description"] = item.description;
                myDataSet.Tables["contactdetails_attachments"].Rows[0]["content_type"] = item.content_type;

                // apply changes
                da.Update(myDataSet, "contactdetails_attachments");
            }
        }

        /// <summary>
        /// Deletes every attachment row of the lead with the given attachment id. The lead id is
        /// concatenated as an int, and the attachment id is a parameter. Errors are shown and
        /// swallowed as in saveReassignHistory.
        /// </summary>
        public void DeleteAtth(int lead_id, string atth_id)
        {
            string sql_delete = "delete from contactdetails_attachments where contactdetails_id = " + lead_id.ToString() + " and attachment_id = @atth_id";
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            cmd.CommandText = sql_delete;
            cmd.Parameters.AddWithValue("@atth_id", (object)atth_id ?? "");
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            conn.Close();
        }

        /// getting SelectionSynchronizeInvInsCRM
        /// 
        public List<SynchronizeInvStatusCRM> GetSelectionSynchronizeInvInsCRM2(List<DocketProdView> dpList)
        {
            // Touches no database. It makes one item per docket with a fixed company and type "I",
            // so dockets with EnvelopeOrderID 10 and 11 give OrderIDs "10" and "11". A null or
            // empty list gives an empty result.
            var result = new List<SynchronizeInvStatusCRM>();


            if (dpList != null && dpList.Count > 0)
            {


                for (int i = 0; i < dpList.Count; i++)
                {
                    DocketProdView dp = dpList[i];
                    SynchronizeInvStatusCRM item = new SynchronizeInvStatusCRM();
                    item.Company = "VELNOZO";
                    item.Type = "I";
                    item.OrderID = dp.EnvelopeOrderID.ToString();
                    result.Add(item);
                }
            }
            return result;

        }

        /// <summary>
        /// Runs one query per mailing in indiv_list and keeps the result in the same order. Each
        /// mailing needs at least one envelope_order row for this order number, otherwise Rows[0]
        /// throws. When several rows exist, the first row's id is used.
        /// </summary>
        public List<SynchronizeInvStatusCRM> GetSelectionSynchronizeInvInsCRM(int order_num, List<IndividualMailingFinDTO> indiv_list)
        {
            var result = new List<SynchronizeInvStatusCRM>();

            for (int i = 0; i < indiv_list.Count; i++)
            {
                string sql = "select * from envelope_order where order_num = " + order_num.ToString() + " and mailing_id = " + indiv_list[i].mailing_id.ToString();

                DataTable dt = new DataTable();
                SqlConnection conn = new SqlConnection(m_conn_str);
                SqlDataAdapter da = new SqlDataAdapter(sql, conn);
                da.Fill(dt);

                SynchronizeInvStatusCRM item = new SynchronizeInvStatusCRM();

                item.Company = "VELNOZO";
                item.Type = "I";
                item.OrderID = dt.Rows[0]["id"].ToString();

                result.Add(item);
            }

            return result;

        }

        /// getting SelectionSynchronizeInvCRM
        /// 
        public List<SynchronizeInvStatusCRM> GetSelectionSynchronizeInvCRM(string ids, string type)
        {
            // Turns a comma-separated list of salesdetails ids into one item per matching row. The
            // item carries the company short name reached through release, publication and
            // company. A broken link in that chain yields an empty company string. The same type
            // is copied to every item.
            var result = new List<SynchronizeInvStatusCRM>();

            SqlCommand cmd = new SqlCommand();
            // The id parameters must be added to the same command that later runs the query, so
            // the command is created before the SQL text. For ids "12, 15" the clause becomes
            // in(@id0, @id1).
            string idList = BuildIdListParameters(cmd, ids);

            string sql = @"select comp.companyShortName, sd.id as OrdID from salesdetails sd 
                left join releaseschedule rs on rs.id = sd.release_id
                left join publications pub on pub.id = rs.publication_id
                left join company comp on comp.companyId = pub.companyId
                where sd.id in(" + idList + ")";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = sql;
            cmd.Connection = conn;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SynchronizeInvStatusCRM item = new SynchronizeInvStatusCRM();

                item.OrderID = dt.Rows[i]["OrdID"].ToString();
                item.Company = dt.Rows[i]["companyShortName"].ToString();

                item.Type = type;

                result.Add(item);
            }

            return result;

        }

        /// <summary>
        /// Returns the production row's art fields under alias column names, which are the names
        /// callers read. The table has no rows when the id does not exist.
        /// </summary>
        public DataTable GetArtProductionData(int prod_id)
        {
            string sql = "select proof as SentToClient, art_in as ArtInWork, art_so as ArtSignOff, file_name as FileName, artso_method as artso_method from production where id = " + prod_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Both ids are ints, so only digits and a possible sign are concatenated before the
        /// statement is handed to executeSql.
        /// </summary>
        public void updateTerritoryForContactDetail(int ContactDetailId, int territoryid)
        {
            string sql_update = "update contactdetails set territory_id=" + territoryid.ToString() + " where id=" + ContactDetailId.ToString();
            executeSql(sql_update);
        }

        /// <summary>
        /// Returns true only when all matched sales details resolve to exactly one company,
        /// comparing names without regard to case. Rows "ABC" and "abc" count as one company and
        /// yield "ABC". Rows with no company add an empty name, which counts as a separate value.
        /// An empty id list becomes in(null), which matches nothing, so the result is false.
        /// </summary>
        public bool IsSelectionForQBOK(string ids, out string company)
        {

            List<string> companies = new List<string>();
            SqlCommand cmd = new SqlCommand();
            string idList = BuildIdListParameters(cmd, ids);
            string sql = @"select comp.companyShortName from salesdetails sd 
                left join releaseschedule rs on rs.id = sd.release_id
                left join publications pub on pub.id = rs.publication_id
                left join company comp on comp.companyId = pub.companyId
                where sd.id in(" + idList + ")";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = sql;
            cmd.Connection = conn;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string comp = dt.Rows[i]["companyShortName"].ToString();
                // The check ignores case, so the spelling from the first row that introduced a
                // company is the one returned.
                if (!companies.Exists(c => string.Equals(c, comp, StringComparison.OrdinalIgnoreCase)))
                {
                    companies.Add(comp);
                }
            }

            if (companies.Count == 1)
            {
                company = companies[0];
                return true;
            }
            else
            {
                company = "";
                return false;
            }
        }

        /// <summary>
        /// Upserts the budget keyed on user, year, month and product. A matching row is updated,
        /// and otherwise a new row is added. A null Budget is written as a database NULL in both
        /// branches.
        /// </summary>
        public void SaveUserBudget(RepsBudgetToTableDTO item)
        {
            string sql_select = "select * from users_budget where user_id = " + item.UserID.ToString() + "and Year = " + item.Year.ToString() + " and Month = " + item.Month.ToString() + " and Product = " + item.Product.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql_select, conn);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "users_budget");
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);
            // update
            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                // The key columns are rewritten with the same values the row was selected by, so
                // only Budget actually changes on an update.
                myDataSet.Tables["users_budget"].Rows[0]["User_id"] = item.UserID;
                myDataSet.Tables["users_budget"].Rows[0]["Year"] = item.Year;
                myDataSet.Tables["users_budget"].Rows[0]["Month"] = item.Month;
                myDataSet.Tables["users_budget"].Rows[0]["Product"] = item.Product;
                if (item.Budget == null)
                {
                    myDataSet.Tables["users_budget"].Rows[0]["Budget"] = DBNull.Value;
                }
                else
                {
                    myDataSet.Tables["users_budget"].Rows[0]["Budget"] = item.Budget;
                }
            }
            else
            {
                DataRow dr = myDataSet.Tables["users_budget"].NewRow();
                dr["User_id"] = item.UserID;
                dr["Year"] = item.Year;
                dr["Month"] = item.Month;
                dr["Product"] = item.Product;
                if (item.Budget == null)
                {
                    dr["Budget"] = DBNull.Value;
                }
                else
                {
                    dr["Budget"] = item.Budget;
                }

                myDataSet.Tables["users_budget"].Rows.Add(dr);
            }

            // One Update call covers both branches. It sends an UPDATE for the modified row or an
            // INSERT for the added one.
            da.Update(myDataSet, "users_budget");
        }

        /// <summary>
        /// Returns the ids of every production row whose sales detail has the same mailing group
        /// and the same lead as the given production row, the row itself included. When the id
        /// matches no production row, both subqueries yield NULL, nothing compares equal, and the
        /// list is empty.
        /// </summary>
        private List<int> GetAreasTempQTY(int id)
        {
            List<int> arr = new List<int>(); 
            string sql = @"select * from production 
where id in (select p.id as prodid
from salesheader sh inner join
salesdetails sd on sh.id = sd.salesheader_id inner join 
production p on p.salesdetail_id = sd.id inner join 
releaseschedule rs on rs.id = sd.release_id
where rs.mailinggroup = (select mailinggroup from production p inner join 
salesdetails sd on sd.id = p.salesdetail_id inner join 
releaseschedule rs on rs.id = sd.release_id 
where p.id = @prodidstr)
and lead_id = (select lead_id from production p inner join 
salesdetails sd on sd.id = p.salesdetail_id inner join 
releaseschedule rs on rs.id = sd.release_id inner join 
salesheader sh on sh.id = sd.salesheader_id
where p.id = @prodidstr))".Replace("@prodidstr", id.ToString());
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    arr.Add(Convert.ToInt32(dt.Rows[i]["id"].ToString()));
                }
            }
            return arr;
        }
        /// <summary>
        /// Counts the distinct production rows across the groups of all the given ids, running one
        /// query per id. If ids 1 and 2 both belong to the group {1, 2, 3}, the union is {1, 2, 3}
        /// and the result is 3.
        /// </summary>
        public int GetAreasQTY(List<int> ids)
        {
            List<int> arr = new List<int>();

            foreach (var id in ids)
            {
                var buf = GetAreasTempQTY(id);
                foreach (var item in buf)
                { 
                    if(!arr.Contains(item))
                    {
                        arr.Add(item);
                    }
                }
            }

            return arr.Count;
        }
        /// <summary>
        /// OperCode 1 changes only the given production row. Any other value changes every row in
        /// its mailing-group-and-lead set.
        /// </summary>
        public void UpdateArtmagazines(int prod_id, ArtProductionData item)
        {           
            if (item.OperCode == 1) // ""this area"" (only)
            {
                UpdateArtThisAreas(prod_id, item);
            }
            else
            {
                UpdateArtAllAreas(prod_id, item);
            }
        }

        // UPD by 'ThisAreasRelChecked=N'
        private void UpdateArtAllAreas(int prod_id, ArtProductionData item)
        {
            string str_prod_id = prod_id.ToString();

            // This is the same set query as in GetAreasTempQTY, so the rows changed here are
            // exactly the rows GetAreasQTY counts for this id.
            string resultstr = @"select * from production 
where id in (select p.id as prodid
from salesheader sh inner join
salesdetails sd on sh.id = sd.salesheader_id inner join 
production p on p.salesdetail_id = sd.id inner join 
releaseschedule rs on rs.id = sd.release_id
where rs.mailinggroup = (select mailinggroup from production p inner join 
salesdetails sd on sd.id = p.salesdetail_id inner join 
releaseschedule rs on rs.id = sd.release_id 
where p.id = @prodidstr)
and lead_id = (select lead_id from production p inner join 
salesdetails sd on sd.id = p.salesdetail_id inner join 
releaseschedule rs on rs.id = sd.release_id inner join 
salesheader sh on sh.id = sd.salesheader_id
where p.id = @prodidstr))".Replace("@prodidstr", str_prod_id);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(resultstr, conn);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "production");
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);

            for (int i = 0; i < myDataSet.Tables["production"].Rows.Count; i++)
            {
                // Every field is written unconditionally. A null date in item clears the stored
                // value instead of keeping it.
                if (item.ArtInDate == null)
                {
                    myDataSet.Tables["production"].Rows[i]["art_in"] = DBNull.Value;
                }
                else
                {
                    myDataSet.Tables["production"].Rows[i]["art_in"] = item.ArtInDate;
                }
                if (item.ProofDate == null)
                {
                    myDataSet.Tables["production"].Rows[i]["proof"] = DBNull.Value;
                }
                else
                {
                    myDataSet.Tables["production"].Rows[i]["proof"] = item.ProofDate;
                }
                if (item.SignOffDate == null)
                {
                    myDataSet.Tables["production"].Rows[i]["art_so"] = DBNull.Value;
                }
                else
                {
                    myDataSet.Tables["production"].Rows[i]["art_so"] = item.SignOffDate;
                }
                // A null method or file name is stored as an empty string rather than NULL. The
                // caller's item is also changed in place.
                if (item.ArtMethod == null)
                {
                    item.ArtMethod = "";
                }
                if (item.FileName == null)
                {
                    item.FileName = "";
                }
                myDataSet.Tables["production"].Rows[i]["artso_method"] = item.ArtMethod;
                myDataSet.Tables["production"].Rows[i]["file_name"] = item.FileName;
            }

            // apply changes
            da.Update(myDataSet, "production");
        }

        // UPD by 'ThisAreasRelChecked=Y'
        private void UpdateArtThisAreas(int prod_id, ArtProductionData item)
        {
            // Changes only the given production row. A missing id leaves the table empty, so
            // Rows[0] throws. The field rules are the same as in UpdateArtAllAreas.
            string sql = "select * from production where id = " + prod_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "production");
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);

            if (item.ArtInDate == null)
            {
                myDataSet.Tables["production"].Rows[0]["art_in"] = DBNull.Value;
            }
            else
            {
                myDataSet.Tables["production"].Rows[0]["art_in"] = item.ArtInDate;
            }
            if (item.ProofDate == null)
            {
                myDataSet.Tables["production"].Rows[0]["proof"] = DBNull.Value;
            }
            else
            {
                myDataSet.Tables["production"].Rows[0]["proof"] = item.ProofDate;
            }
            if (item.SignOffDate == null)
            {
                myDataSet.Tables["production"].Rows[0]["art_so"] = DBNull.Value;
            }
            else
            {
                myDataSet.Tables["production"].Rows[0]["art_so"] = item.SignOffDate;
            }
            if (item.ArtMethod == null)
            {
                item.ArtMethod = "";
            }
            if (item.FileName == null)
            {
                item.FileName = "";
            }
            myDataSet.Tables["production"].Rows[0]["artso_method"] = item.ArtMethod;
            myDataSet.Tables["production"].Rows[0]["file_name"] = item.FileName;

            // apply changes
            da.Update(myDataSet, "production");
        }
        /// <summary>
        /// Returns the id of the group that owns the category, or -1 when no such category exists.
        /// The where on categ.id drops every row the left join could not match.
        /// </summary>
        public int GetGroupByCategID(int categ_id)
        {
            string sql = @"select cgr.id  from categorygroup cgr 
left join categories categ on categ.categorygroup = cgr.id
where categ.id = " + categ_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0]["id"].ToString());
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Returns the estimated order value as text, or an empty string when the contact is
        /// missing or the value is NULL. DataTable column lookup ignores case, so estorderval is
        /// found as EstOrderVal.
        /// </summary>
        public string GetEstOrd(int id)
        {
            string sql = "select estorderval from contactdetails where id = " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);
            if (dt.Rows.Count == 0)
                return "";
            return dt.Rows[0]["EstOrderVal"].ToString();

        }
        /// <summary>
        /// -1 clears the value to NULL, and any other amount is stored as given. The contact row
        /// must exist, otherwise Rows[0] throws.
        /// </summary>
        public void SaveEstOrd(int id, decimal est)
        {
            // Selecting id together with the value gives the command builder the key column it
            // needs to derive the UPDATE.
            string sql = "select id, EstOrderVal from contactdetails where id = " + id.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            DataSet myDataSet = new DataSet();
            da.Fill(myDataSet, "contactdetails");
            SqlCommandBuilder Builder = new SqlCommandBuilder(da);

            if (est == -1)
            {
                myDataSet.Tables["contactdetails"].Rows[0]["EstOrderVal"] = DBNull.Value;
            }
            else
            {
                myDataSet.Tables["contactdetails"].Rows[0]["EstOrderVal"] = est;
            }

            // apply changes
            da.Update(myDataSet, "contactdetails");
        }
        /// <summary>
        /// Returns -1 when the contact does not exist. A NULL leadsource makes the conversion
        /// throw.
        /// </summary>
        public int GetLeadSourceByleadID(int lead_id)
        {
            string sql = "select * from contactdetails where id = " + lead_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);

            int res = -1;
            if (dt.Rows.Count > 0)
            {
                res = Convert.ToInt32(dt.Rows[0]["leadsource"].ToString());
            }

            return res;
        }
        /// <summary>
        /// Same rules as GetLeadSourceByleadID, applied to callinsourceid.
        /// </summary>
        public int GetCallInLeadSourceByleadID(int lead_id)
        {
            string sql = "select * from contactdetails where id = " + lead_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);
            int res = -1;
            if (dt.Rows.Count > 0)
            {
                res = Convert.ToInt32(dt.Rows[0]["callinsourceid"].ToString());
            }

            return res;
        }
        /// <summary>
        /// Lists distinct combinations of release, display code, exclusive flag, company and
        /// category for the given category within the given release ids, ordered by release. An
        /// empty id list becomes in(null) and returns no rows.
        /// </summary>
        public List<ExclusiveDataDTO> GetExclusiveListData(string ids, int category_id)
        {
            List<ExclusiveDataDTO> items = new List<ExclusiveDataDTO>();

            SqlCommand cmd = new SqlCommand();
            string idList = BuildIdListParameters(cmd, ids);

            string sql = @"select distinct sd.release_id, rs.displaycode, sd.exclusive, cd.companyname,sh.category_id, c.category  from salesdetails sd
left join releaseschedule rs on rs.id = sd.release_id
left join salesheader sh on sh.id = sd.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id where sh.category_id = " + category_id.ToString() + " and release_id in(" + idList + " )  order by release_id";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = sql;
            cmd.Connection = conn;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            // Returns the same empty list the loop would produce for zero rows.
            if (dt.Rows.Count == 0)
            {
                return items;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ExclusiveDataDTO item = new ExclusiveDataDTO();
                item.ReleaseID = Convert.ToInt32(dt.Rows[i]["release_id"].ToString());
                item.Companyname = dt.Rows[i]["companyname"].ToString();
                item.Category = dt.Rows[i]["category"].ToString();
                item.DispCode = dt.Rows[i]["displaycode"].ToString();
                item.Exclusive = dt.Rows[i]["exclusive"].ToString();
                items.Add(item);
            }

            return items;
        }
        /// <summary>
        /// Reads the assigned user, that user's full name and the lead's company for one sales
        /// header. A missing header makes Rows[0] throw, and a NULL assignedto makes the conversion
        /// throw. When the user row is missing, name is a single space.
        /// </summary>
        public void GetUsersDataBySH(int sh_id, out int user_id, out string name, out string companyname)
        {
            string sql = @"select sh.assignedto, u.fname, u.lname, cd.companyname from salesheader sh
              left join users u on u.id = sh.assignedto
              left join contactdetails cd on cd.id = sh.lead_id
              where sh.id = " + sh_id.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            da.Fill(dt);

            user_id = Convert.ToInt32(dt.Rows[0]["assignedto"].ToString());
            name = dt.Rows[0]["fname"].ToString() + " " + dt.Rows[0]["lname"].ToString();
            companyname = dt.Rows[0]["companyname"].ToString();


        }

        // adds one parameter per id of a comma-separated list and returns the placeholders for an in(...) clause
        private static string BuildIdListParameters(SqlCommand cmd, string ids)
        {
            // Blank tokens are skipped, and names are numbered from the list count, so they have
            // no gaps. For "5, ,7" the method adds @id0 = 5 and @id1 = 7 and returns "@id0, @id1".
            // When no token remains, it returns "null", so in(null) stays valid SQL and matches
            // nothing.
            List<string> names = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                string token = part.Trim();
                if (token.Length == 0)
                    continue;
                string paramName = "@id" + names.Count.ToString();
                // Uses the invariant culture, so the parse ignores locale settings. The Integer
                // style allows surrounding whitespace and a sign. A non-numeric token throws
                // FormatException, and a value beyond the long range throws OverflowException,
                // both before any query runs.
                cmd.Parameters.AddWithValue(paramName, long.Parse(token, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture));
                names.Add(paramName);
            }
            return names.Count > 0 ? string.Join(", ", names) : "null";
        }


    }


}
