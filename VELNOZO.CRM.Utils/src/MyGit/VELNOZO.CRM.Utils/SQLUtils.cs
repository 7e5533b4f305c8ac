/*
 * Runs the SQL Server reads and writes behind an inactive-client report, sales quotes (a header
 * row in quotes plus line rows in quote_details), and team and rep pick lists, and returns most
 * results as DataTables filled by SqlDataAdapter. Most queries are built as text holding
 * placeholder tokens such as @repscondstr, which C# swaps for an optional filter fragment or for
 * an empty string so the clause drops out; only the print queries and the quote insert use real
 * SqlParameters. Each query method creates its own SqlConnection from m_conn_str, so no two calls
 * share a transaction. Saving a quote inserts the header first and uses its new identity for the
 * detail rows. Updating one rewrites the header, deletes all its details and reinserts the given
 * list, in that order. Row edits go through a DataSet and SqlCommandBuilder, which derives the
 * UPDATE or INSERT from the SELECT that filled it.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Builds the inactive-client table in two steps: a SELECT ... INTO writes the result into
        /// InactiveClientsTemp, then GetInactiveClientsFinal reads that table back. duration is a
        /// month count as text and reps is a comma-separated id list, or blank for all reps.
        /// </summary>
        public DataTable GetInactiveClientsRep(string duration, string reps)
        {
            // SELECT ... INTO below fails if InactiveClientsTemp already exists, so this call with
            // that table name has to come before the query runs.
            DropTempTable("InactiveClientsTemp");

            // Negated so DATEADD moves back in time. For example, duration "6" gives -6, and
            // @ddiff becomes six months before now. A non-numeric duration throws FormatException
            // here, and a null one converts to 0, which puts the cutoff at the current moment.
            int d_num = Convert.ToInt32(duration) * -1;
            string d_condstr = d_num.ToString();

            string reps_condstr = "";
            // A null reps throws on Trim. A blank one leaves the fragment empty, so no rep filter
            // is applied.
            if (reps.Trim() != string.Empty)
            {
                // Pasted straight into the SQL text, so reps must already be a valid id list. For
                // example, "3,7" gives " and u.id in(3,7) ".
                reps_condstr = " and u.id in(" + reps + ") ";
            }

            string cmdString = @"declare @ddiff DATETIME
set @ddiff = DATEADD(month, @durationcondstr, GETDATE())


select DISTINCT (companyname), categgr.display as category, sour.display as lead_source,
PARSENAME(REPLACE(contactname, ' ', '.'), 2) AS contact_first_name,
PARSENAME(REPLACE(contactname, ' ', '.'), 1) AS contact_last_name,
cd.address, cd.city, cd.province, cd.email, cd.phone1, cd.phone2, 
u.shortname, u.fname + ' ' + u.lname as REP, IsNull(u2.fname + ' ' + u2.lname, 'N/A') as Team,
(
	SELECT MAX(dt) FROM (
			SELECT MAX(
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE)
			) as dt FROM salesheader sh
			LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
			left join releaseschedule rs on rs.id = sd.release_id
			WHERE sh.lead_id = cd.id and rs.mailingYear IS NOT NULL
			UNION ALL
			SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
			where sh.lead_id = cd.id and em.date IS NOT NULL
			UNION ALL
			SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh
			left join envelope_cover_order eco on eco.header=sh.id
			left join envelope_mailing em on eco.mailing_id=em.id
			where sh.lead_id = cd.id and em.date IS NOT NULL
	) as dt
) as last_activity,
(
	SELECT YEAR(GETDATE()) - MIN(year) FROM (
		SELECT MIN(rs.mailingYear) as year FROM salesheader sh
		LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
		left join releaseschedule rs on rs.id = sd.release_id
		WHERE sh.lead_id = cd.id and rs.mailingYear IS NOT NULL
		UNION ALL
		SELECT MIN(YEAR(em.date)) as year FROM salesheader sh
		left join envelope_order eo on eo.header_id=sh.id
		left join envelope_mailing em on eo.mailing_id=em.id
		where sh.lead_id = cd.id and em.date IS NOT NULL
		UNION ALL
		SELECT MIN(YEAR(em.date)) as year FROM salesheader sh
		left join envelope_cover_order eco on eco.header=sh.id
		left join envelope_mailing em on eco.mailing_id=em.id
		where sh.lead_id = cd.id and em.date IS NOT NULL
	) as year
) as years_with,
(
	ISNULL((
		SELECT SUM(subtotal) FROM salesheader sh
		LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
		WHERE sh.lead_id = cd.id
	),0)+
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_order eo
		WHERE eo.header_id = sh.id
	),0)+
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_cover_order eco
		WHERE eco.header = sh.id
	),0)
) as rev

into InactiveClientsTemp FROM  contactdetails cd
--FROM  contactdetails cd
OUTER APPLY
	(
	SELECT  TOP 1 *
	FROM    salesheader sh
	WHERE   sh.lead_id = cd.id
	ORDER BY sh.id DESC
	) sh
OUTER APPLY
	(
	SELECT  TOP 1 *
	FROM    salesdetails sd
	WHERE   sh.id = sd.salesheader_id
	ORDER BY sd.id DESC
	) sd
left join users u on sh.assignedto = u.id
left join releaseschedule rs on rs.id = sd.release_id
left join categories cat on cat.id = sh.category_id
left join categorygroup categgr on categgr.id = cat.categorygroup
left join source sour on sour.id = leadsource

left join users u2 on u.supervisorId = u2.id

WHERE (cd.clientStatus NOT IN (2,3,4) OR cd.clientStatus IS NULL) @repscondstr
AND YEAR(cd.datelogged) >= 2010 
AND sh.stage = 'P'

-- check magazine activity
and not exists(select cd1.id
	from contactdetails cd1 inner join 
	salesheader sh on sh.lead_id = cd1.id inner join 
	salesdetails sd on sh.id = sd.salesheader_id inner join
	production p on p.salesdetail_id = sd.id inner join 
	users u on sh.assignedto = u.id inner join 
	releaseschedule rs on rs.id = sd.release_id left join
	categories c on c.id = sh.category_id left join 
	pagerequest pr on pr.id = sd.pagerequest left join 
	paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
	--left join users u2 on u.supervisorId = u2.id
	where (
		CAST(
			CAST(rs.mailingYear AS CHAR(4)) +
			RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
			RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
		AS DATE) >= @ddiff
	)
	and cd.id = cd1.id)

-- check envelope activity
and (select MAX(em.date)
	from contactdetails cd2 
	left join salesheader sh on sh.lead_id = cd2.id
	left join envelope_order eo on eo.header_id=sh.id
	left join envelope_mailing em on eo.mailing_id=em.id
	where CAST(em.date as DATE) >= @ddiff AND cd.id = cd2.id
) IS NULL

-- check envelope cover activity
and (select MAX(em.date)
	from contactdetails cd2 
	left join salesheader sh on sh.lead_id = cd2.id
	left join envelope_cover_order eco on eco.header=sh.id
	left join envelope_mailing em on eco.mailing_id=em.id
	where CAST(em.date as DATE) >= @ddiff AND cd.id = cd2.id
) IS NULL

-- check digital order activity
and (select MAX(do.Month)
	from contactdetails cd2 
	left join salesheader sh on sh.lead_id = cd2.id
	left join digital_order do on do.header_id = sh.id
	where CAST(do.Month as DATE) >= @ddiff AND cd.id = cd2.id
) IS NULL

-- check notes/future activities
AND NOT EXISTS(
	SELECT sn.seq_id from salenotes sn
	WHERE sn.leadid = cd.id AND sn.loggedDate >= @ddiff
)
AND NOT EXISTS(
	SELECT m.id from meetings m
	WHERE m.leadid = cd.id AND m.timedate >= @ddiff
)

and cd.clientStatus = 1
	
order by last_activity desc, rev desc";

            // The tokens are plain text replacements, so each token name must not occur anywhere
            // else in the query text.
            cmdString = cmdString.Replace("@durationcondstr", d_condstr).Replace("@repscondstr", reps_condstr);

            DataTable Data = new DataTable();

            // Fill opens this closed connection itself and closes it again when it finishes.
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);
            // A timeout of 0 removes the time limit, because this query runs a set of correlated
            // subqueries for each contact.
            myCommand.CommandTimeout = 0;
            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            // The batch only declares a variable and runs SELECT ... INTO, which returns no result
            // set. Data stays empty, and the method returns the table read back by
            // GetInactiveClientsFinal instead.
            myAdap.Fill(Data);

            return GetInactiveClientsFinal();
        }

        /// <summary>
        /// Reads every row that GetInactiveClientsRep just wrote into InactiveClientsTemp. It only
        /// gives meaningful output after that method has filled the table.
        /// </summary>
        private DataTable GetInactiveClientsFinal()
        {
            string cmdString = @"select * from InactiveClientsTemp";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Lists the sales headers of one lead, each with its assigned rep's name, for picking the
        /// header a quote belongs to.
        /// </summary>
        public DataTable GetHeadersForQuotes(int lead_id, int user_id)
        {
            string user_condstr = "";
            // -99 is the value meaning "any user": the assignedto filter is left out, and headers
            // of all reps are returned.
            if (user_id == -99)
            {
                user_condstr = "";
            }
            else
            {
                // For example, user_id 12 gives " and sh.assignedto = 12 ", which is spliced in
                // just before ORDER BY.
                user_condstr = " and sh.assignedto = " + user_id.ToString() + " ";
            }
            string cmdString = @"select sh.id, u.fname, u.lname from salesheader sh
left join users u on u.id = sh.assignedto 
where sh.lead_id = " + lead_id.ToString() + " @usercondstr order by u.fname";

            cmdString = cmdString.Replace("@usercondstr", user_condstr);

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Returns every quote stage ordered by id, for use in stage pick lists.
        /// </summary>
        public DataTable GetQuoteStages()
        {
            string cmdString = @"select * from quote_stages order by id";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Returns one column (field) of a lookup table (table) for the given product, sorted by
        /// that column. Both names are pasted into the SQL as identifiers, so they must be real
        /// table and column names.
        /// </summary>
        public DataTable QuotesProductDetailsList(int product_id, string table, string field)
        {
            string wherecondstr = "";
            // Product 3 limits rows to a fixed id list, and products 1 and 6 limit rows to active
            // = 'Y'. Any other product gets no WHERE clause at all. The two ifs do not overlap, so
            // at most one filter is applied.
            if (product_id == 3)
            {
                wherecondstr = " where id in(4,5,8,12,14,15,16) ";
            }
            if (product_id == 6 || product_id == 1)
            {
                wherecondstr = "where active = 'Y' ";
            }
            string cmdString = "";
            // Only product 6 also returns the price column. For example, product 6 with field name
            // gives "select name ,price from t where active = 'Y'  order by name".
            if (product_id != 6)
            {
                cmdString = "select " + field + " from " + table + " @wherecondstr order by " + field;
            }
            else
            {
                cmdString = "select " + field + " ,price from " + table + " @wherecondstr order by " + field;
            }
            cmdString = cmdString.Replace("@wherecondstr", wherecondstr);

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Replaces a saved quote in three steps: the header columns are overwritten, then all old
        /// detail rows are deleted, then details_list is inserted under the same id. Each step runs
        /// on its own connection, so a failure in a later step leaves the earlier ones in place.
        /// </summary>
        public void UpdateQuotes(int quote_id, QuoutesHeader h_item, List<QuotesDetails> details_list)
        {
            UpdateQuoteHeader(h_item, quote_id);
            DeleteQuoteDetails(quote_id);
            SaveQuouteDetails(quote_id.ToString(), details_list);
        }

        /// <summary>
        /// Sets only the closing date of one quote. orig is the date the caller started from, and
        /// it is used solely to decide whether date_modified changes.
        /// </summary>
        public void ConfirmClosingDate(DateTime? closing_date, int quote_id, DateTime? orig)
        {
            DateTime today = DateTime.Today;

            string cmdString = @"select * from quotes where id = " + quote_id.ToString();
            DataTable dTable = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);
            DataSet ds = new DataSet();
            myAdap.Fill(ds, "Quotes");

            // An unknown quote_id fills no rows, and the method then does nothing.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Creating the builder attaches it to the adapter, and Update below uses the
                // UPDATE it generates from "select * from quotes". That requires the SELECT to
                // return the table's key column.
                SqlCommandBuilder cmdBldr = new SqlCommandBuilder(myAdap);

                ds.Tables["Quotes"].Rows[0]["closing_date"] = closing_date.HasValue ? (object)closing_date.Value : DBNull.Value;
                // Nullable comparison: null against a date, or two different dates, counts as
                // changed. For example, orig null and a new closing date stamps today; equal
                // values leave date_modified alone.
                if (orig != closing_date)
                {
                    ds.Tables["Quotes"].Rows[0]["date_modified"] = today;
                }

                myAdap.Update(ds, "Quotes");
            }
        }

        /// <summary>
        /// Overwrites every editable column of an existing quote from h_item and always stamps
        /// date_modified with today's date. date_created is left unchanged. A missing row means no
        /// update happens.
        /// </summary>
        private void UpdateQuoteHeader(QuoutesHeader h_item, int quote_id)
        {
            DateTime today = DateTime.Today;

            string cmdString = @"select * from quotes where id = " + quote_id.ToString();
            DataTable dTable = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);
            DataSet ds = new DataSet();
            myAdap.Fill(ds, "Quotes");

            if (ds.Tables[0].Rows.Count > 0)
            {
                SqlCommandBuilder cmdBldr = new SqlCommandBuilder(myAdap);

                ds.Tables["Quotes"].Rows[0]["header_id"] = h_item.HeaderID;
                ds.Tables["Quotes"].Rows[0]["date_modified"] = today;
                ds.Tables["Quotes"].Rows[0]["active"] = h_item.Active;
                ds.Tables["Quotes"].Rows[0]["stage_id"] = h_item.StageID;
                // Nullable dates become DBNull so that an empty date is stored as SQL NULL.
                if (!h_item.PresentationDate.HasValue)
                {
                    ds.Tables["Quotes"].Rows[0]["presentation_date"] = DBNull.Value;
                }
                else
                {
                    ds.Tables["Quotes"].Rows[0]["presentation_date"] = h_item.PresentationDate;
                }
                if (!h_item.ClosingDate.HasValue)
                {
                    ds.Tables["Quotes"].Rows[0]["closing_date"] = DBNull.Value;
                }
                else
                {
                    ds.Tables["Quotes"].Rows[0]["closing_date"] = h_item.ClosingDate;
                }
                ds.Tables["Quotes"].Rows[0]["probability"] = h_item.Probability;
                ds.Tables["Quotes"].Rows[0]["Notes"] = h_item.Notes;

                ds.Tables["Quotes"].Rows[0]["quote_name"] = h_item.QuoteName;
                ds.Tables["Quotes"].Rows[0]["add_terms"] = h_item.AdTerms;

                myAdap.Update(ds, "Quotes");
            }
        }

        /// <summary>
        /// Removes all detail lines of a quote before UpdateQuotes reinserts them. Any database
        /// error is shown in a message box and swallowed, so UpdateQuotes still goes on to insert
        /// the new list.
        /// </summary>
        private void DeleteQuoteDetails(int quote_id)
        {
            string cmdString = @"delete from quote_details where quote_id = " + quote_id.ToString();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = myConnection;

            myConnection.Open();

            myCommand.CommandText = cmdString;

            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            myConnection.Close();
        }

        /// <summary>
        /// Creates a new quote and returns its id as text. The header has to be inserted first
        /// because its identity value becomes quote_id on each detail row.
        /// </summary>
        public string SaveQuotes(QuoutesHeader h_item, List<QuotesDetails> details_list)
        {
            string quote_id = SaveQuoteHeader(h_item);
            SaveQuouteDetails(quote_id, details_list);

            return quote_id;
        }

        /// <summary>
        /// Inserts one quotes row and returns the identity value SQL Server assigned to it. Text
        /// fields go into the SQL as quoted literals, while the four dates go in as parameters.
        /// </summary>
        private string SaveQuoteHeader(QuoutesHeader h_item)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = myConnection;

            myConnection.Open();

            // DateTime.Today carries the date with a midnight time. date_modified starts out null,
            // because a new quote has not yet been modified.
            DateTime? date_created = DateTime.Today;
            DateTime? date_modified = null;
            DateTime? presentation_date = h_item.PresentationDate;
            DateTime? closing_date = h_item.ClosingDate;

            // Each single quote is doubled so it survives inside a '...' literal. For example,
            // O'Neil becomes O''Neil, which SQL reads back as O'Neil. These assignments change the
            // caller's h_item as well, and a null field throws here.
            h_item.QuoteName = h_item.QuoteName.Replace("'", "''");
            h_item.Notes = h_item.Notes.Replace("'", "''");
            h_item.AdTerms = h_item.AdTerms.Replace("'", "''");

            // The trailing SELECT SCOPE_IDENTITY() in the same batch returns the id generated by
            // this INSERT, which ExecuteScalar then picks up.
            string cmdString = @"INSERT INTO quotes (header_id, date_created, date_modified, active, stage_id, presentation_date, closing_date, probability, notes, quote_name, add_terms) values" +
                        "(" + h_item.HeaderID.ToString() + ", @datecreatedparam, @datemodifiedparam, '" + h_item.Active +
                        "', " + h_item.StageID.ToString() + ", @presentationdateparam, " +
                        "@closingdateparam, " + h_item.Probability.ToString() +
                        ", '" + h_item.Notes + "', '" + h_item.QuoteName + "', '" + h_item.AdTerms + "');SELECT SCOPE_IDENTITY()";

            myCommand.CommandText = cmdString;
            // AddWithValue with a null value leaves the parameter counted as not supplied, so each
            // empty date is replaced by DBNull to send SQL NULL. date_created is always set, so in
            // practice only the other three can become DBNull.
            myCommand.Parameters.AddWithValue("@datecreatedparam", date_created);
            if (!date_created.HasValue)
            {
                myCommand.Parameters["@datecreatedparam"].Value = DBNull.Value;
            }
            myCommand.Parameters.AddWithValue("@datemodifiedparam", date_modified);
            if (!date_modified.HasValue)
            {
                myCommand.Parameters["@datemodifiedparam"].Value = DBNull.Value;
            }
            myCommand.Parameters.AddWithValue("@presentationdateparam", presentation_date);
            if (!presentation_date.HasValue)
            {
                myCommand.Parameters["@presentationdateparam"].Value = DBNull.Value;
            }
            myCommand.Parameters.AddWithValue("@closingdateparam", closing_date);
            if (!closing_date.HasValue)
            {
                myCommand.Parameters["@closingdateparam"].Value = DBNull.Value;
            }

            object insertedId = myCommand.ExecuteScalar();

            myConnection.Close();

            // SCOPE_IDENTITY comes back as a decimal, so ToString gives plain digits, such as
            // "57". SaveQuouteDetails then parses that text back to an int.
            return insertedId.ToString();
        }

        /// <summary>
        /// Adds one quote_details row per list item, all under quote_id. The SELECT is there to
        /// give the DataSet the table's schema, and the command builder to supply the INSERT. The
        /// new rows are in Added state, so Update issues an INSERT for each of them. An empty list
        /// adds nothing, and a non-numeric quote_id throws on the first item.
        /// </summary>
        private void SaveQuouteDetails(string quote_id, List<QuotesDetails> details_list)
        {
            string cmdString = @"select * from quote_details";
            DataTable dTable = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);
            DataSet ds = new DataSet();
            myAdap.Fill(ds, "quote_details");
            SqlCommandBuilder cmdBldr = new SqlCommandBuilder(myAdap);

            for (int i = 0; i < details_list.Count; i++)
            {
                DataRow cRow = ds.Tables["quote_details"].NewRow();

                cRow["quote_id"] = Convert.ToInt32(quote_id);
                cRow["product"] = details_list[i].Product;
                cRow["product_detail"] = details_list[i].ProductDetail;
                cRow["quantity"] = details_list[i].QTY;
                cRow["rate"] = details_list[i].Rate;
                cRow["subtotal"] = details_list[i].SubTotal;

                ds.Tables["quote_details"].Rows.Add(cRow);
            }

            myAdap.Update(ds, "quote_details");
        }

        /// <summary>
        /// Lists quotes with client, rep and stage data, with a total subtotal and total quantity
        /// per quote. Every filter is optional. The query starts from quote_details, so a quote
        /// with no detail lines does not appear.
        /// </summary>
        public DataTable GetQuotesList(int cl_stage_id, bool is_active_only, string reps_str, string products_str,
                                        string products_details_str, string stages_str, string filter)
        {
            string clstage_condstr = "";
            // Client stage 1 keeps headers with stage 'P', stage 2 keeps headers with stage 'S',
            // and any other value applies no client stage filter.
            if (cl_stage_id == 1)
            {
                clstage_condstr = " and sh.stage = 'P' ";
            }
            else if (cl_stage_id == 2)
            {
                clstage_condstr = " and sh.stage = 'S' ";
            }
            else
            {
                clstage_condstr = "";
            }
            string activeonly_condstr = "";
            if (is_active_only)
            {
                // Rows whose active is NULL are dropped too, because comparing NULL with <> is not
                // true.
                activeonly_condstr = " and qs.active <> 'N' ";
            }

            string filter_condstr = "";
            if (filter.Trim() != string.Empty)
            {
                // Quotes are doubled before the text goes inside the LIKE literal. For example,
                // Joe's gives like('%Joe''s%'), which matches company names containing Joe's
                // anywhere.
                filter = filter.Replace("'", "''");
                filter_condstr = " and cd.companyname like('%" + filter + "%') ";
            }

            string reps_condstr = "";
            if (reps_str.Trim() != string.Empty)
            {
                // reps_str, stages_str, products_str and products_details_str are comma-separated
                // id lists pasted into IN (...). For example, "4,9" gives " and sh.assignedto in
                // (4,9) ".
                reps_condstr = " and sh.assignedto in (" + reps_str + ") ";
            }

            string stages_condstr = "";
            if (stages_str.Trim() != string.Empty)
            {
                stages_condstr = " and qst.id in (" + stages_str + ") ";
            }

            string products_condstr = "";
            if (products_str.Trim() != string.Empty)
            {
                products_condstr = " and qd.product in (" + products_str + ") ";
            }

            string prods_details_condstr = "";
            if (products_details_str != string.Empty)
            {
                prods_details_condstr = " and qd.product_detail in (" + products_details_str + " )";
            }

            // WHERE 0=0 is always true, so each optional fragment can start with "and" whether or
            // not others are present. GROUP BY lists every non-aggregated column so that SubT and
            // QTY add up per quote. The product filters apply before grouping, so the totals cover
            // only the matching detail lines.
            string cmdString = @"select distinct sh.LeadSourceDetailsName, sh.LeadSourceName, qs.id as QuoteID, u.id as UserID, qst.id as StageID, qst.stage as Stage, qs.quote_name, cd.companyname as Client, cls.statusName, cat.category,
cd.address as Address, cd.contactname as Contact, cd.email as Email, cd.phone1 as Phone, u.fname + ' ' + u.lname as REP,
qs.Probability as Probability, 
qs.Active as Active, qs.presentation_date, qs.closing_date, qs.date_created, qs.date_modified, qs.notes as Note, cd.ID as ClientID, sh.Stage as ClientStage, qs.add_terms as AdTerms,
sum(qd.SubTotal) as SubT, sum(qd.quantity) as QTY
from quote_details qd
left join quotes qs on qs.id = qd.quote_id 
left join salesheader sh on sh.id = qs.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join quote_stages qst on qst.id = qs.stage_id
left join users u on u.id = sh.assignedto
left join clientstatus cls on cls.statusId = cd.clientStatus
left join categories cat on cat.id = sh.category_id 
where 0=0 @repscondstr @stagescondstr @productscondstr @proddetailscondstr @filtercondstr @activeonlycondstr @clstageidcondstr
group by sh.LeadSourceDetailsName, sh.LeadSourceName, qs.ID, u.id, qst.ID, qst.Stage, qs.quote_name, cd.companyname, cls.statusName, cat.category,
cd.address, cd.contactname, cd.email, cd.phone1, u.fname, u.lname, qs.active, qs.presentation_date, qs.closing_date, qs.date_created, qs.date_modified, qs.notes, cd.id, sh.stage, qs.probability, qs.add_terms
order by qs.date_created, cd.companyname";

            cmdString = cmdString.Replace("@repscondstr", reps_condstr).Replace("@stagescondstr", stages_condstr).Replace("@productscondstr", products_condstr).Replace("@proddetailscondstr", prods_details_condstr).Replace("@filtercondstr", filter_condstr).Replace("@activeonlycondstr", activeonly_condstr).Replace("@clstageidcondstr", clstage_condstr);

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Returns the detail lines of one quote, optionally narrowed to product ids and product
        /// detail ids given as comma-separated lists, sorted by product and then by detail.
        /// </summary>
        public DataTable GetQuotesDetailsByQuote(int quote_id, string products, string proddetails)
        {
            string prod_condstr = "";
            if (products.Trim() != string.Empty)
            {
                prod_condstr = " and product in (" + products + ") ";
            }
            string proddetails_condstr = "";
            if (proddetails.Trim() != string.Empty)
            {
                proddetails_condstr = " and product_detail in (" + proddetails + ") ";
            }
            string cmdString = @"select * from quote_details where quote_id = " + quote_id.ToString() +
                                    " @prodcondstr @proddetailscondstr order by product, product_detail";

            cmdString = cmdString.Replace("@prodcondstr", prod_condstr).Replace("@proddetailscondstr", proddetails_condstr);

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;

        }

        /// <summary>
        /// Returns the stages with ids 4, 5 and 6, the only ones this method offers for closing a
        /// quote.
        /// </summary>
        public DataTable GetCancelQuoteStages()
        {
            string cmdString = @"select * from quote_stages where id in(4,5,6)";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Closes a quote in one of two ways, both of which stamp date_modified. A selected stage
        /// id of 0 only sets active to 'N' and leaves the stage as it is. Any other id stores that
        /// stage together with its probability.
        /// </summary>
        public void CloseStage(int quote_id, QuoutesStages selectedStage)
        {
            DateTime today = DateTime.Today;

            string cmdString = @"select * from quotes where id = " + quote_id.ToString();
            DataTable dTable = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);
            DataSet ds = new DataSet();
            myAdap.Fill(ds, "Quotes");

            if (ds.Tables[0].Rows.Count > 0)
            {
                SqlCommandBuilder cmdBldr = new SqlCommandBuilder(myAdap);

                if (selectedStage.ID == 0)
                {
                    ds.Tables["Quotes"].Rows[0]["active"] = "N";
                    ds.Tables["Quotes"].Rows[0]["date_modified"] = today;

                }
                else
                {
                    ds.Tables["Quotes"].Rows[0]["stage_id"] = selectedStage.ID;
                    ds.Tables["Quotes"].Rows[0]["probability"] = selectedStage.Probability;
                    ds.Tables["Quotes"].Rows[0]["date_modified"] = today;
                }

                myAdap.Update(ds, "Quotes");
            }
        }

        /// <summary>
        /// Returns the active quotes of one sales header that are in stages 1 to 3, with their
        /// dates and the sum of their detail subtotals. The detail join is a LEFT JOIN, so a quote
        /// without lines appears with a NULL SubT.
        /// </summary>
        public DataTable GetQuotesListForCalendar(int header_id)
        {
            string cmdString = @"select date_created, date_modified, presentation_date, closing_date, quote_name, qs.Stage, q.probability, SUM(qd.subtotal) as SubT from quotes q
left join quote_stages qs on qs.ID = q.stage_id
left join quote_details qd on qd.quote_id = q.ID

where qs.ID in(1,2,3) and q.active <> 'N' and q.header_id = " + header_id.ToString() + " group by quote_name, qs.Stage, q.probability,date_created, date_modified, presentation_date, closing_date order by quote_name";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Counts quotes of a header that are not marked 'N' and are in stages 1 to 3, the same
        /// conditions GetQuotesListForCalendar uses. COUNT(*) always returns exactly one row, so
        /// Rows[0] exists even when the count is 0.
        /// </summary>
        public int GetQuotesQtyByheader(int header_id)
        {
            int result = 0;
            string cmdString = @"select COUNT(*) as QTY from Quotes where header_id = " + header_id.ToString() + " and active <> 'N' and stage_id in(1,2,3)";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);
            result = Convert.ToInt32(Data.Rows[0]["QTY"].ToString());
            return result;
        }

        /// <summary>
        /// Returns the print header data of a quote: presentation date, client address and the
        /// assigned rep's contact details. Exp is presentation_date + 7, which on a datetime column
        /// means seven days later. The id is sent as a string parameter and compared with q.id.
        /// </summary>
        public DataTable GetPrintQuoteData(string quote_id)
        {
            string cmdString = @"select q.presentation_date, q.presentation_date + 7 as Exp,  u.fname + ' ' +  u.lname as REP, u.email as repemail, u.cellphone as repphone,  u.shortname as UCode, q.ID, q.quote_name, q.add_terms, cd.companyname, cd.address, cd.Country, cd.city, cd.province, cd.postalcode, cd.phone1 from quotes q
left join salesheader sh on sh.id = q.header_id
left join users u on u.id = sh.assignedto
left join contactdetails cd on cd.id = sh.lead_id where q.id =  @quoteid";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);
            myCommand.Parameters.AddWithValue("@quoteid", quote_id.ToString());

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Returns all detail lines of a quote for printing. ROW_NUMBER ordered by id numbers them
        /// 1, 2, 3 and so on in the Row column. A null id is sent as DBNull, which matches no rows.
        /// </summary>
        public DataTable GetPrintQuoteDetailsData(string quote_id)
        {
            string cmdString = @"select ROW_NUMBER() OVER(Order by id) AS Row, * from quote_details where quote_id = @quoteid";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);
            myCommand.Parameters.AddWithValue("@quoteid", (object)quote_id ?? DBNull.Value);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Lists active supervisor users in the listed mdiversion values with usergroup_id 0, each
        /// paired with the users who report to them. The RIGHT JOIN keeps a supervisor with no reps
        /// as a single row with a NULL RepID and REP, so there is one row per supervisor-rep pair.
        /// </summary>
        public DataTable GetTeamsCandidates()
        {
            string cmdString = @"select distinct u2.sendmsg, u2.id as SID, (u2.fname + ' ' + u2.lname) as Team, u1.id as RepID, u1.fname + ' ' + u1.lname as REP
            from users u1
            right join users u2 on u1.supervisorId = u2.id
            where u2.active = 'Y' and u2.mdiversion in(4,5,9) and u2.usergroup_id = 0
            order by Team";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }

        /// <summary>
        /// Returns every active user with mdiversion 1, sorted by first name, as candidates for
        /// assignment to a team.
        /// </summary>
        public DataTable GetRepsToTeamsCandidates()
        {
            string cmdString = @"select * from users where mdiversion = 1 and active = 'Y' order by fname";

            DataTable Data = new DataTable();

            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand(cmdString, myConnection);

            SqlDataAdapter myAdap = new SqlDataAdapter(myCommand);

            myAdap.Fill(Data);

            return Data;
        }
        
    }
}
