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
        private DataTable FillTable(SqlCommand cmd)
        {
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }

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
        private string CoordsDataCondition(SqlCommand cmd, int coord_id, string stage_key, string filter, int c_status, int dig_coord_id)
        {
            string cond = " where sh.active = 'Y' ";
            if (coord_id > 0)
            {
                cond += " and sh.coordID = @coord_id ";
                cmd.Parameters.AddWithValue("@coord_id", coord_id);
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
            if (c_status > 0)
            {
                cond += " and cd.clientstatus = @c_status ";
                cmd.Parameters.AddWithValue("@c_status", c_status);
            }
            if (!string.IsNullOrEmpty(filter))
            {
                cond += " and (cd.companyname like('%' + @filter + '%') or cd.contactname like('%' + @filter + '%')) ";
                cmd.Parameters.AddWithValue("@filter", filter);
            }
            return cond;
        }

        private const string CoordsDataFrom = @" from salesheader sh
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join users uc on uc.id = sh.coordID
left join users ud on ud.id = sh.DigCoordID
left join clientstatus cl on cl.statusId = cd.clientStatus ";

        // the sales headers of a coordinator (page pageNum, 1 first, of pageSize rows) with the client's last mailing
        public DataTable GetCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id, int pageNum, int pageSize)
        {
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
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
            cmd.Parameters.AddWithValue("@skip", Math.Max(pageNum - 1, 0) * pageSize);
            cmd.Parameters.AddWithValue("@take", pageSize);
            return FillTable(cmd);
        }

        public int GetTotalResultCountOfCoordsData(int coord_id, string stage_key, string filter, int c_status, int dig_coord_id)
        {
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
            cmd.CommandText = "select count(*) as cnt" + CoordsDataFrom + CoordsDataCondition(cmd, coord_id, stage_key, filter, c_status, dig_coord_id);
            return Convert.ToInt32(FillTable(cmd).Rows[0]["cnt"]);
        }

        // sh_ids: comma list of sales header ids
        public void UpdateCoordsInSH(string sh_ids, int coord_id)
        {
            SqlCommand cmd = new SqlCommand("update salesheader set coordID = @coord_id where id in(" + ToIdList(sh_ids) + ")", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@coord_id", coord_id);
            ExecuteCommand(cmd);
        }

        public void UpdateDigCoordsInSH(string sh_ids, int coord_id, string name)
        {
            SqlCommand cmd = new SqlCommand("update salesheader set DigCoordID = @coord_id where id in(" + ToIdList(sh_ids) + ")", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@coord_id", coord_id);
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
            int.TryParse(r["pub_id"].ToString(), out pubId);
        }
        #endregion

        #region Users
        // the MDI versions a user can have
        public DataTable GetMDIList()
        {
            return FillTable(new SqlCommand("select itemValue, itemDescription from mdiVersion order by itemValue", new SqlConnection(m_conn_str)));
        }

        // mdis: comma list of MDI versions (donot: the users of the other versions), filter: part of a name,
        // fronly: franchise users only, div_filter: one division (empty: all)
        public DataTable GetUsersManagementData(bool active_only, string mdis, string filter, bool donot, bool fronly, string div_filter)
        {
            SqlCommand cmd = new SqlCommand("", new SqlConnection(m_conn_str));
            string sql = @"select u.id as ID, u.user_division, u.fname + ' ' + u.lname as FullName, u.shortname as ShortName, u.phone1, u.cellphone, u.email, u.active,
m.itemDescription, u.lastLogDate, u.lastLogDateMobile
from users u left join mdiVersion m on m.itemValue = u.mdiversion where 1 = 1 ";
            if (active_only)
                sql += " and u.active = 'Y' ";
            if (!string.IsNullOrWhiteSpace(mdis))
                sql += " and u.mdiversion " + (donot ? "not in(" : "in(") + ToSafeIdList(mdis) + ") ";
            if (!string.IsNullOrWhiteSpace(filter))
            {
                sql += " and (u.fname like('%' + @filter + '%') or u.lname like('%' + @filter + '%') or u.shortname like('%' + @filter + '%')) ";
                cmd.Parameters.AddWithValue("@filter", filter);
            }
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
            SqlCommand cmd = new SqlCommand("select id from users where id = @id", new SqlConnection(m_conn_str));
            cmd.Parameters.AddWithValue("@id", id);
            return FillTable(cmd).Rows.Count == 0 ? null : new UsersDetailsDTO();
        }
        #endregion

        #region Jira
        // saves the Jira "Publication" values (RetriveJiraSettingOfDESUsers reads them from Jira), as UpdateJiraSettingOfUser does the users
        public int UpdateJiraSettingOfPublication(List<JiraDrop> listOfJiras)
        {
            DataTable dtList = listOfJiras.ToDataTable<JiraDrop>();
            try
            {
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
        // after an order's contract changed: the solo request dates of its dockets follow the new mailings
        public void UpdateSoloreqdatesTableAftereEditContract(int order_num)
        {
            SqlCommand cmd = new SqlCommand("UpdateSoloreqdatesTableAftereEditContract", new SqlConnection(m_conn_str));
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@OrderNum", order_num);
            ExecuteCommand(cmd);
        }

        // active sales headers whose client name holds the text
        public List<ClientNameHeaderDTO> ClientSearchResult(string searchCriteria)
        {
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

        // the average rates that MakeRateTable / MakeRateTable1 put into their work tables
        public DataTable GetAverageRateData(bool by_mailing)
        {
            string query = by_mailing ? "select Publ, AdSize, Rep, Rate, Mailing from AverageRateTableByMailing order by Rep, Publ, Mailing"
                : "select Publ, AdSize, Rep, Rate from AverageRateTable order by Rep, Publ";
            return FillTable(new SqlCommand(query, new SqlConnection(m_conn_str)));
        }

        // the zones (with their circulation) that the covers report lists for a campaign ("": all) of a year
        public List<EnvelopsArea> GetZonesForCoversList(string camp, string year)
        {
            return GetZonesForCovers(camp, year);
        }
    }
}
