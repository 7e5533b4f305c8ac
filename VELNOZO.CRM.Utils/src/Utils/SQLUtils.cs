/*
 * Reads envelope, cover and statement-of-mailing data from SQL Server into DataTables and typed
 * lists. One path fills report columns of a caller-supplied cover table: it loads zone-to-campaign
 * mappings, schedule active flags and approval records, then for each row chains zone to campaign
 * to active flag, and mailing plus zone to docket to approval, and takes the company from the
 * first matching order. Another path runs one exception query per mailing, cover and zone-list
 * entry and flattens the rows into detail objects. GetSOMList and GetSOMListN search statements of
 * mailing by optional text, type and date filters, splicing filter fragments into the query text
 * and binding the values as parameters. Every query opens its own connection from m_conn_str.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Schema;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Writes SH_Active, Company, Dockets and Approval in place on dt, so dt must already hold
        /// those columns plus MailingID, CoverID and Zone. Each row is resolved on its own against
        /// three lists loaded once up front, and orders_list and dockets_list come from the caller.
        /// A row whose mailing and zone have no docket is left untouched. This includes SH_Active,
        /// because every write sits inside the branch where a docket was found.
        /// </summary>
        private void UpdateCoversRepTableNew(List<CoversREPDTO> orders_list, List<CoverDockets> dockets_list , int year , DataTable dt)
        {
            // Loads every approval record with no year filter. Only the zones and schedule lookups
            // below are limited to the given year.
            List<ApprDockets> appr_list = GetAllAppr();
            List<GlobalZones> zones_list = GetZones(year);
            List<ScheduleData> active_list = GetActive(year);

            for(int i = 0;i < dt.Rows.Count;i++)
            {
                // MailingID and CoverID go through ToString before conversion, so a DBNull becomes
                // an empty string and Convert.ToInt32 throws on it.
                int mailing_id = Convert.ToInt32(dt.Rows[i]["MailingID"].ToString());
                int cover_id = Convert.ToInt32(dt.Rows[i]["CoverID"].ToString());
                string zone = dt.Rows[i]["Zone"].ToString();
                
                // Both sides are trimmed here, so a stored "A " still matches a row zone "A". If
                // no active zone matches, camp stays empty, and the schedule lookup below then
                // matches only entries whose campaign trims to empty.
                GlobalZones zone_item = zones_list.Where(p => p.Zone.Trim() == zone.Trim()).FirstOrDefault();
                string camp = "";
                if(zone_item != null)
                {
                    camp = zone_item.Camp.Trim();
                }

                string act_str = "";
                // Campaign and mailing together pick the schedule entry. Campaign is trimmed on
                // both sides because GetActive stores it untrimmed.
                ScheduleData act_item = active_list.Where(p => p.Camp.Trim() == camp.Trim() && p.MailingID == mailing_id).FirstOrDefault();
                // A missing schedule entry counts as active. For example, mailing 12 with no row
                // for its campaign yields "Y".
                if(act_item == null)
                {
                    act_str = "Y";
                }
                else
                {
                    act_str = act_item.Active.Trim();
                }

                string appr_str = "";
                string docket_str = "Unknown";
                // Unlike the zone lookup above, this compares Zone exactly, with no trimming, so
                // stray spaces on either side make the docket lookup miss.
                CoverDockets dock_item = dockets_list.Where(p => p.MailingID == mailing_id && p.Zone == zone).FirstOrDefault();

                if(dock_item == null)
                {
                    docket_str = "Unknown";
                }
                else
                {
                    // The docket number goes into the Dockets column as text and is also the key
                    // for the approval lookup that follows.
                    docket_str = dock_item.Docket.Value.ToString();
                    // Approval is keyed by docket number and cover id together, so the same docket
                    // can carry different approvals for different covers.
                    ApprDockets appr_item = appr_list.Where(p => p.DockNum == dock_item.Docket.Value && p.CoverID == cover_id).FirstOrDefault();

                    // A docket with no approval record for this cover reports "N".
                    if(appr_item == null)
                    {
                        appr_str = "N";
                    }
                    else
                    {
                        appr_str = appr_item.Approval.Trim();
                    }

                    dt.Rows[i]["SH_Active"] = act_str.Trim();

                    // Contains is only a substring prefilter on the comma-separated zone list.
                    // Zone "1" passes it for an order with zones "12,3", and the exact token check
                    // below then rejects that order.
                    List<CoversREPDTO> orders = orders_list.Where(p => p.mailing_id == mailing_id && p.cover_id == cover_id && p.zones.Contains(zone)).ToList();

                    for(int j = 0;j < orders.Count;j++)
                    {
                        CoversREPDTO order = orders[j];
                        // Splitting on commas matches whole tokens only. With zones "12,1,5", zone
                        // "1" is found at index 1, while a token written with a leading space,
                        // such as " 1", would not match.
                        if(order.zones.Split(',').ToList().IndexOf(zone) >= 0)
                        {
                            dt.Rows[i]["Company"] = order.company_name;
                            dt.Rows[i]["Dockets"] = docket_str;
                            dt.Rows[i]["Approval"] = appr_str;

                            // Only the first matching order fills the row. If no order matches,
                            // Company, Dockets and Approval keep whatever dt already held,
                            // although SH_Active has already been written.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the campaign and zone of every active area for the year, with both values
        /// trimmed so callers can compare them directly.
        /// </summary>
        private List<GlobalZones> GetZones(int year)
        {
            // The year is an int, so its text in the query is always a plain number.
            string qry = "select campaign, zone from envelope_area where year = " + year.ToString() + " and active = 'Y'";
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand()
            {
                Connection = con,
                CommandText = qry,
            }
            );
            // Fill opens the connection itself and closes it again after reading, because the
            // connection was never opened here.
            ad.Fill(dt);

            List<GlobalZones> list = new List<GlobalZones>();
            for(int i = 0;i < dt.Rows.Count;i++)
            {
                GlobalZones item = new GlobalZones();
                // ToString turns a DBNull campaign or zone into an empty string rather than null,
                // so later Trim calls on these fields do not throw.
                item.Camp = dt.Rows[i]["campaign"].ToString().Trim();
                item.Zone = dt.Rows[i]["zone"].ToString().Trim();
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Returns every schedule row for the year, each a mailing id, a campaign and an active
        /// flag. Campaign and flag are stored untrimmed and the caller trims them.
        /// </summary>
        private List<ScheduleData> GetActive(int year)
        {
            string qry = "select mailing_id, campaign, active from envelope_release_schedule where  year = " + year.ToString();
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand()
            {
                Connection = con,
                CommandText = qry,
            }
            );
            ad.Fill(dt);

            List<ScheduleData> list = new List<ScheduleData>();
            // This early return gives the same result as the loop would for zero rows.
            if(dt.Rows.Count == 0)
                return list;

            for(int i = 0;i < dt.Rows.Count;i++)
            {
                ScheduleData item = new ScheduleData();
                item.Camp = dt.Rows[i]["campaign"].ToString();
                // Mailing id is trimmed before conversion, so padded numeric text still parses,
                // but an empty or DBNull value throws.
                item.MailingID = Convert.ToInt32(dt.Rows[i]["mailing_id"].ToString().Trim());
                item.Active = dt.Rows[i]["active"].ToString();
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Reads the whole approval table in one query for in-memory lookups in
        /// UpdateCoversRepTableNew. The table must expose DocketNum, CoverID and Approval columns.
        /// </summary>
        private List<ApprDockets> GetAllAppr()
        {
            string qry = "select * from apprcoversdocket";
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            // This adapter is built from the query text and connection directly, which has the
            // same effect as the SqlCommand form used by the other loaders.
            SqlDataAdapter ad = new SqlDataAdapter(qry, con);
            ad.Fill(dt);

            List<ApprDockets> list = new List<ApprDockets> ();
            if(dt.Rows.Count == 0)
                return list;

            for(int i = 0;i < dt.Rows.Count;i++)
            {
                ApprDockets item = new ApprDockets();
                // Both ids must be convertible integers. A DBNull or non-numeric value makes
                // Convert.ToInt32 throw and aborts the whole load.
                item.DockNum = Convert.ToInt32(dt.Rows[i]["DocketNum"].ToString());
                item.CoverID = Convert.ToInt32(dt.Rows[i]["CoverID"].ToString());
                item.Approval = dt.Rows[i]["Approval"].ToString();
                list.Add (item);
            }
            return list ;
        }

        /// <summary>
        /// Runs one query per input entry and appends all rows in input order. An order that falls
        /// in several of the requested zones appears once per zone, because the zone is one of the
        /// selected columns. Duplicates are removed only within a single query, never across
        /// entries.
        /// </summary>
        public List<CoverExcDetails> GetExceptionCoverZonesDetailsNew2(List<EnvZonesCoverIndivDTO> pairs)
        {
            List<CoverExcDetails> list = new List<CoverExcDetails>();
            for(int i = 0;i < pairs.Count;i++)
            {
                int mailing_id = pairs[i].MailingID;
                int cover_id = pairs[i].CoverID;
                string zonesids = pairs[i].ZonesID;
                // ZonesID is a comma-separated list of area ids. It is cleaned inside
                // GetExceptionZonesSingle before it reaches the query.
                DataTable dt = GetExceptionZonesSingle(mailing_id, cover_id, zonesids);

                for(int j = 0;j < dt.Rows.Count;j++)
                {
                    CoverExcDetails task = new CoverExcDetails();
                    // order_num must convert to an integer. The other fields take ToString, so a
                    // null from one of the left joins becomes an empty string.
                    task.order_num = Convert.ToInt32(dt.Rows[j]["order_num"].ToString());
                    task.company = dt.Rows[j]["companyname"].ToString();
                    task.rep = dt.Rows[j]["REP"].ToString();
                    task.cover = dt.Rows[j]["Name"].ToString();
                    task.zones = dt.Rows[j]["zones"].ToString();
                    task.code = dt.Rows[j]["code"].ToString();
                    list.Add(task);
                }
            }
            return list;
        }

        /// <summary>
        /// Finds orders for one mailing and cover that have a zone in the given id list and a
        /// status outside the excluded set. The row comes back with company, rep name, cover name,
        /// mailing code and zone name.
        /// </summary>
        private DataTable GetExceptionZonesSingle(int mailing_id, int cover_id, string zonesids)
        {
            // Keeps only the tokens that parse as integers, trimmed, before they are spliced into
            // the IN list. For example, " 4, x ,7" becomes "4,7", and a null list becomes an empty
            // one.
            zonesids = string.Join(",", (zonesids ?? "").Split(',').Select(z => z.Trim()).Where(z => { int id; return int.TryParse(z, out id); }));

            // The filters on ecoa.ZoneID and ea.zone throw away rows where those left joins found
            // nothing, so in effect those two joins act as inner joins. Under SQL comparison
            // rules, a NULL status also fails the chained <> tests, so orders without a status are
            // excluded too.
            string qry =    
                            "select distinct eco.order_num, cd.companyname, (u.fname + ' ' + u.lname) as REP, ec.Name, em.code, ea.zone as zones\r\n" +
                            "from envelope_cover_order eco\r\n" +

                            "left join salesheader sh on sh.id = eco.header\r\n" +
                            "left join users u on u.id = sh.assignedto\r\n" +
                            "left join envelope_cover ec on ec.id = eco.cover_id\r\n" +
                            "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                            "left join envelope_mailing em on em.id = eco.mailing_id\r\n" +
                            "left join envelope_cover_order_area ecoa on ecoa.orderid = eco.ID\r\n" +
                            "left join envelope_area ea on ea.id = ecoa.zoneid\r\n\r\n" +

                            "where eco.mailing_id = " + mailing_id.ToString() + " and eco.cover_id = " + cover_id.ToString() + " and ecoa.ZoneID in("+ zonesids + ") "+

                            " and eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' and ea.zone is not null";

            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter ad = new SqlDataAdapter(new SqlCommand(qry, con));

            // The caller reads order_num, companyname, REP, Name, code and zones by name, so these
            // column names must stay as they are.
            ad.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Returns one row per distinct statement and detail-type combination, sorted by creation
        /// date and then type. A non-blank SOM adds a text search across the statement number,
        /// customer reference, detail key number and a per-type lookup value. Without SOM, only the
        /// date and type filters apply. SOM, types, from and to must not be null, because each is
        /// trimmed.
        /// </summary>
        public DataTable GetSOMList(string SOM, string types, string from, string to)
        {
            var sql = "";
            var parameters = new List<SqlParameter>();
            // A SOM of only spaces counts as empty, but the untrimmed value is used from here on.
            if (SOM.Trim() != string.Empty)
            {
                // Drops the first character. "X123" gives "123" for the reference, key and lookup
                // searches, while @somparam below still gets the full text. A one-character SOM
                // yields an empty string, and the LIKE then matches anything that is not null.
                var cleanSOM = SOM.Substring(1, SOM.Length - 1);

                // This fragment goes into the WHERE clause as text in place of @detailsparam. For
                // type M it searches the release schedule display code, for type C the cover
                // docket zone, and for all other types the company name linked through the
                // envelope docket. It also matches the statement number and key number against the
                // same value.
                var detailsText =
@" or  case when somd.type = 'M' then (select distinct displaycode from releaseschedule where id = somd.key_number ) 
when somd.type = 'C' then (select distinct zone from envelope_cover_docket where DocketNum = somd.key_number) 
else (select distinct cd.companyname  from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id 
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketNumber = somd.key_number)  end like('%' + @stringparam + '%')
or som.SOM like('%' + @stringparam + '%') or somd.Key_number like('%' + @stringparam + '%')";
                parameters.Add(new SqlParameter("@stringparam", cleanSOM));

                string datefilter = "";
                string fromfilter = "";
                string tofilter = "";
                // Missing date bounds get defaults. With both given, the range is used as is. With
                // only from, the upper bound is a fixed constant date. With only to, the lower
                // bound is today, so a to earlier than today matches nothing. With neither, no
                // date clause is added.
                if (from.Trim() != string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = from;
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() != string.Empty && to.Trim() == string.Empty)
                {
                    fromfilter = from;
                    // This upper bound is passed as yyyy-MM-dd text, like the other bounds, and
                    // SQL Server converts it when comparing.
                    DateTime today = new DateTime(2222, 12, 31);
                    tofilter = today.ToString("yyyy-MM-dd");
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() == string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = DateTime.Today.ToString("yyyy-MM-dd");
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else
                {
                    datefilter = "";
                }
                // Bound values are added only when the clause that names them is present, so the
                // command never carries unused date parameters.
                if (datefilter != "")
                {
                    parameters.Add(new SqlParameter("@fromfilter", fromfilter));
                    parameters.Add(new SqlParameter("@tofilter", tofilter));
                }

                string typesfilter = "";
                // BuildTypesFilter adds its own parameters to the same list and returns the IN
                // clause as text.
                if (types.Trim() != string.Empty)
                {
                    typesfilter = BuildTypesFilter(types, parameters);
                }

                // @datefilterstr, @typesfilterstr and @detailsparam are text placeholders replaced
                // in the string before execution, not SQL parameters. Their names must not collide
                // with any real parameter name. For types S and MB, SoloReqDate takes the updated
                // date if present and otherwise the original. BannerEnum falls back to 3 when the
                // docket has none, and is 999 for other types.
                sql =   @"select distinct 
case 
    when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End from envelopedocket edo where edo.DocketNumber = somd.key_number) 
    when somd.type = 'M' then (select distinct CPWeek from releaseschedule where id = somd.key_number ) 
    when somd.type = 'C' then (select MAX(ers.mailing_date) from envelope_cover_docket 
    ecd,envelope_release_schedule ers where ecd.DocketNum = somd.key_number and ers.mailing_id=ecd.mailingID) 
    else null 
end as SoloReqDate,
case when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End from envelopedocket edo where edo.id = somd.SelectedSRDDDef) else null end as SoloReqDateDef,
case when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 case when ext.updated_solo_req_date is null then ext.solo_req_date else ext.updated_solo_req_date end from ExtSoloReqDates ext where ext.id = somd.SelectedSRDExt) else null end as SoloReqDateExt,
case when somd.type = 'S' OR somd.type = 'MB' then (select distinct TOP 1 IsNull(edo.BannerEnum,3) from envelopedocket edo where edo.DocketNumber = somd.key_number) else 999 end as BannerEnum,
som.SOM, som.ID as SOMID, som.psc_delivered as psc_delivered, som.CustReference,  som.psc_ordered as psc_ordered, u.fname + ' ' + u.lname as CRBy, som.err, som.void, som.date_created, som.date_tx, som.date_inhome, som.date_deposit, som.date_shipping, som.date_invoice, somd.type
from statement_of_mailing som
left join statement_of_mailing_details somd on somd.somid = som.id
left join users u on u.id = som.created_by where 1=1 @datefilterstr @typesfilterstr and (som.som like('%' + @somparam + '%') or som.CustReference like('%' + @anothersomparam5 + '%') @detailsparam )  order by som.date_created, somd.type"
.Replace("@datefilterstr", datefilter)
.Replace("@typesfilterstr", typesfilter)
.Replace("@detailsparam", detailsText);
                // The full SOM searches the statement number and the trimmed one searches the
                // customer reference, so both values are bound separately.
                parameters.Add(new SqlParameter("@somparam", SOM));
                parameters.Add(new SqlParameter("@anothersomparam5", cleanSOM));
            }
            else
            {
                // This branch runs when no search text is given. It applies the same date defaults
                // and type filter, and the query has no text conditions.
                string datefilter = "";
                string fromfilter = "";
                string tofilter = "";
                if (from.Trim() != string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = from;
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() != string.Empty && to.Trim() == string.Empty)
                {
                    fromfilter = from;
                    DateTime today = new DateTime(2222, 12, 31);
                    tofilter = today.ToString("yyyy-MM-dd");
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() == string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = DateTime.Today.ToString("yyyy-MM-dd");
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else
                {
                    datefilter = "";
                }
                if (datefilter != "")
                {
                    parameters.Add(new SqlParameter("@fromfilter", fromfilter));
                    parameters.Add(new SqlParameter("@tofilter", tofilter));
                }

                string typesfilter = "";
                if (types.Trim() != string.Empty)
                {
                    typesfilter = BuildTypesFilter(types, parameters);
                }

                // Same columns and rules as the search query above, without the text conditions
                // and the detail-value lookup.
                sql =
@"select distinct 
case 
    when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End from envelopedocket edo where edo.DocketNumber = somd.key_number) 
    when somd.type = 'M' then (select distinct CPWeek from releaseschedule where id = somd.key_number ) 
    when somd.type = 'C' then (select distinct MAX(ers.mailing_date) from envelope_cover_docket 
    ecd,envelope_release_schedule ers where ecd.DocketNum = somd.key_number and ers.mailing_id=ecd.mailingID) 
    else null 
end as SoloReqDate,
case when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End from envelopedocket edo where edo.id = somd.SelectedSRDDDef) else null end as SoloReqDateDef,
case when somd.type = 'S' OR somd.type = 'MB' then (select distinct top 1 case when ext.updated_solo_req_date is null then ext.solo_req_date else ext.updated_solo_req_date end from ExtSoloReqDates ext where ext.id = somd.SelectedSRDExt) else null end as SoloReqDateExt,
case when somd.type = 'S' OR somd.type = 'MB' then (select distinct TOP 1 IsNull(edo.bannerEnum, 3) from envelopedocket edo where edo.DocketNumber = somd.key_number) else 999 end as BannerEnum,
som.SOM, som.ID as SOMID, som.CustReference, som.psc_delivered as psc_delivered, som.psc_ordered as psc_ordered, u.fname + ' ' + u.lname as CRBy, som.err, som.void, som.date_created, som.date_tx, som.date_inhome, som.date_deposit, som.date_shipping, som.date_invoice, somd.type
from statement_of_mailing som
left join statement_of_mailing_details somd on somd.somid = som.id
left join users u on u.id = som.created_by
where 1=1 @datefilterstr @typesfilterstr order by som.date_created, somd.type"
.Replace("@datefilterstr", datefilter)
.Replace("@typesfilterstr", typesfilter);
             }

            // Both branches meet here. The parameter list holds exactly the values that the
            // assembled text refers to.
            var con = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, con);
            // AddRange needs an array, hence ToArray. A SqlParameter belongs to one command, so
            // the list is not reused.
            cmd.Parameters.AddRange(parameters.ToArray());
            var adp = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable table = new DataTable();
            // Fill opens and closes the connection on its own. The DataSet created above takes no
            // part in the result.
            adp.Fill(table);

            return table;
        }

        /// <summary>
        /// Same filtering and parameter rules as GetSOMList, but it covers more detail types and
        /// returns extra statement columns. For S, MB, MC, PB, and PS with a docket, SoloReqDate
        /// and SoloReqDateExt come from SoloReqdates matched on docket and drop id. SoloReqDateDef
        /// is always NULL.
        /// </summary>
        public DataTable GetSOMListN(string SOM, string types, string from, string to)
        {
            var sql = "";
            var parameters = new List<SqlParameter>();
            if (SOM.Trim() != string.Empty)
            {
                // As in GetSOMList, the first character is dropped for every search except the
                // statement-number match.
                var cleanSOM = SOM.Substring(1, SOM.Length - 1);

                var detailsText =
                   @" or  case when somd.type = 'M' then (select distinct displaycode from releaseschedule where id = somd.key_number ) 
                when somd.type = 'C' then (select distinct zone from envelope_cover_docket where DocketNum = somd.key_number) 
                else (select distinct cd.companyname  from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id 
                left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketNumber = somd.key_number)  end like('%' + @stringparam + '%')
                or som.SOM like('%' + @stringparam + '%') or somd.Key_number like('%' + @stringparam + '%')";
                parameters.Add(new SqlParameter("@stringparam", cleanSOM));

                string datefilter = "";
                string fromfilter = "";
                string tofilter = "";
                if (from.Trim() != string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = from;
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() != string.Empty && to.Trim() == string.Empty)
                {
                    fromfilter = from;
                    DateTime today = new DateTime(2222, 12, 31);
                    tofilter = today.ToString("yyyy-MM-dd");
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() == string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = DateTime.Today.ToString("yyyy-MM-dd");
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else
                {
                    datefilter = "";
                }
                if (datefilter != "")
                {
                    parameters.Add(new SqlParameter("@fromfilter", fromfilter));
                    parameters.Add(new SqlParameter("@tofilter", tofilter));
                }

                string typesfilter = "";
                if (types.Trim() != string.Empty)
                {
                    typesfilter = BuildTypesFilter(types, parameters);
                }

                // A PS detail on a statement flagged nodocket takes the statement's ExpecInHome as
                // SoloReqDate and gets BannerEnum 4. A NULL nodocket counts as 0. TrackingNumber,
                // FileToPT and LogisticsNote come back as empty strings instead of NULL, and
                // NoDocket as 0.
                sql =   @"select distinct 
                            case 
                                when somd.type = 'S' OR somd.type = 'MB' OR somd.type = 'MC' OR somd.type = 'PB' 
                                OR (somd.type='PS'  and isnull(som.nodocket,0)=0 ) then (select distinct top 1 ext.SoloreqDate from SoloReqdates ext where ext.Docket=somd.Key_number and ext.DropId =somd.DropId)  --ext.DocketEntryId = somd.SelectedSRDExt                                     
                                when somd.type='PS'  and isnull(som.nodocket,0)=1 then  (select top 1 ExpecInHome from statement_of_mailing where id= som.ID)                 
                                when somd.type = 'M' then (select distinct CPWeek from releaseschedule where id = somd.key_number ) 
                                when somd.type = 'C' then (select MAX(ers.mailing_date) from envelope_cover_docket 
                                ecd,envelope_release_schedule ers where ecd.DocketNum = somd.key_number and ers.mailing_id=ecd.mailingID) 
                            else null 
                            end as SoloReqDate,

                NULL as SoloReqDateDef,

                case when somd.type = 'S' OR somd.type = 'MB' OR somd.type = 'MC' OR somd.type = 'PB' OR (somd.type='PS' and isnull(som.nodocket,0)=0)
                then (select distinct top 1 ext.SoloreqDate from SoloReqdates ext where ext.Docket=somd.Key_number and ext.DropId =somd.DropId  --ext.DocketEntryId = somd.SelectedSRDExt
                 )
                else null 
                end as SoloReqDateExt,

                case when somd.type = 'S' OR somd.type = 'MB' OR somd.type = 'MC' OR somd.type = 'PB' OR (somd.type='PS' and isnull(som.nodocket,0)=0) 
                                 then (select distinct TOP 1 IsNull(edo.BannerEnum,3) from envelopedocket edo where edo.DocketNumber = somd.key_number) 
	                when somd.type = 'PS' and isnull(som.nodocket,0)=1 THEN 4
                else 999 end as BannerEnum,

                som.SOM, som.ID as SOMID, som.psc_delivered as psc_delivered, som.CustReference, 
                som.psc_ordered as psc_ordered, u.fname + ' ' + u.lname as CRBy, som.err, som.void, 
                som.date_created, som.date_tx, som.date_inhome, som.date_deposit, som.date_shipping, 
                som.date_invoice, somd.type, ISNULL(som.TrackingNumber,'') as TrackingNumber, 
                ISNULL(som.FileToPT,'') as FileToPT, ISNULL(som.LogisticsNote ,'') as  LogisticsNote,
                isnull(som.NoDocket, 0) as NoDocket ,
                som.ExpecInHome  as ExpecInHome,
                som.date_arrival as date_arrival 
                from statement_of_mailing som
                left join statement_of_mailing_details somd on somd.somid = som.id
                left join users u on u.id = som.created_by where 1=1 @datefilterstr @typesfilterstr and (som.som like('%' + @somparam + '%') or som.CustReference like('%' + @anothersomparam5 + '%') @detailsparam )  order by som.date_created, somd.type"
                .Replace("@datefilterstr", datefilter)
                .Replace("@typesfilterstr", typesfilter)
                .Replace("@detailsparam", detailsText);
                // These are added after the query text is built, which is fine, because parameters
                // bind by name when the command runs.
                parameters.Add(new SqlParameter("@somparam", SOM));
                parameters.Add(new SqlParameter("@anothersomparam5", cleanSOM));
            }
            else
            {
                // The no-search-text branch of GetSOMListN. It produces the same columns as the
                // search query above and applies only the date and type filters.
                string datefilter = "";
                string fromfilter = "";
                string tofilter = "";
                if (from.Trim() != string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = from;
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() != string.Empty && to.Trim() == string.Empty)
                {
                    fromfilter = from;
                    DateTime today = new DateTime(2222, 12, 31);
                    tofilter = today.ToString("yyyy-MM-dd");
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else if (from.Trim() == string.Empty && to.Trim() != string.Empty)
                {
                    fromfilter = DateTime.Today.ToString("yyyy-MM-dd");
                    tofilter = to;
                    datefilter = " and CAST(date_created as DATE) between @fromfilter and @tofilter ";
                }
                else
                {
                    datefilter = "";
                }
                if (datefilter != "")
                {
                    parameters.Add(new SqlParameter("@fromfilter", fromfilter));
                    parameters.Add(new SqlParameter("@tofilter", tofilter));
                }

                string typesfilter = "";
                if (types.Trim() != string.Empty)
                {
                    typesfilter = BuildTypesFilter(types, parameters);
                }

                // The SQL comments here use -- inside the verbatim string. Each one ends at its
                // line break, so the closing parenthesis on the next line is still part of the
                // query.
                sql = @"select distinct 
                            case 
                                when somd.type = 'S' OR somd.type = 'MB' OR  somd.type = 'MC' OR somd.type = 'PB' 
                                OR (somd.type='PS' and isnull(som.nodocket,0)=0) then (select distinct top 1 ext.SoloreqDate from SoloReqdates ext where ext.Docket=somd.Key_number and ext.DropId =somd.DropId) --ext.DocketEntryId = somd.SelectedSRDExt) 
                                when somd.type='PS'  and isnull(som.nodocket,0)=1 then  (select top 1 ExpecInHome from statement_of_mailing where id= som.ID)  
                                when somd.type = 'M' then (select distinct CPWeek from releaseschedule where id = somd.key_number ) 
                                when somd.type = 'C' then (select distinct MAX(ers.mailing_date) from envelope_cover_docket ecd,envelope_release_schedule ers where ecd.DocketNum = somd.key_number and ers.mailing_id=ecd.mailingID) 
                                else null 
                            end as SoloReqDate,

                            NULL as SoloReqDateDef,

                            case when somd.type = 'S' OR somd.type = 'MB' OR  somd.type = 'MC' OR somd.type = 'PB' OR (somd.type='PS' and isnull(som.nodocket,0)=0) 
                                      then (select distinct top 1 ext.SoloreqDate from SoloReqdates ext where ext.Docket=somd.Key_number and ext.DropId =somd.DropId --ext.DocketEntryId = somd.SelectedSRDExt 
                            )
                            else null 
                            end as SoloReqDateExt,

                            case when somd.type = 'S' OR somd.type = 'MB' OR  somd.type = 'MC' OR somd.type = 'PB' OR (somd.type='PS' and isnull(som.nodocket,0)=0) 
                                    then (select distinct TOP 1 IsNull(edo.bannerEnum, 3) from envelopedocket edo where edo.DocketNumber = somd.key_number) 
                            when somd.type = 'PS' and isnull(som.nodocket,0)=1 THEN 4
                            else 999 end as BannerEnum,

                            som.SOM, som.ID as SOMID, som.CustReference, som.psc_delivered as psc_delivered, 

                            som.psc_ordered as psc_ordered, u.fname + ' ' + u.lname as CRBy, som.err, som.void, som.date_created, 

                            som.date_tx, som.date_inhome, som.date_deposit, som.date_shipping, som.date_invoice, somd.type, 
                            ISNULL(som.TrackingNumber,'') as TrackingNumber, ISNULL(som.FileToPT,'') as FileToPT, 
                            ISNULL(som.LogisticsNote ,'') as  LogisticsNote ,
                            isnull(som.NoDocket, 0) as NoDocket,    
                            som.ExpecInHome as ExpecInHome, 
                            som.date_arrival as date_arrival 
                            from statement_of_mailing som
                            left join statement_of_mailing_details somd on somd.somid = som.id
                            left join users u on u.id = som.created_by
                            where 1=1 @datefilterstr @typesfilterstr order by som.date_created, somd.type"
.Replace("@datefilterstr", datefilter)
.Replace("@typesfilterstr", typesfilter);
            }

            var con = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(sql, con);
            cmd.Parameters.AddRange(parameters.ToArray());
            var adp = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            DataTable table = new DataTable();
            // The caller receives a DataTable whose column names are the aliases in the selected
            // query.
            adp.Fill(table);

            return table;
        }

        private static string BuildTypesFilter(string types, List<SqlParameter> parameters)
        {
            var names = new List<string>();
            foreach (var part in types.Split(','))
            {
                var value = part.Trim();
                // Empty entries, such as those from "S,,MB", are skipped and do not use up a
                // parameter number.
                if (value.Length == 0)
                    continue;
                // Surrounding single quotes are removed and doubled quotes are reduced to single
                // ones, so "'O''K'" binds as O'K. A lone quote character is shorter than two and
                // stays as is.
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                // Numbering by names.Count gives unique, gap-free names within a call. Each query
                // builder calls this method only once, so the names cannot clash.
                var name = "@typeparam" + names.Count;
                parameters.Add(new SqlParameter(name, value));
                names.Add(name);
            }
            return " and somd.type in(" + string.Join(",", names) + " ) ";
        }
    }
}
