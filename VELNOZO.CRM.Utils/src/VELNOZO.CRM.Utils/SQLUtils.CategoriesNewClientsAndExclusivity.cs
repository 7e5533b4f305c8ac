/*
 * Reads CRM data from SQL Server for category and mailing pickers and for two new-client count
 * reports, and rebuilds the ExclusiveRep table that reports, per category and release, how many
 * orders are booked against the exclusive limit. The SQL builds its text by inserting id lists
 * from ToIdList into IN clauses, and passes dates as parameters. MakeExclusiveTable1 drives the
 * main path. It crosses the selected categories with the release rows of the chosen mailings,
 * wipes ExclusiveRep, and inserts one row per booked group. AddNotBookedData then adds "Available"
 * rows for the unbooked pairs, and CleanNonSelectedAreas trims the areas. GetExclusiveRepData
 * reads the result back, so it must run after one of the rebuild methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region Priveate Data


        #endregion

        #region SQL Queries

        /// <summary>
        /// Returns a command with no connection attached, so the caller must set Connection before
        /// it runs. The display column joins shortname and mailingname with a dash, and the list is
        /// ordered by it.
        /// </summary>
        public SqlCommand GetMailingsListByYears(string years_str)
        {
            string sql_str = @"select distinct mg.mailinggroupid, shortname,release_month_num, mailingname,
(shortname + '-' + mailingname) as display, release_month
from mailinggroup mg inner join 
releaseschedule rs on mg.mailinggroupid = rs.mailinggroup inner join 
publications p on p.id = rs.publication_id
where mg.mailingyear in (@mailingyears) and mg.mailinggroupid is not null and rs.active = 'Y'
order by display";

            // @mailingyears is not a real parameter. It is swapped as text for the ToIdList output
            // so that a list of years can sit inside the IN clause.
            sql_str = sql_str.Replace("@mailingyears", ToIdList(years_str));

            return new SqlCommand(sql_str);
        }

        /// <summary>
        /// Returns active categories that have a categorygroup, ordered by name. Fill opens the
        /// closed connection itself and closes it again, so no explicit Open is needed.
        /// </summary>
        public DataTable GetCategoriesTable()
        {
            DataTable result_table = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            string sql_str = "select * from categories where active = 'Y' and categorygroup is not null order by category";

            cmd.CommandText = sql_str;

            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);

            return result_table;
        }
        /// <summary>
        /// Returns each category id found in ExlusiveAdminTable once. Because of the left join, an
        /// id with no matching categories row still appears, with a null category.
        /// </summary>
        public DataTable GetCategoriesTableFromAdminData()
        {
            DataTable result_table = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            string sql_str = @"select distinct ex.CategID, c.category from ExlusiveAdminTable ex
                              left join categories c on c.id = ex.CategID order by c.category";

            cmd.CommandText = sql_str;

            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);

            return result_table;
        }
        /// <summary>
        /// Builds one row per active VELNOZO user that has mdiversion 1, with four counts of leads
        /// whose client date falls in the range. The counts are call-in (lead source 2),
        /// self-generated (6), telemarketing (7) and every other source.
        /// </summary>
        public DataTable NewCl22(string st_date, string end_date, string selected_reps)
        {
            
            string rep_cond = @"";

            // A blank selected_reps means no user filter, so all qualifying users are listed. A
            // null value would throw on Trim.
            if (selected_reps.Trim() != String.Empty)
            {
                rep_cond = " and u.id in(" + ToIdList(selected_reps) + ") ";
            }

            DataTable result_table = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            // In each subquery, the MAX(sh2.id) condition keeps only the latest sales header per
            // lead whose client date is in the range. A lead with several headers in the range is
            // therefore counted at most once, and only for the user and source on that latest
            // header, which must also be in stage 'P' and active.
            string sql_str = @"SELECT u.shortname, RTrim(Coalesce(u.fname + ' ','') + Coalesce(u.lname, '')) as 'Name', 
(SELECT COUNT(*) FROM contactdetails cd
    left join salesheader sh on cd.id = sh.lead_id
    --left join salesdetails sd on sd.salesheader_id = sh.id
    where clientdate between @startdate and @enddate
    and sh.leadsourceid = 2 and sh.stage = 'P'
    and sh.assignedto = u.id and sh.active = 'Y'

    --and sh.id = (select MIN(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between '@startdate' and '@enddate'  )
    and sh.id = (select MAX(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between @startdate and @enddate  )
    
) as CallIn,
(SELECT COUNT(*) FROM contactdetails cd
    left join salesheader sh on cd.id = sh.lead_id
    --left join salesdetails sd on sd.salesheader_id = sh.id
    where clientdate between @startdate and @enddate
    and sh.leadsourceid = 6 and sh.stage = 'P'
    and sh.assignedto = u.id and sh.active = 'Y'
    
    --and sh.id = (select MIN(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and CONVERT(varchar(10), clientdate, 111) between '@startdate' and '@enddate'  )
    and sh.id = (select MAX(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between @startdate and @enddate  )

) as SelfGenerated,
(SELECT COUNT(*) FROM contactdetails cd
    left join salesheader sh on cd.id = sh.lead_id
    --left join salesdetails sd on sd.salesheader_id = sh.id
    where clientdate between @startdate and @enddate
    and sh.leadsourceid = 7 and sh.stage = 'P'
    and sh.assignedto = u.id and sh.active = 'Y'
    
    --and sh.id = (select MIN(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and CONVERT(varchar(10), clientdate, 111) between '@startdate' and '@enddate'  )
    and sh.id = (select MAX(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between @startdate and @enddate  )

) as Telemarketing,
(SELECT COUNT(*) FROM contactdetails cd
    left join salesheader sh on cd.id = sh.lead_id
    --left join salesdetails sd on sd.salesheader_id = sh.id
    where clientdate between @startdate and @enddate
    and sh.leadsourceid NOT IN (2,6,7) and sh.stage = 'P'
    and sh.assignedto = u.id and sh.active = 'Y'
    
    --and sh.id = (select MIN(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and CONVERT(varchar(10), clientdate, 111) between '@startdate' and '@enddate'  )
    and sh.id = (select MAX(sh2.id) from salesheader sh2 where sh2.lead_id = cd.id and clientdate between @startdate and @enddate  )

) as Other

FROM users u
where u.active = 'Y' and u.mdiversion = 1 and u.user_division = 'VELNOZO' @reps_cond_str
order by u.shortname";




            // A null date is sent as an empty string rather than DBNull, so the BETWEEN compares
            // clientdate against an empty string instead of failing to bind.
            cmd.Parameters.AddWithValue("@startdate", st_date ?? string.Empty);
            cmd.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            // The rep filter is spliced in as text at @reps_cond_str. When it is empty, the
            // placeholder simply vanishes, leaving the WHERE clause intact.
            sql_str = sql_str.Replace("@reps_cond_str", rep_cond);

            cmd.CommandText = sql_str;


            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);

            return result_table;



        }

        /// <summary>
        /// Counts stage 'P' leads per assigned user and lead source. It returns one row per source
        /// for sources 2, 6 and 7, plus one 'Misc' row that pools every other source.
        /// </summary>
        public DataTable NewCl2(string st_date, string end_date)
        {
            DataTable result_table = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;


            // Clientdate is converted with style 111 (yyyy/mm/dd), so the date range is a string
            // comparison. Callers must pass dates in that exact format; for example, '2/1' would
            // not sort correctly against '2020/02/01'. The trailing constant (1 or 2) marks the
            // detail and Misc halves of the UNION ALL. The result is ordered by shortname, then
            // column 4 (num), then source display.
            string sql_str =
@"select distinct u.shortname, (u.fname + ' ' + u.lname) as UName, s.display, count(*) as num, 1
                      from contactdetails cd inner join 
                      salesheader sh on sh.lead_id = cd.id inner join 
                      users u on u.id = sh.assignedto left join
                      source s on s.id = cd.leadsource
                      where clientdate is not null and  CONVERT(varchar(10), clientdate, 111) between @st_date and @end_date and leadsource in (2,6,7) and sh.stage = 'P' group by u.shortname, u.fname, u.lname, s.display union all select u.shortname, (u.fname + ' ' + u.lname) as UName, 'Misc', count(*) as num, 2 from contactdetails cd inner join salesheader sh on sh.lead_id = cd.id inner join users u on u.id = sh.assignedto left join source s on s.id = cd.leadsource where CONVERT(varchar(10), clientdate, 111) between @st_date and @end_date and sh.stage = 'P' and leadsource not in (2,6,7) group by u.shortname, u.fname, u.lname order by u.shortname, 4, s.display";
            cmd.CommandText = sql_str;
            // Null dates become empty strings, which no converted date can fall between, so that
            // query returns no rows.
            cmd.Parameters.AddWithValue("@st_date", st_date ?? string.Empty);
            cmd.Parameters.AddWithValue("@end_date", end_date ?? string.Empty);


            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);

            return result_table;
        }

        #endregion


        /// <summary>
        /// Loads the active release-schedule rows of the given mailing groups with their area. The
        /// left join leaves areaid null for releases with no area, and the caller skips those rows.
        /// </summary>
        private DataTable GetWholeMailingsForExclusive(string mails_ids)
        {
            DataTable result_table = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            String sql_str = @"select rs.id, rs.release_month_num, displaycode, ar.area, ar.id as areaid from releaseschedule rs
                             left join areas ar on ar.id = rs.area_id
                             where mailinggroup in(" + ToIdList(mails_ids) + ") and rs.active = 'Y'";

            cmd.CommandText = sql_str;

            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);


            return result_table;
        }

        /// <summary>
        /// A blank (whitespace-only) selection loads every active category. Otherwise only the
        /// listed ids are loaded, and they must still be active. A null argument throws on Trim.
        /// </summary>
        private DataTable GetWholeSelectedCategories(string selected_categs)
        {
            DataTable result_table = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;

            string sql_str = "";

            if (selected_categs.Trim() == string.Empty)
            {
                sql_str = "select id, category from categories where active = 'Y'";
            }
            else
            {
                sql_str = @"select id, category from categories
                  where active = 'Y' and id in(" + ToIdList(selected_categs) + ")";
            }

            cmd.CommandText = sql_str;

            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);


            return result_table;
        }

        

        /// <summary>
        /// Rebuilds ExclusiveRep for the chosen mailings, categories and areas, in three steps.
        /// First it builds every category and release pair the user asked about. Then it replaces
        /// the table contents with one row per booked group. Last, AddNotBookedData fills in the
        /// unbooked pairs and removes areas outside selected_areas.
        /// </summary>
        public void MakeExclusiveTable1(string mails_ids, string selected_categs_str, string selected_areas, List<int> cat_list)
        {
            DataTable cats = GetWholeSelectedCategories(selected_categs_str);
            DataTable mails = GetWholeMailingsForExclusive(mails_ids);

            List<MAPCategMailings> wholelist = new List<MAPCategMailings>();

            // This is the cross product of categories and release rows. For example, 3 categories
            // and 4 releases, one with a null area, give 3 × 3 = 9 candidate pairs.
            // AddNotBookedData later matches them against the booked pairs.
            for (int i = 0; i < cats.Rows.Count; i++)
            {
                int categ_id = System.Convert.ToInt32(cats.Rows[i]["id"].ToString());
                string categ_name = cats.Rows[i]["category"].ToString();

                for (int j = 0; j < mails.Rows.Count; j++)
                {
                    int m_id = System.Convert.ToInt32(mails.Rows[j]["id"].ToString());
                    string m_dc = mails.Rows[j]["displaycode"].ToString();
                    string area = mails.Rows[j]["area"].ToString();
                    // Releases with no area are skipped before conversion, because Convert.ToInt32
                    // would fail on the empty string that DBNull turns into.
                    if (mails.Rows[j]["areaid"] == DBNull.Value) continue;
                    int area_id = System.Convert.ToInt32(mails.Rows[j]["areaid"].ToString());
                    int month = System.Convert.ToInt32(mails.Rows[j]["release_month_num"].ToString());
                    MAPCategMailings item = new MAPCategMailings();
                    item.categid = categ_id;
                    item.categname = categ_name;
                    item.mailingid = m_id;
                    item.dispcode = m_dc;
                    item.area = area;
                    item.area_id = area_id;
                    item.month = month;
                    wholelist.Add(item);
                }
            }

            string mails_ids_db;
            string selected_categs;
            string selected_areas_db;

            mails_ids_db = "";
            selected_categs = "";
            selected_areas_db = "";

            mails_ids_db = ToIdList(mails_ids);
            if (selected_categs_str.Trim() == string.Empty)
            {
                // With no category selection, the -99 condition is used so that @cond2 always
                // expands to a valid clause. This makes it match every category with a non-null
                // id.
                selected_categs = " and cc.id <> -99 ";
            }
            else
            {
                selected_categs = " and cc.id in(" + ToIdList(selected_categs_str) + ") ";
            }


            // The area condition is fixed, so the query returns all areas. Filtering by
            // selected_areas happens afterwards in CleanNonSelectedAreas, which deletes the rows
            // that should not stay.
            selected_areas_db = " and ar.id <> -99 ";


            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            // The connection is opened explicitly, so the adapter Fill below leaves it open, and
            // the same command can then run the inserts on it.
            con.Open();

            string sql_str = "";

            //delete existing records in the ExclusiveRep table
            sql_str = "Delete from ExclusiveRep";
            // The delete runs before the select and the inserts, so each call starts from an empty
            // table. A failure here throws out of the method with nothing inserted.
            cmd.CommandText = sql_str;
            cmd.ExecuteNonQuery();

            DataTable pending_orders = new DataTable();
            string sql_order = "";

            // Groups orders by category, release, area and sd.exclusive value, counting those
            // whose contractCanceled is null or not one of the listed codes. The correlated Pend
            // subquery separately counts the 'P' orders for the same area, category and release.
            // Because 'P' is excluded from OrderCount, pending orders appear only in Pend.
            sql_order = @"select count(*) as OrderCount, ar.id as areaid, cc.id as CategID, category as Categ, sd.exclusive as Excl, rs.displaycode as DispCode, rs.release_month_num as Month, rs.id as DispID, ar.area As Area,
(
     select count(*) as OrderCount
   from contactdetails cd1 inner join 
salesheader sh1 on sh1.lead_id = cd1.id inner join 
salesdetails sd1 on sh1.id = sd1.salesheader_id inner join
production p1 on p1.salesdetail_id = sd1.id inner join 
users u1 on sh1.assignedto = u1.id inner join 
releaseschedule rs1 on rs1.id = sd1.release_id left join
categories cc1 on cc1.id = sh1.category_id left join 
pagerequest pr1 on pr1.id = sd1.pagerequest left join 
paymenttypedetail ptd1 on ptd1.ptd_id = sd1.paymenttypedetail_id
inner join areas ar1 on ar1.id = rs1.area_id

where ar1.id = ar.id and cc1.id = cc.id and rs1.id = rs.id and sd1.contractCanceled = 'P'    
) as Pend
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories cc on cc.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
inner join areas ar on ar.id = rs.area_id

where sd.release_id <> -1 and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and mailinggroup in (@cond1) @cond2 @cond3 and category is not null and cc.active = 'Y' and cc.categorygroup is not null and rs.active = 'Y'
group by category, cc.id, rs.displaycode, rs.release_month_num, rs.id, ar.id, ar.area, sd.exclusive";
            // These three placeholders are replaced as text, not bound as parameters. @cond1 must
            // therefore receive a non-empty id list, or the IN clause becomes invalid SQL.
            sql_order = sql_order.Replace("@cond1", mails_ids_db);
            sql_order = sql_order.Replace("@cond2", selected_categs);
            sql_order = sql_order.Replace("@cond3", selected_areas_db);
            

            cmd.CommandText = sql_order;
            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(pending_orders);

            List<MAPCategMailings> wholelist_pending = new List<MAPCategMailings>();

            // Each grouped row becomes one ExclusiveRep row. A category and release can produce
            // several rows if its orders carry different exclusive values, because sd.exclusive is
            // part of the GROUP BY.
            for (int j = 0; j < pending_orders.Rows.Count; j++)
            {
               
                int area_id = -1;
                // A row whose areaid cannot be converted is skipped entirely. It is neither
                // inserted nor recorded as booked, so AddNotBookedData may later add it as
                // "Available".
                try
                {
                    area_id = System.Convert.ToInt32(pending_orders.Rows[j]["areaid"].ToString());
                }
                catch
                {
                    continue;
                }
                string m_dc = pending_orders.Rows[j]["DispCode"].ToString();
                string area = pending_orders.Rows[j]["Area"].ToString();
                string categ_name = pending_orders.Rows[j]["Categ"].ToString();
                int ord_count = System.Convert.ToInt32(pending_orders.Rows[j]["OrderCount"].ToString());
                int pend = System.Convert.ToInt32(pending_orders.Rows[j]["Pend"].ToString());
                string excus = pending_orders.Rows[j]["Excl"].ToString();
                int iexclus = -1;
                int printable = -1;

                int cat_id = System.Convert.ToInt32(pending_orders.Rows[j]["CategID"].ToString());
                int m_id = System.Convert.ToInt32(pending_orders.Rows[j]["DispID"].ToString());
                // The column is aliased Month, and DataTable column lookup by name falls back to a
                // case-insensitive match, so "month" still finds it.
                int month = System.Convert.ToInt32(pending_orders.Rows[j]["month"].ToString());
                

                // The pair is recorded as booked before the insert runs. An insert that fails
                // still stops AddNotBookedData from adding an "Available" row for this category
                // and release.
                MAPCategMailings item = new MAPCategMailings();
                item.categid = cat_id;
                item.mailingid = m_id;
                item.dispcode = m_dc;
                item.area = area;
                item.categname = categ_name;
                item.area_id = area_id;
                item.month = month;
                wholelist_pending.Add(item);


                // Excl holds the exclusive limit as text. Any value that does not parse as an
                // integer, such as an empty string from a null, is treated as -1, meaning no
                // limit.
                try
                {
                    iexclus = System.Convert.ToInt32(excus);
                }
                catch
                {
                    iexclus = -1;
                }


                string printable_str = "";

                if (iexclus == -1)
                {
                    printable_str = "Available";
                }
                else
                {
                    // Allowing is the limit minus the orders counted. For example, limit 3 with 1
                    // order gives "2", while limit 2 with 2 orders gives 0, shown as "X". A limit
                    // of -1 or a non-numeric one shows "Available".
                    printable = iexclus - ord_count;
                    if (printable <= 0)
                    {
                        printable_str = "X";
                    }
                    else
                    {
                        printable_str = printable.ToString();
                    }

                }


                // The command is reused for every insert, so its parameters are cleared each time.
                // The select added none of them.
                sql_str = "insert into ExclusiveRep (category, exclusive, mailing, allowing, ordered, area, area_id,pend, month) Values(@category, @exclusive, @mailing, @allowing, @ordered, @area, @area_id, @pend, @month)";
                try
                {
                    cmd.CommandText = sql_str;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@category", categ_name);
                    cmd.Parameters.AddWithValue("@exclusive", excus);
                    cmd.Parameters.AddWithValue("@mailing", m_dc);
                    cmd.Parameters.AddWithValue("@allowing", printable_str);
                    cmd.Parameters.AddWithValue("@ordered", ord_count);
                    cmd.Parameters.AddWithValue("@area", area);
                    cmd.Parameters.AddWithValue("@area_id", area_id);
                    cmd.Parameters.AddWithValue("@pend", pend);
                    cmd.Parameters.AddWithValue("@month", month);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Insert errors are shown to the user and the loop moves on, so one bad row
                    // does not stop the rest of the table from being written.
                    MessageBox.Show(ex.Message);
                }

            }

            con.Close();

            // Runs after con.Close, and opens its own connection for the second round of inserts.
            AddNotBookedData(wholelist, wholelist_pending, selected_areas, true);
        }

        /// <summary>
        /// Adds an ExclusiveRep row for each pair in wlist that has no booked entry in tlist with
        /// the same category and release id. These rows get ordered 0, allowing "Available", and no
        /// pend value. The exclusive column is "N" when flag is true and a single space otherwise.
        /// </summary>
        private void AddNotBookedData(List<MAPCategMailings> wlist, List<MAPCategMailings> tlist, string selected_areas, bool flag)
        {
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();

            for (int i = 0; i < wlist.Count; i++)
            {
                int cat_id = wlist[i].categid;
                string cat_name = wlist[i].categname;
                int m_id = wlist[i].mailingid;
                string m_dc = wlist[i].dispcode;
                string area = wlist[i].area;
                int area_id = wlist[i].area_id;
                int month = wlist[i].month;

                // This is a linear scan of tlist for each pair, matching on categid and mailingid
                // (the release id) but not on area. If a pair appears once in tlist, it is treated
                // as booked.
                var item = tlist.Where(p => p.categid == cat_id && p.mailingid == m_id).FirstOrDefault();

                if (item == null)
                {
                    string flag_value = " ";
                    if (flag)
                    {
                        flag_value = "N";
                    }
                    string printable_str = "Available";
                    int ord_count = 0;

                    string sql_str = "insert into ExclusiveRep (category, exclusive, mailing, allowing, ordered, area, area_id, month) Values(@category, @exclusive, @mailing, @allowing, @ordered, @area, @area_id, @month)";
                    try
                    {
                        cmd.CommandText = sql_str;
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@category", (object)cat_name ?? string.Empty);
                        cmd.Parameters.AddWithValue("@exclusive", flag_value);
                        cmd.Parameters.AddWithValue("@mailing", (object)m_dc ?? string.Empty);
                        cmd.Parameters.AddWithValue("@allowing", printable_str);
                        cmd.Parameters.AddWithValue("@ordered", ord_count);
                        cmd.Parameters.AddWithValue("@area", (object)area ?? string.Empty);
                        cmd.Parameters.AddWithValue("@area_id", area_id);
                        cmd.Parameters.AddWithValue("@month", month);
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                }


            }

            con.Close();

            // A blank selected_areas keeps every area. Otherwise rows from both insert passes that
            // fall outside the selection are deleted. A null value would throw on Trim.
            if (selected_areas.Trim() != String.Empty)
            {
                CleanNonSelectedAreas(selected_areas);
            }
        }

        private void CleanNonSelectedAreas(string selected_areas)
        {
            // Rows whose area_id is not in the list are removed. This runs after all inserts, so
            // booked and unbooked rows are filtered alike.
            string sql_str = "delete from ExclusiveRep where area_id not in (" + ToIdList(selected_areas) + ")";

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();

            cmd.CommandText = sql_str;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            con.Close();
        }

        /// <summary>
        /// Reads ExclusiveRep as the rebuild methods left it, ordered by month and then area. When
        /// aval_only is true, rows whose allowing is "X", meaning the limit has been reached or
        /// passed, are left out.
        /// </summary>
        public DataTable GetExclusiveRepData(bool aval_only)
        {
            DataTable result_table = new DataTable();

            string sql_str = "";
            if (!aval_only)
            {
                sql_str = "select * from exclusiverep order by month,area";
            }
            else
            {
                sql_str = "select * from exclusiverep where allowing <> 'X' order by month,area";
            }
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql_str, con);
            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(result_table);

            return result_table;
        }





        /// <summary>
        /// Builds ExclusiveRep without area, month, pend or unbooked rows. Its order filter does
        /// not exclude contractCanceled 'P', so pending orders are counted in OrderCount here. A
        /// whitespace-only category string takes the filtered branch, because the test does not
        /// trim.
        /// </summary>
        public void MakeExclusiveTable(string mails_ids, string selected_categs_str)
        {

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();

            string sql_str = "";

            //delete existing records in the ExclusiveRep table
            sql_str = "Delete from ExclusiveRep";
            cmd.CommandText = sql_str;
            cmd.ExecuteNonQuery();

            DataTable pending_orders = new DataTable();
            string sql_order = "";

            // The two queries differ only in the c.id IN filter. An empty string loads orders for
            // all categories of the chosen mailing groups.
            if (selected_categs_str == string.Empty)
            {
                sql_order = @"select count(*) as OrderCount, category as Categ, sd.exclusive as Excl, rs.displaycode as DispCode
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id

where sd.release_id <> -1 and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and mailinggroup in (@mailinggroupid) and category is not null and c.active = 'Y' and c.categorygroup is not null 
group by category,rs.displaycode, sd.exclusive";
                sql_order = sql_order.Replace("@mailinggroupid", ToIdList(mails_ids));
            }
            else
            {
                sql_order = @"select count(*) as OrderCount, category as Categ, sd.exclusive as Excl, rs.displaycode as DispCode
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
where sd.release_id <> -1 and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and mailinggroup in (@mailinggroupid) and  c.id in(@categoriesid) and category is not null and c.active = 'Y' and c.categorygroup is not null 
group by category,rs.displaycode, sd.exclusive";
                sql_order = sql_order.Replace("@mailinggroupid", ToIdList(mails_ids));
                sql_order = sql_order.Replace("@categoriesid", ToIdList(selected_categs_str));
            }

            cmd.CommandText = sql_order;
            SqlDataAdapter SQLDataAdapter = new SqlDataAdapter(cmd);
            SQLDataAdapter.Fill(pending_orders);

            // Uses the same allowing rule as MakeExclusiveTable1: a limit that cannot be parsed
            // gives "Available", a limit minus orders of 0 or less gives "X", and anything else
            // gives the remaining count.
            for (int j = 0; j < pending_orders.Rows.Count; j++)
            {
                string m_dc = pending_orders.Rows[j]["DispCode"].ToString();
                string categ_name = pending_orders.Rows[j]["Categ"].ToString();
                int ord_count = System.Convert.ToInt32(pending_orders.Rows[j]["OrderCount"].ToString());
                string excus = pending_orders.Rows[j]["Excl"].ToString();
                int iexclus = -1;
                int printable = -1;

                try
                {
                    iexclus = System.Convert.ToInt32(excus);
                }
                catch
                {
                    iexclus = -1;
                }


                string printable_str = "";

                if (iexclus == -1)
                {
                    printable_str = "Available";
                }
                else
                {
                    printable = iexclus - ord_count;
                    if (printable <= 0)
                    {
                        printable_str = "X";
                    }
                    else
                    {
                        printable_str = printable.ToString();
                    }

                }

                // Only five columns are written, so area, area_id and month stay null. These rows
                // sort first when GetExclusiveRepData orders by month and area.
                sql_str = "insert into ExclusiveRep (category, exclusive, mailing, allowing, ordered) Values(@category, @exclusive, @mailing, @allowing, @ordered)";
                try
                {
                    cmd.CommandText = sql_str;
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@category", categ_name);
                    cmd.Parameters.AddWithValue("@exclusive", excus);
                    cmd.Parameters.AddWithValue("@mailing", m_dc);
                    cmd.Parameters.AddWithValue("@allowing", printable_str);
                    cmd.Parameters.AddWithValue("@ordered", ord_count);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }

            con.Close();
        }
    }
}
