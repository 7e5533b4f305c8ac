/*
 * Builds report tables that count sales lines per mailing and category, or per mailing and
 * company, and adds zero-count rows for pairs the query did not return. It also reads, replaces
 * and lists saved selection presets. Every method makes its own SqlConnection from m_conn_str, and
 * most rely on SqlDataAdapter.Fill to open and close it. Report selections arrive as strings that
 * AddInListParameters turns into SQL text for the IN lists, while the id-to-name dictionaries list
 * every pair that should appear. Writes delete a scope of rows first, then load the whole target
 * table into a DataSet, add rows and push them with an adapter whose insert command comes from a
 * SqlCommandBuilder.
 */
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the raw counts only, with columns ordered, mailing, Category, MID and CID, one
        /// row per (category, release) that has at least one matching sales line. No zero rows are
        /// added.
        /// </summary>
        public DataTable MakeCaregoryReportData1(string selected_mailings, string selected_categs)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            string cmdText = "";
            // An empty category selection drops the category filter, so all categories of the
            // selected mailing groups are counted. Comparing with string.Empty means a null
            // selection takes the filtered branch.
            if (selected_categs == string.Empty)
            {
                // The left joins behave like inner joins here, because the WHERE clause needs both
                // a non-null displaycode and a non-null category. Rows without a release or a
                // category are never counted.
                cmdText = "select count(*) as ordered,rs.displaycode as mailing, c.category as Category, rs.id as MID, c.id AS CID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join categories c on c.id = sh.category_id\r\n\r\nwhere displaycode is not null and category is not null and rs.mailingGroup in(@selectedmailings)\r\ngroup by c.id, c.category, rs.displaycode, rs.id\r\norder by displaycode, c.category";
            }
            else
            {
                cmdText = "select count(*) as ordered,rs.displaycode as mailing, c.category as Category, rs.id as MID, c.id AS CID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join categories c on c.id = sh.category_id\r\n\r\nwhere displaycode is not null and category is not null and rs.mailingGroup in(@selectedmailings) and sh.category_id in (@selectedcategories)\r\ngroup by c.id, c.category, rs.displaycode, rs.id\r\norder by displaycode, c.category";
            }

            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText, Conn);
            // AddInListParameters receives the command, a name prefix and the raw selection
            // string. The text it returns replaces the token in the SQL. The categories call runs
            // even when the chosen text has no @selectedcategories token, and then the Replace
            // simply finds nothing.
            command.CommandText = cmdText.Replace("@selectedmailings", AddInListParameters(command, "mailing", selected_mailings))
                .Replace("@selectedcategories", AddInListParameters(command, "categ", selected_categs));
            SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
            // Fill opens the closed connection and closes it again afterwards, so no explicit Open
            // is needed.
            dataAdapter.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Works out which (mailing, company) pairs have no ordered lines among the selected
        /// mailing groups and companies. It returns a new table with only those pairs, each with
        /// ordered = 0 and the columns ordered, mailing, category and allowing. The counted rows
        /// are used only to decide which pairs are missing.
        /// </summary>
        public DataTable MakeCompaniesReportData2(string selected_mailings, string selected_companies, Dictionary<int, string> mailings,
                                                  Dictionary<int, string> comps)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            // Only sales headers at stage 'P' are counted. Grouping includes the address, so each
            // company id gives one row per release. The address comes back under the alias
            // "allowing".
            string cmdText = "select COUNT(*) as ordered,  cd.id as CID, cd.companyname as Category, cd.address as allowing, rs.displaycode as mailing, rs.id as MID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\n\r\n where sh.stage = 'P' and rs.displaycode is not null and  rs.mailingGroup in(@selectedmailings) and cd.id in(@selectedcompanies)\r\n group by rs.id,rs.displaycode, cd.id, cd.companyname, cd.address order by rs.displaycode";
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText, Conn);
            command.CommandText = cmdText.Replace("@selectedmailings", AddInListParameters(command, "mailing", selected_mailings))
                .Replace("@selectedcompanies", AddInListParameters(command, "company", selected_companies));
            SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
            dataAdapter.Fill(dt);


            List<ExistingGroupData> exgrdata = new List<ExistingGroupData>();
            List<ExistingGroupData> existing_groups = new List<ExistingGroupData>();

            // The WHERE clause needs rs.displaycode to be non-null, so a releaseschedule row
            // always matched and MID is never DBNull. CID is cd.id, so both integer conversions
            // have a value to parse.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ExistingGroupData ex = new ExistingGroupData();
                ex.mailing = dt.Rows[i]["mailing"].ToString();
                ex.mailing_id = Convert.ToInt32(dt.Rows[i]["MID"].ToString());
                ex.categ = dt.Rows[i]["Category"].ToString();
                ex.categ_id = Convert.ToInt32(dt.Rows[i]["CID"].ToString());
                ex.addr = dt.Rows[i]["allowing"].ToString();

                exgrdata.Add(ex);
            }

            // The separator is one character long. The company names in comps carry the name and
            // the address joined by it.
            string separator = Char.ConvertFromUtf32(244);

            //создаем фиктивные данные для группировки
            foreach (KeyValuePair<int, string> kvp_mail in mailings)
            {
                string mailing_name = kvp_mail.Value;
                int release_id = kvp_mail.Key;
                foreach (KeyValuePair<int, string> kvp_comp in comps)
                {
                    string comp_name = kvp_comp.Value;
                    int categ_id = kvp_comp.Key;

                    // The query rows are scanned again for each pair. A pair matches only when the
                    // dictionary keys equal MID (rs.id) and CID (cd.id). For example, mailings {1,
                    // 2} × comps {10, 11} with query rows (1,10) and (2,11) yields placeholders
                    // for (1,11) and (2,10).
                    List<ExistingGroupData> exgr = exgrdata.Where(p1 => p1.mailing_id == release_id && p1.categ_id == categ_id).ToList();
                    if (exgr.Count == 0)
                    {
                        ExistingGroupData egd = new ExistingGroupData();
                        egd.mailing = mailing_name;
                        egd.mailing_id = release_id;
                        // LastIndexOf splits at the last separator. For "Alpha" + separator +
                        // "Rear", index is 5, the category is "Alpha" and the address is "Rear". A
                        // name without the separator keeps the whole string as the category and
                        // gets an empty address.
                        int index = comp_name.LastIndexOf(separator);
                        string category, address;
                        if (index != -1)
                        {
                            address = comp_name.Substring(index + 1);
                            category = comp_name.Substring(0, index);
                        }
                        else
                        {
                            address = "";
                            category = comp_name;
                        }
                        egd.categ = category;
                        egd.addr = address;
                        egd.categ_id = categ_id;
                        existing_groups.Add(egd);
                    }
                }
            }

            // The ordered column is switched to Int32 right after it is added, while the table is
            // still empty. The other columns keep the default string type.
            DataTable _dt = new DataTable();
            _dt.Columns.Add("ordered");
            _dt.Columns["ordered"].DataType = typeof(Int32);
            _dt.Columns.Add("mailing");
            _dt.Columns.Add("category");
            _dt.Columns.Add("allowing");

            foreach(ExistingGroupData exd in existing_groups)
            {
                DataRow dr = _dt.NewRow();
                dr["ordered"] = 0;
                dr["mailing"] = exd.mailing;
                dr["category"] = exd.categ;
                dr["allowing"] = exd.addr;
                _dt.Rows.Add(dr);
            }

            return _dt;
        }

        /// <summary>
        /// Clears ExclusiveRep first but never writes to it, then does the category version of the
        /// missing-pair work. It returns a new table with only (mailing, category) pairs that had
        /// no counted lines, with ordered = 0 and columns ordered, mailing and category.
        /// </summary>
        public DataTable MakeCaregoryReportData2(string selected_mailings, string selected_categs, Dictionary<int, string> mailings,
                                         Dictionary<int, string> categs)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand() { Connection = Conn };

            // The delete runs and commits on its own before the report query, so ExclusiveRep is
            // left empty even if the later query throws.
            Conn.Open();
            string cmdTextq = "Delete from ExclusiveRep";
            cmd.CommandText = cmdTextq;
            cmd.ExecuteNonQuery();
            Conn.Close();

            string cmdText = "";
            if (selected_categs == string.Empty)
            {
                cmdText = "select count(*) as ordered,rs.displaycode as mailing, c.category as Category, rs.id as MID, c.id AS CID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join categories c on c.id = sh.category_id\r\n\r\nwhere displaycode is not null and category is not null and rs.mailingGroup in(@selectedmailings)\r\ngroup by c.id, c.category, rs.displaycode, rs.id\r\norder by displaycode, c.category";
            }
            else
            {
                cmdText = "select count(*) as ordered,rs.displaycode as mailing, c.category as Category, rs.id as MID, c.id AS CID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join categories c on c.id = sh.category_id\r\n\r\nwhere displaycode is not null and category is not null and rs.mailingGroup in(@selectedmailings) and sh.category_id in (@selectedcategories)\r\ngroup by c.id, c.category, rs.displaycode, rs.id\r\norder by displaycode, c.category";
            }

            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText, Conn);
            command.CommandText = cmdText.Replace("@selectedmailings", AddInListParameters(command, "mailing", selected_mailings))
                .Replace("@selectedcategories", AddInListParameters(command, "categ", selected_categs));
            SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
            dataAdapter.Fill(dt);

            List<ExistingGroupData> exgrdata = new List<ExistingGroupData>();
            List<ExistingGroupData> existing_groups = new List<ExistingGroupData>();

            // CID cannot be DBNull, because the query requires a non-null category, which means a
            // categories row matched. MID cannot be DBNull for the same reason with displaycode.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ExistingGroupData ex = new ExistingGroupData();
                ex.mailing = dt.Rows[i]["mailing"].ToString();
                ex.mailing_id = Convert.ToInt32(dt.Rows[i]["MID"].ToString());
                ex.categ = dt.Rows[i]["Category"].ToString();
                ex.categ_id = Convert.ToInt32(dt.Rows[i]["CID"].ToString());

                exgrdata.Add(ex);
            }

            //создаем фиктивные данные для группировки
            foreach (KeyValuePair<int, string> kvp_mail in mailings)
            {
                string mailing_name = kvp_mail.Value;
                int release_id = kvp_mail.Key;
                foreach (KeyValuePair<int, string> kvp_categ in categs)
                {
                    string categ_name = kvp_categ.Value;
                    int categ_id = kvp_categ.Key;

                    // Dictionary keys from mailings are compared with MID and keys from categs
                    // with CID. Every pair in the cross product with no query row becomes a
                    // placeholder that uses the dictionary names.
                    List<ExistingGroupData> exgr = exgrdata.Where(p1 => p1.mailing_id == release_id && p1.categ_id == categ_id).ToList();
                    if (exgr.Count == 0)
                    {
                        ExistingGroupData egd = new ExistingGroupData();
                        egd.mailing = mailing_name;
                        egd.mailing_id = release_id;
                        egd.categ = categ_name;
                        egd.categ_id = categ_id;
                        existing_groups.Add(egd);
                    }
                }
            }

            // Unlike the Data3 variants, this builds a separate table, so the counted rows from dt
            // are not part of the result.
            DataTable _dt = new DataTable();
            _dt.Columns.Add("ordered");
            _dt.Columns["ordered"].DataType = typeof(Int32);
            _dt.Columns.Add("mailing");
            _dt.Columns.Add("category");

            foreach (ExistingGroupData exd in existing_groups)
            {
                DataRow dr = _dt.NewRow();
                dr["ordered"] = 0;
                dr["mailing"] = exd.mailing;
                dr["category"] = exd.categ;
                _dt.Rows.Add(dr);
            }

            return _dt;
        }


        /// <summary>
        /// Same query and missing-pair logic as MakeCompaniesReportData2. The difference is that
        /// the zero rows are appended to the query table dt, so the result holds the real counts
        /// followed by the placeholders.
        /// </summary>
        public DataTable MakeCompaniesReportData3(string selected_mailings, string selected_companies, Dictionary<int, string> mailings,
                                                  Dictionary<int, string> comps)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            string cmdText = "select COUNT(*) as ordered,  cd.id as CID, cd.companyname as Category, cd.address as allowing, rs.displaycode as mailing, rs.id as MID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\n\r\n where sh.stage = 'P' and rs.displaycode is not null and  rs.mailingGroup in(@selectedmailings) and cd.id in(@selectedcompanies)\r\n group by rs.id,rs.displaycode, cd.id, cd.companyname, cd.address order by rs.displaycode";
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText, Conn);
            command.CommandText = cmdText.Replace("@selectedmailings", AddInListParameters(command, "mailing", selected_mailings))
                .Replace("@selectedcompanies", AddInListParameters(command, "company", selected_companies));
            SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
            dataAdapter.Fill(dt);

            // The company names are split with the same separator as in MakeCompaniesReportData2.
            string separator = Char.ConvertFromUtf32(244);

            List<ExistingGroupData> exgrdata = new List<ExistingGroupData>();
            List<ExistingGroupData> existing_groups = new List<ExistingGroupData>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ExistingGroupData ex = new ExistingGroupData();
                ex.mailing = dt.Rows[i]["mailing"].ToString();
                ex.mailing_id = Convert.ToInt32(dt.Rows[i]["MID"].ToString());
                ex.categ = dt.Rows[i]["Category"].ToString();
                ex.categ_id = Convert.ToInt32(dt.Rows[i]["CID"].ToString());
                ex.addr = dt.Rows[i]["allowing"].ToString();

                exgrdata.Add(ex);
            }

            //создаем фиктивные данные для группировки
            foreach (KeyValuePair<int, string> kvp_mail in mailings)
            {
                string mailing_name = kvp_mail.Value;
                int release_id = kvp_mail.Key;
                foreach (KeyValuePair<int, string> kvp_comp in comps)
                {
                    string comp_name = kvp_comp.Value;
                    int categ_id = kvp_comp.Key;

                    List<ExistingGroupData> exgr = exgrdata.Where(p1 => p1.mailing_id == release_id && p1.categ_id == categ_id).ToList();
                    if (exgr.Count == 0)
                    {
                        ExistingGroupData egd = new ExistingGroupData();
                        egd.mailing = mailing_name;
                        egd.mailing_id = release_id;
                        egd.categ_id = categ_id;
                        int index = comp_name.LastIndexOf(separator);
                        string category, address;
                        if (index != -1)
                        {
                            address = comp_name.Substring(index + 1);
                            category = comp_name.Substring(0, index);
                        }
                        else
                        {
                            address = "";
                            category = comp_name;
                        }
                        egd.addr = address;
                        egd.categ = category;
                        existing_groups.Add(egd);
                    }
                }
            }



            // dt has the query's column set. dr["category"] resolves to the "Category" column
            // because DataTable column lookup falls back to a case-insensitive match. Placeholders
            // leave CID and MID as DBNull and come after the sorted query rows.
            foreach (ExistingGroupData exd in existing_groups)
            {
                DataRow dr = dt.NewRow();
                dr["ordered"] = 0;
                dr["mailing"] = exd.mailing;
                dr["category"] = exd.categ;
                dr["allowing"] = exd.addr;
                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// Category version of MakeCompaniesReportData3. The zero rows for missing (mailing,
        /// category) pairs are appended to the query table, so the result holds real counts
        /// followed by placeholders.
        /// </summary>
        public DataTable MakeCaregoryReportData3(string selected_mailings, string selected_categs, Dictionary<int, string> mailings,
                                         Dictionary<int, string> categs)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            string cmdText = "";
            // As in the other category reports, an empty selection removes the category filter
            // from the query text.
            if (selected_categs == string.Empty)
            {
                cmdText = "select count(*) as ordered,rs.displaycode as mailing, c.category as Category, rs.id as MID, c.id AS CID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join categories c on c.id = sh.category_id\r\n\r\nwhere displaycode is not null and category is not null and rs.mailingGroup in(@selectedmailings)\r\ngroup by c.id, c.category, rs.displaycode, rs.id\r\norder by displaycode, c.category";
            }
            else
            {
                cmdText = "select count(*) as ordered,rs.displaycode as mailing, c.category as Category, rs.id as MID, c.id AS CID from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join salesdetails sd on sd.salesheader_id = sh.id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join categories c on c.id = sh.category_id\r\n\r\nwhere displaycode is not null and category is not null and rs.mailingGroup in(@selectedmailings) and sh.category_id in (@selectedcategories)\r\ngroup by c.id, c.category, rs.displaycode, rs.id\r\norder by displaycode, c.category";
            }

            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText, Conn);
            command.CommandText = cmdText.Replace("@selectedmailings", AddInListParameters(command, "mailing", selected_mailings))
                .Replace("@selectedcategories", AddInListParameters(command, "categ", selected_categs));
            SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
            dataAdapter.Fill(dt);
            List<ExistingGroupData> exgrdata = new List<ExistingGroupData>();
            List<ExistingGroupData> existing_groups = new List<ExistingGroupData>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ExistingGroupData ex = new ExistingGroupData();
                ex.mailing = dt.Rows[i]["mailing"].ToString();
                ex.mailing_id = Convert.ToInt32(dt.Rows[i]["MID"].ToString());
                ex.categ = dt.Rows[i]["Category"].ToString();
                ex.categ_id = Convert.ToInt32(dt.Rows[i]["CID"].ToString());

                exgrdata.Add(ex);
            }

            //создаем фиктивные данные для группировки
            foreach (KeyValuePair<int, string> kvp_mail in mailings)
            {
                string mailing_name = kvp_mail.Value;
                int release_id = kvp_mail.Key;
                foreach (KeyValuePair<int, string> kvp_categ in categs)
                {
                    string categ_name = kvp_categ.Value;
                    int categ_id = kvp_categ.Key;

                    // A pair counts as present only if a query row has the same release id (MID)
                    // and category id (CID).
                    List<ExistingGroupData> exgr = exgrdata.Where(p1 => p1.mailing_id == release_id && p1.categ_id == categ_id).ToList();

                    if (exgr.Count == 0)
                    {
                        ExistingGroupData egd = new ExistingGroupData();
                        egd.mailing = mailing_name;
                        egd.mailing_id = release_id;
                        egd.categ = categ_name;
                        egd.categ_id = categ_id;
                        existing_groups.Add(egd);
                    }
                }
            }

            // "category" maps onto the query's "Category" column through the case-insensitive
            // fallback. MID and CID stay DBNull on these rows.
            foreach (ExistingGroupData exd in existing_groups)
            {
                DataRow dr = dt.NewRow();
                dr["ordered"] = 0;
                dr["mailing"] = exd.mailing;
                dr["category"] = exd.categ;
                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// Rebuilds ExclusiveRep. It clears the table, then runs one count query for each (mailing,
        /// category) pair in the dictionaries and inserts one row per result, or a zero row if
        /// nothing was found. With m mailings and c categories this issues m × c queries, and each
        /// insert reloads the table.
        /// </summary>
        public void MakeCaregoryReportData(Dictionary<int, string> mailings,
                                           Dictionary<int, string> categs)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand() { Connection = Conn };

            // The clear finishes and the connection closes before the loop. The same Conn object
            // is then handed to each command, and Fill opens and closes it per query.
            Conn.Open();
            string cmdTextq = "Delete from ExclusiveRep";
            cmd.CommandText = cmdTextq;
            cmd.ExecuteNonQuery();
            Conn.Close();
            foreach (KeyValuePair<int, string> kvp_mail in mailings)
            {
                string mailing_name = kvp_mail.Value;
                int mailing_id = kvp_mail.Key;
                foreach (KeyValuePair<int, string> kvp_categ in categs)
                {
                    string categ_name = kvp_categ.Value;
                    int categ_id = kvp_categ.Key;

                    // This query counts salesdetails directly, not contactdetails, and filters on
                    // a single release id and a single category id, not on mailing groups.
                    string cmdText = "select COUNT(*)as ddd , sd.release_id, rs.displaycode, c.category, c.id from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join categories c on c.id = sh.category_id\r\nleft join releaseschedule rs on rs.id = sd.release_id \r\nwhere displaycode is not null and category is not null and sd.release_id = @mailing_id and c.id = @categ_id group by sd.release_id, rs.displaycode, c.id, c.category order by displaycode, category";
                    // The ids are ints, so ToString gives plain digits that replace the tokens. No
                    // SQL parameters are used in this query.
                    cmdText = cmdText.Replace("@mailing_id", mailing_id.ToString()).Replace("@categ_id", categ_id.ToString());
                    System.Data.DataTable dt = new System.Data.DataTable();
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(cmdText, Conn);
                    SqlDataAdapter dataAdapter = new SqlDataAdapter(command);
                    dataAdapter.Fill(dt);

                    // With no rows, the zero row uses the dictionary names. Otherwise each saved
                    // row uses displaycode and category as returned by the query.
                    if (dt.Rows.Count == 0)
                    {
                        SaveCategReportData(0, mailing_name, categ_name);
                    }
                    else
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            int ddd = Convert.ToInt32(dt.Rows[i]["ddd"].ToString());
                            string c_mailing = dt.Rows[i]["displaycode"].ToString();
                            string c_category = dt.Rows[i]["category"].ToString();

                            SaveCategReportData(ddd, c_mailing, c_category);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one row into ExclusiveRep. It fills a DataSet with the whole table to get its
        /// schema, adds a new row and calls Update. Loaded rows are Unchanged, so only the added
        /// row is sent.
        /// </summary>
        private void SaveCategReportData(int ordered, string displaycode, string category)
        {
            string cmdText = "select * from ExclusiveRep";
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection command = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdText, command);
            System.Data.DataSet dsShipments = new DataSet();
            dataAdapter.Fill(dsShipments, "ExclusiveRep");

            // Creating the builder on the adapter supplies the INSERT command that Update needs
            // for added rows. Without it, Update throws for the new row.
            SqlCommandBuilder commBuilder = new SqlCommandBuilder(dataAdapter);

            DataRow drShipment = dsShipments.Tables["ExclusiveRep"].NewRow();
            drShipment["ordered"] = ordered;
            drShipment["mailing"] = displaycode;
            drShipment["category"] = category;
            dsShipments.Tables["ExclusiveRep"].Rows.Add(drShipment);

            // Update opens the connection itself and issues a single INSERT for the row added
            // above.
            dataAdapter.Update(dsShipments, "ExclusiveRep");
        }

        /// <summary>
        /// Returns every categorygroup row sorted by display, with all columns.
        /// </summary>
        public DataTable GetCatgGrTable()
        {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection conn_r = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn_r;
            string cmdText = "select * from categorygroup order by display";
            cmd.CommandText = cmdText;
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;
        }

        /// <summary>
        /// Despite its name, this overload ignores grouping and returns every categories row sorted
        /// by category name.
        /// </summary>
        public DataTable GetCategoriesByGroup()
        {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection conn_r = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn_r;
            string cmdText = "select * from categories order by category";
            cmd.CommandText = cmdText;
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;
        }

        /// <summary>
        /// Returns categories with the aliases categoryID, category_name and categorygrID, plus the
        /// group's display from a left join. A category whose group id has no categorygroup row
        /// gets a null display.
        /// </summary>
        public DataTable GetCategoriesByGroup(int groupid) {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection conn_r = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn_r;
            string cmdText = "";
            // -999 selects every category whose group is non-zero. Any other value, including 0,
            // selects categories of exactly that group id, written into the query as digits.
            if (groupid == -999)
            {
                cmdText = "select c.id AS categoryID, c.category AS category_name, c.categorygroup AS categorygrID,  cc.display from categories c\r\n                left join categorygroup cc on cc.id = c.categorygroup \r\n                where c.categorygroup <> 0\r\n                order by c.category";
            }
            else {
                cmdText = "select c.id AS categoryID, c.category AS category_name, c.categorygroup AS categorygrID,  cc.display from categories c\r\n                left join categorygroup cc on cc.id = c.categorygroup \r\n                where c.categorygroup = " + groupid.ToString() + " order by c.category";
            }
            cmd.CommandText = cmdText;
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;
        }

        /// <summary>
        /// Returns category preset rows from PresetStatisticData. With me_only false it also
        /// includes rows whose UserID is -1, which this query returns to any user.
        /// </summary>
        public DataTable GetPresetsData(int user_id, bool me_only)
        {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection conn_r = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn_r;
            string cmdText = "";
            if (me_only)
            {
                cmdText = "select * from PresetStatisticData where UserID = " + user_id.ToString();
            }
            else
            {
                cmdText = "select * from PresetStatisticData where UserID = -1 or UserID = " + user_id.ToString();
            }

            cmd.CommandText = cmdText;
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;
        }

        /// <summary>
        /// Company counterpart of GetPresetsData, reading PresetStatisticCompany with the same
        /// UserID scoping, including -1 rows when me_only is false.
        /// </summary>
        public DataTable GetPresetCompaniesData(int user_id, bool me_only)
        {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection conn_r = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn_r;
            string cmdText = "";
            if (me_only) {
                cmdText = "select * from PresetStatisticCompany where UserID = " + user_id.ToString();
            }
            else
            {
                cmdText = "select * from PresetStatisticCompany where UserID = -1 or UserID = " + user_id.ToString();
            }
            cmd.CommandText = cmdText;
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;
        }

        /// <summary>
        /// Replaces the company presets in one scope. It deletes the user's rows, and the -1 rows
        /// as well when only_me is false, then inserts every DTO in the list. The delete scope
        /// matches the read scope of GetPresetCompaniesData, so saving what was read with the same
        /// flag replaces it in full.
        /// </summary>
        public void SavePresetCompanies(int user_id, List<PresetCompaniesDTO> list, bool only_me)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand() { Connection = Conn };

            Conn.Open();
            string cmdTextq = "";
            // When only_me is false the -1 rows are deleted too, so the list has to carry them
            // again or they are gone afterwards.
            if (only_me)
            {
                cmdTextq = "Delete from PresetStatisticCompany where UserID = " + user_id.ToString();
            }
            else
            {
                cmdTextq = "Delete from PresetStatisticCompany where UserID = -1 or UserID = " + user_id.ToString();
            }
            cmd.CommandText = cmdTextq;
            cmd.ExecuteNonQuery();
            Conn.Close();
            // The delete has already committed and closed its connection before the insert starts.
            // Each inserted row takes its UserID from its DTO, not from user_id.
            SavePresetsCompaniesData(list);
        }

        /// <summary>
        /// Category counterpart of SavePresetCompanies. It deletes by the same UserID scope in
        /// PresetStatisticData, then calls the private one-argument overload to insert the list.
        /// </summary>
        public void SavePresetsCategs(int user_id, List<PresetDataDTO> list, bool only_me)
        {
            SqlConnection Conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand() { Connection = Conn };

            Conn.Open();
            string cmdTextq = "";
            if (only_me)
            {
                cmdTextq = "Delete from PresetStatisticData where UserID = " + user_id.ToString();
            }
            else {
                cmdTextq = "Delete from PresetStatisticData where UserID = -1 or UserID = " + user_id.ToString();
            }
            cmd.CommandText = cmdTextq;
            cmd.ExecuteNonQuery();
            Conn.Close();
            // This call resolves by argument count to the private
            // SavePresetsCategs(List<PresetDataDTO>), not to this method.
            SavePresetsCategs(list);
        }

        /// <summary>
        /// Inserts one PresetStatisticCompany row per DTO. It loads the whole table for its schema,
        /// adds the rows and calls Update once. Only the added rows are sent, and an empty list
        /// sends nothing.
        /// </summary>
        private void SavePresetsCompaniesData(List<PresetCompaniesDTO> list)
        {
            string cmdText = "select * from PresetStatisticCompany";
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection command = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdText, command);
            System.Data.DataSet dsShipments = new DataSet();
            dataAdapter.Fill(dsShipments, "PresetStatisticCompany");

            // The builder gives the adapter the INSERT command that Update uses for the added
            // rows.
            SqlCommandBuilder commBuilder = new SqlCommandBuilder(dataAdapter);

            for (int i = 0; i < list.Count; i++)
            {
                PresetCompaniesDTO dto = list[i];

                int ListID = dto.ListID;
                string ListName = dto.ListName;

                int CompanyID = dto.CompanyID;
                string CompanyName = dto.CompanyName;
                int UserID = dto.UserID;
                string CAddr = dto.CompanyAddr;

                DataRow drShipment = dsShipments.Tables["PresetStatisticCompany"].NewRow();
                drShipment["ListID"] = ListID;
                drShipment["Name"] = ListName;
                drShipment["CompanyID"] = CompanyID;
                drShipment["CompanyName"] = CompanyName;
                drShipment["UserID"] = UserID;
                drShipment["CompanyAddr"] = CAddr;

                dsShipments.Tables["PresetStatisticCompany"].Rows.Add(drShipment);
            }

            // All added rows are inserted in the one Update call, in list order.
            dataAdapter.Update(dsShipments, "PresetStatisticCompany");
        }

        /// <summary>
        /// Inserts one PresetStatisticData row per DTO, following the same fill, add and Update
        /// pattern as SavePresetsCompaniesData.
        /// </summary>
        private void SavePresetsCategs(List<PresetDataDTO> list)
        {
            string cmdText = "select * from PresetStatisticData";
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection command = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmdText, command);
            System.Data.DataSet dsShipments = new DataSet();
            dataAdapter.Fill(dsShipments, "PresetStatisticData");

            SqlCommandBuilder commBuilder = new SqlCommandBuilder(dataAdapter);

            for (int i = 0; i < list.Count; i++) {
                PresetDataDTO dto = list[i];
                int ListID = dto.ListID;
                string ListName = dto.ListName;

                int CategID = dto.CategID;
                string CategName = dto.CategName;
                int UserID = dto.UserID;

                DataRow drShipment = dsShipments.Tables["PresetStatisticData"].NewRow();
                drShipment["ListID"] = ListID;
                drShipment["Name"] = ListName;
                drShipment["CategID"] = CategID;
                drShipment["CategName"] = CategName;
                drShipment["UserID"] = UserID;

                dsShipments.Tables["PresetStatisticData"].Rows.Add(drShipment);
            }

            dataAdapter.Update(dsShipments, "PresetStatisticData");
        }
        /// <summary>
        /// Lists companies that have at least one sales header at stage 'P'. DISTINCT collapses
        /// companies with several such headers into one row. A non-blank filter keeps names
        /// containing it.
        /// </summary>
        public DataTable GetCompaniesForPreset(string filter) {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            string cmdText = "";
            // Trim is used only to test for blank. A null filter throws here. A filter made only
            // of spaces returns the unfiltered list.
            if (filter.Trim() == string.Empty) {
                cmdText = "select  distinct cd.id, cd.companyname, cd.address from contactdetails cd\r\n                              left join salesheader sh on sh.lead_id = cd.id\r\n                              where sh.stage = 'P' order by companyname";
            }
            else
            {
                cmdText = "select  distinct cd.id, cd.companyname, cd.address from contactdetails cd\r\n                              left join salesheader sh on sh.lead_id = cd.id\r\n                              where sh.stage = 'P' and cd.companyname like ('%' + @filter + '%') order by companyname";
            }

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            // The parameter is added in both branches. In the unfiltered text it is simply unused.
            // The untrimmed value is passed, so leading or trailing spaces become part of the LIKE
            // pattern, and % or _ typed by the user act as wildcards.
            cmd.Parameters.AddWithValue("@filter", filter);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;

        }

        /// <summary>
        /// Same company list as GetCompaniesForPreset, ordered by cd.companyname.
        /// </summary>
        public DataTable GetCompamies(string filter)
        {
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            string cmdText = "";
            if (filter.Trim() == string.Empty)
            {
                cmdText = "select distinct cd.id, cd.companyname, cd.address from contactdetails cd\r\n                 left join salesheader sh on sh.lead_id = cd.id\r\n                  where sh.stage = 'P' order by cd.companyname";
            }
            else
            {
                cmdText = "select distinct cd.id, cd.companyname, cd.address from contactdetails cd\r\n                 left join salesheader sh on sh.lead_id = cd.id\r\n                  where sh.stage = 'P' and cd.companyname like('%' + @filter + '%') order by cd.companyname";
            }
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            // The filter is trimmed before binding, so " abc " searches for names containing
            // "abc". GetCompaniesForPreset instead keeps the spaces.
            cmd.Parameters.AddWithValue("@filter", filter.Trim());
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;

        }


        /// <summary>
        /// Lists company preset headers visible to the user, meaning their own rows and the -1
        /// rows. There is one row per distinct (ListID, Name, userid) combination, so one ListID
        /// saved with two names appears twice.
        /// </summary>
        public DataTable GetPresetList(int user_id)
        {
            string cmdText = "select distinct LIstID, Name, userid  from PresetStatisticCompany where UserID = -1 or UserID = " + user_id.ToString();
            System.Data.DataTable dtCategs = new System.Data.DataTable();
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
            dataAdapter.Fill(dtCategs);
            return dtCategs;
        }

    }
}
