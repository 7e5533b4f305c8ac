/*
 * Adds to the partial SQLUtils a set of ADO.NET reads and writes against the CRM tables, most of
 * them on a new SqlConnection built from m_conn_str. Reads go through FillTable, where
 * SqlDataAdapter opens and closes the connection itself. Writes go through ExecuteCommand, which
 * opens the connection, runs the command and closes it in a finally block. Read methods either
 * return the DataTable or copy its rows into DTOs column by column. Values are bound as
 * parameters, while comma id lists are spliced into the SQL text after ToIdList or ToSafeIdList.
 * The coordinator list builds one from clause and where clause shared by its page query and its
 * count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    // the members that the controllers, views and services call and that no other piece held
    public partial class SQLUtils
    {
        /// <summary>
        /// The adapter opens the closed connection for the fill and closes it again, so callers
        /// pass a fresh, unopened connection.
        /// </summary>
        private DataTable FillTable(SqlCommand cmd)
        {
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }

        /// <summary>
        /// The connection must be closed on entry, because Open on an open connection throws. The
        /// finally block closes it even when the statement fails, and the exception still reaches
        /// the caller.
        /// </summary>
        private void ExecuteCommand(SqlCommand cmd)
        {
            cmd.Connection.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        #region Quotes
        // every quote, in the columns of QuoutesListView
        public DataTable GetAllLegacyQuotes()
        {
            // Left joins keep quotes that lack details, header, client, stage or rep. Grouping on
            // q.id sums the detail subtotals per quote, and isnull makes SSubT 0 for a quote with
            // no details.
            string sql = @"select q.date_created as DateCreated, q.date_modified as DateModified, q.quote_name as QouteName, q.active as Active,
sh.stage as ClientStage, cd.companyname as Client, qst.stage as Stage, q.probability as Probability, q.presentation_date as PresentationDate,
q.closing_date as ClosingDate, isnull(sum(qd.subtotal),0) as SSubT, u.fname + ' ' + u.lname as REP
from quotes q
left join quote_details qd on qd.quote_id = q.id
left join salesheader sh on sh.id = q.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join quote_stages qst on qst.id = q.stage_id
left join users u on u.id = sh.assignedto
group by q.id, q.date_created, q.date_modified, q.quote_name, q.active, sh.stage, cd.companyname, qst.stage, q.probability, q.presentation_date, q.closing_date, u.fname, u.lname
order by q.date_created";
            return FillTable(new SqlCommand(sql, new SqlConnection(m_conn_str)));
        }
        #endregion

        #region Coordinators
        /// <summary>
        /// Builds the where clause and, as a side effect, adds its parameters to cmd, so it must be
        /// called on the command that will run the SQL. c_status 2 adds no active filter, and
        /// coord_id above 0 picks that coordinator. coord_id -2 picks headers without a
        /// coordinator, and any other value adds no coordinator filter. For example, coord_id -2
        /// with c_status 0 gives where sh.active = 'Y' and (sh.coordID is null or sh.coordID &lt;=
        /// 0).
        /// </summary>
        private string CoordsDataCondition(SqlCommand cmd, int coord_id, string stage_key, string filter, int c_status, int dig_coord_id)
        {
            // c_status as GetStatuses lists it: 0 active only, 1 inactive, 2 all
            string cond = c_status == 2 ? " where 1 = 1 " : (c_status == 1 ? " where sh.active = 'N' " : " where sh.active = 'Y' ");
            if (coord_id > 0)
            {
                cond += " and sh.coordID = @coord_id ";
                cmd.Parameters.AddWithValue("@coord_id", coord_id);
            }
            else if (coord_id == -2)
            {
                cond += " and (sh.coordID is null or sh.coordID <= 0) ";
            }
            if (dig_coord_id > 0)
            {
                cond += " and sh.DigCoordID = @dig_coord_id ";
                cmd.Parameters.AddWithValue("@dig_coord_id", dig_coord_id);
            }
            if (!string.IsNullOrEmpty(stage_key))
            {
                cond += " and sh.stage = @stage ";
                cmd.Parameters.AddWithValue("@stage", stage_key);
            }
            if (!string.IsNullOrEmpty(filter))
            {
                // The filter text is a parameter while the wildcards are joined in SQL, so any %
                // or _ inside the filter still acts as a LIKE wildcard.
                cond += " and (cd.companyname like('%' + @filter + '%') or cd.contactname like('%' + @filter + '%')) ";
                cmd.Parameters.AddWithValue("@filter", filter);
            }
            return cond;
        }

        /// <summary>
        /// GetCoordsData and GetTotalResultCountOfCoordsData share this from clause, so the count
        /// covers the same rows as the pages. The left joins keep headers whose client, rep,
        /// coordinators or status row is absent.
        /// </summary>
        private const string CoordsDataFrom = @" from salesheader sh
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join users uc on uc.id = sh.coordID
left join users ud on ud.id = sh.DigCoordID
left join clientstatus cl on cl.statusId = cd.clientStatus ";

        // the sales headers of a coordinator (page pageNum, 1 first, of pageSize rows) with the client's last mailing
        public DataTable GetCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id, int pageNum, int pageSize)
        {
            // The command starts with empty text so CoordsDataCondition can add its parameters
            // before the SQL is assembled.
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
            // last_activity is the latest of three dates: the first day of each release month of
            // the header's sales details, and the dates of its envelope order and cover order
            // mailings. The month is zero-padded, so month 3 gives year + '03' + '01' cast to a
            // date. max skips NULLs, so a header with none of these yields NULL. OFFSET/FETCH
            // needs the order by on companyname.
            cmd.CommandText = @"select sh.id, cd.companyname, cd.contactname, cd.address, cd.city, cd.phone1,
uc.fname + ' ' + uc.lname as Coord, ud.fname + ' ' + ud.lname as DigCoord, u.fname + ' ' + u.lname as REP, sh.stage as Stage, cl.statusName,
(select max(dt) from (
    select max(cast(cast(rs.mailingYear as char(4)) + right('0' + cast(rs.release_month_num as varchar(2)), 2) + '01' as date)) as dt
    from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id where sd.salesheader_id = sh.id
    union all
    select max(cast(em.date as date)) from envelope_order eo left join envelope_mailing em on em.id = eo.mailing_id where eo.header_id = sh.id
    union all
    select max(cast(em.date as date)) from envelope_cover_order eco left join envelope_mailing em on em.id = eco.mailing_id where eco.header = sh.id
) as d) as last_activity" + CoordsDataFrom + CoordsDataCondition(cmd, coord_id, stage_key, filter, c_status, dig_coord_id) +
                " order by cd.companyname offset @skip rows fetch next @take rows only";
            // pageNum 1 or below skips nothing; pageNum 3 with pageSize 25 skips 50 rows and takes
            // the next 25. SQL Server rejects a FETCH count of 0, so pageSize must be positive.
            cmd.Parameters.AddWithValue("@skip", Math.Max(pageNum - 1, 0) * pageSize);
            cmd.Parameters.AddWithValue("@take", pageSize);
            return FillTable(cmd);
        }

        public int GetTotalResultCountOfCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id)
        {
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
            // count(*) always returns exactly one row, so Rows[0] exists even when no header
            // matches.
            cmd.CommandText = "select count(*) as cnt" + CoordsDataFrom + CoordsDataCondition(cmd, coord_id, stage_key, filter, c_status, dig_coord_id);
            return Convert.ToInt32(FillTable(cmd).Rows[0]["cnt"]);
        }

        // sh_ids: comma list of sales header ids
        public void UpdateCoordsInSH(string sh_ids, int coord_id)
        {
            // All listed headers get the same coordinator in one statement. Ids that match no
            // header are passed over without error.
            SqlCommand cmd = new SqlCommand("update salesheader set coordID = @coord_id where id in(" + ToIdList(sh_ids) + ")", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@coord_id", coord_id);
            ExecuteCommand(cmd);
        }

        public void UpdateDigCoordsInSH(string sh_ids, int coord_id, string name)
        {
            // A null name is stored as an empty string, and DigCoordName is written together with
            // DigCoordID so both change at once.
            SqlCommand cmd = new SqlCommand("update salesheader set DigCoordID = @coord_id, DigCoordName = @name where id in(" + ToIdList(sh_ids) + ")", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@coord_id", coord_id);
            cmd.Parameters.AddWithValue("@name", name ?? "");
            ExecuteCommand(cmd);
        }
        #endregion

        #region Sales details
        public string GetTrackNumberBySalesDetailID(int salesDetailId)
        {
            return GetSalesDetailText(salesDetailId, "TrackNumber");
        }

        public string GetQRCodeBySalesDetailID(int salesDetailId)
        {
            return GetSalesDetailText(salesDetailId, "QRCode");
        }

        // column: a column name of salesdetails, from the code
        private string GetSalesDetailText(int salesDetailId, string column)
        {
            // With no matching row the result is "". A NULL cell also becomes "" through
            // DBNull.ToString, so callers cannot tell the two cases apart.
            SqlCommand cmd = new SqlCommand("select " + column + " from salesdetails where id = @id", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@id", salesDetailId);
            DataTable dt = FillTable(cmd);
            return dt.Rows.Count == 0 ? "" : dt.Rows[0][column].ToString();
        }
        #endregion

        #region Release schedule production
        // every value ever saved for the production's meta parameters, latest first
        public DataTable GetMetaHistory(int prod_id)
        {
            // Values saved at the same Date_Modified are ordered by their meta parameter's
            // SortRank. Left joins keep values whose meta row or users are absent.
            SqlCommand cmd = new SqlCommand(@"select rspm.name as Name, v.Date_Modified, ua.fname + ' ' + ua.lname as Assigned, u.fname + ' ' + u.lname as [User], v.Value, v.StrValue
from RSProdValues v
left join RSProdMeta rspm on rspm.id = v.RS_Meta_ID
left join users ua on ua.id = v.AssignedID
left join users u on u.id = v.User_ID
where v.RS_Prod_ID = @prodid order by v.Date_Modified desc, rspm.SortRank", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@prodid", prod_id);
            return FillTable(cmd);
        }

        // the releases that have a highlight row (UpdateRSHL modifies these, adds the others)
        public List<int> GetRSHLList()
        {
            // The list holds each row's ReleaseID in table order, with no distinct and no sort.
            DataTable dt = FillTable(new SqlCommand("select ReleaseID from RSHL", new SqlConnection(m_conn_str)));
            List<int> list = new List<int>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(Convert.ToInt32(dt.Rows[i]["ReleaseID"]));
            }
            return list;
        }

        // month, number, year, publication, area, ad size, magazine tag, in-home date (CPWeek) of a release for a Jira issue
        public void GetExtJiraData(string release_id, string adsizeid, out string mailingmonth, out string mailing_num, out string mailing_year, out string short_name, out string area, out string adsize, out string magazineTagName, out string InHomeDate, out int pubId)
        {
            // The area join needs both the area id and the publication to match, so an area of
            // another publication yields an empty area. The ad size description comes from a
            // separate top 1 subquery.
            SqlCommand cmd = new SqlCommand(@"select rs.release_month, rs.IssueNum, rs.mailingYear, pb.shortname, ar.area, rs.CPWeek, pb.id as pub_id, mt.Name as TagName,
(select top 1 ad.adsizedesc from adsize ad where ad.adsize = @adsize) as adsizedesc
from releaseschedule rs
left join publications pb on pb.id = rs.publication_id
left join areas ar on ar.id = rs.area_id and ar.pub_id = rs.publication_id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
where rs.id = @release_id", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@release_id", release_id ?? "");
            cmd.Parameters.AddWithValue("@adsize", adsizeid ?? "");
            DataTable dt = FillTable(cmd);
            // Every out parameter is assigned before the early return, as C# requires, so an
            // unknown release yields empty strings and pubId 0.
            mailingmonth = mailing_num = mailing_year = short_name = area = adsize = magazineTagName = InHomeDate = "";
            pubId = 0;
            if (dt.Rows.Count == 0)
            {
                return;
            }
            DataRow r = dt.Rows[0];
            mailingmonth = r["release_month"].ToString();
            mailing_num = r["IssueNum"].ToString();
            mailing_year = r["mailingYear"].ToString();
            short_name = r["shortname"].ToString();
            area = r["area"].ToString();
            adsize = r["adsizedesc"].ToString();
            magazineTagName = r["TagName"].ToString();
            InHomeDate = r["CPWeek"].ToString();
            // TryParse sets pubId to 0 when pub_id is NULL because the publication join found
            // nothing.
            int.TryParse(r["pub_id"].ToString(), out pubId);
        }
        #endregion

        #region Users
        // the MDI versions a user can have
        public DataTable GetMDIList()
        {
            // Ordered by itemValue, the number that users.mdiversion holds, as the join in
            // GetUsersManagementData shows.
            return FillTable(new SqlCommand("select itemValue, itemDescription from mdiVersion order by itemValue", new SqlConnection(m_conn_str)));
        }

        // mdis: comma list of MDI versions (donot: the users of the other versions), filter: part of a name,
        // fronly: franchise users only, div_filter: one division (empty: all)
        public DataTable GetUsersManagementData(bool active_only, string mdis, string filter, bool donot, bool fronly, string div_filter)
        {
            // Conditions are appended to where 1 = 1 so that each one can start with and. Text
            // values become parameters, while mdis is spliced in after ToSafeIdList.
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
            string sql = @"select u.id as ID, u.user_division, u.fname + ' ' + u.lname as FullName, u.shortname as ShortName, u.phone1, u.cellphone, u.email, u.active,
m.itemDescription, u.lastLogDate, u.lastLogDateMobile
from users u left join mdiVersion m on m.itemValue = u.mdiversion where 1 = 1 ";
            if (active_only)
                sql += " and u.active = 'Y' ";
            // donot turns in into not in, so if mdis lists versions 1 and 3 with donot true, users
            // of every other version remain. Users with a NULL mdiversion drop out either way,
            // because NULL matches neither in nor not in.
            if (!string.IsNullOrWhiteSpace(mdis))
                sql += " and u.mdiversion " + (donot ? "not in(" : "in(") + ToSafeIdList(mdis) + ") ";
            if (!string.IsNullOrWhiteSpace(filter))
            {
                sql += " and (u.fname like('%' + @filter + '%') or u.lname like('%' + @filter + '%') or u.shortname like('%' + @filter + '%')) ";
                cmd.Parameters.AddWithValue("@filter", filter);
            }
            // Keeps only users whose user_division is neither NULL nor empty.
            if (fronly)
                sql += " and isnull(u.user_division, '') <> '' ";
            if (!string.IsNullOrWhiteSpace(div_filter))
            {
                sql += " and u.user_division = @div ";
                cmd.Parameters.AddWithValue("@div", div_filter);
            }
            cmd.CommandText = sql + " order by u.fname, u.lname";
            return FillTable(cmd);
        }

        // null when no user has that id
        public UsersDetailsDTO GetUserDetail(int id)
        {
            // UserDetailFromRow reads columns by name, so select * has to return every column it
            // uses.
            SqlCommand cmd = new SqlCommand("select * from users where id = @id", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@id", id);
            DataTable dt = FillTable(cmd);
            return dt.Rows.Count == 0 ? null : UserDetailFromRow(dt.Rows[0]);
        }
        #endregion

        #region Jira
        // saves the Jira "Publication" values (RetriveJiraSettingOfDESUsers reads them from Jira), as UpdateJiraSettingOfUser does the users
        public int UpdateJiraSettingOfPublication(List<JiraDrop> listOfJiras)
        {
            // The list is converted before the try block, so an exception during conversion still
            // reaches the caller. The resulting DataTable goes to the procedure as a table-valued
            // parameter, matched to its table type by column order.
            DataTable dtList = listOfJiras.ToDataTable<JiraDrop>();
            try
            {
                // Any failure from here on, including connection or procedure errors, is written
                // to the console and reported as 0; success returns 1.
                SqlCommand command = new SqlCommand("UpdateJiraSettingOfPublication", new SqlConnection(m_conn_str));
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ListPublicationDTO", dtList).SqlDbType = SqlDbType.Structured;
                ExecuteCommand(command);
                return 1;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }
        #endregion

        #region Envelope orders
        // after an order's contract changed: the solo request dates of its dockets follow the new mailings; the stored
        // procedure of the method's name, as the solo-drop methods run theirs (SplitSoloDropBySplittedDrops,
        // CreateOrEditSoloDropByListOfDrops, GetDocketDropsfromSoloReqDateTable on the SoloReqdates table)
        public void UpdateSoloreqdatesTableAftereEditContract(int order_num)
        {
            // The procedure gets only the order number and returns nothing to the caller.
            SqlCommand cmd = new SqlCommand("UpdateSoloreqdatesTableAftereEditContract", new SqlConnection(m_conn_str));
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@OrderNum", order_num);
            ExecuteCommand(cmd);
        }

        // active sales headers whose client name holds the text
        public List<ClientNameHeaderDTO> ClientSearchResult(string searchCriteria)
        {
            // A null search becomes "", and like '%%' matches every non-null name, so all active
            // headers are listed. Headers with no contact drop out because a NULL companyname
            // never matches LIKE.
            SqlCommand cmd = new SqlCommand(@"select sh.id as HeaderId, cd.companyname from salesheader sh
left join contactdetails cd on cd.id = sh.lead_id
where sh.active = 'Y' and cd.companyname like('%' + @search + '%') order by cd.companyname", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@search", searchCriteria ?? "");
            DataTable dt = FillTable(cmd);
            List<ClientNameHeaderDTO> list = new List<ClientNameHeaderDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ClientNameHeaderDTO item = new ClientNameHeaderDTO();
                item.HeaderId = Convert.ToInt32(dt.Rows[i]["HeaderId"]);
                item.ClientName = dt.Rows[i]["companyname"].ToString();
                list.Add(item);
            }
            return list;
        }
        #endregion

        #region SOM of a magazine release
        // the latest statement of mailing holding the release (detail type 'M', key = release id), null when none
        public SOMEDTO GetMagazineSOM(int release_id)
        {
            // When several statements hold the release, the one created last is taken; ties on
            // date_created give any one of them.
            SqlCommand cmd = new SqlCommand(@"select top 1 som.* from statement_of_mailing som
inner join statement_of_mailing_details somd on somd.somid = som.id
where somd.type = 'M' and somd.key_number = @release_id order by som.date_created desc", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@release_id", release_id);
            DataTable dt = FillTable(cmd);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow r = dt.Rows[0];
            // date maps a NULL cell to null and converts any other value. Only DateCreated falls
            // back to DateTime.MinValue; the other dates stay nullable.
            Func<string, DateTime?> date = c => r[c] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r[c]);
            SOMEDTO som = new SOMEDTO();
            som.id = r["ID"].ToString();
            som.SOM = r["SOM"].ToString();
            som.DateCreated = date("date_created") ?? DateTime.MinValue;
            som.DateTX = date("date_tx");
            som.DateInhome = date("date_inhome");
            som.DateDeposit = date("date_deposit");
            som.DateShipping = date("date_shipping");
            som.DateInvoice = date("date_invoice");
            som.ExDateInHome = date("ExpecInHome");
            // NULL quantities become 0, so an unset quantity and a zero look the same.
            som.QTYDelivered = r["psc_delivered"] == DBNull.Value ? 0 : Convert.ToInt32(r["psc_delivered"]);
            som.QTYOrdered = r["psc_ordered"] == DBNull.Value ? 0 : Convert.ToInt32(r["psc_ordered"]);
            som.Err = r["err"].ToString();
            som.Void = r["void"].ToString();
            som.CustRef = r["CustReference"].ToString();
            som.TrackingNumber = r["TrackingNumber"] == DBNull.Value ? null : r["TrackingNumber"].ToString();
            som.FileToPT = r["FileToPT"] == DBNull.Value ? null : r["FileToPT"].ToString();
            som.LogisticsNote = r["LogisticsNote"] == DBNull.Value ? null : r["LogisticsNote"].ToString();
            // NoDocket is false for NULL as well as for a stored false.
            som.NoDocket = r["NoDocket"] != DBNull.Value && Convert.ToBoolean(r["NoDocket"]);
            // Key and Type come from the argument and the query's filter, not from the row.
            som.Key = release_id;
            som.Type = "M";
            return som;
        }
        #endregion

        #region Tools: reassign
        // the active sales headers of a rep (stage P / S, "" both), in the columns of ReassignItem
        public DataTable GetReassignData(int rep_id, string stage)
        {
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
            cmd.CommandText = @"select sh.id as SID, u.fname + ' ' + u.lname as Rep, sh.assignedto as RepId, uc.fname + ' ' + uc.lname as Coord,
cd.companyname as Company, cl.statusName as StatusName, cd.contactname as Contact, cd.address as Addr, cd.postalcode as Post, cd.city as City,
cd.phone1 as Phone, cd.email as Email, sh.LeadSourceName as SHLeadSourceName, sh.LeadSourceDetailsName as SHLeadSourceDetailsName, sh.stage as AT
from salesheader sh
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join users uc on uc.id = sh.coordID
left join clientstatus cl on cl.statusId = cd.clientStatus
where sh.active = 'Y' and sh.assignedto = @rep_id";
            cmd.Parameters.AddWithValue("@rep_id", rep_id);
            // The stage filter must be appended before the order by added below, or the SQL would
            // be invalid.
            if (!string.IsNullOrEmpty(stage))
            {
                cmd.CommandText += " and sh.stage = @stage";
                cmd.Parameters.AddWithValue("@stage", stage);
            }
            cmd.CommandText += " order by cd.companyname";
            return FillTable(cmd);
        }

        // the rows saveReassignHistory wrote, newest first
        public DataTable GetReassignHistory()
        {
            // Returns the whole history table, with no filter and no paging.
            return FillTable(new SqlCommand("select ReassignDate, Company, RepBefore, RepAfter, CoordBefore, CoordAfter, ReassignedBy from reassignhistory order by ReassignDate desc", new SqlConnection(m_conn_str)));
        }
        #endregion


        #region Order dialogs (QuickBooks invoice, quotes, solo terms)
        // ids of a sales header's envelope orders of a mailing year
        public List<int> GetEnvOrderIdsByHeader(int header_id, int year)
        {
            // The year test on em drops orders whose mailing is absent, so the left join acts as
            // an inner join here.
            SqlCommand cmd = new SqlCommand(@"select eo.id from envelope_order eo
left join envelope_mailing em on em.id = eo.mailing_id
where eo.header_id = @header and em.mailingyear = @year order by eo.id", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@header", header_id);
            cmd.Parameters.AddWithValue("@year", year);
            DataTable dt = FillTable(cmd);
            List<int> list = new List<int>();
            for (int i = 0; i < dt.Rows.Count; i++)
                list.Add(Convert.ToInt32(dt.Rows[i]["id"]));
            return list;
        }

        // the header fields of a quote, as UpdateQuotes writes them back
        public QuoutesHeader GetQuoteHeader(int quote_id)
        {
            // Returns null for an unknown id. All fields but the two dates are strings: a NULL
            // text column becomes "" through DBNull.ToString, while NULL dates stay null.
            SqlCommand cmd = new SqlCommand("select * from quotes where id = @id", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@id", quote_id);
            DataTable dt = FillTable(cmd);
            if (dt.Rows.Count == 0)
                return null;
            DataRow r = dt.Rows[0];
            return new QuoutesHeader
            {
                HeaderID = r["header_id"].ToString(), Active = r["active"].ToString(), StageID = r["stage_id"].ToString(),
                Probability = r["probability"].ToString(), Notes = r["notes"].ToString(), QuoteName = r["quote_name"].ToString(),
                AdTerms = r["add_terms"].ToString(),
                PresentationDate = r.IsNull("presentation_date") ? (DateTime?)null : Convert.ToDateTime(r["presentation_date"]),
                ClosingDate = r.IsNull("closing_date") ? (DateTime?)null : Convert.ToDateTime(r["closing_date"])
            };
        }

        // the terms of an envelope order (all its mailings)
        public void UpdateEnvOrderTerms(int order_num, string terms)
        {
            // A null terms value is stored as an empty string.
            SqlCommand cmd = new SqlCommand("update envelope_order set terms = @terms where order_num = @order", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@terms", terms ?? "");
            cmd.Parameters.AddWithValue("@order", order_num);
            ExecuteCommand(cmd);
        }
        #endregion


        #region Print orders
        // the active dockets of an envelope mailing, to add to a print order
        public List<DocketProdView> GetPODockets(int mailing_id)
        {
            // Each docket is joined only to its latest status row, the highest
            // EnvelopeDocketStatus.ID for that docket, so ApprToPrint and Printing reflect the
            // most recent status. A docket without a status row still appears, with both fields
            // empty. An order passes when its status is NULL or ''. A docket with no matching
            // order also passes, through the NULL test.
            SqlCommand cmd = new SqlCommand(@"select distinct ed.DocketNumber, ed.Name, cd.companyname, ed.Inventory, ed.Location, ed.DocketOrderID,
(es.description + ' ' + isnull(es.size,'')) as Size, eds.ApprToPrint, eds.Printing
from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = ed.StockID
left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)
where ed.DocketMailingID = @mailing and (eo.status is null or eo.status = '') order by ed.DocketNumber", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@mailing", mailing_id);
            DataTable dt = FillTable(cmd);
            List<DocketProdView> list = new List<DocketProdView>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DocketProdView item = new DocketProdView();
                item.DocketNum = Convert.ToInt32(dt.Rows[i]["DocketNumber"]);
                item.DocketName = dt.Rows[i]["Name"].ToString();
                item.CompanyName = dt.Rows[i]["companyname"].ToString();
                // NULL inventory and a NULL order id both become 0.
                item.Inventory = dt.Rows[i].IsNull("Inventory") ? 0 : Convert.ToInt32(dt.Rows[i]["Inventory"]);
                item.Location = dt.Rows[i]["Location"].ToString();
                item.EnvelopeOrderID = dt.Rows[i].IsNull("DocketOrderID") ? 0 : Convert.ToInt32(dt.Rows[i]["DocketOrderID"]);
                item.Size = dt.Rows[i]["Size"].ToString();
                item.ApprToPrint = dt.Rows[i]["ApprToPrint"].ToString();
                item.Printed = dt.Rows[i]["Printing"].ToString();
                list.Add(item);
            }
            return list;
        }

        // the zones of a docket's order (its mailing) with their circulation
        public List<PODocketZone> GetPODocketZones(int docket)
        {
            // Circulation sums quantity and quantity_a per area and mailing, counting NULL as 0;
            // for example, 1200 and NULL give 1200. The area_id is not null test drops the
            // all-NULL row that the left join yields for a docket without areas.
            SqlCommand cmd = new SqlCommand(@"select eoa.area_id, eoa.mailing_id, em.code, ea.campaign, ea.panel, ea.zone,
sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as circ
from EnvelopeDocket ed
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eoa.mailing_id
where ed.DocketNumber = @docket and eoa.area_id is not null
group by eoa.area_id, eoa.mailing_id, em.code, ea.campaign, ea.panel, ea.zone order by em.code, ea.campaign", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@docket", docket);
            DataTable dt = FillTable(cmd);
            List<PODocketZone> list = new List<PODocketZone>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                PODocketZone item = new PODocketZone();
                item.Docket = docket;
                // Zone rows get Type "I", while GetPODocketSolos gives its rows "S".
                item.Type = "I";
                item.AreaId = Convert.ToInt32(dt.Rows[i]["area_id"]);
                item.MailingId = Convert.ToInt32(dt.Rows[i]["mailing_id"]);
                item.MailingCode = dt.Rows[i]["code"].ToString();
                item.Campaign = dt.Rows[i]["campaign"].ToString();
                item.Panel = dt.Rows[i]["panel"].ToString();
                item.ZoneName = dt.Rows[i]["zone"].ToString();
                item.ZoneCirculation = Convert.ToInt32(dt.Rows[i]["circ"]);
                list.Add(item);
            }
            return list;
        }

        // the solo and print-only quantities of a docket's order, a row each
        public List<PODocketSolo> GetPODocketSolos(int docket)
        {
            // solo and print_only are summed per mailing, with NULL counting as 0.
            SqlCommand cmd = new SqlCommand(@"select eo.mailing_id, em.code, sum(isnull(eo.solo, 0)) as solo, sum(isnull(eo.print_only, 0)) as po
from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID
left join envelope_mailing em on em.id = eo.mailing_id
where ed.DocketNumber = @docket and eo.mailing_id is not null group by eo.mailing_id, em.code", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@docket", docket);
            DataTable dt = FillTable(cmd);
            List<PODocketSolo> list = new List<PODocketSolo>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each mailing row yields up to two items, one for solo and one for print only,
                // and a zero sum yields none. For example, solo 500 with print_only 0 gives a
                // single Solo item of 500.
                foreach (string type in new[] { "solo", "po" })
                {
                    int qty = Convert.ToInt32(dt.Rows[i][type]);
                    if (qty == 0)
                        continue;
                    PODocketSolo item = new PODocketSolo();
                    item.Docket = docket;
                    item.Type = "S";
                    item.SoloType = type == "solo" ? "Solo" : "Print Only";
                    item.MailingId = Convert.ToInt32(dt.Rows[i]["mailing_id"]);
                    item.MailingCode = dt.Rows[i]["code"].ToString();
                    item.SoloQty = qty;
                    list.Add(item);
                }
            }
            return list;
        }
        #endregion

        // the columns of users that UpdateUsermanagementData writes
        private static UsersDetailsDTO UserDetailFromRow(DataRow r)
        {
            // Text columns read with ToString become "" when NULL, while those read with as string
            // become null. NULL ints become 0 or null depending on whether the property is
            // nullable.
            UsersDetailsDTO item = new UsersDetailsDTO();
            item.id = Convert.ToInt32(r["id"]);
            item.fname = r["fname"].ToString();
            item.lname = r["lname"].ToString();
            item.shortname = r["shortname"].ToString();
            item.phone1 = r["phone1"] as string;
            item.phone2 = r["phone2"] as string;
            item.email = r["email"] as string;
            item.cellphone = r["cellphone"] as string;
            item.cellprovider = r["cellprovider"] == DBNull.Value ? 0 : Convert.ToInt32(r["cellprovider"]);
            item.sendmsg = r["sendmsg"].ToString();
            item.usergroup_id = r["usergroup_id"] == DBNull.Value ? 0 : Convert.ToInt32(r["usergroup_id"]);
            item.username = r["username"].ToString();
            item.password = r["password"].ToString();
            item.active = r["active"].ToString();
            item.mdiversion = r["mdiversion"] == DBNull.Value ? 0 : Convert.ToInt32(r["mdiversion"]);
            item.supervisorId = r["supervisorId"] == DBNull.Value ? (int?)null : Convert.ToInt32(r["supervisorId"]);
            item.payrollStartDate = r["payrollStartDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["payrollStartDate"]);
            item.operid = r["operid"] == DBNull.Value ? (int?)null : Convert.ToInt32(r["operid"]);
            item.operid_str = r["operid_str"] as string;
            item.user_division = r["user_division"].ToString();
            item.lastLogDate = r["lastLogDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["lastLogDate"]);
            item.DatePswCreated = r["DatePswCreated"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["DatePswCreated"]);
            return item;
        }

        // the contacts that carry the tag (the leads list's tag filter)
        public List<int> GetContactIdsByTag(int tag_id)
        {
            // distinct keeps each contact once even if it carries the tag in more than one row.
            SqlCommand cmd = new SqlCommand("select distinct ContactID from contactdetails_tag where TagID = @tag", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@tag", tag_id);
            DataTable dt = FillTable(cmd);
            List<int> ids = new List<int>();
            for (int i = 0; i < dt.Rows.Count; i++)
                ids.Add(Convert.ToInt32(dt.Rows[i]["ContactID"]));
            return ids;
        }

        // the average rates that MakeRateTable / MakeRateTable1 put into their work tables
        public DataTable GetAverageRateData(bool by_mailing)
        {
            // by_mailing picks the table with a Mailing column. The other result has no such
            // column, so readers must know which form they asked for.
            string query = by_mailing ? "select Publ, AdSize, Rep, Rate, Mailing from AverageRateTableByMailing order by Rep, Publ, Mailing"
                : "select Publ, AdSize, Rep, Rate from AverageRateTable order by Rep, Publ";
            return FillTable(new SqlCommand(query, new SqlConnection(m_conn_str)));
        }

        // the zones (with their circulation) that the covers report lists for a campaign ("": all) of a year
        public List<EnvelopsArea> GetZonesForCoversList(string camp, string year)
        {
            // Passes both arguments unchanged to GetZonesForCovers and returns its list.
            return GetZonesForCovers(camp, year);
        }
    }
}
