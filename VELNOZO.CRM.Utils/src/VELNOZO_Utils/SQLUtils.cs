/*
 * Reads two sales reports on envelope orders from SQL Server, each as a DataTable with one row per
 * order, already priced with subtotal, tax and total. Each method first builds optional SQL filter
 * fragments from its arguments, registering values as parameters on one shared SqlCommand. It then
 * substitutes those fragments for @-named placeholders in a fixed query template and fills a table
 * through a SqlDataAdapter. The placeholders are plain text and are swapped out before the command
 * runs, so a fragment cannot reach the query unless its placeholder name matches exactly. All
 * string filter arguments must be non-null, because each one is trimmed; an empty or whitespace
 * value turns its filter off.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Net.Http.Headers;
using System.Net.Http;
using System.IO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Reports cover orders for one year, pricing each order by summed zone circulation times
        /// the order's rate, plus tax. The string arguments are filters that apply only when
        /// non-blank. The date range needs both ends, and sales_gr picks a client status group.
        /// Each row is keyed by company, order, rep and status.
        /// </summary>
        public DataTable SalesEnvDataCovers(string selected_year, string mailings, string user, string camp, int sales_gr, string cl_filter, string enteredby, string st_date, string end_date, string tags, bool is_track_search, string track_search)
        {
            // The command is created before any filter so every fragment can register its
            // parameters on it; the SQL text is attached only at the end, once all placeholders
            // are replaced.
            SqlCommand cmd = new SqlCommand();

            #region Filters

            string tag_str = "";
            // AddListParameters is passed cmd and a prefix, and its returned text becomes the
            // contents of the IN list.
            if (tags.Trim() != string.Empty)
            {
                // EXISTS keeps a contact with several matching tags from producing one row per
                // tag.
                tag_str = " and exists (select 1 from contactdetails_tag ctf where ctf.ContactID = cd.id and ctf.TagID in(" + AddListParameters(cmd, "p_tag", tags) + ")) ";
            }

            string date_cond_str = "";
            // If only one date is given, both are ignored. CAST to DATE drops the time, so a row
            // created late on the end day still matches.
            if (st_date.Trim() != string.Empty && end_date.Trim() != string.Empty)
            {
                date_cond_str = " and CAST(eco.datecreated as DATE) between @p_st_date and @p_end_date ";
                // The dates go in as strings and SQL Server converts them for the comparison, so
                // they must be in a form it can read as a date.
                cmd.Parameters.AddWithValue("@p_st_date", st_date);
                cmd.Parameters.AddWithValue("@p_end_date", end_date);
            }

            string enterby_cond_str = "";
            if (enteredby.Trim() != string.Empty)
            {
                enterby_cond_str = " and eco.EnterBy in (" + AddListParameters(cmd, "p_enteredby", enteredby) + ") ";
            }


            string cl_cond_str = "";

            // The company filter has two modes. Without '*' the text matches anywhere in the name
            // ("acme" becomes "%acme%"). With '*', each '*' becomes the LIKE wildcard and nothing
            // is added ("ac*" becomes "ac%", a prefix match).
            if (cl_filter.Trim() != string.Empty)
            {

                if (!cl_filter.Contains("*"))
                {
                    cl_cond_str = " and cd.companyname like (@p_cl_filter) ";
                    cmd.Parameters.AddWithValue("@p_cl_filter", "%" + cl_filter + "%");
                }
                else
                {
                    cl_filter = cl_filter.Replace("*", "%");
                    cl_cond_str = " and cd.companyname like (@p_cl_filter) ";
                    cmd.Parameters.AddWithValue("@p_cl_filter", cl_filter);
                }

            }

            string camp_cond_str = "";
            if (camp.Trim() != string.Empty)
            {
                // Unlike SalesEnvData, the campaign here is a single exact match with no special
                // value.
                camp_cond_str = " and ea.campaign = @p_camp ";
                cmd.Parameters.AddWithValue("@p_camp", camp);
            }


            string user_cond_str = "";
            if (user.Trim() != string.Empty)
            {
                user_cond_str = " and u.id in (" + AddListParameters(cmd, "p_user", user) + ") ";
            }

            string mailing_cond_str = "";
            if (mailings.Trim() != string.Empty)
            {
                mailing_cond_str = " and eco.mailing_id in (" + AddListParameters(cmd, "p_mailing", mailings) + ") ";
            }

            string clientstatus_cond_str = "";

            // Group 1 also keeps contacts with no client status, 2 covers statuses 2, 3, 4 and 11,
            // 3 to 12 each select that one status, and any other value applies no status filter.
            if (sales_gr == 1)
            {
                clientstatus_cond_str = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10)) ";
            }
            else if (sales_gr == 2)
            {
                clientstatus_cond_str = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (sales_gr == 3)
            {
                clientstatus_cond_str = " and cd.clientStatus in(3) ";
            }
            else if (sales_gr == 4)
            {
                clientstatus_cond_str = " and cd.clientStatus in(4) ";
            }
            else if (sales_gr == 5)
            {
                clientstatus_cond_str = " and cd.clientStatus in(5) ";
            }
            else if (sales_gr == 6)
            {
                clientstatus_cond_str = " and cd.clientStatus in(6) ";
            }
            else if (sales_gr == 7)
            {
                clientstatus_cond_str = " and cd.clientStatus in(7) ";
            }
            else if (sales_gr == 8)
            {
                clientstatus_cond_str = " and cd.clientStatus in(8) ";
            }
            else if (sales_gr == 9)
            {
                clientstatus_cond_str = " and cd.clientStatus in(9) ";
            }
            else if (sales_gr == 10)
            {
                clientstatus_cond_str = " and cd.clientStatus in(10) ";
            }
            else if (sales_gr == 11)
            {
                clientstatus_cond_str = " and cd.clientStatus in(11) ";
            }
            else if (sales_gr == 12)
            {
                clientstatus_cond_str = " and cd.clientStatus in(12) ";
            }
            else
            {
                clientstatus_cond_str = "";
            }


            string track_cond_str = "";
            // The same search text is checked against the tracking column when is_track_search is
            // true, and against the contract number otherwise.
            if (is_track_search == true)
            {
                if (track_search.Contains("*"))
                {
                    // A pattern with some text besides '*' becomes a LIKE ("AB*" becomes "AB%"). A
                    // bare "*", even with spaces around it, trims to length 1 and applies no
                    // filter.
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and eco.Tracking like(@p_track)";
                        cmd.Parameters.AddWithValue("@p_track", track_search.Replace("*", "%"));
                    }
                    else
                    {
                        track_cond_str = "";
                    }
                }
                else if (track_search.Trim() == string.Empty)
                {
                    // An empty search means "not yet tracked": the row matches if tracking is NULL
                    // or zero-length.
                    track_cond_str = " and (eco.Tracking is null or DataLength(eco.Tracking) = 0) ";
                }
                else
                {
                    // The exact-match value is not trimmed, so surrounding spaces take part in the
                    // comparison.
                    track_cond_str = " and eco.Tracking = @p_track";
                    cmd.Parameters.AddWithValue("@p_track", track_search);
                }
            }
            else
            {
                if (track_search.Contains("*"))
                {
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and eco.ContractNum like(@p_track)";
                        cmd.Parameters.AddWithValue("@p_track", track_search.Replace("*", "%"));
                    }
                    else
                    {
                        track_cond_str = "";
                    }
                }
                else if (track_search.Trim() == string.Empty)
                {
                    // On the contract-number side, only NULL counts as empty; a zero-length value
                    // does not match here.
                    track_cond_str = " and eco.ContractNum is null";
                }
                else
                {
                    track_cond_str = " and eco.ContractNum = @p_track";
                    cmd.Parameters.AddWithValue("@p_track", track_search);
                }
            }

            // The year is always applied. The same @p_year parameter is also used by the
            // template's own ea.Year test, so both the area and the mailing must belong to the
            // selected year.
            string year_cond_str = " and em.mailingyear = @p_year ";
            cmd.Parameters.AddWithValue("@p_year", selected_year);

            #endregion
            // Pricing depends on un.flag: 2 uses circulation plus circulationapt, 0 uses
            // circulationapt only, and 1 uses circulation only; any other flag leaves QTY, SubT,
            // HST and Total NULL. For example, flag 2 with circulation 1000, circulationapt 500,
            // rate 0.1 and tax 13 gives QTY 1500, SubT 150, HST 19.5 and Total 169.5. The WHERE
            // tests on the left-joined ea drop orders whose zone has no active area for the year.
            // STUFF removes the leading ", " from the category list built by FOR XML PATH.
            string str = @"select cd.id as LID, eco.contract_date as ContractDate, c.statusId as CLID,  eco.datecreated as DateCreated, eco.datemod as DateModified, eco.changeorder as ChangeOrder, u1.fname + ' ' + u1.lname as EnteredBy, sh.id, cd.CustomNum, c1.display,STUFF((select distinct ', ' + sc.category From categories sc where sc.categorygroup = c1.id For XML Path('')),1,2,'') subcategory, em.code,  Cast(un.order_num as varchar(max)) As OrderNum, eco.ContractNum, eco.Tracking, eco.status, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,
c.statusName, ec.Name, un.rate, un.tax,

case when un.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * un.rate when un.flag = 0 then sum(isnull(ea.circulationapt,0)) * un.rate when un.flag = 1 then sum(isnull(ea.circulation,0)) * un.rate end  as SubT,
case when un.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when un.flag = 0 then sum(isnull(ea.circulationapt,0)) when un.flag = 1 then sum(isnull(ea.circulation,0)) end as QTY, 
case when un.flag = 2 then ((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * un.Rate) * un.tax) / 100 
when un.flag = 0 then ((sum(isnull(ea.circulationAPT,0)) * un.Rate) * un.tax) / 100 
when un.flag = 1 then ((sum(isnull(ea.circulation,0)) * un.Rate) * un.tax) / 100 
end as HST,
case when un.flag = 2 then (sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * un.Rate) + (((sum(isnull(ea.circulation,0) + isnull(ea.circulationAPT,0)) * un.Rate) * un.tax) / 100) 
when un.flag = 0 then (sum(isnull(ea.circulationApt,0)) * un.Rate) + (((sum(isnull(ea.circulationAPT,0)) * un.Rate) * un.tax) / 100) 
when un.flag = 1 then (sum(isnull(ea.circulation,0)) * un.Rate) + (((sum(isnull(ea.circulation,0)) * un.Rate) * un.tax) / 100) 
end as Total

from UnstuffCoversOrder un 
left join envelope_cover_order eco on eco.order_num = un.order_num and eco.cover_id = un.cover_id
left join salesheader sh on sh.id = eco.header
left join users u on u.id = sh.assignedto
left join contactdetails cd on cd.id =sh.lead_id
left join envelope_area ea on ea.zone = un.zones

--left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID
--left join envelope_area ea on ea.id = ecoa.ZoneID

left join envelope_mailing em on em.id = un.mailing_id
left join clientstatus c on c.statusId = cd.clientStatus
left join envelope_cover ec on ec.ID = un.cover_id
left join categorygroup c1 on c1.id = cd.categorygroupid
left join users u1 on u1.id = eco.EnterBy
left join (select distinct ContactID from contactdetails_tag) ct on ct.ContactID = cd.id

where ea.Year = @p_year and ea.active = 'Y' @mailing_cond_str @user_cond_str  @clientstatus_cond_str @camp_cond_str  @cl_cond_str @enterbycond_str @date_cond_str @covers_cond_str @track_cond_str @year_cond_str  group by eco.contract_date, c.statusId,  cd.id, eco.datecreated, eco.datemod, eco.changeorder, u1.fname, u1.lname, sh.id, cd.CustomNum, c1.id, c1.display, c.statusName, em.code, un.order_num, un.flag, un.Rate, u.fname, u.lname, u.shortname, cd.companyname, ec.name, eco.ContractNum, eco.Tracking, eco.status, un.tax order by cd.companyname";

            // Each Replace inserts a fragment, or an empty string, so every placeholder is gone
            // before execution; a leftover name would be sent to SQL Server as an undeclared
            // variable.
            str = str.Replace("@mailing_cond_str", mailing_cond_str);
            str = str.Replace("@user_cond_str", user_cond_str);
            str = str.Replace("@clientstatus_cond_str", clientstatus_cond_str);
            str = str.Replace("@camp_cond_str", camp_cond_str);
            str = str.Replace("@cl_cond_str", cl_cond_str);
            str = str.Replace("@enterbycond_str", enterby_cond_str);
            str = str.Replace("@date_cond_str", date_cond_str);
            // The tag fragment goes in at the slot named @covers_cond_str; the template has no
            // slot named for tags.
            str = str.Replace("@covers_cond_str", tag_str);
            str = str.Replace("@track_cond_str", track_cond_str);
            str = str.Replace("@year_cond_str", year_cond_str);


            DataTable tab = new DataTable();
            // m_conn_str is the instance's connection string. Fill opens a closed connection
            // itself and closes it again afterwards, so the method never opens it.
            SqlConnection con = new SqlConnection(m_conn_str);

            cmd.Connection = con;
            cmd.CommandText = str;

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // No CommandTimeout is set here, so the ADO.NET default limit applies; SalesEnvData
            // removes the limit instead.
            da.Fill(tab);

            return tab;
        }

        /// <summary>
        /// Reports envelope orders for one mailing year. It sums area quantities per order and
        /// prices every line item (zones, solo, print only, addressed mail, media distribution,
        /// MOBO, fulfillment, artwork, shipping, GIS) before adding tax. Each row also carries the
        /// latest docket production status and payment details. rep_gr filters on order status, and
        /// isfr limits rows to one division.
        /// </summary>
        public DataTable SalesEnvData(string tr_filter, int year, string mailings_str, string reps_str, string camp, int sales_gr, int rep_gr, string cl_filter, string enteredby, string st_date, string end_date, string tags, bool is_track_search, string track_search, bool isfr, string div)
        {
            SqlCommand cmd = new SqlCommand();

            #region Filters

            string tag_str = "";
            if (tags.Trim() != string.Empty)
            {
                // This tests the joined contactdetails_tag row directly. The extra rows this join
                // adds for contacts with several tags are merged by the inner SELECT DISTINCT,
                // because no tag column is selected.
                tag_str = " and ct.TagID in(" + AddListParameters(cmd, "p_tag", tags) + ") ";
            }

            string date_cond_str = "";
            if (st_date.Trim() != string.Empty && end_date.Trim() != string.Empty)
            {
                // Same rule as the covers report: both dates are required, and they are compared
                // against eo.date_created with the time dropped.
                date_cond_str = " and CAST(eo.date_created AS DATE) between @p_st_date and @p_end_date ";
                cmd.Parameters.AddWithValue("@p_st_date", st_date);
                cmd.Parameters.AddWithValue("@p_end_date", end_date);
            }

            string enterby_cond_str = "";
            if (enteredby.Trim() != string.Empty)
            {
                enterby_cond_str = " and eo.EnteredBy in (" + AddListParameters(cmd, "p_enteredby", enteredby) + ") ";
            }


            string cl_cond_str = "";

            if (cl_filter.Trim() != string.Empty)
            {

                if (!cl_filter.Contains("*"))
                {
                    cl_cond_str = " and cd.companyname like (@p_cl_filter) ";
                    cmd.Parameters.AddWithValue("@p_cl_filter", "%" + cl_filter + "%");
                }
                else
                {
                    cl_filter = cl_filter.Replace("*", "%");
                    cl_cond_str = " and cd.companyname like (@p_cl_filter) ";
                    cmd.Parameters.AddWithValue("@p_cl_filter", cl_filter);
                }

            }


            string mailing_cond_str = "";
            if (mailings_str.Trim() != string.Empty)
            {
                // The mailing filter uses the mailing id from the envelope_mailing join; the
                // covers report filters on the order's mailing_id column.
                mailing_cond_str = " and em.id in (" + AddListParameters(cmd, "p_mailing", mailings_str) + ") ";
            }

            string rep_cond_str = "";
            if (reps_str.Trim() != string.Empty)
            {
                // Reps are matched by the assigned user's id on the sales header.
                rep_cond_str = " and u.id in (" + AddListParameters(cmd, "p_rep", reps_str) + ") ";
            }

            string camp_cond_str = "";
            if (camp.Trim() != string.Empty)
            {
                // The text "Print & Solo" is a reserved value that selects orders with no
                // campaign; any other text is one exact campaign match.
                if (camp.Trim() == "Print & Solo")
                {
                    camp_cond_str = " and campaign is null ";
                }
                else
                {
                    camp_cond_str = " and campaign in ( @p_camp )";
                    cmd.Parameters.AddWithValue("@p_camp", camp);
                }
            }

            string rep_group_cond_str = "";

            // rep_gr 0 drops statuses L, Q, A, R, S and D. The explicit "or eo.status is null" is
            // needed because <> against NULL is never true, so orders without a status would
            // otherwise vanish.
            if (rep_gr == 0)
            {
                rep_group_cond_str = " and " +
                    " ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }

            else if (rep_gr == 1)
            {
                // rep_gr 1 removes C and P as well, leaving only other statuses and NULL.
                rep_group_cond_str = " and " +
                    "((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }

            else if (rep_gr == 2)
            {
                // rep_gr 2 returns only P orders. Any value other than 0, 1 or 2 falls through to
                // the last branch and returns only C orders.
                rep_group_cond_str = " and " +
                    "eo.status = 'P' ";
            }

            else
            {
                // A NULL status fails an equality test, so orders with no status never appear in
                // the P or C groups.
                rep_group_cond_str = " and " +
                    "eo.status = 'C' ";
            }


            string stat_gr_str = "";

            // Unlike the covers report, group 1 here means no status filter at all. Groups 2 to 12
            // map the same way as there, and any other value also applies no filter.
            if (sales_gr != 1)
            {
                if (sales_gr == 2)
                {
                    stat_gr_str = " and cd.clientStatus in(2,3,4,11) ";
                }
                else if (sales_gr == 3)
                {
                    stat_gr_str = " and cd.clientStatus in(3) ";
                }
                else if (sales_gr == 4)
                {
                    stat_gr_str = " and cd.clientStatus in(4) ";
                }
                else if (sales_gr == 5)
                {
                    stat_gr_str = " and cd.clientStatus in(5) ";
                }
                else if (sales_gr == 6)
                {
                    stat_gr_str = " and cd.clientStatus in(6) ";
                }
                else if (sales_gr == 7)
                {
                    stat_gr_str = " and cd.clientStatus in(7) ";
                }
                else if (sales_gr == 8)
                {
                    stat_gr_str = " and cd.clientStatus in(8) ";
                }
                else if (sales_gr == 9)
                {
                    stat_gr_str = " and cd.clientStatus in(9) ";
                }
                else if (sales_gr == 10)
                {
                    stat_gr_str = " and cd.clientStatus in(10) ";
                }
                else if (sales_gr == 11)
                {
                    stat_gr_str = " and cd.clientStatus in(11) ";
                }
                else if (sales_gr == 12)
                {
                    stat_gr_str = " and cd.clientStatus in(12) ";
                }
                else
                {
                    stat_gr_str = "";
                }
            }

            // Same search rules as the covers report, applied to eo.Tracking or
            // eo.Contract_Number.
            string track_cond_str = "";
            if(is_track_search == true){
                if (track_search.Contains("*"))
                {
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and eo.Tracking like(@p_track)";
                        cmd.Parameters.AddWithValue("@p_track", track_search.Replace("*", "%"));
                    }
                    else
                    {
                        track_cond_str = "";
                    }
                }
                else if (track_search.Trim() == string.Empty)
                {
                    // Empty-tracking search accepts NULL or zero-length tracking.
                    track_cond_str = " and (eo.Tracking is null or DataLength(eo.Tracking) = 0) ";
                }
                else
                {
                    track_cond_str = " and eo.Tracking = @p_track";
                    cmd.Parameters.AddWithValue("@p_track", track_search);
                }
            }
            else
            {
                if (track_search.Contains("*"))
                {
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and eo.Contract_Number like(@p_track)";
                        cmd.Parameters.AddWithValue("@p_track", track_search.Replace("*", "%"));
                    }
                    else
                    {
                        track_cond_str = "";
                    }
                }
                else if (track_search.Trim() == string.Empty)
                {
                    // An empty contract-number search matches only NULL contract numbers.
                    track_cond_str = " and eo.Contract_Number is null";
                }
                else
                {
                    track_cond_str = " and eo.Contract_Number = @p_track";
                    cmd.Parameters.AddWithValue("@p_track", track_search);
                }
            }

            // The year is an int, so it is written into the SQL as a number instead of being sent
            // as a parameter.
            string year_cond_str = " and em.mailingyear = " + year.ToString() + " ";
            
            string frcond_str = "";
            // With isfr false, div is ignored and every division is returned.
            if (isfr == true)
            {
                frcond_str = " and cd.Division = @p_div ";
                cmd.Parameters.AddWithValue("@p_div", div);
            }

            #endregion
          
          
            // The inner query flattens each order to one row per area, keeping eo_id and eoa_id so
            // DISTINCT cannot merge two areas with equal quantities. The outer query groups those
            // rows back to one per order and sums quantity plus quantity_a into zoneqty. SubTotal
            // is each count times its rate, plus zoneqty times rate, plus artwork, shipping and
            // GIS. For example, zoneqty 2000 at 0.05, solo 500 at 0.2, artwork 50 and tax 13 give
            // SubTotal 250, hst 32.5 and Total 282.5. Dividing by 100.0 keeps the tax from integer
            // truncation. The docket status join takes only the highest-ID status row per docket,
            // and a missing booking type falls back to booking_types Id 1.
            string str = @"select 
                 
                CreativeCompleted, 
                CreativeRevision, 
                CreativeReceived, 
                OnProof, 
                Approved, 
                SToPrint, 
                Printing,Bindery, 
                ApprToPrint, 
                Mailed, 
                DelVer, 
                DockNum, 
                Banner, 
                LID, 
                division,
                CLID, 
                franchise_rate, 
                DateCreated, 
                DateModified, 
                ContractDate, 
                ChangeOrder,  
                EnteredBy, 
                customnum, 
                display,
                subcategory,  
                id,LeadSourceName,
                LeadSourceDetailsName, 
                status, 
                reason, 
                order_num, 
                tracking, 
                Size, 
                Stock,
                contract_number, 
                statusname, 
                REP, 
                RepShort, 
                companyname, 
                code,
                TAX, 
                solo, 
                print_only, 
                AddressedMail,
                MediaDistribution,
                MOBO,
                Fulfillment,
                rate,
                rate_solo,
                rate_po,
                rate_addr_mail,
                rate_media_dist,
                rate_mobo,
                rate_fulfillment,
                (sum(isnull(quantity,0) + ISNULL(quantity_a, 0))) as zoneqty,

                ((isnull(solo,0) * (isnull(rate_solo,0))) + (isnull(print_only,0) * isnull(rate_po,0)) 
                + (isnull(AddressedMail,0) * isnull(rate_addr_mail,0)) + (isnull(MediaDistribution,0) * isnull(rate_media_dist,0)) 
                + (isnull(MOBO,0) * isnull(rate_mobo,0)) + (isnull(Fulfillment,0) * isnull(rate_fulfillment,0)) 
                + (sum(isnull(quantity,0) + ISNULL(quantity_a,0)) * isnull(rate,0)) + isnull(ArtworkRate,0.0)+ISNULL(shipping,0.0) +ISNULL(gis,0.0)) as SubTotal,

                (((isnull(solo,0) * (isnull(rate_solo,0))) + (isnull(print_only,0) * isnull(rate_po,0)) 
                + (isnull(AddressedMail,0) * isnull(rate_addr_mail,0)) + (isnull(MediaDistribution,0) * isnull(rate_media_dist,0))
                + (isnull(MOBO,0) * isnull(rate_mobo,0)) + (isnull(Fulfillment,0) * isnull(rate_fulfillment,0)) 
                + (sum(isnull(quantity,0) + isnull(quantity_a,0)) * isnull(rate,0))+ isnull(ArtworkRate,0.0)+ISNULL(shipping,0.0) +ISNULL(gis,0.0)) * isnull(Tax,0) / 100.0)                 
                + ((isnull(solo,0) * isnull(rate_solo,0)) + (isnull(print_only,0) * isnull(rate_po,0))
                + (isnull(AddressedMail,0) * isnull(rate_addr_mail,0)) + (isnull(MediaDistribution,0) * isnull(rate_media_dist,0)) 
                + (isnull(MOBO,0) * isnull(rate_mobo,0)) + (isnull(Fulfillment,0) * isnull(rate_fulfillment,0)) 
                + (sum(isnull(quantity,0) + ISNULL(quantity_a,0)) * isnull(rate,0)) + isnull(ArtworkRate,0.0)+ISNULL(shipping,0.0) +ISNULL(gis,0.0)) as Total,

                (((isnull(solo,0) * (isnull(rate_solo,0))) + (isnull(print_only,0) * isnull(rate_po,0)) 
                + (isnull(AddressedMail,0) * isnull(rate_addr_mail,0)) + (isnull(MediaDistribution,0) * isnull(rate_media_dist,0))
                + (isnull(MOBO,0) * isnull(rate_mobo,0)) + (isnull(Fulfillment,0) * isnull(rate_fulfillment,0)) 
                + (sum(isnull(quantity,0) + isnull(quantity_a,0)) * isnull(rate,0))+ isnull(ArtworkRate,0.0) + ISNULL(shipping,0.0) +ISNULL(gis,0.0)) * isnull(Tax,0) / 100.0) as hst,
               
                (ISNULL(solo,0) + ISNULL(print_only,0) + ISNULL(AddressedMail,0) + ISNULL(MediaDistribution,0) + ISNULL(MOBO,0) + ISNULL(Fulfillment,0) + sum(isnull(quantity,0) + ISNULL(quantity_a,0))) as TotalQTYOrder, PaymentDisplayText, PromotionName, PaymentMethod
                , DesignOpt, BookingType, BookingTypeID, artworkrate, shipping, gis
                from ( " +
                @"select 
    distinct 
    eds.CreativeCompleted, 
    eds.CreativeRevision, 
    eds.CreativeReceived, 
    eds.OnProof, 
    eds.Approved, 
    eds.SToPrint, 
    eds.Printing,eds.Bindery, 
    eds.ApprToPrint, 
    eds.Mailed, 
    eds.DelVer, 
    edo.DocketNumber as DockNum, 
    edo.Banner as Banner, 
    cd.id as LID, 
    cd.division,
    cl.statusId as CLID, 
    eo.franchise_rate, 
    eo.date_created as DateCreated, 
    eo.date_modified as DateModified, 
    eo.contract_date as ContractDate, 
    eo.changeorder as ChangeOrder,  
    eo.EnteredBy, 
    cd.id as customnum, 
    c.display,
    STUFF((select distinct ', ' + sc.category From categories sc where sc.categorygroup = c.id For XML Path('')),1,2,'') subcategory,  
    sh.id,sh.LeadSourceName,
    sh.LeadSourceDetailsName, 
    eo.status, 
    eo.reason, 
    eo.order_num, 
    eo.tracking, 
    (es.description + ' ' + isnull(es.size, '')) As Size, 
    eo.size as Stock,
    eo.contract_number, 
    cl.statusname, 
    (u.fname + ' ' + u.lname) as REP, 
    u.shortname as RepShort, 
    cd.companyname, 
    em.code, 
    eo.hst as TAX, 
    solo, 
    print_only, 
    eo.AddressedMail,
    eo.MediaDistribution,
    eo.MOBO,
    eo.Fulfillment,
    eo.rate,
    eo.rate_solo,
    eo.rate_po, 
    eo.rate_addr_mail,
    eo.rate_media_dist,
    eo.rate_mobo,
    eo.rate_fulfillment,
    eoa.quantity,
    eoa.quantity_a,
    eo.id as eo_id,
    eoa.id as eoa_id,
    (pt_text + '-' + ptd_text) as PaymentDisplayText, pp.Name as PromotionName, pm.PaymentMethod
    ,edo.ArtworkRate, d.Name as DesignOpt, bt.Name as BookingType, bt.ID as BookingTypeID, eo.shipping , eo.gis

/*
(sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a, 0))) as zoneqty
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal,
(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) + ((isnull(eo.solo,0) * isnull(eo.rate_solo,0)) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as Total,
(((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) * isnull(eo.rate,0)))*isnull(eo.hst,0) / 100) as hst,
(ISNULL(eo.solo,0) + ISNULL(eo.print_only,0) + sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0))) as TotalQTYOrder
*/

 from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join clientstatus cl on cl.statusId = cd.clientStatus
left join envelope_stock es on es.id = eo.stock_id
left join categorygroup c on c.id = cd.categorygroupid
left join contactdetails_tag ct on ct.ContactID = cd.id
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id

left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join paymentpromotion pp on pp.pp_id = eo.paymentpromotionId
left join PaymentMethod pm on pm.id = eo.PaymentMethodID
left join designOptions d on edo.designOpt_id = d.id
left join booking_types bt on ISNULL(edo.bookingType_id, 1) = bt.Id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)

WHERE 1=1 @mailing_cond_str @rep_cond_str @rep_group_cond_str @camp_cond_str @stat_gr_str @cl_filter_str @enterbycond_str @date_cond_str @cover_cond_str @track_cond_str @year_cond_str @frcond_str
) as result_table
group by ArtworkRate, Shipping, GIS,  DesignOpt, BookingType, BookingTypeID, DockNum,division, Banner,LeadSourceName,LeadSourceDetailsName,  CLID, franchise_rate, DateModified, changeorder, id, DateCreated, ContractDate,  EnteredBy, customnum, display, subcategory, id, solo, print_only, AddressedMail, MediaDistribution, MOBO, Fulfillment, rate, rate_solo, rate_po, rate_addr_mail, rate_media_dist, rate_mobo, rate_fulfillment, TAX, code, companyname, REP, RepShort, statusName,Stock,
order_num, tracking, contract_number, status, reason, Size, CreativeCompleted, CreativeRevision, CreativeReceived, OnProof, Approved, SToPrint, Printing,Bindery, ApprToPrint, Mailed, DelVer,LID,PaymentDisplayText, PromotionName, PaymentMethod
order by companyname
";

            // @rep_cond_str is not a substring of @rep_group_cond_str, so replacing it first
            // leaves the longer placeholder intact.
            str = str.Replace("@mailing_cond_str", mailing_cond_str);
            str = str.Replace("@rep_cond_str", rep_cond_str);
            str = str.Replace("@rep_group_cond_str", rep_group_cond_str);
            str = str.Replace("@camp_cond_str", camp_cond_str);
            str = str.Replace("@stat_gr_str", stat_gr_str);
            // The client filter's slot here is @cl_filter_str, and the tag fragment goes into
            // @cover_cond_str; these names differ from the covers template.
            str = str.Replace("@cl_filter_str", cl_cond_str);
            str = str.Replace("@enterbycond_str", enterby_cond_str);
            str = str.Replace("@date_cond_str", date_cond_str);
            str = str.Replace("@cover_cond_str", tag_str);
            str = str.Replace("@track_cond_str", track_cond_str);
            str = str.Replace("@year_cond_str", year_cond_str);
            str = str.Replace("@frcond_str", frcond_str);

            DataTable tab = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            cmd.Connection = con;
            cmd.CommandText = str;
            // A CommandTimeout of 0 removes the time limit, so a heavy report waits for the server
            // instead of failing after the default timeout.
            cmd.CommandTimeout = 0;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill manages the connection itself, so no explicit Open or Close is needed; the
            // filled table is returned with the columns named in the outer SELECT.
            da.Fill(tab);

            return tab;
        }

    }
}
