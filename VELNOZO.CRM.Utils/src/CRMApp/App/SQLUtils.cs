/*
 * Reads and writes mailing, approval, deadline and user records in SQL Server through ADO.NET.
 * Most methods build their own SqlConnection from m_conn_str, so an instance made with the
 * string-taking constructor is needed before any database call. Queries return a DataTable, a
 * DataRowCollection or small domain objects. Updates go through bound parameters, through SQL text
 * assembled from numeric or quote-escaped values, or through a SqlDataAdapter with a
 * SqlCommandBuilder for the user row. GetFinApprData and UpdateFinApproval read and write the same
 * finappr and finapprdate columns of production, keyed by salesdetail_id, while the last two
 * methods build fixed id/name lists in code.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Service.Contracts;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the statement-of-mailing rows whose detail row has key_number equal to docket
        /// and DropId equal to dropId. SoloReqDate is chosen by the detail type: 'S' or 'MB' takes
        /// one SoloReqdates date for the same docket and drop, 'M' takes CPWeek from
        /// releaseschedule, 'C' takes the latest envelope mailing_date for the docket, and any
        /// other type gets null. BannerEnum is 3 when the envelope docket's value is null, and 999
        /// for types other than 'S' or 'MB'. Because the where clause tests somd columns, a SOM
        /// with no detail row drops out despite the left join.
        /// </summary>
        public DataTable GetSelectedSoloSOM(int docket, string dropId)
        {
            string strQuery;

            // docket is an int, so concatenating it adds only digits and a sign to the SQL, while
            // dropId is bound as a parameter. The distinct removes identical rows repeated by the
            // joins.
            strQuery =
                @"select distinct 
                case 
                    when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 ext.SoloreqDate from SoloReqdates ext where ext.Docket=somd.Key_number and ext.DropId =somd.DropId --ext.DocketEntryId = somd.SelectedSRDExt
                    ) 
                    when somd.type = 'M' then (select distinct CPWeek from releaseschedule where id = somd.key_number ) 
                    when somd.type = 'C' then (select distinct MAX(ers.mailing_date) from envelope_cover_docket 
                        ecd,envelope_release_schedule ers where ecd.DocketNum = somd.key_number and ers.mailing_id=ecd.mailingID) 
                    else null 
                end as SoloReqDate,

                NULL as SoloReqDateDef,

                case when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 ext.SoloreqDate from SoloReqdates ext where ext.Docket=somd.Key_number and ext.DropId =somd.DropId --ext.DocketEntryId = somd.SelectedSRDExt
                )
                else null 
                end as SoloReqDateExt,

                case when somd.type = 'S' OR somd.type = 'MB' then (select distinct TOP 1 IsNull(edo.bannerEnum, 3) from envelopedocket edo where edo.DocketNumber = somd.key_number) else 999 end as BannerEnum,
                som.SOM, som.ID as SOMID, som.CustReference, som.psc_delivered as psc_delivered, som.psc_ordered as psc_ordered, u.fname + ' ' + u.lname as CRBy, som.err, som.void, som.date_created, som.date_tx, som.date_inhome, som.date_deposit, som.date_shipping, som.date_invoice, somd.type,  ISNULL(som.TrackingNumber,'') as TrackingNumber, ISNULL(som.FileToPT,'') as FileToPT, ISNULL(som.LogisticsNote ,'') as  LogisticsNote 
                from statement_of_mailing som
                left join statement_of_mailing_details somd on somd.somid = som.id
                left join users u on u.id = som.created_by
                where 1=1 AND somd.Key_number= " + docket.ToString() + " and somd.DropId=@dropId";

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand dCmd = new SqlCommand(strQuery, conn);
            // A null dropId is sent as an empty string, so it only matches rows whose DropId is ''
            // and never rows where DropId is NULL, since SQL equality with NULL is never true.
            dCmd.Parameters.AddWithValue("@dropId", (object)dropId ?? string.Empty);
            SqlDataAdapter dAdapter = new SqlDataAdapter(dCmd);
            DataSet ds = new DataSet();

            DataTable dt = new DataTable();

            // Fill opens the closed connection itself and closes it again after reading, which is
            // why there is no Open call here.
            dAdapter.Fill(dt);

            return dt;

        }

        public Dictionary<string, string> ProdMap = new Dictionary<string, string>();
        public int PaymentMethodDef = 28;
        public int PaymentTypeDef = 1;

        /// <summary>
        /// Stores the connection string that every method here building its own SqlConnection
        /// reads.
        /// </summary>
        public SQLUtils(string conn_str)
        {
            m_conn_str = conn_str;
        }

        /// <summary>
        /// Leaves m_conn_str unset, so database calls on an instance made this way get no
        /// connection string from this class.
        /// </summary>
        public SQLUtils() { }

        /// <summary>
        /// Sets datecreated of one meeting to today's local date at midnight (DateTime.Today, not
        /// the current time). Errors from the update are shown in a message box and not rethrown; a
        /// failing Open throws to the caller.
        /// </summary>
        public void UpdateMeetingCreateDate(int id)
        {
            DateTime dt = System.DateTime.Today;
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            // id is an int, so the concatenated text is only a number; the date goes in as the
            // @paramstr parameter.
            string sql = "UPDATE meetings SET datecreated = @paramstr where id = " + id;

            cmd.CommandText = sql;
            cmd.Parameters.AddWithValue("@paramstr", (object)dt);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            conn.Close();

        }
        /// <summary>
        /// Only detail[0] is read, so an empty list throws before the try and reaches the caller,
        /// as does a null m_type at Replace. The update hits every detail row with SOMId equal to
        /// id, giving them all the same key, type and drop. Errors inside the try are written to
        /// the console and swallowed.
        /// </summary>
        public void EditSOMEWithDetail(int id, List<SOMEDTO> detail, string m_type, string dropId)
        {
            bool noDocket = detail[0].NoDocket;
            int key = detail[0].Key;

            // Strips single quotes so a quoted code such as "'S'" is stored as S, the bare form
            // that GetSelectedSoloSOM compares against.
            string type = m_type.Replace("'", "");
            type = type.Replace("'", "");
            // With NoDocket set, the detail rows are unlinked: key_number becomes 0 and DropId
            // becomes empty, whatever the caller passed.
            if (noDocket)
            {
                key = 0;
                dropId = "";
            }
            try
            {
                using (SqlConnection con = new SqlConnection(m_conn_str))
                {
                    con.Open();

                        SqlCommand SelectCommand = new SqlCommand("Update statement_of_mailing_details set key_number =@keyNumber,  Type =@Type, DropId=@DropId WHERE SOMId= @Id ", con);
                        SelectCommand.Parameters.AddWithValue("@keyNumber", key);
                        SelectCommand.Parameters.AddWithValue("@Type", type);
                        SelectCommand.Parameters.AddWithValue("@DropId", dropId);
                        SelectCommand.Parameters.AddWithValue("@Id", id);
                    SelectCommand.CommandType = CommandType.Text;
                    SelectCommand.ExecuteNonQuery();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Error in EditSOMEWithDetail: " + ex.Message);
            }

        }



        /// <summary>
        /// Sets finappr on every production row whose salesdetail_id is in SLIDS. Approval stores
        /// 'True' with the server time from GetDate(); refusal stores 'False' and clears
        /// finapprdate. SQL errors appear in a message box; Open errors propagate.
        /// </summary>
        public void UpdateFinApproval(FinApproval result, string SLIDS)
        {
            string strParam = "";
            string strDateParam = "";

            if (result.Appr)
            {
                strParam = "'True'";
                strDateParam = " finapprdate = GetDate() ";
            }
            else
            {
                strParam = "'False'";
                strDateParam = " finapprdate = null ";
            }

            List<string> salesIds = new List<string>();
            // Splits the comma-separated ids and keeps only entries that parse as int, so " 12,
            // x,15" becomes "12,15" and a null SLIDS counts as empty. If nothing parses, the
            // statement ends with "in()", which SQL Server rejects, and that error goes to the
            // message box.
            foreach (string part in (SLIDS ?? "").Split(','))
            {
                int salesId;
                if (int.TryParse(part.Trim(), out salesId))
                {
                    salesIds.Add(salesId.ToString());
                }
            }

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            string sql = "UPDATE production SET finappr = @paramappr, @finapprparam where salesdetail_id in(" + string.Join(",", salesIds) + ")";

            // The placeholders are swapped as text, not bound, so approval yields "SET finappr =
            // 'True',  finapprdate = GetDate() " and the date comes from the server clock.
            sql = sql.Replace("@paramappr", strParam);
            sql = sql.Replace("@finapprparam", strDateParam);

            cmd.CommandText = sql;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            conn.Close();

        }

        /// <summary>
        /// Returns active users with this email plus RegionId and the market abbreviation from
        /// Market_user; a user in several markets gives one row per market. Quotes are doubled, so
        /// a'b@x is sent as 'a''b@x', and a null email becomes '' and matches only blank emails.
        /// </summary>
        public DataRowCollection GetRepInfoByEmail(string email)
        {
            string strSql = @"select distinct u.*,(select top 1 Market_Id from Market where Market_Id = mu.Market_Id) as RegionId,(select top 1 Market_Abrv from Market where Market_Id = mu.Market_Id) as Region from users u left join Market_user mu on mu.User_Id=u.id left join Market_Region mr on mr.Market_Id=mu.Market_Id where u.active='Y' and u.email = '" + (email ?? "").Replace("'", "''") + "'";
            return querySql(strSql);
        }

        /// <summary>
        /// For each publication and market abbreviation, returns the earliest active due date from
        /// today on. Casting both sides to DATE ignores time, so a deadline later today still
        /// counts, and publications with no market are filtered out.
        /// </summary>
        public DataRowCollection GetMagazineDeadlines()
        {
            string strSql = @"select distinct p.id,p.name,m.Market_Abrv, min(rs.due_date) as due_date 
                from publications p 
                left join releaseschedule rs on rs.publication_id=p.id 
                left join Magazines_Tag mt on mt.id = rs.MailingTagID
                left join Market_Region mr on mr.Region = mt.Name and mr.Prod_Tp = 'M'
                left join Market m on mr.Market_Id = m.Market_Id
                where CAST(rs.due_date AS DATE) >= CAST(GetDate() AS DATE) AND (m.Market_Id IS NOT NULL) AND rs.active = 'Y'
                group by p.id,p.name,m.Market_Abrv";
            return querySql(strSql);
        }

        /// <summary>
        /// For each envelope campaign and market, returns the earliest active sign-off date from
        /// today on. id is the ID of one schedule row of that campaign, picked by TOP 1 without
        /// ORDER BY. Unlike the magazine query there is no market filter, so campaigns without a
        /// Market_Region row appear with a null Market_Abrv.
        /// </summary>
        public DataRowCollection GetEnvelopeDeadlines()
        {
            string strSql = @"select distinct  (SELECT TOP (1) ID
                FROM envelope_release_schedule AS ers2
                WHERE (campaign = ers.campaign)) AS id, ers.campaign, m.Market_Abrv, min(ers.i_signoff_date) as i_signoff_date
                from envelope_release_schedule ers 
                left join Market_Region mr on mr.Region = ers.campaign and mr.Prod_Tp = 'E'
                left join Market m on m.Market_Id = mr.Market_Id
                where CAST(ers.i_signoff_date AS DATE) >= CAST (GetDate() AS DATE)  AND ers.active = 'Y'
                group by ers.campaign, m.Market_Abrv";
            return querySql(strSql);
        }

        /// <summary>
        /// Returns the earliest active sign-off date for the mailing and year within the campaign
        /// of envelope area area_id, or null. MIN without GROUP BY always returns exactly one row,
        /// NULL when nothing matches, so Rows[0] exists and the DBNull check yields null.
        /// </summary>
        public DateTime? GetEnvDeadline(int area_id, int mailing_id, int year)
        {
            string strSql = @"Select min(ers.i_signoff_date) as i_signoff_date 
                from envelope_release_schedule ers 
                left join envelope_area ea on ea.campaign = ers.campaign
                where ers.mailing_id = " + mailing_id.ToString() + " AND ers.year = " + year.ToString()
                   + " AND ea.id = "+area_id.ToString() + " AND ers.active = 'Y'";

            DataTable dTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(strSql, conn);
            SqlDataAdapter sdta = new SqlDataAdapter(cmd);
            sdta.Fill(dTable);
            if (dTable.Rows[0]["i_signoff_date"] != System.DBNull.Value)
            {
                return Convert.ToDateTime(dTable.Rows[0]["i_signoff_date"]);
            }
            return null;
        }
        /// <summary>
        /// Returns null when no production row has this salesdetail_id and reads only the first row
        /// if there are several. Anything other than "True", including a NULL finappr that converts
        /// to "", counts as not approved with no date.
        /// </summary>
        public FinApproval GetFinApprData(int sales_id)
        {
            string strSql = "select finappr, finapprdate from production where salesdetail_id = " + sales_id.ToString();
            DataTable dTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(strSql, conn);
            SqlDataAdapter sdta = new SqlDataAdapter(cmd);
            sdta.Fill(dTable);

            if (dTable.Rows.Count == 0)
            {
                return null;
            }
            FinApproval fa = new FinApproval();
            string strVal = dTable.Rows[0]["finappr"].ToString();
            if ((strVal.Trim() != "True"))
            {

                fa.Appr = false;
                fa.DateAppr = null;
                return fa;
            }

            fa.Appr = true;
            // The date is read only for approved rows; a NULL date converts to "" and stays null
            // instead of reaching Convert.ToDateTime.
            strVal = dTable.Rows[0]["finapprdate"].ToString();
            if ((strVal.Trim() == String.Empty))
            {
                fa.DateAppr = null;
            }
            else
            {
                fa.DateAppr = Convert.ToDateTime(strVal);
            }
            return fa;
        }

        /// <summary>
        /// Loads the user row into a DataSet, overwrites its columns from usr and writes it back
        /// with da.Update. If no user has that id, Rows[0] throws before any write. Nullable values
        /// with no value and null strings among the optional fields are stored as DBNull.
        /// </summary>
        public void UpdateUsermanagementData(user usr)
        {
            string strSql = "select * from users where id = " + usr.id.ToString();
            DataTable dt = new DataTable();
            SqlConnection cons = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(strSql, cons));
            DataSet ds = new DataSet();
            da.Fill(ds, "users");
            // The builder creates the UPDATE command from the adapter's select, so it must exist
            // before da.Update; it needs the users table's primary key to be in the selected
            // columns.
            SqlCommandBuilder cmdbld = new SqlCommandBuilder(da);

            ds.Tables["users"].Rows[0]["fname"] = usr.fname;
            ds.Tables["users"].Rows[0]["lname"] = usr.lname;
            ds.Tables["users"].Rows[0]["shortname"] = usr.shortname;

            if (usr.phone1 == null)
            {
                ds.Tables["users"].Rows[0]["phone1"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["phone1"] = usr.phone1;
            }

            if (usr.phone2 == null)
            {
                ds.Tables["users"].Rows[0]["phone2"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["phone2"] = usr.phone2;
            }

            if (usr.email == null)
            {
                ds.Tables["users"].Rows[0]["email"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["email"] = usr.email;
            }

            if (usr.cellphone == null)
            {
                ds.Tables["users"].Rows[0]["cellphone"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["cellphone"] = usr.cellphone;
            }

            ds.Tables["users"].Rows[0]["cellprovider"] = usr.cellprovider;
            ds.Tables["users"].Rows[0]["sendmsg"] = usr.sendmsg;
            ds.Tables["users"].Rows[0]["usergroup_id"] = usr.usergroup_id;

            ds.Tables["users"].Rows[0]["username"] = usr.username;
            ds.Tables["users"].Rows[0]["password"] = usr.password;

            ds.Tables["users"].Rows[0]["active"] = usr.active;
            ds.Tables["users"].Rows[0]["mdiversion"] = usr.mdiversion;

            if (!usr.supervisorId.HasValue)
            {
                ds.Tables["users"].Rows[0]["supervisorID"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["supervisorID"] = usr.supervisorId;
            }

            if (!usr.payrollStartDate.HasValue)
            {
                ds.Tables["users"].Rows[0]["payrollStartDate"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["payrollStartDate"] = usr.payrollStartDate;
            }

            if (!usr.operid.HasValue)
            {
                ds.Tables["users"].Rows[0]["operid"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["operid"] = usr.operid;
            }

            if (usr.operid_str == null)
            {
                ds.Tables["users"].Rows[0]["operid_str"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["operid_str"] = usr.operid_str;
            }
            ds.Tables["users"].Rows[0]["user_division"] = usr.user_division;

            if (!usr.lastLogDate.HasValue)
            {
                ds.Tables["users"].Rows[0]["lastLogDate"] = DBNull.Value;
            }
            else
            {
                // The name differs in case from "lastLogDate" above; DataTable column lookup falls
                // back to a case-insensitive match, so both reach the same column. The same holds
                // for "datePswCreated".
                ds.Tables["users"].Rows[0]["lastLogdate"] = usr.lastLogDate;
            }
            if (!usr.DatePswCreated.HasValue)
            {
                ds.Tables["users"].Rows[0]["DatePswCreated"] = DBNull.Value;
            }
            else
            {
                ds.Tables["users"].Rows[0]["datePswCreated"] = usr.DatePswCreated;
            }

            da.Update(ds, "users");
            
        }
        /// <summary>
        /// Runs one update per item through executeSql, setting jira_id in the item's table for the
        /// item's id or ids. Each statement runs on its own, so if a later one fails the earlier
        /// ones stay applied. Quotes in JiraId are doubled; the table name and id text go into the
        /// SQL as given, and an empty list runs nothing.
        /// </summary>
        public void updateJiraId(List<JiraTableParam> param, string JiraId)
        {
             string strSql = "";
            for (int i = 0; i < param.Count; i++)
            {
                JiraTableParam item = param[i];
                strSql = "update " + item.JiraTableName + " set jira_id='" + (JiraId ?? "").Replace("'", "''") + "' where id in (" + item.JiraTableID.ToString() + ")";
           
                executeSql(strSql);

            }

        }

        /// <summary>
        /// Builds a fixed id/name list for the key "types-GDRT", "types-DES", "pr-GDRT" or
        /// "pr-DES"; any other key, null included, gets one entry with ID 1. IDs are not always
        /// contiguous (the "types-DES" list ends at 24, and "pr-DES" skips 2), so callers must
        /// match on ID rather than on list position.
        /// </summary>
        public List<JiraDrop> GetJiraData(string table)
        {
            List<JiraDrop> ret = new List<JiraDrop>();
            if (table == "types-GDRT")
            {
                JiraDrop p = new JiraDrop();
                p.ID = 1;
                p.Name = "New Artwork - Envelope";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 2;
                p.Name = "New Artwork - Insertion";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 3;
                p.Name = "New Artwork - Magazine";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 4;
                p.Name = "New Artwork - Other";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 5;
                p.Name = "New Artwork - Solo/PO";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 6;
                p.Name = "Rev/Pickup - Envelope";
                ret.Add(p);
                p = new JiraDrop();
                p.ID = 7;
                p.Name = "Rev/Pickup - Insertion";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 8;
                p.Name = "Rev/Pickup - Magazine";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 9;
                p.Name = "Rev/Pickup - Other";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 10;
                p.Name = "Rev/Pickup - Solo/PO";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 11;
                p.Name = "Spec Art";
                ret.Add(p);
            }
            else if(table == "types-DES")
            {
                JiraDrop p = new JiraDrop();
                p.ID = 1;
                p.Name = "Straight Pickup Request";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 2;
                p.Name = "Revision Ad Request";
                ret.Add(p);
                p = new JiraDrop();
                p.ID = 3;
                p.Name = "Supplied to Spec Ad Request";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 4;
                p.Name = "New Build Ad Request";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 5;
                p.Name = "Cover Request";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 6;
                p.Name = "Custom Art Request";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 24;
                p.Name = "Marketing Request";
                ret.Add(p);


            }
            else if (table == "pr-GDRT")
            {
                JiraDrop p = new JiraDrop();
                p.ID = 1;
                p.Name = "Immediate";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 2;
                p.Name = "High";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 3;
                p.Name = "Medium";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 4;
                p.Name = "Low";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 5;
                p.Name = "Lowest";
                ret.Add(p);

            }
            else if(table=="pr-DES")
            {
                JiraDrop p = new JiraDrop();
                p.ID = 1;
                p.Name = "Priority";
                ret.Add(p);


                p = new JiraDrop();
                p.ID = 3;
                p.Name = "Medium";
                ret.Add(p);

                p = new JiraDrop();
                p.ID = 4;
                p.Name = "Low";
                ret.Add(p);
            }
            else
            {
                JiraDrop p = new JiraDrop();
                p = new JiraDrop();
                p.ID = 1;
                p.Name = "DES";
                ret.Add(p);

            }

            return ret;

        }
        /// <summary>
        /// Returns 19 fixed product entries in the order written, not sorted by ID, without
        /// touching the database. Each call builds a new list, so a caller may change its copy
        /// without affecting later calls.
        /// </summary>
        public List<JiraDrop> GetProductOptions()
        {
            List<JiraDrop> ret = new List<JiraDrop>();

            JiraDrop p = new JiraDrop();
            p.ID = 11624;
            p.Name = "MSM - MONEY SAVER MAGAZINE";
            ret.Add(p);


            p = new JiraDrop();
            p.ID = 11633;
            p.Name = "MSE - MONEY SAVER ENVELOPE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 12060;
            p.Name = "MSSP - MONEY SAVER SOLO PLUS";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 11691;
            p.Name = "SOLO MAILER VALUE";
            ret.Add(p);
            p = new JiraDrop();
            p.ID = 12066;
            p.Name = "SOLO MAILER PREMIUM";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 11649;
            p.Name = "VPK - VALPAK ENVELOPE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 11646;
            p.Name = "HSM - HOME SAVER MAGAZINE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 11647;
            p.Name = "HM - THE HOME MAGAZINE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 11648;
            p.Name = "GTL - GREATER TORONTO LIVING  MAGAZINE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 11612;
            p.Name = "ADS - AD SAVE MAGAZINE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 12075;
            p.Name = "OLM - OAKVILLE LIFESTYLE MAGAZINE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 12078;
            p.Name = "FV - FINEST VALUE";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 13420;
            p.Name = "MSFSI - Money Saver FSI";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 14023;
            p.Name = "PROM - PROMAISON";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 13427;
            p.Name = "MS Media Wrap";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 13243;
            p.Name = "Digital";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 12600;
            p.Name = "Custom";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 13500;
            p.Name = "Supplied Print";
            ret.Add(p);

            p = new JiraDrop();
            p.ID = 13605;
            p.Name = "LSM - Local Savings Canada";
            ret.Add(p);

            return ret;
        }


    }
}
