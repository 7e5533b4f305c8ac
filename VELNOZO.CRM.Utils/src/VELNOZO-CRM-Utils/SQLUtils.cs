/*
 * Reads and writes contacts ("contactdetails"), their sales headers and billing data in SQL Server
 * over ADO.NET, using the connection string held in m_conn_str. The read methods fill a DataTable
 * through a SqlDataAdapter, which opens and closes the connection itself. GetGlobalSearchClents
 * builds a filtered search and maps its rows into GlobalSearch objects. The write methods open a
 * connection explicitly and run parameterised INSERT or MERGE statements. A new web contact is
 * saved by SaveNewWebContact, which returns the identity that SaveHeaderWebContact takes as
 * lead_id, while UpsertSyncContact does both steps inside one transaction.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Keeps the first row seen for each distinct value of colName and deletes every later row
        /// with that value. The table passed in is changed in place, and the same instance is
        /// returned. All DBNull cells count as one value, because DBNull.Value is a single shared
        /// instance.
        /// </summary>
        private DataTable RemoveDuplicateRows(DataTable dTable, string colName)
        {
            // Only the keys of this table are used, as a set of values already seen. The stored
            // value is a placeholder.
            Hashtable hTable = new Hashtable();
            // Duplicate rows are collected here and removed after the scan, because removing rows
            // from dTable.Rows while enumerating it would invalidate the enumerator.
            ArrayList duplicateList = new ArrayList();

            //Add list of all the unique item value to hashtable, which stores combination of key, value pair.
            //And add duplicate item value in arraylist.
            foreach (DataRow drow in dTable.Rows)
            {
                // Keys are compared with object equality on the boxed cell value, so an int 5 and
                // a string "5" count as different values.
                if (hTable.Contains(drow[colName]))
                    duplicateList.Add(drow);
                else
                    hTable.Add(drow[colName], string.Empty);
            }

            //Removing a list of duplicate items from datatable.
            foreach (DataRow dRow in duplicateList)
                dTable.Rows.Remove(dRow);
            //Datatable which contains unique records will be return as output.
            return dTable;
        }

        /// <summary>
        /// Returns up to 30 active sales-header rows whose contact matches the phone and/or
        /// company-name filter, newest last_activity first. A company with several active headers
        /// can appear once per header because the query groups by sh.id. The method returns an
        /// empty list when both arguments are null, and null when the query or the mapping throws.
        /// </summary>
        public List<GlobalSearch> GetGlobalSearchClents(string search_text, string phone)
        {
            List<GlobalSearch> ret = new List<GlobalSearch>();

            // Only the all-null case exits early. Blank strings pass through with no filter added,
            // so the query returns the top 30 of all active headers.
            if (search_text == null && phone == null)
                return ret;

            // Only search_text is trimmed. In phone, each space is turned into a wildcard below
            // instead.
            search_text = search_text != null ? search_text.Trim() : "";

            string condstr = "";
            string phoneValue = null;
            string searchValue = null;

            if ((phone != null) && (phone.Trim() != String.Empty))
            {
                // Each formatting character becomes a LIKE wildcard, so differently formatted
                // numbers still match. For example, "(416) 555-1234" becomes "%416%%555%1234" and
                // then "%416%%555%1234%".
                phone = phone.Replace("(", "%");
                phone = phone.Replace(")", "%");
                phone = phone.Replace("-", "%");
                phone = phone.Replace(" ", "%");
                phoneValue = phone + "%";
                // The opening parenthesis stays open here so that a company-name test can be ORed
                // inside the same group. The group is closed further down.
                condstr = " and ((cd.phone1 like(@phone))";
            }

            // With a phone filter the name test is ORed, giving " and ((cd.phone1 like(@phone)) or
            // (cd.companyname like(@search)) ) ". Without one, it is ANDed directly onto the WHERE
            // clause.
            if ((search_text != null) && (search_text.Trim() != string.Empty))
            {
                if ((phone != null) && (phone.Trim() != String.Empty))
                    condstr += " or ";
                else
                    condstr += " and ";

                // Without a "*", the text is wrapped in % on both sides, giving a substring match.
                if (!search_text.Contains("*"))
                {
                    searchValue = "%" + search_text + "%";
                    condstr += " (cd.companyname like(@search))";
                }
                else
                {
                    // With a "*", each one becomes % and no wrapping is added, so the caller
                    // controls anchoring. For example, "abc*" matches only names that start with
                    // "abc".
                    search_text = search_text.Replace("*", "%");
                    searchValue = search_text;
                    condstr += " (cd.companyname like(@search))";
                }
            }

            // This closes the group opened by the phone branch, and it runs only when that branch
            // ran.
            if ((phone != null) && (phone.Trim() != String.Empty))
            {
                condstr += " ) ";
            }

            // These meeting and sale-note maxima are appended to the UNION ALL inside the
            // last_activity subquery through the @lastactivep placeholder.
            string lastactivepart = @"UNION ALL
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id ";

            // last_activity is the latest of several dates: release-schedule mailings (mailingYear
            // plus month, with day 1, so year Y and month 3 give "Y"+"03"+"01"), envelope and
            // cover mailings, digital orders, meetings and sale notes. Order lines with status 'C'
            // or 'P' are skipped, while a null status is kept. Stage 'P' shows as Client, 'S' as
            // Lead, and blank as Not submitted.
            string sql1 = @"select top(30) cd.companyname as CompanyName,cls.statusName, cd.address as Addr, cd.city as City, u.shortname as REP, case ISNULL(u.shortname, '') when '' then 'Not Assigned' else (u.fname + ' ' + u.lname) end as REPName, case IsNull(sh.stage, '') when 'P' then 'Client' when 'S' then 'Lead' when ''  then 'Not submitted'  end as Stage,
            
            (
    SELECT MAX(dt) FROM (
            SELECT MAX(
                CAST(
                    CAST(rs.mailingYear AS CHAR(4)) +
                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
                AS DATE)
            ) as dt FROM salesheader sh2
            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id
            left join releaseschedule rs on rs.id = sd.release_id 
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P') or sd.contractCanceled is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_order eo on eo.header_id=sh2.id
            left join envelope_mailing em on eo.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P') or eo.status is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_cover_order eco on eco.header=sh2.id
            left join envelope_mailing em on eco.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P') or eco.status is null)
            
            
            UNION ALL
            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2
            left join digital_order do on do.header_id=sh2.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P') or do.status is null)

            @lastactivep
            
            
    ) as dt
) as last_activity  
             
             from contactdetails cd
             left join salesheader sh on sh.lead_id = cd.id
             left join users u on u.id = sh.assignedto
             left join clientstatus cls on cls.statusId = cd.clientStatus 
             left join meetings me on me.leadid = cd.id and me.userid = sh.assignedto 
             left join salenotes sl on sl.leadid = cd.id and sl.loggedBy = sh.assignedto

             
               
             where cd.companyname is not null and DATALENGTH(LTrim(cd.companyname)) > 0 @cond and sh.active ='Y' 
             group by sh.id, cd.id, cd.companyname,cd.contactname,cd.address,cd.city,cls.statusName, cd.email, u.shortname, u.fname, u.lname, sh.stage
             order by last_activity desc";

            // @cond and @lastactivep are text placeholders, not SQL parameters, so they must be
            // replaced before the command is built. Only @phone and @search are bound as
            // parameters.
            sql1 = sql1.Replace("@cond", condstr).Replace("@lastactivep", lastactivepart);
            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql1, connection));

            // Each parameter is added only when its branch set a value, which matches the
            // placeholders that the built condition actually contains.
            if (phoneValue != null)
                adapter.SelectCommand.Parameters.AddWithValue("@phone", phoneValue);
            if (searchValue != null)
                adapter.SelectCommand.Parameters.AddWithValue("@search", searchValue);

            try
            {
                // Fill opens the closed connection, runs the query and closes the connection
                // again.
                adapter.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow row = dt.Rows[i];

                        GlobalSearch gs = new GlobalSearch();

                        gs.CompanyName = row["CompanyName"].ToString();
                        gs.Addr = row["Addr"].ToString();
                        gs.City = row["City"].ToString();
                        gs.REP = row["REP"].ToString();
                        gs.statusName = row["statusName"].ToString();
                        gs.REPName = row["REPName"].ToString();
                        gs.Stage = row["Stage"].ToString();
                        gs.last_activity = row["last_activity"].ToString();
                        // The DateTime string includes a time part, so only the text before the
                        // first space is kept. A null last_activity becomes "", which yields a
                        // single element and is left as is.
                        string[] d = gs.last_activity.Split(' ');
                        if ((d != null) && (d.Length > 1))
                            gs.last_activity = d[0];

                        ret.Add(gs);
                    }
                }
            }
            catch (Exception)
            {
                // Returning null here lets callers tell a failed query apart from an empty result.
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Returns the distinct users assigned to any active sales header of the given contact. The
        /// id is an int, so it is appended to the SQL as digits.
        /// </summary>
        public DataTable GetRepsByLeadID(int id)
        {
            string sql = "select distinct u.* from users u, salesheader sh where sh.active='Y' and sh.assignedto=u.id and sh.lead_id=" + id.ToString();

            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, connection));
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Same as GetRepsByLeadID, but it matches users through the header's coordID instead of
        /// assignedto.
        /// </summary>
        public DataTable GetCoordsByLeadID(int id)
        {
            string sql = "select distinct u.* from users u, salesheader sh where sh.active='Y' and sh.coordID=u.id and sh.lead_id=" + id.ToString();

            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, connection));
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns the contact's row joined with its sales headers, category, category group,
        /// billing data and the customer balance (TotalBalance). A contact with several matching
        /// headers yields several rows.
        /// </summary>
        public DataTable GetWebClientsDataByID(int id, int rep_id, int role_id, bool is_test)
        {
            string joinparamstr = "";

            // is_test chooses which of two customer databases supplies TotalBalance. The account
            // number is compared with the contact id as text, and COLLATE DATABASE_DEFAULT lets
            // the two databases' string columns be compared.
            if (is_test)
                joinparamstr = " left join quickbooks_drmgw.dbo.customer cust on cust.AccountNumber COLLATE DATABASE_DEFAULT = Cast(cd.id as varchar) ";
            else
                joinparamstr = " left join quickbooks_velnozo.dbo.customer cust on cust.AccountNumber COLLATE DATABASE_DEFAULT = Cast(cd.id as varchar) ";

            string sqlstr = @"select sh.stage,gr.id as CategoryGroupID, gr.display as CategoryGroupName, sh.category_id as CategoryID, categ.category as CategoryName, cd.*,cdb.BillAddr,cdb.BillCity,cdb.BillProvince,cdb.BillPostal,cdb.BillPhone,cdb.BillFax,cdb.BillEmail,cdb.BillOptOut,cdb.BillAddr2,cdb.BillCountry,cdb.BillTermID,cdb.BillTermName,cdb.PrefPaymentMethod, cust.TotalBalance from contactdetails cd
                   left join salesheader sh on sh.lead_id = cd.id ";

            // Roles 0 and 5 add no restriction, so headers from any rep are joined.
            switch(role_id)
            {
                case 0:
                case 5:

                    break;

                default:
                    // This is appended to the salesheader LEFT JOIN's ON clause, not to the WHERE
                    // clause. The contact row is still returned when the rep has no header on it,
                    // but with null sales-header columns.
                    sqlstr += " and assignedto = " + rep_id.ToString();
                    break;
            }

            sqlstr += " left join categories categ on categ.id = sh.category_id left join categorygroup gr on gr.id = cd.categorygroupid left join contactdetails_billing cdb on cdb.LeadID = cd.id @joinparamstr where cd.id = " + id.ToString();

            // The customer join is placed by text replacement, after the other joins and before
            // the WHERE clause.
            sqlstr = sqlstr.Replace("@joinparamstr", joinparamstr);

            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sqlstr, connection));
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// IsBilling's result decides whether the contact's billing data is updated or inserted, so
        /// a contact is not given a second billing record by this path.
        /// </summary>
        public void SaveBillingData(int contact_id, ContactDetailsBillingDTO item)
        {
            if (this.IsBilling(contact_id) == true)
                this.UpdateWebContactDetailsBill(contact_id, item);
            else
                this.AddWebContactDetailsBill(contact_id, item);
        }

        /// <summary>
        /// Overwrites the contact's editable fields, then sets every sales header returned by
        /// GetSalesHeaderData for this rep and role to item.SubCategoryID. If no contact has
        /// item.ID, Rows[0] throws before anything is written.
        /// </summary>
        public void UpdateWebContact(WEBContactDetails item, int rep_id, int role_id)
        {
            string sqlstr = "select * from contactdetails where id = " + item.ID.ToString();

            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter adapter2 = new SqlDataAdapter(new SqlCommand(sqlstr, connection));
            DataSet ds = new DataSet();
            adapter2.Fill(ds, "contactdetails");
            // The builder attaches itself to adapter2 and derives the UPDATE from the SELECT. It
            // has to exist before adapter2.Update runs. Deriving the UPDATE needs the table's key
            // column in the SELECT, which "select *" includes.
            SqlCommandBuilder cd = new SqlCommandBuilder(adapter2);

            // A LoggedBy of 0 means "not supplied" and keeps the stored value.
            if (item.LoggedBy != 0)
                ds.Tables["contactdetails"].Rows[0]["loggedby"] = item.LoggedBy;

            ds.Tables["contactdetails"].Rows[0]["companyname"] = item.CompanyName;
            ds.Tables["contactdetails"].Rows[0]["contactname"] = item.ContactName;
            ds.Tables["contactdetails"].Rows[0]["address"] = item.Addr;
            ds.Tables["contactdetails"].Rows[0]["city"] = item.City;
            ds.Tables["contactdetails"].Rows[0]["province"] = item.Province;
            ds.Tables["contactdetails"].Rows[0]["postalcode"] = item.PostalCode;
            ds.Tables["contactdetails"].Rows[0]["phone1"] = item.Phone1;
            ds.Tables["contactdetails"].Rows[0]["phone2"] = item.Phone2;
            ds.Tables["contactdetails"].Rows[0]["fax"] = item.Fax;
            ds.Tables["contactdetails"].Rows[0]["email"] = item.Email;
            ds.Tables["contactdetails"].Rows[0]["Opt_Out"] = item.OptOut;
            ds.Tables["contactdetails"].Rows[0]["website"] = item.Web;
            ds.Tables["contactdetails"].Rows[0]["email2"] = item.Email2;
            ds.Tables["contactdetails"].Rows[0]["artname"] = item.ArtName;
            ds.Tables["contactdetails"].Rows[0]["artphone"] = item.ArtPhone;
            ds.Tables["contactdetails"].Rows[0]["artemail"] = item.ArtMail;
            // A CategoryID of 0 keeps the stored category group. Other text fields are written as
            // given, even when empty.
            if (item.CategoryID != 0)
                ds.Tables["contactdetails"].Rows[0]["categorygroupid"] = item.CategoryID;
            ds.Tables["contactdetails"].Rows[0]["artnotes"] = item.ArtNotes;
            ds.Tables["contactdetails"].Rows[0]["ExternalReference"] = item.ExternalReference;
            ds.Tables["contactdetails"].Rows[0]["Country"] = item.Country;

            // Only columns whose values changed are written, in a single UPDATE for this row.
            adapter2.Update(ds, "contactdetails");

            int header_id = 0;

            // Headers are re-categorised after the contact update. They are not in a shared
            // transaction, so a failure here leaves the contact change saved.
            List<SalesHeaderData> list = this.GetSalesHeaderData(rep_id, role_id, item.ID);

            if ((list != null) && (list.Count > 0))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    header_id = list[i].id;

                    this.UpdateHeaderCateg(header_id, item.SubCategoryID);
                }
            }
        }

        /// <summary>
        /// Inserts a new contact and returns its identity as a string, for example "1234". Blank
        /// optional fields are stored as NULL. CompanyName, ContactName, Phone1, Division and
        /// CategoryID are sent as given.
        /// </summary>
        public string SaveNewWebContact(WEBContactDetails item)
        {
            // create connection
            SqlConnection oraConnection = new SqlConnection(this.m_conn_str);
            //create command
            SqlCommand oraCommand = new SqlCommand();
            // set command properties
            oraCommand.Connection = oraConnection;
            // open connection
            oraConnection.Open();

            // The fixed literals (leadsource 6, submit 'Y', archive_id 0, active 'Y',
            // callinsourceid 0, clientstatus 1) are set for every web-created contact.
            // SCOPE_IDENTITY() in the same batch returns the id of this insert.
            string sql = @"INSERT INTO contactdetails (Opt_Out, loggedby, datelogged, companyname, contactname, address, city, province, postalcode, phone1, phone2, fax, email, leadsource, submit, archive_id, active, website, email2, callinsourceid, artname, artphone, artemail, categorygroupid, artNotes, clientstatus, ExternalReference, Division, Country) 
            values(@optoutparam, @loggedbyparam, @dateloggedparam, @companynameparam, @contactnameparam, @addressparam, @cityparam, @provinceparam, @postalcodeparam, @phone1param, @phone2param, @faxparam, @emailparam, 6, 'Y', 0, 'Y', @websiteparam, @email2param, 0, @artnameparam, @artphoneparam, @artmailparam, @categorygroupidparam, @artnotesparam,  1, @externalreferenceparam, @divisionparam, @countryparam);SELECT SCOPE_IDENTITY()";
            oraCommand.CommandText = sql;


           // Opt_Out receives the text "True" or "False", not a bit parameter.
           if (item.OptOut == true)
            oraCommand.Parameters.AddWithValue("@optoutparam", "True");
           else
            oraCommand.Parameters.AddWithValue("@optoutparam", "False");

            oraCommand.Parameters.AddWithValue("@loggedbyparam", item.LoggedBy);
            oraCommand.Parameters.AddWithValue("@dateloggedparam", DateTime.Today);
            oraCommand.Parameters.AddWithValue("@companynameparam", item.CompanyName);
            oraCommand.Parameters.AddWithValue("@contactnameparam", item.ContactName);
            oraCommand.Parameters.AddWithValue("@addressparam", item.Addr);
            oraCommand.Parameters.AddWithValue("@divisionparam", item.Division);
            // The parameter is added first and then replaced by DBNull.Value when blank. A null
            // string left as the parameter value would not be sent at all.
            if ((item.Addr == null) || (item.Addr.Trim() == String.Empty))
                oraCommand.Parameters["@addressparam"].Value = DBNull.Value;

            oraCommand.Parameters.AddWithValue("@cityparam", item.City);
            if ((item.City == null) || (item.City.Trim() == String.Empty))
                oraCommand.Parameters["@cityparam"].Value = DBNull.Value;

            // A blank province becomes "ON" instead of NULL.
            oraCommand.Parameters.AddWithValue("@provinceparam", item.Province);
            if ((item.Province == null) || (item.Province.Trim() == String.Empty))
                oraCommand.Parameters["@provinceparam"].Value = "ON";

            oraCommand.Parameters.AddWithValue("@postalcodeparam", item.PostalCode);
            if ((item.PostalCode == null) || (item.PostalCode.Trim() == String.Empty))
                oraCommand.Parameters["@postalcodeparam"].Value = DBNull.Value;

            oraCommand.Parameters.AddWithValue("@phone1param", item.Phone1);
            oraCommand.Parameters.AddWithValue("@phone2param", item.Phone2);
            if ((item.Phone2 == null) || (item.Phone2.Trim() == String.Empty))
                oraCommand.Parameters["@phone2param"].Value = DBNull.Value;
            oraCommand.Parameters.AddWithValue("@faxparam", item.Fax);
            if ((item.Fax == null) || (item.Fax.Trim() == String.Empty))
                oraCommand.Parameters["@faxparam"].Value = DBNull.Value;
            oraCommand.Parameters.AddWithValue("@emailparam", item.Email);
            if ((item.Email == null) || (item.Email.Trim() == String.Empty))
                oraCommand.Parameters["@emailparam"].Value = DBNull.Value;

            oraCommand.Parameters.AddWithValue("@websiteparam", item.Web);
            if ((item.Web == null) || (item.Web.Trim() == String.Empty))
                oraCommand.Parameters["@websiteparam"].Value = DBNull.Value;
            oraCommand.Parameters.AddWithValue("@email2param", item.Email2);
            if ((item.Email2 == null) || (item.Email2.Trim() == String.Empty))
                oraCommand.Parameters["@email2param"].Value = DBNull.Value;
            oraCommand.Parameters.AddWithValue("@artnameparam", item.ArtName);
            if ((item.ArtName == null) || (item.ArtName.Trim() == String.Empty))
                oraCommand.Parameters["@artnameparam"].Value = DBNull.Value;
            oraCommand.Parameters.AddWithValue("@artphoneparam", item.ArtPhone);
            if ((item.ArtPhone == null) || (item.ArtPhone.Trim() == String.Empty))
                oraCommand.Parameters["@artphoneparam"].Value = DBNull.Value;
            oraCommand.Parameters.AddWithValue("@artmailparam", item.ArtMail);
            if ((item.ArtMail == null) || (item.ArtMail.Trim() == String.Empty))
                oraCommand.Parameters["@artmailparam"].Value = DBNull.Value;

            oraCommand.Parameters.AddWithValue("@externalreferenceparam", item.ExternalReference);
            if ((item.ExternalReference == null) || (item.ExternalReference.Trim() == String.Empty))
                oraCommand.Parameters["@externalreferenceparam"].Value = DBNull.Value;

            // A blank country becomes "Canada" instead of NULL.
            oraCommand.Parameters.AddWithValue("@countryparam", item.Country);
            if ((item.Country == null) || (item.Country.Trim() == String.Empty))
                oraCommand.Parameters["@countryparam"].Value = "Canada";

            oraCommand.Parameters.AddWithValue("@categorygroupidparam", item.CategoryID);

            oraCommand.Parameters.AddWithValue("@artnotesparam", item.ArtNotes);
            if ((item.ArtNotes == null) || (item.ArtNotes.Trim() == String.Empty))
                oraCommand.Parameters["@artnotesparam"].Value = DBNull.Value;

            // ExecuteScalar returns the first column of the SELECT SCOPE_IDENTITY() result set,
            // which is a decimal. ToString turns it into its digits.
            object id = oraCommand.ExecuteScalar();
            oraConnection.Close();

            return id.ToString();
        }

        /// <summary>
        /// Creates one active sales header at stage 'S' (shown as Lead by the search) with fixed
        /// defaults and leadsourcename 'Self Generated'. lead_id should be the id returned by
        /// SaveNewWebContact, so the contact has to be inserted first.
        /// </summary>
        public void SaveHeaderWebContact(int lead_id, int assign_to, int coord_id)
        {
            // create connection
            SqlConnection oraConnection = new SqlConnection(this.m_conn_str);
            //create command
            SqlCommand oraCommand = new SqlCommand();
            // set command properties
            oraCommand.Connection = oraConnection;
            // open connection
            oraConnection.Open();

            // category_id starts at 0, and both dates take DateTime.Now, including the time. The
            // contact insert, by contrast, records DateTime.Today.
            string sql = @"INSERT INTO salesheader (lead_id, assignedto, dateassigned, sh_status, DS, DO, CS, SPJ, category_id, exclusive, date_created, stage, archive, active, leadclientstatusid, coordid, leadsourceid, leadsourcename) 
            values(@leadidparam, @assignedtoparam, @dateassignedparam, 0, 'N', 'N', 'N', 'N', 0, 'N', @datecreatedparam, 'S', 'N', 'Y', 0, @coordidparam, 6, 'Self Generated')";
            oraCommand.CommandText = sql;
            oraCommand.Parameters.AddWithValue("@leadidparam", lead_id);
            oraCommand.Parameters.AddWithValue("@assignedtoparam", assign_to);
            oraCommand.Parameters.AddWithValue("@dateassignedparam", DateTime.Now);
            oraCommand.Parameters.AddWithValue("@datecreatedparam", DateTime.Now);
            oraCommand.Parameters.AddWithValue("@coordidparam", coord_id);

            oraCommand.ExecuteNonQuery();
            oraConnection.Close();
        }

        /// <summary>
        /// Inserts or updates a contact by ContactDetailId. Only when a new contact is inserted
        /// does it also add its sales header, and both statements share one transaction. If either
        /// statement throws, disposing the uncommitted transaction rolls both back. It returns the
        /// new contact id, or else ContactDetailId converted to int.
        /// </summary>
        public int UpsertSyncContact(ContactDetailsNS item)
        {
            using (SqlConnection oraConnection = new SqlConnection(this.m_conn_str))
            {
                oraConnection.Open();

                // The transaction ties the contact insert and the header insert together, so an
                // inserted contact never stays behind without its header.
                using (SqlTransaction transaction = oraConnection.BeginTransaction())
                {
                    using (SqlCommand upsertCommand = oraConnection.CreateCommand())
                    {
                        upsertCommand.Transaction = transaction;
                        // A null @contactdetailsid matches no row, so NOT MATCHED inserts a new
                        // contact. On a match, COALESCE keeps each stored value wherever the
                        // source value is NULL. loggedby and datelogged are not in the UPDATE SET,
                        // so they change only on insert.
                        upsertCommand.CommandText = @"MERGE INTO contactdetails AS target
                            USING (SELECT @contactdetailsid AS id, @optoutparam AS Opt_Out, @loggedbyparam AS loggedby, @dateloggedparam AS datelogged, @companynameparam AS companyname, @contactnameparam AS contactname, @addressparam AS address, @cityparam AS city, @provinceparam AS province, @postalcodeparam AS postalcode, @phone1param AS phone1, @phone2param AS phone2, @emailparam AS email, @email2param AS email2, @leadsourceparam AS leadsource, 'Y' AS submit, 0 AS archive_id, 'Y' AS active, @websiteparam AS website, @artnameparam AS artname, @artphoneparam AS artphone, @artmailparam AS artemail, @categorygroupidparam AS categorygroupid, @clientstatusparam AS clientstatus, @divisionparam AS Division, @countryparam AS Country, @nsclientparam AS NS_ClientID) AS source
                            ON target.id = source.id
                            WHEN MATCHED THEN
                                UPDATE SET
                                    target.Opt_Out = COALESCE(source.Opt_Out, target.Opt_Out),
                                    target.companyname = COALESCE(source.companyname, target.companyname),
                                    target.contactname = COALESCE(source.contactname, target.contactname),
                                    target.address = COALESCE(source.address, target.address),
                                    target.city = COALESCE(source.city, target.city),
                                    target.province = COALESCE(source.province, target.province),
                                    target.postalcode = COALESCE(source.postalcode, target.postalcode),
                                    target.phone1 = COALESCE(source.phone1, target.phone1),
                                    target.phone2 = COALESCE(source.phone2, target.phone2),
                                    target.email = COALESCE(source.email, target.email),
                                    target.email2 = COALESCE(source.email2, target.email2),
                                    target.leadsource = COALESCE(source.leadsource, target.leadsource),
                                    target.website = COALESCE(source.website, target.website),
                                    target.artname = COALESCE(source.artname, target.artname),
                                    target.artphone = COALESCE(source.artphone, target.artphone),
                                    target.artemail = COALESCE(source.artemail, target.artemail),
                                    target.categorygroupid = COALESCE(source.categorygroupid, target.categorygroupid),
                                    target.clientstatus = COALESCE(source.clientstatus, target.clientstatus),
                                    target.Division = COALESCE(source.Division, target.Division),
                                    target.Country = COALESCE(source.Country, target.Country),
                                    target.NS_ClientID = COALESCE(source.NS_ClientID, target.NS_ClientID)
                            WHEN NOT MATCHED THEN
                                INSERT (Opt_Out, loggedby, datelogged, companyname, contactname, address, city, province, postalcode, phone1, phone2, email, email2, leadsource, submit, archive_id, active, website, artname, artphone, artemail, categorygroupid, clientstatus, Division, Country, NS_ClientID)
                                VALUES (source.Opt_Out, source.loggedby, source.datelogged, source.companyname, source.contactname, source.address, source.city, source.province, source.postalcode, source.phone1, source.phone2, source.email, source.email2, source.leadsource, source.submit, source.archive_id, source.active, source.website, source.artname, source.artphone, source.artemail, source.categorygroupid, source.clientstatus, source.Division, source.Country, source.NS_ClientID);

                            SELECT SCOPE_IDENTITY();";

                        // A null id is sent as DBNull.Value so that the MERGE takes the insert
                        // branch.
                        upsertCommand.Parameters.AddWithValue("@contactdetailsid", item.ContactDetailId ?? (object)DBNull.Value);
                        // Opt_Out, loggedby and datelogged are fixed here instead of taken from
                        // item. Because of COALESCE, Opt_Out is set to "True" on every update as
                        // well as on insert.
                        upsertCommand.Parameters.AddWithValue("@optoutparam", "True");
                        upsertCommand.Parameters.AddWithValue("@loggedbyparam", 1);
                        upsertCommand.Parameters.AddWithValue("@dateloggedparam", DateTime.Now);
                        upsertCommand.Parameters.AddWithValue("@companynameparam", item.CompanyName);
                        upsertCommand.Parameters.AddWithValue("@contactnameparam", item.ContactName);
                        upsertCommand.Parameters.AddWithValue("@addressparam", item.Address);
                        upsertCommand.Parameters.AddWithValue("@divisionparam", item.Division);
                        upsertCommand.Parameters.AddWithValue("@cityparam", item.City);
                        upsertCommand.Parameters.AddWithValue("@provinceparam", item.Province);
                        upsertCommand.Parameters.AddWithValue("@postalcodeparam", item.PostCode);
                        upsertCommand.Parameters.AddWithValue("@phone1param", item.Phone1);
                        upsertCommand.Parameters.AddWithValue("@phone2param", item.Phone2 ?? (object)DBNull.Value);
                        upsertCommand.Parameters.AddWithValue("@emailparam", item.Email);
                        upsertCommand.Parameters.AddWithValue("@email2param", item.AltEmail ?? (object)DBNull.Value);
                        upsertCommand.Parameters.AddWithValue("@websiteparam", item.Website ?? (object)DBNull.Value);
                        upsertCommand.Parameters.AddWithValue("@artnameparam", item.ArtName ?? (object)DBNull.Value);
                        upsertCommand.Parameters.AddWithValue("@artphoneparam", item.ArtPhone ?? (object)DBNull.Value);
                        upsertCommand.Parameters.AddWithValue("@artmailparam", item.ArtEmail ?? (object)DBNull.Value);
                        upsertCommand.Parameters.AddWithValue("@countryparam", item.Country);
                        upsertCommand.Parameters.AddWithValue("@categorygroupidparam", item.CategoryGroupId);
                        upsertCommand.Parameters.AddWithValue("@leadsourceparam", item.LeadSourceId);
                        upsertCommand.Parameters.AddWithValue("@clientstatusparam", item.ClientStatusId);
                        upsertCommand.Parameters.AddWithValue("@nsclientparam", item.NSInternalID);
                        // The name aside, this holds the newly inserted contact's id, and it stays
                        // null when the MERGE only updated.
                        int? leadSourceId = null;
                        // SCOPE_IDENTITY() gives the identity only when the MERGE inserted a row
                        // in this scope. After a pure update it gives NULL, which arrives as
                        // DBNull.Value.
                        var scalarObject = upsertCommand.ExecuteScalar();
                        // Only new contacts get a sales header, so re-syncing an existing contact
                        // adds no extra header.
                        if (scalarObject != DBNull.Value && scalarObject != null)
                        {
                            leadSourceId = Convert.ToInt32(scalarObject);
                            // The same command object is reused, so the MERGE parameters stay
                            // attached alongside the new ones. The statement is still enlisted in
                            // the same transaction.
                            upsertCommand.CommandText = @"INSERT INTO salesheader (lead_id, assignedto, dateassigned, sh_status, DS, DO, CS, SPJ, category_id, exclusive, date_created, stage, archive, active, leadclientstatusid, coordid, leadsourceid) 
                                values(@leadidparam, @assignedtoparam, @dateassignedparam, 0, 'N', 'N', 'N', 'N', @categidstr, 'N', @datecreatedparam, @stageparam, 'N', 'Y', 0, @coordparam, @leadsourceparam);";

                            upsertCommand.Parameters.AddWithValue("@leadidparam", leadSourceId);
                            upsertCommand.Parameters.AddWithValue("@assignedtoparam", item.RepId);
                            upsertCommand.Parameters.AddWithValue("@dateassignedparam", DateTime.Now);
                            upsertCommand.Parameters.AddWithValue("@datecreatedparam", DateTime.Now);
                            upsertCommand.Parameters.AddWithValue("@stageparam", item.Stage);
                            upsertCommand.Parameters.AddWithValue("@coordparam", item.CoordId);
                            upsertCommand.Parameters.AddWithValue("@categidstr", 0);

                            upsertCommand.ExecuteNonQuery();
                        }
                        // The commit happens only after both statements succeed. On the update
                        // path, only the MERGE is committed.
                        transaction.Commit();
                        // For a new contact, this returns the inserted id. For an update, it
                        // returns the id the caller passed in.
                        return leadSourceId ?? Convert.ToInt32(item.ContactDetailId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any contact already has exactly this company name. The comparison
        /// follows the database's collation rules, including its case sensitivity.
        /// </summary>
        public bool CheckDuplicateSyncContact(ContactDetailsNS item)
        {
            using (SqlConnection oraConnection = new SqlConnection(this.m_conn_str))
            {
                oraConnection.Open();
                using (SqlCommand selectCommand = oraConnection.CreateCommand())
                {
                    // TOP 1 stops at the first match, because only whether a match exists is used.
                    selectCommand.CommandText = "SELECT TOP 1 id FROM contactdetails WHERE companyname = @companyname";
                    selectCommand.Parameters.AddWithValue("@companyname", item.CompanyName);
                    // ExecuteScalar returns null when no row matches, so a non-null result means a
                    // duplicate exists.
                    return selectCommand.ExecuteScalar() != null;
                }
            }
        }
    }
}
