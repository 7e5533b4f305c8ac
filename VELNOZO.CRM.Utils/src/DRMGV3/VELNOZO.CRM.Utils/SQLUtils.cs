/*
 * Reads and updates CRM contact, sales and revenue tables in SQL Server through ADO.NET. Each
 * method opens its own SqlConnection from the shared m_conn_str field and either fills a fresh
 * DataTable through a SqlDataAdapter or runs a single ExecuteNonQuery. The search queries are
 * built as text with @-named tokens, which are swapped for optional WHERE, SELECT, GROUP BY and
 * ORDER BY fragments before real parameters are attached. List filters are expanded by
 * AddInListParameters, which puts its parameters on the same command whose text is being
 * assembled. The retention-report methods chain helper calls in a fixed order and return the
 * result of the last one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
	public partial class SQLUtils
	{
		/// <summary>
		/// Returns the contacts whose sales header is assigned to rep, is at the given stage and
		/// has active = 'Y', filtered further by status group, tags and search text. stage "P"
		/// chooses the grouped queries with release and envelope aggregates; any other stage
		/// chooses the plain DISTINCT queries. Inside each, the search text picks one of three
		/// variants: empty, containing "*", or anything else. Every variant keeps the same tokens
		/// so that the replacements after the branches fill them all.
		/// </summary>
		public DataTable GetClientsSearchForRep(string stage, string search, int rep, int st_gr, string tag_fliter, bool is_tag_oper)
		{
			string ssql_tag_gr_cond_add_string = "";
			string ssql_tag_select_cond_add_string = "";
			string ssql_tag_ord_str = "";
			// With is_tag_oper, the tag name is selected, grouped and sorted on. Because Tags is
			// left-joined, a contact with several tags then gives one row per tag. Without it no
			// tag column is selected, so DISTINCT or GROUP BY fold a contact's tags into one row.
			if (is_tag_oper)
			{ 
				ssql_tag_gr_cond_add_string = ",t.name";
				ssql_tag_select_cond_add_string = ", t.name as TagName";
				ssql_tag_ord_str = " TagName desc ";
			}
			else
			{
				// The ORDER BY token always gets a non-empty value, since "order by" followed by
				// nothing would not parse.
				ssql_tag_ord_str = " cd.companyname ";
			}
			string ssql_tag_cond_add_string = "";
			if(tag_fliter.Trim() != string.Empty)
			{
				ssql_tag_cond_add_string = " and t.ID in (@tag_ids) ";
			}

			string ssql_stat_gr_cond_add_string = "";
			// add clientStatus condition insert
			if (st_gr == 1)
				ssql_stat_gr_cond_add_string = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
			else if (st_gr == 2)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(2,3,4,11) ";
			else if (st_gr == 3)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(3) ";
			else if (st_gr == 4)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(4) ";
			else if (st_gr == 5)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(5) ";
			else if (st_gr == 6 )
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(6) ";
			else if (st_gr ==7)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(7) ";
			else if (st_gr == 8)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(8) ";
			else if (st_gr == 9)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(9) ";
			else if (st_gr == 10)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(10) ";
			else if(st_gr == 11)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(11) ";
			else if (st_gr == 12)
				ssql_stat_gr_cond_add_string = " and cd.clientStatus in(12) ";
			else
				ssql_stat_gr_cond_add_string = "";
			DataTable table = new DataTable();

			// Doubling each single quote keeps the search text inside the '...' literals it is
			// concatenated into below. For example, O'Neil becomes O''Neil, which SQL reads back
			// as O'Neil.
			if (search.Contains("'") == true)
			{
				search = search.Replace("'", "''");
			}

			SqlConnection myConnection = new SqlConnection(m_conn_str);

			string ssql = "";

			// UUY is the latest release date, built per row from the year, a two-digit month and
			// day "01". Month 3 gives RIGHT('03', 2) = "03", and month 11 gives RIGHT('011', 2) =
			// "11". MMY and MMM take their maximums separately, so they can come from different
			// releases, while UUY is the maximum of whole dates. LastActivity uses STR, which
			// right-pads to 10 characters, so its year part keeps leading spaces and only the
			// month is trimmed.
			if (stage == "P")
			{
				if (search.Trim() == string.Empty)
				{
					ssql =
					"select distinct cd.*, sh.dateassigned, u.shortname, c.display as category,\r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY,\r\n\r\nsh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName As SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct @select_tag_cond_str\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource \r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n    \r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\t\t\r\n\twhere assignedto = " + rep.ToString() + " and sh.stage = @stage @statgrcond @tagcond and sh.active = 'Y' group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, sh.LeadSourceName,u.shortname, sh.LeadSourceDetailsName, sour.display, cd.ExternalReference,cd.Division,cd.CustomNum , cd.Country @gr_tag_cond_str order by @ord_tag_str";
				}
				else
				{
					if (search.Contains("*"))
					{
						search = search.Replace("*", "%");
                        ssql =
							"select distinct cd.*, sh.dateassigned, s.display as leadsourcedisplay, u.shortname, \r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY,\r\n\r\nc.display as category, sh.LeadSourceDetailsName as CallInDisp, sh.LeadSourceName AS SourceDisp,  Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct @select_tag_cond_str\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\t\t\r\n\twhere (cd.companyname like ('" + search + "') or cd.contactname like ('" + search + "') or cd.address like ('" + search + "') or cd.city like ('" + search + "') or cd.province like ('" + search + "')) and assignedto = " + rep.ToString() + " and sh.stage = @stage @statgrcond @tagcond and sh.active = 'Y' group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, sh.dateassigned, cd.datelogged, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, s.display,u.shortname, sh.LeadSourceDetailsName, sh.LeadSourceName, cd.ExternalReference,cd.Division,cd.CustomNum , cd.Country @gr_tag_cond_str order by @ord_tag_str";
					}
					else
					{
						ssql =
							"select distinct cd.*, sh.dateassigned, sh.LeadSourceName as SourceDisp, u.shortname, c.display as category, \r\n\r\nMAX(\r\n                CAST(\r\n                    CAST(rs.mailingYear AS CHAR(4)) +\r\n                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n                AS DATE)) as UUY,\r\n\r\nsh.LeadSourceDetailsName as CallInDisp, Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, STR(Max(rs.mailingYear)) + '/' +  Ltrim(Rtrim(STR(Max(rs.release_month_num))))  as LastActivity, MAX(em.date) as EnvLastAct @select_tag_cond_str\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid left join\r\n\tsalesdetails sd on sd.salesheader_id = sh.id left join\r\n\treleaseschedule rs on rs.id = sd.release_id \r\n    LEFT join source sour on sour.id = cd.leadsource\r\n\r\n    left join envelope_order eo on eo.header_id = sh.id\r\n    left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\t\t\r\n\twhere (cd.companyname like ('%" + search + "%') or cd.contactname like ('%" + search + "%') or cd.address like ('%" + search + "%') or cd.city like ('%" + search + "%') or cd.province like ('%" + search + "%')) and assignedto = " + rep.ToString() + " and sh.stage = @stage @statgrcond @tagcond and sh.active = 'Y' group by cd.id, cd.EstOrderVal, cd.companyname, cd.loggedby, cd.datelogged, sh.dateassigned, cd.contactname, cd.address, cd.city,cd.province, cd.postalcode, cd.phone1, cd.phone2, cd.fax, cd.email, cd.area, cd.leadsource, cd.meetingdatetime,\tcd.submit, cd.archive_id, cd.active, cd.categorygroupid, cd.website, cd.email2, cd.callinsourceid, cd.artname,\tcd.artphone, cd.artemail, cd.clientdate, cd.callinsourceid, cd.artNotes, cd.clientStatus, c.display, sh.LeadSourceName,u.shortname, sh.LeadSourceDetailsName, cd.ExternalReference,cd.Division,cd.CustomNum , cd.Country @gr_tag_cond_str order by @ord_tag_str";
					}
				}
            }
			else
			{
				// For stages other than "P", the query has no GROUP BY, no release or envelope
				// joins and no aggregate columns. DISTINCT alone removes the duplicates that come
				// from the header and tag joins.
				if (search.Trim() == string.Empty)
				{
					ssql =
						"select distinct cd.*, sh.dateassigned, sh.LeadSourceName as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp @select_tag_cond_str\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\r\n\twhere  assignedto = " + rep.ToString() + " and sh.stage = @stage @statgrcond @tagcond and sh.active = 'Y' order by @ord_tag_str";
				}
				else
				{
					if (search.Contains("*"))
					{
						search = search.Replace("*", "%");
						ssql =
							"select distinct cd.*, sh.dateassigned, sh.LeadSourceName as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp @select_tag_cond_str\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n    \r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\r\n\twhere (cd.companyname like ('" + search + "') or cd.contactname like ('" + search + "') or cd.address like ('" + search + "') or cd.city like ('" + search + "') or cd.province like ('" + search + "')) and assignedto = " + rep.ToString() + " and sh.stage = @stage @statgrcond @tagcond and sh.active = 'Y' order by @ord_tag_str";
					}
					else
					{
						ssql =
							"select distinct cd.*, sh.dateassigned, sh.LeadSourceName as leadsourcedisplay, u.shortname, c.display as category, sh.LeadSourceDetailsName as CallInDisp @select_tag_cond_str\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcategorygroup c on c.id = cd.categorygroupid left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join Tags t on ct.TagID = t.ID\r\n\r\n\r\n\twhere (cd.companyname like ('%" + search + "%') or cd.contactname like ('%" + search + "%') or cd.address like ('%" + search + "%') or cd.city like ('%" + search + "%') or cd.province like ('%" + search + "%')) and assignedto = " + rep.ToString() + " and sh.stage = @stage @statgrcond @tagcond and sh.active = 'Y' order by @ord_tag_str";
					}
				}
			}
			// Each token is replaced even when its fragment is empty, because an @-word left in
			// the text would reach SQL Server as an undeclared variable. None of the token names
			// is a substring of another, and "@stage" is not replaced because it is a real
			// parameter.
			ssql = ssql.Replace("@statgrcond", ssql_stat_gr_cond_add_string);
			ssql = ssql.Replace("@tagcond", ssql_tag_cond_add_string);
			ssql = ssql.Replace("@select_tag_cond_str", ssql_tag_select_cond_add_string);
			ssql = ssql.Replace("@gr_tag_cond_str", ssql_tag_gr_cond_add_string);
			ssql = ssql.Replace("@ord_tag_str", ssql_tag_ord_str);
			SqlCommand command = new SqlCommand(ssql, myConnection);
			// A null stage is sent as an empty string instead of a parameter with no value.
			command.Parameters.AddWithValue("@stage", stage ?? string.Empty);
			if (tag_fliter.Trim() != string.Empty)
				command.CommandText = command.CommandText.Replace("@tag_ids", AddInListParameters(command, "@tag_id", tag_fliter));
			SqlDataAdapter da = new SqlDataAdapter(command);

			// The connection is still closed here, so Fill opens it for the query and closes it
			// again afterwards.
			da.Fill(table);

			return table;
		}


		

		/// <summary>
		/// Lists contacts with submit = 'Y' that have no sales header: the left join leaves sh.id
		/// null only when no header row matches. Results are sorted newest id first.
		/// </summary>
		public DataTable GetListToBeAssigned(string search)
		{
			if (search == null) search = string.Empty;
			if (search.Trim() != string.Empty)
			{
				search = search.Replace("'", "''");
			}
			DataTable table = new DataTable();

			SqlConnection myConnection = new SqlConnection(m_conn_str);

			string ssql = "";
			if (search == string.Empty)
			{
				// The "--" inside the literal comments out only up to the following \r\n, so "and
				// sh.id is null" still applies. Removing that line break would silently drop the
				// rest of the WHERE clause.
				ssql =
					"select distinct cd.*,c.statusName, s.display as leadsourcedisplay, u.shortname,cl.display as CallInDisp\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid \r\n    left join clientstatus c on c.statusId = cd.clientStatus \r\n\twhere submit = 'Y' \r\n\t--and assignedto is null or assignedto = 0\r\n\tand sh.id is null\r\n\torder by cd.id desc";
			}
			else
			{
				ssql =
					"select distinct cd.*, c.statusName, s.display as leadsourcedisplay, u.shortname,cl.display as CallInDisp\r\n\tfrom contactdetails cd left join \r\n\tsource s on cd.leadsource = s.id left join \r\n\tsalesheader sh on sh.lead_id = cd.id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tcallinsource cl on cl.callin_id = cd.callinsourceid\r\n    left join clientstatus c on c.statusId = cd.clientStatus \r\n\twhere (cd.companyname like ('%" + search + "%') or cd.contactname like ('%" + search + "%') or cd.address like ('%" + search + "%') or cd.city like ('%" + search + "%') or cd.province like ('%" + search + "%')) and submit = 'Y' and sh.id is null order by cd.id desc";
			}
			SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(ssql, myConnection));

			da.Fill(table);

			return table;
		}

		/// <summary>
		/// Returns the contacts logged by user_id with the given submit flag, newest first. When
		/// search is non-empty, the text is also matched anywhere in the name, contact, address,
		/// city or province fields. A null search is treated as empty and gives the unfiltered
		/// list.
		/// </summary>
		public DataTable GetLeads(int user_id, string submit, string search)
		{
			if (search == null) search = "";
			DataTable table = new DataTable();


			SqlConnection myConnection = new SqlConnection(m_conn_str);

			string ssql = "";
			if (search == string.Empty)
			{
				ssql =
					"select s.display, cd.* from contactdetails cd left join source s on cd.leadsource = s.id  where loggedby = " + user_id.ToString() + " and submit = @submit order by cd.id desc";
			}
			else
			{
				// The search is a parameter concatenated with '%' inside SQL, so quotes need no
				// doubling here, and "*" has no special meaning, unlike in GetClientsSearchForRep.
				ssql =
					"select s.display, cd.* from contactdetails cd left join source s on cd.leadsource = s.id  where (cd.companyname like ('%' + @search + '%') or cd.contactname like ('%' + @search + '%') or cd.address like ('%' + @search + '%') or cd.city like ('%' + @search + '%') or cd.province like ('%' + @search + '%')) and loggedby = " + user_id.ToString() + " and submit = @submit order by cd.id desc";
			}
			SqlCommand command = new SqlCommand(ssql, myConnection);
			command.Parameters.AddWithValue("@submit", submit ?? string.Empty);
			// @search is added even for the empty-search query, which never references it; SQL
			// Server accepts a declared parameter that goes unused.
			command.Parameters.AddWithValue("@search", search);
			SqlDataAdapter da = new SqlDataAdapter(command);

			da.Fill(table);

			return table;
		}

		/// <summary>
		/// Returns every row of specoperations as id and operation, sorted by operation name.
		/// </summary>
		public DataTable GetSpecOperTable()
		{
			SqlConnection myConnection = new SqlConnection(m_conn_str);

			string ssql =
					"select id, operation from specoperations order by operation";
			DataTable table = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(ssql, myConnection));

			da.Fill(table);

			return table;
		}



		/// <summary>
		/// Sets coordid to -999 on every salesheader row where it is null, and leaves other rows
		/// unchanged. The connection is opened explicitly, because ExecuteNonQuery, unlike Fill,
		/// needs an open connection.
		/// </summary>
		public void UpdateCoordID()
		{

			SqlConnection myConnection = new SqlConnection(m_conn_str);
			SqlCommand command = new SqlCommand();
			command.Connection = myConnection;
			myConnection.Open();
			string update = "UPDATE salesheader SET coordid=-999 WHERE coordid is null";
			command.CommandText = update;
			command.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Returns one row per sales detail with circulation, rate-based totals, rep, publication
		/// and ad size, sorted by mailing year, rep and ad size. Each selected_* string is expanded
		/// by AddInListParameters, and a blank string means that filter is not applied.
		/// </summary>
		public DataTable GetRevenueData(string selected_reps, string selected_publ, string selected_years, string selected_adsize, string selected_mails)
		{
			DataTable table = new DataTable();
			SqlConnection myConnection = new SqlConnection(m_conn_str);
			SqlCommand newCommand1 = new SqlCommand();
			newCommand1.Connection = myConnection;

			// Rows with any of the listed contractCanceled codes are dropped. A null code needs
			// its own "is null" test, because "<>" against null is unknown and would drop the row.
			// "rs.circulation > 0" also guards the Revenue division.
			string cond_begin_str = "where ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and rs.circulation > 0 and u.shortname is not null ";

			// Revenue is (circulation * rate) / circulation, which equals the rate. For example,
			// circulation 500 and rate 2 give SubTotal 1000 and Revenue 2. The inner joins drop
			// details that lack an ad size, release, page request or mailing group.
			string ssql1 =
					 "select a.adsizedesc as AdSize, pub.shortname As PubShort, u.shortname as Rep, pub.name as PubName, rs.mailingYear as MYear, (rs.circulation * sd.rate) as SubTotal, rs.circulation as Circ, (rs.circulation * sd.rate)/rs.circulation As Revenue\r\n\tfrom salesdetails sd inner join \r\n\tadsize a on sd.adsize = a.adsize inner join \r\n\treleaseschedule rs on rs.id = sd.release_id inner join\r\n\tpagerequest pr on pr.id = sd.pagerequest inner join \r\n\tmailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n\tpaymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n\tpaymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join \r\n\tsalesheader sh on sh.id = sd.salesheader_id left join\r\n\tusers u on u.id = sh.assignedto left join\r\n\tpublications pub on pub.id = rs.publication_id ";

			string cond_add_str = "";
			// When mailings are selected, only the rep and ad size filters are added alongside
			// them, and the publication and year selections are ignored. Each list uses its own
			// parameter prefix, so names added to newCommand1 cannot collide.
			if (selected_mails.Trim() != string.Empty)
			{
				cond_add_str = "and rs.id in (@selected_mails) ";
				cond_add_str = cond_add_str.Replace("@selected_mails", AddInListParameters(newCommand1, "@p_mail", selected_mails));
				if (selected_reps.Trim() != string.Empty)
				{
					cond_add_str += "and u.id in (@selected_reps) ";
					cond_add_str = cond_add_str.Replace("@selected_reps", AddInListParameters(newCommand1, "@p_rep", selected_reps));
				}
				if (selected_adsize.Trim() != string.Empty)
				{
					cond_add_str += "and a.adsize in (@selected_adsize) ";
					cond_add_str = cond_add_str.Replace("@selected_adsize", AddInListParameters(newCommand1, "@p_adsize", selected_adsize));
				}
			}
			else
			{
				if (selected_reps.Trim() != string.Empty)
				{
					cond_add_str += "and u.id in (@selected_reps) ";
					cond_add_str = cond_add_str.Replace("@selected_reps", AddInListParameters(newCommand1, "@p_rep", selected_reps));
				}
				if (selected_publ.Trim() != string.Empty)
				{
					cond_add_str += "and rs.publication_id in (@selected_publ) ";
					cond_add_str = cond_add_str.Replace("@selected_publ", AddInListParameters(newCommand1, "@p_publ", selected_publ));
				}
				if (selected_years.Trim() != string.Empty)
				{
					cond_add_str += "and rs.mailingYear in (@selected_years) ";
					cond_add_str = cond_add_str.Replace("@selected_years", AddInListParameters(newCommand1, "@p_year", selected_years));
				}
				if (selected_adsize.Trim() != string.Empty)
				{
					cond_add_str += "and a.adsize in (@selected_adsize) ";
					cond_add_str = cond_add_str.Replace("@selected_adsize", AddInListParameters(newCommand1, "@p_adsize", selected_adsize));
				}
			}
			// The pieces must go in this order: joins, the fixed WHERE, the "and ..." fragments,
			// then ORDER BY. Every fragment begins with "and", so it only parses after the WHERE
			// clause.
			ssql1 = ssql1 + cond_begin_str + cond_add_str + " order by rs.mailingYear, u.shortname, a.adsizedesc";
			newCommand1.CommandText = ssql1;
			SqlDataAdapter da = new SqlDataAdapter(newCommand1);
			da.Fill(table);
			return table;
		}

		/// <summary>
		/// Sets stage 'P' on every salesheader row for the lead, whatever each row's current stage
		/// is. leadid is an int, so the concatenated text is only digits and an optional minus
		/// sign.
		/// </summary>
		public void SwitchStage(int leadid)
		{
			SqlConnection myConnection = new SqlConnection(m_conn_str);
			SqlCommand command = new SqlCommand();
			command.Connection = myConnection;
			myConnection.Open();
			string update = "UPDATE salesheader SET stage = 'P' WHERE lead_id = " + leadid.ToString();
			command.CommandText = update;
			command.ExecuteNonQuery();
			myConnection.Close();
	
		}

		/// <summary>
		/// Looks up the four display names through GetFullUserNameById before opening the
		/// connection, then inserts one reassignhistory row. Null names and text are stored as
		/// empty strings.
		/// </summary>
		public void MakeHistory(int old_rep, int old_coord, int new_rep, int new_coord, string company_name, string reassigneBy)
		{
			DateTime now = DateTime.Now;
			// The date text has no zero padding: month 3 and day 7 give "year/3/7".
			string full_date = now.Year.ToString() + "/" + now.Month.ToString() + "/" + now.Day.ToString();
			string rep1 = GetFullUserNameById(old_rep);
			string coord1 = GetFullUserNameById(old_coord);
			string rep2 = GetFullUserNameById(new_rep);
			string coord2 = GetFullUserNameById(new_coord);

			SqlConnection myConnection = new SqlConnection(m_conn_str);
			SqlCommand command = new SqlCommand();
			command.Connection = myConnection;
			myConnection.Open();
			string s = "insert into reassignhistory (ReassignDate, Company, RepBefore, RepAfter, CoordBefore, CoordAfter, ReassignedBy) Values(@ReassignDate, @Company, @RepBefore, @RepAfter, @CoordBefore, @CoordAfter, @ReassignedBy)";
			command.CommandText = s;
			command.Parameters.AddWithValue("@ReassignDate", full_date);
			command.Parameters.AddWithValue("@Company", company_name ?? string.Empty);
			command.Parameters.AddWithValue("@RepBefore", rep1 ?? string.Empty);
			command.Parameters.AddWithValue("@RepAfter", rep2 ?? string.Empty);
			command.Parameters.AddWithValue("@CoordBefore", coord1 ?? string.Empty);
			command.Parameters.AddWithValue("@CoordAfter", coord2 ?? string.Empty);
			command.Parameters.AddWithValue("@ReassignedBy", reassigneBy ?? string.Empty);
			// A failed insert is swallowed, so the caller gets no sign of it, and the connection
			// is still closed afterwards.
			try
			{
				command.ExecuteNonQuery();
			}
			catch
			{
			}
			myConnection.Close();

		}


		/// <summary>
		/// Runs three steps in sequence: DropTempTable("NewRetTemp"), then NewCustomerRet with the
		/// date range and reps, then GetFinalNewRet, whose table is returned. selected_reps is
		/// passed only to the middle step.
		/// </summary>
		public DataTable GetNewCustomerRetData(string st_date, string end_date, string selected_reps)
		{

			DropTempTable("NewRetTemp");
			NewCustomerRet(st_date, end_date, selected_reps);
			return GetFinalNewRet();
			
		}

		/// <summary>
		/// Follows the same three-step sequence with "ExtRetTemp", ExtCustomerRet and
		/// GetFinalExtRet.
		/// </summary>
		public DataTable GetExtCustomerRetData(string st_date, string end_date, string selected_reps)
		{
			DropTempTable("ExtRetTemp");
			ExtCustomerRet(st_date, end_date, selected_reps);
			return GetFinalExtRet();

		}


		public DataTable GetNewCustomerRetDataDetails(string st_date, string end_date)
		{
			string ssql1 = "SELECT cd.companyname, ss.display, cd.clientdate, u.shortname,(u.fname + ' ' + u.lname) as REP FROM contactdetails cd\r\n\tleft join salesheader sh on cd.id=sh.lead_id\r\n\tleft join users u on u.id = sh.assignedto\r\n\tleft join source ss on ss.id = sh.leadsourceid\r\n\twhere sh.active = 'Y' and sh.stage = 'P' and cd.clientdate BETWEEN @stdate and @enddate and sh.LeadSourceID in(2,6,7)\r\n\tand sh.assignedto in(@repsid)\r\n\tand sh.assignedto = u.id\r\n\t\r\n\tand (\r\n\t\t\tEXISTS(select cd1.id\r\n\t\t\t\tfrom contactdetails cd1 inner join \r\n\t\t\t\tsalesheader sh on sh.lead_id = cd1.id inner join \r\n\t\t\t\tsalesdetails sd on sh.id = sd.salesheader_id inner join\r\n\t\t\t\treleaseschedule rs on rs.id = sd.release_id\r\n\t\t\t\twhere (\r\n\t\t\t\t\tCAST(\r\n\t\t\t\t\t\tCAST(rs.mailingYear AS CHAR(4)) +\r\n\t\t\t\t\t\tRIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n\t\t\t\t\t\tRIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n\t\t\t\t\tAS DATE) >= @stdate\r\n\t\t\t\t)\r\n\t\t\t\tand cd.id = cd1.id\r\n\t\t\t)\r\n\t\t\tOR (select MAX(em.date)\r\n\t\t\t\tfrom contactdetails cd2 \r\n\t\t\t\tleft join salesheader sh on sh.lead_id = cd2.id\r\n\t\t\t\tleft join envelope_order eo on eo.header_id=sh.id\r\n\t\t\t\tleft join envelope_mailing em on eo.mailing_id=em.id\r\n\t\t\t\twhere CAST(em.date as DATE) >= @stdate AND cd.id = cd2.id\r\n\t\t\t) IS NOT NULL\r\n\t\t)\t\r\n\tand NOT EXISTS(select cd1.id\r\n\t\t\tfrom contactdetails cd1 inner join \r\n\t\t\tsalesheader sh on sh.lead_id = cd1.id inner join \r\n\t\t\tsalesdetails sd on sh.id = sd.salesheader_id inner join\r\n\t\t\treleaseschedule rs on rs.id = sd.release_id\r\n\t\t\twhere (\r\n\t\t\t\tCAST(\r\n\t\t\t\t\tCAST(rs.mailingYear AS CHAR(4)) +\r\n\t\t\t\t\tRIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n\t\t\t\t\tRIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n\t\t\t\tAS DATE) between @stdate and @enddate\r\n\t\t\t)\r\n\t\t\tand cd.id = cd1.id\r\n\t\t)\r\n\t\tand (select MAX(em.date)\r\n\t\t\tfrom contactdetails cd2 \r\n\t\t\tleft join salesheader sh on sh.lead_id = cd2.id\r\n\t\t\tleft join envelope_order eo on eo.header_id=sh.id\r\n\t\t\tleft join envelope_mailing em on eo.mailing_id=em.id\r\n\t\t\twhere CAST(em.date as DATE) between @stdate and @enddate AND cd.id = cd2.id\r\n\t\t) IS NULL\r\n\t\torder by u.shortname";

			// The reps text is spliced into "in(@repsid)" as it stands. A blank result becomes
			// -999 so the clause stays valid as "in(-999)".
			string reps_in_subs = GetRepsFromNewData();
			if (reps_in_subs.Trim() == string.Empty)
				reps_in_subs = "-999";

			ssql1 = ssql1.Replace("@repsid", reps_in_subs);

			DataTable table = new DataTable();
			SqlConnection myConnection = new SqlConnection(m_conn_str);
			// CommandTimeout = 0 removes the client-side time limit, so this query can run as long
			// as it needs.
			SqlCommand command = new SqlCommand(ssql1, myConnection) { CommandTimeout = 0, CommandText = ssql1 };
			// The dates are sent as strings and converted by SQL Server where they meet DATE
			// columns. A null date is sent as an empty string.
			command.Parameters.AddWithValue("@stdate", st_date ?? string.Empty);
			command.Parameters.AddWithValue("@enddate", end_date ?? string.Empty);
            SqlDataAdapter da = new SqlDataAdapter(command);
			da.Fill(table);
			return table;
		}
    }
}
