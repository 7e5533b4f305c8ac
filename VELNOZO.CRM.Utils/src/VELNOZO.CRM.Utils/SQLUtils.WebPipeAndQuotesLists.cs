/*
 * Reads a sales-pipeline summary and several lookup lists from a SQL Server database, and returns
 * them as web DTOs. Each query method builds its SQL text by splicing integers into the string,
 * fills a DataTable through its own SqlConnection, and maps the rows to objects. GetPipeData calls
 * the private tag, quote and per-product sales helpers in a fixed order to build the pipeline
 * rows. GetPipesSalesData uses GetRepsInTeam, which in turn uses GetSuper, to pick the reps whose
 * sales it totals. The rest are independent lookups, and some of them return fixed lists without
 * touching the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;


using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Connection string for every query in this part of the class; each method creates a new
        /// SqlConnection from it.
        /// </summary>
        private string m_conn_str;

        /// <summary>
        /// Returns the active categories of one group as ID/Name pairs ordered by category name, or
        /// null rather than an empty object when the group has none, so callers must check for
        /// null.
        /// </summary>
        public WEBClientDropBoxesData GetClientCategoriesByGroup(int group_id)
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData l_oData = null;

            // The integer group id is concatenated into the SQL; for example, group 4 gives "...
            // and categorygroup = 4 order by Category".
            string l_queryStr = "Select * from categories where active = 'Y' and categorygroup = " + group_id.ToString() + " order by Category";
            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            // SqlDataAdapter.Fill opens the connection itself when it is closed and closes it
            // again afterwards, which is why no Open call appears here or in the other methods.
            l_DataAdapter.Fill(dt);

            // An empty result returns the still-null l_oData, so callers never receive an object
            // with an empty list.
            if (dt.Rows.Count == 0)
            {
                return l_oData;
            }

            l_oData = new WEBClientDropBoxesData();

            List<WEBContactDetaildDropBoxesListData> l_oList = new List<WEBContactDetaildDropBoxesListData>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData l_o = new WEBContactDetaildDropBoxesListData();

                // The id is read as a string and then converted, so a NULL id would give an empty
                // string and make Convert.ToInt32 throw.
                l_o.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                l_o.Name = dt.Rows[i]["category"].ToString();

                l_oList.Add(l_o);
            }

            // These drop-down results never carry a default selection.
            l_oData.DefaultData = null;
            l_oData.List = l_oList;

            return l_oData;
        }

        /// <summary>
        /// Same mapping as GetClientCategoriesByGroup, but over the active category groups, with
        /// the display column as both sort key and Name; it also returns null when nothing matches.
        /// </summary>
        public WEBClientDropBoxesData GetClientCategoriesGroup()
        {
            DataTable dt = new DataTable();
            WEBClientDropBoxesData l_oData = null;

            // Rows are ordered by display, so the list order follows the display text rather than
            // the id.
            string l_queryStr = "Select * from categorygroup where active = 'Y' order by display";
            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return l_oData;
            }

            l_oData = new WEBClientDropBoxesData();

            List<WEBContactDetaildDropBoxesListData> l_oList = new List<WEBContactDetaildDropBoxesListData>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WEBContactDetaildDropBoxesListData l_o = new WEBContactDetaildDropBoxesListData();

                l_o.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                l_o.Name = dt.Rows[i]["display"].ToString();

                l_oList.Add(l_o);
            }

            l_oData.DefaultData = null;
            l_oData.List = l_oList;

            return l_oData;
        }

        /// <summary>
        /// Builds the pipeline rows for one rep in a fixed order: four tag buckets, then quotes,
        /// then one combined sales row for the given year and month. Each bucket holds a
        /// distinct-contact count and a money figure, and the Parameter text set here is the row's
        /// label.
        /// </summary>
        public List<WEBPipeDTO> GetPipeData(int rep_id, int year, int month)
        {
            List<WEBPipeDTO> QoList = new List<WEBPipeDTO>();

            // A tag id of -1 selects contacts that have no tag row at all, not a real tag id.
            WEBPipeDTO l_o = GetPipeItemTags(rep_id, -1);
            l_o.Parameter = "No Tags";
            QoList.Add(l_o);

            l_o = GetPipeItemTags(rep_id, 5);
            l_o.Parameter = "Cold Prospect";
            QoList.Add(l_o);

            l_o = GetPipeItemTags(rep_id, 16);
            l_o.Parameter = "Warm Prospect";
            QoList.Add(l_o);

            l_o = GetPipeItemTags(rep_id, 6);
            l_o.Parameter = "Hot Prospect";
            QoList.Add(l_o);

            // The quotes row does not depend on year or month: it counts every quote-status order
            // assigned to the rep.
            l_o = GetPipeQuotes(rep_id);
            l_o.Parameter = "Quotes";
            QoList.Add(l_o);

            // Sales counts and money from the four product queries are added together; a contact
            // with orders in two product lines is counted once in each, so it adds two to
            // l_totalq.
            int l_totalq = 0;
            decimal l_totalv = 0;

            // Each helper returns a fresh DTO with QTY and SubTotal already set to zero when its
            // sums come back NULL, so the totals can be added without null checks.
            l_o = GetPipeSalesMag(rep_id, year, month);
            l_totalq += l_o.QTY;
            l_totalv += l_o.SubTotal;

            l_o = GetPipeSalesEnv(rep_id, year, month);
            l_totalq += l_o.QTY;
            l_totalv += l_o.SubTotal;

            l_o = GetPipeSalesCovers(rep_id, year, month);
            l_totalq += l_o.QTY;
            l_totalv += l_o.SubTotal;

            l_o = GetPipeSalesDigital(rep_id, year, month);
            l_totalq += l_o.QTY;
            l_totalv += l_o.SubTotal;

            // The DTO returned by GetPipeSalesDigital is reused as the Sales row, so its own
            // digital figures are overwritten by the totals. For example, magazines 3/100,
            // envelopes 2/50, covers 0/0 and digital 1/25 give QTY 6 and SubTotal 175.
            l_o.QTY = l_totalq;
            l_o.SubTotal = l_totalv;
            l_o.Parameter = "Sales";
            QoList.Add(l_o);

            return QoList;
        }

        /// <summary>
        /// Totals quote-status orders for a rep across the four order tables; each UNION branch
        /// yields one row, and the loop adds their counts and sums into a single DTO.
        /// </summary>
        private WEBPipeDTO GetPipeQuotes(int rep_id)
        {
            DataTable dt = new DataTable();
            WEBPipeDTO l_o = new WEBPipeDTO();

            // Every branch filters on the same rep id and clientStatus = 1; magazine lines use
            // contractCanceled = 'Q' while the other three tables use status = 'Q'. Each branch is
            // an aggregate without GROUP BY, so it yields a row even when nothing matches, with
            // Money as NULL.
            string l_queryStr = "select sum(sd.subtotal) as Money, COUNT(distinct cd.id) as Number from contactdetails cd " +
                                "left join salesheader sh on sh.lead_id = cd.id " +
                                "left join salesdetails sd on sd.salesheader_id = sh.id " +
                                "where sh.assignedto = " + rep_id.ToString() + " and cd.clientStatus = 1 and sd.contractCanceled in ('Q')" +
                                "union select sum(sd.subtotal) as Money, COUNT(distinct cd.id) as Number from contactdetails cd " +
                                "left join salesheader sh on sh.lead_id = cd.id " +
                                "left join envelope_order sd on sd.header_id = sh.id " +
                                "where sh.assignedto = " + rep_id.ToString() + " and cd.clientStatus = 1 and sd.status in ('Q')" +
                                "union select sum(sd.subtotal) as Money, COUNT(distinct cd.id) as Number from contactdetails cd " +
                                "left join salesheader sh on sh.lead_id = cd.id " +
                                "left join envelope_cover_order sd on sd.header = sh.id " +
                                "where sh.assignedto = " + rep_id.ToString() + " and cd.clientStatus = 1 and sd.status in ('Q')" +
                                "union select sum(sd.subtotal) as Money, COUNT(distinct cd.id) as Number from contactdetails cd " +
                                "left join salesheader sh on sh.lead_id = cd.id " +
                                "left join digital_order sd on sd.header_id = sh.id " +
                                "where sh.assignedto = " + rep_id.ToString() + " and cd.clientStatus = 1 and sd.status in ('Q')";


            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            // The totals start at zero so that the loop can add to them and empty results still
            // give 0/0.
            l_o.QTY = 0;
            l_o.SubTotal = 0;

            if (dt.Rows != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A NULL cell comes back as DBNull, whose ToString() is an empty string; the
                    // empty-string test is how NULL counts and sums are skipped.
                    string l_str = dt.Rows[i]["Number"].ToString();
                    // On an empty count the QTY keeps its current running total.
                    if (l_str.Trim() == string.Empty)
                    {
                        l_o.QTY = l_o.QTY;
                    }
                    else
                    {
                        l_o.QTY += Convert.ToInt32(l_str.Trim());
                    }
                    // Money is added the same way; a branch with no matching orders gives a NULL
                    // sum and adds nothing.
                    l_str = dt.Rows[i]["Money"].ToString();
                    if (l_str.Trim() == string.Empty)
                    {
                        l_o.SubTotal += 0;
                    }
                    else
                    {
                        l_o.SubTotal += Convert.ToDecimal(l_str.Trim());
                    } 
                }
                
            }


            return l_o;
        }

        /// <summary>
        /// Counts a rep's active contacts (clientStatus = 1) in one tag bucket and sums their
        /// estimated order value; tag_id -1 means contacts with no tag.
        /// </summary>
        private WEBPipeDTO GetPipeItemTags(int rep_id, int tag_id)
        {
            DataTable dt = new DataTable();

            string l_TagParameter = "";
            // The tag condition is chosen as SQL text: "ct.TagID = 16" for a real id, or "ct.TagID
            // is null" for -1, which after the left join matches contacts with no tag row.
            if (tag_id != -1)
            {
                l_TagParameter = " ct.TagID = " + tag_id.ToString() + " ";
            }
            else
            {
                l_TagParameter = " ct.TagID is null ";
            }

            WEBPipeDTO l_o = new WEBPipeDTO();

            // The inner select finds the matching contact ids, and the outer query counts and sums
            // over contactdetails itself. A contact joined to several tag or header rows therefore
            // has its EstOrderVal summed only once.
            string l_queryStr = @"select COUNT (distinct cd.id) AS Number, sum(cd.EstOrderVal) as Est
            from contactdetails cd 
            where cd.clientStatus = 1 and cd.id in (select c2.id from contactdetails c2
            left join contactdetails_tag ct on ct.ContactID = c2.id
            left join salesheader sh on sh.lead_id = c2.id
            where @tagparam_str and sh.assignedto = ";

            // This is plain text replacement, not a SqlParameter; the placeholder name only has to
            // match the text in the query.
            l_queryStr = l_queryStr.Replace("@tagparam_str", l_TagParameter);
            // The rep id is appended last, and the ")" closes the IN subquery; rep 7 with tag 5
            // ends the SQL with "where ct.TagID = 5 and sh.assignedto = 7)".
            l_queryStr += rep_id.ToString() + ")"; 

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            // With no row, or with NULL count or sum cells, the bucket falls back to 0 for both
            // QTY and SubTotal.
            if (dt.Rows.Count == 0)
            {
                l_o.QTY = 0;
                l_o.SubTotal = 0;
            }
            else
            {
                // Only the first row is read because the aggregate query returns a single row.
                string l_str = dt.Rows[0]["Number"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.QTY = 0;
                }
                else
                {
                    l_o.QTY = Convert.ToInt32(l_str.Trim());
                }
                l_str = dt.Rows[0]["Est"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.SubTotal = 0;
                }
                else
                {
                    l_o.SubTotal = Convert.ToDecimal(l_str.Trim());
                }
            }

            return l_o;
        }


        /// <summary>
        /// Counts distinct active contacts of a rep with magazine order lines in the given mailing
        /// year and release month, and sums those lines' subtotals.
        /// </summary>
        private WEBPipeDTO GetPipeSalesMag(int rep_id, int year, int month)
        {
            DataTable dt = new DataTable();

            WEBPipeDTO l_o = new WEBPipeDTO();

            // Lines whose contractCanceled is 'C' or 'P' are left out, and the explicit "is null"
            // keeps lines with no value, because "<>" against NULL is not true in SQL. The month
            // is matched on release_month_num of the release schedule.
            string l_queryStr = "select COUNT(distinct cd.id) as Number, sum(sd.subtotal) as Money from contactdetails cd " +
            "left join salesheader sh on sh.lead_id = cd.id " +
            "left join salesdetails sd on sd.salesheader_id = sh.id " +
            "left join releaseschedule rs on rs.id = sd.release_id " +
            "where cd.clientStatus = 1 and sh.assignedto = @params_cond_1 and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P') or sd.contractCanceled is null) and rs.mailingYear = @params_cond_2 and rs.release_month_num = @params_cond_3";

            // The three placeholders are replaced textually with the integer values; for example,
            // month 3 makes the last condition "rs.release_month_num = 3".
            l_queryStr = l_queryStr.Replace("@params_cond_1", rep_id.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_2", year.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_3", month.ToString());



            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                l_o.QTY = 0;
                l_o.SubTotal = 0;
            }
            else
            {
                // NULL aggregates map to zero through the same empty-string test used in the other
                // pipeline helpers.
                string l_str = dt.Rows[0]["Number"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.QTY = 0;
                }
                else
                {
                    l_o.QTY = Convert.ToInt32(l_str.Trim());
                }
                l_str = dt.Rows[0]["Money"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.SubTotal = 0;
                }
                else
                {
                    l_o.SubTotal = Convert.ToDecimal(l_str.Trim());
                }
            }

            return l_o;
        }

        /// <summary>
        /// Same shape as GetPipeSalesMag for envelope orders, but the period comes from the
        /// envelope mailing: mailingyear for the year and Month(rs.date) for the month.
        /// </summary>
        private WEBPipeDTO GetPipeSalesEnv(int rep_id, int year, int month)
        {
            DataTable dt = new DataTable();

            WEBPipeDTO l_o = new WEBPipeDTO();

            // Here the status column replaces contractCanceled, with the same 'C'/'P' exclusion
            // and NULL allowance.
            string l_queryStr = "select COUNT(distinct cd.id) as Number, sum(sd.subtotal) as Money from contactdetails cd " +
            "left join salesheader sh on sh.lead_id = cd.id " +
            "left join envelope_order sd on sd.header_id = sh.id " +
            "left join envelope_mailing  rs on rs.id = sd.mailing_id " +
            "where cd.clientStatus = 1 and sh.assignedto = @params_cond_1 and ((sd.status <> 'C' and  sd.status <> 'P') or sd.status is null) and rs.mailingyear = @params_cond_2 and Month(rs.date) = @params_cond_3";

            l_queryStr = l_queryStr.Replace("@params_cond_1", rep_id.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_2", year.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_3", month.ToString());

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                l_o.QTY = 0;
                l_o.SubTotal = 0;
            }
            else
            {
                string l_str = dt.Rows[0]["Number"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.QTY = 0;
                }
                else
                {
                    l_o.QTY = Convert.ToInt32(l_str.Trim());
                }
                l_str = dt.Rows[0]["Money"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.SubTotal = 0;
                }
                else
                {
                    l_o.SubTotal = Convert.ToDecimal(l_str.Trim());
                }
            }

            return l_o;
        }

        /// <summary>
        /// Same as GetPipeSalesEnv but over envelope cover orders, which link to the sales header
        /// through the header column rather than header_id.
        /// </summary>
        private WEBPipeDTO GetPipeSalesCovers(int rep_id, int year, int month)
        {
            DataTable dt = new DataTable();

            WEBPipeDTO l_o = new WEBPipeDTO();

            // Cover orders use the same envelope_mailing table for the year and month filter as
            // envelope orders.
            string l_queryStr = "select COUNT(distinct cd.id) as Number, sum(sd.subtotal) as Money from contactdetails cd " +
                                "left join salesheader sh on sh.lead_id = cd.id " +
                                "left join envelope_cover_order sd on sd.header = sh.id " +
                                "left join envelope_mailing  rs on rs.id = sd.mailing_id " +
                                "where cd.clientStatus = 1 and sh.assignedto = @params_cond_1 and ((sd.status <> 'C' and  sd.status <> 'P') or sd.status is null) and rs.mailingyear = @params_cond_2 and Month(rs.date) = @params_cond_3";

            l_queryStr = l_queryStr.Replace("@params_cond_1", rep_id.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_2", year.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_3", month.ToString());

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                l_o.QTY = 0;
                l_o.SubTotal = 0;
            }
            else
            {
                string l_str = dt.Rows[0]["Number"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.QTY = 0;
                }
                else
                {
                    l_o.QTY = Convert.ToInt32(l_str.Trim());
                }
                l_str = dt.Rows[0]["Money"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.SubTotal = 0;
                }
                else
                {
                    l_o.SubTotal = Convert.ToDecimal(l_str.Trim());
                }
            }

            return l_o;
        }

        /// <summary>
        /// Digital orders have no mailing table; the year and month are both taken from the order's
        /// own Month date column.
        /// </summary>
        private WEBPipeDTO GetPipeSalesDigital(int rep_id, int year, int month)
        {
            DataTable dt = new DataTable();

            WEBPipeDTO l_o = new WEBPipeDTO();

            // Year(sd.Month) and Month(sd.Month) must equal the given integers, so month 3 matches
            // any date within March of that year.
            string l_queryStr = "select COUNT(distinct cd.id) as Number, sum(sd.subtotal) as Money from contactdetails cd " +
                                "left join salesheader sh on sh.lead_id = cd.id " +
                                "left join digital_order sd on sd.header_id = sh.id " +
                                "where cd.clientStatus = 1 and sh.assignedto = @params_cond_1 and ((sd.status <> 'C' and  sd.status <> 'P') or sd.status is null) and Year(sd.Month) = @params_cond_2 and Month(sd.Month) = @params_cond_3";

            l_queryStr = l_queryStr.Replace("@params_cond_1", rep_id.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_2", year.ToString());
            l_queryStr = l_queryStr.Replace("@params_cond_3", month.ToString());

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                l_o.QTY = 0;
                l_o.SubTotal = 0;
            }
            else
            {
                string l_str = dt.Rows[0]["Number"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.QTY = 0;
                }
                else
                {
                    l_o.QTY = Convert.ToInt32(l_str.Trim());
                }
                l_str = dt.Rows[0]["Money"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_o.SubTotal = 0;
                }
                else
                {
                    l_o.SubTotal = Convert.ToDecimal(l_str.Trim());
                }
            }

            return l_o;
        }

        /// <summary>
        /// Returns one row per rep in the requested rep's team, with combined magazine, envelope,
        /// cover and digital sales over an inclusive month range of one year.
        /// </summary>
        public List<WebSalesByTeam> GetPipesSalesData(int rep_id, int year, int from_m, int to_m)
        {
            string l_year_str = year.ToString();
            // BETWEEN is inclusive, so from_m 1 and to_m 3 cover months 1, 2 and 3; a from_m
            // greater than to_m matches no month, and every sum is then NULL.
            string l_month_str = " between " + from_m.ToString() + " and " + to_m.ToString();
            List<WebSalesByTeam> WstList = new List<WebSalesByTeam>();

            // The team comes back as a comma-separated id list that is spliced into "u1.id
            // in(...)".
            string l_team_str = GetRepsInTeam(rep_id);
            string l_queryStr = @"select u1.id, (u1.fname + ' ' + u1.lname) as REP,
(
select sum(sd.subtotal) from salesdetails sd 
left join salesheader sh on sh.id = sd.salesheader_id
left join releaseschedule rs on rs.id = sd.release_id
where sh.assignedto = u1.id and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P') or sd.contractCanceled is null) and rs.mailingYear = @yearparamstr and rs.release_month_num @monthparamstr
) as MAG,
(
select sum(sd.subtotal) from envelope_order sd 
left join salesheader sh on sh.id = sd.header_id
left join envelope_mailing em on em.id = sd.mailing_id
where sh.assignedto = u1.id and ((sd.status <> 'C' and  sd.status <> 'P') or sd.status is null) and em.mailingyear = @yearparamstr and Month(em.date) @monthparamstr
) as ENV,
(
select sum(sd.subtotal) from envelope_cover_order sd 
left join salesheader sh on sh.id = sd.header
left join envelope_mailing em on em.id = sd.mailing_id
where sh.assignedto = u1.id and ((sd.status <> 'C' and  sd.status <> 'P') or sd.status is null) and em.mailingyear = @yearparamstr and Month(em.date) @monthparamstr
) as COV,
(
select sum(sd.subtotal) from digital_order sd 
left join salesheader sh on sh.id = sd.header_id
where sh.assignedto = u1.id and ((sd.status <> 'C' and  sd.status <> 'P') or sd.status is null) and YEAR(sd.Month) = @yearparamstr and Month(sd.Month) @monthparamstr
) as DIG

from users u1 where u1.id in(@repsparamstr)";

            // All three placeholders are replaced as text; the month placeholder takes the whole
            // "between x and y" phrase, so each subquery reads "rs.release_month_num between x and
            // y".
            l_queryStr = l_queryStr.Replace("@yearparamstr", l_year_str);
            l_queryStr = l_queryStr.Replace("@monthparamstr", l_month_str);
            l_queryStr = l_queryStr.Replace("@repsparamstr", l_team_str); 

            #region query to retrive Sales data

            DataTable dt = new DataTable();

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);
            #endregion

            // Each subquery is correlated on u1.id, so every user in the list gets one row, with
            // NULL for any product that has no matching lines.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WebSalesByTeam l_ws = new WebSalesByTeam();

                // A NULL product sum becomes 0 so that the four parts can be added.
                string l_str = dt.Rows[i]["MAG"].ToString();
                decimal l_MAG = 0;
                if (l_str.Trim() == string.Empty)
                {
                    l_MAG = 0;
                }
                else
                {
                    l_MAG = Convert.ToDecimal(l_str.Trim());
                }

                l_str = dt.Rows[i]["ENV"].ToString();
                decimal l_ENV = 0;
                if (l_str.Trim() == string.Empty)
                {
                    l_ENV = 0;
                }
                else
                {
                    l_ENV = Convert.ToDecimal(l_str.Trim());
                }

                l_str = dt.Rows[i]["COV"].ToString();
                decimal l_COV = 0;
                if (l_str.Trim() == string.Empty)
                {
                    l_COV = 0;
                }
                else
                {
                    l_COV = Convert.ToDecimal(l_str.Trim());
                }

                l_str = dt.Rows[i]["DIG"].ToString();
                decimal l_DIG = 0;
                if (l_str.Trim() == string.Empty)
                {
                    l_DIG = 0;
                }
                else
                {
                    l_DIG = Convert.ToDecimal(l_str.Trim());
                }

                l_ws.ID = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                l_ws.Name = dt.Rows[i]["REP"].ToString();
                // The total is the sum of the four products; for example, MAG 100, ENV NULL, COV
                // 20 and DIG 5 give 125.
                l_ws.SubTotal = l_MAG + l_ENV + l_COV + l_DIG;

                WstList.Add(l_ws);
            }

            return WstList;
        }

        /// <summary>
        /// Builds the comma-separated id list of a rep's team: every user who shares the rep's
        /// supervisor, the rep included, but not the supervisor.
        /// </summary>
        private string GetRepsInTeam(int rep_id)
        {
            string l_res = "";
            int super_id = GetSuper(rep_id);

            // With no supervisor (unknown rep, or NULL supervisorid), the team is the rep alone,
            // such as "7".
            if (super_id == -1)
            {
                l_res += rep_id.ToString();
                return l_res;
            }

            #region query to retrive team members

            DataTable dt = new DataTable();

            // No ORDER BY is used, so the id order in the list follows whatever order the database
            // returns.
            string l_queryStr = "select id from users where supervisorid = " + super_id.ToString();

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);
            #endregion

            // Commas go between ids only; rep 7 under supervisor 3, with users 7, 9 and 12
            // reporting to 3, gives "7,9,12".
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                l_res += dt.Rows[i]["id"].ToString();
                if (i < dt.Rows.Count - 1)
                {
                    l_res += ",";
                }
            }

            return l_res;
        }

        /// <summary>
        /// Returns the rep's supervisorid, or -1 when the user row is missing or its supervisorid
        /// is NULL.
        /// </summary>
        private int GetSuper(int rep_id)
        {
            int l_res = -1;

            DataTable dt = new DataTable();

            string l_queryStr = "select supervisorid from users where id = " + rep_id.ToString();

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                l_res = -1;
            }
            else
            {
                // A NULL supervisorid gives an empty string, which maps to -1 rather than throwing
                // in Convert.ToInt32.
                string l_str = dt.Rows[0]["supervisorid"].ToString();
                if (l_str.Trim() == string.Empty)
                {
                    l_res = -1;
                }
                else
                {
                    l_res = Convert.ToInt32(l_str.Trim());
                }
            }

            return l_res;
        }

        /// <summary>
        /// Returns a fixed list of six quote product types, IDs 1 to 6, built fresh on each call.
        /// These IDs are the values QuotesProductDetailsList branches on.
        /// </summary>
        public List<QuotesProducts> QuotesProductsList()
        {
            List<QuotesProducts> l_res = new List<QuotesProducts>();

            QuotesProducts l_o1 = new QuotesProducts();
            l_o1.ID = 1;
            l_o1.Name = "Magazines";

            l_res.Add(l_o1);

            l_o1 = new QuotesProducts();
            l_o1.ID = 2;
            l_o1.Name = "Envelopes";

            l_res.Add(l_o1);

            l_o1 = new QuotesProducts();
            l_o1.ID = 3;
            l_o1.Name = "Solo";

            l_res.Add(l_o1);

            l_o1 = new QuotesProducts();
            l_o1.ID = 4;
            l_o1.Name = "Print Only";

            l_res.Add(l_o1);

            l_o1 = new QuotesProducts();
            l_o1.ID = 5;
            l_o1.Name = "Envelope Covers";

            l_res.Add(l_o1);

            l_o1 = new QuotesProducts();
            l_o1.ID = 6;
            l_o1.Name = "Digital";

            l_res.Add(l_o1);

            return l_res;
        }

        /// <summary>
        /// Lists the items for one quote product type. The product id picks the table, the name
        /// column and an optional filter. Product 6 also reads a price.
        /// </summary>
        public List<QuotesProductsDetails> QuotesProductDetailsList(int product_id)
        {
            List<QuotesProductsDetails> l_res = new List<QuotesProductsDetails>();

            string l_table_str;
            string l_col_str;

            // Mapping: 1 reads publications.name; 2, 3 and 4 read envelope_stock.description; 5
            // reads envelope_cover.name; any other id falls through to
            // Digital_Products.product_name.
            if (product_id == 1)
            {
                l_table_str = "publications";
                l_col_str = "name";
            }
            else
                if (product_id == 2 || product_id == 3 || product_id == 4)
                {
                    l_table_str = "envelope_stock";
                    l_col_str = "description";
                }
                else
                    if (product_id == 5)
                    {
                        l_table_str = "envelope_cover";
                        l_col_str = "name";
                    }
                    else
                    {
                        l_table_str = "Digital_Products";
                        l_col_str = "product_name";
                    }

            // Only products 1, 3 and 6 get a WHERE clause; the others list every row of their
            // table.
            string to_replace = "";
            if (product_id == 3)
            {
                to_replace = " where id in(4,5,8,12,14,15,16) ";
            }
            if (product_id == 6)
            {
                to_replace = "where active = 'Y' ";
            }

            if (product_id == 1)
            {
                to_replace = "where active = 'Y' ";
            }

            string l_queryStr;
            // Only product 6 adds the price column, so an id like 7 reads Digital_Products without
            // a price and without the active filter.
            if (product_id != 6)
            {
                l_queryStr = "select " + l_col_str + " from " + l_table_str + " @wherecondstr order by " + l_col_str;
            }
            else
            {
                l_queryStr = "select " + l_col_str + " ,price from " + l_table_str + " @wherecondstr order by " + l_col_str;
            }

            // An empty to_replace leaves just spaces in place of the placeholder; product 2, for
            // example, becomes "select description from envelope_stock  order by description".
            l_queryStr = l_queryStr.Replace("@wherecondstr", to_replace);

            #region query to retrive list
            DataTable dt = new DataTable();

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);
            #endregion

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                QuotesProductsDetails l_o = new QuotesProductsDetails();
                // Items carry no database id; ID is always 0, and the item is identified by its
                // Name.
                l_o.ID = 0;
                l_o.Name = dt.Rows[i][l_col_str].ToString();
                l_o.IsChecked = false;

                // For product 6, each price must be non-NULL and numeric, because an empty string
                // makes Convert.ToDecimal throw.
                if(product_id == 6)
                {
                    l_o.Price = Convert.ToDecimal(dt.Rows[i]["price"].ToString().Trim());
                }

                l_res.Add(l_o);
            }

            return l_res;
        }

        /// <summary>
        /// Returns every row of quote_stages in id order, with its stage name and probability, each
        /// marked unchecked.
        /// </summary>
        public List<QuoutesStages> GetStagesList()
        {
            List<QuoutesStages> l_res = new List<QuoutesStages>();

            #region query to retrive stages
            DataTable dt = new DataTable();
            string l_queryStr = "select * from quote_stages order by id";

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);
            #endregion

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                QuoutesStages l_qc = new QuoutesStages();
                l_qc.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                l_qc.Stage = dt.Rows[i]["Stage"].ToString();
                // Probability must be a non-NULL integer in every row, or the conversion throws.
                l_qc.Probability = Convert.ToInt32(dt.Rows[i]["Probability"].ToString());
                l_qc.IsChecked = false;

                l_res.Add(l_qc);
            }

            return l_res;
        }

        /// <summary>
        /// Returns a fixed three-item list: ID 0 labeled "&lt;All&gt;" first, then 1 "Client" and 2
        /// "Lead".
        /// </summary>
        public List<QuotesClientsStages> GetQuotesClientStages()
        {
            List<QuotesClientsStages> QuoutesList = new List<QuotesClientsStages>();

            QuotesClientsStages item = new QuotesClientsStages();
            item.ID = 0;
            item.Name = "<All>";
            QuoutesList.Add(item);

            item = new QuotesClientsStages();
            item.ID = 1;
            item.Name = "Client";
            QuoutesList.Add(item);

            item = new QuotesClientsStages();
            item.ID = 2;
            item.Name = "Lead";
            QuoutesList.Add(item);

            return QuoutesList;
        }

        /// <summary>
        /// The meeting types are fixed strings, and a new list is built on each call, so callers
        /// can change it without affecting later calls.
        /// </summary>
        public List<string> GetMeetingsTypes()
        {
            List<string> l_types = new List<string>() 
            { "Meeting", "Email", "Task", "Phone Call"}; 

            return l_types;
        }

        /// <summary>
        /// A fixed pair of status strings, again built as a new list on each call.
        /// </summary>
        public List<string> GetMeetingsStatuses()
        {
            List<string> l_types = new List<string>()
            { "Active", "Cancelled"};

            return l_types;
        }

        /// <summary>
        /// Returns all rows of meetingsresult as ID/Name pairs sorted by Name.
        /// </summary>
        public List<WebMeetingsResult> GetMeetingsResult()
        {
            List<WebMeetingsResult> WMRList = new List<WebMeetingsResult>();

            string l_queryStr = "select * from meetingsresult order by Name";

            #region query to retrive list
            DataTable dt = new DataTable();

            SqlConnection l_sqlConn = new SqlConnection(this.m_conn_str);
            SqlCommand l_sqlCommand = new SqlCommand(l_queryStr, l_sqlConn);
            SqlDataAdapter l_DataAdapter = new SqlDataAdapter(l_sqlCommand);

            l_DataAdapter.Fill(dt);
            #endregion

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                WebMeetingsResult l_mr = new WebMeetingsResult();
                // The "ID" lookup works for a column named "id" too, because DataTable column
                // names are matched case-insensitively when there is no exact match; the value
                // must be a non-NULL integer.
                l_mr.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                l_mr.Name = dt.Rows[i]["Name"].ToString();

                WMRList.Add(l_mr);
            }

            return WMRList;
        }

    }
}
