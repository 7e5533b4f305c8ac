/*
 * Reads and writes CRM data in SQL Server: active opportunities for a user, upcoming magazine
 * mailings that still have room under exclusivity limits, contact-detail sync through a stored
 * procedure, error logging, email opt-out and job-board summaries. Most readers build SQL text,
 * run it against m_conn_str (or through querySql), and copy each DataRow into a DTO by parsing the
 * column's ToString, so a DBNull arrives as an empty string. GetJobBoards picks which boards to
 * fill from letters in its type argument. When mdi is 1, GetMagazineBoard calls GetMagDetails once
 * per board row to attach per-company approval figures. Writers open their own connection inside a
 * using block for each call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;
using static VELNOZO.CRM.Utils.Extensions;
using System.Security.Cryptography;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns active opportunities with rep, supervisor, client and latest stage. mdi picks
        /// the filter: 4 keeps opportunities whose rep's supervisor is user_id, 0 and 5 keep all of
        /// them, and any other value keeps those whose header is assigned to user_id.
        /// </summary>
        public List<OpportunityListModel> getOpportunitiesByUser(int user_id, int mdi)
        {
            // Each TOP 1 subquery, ordered by id descending, takes the stage row with the highest
            // id as the current stage and reads its creation time; an opportunity with no stage
            // rows gets NULL for both. The inner joins drop opportunities whose header lacks an
            // existing assigned user, a supervisor of that user, or a lead contact.
            string sql = @"SELECT so.*,(SELECT TOP 1 opportunitystage_id FROM salesheader_opportunity_stage WHERE opportunity_id = so.id ORDER BY id DESC) AS recent_stage_id,
                           (SELECT TOP 1 date_created FROM salesheader_opportunity_stage WHERE opportunity_id = so.id ORDER BY id DESC) AS recent_stage_created,
                           u.id as rep_id,(u.fname + ' ' + u.lname) as rep_name,u_supervisor.id as supervisor_id,(u_supervisor.fname + ' ' + u_supervisor.lname) as supervisor_name, 
                           cd.id AS client_id, cd.companyname 
                            FROM salesheader_opportunity so 
                            INNER JOIN salesheader sh 
                            ON so.salesheader_id = sh.id
                            INNER JOIN users u
                            ON u.id = sh.assignedto
                            INNER JOIN users u_supervisor
                            on u.supervisorId = u_supervisor.id
                            INNER JOIN contactdetails cd
                            ON cd.id = sh.lead_id
                            WHERE so.active = 1 ";
            // The WHERE clause is already open with so.active = 1, so each appended filter starts
            // with "and".
            switch (mdi)
            {
                case 4:
                    sql += " and u_supervisor.id = " + user_id;
                    break;
                case 0:
                case 5:
                    break;
                default:
                    sql += " and u.id = " + user_id;
                    break;
            }
            DataRowCollection rows = querySql(sql);

            List<OpportunityListModel> returnValue = new List<OpportunityListModel>();

            // Both a null and an empty row collection give back an empty list rather than null.
            if (rows != null && rows.Count > 0)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    DataRow row = rows[i];
                    OpportunityListModel model = new OpportunityListModel();
                    // A null row ends the whole call with null, discarding the models already
                    // built.
                    if (row == null) return null;
                    // TryParse sets its out argument to 0, false or DateTime.MinValue when it
                    // fails, so reusing these variables never carries a value over from the
                    // previous column; a NULL or unparsable column just yields the default.
                    int tmpInt = 0;
                    bool tmpBool = false;
                    decimal tmpDecimal = 0;
                    DateTime tmpDate = new DateTime();

                    Int32.TryParse(row["rep_id"].ToString(), out tmpInt);
                    model.RepID = tmpInt;
                    Int32.TryParse(row["supervisor_id"].ToString(), out tmpInt);
                    model.SupervisorID = tmpInt;

                    model.RepName = row["rep_name"].ToString();
                    model.SupervisorName = row["supervisor_name"].ToString();
                    DateTime reference;
                    // TimeSpan.Days truncates, so a stage created 10 days and 5 hours ago gives
                    // DaysInStage 10. A NULL recent_stage_created leaves reference at
                    // DateTime.MinValue, making DaysInStage the number of days since year 1,
                    // several hundred thousand.
                    DateTime.TryParse(row["recent_stage_created"].ToString(), out reference);
                    model.StageChanged = reference;
                    DateTime current = DateTime.Now;
                    model.DaysInStage = (current - reference).Days;

                    Int32.TryParse(row["id"].ToString(), out tmpInt);
                    model.ID = tmpInt;
                    Int32.TryParse(row["leadsource_id"].ToString(), out tmpInt);
                    model.LeadSourceID = tmpInt;
                    Int32.TryParse(row["leadsourcedetails_id"].ToString(), out tmpInt);
                    model.LeadSourceDetailID = tmpInt;
                    model.Name = row["name"].ToString();
                    decimal.TryParse(row["value"].ToString(), out tmpDecimal);
                    model.Value = tmpDecimal;
                    DateTime.TryParse(row["close_date"].ToString(), out tmpDate);
                    model.CloseDate = tmpDate;
                    DateTime.TryParse(row["date_created"].ToString(), out tmpDate);
                    model.DateCreated = tmpDate;
                    // Boolean.TryParse accepts only the words True or False, ignoring case and
                    // surrounding spaces; text such as "1" fails and leaves the flag false.
                    Boolean.TryParse(row["active"].ToString(), out tmpBool);
                    model.Active = tmpBool;
                    Boolean.TryParse(row["closed"].ToString(), out tmpBool);
                    model.Closed = tmpBool;
                    Boolean.TryParse(row["won"].ToString(), out tmpBool);
                    model.Won = tmpBool;
                    model.ContractNum = row["contract_num"].ToString();
                    tmpInt = 0;
                    Int32.TryParse(row["recent_stage_id"].ToString(), out tmpInt);
                    model.StageID = tmpInt;

                    // Unlike the other integer columns, ClientID goes through Convert.ToInt32,
                    // which throws on text that is not a number instead of defaulting to 0.
                    model.ClientID = Convert.ToInt32(row["client_id"].ToString());
                    model.CompanyName = row["companyname"].ToString();

                    returnValue.Add(model);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Lists active release-schedule mailings, optionally narrowed by comma-separated
        /// publication and area id lists and by year and month sets. It keeps only mailings where
        /// every category or page exclusivity limit that exists still exceeds the number of sales
        /// already counted against it.
        /// </summary>
        public List<MagMailingsData> GetMagazinesMailingsData(int rep_id, int client_id, int catag_id, string publication_id = "", int[] year = null, int[] month = null, string area="", int pagerequest = 0)
        {
            List<MagMailingsData> returnList = new List<MagMailingsData>();
            // Each number becomes text with a trailing space and is spliced into the SQL by string
            // Replace on the @...paramstr tokens; these tokens are never sent as SqlParameters.
            string repparamStr = rep_id.ToString() + " ";
            string clientparamStr = client_id.ToString() + " ";
            string categparamStr = catag_id.ToString() + " ";
            // A pagerequest of 0 still yields "0 ", so SoldByPage then counts sales details whose
            // pagerequest is 0.
            string pageparamStr = "0 ";
            if (pagerequest != 0) pageparamStr = pagerequest.ToString() + " ";
            string areaparamStr = "";
            // Each comma-separated piece is trimmed and run through Convert.ToInt32, so "3, 7"
            // becomes "in( 3,7)". Any empty or non-numeric piece, as in "3,,7", throws
            // FormatException before the query runs.
            if (area.Trim() != String.Empty)
            {
                areaparamStr = " and rs.area_id in( " + String.Join(",", area.Split(',').Select(s => Convert.ToInt32(s.Trim()))) + ") ";
            }

            string publparamStr = "";

            if (publication_id.Trim() != String.Empty)
            {
                publparamStr = " and rs.publication_id in( " + String.Join(",", publication_id.Split(',').Select(s => Convert.ToInt32(s.Trim()))) + ") ";
            }

            // SoldByCateg counts this release's sales details under the category whose
            // contractCanceled is the empty string, and SoldByPage counts those with the requested
            // page. ExclCateg and ExclPage read the limit for the publication and category or
            // page. As scalar subqueries they give NULL when no row matches and make SQL Server
            // raise an error when more than one distinct value exists.
            string sql_text = "select distinct RS.release_month_num, RS.id as release_id, ar.area, publ.name as PublicationName, RS.release_month, rs.circulation, rs.area_id,  rs.displaycode, rs.publication_id , rs.mailingyear,\r\n                (\r\n                select COUNT(*) from salesdetails sd\r\n                left join salesheader sh on sh.id = sd.salesheader_id\r\n                where sh.category_id = @categparamstr\r\n                and sd.release_id = rs.id and sd.contractCanceled = ''\r\n                ) as SoldByCateg,\r\n                (\r\n                   select distinct excl from ExlusiveAdminTable ex\r\n                   where ex.PublID = rs.publication_id and ex.CategID = @categparamstr\r\n                ) as ExclCateg,\r\n                (\r\n                select COUNT(*) from salesdetails sd\r\n                left join salesheader sh on sh.id = sd.salesheader_id\r\n                where sd.pagerequest = @pageparamstr\r\n                and sd.release_id = rs.id and sd.contractCanceled = ''\r\n                ) as SoldByPage,\r\n                (\r\n                   select distinct exclusive from exclusivePageAdminTable ex\r\n                   where ex.PublID = rs.publication_id and ex.PageID = @pageparamstr\r\n                ) as ExclPage\r\n\r\n                from releaseschedule rs\r\n                left join publications publ on publ.id = rs.publication_id\r\n                left join areas ar on ar.id = rs.area_id\r\n                where rs.active='Y' ";
            // The year and month filters apply only when both arrays are non-empty, and they act
            // as independent IN lists, so two years with months 1 and 12 match all four year-month
            // pairs. Otherwise only mailings from the current month of the current year onward are
            // kept; in month 6 that means months 6 to 12 of this year and every month of later
            // years.
            if (year != null && month != null && year.Length != 0 && month.Length != 0)
            {
                sql_text += " and rs.mailingyear IN (" + String.Join(",", year) + ") and rs.release_month_num IN (" + String.Join(",", month) + ") ";
            }else
            {
                sql_text += " and ( (rs.mailingyear = YEAR(GETDATE()) and rs.release_month_num >= MONTH(GETDATE())) OR rs.mailingyear > YEAR(GETDATE()) ) ";
            }

            // The publication and area fragments go after the year clause and before ORDER BY.
            // Replace is case-sensitive, so each token must match its lower-case spelling in the
            // SQL text exactly or it stays in the query.
            sql_text += "@publparamstr @areaparamstr\r\n            order by rs.mailingYear, rs.displaycode";
            sql_text = sql_text.Replace("@repparamstr", repparamStr);
            sql_text = sql_text.Replace("@clientparamstr", clientparamStr);
            sql_text = sql_text.Replace("@categparamstr", categparamStr);
            sql_text = sql_text.Replace("@pageparamstr", pageparamStr);

            sql_text = sql_text.Replace("@publparamstr", publparamStr);
            sql_text = sql_text.Replace("@areaparamstr", areaparamStr);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql_text, conn));
            // Fill opens the still-closed connection for the query and closes it again afterwards.
            adapter.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagMailingsData item = new MagMailingsData();
                item.MonthNum = Convert.ToInt32(dt.Rows[i]["release_month_num"].ToString());
                item.ID = Convert.ToInt32(dt.Rows[i]["release_ID"].ToString());
                item.AreaName = dt.Rows[i]["Area"].ToString();
                item.PublicationName = dt.Rows[i]["PublicationName"].ToString();
                item.MonthName = dt.Rows[i]["release_month"].ToString();
                item.Circulation = Convert.ToInt32(dt.Rows[i]["circulation"].ToString());
                item.AreaID = Convert.ToInt32(dt.Rows[i]["area_id"].ToString());
                item.MailingName = dt.Rows[i]["displaycode"].ToString();
                item.PublicationID = Convert.ToInt32(dt.Rows[i]["publication_id"].ToString());
                item.MailingYear = Convert.ToInt32(dt.Rows[i]["mailingyear"].ToString());
                string excl1 = dt.Rows[i]["ExclCateg"].ToString();
                string excl2 = dt.Rows[i]["ExclPage"].ToString();
                // A mailing with no limit on either side is available. Otherwise each side that
                // has a limit passes only if the limit minus the sold count is above zero, and a
                // side with no limit passes. For example, ExclCateg 3 with SoldByCateg 2 and no
                // page limit is available, but ExclCateg 2 with SoldByCateg 2 is not, since 2 - 2
                // = 0. A limit that is not integer text throws in Convert.ToInt32.
                if (excl1.Trim() == String.Empty && excl2.Trim() == String.Empty) item.IsAvailable = 1;
                else
                {
                    bool flag1 = true;
                    bool flag2 = true;
                    if (excl1.Trim() != String.Empty && excl2.Trim() == String.Empty)
                    {
                        flag2 = true;
                        if (Convert.ToInt32(excl1) - Convert.ToInt32(dt.Rows[i]["SoldByCateg"].ToString()) > 0)
                            flag1 = true;
                        else flag1 = false;
                    }
                    else if (excl1.Trim() == String.Empty && excl2.Trim() != String.Empty)
                    {
                        flag1 = true;
                        if (Convert.ToInt32(excl2) - Convert.ToInt32(dt.Rows[i]["SoldByPage"].ToString()) > 0)
                            flag2 = true;
                        else flag2 = false;
                    }
                    else
                    {
                        if (Convert.ToInt32(excl1) - Convert.ToInt32(dt.Rows[i]["SoldByCateg"].ToString()) > 0)
                            flag1 = true;
                        else flag1 = false;

                        if (Convert.ToInt32(excl2) - Convert.ToInt32(dt.Rows[i]["SoldByPage"].ToString()) > 0)
                        flag2 = true;
                        else flag2 = false;
                    }

                    if (flag1 && flag2) item.IsAvailable = 1;
                    else item.IsAvailable = 0;

                }

                returnList.Add(item);

            }

            // Items are built for every row and the unavailable ones are then dropped, so the
            // result keeps the query's order by mailing year and display code.
            returnList = returnList.Where(p => p.IsAvailable == 1).ToList();


            return returnList;
        }

        /// <summary>
        /// Writes NSInternalID into NS_ClientID of the contact row whose id equals ID, using real
        /// SQL parameters. If no row matches, nothing changes and no error is raised.
        /// </summary>
        public void UpdateContactDetailFromNS(WEBContactDetails2 nsContactData)
        {
            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                connection.Open();
                string query = "Update contactdetails set NS_ClientID = @NSInternalID where id = @ContactDetailId";
                command.CommandText = query;
                command.Parameters.AddWithValue("@NSInternalID", nsContactData.NSInternalID);
                command.Parameters.AddWithValue("@ContactDetailId", nsContactData.ID);
                command.ExecuteNonQuery();
            }
        }

        public void CreateUpdateContactDetailFromNS(ContactDetailsNS item)
        {
            // Wrapping the single item in a one-element list lets it go through the same
            // ToDataTable and stored-procedure path as the multi-row method. For a table-valued
            // parameter, the table's columns must fit the table type the procedure declares.
            DataTable table = new List<ContactDetailsNS> { item }.ToDataTable();

            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();
                SqlCommand command = new SqlCommand("CreateOrUpdateContactDetailFromNS", connection);
                command.CommandType = CommandType.StoredProcedure;
                var parameter = command.Parameters.AddWithValue("@ListOfContactDetail", table);
                // Structured sends the DataTable to CreateOrUpdateContactDetailFromNS as a
                // table-valued parameter, so all rows reach the procedure in one call.
                parameter.SqlDbType = SqlDbType.Structured;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sends the whole list to the same stored procedure in a single call, instead of calling
        /// it once per contact.
        /// </summary>
        public void CreateUpdateMultipleContactDetailFromNS(List<ContactDetailsNS> list)
        {
            DataTable table = list.ToDataTable();

            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();
                SqlCommand command = new SqlCommand("CreateOrUpdateContactDetailFromNS", connection);
                command.CommandType = CommandType.StoredProcedure;
                var parameter = command.Parameters.AddWithValue("@ListOfContactDetail", table);
                parameter.SqlDbType = SqlDbType.Structured;
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// type is trimmed, upper-cased and searched for letters, so "mi" fills the magazine and
        /// insert boards and "MS" fills the magazine and solo boards. Boards whose letter is absent
        /// keep their default values in the returned DTO. rep_id is passed to each board reader
        /// after mdi.
        /// </summary>
        public WebJobBoardDTO GetJobBoards(string from, string to, string type, int rep_id, int mdi)
        {
            WebJobBoardDTO dto = new WebJobBoardDTO();
            if (type.Trim().ToUpper().Contains("M"))
            {
                dto.MagazineBoardData = GetMagazineBoard(from, to, mdi, rep_id);

            }

            if (type.Trim().ToUpper().Contains("I"))
            {
                dto.InsBoardData = GetInsBoard(from, to, mdi, rep_id);

            }

            if (type.Trim().ToUpper().Contains("S"))
            {
                dto.SoloBoardData = GetSoloBoard(from, to, mdi, rep_id);

            }
            return dto;
        }

        public void logMessage(string message, string stackTrace, string user = "web api")
        {
            // GETDATE() stamps the row with the database server's clock. Config.VERSION records
            // the running version with each message, and user defaults to "web api".
            string insertString = @"INSERT INTO ErrorsTable(CRMUser,ExcMessage,ExcTrace,Ver,Date) VALUES (@user, @message, @trace, @version, GETDATE())";
            using (SqlConnection cnn = new SqlConnection(m_conn_str))
            {
                using (SqlCommand cmd = new SqlCommand(insertString, cnn))
                {
                    cmd.Parameters.AddWithValue("@user", user);
                    cmd.Parameters.AddWithValue("@message", message);
                    cmd.Parameters.AddWithValue("@trace", stackTrace);
                    cmd.Parameters.AddWithValue("@version", Config.VERSION);
                    cnn.Open();
                    // Any database error here is thrown to the caller, so a failed log write can
                    // replace the exception being logged.
                    cmd.ExecuteNonQuery();
                    cnn.Close();
                }
            }
        }


        /// <summary>
        /// Sets Opt_Out on every contact row whose email equals the argument, so duplicate emails
        /// are all opted out. A null email is sent as an empty string and then matches only rows
        /// whose email is empty.
        /// </summary>
        public void setOptOutByEmail(string email)
        {
            string sql = "update contactdetails set Opt_Out=1 where email=@email";
            using (SqlConnection cnn = new SqlConnection(m_conn_str))
            {
                SqlCommand cmd = new SqlCommand(sql, cnn);
                cmd.Parameters.AddWithValue("@email", email ?? "");
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

            }
        }
        #region private_mags_functions
        /// <summary>
        /// For one mailing, identified by month, publication, tag, group and assigned rep, returns
        /// one entry per product-and-company group. Each entry's Status holds the percentage of its
        /// production rows that have art_so set.
        /// </summary>
        private List<WebDetailsData> GetMagDetails(string from, string to, int month_num, int publ_id, int mailing_tag_id, int mailing_group, int assign_to)
        {
            List<WebDetailsData> returnValue = new List<WebDetailsData>();

            List<TempMagData> list1 = new List<TempMagData>();

            // A pagerequest of 0 means the product is the ad size; otherwise it is the requested
            // page. appr is 1 when art_so is not NULL. The sd.id = p.salesdetail_id test in the
            // WHERE clause keeps only sales details that have a production row, despite the left
            // joins. Headers must be in stage 'P', and the listed contractCanceled codes are
            // excluded, with NULL allowed.
            string sqlCom = @"select distinct p.salesdetail_id, cd.id, cd.companyname,sh.assignedto, rs.displaycode, case sd.pagerequest when 0 then sd.adsize else sd.pagerequest end as Product , case when p.art_so IS NULL  then 0 else 1 end as appr,
case sd.pagerequest when 0 then ad.adsizedesc else pg.page end as ProductStr,
case sd.pagerequest when 0 then ad.adsizedesc + ' ' + cd.companyname else pg.page + ' ' + cd.companyname end as ProductGroup

from releaseschedule rs 
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
left join publications publ on publ.id = rs.publication_id
left join salesdetails sd on sd.release_id = rs.id
left join salesheader sh on sh.id = sd.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
left join production p on p.salesdetail_id = sd.id
left join adsize ad on ad.adsize = sd.adsize
left join pagerequest pg on pg.id = sd.pagerequest

where  rs.release_month_num = @monthparam and rs.publication_id = @publparam and rs.MailingTagID = @tagparam and sd.id = p.salesdetail_id
and CAST(rs.CPWeek as DATE) between @fromstrparam and @tostrparam and rs.mailingGroup = @groupparam and sh.assignedto = @assignparam
and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null)
and sh.stage = 'P' order by cd.companyname";
            // The integer filters are spliced in as text, while @fromstrparam and @tostrparam stay
            // real SqlParameters. The Replace calls must run before the SqlCommand is built from
            // sqlCom.
            sqlCom = sqlCom.Replace("@monthparam", month_num.ToString());
            sqlCom = sqlCom.Replace("@publparam", publ_id.ToString());
            sqlCom = sqlCom.Replace("@tagparam", mailing_tag_id.ToString());
            sqlCom = sqlCom.Replace("@groupparam", mailing_group.ToString());
            sqlCom = sqlCom.Replace("@assignparam", assign_to.ToString());


            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(sqlCom, conn);
            // from and to are sent as strings and converted to dates by SQL Server for the BETWEEN
            // test, so text it cannot convert makes the query fail.
            command.Parameters.AddWithValue("@fromstrparam", from ?? "");
            command.Parameters.AddWithValue("@tostrparam", to ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            adapter.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TempMagData item = new TempMagData();
                item.CompanyName = dt.Rows[i]["companyname"].ToString();
                item.ProductGroup = dt.Rows[i]["ProductGroup"].ToString();
                item.ProductStr = dt.Rows[i]["ProductStr"].ToString();
                item.Appr = dt.Rows[i]["appr"].ToString();
                list1.Add(item);
            }

            // Rows are grouped by ProductGroup, the product text plus company name. DISTINCT in
            // the SQL includes salesdetail_id, so each sales detail counts once in its group.
            List<List<TempMagData>> list2 = list1.GroupBy(u => u.ProductGroup).Select(grp => grp.ToList()).ToList();

            for (int i = 0; i < list2.Count; i++)
            {
                List<TempMagData> curr_list = list2[i];
                // GroupBy never yields an empty group, so total is at least 1 and the division is
                // always defined. For example, 4 rows with 3 approved give 3 * 100 / 4 = 75, which
                // is stored as "75".
                int total = curr_list.Count;
                int appr_minus = curr_list.Count(p => p.Appr == "1");
                decimal val = 0;

                val = appr_minus * 100m / total;
                val = decimal.Round(val, 2);

                WebDetailsData detailsItem = new WebDetailsData();
                // Company and product come from the first row of the group; every row in it shares
                // the same ProductGroup text.
                detailsItem.CompanyName = curr_list[0].CompanyName;
                detailsItem.Product = curr_list[0].ProductStr;
                detailsItem.Docket = "";
                detailsItem.Status = val.ToString();

                returnValue.Add(detailsItem);
            }


            return returnValue;
        }

        /// <summary>
        /// Returns one row per mailing group, publication, tag and release month whose CP week
        /// falls between from and to. Each row carries the earliest CP week and due date, an upload
        /// percentage of Done over Tot, and an approval percentage of Appr over Appr plus NotAppr.
        /// </summary>
        private List<WebMagazineJobBoard> GetMagazineBoard(string from, string to, int mdi, int user_id)
        {
            List<WebMagazineJobBoard> retList = new List<WebMagazineJobBoard>();

            // Tot counts active schedules of the same group, month, publication and tag in the
            // range. Done counts RSProduction rows on those schedules whose status DoneFlag is
            // 'D'. Appr and NotAppr count production rows with art_so set or NULL, excluding
            // contractCanceled codes C and P. The outer WHERE excludes a longer list of codes.
            string sqlCom = @"select distinct rs.mailingGroup, publ.name as DDD, RS.release_month_num, rs.publication_id, rs.MailingTagID, (publ.name + '-' + mt.Name + '-' + rs.release_month) as Name, MIN(CAST(rs.CPWeek as DATE)) as MINCP, MIN(CAST(rs.due_date as DATE)) as MINDEAD,
(
select COUNT(*) 
from releaseschedule rs1 where rs1.mailingGroup = rs.mailingGroup and rs1.release_month_num = rs.release_month_num and rs.publication_id = rs1.publication_id and  rs1.MailingTagID = rs.MailingTagID and rs1.active = 'Y' and CAST(rs1.CPWeek as DATE) between @fromstrparam and @tostrparam
) as Tot, 
(
select count(*) from RSProduction rsp
left join RSStatus rss on rss.ID = rsp.StatusID
left join releaseschedule rs1 on rs1.id = rsp.ReleaseID where rs1.mailingGroup = rs.mailingGroup and rs1.release_month_num = rs.release_month_num and rs.publication_id = rs1.publication_id and rs1.MailingTagID = rs.MailingTagID and rss.DoneFlag = 'D' and rs1.Active = 'Y' and CAST(rs1.CPWeek as DATE) between @fromstrparam and @tostrparam  ) As Done,
(
   select COUNT(*)  from production pr2
left join salesdetails sd2 on sd2.id = pr2.salesdetail_id
left join releaseschedule rs2 on rs2.id = sd2.release_id
where pr2.art_so is null and rs2.mailingGroup = rs.mailingGroup and rs2.release_month_num = rs.release_month_num and rs2.publication_id = rs.publication_id and rs2.active = 'Y' and rs2.MailingTagID = rs.MailingTagID and CAST(rs2.CPWeek as DATE) between @fromstrparam and @tostrparam
and ((sd2.contractCanceled <> 'C' and  sd2.contractCanceled <> 'P') or sd2.contractCanceled is null)
) as NotAppr, 
(
   select COUNT(*)  from production pr2
left join salesdetails sd2 on sd2.id = pr2.salesdetail_id
left join releaseschedule rs2 on rs2.id = sd2.release_id
where pr2.art_so is not null and rs2.mailingGroup = rs.mailingGroup and rs2.release_month_num = rs.release_month_num and rs2.publication_id = rs.publication_id and rs2.MailingTagID = rs.MailingTagID and rs2.Active = 'Y' and CAST(rs2.CPWeek as DATE) between @fromstrparam and @tostrparam
and ((sd2.contractCanceled <> 'C' and  sd2.contractCanceled <> 'P') or sd2.contractCanceled is null)
) as Appr


from releaseschedule rs
left join Magazines_Tag mt on mt.ID = rs.MailingTagID
left join publications publ on publ.id = rs.publication_id
left join salesdetails sd on sd.release_id = rs.id
left join production pr on pr.salesdetail_id = sd.id


where CAST(rs.CPWeek as DATE) between @fromstrparam and @tostrparam and ((sd.contractCanceled <> 'C' and  sd.contractCanceled <> 'P' and  sd.contractCanceled <> 'L' and  sd.contractCanceled <> 'Q' and  sd.contractCanceled <> 'R' and  sd.contractCanceled <> 'S' and  sd.contractCanceled <> 'D') or sd.contractCanceled is null)
group by rs.mailingGroup, publ.name, mt.Name, rs.MailingTagID, rs.publication_id, rs.release_month, rs.release_month_num
order by DDD, rs.release_month_num";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(sqlCom, conn);
            command.Parameters.AddWithValue("@fromstrparam", from ?? "");
            command.Parameters.AddWithValue("@tostrparam", to ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(command);
            adapter.Fill(dt);


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string datetmp = "";


                WebMagazineJobBoard rtnobj = new WebMagazineJobBoard();

                rtnobj.Name = dt.Rows[i]["Name"].ToString();

                // MIN returns NULL when no date exists, which ToString turns into an empty string;
                // non-empty values are parsed and reformatted as yyyy-MM-dd.
                datetmp = dt.Rows[i]["MINDEAD"].ToString();
                if (datetmp == String.Empty)
                {
                    rtnobj.ArtWorkDeadLine = "";
                }
                else
                {
                    DateTime mindate = Convert.ToDateTime(datetmp);
                    rtnobj.ArtWorkDeadLine = mindate.ToString("yyyy-MM-dd");
                }

                datetmp = dt.Rows[i]["MINCP"].ToString();
                if (datetmp == String.Empty)
                {
                    rtnobj.CPDate = "";
                }
                else
                {
                    DateTime mindate = Convert.ToDateTime(datetmp);
                    rtnobj.CPDate = mindate.ToString("yyyy-MM-dd");
                }

                int tot1 = 0;
                int done1 = 0;
                decimal p1val;
                // DataRow lookup by name falls back to ignoring case when there is no exact match,
                // so "tot", "appr" and "notappr" find the Tot, Appr and NotAppr columns.
                datetmp = dt.Rows[i]["tot"].ToString();
                if (datetmp.Trim() == String.Empty)
                {
                    rtnobj.PercentUploaded = 0;
                }
                else
                {
                    tot1 = Convert.ToInt32(datetmp.Trim());
                    datetmp = dt.Rows[i]["Done"].ToString();
                    if (datetmp.Trim() == String.Empty)
                        done1 = 0;
                    else done1 = Convert.ToInt32(datetmp.Trim());

                    // Tot 8 with Done 3 gives 3 * 100 / 8 = 37.5, stored as 37.5. An empty or zero
                    // Tot gives 0 instead of dividing by zero, and an empty Done counts as 0.
                    if (tot1 == 0) rtnobj.PercentUploaded = 0;
                    else
                    {
                        p1val = done1 * 100m / tot1;
                        p1val = decimal.Round(p1val, 2);
                        rtnobj.PercentUploaded = p1val;
                    }
                }



                int appr = 0;
                int notappr = 0;

                datetmp = dt.Rows[i]["appr"].ToString();
                if (datetmp.Trim() == String.Empty)
                {
                    appr = 0;
                }
                else
                {
                    appr = Convert.ToInt32(datetmp.Trim());
                }

                datetmp = dt.Rows[i]["notappr"].ToString();
                if (datetmp.Trim() == String.Empty)
                {
                    notappr = 0;
                }
                else
                {
                    notappr = Convert.ToInt32(datetmp.Trim());
                }

                int sumval = appr + notappr;
                decimal p2val;


                // Appr 1 with NotAppr 2 gives 100 / 3 = 33.333…, rounded to 33.33. When both are 0
                // the percentage is 0.
                if (sumval == 0) rtnobj.PercentAppr = 0;
                else
                {
                    p2val = appr * 100m / sumval;
                    p2val = decimal.Round(p2val, 2);
                    rtnobj.PercentAppr = p2val;
                }

                // Only mdi 1 loads details, running one extra GetMagDetails query per board row
                // limited to sales assigned to user_id. For other mdi values Details is left
                // unset.
                if (mdi == 1)
                {
                    int mnt = Convert.ToInt32(dt.Rows[i]["release_month_num"].ToString());
                    int pbl = Convert.ToInt32(dt.Rows[i]["publication_id"].ToString());
                    int tg = Convert.ToInt32(dt.Rows[i]["MailingTagID"].ToString());
                    int gr = Convert.ToInt32(dt.Rows[i]["mailingGroup"].ToString());
                    List<WebDetailsData> details = GetMagDetails(from, to, mnt, pbl, tg, gr, user_id);
                    rtnobj.Details = details;
                }

                retList.Add(rtnobj);

            }

            return retList;
        }
        #endregion
    }
}
