/*
 * Builds the SQL text for the CRM's magazine, production and envelope reports and returns each
 * query as a new SqlCommand with only its CommandText set, so the caller attaches a connection and
 * runs it. Most public methods begin by running their comma-list arguments through SqlLiteralList
 * and wrap single free-text values, such as a division or campaign, in EscapeSql. Each then
 * assembles SELECT, FROM, WHERE and ORDER BY text by concatenation and swaps placeholder tokens
 * (words starting with @ or wrapped in #) for those values with String.Replace. No state is kept
 * between calls. String.Replace rewrites every occurrence, so a token that sits in both an outer
 * query and a nested subquery gets the same value in both places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// Holds no instance fields; its members are static helpers plus builder methods that read only
    /// their arguments, so one instance can serve any number of calls.
    /// </summary>
    public class ReportDomainService
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. Null comes back as null, and C# string concatenation then adds
        /// nothing, so the surrounding quotes produce an empty literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Only single quotes are rewritten; every other character goes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts one or more items separated by commas with optional whitespace, where an item is
        /// an optional minus sign followed by digits, or a single-quoted text whose inner quotes
        /// are doubled. "12, -3" and "'ab','c''d'" match; "1.5", "1,,2", "12 34" and "1;2" do not.
        /// The \z anchor makes the match reach the true end of the string, so nothing can trail the
        /// last item except whitespace.
        /// </summary>
        private static readonly Regex SqlLiteralListPattern = new Regex(@"^\s*(?:-?\d+|'(?:[^']|'')*')(?:\s*,\s*(?:-?\d+|'(?:[^']|'')*'))*\s*\z", RegexOptions.Compiled);

        /// <summary>
        /// Gatekeeper for every comma-list argument that the builders paste inside IN (...) or
        /// after an equals sign. It returns the input unchanged when it is blank or matches the
        /// pattern, and throws otherwise, so a builder either gets back its own string or never
        /// reaches the query text.
        /// </summary>
        private static string SqlLiteralList(string value)
        {
            // Null, empty and whitespace-only input pass through unchanged. The builders treat a
            // blank list as "no filter" through Trim() checks, and those Trim calls need a
            // non-null string, so callers must pass an empty string rather than null for lists
            // that are trimmed later.
            if (string.IsNullOrWhiteSpace(value) || SqlLiteralListPattern.IsMatch(value))
                return value;
            // The parameter name is fixed as "value" whatever the caller named the argument, so
            // the message, not ParamName, says what went wrong.
            throw new ArgumentException("Value must be a comma-separated list of numbers or quoted strings.", "value");
        }

        /// <summary>
        /// Builds the revenue-by-mailing query: one row per sales detail in the chosen mailing
        /// groups, with subtotal, tax and total computed in SQL, narrowed by tag, payment type,
        /// rep, contract status and active flag. tag_ids, paymentTypeIds and mailingIdList are
        /// comma lists; what_show picks the contract-status rule; repid above 0 limits to one
        /// assigned rep.
        /// </summary>
        public SqlCommand GetCommandForSalesPerMailingRevenue(string tag_ids, bool show_all_mailings, int what_show, string paymentTypeIds, string mailingIdList, bool isRepVersion, int repid = -1)
        {
            // Validation runs before any text is built, so a malformed list throws
            // ArgumentException and no command is returned. tag_ids is trimmed later and so must
            // not be null.
            tag_ids = SqlLiteralList(tag_ids);
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            mailingIdList = SqlLiteralList(mailingIdList);
            #region SQL COMMAND

            #region SQL SELECT
            // subtotal is circulation times rate; gst takes 5 percent of it when rs.release_day is
            // 'GST' and 13 percent otherwise; total adds the two. With circulation 10000 and rate
            // 0.05, subtotal is 500, gst is 25 and total 525 for a 'GST' row, or 65 and 565 for
            // any other row. The CASE is written out twice because SQL cannot reuse the gst alias
            // in the same SELECT.
            String sqlSelect = "SELECT mt.Name as TagName, cd.companyname, rs.publication_id, rs.displaycode, pr.id As PageId, pr.page,  sd.adsize, sd.contractCanceled, rs.circulation, sd.rate, " + " (rs.circulation * sd.rate) as subtotal, " + "            Case When rs.release_day = 'GST' " + "                 Then (rs.circulation * sd.rate) * 0.05 " + "                 Else (rs.circulation * sd.rate) * 0.13 " + "                 End as gst, " + "                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " + "                 Then (rs.circulation * sd.rate) * 0.05 " + "                 Else (rs.circulation * sd.rate) * 0.13 " + "                 End) as total            " + ",u.shortname, pt.pt_text, ptd.ptd_text, sd.contractNumber,sd.trackingNumber, sd.contractLength, sd.runOut, publ.name, rs.mailingYear, sd.entry_date, sd.contractdate, c.category ";
            #endregion

            #region SQL FROM
            // Every table up to paymenttype is inner-joined, so a sales detail appears only if it
            // has a production row, an assigned user, a release, a category, a page request, a
            // payment type detail with its type, and a publication. Only the tag join is a left
            // join, which keeps untagged releases with a NULL TagName.
            String sqlFrom = "FROM contactdetails AS cd INNER JOIN ";
            sqlFrom += "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN ";
            sqlFrom += "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN ";
            sqlFrom += "production AS p ON sd.id = p.salesdetail_id INNER JOIN ";
            sqlFrom += "users AS u ON sh.assignedto = u.id INNER JOIN ";
            sqlFrom += "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN ";
            sqlFrom += "categories AS c ON c.id = sh.category_id INNER JOIN ";
            sqlFrom += "pagerequest AS pr ON pr.id = sd.pagerequest inner join ";
            sqlFrom += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            sqlFrom += "publications publ on publ.id = rs.publication_id inner join ";
            sqlFrom += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id ";
            sqlFrom += "left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";

            #endregion

            #region SQL WHERE
            // Selects by mailing group through the release schedule: a detail qualifies when its
            // release_id belongs to any release in the listed groups. The @mailinggroupid token is
            // filled in further down.
            string sqlWhere = "WHERE (sd.release_id IN (SELECT id FROM releaseschedule WHERE (mailingGroup in (@mailinggroupid)))) ";
 

            // A blank tag list adds no clause; otherwise MailingTagID must be one of the listed
            // values.
            if (tag_ids.Trim() != string.Empty)
            {
                sqlWhere += " and rs.MailingTagID in(" + tag_ids + ") ";
            }
            // In the rep version the clause matches any payment type detail id, and the inner join
            // already requires one, so paymentTypeIds has no effect on the rows in that mode.
            if(isRepVersion)
            {
                sqlWhere += "and ptd.ptd_id in(select ptd_id from paymenttypedetail) ";
            }
            else
            {
                sqlWhere += "and ptd.ptd_id in(@paymenttypeid) ";
                // The token is replaced right after it is appended, and only in this branch,
                // because the rep version never writes it.
                sqlWhere = sqlWhere.Replace("@paymenttypeid", paymentTypeIds);
            }

            // Runs after both payment branches, and the token was written at the start of the
            // WHERE text, so the mailing-group list is in place whichever branch ran.
            sqlWhere = sqlWhere.Replace("@mailinggroupid", mailingIdList);

            // Zero or a negative value, including the default -1, leaves the rep unrestricted.
            if (repid > 0)
            {
                sqlWhere += "and sh.assignedto = @repid ";
                // Formats with the invariant culture so the digits do not depend on the server's
                // regional settings; the value is known to be positive here.
                sqlWhere = sqlWhere.Replace("@repid", repid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }


            // what_show 1 keeps rows whose contractCanceled is none of C, P, L, Q, A, R, S, D or
            // is NULL; 2 keeps only C; 3 keeps only P; any other value excludes L, Q, A, R, S and
            // D but keeps C and P. The "or is null" is needed because a <> comparison against NULL
            // is not true in SQL.
            if (what_show == 1)
                sqlWhere += " and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            else if (what_show == 2)
                sqlWhere += " and sd.contractCanceled = 'C' ";
            else if (what_show == 3)
                sqlWhere += " and sd.contractCanceled = 'P' ";
            else
                sqlWhere += " and sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D' ";



            // Despite the parameter name, true narrows the report to releases flagged active =
            // 'Y'; false applies no active filter.
            if (show_all_mailings)
                sqlWhere += " and rs.active = 'Y' ";
            

            #endregion

            #region SQL ORDER BY
            // Rows come out grouped by mailing year, then company, then display code.
            string sqlOrderBy = "ORDER BY rs.mailingYear, cd.companyname, rs.displaycode";
          
            #endregion

            // The four pieces are glued with no separator, so each piece keeps its own leading or
            // trailing space; dropping one would merge two SQL keywords.
            SqlCommand sqlCmd = new SqlCommand(sqlSelect + sqlFrom + sqlWhere + sqlOrderBy);
            #endregion
            // Writes the complete SQL text to standard output with a fixed prefix before
            // returning, which shows the exact query the caller will run.
            System.Console.Write("[SQL PAYMENT TYPE] " + sqlSelect + sqlFrom + sqlWhere + sqlOrderBy);

            return sqlCmd;
          
        }

        /// <summary>
        /// Builds the detailed sales-per-mailing query with the same tax arithmetic as the revenue
        /// query plus company, status, source, supervisor, payment method, design option and
        /// promotion columns. Filters cover mailing groups, payment types, one rep or a rep list,
        /// contract status, active releases, a payment method and tags. pmethod_id -99 means no
        /// payment-method filter; selected_rep above 0 takes priority over rids.
        /// </summary>
        public SqlCommand GetCommandForSalesPerMailing(string tags, string rids, int pmethod_id, bool show_all_mailings, int selected_rep, int what_show, string paymentTypeIds, string mailingIdList, bool isRepVersion, int repid = -1)
        {
            // All four lists are checked before use; tags and rids are trimmed later and must not
            // be null.
            tags = SqlLiteralList(tags);
            rids = SqlLiteralList(rids);
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            mailingIdList = SqlLiteralList(mailingIdList);
            #region sql commands

            #region sql select
            // Area777 joins the publication short name and the area name with a dash, for example
            // a short name "ABC" and area "North" give "ABC-North". Both u (the assigned rep) and
            // u2 (that rep's supervisor) are read, and CleapDeals is selected twice under the same
            // alias.
            string sql_command1 = "SELECT mt.Name as TagName, pm.PaymentMethod, comp.companyShortName,  cs.statusName as statusName, cd.companyname, cd.id as CustomNum, sour.display as sourdisp,  c.category as Categ, rs.publication_id, (publ.shortname + '-' + ar.area) as Area777, sd.cleapDeals as CleapDeals,sd.coverLogo, rs.displaycode, pr.id As PageId, pr.page, sd.adsize, sd.contractCanceled, sd.overwritecom, sd.sales_division, rs.circulation, sd.rate, " + " (rs.circulation * sd.rate) as subtotal, " + "            Case When rs.release_day = 'GST' " + "                 Then (rs.circulation * sd.rate) * 0.05 " + "                 Else (rs.circulation * sd.rate) * 0.13 " + "                 End as gst, " + "                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " + "                 Then (rs.circulation * sd.rate) * 0.05 " + "                 Else (rs.circulation * sd.rate) * 0.13 " + "                 End) as total, sd.acct_note, u.shortname, u.fname, u.lname, u2.id as SeperID, u2.fname as SuperFirstName, " +
                              "u2.lname as SuperLastName,    pt.pt_text, ptd.ptd_text, sd.contractNumber,sd.trackingNumber, " +
                              "sd.trackingNumberINT, sd.cleapDeals as CleapDeals, sd.contractLength, sd.runOut, publ.name, rs.mailingYear," +
                              "sd.entry_date, sd.mag_sales_modify_date, sd.contractdate, rs.release_month, do.Name as DesignOpt, sd.ArtworkRate, ppo.name as promocode";
            #endregion

            #region sql from
            // The mandatory inner joins match the revenue query, with areas added as another
            // required match. The left joins (client status, lead source, supervisor, company,
            // payment method, tag, design option, promotion) keep the row and yield NULL columns
            // when nothing matches.
            string sql_command2 = " FROM contactdetails AS cd INNER JOIN ";
            sql_command2 += "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN ";
            sql_command2 += "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN ";
            sql_command2 += "production AS p ON sd.id = p.salesdetail_id INNER JOIN ";
            sql_command2 += "users AS u ON sh.assignedto = u.id INNER JOIN ";
            sql_command2 += "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN ";
            sql_command2 += "categories AS c ON c.id = sh.category_id INNER JOIN ";
            sql_command2 += "pagerequest AS pr ON pr.id = sd.pagerequest inner join ";
            sql_command2 += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            sql_command2 += "publications publ on publ.id = rs.publication_id inner join ";
            sql_command2 += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id ";
            sql_command2 += "inner join areas ar on ar.id = rs.area_id ";
            sql_command2 += "left join clientstatus cs on cs.statusId = cd.clientStatus ";
            sql_command2 += "left join source sour on sour.id = sh.leadsourceid ";
            // u2 is found through the assigned rep's supervisorId, so reps without a supervisor
            // still appear with NULL supervisor columns.
            sql_command2 += "left join users u2 on u.supervisorId = u2.id ";
            sql_command2 += "left join company comp on comp.companyId = publ.companyId ";
            sql_command2 += "left join PaymentMethod pm on pm.id = sd.PaymentMethodID ";
            sql_command2 += "left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
            sql_command2 += "left join designOptions do on sd.designOpt_id = do.ID ";
            sql_command2 += "left join paymentpromotion  ppo on sd.Paymentpromotion_id= ppo.pp_id ";
            #endregion

            #region sql where

            // Same mailing-group subquery as the other sales queries; the token is filled after
            // the payment-type branch.
            string sql_command3 = "WHERE (sd.release_id IN (SELECT id FROM releaseschedule WHERE (mailingGroup in (@mailinggroupid)))) ";
            // In the rep version any joined payment type detail passes, so paymentTypeIds does not
            // narrow the rows.
            if (isRepVersion)
            {
                sql_command3 += "and ptd.ptd_id in(select ptd_id from paymenttypedetail) ";
            }
            else
            {
                sql_command3 += "and ptd.ptd_id in(@paymenttypeid) ";
                sql_command3 = sql_command3.Replace("@paymenttypeid", paymentTypeIds);
            }
            // Replacement comes after the payment branch but the token was written first, so
            // ordering between the two does not matter here.
            sql_command3 = sql_command3.Replace("@mailinggroupid", mailingIdList);
            // repid and selected_rep below are independent; when both are positive, both
            // assignedto conditions are ANDed and only rows that satisfy both remain.
            if (repid > 0)
            {
                sql_command3 += "and sh.assignedto = @repid ";
                sql_command3 = sql_command3.Replace("@repid", repid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            // Same four-way contract-status rule as the revenue query: 1 keeps rows outside C, P,
            // L, Q, A, R, S, D or with NULL; 2 only C; 3 only P; anything else drops L, Q, A, R,
            // S, D.
            if (what_show == 1)
                sql_command3 += " and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            else if (what_show == 2)
                sql_command3 += " and sd.contractCanceled = 'C' ";
            else if (what_show == 3)
                sql_command3 += " and sd.contractCanceled = 'P' ";
            else
                sql_command3 += " and sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D' ";


            // A positive selected_rep wins; the rids list is only consulted when selected_rep is
            // zero or less.
            if (selected_rep > 0)
            {
                sql_command3 = sql_command3 + " and sh.assignedto = " + selected_rep.ToString();
            }
            else if (rids.Trim() != string.Empty)
            {
                // The rep list is used only when it is not blank; a blank list leaves the rep
                // unrestricted.
                sql_command3 = sql_command3 + " and sh.assignedto in(" + rids + ") ";
            }
            // True restricts to releases flagged active = 'Y'.
            if (show_all_mailings)
            {
                sql_command3 += " and rs.active = 'Y'";
            }
            // -99 is the value that skips the payment-method clause; any other number, including
            // 0, becomes an equality test.
            if (pmethod_id != -99)
            {
                sql_command3 = sql_command3 + " and sd.PaymentMethodID = " + pmethod_id.ToString() + " ";
            }
            // Tag filter appended last, after the payment-method clause; a blank list adds
            // nothing.
            if (tags.Trim() != string.Empty)
            {
                sql_command3 = sql_command3 + " and rs.MailingTagID in(" + tags + ") ";
            }


            #endregion

            #region sql order by
            // Same ordering as the revenue query: mailing year, company, display code.
            string sql_command4 = "ORDER BY rs.mailingYear, cd.companyname, rs.displaycode";
            #endregion

            // The command text is returned without being written to the console, unlike the
            // revenue query.
            SqlCommand sqlCmd = new SqlCommand(sql_command1 + sql_command2 + sql_command3 + sql_command4);

            #endregion
            return sqlCmd;
        }

        /// <summary>
        /// Builds the production report for whole mailing groups, excluding rows with
        /// cancelled-type statuses, optionally only active releases and given tags, and optionally
        /// one division. Each row carries a CStatus label and a column that says whether the
        /// company also holds a qualifying digital order.
        /// </summary>
        public SqlCommand GetCommandForProductionByMailing1(string tagids, bool show_activemailings_only, string mailing_ids, string is_fr, string div)
        {
            // Both lists are checked; tagids is trimmed below and must not be null.
            tagids = SqlLiteralList(tagids);
            mailing_ids = SqlLiteralList(mailing_ids);
            // Holds the optional division clause, which is spliced straight into both the subquery
            // and the outer WHERE.
            string stringbuilder = "";


            // Only the exact string "Y" turns the division filter on; div is quoted after
            // EscapeSql.
            if (is_fr == "Y") stringbuilder = " and cd.Division = '" + EscapeSql(div) + "' ";

                // The status part keeps rows outside C, P, L, Q, A, R, S, D, plus NULL ones,
                // because a <> test against NULL is not true.
                string where_array = "WHERE rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' " +
                                    "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                                    "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  " +
                                    "or sd.contractCanceled is null)";
                // When the flag is set, only releases flagged active = 'Y' qualify.
                if (show_activemailings_only)
                        where_array += " and rs.active = 'Y'";

                // Tag filter joins the WHERE text, so it also lands in the subquery below.
                if (tagids.Trim() != string.Empty)
                        where_array += " and rs.MailingTagID in(" + tagids + ") ";
    

                // CStatus maps NULL or '' to 'Active', 'P' to 'Pending', 'C' to 'Cancel' and
                // anything else to 'Active'. The nested CASE picks one of two fixed labels by
                // testing whether the company name appears among companies with a non-cancelled
                // digital order for one product named in Digital_Products. The subquery reuses
                // where_array: rs and sd are not joined inside it, so SQL resolves them to the
                // outer row, while cd in the division clause is the subquery's own contact alias.
                string sqlquery = "SELECT rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
                                "then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax, c.category, sd.coverLogo," +
                                "rs.circulation, sd.exclusive, pr.page, sd.adsize, " +
                                "rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so, p.file_name, sd.cleapDeals " + 
                                ",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_array + " " +
                                                        "" + stringbuilder + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle " +
                                "FROM contactdetails AS cd INNER JOIN" +
                                "                         salesheader AS sh ON cd.id = sh.lead_id INNER JOIN" +
                                "                         salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN" +
                                "                         production AS p ON sd.id = p.salesdetail_id INNER JOIN" +
                                "                         users AS u ON sh.assignedto = u.id INNER JOIN" +
                                "                         releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN" +
                                "                         categories AS c ON c.id = sh.category_id INNER JOIN" +
                                "                         pagerequest AS pr ON pr.id = sd.pagerequest left join" +
                                "                         Magazines_Tag mt on mt.ID = rs.MailingTagID left join" +
                                "                         users u1 on sh.coordID = u1.id " +
                                " " + where_array + "" + stringbuilder + " ORDER BY  cd.companyname, rs.displaycode";

                // String.Replace fills @mailinggroupid in both copies of where_array, the outer
                // WHERE and the subquery's.
                sqlquery = sqlquery.Replace("@mailinggroupid", mailing_ids);
                sqlquery = sqlquery.Replace("@divparamstr", stringbuilder);
                // No parameters are attached; every value is already part of the text.
                return new SqlCommand(sqlquery);

        }
    

        /// <summary>
        /// Builds the production report filtered by a list of people, either reps (sh.assignedto)
        /// or coordinators (sh.coordID), for whole mailing groups. The lists are checked first,
        /// then one of three query texts is chosen, and the tokens are replaced at the end in one
        /// pass.
        /// </summary>
        public SqlCommand GetCommandForProductionByMailing2(string tag_ids, bool show_activemailings_only, string mailing_ids, string reps_isd, bool is_coords, string is_fr, string div)
        {
            // All three lists are validated; tag_ids is trimmed later and reps_isd is searched
            // with Contains, so neither may be null.
            tag_ids = SqlLiteralList(tag_ids);
            mailing_ids = SqlLiteralList(mailing_ids);
            reps_isd = SqlLiteralList(reps_isd);
            // A StringBuilder is used only to hold the optional division clause; its text is read
            // with ToString when spliced in.
            System.Text.StringBuilder stringbuilder = new System.Text.StringBuilder();

            if (is_fr == "Y") stringbuilder.Append(" and cd.Division = '" + EscapeSql(div) + "' ");


            // Both strings are set by whichever branch runs; the final Replace calls then work on
            // sqlcmd_str.
            string sqlcmd_str = "";
            string where_str = "";

            // Three cases: is_coords false filters by assigned rep using the list; is_coords true
            // with a list lacking "-999" filters by coordinator using the list; otherwise coordID
            // must equal -999 and the list is not used. Contains is a substring test on the raw
            // text, so any item whose text includes -999 selects the third case.
            if (!is_coords)
            {
                where_str = "";
                if (show_activemailings_only)
                {
                    // Unlike the whole-group report, P is not in the excluded list here, so
                    // pending rows stay and show as 'Pending' in CStatus.
                    where_str =  " where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  " + "or sd.contractCanceled is null)  and sh.assignedto IN (@repid) and rs.active = 'Y'";
                } else
                {
                     where_str =  " where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  " + "or sd.contractCanceled is null)  and sh.assignedto IN (@repid)";
                }

                // Tag filter appended to where_str, so it reaches both the subquery and the outer
                // WHERE.
                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }
                // Same columns, CStatus mapping and two-label subquery as the group report. Inside
                // the subquery sh is the subquery's own salesheader alias, so the @repid test
                // there checks the digital order's header, while rs and sd still come from the
                // outer row. The outer WHERE ends with the @divparamstr token, which is replaced
                // at the end.
                sqlcmd_str = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax,\r\n" +
"c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize,  rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name, sd.cleapDeals\r\n" +
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder.ToString() + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle " +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " @divparamstr order by companyname, displaycode";
            }
            else if(!(reps_isd.Contains("-999")))
            {
                // Coordinator mode with an explicit list: the same text as the rep branch, except
                // the list is matched against sh.coordID.
                where_str = "";
                if (show_activemailings_only)
                {
                    // Status, mailing-group and active rules match the rep branch; only the person
                    // column differs.
                    where_str =
                        " where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and sh.coordID IN (@repid) and rs.active = 'Y'";
                }
                else
                {
                    where_str =
                        " where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and sh.coordID IN (@repid)";
                }

                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }
                // Query text is the same as in the rep branch apart from the WHERE that where_str
                // carries.
                sqlcmd_str = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax,\r\n" +
"c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize,  rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name,sd.cleapDeals\r\n" +
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder.ToString() + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n" +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " @divparamstr order by companyname, displaycode";
            }
            else
            {
                // Third case: coordinator mode with the -999 marker; the WHERE tests coordID =
                // -999 directly, so @repid is absent and the later Replace for it changes nothing.
                where_str = "";
                if (show_activemailings_only)
                {
                    // This where_str begins with "where" and no leading space; the preceding text
                    // ends in a space, so the keywords stay apart.
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and sh.coordID = -999 and rs.active = 'Y'";
                }
                else
                {
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and sh.coordID = -999";
                }

                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }
                // Same query body as the other two branches, so any column change has to be made
                // in all three copies.
                sqlcmd_str = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax,\r\n" +
"c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize,  rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name, sd.cleapDeals\r\n" +
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder.ToString() + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n" +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " @divparamstr order by companyname, displaycode";
            }

                // Replacements run after the branch choice, so each branch only has to write the
                // tokens it needs.
                sqlcmd_str = sqlcmd_str.Replace("@mailinggroupid", mailing_ids);
                sqlcmd_str = sqlcmd_str.Replace("@divparamstr", stringbuilder.ToString());

                // Fills both copies of @repid, outer and subquery; in the -999 branch there is no
                // token and the text is unchanged.
                sqlcmd_str = sqlcmd_str.Replace("@repid", reps_isd);
                return new SqlCommand(sqlcmd_str);
        }

        /// <summary>
        /// Builds the production report for mailing groups limited to rows whose art_so is empty or
        /// NULL, with the same status, active, tag and division options as the group report. Rows
        /// also carry circulation and the two-label digital-order column.
        /// </summary>
        public SqlCommand GetCommandForProductionByMailing3(string tag_ids, bool show_activemailings_only, string mailing_ids, string is_fr, string div)
        {
            // Both lists are checked; tag_ids is trimmed below and must not be null.
            tag_ids = SqlLiteralList(tag_ids);
            mailing_ids = SqlLiteralList(mailing_ids);
            string stringbuilder = "";

                // Division filter is enabled only by the exact string "Y".
                if (is_fr == "Y") stringbuilder = " and cd.Division = '" + EscapeSql(div) + "' ";



                // Each branch adds the art_so test: rtrim(art_so) = '' treats a value of only
                // spaces as empty, and the IS NULL test catches missing values that the comparison
                // cannot.
                string where_str = "";
                if (show_activemailings_only)
                {
                    // art_so is unqualified; the SELECT list reads it as p.art_so. As in the other
                    // production queries, P is not excluded, so pending rows stay.
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and (rtrim(art_so) = '' or art_so is null) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and rs.active = 'Y'";
                }
                else
                {
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and (rtrim(art_so) = '' or art_so is null) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null)";
                }

                // A blank tag list adds nothing; a non-blank one goes into both the subquery and
                // the outer WHERE through where_str.
                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }
                // Same shape as the group report, with rs.circulation added to the columns. The
                // division clause is concatenated directly after where_str at the end instead of
                // through a token.
                string sqlquery = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax, c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize,rs.circulation,  rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name, sd.cleapDeals\r\n" + 
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n" +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " " + stringbuilder + " order by companyname, displaycode";

                // Fills the mailing-group list in both the subquery and the outer WHERE.
                sqlquery = sqlquery.Replace("@mailinggroupid", mailing_ids);
                sqlquery = sqlquery.Replace("@divparamstr", stringbuilder);
                // The command holds finished text and no parameters.
                return new SqlCommand(sqlquery);

        }

        /// <summary>
        /// Builds the art-outstanding version of the people-filtered production report: the same
        /// three-way rep/coordinator/-999 choice as the earlier people report, plus the
        /// empty-or-NULL art_so test. Tokens are replaced once after the branch is chosen.
        /// </summary>
        public SqlCommand GetCommandForProductionByMailing4(string tag_ids, bool show_activemailings_only, string mailing_ids, string reps_isd, bool is_coords, string is_fr, string div)
        {
            // All lists are validated; tag_ids and reps_isd must not be null because they are
            // trimmed or searched later.
            tag_ids = SqlLiteralList(tag_ids);
            mailing_ids = SqlLiteralList(mailing_ids);
            reps_isd = SqlLiteralList(reps_isd);
            System.Text.StringBuilder stringbuilder = new System.Text.StringBuilder();

            // The division clause is built only for is_fr "Y" and later replaces @divparamstr as
            // well as being spliced into each subquery.
            if (is_fr == "Y") stringbuilder.Append(" and cd.Division = '" + EscapeSql(div) + "' ");

            string where_str = "";
            string sqlquery = "";

            // is_coords false filters by assigned rep; true with no "-999" text in the list
            // filters by coordinator; otherwise coordID must equal -999.
            if (!is_coords)
            {
                where_str = "";
                if (show_activemailings_only)
                {
                    // Order of the conditions differs from the coordinator branches but the
                    // filters are the same set: mailing group, assigned rep list, empty art_so,
                    // and status outside C, L, Q, A, R, S, D or NULL.
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and sh.assignedto IN (@repid) and (rtrim(art_so) = '' or art_so is null) and ((sd.contractCanceled <> 'C' " +
                        "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                        "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) and rs.active = 'Y'";
                }
                else
                {
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and sh.assignedto IN (@repid) and (rtrim(art_so) = '' or art_so is null) and ((sd.contractCanceled <> 'C' " +
                        "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                        "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null)";
                }

                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }

                // Includes rs.circulation like the previous report. Inside the subquery sh is its
                // own alias, so the rep test there applies to the digital order's header rather
                // than the outer row.
                sqlquery = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1,\r\n" +
" cd.phone2, cd.fax, c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize, rs.circulation, rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name, sd.cleapDeals\r\n" +
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder.ToString() + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n" +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " @divparamstr order by companyname, displaycode";
            }
            else if (!(reps_isd.Contains("-999")))
            {
                // Coordinator mode with an explicit list matched against sh.coordID.
                where_str = "";
                if (show_activemailings_only)
                {
                    // Same filters as the rep branch with the person test on coordID.
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' " +
                        "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                        "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and (rtrim(art_so) = '' or art_so is null) and sh.coordID IN (@repid) and rs.active = 'Y'";

                }
                else
                {
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and ((sd.contractCanceled <> 'C' " +
                        "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                        "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and (rtrim(art_so) = '' or art_so is null) and sh.coordID IN (@repid)";

                }

                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }

                // This branch's column list omits rs.circulation, which the other two branches of
                // this method select, so the result shape depends on the branch taken.
                sqlquery = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax,\r\n" +
"c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize,  rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name,sd.cleapDeals\r\n" +
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder.ToString() + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n" +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " @divparamstr order by companyname, displaycode";
            }
            else
            {
                // Coordinator mode with the -999 marker; no @repid token is written.
                where_str = "";
                if (show_activemailings_only)
                {
                    // coordID = -999 is tested directly, so the list argument plays no part in
                    // this branch.
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and sh.coordID = -999 and (rtrim(art_so) = '' or art_so is null) and ((sd.contractCanceled <> 'C' " +
                        "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                        "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                        "or sd.contractCanceled is null) and rs.active = 'Y'";

                }
                else
                {
                    where_str = "where rs.mailingGroup IN (@mailinggroupid) and sh.coordID = -999 and (rtrim(art_so) = '' or art_so is null) and ((sd.contractCanceled <> 'C' " +
                        "and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' " +
                    "and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                    "or sd.contractCanceled is null)";
                }

                if (tag_ids.Trim() != string.Empty)
                {
                    where_str = where_str + " and rs.MailingTagID in(" + tag_ids + ") ";
                }


                // Same body as the rep branch, including rs.circulation.
                sqlquery = "select rs.CPWeek as InHomeDate, mt.Name as TagName, sd.signedcontract as SignC, case when sd.contractCanceled is null OR sd.contractCanceled = '' then 'Active' when sd.contractCanceled = 'P' " +
"then 'Pending' when sd.contractCanceled = 'C' then 'Cancel' else 'Active' end as CStatus, cd.companyname, rs.displaycode, cd.contactname, cd.phone1,\r\n" +
" cd.phone2, cd.fax, c.category, sd.coverlogo, sd.exclusive, pr.page,\r\n" +
"sd.adsize, rs.circulation, rs.release_month, u.shortname, u1.shortname as Coord, cd.email, cd.email2, p.art_in, p.proof, p.art_so,p.file_name, sd.cleapDeals\r\n" +
",case when cd.companyname in (select cd.companyname" +
                                                        " from digital_order do" +
                                                        " left join salesheader sh on sh.id = do.header_id" +
                                                        " left join contactdetails cd on cd.id = sh.lead_id" +
                                                        " left join categories c on c.id = sh.category_id" +
                                                        " left join clientstatus cl on cl.statusId = cd.clientStatus" +
                                                        " left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail" +
                                                        " left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id" +
                                                        " left join PaymentMethod pm on pm.ID = do.paymentmethod" +
                                                        " left join users u on u.id = sh.assignedto" +
                                                        " left join users u1 on u1.id = sh.coordID" +
                                                        " left join users u2 on u2.id = do.entered_by" +
                                                        " left join users u3 on u3.id = sh.DigCoordID" +
                                                        " left join Digital_Products dp on dp.ID = do.product_id " +
                                                        "" + where_str + " " +
                                                        "" + stringbuilder.ToString() + " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) " +
                                                        " and do.product_id = (select id from Digital_Products where product_name = 'Business Profile Page') GROUP by companyname)" +
                                " then 'BPP' else 'Coupon Single' end as BPP_OR_CouponSingle\r\n" +
"from contactdetails cd inner join \r\n" +
"salesheader sh on cd.id = sh.lead_id inner join \r\n" +
"salesdetails sd on sh.id = sd.salesheader_id inner join \r\n" +
"production p on sd.id = p.salesdetail_id inner join \r\n" +
"users u on sh.assignedto = u.id inner join \r\n" +
"releaseschedule rs on sd.release_id = rs.id inner join\r\n" +
"categories c on c.id = sh.category_id inner join \r\n" +
"pagerequest pr on pr.id = sd.pagerequest left join\r\n" +
"Magazines_Tag mt on mt.ID = rs.MailingTagID left join\r\n" +
"users u1 on sh.coordID = u1.id " + where_str + " @divparamstr order by companyname, displaycode";
            }


           
            // Replacements apply to whichever text the branch produced and reach both the subquery
            // and the outer query.
            sqlquery = sqlquery.Replace("@mailinggroupid", mailing_ids);
            sqlquery = sqlquery.Replace("@divparamstr", stringbuilder.ToString());
            // Fills @repid in both places when present; the -999 branch has none.
            sqlquery = sqlquery.Replace("@repid", reps_isd);


            return new SqlCommand(sqlquery);
        }

        /// <summary>
        /// Builds the accounts sales query for mailing groups and publication companies within a
        /// contract-date range, with the same tax arithmetic as the sales queries. Payment types
        /// are filtered unless isRepVersion is set, and repid above 0 limits to one assigned rep.
        /// </summary>
        public SqlCommand GetCommandForAccountsSalesPerMailing(string paymentTypeIds, string mailingIdList, bool isRepVersion, DateTime startDate, DateTime endDate, string companyIds, int repid = -1)
        {
            // The three lists are checked; they are pasted inside IN (...) and must not be blank,
            // since an empty IN list is not valid SQL.
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            mailingIdList = SqlLiteralList(mailingIdList);
            companyIds = SqlLiteralList(companyIds);
            #region sql commands

            #region sql select
            // Same subtotal, gst and total arithmetic as the other sales queries: 5 percent for
            // release_day 'GST', 13 percent otherwise.
            string sql_command1 = "SELECT cd.companyname, rs.displaycode, pr.page, sd.adsize, rs.circulation, sd.rate, " + 
                        " (rs.circulation * sd.rate) as subtotal, " + 
                        "Case When rs.release_day = 'GST' " + 
                        "                 Then (rs.circulation * sd.rate) * 0.05 " + 
                        "                 Else (rs.circulation * sd.rate) * 0.13 " + 
                        "                 End as gst, " + 
                        "                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " + 
                        "                 Then (rs.circulation * sd.rate) * 0.05 " + 
                        "                 Else (rs.circulation * sd.rate) * 0.13 " + 
                        "                 End) as total ," +
                        "u.shortname, pt.pt_text, ptd.ptd_text,sd.contractNumber,sd.trackingNumber ";
            #endregion

            #region sql from
            // All joins are inner, so rows without a publication or payment detail are dropped; pb
            // is needed for the companyId filter.
            String sql_command2 = "FROM contactdetails AS cd INNER JOIN ";
            sql_command2 += "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN ";
            sql_command2 += "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN ";
            sql_command2 += "production AS p ON sd.id = p.salesdetail_id INNER JOIN ";
            sql_command2 += "users AS u ON sh.assignedto = u.id INNER JOIN ";
            sql_command2 += "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN ";
            sql_command2 += "categories AS c ON c.id = sh.category_id INNER JOIN ";
            sql_command2 += "pagerequest AS pr ON pr.id = sd.pagerequest inner join ";
            sql_command2 += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            sql_command2 += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id inner join ";
            sql_command2 += "publications pb on pb.id = rs.publication_id ";
            #endregion

            #region sql where

            // Status rule keeps rows outside C, L, Q, A, R, S, D and NULL rows; P passes.
            string sql_command3 = "WHERE ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                "or sd.contractCanceled is null) and (sd.release_id IN (SELECT id FROM releaseschedule WHERE (mailingGroup in (@mailinggroupid)))and ( pb.companyId in(@companies))) ";
            // The date tokens sit inside single quotes, so the replaced text becomes a quoted date
            // literal, and BETWEEN includes both end dates.
            sql_command3 += "and sd.contractdate between '@startdate' and '@enddate'";
            // As in the other sales queries, the rep version accepts any joined payment type
            // detail, so paymentTypeIds has no effect there.
            if (isRepVersion)
                sql_command3 += "and ptd.ptd_id in(select ptd_id from paymenttypedetail) ";
            else
            {
                sql_command3 += "and ptd.ptd_id in(@paymenttypeid) ";
                sql_command3 = sql_command3.Replace("@paymenttypeid", paymentTypeIds);
            }

            // The group, company and date tokens are filled after the payment branch; each was
            // written earlier in the string, so the order of these replacements is free.
            sql_command3 = sql_command3.Replace("@mailinggroupid", mailingIdList);
            sql_command3 = sql_command3.Replace("@companies", companyIds);
            // Dates are written as month-dash-day-dash-year digits; the dashes are literal in a
            // .NET custom format, so the separator does not follow the current culture.
            sql_command3 = sql_command3.Replace("@startdate", startDate.ToString("MM-dd-yyyy"));
            sql_command3 = sql_command3.Replace("@enddate", endDate.ToString("MM-dd-yyyy"));
            // Zero or negative leaves the rep unrestricted.
            if (repid > 0)
            {
                sql_command3 += "and sh.assignedto = @repid ";
                sql_command3 = sql_command3.Replace("@repid", repid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            #endregion

            #region sql order by
            string sql_command4 = "ORDER BY  cd.companyname, rs.displaycode";
            #endregion

            // Concatenation relies on each piece ending with a space; sql_command4 starts directly
            // with ORDER BY.
            SqlCommand sqlCmd = new SqlCommand(sql_command1 + sql_command2 + sql_command3 + sql_command4);

            #endregion
            // Prints the final SQL to standard output before returning it.
            System.Console.Write("[SQL PAYMENT TYPE] " + sql_command1 + sql_command2 + sql_command3 + sql_command4);
            return sqlCmd;
        }

        /// <summary>
        /// Builds the telemarketing sales-per-mailing query: mailing groups, payment types unless
        /// isRepVersion is set, an optional single rep, and an optional active-only filter, with
        /// the same subtotal/tax/total columns.
        /// </summary>
        public SqlCommand GetCommandForTelemarketingSalesPerMailing(bool show_all_mailings, string paymentTypeIds, string mailingGroupIds, bool isRepVersion, int repId = 0)
        {
            // Both lists are validated before use; both go inside IN (...) and so must hold at
            // least one item when used.
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            mailingGroupIds = SqlLiteralList(mailingGroupIds);
            #region SQL COMMAND

            #region SQL SELECT
            // Same 5 or 13 percent tax CASE as the other sales queries, keyed on release_day
            // 'GST'.
            String sqlSelect = "SELECT cd.companyname, rs.displaycode, pr.page, sd.adsize, rs.circulation, sd.rate, (rs.circulation * sd.rate) as subtotal, " +
            "            Case When rs.release_day = 'GST' " +
            "                 Then (rs.circulation * sd.rate) * 0.05 " +
            "                 Else (rs.circulation * sd.rate) * 0.13 " +
            "                 End as gst, " +
            "                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " +
            "                 Then (rs.circulation * sd.rate) * 0.05 " +
            "                 Else (rs.circulation * sd.rate) * 0.13 " +
            "                 End) as total,u.shortname, pt.pt_text, ptd.ptd_text ";
            #endregion

            #region SQL FROM
            // Inner joins only: sales details lacking any of these related rows do not appear.
            String sqlFrom = "FROM contactdetails AS cd INNER JOIN ";
            sqlFrom += "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN ";
            sqlFrom += "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN ";
            sqlFrom += "production AS p ON sd.id = p.salesdetail_id INNER JOIN ";
            sqlFrom += "users AS u ON sh.assignedto = u.id INNER JOIN ";
            sqlFrom += "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN ";
            sqlFrom += "categories AS c ON c.id = sh.category_id INNER JOIN ";
            sqlFrom += "pagerequest AS pr ON pr.id = sd.pagerequest inner join ";
            sqlFrom += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            sqlFrom += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id ";
            #endregion

            #region SQL WHERE
            // The group token is filled after the payment branch, as in the other sales builders.
            string sqlWhere = "WHERE (sd.release_id IN (SELECT id FROM releaseschedule WHERE (mailingGroup in (@mailinggroupid)))) ";
            // The rep version matches every joined payment type detail, leaving paymentTypeIds
            // unused.
            if (isRepVersion)
                sqlWhere += "and ptd.ptd_id in(select ptd_id from paymenttypedetail) ";
            else
            {
                sqlWhere += "and ptd.ptd_id in(@paymenttypeid) ";
                sqlWhere = sqlWhere.Replace("@paymenttypeid", paymentTypeIds);
            }
            sqlWhere = sqlWhere.Replace("@mailinggroupid", mailingGroupIds);

            // repId defaults to 0, which skips the rep clause; only positive ids add it.
            if (repId > 0)
            {
                sqlWhere += "and sh.assignedto = @repid ";
                sqlWhere = sqlWhere.Replace("@repid", repId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // True restricts to releases flagged active = 'Y'.
            if (show_all_mailings)
                sqlWhere += " and rs.active = 'Y' ";

            #endregion

            #region SQL ORDER BY
            string sqlOrderBy = "ORDER BY  cd.companyname, rs.displaycode";
            #endregion

            // No contract-status filter is applied in this builder, so rows of any
            // contractCanceled value are returned.
            SqlCommand sqlCmd = new SqlCommand(sqlSelect + sqlFrom + sqlWhere + sqlOrderBy);
            #endregion
            System.Console.Write("[SQL PAYMENT TYPE] " + sqlSelect + sqlFrom + sqlWhere + sqlOrderBy);
            return sqlCmd;
        }

        /// <summary>
        /// Builds the per-mailing sales list with tax columns, filtered by a contract-status
        /// choice, mailing groups, tags, payment types, optional division, and either one rep
        /// (rep_id) or a rep list. The query text is assembled with tokens and filled in one pass
        /// at the end.
        /// </summary>
        public SqlCommand GetCommandForSalesPerMailingBymailing(string tag_ids, string reps_ids, string paymentTypeIds, string mailingGroupIds, int rep_id, int show_type, string is_fr, string div)
        {
            // All four lists are checked; tag_ids and reps_ids are trimmed later and must not be
            // null.
            tag_ids = SqlLiteralList(tag_ids);
            reps_ids = SqlLiteralList(reps_ids);
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            mailingGroupIds = SqlLiteralList(mailingGroupIds);
            string div_paramstr = "";
            // Only is_fr "Y" produces a division clause; otherwise @divparamstr becomes empty.
            if (is_fr == "Y") div_paramstr = " and cd.Division = '" + EscapeSql(div) + "' ";

            string other_params_str = "";
            // The tag clause is held in other_params_str and later replaces @tag_cond_str; a blank
            // list leaves that token empty.
            if (tag_ids.Trim() != string.Empty)
            {
                other_params_str = " and rs.MailingTagID in (" + tag_ids + ") ";
            }
            string sqlcmd_str = "";
            string show_type_cond_str = "";



                // show_type 1 keeps rows whose contractCanceled is '' or NULL; 2 keeps 'C'; 3
                // keeps 'P'; anything else uses 1=1, which keeps every row. The chosen text
                // replaces @show_type_cond_str right after "where".
                if (show_type == 1) show_type_cond_str = " (sd.contractCanceled = '' or sd.contractCanceled is null) ";
                else if (show_type == 2) show_type_cond_str = " sd.contractCanceled = 'C' ";
                else if (show_type == 3) show_type_cond_str = " sd.contractCanceled = 'P' ";
                else show_type_cond_str = " 1=1 ";

                // rep_id 0 means "no single rep" and uses the optional list; any other value,
                // including negatives, is tested with u.id = rep_id.
                if (rep_id == 0)
                {
                    // subtotal is circulation times rate and gst is 5 or 13 percent of it
                    // depending on release_day 'GST'. For circulation 2000 and rate 0.25 the
                    // subtotal is 500, gst 25 or 65, total 525 or 565.
                    sqlcmd_str = "select mt.Name as TagName, cd.companyname, rs.displaycode, sd.adsize, rs.circulation, sd.rate, " +
                            "(rs.circulation * sd.rate) as subtotal, " +
                            "Case When rs.release_day = 'GST' " +
                            "Then (rs.circulation * sd.rate) * 0.05 " +
                            "Else (rs.circulation * sd.rate) * 0.13 " +
                            "End as gst, " +
                            "((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " +
                            "Then (rs.circulation * sd.rate) * 0.05 " +
                            "Else (rs.circulation * sd.rate) * 0.13 " +
                            "End) as total, ";
                    sqlcmd_str += "p.name, u.fname, u.lname, sd.entry_date, pt.pt_text, ptd.ptd_text ";
                    sqlcmd_str += "from contactdetails cd inner join ";
                    sqlcmd_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    sqlcmd_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                    sqlcmd_str += "users u on sh.assignedto = u.id inner join ";
                    sqlcmd_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                    sqlcmd_str += "publications p on p.id = rs.publication_id inner join ";
                    sqlcmd_str += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
                    sqlcmd_str += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join ";
                    sqlcmd_str += "Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                    // Three tokens sit in this line; each is replaced at the end and the status
                    // token must stay first because it has no leading "and".
                    sqlcmd_str += "where @show_type_cond_str and rs.mailinggroup in (@mailinggroup) @tag_cond_str ";

                    // A blank reps_ids leaves every rep in; otherwise u.id must be in the list.
                    if (reps_ids.Trim() != string.Empty)
                    {
                        sqlcmd_str = sqlcmd_str + " and u.id in(" + reps_ids + ") ";
                    }

                    // The payment-type list is always applied in this builder; there is no
                    // rep-version bypass.
                    sqlcmd_str += "and ptd.ptd_id in (@paymenttypes) ";
                    sqlcmd_str += "@divparamstr";
                        sqlcmd_str += "order by companyname, displaycode";
                }
                else
                {
                    // Single-rep branch: the same text with the rep id concatenated directly as an
                    // integer.
                    sqlcmd_str = "select  mt.Name as TagName, cd.companyname, rs.displaycode, sd.adsize, rs.circulation, sd.rate, " +
                            "(rs.circulation * sd.rate) as subtotal, " +
                            "Case When rs.release_day = 'GST' " +
                            "Then (rs.circulation * sd.rate) * 0.05 " +
                            "Else (rs.circulation * sd.rate) * 0.13 " +
                            "End as gst, " +
                            "((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " +
                            "Then (rs.circulation * sd.rate) * 0.05 " +
                            "Else (rs.circulation * sd.rate) * 0.13 " +
                            "End) as total, ";
                    sqlcmd_str += "p.name, u.fname, u.lname, sd.entry_date, pt.pt_text, ptd.ptd_text ";
                    sqlcmd_str += "from contactdetails cd inner join ";
                    sqlcmd_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    sqlcmd_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                    sqlcmd_str += "users u on sh.assignedto = u.id inner join ";
                    sqlcmd_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                    sqlcmd_str += "publications p on p.id = rs.publication_id inner join ";
                    sqlcmd_str += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
                    sqlcmd_str += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id left join ";
                    sqlcmd_str += "Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                    // rep_id is an int, so the concatenated value is plain digits.
                    sqlcmd_str = sqlcmd_str + "where @show_type_cond_str and rs.mailinggroup in (@mailinggroup) @tag_cond_str and u.id = " + rep_id;
                    sqlcmd_str += " and ptd.ptd_id in (@paymenttypes) ";
                    sqlcmd_str += "@divparamstr";
                    sqlcmd_str += " order by companyname, displaycode";
                }

                // Replacements run on whichever branch's text was built; "@mailinggroup" does not
                // share a prefix with any other token here, so the order of these calls is free.
                sqlcmd_str = sqlcmd_str.Replace("@mailinggroup", mailingGroupIds);
                sqlcmd_str = sqlcmd_str.Replace("@paymenttypes", paymentTypeIds);

                // The status condition and tag clause are only inserted now, after the branch text
                // exists.
                sqlcmd_str = sqlcmd_str.Replace("@show_type_cond_str", show_type_cond_str);
                sqlcmd_str = sqlcmd_str.Replace("@tag_cond_str", other_params_str);
                sqlcmd_str = sqlcmd_str.Replace("@divparamstr", div_paramstr);

            // The returned command carries the finished text and no parameters.
            return new SqlCommand(sqlcmd_str);
        }

        /// <summary>
        /// Builds a sales list for a span of entry dates across all mailings, filtered by payment
        /// types, an optional rep list and a contract-status choice, with the shared
        /// subtotal/tax/total columns.
        /// </summary>
        public SqlCommand GetCommandForSalesPerMailingByDateRange(string paymentTypeIds, DateTime startDate, DateTime endDate, string reps, int type_id)
        {
            // Both lists are checked; reps is trimmed later and must not be null, and
            // paymentTypeIds goes inside IN (...) so it must not be blank.
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            reps = SqlLiteralList(reps);

            string r_params_str = "";
            string type_params_str = "";

            // type_id -99 keeps rows whose contractCanceled is not 'P'; 0 keeps rows outside C, P,
            // L, Q, A, R, S, D or NULL; any other value keeps only 'C'.
            if (type_id == -99) type_params_str = " and sd.contractCanceled != 'P' ";
            else if (type_id == 0) type_params_str = " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') " +
                "or sd.contractCanceled is null) ";
            else type_params_str = " and sd.contractCanceled = 'C' ";

            // A blank rep list adds no clause.
            if (reps.Trim() != string.Empty)
            {
                r_params_str = " and sh.assignedto in(" + reps + ") ";
            }

            // Same tax CASE: 5 percent of subtotal when release_day is 'GST', 13 percent
            // otherwise.
            string stat_sql_str = "select cd.companyname, rs.displaycode, sd.adsize, rs.circulation, sd.rate, " +
                        "(rs.circulation * sd.rate) as subtotal, " +
                        "Case When rs.release_day = 'GST' " +
                        "Then (rs.circulation * sd.rate) * 0.05 " +
                        "Else (rs.circulation * sd.rate) * 0.13 " +
                        "End as gst, " +
                        "((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " +
                        "Then (rs.circulation * sd.rate) * 0.05 " +
                        "Else (rs.circulation * sd.rate) * 0.13 " +
                        "End) as total, ";
            stat_sql_str += "p.name, u.fname, u.lname, sd.entry_date, pt.pt_text, ptd.ptd_text ";
            stat_sql_str += "from contactdetails cd inner join ";
            stat_sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
            stat_sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
            stat_sql_str += "users u on sh.assignedto = u.id inner join ";
            stat_sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
            stat_sql_str += "publications p on p.id = rs.publication_id inner join ";
            stat_sql_str += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            stat_sql_str += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id ";
            // "where 1=1" lets both optional pieces begin with "and" whether or not they are
            // empty; the two date tokens sit inside quotes.
            stat_sql_str = stat_sql_str + "where 1=1 @type_param_str" + " @r_params_str" + " " +
                            "and sd.entry_date between '@startdate' and '@enddate' " +
                            "and ptd.ptd_id in (@paymenttypes) " +
                            "order by companyname, displaycode ";

            // Dates are written by FormatUniversalDate as year-month-day with time, which SQL
            // Server reads independently of its language setting; BETWEEN includes both ends.
            stat_sql_str = stat_sql_str.Replace("@startdate", FormatUniversalDate(startDate));
            stat_sql_str = stat_sql_str.Replace("@enddate", FormatUniversalDate(endDate));
            stat_sql_str = stat_sql_str.Replace("@paymenttypes", paymentTypeIds);
            stat_sql_str = stat_sql_str.Replace("@r_params_str", r_params_str);
            stat_sql_str = stat_sql_str.Replace("@type_param_str", type_params_str);

            // The command carries only text.
            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Builds the production list for a set of release ids, excluding cancelled-type statuses,
        /// with an optional division filter.
        /// </summary>
        public SqlCommand GetCommandForProductionByArea(string areaIdList, string is_fr, string div)
        {
            // The list is matched against sd.release_id, not an area column; it goes inside IN
            // (...) and must not be blank.
            areaIdList = SqlLiteralList(areaIdList);
            string type_param_str = "";


                // Only is_fr "Y" adds the division clause; otherwise the empty string is spliced
                // in.
                if (is_fr == "Y") type_param_str = " and cd.Division = '" + EscapeSql(div) + "' ";


                    // Status rule keeps rows outside C, P, L, Q, A, R, S, D or NULL. The division
                    // clause is concatenated just before ORDER BY and already begins and ends with
                    // spaces.
                    return new SqlCommand("SELECT cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax, c.category, sd.coverLogo, sd.exclusive, pr.page, sd.adsize, " +
                                                "rs.release_month, u.shortname, cd.email, cd.email2, p.art_in, p.proof, p.art_so " +
                                                "FROM  contactdetails AS cd INNER JOIN " +
                                                "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN " +
                                                "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN " +
                                                "production AS p ON sd.id = p.salesdetail_id INNER JOIN " +
                                                "users AS u ON sh.assignedto = u.id INNER JOIN " +
                                                "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN " +
                                                "categories AS c ON c.id = sh.category_id INNER JOIN " +
                                                "pagerequest AS pr ON pr.id = sd.pagerequest " +
                                                " left join Magazines_Tag mt on mt.ID = rs.MailingTagID " +
                                                "WHERE sd.release_id IN(" + areaIdList + ") and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) " +
                                                "" + type_param_str + "" +
                                                "ORDER BY  cd.companyname, rs.displaycode");

          
        }

        /// <summary>
        /// Builds the same release-id production list as the area report but limited to one
        /// assigned rep and with no division option.
        /// </summary>
        public SqlCommand GetCommandForProductionByAreaRep(string areaIdList, int rep)
        {
            // The list goes into sd.release_id IN (...) and must not be blank.
            areaIdList = SqlLiteralList(areaIdList);
            // rep is an int concatenated as digits after "sh.assignedto =", so no quoting is
            // needed.
            return new SqlCommand("SELECT cd.companyname, rs.displaycode, cd.contactname, cd.phone1, cd.phone2, cd.fax, c.category, sd.coverLogo, sd.exclusive, pr.page, sd.adsize, " +
                                    "rs.release_month, u.shortname, cd.email, cd.email2, p.art_in, p.proof, p.art_so " +
                                    "FROM  contactdetails AS cd INNER JOIN " +
                                    "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN " +
                                    "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN " +
                                    "production AS p ON sd.id = p.salesdetail_id INNER JOIN " +
                                    "users AS u ON sh.assignedto = u.id INNER JOIN " +
                                    "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN " +
                                    "categories AS c ON c.id = sh.category_id INNER JOIN " +
                                    "pagerequest AS pr ON pr.id = sd.pagerequest " +
                                    "WHERE sd.release_id IN(" + areaIdList + ") and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) " +
                                    "and sh.assignedto = " + rep +
                                    " ORDER BY  cd.companyname, rs.displaycode");
        }

        /// <summary>
        /// Builds the list of companies with unsigned contracts (signedcontract 'N' or NULL) in the
        /// given mailing groups, excluding cancelled-type statuses, with optional tag, rep or
        /// rep-list, date-range and division filters. Four branches combine use_entry_date with
        /// whether repid is 0; tokens are filled after the branch.
        /// </summary>
        public SqlCommand GetCommandForNotSignedContract(string tags_ids, string rids, string mailingIds, bool use_entry_date, int repid, string start_date, string end_date, string is_fr, string div)
        {
            // Lists are validated first; tags_ids and rids are trimmed later and must not be null.
            tags_ids = SqlLiteralList(tags_ids);
            rids = SqlLiteralList(rids);
            mailingIds = SqlLiteralList(mailingIds);
            string div_paramstr = "";
            // Only is_fr "Y" adds a division clause; it replaces @divparamstr in every branch.
            if (is_fr == "Y") div_paramstr = " and cd.Division = '" + EscapeSql(div) + "' ";


            string sql_str = "";
            string tag_param_str = "";

            // The tag clause becomes @tag_param_str; a blank list leaves that token empty.
            if (tags_ids.Trim() != string.Empty)
            {
                tag_param_str = " and rs.MailingTagID in(" + tags_ids + ") ";
            }

            // Going by the code, the two use_entry_date true branches apply no date filter; the
            // start and end dates are used only when use_entry_date is false. repid 0 means "no
            // single rep" and falls back to the optional rids list.
            if (use_entry_date && repid == 0)
            {
                // With no rep list the query covers every assigned rep.
                if (rids.Trim() == string.Empty)
                {
                    // DISTINCT collapses repeated rows for a company that has several unsigned
                    // lines in the same release; repfullname is the rep's first and last name
                    // joined by a space.
                    sql_str = "select distinct mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                    sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                    sql_str += "from contactdetails cd inner join ";
                    sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                    sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                    sql_str += "users u on sh.assignedto = u.id ";
                    sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                    sql_str += "where rs.mailinggroup in (@mailinggroupid) @tag_param_str ";
                    sql_str += "and (signedcontract = 'N' or signedcontract is null) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) @divparamstr  ";
                    // Ordering runs by rep name, company, publication, release month number and
                    // display code, so each rep's companies come together.
                    sql_str += "order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
                }
                else
                {
                    // Same text with sh.assignedto limited to the rids list.
                    sql_str = "select distinct mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                    sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                    sql_str += "from contactdetails cd inner join ";
                    sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                    sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                    sql_str += "users u on sh.assignedto = u.id ";
                    sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                    sql_str += "where rs.mailinggroup in (@mailinggroupid) ";
                    sql_str = sql_str + "and (signedcontract = 'N' or signedcontract is null) @tag_param_str and sh.assignedto in(" + rids + ") and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) @divparamstr ";
                    sql_str += "order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
                }
            }
            else if (use_entry_date && repid != 0)
            {
                // Single rep without a date range: the rep id is concatenated as digits.
                sql_str = "select distinct mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                sql_str += "from contactdetails cd inner join ";
                sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                sql_str += "users u on sh.assignedto = u.id ";
                sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                sql_str += "where rs.mailinggroup in (@mailinggroupid) ";
                sql_str = sql_str + "and (signedcontract = 'N' or signedcontract is null) @tag_param_str and sh.assignedto = " + repid + " and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) @divparamstr ";
                sql_str += "order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
            }
            else if (!use_entry_date && repid == 0)
            {
                // Date-range branches: CONVERT(varchar(10), sd.entry_date, 111) turns the entry
                // date into yyyy/mm/dd text, and BETWEEN compares it as text.
                if (rids.Trim() == string.Empty)
                {
                    sql_str = "select distinct mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                    sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                    sql_str += "from contactdetails cd inner join ";
                    sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                    sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                    sql_str += "users u on sh.assignedto = u.id ";
                    sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                    sql_str += "where rs.mailinggroup in (@mailinggroupid) ";
                    // start_date and end_date are quoted after EscapeSql and compared as strings,
                    // so callers must pass them in the same yyyy/mm/dd form for the comparison to
                    // follow date order; for example 2-digit months keep "…/09/…" before "…/10/…".
                    sql_str = sql_str + "and (signedcontract = 'N' or signedcontract is null) @tag_param_str and CONVERT(varchar(10), sd.entry_date, 111) between '" + EscapeSql(start_date) + "' and '" + EscapeSql(end_date) + "' and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) @divparamstr ";
                    sql_str += "order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
                }
                else
                {
                    sql_str = "select distinct  mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                    sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                    sql_str += "from contactdetails cd inner join ";
                    sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                    sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                    sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                    sql_str += "users u on sh.assignedto = u.id ";
                    sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                    sql_str += "where rs.mailinggroup in (@mailinggroupid) ";
                    // Same date-range text limited to the rids list.
                    sql_str = sql_str + "and (signedcontract = 'N' or signedcontract is null) @tag_param_str and CONVERT(varchar(10), sd.entry_date, 111) between '" + EscapeSql(start_date) + "' and '" + EscapeSql(end_date) + "' and sh.assignedto in( " + rids + ") and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) @divparamstr ";
                    sql_str += "order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
                }
            }
            else
            {
                // Single rep with a date range.
                sql_str = "select distinct  mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                sql_str += "from contactdetails cd inner join ";
                sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                sql_str += "users u on sh.assignedto = u.id ";
                sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                sql_str += "where rs.mailinggroup in (@mailinggroupid) ";
                // repid is concatenated as digits; the dates are quoted and escaped as in the
                // other date branches.
                sql_str = sql_str + "and (signedcontract = 'N' or signedcontract is null) @tag_param_str and CONVERT(varchar(10), sd.entry_date, 111) between '" + EscapeSql(start_date) + "' and '" + EscapeSql(end_date) + "' and sh.assignedto = " + repid + " and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) @divparamstr ";
                sql_str += "order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
            }


            // The three tokens appear in each branch, and Replace fills them whichever text was
            // built; an empty tag or division clause simply vanishes.
            sql_str = sql_str.Replace("@mailinggroupid", mailingIds);
            sql_str = sql_str.Replace("@tag_param_str", tag_param_str);
            sql_str = sql_str.Replace("@divparamstr", div_paramstr);

            return new SqlCommand(sql_str);
        }

        /// <summary>
        /// Builds the unsigned-contract list for one rep across the given mailing groups and tags,
        /// with an optional entry-date range when use_entry_date is false.
        /// </summary>
        public SqlCommand GetCommandForNotSignedContractByRep(string tags_ids, string mailingIds, int rep, bool use_entry_date, string start_date, string end_date)
        {
            // Both lists are checked; tags_ids is trimmed later and must not be null, and
            // mailingIds goes inside IN (...).
            tags_ids = SqlLiteralList(tags_ids);
            mailingIds = SqlLiteralList(mailingIds);
            string tag_param_str = "";

            if (tags_ids.Trim() != string.Empty)
            {
                tag_param_str = " and rs.MailingTagID in(" + tags_ids + ") ";
            }
            string sql_str = "";
            // As in the multi-rep builder, use_entry_date true skips the date filter and false
            // applies it.
            if (use_entry_date)
            {
                sql_str = "select distinct mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                sql_str += "from contactdetails cd inner join ";
                sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                sql_str += "users u on sh.assignedto = u.id ";
                sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                // Status rule excludes C, P, L, Q, A, R, S, D and keeps NULL.
                sql_str += "where rs.mailinggroup in (@mailinggroupid) @tag_param_str and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) ";
                sql_str += "and (signedcontract = 'N' or signedcontract is null) and sh.assignedto = ";
                // Appending an int to a string concatenates its digits, giving "sh.assignedto =
                // 17" for rep 17.
                sql_str += rep;
                sql_str += " order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
            }
            else
            {
                sql_str = "select distinct mt.Name as TagName, cd.companyname, cd.contactname, cd.phone1, cd.phone2, rs.displaycode, ";
                sql_str += "(u.fname + ' ' + u.lname) as repfullname, rs.release_month_num, rs.publication_id ";
                sql_str += "from contactdetails cd inner join ";
                sql_str += "salesheader sh on sh.lead_id = cd.id inner join ";
                sql_str += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
                sql_str += "releaseschedule rs on sd.release_id = rs.id inner join ";
                sql_str += "users u on sh.assignedto = u.id ";
                sql_str += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
                // Dates are compared as yyyy/mm/dd text (CONVERT style 111), so the inputs must
                // use that form.
                sql_str = sql_str + "where rs.mailinggroup in (@mailinggroupid) @tag_param_str and CONVERT(varchar(10), sd.entry_date, 111) between '" + EscapeSql(start_date) + "' and '" + EscapeSql(end_date) + "' ";
                sql_str += "and (signedcontract = 'N' or signedcontract is null) and sh.assignedto = ";
                sql_str = sql_str + rep + " and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null)";
                sql_str += " order by repfullname, cd.companyname, publication_id, rs.release_month_num, displaycode";
            }

            // Both tokens are filled after the branch; no division option exists in this builder.
            sql_str = sql_str.Replace("@mailinggroupid", mailingIds);
            sql_str = sql_str.Replace("@tag_param_str", tag_param_str);

            return new SqlCommand(sql_str);
        }

        /// <summary>
        /// Builds a list of active clients with signed-up business in past releases who have no
        /// business in the current releases, optionally narrowed to one rep and one division.
        /// </summary>
        public SqlCommand GetCommandForNotInArea(string is_fr, string div, string pastAreaIds, string currentAreaIds, int repId = 0)
        {
            // Both lists are checked and go inside IN (...) through the #...# tokens, so neither
            // may be blank.
            pastAreaIds = SqlLiteralList(pastAreaIds);
            currentAreaIds = SqlLiteralList(currentAreaIds);
            string div_paramstr = "";
            // Only is_fr "Y" adds the division clause; this clause starts with "and" with no
            // leading space, relying on the space before the token.
            if (is_fr == "Y") div_paramstr = "and cd.Division = '" + EscapeSql(div) + "' ";

            // rate, companyname and subtotal are unqualified; SQL resolves each to the one joined
            // table that has such a column.
            String sqlQuery = "select rate, pub.shortname, pag.page, ad.adsizedesc, companyname, subtotal, (rtrim(u.fname) + ' ' + rtrim(u.lname)) as rep, displaycode, cd.contactname, cd.phone1, cd.city, cd.email ";
            sqlQuery += "from contactdetails cd inner join ";
            sqlQuery += "salesheader sh on cd.id = sh.lead_id inner join ";
            sqlQuery += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
            sqlQuery += "users u on u.id = sh.assignedto inner join ";
            sqlQuery += "releaseschedule rs on sd.release_id = rs.id inner join ";
            sqlQuery += "adsize ad on ad.adsize = sd.adsize inner join ";
            sqlQuery += "pagerequest pag on pag.id = sd.pagerequest inner join ";
            sqlQuery += "publications pub on pub.id = rs.publication_id ";
            sqlQuery += " left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
            // Past rows qualify only when contractCanceled is NULL or ''; any status code removes
            // them.
            sqlQuery += "where release_id in (#pastareas#) @divparamstr and (sd.contractCanceled is null or sd.contractCanceled = '') ";
            // NOT IN drops contacts found anywhere in the current release ids, regardless of their
            // status there.
            sqlQuery += "and cd.id not in ( ";
            sqlQuery += "select cd.id ";
            sqlQuery += "from contactdetails cd inner join ";
            sqlQuery += "salesheader sh on cd.id = sh.lead_id inner join ";
            sqlQuery += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
            sqlQuery += "users u on u.id = sh.assignedto ";
            sqlQuery += "where release_id in (#curentareas#) ";
            sqlQuery += ") ";
            // Only contacts whose clientstatus equals 1 are kept.
            sqlQuery += "and cd.clientstatus = 1 ";

            // Zero or negative repId leaves the rep unrestricted; a positive one is concatenated
            // as digits.
            if (repId > 0)
            {
                sqlQuery = sqlQuery + "and assignedto = " + repId + " ";
            }
            // Results are grouped by publication short name, then display code.
            sqlQuery += "order by pub.shortname, rs.displaycode";

            // The #...# tokens are a different style from the @ tokens but are filled the same
            // way.
            sqlQuery = sqlQuery.Replace("#pastareas#", pastAreaIds);
            sqlQuery = sqlQuery.Replace("#curentareas#", currentAreaIds);
            sqlQuery = sqlQuery.Replace("@divparamstr", div_paramstr);
            // Only text is set on the command.
            return new SqlCommand(sqlQuery);
        }

        /// <summary>
        /// Builds a list of active clients who had prospect headers (stage 'P', active 'Y') in past
        /// mailing groups but none in the current mailing group, with optional rep, rep-list, tag
        /// and division filters.
        /// </summary>
        public SqlCommand GetCommandForNotInMailing(string is_fr, string div, string tag_ids, string rep_ids, string pastMailing, string currentMailing, int repId = 0)
        {
            // All lists are checked; tag_ids and rep_ids are trimmed later and must not be null.
            tag_ids = SqlLiteralList(tag_ids);
            rep_ids = SqlLiteralList(rep_ids);
            pastMailing = SqlLiteralList(pastMailing);
            currentMailing = SqlLiteralList(currentMailing);
            string div_paramstr = "";
            // Only is_fr "Y" builds the division clause; it replaces @divparamstr in both the
            // outer query and the NOT IN subquery.
            if (is_fr == "Y") div_paramstr = "and cd.Division = '" + EscapeSql(div) + "' ";

            // DISTINCT reduces the output to one row per tag, company, rep, category and contact
            // combination.
            String sqlQuery = "select distinct mt.Name as TagName, cd.companyname, (rtrim(u.fname) + ' ' + rtrim(u.lname)) as rep, c.category, cd.contactname, cd.phone1, cd.city, cd.email ";
            sqlQuery += "from contactdetails cd inner join ";
            sqlQuery += "salesheader sh on cd.id = sh.lead_id inner join ";
            sqlQuery += "salesdetails sd on sh.id = sd.salesheader_id inner join ";
            sqlQuery += "releaseschedule rs on sd.release_id = rs.id inner join ";
            sqlQuery += "users u on u.id = sh.assignedto left join ";
            sqlQuery += "Magazines_Tag mt on mt.ID = rs.MailingTagID left join ";
            sqlQuery += "categories c on c.id = sh.category_id ";
            // Headers must be at stage 'P' and active 'Y' for the outer rows.
            sqlQuery += "where sh.stage = 'P' @divparamstr and sh.active = 'Y' ";
            // The subquery collects contacts already present in the current mailing group under
            // the same stage, active and division rules.
            sqlQuery += "and cd.id not in ";
            sqlQuery += "( ";
            sqlQuery += "select distinct cd.id ";
            sqlQuery += "from contactdetails cd inner join ";
            sqlQuery += "salesheader sh on cd.id = sh.lead_id inner join ";
            sqlQuery += "salesdetails sd on sh.id = sd.salesheader_id inner join ";
            sqlQuery += "releaseschedule rs on sd.release_id = rs.id inner join ";
            sqlQuery += "users u on u.id = sh.assignedto ";
            // The current mailing is compared with "=", so currentMailing must hold exactly one
            // value.
            sqlQuery += "where sh.stage = 'P' and sh.active = 'Y' and mailinggroup = #currentmailing# @divparamstr ";
            sqlQuery += ") ";
            // The past-mailing list goes inside IN (...) and must not be blank; mailinggroup here
            // is the outer release's column.
            sqlQuery += " and cd.clientstatus = 1 and mailinggroup in (#pastmailings#) ";

            // A positive repId wins; otherwise a non-blank rep_ids list is applied; otherwise reps
            // are unrestricted.
            if (repId > 0)
            {
                sqlQuery = sqlQuery + "and assignedto = " + repId + " ";
            }
            else if (rep_ids.Trim() != string.Empty)
                sqlQuery = sqlQuery + "and assignedto in(" + rep_ids + ") ";

            // A blank tag list adds nothing.
            if (tag_ids.Trim() != string.Empty)
            {
                sqlQuery = sqlQuery + " and rs.MailingTagID in(" + tag_ids + ") ";
            }
            // Orders by select-list positions: 2 is companyname and 1 is TagName, so reordering
            // the SELECT columns changes the sort.
            sqlQuery += "order by 2, 1";

            // The #...# tokens and @divparamstr are replaced last; the division clause lands in
            // both places where the token appears.
            sqlQuery = sqlQuery.Replace("#currentmailing#", currentMailing);
            sqlQuery = sqlQuery.Replace("#pastmailings#", pastMailing);
            sqlQuery = sqlQuery.Replace("@divparamstr", div_paramstr);

            return new SqlCommand(sqlQuery);
        }

        /// <summary>
        /// Produces the date-time text used in the date-range sales query, in a year-first form
        /// that SQL Server reads the same way under any language setting.
        /// </summary>
        private string FormatUniversalDate(DateTime datetime)
        {
            // The "u" pattern yields yyyy-MM-dd HH:mm:ss followed by a literal Z, 20 characters in
            // all.
            string strDate = datetime.ToString("u");
            // Removing the last character drops the Z, leaving the 19-character yyyy-MM-dd
            // HH:mm:ss text.
            return strDate.Remove(strDate.Length - 1, 1);
        }

        /// <summary>
        /// Builds the envelope order detail report for one mailing id, one row per order area,
        /// choosing which circulation and quantity columns to read by ishause and filtering by
        /// campaign list or, when none is given, excluding the 'Dummy' campaign, plus an optional
        /// division.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvDetailsRevenue(int mailing_id, int ishause, string camp, bool is_fr, string div)
        {
            // camp is checked as a comma list of numbers or quoted strings and trimmed below, so
            // it must not be null.
            camp = SqlLiteralList(camp);

            string stringbuilder = "";
            // is_fr is a bool in this builder, unlike the "Y" strings elsewhere.
            if (is_fr) stringbuilder = " and cd.division = '" + EscapeSql(div) + "' ";


            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            // A blank campaign list still filters: it excludes areas whose campaign is 'Dummy'.
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy'";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }

            // ishause 1 reads ea.circulation and eoa.quantity and requires circulation above 0; 2
            // reads circulationAPT and quantity_a and requires circulationAPT above 0; any other
            // value adds both pairs with IsNull and has no circulation test.
            if (ishause == 1)
            {
                // Zone joins zone, code, name and tag with spaces. DData pairs the docket number
                // with the previous docket number, and IsNull keeps it from turning NULL when
                // there is no previous number, since + with NULL yields NULL under SQL Server's
                // default setting.
                stat_sql_str = "select (ea.zone + ' ' +  ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DData, ed.name as DockName, cd.companyname, c.category, es.description AS Size, ea.circulation As Circ, eoa.quantity As QTY, IsNull(eo.rate,0) as Rate, em.code\r\n" +
                                    "from envelope_order eo\r\n" +
                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id" +
                                    "\r\nleft join salesheader sh on sh.id = eo.header_id" +
                                    "\r\nleft join contactdetails cd on cd.id = sh.lead_id" +
                                    "\r\nleft join categories c on c.id = sh.category_id" +
                                    "\r\nleft join envelope_stock es on es.id = ed.StockID" +
                                    "\r\n\r\n where em.id = " + mailing_id.ToString() + " and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" + 
                                    " @frcondstr " +
                                    " order by Zone,cd.companyname  ";

            }
            else if (ishause == 2)
            {
                // Same text as the first branch with the APT circulation and quantity_a columns.
                stat_sql_str = "select (ea.zone + ' ' + ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DData, ed.name as DockName, cd.companyname, c.category, es.description AS Size, ea.circulationAPT As Circ, eoa.quantity_a As QTY, IsNull(eo.rate,0) as Rate, em.code\r\n" +
                                    "from envelope_order eo\r\n" +
                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id" +
                                    "\r\nleft join salesheader sh on sh.id = eo.header_id" +
                                    "\r\nleft join contactdetails cd on cd.id = sh.lead_id" +
                                    "\r\nleft join categories c on c.id = sh.category_id" +
                                    "\r\nleft join envelope_stock es on es.id = ed.StockID" +
                                    "\r\n\r\n where em.id = " + mailing_id.ToString() + " and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" + 
                                    " @frcondstr " +
                                    " order by Zone,cd.companyname  ";

            }
            else
            {
                // Circ and QTY add both columns with IsNull, so a missing half counts as 0; for
                // example circulation 300 and NULL APT gives 300.
                stat_sql_str = "select (ea.zone + ' ' + ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DData, ed.name as DockName, cd.companyname, c.category, es.description AS Size, (IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0)) As Circ, (IsNull(eoa.quantity_a,0) + IsNull(eoa.quantity,0)) As QTY, IsNull(eo.rate,0) as Rate, em.code\r\n" +
                                    "from envelope_order eo\r\n" +
                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\nleft join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id" +
                                    "\r\nleft join salesheader sh on sh.id = eo.header_id" +
                                    "\r\nleft join contactdetails cd on cd.id = sh.lead_id" +
                                    "\r\nleft join categories c on c.id = sh.category_id" +
                                    "\r\nleft join envelope_stock es on es.id = ed.StockID" +
                                    "\r\n\r\n where em.id = " + mailing_id.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" + 
                                    " @frcondstr " +
                                    " order by Zone,cd.companyname  ";

            }

            // Campaign and division clauses are inserted after the branch choice.
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);
            stat_sql_str = stat_sql_str.Replace("@frcondstr", stringbuilder);

            // The mailing id was concatenated as digits, so the command needs no parameters.
            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Builds the envelope stock-size summary for a list of mailings, restricted to one
        /// division, grouped by stock and mailing code. Inserts counts joined order-area rows, QTY
        /// sums both quantity columns, Rate averages the order rate and SubT sums quantity times
        /// rate.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvSizeSummaryRevenue1FR(string mailings, string camp, string div)
        {
            // Both lists are checked; mailings goes inside IN (...) and camp is trimmed below.
            mailings = SqlLiteralList(mailings);
            camp = SqlLiteralList(camp);

            // The division clause is always built here because this builder is only for the
            // division variant.
            string stringbuilder = " and cd.division = '" + EscapeSql(div) + "' ";


            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            // A blank campaign list excludes the 'Dummy' campaign instead of applying no filter.
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }

            // SubT multiplies each row's combined quantity by its own rate before summing; two
            // rows of 100 at 0.2 and 50 at 0.4 give 20 + 20 = 40, whereas AVG(rate) times total
            // QTY would give 0.3 × 150 = 45. Rows with no zone are left out.
            stat_sql_str = "select eo.stock_id, (es.description + ' ' + isnull(es.size, '')) as Zone,  COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_stock es on es.id = stock_id\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                "left join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +

                                "where eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.zone is not null @campcond @condfrstr group by eo.stock_id, em.code, es.description, es.Size order by em.code";

            // The three tokens are distinct strings, so replacing them in any order gives the same
            // text.
            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);
            stat_sql_str = stat_sql_str.Replace("@condfrstr", stringbuilder);


            // Only text is set on the command.
            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Same stock-size summary as the division variant but without the
        /// salesheader/contactdetails joins or a division clause.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvSizeSummaryRevenue1(string mailings, string camp)
        {
            mailings = SqlLiteralList(mailings);
            // Both lists are checked; camp is trimmed below and must not be null.
            camp = SqlLiteralList(camp);

            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }

            // Grouping is by stock id, mailing code, description and size; zone plays no part in
            // the grouping here.
            stat_sql_str = "select eo.stock_id, (es.description + ' ' + isnull(es.size, '')) as Zone,  COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_stock es on es.id = stock_id\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n" +

                                "where eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.zone is not null @campcond group by eo.stock_id, em.code, es.description, es.Size order by em.code";

            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);


            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Division variant of the stock-size summary that also splits each stock by area zone,
        /// adding a Zone1 column.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvSizeSummaryRevenueFR(string mailings, string camp, string div)
        {
            mailings = SqlLiteralList(mailings);
            camp = SqlLiteralList(camp);

            // The division clause is always added in this builder.
            string stringbuilder = " and cd.division = '" + EscapeSql(div) + "' ";
            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }

            // Adding ea.zone to the GROUP BY yields one row per stock per zone, so summing these
            // rows over zones gives the per-stock figures of the ungrouped variant.
            stat_sql_str = "select eo.stock_id, ea.zone as Zone1, (es.description + ' ' + isnull(es.size, '')) as Zone,  COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_stock es on es.id = stock_id\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                "left join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +

                                "where eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.zone is not null @campcond @frcondstr group by eo.stock_id, em.code, es.description, es.Size, ea.zone order by em.code";

            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);
            stat_sql_str = stat_sql_str.Replace("@frcondstr", stringbuilder);

            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Zone-split stock-size summary without a division filter.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvSizeSummaryRevenue(string mailings, string camp)
        {
            mailings = SqlLiteralList(mailings);
            camp = SqlLiteralList(camp);

            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }

            // Grouped by stock, mailing code, description, size and zone.
            stat_sql_str = "select eo.stock_id, ea.zone as Zone1, (es.description + ' ' + isnull(es.size, '')) as Zone,  COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_stock es on es.id = stock_id\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n" +

                                "where eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.zone is not null @campcond group by eo.stock_id, em.code, es.description, es.Size, ea.zone order by em.code";

            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);

            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Builds the envelope area summary for a list of mailings in one area year, restricted to
        /// one division, with per-area inserts, quantity, average rate, subtotal and revenue per
        /// thousand circulation. ishause picks the circulation and quantity columns in the same way
        /// as the detail report.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvSummaryRevenueFR(string mailings, int ishause, string camp, string year, string div)
        {
            // year is checked like a list, but it is pasted after "ea.year =", so it must be one
            // number or one quoted literal.
            mailings = SqlLiteralList(mailings);
            camp = SqlLiteralList(camp);
            year = SqlLiteralList(year);

            // Always a division filter here, matched on cd.Division.
            string stringbuilder = " and cd.Division = '" + EscapeSql(div) + "' ";


            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }
            // ishause 1 uses circulation and quantity, 2 uses circulationAPT and quantity_a, any
            // other value uses both with IsNull.
            if (ishause == 1)
            {
                // Revenue divides SubT by circulation and scales by 1000: SubT 200 with
                // circulation 4000 gives 200 / 4000 × 1000 = 50. The circulation > 0 condition
                // keeps the divisor nonzero in this branch.
                stat_sql_str = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulation As Circ, COUNT(*) as Inserts, SUM(eoa.quantity) As QTY, AVG(eo.rate) as Rate, em.code, SUM(eoa.quantity * eo.rate) as SubT, ((SUM(eoa.quantity * eo.rate) / ea.circulation) * 1000) as Revenue\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                "left join salesheader sh on sh.id = eo.header_id" +
                                "\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +

                                "where ea.year = " + year + " and eo.mailing_id in(@mailingsstr) and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) " +
                                "@campcond " +
                                " @frcondstr " +
                                " group by  em.code, ea.code, ea.name, ea.tag, ea.circulation, ea.zone order by DATALENGTH(ea.zone), ea.zone";
            }
            else if (ishause == 2)
            {
                // Same arithmetic on the APT columns, with circulationAPT > 0 guarding the
                // division.
                stat_sql_str = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulationAPT As Circ, COUNT(*) as Inserts, SUM(eoa.quantity_a) As QTY, AVG(eo.rate) as Rate, em.code, SUM(eoa.quantity_a * eo.rate) as SubT, ((SUM(eoa.quantity_a * eo.rate) / ea.circulationAPT) * 1000) as Revenue\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                "left join salesheader sh on sh.id = eo.header_id" +
                                "\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +

                                "where ea.year = " + year + " and eo.mailing_id in(@mailingsstr) and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" +
                                " @frcondstr " +
                                " group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.zone order by DATALENGTH(ea.zone), ea.zone";

            }
            else
            {
                // With no positivity test in this branch, NULLIF turns a zero combined circulation
                // into NULL, so that area's Revenue is NULL instead of a divide-by-zero error.
                stat_sql_str = "select 'INS' as Dummy, ea.zone as Zone1, (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0)) As Circ, COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT, ((SUM((IsNull(eoa.quantity_a,0) + IsNull(eoa.quantity,0)) * eo.rate) / NULLIF(IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0), 0) * 1000)) as Revenue\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                "left join salesheader sh on sh.id = eo.header_id" +
                                "\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\n\r\n" +

                                "where ea.year = " + year + " and eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" +
                                " @frcondstr " +
                                " group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.circulation, ea.zone order by DATALENGTH(ea.zone), ea.zone";
            }

            // Each branch contains the three tokens, so a single set of replacements serves all of
            // them.
            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);
            stat_sql_str = stat_sql_str.Replace("@frcondstr", stringbuilder);

            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Same area summary as the division variant, without the salesheader/contactdetails joins
        /// or division clause.
        /// </summary>
        public SqlCommand GetSQLCommandForEnvSummaryRevenue(string mailings, int ishause, string camp, string year)
        {
            mailings = SqlLiteralList(mailings);
            camp = SqlLiteralList(camp);
            // year must be a single value, since it follows "ea.year =".
            year = SqlLiteralList(year);

            string stat_sql_str = "";
            string stat_sql_campcond_str = "";
            if (camp.Trim() == string.Empty)
            {
                stat_sql_campcond_str = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                stat_sql_campcond_str = " and ea.campaign in(" + camp + ") ";
            }
            // ORDER BY DATALENGTH(ea.zone), ea.zone sorts shorter zone strings first, so "Z2"
            // comes before "Z10" where a plain text sort would put "Z10" first.
            if (ishause == 1)
            {
                // Revenue here is SUM(quantity × rate) divided by circulation, times 1000; the
                // circulation > 0 test keeps the divisor positive.
                stat_sql_str = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulation As Circ, COUNT(*) as Inserts, SUM(eoa.quantity) As QTY, AVG(eo.rate) as Rate, em.code, SUM(eoa.quantity * eo.rate) as SubT, ((SUM(eoa.quantity * eo.rate) / ea.circulation) * 1000) as Revenue\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +

                                "where ea.year = " + year + " and eo.mailing_id in(@mailingsstr) and ea.circulation > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) " +
                                "@campcond " +
                                " group by  em.code, ea.code, ea.name, ea.tag, ea.circulation, ea.zone order by DATALENGTH(ea.zone), ea.zone";
            }
            else if (ishause == 2)
            {
                stat_sql_str = "select 'INS' as Dummy, ea.zone as Zone1,  (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, ea.circulationAPT As Circ, COUNT(*) as Inserts, SUM(eoa.quantity_a) As QTY, AVG(eo.rate) as Rate, em.code, SUM(eoa.quantity_a * eo.rate) as SubT, ((SUM(eoa.quantity_a * eo.rate) / ea.circulationAPT) * 1000) as Revenue\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n" +

                                "where ea.year = " + year + " and eo.mailing_id in(@mailingsstr) and ea.circulationAPT > 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @campcond" +
                                " group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.zone order by DATALENGTH(ea.zone), ea.zone";

            }
            else
            {
                // NULLIF guards the combined-circulation divisor, since this branch admits areas
                // with zero circulation.
                stat_sql_str = "select 'INS' as Dummy, ea.zone as Zone1, (ea.code + ' ' +  ea.name + ' ' +  ea.tag) As Zone, (IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0)) As Circ, COUNT(*) as Inserts, (SUM(IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0))) As QTY, AVG(eo.rate) as Rate, em.code, SUM((IsNull(eoa.quantity,0) + IsNull(eoa.quantity_a,0)) * eo.rate) as SubT, ((SUM((IsNull(eoa.quantity_a,0) + IsNull(eoa.quantity,0)) * eo.rate) / NULLIF(IsNull(ea.circulationAPT,0) + IsNull(ea.circulation,0), 0) * 1000)) as Revenue\r\n" +
                                "from envelope_order eo\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n\r\n" +

                                "where ea.year = " + year + " and eo.mailing_id in(@mailingsstr) and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D')  or eo.status is null) @campcond" +
                                " group by em.code, ea.code, ea.name, ea.tag, ea.circulationAPT, ea.circulation, ea.zone order by DATALENGTH(ea.zone), ea.zone";
            }

            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@campcond", stat_sql_campcond_str);
            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Builds the flyer docket status report for a list of mailings, optionally limited to one
        /// campaign. Each active docket row carries the latest status flags and a DockStatus label
        /// derived from them.
        /// </summary>
        public SqlCommand GetSQLCommandForFlyersRequestedReportNew(string mailings, string campaign)
        {
            // Only mailings is checked; campaign is a single value that is escaped later and
            // trimmed here, so it must not be null.
            mailings = SqlLiteralList(mailings);
            string strSql = "";
            // A blank campaign selects the text without the area joins; otherwise the area joins
            // are added so ea.campaign can be tested.
            if (campaign.Trim() == string.Empty)
            {
                // DockStatus takes the first WHEN that holds: all five flags NULL gives
                // 'Received'; Completed 1 with the other four not 1 gives 'Confirmed'; adding
                // Received 1 gives 'In Production'; adding Approved gives 'Approved'; adding
                // Printing gives 'Printing'; all five at 1 gives 'In Stock'. A mix of 1 and NULL,
                // such as Completed 1 and Received NULL, matches no WHEN because comparing NULL is
                // not true, and lands on 'Unknown'.
                strSql = "select distinct eo.size as szz, stat.statusName, con.companyname AS CompanyName, em.code AS Mailing, es.description AS Stock, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, \r\n" +
           "       u.shortname AS REP, eo.tcirculation as HCirc, eo.taptcirculation as APTCirc, eo.print_only as PrintOnly,\r\n" +
           "       eo.totalqty AS QTY, ed.size AS Size, ed.Sheets AS Sheets,eds.CreativeCompleted as Completed, eds.OnProof as Proof,\r\n" +
           "       eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery, ed.Location as Location, ed.Instructions as Instr,\r\n\r\n\r\n" +

"case when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\n" +
"when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' \r\n\r\n" +
"else 'Unknown' end  as DockStatus \r\n\r\n\r\n\r\n" +
           "       from EnvelopeDocket ed\r\n" +
"left join envelope_order eo on eo.order_num = ed.DocketOrderID\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join contactdetails con on con.id = sh.lead_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = ed.DocketMailingID\r\n" +
"left join envelope_stock es on es.id = ed.StockID\r\n" +
"left join clientstatus stat on stat.statusId = con.clientStatus\r\n\r\n" +

"left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n" +
          "          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\n" +

"where DocketMailingID in(@selected_mailings) and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) order by con.companyname";

            }
            else
            {
                // Campaign variant: joining order areas can give several rows per docket, and
                // DISTINCT collapses the ones that end up identical.
                strSql = "select distinct eo.size as szz, stat.statusName, con.companyname AS CompanyName, em.code AS Mailing, es.description AS Stock, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as Docket, ed.Name as DocketName, \r\n" +
              "       u.shortname AS REP, eo.tcirculation as HCirc, eo.taptcirculation as APTCirc, eo.print_only as PrintOnly,\r\n" +
              "       eo.totalqty AS QTY, ed.size AS Size, ed.Sheets AS Sheets,eds.CreativeCompleted as Completed, eds.OnProof as Proof,\r\n" +
              "       eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery, ed.Location as Location, ed.Instructions as Instr,\r\n\r\n" +

"case when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' \r\n" +
"when eds.CreativeCompleted = 1 and eds.CreativeReceived = 1 and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'\r\n" +
"when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' \r\n\r\n" +
"else 'Unknown' end  as DockStatus \r\n\r\n\r\n\r\n" +
              "       from EnvelopeDocket ed\r\n" +
"left join envelope_order eo on eo.order_num = ed.DocketOrderID\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join contactdetails con on con.id = sh.lead_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join envelope_mailing em on em.id = ed.DocketMailingID\r\n" +
"left join envelope_stock es on es.id = ed.StockID\r\n" +
"left join clientstatus stat on stat.statusId = con.clientStatus\r\n\r\n" +

"left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n\r\n" +

"left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID \r\n" +
          "          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n\r\n" +

              "where DocketMailingID in(@selected_mailings) and ea.campaign = '" + EscapeSql(campaign) + "' and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) order by con.companyname";
            }

            // Only one token exists; the campaign was already quoted in with EscapeSql.
            strSql = strSql.Replace("@selected_mailings", mailings);
            return new SqlCommand(strSql);
        }

        /// <summary>
        /// Builds the outstanding-jobs list for one envelope mailing, optionally limited to a
        /// campaign, a set of panels, a division, and a stage given by stat_ind whose flag is not
        /// yet 1. Each row carries the latest docket status flags.
        /// </summary>
        public SqlCommand GetSQLCommandForOutstandingJobRep(int mailing_id, string camp, int stat_ind, bool is_fr, string div, string panels)
        {
            // panels goes inside IN (...) and is trimmed right after, so it must not be null.
            panels = SqlLiteralList(panels);

            string panels_filter_str = "";
            // Panels only narrow the campaign branches; the no-campaign branches have no
            // @panelsparamstr token.
            if (panels.Trim() != string.Empty)
            {
                panels_filter_str = " and ea.panel in(" + panels + ") ";
            }


            string stringbuilder = "";
            // Division here is matched on ea.division, the area's division, not the contact's.
            if (is_fr) stringbuilder = " and ea.division = '" + EscapeSql(div) + "' ";


            string stat_sql_str = "";
            string stat_sql_statfilt_str = "";

            // stat_ind 0 to 4 picks the flag that must not be 1: 0 CreativeCompleted, 1
            // CreativeReceived, 2 Approved, 3 Printing, 4 Bindery; NULL counts as outstanding
            // through the IS NULL test. Any other value gives no stage filter.
            if (stat_ind == 0) stat_sql_statfilt_str = " and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) ";
            else if (stat_ind == 1) stat_sql_statfilt_str = " and (eds.Creativereceived <> 1 or eds.CreativeReceived is null) ";
            else if (stat_ind == 2) stat_sql_statfilt_str = " and (eds.Approved <> 1 or eds.Approved is null) ";
            else if (stat_ind == 3) stat_sql_statfilt_str = " and (eds.Printing <> 1 or eds.Printing is null) ";
            else if (stat_ind == 4) stat_sql_statfilt_str = " and (eds.Bindery <> 1 or eds.Bindery is null) ";
            else stat_sql_statfilt_str = "";


            // camp is trimmed here, so it must not be null.
            if (camp.Trim() == string.Empty)
            {
                // stat_ind -1 selects text without the @statfilt token, so no stage filter is
                // applied.
                if (stat_ind == -1)
                {
                    // eds is joined to the status row with the highest ID for the docket through
                    // the MAX subquery, so each docket shows one status row at most.
                    stat_sql_str = "select distinct publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                    "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions\r\n\r\n" +

                                    "from envelope_order eo\r\n\r\n" +

                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                    "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                    "left join users u on u.id = sh.assignedto\r\n" +
                                    "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                    "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                    "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                    "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n\r\n\r\n" +

                                    "where eo.mailing_id = " + mailing_id.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 @frcondstr order by ea.tag";
                }
                else
                {
                    // Same text with @statfilt placed before the division token.
                    stat_sql_str = "select distinct publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                    "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions\r\n\r\n" +

                                    "from envelope_order eo\r\n\r\n" +

                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                    "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                    "left join users u on u.id = sh.assignedto\r\n" +
                                    "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                    "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                    "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                    "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n\r\n\r\n" +

                                    "where ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 and eo.mailing_id = " + mailing_id.ToString() + " @statfilt @frcondstr order by ea.tag";
                    // Filled straight away because only this branch and its campaign twin contain
                    // the token.
                    stat_sql_str = stat_sql_str.Replace("@statfilt", stat_sql_statfilt_str);
                }
            }
            else
            {
                // Campaign branches compare ea.campaign with the escaped value in quotes and
                // accept the panels filter.
                if (stat_ind == -1)
                {
                    stat_sql_str = "select distinct publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                    "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions\r\n\r\n" +

                                    "from envelope_order eo\r\n\r\n" +

                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                    "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                    "left join users u on u.id = sh.assignedto\r\n" +
                                    "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                    "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                    "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                    "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n\r\n\r\n" +

                                    "where eo.mailing_id = " + mailing_id.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) @frcondstr and ed.NonActive = 0 and ea.campaign = '" + EscapeSql(camp) + "' @panelsparamstr order by ea.tag";
                    // An empty panels list replaces the token with nothing.
                    stat_sql_str = stat_sql_str.Replace("@panelsparamstr", panels_filter_str);
                }
                else
                {
                    // Campaign text with both the stage filter and the panels filter.
                    stat_sql_str = "select distinct publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                    "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions\r\n\r\n" +

                                    "from envelope_order eo\r\n\r\n" +

                                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                    "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                    "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                    "left join users u on u.id = sh.assignedto\r\n" +
                                    "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                    "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                    "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                    "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n\r\n\r\n" +

                                    "where eo.mailing_id = " + mailing_id.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 and ea.campaign = '" + EscapeSql(camp) + "' @statfilt @frcondstr @panelsparamstr  order by ea.tag";


                    // Both tokens are filled immediately, before the shared division replacement
                    // below.
                    stat_sql_str = stat_sql_str.Replace("@statfilt", stat_sql_statfilt_str);
                    stat_sql_str = stat_sql_str.Replace("@panelsparamstr", panels_filter_str);
                }

            }
            // Runs for every branch, since each text contains @frcondstr.
            stat_sql_str = stat_sql_str.Replace("@frcondstr", stringbuilder);


            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Builds the distribution summary for one envelope mailing as a UNION ALL of order rows
        /// tagged 'AINS' and cover rows tagged 'ZCOV', optionally limited to one rep, a campaign
        /// and a division. Sorting on DType puts every 'AINS' row before every 'ZCOV' row.
        /// </summary>
        public SqlCommand GetSQLCommandForDistribSummaryRep2(string team_reps, int mailing_id, int rep_id, string camp, bool is_fr, string div)
        {

            // With is_fr set, the area's division and the assigned user's user_division must both
            // equal div; both clauses are applied to each half of the union.
            string stringbuilder = "";
            string stringbuilder1 = "";
            // is_fr is a bool in this builder.
            if (is_fr)
            {
                stringbuilder = " and ea.division = '" + EscapeSql(div) + "' ";
                stringbuilder1 = " and u.user_division = '" + EscapeSql(div) + "' ";
            }

            string camp_cond_str = "";
            string rep_cond_str = "";
            string mailing_cond_str = "";
            string mailing_cond_str_emaps = "";


            // camp is trimmed and must not be null; a non-blank value becomes an escaped equality
            // on ea.campaign.
            if (camp.Trim() != string.Empty)
            {
                camp_cond_str = " and ea.campaign = '" + EscapeSql(camp) + "' ";
            }

            // -99 leaves rep_cond_str empty, which drops the rep filter in both halves; any other
            // value is concatenated as digits.
            if (rep_id != -99)
            {
                rep_cond_str = " and sh.assignedto = " + rep_id + " ";
            }


            // The order half filters on eo.mailing_id while the cover half filters on em.id; each
            // gets its own token.
            mailing_cond_str = " eo.mailing_id = " + mailing_id.ToString() + " ";
            mailing_cond_str_emaps = " and em.id = " + mailing_id.ToString() + " ";


            String sqlCmd = "";
            // The four branches produce nearly the same text; what varies the result is whether
            // rep_cond_str and camp_cond_str are empty.
            if (rep_id != -99)
            {
                if (camp.Trim() == string.Empty)
                {
                    // Both halves must return the same number of columns in the same order, so the
                    // cover half fills order-only columns with NULL or 0 literals. In the cover
                    // half eoa_qty_h depends on flag: 2 sums circulation and APT circulation over
                    // the zone's areas, 0 sums only APT, 1 only circulation, and other values give
                    // NULL. Areas at 100 and 200 with APT 50 and 0 give 350, 50 or 300.
                    sqlCmd = "select 'AINS' as DType, eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '') + ' INS') as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId, eoa.runout_rep,\r\n" +
                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a,'' as Cover\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n" +

                                            "where @mailingparamstr and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) " +
                                            " @repparamstr " +
                                            " @frcondparamstr @ufrcondparamstr\r\n" +
                                            "                   \r\nUNION ALL   \r\n\r\n" +

                                            "select distinct 'ZCOV' as DType, NULL As PrintOnly, 0 as RunOut, 0 as RunOutA, 'GTA Envelope' as Name, \r\n" +
                                             "(Cast(ecd.DocketNum as varchar(8)) + ' COV') as DocketNumber, u.shortname AS shortname, cd.companyname, ecd.Name as DocketName, " +
                                             "em.code as code, 0 as order_num, ea.tag as tag, 0 as CreativeReceived, 0 as CreativeRevision, 0 as CreativeCompleted, " +
                                             "0 as OnProof, 0 as Approved, 0 as Printing, 0 as Bindery, NULL as MMailing, ecd.Instr as Instructions, 0 as totalqty, 0 as quantity, " +
                                             "0 as circulation,\r\n" +
                                             "0 as circulationApt, ea.campaign, ea.panel, ea.zone as ZZone, ea.code as ACode, ea.name as AName, ea.id as AId, 0 as runout_rep, 0 as eoa_quantity, \r\n" +
                                             "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as eoa_qty_h, \r\n" +
                                             "0 as eoa_qty_a, ec.Name as Cover \r\n" +


                                            "from envelope_cover_docket ecd \r\n" +
                                            "right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid \r\n" +
                                            "left join salesheader sh on sh.id = eco.header \r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id " +
                                            "left join envelope_cover ec on ec.id = eco.cover_id \r\n" +
                                            "left join envelope_mailing em on em.id = eco.mailing_id \r\n" +
                                            "left join users u on u.id = sh.assignedto \r\n" +
                                            "left join envelope_area ea on ea.zone = ecd.zone\r\n" +
                                            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID\r\n" +
                                            "left join categories c on c.id = sh.category_id \r\n" +
                                            "left join clientstatus cs on cs.statusId = cd.clientStatus \r\n" +
                                            "left join users u1 on u1.id = sh.coordID \r\n" +
                                            "left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id  " +
                                            "left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)\r\n" +

                                            "where ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D')  or eco.status IS null) and ea.Year = em.mailingyear and ecoa.ZoneID = ea.id @covermailingparamstr @campparamstr @repparamstr @frcondparamstr @ufrcondparamstr " +
                                            "group by ea.name,  ea.code, ea.id,  ea.tag, ea.panel, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, cd.companyname, ecd.docketnum, eco.order_num," +
                                            "u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category, cs.statusName, u1.shortname, appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing, cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id " +
                                            "order by DType, shortname, companyname, DocketNumber";

                    // Replacement fills the rep and campaign tokens in both halves, since
                    // String.Replace rewrites every occurrence.
                    sqlCmd = sqlCmd.Replace("@repparamstr", rep_cond_str);
                    sqlCmd = sqlCmd.Replace("@mailingparamstr", mailing_cond_str);
                    sqlCmd = sqlCmd.Replace("@covermailingparamstr", mailing_cond_str_emaps);
                    sqlCmd = sqlCmd.Replace("@campparamstr", camp_cond_str);
                }
                else
                {
                    // Campaign branch: @campparamstr also appears in the order half, so both
                    // halves are limited to the campaign.
                    sqlCmd = "select 'AINS' as DType, eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '') + ' INS') as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId, eoa.runout_rep,\r\n" +
                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a,'' as Cover\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n" +
                                            "where @mailingparamstr and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) " +
                                            " @repparamstr " +
                                            "@campparamstr @frcondparamstr @ufrcondparamstr\r\n" +
                                            "                   \r\nUNION ALL   \r\n\r\n" +

                                            "select distinct 'ZCOV' as DType, NULL As PrintOnly, 0 as RunOut, 0 as RunOutA, 'GTA Envelope' as Name, " +
                                            "(Cast(ecd.DocketNum as varchar(8)) + ' COV') as DocketNumber, u.shortname AS shortname, cd.companyname, ecd.Name as DocketName, " +
                                            "em.code as code, 0 as order_num, ea.tag as tag, 0 as CreativeReceived, 0 as CreativeRevision, 0 as CreativeCompleted, " +
                                            "0 as OnProof, 0 as Approved, 0 as Printing, 0 as Bindery, NULL as MMailing, ecd.Instr as Instructions, 0 as totalqty, 0 as quantity, " +
                                            "0 as circulation,\r\n" +
                                            "0 as circulationApt, ea.campaign, ea.panel, ea.zone as ZZone, ea.code as ACode, ea.name as AName, ea.id as AId, 0 as runout_rep, 0 as eoa_quantity, \r\n" +
                                            "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as eoa_qty_h, \r\n" +
                                            "0 as eoa_qty_a, ec.Name as Cover \r\n" +


                                            "from envelope_cover_docket ecd \r\n" +
                                            "right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid \r\n" +
                                            "left join salesheader sh on sh.id = eco.header \r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id " +
                                            "left join envelope_cover ec on ec.id = eco.cover_id \r\n" +
                                            "left join envelope_mailing em on em.id = eco.mailing_id \r\n" +
                                            "left join users u on u.id = sh.assignedto \r\n" +
                                            "left join envelope_area ea on ea.zone = ecd.zone\r\n" +
                                            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID\r\n" +
                                            "left join categories c on c.id = sh.category_id \r\n" +
                                            "left join clientstatus cs on cs.statusId = cd.clientStatus \r\n" +
                                            "left join users u1 on u1.id = sh.coordID \r\n" +
                                            "left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id  " +
                                            "left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID \r\n" +
                                             "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)\r\n" +

                                            "where ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D')  or eco.status IS null) and ea.Year = em.mailingyear and ecoa.ZoneID = ea.id @covermailingparamstr @campparamstr @repparamstr @frcondparamstr @ufrcondparamstr " +
                                            "group by ea.name,  ea.code, ea.id,  ea.tag, ea.panel, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, cd.companyname, ecd.docketnum, eco.order_num," +
                                            "u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing,cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id " +
                                            "order by DType, shortname, companyname, DocketNumber";


                    // Same four replacements as the first branch.
                    sqlCmd = sqlCmd.Replace("@repparamstr", rep_cond_str);
                    sqlCmd = sqlCmd.Replace("@mailingparamstr", mailing_cond_str);
                    sqlCmd = sqlCmd.Replace("@covermailingparamstr", mailing_cond_str_emaps);
                    sqlCmd = sqlCmd.Replace("@campparamstr", camp_cond_str);
                }
            }
            else
            {
                // Branches for rep_id -99 use the same text; rep_cond_str is empty there, so no
                // rep filter remains.
                if (camp.Trim() == string.Empty)
                {
                    // The order half's text matches the first branch; the whitespace differences
                    // do not change the SQL.
                    sqlCmd = "select 'AINS' as DType, eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '') + ' INS') as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId, eoa.runout_rep, \r\n" +

"(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
"isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a,'' as Cover\r\n\r\n" +
"from envelope_order eo\r\n\r\n" +

"left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
"left join envelope_area ea on ea.id = eoa.area_id\r\n" +
"left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
"left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
"left join salesheader sh on sh.id = eo.header_id\r\n" +
"left join users u on u.id = sh.assignedto\r\n" +
"left join contactdetails cd on cd.id = sh.lead_id \r\n" +
"left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
"and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
 "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n" +
"where @mailingparamstr and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) " +
                                            " @repparamstr " +
                                            "@frcondparamstr @ufrcondparamstr\r\n" +

                                            "                   \r\nUNION ALL   \r\n\r\n" +

                                            "select distinct 'ZCOV' as DType, NULL As PrintOnly, 0 as RunOut, 0 as RunOutA, 'GTA Envelope' as Name, \r\n" +
                                             "(Cast(ecd.DocketNum as varchar(8)) + ' COV') as DocketNumber, u.shortname AS shortname, cd.companyname, ecd.Name as DocketName, " +
                                             "em.code as code, 0 as order_num, ea.tag as tag, 0 as CreativeReceived, 0 as CreativeRevision, 0 as CreativeCompleted, " +
                                             "0 as OnProof, 0 as Approved, 0 as Printing, 0 as Bindery, NULL as MMailing, ecd.Instr as Instructions, 0 as totalqty, 0 as quantity, " +
                                             "0 as circulation,\r\n" +
                                             "0 as circulationApt, ea.campaign, ea.panel, ea.zone as ZZone, ea.code as ACode, ea.name as AName, ea.id as AId, 0 as runout_rep, 0 as eoa_quantity, \r\n" +
                                             "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as eoa_qty_h, \r\n" +
                                             "0 as eoa_qty_a, ec.Name as Cover \r\n" +


                                            "from envelope_cover_docket ecd \r\n" +
                                            "right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid \r\n" +
                                            "left join salesheader sh on sh.id = eco.header \r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id " +
                                            "left join envelope_cover ec on ec.id = eco.cover_id \r\n" +
                                            "left join envelope_mailing em on em.id = eco.mailing_id \r\n" +
                                            "left join users u on u.id = sh.assignedto \r\n" +
                                            "left join envelope_area ea on ea.zone = ecd.zone\r\n" +
                                            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID\r\n" +
                                            "left join categories c on c.id = sh.category_id \r\n" +
                                            "left join clientstatus cs on cs.statusId = cd.clientStatus \r\n" +
                                            "left join users u1 on u1.id = sh.coordID \r\n" +
                                            "left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id  " +
                                            "left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID \r\n" +
                                             "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)\r\n" +

                                            "where ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D')  or eco.status IS null) and ea.Year = em.mailingyear and ecoa.ZoneID = ea.id @covermailingparamstr @campparamstr @repparamstr @frcondparamstr @ufrcondparamstr " +
                                            "group by ea.name,  ea.code, ea.id,  ea.tag, ea.panel, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, cd.companyname, ecd.docketnum, eco.order_num," +
                                            "u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing,cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id " +
                                            "order by DType, shortname, companyname, DocketNumber";

                    // rep_cond_str is empty in this branch, so @repparamstr disappears.
                    sqlCmd = sqlCmd.Replace("@repparamstr", rep_cond_str);
                    sqlCmd = sqlCmd.Replace("@mailingparamstr", mailing_cond_str);
                    sqlCmd = sqlCmd.Replace("@covermailingparamstr", mailing_cond_str_emaps);
                    sqlCmd = sqlCmd.Replace("@campparamstr", camp_cond_str);
                }
                else
                {
                    // Campaign branch without a rep filter.
                    sqlCmd = "select 'AINS' as DType, eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '') + ' INS') as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId, eoa.runout_rep, \r\n" +
                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a,'' as Cover\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n" +
                                            "where @mailingparamstr and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) " +
                                            " @repparamstr " +
                                            " @campparamstr @frcondparamstr @ufrcondparamstr\r\n" +
                                            "                   \r\nUNION ALL   \r\n\r\n" +

                                            "select distinct 'ZCOV' as DType, NULL As PrintOnly, 0 as RunOut, 0 as RunOutA, 'GTA Envelope' as Name, " +
                                            "(Cast(ecd.DocketNum as varchar(8)) + ' COV') as DocketNumber, u.shortname AS shortname, cd.companyname, ecd.Name as DocketName, " +
                                            "em.code as code, 0 as order_num, ea.tag as tag, 0 as CreativeReceived, 0 as CreativeRevision, 0 as CreativeCompleted, " +
                                            "0 as OnProof, 0 as Approved, 0 as Printing, 0 as Bindery, NULL as MMailing, ecd.Instr as Instructions, 0 as totalqty, 0 as quantity, " +
                                            "0 as circulation,\r\n" +
                                            "0 as circulationApt, ea.campaign, ea.panel, ea.zone as ZZone, ea.code as ACode, ea.name as AName, ea.id as AId, 0 as runout_rep, 0 as eoa_quantity, \r\n" +
                                            "case when flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) when flag = 0 then sum(isnull(ea.circulationapt,0)) when flag = 1 then sum(isnull(ea.circulation,0)) end as eoa_qty_h, \r\n" +
                                            "0 as eoa_qty_a, ec.Name as Cover \r\n" +


                                            "from envelope_cover_docket ecd \r\n" +
                                            "right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid \r\n" +
                                            "left join salesheader sh on sh.id = eco.header \r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id " +
                                            "left join envelope_cover ec on ec.id = eco.cover_id \r\n" +
                                            "left join envelope_mailing em on em.id = eco.mailing_id \r\n" +
                                            "left join users u on u.id = sh.assignedto \r\n" +
                                            "left join envelope_area ea on ea.zone = ecd.zone\r\n" +
                                            "left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID\r\n" +
                                            "left join categories c on c.id = sh.category_id \r\n" +
                                            "left join clientstatus cs on cs.statusId = cd.clientStatus \r\n" +
                                            "left join users u1 on u1.id = sh.coordID \r\n" +
                                            "left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id  " +
                                            "left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID \r\n" +
                                             "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)\r\n" +

                                            "where ((eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D')  or eco.status IS null) and ea.Year = em.mailingyear and ecoa.ZoneID = ea.id @covermailingparamstr @campparamstr @repparamstr @frcondparamstr @ufrcondparamstr " +
                                            "group by ea.name,  ea.code, ea.id,  ea.tag, ea.panel, ea.active, eco.mailing_id, em.code, ec.name, ea.zone, cd.companyname, ecd.docketnum, eco.order_num," +
                                            "u.shortname, ecd.Active, ecd.Instr, ecd.Sheets, ecd.Name,ea.campaign, c.category,cs.statusName, u1.shortname, appr.Approval, eds.OnProof, eds.CreativeCompleted, eds.CreativeRevision, eds.Approved, eds.CreativeReceived, eds.bindery, eds.SToPrint, eds.Printing,cd.id, cs.statusID, eco.Flag, eco.rate, ecd.Location, eco.cover_id " +
                                            "order by DType, shortname, companyname, DocketNumber";

                    sqlCmd = sqlCmd.Replace("@repparamstr", rep_cond_str);
                    sqlCmd = sqlCmd.Replace("@mailingparamstr", mailing_cond_str);
                    sqlCmd = sqlCmd.Replace("@covermailingparamstr", mailing_cond_str_emaps);
                    sqlCmd = sqlCmd.Replace("@campparamstr", camp_cond_str);
                }

            }

            // The division tokens are filled last, for both halves; "@ufrcondparamstr" does not
            // contain "@frcondparamstr", so replacing the shorter token first leaves the other
            // intact.
            sqlCmd = sqlCmd.Replace("@frcondparamstr", stringbuilder);
            sqlCmd = sqlCmd.Replace("@ufrcondparamstr", stringbuilder1);
            return new SqlCommand(sqlCmd);
        }

        /// <summary>
        /// Builds the distribution summary of envelope orders for one mailing, either for one rep
        /// or, with rep_id -99, for a team list or everyone, optionally limited to one campaign.
        /// Rows carry the latest docket status and per-area quantities.
        /// </summary>
        public SqlCommand GetSQLCommandForDistribSummaryRep(string team_reps, int mailing_id, int rep_id, string camp)
        {
            // team_reps is checked and trimmed below in the team branch, so it must not be null.
            team_reps = SqlLiteralList(team_reps);

            string sqlCmd = "";

            // Any rep_id other than -99 is treated as a single rep id and concatenated as digits.
            if (rep_id != -99)
            {
                if (camp.Trim() == string.Empty)
                {
                    // eoa_quantity adds the two quantity columns with IsNull; eoa_qty_h and
                    // eoa_qty_a keep them apart, so quantity 120 with NULL quantity_a gives 120,
                    // 120 and 0.
                    sqlCmd = "select eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId,eoa.runout_rep, \r\n" +

                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n" +

                                            "where eo.mailing_id = " + mailing_id.ToString() + " and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)  and sh.assignedto = " + rep_id.ToString() + " order by cd.companyname, ed.DocketNumber";
                }
                else
                {
                    // Campaign variant; camp is quoted after EscapeSql.
                    sqlCmd = "select eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId,eoa.runout_rep, \r\n" +

                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n" +

                                            "where eo.mailing_id = " + mailing_id.ToString() + " and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 and ea.campaign = '" + EscapeSql(camp) + "' and sh.assignedto = " + rep_id.ToString() + " order by cd.companyname, ed.DocketNumber";

                }

            }
            else
            {
                // Team mode: a blank team list leaves every rep in; rows are then ordered by rep
                // short name first.
                string team_reps_condition = "";

                // The if statement governs the next assignment only; the blank lines in between do
                // not change that.
                if (team_reps.Trim() != string.Empty)

                    team_reps_condition = " and sh.assignedto in(" + team_reps + ") ";


                if (camp.Trim() == string.Empty)
                {
                    // Team text with @teamrepcondstr right after the mailing id condition.
                    sqlCmd = "select eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId,eoa.runout_rep, \r\n" +

                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n\r\n\r\n" +

                                            "where eo.mailing_id = " + mailing_id.ToString() + " @teamrepcondstr and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 order by u.shortname, cd.companyname, ed.DocketNumber";
                }
                else
                {
                    sqlCmd = "select eo.print_only As PrintOnly, eoa.runout as RunOut, eoa.runout_a as RunOutA, publ.name, (Cast(ed.DocketNumber as varchar(8)) + '  ' + IsNull(ed.PrevDockNum, '')) as DocketNumber, u.shortname, cd.companyname, ed.Name as Docketname, em.code, eo.order_num, ea.tag,\r\n" +
                                            "eds.CreativeReceived, eds.CreativeRevision, eds.CreativeCompleted, eds.OnProof, eds.Approved, eds.Printing, eds.Bindery, ed.MMailing, ed.Instructions, eo.totalqty, ed.quantity, ea.circulation, ea.circulationAPT, ea.campaign, ea.panel, ea.zone As ZZone, ea.code As ACode, ea.Name As AName, ea.id as AId,eoa.runout_rep, \r\n" +

                                            "(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a,0)) as eoa_quantity,\r\n" +
                                            "isnull(eoa.quantity, 0) as eoa_qty_h, isnull(eoa.quantity_a,0) as eoa_qty_a\r\n\r\n" +

                                            "from envelope_order eo\r\n\r\n" +

                                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                            "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                            "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                            "left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id\r\n" +
                                            "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                            "left join users u on u.id = sh.assignedto\r\n" +
                                            "left join contactdetails cd on cd.id = sh.lead_id \r\n" +
                                            "left join EnvelopeDocketStatus eds on eds.DocketID = ed.DocketNumber \r\n" +
                                            "and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)\r\n" +
                                            "left join envelope_publications publ on publ.id = eo.publid\r\n\r\n\r\n\r\n" +

                                            "where eo.mailing_id = " + mailing_id.ToString() + " @teamrepcondstr and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 and ea.campaign = '" + EscapeSql(camp) + "' order by u.shortname, cd.companyname, ed.DocketNumber";

                }
                // Filled only in team mode, since only those texts contain the token.
                sqlCmd = sqlCmd.Replace("@teamrepcondstr", team_reps_condition);
            }

            return new SqlCommand(sqlCmd);
        }

        /// <summary>
        /// Builds the magazine revenue summary per area for a list of mailing groups, counting
        /// lines with paymenttypedetail_id 1 on releases with positive circulation, with inserts,
        /// subtotal, average rate and revenue per thousand circulation.
        /// </summary>
        public SqlCommand GetSQLCommandForMagSumRevenueRep(string rep_ids, bool b, string mailings)
        {
            // rep_ids is matched against rs.MailingTagID below, despite its name; both lists are
            // checked and rep_ids must not be null because it is trimmed.
            rep_ids = SqlLiteralList(rep_ids);
            mailings = SqlLiteralList(mailings);
            string r_params_str = "";
    
            // A blank list adds no tag clause.
            if (rep_ids.Trim() != string.Empty)
            {
                r_params_str = " and rs.MailingTagID in(" + rep_ids + ") ";
            }

            string stat_sql_str = "";

            // b true adds rs.active = 'Y'. Both branches keep the same contractCanceled values:
            // outside C, P, L, Q, A, R, S, D, or NULL; the false branch only writes the P test as
            // a separate clause.
            if (b)
            {
                // Inserts sums sd.adsize. REV divides SUM(subtotal) by circulation and multiplies
                // by 1000: subtotals 300 and 200 with circulation 20000 give 500 / 20000 × 1000 =
                // 25. The rs.circulation > 0 condition keeps the divisor positive.
                stat_sql_str = "select SUM(sd.adsize) as Inserts,  (publ.shortname + '-' + mg.mailingName + ' ' + rs.release_month) as Mailing, ar.area, mt.Name as TagName, SUM(sd.subtotal) as STotal, rs.circulation as Circ, AVG(sd.rate) as Rate,  ((SUM(sd.subtotal)/rs.circulation)) * 1000 as REV\r\n" +
                                    "\r\n" +
                                    "from salesdetails sd\r\n" +
                                    "\r\n" +
                                    "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                                    "left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup\r\n" +
                                    "left join areas ar on ar.id = rs.area_id\r\n" +
                                    "left join publications publ on publ.id = rs.publication_id\r\n" +
                                    "left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n" +
                                    "\r\n" +
                                    "where rs.mailingGroup in (@mailingsstr) and rs.circulation > 0\r\n" +
                                    "and sd.paymenttypedetail_id = 1  and rs.active = 'Y' @tag_cond_str\r\n" +
                                    "and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null)\r\n" +

                                    "group by ar.area, mt.Name,  publ.shortname, mg.mailingName, rs.release_month, rs.circulation\r\n" +
                                    "order by area";
            }
            else
            {
                // Same grouping by area, tag, publication, mailing name, release month and
                // circulation, without the active test.
                stat_sql_str = "select SUM(sd.adsize) as Inserts,  (publ.shortname + '-' + mg.mailingName + ' ' + rs.release_month) as Mailing, ar.area, mt.Name as TagName, SUM(sd.subtotal) as STotal, rs.circulation as Circ, AVG(sd.rate) as Rate, ((SUM(sd.subtotal)/rs.circulation)) * 1000 as REV\r\n" +
                                    "\r\n" +
                                    "from salesdetails sd\r\n" +
                                    "\r\n" +
                                    "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                                    "left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup\r\n" +
                                    "left join areas ar on ar.id = rs.area_id\r\n" +
                                    "left join publications publ on publ.id = rs.publication_id\r\n" +
                                    "left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n" +
                                    "\r\n" +
                                    "where rs.mailingGroup in (@mailingsstr) and rs.circulation > 0 @tag_cond_str\r\n" +
                                    "and sd.paymenttypedetail_id = 1  and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) and (sd.contractCanceled != 'P' or sd.contractCanceled is null)\r\n" +

                                    "group by ar.area, mt.Name, publ.shortname, mg.mailingName, rs.release_month, rs.circulation\r\n" +
                                    "order by area";
            }

            // Both tokens are filled after the branch; the mailing list must not be blank since it
            // goes inside IN (...).
            stat_sql_str = stat_sql_str.Replace("@mailingsstr", mailings);
            stat_sql_str = stat_sql_str.Replace("@tag_cond_str", r_params_str);

            return new SqlCommand(stat_sql_str);
        }

        /// <summary>
        /// Builds the contact list for one mailing group where the art sign-off (art_so) is NULL,
        /// with status exclusion, an optional rep list and an optional division, one row per
        /// distinct coordinator, rep and contact combination.
        /// </summary>
        public SqlCommand GetSqlCommandNotSigneOffFill(int mailing_gr_id, string repsids, string is_fr, string div)
        {
            // repsids is checked and trimmed below, so it must not be null.
            repsids = SqlLiteralList(repsids);
            string stringbuilder = "";
            // Only is_fr "Y" builds the division clause; it is placed after the closing bracket of
            // the IN subquery.
            if (is_fr == "Y") stringbuilder = " and cd.Division = '" + EscapeSql(div) + "' ";


            string repscondstr = "";

            // A blank list yields an empty clause; otherwise the rep list is tested inside the
            // subquery.
            if (repsids.Trim() == string.Empty)
                repscondstr = "";
            else
                repscondstr = " and sh.assignedto in(" + repsids + ") ";

            // The tables are left-joined, but the WHERE tests on art_so, sd and release_id need
            // matching rows to be true, so rows without them drop out. Inside the IN subquery sh
            // and sd are not joined, so SQL resolves them to the outer row. The two lines that
            // start with -- are SQL line comments with no effect; each ends in \r\n, which is what
            // keeps "and release_id in" out of the comment.
            String sqlCmd = "select distinct u1.fname + ' ' +  u1.lname as Coord, u.fname + ' ' +  u.lname as REP, cd.companyname, cd.contactname, cd.email, cd.email2, cd.phone1, cd.phone2, cd.address\r\n" +
            "from contactdetails  cd left join\r\n" +
            "salesheader sh on sh.lead_id = cd.id left join \r\n" +
            "salesdetails sd on sd.salesheader_id = sh.id left join\r\n" +
            "production p on p.salesdetail_id = sd.id\r\n" +
            "left join users u on u.id = sh.assignedto\r\n" +
            "left join users u1 on u1.id = sh.coordID\r\n" +
            "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
            "left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n" +
            "where \r\n" +
            "art_so is null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null)\r\n" +
            "--and (email is not null or email2 is not null)\r\n" +
            "--and (rtrim(email) <> '' or rtrim(email2) <> '')\r\n" +
            "and release_id in \r\n" +
            "(\r\n" +
            "select rs.id \r\n" +
            "from mailinggroup mg inner join \r\n" +
            "releaseschedule rs on rs.mailinggroup = mg.mailinggroupid\r\n" +
            "where mg.mailinggroupid = " + mailing_gr_id.ToString() + " @repscondstr and ((sd.contractCanceled != 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null)) @divcondstr order by companyname";


            // The two tokens are distinct, so their order does not matter.
            sqlCmd = sqlCmd.Replace("@repscondstr", repscondstr);
            sqlCmd = sqlCmd.Replace("@divcondstr", stringbuilder);

            return new SqlCommand(sqlCmd);
        }

        /// <summary>
        /// Builds the art-not-signed-off contact list for one mailing group and one rep, keeping
        /// only contacts with at least one non-blank email.
        /// </summary>
        public SqlCommand GetSqlCommandNotSigneOffFillRep(int mailing_gr_id, int rep)
        {
            // Both ids are ints concatenated as digits. The email tests need either address to be
            // non-NULL and non-blank after rtrim. Inside the subquery sh and sd refer to the outer
            // row.
            String sqlCmd = "select distinct companyname, contactname, email, email2, phone1, phone2, address\r\n" +
            "from contactdetails  cd inner join\r\n" +
            "salesheader sh on sh.lead_id = cd.id inner join \r\n" +
            "salesdetails sd on sd.salesheader_id = sh.id inner join\r\n" +
            "production p on p.salesdetail_id = sd.id\r\n" +
            "where \r\n" +
            "art_so is null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null)\r\n" +
            "and (email is not null or email2 is not null)\r\n" +
            "and (rtrim(email) <> '' or rtrim(email2) <> '')\r\n" +
            "and release_id in \r\n" +
            "(\r\n" +

            "select rs.id \r\n" +
            "from mailinggroup mg inner join \r\n" +
            "releaseschedule rs on rs.mailinggroup = mg.mailinggroupid\r\n" +
            "where mg.mailinggroupid = " + mailing_gr_id.ToString() + " and sh.assignedto = " + rep.ToString() + " and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null))";

            // The command holds finished text only.
            return new SqlCommand(sqlCmd);
        }

        /// <summary>
        /// Builds the list of contacts in one mailing group, on active releases only, whose art has
        /// not arrived (art_in NULL) and who have at least one non-blank email, optionally for one
        /// division.
        /// </summary>
        public SqlCommand GetArtNotInEmailListReportFillByActiveOnly(int mailing_gr_id, string is_fr, string div)
        {


            string stringbuilder = "";
            // Only is_fr "Y" builds the clause; it is appended after the subquery's closing
            // bracket.
            if (is_fr == "Y") stringbuilder = " and cd.Division = '" + EscapeSql(div) + "' ";




            // The subquery declares its own rs, so rs.active there tests the subquery's release
            // rows. DISTINCT gives one row per contact detail combination even when a contact has
            // several lines.
            String sqlSelect = "  select distinct companyname, contactname, email, email2, phone1, phone2, address\r\n" +
                        "                      from contactdetails  cd inner join\r\n" +
                        "                      salesheader sh on sh.lead_id = cd.id inner join \r\n" +
                        "                      salesdetails sd on sd.salesheader_id = sh.id inner join\r\n" +
                        "                      production p on p.salesdetail_id = sd.id\r\n" +
                        "                      left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                        "                      left join Magazines_Tag mt on mt.ID = rs.MailingTagID\r\n" +
                        "                      where \r\n" +
                        "                      art_in is null\r\n" +
                        "                      and (email is not null or email2 is not null) and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) \r\n" +
                        "                      and (rtrim(email) <> '' or rtrim(email2) <> '')\r\n" +
                        "                      and release_id in \r\n" +
                        "                      (\r\n\r\n" +

                        "                      select rs.id \r\n" +
                        "                      from mailinggroup mg inner join \r\n" +
                        "                      releaseschedule rs on rs.mailinggroup = mg.mailinggroupid\r\n" +
                        "                      where mg.mailinggroupid = @mailinggroupid and rs.active = 'Y'\r\n\r\n" +

                        "                      ) @divparamstr";

            // The mailing group id is an int, so its digits replace the token directly.
            sqlSelect = sqlSelect.Replace("@mailinggroupid", mailing_gr_id.ToString());
            sqlSelect = sqlSelect.Replace("@divparamstr", stringbuilder);


            return new SqlCommand(sqlSelect);
        }

        /// <summary>
        /// Same art-not-received list as the active-only version but covering every release in the
        /// group and with no division option.
        /// </summary>
        public SqlCommand GetArtNotInEmailListReportFill(int mailing_gr_id)
        {

            // The email tests need either address non-NULL and non-blank after rtrim; with email
            // NULL and email2 "x", the OR still holds through email2.
            String sqlSelect = "select distinct companyname, contactname, email, email2, phone1, phone2, address\r\n" +
                                              "                      from contactdetails  cd inner join\r\n" +
                                              "                      salesheader sh on sh.lead_id = cd.id inner join \r\n" +
                                              "                      salesdetails sd on sd.salesheader_id = sh.id inner join\r\n" +
                                              "                      production p on p.salesdetail_id = sd.id\r\n" +
                                              "                      where \r\n" +
                                              "                      art_in is null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) \r\n" +
                                              "                      and (email is not null or email2 is not null)\r\n" +
                                              "                      and (rtrim(email) <> '' or rtrim(email2) <> '')\r\n" +
                                              "                      and release_id in \r\n" +
                                              "                      (\r\n\r\n" +

                                              "                      select rs.id \r\n" +
                                              "                      from mailinggroup mg inner join \r\n" +
                                              "                      releaseschedule rs on rs.mailinggroup = mg.mailinggroupid\r\n" +
                                              "                      where mg.mailinggroupid = @mailinggroupid\r\n\r\n" +

                                              "                      )";
            // Only the mailing-group token exists in this text.
            sqlSelect = sqlSelect.Replace("@mailinggroupid", mailing_gr_id.ToString());


            return new SqlCommand(sqlSelect);
        }

        /// <summary>
        /// Art-not-received list for one mailing group and one rep, limited to active releases.
        /// </summary>
        public SqlCommand GetArtNotInEmailListReportFillByRepActiveOnly(int mailing_gr_id, int rep)
        {
            // Inside the subquery sh is not joined, so sh.assignedto refers to the outer row's
            // header; rs.active is the subquery's own release.
            String sqlSelect = "select distinct companyname, contactname, email, email2, phone1, phone2, address\r\n" +
                                               "                      from contactdetails  cd inner join\r\n" +
                                               "                      salesheader sh on sh.lead_id = cd.id inner join \r\n" +
                                               "                      salesdetails sd on sd.salesheader_id = sh.id inner join\r\n" +
                                               "                      production p on p.salesdetail_id = sd.id\r\n" +
                                               "                      where \r\n" +
                                               "                      art_in is null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) \r\n" +
                                               "                      and (email is not null or email2 is not null)\r\n" +
                                               "                      and (rtrim(email) <> '' or rtrim(email2) <> '')\r\n" +
                                               "                      and release_id in \r\n" +
                                               "                      (\r\n\r\n" +

                                               "                      select rs.id \r\n" +
                                               "                      from mailinggroup mg inner join \r\n" +
                                               "                      releaseschedule rs on rs.mailinggroup = mg.mailinggroupid\r\n" +
                                               "                      where mg.mailinggroupid = @mailinggroupid and sh.assignedto = @sale_id and rs.active = 'Y')";

            // Both values are ints formatted with ToString.
            sqlSelect = sqlSelect.Replace("@mailinggroupid", mailing_gr_id.ToString());
            sqlSelect = sqlSelect.Replace("@sale_id", rep.ToString());
            return new SqlCommand(sqlSelect);
        }

        /// <summary>
        /// Art-not-received list for one mailing group and one rep across all releases.
        /// </summary>
        public SqlCommand GetArtNotInEmailListReportFillByRep(int mailing_gr_id, int rep)
        {

            // Same text as the active-only rep version without the rs.active test.
            String sqlSelect = "select distinct companyname, contactname, email, email2, phone1, phone2, address\r\n" +
                                               "                      from contactdetails  cd inner join\r\n" +
                                               "                      salesheader sh on sh.lead_id = cd.id inner join \r\n" +
                                               "                      salesdetails sd on sd.salesheader_id = sh.id inner join\r\n" +
                                               "                      production p on p.salesdetail_id = sd.id\r\n" +
                                               "                      where \r\n" +
                                               "                      art_in is null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D')  or sd.contractCanceled is null) \r\n" +
                                               "                      and (email is not null or email2 is not null)\r\n" +
                                               "                      and (rtrim(email) <> '' or rtrim(email2) <> '')\r\n" +
                                               "                      and release_id in \r\n" +
                                               "                      (\r\n\r\n" +

                                               "                      select rs.id \r\n" +
                                               "                      from mailinggroup mg inner join \r\n" +
                                               "                      releaseschedule rs on rs.mailinggroup = mg.mailinggroupid\r\n" +
                                               "                      where mg.mailinggroupid = @mailinggroupid and sh.assignedto = @sale_id\r\n\r\n" +

                                               "                      )";
            // "@mailinggroupid" and "@sale_id" do not overlap, so the two replacements are
            // independent.
            sqlSelect = sqlSelect.Replace("@mailinggroupid", mailing_gr_id.ToString());
            sqlSelect = sqlSelect.Replace("@sale_id", rep.ToString());
            return new SqlCommand(sqlSelect);
        }

        /// <summary>
        /// Builds the envelope sales-by-rep list for a creation-date range, with per-order
        /// quantities, rates, subtotal, tax and total, filtered by an optional rep list and a
        /// status choice.
        /// </summary>
        public SqlCommand GetSalesByRepEnv(string st_date, string end_date, string s_reps, int type_id)
        {
            // s_reps is checked and trimmed below, so it must not be null.
            s_reps = SqlLiteralList(s_reps);
            string sql_str = "";
            string type_params_str = "";

            // type_id -99 keeps status other than 'P'; 0 keeps statuses outside C, P, L, Q, A, R,
            // S, D or NULL; any other value keeps only 'C'. Unlike the magazine date-range query,
            // these strings carry no leading "and", because the template supplies "and" before the
            // token.
            if (type_id == -99)
                type_params_str = " eo.status <> 'P' ";
            else if (type_id == 0)
                type_params_str = " ((eo.status != 'C' and eo.status != 'P' and eo.status != 'L' and eo.status != 'Q' and eo.status != 'A' and eo.status != 'R' and eo.status != 'S' and eo.status != 'D') or eo.status is null) ";
            else
                type_params_str = " eo.status = 'C' ";

            string r_params_str = "";

            // A blank list adds no rep clause.
            if (s_reps.Trim() != string.Empty)
            {
                r_params_str = " and sh.assignedto in(" + s_reps + ") ";
            }

            // SubTotal is total quantity × rate + rate_po × print_only + solo × rate_solo +
            // shipping, each NULL read as 0. HST is hst percent of that, and Total adds the two.
            // With 1000 pieces at 0.2, rate_po 50 with print_only 1, no solo and shipping 10:
            // SubTotal 200 + 50 + 10 = 260; hst 13 gives 33.8; Total 293.8.
            sql_str = "select eo.date_created,   (u.fname + ' ' + u.lname) as REP, ea.campaign, eo.order_num, cd.companyname, em.code, (sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) as QTYHA, " +
                                "sum(isnull(eoa.quantity,0)) as ZQTY, sum(isnull(eoa.quantity_a,0)) as ZQTYA, " +
                                "eo.solo, eo.print_only, eo.hst as HSTPR, \r\n" +
                                "isnull(eo.rate,0) as Rate, isnull(eo.rate_po,0) as RatePO, isnull(eo.rate_solo,0) as RateSolo,\r\n" +

                                "(((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)))) As SubTotal,\r\n" +

                                "((isnull(eo.hst,0)*(((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)))/100)) as HST,\r\n" +


                                "((isnull(eo.hst,0)*(((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0)))/100))      \r\n" +
                                "+ ((sum(isnull(eoa.quantity,0)) + sum(isnull(eoa.quantity_a,0))) * isnull(eo.rate, 0)) + (isnull(eo.rate_po,0) * isnull(eo.print_only,0)) + (isnull(eo.solo,0) * (isnull(eo.rate_solo,0)) + isnull(eo.shipping,0))\r\n" +
                                "As Total\r\n\r\n" +

                                "from envelope_order eo\r\n\r\n" +

                                "left join salesheader sh on sh.id = eo.header_id\r\n" +
                                "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                                "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                                "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                                "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                                "left join users u on u.id = sh.assignedto\r\n\r\n" +

                                "where 1=1 and @type_param_str @r_params_str and eo.date_created between '@stdate' and '@enddate'\r\n" +

                                "group by u.fname, u.lname, ea.campaign, eo.order_num, eo.hst, cd.companyname, em.code, eo.solo, eo.print_only,eo.rate, eo.rate_po, eo.rate_solo,eo.shipping, eo.date_created\r\n" +
                                "order by u.fname, u.lname, ea.campaign, eo.order_num ";
            // The dates are strings escaped and put inside quotes; BETWEEN includes both ends, so
            // an end date without a time stops at its midnight for a date-time column.
            sql_str = sql_str.Replace("@stdate", EscapeSql(st_date));
            sql_str = sql_str.Replace("@enddate", EscapeSql(end_date));
            sql_str = sql_str.Replace("@r_params_str", r_params_str);
            sql_str = sql_str.Replace("@type_param_str", type_params_str);

            return new SqlCommand(sql_str);
        }

        /// <summary>
        /// Division variant of the detailed sales-per-mailing query: the same columns, joins and
        /// filters, plus a division rule chosen by flag. With flag true contacts must be in div;
        /// with flag false contacts must be outside div while the mailing tag is in div.
        /// </summary>
        public SqlCommand GetCommandForSalesPerMailingFR(bool flag, string div, string tags, string rids, int pmethod_id, bool show_all_mailings, int selected_rep, int what_show, string paymentTypeIds, string mailingIdList, bool isRepVersion, int repid = -1)
        {
            // All four lists are checked; tags and rids are trimmed later and must not be null.
            tags = SqlLiteralList(tags);
            rids = SqlLiteralList(rids);
            paymentTypeIds = SqlLiteralList(paymentTypeIds);
            mailingIdList = SqlLiteralList(mailingIdList);
            #region sql commands

            #region sql select
            // Same column set as the non-division version except coverLogo, including the
            // duplicated CleapDeals alias and the 5 or 13 percent tax CASE.
            string sql_command1 = "SELECT mt.Name as TagName, pm.PaymentMethod, comp.companyShortName,  cs.statusName as statusName, cd.companyname, cd.id as CustomNum, sour.display as sourdisp,  c.category as Categ, rs.publication_id, (publ.shortname + '-' + ar.area) as Area777, sd.cleapDeals as CleapDeals, rs.displaycode, pr.id As PageId, pr.page, sd.adsize, sd.contractCanceled, sd.overwritecom, sd.sales_division, rs.circulation, sd.rate, " + " (rs.circulation * sd.rate) as subtotal, " + "            Case When rs.release_day = 'GST' " + "                 Then (rs.circulation * sd.rate) * 0.05 " + "                 Else (rs.circulation * sd.rate) * 0.13 " + "                 End as gst, " + "                 ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST' " + "                 Then (rs.circulation * sd.rate) * 0.05 " + "                 Else (rs.circulation * sd.rate) * 0.13 " + "                 End) as total, sd.acct_note, u.shortname, u.fname, u.lname, u2.id as SeperID, u2.fname as SuperFirstName, u2.lname as SuperLastName,    pt.pt_text, ptd.ptd_text, sd.contractNumber,sd.trackingNumber, sd.trackingNumberINT, sd.cleapDeals as CleapDeals, sd.contractLength, sd.runOut, publ.name, rs.mailingYear, sd.entry_date, sd.mag_sales_modify_date, sd.contractdate, rs.release_month,  do.Name as DesignOpt, sd.ArtworkRate, ppo.name  AS promocode ";
            #endregion

            #region sql from
            string sql_command2 = "FROM contactdetails AS cd INNER JOIN ";
            sql_command2 += "salesheader AS sh ON cd.id = sh.lead_id INNER JOIN ";
            sql_command2 += "salesdetails AS sd ON sh.id = sd.salesheader_id INNER JOIN ";
            sql_command2 += "production AS p ON sd.id = p.salesdetail_id INNER JOIN ";
            sql_command2 += "users AS u ON sh.assignedto = u.id INNER JOIN ";
            sql_command2 += "releaseschedule AS rs ON sd.release_id = rs.id INNER JOIN ";
            sql_command2 += "categories AS c ON c.id = sh.category_id INNER JOIN ";
            sql_command2 += "pagerequest AS pr ON pr.id = sd.pagerequest inner join ";
            sql_command2 += "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id inner join ";
            sql_command2 += "publications publ on publ.id = rs.publication_id inner join ";
            sql_command2 += "paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id ";
            sql_command2 += "inner join areas ar on ar.id = rs.area_id ";
            sql_command2 += "left join clientstatus cs on cs.statusId = cd.clientStatus ";
            sql_command2 += "left join source sour on sour.id = sh.leadsourceid ";
            sql_command2 += "left join users u2 on u.supervisorId = u2.id ";
            sql_command2 += "left join company comp on comp.companyId = publ.companyId ";
            sql_command2 += "left join PaymentMethod pm on pm.id = sd.PaymentMethodID ";
            sql_command2 += "left join Magazines_Tag mt on mt.ID = rs.MailingTagID ";
            sql_command2 += "left join designOptions do on sd.designOpt_id = do.ID ";
            sql_command2 += "left join paymentpromotion  ppo on sd.Paymentpromotion_id= ppo.pp_id ";
            #endregion

            #region sql where

            // The mailing-group token is filled after the payment branch, as in the other sales
            // builders.
            string sql_command3 = "WHERE (sd.release_id IN (SELECT id FROM releaseschedule WHERE (mailingGroup in (@mailinggroupid)))) ";
            if (isRepVersion)
            {
                sql_command3 += "and ptd.ptd_id in(select ptd_id from paymenttypedetail) ";
            }
            else
            {
                sql_command3 += "and ptd.ptd_id in(@paymenttypeid) ";
                sql_command3 = sql_command3.Replace("@paymenttypeid", paymentTypeIds);
            }
            sql_command3 = sql_command3.Replace("@mailinggroupid", mailingIdList);
            if (repid > 0)
            {
                sql_command3 += "and sh.assignedto = @repid ";
                sql_command3 = sql_command3.Replace("@repid", repid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (what_show == 1)
                sql_command3 += " and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null) ";
            else if (what_show == 2)
                sql_command3 += " and sd.contractCanceled = 'C' ";
            else if (what_show == 3)
                sql_command3 += " and sd.contractCanceled = 'P' ";
            else
                sql_command3 += " and sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D' ";


            // A positive selected_rep takes priority over the rids list; repid above adds its own,
            // independent condition.
            if (selected_rep > 0)
            {
                sql_command3 = sql_command3 + " and sh.assignedto = " + selected_rep.ToString();
            }
            else if (rids.Trim() != string.Empty)
            {
                sql_command3 = sql_command3 + " and sh.assignedto in(" + rids + ") ";
            }
            if (show_all_mailings)
            {
                sql_command3 += " and rs.active = 'Y'";
            }
            if (pmethod_id != -99)
            {
                sql_command3 = sql_command3 + " and sd.PaymentMethodID = " + pmethod_id.ToString() + " ";
            }
            if (tags.Trim() != string.Empty)
            {
                sql_command3 = sql_command3 + " and rs.MailingTagID in(" + tags + ") ";
            }
            // Division rule runs last; div is escaped in every place it appears.
            if (flag)
            {
                // For a non-NULL mt.Division, "cd in div and mt in div" OR "cd in div and mt not
                // in div" reduces to cd.Division = div. When mt.Division is NULL, both mt tests
                // are not true, so the row fails.
                sql_command3 = sql_command3 + " and ((cd.Division = '" + EscapeSql(div) + "' and mt.Division = '" + EscapeSql(div) + "') or (cd.Division = '" + EscapeSql(div) + "' and mt.Division <> '" + EscapeSql(div) + "'))";
            }
            else
            {
                // Rows from contacts outside the division whose mailing tag belongs to it.
                sql_command3 = sql_command3 + " and cd.Division <> '" + EscapeSql(div) + "' and mt.Division = '" + EscapeSql(div) + "'";
            }
            #endregion

            #region sql order by
            string sql_command4 = "ORDER BY rs.mailingYear, cd.companyname, rs.displaycode";
            #endregion

            // The four pieces are concatenated in order; sql_command3 has to end before ORDER BY
            // with no dangling "and".
            SqlCommand sqlCmd = new SqlCommand(sql_command1 + sql_command2 + sql_command3 + sql_command4);

            #endregion
            return sqlCmd;
        }
    }
}
