/*
 * Reads and writes CRM records in SQL Server: lead and sale notes, release circulation and
 * approval lists, per-sales-detail lookups (booking type, artwork package and rate, tax), division
 * reporting, statement-of-mailing lookups and billing contact upserts. Each method builds its own
 * SqlConnection from m_conn_str and fills a DataTable through SqlDataAdapter, which opens and
 * closes the connection itself, then maps columns into DTOs or scalars. Division values and the
 * SOM number travel as SQL parameters, integer ids are formatted into the SQL text and
 * comma-separated id lists pass through ToSafeIdList first. Most lookups that match nothing return
 * an empty list or DTO, an empty string, 0, -1 or false rather than throwing. Billing saves run
 * SaveContactDetailsBilling, then IsContactBillingExist, then either UpdateContactDetailsBill or
 * InsertContactDetailsBill, both of which write through a SqlCommandBuilder on a DataSet.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns every note for one lead, newest first, each mapped into a leadnote; an unknown
        /// lead gives an empty list.
        /// </summary>
        public List<leadnote> GetLeadNoteByLeadID(int lead_id)
        {
            List<leadnote> n_list = new List<leadnote>();

            // The left join keeps notes whose loggedBy has no matching user; for those rows the
            // concatenated Rep name comes back NULL.
            string sql = @"select u.fname + ' ' + u.lname as Rep, sn.note, sn.seq_id, sn.leadid, sn.active, sn.loggedBy, sn.loggedDate, sn.type from leadnotes sn 
                  left join users u on u.id = sn.loggedBy where sn.leadid = " + lead_id.ToString() + " order by sn.loggedDate desc";
            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);

            for (int i = 0; i < tab.Rows.Count; i++)
            {
                leadnote ls = new leadnote();
                // Values are converted through their string form, so a NULL seq_id, leadid or
                // loggedBy becomes "" and Convert.ToInt32 throws a FormatException that ends the
                // whole call.
                ls.seq_id = Convert.ToInt32(tab.Rows[i]["seq_id"].ToString());
                ls.note = tab.Rows[i]["note"].ToString().Trim();
                ls.leadid = Convert.ToInt32(tab.Rows[i]["leadid"].ToString());
                ls.active = tab.Rows[i]["active"].ToString();
                ls.loggedDate = Convert.ToDateTime(tab.Rows[i]["loggedDate"].ToString());
                // type is filled from the Rep column, so it holds the logging user's "fname lname"
                // text, or "" when the user join found nothing.
                ls.type = tab.Rows[i]["rep"].ToString();
                ls.loggedBy = Convert.ToInt32(tab.Rows[i]["loggedBy"].ToString());

                n_list.Add(ls);
            }

            return n_list;
        }

        /// <summary>
        /// Sums the circulation of the releases whose ids appear in a comma-separated string and
        /// returns the total as an int.
        /// </summary>
        public int GetCirculationByRelease(string ids)
        {
            // A blank or whitespace-only list returns 0 without touching the database; a null list
            // throws on Trim.
            if (ids.Trim() == string.Empty)
            {
                return 0;
            }
            // For ids "3, 7" the query becomes "... where id in(" followed by the ToSafeIdList
            // result and ")".
            string sql = @"select sum(circulation) as result from releaseschedule where id in(" + ToSafeIdList(ids) + ")";
            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);
            // SUM always yields exactly one row, so Rows[0] is present; DataTable resolves
            // "Result" to the "result" alias because column lookup by name ignores case. When no
            // ids match, SUM is NULL, the string is empty and 0 is returned.
            string t = tab.Rows[0]["Result"].ToString();

            if (t.Trim() == String.Empty)
            {
                return 0;
            }

            return Convert.ToInt32(t.Trim());
        }

        /// <summary>
        /// Returns a raw DataTable of client, rep, coordinator, page, subtotal and issue id for
        /// production rows on active releases; releaseID narrows the list to one release.
        /// </summary>
        public DataTable GetApprDetail(string area, int? releaseID)
        {
            string whereCond = "";
            if (releaseID.HasValue)
            {
                // With releaseID 42 the text " rs.id = 42" is spliced in place of the
                // @releaseIDCond token by the Replace call below; this is plain text substitution,
                // not a SQL parameter.
                whereCond = " rs.id = " + releaseID;
            }

            // Rows are kept only when p.art_so is NULL, the release is active and contractCanceled
            // is NULL or none of the eight listed codes; the same status filter appears in
            // GetTotalForSalesPerMailingFR when what_show is 1.
            string sql = @"select cd.companyname as ClientName, u.fname + ' ' + u.lname AS RepFullName, u1.fname + ' ' + u1.lname AS CoordFullName, pr.page, sd.subtotal as SubTotal, p.jira_id as JiraID
from production p
left join salesdetails sd on sd.id = p.salesdetail_id
left join salesheader sh on sd.salesheader_id = sh.id
left join contactdetails cd on sh.lead_id = cd.id
left join releaseschedule rs on sd.release_id = rs.id
left join areas a on rs.area_id = a.id
left join RSProduction rsp on rsp.ReleaseID = rs.id
left join users u on sh.assignedto = u.id
left join users u1 on sh.coordID = u1.id
left join pagerequest pr on pr.id = sd.pagerequest
where @releaseIDCond and p.art_so is null and rs.active = 'Y' and ((contractCanceled <> 'C' and  contractCanceled <> 'P' and  contractCanceled <> 'L' and  contractCanceled <> 'Q' and  contractCanceled <> 'A' and  contractCanceled <> 'R' and  contractCanceled <> 'S' and  contractCanceled <> 'D' ) or contractCanceled is null)".Replace("@releaseIDCond", whereCond);
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));

            DataTable tab = new DataTable();
            dataadp.Fill(tab);
            // Columns keep the SQL aliases (ClientName, RepFullName, CoordFullName, page,
            // SubTotal, JiraID), which callers index by name.
            return tab;
        }

        /// <summary>
        /// Same shape and mapping as GetLeadNoteByLeadID, but reads the salenotes table and returns
        /// salenote objects.
        /// </summary>
        public List<salenote> GetSaleNoteByLeadID(int lead_id)
        {
            List<salenote> n_list = new List<salenote>();

            string sql = @"select u.fname + ' ' + u.lname as Rep, sn.note, sn.seq_id, sn.leadid, sn.active, sn.loggedBy, sn.loggedDate, sn.type from salenotes sn 
                  left join users u on u.id = sn.loggedBy where sn.leadid = " + lead_id.ToString() + " order by sn.loggedDate desc";

            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);

            for (int i = 0; i < tab.Rows.Count; i++)
            {
                salenote ls = new salenote();
                ls.seq_id = Convert.ToInt32(tab.Rows[i]["seq_id"].ToString());
                ls.note = tab.Rows[i]["note"].ToString().Trim();
                ls.leadid = Convert.ToInt32(tab.Rows[i]["leadid"].ToString());
                ls.active = tab.Rows[i]["active"].ToString();
                ls.loggedDate = Convert.ToDateTime(tab.Rows[i]["loggedDate"].ToString());
                // As with lead notes, type receives the Rep full name rather than sn.type.
                ls.type = tab.Rows[i]["rep"].ToString();
                ls.loggedBy = Convert.ToInt32(tab.Rows[i]["loggedBy"].ToString());

                n_list.Add(ls);
            }

            return n_list;
        }

        /// <summary>
        /// Looks up the booking type of one sales detail; an unknown detail id returns a new,
        /// unfilled BookingTypeDTO.
        /// </summary>
        public BookingTypeDTO GetBookingTypeBySalesDetailID(int Id)
        {
            // ISNULL makes a detail with no bookingType_id join to booking type 1, so a found
            // detail normally yields a row even when no type was chosen.
            string sql = @"Select bt.* from salesdetails sd             
                                left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id where sd.ID = " + Id.ToString();
            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);
            BookingTypeDTO ret = new BookingTypeDTO();
            if (tab.Rows.Count == 0)
            {
                return ret;
            }

            ret.ID = Convert.ToInt32(tab.Rows[0]["ID"].ToString());
            ret.Name = tab.Rows[0]["Name"].ToString();
            // IsDef keeps the Def column as text, so callers compare strings rather than a bool.
            ret.IsDef = tab.Rows[0]["Def"].ToString();

            return ret;
        }

        /// <summary>
        /// Returns the design option name for one sales detail; both an unknown detail and a detail
        /// without a matching design option give "".
        /// </summary>
        public string GetArtWorkPackageBySalesDetailID(int Id)
        {
            string sql = @"Select d.Name from salesdetails sd 
            left join designOptions d on sd.designOpt_id = d.id where sd.ID = " + Id.ToString();
            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);
            string ret = "";
            if (tab.Rows.Count == 0)
            {
                return ret;
            }

            ret = tab.Rows[0]["Name"].ToString();

            return ret;
        }

        /// <summary>
        /// Returns the ArtworkRate of one sales detail as a decimal.
        /// </summary>
        public decimal GetArtWorkRateBySalesDetailID(int Id)
        {
            string sql = @"Select ArtworkRate from salesdetails where ID = " + Id.ToString();
            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);
            decimal ret;
            ret = 0;

            // Both an unknown detail and a NULL rate (which ToString turns into "") produce 0
            // instead of an exception.
            if (tab.Rows.Count == 0)
            {
                return ret;
            }

            var t = tab.Rows[0]["ArtworkRate"].ToString();

            if (t.Trim() == string.Empty)
            {
                return ret;
            }

            ret = Convert.ToDecimal(t.Trim());

            return ret;
        }

        /// <summary>
        /// Returns the tax rate applied to a sales detail, derived from its release's release_day
        /// value.
        /// </summary>
        public decimal GetTaxBySalesDetailID(int Id)
        {
            // Example: release_day 'HST' gives 0.13, 'GST' gives 0.05, any other value 0. The
            // inner join means a detail without a matching release returns no row, and the method
            // returns 0.
            string sql = @"Select Case when rs.release_day = 'GST' then 0.05 when rs.release_day = 'HST' then 0.13 else 0 END as Tax 
            from salesdetails sd inner join releaseschedule rs on rs.id = sd.release_id where sd.ID = " + Id.ToString();
            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);

            decimal ret;
            ret = 0;

            if (tab.Rows.Count == 0)
            {
                return ret;
            }

            var t = tab.Rows[0]["Tax"].ToString();

            if (t.Trim() == string.Empty)
            {
                return ret;
            }

            // The rate is read back through its string form, so 0.13 parses as 0.13m.
            ret = Convert.ToDecimal(t.Trim());

            return ret;
        }

        /// <summary>
        /// Lists the distinct active releases, with publication, mailing group and tag data, that
        /// belong to a division, ordered by DisplayCode.
        /// </summary>
        public List<FranchiseProductionDataDTO> GetWholeFranchiseData(string division)
        {
            // A release matches when the division equals the publishing company's name, the
            // mailing tag's division or the division of any contact with a sale on that release.
            string pd = @" and (c.companyName = @division or mtg.Division = @division" +
                @"  or cd.division = @division)";

            List<FranchiseProductionDataDTO> done = new List<FranchiseProductionDataDTO>();
            System.Globalization.DateTimeFormatInfo dtfi = new System.Globalization.DateTimeFormatInfo();
            // DISTINCT collapses the duplicates produced by joining every sales detail of a
            // release; without it each release would repeat once per sale.
            string sql = @"select distinct rs.mailingyear as mailingYear, publ.id as PublID, publ.name as PublName, rs.id as releaseID, rs.mailingGroup as MailingGroup, mg.mailingName, rs.displaycode as DisplayCode, rs.MailingTagID as TagID, mtg.Name as TagName, 
rs.release_month_num  
from publications publ
left join company c on c.companyId = publ.companyId
left join releaseschedule rs on rs.publication_id = publ.id
left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup
left join Magazines_Tag mtg on mtg.ID = rs.MailingTagID
left join salesdetails sd on sd.release_id = rs.id

left join salesheader sh on sh.id = sd.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id

where rs.active = 'Y' @divparamstr  order by DisplayCode".Replace("@divparamstr", pd);

            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            // division is sent as a real SQL parameter, and a null division is sent as "" so the
            // parameter always has a value.
            cmd.Parameters.AddWithValue("@division", division ?? string.Empty);
            SqlDataAdapter dataadp = new SqlDataAdapter(cmd);
            dataadp.Fill(tab);

            for (int i = 0; i < tab.Rows.Count; i++)
            {
                FranchiseProductionDataDTO domain = new FranchiseProductionDataDTO();
                // Every numeric column goes through ToString and Convert.ToInt32, so a NULL
                // produced by the left joins (for example a release without a tag) throws a
                // FormatException.
                domain.PublID = Convert.ToInt32(tab.Rows[i]["PublID"].ToString());
                domain.PublName = tab.Rows[i]["PublName"].ToString();
                domain.releaseID = Convert.ToInt32(tab.Rows[i]["releaseid"].ToString());
                domain.MailingGroup = Convert.ToInt32(tab.Rows[i]["mailingGroup"].ToString());
                domain.MailingName = tab.Rows[i]["mailingName"].ToString();
                domain.DisplayCode = tab.Rows[i]["DisplayCode"].ToString();
                domain.TagID = Convert.ToInt32(tab.Rows[i]["TAGID"].ToString());
                domain.TagName = tab.Rows[i]["TagName"].ToString();
                domain.Release_Month_Num = Convert.ToInt32(tab.Rows[i]["release_month_num"].ToString());
                // GetMonthName on a fresh DateTimeFormatInfo returns invariant English names; for
                // release_month_num 3 it gives "March", cut to "Mar", and TagName1 becomes
                // mailingName + "-Mar". Month numbers must be 1 to 12, because 0 throws and 13
                // yields "" whose Substring fails.
                domain.TagName1 = domain.MailingName + "-" + dtfi.GetMonthName(domain.Release_Month_Num).Substring(0, 3);
                domain.Month = dtfi.GetMonthName(domain.Release_Month_Num).Substring(0, 3);
                domain.Year = Convert.ToInt32(tab.Rows[i]["mailingYear"].ToString());
                done.Add(domain);
            }

            return done;
        }

        /// <summary>
        /// Sums sd.subtotal over sales on the selected mailing groups, narrowed by payment type,
        /// rep, contract status, active flag, payment method, tags and a division rule chosen by
        /// flag; returns 0 when nothing matches.
        /// </summary>
        public decimal GetTotalForSalesPerMailingFR(bool flag, string div, string tags, string rids, int pmethod_id,
            bool show_all_mailings, int selected_rep, int what_show, string paymentTypeIds, string mailingIdList, bool isRepVersion, int repid = -1)
        {
            DataTable tab = new DataTable();
            string what = "select sum (sd.subtotal) as result ";

            // The inner joins drop any sale missing its production row, user, release, category,
            // page request, payment type detail, publication, payment type or area, so such sales
            // never enter the sum; the left-joined tables only feed filters.
            string from = @"FROM contactdetails AS cd INNER JOIN ";
            from += @"salesheader AS sh ON cd.id = sh.lead_id INNER JOIN ";
            from += @"salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN ";
            from += @"production AS p ON sd.id = p.salesdetail_id INNER JOIN ";
            from += @"users AS u ON sh.assignedto = u.id INNER JOIN ";
            from += @"releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN ";
            from += @"categories AS c ON c.id = sh.category_id INNER JOIN ";
            from += @"pagerequest AS pr ON pr.id = sd.pagerequest inner join ";
            from += @"paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            from += @"publications publ on publ.id = rs.publication_id inner join ";
            from += @"paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id ";
            from += @"inner join areas ar on ar.id = rs.area_id ";
            from += @"left join clientstatus cs on cs.statusId = cd.clientStatus ";
            from += @"left join source sour on sour.id = sh.leadsourceid ";
            from += @"left join users u2 on u.supervisorId = u2.id ";
            from += @"left join company comp on comp.companyId = publ.companyId ";
            from += @"left join PaymentMethod pm on pm.id = sd.PaymentMethodID ";
            from += @"left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";

            // @mailinggroupid is a text token replaced below with the ToSafeIdList result of
            // mailingIdList, not a SQL parameter.
            string where = "WHERE (sd.release_id IN (SELECT id FROM releaseschedule WHERE (mailingGroup in (@mailinggroupid)))) ";

            // The rep version accepts any payment type detail; otherwise the sale's detail id must
            // appear in paymentTypeIds.
            if (isRepVersion)
            {
                where += "and ptd.ptd_id in(select ptd_id from paymenttypedetail) ";
            }
            else
            {
                where += "and ptd.ptd_id in(@paymenttypeid) ";
                where = where.Replace("@paymenttypeid", ToSafeIdList(paymentTypeIds));
            }


            where = where.Replace("@mailinggroupid", ToSafeIdList(mailingIdList));
            // A positive repid limits the sum to sales assigned to that rep; invariant formatting
            // keeps the number as plain digits.
            if (repid > 0)
            {
                where += "and sh.assignedto = @repid ";
                where = where.Replace("@repid", repid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // what_show 1 keeps active contracts (status NULL or none of the eight codes), 2 keeps
            // only 'C', 3 only 'P'; any other value adds no status filter.
            if (what_show == 1)
            {
                where += " and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            }
            else if (what_show == 2)
            {
                where += " and sd.contractCanceled = 'C' ";
            }
            else if (what_show == 3)
            {
                where += " and sd.contractCanceled = 'P' ";
            }

            // A positive selected_rep takes precedence and the rids list is then ignored; with
            // both repid and selected_rep set, both assignedto conditions apply together.
            if (selected_rep > 0)
            {
                where += " and sh.assignedto = " + selected_rep.ToString();
            }
            else if (rids.Trim() != string.Empty)
            {
                where += " and sh.assignedto in(" + ToSafeIdList(rids) + ") ";
            }

            // The active-release filter is added only when show_all_mailings is true.
            if (show_all_mailings)
            {
                where += " and rs.active = 'Y'";
            }

            // -99 means any payment method; every other value, including 0, filters on
            // PaymentMethodID.
            if (pmethod_id != -99)
            {
                where += " and sd.PaymentMethodID = " + pmethod_id.ToString() + " ";
            }

            // A blank tags string adds no tag filter; a null one throws on Trim, as does a null
            // rids above.
            if (tags.Trim() != string.Empty)
            {
                where += " and rs.MailingTagID in(" + ToSafeIdList(tags) + ") ";
            }



            // With flag true the two OR branches only differ on mt.Division, so they reduce to
            // cd.Division = @div with a non-NULL tag division. With flag false the contact must be
            // outside the division while the mailing tag is inside it.
            if (flag)
            {
                where += " and ((cd.Division = @div and mt.Division = @div) or (cd.Division = @div and mt.Division <> @div))";
            }
            else
            {
                where += " and cd.Division <> @div and mt.Division = @div";
            }
           

            string sql = what + from + where;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            // @div is the only real SQL parameter; a null div is sent as "".
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            SqlDataAdapter dataadp = new SqlDataAdapter(cmd);
            dataadp.Fill(tab);

            decimal ret;
            ret = 0;

            // SUM returns one row even with no matches, and its NULL becomes "" which returns 0
            // below.
            if (tab.Rows.Count == 0)
            {
                return ret;
            }

            var t = tab.Rows[0]["result"].ToString();

            if (t.Trim() == string.Empty)
            {
                return ret;
            }

            ret = Convert.ToDecimal(t.Trim());

            return ret;
        }

        /// <summary>
        /// Returns the publication_id of the first release, by publication name, whose mailing tag
        /// belongs to the division, or -1 when there is none.
        /// </summary>
        public int GetFirstPublFR(string div)
        {
            // The WHERE on mt.Division discards rows where the left joins found no release or tag,
            // so only publications with a tagged release can be returned.
            string sql = @"select distinct publ.name, rs.* from publications publ 
left join releaseschedule rs on rs.publication_id = publ.id
left join Magazines_Tag mt on mt.ID = rs.MailingTagID where mt.Division = @div order by publ.name";

            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@div", div ?? string.Empty);
            SqlDataAdapter dataadp = new SqlDataAdapter(cmd);
            dataadp.Fill(tab);

            int ret = -1;

            if (tab.Rows.Count > 0)
            {
                // Only Rows[0] is read, so with several releases of the alphabetically first
                // publication the id comes from whichever of them sorts first.
                ret = Convert.ToInt32(tab.Rows[0]["publication_id"].ToString());
            }

            return ret;
        }

        /// <summary>
        /// Appends a row to contactdetails_import_log with the lead id and a result text, executed
        /// through executeSql.
        /// </summary>
        public void SaveImportLog(int lead_id, string result)
        {
            // Single quotes are doubled, so a result such as "O'Neil" is stored intact inside the
            // quoted literal; null becomes an empty string.
            string sql = @"insert into contactdetails_import_log(lead_id, result) values(" + lead_id.ToString() + ",'" + (result ?? string.Empty).Replace("'", "''") + "')";

            this.executeSql(sql);
        }

        /// <summary>
        /// Upserts billing details: when a contactdetails_billing row exists for the lead it is
        /// updated, otherwise a new one is inserted.
        /// </summary>
        public void SaveContactDetailsBilling(int lead_id, ContactDetailsBillingDTO cdbdto)
        {
            if (IsContactBillingExist(lead_id) == true)
            {
                UpdateContactDetailsBill(lead_id, cdbdto);
            }
            else
            {
                InsertContactDetailsBill(lead_id, cdbdto);
            }
        }

        /// <summary>
        /// Inserts one contactdetails_billing row from the DTO through a DataSet and
        /// SqlCommandBuilder.
        /// </summary>
        private void InsertContactDetailsBill(int lead_id, ContactDetailsBillingDTO cdbdto)
        {
            // top(0) returns no data but gives the adapter the table's columns, so NewRow below
            // has the right schema and the builder has a SELECT to derive an INSERT from.
            string sql = @"select top(0) * from contactdetails_billing";

            try
            {
                SqlConnection conn = new SqlConnection(m_conn_str);

                SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
                System.Data.DataSet myDataSet = new DataSet();

                dataadp.Fill(myDataSet, "contactdetails_billing");

                // Creating the builder ties it to dataadp, which lets Update generate the INSERT
                // command; it must exist before Update runs.
                SqlCommandBuilder sbuilder = new SqlCommandBuilder(dataadp);


                DataRow row = myDataSet.Tables["contactdetails_billing"].NewRow();

                // LeadID is taken from the DTO, not from the lead_id argument, so the two must
                // agree for the row to belong to the intended lead.
                row["LeadID"] = cdbdto.LeadID;
                if (cdbdto.BillContactName != null)
                {
                    row["BillContactName"] = cdbdto.BillContactName;
                }
                else
                {
                    row["BillContactName"] = DBNull.Value;
                }
                if (cdbdto.BillAddr != null)
                {
                    row["BillAddr"] = cdbdto.BillAddr;
                }
                else
                {
                    row["BillAddr"] = DBNull.Value;
                }
                if (cdbdto.BillCity != null)
                {
                    row["BillCity"] = cdbdto.BillCity;
                }
                else
                {
                    row["BillCity"] = DBNull.Value;
                }
                if (cdbdto.BillProvince != null)
                {
                    row["BillProvince"] = cdbdto.BillProvince;
                }
                else
                {
                    row["BillProvince"] = DBNull.Value;
                }

                if (cdbdto.BillPostal != null)
                {
                    row["BillPostal"] = cdbdto.BillPostal;
                }
                else
                {
                    row["BillPostal"] = DBNull.Value;
                }
                if (cdbdto.BillPhone != null)
                {
                    row["BillPhone"] = cdbdto.BillPhone;
                }
                else
                {
                    row["BillPhone"] = DBNull.Value;
                }
                if (cdbdto.BillFax != null)
                {
                    row["BillFax"] = cdbdto.BillFax;
                }
                else
                {
                    row["BillFax"] = DBNull.Value;
                }
                if (cdbdto.BillEmail != null)
                {
                    row["BillEmail"] = cdbdto.BillEmail;
                }
                else
                {
                    row["BillEmail"] = DBNull.Value;
                }
                // The two flags are stored as the strings "True" and "False", never as NULL.
                if (cdbdto.BillOptOut == true)
                {
                    row["BillOptOut"] = "True";
                }
                else
                {
                    row["BillOptOut"] = "False";
                }
                if (cdbdto.BillExclFromQB == true)
                {
                    row["BillExclFromQB"] = "True";
                }
                else
                {
                    row["BillExclFromQB"] = "False";
                }
                if (cdbdto.BillAddr2 != null)
                {
                    row["BillAddr2"] = cdbdto.BillAddr2;
                }
                else
                {
                    row["BillAddr2"] = DBNull.Value;
                }
                if (cdbdto.BillCountry != null)
                {
                    row["BillCountry"] = cdbdto.BillCountry;
                }
                else
                {
                    row["BillCountry"] = DBNull.Value;
                }
                // Term and payment method fields are assigned without a null check, as given by
                // the DTO.
                row["BillTermID"] = cdbdto.BillTermID;
                row["BillTermName"] = cdbdto.BillTermName;
                row["PrefPaymentMethod"] = cdbdto.PrefPaymentMethod;

                // Add the row to the rows collection.
                myDataSet.Tables["contactdetails_billing"].Rows.Add(row);

                // Update the database.
                dataadp.Update(myDataSet, "contactdetails_billing");
            }
            catch (Exception ex)
            {
                // Any exception, including a failed database insert, is caught and only its stack
                // trace written to the console, so callers cannot tell whether the row was saved.
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Overwrites the lead's existing billing row with the DTO values and saves it through a
        /// SqlCommandBuilder-generated UPDATE.
        /// </summary>
        private void UpdateContactDetailsBill(int lead_id, ContactDetailsBillingDTO cdbdto)
        {
            // The builder can only derive an UPDATE when this SELECT returns key information for
            // contactdetails_billing.
            string sql = @"select * from contactdetails_billing where LeadID = " + lead_id.ToString();

            try
            {
                SqlConnection conn = new SqlConnection(m_conn_str);

                SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
                System.Data.DataSet myDataSet = new DataSet();

                dataadp.Fill(myDataSet, "contactdetails_billing");

                SqlCommandBuilder sbuilder = new SqlCommandBuilder(dataadp);


                // A null BillContactName leaves the stored name unchanged, while null values for
                // the other text fields below clear their columns to NULL.
                if (cdbdto.BillContactName != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillContactName"] = cdbdto.BillContactName;
                }
                if (cdbdto.BillAddr != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillAddr"] = cdbdto.BillAddr;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillAddr"] = DBNull.Value;
                }

                if (cdbdto.BillCity != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillCity"] = cdbdto.BillCity;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillCity"] = DBNull.Value;
                }

                if (cdbdto.BillProvince != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillProvince"] = cdbdto.BillProvince;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillProvince"] = DBNull.Value;
                }

                if (cdbdto.BillPostal != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillPostal"] = cdbdto.BillPostal;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillPostal"] = DBNull.Value;
                }

                if (cdbdto.BillPhone != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillPhone"] = cdbdto.BillPhone;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillPhone"] = DBNull.Value;
                }

                if (cdbdto.BillFax != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillFax"] = cdbdto.BillFax;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillFax"] = DBNull.Value;
                }

                if (cdbdto.BillEmail != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillEmail"] = cdbdto.BillEmail;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillEmail"] = DBNull.Value;
                }

                // Here the two flags are assigned as bool values, leaving the conversion to the
                // column's type.
                myDataSet.Tables["contactdetails_billing"].Rows[0]["BillOptOut"] = cdbdto.BillOptOut;
                myDataSet.Tables["contactdetails_billing"].Rows[0]["BillExclFromQB"] = cdbdto.BillExclFromQB;

                if (cdbdto.BillAddr2 != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillAddr2"] = cdbdto.BillAddr2;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillAddr2"] = DBNull.Value;
                }

                if (cdbdto.BillCountry != null)
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillCountry"] = cdbdto.BillCountry;
                }
                else
                {
                    myDataSet.Tables["contactdetails_billing"].Rows[0]["BillCountry"] = DBNull.Value;
                }

                myDataSet.Tables["contactdetails_billing"].Rows[0]["BillTermID"] = cdbdto.BillTermID;

                myDataSet.Tables["contactdetails_billing"].Rows[0]["BillTermName"] = cdbdto.BillTermName;

                // Only Rows[0] is edited; when no row exists the indexer throws and the catch
                // below absorbs it.
                myDataSet.Tables["contactdetails_billing"].Rows[0]["PrefPaymentmethod"] = cdbdto.PrefPaymentMethod;

                // Update the database.
                dataadp.Update(myDataSet, "contactdetails_billing");
            }
            catch (Exception ex)
            {
                // As with inserts, failures are swallowed after printing the stack trace.
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Looks up a statement of mailing by its SOM number and reports whether it exists; ext is
        /// always assigned, and is filled only when true is returned.
        /// </summary>
        public bool IsSomExists(string som,out SOMEDTO ext, string type)
        {

            // disp depends on the detail type: 'M' gives the release display code, 'C' the cover
            // docket zone, any other type the company name reached through the envelope docket,
            // order, sales header and contact.
            string sql = @"select u.fname + ' ' + u.lname as CRBy, som.psc_delivered , som.date_created, somd.type, som.som, case when somd.type = 'M' then (select distinct displaycode from releaseschedule where id = somd.key_number ) when somd.type = 'C' then (select distinct zone from envelope_cover_docket where DocketNum = somd.key_number) else (select distinct cd.companyname  from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketNumber = somd.key_number)  end as disp
from statement_of_mailing som
left join users u on u.id = som.created_by
left join statement_of_mailing_details somd on somd.somid = som.id
where som.som = @somparam";


            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@somparam", som ?? string.Empty);
            SqlDataAdapter dataadp = new SqlDataAdapter(cmd);
            dataadp.Fill(tab);
            // ext starts as a new, empty SOMEDTO so the out parameter is set even when nothing is
            // found.
            ext = new SOMEDTO();

            // The left join to details can return one row per detail; only the first row feeds
            // ext.
            if (tab.Rows.Count != 0)
            {
                ext.Name = tab.Rows[0]["disp"].ToString();
                if (tab.Rows[0]["psc_delivered"].ToString() != string.Empty)
                {
                    // A NULL psc_delivered becomes "" and is stored as 0 rather than failing the
                    // conversion.
                    ext.QTYDelivered = Convert.ToInt32(tab.Rows[0]["psc_delivered"].ToString());
                }
                else
                {
                    ext.QTYDelivered = 0;
                }
                
                ext.User = tab.Rows[0]["crby"].ToString();
                // date_created is parsed from its string form, so a NULL date would throw here.
                ext.DateCreated = Convert.ToDateTime(tab.Rows[0]["date_created"].ToString());
                return true;
                
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether a billing row exists for the lead.
        /// </summary>
        private bool IsContactBillingExist(int lead_id)
        {
            string sql = @"select count(0) as res from contactdetails_billing where LeadID = " + lead_id.ToString();

            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);

            // COUNT always returns one row, so Rows[0] is safe; any count other than "0" means at
            // least one row.
            if (tab.Rows[0]["res"].ToString() != "0")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns true only when the lead exists and its art phone, art name and eight billing
        /// fields are all non-blank after trimming.
        /// </summary>
        public bool IsArtAndBillDataExists(int lead_id)
        {
            // The left join keeps a lead with no billing row; its billing columns come back NULL,
            // read as "", and make the check fail.
            string sql = @"select cd.id, cd.companyname, cd.artphone, cd.artname, cdb.BillAddr, cdb.PrefPaymentMethod, cdb.BillTermID, cdb.BillCity, cdb.BillPhone, 
cdb.BillPostal, cdb.BillCountry, cdb.BillProvince, cdb.LeadID from contactdetails cd
left join contactdetails_billing cdb on cdb.LeadID = cd.id
where cd.id = " + lead_id.ToString();

            DataTable tab = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter dataadp = new SqlDataAdapter(new SqlCommand(sql, conn));
            dataadp.Fill(tab);

            // An unknown lead id gives no row and counts as incomplete.
            if (tab.Rows.Count == 0)
            {
                return false;
            }

            var artphone = tab.Rows[0]["artphone"].ToString().Trim();
            var artname = tab.Rows[0]["artname"].ToString().Trim();
            var BillAddr = tab.Rows[0]["BillAddr"].ToString().Trim();
            var PrefPaymentMethod = tab.Rows[0]["PrefPaymentMethod"].ToString().Trim();
            var BillTermID = tab.Rows[0]["BillTermID"].ToString().Trim();
            var BillCity = tab.Rows[0]["BillCity"].ToString().Trim();
            var BillPhone = tab.Rows[0]["BillPhone"].ToString().Trim();
            var BillPostal = tab.Rows[0]["BillPostal"].ToString().Trim();
            var BillCountry = tab.Rows[0]["BillCountry"].ToString().Trim();
            var BillProvince = tab.Rows[0]["BillProvince"].ToString().Trim();

            // Any single blank field, for example an empty BillPostal, makes the result false.
            if (BillAddr == string.Empty ||
                artphone == string.Empty ||
                artname == string.Empty ||
                BillAddr == string.Empty ||
                PrefPaymentMethod == string.Empty ||
                BillTermID == string.Empty ||
                BillCity == string.Empty ||
                BillPhone == string.Empty ||
                BillPostal == string.Empty ||
                BillCountry == string.Empty ||
                BillProvince == string.Empty)
            {
                return false;
            }

            return true;

        }

    }
}
