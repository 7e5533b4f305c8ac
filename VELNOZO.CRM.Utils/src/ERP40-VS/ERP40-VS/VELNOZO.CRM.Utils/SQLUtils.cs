/*
 * Builds and runs SQL Server queries for average-rate reports, time tracking, exclusivity checks,
 * circulation lists, user lookups and subtotal figures, and each method creates its own
 * SqlConnection from m_conn_str. The two rate-table builders empty a report table, read average
 * rates grouped by ad size, publication and rep, and then insert each result row back one at a
 * time on the same open connection. Callers pass comma-separated id lists, which
 * AddIdListParameters turns into numbered SqlParameters; the list of parameter names it returns is
 * spliced into IN clauses, while single ids and numbers are concatenated into the SQL text.
 * Queries run through SqlDataAdapter.Fill, which opens and closes a closed connection by itself,
 * so most methods never call Open.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using VELNOZO.CRM.Domain;




namespace VELNOZO.CRM.Utils

{
    public partial class SQLUtils
    {

        /// <summary>
        /// Rebuilds AverageRateTableByMailing from sales details. mails_ids and reps_ids are
        /// comma-separated integer lists. year_only switches the date filter from an entry-date
        /// range to equality on mailingYear. make_multi scales rates by 1000 before averaging. When
        /// rep_id is -1, each row keeps its own rep name; otherwise every row stores rep_val.
        /// Unlike MakeRateTable, the grouping also includes the release display code, which is
        /// written to the Mailing column.
        /// </summary>
        public void MakeRateTable1(string reps_ids, bool show_all_mailings, int rep_id, string start_date, string end_date, string rep_val, bool make_multi, string mails_ids, bool year_only, int mailng_year)

        {



            // The connection is opened explicitly because ExecuteNonQuery needs an open
            // connection. Because it is already open, the adapter's Fill later leaves it open for
            // the insert loop.
            SqlConnection sqlCon = new SqlConnection(m_conn_str);

            SqlCommand sqlCom = new SqlCommand();

            sqlCom.Connection = sqlCon;

            sqlCon.Open();



            // Clearing first means the table holds only this call's results. The delete runs
            // outside any transaction, so if a later step throws, the table stays empty or only
            // partly filled.
            string query = "Delete from AverageRateTableByMailing";

            sqlCom.CommandText = query;

            sqlCom.ExecuteNonQuery();



            DataTable datatable = new DataTable();



            // dtf carries the trailing filters plus the GROUP BY and ORDER BY clauses for the case
            // where no rep list is given.
            string dtf = "";



            // Both lists become parameters on the same command before the select text is built.
            // For example, "4, 9" adds @mailid0=4 and @mailid1=9 and returns "@mailid0, @mailid1".
            // Null or whitespace input comes back unchanged and adds nothing.
            mails_ids = AddIdListParameters(sqlCom, "@mailid", mails_ids);

            reps_ids = AddIdListParameters(sqlCom, "@repid", reps_ids);

            // An empty rep list leaves reps unfiltered. Otherwise the else branch restricts u.id
            // to the parameter names made from reps_ids.
            if (reps_ids.Trim() == string.Empty)

            {



                if (!year_only)

                {

                    // entry_date is converted with style 111, which is yyyy/mm/dd, and compared as
                    // text. start_date and end_date must use that same format for BETWEEN to order
                    // correctly.
                    dtf = " and release_id <> -1  and CONVERT(varchar(10), sd.entry_date, 111) between @start_date and @end_date group by rs.displaycode, u.shortname, adsizedesc, pub.shortname order by u.shortname";

                }

                else

                {

                    // mailng_year is an int, so it goes into the text as plain digits. In this
                    // form @start_date and @end_date are not referenced.
                    dtf = " and release_id <> -1  and sd.mailingYear = " + mailng_year.ToString() + " group by rs.displaycode, u.shortname, adsizedesc, pub.shortname order by u.shortname";

                }



                // The two branches differ only in the rate expression: AVG(sd.rate) here and
                // AVG(sd.rate*1000) in the else branch.
                if (!make_multi)

                {



                    // The inner joins drop sales details that have no matching ad size, release
                    // schedule, page request or mailing group. The left joins keep rows whose
                    // payment type, header, user or publication is missing; those rows get a null
                    // rep or shortname and form their own group.
                    query = "select a.adsizedesc, AVG(sd.rate) As Rate , pub.shortname, u.shortname as rep, rs.displaycode\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id";

                    // A row passes when contractCanceled is null or differs from every listed
                    // code. A <> comparison against null is not true in SQL, so without the
                    // explicit IS NULL test, rows with no value would be lost.
                    string lookforstring = " where ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and mailingGroup in (@mailinggroupid)";

                    if (show_all_mailings)

                    {

                        // When show_all_mailings is true, only release schedules with active = 'Y'
                        // are kept. When it is false, no active filter applies.
                        lookforstring = lookforstring + " and rs.active = 'Y' ";

                    }

                    // The placeholder is replaced with the parameter-name list from
                    // AddIdListParameters, so each mailing id is still sent as a bound integer.
                    lookforstring = lookforstring.Replace("@mailinggroupid", mails_ids);

                    // dtf is appended last because it ends with GROUP BY and ORDER BY, which must
                    // follow every WHERE condition.
                    lookforstring = lookforstring + dtf;

                    query = query + lookforstring;

                }

                else

                {

                    // Scaling happens inside AVG. For example, rates of 0.02 and 0.04 average to
                    // 30 instead of 0.03.
                    query = "select a.adsizedesc, AVG(sd.rate*1000) As Rate , pub.shortname, u.shortname as rep, rs.displaycode\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id";

                    string lookforstring = " where ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and mailingGroup in (@mailinggroupid)";

                    if (show_all_mailings)

                    {

                        lookforstring = lookforstring + " and rs.active = 'Y' ";

                    }

                    lookforstring = lookforstring.Replace("@mailinggroupid", mails_ids);

                    lookforstring = lookforstring + dtf;

                    query = query + lookforstring;

                }

            }

            else

            {



                // small_dtf matches dtf plus a u.id IN filter. At this point reps_ids already
                // holds parameter names such as "@repid0, @repid1", not the raw ids.
                string small_dtf = "";



                if (!year_only)

                {

                    small_dtf = " and release_id <> -1 and u.id in(" + reps_ids + ") and CONVERT(varchar(10), sd.entry_date, 111) between @start_date and @end_date group by rs.displaycode, u.shortname, adsizedesc, pub.shortname order by u.shortname";

                }

                else

                {

                    small_dtf = " and release_id <> -1 and u.id in(" + reps_ids + ") and sd.mailingYear = " + mailng_year.ToString() + " group by rs.displaycode, u.shortname, adsizedesc, pub.shortname order by u.shortname";

                }



                // Mirrors the no-rep branch above, but appends small_dtf so results are limited to
                // the listed reps.
                if (!make_multi)

                {

                    query = "select a.adsizedesc, AVG(sd.rate) As Rate , pub.shortname, u.shortname as rep, rs.displaycode\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id";

                    string lookforstring = " where ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and  mailingGroup in (@mailinggroupid)";

                    if (show_all_mailings)

                    {

                        lookforstring = lookforstring + " and rs.active = 'Y' ";

                    }

                    lookforstring = lookforstring.Replace("@mailinggroupid", mails_ids);

                    lookforstring = lookforstring + small_dtf;

                    query = query + lookforstring;

                }

                else

                {

                    query = "select a.adsizedesc, AVG(sd.rate*1000) As Rate , pub.shortname, u.shortname as rep, rs.displaycode\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id";

                    string lookforstring = " where ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and mailingGroup in (@mailinggroupid)";

                    if (show_all_mailings)

                    {

                        lookforstring = lookforstring + " and rs.active = 'Y' ";

                    }

                    lookforstring = lookforstring.Replace("@mailinggroupid", mails_ids);

                    lookforstring = lookforstring + small_dtf;

                    query = query + lookforstring;

                }

            }

            sqlCom.CommandText = query;

            // Both date parameters are added for every query shape, even the year_only ones whose
            // text never mentions them. SQL Server accepts supplied parameters that go unused. A
            // null date becomes an empty string.
            sqlCom.Parameters.AddWithValue("@start_date", start_date ?? string.Empty);

            sqlCom.Parameters.AddWithValue("@end_date", end_date ?? string.Empty);

            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);

            // Fill runs on the connection that is already open and leaves it open, so the inserts
            // below reuse it.
            dataadapter.Fill(datatable);

            // Each result row becomes one insert. If one insert fails, a message box shows the
            // error and the loop moves on to the next row.
            for (int i = 0; i < datatable.Rows.Count; i++)

            {

                // The rate stays an object, so a decimal or DBNull goes straight into the insert
                // parameter without conversion.
                object rate = datatable.Rows[i]["Rate"];

                string r_name;

                string adsizedesc = datatable.Rows[i]["adsizedesc"].ToString();

                // "shortname" resolves to the publication's short name because the user's short
                // name is aliased as rep in the select.
                string pub_short_name = datatable.Rows[i]["shortname"].ToString();

                r_name = datatable.Rows[i]["displaycode"].ToString();

                string rep_name;

                // With rep_id -1, each row's own grouped rep name is stored. Any other rep_id
                // overwrites the rep on every row with rep_val.
                if (rep_id == -1)

                {

                    rep_name = datatable.Rows[i]["rep"].ToString();

                }

                else

                {

                    rep_name = rep_val;

                }



                query = "insert into AverageRateTableByMailing (Publ, AdSize, Rep, Rate, Mailing) Values(@publ, @adsize, @rep, @rate, @mailing)";

                // Clearing removes the select's list and date parameters and the previous row's
                // values, so the command carries only the five insert parameters.
                sqlCom.Parameters.Clear();

                sqlCom.Parameters.AddWithValue("@publ", pub_short_name);

                sqlCom.Parameters.AddWithValue("@adsize", adsizedesc);

                // A rep name read from the row is never null, because DataRow values go through
                // ToString. Only a null rep_val reaches this fallback, and it is stored as an
                // empty string.
                sqlCom.Parameters.AddWithValue("@rep", rep_name ?? string.Empty);

                sqlCom.Parameters.AddWithValue("@rate", rate);

                sqlCom.Parameters.AddWithValue("@mailing", r_name);



                try

                {

                    sqlCom.CommandText = query;

                    sqlCom.ExecuteNonQuery();

                }

                catch (Exception ex)

                {

                    // The error text goes to the user and the loop continues, so the final table
                    // may be missing the rows that failed.
                    MessageBox.Show(ex.Message);

                }

            }

            // Releases the connection opened at the start. This line is reached only when no
            // exception escapes the earlier steps.
            sqlCon.Close();

        }

        private static string AddIdListParameters(SqlCommand command, string prefix, string ids)
        {
            if (string.IsNullOrWhiteSpace(ids))
            {
                return ids;
            }

            string[] parts = ids.Split(',');
            string[] names = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                names[i] = prefix + i.ToString(CultureInfo.InvariantCulture);
                command.Parameters.AddWithValue(names[i], int.Parse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
            }

            return string.Join(", ", names);
        }

        /// <summary>
        /// Returns every column of TimeTrackingTable for one user id. When the user has no entries,
        /// the table comes back with its columns and no rows. Fill opens and closes the connection.
        /// </summary>
        public DataTable GetTimeTrackingData(int user_id)

        {

            DataTable datatable = new DataTable();



            SqlConnection sqlCon = new SqlConnection(m_conn_str);



            SqlCommand sqlCom = new SqlCommand();



            sqlCom.Connection = sqlCon;



            string query = "select * from TimeTrackingTable where userid = " + user_id.ToString();



            sqlCom.CommandText = query;



            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);



            dataadapter.Fill(datatable);



            return datatable;



        }

        /// <summary>
        /// Returns time entries joined to user full names. The scope depends on access: mdi 0 or 5,
        /// or one of two fixed user names, sees all users, optionally narrowed to the users id
        /// list; everyone else sees only user_id. user_name must not be null when mdi is neither 0
        /// nor 5, because ToLower is called on it.
        /// </summary>
        public DataTable GetTimeData(string users, int mdi, int user_id, string user_name)

        {



            DataTable datatable = new DataTable();



            SqlConnection sqlCon = new SqlConnection(m_conn_str);



            SqlCommand sqlCom = new SqlCommand();



            sqlCom.Connection = sqlCon;



            string query = "";

            bool all_users = false;



            switch (mdi)

            {

                // The empty case 0 falls through to case 5, so both values grant all-users access.
                case 0:



                case 5:

                    all_users = true;

                    break;



                default:

                    // The comparison lowercases user_name, so these two names match regardless of
                    // case.
                    if (user_name.ToLower() == "jdoe" || user_name.ToLower() == "asmith")

                    {

                        all_users = true;

                    }

                    break;

            }



            if (all_users)

            {

                // The check compares exactly against string.Empty. An empty list returns every
                // user's entries, ordered by first name.
                if (users == string.Empty)

                {

                    // The inner join drops time entries whose UserID has no matching user row.
                    query = "select MailingName, timetrackingtable.ID, Date_Of_Work, Company, Hours, (u.fname + ' ' +  u.lname) as FullName from timetrackingtable inner join users u on u.id = UserID order by u.fname";

                }

                else

                {

                    // The user ids become @user0, @user1 and so on, replacing the placeholder
                    // text.
                    query = "select MailingName, timetrackingtable.ID,  Date_Of_Work, Company, Hours, (u.fname + ' ' +  u.lname) as FullName from timetrackingtable inner join users u on u.id = UserID where UserID in (@users_str) order by u.fname";

                    query = query.Replace("@users_str", AddIdListParameters(sqlCom, "@user", users));



                }

            }

            else

            {

                // Without all-users access, only the caller's own entries are returned.
                query = "select MailingName, timetrackingtable.ID, Date_Of_Work, Company, Hours, (u.fname + ' ' +  u.lname) as FullName from timetrackingtable inner join users u on u.id = UserID where UserID = " + user_id.ToString();

            }



            sqlCom.CommandText = query;



            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);



            dataadapter.Fill(datatable);



            return datatable;

        }

        /// <summary>
        /// Reads excl for one category and publication pair and returns it as an int. It returns -1
        /// when no row exists or the value cannot be converted. If several rows match, only the
        /// first one is used.
        /// </summary>
        public int GetExclusiveByCategAndPubl(int categ_id, int publ_id)

        {

            int cnt = -1;

            DataTable datatable = new DataTable();



            SqlConnection sqlCon = new SqlConnection(m_conn_str);



            SqlCommand sqlCom = new SqlCommand();



            sqlCom.Connection = sqlCon;



            string query = "select excl from ExlusiveAdminTable where CategID = " + categ_id.ToString() + " and PublID = " + publ_id.ToString();



            sqlCom.CommandText = query;



            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);



            dataadapter.Fill(datatable);



            if (datatable.Rows.Count > 0)

            {



                // ToString turns DBNull into "", and Convert.ToInt32("") then throws
                // FormatException, so a null excl yields -1.
                string scnt = datatable.Rows[0][0].ToString();

                try

                {

                    cnt = Convert.ToInt32(scnt);

                }

                catch

                {

                    cnt = -1;

                }

                return cnt;



            }

            else

            {

                return cnt;

            }

        }

        /// <summary>
        /// Counts orders per category, release and exclusive value for one category across the
        /// listed releases. Groups whose count is below selected_exclusive are dropped; for
        /// example, with 3, a group of 2 is omitted and a group of 3 is kept. Rows with exclusive
        /// 'N' or 'Y' are left out before counting.
        /// </summary>
        public DataTable GetOverExclusiveTable(int categ_id, string release_str, int selected_exclusive)

        {



            DataTable datatable = new DataTable();



            SqlConnection sqlCon = new SqlConnection(m_conn_str);



            SqlCommand sqlCom = new SqlCommand();



            sqlCom.Connection = sqlCon;



            string query = "";



            // The inner join to production means only details with a production row are counted,
            // and a detail with several production rows counts once per row. The WHERE test on
            // c.id drops rows with no category, so that left join behaves like an inner one.
            query = "select count(*) as OrderCount, category as Categ, sd.exclusive as Excl, rs.displaycode as DispCode, sd.release_id as ExceptID\r\nfrom contactdetails cd inner join \r\nsalesheader sh on sh.lead_id = cd.id inner join \r\nsalesdetails sd on sh.id = sd.salesheader_id inner join\r\nproduction p on p.salesdetail_id = sd.id inner join \r\nusers u on sh.assignedto = u.id inner join \r\nreleaseschedule rs on rs.id = sd.release_id left join\r\ncategories c on c.id = sh.category_id left join \r\npagerequest pr on pr.id = sd.pagerequest left join \r\npaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id\r\nwhere sd.release_id <> -1 and ((sd.contractCanceled != 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and sd.exclusive <> 'N' and sd.exclusive <> 'Y' and rs.id in (@releasesid_str) and c.id = " + categ_id.ToString() + " group by category,rs.displaycode, sd.release_id, sd.exclusive having  COUNT(*) >= " + selected_exclusive.ToString();

            // release_str becomes @rel0, @rel1 and so on. categ_id and selected_exclusive are ints
            // concatenated as digits.
            query = query.Replace("@releasesid_str", AddIdListParameters(sqlCom, "@rel", release_str));

            sqlCom.CommandText = query;



            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);



            dataadapter.Fill(datatable);



            return datatable;

        }

        /// <summary>
        /// Lists the id, circulation and display code of active release schedules with circulation
        /// above zero, optionally narrowed by mailing years and publication ids. Each list is
        /// compared exactly to string.Empty, and each of the four empty or non-empty combinations
        /// builds its own query.
        /// </summary>
        public DataTable GetRevenueMailingData(string years, string publ)

        {

            string query = "";

            DataTable datatable = new DataTable();

            SqlConnection sqlCon = new SqlConnection(m_conn_str);

            SqlCommand sqlCom = new SqlCommand();

            sqlCom.Connection = sqlCon;



            if (years == string.Empty && publ == string.Empty)

            {

                query = "select id AS ID, circulation AS Circ, displaycode as Display from releaseschedule where circulation is not null and circulation > 0 and active = 'Y' order by displaycode";

            }



            if (years != string.Empty && publ == string.Empty)

            {

                query = "select id AS ID, circulation AS Circ, displaycode as Display from releaseschedule where circulation is not null and circulation > 0 and mailingYear in (@years_str) and active = 'Y'  order by displaycode";



                // Year values go through AddIdListParameters, so each must parse as an int.
                query = query.Replace("@years_str", AddIdListParameters(sqlCom, "@yr", years));

            }

            if (years == string.Empty && publ != string.Empty)

            {

                query = "select id AS ID, circulation AS Circ, displaycode as Display from releaseschedule where circulation is not null and circulation > 0 and publication_id in (@publ_str) and active = 'Y'  order by displaycode";



                query = query.Replace("@publ_str", AddIdListParameters(sqlCom, "@pub", publ));

            }



            if (years != string.Empty && publ != string.Empty)

            {

                query = "select id AS ID, circulation AS Circ, displaycode as Display from releaseschedule where circulation is not null and circulation > 0 and publication_id in (@publ_str) and  mailingYear in (@years_str) and active = 'Y'  order by displaycode";



                // The separate prefixes @pub and @yr keep both lists' parameter names distinct on
                // the shared command.
                query = query.Replace("@publ_str", AddIdListParameters(sqlCom, "@pub", publ));

                query = query.Replace("@years_str", AddIdListParameters(sqlCom, "@yr", years));

            }



            sqlCom.CommandText = query;

            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);

            dataadapter.Fill(datatable);



            return datatable;

        }

        /// <summary>
        /// Rebuilds AverageRateTable the same way MakeRateTable1 does, but with no mailing filter,
        /// no year mode and no Mailing column. It always restricts to active release schedules and
        /// filters by the entry-date range. single_ids is a comma-separated list of rep user ids.
        /// </summary>
        public void MakeRateTable(string single_ids, int rep_id, string start_date, string end_date, string rep_val, bool make_multi)

        {



            SqlConnection sqlCon = new SqlConnection(m_conn_str);

            SqlCommand sqlCom = new SqlCommand();

            sqlCom.Connection = sqlCon;

            sqlCon.Open();



            string query = "Delete from AverageRateTable";

            sqlCom.CommandText = query;

            sqlCom.ExecuteNonQuery();



            DataTable datatable = new DataTable();



            // Replaces the raw ids with parameter names such as "@repid0, @repid1". Those names
            // are concatenated into the u.id IN clause below.
            single_ids = AddIdListParameters(sqlCom, "@repid", single_ids);

            if (single_ids.Trim() == string.Empty)

            {



                if (!make_multi)

                {

                    // With no rep filter, rows are grouped by rep, ad size and publication and
                    // ordered by rep short name.
                    query = "select a.adsizedesc, AVG(sd.rate) As Rate , pub.shortname, u.shortname as rep\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id\r\n\twhere ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and rs.active = 'Y' and release_id <> -1 and CONVERT(varchar(10), sd.entry_date, 111) between @start_date and @end_date group by u.shortname, adsizedesc, pub.shortname order by u.shortname";

                }

                else

                {

                    // Identical to the query above except that each rate is multiplied by 1000
                    // before averaging.
                    query = "select a.adsizedesc, AVG(sd.rate*1000) As Rate , pub.shortname, u.shortname as rep\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id\r\n\twhere ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and release_id <> -1 and rs.active = 'Y' and CONVERT(varchar(10), sd.entry_date, 111) between @start_date and @end_date group by u.shortname, adsizedesc, pub.shortname order by u.shortname";

                }

            }

            else

            {

                if (!make_multi)

                {

                    // With a rep list, the grouping is the same but no ORDER BY is given, so row
                    // order is not fixed.
                    query = "select a.adsizedesc, AVG(sd.rate) As Rate , pub.shortname, u.shortname as rep\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id\r\n\twhere ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and rs.active = 'Y' and release_id <> -1 and u.id in (" + single_ids + ") and CONVERT(varchar(10), sd.entry_date, 111) between @start_date and @end_date group by adsizedesc, pub.shortname, u.shortname";

                }

                else

                {



                    query = "select a.adsizedesc, AVG(sd.rate*1000) As Rate , pub.shortname, u.shortname as rep\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id\r\n\twhere ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and rs.active = 'Y' and release_id <> -1 and u.id in (" + single_ids + ") and CONVERT(varchar(10), sd.entry_date, 111) between @start_date and @end_date group by adsizedesc, pub.shortname, u.shortname";

                }

            }

            sqlCom.CommandText = query;

            // Both dates are compared as text against entry_date in style 111 format, so they must
            // be written as yyyy/mm/dd.
            sqlCom.Parameters.AddWithValue("@start_date", start_date ?? string.Empty);

            sqlCom.Parameters.AddWithValue("@end_date", end_date ?? string.Empty);

            SqlDataAdapter dataadapter = new SqlDataAdapter(sqlCom);

            dataadapter.Fill(datatable);

            for (int i = 0; i < datatable.Rows.Count; i++)

            {

                object rate = datatable.Rows[i]["Rate"];

                string adsizedesc = datatable.Rows[i]["adsizedesc"].ToString();

                string pub_short_name = datatable.Rows[i]["shortname"].ToString();

                string rep_name;

                if (rep_id == -1)

                {

                    rep_name = datatable.Rows[i]["rep"].ToString();

                }

                else

                {

                    rep_name = rep_val;

                }



                query = "insert into AverageRateTable (Publ, AdSize, Rep, Rate) Values(@publ, @adsize, @rep, @rate)";

                // Clearing drops the select's parameters and the previous row's values before the
                // four insert parameters are added.
                sqlCom.Parameters.Clear();

                sqlCom.Parameters.AddWithValue("@publ", pub_short_name);

                sqlCom.Parameters.AddWithValue("@adsize", adsizedesc);

                sqlCom.Parameters.AddWithValue("@rep", rep_name ?? string.Empty);

                sqlCom.Parameters.AddWithValue("@rate", rate);



                try

                {

                    sqlCom.CommandText = query;

                    sqlCom.ExecuteNonQuery();

                }

                catch (Exception ex)

                {

                    MessageBox.Show(ex.Message);

                }

            }

            sqlCon.Close();

        }

        /// <summary>
        /// Returns distinct contact details with lead source, source detail and category for
        /// contacts whose sales header is at stage 'S'. Both the header and the contact must be
        /// active, the client status must be 1, and the category group display must be
        /// 'Restaurant'. Because the WHERE clause tests sh and cg columns, contacts with no
        /// matching header or category group are excluded despite the left joins. The fixed query
        /// is passed to querySqlToTable, and its result is returned.
        /// </summary>
        public DataTable getCustomLeads()
        {
            string query = "select distinct cd.companyname as [Company Name],cd.contactname as [Contact Name],cd.email as [Email Address],cd.city as City, \r\n                cd.province as Province,s.display as [Lead Source],cs.display as [Lead Source Detail], cg.display as Category\r\n                from contactdetails cd \r\n                left join salesheader sh on sh.lead_id = cd.id \r\n                left join source s on s.id = cd.leadsource \r\n                left join callinsource cs on cs.callin_id = cd.callinsourceid\r\n                left join categorygroup cg on cg.id = cd.categorygroupid\r\n                where sh.stage = 'S' and sh.active='Y' and cd.active='Y' and cd.clientStatus=1 and cg.display='Restaurant'";
            return querySqlToTable(query);
        }




        /// <summary>
        /// Returns the email column of the user with the given id. It returns "" when no user
        /// matches, when the email is null (DBNull.ToString gives ""), or when the row has no email
        /// column (the indexer throws and the catch sets "").
        /// </summary>
        public string GetUserEMail(int id)

        {

            string sqlUser = "select * from users where id = " + id.ToString();

            string result;

            SqlConnection con = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlUser, con));

            DataSet ds = new DataSet();

            DataTable dt = new DataTable();



            da.Fill(dt);



            if (dt.Rows.Count == 0)

            {

                return "";

            }



            try

            {

                result = dt.Rows[0]["email"].ToString();

            }

            catch

            {

                result = "";

            }



            if (result == null)

            {

                return "";

            }



            return result;

        }

        /// <summary>
        /// Returns the trimmed first and last name joined by a space. The id -999 returns ""
        /// without querying, and an unknown id also returns "". A null last name leaves the first
        /// name followed by a trailing space.
        /// </summary>
        public string GetFullUserNameById(int id)

        {

            string result = "";

            if (id == -999)

            {

                return result;

            }



            string sqlUser = "select fname, lname from users where id = " + id.ToString();



            SqlConnection con = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(sqlUser, con));

            DataSet ds = new DataSet();

            DataTable dt = new DataTable();



            da.Fill(dt);



            if (dt.Rows.Count == 0)

            {

                return result;

            }



            string res1 = dt.Rows[0][0].ToString().Trim();

            string res2 = dt.Rows[0][1].ToString().Trim();



            result = res1 + " " + res2;



            return result;

        }

        /// <summary>
        /// Sums subtotal and circulation over qualifying sales details of one release and returns
        /// subtotal divided by circulation; for example, 500 over 10000 gives 0.05. An aggregate
        /// with no matching rows still returns one row of nulls. Those become "", Convert.ToDecimal
        /// throws, and the method returns 0. Zero circulation raises DivideByZeroException and also
        /// returns 0.
        /// </summary>
        public decimal? GetDollarPerRateForCad(int prod_id)

        {



            decimal? result = 0;



            decimal? subtotal = 0;



            decimal? circ = 0;



            // Keeps only payment type detail 1 and excludes the listed cancel codes and 'P' while
            // keeping null. The production join counts a detail once per production row, which
            // affects both sums equally.
            string query = "select SUM(sd.subtotal), sum(sd.circulation) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  release_id = " + prod_id.ToString()

                    + " and sd.paymenttypedetail_id = 1  and ((sd.contractCanceled != 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null)";



            SqlConnection con = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, con));

            DataSet ds = new DataSet();

            DataTable dt = new DataTable();



            da.Fill(dt);



            if (dt.Rows.Count > 0)

            {



                string str_sub = dt.Rows[0][0].ToString().Trim();

                string str_circ = dt.Rows[0][1].ToString().Trim();



                try

                {

                    subtotal = Convert.ToDecimal(str_sub);

                    circ = Convert.ToDecimal(str_circ);

                    result = subtotal / circ;

                }

                catch

                {

                    subtotal = 0;

                    circ = 0;

                    // circ was just set to 0, so this returns 0.
                    return circ;

                }



                return result;

            }



            return result;



        }

        /// <summary>
        /// Sums subtotals of sales details with contractCanceled = 'P' and payment type detail 1.
        /// type "2" filters on release_id = prod_id. type "1" filters on mailinggroup = prod_id.
        /// Any other type uses mailinggroup = sub_id with MailingTagID = prod_id. When is_fr is
        /// true, results are further limited to contacts in division.
        /// </summary>
        public decimal? GetSubtotalForCadPending(int prod_id, string type, int sub_id, bool is_fr, string division)

        {



            decimal? result = 0;



            string query = "";

            string frdivstr = "";



            if (is_fr)

            {

                // The division is compared through the @division parameter rather than
                // concatenated, so any text value is passed as data.
                frdivstr = " and cd.division = @division ";

            }

            if (type == "2")

            {



                query = "select SUM(sd.subtotal) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  release_id = " + prod_id.ToString()

                    + " and sd.paymenttypedetail_id = 1  and sd.contractCanceled = 'P' @frparamstr";



            }

            else if (type == "1")

            {



                query = "select SUM(sd.subtotal) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + prod_id.ToString()

                    + " and sd.paymenttypedetail_id = 1  and sd.contractCanceled = 'P' @frparamstr";



            }

            else

            {



                query = "select SUM(sd.subtotal) from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join salesdetails sd on sh.id = sd.salesheader_id inner join production p on p.salesdetail_id = sd.id inner join users u on sh.assignedto = u.id inner join releaseschedule rs on rs.id = sd.release_id left join categories c on c.id = sh.category_id left join pagerequest pr on pr.id = sd.pagerequest left join paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id where sd.release_id <> -1 and  rs.mailinggroup = " + sub_id.ToString() + " and rs.MailingTagID = " + prod_id.ToString()

                     + " and sd.paymenttypedetail_id = 1  and sd.contractCanceled = 'P' @frparamstr";





            }

            // The placeholder must be removed in every case; left in place, @frparamstr would be
            // read as an undeclared SQL variable. When is_fr is false, it becomes an empty string.
            query = query.Replace("@frparamstr", frdivstr);



            SqlConnection con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(query, con);

            // @division is always supplied, even when the query does not use it, which SQL Server
            // accepts. A null division becomes an empty string.
            cmd.Parameters.AddWithValue("@division", division ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            DataSet ds = new DataSet();

            DataTable dt = new DataTable();



            da.Fill(dt);



            if (dt.Rows.Count > 0)

            {

                // With no matching rows, SUM returns a single null row. It reads as "", fails
                // conversion, and yields 0.
                string str_sub = dt.Rows[0][0].ToString().Trim();



                try

                {

                    result = Convert.ToDecimal(str_sub);

                }

                catch

                {

                    result = 0;

                    return result;

                }

            }

            return result;

        }



    }



}
