/*
 * Reads sales, release-schedule, publication and company data from SQL Server for reports and
 * lookups. It also rebuilds ComparisonTable, which stores year-over-year revenue comparisons. Each
 * query method creates its own SqlConnection from m_conn_str and fills a DataTable through a
 * SqlDataAdapter, which opens and closes the connection itself. Comma-separated selections pass
 * through AddInListParameters, which binds every item as a numbered parameter on the command and
 * returns the placeholder names spliced into an IN clause. The two comparison builders empty
 * ComparisonTable, sum SubTotal per year and per user or publication, insert value, difference and
 * percentage rows, and then read the whole table back through GetComparisonResult.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Rebuilds ComparisonTable with each user's SubTotal per mailing year. For a year in
        /// compare_years other than curr_year, it also adds a currency-difference row and a
        /// percentage row against a later year, then returns the table. selected_years must be
        /// non-empty for anything to match. selected_months and selected_data choose one of four
        /// query shapes by comparing them with string.Empty. A null there therefore counts as a
        /// filter, and AddInListParameters turns it into IN (NULL), which matches no rows.
        /// </summary>
        public DataTable MakeComparisonTable(int curr_year,string selected_years, string selected_months, string selected_data, List<int> compare_years, List<int> total_l)
        {
            // Keyed by id text followed by year text, e.g. user 12 in 2013 gives "122013". It
            // holds the unrounded total of every row already processed, so a later row can look up
            // the year it compares against.
            Dictionary<string, decimal> userBYMThemeRevMap = new Dictionary<string, decimal>();
            // Created before the query text is chosen so AddInListParameters can attach the @y, @m
            // and @d parameters to it. Its text and connection are set only once the text is
            // final.
            SqlCommand query_cmd = new SqlCommand();

            // Used for the DELETE and again as the connection of the ComparisonTable adapter; Fill
            // and Update reopen it because it is closed after the DELETE.
            SqlConnection orig_conn = new SqlConnection(m_conn_str);
            SqlCommand orig_cmd = new SqlCommand();        
            orig_cmd.Connection = orig_conn;

            // ComparisonTable is one table shared by every call of both comparison builders. It is
            // emptied here, before the source query runs, so an exception in the query or the loop
            // leaves it empty.
            orig_conn.Open();
            string command_text = "Delete from ComparisonTable";
            orig_cmd.CommandText = command_text;
            orig_cmd.ExecuteNonQuery();
            orig_conn.Close();



            //only years
            if (selected_months == string.Empty && selected_data == string.Empty)
            {
                // Years only: active users with mdiversion = 1, summed per mailing year and user,
                // excluding rows whose contractCanceled is neither empty nor null. Every variant
                // orders by mailingYear DESC, and the comparison loop depends on that order: a
                // later year's rows are read and stored in the map before the earlier year that
                // compares against them.
                command_text = @"select u.id AS UserID,  rs.mailingYear, (u.lname + ' ' + u.fname) as Name, u.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join users u on u.id = sh.assignedto
left join releaseschedule rs on rs.id = release_id
where u.mdiversion = 1 and u.active = 'Y' and  rs.mailingYear in (@selected_years) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, u.id, u.shortname, u.lname,u.fname order by rs.mailingYear DESC, u.id ";

                // Swaps the placeholder for bound names such as "@y0, @y1". All lists share
                // query_cmd, so the prefixes @y, @m and @d have to stay distinct or the same
                // parameter name would be added twice.
                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
            }
            //years and months and no data
            if (selected_months != string.Empty && selected_data == string.Empty)
            {
                // Adds a release_month_num filter while keeping the active and mdiversion
                // conditions.
                command_text = @"select u.id AS UserID,  rs.mailingYear, (u.lname + ' ' + u.fname) as Name, u.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join users u on u.id = sh.assignedto
left join releaseschedule rs on rs.id = release_id
where u.mdiversion = 1 and u.active = 'Y' and rs.release_month_num in (@selected_months) and rs.mailingYear in (@selected_years) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, u.id, u.shortname, u.lname,u.fname order by rs.mailingYear DESC, u.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
                command_text = command_text.Replace("@selected_months", AddInListParameters(query_cmd, "@m", selected_months));
            }
            //years and no months and data
            if (selected_months == string.Empty && selected_data != string.Empty)
            {
                // When user ids are given, the active and mdiversion conditions are dropped and
                // only the listed ids count. An inactive user named in selected_data is therefore
                // still reported.
                command_text = @"select u.id AS UserID,  rs.mailingYear, (u.lname + ' ' + u.fname) as Name, u.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join users u on u.id = sh.assignedto
left join releaseschedule rs on rs.id = release_id
where u.id in (@selected_data) and rs.mailingYear in (@selected_years) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, u.id, u.shortname, u.lname,u.fname order by rs.mailingYear DESC, u.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
                command_text = command_text.Replace("@selected_data", AddInListParameters(query_cmd, "@d", selected_data));
            }
            //years and months and  data
            if (selected_months != string.Empty && selected_data != string.Empty)
            {
                // Listed users plus a month filter, again without the active and mdiversion
                // conditions.
                command_text = @"select u.id AS UserID,  rs.mailingYear, (u.lname + ' ' + u.fname) as Name, u.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join users u on u.id = sh.assignedto
left join releaseschedule rs on rs.id = release_id
where u.id in (@selected_data) and  rs.release_month_num in (@selected_months) and rs.mailingYear in (@selected_years) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, u.id, u.shortname, u.lname,u.fname order by rs.mailingYear DESC, u.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
                command_text = command_text.Replace("@selected_data", AddInListParameters(query_cmd, "@d", selected_data));
                command_text = command_text.Replace("@selected_months", AddInListParameters(query_cmd, "@m", selected_months));
            }
            
            DataTable orig_dt = new DataTable();
            SqlConnection orig_conn1 = new SqlConnection(m_conn_str);
            query_cmd.CommandText = command_text;
            query_cmd.Connection = orig_conn1;
            SqlDataAdapter orig_da = new SqlDataAdapter(query_cmd);
            // Runs whichever of the four queries was chosen; Fill opens orig_conn1 and closes it
            // again because it was closed on entry.
            orig_da.Fill(orig_dt);

            // Loads the just-emptied ComparisonTable only to get its schema into ds. Every row
            // added below is new, so Update issues only INSERTs.
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand("select * from ComparisonTable", orig_conn));
            DataSet ds = new DataSet();
            ad.Fill(ds, "ComparisonTable");
            // Binding this builder to ad lets ad.Update generate the INSERT statement from the
            // SELECT; Update needs it to write the added rows.
            SqlCommandBuilder cmb = new SqlCommandBuilder(ad);



            // One pass over the aggregated rows. Each source row adds a value row whose Param is
            // its year. A year that is not curr_year but is in compare_years also gets a "Compare"
            // row and a percentage row.
            for (int i = 0; i < orig_dt.Rows.Count; i++)
            {
                DataRow newR = ds.Tables["ComparisonTable"].NewRow();
                newR["UserID"] = Convert.ToInt32(orig_dt.Rows[i]["UserID"].ToString());
                newR["Param"] = orig_dt.Rows[i]["mailingYear"].ToString();
                newR["Name"] = orig_dt.Rows[i]["Name"].ToString();
                newR["ShortName"] = orig_dt.Rows[i]["shortname"].ToString();

                decimal theme_rev = 0;
                // SUM yields NULL when no SubTotal is set, which becomes an empty string.
                // Convert.ToDecimal then throws, and the catch stores a null Result with
                // Result_DEC 0 and uses 0 as this year's total.
                try
                {
                    theme_rev = Convert.ToDecimal(orig_dt.Rows[i]["Result"].ToString());
                    // Result is text in the current culture's currency format with no decimals.
                    // Result_DEC keeps the number, rounded by decimal.Round with banker's
                    // rounding, so 2.5 gives 2 and 3.5 gives 4.
                    newR["Result"] = String.Format("{0:C0}", theme_rev);
                    newR["Result_DEC"] = decimal.Round(theme_rev,0);
                }
                catch
                {
                    newR["Result"] = DBNull.Value;
                    newR["Result_DEC"] = 0;
                    theme_rev = 0;
                }
              
                string year = orig_dt.Rows[i]["mailingYear"].ToString();
                // mailingYear is never null here because the WHERE clause filters it with IN.
                int year_int = Convert.ToInt32(year);

                string user_id = orig_dt.Rows[i]["UserID"].ToString();
                string key = user_id + year;
                // Dictionary.Add throws ArgumentException if the same id and year text arrive
                // twice. The GROUP BY on year and id columns yields one row per such combination.
                userBYMThemeRevMap.Add(key, theme_rev);


                // The value row enters ds before any comparison rows built from the same source
                // row.
                ds.Tables["ComparisonTable"].Rows.Add(newR);

                //  calc compare 

                if (year != curr_year.ToString())
                {
                    // Only years listed in compare_years produce comparison rows, and curr_year
                    // never does, even when listed.
                    if (compare_years.Contains(Convert.ToInt32(year)))
                    {

                        // Holds the later year to compare against. That is curr_year when
                        // compare_years has one entry, otherwise the next later year found in
                        // total_l.
                        string prevDate = "";
                        if (compare_years.Count == 1)
                        {
                            prevDate = curr_year.ToString();
                        }
                        else
                        { 
                            // Steps year_int upward until it reaches a year in total_l. For
                            // example, year 2011 with total_l {2011, 2013, 2014} tries 2012
                            // (absent) and then 2013, so prevDate becomes "2013". If no year is
                            // found within 100 steps, year_int ends at year + 100 and the lookup
                            // below finds nothing.
                            for(int j = 0; j < 100; j++)
                            {
                                year_int++;

                                if (total_l.Contains(year_int))
                                {
                                    break;
                                }

                            }
                            prevDate = year_int.ToString();
                        }

                        // A key with no map entry, such as a later year with no sales for this id,
                        // takes the else branch.
                        string prevKey = user_id + prevDate;
                        
                        // Compare Prev
                        decimal prevTotalRev = 0;
                        decimal cR = 0;
                        decimal percD = 0;
                        decimal pTR = 0;
                        decimal tRDec = 0;

                        if (userBYMThemeRevMap.ContainsKey(prevKey))
                        {
                           prevTotalRev = userBYMThemeRevMap[prevKey];

                           // Both totals are rounded to whole units by formatting with N0 and
                           // parsing back in the current culture, e.g. 15000.6 gives "15,001" and
                           // then 15001. The difference and the percentage use these rounded
                           // values.
                           string prevTotalRevS = prevTotalRev.ToString("N0");
                           string tRS = theme_rev.ToString("N0");

                           pTR = Convert.ToDecimal(prevTotalRevS);
                           tRDec = Convert.ToDecimal(tRS);

                           // Positive when the later year earned more: the later total minus this
                           // year's, e.g. 15001 - 12000 = 3001.
                           cR = pTR - tRDec;

                            try
                            {
                                // Change relative to this year's total, e.g. 3001 / 12000 * 100 =
                                // 25.008…, shown below as "25.01". A zero total throws
                                // DivideByZeroException, and the catch sets 0.
                                percD = ((pTR - tRDec) / tRDec) * 100;
                            }
                            catch
                            {
                                percD = 0;
                            }
                        }
                        else
                        {
                            // With no later-year total for this id, the later year counts as 0, so
                            // the difference is minus this year's rounded total.
                            string tRS = theme_rev.ToString("N0");

                            decimal tRD = 0;
                            try
                            {
                                tRD = Convert.ToDecimal(tRS);
                            }
                            catch
                            {
                                tRD = 0;
                            }

                            cR = 0 - tRD;

                            try
                            {
                                // Gives -100 for any nonzero total, and 0 through the catch when
                                // the total is 0.
                                percD = (0 - tRD) / tRD * 100;
                            }
                            catch
                            {
                                percD = 0;
                            }
                        }

                        // The year in each label ties the extra rows to their value row, e.g.
                        // "Compare 2011" and the percent label built from the same year below.
                        string param = "Compare " + orig_dt.Rows[i]["mailingYear"].ToString();

                        DataRow newR1 = ds.Tables["ComparisonTable"].NewRow();
                        newR1["Param"] = param;
                        // Difference in currency format with no decimals; a negative amount uses
                        // the culture's negative currency pattern.
                        newR1["Result"] = String.Format("{0:C0}", cR);
                        newR1["Result_DEC"] = decimal.Round(cR, 0);
                        // All three rows built from one source row carry the same UserID, Name and
                        // ShortName.
                        newR1["UserID"] = Convert.ToInt32(orig_dt.Rows[i]["UserID"].ToString());
                        newR1["Name"] = orig_dt.Rows[i]["Name"].ToString();
                        newR1["ShortName"] = orig_dt.Rows[i]["shortname"].ToString();
                        ds.Tables["ComparisonTable"].Rows.Add(newR1);

                        string param1 = "Compare Percernt " + orig_dt.Rows[i]["mailingYear"].ToString();

                        DataRow newR2 = ds.Tables["ComparisonTable"].NewRow();
                        newR2["Param"] = param1;

                        // Percent rows store the absolute value in Result_DEC and mark a drop only
                        // with parentheses in Result. For example, -100 becomes "(100.00)" with
                        // Result_DEC 100, so the sign is not kept in the number.
                        if (percD < 0)
                        {
                            percD = percD * (-1);

                            newR2["Result"] = "(" + percD.ToString("N2") + ")";
                            newR2["Result_DEC"] =percD;
                  
                        }
                        else
                        { 
                            newR2["Result"] = percD.ToString("N2");
                            newR2["Result_DEC"] = percD;

                        }
                        newR2["UserID"] = Convert.ToInt32(orig_dt.Rows[i]["UserID"].ToString());
                        newR2["Name"] = orig_dt.Rows[i]["Name"].ToString();
                        newR2["ShortName"] = orig_dt.Rows[i]["shortname"].ToString();
                        ds.Tables["ComparisonTable"].Rows.Add(newR2);
                    }
                }
            }

            // Writes every added row through the builder-generated INSERT, opening orig_conn for
            // the duration.
            ad.Update(ds, "ComparisonTable");

            // Returns the table as read back from the database, not ds, through a SELECT with no
            // ORDER BY, so the server decides the row order.
            return GetComparisonResult();
        }

        /// <summary>
        /// Appends one fixed row to ComparisonTable, with Param "Compare 2012", Result 100.55 and
        /// UserID 45. It uses the same fill, builder and Update sequence as the comparison
        /// builders, and it deletes nothing, so the row is added to whatever the table holds.
        /// </summary>
        private void UpdateByCalculationFields()
        {

            string command_text = "select * from ComparisonTable";

            SqlConnection conn = new SqlConnection(m_conn_str);
            
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(command_text, conn));
            
            DataSet ds = new DataSet();

            ad.Fill(ds, "ComparisonTable");

            SqlCommandBuilder cmb = new SqlCommandBuilder(ad);

            DataRow newR = ds.Tables["ComparisonTable"].NewRow();

            double userd45 = 100.55;
            
            string p = "Compare 2012";

            newR["Param"] = p;
            newR["Result"] = userd45;
            newR["Name"] = "Doe (Sales) Jane";
            newR["ShortName"] = "JDS";
            newR["UserID"] = 45;

            ds.Tables["ComparisonTable"].Rows.Add(newR);
            ad.Update(ds, "ComparisonTable");
        }

        /// <summary>
        /// Returns every row of ComparisonTable as last written; without ORDER BY, the row order is
        /// whatever the server returns.
        /// </summary>
        private DataTable GetComparisonResult()
        {
            string command_text = "select * from ComparisonTable";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return dt;

        }

        /// <summary>
        /// Returns paymenttypedetail_id of one salesdetails row. It throws when no row has that id.
        /// It also throws FormatException when the column is NULL, because DBNull gives empty text.
        /// </summary>
        public int GetPaymentIDBySalesID(int sales_id)
        {
            string command_text = "select paymenttypedetail_id from salesdetails where id = " + sales_id.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0][0].ToString());

        }
        /// <summary>
        /// IsNull turns a NULL paymentpromotion_id into 0, so only a missing row throws.
        /// </summary>
        public int GetPaymentPromotionIDBySalesID(int sales_id)
        {
            string command_text = "select IsNull(paymentpromotion_id,0) as paymentpromotion_id from salesdetails where id = " + sales_id.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0][0].ToString());



        }
        /// <summary>
        /// A NULL designOpt_id is replaced by 5 in SQL before conversion.
        /// </summary>
        public int GetDesignOptionIDBySalesID(int sales_id)
        {
            string command_text = "select IsNull(designOpt_id,5) as designOpt_id from salesdetails where id = " + sales_id.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0][0].ToString());

        }

        /// <summary>
        /// A NULL bookingType_id is replaced by 1 in SQL before conversion.
        /// </summary>
        public int GetBookingTypeIDBySalesID(int sales_id)
        {
            string command_text = "select IsNull(bookingType_id, 1) as bookingType_id from salesdetails where id = " + sales_id.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return Convert.ToInt32(dt.Rows[0][0].ToString());

        }

        /// <summary>
        /// A NULL ModificationReason comes back as an empty string through DBNull's ToString; a
        /// missing row throws.
        /// </summary>
        public string GetModReasonBySalesID(int sales_id)
        {
            string command_text = "select ModificationReason from salesdetails where id = " + sales_id.ToString();

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return dt.Rows[0]["ModificationReason"].ToString();
        }


        /// <summary>
        /// Lists mailing groups of active releases for the given publications and year, labelled
        /// shortname-mailingName-release_month and sorted by that label. DISTINCT applies to the id
        /// and label pair, so a group with releases in several months appears once per label. With
        /// SQL Server's default null handling, a NULL in any part makes the whole label NULL. An
        /// empty publs gives IN (NULL) and no rows.
        /// </summary>
        public DataTable GetMailingsByListPublsAndYear(string publs, int year)
        { 
            string command_text = @"select distinct rs.mailingGroup as MailingID, (publ.shortname + '-' + mg.mailingName + '-' + rs.release_month) As MC from releaseschedule rs 
left join publications publ on publ.id = rs.publication_id
left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup
where rs.publication_id in(@publs) and rs.mailingYear = " + year.ToString() + " and rs.active = 'Y' order by MC";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            // The command is built with the raw text first so AddInListParameters has a command to
            // attach parameters to. The text is then replaced with the placeholder names.
            cmd.CommandText = command_text.Replace("@publs", AddInListParameters(cmd, "@publ", publs));

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Same list as GetMailingsByListPublsAndYear, limited to releases whose Magazines_Tag row
        /// has Division equal to div. The WHERE filter on mt.Division drops releases without a tag,
        /// so the left join acts as an inner match.
        /// </summary>
        public DataTable GetMailingsByListPublsAndYearFR(string publs, int year, string div)
        {
            string command_text = @"select distinct rs.mailingGroup as MailingID, (publ.shortname + '-' + mg.mailingName + '-' + rs.release_month) As MC from releaseschedule rs 
left join publications publ on publ.id = rs.publication_id
left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup
left join Magazines_Tag mt on mt.ID = rs.MailingTagID

where rs.publication_id in(@publs) and rs.mailingYear = " + year.ToString() + " and rs.active = 'Y' and mt.Division = @div order by MC";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            cmd.CommandText = command_text.Replace("@publs", AddInListParameters(cmd, "@publ", publs));
            // A null div is sent as an empty string; AddWithValue with null would leave the
            // parameter without a value, and SQL Server rejects that.
            cmd.Parameters.AddWithValue("@div", (object)div ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// All columns of active publications, ordered by name.
        /// </summary>
        public DataTable GetPublications()
        {
            string command_text = "select * from publications where active = 'Y' order by name";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(command_text, conn));

            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Active publications with at least one release tagged with the given division; DISTINCT
        /// collapses publications that have several such releases.
        /// </summary>
        public DataTable GetPublicationsFR(string div)
        {
            string command_text = @"select distinct publ.* from publications publ
left join releaseschedule rs on rs.publication_id = publ.id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
where mt.Division = @div and publ.active = 'Y' order by publ.name";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            cmd.Parameters.AddWithValue("@div", (object)div ?? string.Empty);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Same procedure as MakeComparisonTable, but grouped per publication: the publication id
        /// goes into the UserID column and pub.name into Name. All four query variants keep the
        /// pub.active filter, including when ids are given. It empties the same ComparisonTable, so
        /// a per-user run and a per-publication run overwrite each other's rows.
        /// </summary>
        public DataTable MakeComparisonTablePubl(int curr_year,string selected_years, string selected_months, string selected_data, List<int> compare_years, List<int> total_l)
        {
            // Keys are publication id text followed by year text, e.g. publication 7 in 2013 gives
            // "72013".
            Dictionary<string, decimal> userBYMThemeRevMap = new Dictionary<string, decimal>();
            SqlCommand query_cmd = new SqlCommand();

            SqlConnection orig_conn = new SqlConnection(m_conn_str);
            SqlCommand orig_cmd = new SqlCommand();        
            orig_cmd.Connection = orig_conn;

            orig_conn.Open();
            string command_text = "Delete from ComparisonTable";
            orig_cmd.CommandText = command_text;
            orig_cmd.ExecuteNonQuery();
            orig_conn.Close();



            //only years
            if (selected_months == string.Empty && selected_data == string.Empty)
            {

                // The mailingYear DESC order again puts later years into the map before the
                // earlier years that compare against them.
                command_text = @"select pub.id AS PublID,  rs.mailingYear, pub.name as Name, pub.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join releaseschedule rs on rs.id = release_id
left join publications pub on pub.id = rs.publication_id  

where pub.active = 'Y' and rs.mailingYear in (@selected_years) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, pub.id, pub.shortname, pub.name order by rs.mailingYear DESC, pub.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
            }
            //years and months and no data
            if (selected_months != string.Empty && selected_data == string.Empty)
            {
                command_text = @"select pub.id AS PublID,  rs.mailingYear, pub.name as Name, pub.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join releaseschedule rs on rs.id = release_id
left join publications pub on pub.id = rs.publication_id  

where pub.active = 'Y' and rs.mailingYear in (@selected_years) and rs.release_month_num in (@selected_months) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, pub.id, pub.shortname, pub.name order by rs.mailingYear DESC, pub.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
                command_text = command_text.Replace("@selected_months", AddInListParameters(query_cmd, "@m", selected_months));
            }
            //years and no months and data
            if (selected_months == string.Empty && selected_data != string.Empty)
            {
                // Listed publication ids narrow the result, and no month filter applies in this
                // variant.
                command_text = @"select pub.id AS PublID,  rs.mailingYear, pub.name  as Name, pub.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join releaseschedule rs on rs.id = release_id
left join publications pub on pub.id = rs.publication_id  

where pub.active = 'Y' and rs.mailingYear in (@selected_years) and pub.id in (@selected_data) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, pub.id, pub.shortname, pub.name order by rs.mailingYear DESC, pub.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
                command_text = command_text.Replace("@selected_data", AddInListParameters(query_cmd, "@d", selected_data));
            }
            //years and months and  data
            if (selected_months != string.Empty && selected_data != string.Empty)
            {
                command_text = @"select pub.id AS PublID,  rs.mailingYear, pub.name as Name, pub.shortname, SUM(SubTotal) as Result from salesdetails 
left join salesheader sh on sh.id = salesheader_id
left join releaseschedule rs on rs.id = release_id
left join publications pub on pub.id = rs.publication_id  

where pub.active = 'Y' and rs.mailingYear in (@selected_years) and rs.release_month_num in (@selected_months) and pub.id in (@selected_data) and (contractCanceled = '' or contractCanceled is null) group by rs.mailingYear, pub.id, pub.shortname, pub.name order by rs.mailingYear DESC, pub.id ";

                command_text = command_text.Replace("@selected_years", AddInListParameters(query_cmd, "@y", selected_years));
                command_text = command_text.Replace("@selected_data", AddInListParameters(query_cmd, "@d", selected_data));
                command_text = command_text.Replace("@selected_months", AddInListParameters(query_cmd, "@m", selected_months));
            }

            DataTable orig_dt = new DataTable();
            SqlConnection orig_conn1 = new SqlConnection(m_conn_str);
            query_cmd.CommandText = command_text;
            query_cmd.Connection = orig_conn1;
            SqlDataAdapter orig_da = new SqlDataAdapter(query_cmd);
            orig_da.Fill(orig_dt);

            // Loads the emptied table for its schema; the builder below supplies the INSERT that
            // ad.Update uses.
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand("select * from ComparisonTable", orig_conn));
            DataSet ds = new DataSet();
            ad.Fill(ds, "ComparisonTable");
            SqlCommandBuilder cmb = new SqlCommandBuilder(ad);



            for (int i = 0; i < orig_dt.Rows.Count; i++)
            {
                DataRow newR = ds.Tables["ComparisonTable"].NewRow();
                // The publication id goes into the UserID column.
                newR["UserID"] = Convert.ToInt32(orig_dt.Rows[i]["PublID"].ToString());
                newR["Param"] = orig_dt.Rows[i]["mailingYear"].ToString();
                newR["Name"] = orig_dt.Rows[i]["Name"].ToString();
                newR["ShortName"] = orig_dt.Rows[i]["shortname"].ToString();

                decimal theme_rev = 0;
                try
                {
                    // A NULL sum makes the conversion throw, and the catch records a null Result
                    // with 0 as the total.
                    theme_rev = Convert.ToDecimal(orig_dt.Rows[i]["Result"].ToString());
                    newR["Result"] = String.Format("{0:C0}", theme_rev);
                    newR["Result_DEC"] = decimal.Round(theme_rev, 0);

                }
                catch
                {
                    newR["Result"] = DBNull.Value;
                    newR["Result_DEC"] = 0;
                    theme_rev = 0;
                }

                string year = orig_dt.Rows[i]["mailingYear"].ToString();
                int year_int = Convert.ToInt32(year);

                string user_id = orig_dt.Rows[i]["PublID"].ToString();
                string key = user_id + year;
                // Add throws if the same publication id and year text arrive twice.
                userBYMThemeRevMap.Add(key, theme_rev);


                ds.Tables["ComparisonTable"].Rows.Add(newR);

                //  calc compare 

                if (year != curr_year.ToString())
                {
                    // Only listed compare years other than curr_year get difference and percent
                    // rows.
                    if (compare_years.Contains(Convert.ToInt32(year)))
                    {

                        string prevDate = "";
                        if (compare_years.Count == 1)
                        {
                            prevDate = curr_year.ToString();
                        }
                        else
                        { 
                            // Finds the first year after this one that appears in total_l, or ends
                            // at year + 100 if none is found within 100 steps.
                            for(int j = 0; j < 100; j++)
                            {
                                year_int++;

                                if (total_l.Contains(year_int))
                                {
                                    break;
                                }

                            }
                            prevDate = year_int.ToString();
                        }

                        string prevKey = user_id + prevDate;
                        
                        // Compare Prev
                        decimal prevTotalRev = 0;
                        decimal cR = 0;
                        decimal percD = 0;
                        decimal pTR = 0;
                        decimal tRDec = 0;

                        if (userBYMThemeRevMap.ContainsKey(prevKey))
                        {
                           prevTotalRev = userBYMThemeRevMap[prevKey];

                           // Totals are rounded to whole units through N0 text before the
                           // difference and percentage are computed.
                           string prevTotalRevS = prevTotalRev.ToString("N0");
                           string tRS = theme_rev.ToString("N0");

                           pTR = Convert.ToDecimal(prevTotalRevS);
                           tRDec = Convert.ToDecimal(tRS);

                           cR = pTR - tRDec;

                            try
                            {
                                // A zero total for this year throws DivideByZeroException, and the
                                // catch yields 0.
                                percD = ((pTR - tRDec) / tRDec) * 100;
                            }
                            catch
                            {
                                percD = 0;
                            }
                        }
                        else
                        {
                            string tRS = theme_rev.ToString("N0");

                            decimal tRD = 0;
                            try
                            {
                                tRD = Convert.ToDecimal(tRS);
                            }
                            catch
                            {
                                tRD = 0;
                            }

                            cR = 0 - tRD;

                            try
                            {
                                // -100 for a nonzero total, and 0 through the catch when it is 0.
                                percD = (0 - tRD) / tRD * 100;
                            }
                            catch
                            {
                                percD = 0;
                            }
                        }

                        string param = "Compare " + orig_dt.Rows[i]["mailingYear"].ToString();

                        DataRow newR1 = ds.Tables["ComparisonTable"].NewRow();
                        newR1["Param"] = param;
                        newR1["Result"] = String.Format("{0:C0}", cR);
                        newR1["Result_DEC"] = decimal.Round(cR, 0);
                        newR1["UserID"] = Convert.ToInt32(orig_dt.Rows[i]["PublID"].ToString());
                        newR1["Name"] = orig_dt.Rows[i]["Name"].ToString();
                        newR1["ShortName"] = orig_dt.Rows[i]["shortname"].ToString();
                        ds.Tables["ComparisonTable"].Rows.Add(newR1);

                        string param1 = "Compare Percernt " + orig_dt.Rows[i]["mailingYear"].ToString();

                        DataRow newR2 = ds.Tables["ComparisonTable"].NewRow();
                        newR2["Param"] = param1;

                        // The absolute value goes into Result_DEC, and only the parentheses in
                        // Result mark a drop.
                        if (percD < 0)
                        {
                            percD = percD * (-1);

                            newR2["Result"] = "(" + percD.ToString("N2") + ")";
                            newR2["Result_DEC"] = percD;
                  
                        }
                        else
                        {
                            newR2["Result"] = percD.ToString("N2");
                            newR2["Result_DEC"] = percD;

                        }
                        newR2["UserID"] = Convert.ToInt32(orig_dt.Rows[i]["PublID"].ToString());
                        newR2["Name"] = orig_dt.Rows[i]["Name"].ToString();
                        newR2["ShortName"] = orig_dt.Rows[i]["shortname"].ToString();
                        ds.Tables["ComparisonTable"].Rows.Add(newR2);
                    }
                }
            }

            // Inserts all added rows through the builder-generated INSERT.
            ad.Update(ds, "ComparisonTable");

            return GetComparisonResult();
        }


        /// <summary>
        /// Collects releaseschedule ids for the given mailing groups. An id whose text cannot be
        /// converted is skipped rather than failing the call. An empty list yields IN (NULL) and an
        /// empty result.
        /// </summary>
        public List<int> GetReleaseIDSByMailingGroup(string mailings_groups)
        { 
            List<int> releaseIDS = new List<int>();

            string command_text = "select id from releaseschedule where mailinggroup in (@mgroups)";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            cmd.CommandText = command_text.Replace("@mgroups", AddInListParameters(cmd, "@mgroup", mailings_groups));

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            for(int i = 0; i < dt.Rows.Count; i++)
            { 
                int id = 0;
                try
                {
                    id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                }
                catch
                {
                    continue;
                }

                releaseIDS.Add(id);
            }

            return releaseIDS;
        }
        /// <summary>
        /// Same lookup returning id to displaycode, where a NULL displaycode becomes an empty
        /// string; Dictionary.Add throws if an id appears twice.
        /// </summary>
        public Dictionary<int,string> GetReleaseIDSByMailingGroup1(string mailings_groups)
        {
            Dictionary<int,string> releaseIDS = new Dictionary<int,string>();

            string command_text = "select id, displaycode from releaseschedule where mailinggroup in (@mgroups)";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            cmd.CommandText = command_text.Replace("@mgroups", AddInListParameters(cmd, "@mgroup", mailings_groups));

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int id = 0;
                try
                {
                    id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                }
                catch
                {
                    continue;
                }

                string dc = dt.Rows[i]["displaycode"].ToString();
                releaseIDS.Add(id,dc);
            }

            return releaseIDS;
        }

        /// <summary>
        /// Maps contact id to company name, with the address appended after the pl separator when
        /// it is not blank. Only contacts with at least one salesheader in stage 'P' are returned,
        /// because the WHERE on sh.stage turns the left join into an inner match. DISTINCT removes
        /// the repeats that several such headers would produce.
        /// </summary>
        public Dictionary<int,string> GetCompaniesByIDS(string selected_comps)
        {
            Dictionary<int, string> companyIDS = new Dictionary<int, string>();

            string command_text = @"select distinct cd.id, cd.companyname, cd.address from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
where sh.stage = 'P' and cd.id in(@selectedcomps)";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            cmd.CommandText = command_text.Replace("@selectedcomps", AddInListParameters(cmd, "@comp", selected_comps));

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            // Separator placed between company name and address in each value.
            string pl = char.ConvertFromUtf32(244);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Unlike the release and category lookups, this conversion has no catch, so an
                // unconvertible id fails the whole call.
                int id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                string val = dt.Rows[i]["companyname"].ToString();
                string addr = dt.Rows[i]["address"].ToString();

                // addr is never null after ToString, so only the blank test matters; a NULL
                // address leaves the name alone.
                if (addr != null && addr.Trim() != string.Empty)
                {
                    val = val + pl + addr;
                }

                companyIDS.Add(id,val);


            }

            return companyIDS;
        }
        /// <summary>
        /// Maps category id to its category text for the listed ids, skipping ids that cannot be
        /// converted; an empty list gives IN (NULL) and no entries.
        /// </summary>
        public Dictionary<int,string> GetCategsByCategIDS(string selected_categs)
        {
            Dictionary<int, string> categIDS = new Dictionary<int, string>();

            string command_text = "select id, category from categories where id in (@categs)";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(command_text, conn);
            cmd.CommandText = command_text.Replace("@categs", AddInListParameters(cmd, "@categ", selected_categs));

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int id = 0;
                try
                {
                    id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                }
                catch
                {
                    continue;
                }

                string categ = dt.Rows[i]["category"].ToString();

                categIDS.Add(id,categ);


            }

            return categIDS;
        }

        /// <summary>
        /// Counts salesdetails rows per mailing release and company, for contacts with stage 'P'
        /// headers in the chosen mailing groups and companies. The columns are aliased ordered (the
        /// count), CID, Category (company name), allowing (address), mailing (displaycode) and MID
        /// (release id), and sorted by displaycode. Releases without a displaycode are left out.
        /// </summary>
        public DataTable MakeCompaniesReportData1(string selected_mailings, string selected_companies )
        {

            SqlConnection conn = new SqlConnection(m_conn_str);


            string command_text = @"select COUNT(*) as ordered,  cd.id as CID, cd.companyname as Category, cd.address as allowing, rs.displaycode as mailing, rs.id as MID from contactdetails cd
left join salesheader sh on sh.lead_id = cd.id
left join salesdetails sd on sd.salesheader_id = sh.id
left join releaseschedule rs on rs.id = sd.release_id

 where sh.stage = 'P' and rs.displaycode is not null and  rs.mailingGroup in(@selectedmailings) and cd.id in(@selectedcompanies)
 group by rs.id,rs.displaycode, cd.id, cd.companyname, cd.address order by rs.displaycode";


            DataTable dt = new DataTable();


            SqlCommand cmd = new SqlCommand(command_text, conn);
            // Both lists are bound to one command, so their prefixes @mailing and @company differ.
            // The mailing placeholder is replaced first, then the company one.
            cmd.CommandText = command_text.Replace("@selectedmailings", AddInListParameters(cmd, "@mailing", selected_mailings)).Replace("@selectedcompanies", AddInListParameters(cmd, "@company", selected_companies));

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            da.Fill(dt);

            return dt;
        }

        private static string AddInListParameters(SqlCommand cmd, string prefix, string list)
        {
            List<string> names = new List<string>();
            // A null list is treated as empty. Splitting happens before quotes are stripped, so an
            // item cannot contain a comma.
            foreach (string part in (list ?? string.Empty).Split(','))
            {
                string item = part.Trim();
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                if (item.Length == 0)
                {
                    continue;
                }
                // Numbering comes from names.Count, so skipped parts leave no gaps, and a prefix
                // without @ gets one. Calling twice with the same prefix on one command would add
                // the same names twice.
                string name = (prefix.StartsWith("@") ? prefix : "@" + prefix) + names.Count;
                int number;
                // Items that parse as int are bound as int and all others as strings, so "012" is
                // sent as 12.
                if (int.TryParse(item, out number))
                {
                    cmd.Parameters.AddWithValue(name, number);
                }
                else
                {
                    cmd.Parameters.AddWithValue(name, item);
                }
                names.Add(name);
            }
            // With no usable items the list becomes NULL, so IN (NULL) matches no rows instead of
            // leaving empty parentheses.
            return names.Count > 0 ? string.Join(", ", names) : "NULL";
        }
    }
}
