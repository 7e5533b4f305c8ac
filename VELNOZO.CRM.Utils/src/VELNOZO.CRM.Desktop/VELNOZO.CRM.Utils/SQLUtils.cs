/*
 * Loads and saves contact (lead) records in SQL Server, together with their tags, billing details,
 * client-status lists, duplicate candidates and sale notes. Each method builds its own
 * SqlConnection from m_conn_str. Reads fill a DataTable through a SqlDataAdapter and copy columns
 * by name into DTOs from the contracts namespace. Because a database NULL turns into an empty
 * string through ToString, numeric columns are checked for empty text and mapped to 0 or null
 * before conversion. UpdateWebContact runs three steps in a fixed order: the contact row, then the
 * billing row, then the categories of the related sales headers.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the full detail record for one contact id, including display names resolved
        /// through left joins and the contact's tag list; a missing id yields a default
        /// WEBContactDetails2 rather than null.
        /// </summary>
        public WEBContactDetails2 GetContactDetailsByLeadID(int lead_id)
        {
            // Returned unchanged when no row matches, so callers see default property values (ID
            // 0) instead of a null reference.
            WEBContactDetails2 ret_item = new WEBContactDetails2();

            // Get Category Group Name and Status Name
            string sql_str = @"select cd.id, cd.loggedby, cd.datelogged, cd.companyname, cd.contactname, cd.address, cd.city, cd.province, 
cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.website, cd.email2, cd.artname, cd.artphone, cd.artemail, 
cd.categorygroupid, cd.artNotes, cd.ExternalReference, cd.Country, cd.EstOrderVal, grp.display as CatName,
cls.statusName as StatusName, sour.display as LeadSourceName, cal.display as LeadSourceDetailName,
cd.Division, cd.leadsource as LeadSourceID, cd.callinsourceid as LeadSourceDetailID, u.fname + ' ' + u.lname as LoggedPerson, cd.clientStatus
from contactdetails cd
left join categorygroup grp on grp.id = cd.categorygroupid
left join clientstatus cls on cls.statusId = cd.clientStatus
left join source sour on sour.id = cd.leadsource
left join callinsource cal on cal.callin_id = cd.callinsourceid
left join users u on u.id = cd.loggedby where cd.id = " + lead_id.ToString();

            // Fill opens and closes the connection itself when it is closed, so no explicit Open
            // or Close is needed on this read path.
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_str, conn));
            dat.Fill(dt);

            // The query filters on the primary key cd.id, so at most one row is expected and only
            // Rows[0] is read below.
            if (dt.Rows.Count == 0)
            {
                return ret_item;
            }

            // The id comes from the row rather than the lead_id argument; both are equal because
            // of the where clause.
            ret_item.ID = Convert.ToInt32(dt.Rows[0]["ID"].ToString());

            // The left join on users does not filter rows, so loggedby may be NULL; its ToString
            // is then empty and the id is stored as 0.
            string val = dt.Rows[0]["loggedby"].ToString();
            if (val.Trim() == string.Empty)
            {
                ret_item.LoggedBy = 0;
            }
            else
            {
                ret_item.LoggedBy = Convert.ToInt32(val.Trim());
            }

            // An empty datelogged leaves DateLogged null instead of throwing in
            // Convert.ToDateTime.
            val = dt.Rows[0]["datelogged"].ToString();
            if (val.Trim() == string.Empty)
            {
                ret_item.DateLogged = null;
            }
            else
            {
                ret_item.DateLogged = Convert.ToDateTime(val.Trim());
            }

            // Plain text columns are copied as-is, so a NULL column becomes an empty string, never
            // null.
            ret_item.CompanyName = dt.Rows[0]["companyname"].ToString();
            ret_item.ContactName = dt.Rows[0]["contactname"].ToString();
            ret_item.Addr = dt.Rows[0]["address"].ToString();
            ret_item.City = dt.Rows[0]["city"].ToString();
            ret_item.Province = dt.Rows[0]["province"].ToString();
            ret_item.PostalCode = dt.Rows[0]["postalcode"].ToString();
            ret_item.Phone1 = dt.Rows[0]["phone1"].ToString();
            ret_item.Phone2 = dt.Rows[0]["phone2"].ToString();
            ret_item.Fax = dt.Rows[0]["Fax"].ToString();
            ret_item.Email = dt.Rows[0]["email"].ToString();
            ret_item.Email2 = dt.Rows[0]["email2"].ToString();
            ret_item.Web = dt.Rows[0]["Website"].ToString();
            ret_item.ArtName = dt.Rows[0]["artname"].ToString();
            ret_item.ArtPhone = dt.Rows[0]["artphone"].ToString();
            ret_item.ArtMail = dt.Rows[0]["artemail"].ToString();
            // Same empty-to-zero rule as loggedby, giving CategoryID 0 when the contact has no
            // category group.
            val = dt.Rows[0]["categorygroupid"].ToString();
            if (val.Trim() == string.Empty)
            {
                ret_item.CategoryID = 0;
            }
            else
            {
                ret_item.CategoryID = Convert.ToInt32(val.Trim());
            }

            ret_item.ArtNotes = dt.Rows[0]["artNotes"].ToString();
            ret_item.ExternalReference = dt.Rows[0]["ExternalReference"].ToString();
            ret_item.Country = dt.Rows[0]["Country"].ToString();
            // These names come from the left-joined lookup tables and are empty when the foreign
            // key is NULL or has no matching row.
            ret_item.CatGrName = dt.Rows[0]["CatName"].ToString();
            ret_item.StatusName = dt.Rows[0]["StatusName"].ToString();
            ret_item.LeadSourceName = dt.Rows[0]["LeadSourceName"].ToString();
            ret_item.LeadSourceDetailName = dt.Rows[0]["LeadSourceDetailName"].ToString();
            ret_item.Division = dt.Rows[0]["Division"].ToString();
            // LeadSourceID and LeadSourceDetailID are the aliased leadsource and callinsourceid
            // columns, each mapped to 0 when empty.
            val = dt.Rows[0]["LeadSourceID"].ToString();
            if (val.Trim() == string.Empty)
            {
                ret_item.LeadSourceID = 0;
            }
            else
            {
                ret_item.LeadSourceID = Convert.ToInt32(val.Trim());
            }

            val = dt.Rows[0]["LeadSourceDetailID"].ToString();
            if (val.Trim() == string.Empty)
            {
                ret_item.LeadSourceDetailID = 0;
            }
            else
            {
                ret_item.LeadSourceDetailID = Convert.ToInt32(val.Trim());
            }
            // LoggedPerson is first name, a space and last name; string concatenation with a NULL
            // part yields NULL in SQL Server by default, so this is then an empty string.
            ret_item.LoggedPerson = dt.Rows[0]["LoggedPerson"].ToString();

            // ClientStatus is read from the clientStatus column (DataTable column lookup ignores
            // case) and becomes StatusID, 0 when unset.
            val = dt.Rows[0]["ClientStatus"].ToString();
            if (val.Trim() == string.Empty)
            {
                ret_item.StatusID = 0;
            }
            else
            {
                ret_item.StatusID = Convert.ToInt32(val.Trim());
            }

            // Get Tags List
            ret_item.TagsList = GetTags(lead_id);

            // TagsList is null, not an empty list, when GetTags finds no qualifying tags, so
            // callers must check for null before iterating.
            return ret_item;
        }

        /// <summary>
        /// Returns the tags linked to a contact whose tag group has MDIVer = 1, or null when there
        /// are none.
        /// </summary>
        public List<TagsDTO> GetTags(int lead_id)
        {
            // The where condition on tg.MDIVer drops any row whose tag or tag group is missing, so
            // the left joins act like inner joins here.
            string sql_str = @"select ct.TagID, t.Name from contactdetails_tag ct
                left join Tags t on t.ID = ct.TagID
                left join tag_group tg on tg.ID = t.GroupID where ct.ContactID = " + lead_id.ToString() + " and tg.MDIVer = 1";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_str, conn));
            dat.Fill(dt);

            // An empty result gives null rather than an empty list; GetContactDetailsByLeadID
            // passes this straight into TagsList.
            if (dt.Rows.Count == 0)
            {
                return null;
            }

            List<TagsDTO> tag_list = new List<TagsDTO>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TagsDTO tag_item = new TagsDTO();
                // TagID is read from contactdetails_tag, so it is always present; Name comes from
                // the joined Tags row.
                tag_item.TagID = Convert.ToInt32(dt.Rows[i]["TagID"].ToString());
                tag_item.Name = dt.Rows[i]["Name"].ToString();
                tag_list.Add(tag_item);
            }

            return tag_list;
        }

        /// <summary>
        /// Builds the client-status drop-down data: every clientstatus row sorted by name, plus the
        /// entry with ID 1 as the default selection.
        /// </summary>
        public WEBClientDropBoxesData GetClientStatuses()
        {
            // Select * is read below only through the statusID and statusName columns.
            string sql_str = @"Select * from clientstatus order by statusName";

            DataTable dt = new DataTable();
            WEBClientDropBoxesData retVal = null;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_str, conn));
            dat.Fill(dt);

            // With no statuses the method returns null, not an empty WEBClientDropBoxesData.
            if (dt.Rows.Count == 0)
            {
                return retVal;
            }

            retVal = new WEBClientDropBoxesData();

            List<WEBContactDetaildDropBoxesListData> bigData = new List<WEBContactDetaildDropBoxesListData>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData tmp = new WEBContactDetaildDropBoxesListData();
                // Each row becomes one ID/Name pair, kept in the name order from the query.
                tmp.ID = Convert.ToInt32(dt.Rows[i]["statusID"].ToString());
                tmp.Name = dt.Rows[i]["statusName"].ToString();
                bigData.Add(tmp);
            }

            // DefaultData is null when no status has ID 1; the list is still returned in that
            // case.
            WEBContactDetaildDropBoxesListData defaultProg = bigData.Where(p => p.ID == 1).FirstOrDefault();

            retVal.DefaultData = defaultProg;
            retVal.List = bigData;

            return retVal;
        }

        /// <summary>
        /// Returns a comma-separated list of mailing group ids for active releases from the given
        /// year and month onward whose publication appears in ExlusiveAdminTable, or an empty
        /// string when none match.
        /// </summary>
        public string GetMailingsForExclusiveCategs(int year, int month)
        {
            // Distinct applies to the publication, mailing group and code together, so one mailing
            // group can be listed more than once when several publications use it; MailingCode is
            // selected but not read.
            string sql_exclusive_categ = @"select distinct RS.publication_id, rs.mailinggroup, pub.shortname + '-' + m.mailingName + '-' +  rs.release_month as MailingCode from releaseschedule rs
left join publications pub on pub.id = rs.publication_id
left join mailinggroup m on m.mailingGroupId = rs.mailinggroup
where rs.mailingyear = @yearcond and rs.release_month_num >= @monthcond and rs.active = 'Y' 
and 
(
   exists (select publid from ExlusiveAdminTable where PublID = rs.publication_id)
)";

            string ret_val = "";

            // The @yearcond and @monthcond markers are replaced with the integer text before the
            // command is built, so the command carries no SQL parameters; year 2024 and month 3
            // give "rs.mailingyear = 2024 and rs.release_month_num >= 3".
            sql_exclusive_categ = sql_exclusive_categ.Replace("@yearcond", year.ToString());
            sql_exclusive_categ = sql_exclusive_categ.Replace("@monthcond", month.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_exclusive_categ, conn));
            dat.Fill(dt);

            // A separator is added after every item except the last; rows with mailing groups 4, 7
            // and 9 give "4,7,9".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string mailingid = dt.Rows[i]["mailinggroup"].ToString();

                ret_val += mailingid;

                if (i < dt.Rows.Count - 1)
                {
                    ret_val += ",";
                }
            }

            return ret_val;
        }

        /// <summary>
        /// Same result shape as GetMailingsForExclusiveCategs, but the publication must appear in
        /// ExclusivePageAdminTable instead.
        /// </summary>
        public string GetMailingsForExclusivePages(int year, int month)
        {
            // Only the table named in the exists subquery differs from the exclusive-category
            // query.
            string sql_exclusive_pages = @"select distinct RS.publication_id, rs.mailinggroup, pub.shortname + '-' + m.mailingName + '-' +  rs.release_month as MailingCode from releaseschedule rs
left join publications pub on pub.id = rs.publication_id
left join mailinggroup m on m.mailingGroupId = rs.mailinggroup
where rs.mailingyear = @yearcond and rs.release_month_num >= @monthcond and rs.active = 'Y' 
and 
(
   exists (select publid from ExclusivePageAdminTable where PublID = rs.publication_id)
)";

            string ret_val = "";

            // Textual replacement of the markers, as in the category variant.
            sql_exclusive_pages = sql_exclusive_pages.Replace("@yearcond", year.ToString());
            sql_exclusive_pages = sql_exclusive_pages.Replace("@monthcond", month.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_exclusive_pages, conn));
            dat.Fill(dt);

            // Produces "" for no rows and no trailing comma otherwise.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string mailingid = dt.Rows[i]["mailinggroup"].ToString();

                ret_val += mailingid;

                if (i < dt.Rows.Count - 1)
                {
                    ret_val += ",";
                }
            }

            return ret_val;
        }

        /// <summary>
        /// Joins the categid column of the table returned by GetCategoriesTableFromAdminData into a
        /// comma-separated string, such as "12,15".
        /// </summary>
        public string GetCategsFromExclusive()
        {
            string ret_val = "";

            // Rows are read in the order the table provides; no sorting or de-duplication happens
            // here.
            DataTable dt = GetCategoriesTableFromAdminData();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string categid = dt.Rows[i]["categid"].ToString();

                ret_val += categid;

                if (i < dt.Rows.Count - 1)
                {
                    ret_val += ",";
                }
            }

            return ret_val;

        }

        /// <summary>
        /// Same joining as GetCategsFromExclusive, reading the pageid column of
        /// GetPagesFromAdminData.
        /// </summary>
        public string GetPagesFromExclusive()
        {
            string ret_val = "";

            DataTable dt = GetPagesFromAdminData();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The local is named categid but holds a page id from the pageid column.
                string categid = dt.Rows[i]["pageid"].ToString();

                ret_val += categid;

                if (i < dt.Rows.Count - 1)
                {
                    ret_val += ",";
                }
            }

            return ret_val;

        }

        /// <summary>
        /// Looks for existing contacts that may be the same business, matching by a company-name
        /// substring or a phone-number prefix, and returns them with their rep, stage and client
        /// date.
        /// </summary>
        public WEBContactDuplicate GetWebContactsDuplicates(string company_name, string addr, string phone)
        {
            // Only contacts with no client status or a status in the listed set are candidates;
            // the joins to sales headers, details and releases can give several rows per contact,
            // one per distinct rep, stage and client date.
            string sql_duplicates = @"select distinct cd.id as ID, cd.companyname AS 'Company Name', cd.contactname as Contact, cd.address As Address, city As City, cd.phone1 as Phone, u.shortname As Rep, case sh.stage when 'P' then 'Client' when 'S' then 'Lead' end  As Stage, Convert(varchar, cd.clientdate, 101) as 'Client Date'
	            from contactdetails cd left join 
	            source s on cd.leadsource = s.id left join 
	            salesheader sh on sh.lead_id = cd.id left join
	            users u on u.id = sh.assignedto left join
	            categorygroup c on c.id = cd.categorygroupid left join
	            callinsource cl on cl.callin_id = cd.callinsourceid left join
	            salesdetails sd on sd.salesheader_id = sh.id left join
	            releaseschedule rs on rs.id = sd.release_id 
	            where (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) and ( ";

            List<SqlParameter> sql_params = new List<SqlParameter>();

            // The company condition is a contains match: "Acme" finds "The Acme Group".
            if (company_name != null && company_name.Trim() != string.Empty)
            {
                sql_duplicates += " companyname like('%' + @companynameparam + '%') ";
                sql_params.Add(new SqlParameter("@companynameparam", company_name));
            }

            if (phone != null && phone.Trim() != string.Empty)
            {
                // Everything from the last lowercase "x" on is cut as an extension; an uppercase
                // "X" is not treated as one.
                int idx = phone.LastIndexOf("x");
                // Substring(0, Length - (Length - idx)) reduces to Substring(0, idx).
                if (idx != -1)
                    phone = phone.Substring(0, phone.Length - (phone.Length - idx));

                // Spaces, parentheses, remaining lowercase x characters and dashes are removed;
                // "(416) 555-1234 x22" becomes "4165551234".
                phone = phone.Replace(" ", "");
                phone = phone.Replace("(", "");
                phone = phone.Replace(")", "");
                phone = phone.Replace("x", "");
                phone = phone.Replace("-", "");
                // The stored phone1 is stripped of the same characters in SQL and matched as a
                // prefix; "or" is used only when the company condition was already added, so the
                // two conditions are alternatives.
                sql_duplicates += (sql_params.Count > 0 ? "or " : " ") + "Replace(Replace(Replace(Replace(Replace(cd.phone1, ' ', ''),'(',''),')',''),'-',''),'x','') like(@phoneparam + '%') ";
                sql_params.Add(new SqlParameter("@phoneparam", phone.Trim()));
            }

            // With neither input given the group becomes "( 1 = 0 )", which matches nothing and
            // yields IsDuplicates false.
            if (sql_params.Count == 0)
                sql_duplicates += " 1 = 0 ";

            // Closes the parenthesis opened at the end of the base query; every branch above adds
            // exactly one condition group inside it.
            sql_duplicates += " ) order by cd.companyname";

            DataTable dt_duplicates = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_duplicates, conn));
            // Company name and phone are passed as SqlParameters; the user-entered text is never
            // spliced into the SQL.
            dat.SelectCommand.Parameters.AddRange(sql_params.ToArray());

            // An exception from Fill is swallowed and leaves the table empty, so the caller
            // receives IsDuplicates false.
            try
            {
                dat.Fill(dt_duplicates);
            }
            catch
            {
            }

            WEBContactDuplicate ret_item = new WEBContactDuplicate();

            // An empty result gives IsDuplicates false and ListDuplicates left at its default.
            if (dt_duplicates.Rows.Count == 0)
            {
                ret_item.IsDuplicates = false;
                return ret_item;
            }

            // ListDuplicates is created only on this path, so it holds at least one entry whenever
            // IsDuplicates is true.
            ret_item.IsDuplicates = true;

            ret_item.ListDuplicates = new List<WEBContactDuplicateDetails>();

            for (int i = 0; i < dt_duplicates.Rows.Count; i++)
            {
                WEBContactDuplicateDetails data = new WEBContactDuplicateDetails();
                // Columns are read by their aliases from the query, including names containing
                // spaces such as "Company Name".
                data.ID = Convert.ToInt32(dt_duplicates.Rows[i]["ID"].ToString());
                data.CompanyName = dt_duplicates.Rows[i]["Company Name"].ToString();
                data.ContactName = dt_duplicates.Rows[i]["Contact"].ToString();
                data.Addr = dt_duplicates.Rows[i]["Address"].ToString();
                data.City = dt_duplicates.Rows[i]["City"].ToString();
                data.Phone = dt_duplicates.Rows[i]["Phone"].ToString();
                data.Rep = dt_duplicates.Rows[i]["Rep"].ToString();
                // Stage is "Client" for stage P, "Lead" for stage S, and empty for any other stage
                // or no sales header.
                data.Stage = dt_duplicates.Rows[i]["Stage"].ToString();

                // Client Date arrives as text in mm/dd/yyyy form (style 101) and is parsed back
                // with Convert.ToDateTime; an empty value means no client date.
                string val = dt_duplicates.Rows[i]["Client Date"].ToString();
                if (val.Trim() == string.Empty)
                {
                    data.ClientDate = null;
                }
                else
                {
                    data.ClientDate = Convert.ToDateTime(val.Trim());
                }

                ret_item.ListDuplicates.Add(data);
            }

            return ret_item;
        }

        /// <summary>
        /// Replaces the text of one sale note identified by its seq_id; new_note must not be null
        /// because Trim is called on it.
        /// </summary>
        public void UpdateWebSaleNote(int note_id, string new_note)
        {
            // The test uses the trimmed length but cuts the untrimmed text, keeping its first 1000
            // characters; text whose trimmed length is 1000 or less is stored whole, padding
            // included.
            if (new_note.Trim().Length > 1000)
            {
                new_note = new_note.Substring(0, 1000);
            }

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            // The note text is sent as a parameter while the integer id is appended as text.
            string str = "Update salenotes set note = @noteparam where seq_id = " + note_id.ToString();

            cmd.CommandText = str;
            cmd.Parameters.AddWithValue("@noteparam", new_note);
            cmd.ExecuteNonQuery();

            conn.Close();
        }

        /// <summary>
        /// Same update as UpdateWebSaleNote, but a row changes only when the note also belongs to
        /// the given opportunity.
        /// </summary>
        public void UpdateWebSaleNoteForOpportunity(int opportunity_id, int note_id, string new_note)
        {
            if (new_note.Trim().Length > 1000)
            {
                new_note = new_note.Substring(0, 1000);
            }

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();

            // If seq_id exists under another opportunity_id, the update affects zero rows without
            // raising an error.
            string str = "Update salenotes set note = @noteparam where seq_id = " + note_id.ToString() + " and opportunity_id = " + opportunity_id.ToString();

            cmd.CommandText = str;
            cmd.Parameters.AddWithValue("@noteparam", new_note);
            cmd.ExecuteNonQuery();

            conn.Close();
        }

        /// <summary>
        /// Saves an edited contact: first the contactdetails row, then an insert or update of its
        /// billing row, then the category of each sales header returned for the rep, role and
        /// contact.
        /// </summary>
        public void UpdateWebContact(WEBContactDetails2 item, int lead_id, int rep_id, int role_id)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            // The contact id in the where clause comes from lead_id; item.ID is used only later to
            // find sales headers.
            cmd.CommandText = @"Update contactdetails set Opt_Out = @optoutparam, categorygroupid = @categparam, companyname = @companynameparam, contactname = @contactnameparam, address = @addressparam, city = @cityparam, province = @provinceparam,
                              postalcode = @postalcodeparam, phone1 = @phone1param, phone2 = @phone2param, fax = @faxparam, email = @emailparam, website = @websiteparam, email2 = @email2param,
                              artname = @artnameparam, artphone = @artphoneparam, artemail = @artemailparam, artnotes = @artnotesparam, externalreference = @externalreferenceparam, Country = @countryparam where id = " + lead_id.ToString();

            // Company and contact names are passed as given; only the other optional text fields
            // below are turned into NULL when empty.
            cmd.Parameters.AddWithValue("@companynameparam", item.CompanyName);
            cmd.Parameters.AddWithValue("@contactnameparam", item.ContactName);
            cmd.Parameters.AddWithValue("@addressparam", item.Addr);
            // The category column is written from CategoryGroupID, while the header step at the
            // end uses CategoryID.
            cmd.Parameters.AddWithValue("@categparam", item.CategoryGroupID);

            // Opt_Out is written as the string "True" or "False", not as a bit value.
            if (item.OptOut == true)
            {
                cmd.Parameters.AddWithValue("@optoutparam", "True");
            }
            else
            {
                cmd.Parameters.AddWithValue("@optoutparam", "False");
            }

            // Each optional field is first added with its value and then switched to DBNull when
            // null or empty, so clearing a field in the form stores NULL rather than an empty
            // string.
            if (item.Addr == null || item.Addr == string.Empty)
            {
                cmd.Parameters["@addressparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@cityparam", item.City);

            if (item.City == null || item.City == string.Empty)
            {
                cmd.Parameters["@cityparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@provinceparam", item.Province);

            if (item.Province == null || item.Province == string.Empty)
            {
                cmd.Parameters["@provinceparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@postalcodeparam", item.PostalCode);

            if (item.PostalCode == null || item.PostalCode == string.Empty)
            {
                cmd.Parameters["@postalcodeparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@phone1param", item.Phone1);

            if (item.Phone1 == null || item.Phone1 == string.Empty)
            {
                cmd.Parameters["@phone1param"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@phone2param", item.Phone2);

            if (item.Phone2 == null || item.Phone2 == string.Empty)
            {
                cmd.Parameters["@phone2param"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@faxparam", item.Fax);

            if (item.Fax == null || item.Fax == string.Empty)
            {
                cmd.Parameters["@faxparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@emailparam", item.Email);

            if (item.Email == null || item.Email == string.Empty)
            {
                cmd.Parameters["@emailparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@email2param", item.Email2);

            if (item.Email2 == null || item.Email2 == string.Empty)
            {
                cmd.Parameters["@email2param"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@websiteparam", item.Web);

            if (item.Web == null || item.Web == string.Empty)
            {
                cmd.Parameters["@websiteparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@artnameparam", item.ArtName);

            if (item.ArtName == null || item.ArtName == string.Empty)
            {
                cmd.Parameters["@artnameparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@artphoneparam", item.ArtPhone);

            if (item.ArtPhone == null || item.ArtPhone == string.Empty)
            {
                cmd.Parameters["@artphoneparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@artemailparam", item.ArtMail);

            if (item.ArtMail == null || item.ArtMail == string.Empty)
            {
                cmd.Parameters["@artemailparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@artnotesparam", item.ArtNotes);

            if (item.ArtNotes == null || item.ArtNotes == string.Empty)
            {
                cmd.Parameters["@artnotesparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@externalreferenceparam", item.ExternalReference);

            if (item.ExternalReference == null || item.ExternalReference == string.Empty)
            {
                cmd.Parameters["@externalreferenceparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@countryparam", item.Country);

            if (item.Country == null || item.Country == string.Empty)
            {
                cmd.Parameters["@countryparam"].Value = DBNull.Value;
            }

            // This connection is closed before the billing step opens a new one; each step uses
            // its own connection and the method opens no transaction around them.
            cmd.ExecuteNonQuery();
            conn.Close();

            // Billings
            DataTable tbl_billings = GetContactDetailsBillingsDataTable(lead_id);

            // q1 ends up as either an INSERT or an UPDATE statement, chosen by whether a billing
            // row already exists for the lead.
            string q1 = "";
            string attribute_names = "";
            string attribute_vals = "";
            List<SqlParameter> bill_params = new List<SqlParameter>();

            // No existing billing row: build a column list and a matching value list from the
            // non-empty billing fields and insert a new row.
            if (tbl_billings.Rows.Count == 0)
            {
                // Each present field appends its column name and parameter name in the same
                // position, keeping the two lists aligned; skipped fields are left to column
                // defaults.
                if (item.BillAddress != null && item.BillAddress != string.Empty)
                {
                    attribute_names += "BillAddr,";
                    attribute_vals += "@billaddrparam,";
                    bill_params.Add(new SqlParameter("@billaddrparam", item.BillAddress));
                }

                if (item.BillAddress2 != null && item.BillAddress2 != string.Empty)
                {
                    attribute_names += "BillAddr2,";
                    attribute_vals += "@billaddr2param,";
                    bill_params.Add(new SqlParameter("@billaddr2param", item.BillAddress2));
                }

                if (item.BillCity != null && item.BillCity != string.Empty)
                {
                    attribute_names += "BillCity,";
                    attribute_vals += "@billcityparam,";
                    bill_params.Add(new SqlParameter("@billcityparam", item.BillCity));
                }

                if (item.BillPostalCode != null && item.BillPostalCode != string.Empty)
                {
                    attribute_names += "BillPostal,";
                    attribute_vals += "@billpostalparam,";
                    bill_params.Add(new SqlParameter("@billpostalparam", item.BillPostalCode));
                }

                if (item.BillCountry != null && item.BillCountry != string.Empty)
                {
                    attribute_names += "BillCountry,";
                    attribute_vals += "@billcountryparam,";
                    bill_params.Add(new SqlParameter("@billcountryparam", item.BillCountry));
                }

                if (item.BillProvince != null && item.BillProvince != string.Empty)
                {
                    attribute_names += "BillProvince,";
                    attribute_vals += "@billprovinceparam,";
                    bill_params.Add(new SqlParameter("@billprovinceparam", item.BillProvince));
                }

                if (item.BillPhone != null && item.BillPhone != string.Empty)
                {
                    attribute_names += "BillPhone,";
                    attribute_vals += "@billphoneparam,";
                    bill_params.Add(new SqlParameter("@billphoneparam", item.BillPhone));
                }

                if (item.BillFax != null && item.BillFax != string.Empty)
                {
                    attribute_names += "BillFax,";
                    attribute_vals += "@billfaxparam,";
                    bill_params.Add(new SqlParameter("@billfaxparam", item.BillFax));
                }

                if (item.BillEMail != null && item.BillEMail != string.Empty)
                {
                    attribute_names += "BillEmail,";
                    attribute_vals += "@billemailparam,";
                    bill_params.Add(new SqlParameter("@billemailparam", item.BillEMail));
                }

                // PaymentMethodID is appended as a quoted literal and only when non-zero, so 0
                // means no preferred payment method; 3 adds the value '3'.
                if (item.PaymentMethodID != 0)
                {
                    attribute_names += "PrefPaymentMethod,";
                    attribute_vals += "'" + item.PaymentMethodID.ToString() + "',";
                }

                // BillingTermID is a string property and, like the text fields, is skipped when
                // null or empty.
                if (item.BillingTermID != null && item.BillingTermID != string.Empty)
                {
                    attribute_names += "BillTermID,";
                    attribute_vals += "@billtermidparam,";
                    bill_params.Add(new SqlParameter("@billtermidparam", item.BillingTermID));
                }

                if (item.BillingTermName != null && item.BillingTermName != string.Empty)
                {
                    attribute_names += "BillTermName,";
                    attribute_vals += "@billtermnameparam,";
                    bill_params.Add(new SqlParameter("@billtermnameparam", item.BillingTermName));
                }

                // BillOptOut is always included, so the column list is never empty and an INSERT
                // is always built in this branch.
                attribute_names += "BillOptOut,";
                attribute_vals += "'" + item.BillingOptOut.ToString() + "',";

                char[] MyChar = { ',' };

                // Removes the trailing comma left by the last appended item, for example
                // "BillCity,BillOptOut," becomes "BillCity,BillOptOut".
                attribute_names = attribute_names.TrimEnd(MyChar);
                attribute_vals = attribute_vals.TrimEnd(MyChar);

                // For lead 42 with only BillCity set this gives "Insert into
                // contactdetails_billing(LeadID,BillCity,BillOptOut)
                // values(42,@billcityparam,'False')".
                if (attribute_names != null && attribute_names != string.Empty && attribute_vals != null && attribute_vals != string.Empty)
                {
                    q1 = "Insert into contactdetails_billing(LeadID," + attribute_names + ") values(" + lead_id.ToString() + "," + attribute_vals + ") ";
                }
            }
            else
            {
                // Existing billing row: only non-empty fields are written, so an empty field in
                // the form leaves the stored value unchanged instead of clearing it.
                if (item.BillAddress != null && item.BillAddress != string.Empty)
                {
                    q1 = q1 + "BillAddr=@billaddrparam,";
                    bill_params.Add(new SqlParameter("@billaddrparam", item.BillAddress));
                }

                if (item.BillAddress2 != null && item.BillAddress2 != string.Empty)
                {
                    q1 = q1 + "BillAddr2=@billaddr2param,";
                    bill_params.Add(new SqlParameter("@billaddr2param", item.BillAddress2));
                }

                if (item.BillCity != null && item.BillCity != string.Empty)
                {
                    q1 = q1 + "BillCity=@billcityparam,";
                    bill_params.Add(new SqlParameter("@billcityparam", item.BillCity));
                }

                if (item.BillPostalCode != null && item.BillPostalCode != string.Empty)
                {
                    q1 = q1 + "BillPostal=@billpostalparam,";
                    bill_params.Add(new SqlParameter("@billpostalparam", item.BillPostalCode));
                }

                if (item.BillCountry != null && item.BillCountry != string.Empty)
                {
                    q1 = q1 + "BillCountry=@billcountryparam,";
                    bill_params.Add(new SqlParameter("@billcountryparam", item.BillCountry));
                }

                if (item.BillProvince != null && item.BillProvince != string.Empty)
                {
                    q1 = q1 + "BillProvince=@billprovinceparam,";
                    bill_params.Add(new SqlParameter("@billprovinceparam", item.BillProvince));
                }

                if (item.BillPhone != null && item.BillPhone != string.Empty)
                {
                    q1 = q1 + "BillPhone=@billphoneparam,";
                    bill_params.Add(new SqlParameter("@billphoneparam", item.BillPhone));
                }

                if (item.BillFax != null && item.BillFax != string.Empty)
                {
                    q1 = q1 + "BillFax=@billfaxparam,";
                    bill_params.Add(new SqlParameter("@billfaxparam", item.BillFax));
                }

                if (item.BillEMail != null && item.BillEMail != string.Empty)
                {
                    q1 = q1 + "BillEmail=@billemailparam,";
                    bill_params.Add(new SqlParameter("@billemailparam", item.BillEMail));
                }

                // In the UPDATE the payment method id is written unquoted, unlike the INSERT
                // branch.
                if (item.PaymentMethodID != 0)
                {
                    q1 = q1 + "PrefPaymentMethod=" + item.PaymentMethodID.ToString() + ",";
                }

                if (item.BillingTermID != null && item.BillingTermID != string.Empty)
                {
                    q1 = q1 + "BillTermID=@billtermidparam,";
                    bill_params.Add(new SqlParameter("@billtermidparam", item.BillingTermID));
                }

                if (item.BillingTermName != null && item.BillingTermName != string.Empty)
                {
                    q1 = q1 + "BillTermName=@billtermnameparam,";
                    bill_params.Add(new SqlParameter("@billtermnameparam", item.BillingTermName));
                }

                // BillOptOut is always set, so the SET list is never empty and an UPDATE is always
                // built in this branch.
                q1 = q1 + "BillOptOut='" + item.BillingOptOut.ToString() + "',";
                char[] MyChar = { ',' };

                q1 = q1.TrimEnd(MyChar);

                // After the trim, the set list is wrapped into an UPDATE keyed on LeadID.
                if (q1 != null && q1 != string.Empty)
                {
                    q1 = "Update contactdetails_billing set " + q1 + " where LeadID=" + lead_id.ToString();
                }
            }

            // Both branches always produce a statement, so this block runs on every call;
            // bill_params holds exactly the parameters named in q1.
            if (q1 != string.Empty)
            {
                conn = new SqlConnection(m_conn_str);
                cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();
                cmd.CommandText = q1;
                cmd.Parameters.AddRange(bill_params.ToArray());
                cmd.ExecuteNonQuery();
                conn.Close();
            }

            // Change headers categories
            int categ_id = item.CategoryID;

            // Sales headers are looked up with item.ID, not lead_id, so both should refer to the
            // same contact.
            List<SalesHeaderData> list = GetSalesHeaderData(rep_id, role_id, item.ID);

            if (list != null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Each returned header gets the contact's CategoryID through a separate
                    // UpdateHeaderCateg call.
                    UpdateHeaderCateg(list[i].id, categ_id);
                }
            }
        }

        /// <summary>
        /// Returns true when the contact already has a row for this tag in contactdetails_tag.
        /// </summary>
        public bool IsTagsDupl(int lead_id, int tag_id)
        {
            DataTable dt = new DataTable();

            string sql_str = "Select count(*) as result from contactdetails_tag where ContactID = " + lead_id.ToString() + " and TagID = " + tag_id.ToString();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_str, conn));
            dat.Fill(dt);

            // count(*) always returns exactly one row, so Rows[0] exists even when there is no
            // match; any count above zero means a duplicate.
            if (Convert.ToInt32(dt.Rows[0]["result"].ToString()) == 0)
                return false;

            return true;

        }

        /// <summary>
        /// Deletes every tag link of the contact; a database error is shown in a message box and
        /// the method then returns normally.
        /// </summary>
        public void WebDelTags(int lead_id)
        {
            string sql_str = "delete from contactdetails_tag where ContactID = " + lead_id.ToString();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = sql_str;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Because MessageBox comes from Windows Forms, this error path needs a UI thread
                // able to show a dialog.
                MessageBox.Show(e.Message);
            }

            conn.Close();
        }

        /// <summary>
        /// Adds one contact-tag link; it inserts even if the link already exists.
        /// </summary>
        public void NewContactTags(int lead_id, int tag)
        {
            string sql_str = "insert into contactdetails_tag (ContactID, TagID) Values(" + lead_id.ToString() + "," + tag.ToString() + ")";

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = sql_str;

            // Any exception from the insert is caught and ignored, so the caller gets no sign that
            // the link was not stored.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }

            conn.Close();
        }

        /// <summary>
        /// Returns a short summary of a contact with display names for the logging user, category
        /// group and client status.
        /// </summary>
        public ContactInfo GetContactInfo(int lead_id)
        {
            string sql_str = @"select cd.companyname, cd.address, cd.city, cd.contactname,cd.website, cd.postalcode, cd.phone1, cd.email, (u.fname + ' ' + u.lname) as logBy, categ.display, cl.statusName  
                            from contactdetails cd
                            left join users u on u.id = cd.loggedby
                            left join categorygroup categ on categ.id = cd.categorygroupid
                            left join clientstatus cl on cl.statusId = cd.clientStatus
                            where cd.id = " + lead_id.ToString();

            // Returned unchanged when the id is not found, so callers receive an empty
            // ContactInfo, never null.
            ContactInfo data = new ContactInfo();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dat = new SqlDataAdapter(new SqlCommand(sql_str, conn));
            dat.Fill(dt);
            // At most one row matches the primary key; NULL columns become empty strings in the
            // copies below.
            if (dt.Rows.Count == 0)
            {
                return data;
            }
            data.CompanyName = dt.Rows[0]["companyname"].ToString();
            data.Address = dt.Rows[0]["address"].ToString();
            data.City = dt.Rows[0]["city"].ToString();
            data.ContactName = dt.Rows[0]["contactname"].ToString();
            data.Phone = dt.Rows[0]["phone1"].ToString();
            data.Email = dt.Rows[0]["email"].ToString();
            data.LogBy = dt.Rows[0]["logBy"].ToString();
            data.CategoryGroup = dt.Rows[0]["display"].ToString();
            data.Status = dt.Rows[0]["statusName"].ToString();
            data.PostalCode = dt.Rows[0]["postalcode"].ToString();
            data.Website = dt.Rows[0]["website"].ToString();
            return data;
        }
    }
}
