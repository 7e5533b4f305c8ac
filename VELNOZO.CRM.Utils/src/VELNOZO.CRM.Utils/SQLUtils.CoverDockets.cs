/*
 * Reads and writes envelope cover orders, cover dockets and cover approval rows in SQL Server
 * through ADO.NET, using the shared connection string m_conn_str. Read methods build a query
 * string, fill a new DataTable through a SqlDataAdapter, and return it or map it into DTO lists.
 * Batch writers load a whole table into a DataSet, add or change rows, and push them back with
 * adapter.Update and SqlCommandBuilder-generated commands; single-row writers run one command on a
 * connection they open and close. Dockets move in steps: GetCoverDocketsCandidates proposes
 * mailing/zone/year combinations, SaveCoverDockets stores numbered ones, and
 * GenerateCoverDocketsInsideOrders writes the matching docket numbers into each order's Docket
 * column as a comma list. Approval saves first count existing ApprCoversDocket rows, then choose
 * between an insert and an update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Lists the cover orders of one sales header whose mailing belongs to the given mailing
        /// year, sorted by order number. HST, SubTotal and Total are computed in SQL with
        /// ArtworkRate added, not read from stored columns. For example, subtotal 1000, ArtworkRate
        /// 200 and tax 13 give SubTotal 1200, HST 1200*13/100 = 156, and Total 1356. A NULL
        /// ArtworkRate counts as 0, and a missing booking type falls back to booking_types id 1.
        /// </summary>
        public DataTable GetEnvCoverOrders(int header_id, int year)
        {
            // The lines starting with "--" are SQL comments inside the string; each one ends at
            // the following \r\n, so the expressions after it still run. Paymenttext becomes NULL
            // when either payment text is NULL, under SQL Server's default null concatenation.
            String s = "select pm.PaymentMethod, (pt_text + '-' + ptd_text) as Paymenttext, pp.Name as PaymentPromotiontext\r\n, eco.franchise_rate, eco.mgrnote,  ISNULL(eco.commission,0.0) as Commission, eco.ID as ID, eco.mailing_id as MailingID\r\n, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing\r\n, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, \r\n--eco.hst as HST, \r\n(eco.subtotal + isnull(eco.ArtworkRate,0.0))*eco.tax/100.0 as HST, \r\neco.rate as Rate, \r\n--eco.subtotal as SubTotal\r\neco.subtotal + isnull(eco.ArtworkRate,0.0) as SubTotal, \r\n--isnull(eco.total,0.0) + isnull(eco.ArtworkRate,0.0) as Total, \r\n(eco.subtotal + isnull(eco.ArtworkRate,0.0)) + (eco.subtotal + isnull(eco.ArtworkRate,0.0))*eco.tax/100.0 as Total, \r\neco.status as Status, eco.datecreated as DateCreated, eco.contract_date as ContractDate\r\n, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy, Approval as Approval\r\n, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.changeorder, eco.designOpt_id, \r\nIsnull(eco.ArtworkRate, 0.0) as ArtworkRate, \r\nect.Name as CoverType, d.Name as DesignOpt\r\n,bt.Name as BookingType, bt.ID as BookingTypeID, ISNULL(eco.TrackNumber,'') AS TrackNumber, ISNULL(eco.QRCode, '') AS QRCode \r\n\r\nfrom envelope_cover_order eco\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\nleft join users u on u.id = eco.EnterBy\r\nleft join users u1 on u1.id = eco.ModBy\r\nleft join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\nleft join paymentpromotion pp on pp.pp_id = eco.paymentpromotionid\r\nleft join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\nleft join paymentmethod pm on pm.id = eco.paymentmethodid\r\nleft Join envelope_coverType ect on eco.coverType_id = ect.id\r\nleft join designOptions d on eco.designOpt_id = d.id\r\nleft join booking_types bt on ISNULL(eco.bookingType_id, 1) = bt.Id\r\nwhere eco.header = " +
                header_id.ToString() + " and em.mailingyear = " + year.ToString() + " order by eco.order_num";


            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            // Fill opens the closed connection itself and closes it again when it is done, so no
            // explicit Open is needed here. The same pattern is used by the other read methods
            // below.
            adapter.Fill(dt);
            return dt;

        }
        /// <summary>
        /// Returns every row whose order_num matches, for editing a single order. REP comes from
        /// the user assigned on the sales header, not from the user who entered the order. Unlike
        /// GetEnvCoverOrders, HST, SubTotal and Total are the stored columns. Nulls are replaced
        /// with defaults: designOpt_id 5, paymentpromotionid 1, booking type 1 and ArtworkRate 0.
        /// </summary>
        public DataTable GetCoverOrder(int order_num)
        {
            String s = "select bt.ID as bookingType_id, bt.Name as BookingType, IsNull(eco.ArtworkRate, 0) as ArtworkRate,d.Name as ArtworkPack, IsNull(eco.designOpt_id, 5) as designOpt_id, eco.PaymentMethodID, pm.PaymentMethod as PaymentMethod, eco.changeorder as ChangeOrder, eco.header as Header, u.shortname as REP, eco.contract_date as ContractDate,  ISNULL(eco.commission,0.0) as Commission, eco.paymentdetail as payment, (pt_text + '-' + ptd_text) as PaymentName, IsNull(eco.paymentpromotionid,1) as paymentpromotionid, pp.Name as PaymentPromotionName, eco.notes as Notes, eco.ID as ID, eco.Flag as Flag, eco.EnterBy as EntBy, eco.mailing_id as MailingID, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, \r\neco.subtotal as SubTotal, \r\neco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.franchise_rate, eco.datemod as DateMod, eco.Approval As Approval, eco.ContractNum as ContractNum, eco.Tracking as Tracking, eco.ModificationReason, eco.coverType_id as CoverTypeID, ect.Name as CoverType\r\nfrom envelope_cover_order eco\r\nleft join envelope_cover ec on ec.id = eco.cover_id\r\nleft join envelope_mailing em on em.id = eco.mailing_id\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join users u on u.id = sh.assignedto\r\nleft join PaymentMethod pm on pm.ID = eco.PaymentMethodID\r\nleft join paymenttypedetail ptd on ptd.ptd_id = eco.paymentdetail\r\nleft join paymentpromotion pp on pp.pp_id = eco.paymentpromotionid\r\nleft join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id\r\nleft join designOptions d on eco.designOpt_id = d.id\r\nleft join envelope_coverType ect on eco.coverType_id = ect.id\r\nleft join booking_types bt on ISNULL(eco.bookingType_id, 1) = bt.id\r\nwhere eco.order_num = " + order_num.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return dt;

        }

        /// <summary>
        /// Returns the envelope_cover_docket rows with their mailing code and Year, ordered by
        /// Mailing, Docket and Zone. Because of the left join, a docket whose mailing row is
        /// missing still appears, with a NULL Mailing and MailingID.
        /// </summary>
        public DataTable GetCoversDockets(int year)
        {
            string s = @"Select ecd.DocketNum as Docket, em.code as Mailing, em.id as MailingID, ecd.Zone as Zone, ecd.Year as Year from envelope_cover_docket ecd
                              left join envelope_mailing em on em.id = ecd.MailingID order by Mailing, Docket, Zone";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Returns the dockets of one year as CoverDockets DTOs with only Docket, MailingID and
        /// Zone filled in; Year and MailingName stay unset. GenerateCoverDocketsInsideOrders uses
        /// this list as its lookup table.
        /// </summary>
        public List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets> GetCoverDockets(int year)
        {
            string s = @"Select ecd.DocketNum as Docket, em.code as Mailing, em.id as MailingID, ecd.Zone as Zone from envelope_cover_docket ecd
                              left join envelope_mailing em on em.id = ecd.MailingID where ecd.year = " + year.ToString() + " order by Mailing, Docket, Zone";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);

            List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets> result = new List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                VELNOZO.CRM.Service.Contracts.DTO.CoverDockets item = new VELNOZO.CRM.Service.Contracts.DTO.CoverDockets();
                // ToString turns a DBNull into an empty string, and Convert.ToInt32 throws on it,
                // so a row without a docket number or a matching mailing stops the whole mapping.
                item.Docket = Convert.ToInt32(dt.Rows[i]["Docket"].ToString());
                item.MailingID = Convert.ToInt32(dt.Rows[i]["MailingID"].ToString());
                item.Zone = dt.Rows[i]["Zone"].ToString();
                result.Add(item);
            }
            return result;
        }
        /// <summary>
        /// Appends one envelope_cover_docket row for each item, always with Active set to "Y".
        /// Existing rows are loaded only so the adapter knows the table's schema; they are never
        /// changed. This method does not check for duplicates, so saving the same mailing/zone
        /// twice adds a second row.
        /// </summary>
        public void SaveCoverDockets(List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets> items)
        {
            string s = "select * from envelope_cover_docket";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            DataSet ds = new DataSet();
            adapter.Fill(ds, "envelope_cover_docket");
            // The builder must exist before Update. It derives the INSERT command from the SELECT,
            // which needs the table to have a primary key or unique column.
            SqlCommandBuilder cb = new SqlCommandBuilder(adapter);

            for (int i = 0; i < items.Count; i++)
            {
                DataRow dr = ds.Tables["envelope_cover_docket"].NewRow();
                dr["MailingID"] = items[i].MailingID;
                dr["Zone"] = items[i].Zone;
                dr["DocketNum"] = items[i].Docket;
                dr["Year"] = items[i].Year;
                dr["Active"] = "Y";
                ds.Tables["envelope_cover_docket"].Rows.Add(dr);
            }

            // Only the rows added in the loop are in the Added state, so Update sends one INSERT
            // for each item and leaves the other rows alone.
            adapter.Update(ds, "envelope_cover_docket");

        }

        /// <summary>
        /// Builds one unnumbered docket candidate for each mailing and each zone of that mailing's
        /// year. For example, two mailings of the same year with zones A and B give four
        /// candidates. The Docket number is left empty so the caller can assign one before
        /// SaveCoverDockets.
        /// </summary>
        public List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets> GetCoverDocketsCandidates()
        {
            List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets> res = new List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets>();
            DataTable mailings = GetAllEnvMailings();
            for (int i = 0; i < mailings.Rows.Count; i++)
            {
                int mailing_id = Convert.ToInt32(mailings.Rows[i]["id"].ToString());
                int mailing_year = Convert.ToInt32(mailings.Rows[i]["mailingyear"].ToString());
                string mailing_name = mailings.Rows[i]["code"].ToString();

                // The zone list is queried once for each mailing, even when several mailings share
                // a year.
                DataTable zones = GetEnvelopsAreas(mailing_year.ToString(), true, 0);
                for (int j = 0; j < zones.Rows.Count; j++)
                {
                    string zone = zones.Rows[j]["zone"].ToString();
                    // A linear search over the results so far keeps each mailing/zone/year
                    // combination once, even if the zone query returns the same zone twice.
                    var isExists = res.Where(p => p.MailingID == mailing_id && p.Zone == zone && p.Year == mailing_year).FirstOrDefault();
                    if (isExists == null)
                    {
                        isExists = new VELNOZO.CRM.Service.Contracts.DTO.CoverDockets();
                        isExists.MailingID = mailing_id;
                        isExists.MailingName = mailing_name;
                        isExists.Zone = zone;
                        isExists.Year = mailing_year;
                        res.Add(isExists);
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// Returns the orders of a mailing year that have no Docket yet, with the stored totals and
        /// the names of the users who entered and modified them.
        /// </summary>
        private DataTable GetEnvCoverOrdersByYear(int year)
        {
            string s = @"select eco.ID as ID, eco.mailing_id as MailingID, eco.Docket as Dockets, eco.cover_id as CoverID, eco.order_num as OrderNum, eco.qty as QTY, em.Code as Mailing, ec.Name as Cover, eco.zones as Zones, eco.tax as Tax, eco.hst as HST, eco.rate as Rate, eco.subtotal as SubTotal, eco.total as Total, eco.status as Status, eco.datecreated as DateCreated, eco.datemod as DateMod, (u.fname + ' ' + u.lname) as EntBy,(u1.fname + ' ' + u1.lname) as ModBy
from envelope_cover_order eco
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = eco.EnterBy
left join users u1 on u1.id = eco.ModBy
where  em.mailingyear = " + year.ToString() + " and eco.Docket is null order by eco.order_num";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return dt;

        }

        /// <summary>
        /// Writes docket numbers into the Docket column of every envelope_cover_order row, across
        /// all years, using the dockets of the given year. Returns early when that year has no
        /// dockets. An order whose zones match no docket keeps its current Docket value.
        /// </summary>
        public void GenerateCoverDocketsInsideOrders(int year)
        {
            List<VELNOZO.CRM.Service.Contracts.DTO.CoverDockets> dockets = GetCoverDockets(year);
            if (dockets.Count == 0)
                return;

            char[] sep = { ',' };

            string s = "select * from envelope_cover_order";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            DataSet ds = new DataSet();
            adapter.Fill(ds, "envelope_cover_order");
            SqlCommandBuilder cb = new SqlCommandBuilder(adapter);

            for (int i = 0; i < ds.Tables["envelope_cover_order"].Rows.Count; i++)
            {
                string zones = ds.Tables["envelope_cover_order"].Rows[i]["zones"].ToString();
                int mailing_id = Convert.ToInt32(ds.Tables["envelope_cover_order"].Rows[i]["Mailing_ID"].ToString());
                // Zones are split on commas without trimming, so in a list such as "A, B" the
                // second zone is " B" and matches only a docket zone that is also " B".
                List<string> zones_arr = zones.Split(sep).ToList();
                string tmp = "";
                foreach (var zone in zones_arr)
                {
                    // A match needs both the same mailing and the exact zone text. Zones without a
                    // docket are skipped, and two zones that share a docket add its number twice.
                    var item = dockets.Where(p => p.MailingID == mailing_id && p.Zone == zone).FirstOrDefault();
                    if (item != null)
                    {
                        int d = item.Docket.Value;
                        tmp = tmp + d.ToString() + ",";
                    }
                }
                // Example: zones "A,B,C" with dockets A=101 and C=103 build "101,103,". The
                // substring length works out to LastIndexOf(","), so the trailing comma is cut off
                // and "101,103" is stored.
                if (tmp.Trim() != string.Empty)
                {
                    if (tmp.LastIndexOf(",") != -1)
                        tmp = tmp.Substring(0, tmp.Length - (tmp.Length - tmp.LastIndexOf(",")));
                    ds.Tables["envelope_cover_order"].Rows[i]["Docket"] = tmp;
                }

            }
            // Sends an UPDATE only for the rows whose Docket was assigned in the loop above.
            adapter.Update(ds, "envelope_cover_order");


        }

        /// <summary>
        /// Finds distinct docket/company pairs where the company name contains the search text. The
        /// text is passed as a parameter and trimmed first, but any % or _ it contains still act as
        /// LIKE wildcards.
        /// </summary>
        public DataTable GetCoversDocketsBySearchCompany(string search)
        {
            string s = @"select distinct eco.docket, cd.companyname from envelope_cover_order eco
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
where cd.companyname like ('%' + @search_param + '%')";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(s, conn);
            cmd.Parameters.AddWithValue("@search_param", search.Trim());
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Saves each cover's approval for one docket. For each item it counts the existing rows
        /// for the docket and cover, then inserts a row when there is none or updates it otherwise.
        /// Each lookup and write uses its own connection.
        /// </summary>
        public void SaveApprovalCoversStatus(List<VELNOZO.CRM.Service.Contracts.DTO.CoversDocketData> items, int docket_num)
        {
            for (int i = 0; i < items.Count; i++)
            {
                int cover_id = items[i].CoverID;
                string appr = items[i].Appr.Trim();
                if (IsApprExists(docket_num, cover_id) == 0)
                    AddAppr(docket_num, cover_id, appr);
                else
                    UpdateAppr(docket_num, cover_id, appr);
            }
        }

        /// <summary>
        /// Works like SaveApprovalCoversStatus but sets every listed cover to "N", whatever the
        /// items hold. Through AddAppr and UpdateAppr, this also clears jira_id.
        /// </summary>
        public void SaveApprovalCoversStatusCancel(List<VELNOZO.CRM.Service.Contracts.DTO.CoversDocketData> items, int docket_num)
        {
            string appr = "N";
            for (int i = 0; i < items.Count; i++)
            {
                int cover_id = items[i].CoverID;
                if (IsApprExists(docket_num, cover_id) == 0)
                    AddAppr(docket_num, cover_id, appr);
                else
                    UpdateAppr(docket_num, cover_id, appr);
            }
        }

        /// <summary>
        /// Takes the docket number from each item rather than from a parameter, so one batch can
        /// cover several dockets.
        /// </summary>
        public void SaveApprovalCoversStatus1(List<VELNOZO.CRM.Service.Contracts.DTO.CoversDocketData> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                int cover_id = items[i].CoverID;
                int docket_num = items[i].docketnum;
                string appr = items[i].Appr.Trim();
                if (IsApprExists(docket_num, cover_id) == 0)
                    AddAppr(docket_num, cover_id, appr);
                else
                    UpdateAppr(docket_num, cover_id, appr);
            }
        }
        /// <summary>
        /// The value "N" also resets jira_id to an empty string; any other value leaves jira_id
        /// unchanged. Every row matching the docket and cover pair is updated.
        /// </summary>
        private void UpdateAppr(int dock, int cover, string appr)
        {
            string s = "";
            if (appr == "N")
                s = "Update ApprCoversDocket set jira_id='' , Approval = @appr where DocketNum = " + dock.ToString() + " and CoverID = " + cover.ToString();
            else
                s = "Update ApprCoversDocket set Approval = @appr where DocketNum = " + dock.ToString() + " and CoverID = " + cover.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = s;
            // A parameter whose value is null is not sent to the server, so null is replaced with
            // an empty string.
            cmd.Parameters.AddWithValue("@appr", appr ?? "");
            // Allows 300 seconds instead of the default 30 before the command times out.
            cmd.CommandTimeout = 300;
            cmd.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Mirrors UpdateAppr: for "N" the new row gets an explicit empty jira_id, otherwise
        /// jira_id is left to the column's default.
        /// </summary>
        private void AddAppr(int dock, int cover, string appr)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            string s = "";
            if (appr == "N")
                s = "INSERT INTO ApprCoversDocket (DocketNum, CoverID, Approval, jira_id) VALUES (" + dock.ToString() + "," + cover.ToString() + ",@appr,'')";
            else
                s = "INSERT INTO ApprCoversDocket (DocketNum, CoverID, Approval) VALUES (" + dock.ToString() + "," + cover.ToString() + ",@appr)";
            cmd.CommandText = s;
            cmd.Parameters.AddWithValue("@appr", appr ?? "");
            cmd.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Returns the number of approval rows for the docket and cover pair. Callers only compare
        /// it with 0, so a count above 1 also counts as existing.
        /// </summary>
        private int IsApprExists(int dock, int cover)
        {
            string s = "select COUNT(*) as k from ApprCoversDocket where DocketNum = " + dock.ToString() + " and CoverID = " + cover.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return Convert.ToInt32(dt.Rows[0]["k"].ToString());
        }
        public DataTable GetCoversAppr(int docket, int cover)
        {
            string s = "select * from apprcoversdocket where DocketNum = " + docket.ToString() + " and CoverID = " + cover.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns "" when no approval row exists, and also when Approval is NULL, because DBNull
        /// converts to an empty string. If several rows match, the first one returned wins.
        /// </summary>
        public string GetCovDocketAppr(int dock_num, int cover_id)
        {
            string s = "select Approval as Approval from ApprCoversDocket where DocketNum = " + dock_num.ToString() + " and CoverID = " + cover_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count == 0)
                return "";
            return dt.Rows[0]["Approval"].ToString();
        }
        /// <summary>
        /// Returns true as soon as any approval row exists, whatever its Approval value, so a row
        /// saved as "N" also gives true.
        /// </summary>
        public bool IsCoverDockCoverAppr(int dock_num, int cover_id)
        {
            string s = "select COUNT(*) as Res from ApprCoversDocket where DocketNum = " + dock_num.ToString() + " and CoverID = " + cover_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            if (dt.Rows[0]["Res"].ToString() == "0")
                return false;
            return true;
        }

        /// <summary>
        /// Returns one row per coordinator, order, cover and docket zone for the orders on a
        /// docket, excluding the statuses C, L, Q, A, R, S and D. Orders with a NULL status are
        /// excluded as well, because NULL &lt;&gt; 'C' is not true. QTY adds circulation and
        /// apartment circulation over the areas of the docket's zone that are linked to the order
        /// and belong to the mailing's year.
        /// </summary>
        public DataTable LoadCoversDocketData(int dock_num)
        {
            // The trailing Replace puts the number into both placeholders as text. For docket 123,
            // the second condition becomes like('%123%'), matching any order whose Docket list
            // contains that text; a real SQL parameter inside the quotes would not be expanded.
            string s = @"select distinct u1.fname + ' ' + u1.lname as Coord, u1.shortname as Short, eco.mailing_id, em.code, ec.name, ec.ID as ECID, ecd.zone, cd.companyname, cd.division as CompDiv, ecd.docketnum, eco.order_num, (u.fname + ' ' +  u.lname) as REP,
sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) as QTY, ecd.Active, ecd.Instr, ecd.ArtNotes, ecd.Sheets, ecd.Location, ecd.Name as DName, ISNULL(ecd.AcctNotes,'') AS AcctNotes 
from envelope_cover_docket ecd
right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_cover ec on ec.id = eco.cover_id
left join envelope_mailing em on em.id = eco.mailing_id
left join users u on u.id = sh.assignedto
left join users u1 on u1.id = sh.coordID
left join envelope_area ea on ea.zone = ecd.zone
left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID

where ecd.docketnum = @dock_num_param and eco.docket like('%@dock_num_param%') and eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D' and ea.Year = em.mailingyear and ecoa.ZoneID = ea.id
group by u1.fname, u1.lname,u1.shortname, ec.ID, eco.mailing_id, em.code, ec.name, ecd.zone, cd.companyname, cd.division, ecd.docketnum, eco.order_num,u.fname, u.lname, ecd.Active, ecd.Instr, ecd.ArtNotes, ecd.Sheets, ecd.Location, ecd.Name, ISNULL(ecd.AcctNotes,'')".Replace("@dock_num_param", dock_num.ToString());

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Sets Active on every envelope_cover_docket row with this docket number, which means all
        /// of its zones at once.
        /// </summary>
        public void SaveCoversDocketData(int docket_num, string active)
        {
            string s = "select * from envelope_cover_docket where DocketNum = " + docket_num.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            DataSet ds = new DataSet();
            adapter.Fill(ds, "envelope_cover_docket");
            SqlCommandBuilder cb = new SqlCommandBuilder(adapter);

            for (int i = 0; i < ds.Tables["envelope_cover_docket"].Rows.Count; i++)
            {
                ds.Tables["envelope_cover_docket"].Rows[i]["Active"] = active;
            }

            adapter.Update(ds, "envelope_cover_docket");
        }
        /// <summary>
        /// Overwrites the editable text fields of every row with this docket number. Setting Active
        /// to "N" also clears jira_id.
        /// </summary>
        public void SaveCoversDocketData(int docket_num, VELNOZO.CRM.Service.Contracts.DTO.CoversDocketData item)
        {
            string s = "";
            if (item.active == "N")
                s = "update envelope_cover_docket set jira_id='', " +
                    "   Active='" + SqlLiteral(item.active) +
                    "',Instr='" + SqlLiteral(item.instr) +
                    "',ArtNotes='" + SqlLiteral(item.art_notes) +
                    "',AcctNotes='" + SqlLiteral(item.AcctNotes) +
                    "',Sheets='" + SqlLiteral(item.sheets) +
                    "',Location='" + SqlLiteral(item.location) +
                    "',Name='" + SqlLiteral(item.name) +
                    "' where DocketNum = " + docket_num.ToString();
            else
                s = "update envelope_cover_docket set Active='" + SqlLiteral(item.active) +
                "',Instr='" + SqlLiteral(item.instr) +
                "',ArtNotes='" + SqlLiteral(item.art_notes) +
                "',AcctNotes='" + SqlLiteral(item.AcctNotes) +
                "',Sheets='" + SqlLiteral(item.sheets) +
                "',Location='" + SqlLiteral(item.location) +
                "',Name='" + SqlLiteral(item.name) +
                "' where DocketNum = " + docket_num.ToString();
            this.executeSql(s);
        }
        /// <summary>
        /// Maps the UI status to a stored code: "Active" becomes "", "Pending" becomes "P", and
        /// anything else, including null, becomes "C". The reason is written to every order whose
        /// id appears in the comma list.
        /// </summary>
        public void updateEnvOrderStatus(string ids, string status, string reason)
        {
            if (status == "Active") status = "";
            else if (status == "Pending") status = "P";
            else status = "C";

            string s =
        "update envelope_order set status = '" + status + "', reason = '" + SqlLiteral(reason) + "' where id in (" + IdList(ids) + ")";
            this.executeSql(s);
        }
        /// <summary>
        /// Uses the same status mapping as updateEnvOrderStatus, but targets orders by order number
        /// and mailing instead of an id list.
        /// </summary>
        public void updateEnvOrderStatusByOrderIDandMailing(int DocketOrderID, int DocketMailingID, string status, string reason)
        {
            if (status == "Active") status = "";
            else if (status == "Pending") status = "P";
            else status = "C";

            string s =
        "update envelope_order set status = '" + status + "', reason = '" + SqlLiteral(reason) + "' where order_num = "+ DocketOrderID.ToString() +" and mailing_id = "+ DocketMailingID.ToString();
            this.executeSql(s);
        }
        /// <summary>
        /// Writes each item's status to envelope_order, then updates the NonActive flag of each
        /// docket touched. The branch is chosen from the first item's status alone, so all items in
        /// a batch are expected to share it. An empty list makes the items[0] lookup throw.
        /// </summary>
        public void UpdateEnvMalingsStatus(List<VELNOZO.CRM.Service.Contracts.DTO.EnvelopsOrder> items)
        {
            List<int> tmp_docket_num = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                SqlConnection conn = new SqlConnection(m_conn_str);
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();

                string s = "Update envelope_order set status = @status where id = " + items[i].Id.ToString();
                cmd.CommandText = s;
                cmd.Parameters.AddWithValue("@status", items[i].Status ?? "");
                cmd.ExecuteNonQuery();
                // Collects each docket number once. DocketNum.Value throws when an item has no
                // docket.
                if (!tmp_docket_num.Contains(items[i].DocketNum.Value))
                    tmp_docket_num.Add(items[i].DocketNum.Value);
                conn.Close();
            }

            // For any status other than "C", every touched docket is marked active again with
            // NonActive 'False'.
            if (items[0].Status.Trim() != "C")
            {
                foreach (int key in tmp_docket_num)
                {
                    UpdateDocketStat(key, "False");
                }
            }
            else
            {
                foreach (int key in tmp_docket_num)
                {
                    // A docket becomes NonActive only when this batch holds as many items for it
                    // as envelopedocket has rows. For example, 3 rows and 3 cancelled items give
                    // 'True', while 2 items leave the docket unchanged.
                    List<VELNOZO.CRM.Service.Contracts.DTO.EnvelopsOrder> tmp = items.Where(p => p.DocketNum == key).ToList();
                    int j = DocketsRecords(key);
                    if (tmp.Count == j)
                        UpdateDocketStat(key, "True");
                }
            }
        }

        /// <summary>
        /// Stores the text 'True' or 'False' in NonActive on every envelopedocket row with this
        /// number.
        /// </summary>
        private void UpdateDocketStat(int dock_num, string active)
        {
            string s = "Update envelopedocket set NonActive = '" + active + "' where DocketNumber = " + dock_num.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            cmd.CommandText = s;
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Counts the envelopedocket rows with this docket number; UpdateEnvMalingsStatus compares
        /// the count with its batch.
        /// </summary>
        private int DocketsRecords(int dock_num)
        {
            DataTable dt = new DataTable();
            string s = "select count(*) as result from envelopedocket where docketnumber = " + dock_num.ToString();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(s, conn));
            adapter.Fill(dt);
            return Convert.ToInt32(dt.Rows[0]["result"].ToString());
        }

        /// <summary>
        /// Turns a comma list into integers separated by commas. For example, " 4, 17,,9 " becomes
        /// "4,17,9" and "+5" becomes "5". Blank entries are dropped, null gives an empty string,
        /// and a non-numeric entry throws FormatException.
        /// </summary>
        private static string IdList(string ids)
        {
            return string.Join(",", (ids ?? "").Split(',')
                .Where(p => p.Trim() != string.Empty)
                .Select(p => int.Parse(p.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside a '...' SQL literal, turning O'Neil
        /// into O''Neil. Convert.ToString turns null into an empty string.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
