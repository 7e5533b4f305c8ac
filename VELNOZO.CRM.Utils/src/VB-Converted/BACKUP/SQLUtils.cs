/*
 * Builds two report tables in the database and runs lookup queries about clients, orders and
 * covers. The exclusive-page flow sums sold ad size per page request and mailing, compares it with
 * the admin limit in ExclusivePageAdminTable, and writes one ExclusiveRep row per group. The
 * covers flow fills CoversRepTable with every mailing × zone × cover combination, adds schedule
 * status, dockets, approvals and ordering companies, then reads the active rows back. These
 * methods share the m_conn_str connection string and use ExclusiveRep and CoversRepTable as
 * working tables, so each report's steps must run in the order their entry methods call them. The
 * remaining methods are independent queries whose id lists, table names and field names are pasted
 * into the SQL text as given.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Rebuilds ExclusiveRep for the chosen mailings, pages and areas, then passes two lists to
        /// AddNotBookedData. The first list pairs every selected page with every mailing. The
        /// second list holds the page/mailing groups that actually have sales. mails_ids and
        /// selected_categs_str are comma-separated id lists placed directly into SQL text, so they
        /// must already be valid SQL list contents. The connection opened here is used for the
        /// delete and for every insert, and it is closed only after the insert loop.
        /// </summary>
        public void MakeExclusivePageTable1(string mails_ids, string selected_categs_str, string selected_areas, List<int> cat_list)
        {
            DataTable pages_pagerequet;
            DataTable mailings;
            // Cross product of pages and mailings. For example, 3 pages and 4 mailings give up to
            // 12 entries, fewer when a mailing has no area.
            List<MAPCategMailings> pages_mails_list = new List<MAPCategMailings>();
            string mails_str;
            string pages_str;
            string area_str;
            SqlConnection conne;
            SqlCommand comm;
            string query;
            DataTable TheDataTable;
            int page_id;
            string page_name;
            int curr_mailing_id;
            string curr_dispcode;
            string curr_area;
            int curr_area_id;
            int curr_month;
            MAPCategMailings mapelement;
            List<MAPCategMailings> TheReportElements_smol;
            int area_id;
            int pagerequest;
            int publication_id;
            string dispcode;
            string area;
            double ordered;
            int mailingid;
            int month;
            double admin_exclusive;
            string exclusive;
            string allowing;
            double free;

            // An empty selected_categs_str loads every active page request, not none.
            pages_pagerequet = GetWholeSelectedPages(selected_categs_str);
            mailings = GetWholeMailingsForExclusive(mails_ids);

            for (int i = 0; i < pages_pagerequet.Rows.Count; i++)
            {
                page_id = Convert.ToInt32(pages_pagerequet.Rows[i]["id"].ToString());
                page_name = pages_pagerequet.Rows[i]["page"].ToString();
                for (int m = 0; m < mailings.Rows.Count; m++)
                {
                    curr_mailing_id = Convert.ToInt32(mailings.Rows[m]["id"].ToString());
                    curr_dispcode = mailings.Rows[m]["displaycode"].ToString();
                    curr_area = mailings.Rows[m]["area"].ToString();
                    // A mailing with no area id is left out of the cross product. Its other
                    // columns are read first, but those values are discarded.
                    if (mailings.Rows[m]["areaid"] == DBNull.Value) continue;
                    curr_area_id = Convert.ToInt32(mailings.Rows[m]["areaid"].ToString());
                    curr_month = Convert.ToInt32(mailings.Rows[m]["release_month_num"].ToString());
                    mapelement = new MAPCategMailings();
                    mapelement.categid = page_id;
                    mapelement.categname = page_name;
                    mapelement.mailingid = curr_mailing_id;
                    mapelement.dispcode = curr_dispcode;
                    mapelement.area = curr_area;
                    mapelement.area_id = curr_area_id;
                    mapelement.month = curr_month;
                    pages_mails_list.Add(mapelement);
                }
            }

            // The mailing ids become the rs.mailingGroup IN list below, unchanged.
            mails_str = "";
            pages_str = "";
            area_str = "";
            mails_str = mails_ids;

            // With no page selection, the filter becomes "not -99", which lets through every
            // non-null page request id other than -99. Otherwise it is an IN list of the selected
            // ids.
            if (selected_categs_str.Trim() == string.Empty)
            {
                pages_str = " and pr.id <> -99 ";
            }
            else
            {
                pages_str = " and pr.id in(" + selected_categs_str + ") ";
            }

            if (selected_areas.Trim() == string.Empty)
            {
                area_str = " and ar.id <> -99 ";
            }
            else
            {
                area_str = " and ar.id in(" + selected_areas + ") ";
            }
            area_str = " and ar.id <> -99 ";


            // Opened explicitly because the same command object runs the delete, the select and
            // every insert. The adapter leaves an already open connection open.
            conne = new SqlConnection(m_conn_str);
            comm = new SqlCommand();
            comm.Connection = conne;
            conne.Open();

            //**** Clear Report Table

            query = "Delete from ExclusiveRep";
            // Deletes every row, not just rows for this selection, so the table only ever holds
            // the latest run.
            comm.CommandText = query;
            comm.ExecuteNonQuery();

            //***** Create data table for real time data

            TheDataTable = new DataTable();

            query = "";
            // Each result row is one group of area, mailing (release schedule id), month,
            // publication and page request. OrderCount is the sum of the ad sizes sold in that
            // group.
            query = "select sum(sd.adsize) as OrderCount, ar.id as areaid, sd.pagerequest, pag.page , rs.displaycode as DispCode, rs.release_month_num as Month, rs.publication_id, rs.id as DispID, ar.area As Area\r\n";
            query = query + "from contactdetails cd inner join \r\n";
            query = query + "salesheader sh on sh.lead_id = cd.id inner join \r\n";
            query = query + "salesdetails sd on sh.id = sd.salesheader_id inner join\r\n";
            query = query + "production p on p.salesdetail_id = sd.id inner join \r\n";
            query = query + "users u on sh.assignedto = u.id inner join \r\n";
            query = query + "releaseschedule rs on rs.id = sd.release_id left join\r\n";
            query = query + "categories cc on cc.id = sh.category_id left join \r\n";
            query = query + "pagerequest pr on pr.id = sd.pagerequest left join \r\n";
            query = query + "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id\r\n";
            query = query + "inner join areas ar on ar.id = rs.area_id\r\n";
            query = query + "inner join pagerequest pag on pag.id = sd.pagerequest\r\n\r\n";

            // Sales lines whose contractCanceled is one of the eight listed letters are dropped. A
            // null status counts as live, so it is allowed explicitly. Only active release
            // schedules and categorised headers are counted.
            query = query + "where sd.release_id <> -1 and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null)  and category is not null  and cc.categorygroup is not null and rs.active = 'Y'\r\n";
            // @cond1 to @cond3 are not SQL parameters. They are replaced textually below, so
            // @cond2 and @cond3 turn into extra AND clauses.
            query = query + "and rs.mailingGroup in (@cond1) @cond2 @cond3\r\n";
            query = query + "group by ar.area,ar.id,rs.displaycode, rs.release_month_num, rs.id, sd.pagerequest,pag.page, rs.publication_id\r\n";
            query = query + "order by rs.displaycode";


            // The replacement order does not matter here, because no token is a prefix of another.
            query = query.Replace("@cond1", mails_str);
            query = query.Replace("@cond2", pages_str);
            query = query.Replace("@cond3", area_str);


            comm.CommandText = query;
            // Fill runs on the connection opened above, which stays open for the inserts that
            // follow.
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(TheDataTable);

            TheReportElements_smol = new List<MAPCategMailings>();

            // Builds one ExclusiveRep row for each aggregate row.
            for (int i = 0; i < TheDataTable.Rows.Count; i++)
            {
                MAPCategMailings ELEM = new MAPCategMailings();

                // A row whose areaid cannot be converted is skipped entirely. It is not inserted,
                // and it is not added to TheReportElements_smol.
                try
                {
                    area_id = Convert.ToInt32(TheDataTable.Rows[i]["areaid"].ToString());
                }
                catch
                {
                    continue;
                }


                // A page request that cannot be converted becomes -1. The row is still reported,
                // and the admin limit is looked up for page -1.
                try
                {
                    pagerequest = Convert.ToInt32(TheDataTable.Rows[i]["pagerequest"].ToString());
                }
                catch
                {
                    pagerequest = -1;
                }

                // Unlike areaid and pagerequest, a publication_id, OrderCount, DispID or month
                // that cannot be converted throws out of the method.
                publication_id = Convert.ToInt32(TheDataTable.Rows[i]["publication_id"].ToString());

                dispcode = TheDataTable.Rows[i]["DispCode"].ToString();
                area = TheDataTable.Rows[i]["Area"].ToString();
                page_name = TheDataTable.Rows[i]["page"].ToString();
                ordered = Convert.ToDouble(TheDataTable.Rows[i]["OrderCount"].ToString());
                mailingid = Convert.ToInt32(TheDataTable.Rows[i]["DispID"].ToString());
                // Returns -99 when no admin limit exists for this page and publication pair.
                admin_exclusive = GetAdminExclusive(pagerequest, publication_id);

                month = Convert.ToInt32(TheDataTable.Rows[i]["month"].ToString());

                //*** Dummy save for BookedPageAdmin Report
                ELEM.categid = pagerequest;
                ELEM.mailingid = mailingid;
                ELEM.dispcode = dispcode;
                ELEM.area = area;
                ELEM.categname = page_name;
                ELEM.area_id = area_id;
                ELEM.month = month;
                TheReportElements_smol.Add(ELEM);

                // -99 shows as a blank exclusive cell. Any real limit is written as its number.
                if (admin_exclusive == -99)
                {
                    exclusive = " ";
                }
                else
                {
                    exclusive = admin_exclusive.ToString();
                }

                allowing = "";
                free = -1;

                // Without a limit the slot is "Available". With a limit the remaining capacity is
                // limit minus ordered. For example, limit 5 with 3 ordered gives "2". Limit 5 with
                // 5 or more ordered gives "X", because zero or less free space counts as full.
                if (admin_exclusive == -99)
                {
                    allowing = "Available";
                }
                else
                {
                    free = admin_exclusive - ordered;

                    if (free <= 0)
                    {
                        allowing = "X";
                    }
                    else
                    {
                        allowing = free.ToString();
                    }
                }

                // The insert uses real parameters, and Clear removes the previous row's values
                // from the shared command first.
                query = "insert into ExclusiveRep (category, exclusive, mailing, allowing, ordered, area, area_id, month) Values(@category, @exclusive, @mailing, @allowing, @ordered, @area, @area_id, @month)";
                try
                {
                    comm.CommandText = query;
                    comm.Parameters.Clear();
                    comm.Parameters.AddWithValue("@category", page_name);
                    comm.Parameters.AddWithValue("@exclusive", exclusive);
                    comm.Parameters.AddWithValue("@mailing", dispcode);
                    comm.Parameters.AddWithValue("@allowing", allowing);
                    comm.Parameters.AddWithValue("@ordered", ordered);
                    comm.Parameters.AddWithValue("@area", area);
                    comm.Parameters.AddWithValue("@area_id", area_id);
                    comm.Parameters.AddWithValue("@month", month);
                    comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A failed insert is shown in a message box, and the loop goes on with the
                    // next row, so one bad row does not stop the report.
                    MessageBox.Show(ex.Message);
                }
            }
            // Closed only after the loop. AddNotBookedData receives in-memory lists and does not
            // use this connection.
            conne.Close();

            // pages_mails_list holds every page/mailing pair, and TheReportElements_smol holds the
            // pairs that had sales. The false flag is passed as is.
            AddNotBookedData(pages_mails_list, TheReportElements_smol, selected_areas, false);
        }

        /// <summary>
        /// Returns the id and page columns of active page requests, either all of them or only
        /// those in the given comma-separated list.
        /// </summary>
        private DataTable GetWholeSelectedPages(string selected_pages)
        {
            DataTable pages = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            string query;

            comm.Connection = conne;

            if (selected_pages.Trim() == string.Empty)
            {
                query = "select id, page from pagerequest where active = 'Y'";
            }
            else
            {
                query = "select id, page from pagerequest\r\n                  where active = 'Y' and id in(" + selected_pages + ")";
            }
            comm.CommandText = query;
            // Fill opens and closes the unopened connection by itself, as the other query helpers
            // here rely on too.
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(pages);
            return pages;
        }

        /// <summary>
        /// Reads the exclusive limit for one page and publication pair, using the first row if
        /// several exist. -99 is the "no limit configured" marker that MakeExclusivePageTable1
        /// tests for.
        /// </summary>
        private double GetAdminExclusive(int page_id, int publ_id)
        {
            DataTable page_admin_exclusive = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();

            comm.Connection = conne;

            // Both ids are integers, so concatenating them cannot change the query's shape.
            string query = "select exclusive from ExclusivePageAdminTable where PageID = " + page_id.ToString() + " and PublID = " + publ_id;
            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(page_admin_exclusive);
            if (page_admin_exclusive.Rows.Count == 0)
            {
                return -99;
            }
            else
            {
                return Convert.ToDouble(page_admin_exclusive.Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// Despite returning a category, this reads the contact's categorygroupid. It returns -1
        /// when no contact has lead_id. A contact with a null categorygroupid converts from an
        /// empty string and throws a FormatException.
        /// </summary>
        public int GetCategoryIDByLead(int lead_id)
        {
            DataTable lead = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            string query;



            int categorygroupid;
            comm.Connection = conne;
            query = "select categorygroupid, gr.display from contactdetails cd left join categorygroup gr on gr.id = cd.categorygroupid where cd.id = " + lead_id.ToString();
            categorygroupid = -1;
            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(lead);

            if (lead.Rows.Count != 0)
            {
                categorygroupid = Convert.ToInt32(lead.Rows[0]["categorygroupid"].ToString());
            }

            return categorygroupid;
        }

        /// <summary>
        /// Counts rows of the named table whose sales header, found through the named field,
        /// belongs to contact id. table and field are pasted into the SQL as identifiers, so they
        /// must be real table and column names.
        /// </summary>
        public int GetOrdersQTY(string table, string field, int id)
        {
            DataTable page_admin_exclusive = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();

            comm.Connection = conne;

            // The WHERE on cd.id discards rows the left joins could not link to that contact, so
            // the count covers only that contact's rows.
            string query = "select count(*) as QTY from @table_name_cond sd \r\n            left join salesheader sh on sh.id = sd.@field_cond\r\n            left join contactdetails cd on cd.id = sh.lead_id\r\n            where cd.id = " + id.ToString();
            query = query.Replace("@table_name_cond", table);
            query = query.Replace("@field_cond", field);

            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(page_admin_exclusive);
            // count(*) always returns exactly one row, so Rows[0] exists even when the count is 0.
            return Convert.ToInt32(page_admin_exclusive.Rows[0]["QTY"].ToString());
        }

        /// <summary>
        /// Lists pending (stage 'P'), active sales headers for the given contact ids whose client
        /// status is null or in the listed set. Each row also carries last_activity, the latest
        /// date across the contact's magazine, envelope, envelope cover and digital orders.
        /// DISTINCT removes the repeats that the meetings and sales detail joins would otherwise
        /// create.
        /// </summary>
        public DataTable GetNonActiveClients(string ids)
        {
            DataTable nonactive = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();

            comm.Connection = conne;

            string query = "select distinct sh.id as SID, lead_id AS LID, assignedto AS AID, coordID AS CID, cd.companyname AS Company, (u.fname + ' ' + u.lname) as Rep, (u1.fname + ' ' + u1.lname) as Coord, cd.contactname as Contact, cd.address as Addr, cd.postalcode as Post, cd.city as City, cd.phone1 as Phone, cd.email as Email, \r\n\r\n";
            query = query + "(\r\n";
            // The outer MAX picks the latest of the four per-source maxima combined by UNION ALL.
            // A source with no qualifying rows yields NULL, which MAX ignores.
            query = query + "    SELECT MAX(dt) FROM (\r\n";
            query = query + "            SELECT MAX(\r\n";
            query = query + "                CAST(\r\n";
            // A magazine release becomes the first day of its month. For example, mailingYear yyyy
            // and month 7 give the text yyyy0701, which is cast to DATE.
            query = query + "                    CAST(rs.mailingYear AS CHAR(4)) +\r\n";
            query = query + "                    RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +\r\n";
            query = query + "                    RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)\r\n";
            query = query + "                AS DATE)\r\n";
            query = query + "            ) as dt FROM salesheader sh2\r\n";
            query = query + "            LEFT JOIN salesdetails sd on sh2.id = sd.salesheader_id\r\n";
            query = query + "            left join releaseschedule rs on rs.id = sd.release_id\r\n";
            query = query + "            \r\n";
            query = query + "            WHERE sh2.lead_id = sh.lead_id and rs.mailingYear IS NOT NULL and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null)\r\n";
            query = query + "            \r\n";
            query = query + "            UNION ALL\r\n";
            // The envelope and cover branches apply the same eight excluded status letters as the
            // magazine branch, to eo.status and eco.status.
            query = query + "            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n";
            query = query + "            left join envelope_order eo on eo.header_id=sh2.id\r\n";
            query = query + "            left join envelope_mailing em on eo.mailing_id=em.id\r\n";
            query = query + "            \r\n";
            query = query + "            where sh2.lead_id = sh.lead_id and em.date IS NOT NULL and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null)\r\n";
            query = query + "            \r\n";
            query = query + "            UNION ALL\r\n";
            query = query + "            SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh2\r\n";
            query = query + "            left join envelope_cover_order eco on eco.header=sh2.id\r\n";
            query = query + "            left join envelope_mailing em on eco.mailing_id=em.id\r\n";
            query = query + "            \r\n";
            query = query + "            where sh2.lead_id = sh.lead_id and em.date IS NOT NULL and ((eco.status <> 'C' and eco.status <> 'P' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D') or eco.status is null)\r\n";
            query = query + "            \r\n";
            query = query + "            \r\n";
            query = query + "            UNION ALL\r\n";
            // The digital branch takes do.Month directly as a date and has no IS NOT NULL test. A
            // missing month therefore adds only a NULL, which the outer MAX ignores.
            query = query + "            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh2\r\n";
            query = query + "            left join digital_order do on do.header_id=sh2.id\r\n";
            query = query + "            where sh2.lead_id = sh.lead_id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)\r\n";
            query = query + "            \r\n";
            query = query + "            \r\n";
            query = query + "    ) as dt\r\n";
            query = query + ") as last_activity\r\n";
            query = query + "\r\n";
            query = query + "\r\n";
            query = query + "\r\n";
            query = query + "from salesheader sh\r\n";
            query = query + "Left Join contactdetails cd ON cd.id = lead_id\r\n";
            query = query + "Left Join users u ON u.id = assignedto\r\n";
            query = query + "Left Join users u1 ON u1.id = coordID \r\n";
            query = query + "left join meetings m on m.userid = u.id and m.leadid = cd.id\r\n";
            query = query + "left join meetingsresult mmm on mmm.ID = m.meetingresid left join salesdetails sd on sd.salesheader_id = sh.id \r\n";
            query = query + "left join releaseschedule rs on rs.id = sd.release_id \r\n";
            // ids goes straight into the IN list. The later Replace looks for a token this text
            // does not contain.
            query = query + "where (cd.clientStatus is null or cd.clientStatus in(1,5,6,7,8,9,10,12)) and sh.active = 'Y' and stage = 'P' and cd.id in(" + ids + ") order by cd.companyname";

            query = query.Replace("@idsstr", ids);
            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(nonactive);
            return nonactive;
        }

        /// <summary>
        /// Returns the magazine sales lines that the given contacts placed in one mailing year.
        /// Unlike the queries above, 'P' is not excluded, and there is no IS NULL branch, so lines
        /// with a null contractCanceled fail the comparisons and drop out.
        /// </summary>
        public DataTable GetNonActiveMagClients(string ids, int year)
        {
            DataTable nonactive = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();

            comm.Connection = conne;

            // @idsstr is a text token swapped for the raw id list below, not a SQL parameter.
            string query = "select cd.id, cd.companyname, rs.mailingYear, sd.id, rs.displaycode, sd.contractCanceled from salesdetails sd\r\nleft join salesheader sh on sh.id = sd.salesheader_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join releaseschedule rs on rs.id = sd.release_id\r\nwhere sh.lead_id in(@idsstr) and rs.mailingYear = " + year.ToString() + " and sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D' order by cd.companyname";

            query = query.Replace("@idsstr", ids);
            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(nonactive);
            return nonactive;
        }

        /// <summary>
        /// Returns the envelope orders the given contacts placed in one mailing year. The status
        /// filter works as in GetNonActiveMagClients: 'P' is kept, and null statuses drop out.
        /// </summary>
        public DataTable GetNonActiveEnvClients(string ids, int year)
        {
            DataTable nonactive = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();

            comm.Connection = conne;

            string query = "select cd.id, cd.companyname, eo.order_num, eo.status, em.code from envelope_order eo\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nwhere sh.lead_id in(@idsstr) and em.mailingyear = " + year.ToString() + " and eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' order by cd.companyname";

            query = query.Replace("@idsstr", ids);
            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(nonactive);
            return nonactive;
        }

        /// <summary>
        /// Returns cover report rows that have no company, meaning a null or all-blank Company
        /// value, for active envelope areas of the mailing's own year. An optional comma-separated
        /// list limits the covers.
        /// </summary>
        public DataTable GetAvalCoversOnly(string selected_covers)
        {
            string covers_cond_str;
            covers_cond_str = "";

            // With no selection the placeholder is replaced by an empty string, so no cover filter
            // is applied.
            if (selected_covers.Trim() != string.Empty)
            {
                covers_cond_str = " and crt.CoverID in(" + selected_covers + ") ";
            }

            // Sorting by DATALENGTH before Zone puts shorter zone codes first, so "Z2" comes
            // before "Z10", which plain text order would reverse. ZZZ joins zone and tag with a
            // space.
            string query = "select distinct DATALENGTH(crt.zone), crt.MailingName, crt.zone, crt.Zone + ' ' +  ea.tag as ZZZ, ea.tag, ea.campaign, crt.qty, crt.CoverName from CoversRepTable crt\r\nleft join envelope_area ea on ea.zone = crt.Zone\r\nleft join envelope_mailing em on em.id = crt.MailingId\r\nwhere (company is null or DATALENGTH(Ltrim(Rtrim(company))) = 0) and ea.active = 'Y' and ea.Year = em.mailingyear and crt.SH_Active = 'Y' @covers_cond_str\r\norder by MailingName, campaign, DATALENGTH(crt.zone),  crt.Zone";
            query = query.Replace("@covers_cond_str", covers_cond_str);
            DataTable final_data_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conne;
            comm.CommandText = query;

            SqlDataAdapter daf = new SqlDataAdapter(comm);
            daf.Fill(final_data_tbl);

            return final_data_tbl;
        }

        // the zones still free in the covers of a report that GetCoversDataNew built
        public DataTable GetAvalCoversOnlyNew(int year, DataTable covers_dt)
        {
            // Collects each distinct, non-blank CoverID from covers_dt, so the free-cover query
            // covers exactly the covers in that report.
            List<string> cover_ids = new List<string>();
            foreach (DataRow r in covers_dt.Rows)
            {
                string id = r["CoverID"].ToString();
                if (id.Trim() != string.Empty && !cover_ids.Contains(id))
                    cover_ids.Add(id);
            }
            // the zones of that year's envelope areas only
            List<string> zones = GetZonesForCovers("", year.ToString()).Select(p => p.Zone).ToList();
            // The ids are joined with commas and passed through ToSafeIdList before being used as
            // the cover filter.
            DataTable aval = GetAvalCoversOnly(ToSafeIdList(string.Join(",", cover_ids)));
            // Select() returns a separate array of rows, so removing rows from aval inside the
            // loop does not disturb the iteration. Zone matching is exact and case-sensitive in
            // C#.
            foreach (DataRow r in aval.Select().Where(p => !zones.Contains(p["zone"].ToString())))
                aval.Rows.Remove(r);
            return aval;
        }

        /// <summary>
        /// Uses the zones GetZonesForCovers returns for the campaign and year as the zone list.
        /// </summary>
        public DataTable GetCoversData(string mailings, string camp, string year, string selected_covers)
        {
            return GetCoversDataNew(mailings, camp, year, selected_covers, GetZonesForCovers(camp, year));
        }

        // the covers report over the zones that the picker chose
        public DataTable GetCoversDataNew(string mailings, string camp, string year, string selected_covers, List<EnvelopsArea> zones_list)
        {
            // Each step depends on the one before it. The working table is cleared first, then
            // filled with every mailing × zone × cover row, and only then annotated from orders
            // and dockets. The final select reads only the rows that the update left with
            // SH_Active 'Y'. year must be an integer string, or Convert.ToInt32 throws.
            List<EnvelopsMailing> mailings_list;
            List<EnvCoverDTO> covers;
            List<CoverDockets> cover_dockets_for_the_period;
            List<CoversREPDTO> orders_list;

            DeleteCoversRepData();
            mailings_list = GetMailingsForCovers(mailings);
            // A null or empty picker selection falls back to the campaign and year zones, so the
            // report is never built over zero zones by omission.
            if (zones_list == null || zones_list.Count == 0)
                zones_list = GetZonesForCovers(camp, year);
            covers = GetCoversForReport();

            cover_dockets_for_the_period = GetCoverDocketsByYear(Convert.ToInt32(year));
            // Must run after DeleteCoversRepData. Otherwise the new rows would sit beside an
            // earlier run's rows, and the later update would annotate both.
            BuildConstantDataCoversRep(mailings_list, zones_list, covers);

            // Loads all cover orders with a live status, for any year. Matching to report rows
            // happens by mailing, cover and zone inside UpdateCoversRepTable.
            orders_list = GetCoversOrders();
            UpdateCoversRepTable(orders_list, cover_dockets_for_the_period, Convert.ToInt32(year));

            return GetFinalCoversRepData(selected_covers);

        }

        /// <summary>
        /// Maps each envelope_cover_docket row for the year to a CoverDockets entry of mailing id,
        /// zone and docket number. A null mailingID or DocketNum throws during conversion.
        /// </summary>
        private List<CoverDockets> GetCoverDocketsByYear(int year)
        {
            List<CoverDockets> cover_dockets_for_the_period = new List<CoverDockets>();
            string query;
            query = "select * from envelope_cover_docket where year = " + year.ToString();
            DataTable mail_docket_for_year_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conne;
            comm.CommandText = query;

            SqlDataAdapter daf = new SqlDataAdapter(comm);
            daf.Fill(mail_docket_for_year_tbl);

            for (int i = 0; i < mail_docket_for_year_tbl.Rows.Count; i++)
            {
                var anteMem = new CoverDockets();
                anteMem.MailingID = Convert.ToInt32(mail_docket_for_year_tbl.Rows[i]["mailingID"].ToString());
                anteMem.Zone = mail_docket_for_year_tbl.Rows[i]["Zone"].ToString();
                anteMem.Docket = Convert.ToInt32(mail_docket_for_year_tbl.Rows[i]["DocketNum"].ToString());
                cover_dockets_for_the_period.Add(anteMem);
            }

            return cover_dockets_for_the_period;
        }

        /// <summary>
        /// Reads back only rows whose SH_Active is 'Y'. An empty selection returns every cover,
        /// otherwise only the listed CoverIDs.
        /// </summary>
        private DataTable GetFinalCoversRepData(string selected_covers)
        {
            string query;
            if (selected_covers.Trim() == string.Empty)
            {
                query = "select * from CoversRepTable where SH_Active = 'Y'";
            }
            else
            {
                query = "select * from CoversRepTable where SH_Active = 'Y' and CoverID in(" + selected_covers + ")";
            }

            DataTable final_data_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conne;
            comm.CommandText = query;

            SqlDataAdapter daf = new SqlDataAdapter(comm);
            daf.Fill(final_data_tbl);

            return final_data_tbl;
        }

        /// <summary>
        /// Returns the campaign of the first active envelope area with this zone and year, or "" if
        /// none matches. top(1) has no ORDER BY, so with several matches which row wins is not
        /// fixed.
        /// </summary>
        private string GetCampaignByZone(string zone, int year)
        {
            string campaign;
            campaign = "";
            string query = "select top(1) campaign from envelope_area where zone = @zone and year = " + year.ToString() + " and active = 'Y'";
            DataTable area_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conne;
            comm.CommandText = query;
            comm.Parameters.AddWithValue("@zone", zone);

            SqlDataAdapter daf = new SqlDataAdapter(comm);
            daf.Fill(area_tbl);

            if (area_tbl.Rows.Count > 0)
            {
                campaign = area_tbl.Rows[0]["campaign"].ToString();
            }

            return campaign;
        }

        /// <summary>
        /// Returns the active flag of the envelope release schedule for this mailing, campaign and
        /// year. It defaults to "Y" when no schedule row exists, so unscheduled mailings stay in
        /// the final report.
        /// </summary>
        private string GetSGSchedule(string camp, int mailing_id, int year)
        {
            string active_val;
            active_val = "";
            string query = "select active from envelope_release_schedule where mailing_id = " + mailing_id.ToString() + " and campaign = @camp and year = " + year;
            DataTable area_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conne;
            comm.CommandText = query;
            comm.Parameters.AddWithValue("@camp", camp);

            SqlDataAdapter daf = new SqlDataAdapter(comm);
            daf.Fill(area_tbl);

            if (area_tbl.Rows.Count == 0)
            {
                active_val = "Y";
            }
            else
            {
                active_val = area_tbl.Rows[0]["active"].ToString();
            }

            return active_val;
        }

        /// <summary>
        /// Loads all of CoversRepTable, changes the rows in memory, and writes them back in one
        /// adapter.Update. Each row costs a campaign query and a schedule query, plus an approval
        /// query when a docket is found.
        /// </summary>
        private void UpdateCoversRepTable(List<CoversREPDTO> orders_list, List<CoverDockets> dockets_list, int year)
        {
            int mailing_id;
            int cover_id;
            string zone;
            string campaign;
            string active;
            var covers_rep_query = "select * from CoversRepTable";

            using (var sqlConnection = new SqlConnection(m_conn_str))
            using (var adapter = new SqlDataAdapter(new SqlCommand(covers_rep_query, sqlConnection)))
            using (var data_set = new DataSet())
            {
                adapter.Fill(data_set, "CoversRepTable");
                // Building the command builder attaches it to the adapter, which is what lets
                // Update generate the UPDATE statements. The table needs a primary key for those
                // updates to be generated.
                var cb = new SqlCommandBuilder(adapter);

                for (int i = 0; i < data_set.Tables["CoversRepTable"].Rows.Count; i++)
                {
                    string approval;
                    mailing_id = Convert.ToInt32(data_set.Tables["CoversRepTable"].Rows[i]["MailingID"].ToString());
                    cover_id = Convert.ToInt32(data_set.Tables["CoversRepTable"].Rows[i]["CoverID"].ToString());
                    zone = data_set.Tables["CoversRepTable"].Rows[i]["Zone"].ToString();

                    // When the zone has no active area this year, campaign is "", and the schedule
                    // lookup then searches for an empty campaign.
                    campaign = GetCampaignByZone(zone, year);
                    active = GetSGSchedule(campaign, mailing_id, year);

                    approval = "";
                    string doc_val;
                    doc_val = "Unknown";

                    // Find Dockets
                    var temppage = dockets_list.Where(p => p.MailingID == mailing_id && p.Zone == zone).FirstOrDefault();

                    // Dockets are matched by mailing id and exact zone text. Without a match the
                    // row's docket stays "Unknown", and approval stays "".
                    if (temppage == null)
                    {
                        doc_val = "Unknown";
                    }
                    else
                    {
                        doc_val = temppage.Docket.Value.ToString();
                        // Docket.Value is always set here, because GetCoverDocketsByYear fills
                        // Docket for every entry. A docket with no approval row for this cover
                        // counts as "N".
                        var approval_tml = GetCoversAppr(temppage.Docket.Value, cover_id);
                        if (approval_tml.Rows.Count == 0)
                        {
                            approval = "N";
                        }
                        else
                        {
                            approval = approval_tml.Rows[0]["Approval"].ToString();
                        }
                    }

                    // SH_Active is written on every row, whether or not a company matches, so the
                    // final select's filter depends on this step.
                    data_set.Tables["CoversRepTable"].Rows[i]["SH_Active"] = active;

                    // Find Company
                    var tempCo = orders_list.Where(p => p.mailing_id == mailing_id && p.cover_id == cover_id && ZoneListHas(p.zones, zone)).FirstOrDefault();

                    // Company, Dockets and Approval are written only when a live order covers this
                    // mailing, cover and zone. Unmatched rows keep an empty Company, which
                    // GetAvalCoversOnly treats as free.
                    if (tempCo != null)
                    {
                        data_set.Tables["CoversRepTable"].Rows[i]["Company"] = tempCo.company_name;
                        data_set.Tables["CoversRepTable"].Rows[i]["Dockets"] = doc_val;
                        data_set.Tables["CoversRepTable"].Rows[i]["Approval"] = approval;
                    }
                }
                // Only rows changed above are sent back to the database.
                adapter.Update(data_set, "CoversRepTable");
            }
        }

        /// <summary>
        /// An order's zones field can list several zones separated by commas or semicolons. For
        /// example, "A1; B2,C3" contains "B2" once both sides are trimmed. A null on either side
        /// gives false.
        /// </summary>
        private static bool ZoneListHas(string zones, string zone)
        {
            return zones != null && zone != null && zones.Split(new[] { ',', ';' }).Any(z => z.Trim() == zone.Trim());
        }

        /// <summary>
        /// Loads cover orders whose status is not one of the seven excluded letters. A null status
        /// fails those comparisons, so such orders are not loaded. A null mailing_id or cover_id
        /// throws during conversion.
        /// </summary>
        private List<CoversREPDTO> GetCoversOrders()
        {
            List<CoversREPDTO> all_cover_orders;
            string cover_orders_query = "select eco.mailing_id, eco.cover_id, eco.zones, eco.docket, cd.companyname, eco.approval  from envelope_cover_order eco\r\nleft join salesheader sh on sh.id = eco.header\r\nleft join contactdetails cd on cd.id = sh.lead_id where eco.status <> 'C' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'R' and eco.status <> 'S' and eco.status <> 'D'";
            DataTable cover_order_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conne;
            comm.CommandText = cover_orders_query;

            SqlDataAdapter daf = new SqlDataAdapter(comm);
            daf.Fill(cover_order_tbl);

            all_cover_orders = new List<CoversREPDTO>();

            for (int i = 0; i < cover_order_tbl.Rows.Count; i++)
            {
                var mem = new CoversREPDTO();
                mem.mailing_id = Convert.ToInt32(cover_order_tbl.Rows[i]["mailing_id"].ToString());
                mem.cover_id = Convert.ToInt32(cover_order_tbl.Rows[i]["cover_id"].ToString());
                mem.zones = cover_order_tbl.Rows[i]["zones"].ToString();
                mem.company_name = cover_order_tbl.Rows[i]["companyname"].ToString();
                mem.docket = cover_order_tbl.Rows[i]["Docket"].ToString();
                mem.approval = cover_order_tbl.Rows[i]["Approval"].ToString();
                all_cover_orders.Add(mem);
            }

            return all_cover_orders;

        }

        /// <summary>
        /// Adds one CoversRepTable row per mailing, zone and cover. For example, 2 mailings, 3
        /// zones and 4 covers give 24 new rows. Each row carries the zone's circulation as QTY, and
        /// the Company, Dockets and Approval columns are left for UpdateCoversRepTable.
        /// </summary>
        private void BuildConstantDataCoversRep(List<EnvelopsMailing> mailings_list, List<EnvelopsArea> zones_list, List<EnvCoverDTO> covers)
        {
            int id;
            string Mailing_Code;
            string zone;
            int qty;
            var covers_rep_query = "select * from CoversRepTable";

            using (var sqlConnection = new SqlConnection(m_conn_str))
            using (var adapter = new SqlDataAdapter(new SqlCommand(covers_rep_query, sqlConnection)))
            using (var data_set = new DataSet())
            {
                // The existing rows are loaded so the table has its schema. They are unchanged, so
                // Update inserts only the newly added rows.
                adapter.Fill(data_set, "CoversRepTable");
                var cb = new SqlCommandBuilder(adapter);

                for (int i = 0; i < mailings_list.Count; i++)
                {
                    id = mailings_list[i].Id;
                    Mailing_Code = mailings_list[i].Code;

                    for (int j = 0; j < zones_list.Count; j++)
                    {
                        zone = zones_list[j].Zone;
                        // A zone without a circulation value throws an InvalidOperationException
                        // here, before anything is written.
                        qty = zones_list[j].Circulation.Value;

                        for (int m = 0; m < covers.Count; m++)
                        {
                            int cover_ID;
                            string cover_name;
                            cover_ID = covers[m].ID;
                            cover_name = covers[m].Name;

                            DataRow dr = data_set.Tables["CoversRepTable"].NewRow();
                            dr["MailingId"] = id;
                            dr["MailingName"] = Mailing_Code;
                            dr["Zone"] = zone;
                            dr["QTY"] = qty;
                            dr["CoverID"] = cover_ID;
                            dr["CoverName"] = cover_name;
                            data_set.Tables["CoversRepTable"].Rows.Add(dr);
                        }

                    }
                }
                adapter.Update(data_set, "CoversRepTable");
            }
        }

        /// <summary>
        /// Maps envelope_mailing rows to mailing id and code. mailings is pasted into the IN list
        /// as is, so it must be a non-empty comma-separated list of ids.
        /// </summary>
        private List<EnvelopsMailing> GetMailingsForCovers(string mailings)
        {

            List<EnvelopsMailing> mailings_list;
            mailings_list = new List<EnvelopsMailing>();
            DataTable mailings_tbl = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();

            comm.Connection = conne;

            string query = "select * from envelope_mailing where id in (" + mailings + ")";

            comm.CommandText = query;
            SqlDataAdapter da = new SqlDataAdapter(comm);
            da.Fill(mailings_tbl);

            for (int i = 0; i < mailings_tbl.Rows.Count; i++)
            {
                EnvelopsMailing mem = new EnvelopsMailing();
                mem.Id = Convert.ToInt32(mailings_tbl.Rows[i]["id"].ToString());
                mem.Code = mailings_tbl.Rows[i]["code"].ToString();
                mailings_list.Add(mem);
            }

            return mailings_list;
        }
    }
}
