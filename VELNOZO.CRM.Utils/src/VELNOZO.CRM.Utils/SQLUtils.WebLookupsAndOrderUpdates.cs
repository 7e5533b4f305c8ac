/*
 * Reads lookup data for the web order screens from the CRM SQL Server database, with checks on
 * order status, dockets and categories, tax-rate lookups, and updates to digital orders. The query
 * methods build a SQL string from m_conn_str-based connections, fill a DataTable through a
 * SqlDataAdapter, and map each row into DTOs, dictionaries or a single value. Most inputs are
 * spliced into the SQL text, and a few go through SqlCommand parameters. GetWebCoversZones calls
 * GetZoneIdByName once per grouped row and calls GetWebCoverZonesNonActive when inactive zones are
 * wanted. IsDocketGenerated falls back to GerZoneByID, and the two order-update methods loop over
 * their items and hand each one to a per-item updater.
 */
namespace VELNOZO.CRM.Utils
{
    using VELNOZO.CRM.Service.Contracts.DTO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using System;
    using System.Data.SqlClient;

    public partial class SQLUtils
    {
        //--------------------------------------------
        public List<MagAdSizes> GetmagAdSizes()
        {
            // Builds one MagAdSizes per adsize row, in adsize order, and then marks the default on
            // the first element.
            List<MagAdSizes> lst = new List<MagAdSizes>();
            var vSQL = "select * from adsize order by adsize";
            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again
            // afterwards, so the connection is never opened explicitly here.
            sqlDa.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var sz = new MagAdSizes();

                sz.ID = Convert.ToDouble(dtbl.Rows[i]["adsize"].ToString());
                sz.Name = dtbl.Rows[i]["adsizedesc"].ToString();

                lst.Add(sz);
            }

            // The default is stored only on the first list element; an empty adsize table makes
            // lst[0] throw an ArgumentOutOfRangeException.
            lst[0].DefID = 0;
            // DefName is the name of the row whose ID is 0; if no such row exists, FirstOrDefault
            // returns null and reading .Name throws.
            lst[0].DefName = lst.Where(p => p.ID == 0).FirstOrDefault().Name;

            return lst;
        }
        //--------------------------------------------
        public bool IsGoodStatus(string table, string field, int id)
        {
            // The table and column names are spliced in as raw text, so they must be valid
            // identifiers; only the first returned row is examined.
            var vSQL = "select " + field + " from " + table + " where id = " + id.ToString();
            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            // A missing row is treated the same as a bad status.
            if (dtbl.Rows.Count == 0)
            {
                return false;
            }
            // A DBNull status turns into "", so a null status counts as blank and returns false.
            var status = dtbl.Rows[0][field].ToString();

            // Trimmed and upper-cased, "P", "C" or blank give false and anything else gives true;
            // for example " c " becomes "C" (false), while "A" returns true.
            if (status.Trim().ToUpper() == "P" || status.Trim().ToUpper() == "C" || status.Trim() == string.Empty) return false;

            return true;
        }
        //--------------------------------------------
        public List<WebInsDropListData> GetInsSizes(string type = "A")
        {
            // Lists active envelope stock ordered by description; the default type is "A".
            List<WebInsDropListData> lst = new List<WebInsDropListData>();
            var vSQL = "select * from envelope_stock where active=1 ";
            // Config returns a comma-separated id list that is spliced into IN (...); a null or
            // empty list leaves the query unfiltered, so all active stock is returned.
            var stockIds = Config.getEnvelopeStockIdsByType(type);

            if (stockIds != null && stockIds != "")
                vSQL += " and id in(" + stockIds + ") ";

            vSQL += " order by description";
            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var sz = new WebInsDropListData();

                sz.ID = Convert.ToInt32(dtbl.Rows[i]["id"].ToString());
                // The display name joins description and size with a space, for example "Gloss"
                // and "9x12" give "Gloss 9x12".
                sz.Name = dtbl.Rows[i]["description"].ToString() + " " + dtbl.Rows[i]["size"].ToString();

                lst.Add(sz);
            }

            return lst;

        }
        //--------------------------------------------
        public List<WebInsDropListData> GetInsStocksBySize(int size_id, string type)
        {
            // Returns the envelope sizes whose comma-separated stocks column contains size_id;
            // each match yields the size row's id and its size text.
            List<WebInsDropListData> lst = new List<WebInsDropListData>();
            var vSQL = "select * from envelope_size";
            // The Config id list, when not empty, limits which envelope_size rows are scanned;
            // otherwise every row is checked.
            var sizeIds = Config.getEnvelopeSizeIdsByType(type);
            if (sizeIds != null && sizeIds != "")
                vSQL += " where id in (" + sizeIds + ")";

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var string_ids = dtbl.Rows[i]["stocks"].ToString();
                // The split does not trim, so "3,7,12" matches a size_id of 7, but "3, 7" yields "
                // 7" and does not match.
                var n_ids = string_ids.Split(',').ToList<string>();
                if (n_ids.Contains(size_id.ToString()))
                {
                    var sz = new WebInsDropListData();
                    sz.ID = Convert.ToInt32(dtbl.Rows[i]["id"].ToString());
                    sz.Name = dtbl.Rows[i]["size"].ToString();
                    lst.Add(sz);
                }
            }

            return lst;
        }
       
        //--------------------------------------------
        public List<string> GetWebExceptionCoverZones(int mailing_id, int cover_id, int order_num)
        {
            List<string> lst = new List<string>();
            // Collects the zones that other non-cancelled orders already hold for the same mailing
            // and cover; the order_num filter leaves the caller's own order out. Because the WHERE
            // clause tests ecoa.orderid, the first left join only keeps orders that have area
            // rows.
            var vSQL = "select ea.zone from envelope_cover_order eco\r\nleft join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\nleft join envelope_area ea on ea.id = ecoa.zoneid\r\nwhere eco.mailing_id = " + mailing_id.ToString() + " and eco.cover_id = " + cover_id.ToString() + " and ecoa.orderid = eco.id and eco.status <> 'C' and eco.order_num <> " + order_num.ToString();

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var zone = dtbl.Rows[i]["zone"].ToString();

                // Duplicates are dropped while first-seen order is kept; a zone missing from the
                // second join arrives as "" and can be added once.
                if (!lst.Contains(zone))
                    lst.Add(zone);
            }

            return lst;
        }
        //--------------------------------------------
        public List<EnvZoneData> GetWebCoversZones(int year, string exception_zones, List<string> exc_caps, bool active_only = true)
        {
            // Active rows are grouped by code, name, campaign, zone and tag, and their
            // circulations are summed, with nulls counted as 0.
            string flag_param_str = " sum(ISNULL(circulation, 0)) as Circ ";
            string whereStr = string.Empty;
            string strsql = "";
            string exc_zones_param_param = "";
            // exception_zones is pasted inside NOT IN (...), so it must already be SQL list text
            // such as "'A1','B2'"; a null string throws on Trim.
            if (exception_zones.Trim() == string.Empty)
            {
                exc_zones_param_param = "";
            }
            else
            {
                exc_zones_param_param = " and zone not in (@param) ";
                exc_zones_param_param = exc_zones_param_param.Replace("@param", exception_zones);
            }
            if (whereStr.Trim() == string.Empty)
            {
                // The @... tokens are text placeholders filled by string.Replace below, not SQL
                // parameters.
                strsql = "select @flag_param_str, zone,tag, campaign, code, name from envelope_area \r\n                where Year = " + year.ToString() + " and active = 'Y' @exc_zones_param_param  group by code, name, campaign, zone,tag order by zone";
            }
            else
            {
                var like_str = " and (zone like ('%@filter_str%') or tag like ('%@filter_str%')) ";
                like_str = like_str.Replace("@filter_str", whereStr);
                strsql = "select @flag_param_str, zone,tag,campaign, code, name from envelope_area \r\n                where Year = " + year.ToString() + " and active = 'Y' @like_str @exc_zones_param_param  group by code, name, campaign, zone,tag order by zone";
                strsql = strsql.Replace("@like_str", like_str);
            }

            // An empty exclusion replaces its placeholder with "", which leaves the query
            // unfiltered by zone.
            strsql = strsql.Replace("@exc_zones_param_param", exc_zones_param_param);
            strsql = strsql.Replace("@flag_param_str", flag_param_str);

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(strsql, conn);

            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            List<EnvZoneData> lst = new List<EnvZoneData>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var cover = new EnvZoneData();
                var campaign = dtbl.Rows[i]["campaign"].ToString();

                var is_allowed = true;
                // A campaign listed in exc_caps is still read, but the row is not added; the match
                // is exact and case-sensitive.
                if (exc_caps.Contains(campaign))
                { is_allowed = false; }

                cover.Zone = dtbl.Rows[i]["zone"].ToString();
                cover.ZoneName = dtbl.Rows[i]["name"].ToString();
                cover.ZoneCode = dtbl.Rows[i]["code"].ToString();
                cover.Campaign = dtbl.Rows[i]["campaign"].ToString();
                cover.Tag = dtbl.Rows[i]["tag"].ToString();
                // Circ comes from SUM over ISNULL values, so each group yields a number for
                // Convert.ToInt32.
                cover.Quantity = Convert.ToInt32(dtbl.Rows[i]["Circ"].ToString());

                //--get cover ID
                int z_id = this.GetZoneIdByName(cover.Zone, year, "Y");
                // The ID comes from a separate GetZoneIdByName query for each row, which costs one
                // extra round trip per zone; it is 0 when no active area with that zone exists for
                // the year.
                cover.ID = z_id;
                cover.Active = "Y";
                if (is_allowed)
                    lst.Add(cover);
            }

            // When inactive zones are requested, one entry is added per inactive envelope_area
            // row, ungrouped, with its own table ID, Active "N", and no name or code.
            if (!active_only)
            {
                DataTable dtbl_nonactive = GetWebCoverZonesNonActive(year, exception_zones);
                for (int i = 0; i < dtbl_nonactive.Rows.Count; i++)
                {
                    var zone = new EnvZoneData();
                    var campaign = dtbl_nonactive.Rows[i]["campaign"].ToString();

                    var is_allowed = true;
                    if (exc_caps.Contains(campaign))
                    { is_allowed = false; }

                    zone.Zone = dtbl_nonactive.Rows[i]["zone"].ToString();
                    zone.Tag = dtbl_nonactive.Rows[i]["tag"].ToString();
                    zone.Quantity = Convert.ToInt32(dtbl_nonactive.Rows[i]["Circ"].ToString());
                    zone.ID = Convert.ToInt32(dtbl_nonactive.Rows[i]["ID"].ToString());
                    zone.Active = "N";
                    if (is_allowed)
                        lst.Add(zone);
                }
            }

            // The final sort interleaves active and inactive entries by Zone; OrderBy is stable,
            // so an active entry stays ahead of an inactive one with the same zone.
            lst = lst.OrderBy(p => p.Zone).ToList();
            return lst;
        }
        //-------------------------------
        private DataTable GetWebCoverZonesNonActive(int year, string exception_zones)
        {
            // Unlike the active query, there is no SUM or GROUP BY here, so each inactive row
            // comes back individually with its ID.
            string flag_param_str = " ISNULL(circulation, 0) as Circ ";
            string whereStr = string.Empty;
            string strsql = "";

            string exc_zones_param_param = "";
            if (exception_zones.Trim() == string.Empty)
            {
                exc_zones_param_param = "";
            }
            else
            {
                exc_zones_param_param = " and zone not in (@param) ";
                exc_zones_param_param = exc_zones_param_param.Replace("@param", exception_zones);
            }

            if (whereStr.Trim() == string.Empty)
            {
                // In SQL, active <> 'Y' is not true when active is NULL, so areas with a null
                // active flag are in neither this result nor the active one.
                strsql = "select @flag_param_str, zone,tag, campaign, ID from envelope_area \r\n                where Year = " + year.ToString() + " and active <> 'Y' @exc_zones_param_param  order by zone";
            }
            else
            {
                var like_str = " and (zone like ('%@filter_str%') or tag like ('%@filter_str%')) ";
                like_str = like_str.Replace("@filter_str", whereStr);
                strsql = "select @flag_param_str, zone,tag,campaign, ID from envelope_area \r\n                where Year = " + year.ToString() + " and active <> 'Y' @like_str @exc_zones_param_param order by zone";
                strsql = strsql.Replace("@like_str", like_str);
            }
            strsql = strsql.Replace("@exc_zones_param_param", exc_zones_param_param);
            strsql = strsql.Replace("@flag_param_str", flag_param_str);

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(strsql, conn);

            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            // The raw DataTable is returned; the caller reads its Circ, zone, tag, campaign and ID
            // columns.
            return dtbl;
        }
        //--------------------------------------------
        public List<EnvReleaseSchedule> GetWebCurrentEnvScheduleByYear(int year)
        {
            // Lists the year's release schedule ordered by mailing code and campaign; the left
            // joins turn a missing mailing or stage into an empty code or display.
            var vSQL = "select ers.id as IDPK, ers.stage_ID, ers.year, ers.mailing_id, em.code, ers.campaign, erst.display, ers.circulation, ers.schedule_circ, ers.e_signoff_date, ers.i_signoff_date, ers.inserting_date, ers.mailing_date, ers.active from envelope_release_schedule ers \r\nleft join envelope_mailing em on em.id = ers.mailing_id\r\nleft join envelope_release_stage erst on erst.ID = ers.stage_ID\r\nwhere year = " + year.ToString() + " order by em.code, ers.campaign";
            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);


            List<EnvReleaseSchedule> lst = new List<EnvReleaseSchedule>();

            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var item = new EnvReleaseSchedule();
                item.MailingID = Convert.ToInt32(dtbl.Rows[i]["mailing_id"].ToString());
                item.Year = Convert.ToInt32(dtbl.Rows[i]["year"].ToString());
                item.ID = Convert.ToInt32(dtbl.Rows[i]["IDPK"].ToString());
                item.MailingName = dtbl.Rows[i]["code"].ToString();
                item.Camp = dtbl.Rows[i]["campaign"].ToString();

                // A DBNull date becomes "" and maps to null; any other value is parsed by
                // Convert.ToDateTime under the current culture.
                var s_e_signoff = dtbl.Rows[i]["e_signoff_date"].ToString();
                if (s_e_signoff == string.Empty)
                    item.E_SignOff = null;
                else
                    item.E_SignOff = Convert.ToDateTime(s_e_signoff);

                var s_i_signoff = dtbl.Rows[i]["i_signoff_date"].ToString();
                if (s_i_signoff == string.Empty)
                    item.I_SignOff = null;
                else
                    item.I_SignOff = Convert.ToDateTime(s_i_signoff);

                var sInsetingDate = dtbl.Rows[i]["inserting_date"].ToString();
                if (sInsetingDate == string.Empty)
                    item.InsetingDate = null;
                else
                    item.InsetingDate = Convert.ToDateTime(sInsetingDate);

                var sMailinggDate = dtbl.Rows[i]["mailing_date"].ToString();
                if (sMailinggDate == string.Empty)
                    item.MailinggDate = null;
                else
                    item.MailinggDate = Convert.ToDateTime(sMailinggDate);

                // stage_ID, mailing_id, year and IDPK have no empty guard, so a null in any of
                // them makes Convert.ToInt32 throw.
                item.StageID = Convert.ToInt32(dtbl.Rows[i]["stage_ID"].ToString());
                item.StageName = dtbl.Rows[i]["display"].ToString();
                item.Active = dtbl.Rows[i]["active"].ToString();

                var sCirc = dtbl.Rows[i]["circulation"].ToString();
                if (sCirc == string.Empty)
                    item.Circ = 0;
                else
                    item.Circ = Convert.ToInt32(sCirc);

                // An empty schedule_circ falls back to Circ, which is itself 0 when circulation is
                // empty; for example, circulation 5000 with a null schedule_circ gives
                // ScheduleCirc 5000.
                var sScheduleCirc = dtbl.Rows[i]["schedule_circ"].ToString();
                if (sScheduleCirc == string.Empty)
                    item.ScheduleCirc = item.Circ;
                else
                    item.ScheduleCirc = Convert.ToInt32(sScheduleCirc);

                lst.Add(item);
            }

            return lst;

        }
        //--------------------------------------------
        public List<Dictionary<string, object>> GetWebMagMailings(int publication_id, int? year)
        {
            var vSQL = "";

            if (year != null)
            {
                // With a year given, this returns the distinct active release months of that
                // mailing year for the publication.
                vSQL = "select distinct publication_id, release_month_num, mailingYear\r\n                    from releaseschedule rs where rs.publication_id = " + publication_id.ToString() + " and rs.active = 'Y' and rs.mailingYear = " + year.ToString();
            }
            else
            {
                vSQL = "select distinct publication_id, release_month_num, mailingYear\r\n                    from releaseschedule rs where rs.publication_id = " + publication_id.ToString() + " and rs.active = 'Y'";
                // Without a year, it keeps months from the server's current month onward in the
                // current year, plus every month of later years; if the server is in month 3,
                // month 2 of that year is dropped and month 3 is kept.
                vSQL += " and ( (rs.mailingyear = YEAR(GETDATE()) and rs.release_month_num >= MONTH(GETDATE())) OR rs.mailingyear > YEAR(GETDATE()) ) ";

            }

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            List<Dictionary<string, object>>
            tableRows = new List<Dictionary<string, object>>();

            Dictionary<string, object> row;
            // Each row becomes a dictionary keyed by column name, so callers read publication_id,
            // release_month_num and mailingYear by those keys.
            foreach (DataRow dr in dtbl.Rows)
            {
                row = new Dictionary<string, object>();
                foreach (DataColumn col in dtbl.Columns)
                {
                    // Every value is stored as its string form, so a DBNull becomes "".
                    row.Add(col.ColumnName, dr[col].ToString());
                }
                tableRows.Add(row);
            }

            return tableRows;
        }
        //--------------------------------------------
        public List<EnvelopsMailing> GetWebEnvelopsMailingsByYear(int? year)
        {
            var vSQL = "";

            if (year != null)
            {
                // Filters on the mailing year directly.
                vSQL = "select * from envelope_mailing where mailingyear = " + year.ToString();
            }
            else
            {
                // DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0) is midnight on the first day of
                // the server's current month, so mailings dated this month or later are returned.
                vSQL = "select * from envelope_mailing where date >= DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0)";
            }

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            var lst = new List<EnvelopsMailing>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var row = new EnvelopsMailing();

                var id = dtbl.Rows[i]["id"].ToString();
                var code = dtbl.Rows[i]["code"].ToString();
                var date = dtbl.Rows[i]["Date"].ToString();

                row.Id = Convert.ToInt32(id);
                row.IsChecked = false;
                row.Code = code;

                // An empty or unparsable date leaves Date null instead of throwing.
                try
                {
                    row.Date = Convert.ToDateTime(date);
                }
                catch { row.Date = null; }

                // mailingyear has no such guard; a null value makes Convert.ToInt32 throw.
                row.MailingYear = Convert.ToInt32(dtbl.Rows[i]["mailingyear"].ToString());

                lst.Add(row);
            }
            return lst;

        }
        //--------------------------------------------
        public WEBClientDropBoxesData GetWebCoverProducts()
        {
            // Returns null when envelope_cover has no rows, so callers must check for null before
            // reading List.
            DataTable dtbl = new DataTable();
            WEBClientDropBoxesData data = null;

            var vSQL = "Select * from envelope_cover order by name";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            if (dtbl.Rows.Count == 0) return data;

            data = new WEBClientDropBoxesData();

            var lst = new List<WEBContactDetaildDropBoxesListData>();
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                var d = new WEBContactDetaildDropBoxesListData();

                d.ID = Convert.ToInt32(dtbl.Rows[i]["id"].ToString()); ;
                d.Name = dtbl.Rows[i]["name"].ToString(); ;

                lst.Add(d);
            }
            // DefaultData is left null; List holds the id and name of every cover, ordered by
            // name.
            data.DefaultData = null;
            data.List = lst;
            return data;
        }
        //------------------------------------
        public List<EnvZoneData> GetWebEnvZones(int year, string campaign = "", bool active_only = true, int mailing_id = 0)
        {

            // Returns the envelope areas of a year that have an active release-schedule row with
            // the same campaign and panel, ordered by zone.
            DataTable dtbl = new DataTable();
            var lst = new List<EnvZoneData>();
            var campparamstr = "";
            // A blank campaign adds no campaign filter; a non-blank one is bound as a real SQL
            // parameter below.
            if (campaign.Trim() != string.Empty)
            {
                campparamstr = " and ea.campaign = @campaign ";
            }

            var activeparamstr = "";
            if (active_only)
            {
                activeparamstr = " and ea.active = 'Y' ";
            }

            // The join repeats an area for every matching schedule row, and DISTINCT collapses
            // those copies back to one row.
            var vSQL = "select distinct ea.* from envelope_area ea join envelope_release_schedule ers on ers.active='Y' and ers.campaign=ea.campaign and ers.panel=ea.panel and ers.year = " + year.ToString() + " where ea.year = " + year.ToString();

            // A mailing_id of 0 or less means any mailing.
            if (mailing_id > 0)
            {
                vSQL = vSQL + " and ers.mailing_id = " + mailing_id.ToString();
            }

            // The placeholders are appended after the optional mailing filter and then replaced;
            // unused ones become "".
            vSQL += " @campparamstr @activeparamstr order by ea.zone";

            vSQL = vSQL.Replace("@campparamstr", campparamstr);
            vSQL = vSQL.Replace("@activeparamstr", activeparamstr);

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            // The parameter is added only when its placeholder text was inserted, which keeps the
            // SQL text and the parameter list in step.
            if (campparamstr != "")
                sqlComm.Parameters.AddWithValue("@campaign", campaign);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            if (dtbl.Rows.Count == 0) return lst;

            for (int t = 0; t < dtbl.Rows.Count; t++)
            {
                var zn = new EnvZoneData();
                zn.Active = dtbl.Rows[t]["Active"].ToString();
                zn.Campaign = dtbl.Rows[t]["Campaign"].ToString();
                zn.ID = Convert.ToInt32(dtbl.Rows[t]["id"].ToString());
                // circulation has no empty guard, so a null value makes Convert.ToInt32 throw.
                zn.Quantity = Convert.ToInt32(dtbl.Rows[t]["circulation"].ToString());
                zn.Tag = dtbl.Rows[t]["tag"].ToString();
                zn.Zone = dtbl.Rows[t]["Zone"].ToString();
                zn.ZoneName = dtbl.Rows[t]["Name"].ToString();

                lst.Add(zn);

            }
            return lst;
        }
        //--------------------------------------------
        public int GetZoneIdByName(string name, int year, string active)
        {
            // year is spliced as a number, while name and active are bound as parameters; a null
            // in either is sent as "", so it matches only empty values.
            var vSql = "select id from envelope_area where Year = " + year.ToString() + " and zone = @name and active = @active";
            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSql, conn);
            sqlComm.Parameters.AddWithValue("@name", name ?? string.Empty);
            sqlComm.Parameters.AddWithValue("@active", active ?? string.Empty);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            int result = 0;
            // 0 is the not-found result; callers such as GetWebCoversZones store it as the ID.
            if (dtbl.Rows.Count == 0)
            {
                return result;
            }
            else
            {
                // When several areas share the zone, the first row the server returns wins.
                result = Convert.ToInt32(dtbl.Rows[0]["ID"].ToString());
            }

            return result;
        }
        //--------------------------------------------
        public bool IsHedareCateg(int id)
        {
            // Counts the salesheader row with this id whose category_id points at an active
            // category; a non-zero count means true.
            var vSQL = "select COUNT(*) as result from salesheader sh where id = @headerparam\r\nand exists\r\n(\r\n   select id from categories where sh.category_id = id and active = 'Y'\r\n)";
            // The id is substituted into the text with Replace rather than bound as a parameter.
            vSQL = vSQL.Replace("@headerparam", id.ToString());
            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            if (dtbl.Rows.Count == 0) return false;
            if (dtbl.Rows[0]["result"].ToString() == "0") return false;
            return true;
        }
        //--------------------------------------------
        public bool IsDocketGenerated(int year, int mailing_id, int zone_id, out string zone)
        {
            // Counts the year's docket rows for the mailing whose Zone text equals the zone of
            // area zone_id in that year; because the WHERE clause tests ea columns, the left join
            // acts as an inner join.
            var vSQL = "select COUNT(*) as result from envelope_cover_docket ecd\r\nleft join envelope_area ea on ea.zone = ecd.Zone where ecd.Year = " + year.ToString() + " and ecd.MailingID = " + mailing_id.ToString() + " and ea.id = " + zone_id.ToString() + "  and ea.Year = " + year.ToString();

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            // zone stays "" when a docket exists; otherwise it is filled with the area's zone text
            // so the caller can name it.
            zone = "";
            // COUNT(*) without GROUP BY returns exactly one row, so Rows[0] is present.
            if (dtbl.Rows[0]["result"].ToString() == "0")
            {
                zone = GerZoneByID(zone_id);
                return false;
            }

            return true;
        }
        //---
        private string GerZoneByID(int id)
        {
            // Looks the area up by id alone, with no year filter; an unknown id leaves the table
            // empty, and Rows[0] throws.
            var vSQL = "select zone from envelope_area where id  = " + id.ToString();

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);

            // DataRow lookup by column name falls back to a case-insensitive match, so "Zone"
            // finds the zone column.
            return dtbl.Rows[0]["Zone"].ToString();
        }
        //--------------------------------------------
        public string GetNameByRep(int id)
        {

            // In SQL Server, + with a NULL fname or lname normally yields NULL, which ToString
            // turns into "".
            var vSQL = "select (fname + ' '  + lname) as result from users where id = " + id.ToString();

            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            // An unknown user id also gives "".
            if (dtbl.Rows.Count == 0)
            {
                return "";
            }
            return dtbl.Rows[0]["result"].ToString();
        }
        //--------------------------------------------
        public decimal GetTaxByOrder(int order_id, string table, string field)
        {
            // The table and field arguments name a detail table and its column holding the
            // salesheader id; the chain then runs from the header's lead_id contact to its
            // province and on to the TaxProvinces rate.
            var vSQL = "select tp.ShortName, tp.Tax from @tableparam sd \r\nleft join salesheader sh on sh.id = sd.@fieldparam\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join TaxProvinces tp on tp.ShortName = cd.province\r\nwhere sd.id = @idparam";

            vSQL = vSQL.Replace("@tableparam", table).Replace("@fieldparam", field).Replace("@idparam", order_id.ToString());


            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            // No detail row with this id gives 13.
            if (dtbl.Rows.Count == 0)
            {
                return 13;
            }
            // If the detail row exists but no tax province matches, Tax is DBNull, it becomes "",
            // and Convert.ToDecimal throws.
            return Convert.ToDecimal(dtbl.Rows[0]["Tax"].ToString());
        }
        //--------------------------------------------
        public decimal GetTaxByClient(int client_id)
        {
            // The WHERE on cd.id turns the left join into an inner match; an unknown client, or a
            // province with no TaxProvinces row, returns no rows and gives 13.
            var vSQL = "select tp.Tax from TaxProvinces tp\r\n                              left join contactdetails cd on cd.province = tp.shortname where cd.id = " + client_id.ToString();


            DataTable dtbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand(vSQL, conn);
            var sqlDa = new SqlDataAdapter(sqlComm);
            sqlDa.Fill(dtbl);
            if (dtbl.Rows.Count == 0)
            {
                return 13;
            }
            return Convert.ToDecimal(dtbl.Rows[0]["Tax"].ToString());
        }
        //--------------------------------------------
        public ArrayList UpdateMagazineOrder(List<MagSalesData> item)
        {
            // The IDs come back in input order; each ID is added before its item is passed to
            // UpdateWebMagItem, and an empty list gives an empty ArrayList.
            ArrayList result = new ArrayList();
            for (int i = 0; i < item.Count; i++)
            {

                result.Add(item[i].ID);

                UpdateWebMagItem(item[i]);
            }

            return result;
        }
        //---
        public ArrayList UpdateDigitalOrder(List<DetailDigitalOrder> items)
        {
            // Each item is updated on its own connection with no shared transaction, so if one
            // update throws, the earlier items stay updated and the exception propagates.
            ArrayList result = new ArrayList();
            for (int i = 0; i < items.Count; i++)
            {

                result.Add(items[i].ID);

                UpdateWebDigItem(items[i]);
            }

            return result;
        }
        //---
        private void UpdateWebDigItem(DetailDigitalOrder item)
        {

            // Works out subtotal and total from the item's values and rewrites the digital_order
            // row whose id is item.ID.
            decimal rate = 0, tax = 0, total = 0, subtotal = 0, fee = 0;


            fee = item.Fee;
            rate = item.Rate;
            tax = item.Tax;
            // The rounded discount is used only in the calculation; the UPDATE below writes the
            // unrounded item.Discount.
            var discount = Math.Round(item.Discount, 2);
            var PaymentType = item.PaymentType;
            var PaymentMethod = item.PaymentMethod;

            // The subtotal starts from the rate taken once, then adds the fee and applies the
            // discount percentage; for example, rate 100, fee 20, discount 10 and tax 13 give
            // subtotal 108, tax 14.04 and total 122.04.
            subtotal = rate * 1;
            subtotal = subtotal + fee;
            var disc = (discount * subtotal) / 100;
            subtotal = subtotal - disc;
            subtotal = Math.Round(subtotal, 2);
            var total_tax = (subtotal * tax) / 100;

            total = subtotal + total_tax;
            total = Math.Round(total, 2);

            var editID = item.ID;

            // An empty order number is rewritten to the marker "NULL" on the caller's item; the
            // parameter below turns that marker, or a null value, into a database NULL.
            if (item.OredrNum == string.Empty)
            {
                item.OredrNum = "NULL";
            }

            // The modification time is formatted under the current culture and embedded in quotes,
            // so SQL Server must be able to parse that format.
            var dt_modified = DateTime.Now.ToString();

            var str_updatesql = "Update digital_order set ";
            // Status is set only when it is non-empty; otherwise the stored status is kept.
            if (item.Status != null && item.Status != "")
                str_updatesql += "status=@status,";

            // The numbers and the modifier id are written as literal text, while the contract
            // number and the two payment fields go through parameters; the paymentdetail column
            // receives item.PaymentType, and application is fixed to 'WEBSO'.
            str_updatesql += "Contract_number = @contract_number, discount = " + item.Discount.ToString() + ", product_id = " + item.Product + ", price = " + item.Rate.ToString() + ", tax = " + item.Tax.ToString() + ", subtotal = " + subtotal.ToString() + ", total = " + total.ToString() + ", paymentmethod = @paymentmethod, paymentdetail = @paymentdetail, Fee = " + fee.ToString() + ", date_modified = '" + dt_modified + "', modby_id = " + item.ModBy.ToString() + ", application = 'WEBSO' where id = " + editID.ToString();

            SqlConnection sqlconn = new SqlConnection(m_conn_str);
            SqlCommand sqlComm = new SqlCommand();

            sqlComm.Connection = sqlconn;
            // @status is added under the same condition that put it in the SET clause, so the text
            // and the parameters match.
            if (item.Status != null && item.Status != "")
                sqlComm.Parameters.AddWithValue("@status", item.Status);
            // The null-coalescing operator binds tighter than ?:, so the marker "NULL" gives
            // DBNull, and any other value is used unless it is null.
            sqlComm.Parameters.AddWithValue("@contract_number", item.OredrNum == "NULL" ? DBNull.Value : (object)item.OredrNum ?? DBNull.Value);
            sqlComm.Parameters.AddWithValue("@paymentmethod", (object)PaymentMethod ?? DBNull.Value);
            sqlComm.Parameters.AddWithValue("@paymentdetail", (object)PaymentType ?? DBNull.Value);

            // Unlike adapter Fill, ExecuteNonQuery needs a connection that is already open, so it
            // is opened here.
            sqlconn.Open();
            sqlComm.CommandText = str_updatesql;
            sqlComm.ExecuteNonQuery();
            sqlconn.Close();
        }
    }
}
