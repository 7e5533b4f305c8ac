/*
 * Runs report and lookup queries against a SQL Server database and returns them as DataTables or,
 * in one case, a single string. Each query method opens a new SqlConnection from the shared
 * m_conn_str through SqlDataAdapter.Fill. Most report SQL is built from templates: tokens such as
 * @selyears or @pivotIN are replaced with generated text. User-supplied lists go through
 * AddListParameters on the same SqlCommand that later executes. Caller-supplied table names are
 * bracketed by QuoteTableName before they are spliced in. The sales-percent reports build
 * server-side tables (summarytemptable, detailstemptable) and then read them, so the order of
 * calls matters.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
public partial class SQLUtils
{

    /// <summary>
    /// Splits the name on dots and wraps each part in square brackets, so a schema-qualified name
    /// stays multi-part. A part that is already bracketed is unwrapped and its doubled ]] collapsed
    /// first, then quoted again, so quoting an already quoted name gives the same result. Example:
    /// 'dbo.My]Table' becomes '[dbo].[My]]Table]', and '[dbo].[My]]Table]' comes back unchanged.
    /// </summary>
    private static string QuoteTableName(string name)
    {
        string[] parts = name.Trim().Split('.');
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i].Trim();
            // A part counts as already quoted only if it starts with [ and ends with ] and is at
            // least two characters long; '[]' unwraps to an empty name and is written back as
            // '[]'.
            if (part.Length >= 2 && part[0] == '[' && part[part.Length - 1] == ']')
                part = part.Substring(1, part.Length - 2).Replace("]]", "]");
            // Doubling every ] is how SQL Server escapes that character inside a bracketed
            // identifier.
            parts[i] = "[" + part.Replace("]", "]]") + "]";
        }
        return string.Join(".", parts);
    }

    /// <summary>
    /// Reads all of MYTemp. PATINDEX returns 0 when the [2013] value has no comma, otherwise the
    /// 1-based position of its first comma. Comma-free values therefore sort first, then values
    /// with an earlier comma, and ties fall back to the text itself. Example: '$950' gives 0,
    /// '$1,234' gives 3 and '$12,000' gives 4, so they come out in that order.
    /// </summary>
    private DataTable GetFinalPivot()
    {
        string str_sql = "select * from MYTemp order by PATINDEX('%,%',[2013]), [2013]";
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(str_sql, conn));
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Builds a per-lead pivot over temp_table: one row per LEADID and name, one money-formatted
    /// column per year in list, and a Total column. The template names LEADID, name, subint and
    /// mailingYear, so the temp table must have those columns. Each list entry becomes both a PIVOT
    /// IN value and an output column name.
    /// </summary>
    public DataTable MakePivotSubTotal(System.Collections.Generic.List<int> list, string temp_table, string filter)
    {
        // List.Sort reorders the caller's own list in place using the SortIntDescending comparer;
        // the resulting order becomes the left-to-right order of the year columns.
        list.Sort(new SortIntDescending());

        string pivot_str = "";
        string pivot_IN = "";
        string pivot_total = "";
        System.Collections.Generic.List<string> pvt_total_lst = new System.Collections.Generic.List<string>();

        // For list {2014, 2013} this loop yields pivot_IN '[2014],[2013]' and two select items of
        // the form '$' + replace(Convert(varchar,convert(Money,SUM([2014])),1),'.00','') as
        // '2014'. A comma goes between entries but never after the last one.
        for (int i = 0; i < list.Count; i++)
        {
            int y = list[i];
            pvt_total_lst.Add("[" + y.ToString() + "]");
            pivot_IN += "[" + y.ToString() + "]";
            // Convert with style 1 renders money with thousands commas and two decimals, and the
            // replace removes '.00'. So 1234 shows as $1,234, while 1234.5 stays $1,234.50.
            pivot_str += "'$' + replace(Convert(varchar,convert(Money,SUM([" + y.ToString() + "])),1),'.00','') as '" + y.ToString() + "'";
            string str_delim = ",";
            if (i < list.Count - 1)
            {
                pivot_str += str_delim;
                pivot_IN += str_delim;
            }
        }
        // Each year sum is wrapped in IsNull(...,0), so a year with no rows for a lead counts as
        // zero instead of making the total NULL. For {2014, 2013} the expression is
        // replace('$'+Convert(varchar,convert(Money,
        // (IsNull(Sum([2014]),0)+IsNull(Sum([2013]),0))),1), '.00',''). The per-year columns lack
        // IsNull, so there an empty year shows NULL rather than $0.
        pivot_total = "replace('$'+Convert(varchar,convert(Money,  (";

        for (int i = 0; i < pvt_total_lst.Count; i++)
        {
            pivot_total += "IsNull(Sum(" + pvt_total_lst[i] + "),0)";
            if (i < pvt_total_lst.Count - 1)
                pivot_total += "+";
        }
        pivot_total += ")),1), '.00','')";
        string filt_str = "";
        // A blank or whitespace-only filter selects the template without WHERE. Otherwise name
        // must contain the filter as a substring via LIKE '%' + @filter + '%'. Wildcards typed
        // into the filter, such as % or _, keep their LIKE meaning.
        if (filter.Trim() == string.Empty)
        {
            // SELECT * in the CTE passes every temp-table column to PIVOT. Columns other than
            // subint and mailingYear then act as implicit grouping columns, so one lead can span
            // several pivot rows. The outer SUM per year with GROUP BY LEADID, name folds those
            // rows back into one row per lead.
            filt_str = ";with cte\r\nas\r\n(\r\nSELECT *\r\nFROM @temptable\r\nPIVOT\r\n(\r\n  SUM(subint)\r\n  FOR [mailingYear] IN (@pivotIN) \r\n  \r\n)as p)\r\nselect LEADID as LEADID, name as Name, @pivotstr, \r\n@pivottotal as Total\r\nfrom cte  group by LEADID, name";
        }
        else
        {
            filt_str = ";with cte\r\nas\r\n(\r\nSELECT *\r\nFROM @temptable\r\nPIVOT\r\n(\r\n  SUM(subint)\r\n  FOR [mailingYear] IN (@pivotIN) \r\n  \r\n)as p)\r\nselect LEADID as LEADID, name as Name, @pivotstr, \r\n@pivottotal as Total\r\nfrom cte where name like('%' + @filter + '%') group by LEADID, name";
        }
        string str_sql = filt_str;
        // These tokens are plain text swapped in by case-sensitive string.Replace, not SQL
        // parameters; only @filter remains a real parameter. @pivotIN and @pivottotal differ in
        // case and spelling, so neither replacement touches the other.
        str_sql = str_sql.Replace("@pivotstr", pivot_str);
        str_sql = str_sql.Replace("@pivotIN", pivot_IN);
        str_sql = str_sql.Replace("@pivottotal", pivot_total);
        // An identifier cannot be passed as a parameter, so the table name is spliced into the
        // text after QuoteTableName brackets it.
        str_sql = str_sql.Replace("@temptable", QuoteTableName(temp_table));
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlCommand cmd = new SqlCommand(str_sql, conn);
        // @filter is added in both branches; the unfiltered template simply does not reference it.
        cmd.Parameters.AddWithValue("@filter", filter.Trim());
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Returns raw rows from table_name for export, newest mailingyear first. Report types 1 to 4
    /// read name, rep, Rep Name, subint, mailingyear and Division and filter on name. Any other
    /// value reads id, mailingYear, shortname, RepName, name, adsize, TotSub and TotRate and
    /// matches against three columns. The table must have the column set of the branch taken.
    /// </summary>
    public DataTable GetAdminDataForExport(string table_name, string filter, int report_type)
    {
        string str_sql = "";
        // 0, negative values and anything above 4 all fall to the else branch.
        if (report_type == 1 || report_type == 2 || report_type == 3 || report_type == 4)
        {
            if (filter.Trim() == string.Empty)
            {
                str_sql = "Select name, rep, [Rep Name] as RepName, subint as subtotal, mailingyear, Division from " + QuoteTableName(table_name) + " order by mailingyear desc , Name, Rep";
            }
            else
            {
                str_sql = "Select name, rep, [Rep Name] As RepName, subint as subtotal, mailingyear, Division from " + QuoteTableName(table_name) + " where name like('%' + @filter + '%') order by mailingyear desc, Name, Rep";
            }
        }
        else
        {
            if (filter.Trim() == string.Empty)
            {
                str_sql = "Select id, mailingYear, shortname,  RepName as RepName, name, adsize, TotSub, TotRate from " + QuoteTableName(table_name) + " order by mailingyear desc , shortname, name";
            }
            else
            {
                // One @filter parameter is referenced three times, so a row matches when
                // shortname, RepName or name contains the filter.
                str_sql = "Select id, mailingYear, shortname,  RepName as RepName, name, adsize, TotSub, TotRate from " + QuoteTableName(table_name) + " where shortname like('%' + @filter + '%') or RepName like ('%' + @filter + '%') or name like ('%' + @filter + '%') order by mailingyear desc , shortname, name";
            }
        }

        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlCommand cmd = new SqlCommand(str_sql, conn);
        // Emptiness is tested on the trimmed filter, but the parameter receives the untrimmed
        // text, so leading or trailing spaces become part of the LIKE pattern here.
        cmd.Parameters.AddWithValue("@filter", filter);
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        return dt;
    }


    /// <summary>
    /// Returns every column of companies with companyActive = 'Y', sorted by companyShortName.
    /// </summary>
    public DataTable GetAllCompanies()
    {
        string str_sql = "select * from company where companyActive = 'Y' order by companyShortName";
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(str_sql, conn));
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Returns detailed sales lines for one drill-down key, filtered by years, months, payment
    /// type, divisions, rep ids and contract status. report_type selects the Name column's source
    /// and the column that key must equal: 1 publication id, 2 contact id, 3 salesheader category,
    /// 4 company id, and any other value the assigned user id.
    /// </summary>
    public DataTable GetDrillData(int report_type, string years, string months, int payment, int rep, string divisions, int contr_type, string filter, int key, string repsids)
    {

        string condition = "";
        string mon_cond = "";
        string comp_cond = "";
        // The command is created before the conditions, so each AddListParameters call receives
        // the same command object that runs at the end. CommandText and Connection are set only at
        // the end.
        SqlCommand cmd = new SqlCommand();
        // Years always go through AddListParameters, with no blank-string fallback, unlike months,
        // divisions and reps. The result is pasted into rs.MailingYear in(...).
        years = AddListParameters(cmd, "@year", years);
        // contr_type 0 keeps every contractCanceled value except C, L, Q, A, R, S and D. Type 1
        // keeps only C, type 2 only P, and any other value keeps all rows. The explicit 'is null'
        // terms matter: <> against NULL is unknown in SQL and would otherwise drop contracts that
        // have no status.
        if (contr_type == 0)
        {
            condition = "((sd.contractCanceled <> 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null)";
        }
        else if (contr_type == 1)
        {
            condition = "sd.contractCanceled = 'C'";
        }
        else if (contr_type == 2)
        {
            condition = "sd.contractCanceled = 'P'";
        }
        else
        {
            // This predicate is true for any status other than the literal 'dummy' and for NULL,
            // so it filters out nothing in practice while keeping the @contrtype slot a valid
            // predicate.
            condition = "(sd.contractCanceled <> 'dummy' or sd.contractCanceled is null)";
        }

        // A blank months string gives rs.release_month <> 'Dummy', which keeps the template's 'and
        // @selmonths' slot syntactically complete without choosing specific months. Rows with a
        // NULL release_month still fail it.
        if (months.Trim() == string.Empty)
        {
            mon_cond = "rs.release_month <> 'Dummy'";
        }
        else
        {
            mon_cond = "rs.release_month in(@selmonths)";
            mon_cond = mon_cond.Replace("@selmonths", AddListParameters(cmd, "@month", months));
        }
        // Blank divisions and repsids give comp.companyid <> -1 and u.id <> -1. Neither is true
        // for NULL, so sales whose left join found no company or no assigned user are excluded
        // even without a selection.
        if (divisions.Trim() == string.Empty)
        {
            comp_cond = "comp.companyid <> -1";
        }
        else
        {
            comp_cond = "comp.companyid in(@selcomp)";
            comp_cond = comp_cond.Replace("@selcomp", AddListParameters(cmd, "@comp", divisions));
        }

        string reps_cond = "";


        if (repsids.Trim() == string.Empty)
        {
            reps_cond = "u.id <> -1";
        }
        else
        {
            reps_cond = "u.id in (" + AddListParameters(cmd, "@rep", repsids) + ") ";
        }

        string str_sql = "";
        // All five templates share joins and money columns. Sub Total is circulation × rate in
        // style-1 money format. GST multiplies that amount by 0.05 when release_day is 'GST' and
        // by 0.13 otherwise, and Total adds it back. Example: circulation 20000 at rate 0.05 gives
        // Sub Total $1,000.00, GST 50 and Total $1,050.00, or GST 130 and Total $1,130.00 in the
        // other case.
        if (report_type == 1)
        {
            // key and payment are ints, so their ToString text is only digits and an optional
            // minus sign; both are concatenated rather than bound as parameters.
            str_sql = "select publ.name AS Name, rs.mailingYear as Year, rs.release_month as Month, sd.trackingNumberINT As Tracking#, sd.ContractNumber as Contract#,  rs.displaycode As Mailing, Cast(rs.circulation as int) as Circ, page.page As Page, ads.adsizedesc as 'Ad Size', sd.rate As Rate, '$' + CONVERT(varchar,convert(money, (rs.circulation * sd.rate)),1)as 'Sub Total', \r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End as GST, '$' + CONVERT(varchar,convert(money, \r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End)),1)as Total, pt.ptd_shortname As Payment, comp.companyShortName As Devision, u.shortname as Rep, (u.fname + ' ' + u.lname) as 'Rep Name' from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join pagerequest page on page.id = sd.pagerequest\r\nleft join paymenttypedetail pt on pt.ptd_paymenttype_id = sd.paymenttypedetail_id\r\nleft join publications publ on publ.id = rs.publication_id\r\nleft join company comp on comp.companyId = publ.companyId\r\nleft join users u on u.id = sh.assignedto\r\nleft join adsize ads on ads.adsize = sd.adsize \r\nwhere @contrtype and rs.MailingYear in(@selyears) and @selmonths and @selcomp and @selrep and sd.paymenttypedetail_id = @paymenttype and publ.id = " + key.ToString() + " order by rs.mailingYear desc, release_month_num asc";
            // Each Replace scans the whole string, including text inserted by earlier calls. An
            // inserted condition therefore must not contain a token replaced later, such as
            // @selcomp, @selrep, @paymenttype or @contrtype.
            str_sql = str_sql.Replace("@selyears", years);
            str_sql = str_sql.Replace("@selmonths", mon_cond);
            str_sql = str_sql.Replace("@selcomp", comp_cond);
            str_sql = str_sql.Replace("@selrep", reps_cond);
            str_sql = str_sql.Replace("@paymenttype", payment.ToString());
            str_sql = str_sql.Replace("@contrtype", condition);
        }
        else if (report_type == 2)
        {
            // Like report 1, but Name is the contact's companyname through contactdetails on
            // sh.lead_id, and rows are limited to cd.id = key.
            str_sql = "select cd.companyname AS Name, rs.mailingYear as Year, rs.release_month as Month, sd.trackingNumberINT As Tracking#, sd.ContractNumber as Contract#,  rs.displaycode As Mailing, Cast(rs.circulation as int) as Circ, page.page As Page, ads.adsizedesc as 'Ad Size', sd.rate As Rate, '$' + CONVERT(varchar,convert(money, (rs.circulation * sd.rate)),1)as 'Sub Total', \r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End as GST, '$' + CONVERT(varchar,convert(money, \r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End)),1)as Total, pt.ptd_shortname As Payment, comp.companyShortName As Devision, u.shortname as Rep, (u.fname + ' ' + u.lname) as 'Rep Name' from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join pagerequest page on page.id = sd.pagerequest\r\nleft join paymenttypedetail pt on pt.ptd_paymenttype_id = sd.paymenttypedetail_id\r\nleft join publications publ on publ.id = rs.publication_id\r\nleft join company comp on comp.companyId = publ.companyId\r\nleft join users u on u.id = sh.assignedto\r\nleft join adsize ads on ads.adsize = sd.adsize \r\nwhere @contrtype and rs.MailingYear in(@selyears) and @selmonths and @selcomp and @selrep and sd.paymenttypedetail_id = @paymenttype and cd.id = " + key.ToString() + " order by rs.mailingYear desc, release_month_num asc";
            str_sql = str_sql.Replace("@selyears", years);
            str_sql = str_sql.Replace("@selmonths", mon_cond);
            str_sql = str_sql.Replace("@selcomp", comp_cond);
            str_sql = str_sql.Replace("@selrep", reps_cond);
            str_sql = str_sql.Replace("@paymenttype", payment.ToString());
            str_sql = str_sql.Replace("@contrtype", condition);
        }
        else if (report_type == 3)
        {
            // Name comes from categories joined on sh.category_id, and key restricts
            // sh.category_id itself.
            str_sql = "select categ.category AS Name, rs.mailingYear as Year, rs.release_month as Month, sd.trackingNumberINT As Tracking#, sd.ContractNumber as Contract#,  rs.displaycode As Mailing, Cast(rs.circulation as int) as Circ, page.page As Page, ads.adsizedesc as 'Ad Size', sd.rate As Rate, '$' + CONVERT(varchar,convert(money, (rs.circulation * sd.rate)),1)as 'Sub Total', \r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End as GST, '$' + CONVERT(varchar,convert(money, \r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End)),1)as Total, pt.ptd_shortname As Payment, comp.companyShortName As Devision, u.shortname as Rep, (u.fname + ' ' + u.lname) as 'Rep Name' from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join pagerequest page on page.id = sd.pagerequest\r\nleft join paymenttypedetail pt on pt.ptd_paymenttype_id = sd.paymenttypedetail_id\r\nleft join publications publ on publ.id = rs.publication_id\r\nleft join company comp on comp.companyId = publ.companyId\r\nleft join users u on u.id = sh.assignedto\r\nleft join adsize ads on ads.adsize = sd.adsize \r\nleft join categories categ on categ.id = sh.category_id\r\n\r\nwhere @contrtype and rs.MailingYear in(@selyears) and @selmonths and @selcomp and @selrep and sd.paymenttypedetail_id = @paymenttype and sh.category_id = " + key.ToString() + " order by rs.mailingYear desc, release_month_num asc";
            str_sql = str_sql.Replace("@selyears", years);
            str_sql = str_sql.Replace("@selmonths", mon_cond);
            str_sql = str_sql.Replace("@selcomp", comp_cond);
            str_sql = str_sql.Replace("@selrep", reps_cond);
            str_sql = str_sql.Replace("@paymenttype", payment.ToString());
            str_sql = str_sql.Replace("@contrtype", condition);
        }
        else if (report_type == 4)
        {
            // Name is the full companyName of the publication's company. Because key restricts
            // comp.companyID, a non-blank divisions list applies as a second company filter on top
            // of it.
            str_sql = "select comp.companyName AS Name, rs.mailingYear as Year, rs.release_month as Month, sd.trackingNumberINT As Tracking#, sd.ContractNumber as Contract#,  rs.displaycode As Mailing, Cast(rs.circulation as int) as Circ, page.page As Page, ads.adsizedesc as 'Ad Size', sd.rate As Rate, '$' + CONVERT(varchar,convert(money, (rs.circulation * sd.rate)),1)as 'Sub Total',\r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End as GST, '$' + CONVERT(varchar,convert(money,\r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End)),1) as Total, pt.ptd_shortname As Payment, comp.companyShortName As Devision, u.shortname as Rep, (u.fname + ' ' + u.lname) as 'Rep Name' from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join pagerequest page on page.id = sd.pagerequest\r\nleft join paymenttypedetail pt on pt.ptd_paymenttype_id = sd.paymenttypedetail_id\r\nleft join publications publ on publ.id = rs.publication_id\r\nleft join company comp on comp.companyId = publ.companyId\r\nleft join users u on u.id = sh.assignedto\r\nleft join adsize ads on ads.adsize = sd.adsize \r\nleft join categories categ on categ.id = sh.category_id\r\n\r\nwhere @contrtype and rs.MailingYear in(@selyears) and @selmonths and @selcomp and @selrep and sd.paymenttypedetail_id = @paymenttype and comp.companyID = " + key.ToString() + " order by rs.mailingYear desc, release_month_num asc";
            str_sql = str_sql.Replace("@selyears", years);
            str_sql = str_sql.Replace("@selmonths", mon_cond);
            str_sql = str_sql.Replace("@selcomp", comp_cond);
            str_sql = str_sql.Replace("@selrep", reps_cond);
            str_sql = str_sql.Replace("@paymenttype", payment.ToString());
            str_sql = str_sql.Replace("@contrtype", condition);
        }
        else /* 5 */
        {
            // Rows are limited to u.id = key, and the two rep columns move to the front of the
            // select list instead of the end.
            str_sql = "select u.shortname as Rep, (u.fname + ' ' + u.lname) as 'Rep Name', cd.companyname AS Name, rs.mailingYear as Year, rs.release_month as Month, sd.trackingNumberINT As Tracking#, sd.ContractNumber as Contract#,  rs.displaycode As Mailing, Cast(rs.circulation as int) as Circ, page.page As Page, ads.adsizedesc as 'Ad Size', sd.rate As Rate, '$' + CONVERT(varchar,convert(money, (rs.circulation * sd.rate)),1)as 'Sub Total',\r\n                        Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End as GST, '$' + CONVERT(varchar,convert(money, \r\n                             ((rs.circulation * sd.rate) + Case When rs.release_day = 'GST'\r\n                             Then (rs.circulation * sd.rate) * 0.05\r\n                             Else (rs.circulation * sd.rate) * 0.13\r\n                             End)),1)as Total, pt.ptd_shortname As Payment, comp.companyShortName As Devision  from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join pagerequest page on page.id = sd.pagerequest\r\nleft join paymenttypedetail pt on pt.ptd_paymenttype_id = sd.paymenttypedetail_id\r\nleft join publications publ on publ.id = rs.publication_id\r\nleft join company comp on comp.companyId = publ.companyId\r\nleft join users u on u.id = sh.assignedto\r\nleft join adsize ads on ads.adsize = sd.adsize \r\nwhere @contrtype and rs.MailingYear in(@selyears) and @selmonths and @selcomp and @selrep and sd.paymenttypedetail_id = @paymenttype and u.id = " + key.ToString() + " order by rs.mailingYear desc, release_month_num asc";
            str_sql = str_sql.Replace("@selyears", years);
            str_sql = str_sql.Replace("@selmonths", mon_cond);
            str_sql = str_sql.Replace("@selcomp", comp_cond);
            str_sql = str_sql.Replace("@selrep", reps_cond);
            str_sql = str_sql.Replace("@paymenttype", payment.ToString());
            str_sql = str_sql.Replace("@contrtype", condition);
        }

        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        // Fill opens the closed connection, runs the query and closes the connection again.
        cmd.CommandText = str_sql;
        cmd.Connection = conn;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Lists exclusive sales lines (sd.exclusive = 'Y') in the given mailing year for the releases
    /// in mailing_str, ordered by category name. DISTINCT over the five selected columns collapses
    /// several lines of the same release, company and category into one row. year is embedded as
    /// integer text, while the release list goes through AddListParameters on the executing
    /// command.
    /// </summary>
    public DataTable GetYesExclusive(int year, int category_id, string mailing_str)
    {
        string str_sql = "select distinct  sd.release_id, cd.companyname, c.category, sh.category_id, rs.displaycode from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join categories c on c.id = sh.category_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nwhere sd.exclusive = 'Y' and rs.mailingYear = @selyear and release_id in(@mailingstr) order by c.category";
        SqlCommand cmd = new SqlCommand();
        str_sql = str_sql.Replace("@selyear", year.ToString());
        str_sql = str_sql.Replace("@mailingstr", AddListParameters(cmd, "@mailing", mailing_str));
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        cmd.CommandText = str_sql;
        cmd.Connection = conn;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Returns the category text of the first matching row. If no row has this id, Rows[0] throws.
    /// A NULL category comes back as an empty string, because DBNull's ToString returns empty.
    /// </summary>
    public string GetCategoryById(int id)
    {
        string str_sql = "select category from categories where id = " + id.ToString();
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(str_sql, conn));
        adapter.Fill(dt);
        return dt.Rows[0]["category"].ToString();
    }

    /// <summary>
    /// Both DropTempTable calls run before MakeSumTempTableSales, and summarytemptable is read only
    /// after that build; only rows whose lead column is positive are returned. MakeSalesPercentRep2
    /// creates detailstemptable with SELECT ... INTO, which SQL Server refuses if the table exists,
    /// so the DropTempTable call for that name here has to precede each Rep2 call.
    /// </summary>
    public DataTable MakeSalesPercentRep1(string start_date, string end_date, string sources_str, string source_details_str, string selected_reps)
    {
        DropTempTable("summarytemptable");
        DropTempTable("detailstemptable");
        MakeSumTempTableSales(start_date, end_date, sources_str, source_details_str, selected_reps);
        string str_sql = "select * from summarytemptable where lead > 0";
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(str_sql, conn));
        adapter.Fill(dt);
        return dt;
    }
    /// <summary>
    /// Fills detailstemptable in two passes: stage 'S' leads through FillTempDetailTableSal1, then
    /// stage 'P' leads through FillTempDetailTableSal2. It then returns all rows sorted by fname.
    /// Sal1 must run first because it creates the table that Sal2 inserts into.
    /// </summary>
    public DataTable MakeSalesPercentRep2(string start_date, string end_date, string telemar_id, string source_str, string source_details_str, string selected_reps)
    {
        FillTempDetailTableSal1(start_date, end_date, telemar_id, source_str, source_details_str, selected_reps);
        FillTempDetailTableSal2(start_date, end_date, telemar_id, source_str, source_details_str, selected_reps);
        string str_sql = "select * from detailstemptable order by fname";
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(str_sql, conn));
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Creates detailstemptable from each lead's newest salesheader (sh.id equals the lead's max
    /// salesheader id) that is active, in stage 'S', assigned to a telemar_id user and dateassigned
    /// within the range. LastNotes and LastD come from the lead's salenotes row with the highest
    /// seq_id, and LastActivity is its newest active meeting time. Fill leaves dt empty because
    /// SELECT INTO returns no rows.
    /// </summary>
    private void FillTempDetailTableSal1(string start_date, string end_date, string telemar_id, string source_str, string source_details_str, string selected_reps)
    {
        string str_sql = "";
        SqlCommand cmd = new SqlCommand();
        string wisreps;
        // A blank rep selection adds nothing. Otherwise ' and u.id in(...)' replaces the @repscond
        // token at the end of the WHERE.
        if (selected_reps.Trim() == string.Empty)
        {
            wisreps = "";
        }
        else
        {
            wisreps = " and u.id in(" + AddListParameters(cmd, "@rep", selected_reps) + " )";
        }
        // source_str is compared untrimmed, so only a truly empty string takes this branch. The
        // other branch also joins source, filters sh.leadsourceid and can add a
        // LeadSourceDetailsID filter.
        if (source_str == string.Empty)
        {
            // The line starting with -- is a SQL line comment that ends at \r\n, so the server
            // ignores it, even though the Replace calls below also rewrite the tokens inside it.
            str_sql = "select cd.id as CompID, u.id as UID,  u.fname, u.lname, sh.dateassigned, cd.clientdate,  cd.companyname, cd.contactname, cd.phone1, cd.email, cd.city, sh.stage, u1.fname As FName1, u1.lname As LName1,\r\n(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastNotes,\r\n(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,\r\n(Select Max(me.timedate) as dt from meetings me\r\n            where me.leadid = cd.id and me.active = 'Y') as LastActivity \r\ninto detailstemptable  \r\nfrom contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join users u on u.id = sh.assignedto\r\nleft join users u1 on u1.id = cd.loggedby\r\n--where sh.assignedto in(@telemarid)  and CONVERT(varchar(10),sh.dateassigned,111) between '@startdate' and '@enddate' and sh.stage = 'S'\r\nwhere sh.assignedto in(@telemarid)  and sh.dateassigned between '@startdate' and '@enddate' and sh.stage = 'S' AND sh.active='Y' \r\nand sh.id = (select max(sh3.id) from salesheader sh3 where cd.id = sh3.lead_id) @repscond \r\n";
        }
        else
        {
            str_sql = "select cd.id as CompID, u.id as UID, u.fname, u.lname, sh.dateassigned, cd.clientdate,  cd.companyname, cd.contactname, cd.phone1, cd.email, cd.city, sh.stage, u1.fname As FName1, u1.lname As LName1,\r\n(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastNotes,\r\n(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,\r\n(Select Max(me.timedate) as dt from meetings me\r\n            where me.leadid = cd.id and me.active = 'Y') as LastActivity  \r\ninto detailstemptable  from contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join users u on u.id = sh.assignedto\r\nleft join users u1 on u1.id = cd.loggedby\r\nleft join source sour on sour.id = cd.leadsource\r\n--where sh.assignedto in(@telemarid)  and CONVERT(varchar(10),sh.dateassigned,111) between '@startdate' and '@enddate'  and sh.leadsourceid in (@sourcestr) and sh.stage = 'S'\r\nwhere sh.assignedto in(@telemarid) AND sh.active='Y' and sh.stage = 'S' and sh.dateassigned between '@startdate' and '@enddate'  and sh.leadsourceid in (@sourcestr) ";
            if (source_details_str != "")
            {
                // The detail filter is appended before the closing text, so it sits inside the
                // WHERE, ahead of the newest-header condition and @repscond.
                str_sql += " and sh.LeadSourceDetailsID in (" + AddListParameters(cmd, "@sourcedetail", source_details_str) + ") ";
            }
            str_sql += " and sh.stage = 'S'\r\nand sh.id = (select max(sh3.id) from salesheader sh3 where cd.id = sh3.lead_id) @repscond\r\n";
            // The source list is expanded once the string is complete; every @sourcestr
            // occurrence, including the one in the commented line, receives the same generated
            // text.
            str_sql = str_sql.Replace("@sourcestr", AddListParameters(cmd, "@source", source_str));
        }
        /* Replace strings */
        str_sql = str_sql.Replace("'@startdate'", "@startdate");
        // Removing the surrounding quotes turns '@startdate' and '@enddate' from string literals
        // into parameter references, so AddWithValue binds the date strings instead of pasting
        // them into the SQL. The strings must be in a form SQL Server can compare with the date
        // columns used.
        str_sql = str_sql.Replace("'@enddate'", "@enddate");
        str_sql = str_sql.Replace("@telemarid", AddListParameters(cmd, "@telemar", telemar_id));
        str_sql = str_sql.Replace("@repscond", wisreps);
        cmd.Parameters.AddWithValue("@startdate", start_date);
        cmd.Parameters.AddWithValue("@enddate", end_date);

        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        cmd.CommandText = str_sql;
        cmd.Connection = conn;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        // Fill only executes the statement here; the DataTable is discarded.
        adapter.Fill(dt);
    }

    /// <summary>
    /// Appends stage 'P' leads whose clientdate falls in the range, using the same assignee,
    /// active, newest-header and rep rules as FillTempDetailTableSal1. Selected values map to the
    /// column list by position, so cd.datelogged goes into the dateassigned column for these rows.
    /// </summary>
    private void FillTempDetailTableSal2(string start_date, string end_date, string telemar_id, string source_str, string source_details_str, string selected_reps)
    {
        SqlCommand cmd = new SqlCommand();
        string wisreps;
        if (selected_reps.Trim() == string.Empty)
        {
            wisreps = "";
        }
        else
        {
            wisreps = " and u.id in(" + AddListParameters(cmd, "@rep", selected_reps) + " )";
        }
        string str_sql = "";
        if (source_str == string.Empty)
        {
            str_sql = "Insert Into detailstemptable (CompID, UID, fname, lname, sh.dateassigned, clientdate, companyname, contactname, phone1,email, city, stage, FName1, LName1, LastNotes, LastD, LastActivity)  select cd.id, u.id, u.fname, u.lname, cd.datelogged, cd.clientdate,  cd.companyname, cd.contactname, cd.phone1,cd.email, cd.city, sh.stage, u1.fname as FName1, u1.lname As LName1,\r\n(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastNotes,\r\n(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,\r\n(Select Max(me.timedate) as dt from meetings me\r\n            where me.leadid = cd.id and me.active = 'Y') as LastActivity   \r\nfrom contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join users u on u.id = sh.assignedto\r\nleft join users u1 on u1.id = cd.loggedby\r\n--where sh.assignedto in(@telemarid)  and CONVERT(varchar(10),clientdate,111) between '@startdate' and '@enddate' and sh.stage = 'P'\r\nwhere sh.assignedto in(@telemarid)  and clientdate between '@startdate' and '@enddate' and sh.stage = 'P' and sh.active='Y' \r\nand sh.id = (select max(sh3.id) from salesheader sh3 where cd.id = sh3.lead_id) @repscond\r\n";
        }
        else
        {
            str_sql = "Insert Into detailstemptable (CompID, UID, fname, lname, sh.dateassigned, clientdate, companyname, contactname, phone1, email, city, stage, FName1, LName1, LastNotes, LastD, LastActivity)  select cd.id, u.id, u.fname, u.lname, cd.datelogged, cd.clientdate, cd.companyname, cd.contactname, cd.phone1, cd.email, cd.city, sh.stage, u1.fname as FName1, u1.lname As LName1,\r\n(select note from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastNotes,\r\n(select loggeddate  from salenotes sn where  seq_id = (select MAX(seq_id) from salenotes s2 left join users u3 on u3.id = s2.loggedBy where s2.leadid = cd.id)) as LastD,\r\n(Select Max(me.timedate) as dt from meetings me\r\n            where me.leadid = cd.id and me.active = 'Y') as LastActivity   \r\nfrom contactdetails cd\r\nleft join salesheader sh on sh.lead_id = cd.id\r\nleft join users u on u.id = sh.assignedto\r\nleft join users u1 on u1.id = cd.loggedby\r\nleft join source sour on sour.id = cd.leadsource\r\n--where sh.assignedto in(@telemarid)  and CONVERT(varchar(10),clientdate,111) between '@startdate' and '@enddate' and sh.stage = 'P' and sh.leadsourceid in(@sourcestr)\r\nwhere sh.assignedto in(@telemarid) and sh.stage = 'P' and sh.active='Y' and clientdate between '@startdate' and '@enddate' and sh.leadsourceid in(@sourcestr) ";
            // Both a null and an empty source_details_str skip the detail filter here.
            if (source_details_str != null && source_details_str != "")
            {
                str_sql += " and sh.LeadSourceDetailsID in (" + AddListParameters(cmd, "@sourcedetail", source_details_str) + ") ";
            }
            // This text has no leading space. It still parses because both the source template and
            // the detail filter end with a space.
            str_sql += "and sh.id = (select max(sh3.id) from salesheader sh3 where cd.id = sh3.lead_id) @repscond\r\n";
            str_sql = str_sql.Replace("@sourcestr", AddListParameters(cmd, "@source", source_str));
        }
        /* Replace strings */
        str_sql = str_sql.Replace("'@startdate'", "@startdate");
        str_sql = str_sql.Replace("'@enddate'", "@enddate");
        str_sql = str_sql.Replace("@telemarid", AddListParameters(cmd, "@telemar", telemar_id));
        str_sql = str_sql.Replace("@repscond", wisreps);
        cmd.Parameters.AddWithValue("@startdate", start_date);
        cmd.Parameters.AddWithValue("@enddate", end_date);

        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        cmd.CommandText = str_sql;
        cmd.Connection = conn;
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dt);
    }
    /// <summary>
    /// Returns every column of sources with active = 'Y', in display order.
    /// </summary>
    public DataTable GetAllSources()
    {
        string sqlbase = "select * from source where active = 'Y' order by display";

        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sqlbase, conn));
        adapter.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Returns every column of categorygroup rows with active = 'Y', ordered by display.
    /// </summary>
    public DataTable GetContactCategories1()
    {
        string sqlbase = "select * from categorygroup where active = 'Y' order by display";
        DataTable dt = new DataTable();
        SqlConnection conn = new SqlConnection(m_conn_str);
        SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sqlbase, conn));
        adapter.Fill(dt);
        return dt;
    }
}
}
