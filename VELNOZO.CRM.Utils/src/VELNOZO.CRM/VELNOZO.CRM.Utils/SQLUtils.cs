/*
 * Reads sales lists, company searches and single sales-header values from SQL Server, returning
 * DataTables or scalars. GetSalesListData, GetGlobalSearch1 and GetGlobalSearch each start from a
 * fixed SQL template. They replace @-named placeholder tokens with optional where-clause fragments
 * chosen from their arguments, and send user text as command parameters. The smaller methods each
 * select one salesheader column by id and map a missing or blank value to "", null or -1. No
 * connection is kept between calls: each method builds a new SqlConnection from m_conn_str, and
 * SqlDataAdapter.Fill opens and closes it. The only other shared pieces are the helpers
 * AddInListParameters and querySql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Net.Mail;
using VELNOZO.CRM.Service.Contracts;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Returns one row per sales detail line, filtered by any mix of the arguments. Every
        /// string argument except div is trimmed or searched with Contains, so each must be
        /// non-null. div may be null and is sent as DBNull. List arguments are given as text and
        /// expanded by AddInListParameters. An empty list, or an unmatched sales_gr, adds no filter
        /// at all. year = -99 switches to a different base condition, and a non-empty filter
        /// replaces the selected_client filter.
        /// </summary>
        public DataTable GetSalesListData(string magtagsids, int year, string selected_publ, string selected_client, string selected_months, string selected_reps, int selected_status, string filter, int sales_gr, bool is_track_search, string track_search, string selected_entered, string st_date, string end_date, string tags, string categs, string pages, bool isfr, string div)
        {
            // Every fragment starts out empty, so any filter that is not chosen makes its
            // placeholder vanish from the where clause.
            string entered_cond_str = "";
            string publ_cond_str = "";
            string client_cond_str = "";
            string status_cond_str = "";
            string months_cond_str = "";
            string reps_cond_str = "";
            string statgrp_cond_str = "";
            string track_cond_str = "";
            string date_cond_str = "";
            string covers_cond_str = "";
            string magtag_cond_str = "";
            string categs_cond_str = "";
            string pages_cond_str = "";
            // The command is created before any SQL text because AddInListParameters receives it
            // while the fragments are being built. Its returned text goes inside in(...), so the
            // list values end up tied to this same command that later runs the query.
            SqlCommand command = new SqlCommand();

            if (categs.Trim() != String.Empty)
            {
                categs_cond_str = " and sh.category_id in(" + AddInListParameters(command, "incateg", categs) + ") ";
            }
            if (pages.Trim() != String.Empty)
            {
                pages_cond_str = " and sd.pagerequest in(" + AddInListParameters(command, "inpage", pages) + ") ";
            }

            if (magtagsids.Trim() != String.Empty)
            {
                magtag_cond_str = " and rs.MailingTagID in(" + AddInListParameters(command, "inmagtag", magtagsids) + ") ";
            }

            if (tags.Trim() != String.Empty)
            {
                covers_cond_str = " and ct.TagID in(" + AddInListParameters(command, "intag", tags) + ") ";
            }

            // Both dates must be non-blank for a date filter. If only one is given, no date filter
            // is applied. The cast to DATE drops the time part, and between includes both ends, so
            // a single day can be selected by passing it as both st_date and end_date.
            if (st_date.Trim() != String.Empty && end_date.Trim() != String.Empty)
            {
                date_cond_str = " and Cast(sd.entry_date as DATE) between @st_date and @end_date ";
            }

            if (selected_entered.Trim() != String.Empty)
            {
                entered_cond_str = " and sd.EnterBy in (" + AddInListParameters(command, "inentered", selected_entered) + ") ";
            }

            // is_track_search picks the column for the search text: true searches TrackingNumber,
            // false searches ContractNumber. The three-way rule is the same for both columns. Text
            // containing '*' becomes a LIKE pattern, an empty value matches rows with no number,
            // and anything else must match exactly.
            if (is_track_search)
            {
                if (track_search.Contains("*"))
                {

                    // A '*' with at least one other character becomes a LIKE pattern. For example,
                    // "AB*" is sent as "AB%" (see the parameter below). A lone "*", even with
                    // spaces around it, trims to length 1 and removes the filter.
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and sd.TrackingNumber like(@track_search)";
                    }
                    else
                    {
                        track_cond_str = "";
                    }

                }
                else if (track_search.Trim() == String.Empty)
                {
                    // For tracking numbers, "no number" means either null or a zero-length value.
                    track_cond_str = " and (sd.TrackingNumber is null or DataLength(sd.TrackingNumber) = 0) ";
                }
                else
                {
                    track_cond_str = " and sd.TrackingNumber = @track_search";
                }
            }
            else
            {
                // The same wildcard rule is applied to the contract number column.
                if (track_search.Contains("*"))
                {
                    if (track_search.Trim().Length > 1)
                    {
                        track_cond_str = "and sd.contractNumber like(@track_search)";
                    }
                    else
                    {
                        track_cond_str = "";
                    }
                }
                else if (track_search.Trim() == String.Empty)
                {
                    // Unlike the tracking branch, only null contract numbers match here. A stored
                    // empty string does not.
                    track_cond_str = " and sd.ContractNumber is null";
                }
                else
                {
                    track_cond_str = " and sd.ContractNumber = @track_search";
                }
            }

            // sales_gr picks which client status codes are kept. Value 1 also keeps clients with a
            // null status, value 2 keeps a fixed set of four codes, and values 3 to 12 keep only
            // the code equal to sales_gr. Any other value, such as 0, leaves the status
            // unfiltered.
            if (sales_gr == 1)
            {
                statgrp_cond_str = " and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10)) ";
            }
            else if (sales_gr == 2)
            {
                statgrp_cond_str = " and cd.clientStatus in(2,3,4,11) ";
            }
            else if (sales_gr == 3)
            {
                statgrp_cond_str = " and cd.clientStatus in(3) ";
            }
            else if (sales_gr == 4)
            {
                statgrp_cond_str = " and cd.clientStatus in(4) ";
            }
            else if (sales_gr == 5)
            {
                statgrp_cond_str = " and cd.clientStatus in(5) ";
            }
            else if (sales_gr == 6)
            {
                statgrp_cond_str = " and cd.clientStatus in(6) ";
            }
            else if (sales_gr == 7)
            {
                statgrp_cond_str = " and cd.clientStatus in(7) ";
            }
            else if (sales_gr == 8)
            {
                statgrp_cond_str = " and cd.clientStatus in(8) ";
            }
            else if (sales_gr == 9)
            {
                statgrp_cond_str = " and cd.clientStatus in(9) ";
            }
            else if (sales_gr == 10)
            {
                statgrp_cond_str = " and cd.clientStatus in(10) ";
            }
            else if (sales_gr == 11)
            {
                statgrp_cond_str = " and cd.clientStatus in(11) ";
            }
            else if (sales_gr == 12)
            {
                statgrp_cond_str = " and cd.clientStatus in(12) ";
            }
            else
            {
                statgrp_cond_str = "";
            }

            // selected_status controls the order-status filter. A value of 0 excludes six codes
            // but still keeps 'C' and 'P'. Because it uses only inequalities, rows whose
            // contractCanceled is null do not satisfy it.
            if (selected_status == 0)
            {
                status_cond_str = " and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D' ";
            }
            else if (selected_status == 1)
            {
                // A value of 1 excludes 'C' and 'P' as well, and keeps null contractCanceled
                // explicitly through the "or ... is null" arm.
                status_cond_str = " and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P'  and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            }
            else if (selected_status == 2)
            {
                status_cond_str = " and sd.contractCanceled = 'C' ";
            }
            else
            {
                // Any value other than 0, 1 or 2, including a negative one, falls through to the
                // 'P' filter.
                status_cond_str = " and sd.contractCanceled = 'P' ";
            }
            
            if (selected_publ.Trim() != String.Empty)
            {
                publ_cond_str = " and rs.publication_id in (" + AddInListParameters(command, "inpubl", selected_publ) + ") ";
            }
           
            // This fragment is only used when filter is blank. A non-empty filter puts a
            // company-name match in the @clientcond slot instead, so selected_client is then
            // ignored.
            if (selected_client.Trim() != String.Empty)
            {
                client_cond_str = " and cd.id in (" + AddInListParameters(command, "inclient", selected_client) + ") ";
            }
            if (selected_months.Trim() != String.Empty)
            {
                months_cond_str = " and rs.release_month_num in (" + AddInListParameters(command, "inmonth", selected_months) + ") ";
            }
            if (selected_reps.Trim() != String.Empty)
            {
                reps_cond_str = " and sh.assignedto in (" + AddInListParameters(command, "inrep", selected_reps) + ") ";
            }

            // yearcond_str is always non-empty, which keeps the where clause valid. It is the only
            // fragment placed right after "where", so it has no leading "and". Every other
            // fragment begins with " and".
            string yearcond_str = "";
            if (year != -99)
            {
                // The year is an int, so it is written straight into the text. It also excludes
                // lines with release_id -1.
                yearcond_str = " rs.mailingYear = " + year.ToString() + " and sd.release_id <> -1 ";
            }
            else
            {
                // With the -99 sentinel there is no year limit. Rows are instead limited to stage
                // 'P' headers that have a positive category and a non-null company name.
                yearcond_str = " sh.stage = 'P' and sh.category_id > 0 and cd.companyname is not null ";
            }

            string fr_str = "";
            if (isfr)
            {
                // The two arms together mean: cd.Division equals @div and mt.Division is non-null.
                // Either equal to or different from @div passes, but a null value satisfies
                // neither comparison. If div is null, no row passes.
                fr_str = " and ((cd.Division = @div and mt.Division = @div) or (cd.Division = @div and mt.Division <> @div)) ";
            }
            SqlConnection m_conn;
            string sql;

            
            sql = "select ";
            // The two branches build the same select list and joins. They differ only in what
            // fills the @clientcond slot.
            if (filter.Trim() == String.Empty)
            {
                // Tax is 5 percent when rs.release_day is 'GST' and 13 percent otherwise. It
                // applies to subtotal plus artwork, with a missing artwork rate taken as 0.
                // Example: subtotal 100 and ArtworkRate 20 give a subtotal column of 120, a gst of
                // 6 and a total of 126 under 'GST'. Otherwise they give 15.6 and 135.6. The inner
                // joins drop detail lines that have no matching adsize, release, page request or
                // mailing group.
                sql = sql +
                " mt.Name as MagTagName, sd.PaymentMethodID, sd.acct_note, pm.PaymentMethod, cd.id as CustomNum,  cd.id as LeadID,  cd.clientStatus as StatusID, sh.id as SHID,sh.LeadSourceName,sh.LeadSourceDetailsName, cd.companyname as CompanyName, cs.statusName as ClStatus, cd.division as CompDiv, categ.id as CatID, c.display as Category, (u.fname + ' ' + u.lname) as REP, (u1.fname + ' ' + u1.lname) as CoordREP, sd.id as SDID, sd.contractCanceled as OrdStatus,sd.reasonCanceled As Reason, rs.displaycode as DispCode, rs.release_month As RelMonth, a.adsizedesc as AdSize, pr.page as Page, sd.EnterBy as EnteredBy,\r\n" +
                "	rs.circulation as Circ, sd.rate as Rate, \r\n" +
                "    --(rs.circulation * sd.rate) as subtotal, \r\n" +
                "        (sd.subtotal+ Isnull(sd.ArtworkRate,0.0)) as subtotal,\r\n" +
                "                        Case When rs.release_day = 'GST'\r\n" +
                "                             Then --(rs.circulation * sd.rate) * 0.05 \r\n" +
                "                                (sd.subtotal+ Isnull(sd.ArtworkRate,0.0)) * 0.05\r\n" +
                "                             Else --(rs.circulation * sd.rate) * 0.13\r\n" +
                "                                (sd.subtotal+Isnull(sd.ArtworkRate,0.0))  * 0.13\r\n" +
                "                             End as gst, \r\n" +
                "                             (\r\n" +
                "                                --(rs.circulation * sd.rate\r\n" +
                "                               (sd.subtotal+Isnull(sd.ArtworkRate,0.0)) +  \r\n" +
                "                             Case When rs.release_day = 'GST'\r\n" +
                "                             Then --(rs.circulation * sd.rate) * 0.05\r\n" +
                "                                (sd.subtotal+Isnull(sd.ArtworkRate,0.0)) * 0.05\r\n" +
                "                             Else --(rs.circulation * sd.rate) * 0.13\r\n" +
                "                                (sd.subtotal+Isnull(sd.ArtworkRate,0.0))  * 0.13\r\n" +
                "                             End) as total, \r\n" +
                "                             Case When rs.release_day = 'GST'\r\n" +
                "                             Then 5\r\n" +
                "                             Else 13\r\n" +
                "                             End as Tax, sd.depostit, sd.balance, sd.date_cancelled as DateCancelled, sd.exclusive as Exclusive, sd.coverlogo as Logo, sd.contractLength as ContractLength, sd.runOut   \r\n" +
                "	,mg.mailingname as MailingName, rs.mailingnum as MailingNum, (pt_text + '-' + ptd_text) as PaymentDisplayText, pp.name as PaymentPromotionText, sd.entry_date as EntryDate, sd.mag_sales_modify_date as MagDateModified,  signedcontract As SignContract, contractdate as ContractDate, contractNumber as ContractNumber, trackingNumber as TrackingNum,trackingNumberINT, sd.cleapDeals as ClipDeals,sd.overwritecom as Commission,sd.sales_division as SalDiv \r\n    ,Isnull(sd.ArtworkRate,0.0) as ArtworkRate, d.Name as DesignOpt,\r\n    bt.Name as BookingType, bt.ID as BookingTypeID\t\r\n    from salesdetails sd inner join \r\n	adsize a on sd.adsize = a.adsize inner join \r\n	releaseschedule rs on rs.id = sd.release_id inner join\r\n	pagerequest pr on pr.id = sd.pagerequest inner join \r\n	mailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n	paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join\r\n	paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join\r\n    paymentpromotion pp on pp.pp_id = sd.paymentpromotion_id \r\n	left join salesheader sh on sh.id = sd.salesheader_id\r\n	left join contactdetails cd on cd.id = sh.lead_id\r\n	left join users u on u.id = sh.assignedto\r\n	left join users u1 on u1.id = sh.coordID\r\n	left join categories categ on categ.id = sh.category_id\r\n    left join categorygroup c on c.id = cd.categorygroupid\r\n    left join clientstatus cs on cs.statusId = cd.clientStatus\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join PaymentMethod pm on pm.id = sd.PaymentMethodID\r\n    left join Magazines_Tag mt on mt.ID = rs.MailingTagID \r\n    left join publications publ on publ.id = rs.publication_id \r\n    left join company comp on comp.companyId = publ.companyId \r\n    left join designOptions d on sd.designOpt_id = d.id\r\n    left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id\r\n" +
                "	where @yearcond @publcond @clientcond @monthscond @repscond @statuscond @statgrcond @trackcond @entered_cond_str @date_cond_str @covers_cond_str @magtagcondstr @categscondstr @pagescondstr @frcondstr";

                // Placeholders are replaced as plain text, so a token name must not appear inside
                // another token or inside any inserted fragment. The real parameters in the
                // fragments (@div, @filter, @track_search, @st_date, @end_date) do not collide
                // with any token.
                sql = sql.Replace("@publcond", publ_cond_str);
                sql = sql.Replace("@clientcond", client_cond_str);
                sql = sql.Replace("@monthscond", months_cond_str);
                sql = sql.Replace("@repscond", reps_cond_str);
                sql = sql.Replace("@statuscond", status_cond_str);
                sql = sql.Replace("@yearcond", yearcond_str);
                sql = sql.Replace("@statgrcond", statgrp_cond_str);
                sql = sql.Replace("@trackcond", track_cond_str);
                sql = sql.Replace("@entered_cond_str", entered_cond_str);
                sql = sql.Replace("@date_cond_str", date_cond_str);
                sql = sql.Replace("@covers_cond_str", covers_cond_str);
                sql = sql.Replace("@magtagcondstr", magtag_cond_str);
                sql = sql.Replace("@categscondstr", categs_cond_str);
                sql = sql.Replace("@pagescondstr", pages_cond_str);
                sql = sql.Replace("@frcondstr", fr_str);
            }
            else
            {
                string filter_cond = "";
                // Without '*', filter matches anywhere in the company name. For example, "acme"
                // becomes '%acme%' on the server.
                if (!filter.Contains("*"))
                {
                    filter_cond = " and cd.companyname like ('%' + @filter + '%') ";
                }
                else
                {
                    // With '*', the caller controls the pattern. For example, "Acme*" becomes
                    // "Acme%", a prefix match. filter is reassigned here, and the parameter added
                    // later reads this rewritten value.
                    filter = filter.Replace("*", "%");
                    filter_cond = " and cd.companyname like (@filter) ";
                }

                sql = sql +
               "  mt.Name as MagTagName, sd.PaymentMethodID, sd.acct_note, pm.PaymentMethod, cd.id as CustomNum, cd.id as LeadID, cd.clientStatus as StatusID, sh.id as SHID,sh.LeadSourceName,sh.LeadSourceDetailsName, cd.companyname as CompanyName, cs.statusName as ClStatus, cd.division as CompDiv, categ.id as CatID, c.display as Category, (u.fname + ' ' + u.lname) as REP, (u1.fname + ' ' + u1.lname) as CoordREP, sd.id as SDID, sd.contractCanceled as OrdStatus,sd.reasonCanceled As Reason, rs.displaycode as DispCode, rs.release_month As RelMonth, a.adsizedesc as AdSize, pr.page as Page, sd.EnterBy as EnteredBy,\r\n" +
               "	                    rs.circulation as Circ, sd.rate as Rate, \r\n" +
               "                        --(rs.circulation * sd.rate) as subtotal, \r\n" +
               "                        (sd.subtotal+Isnull(sd.ArtworkRate,0.0))  as subtotal,\r\n" +
               "                        Case When rs.release_day = 'GST'\r\n" +
               "                             Then --(rs.circulation * sd.rate) * 0.05\r\n" +
               "                                  (sd.subtotal+Isnull(sd.ArtworkRate,0.0)) * 0.05\r\n" +
               "                             Else --(rs.circulation * sd.rate) * 0.13\r\n" +
               "                                  (sd.subtotal+Isnull(sd.ArtworkRate,0.0)) * 0.13\r\n" +
               "                             End as gst, \r\n" +
               "                             (\r\n" +
               "                                --(rs.circulation * sd.rate) \r\n" +
               "                               (sd.subtotal+Isnull(sd.ArtworkRate,0.0))  + \r\n" +
               "                              Case When rs.release_day = 'GST'\r\n" +
               "                             Then --(rs.circulation * sd.rate) * 0.05\r\n" +
               "                                  (sd.subtotal+Isnull(sd.ArtworkRate,0.0))  * 0.05\r\n" +
               "                             Else --(rs.circulation * sd.rate) * 0.13\r\n" +
               "                                  (sd.subtotal+Isnull(sd.ArtworkRate,0.0))  * 0.13\r\n" +
               "                             End) as total,\r\n" +
               "                             Case When rs.release_day = 'GST'\r\n" +
               "                             Then 5\r\n" +
               "                             Else 13\r\n" +
               "                             End as Tax,sd.depostit, sd.balance, sd.date_cancelled as DateCancelled, sd.exclusive as Exclusive, sd.coverlogo as Logo, sd.contractLength as ContractLength, sd.runOut   \r\n" +
               "	,mg.mailingname as MailingName, rs.mailingnum as MailingNum, (pt_text + '-' + ptd_text) as PaymentDisplayText, pp.name as PaymentPromotionText, sd.entry_date as EntryDate, sd.mag_sales_modify_date as MagDateModified, signedcontract As SignContract, contractdate as ContractDate, contractNumber as ContractNumber, trackingNumber as TrackingNum,trackingNumberINT, sd.cleapDeals as ClipDeals,sd.overwritecom as Commission,sd.sales_division as SalDiv \r\n" +
               "	,Isnull(sd.ArtworkRate,0.0) as ArtworkRate, d.Name as DesignOpt,\r\n    bt.Name as BookingType, bt.ID as BookingTypeID\t\r\n    from salesdetails sd inner join \r\n	adsize a on sd.adsize = a.adsize inner join \r\n	releaseschedule rs on rs.id = sd.release_id inner join\r\n	pagerequest pr on pr.id = sd.pagerequest inner join \r\n	mailinggroup mg on mg.mailinggroupid = rs.mailinggroup left join \r\n	paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join \r\n	paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join\r\n    paymentpromotion pp on pp.pp_id = sd.paymentpromotion_id \r\n	left join salesheader sh on sh.id = sd.salesheader_id\r\n	left join contactdetails cd on cd.id = sh.lead_id\r\n	left join users u on u.id = sh.assignedto\r\n	left join users u1 on u1.id = sh.coordID\r\n	left join categories categ on categ.id = sh.category_id\r\n    left join categorygroup c on c.id = cd.categorygroupid\r\n    left join clientstatus cs on cs.statusId = cd.clientStatus\r\n    left join contactdetails_tag ct on ct.ContactID = cd.id\r\n    left join PaymentMethod pm on pm.id = sd.PaymentMethodID\r\n    left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n    left join publications publ on publ.id = rs.publication_id \r\n    left join company comp on comp.companyId = publ.companyId \r\n    left join designOptions d on sd.designOpt_id = d.id\r\n    left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id\r\n" +
               "	where @yearcond  @publcond @clientcond @monthscond @repscond @statuscond  @statgrcond @trackcond @entered_cond_str @date_cond_str @covers_cond_str @magtagcondstr @categscondstr @pagescondstr @frcondstr";

                sql = sql.Replace("@publcond", publ_cond_str);
                // The company-name condition takes the slot that selected_client would otherwise
                // fill.
                sql = sql.Replace("@clientcond", filter_cond);
                sql = sql.Replace("@monthscond", months_cond_str);
                sql = sql.Replace("@repscond", reps_cond_str);
                sql = sql.Replace("@statuscond", status_cond_str);
                sql = sql.Replace("@yearcond", yearcond_str);
                sql = sql.Replace("@statgrcond", statgrp_cond_str);
                sql = sql.Replace("@trackcond", track_cond_str);
                sql = sql.Replace("@entered_cond_str", entered_cond_str);
                sql = sql.Replace("@date_cond_str", date_cond_str);
                sql = sql.Replace("@covers_cond_str", covers_cond_str);
                sql = sql.Replace("@magtagcondstr", magtag_cond_str);
                sql = sql.Replace("@categscondstr", categs_cond_str);
                sql = sql.Replace("@pagescondstr", pages_cond_str);
                sql = sql.Replace("@frcondstr", fr_str);

            }
            // No aggregate is selected, so this group by acts as a distinct over the listed
            // columns. It folds the extra copies that the contactdetails_tag join produces when a
            // contact has several tags. Any column added to the select list must also be added
            // here, or the query will fail. Results are ordered by company name.
            sql = sql + "group by sd.subtotal, mt.Name , sd.PaymentMethodID, sd.acct_note, pm.PaymentMethod, cd.id , cd.id , cd.clientStatus , sh.id ,sh.LeadSourceName,sh.LeadSourceDetailsName, cd.companyname , cs.statusName , cd.division , categ.id \r\n                                        , c.display , (u.fname + ' ' + u.lname) , (u1.fname + ' ' + u1.lname) , sd.id , sd.contractCanceled ,sd.reasonCanceled , rs.displaycode , rs.release_month , a.adsizedesc , pr.page \r\n                                        , sd.EnterBy, rs.circulation , sd.rate , (rs.circulation * sd.rate), rs.release_day\r\n                            -- Case When rs.release_day = 'GST'\r\n                            -- Then (rs.circulation * sd.rate) * 0.05\r\n                            -- Else (rs.circulation * sd.rate) * 0.13\r\n                            -- End, \r\n                             --((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                            -- Then (rs.circulation * sd.rate) * 0.05\r\n                            -- Else (rs.circulation * sd.rate) * 0.13\r\n                             --End),\r\n                             --Case When rs.release_day = 'GST'\r\n                            -- Then 5\r\n                             --Else 13\r\n                            -- End\r\n                    , bt.id, bt.name, d.Name, Isnull(sd.ArtworkRate,0.0), sd.depostit, sd.balance, sd.date_cancelled , sd.exclusive , sd.coverlogo , sd.contractLength , sd.runOut   \r\n	                                    ,mg.mailingname , rs.mailingnum , (pt_text + '-' + ptd_text) , pp.name , sd.entry_date , sd.mag_sales_modify_date , signedcontract , contractdate , contractNumber , trackingNumber ,trackingNumberINT, sd.cleapDeals ,sd.overwritecom ,sd.sales_division\r\n                                        order by cd.companyname";
            
            DataTable table = new DataTable();
            m_conn = new SqlConnection(m_conn_str);
            command.CommandText = sql;
            command.Connection = m_conn;
            // A CommandTimeout of 0 lets the command run with no time limit, because this query
            // can be large.
            command.CommandTimeout = 0;
            // The dates are always bound, even when the date filter is off. They are sent as
            // strings, and the server converts them when comparing with the DATE cast.
            command.Parameters.AddWithValue("@st_date", st_date);
            command.Parameters.AddWithValue("@end_date", end_date);
            // This applies the same '*' to '%' rewrite used when the track fragment was chosen. It
            // is always bound, even when the track fragment is empty.
            command.Parameters.AddWithValue("@track_search", track_search.Contains("*") ? track_search.Replace("*", "%") : track_search);
            command.Parameters.AddWithValue("@div", (object)div ?? DBNull.Value);
            command.Parameters.AddWithValue("@filter", filter);
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            // Fill opens the connection, runs the query and closes it again. Any SQL error
            // propagates to the caller.
            adapter.Fill(table);
            return table;

        }
        /// <summary>
        /// Returns up to 30 distinct company rows matching a name and/or a phone prefix, newest
        /// activity first. It returns null when both inputs are blank or when the query fails.
        /// adminRole false limits results to active headers with listed client statuses. showAll
        /// false limits them to headers assigned to user_id.
        /// </summary>
        public DataTable GetGlobalSearch1(string search_text, string phone, bool showAll, bool adminRole, int user_id)
        {
            if (search_text == null && phone == null)
            {
                return null;
            }
            // This second check catches whitespace-only input, or one null and one blank argument.
            // Both cases return null without touching the database.
            if ((search_text ?? String.Empty).Trim() == String.Empty && (phone ?? String.Empty).Trim() == String.Empty)
            {
                return null;
            }
            search_text = (search_text ?? String.Empty).Trim();

            //based on Change log #4 on Trello: the newest activity date should be searched and sorted by the final result
            string phone_cond;
            if (phone == null || phone.Trim() == String.Empty)
            {
                phone_cond = "";
            }
            else
            {
                // The phone prefix is compared against the output of dbo.getNumericValue applied
                // to cd.phone1. The @phone value itself is sent untrimmed.
                phone_cond = " and dbo.getNumericValue(cd.phone1) like(@phone + '%')";
            }

            string companyname_cond;
            if (search_text.Trim() == String.Empty)
            {
                companyname_cond = "";
            }
            else
            {
                // The name rule is the same as in the sales list. Without '*' it is a contains
                // match, and with '*' each '*' becomes '%'. For example, "Bay*" becomes "Bay%".
                if (!search_text.Contains("*"))
                {
                    companyname_cond = " and cd.companyname like('%' + @search_text + '%')";
                }
                else
                {
                    search_text = search_text.Replace("*", "%");
                    companyname_cond = " and cd.companyname like(@search_text)";
                }
            }

            // This text is spliced in at @lastactivep. It starts with UNION ALL so it continues
            // the union inside last_activity. It adds the latest active meeting date and the
            // latest sale note date for the same contact.
            string lastactivit_query2 = @"UNION ALL
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id ";

            // last_activity is the latest of several per-contact dates. The first is a release
            // month turned into the first day of that month: the year, the month padded to two
            // digits and "01", so month 7 gives "..0701". The others are envelope mailing dates,
            // cover order mailing dates and digital order months. Each branch ignores orders whose
            // status is in the excluded set, but keeps those with a null status. MMM and SSS take
            // the latest meeting and note only where they belong to the assigned rep.
            string sql = @"select distinct top(30) cls.statusName as StatName,  cd.id as lead_id, cd.companyname as CompanyName, cd.contactname as Contact, cd.address as Addr, cd.city as City, cd.phone1 as Phone, cd.fax as Fax, cd.email as EMail, u.shortname as REP, case ISNULL(u.shortname, '') when '' then 'Not Assigned' else (u.fname + ' ' + u.lname) end as REPName, case IsNull(sh.stage, '') when 'P' then 'Client' when 'S' then 'Lead' when ''  then 'Not submitted'  end as Stage, Max(me.timedate) as MMM, MAX(sl.loggedDate) as SSS,
            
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
            WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_order eo on eo.header_id=sh2.id
            left join envelope_mailing em on eo.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)
            
            UNION ALL
            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2
            left join envelope_cover_order eco on eco.header=sh2.id
            left join envelope_mailing em on eco.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)
            
            
            UNION ALL
            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2
            left join digital_order do on do.header_id=sh2.id
            left join contactdetails cd2 on cd2.id = sh2.lead_id
            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)

            @lastactivep
            
            
    ) as dt
) as last_activity  
             
             from contactdetails cd
             left join salesheader sh on sh.lead_id = cd.id 
             left join users u on u.id = sh.assignedto
             left join meetings me on me.leadid = cd.id and me.userid = sh.assignedto 
             left join salenotes sl on sl.leadid = cd.id and sl.loggedBy = sh.assignedto
             left join clientstatus cls on cls.statusId = cd.clientstatus

             
               
             where cd.companyname is not null and DATALENGTH(LTrim(cd.companyname)) > 0 @cond @phonecond ";
            // These conditions are appended after @cond and @phonecond, so they land in the where
            // clause before group by.
            if (!adminRole)
            {
                sql += " and sh.active ='Y' and (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) ";
            }
            if (!showAll)
            {
                // user_id is an int, so it is written straight into the text.
                sql = sql + " and sh.assignedto = " + user_id.ToString() + " ";
            }
            // The "--" line is a SQL comment and ends at its own line break. The group by includes
            // sh.id, so a company with several sales headers can appear once per header. distinct
            // then removes rows that are identical.
            sql = sql + @"--and cd.clientstatus in(1,5,6,7,8,9,10,12)
             group by sh.id, cd.id, cd.companyname,cd.contactname, cls.statusName, cd.address,cd.city,cd.phone1,cd.fax, cd.email, u.shortname, u.fname, u.lname, sh.stage
             order by last_activity desc";
            sql = sql.Replace("@cond", companyname_cond);
            sql = sql.Replace("@phonecond", phone_cond);
            // @lastactivep is replaced last. The inserted text contains no placeholder tokens, so
            // the order of the three Replace calls does not matter.
            sql = sql.Replace("@lastactivep", lastactivit_query2);

            DataTable table = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(sql, m_conn);
            // @search_text already holds the trimmed, wildcard-rewritten text from the steps
            // above.
            command.Parameters.AddWithValue("@phone", (object)phone ?? DBNull.Value);
            command.Parameters.AddWithValue("@search_text", search_text);
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(table);
            }
            catch
            {
                // Any failure during Fill returns null. Callers therefore get null both for blank
                // input and for a query error.
                return null;
            }
            return table;
        }
        /// <summary>
        /// This is a simpler company search. It returns at most 15 rows ordered by company name,
        /// always limited to active headers and the listed client statuses, with no rep or role
        /// filtering. It returns null on blank input or query failure. Blank input means both
        /// arguments are null, empty or whitespace.
        /// </summary>
        public DataTable GetGlobalSearch(string search_text, string phone)
        {
            if (search_text == null && phone == null)
            {
                return null;
            }
            if ((search_text ?? String.Empty).Trim() == String.Empty && (phone ?? String.Empty).Trim() == String.Empty)
            {
                return null;
            }
            search_text = (search_text ?? String.Empty).Trim();
            string phone_cond;
            if (phone == null || phone.Trim() == String.Empty)
            {
                phone_cond = "";
            }
            else
            {
               
                // Here the phone prefix is compared against the raw phone1 text, with no
                // conversion applied.
                phone_cond = " and cd.phone1 like(@phone + '%')";
            }

            string companyname_cond;
            if (search_text.Trim() == String.Empty)
            {
                companyname_cond = "";
            }
            else
            {
                if (!search_text.Contains("*"))
                {
                    companyname_cond = " and cd.companyname like('%' + @search_text + '%')";
                }
                else
                {
                    search_text = search_text.Replace("*", "%");
                    companyname_cond = " and cd.companyname like(@search_text)";
                }
            }
            
            // MMY and MMM are separate maxima, so MMM is the highest month number over all of the
            // company's releases, not the month of year MMY. LastEnv and COV are the latest
            // envelope mailing and cover mailing dates.
            string sql = @"select top(15) cd.id as lead_id, cd.companyname as CompanyName, cd.contactname as Contact, cd.address as Addr, cd.city as City, cd.phone1 as Phone, cd.fax as Fax, cd.email as EMail, u.shortname as REP, case ISNULL(u.shortname, '') when '' then 'Not Assigned' else (u.fname + ' ' + u.lname) end as REPName, case IsNull(sh.stage, '') when 'P' then 'Client' when 'S' then 'Lead' when ''  then 'Not submitted'  end as Stage,
             
             Max(rs.mailingYear) as MMY, MAX(rs.release_month_num) as MMM, MAX(em.date) as LastEnv, MAX(em1.date) as COV
             from contactdetails cd
             left join salesheader sh on sh.lead_id = cd.id
             left join users u on u.id = sh.assignedto

             left join salesdetails sd on sd.salesheader_id = sh.id
             left join releaseschedule rs on rs.id = sd.release_id 
             
             left join envelope_order eo on eo.header_id = sh.id
             left join envelope_mailing em on em.id = eo.mailing_id
             left join envelope_cover_order eco on eco.header = sh.id
             left join envelope_mailing em1 on em1.id = eco.mailing_id
               
             where cd.companyname is not null and DATALENGTH(LTrim(cd.companyname)) > 0 @cond @phonecond and sh.active ='Y' and cd.clientstatus in(1,5,6,7,8,9,10,12)
             group by cd.id, cd.companyname, cd.contactname, cd.address, cd.city, cd.phone1, cd.email, u.shortname, cd.fax, u.fname, u.lname, sh.stage
             order by cd.companyname";
            // "@cond" does not occur inside "@phonecond", so replacing it first leaves the phone
            // token intact.
            sql = sql.Replace("@cond", companyname_cond);
            sql = sql.Replace("@phonecond", phone_cond);

            DataTable table = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(sql, m_conn);
            command.Parameters.AddWithValue("@phone", (object)phone ?? DBNull.Value);
            command.Parameters.AddWithValue("@search_text", search_text);
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            try
            {
                adapter.Fill(table);
            }
            catch
            {
                return null;
            }
            return table;
        }

        /// <summary>
        /// Returns the stage of a lead's sales header, trimmed and upper-cased, or "" when the lead
        /// has no header. If several headers match, the row read last is used. The query has no
        /// order by, so which row comes last depends on the order the server returns.
        /// </summary>
        public string GetStageByLeadID(int lead_id)
        {
            string sql = "select stage from salesheader where lead_id = " + lead_id.ToString();

            DataTable table = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, m_conn));
            adapter.Fill(table);

            if (table.Rows.Count == 0)
            {
                return "";
            }

            // A null stage comes back as DBNull, whose ToString is "", so this also yields "".
            return table.Rows[table.Rows.Count - 1]["stage"].ToString().Trim().ToUpper();
        }

        /// <summary>
        /// Returns the stage of the header with this id exactly as stored, not trimmed, or "" when
        /// there is no such header or the stage is null.
        /// </summary>
        public string GetStageBySHID(int shid)
        {
            string sql = "select stage from salesheader where id = " + shid.ToString();

            DataTable table = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, m_conn));
            adapter.Fill(table);

            if (table.Rows.Count == 0)
            {
                return "";
            }

            return table.Rows[0]["stage"].ToString();
        }
        /// <summary>
        /// Returns the trimmed IndustryCategID of a header. It returns null when the header is
        /// missing or the value is null or blank.
        /// </summary>
        public string GetIndustryCategIDBySHID(int shid)
        {
            string sql = "select sh.IndustryCategID from salesheader sh where sh.id = " + shid.ToString();

            DataTable table = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, m_conn));
            adapter.Fill(table);

            if (table.Rows.Count == 0)
            {
                return null;
            }

            // ToString on DBNull gives "", so a null column takes the blank branch below.
            string res = table.Rows[0]["IndustryCategID"].ToString();
            if (res.Trim() == String.Empty)
            {
                return null;
            }

            return res.Trim();
        }
        /// <summary>
        /// Returns the category_id of a header, or -1 when the header is missing or the value is
        /// null. -1 is also the value the sales list's year = -99 mode excludes, through its
        /// category_id &gt; 0 condition.
        /// </summary>
        public int GetCategIDBySHID(int shid)
        {
            string sql = "select category_id from salesheader where id = " + shid.ToString();

            DataTable table = new DataTable();
            SqlConnection m_conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, m_conn));
            adapter.Fill(table);

            if (table.Rows.Count == 0)
            {
                return -1;
            }

            string res = table.Rows[0]["category_id"].ToString();
            if (res.Trim() == String.Empty)
            {
                return -1;
            }

            // The column text is parsed back to an int. A value outside the int range makes
            // Convert.ToInt32 throw.
            return Convert.ToInt32(res.Trim());
        }
        /// <summary>
        /// Returns true only when at least one active header links this lead to this rep. It
        /// returns false when querySql returns null or no rows.
        /// </summary>
        public bool isActiveSalesHeader(int lead_id, int rep_id)
        {
            string sql = "select * from salesheader where active = 'Y' and lead_id = " + lead_id.ToString() + " and assignedto = " + rep_id.ToString();
            DataRowCollection res = querySql(sql);
            if (res == null)
            {
                return false;
            }
            if (res.Count == 0)
            {
                return false;
            }
            return true;
        }
    }
}
