/*
 * Sends queries and stored-procedure calls to SQL Server through the class's connection string
 * m_conn_str, and makes two authenticated HTTP requests to a remote REST service. Each database
 * method opens its own connection inside a using block, runs one command, and maps the reader or
 * scalar result into DTOs, so there is no shared state between calls beyond the connection string.
 * Lists of dockets, drops or users are turned into DataTables with ToDataTable and passed to
 * stored procedures as table parameters. Lookup methods that call scalar SQL functions return
 * null, 0 or an empty string on failure instead of throwing. The update methods for the solo view
 * report success in a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;
using Newtonsoft.Json.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region public methods
        /// <summary>
        /// Validates a batch of dockets in one round trip by passing them as a table parameter to
        /// ValidateArtApprovedByDockets. It maps each returned row to an OutputViewValidateDTO in
        /// the order the procedure returns them. Errors from opening the connection or executing
        /// the procedure reach the caller; only errors while reading rows are caught.
        /// </summary>
        public List<OutputViewValidateDTO> ValidateArtApproved(List<int> dockets)
        {
            List<OutputViewValidateDTO> list = new List<OutputViewValidateDTO>();
            List<SoloDocket> listIDUploads = new List<SoloDocket>();

            // Gives each row a 1-based sequence Id so that duplicate dockets stay distinct rows.
            // For example, dockets [501, 502, 501] become (1,501), (2,502), (3,501), and an empty
            // list gives an empty table.
            int idForDataTable = 0;
            foreach (int docket in dockets)
            {
                idForDataTable += 1;
                listIDUploads.Add(new SoloDocket { Id = idForDataTable, Docket = docket });
            }

            // The DataTable's columns come from SoloDocket's members, so they have to line up with
            // the table type the procedure declares for @ListDockets.
            DataTable dt = listIDUploads.ToDataTable<SoloDocket>();

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand("ValidateArtApprovedByDockets", _connection);
                command.CommandType = CommandType.StoredProcedure;
                // Setting SqlDbType.Structured makes the DataTable go over as a table-valued
                // parameter rather than a scalar value.
                command.Parameters.AddWithValue("@ListDockets", dt).SqlDbType = SqlDbType.Structured;
                using (var reader = command.ExecuteReader())
                {
                    // Rows read before an error are kept. If the third row has a NULL in a column
                    // read with GetString or GetBoolean, the stack trace is printed and the first
                    // two rows are still returned.
                    try
                    {
                        while (reader.Read())
                        {
                            var result = new OutputViewValidateDTO();
                            result.Docket = reader.GetInt32(0);
                            result.DropId = reader.GetString(1);
                            result.ArtApproved = reader.GetBoolean(2);
                            result.ApprovedToPrint = reader.GetBoolean(3);
                            result.ApprovedToMail = reader.GetBoolean(4);
                            list.Add(result);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.StackTrace);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Has the same shape as ValidateArtApproved but calls the ValidateDocketApproval procedure
        /// and fills ValidationOnDocketApprovalDTO. The expected column order is docket, drop id,
        /// then three approval flags.
        /// </summary>
        public List<ValidationOnDocketApprovalDTO> ValidateDocketApproval(List<int> dockets)
        {
            List<ValidationOnDocketApprovalDTO> list = new List<ValidationOnDocketApprovalDTO>();
            List<SoloDocket> listIDUploads = new List<SoloDocket>();

            int idForDataTable = 0;
            foreach (int docket in dockets)
            {
                idForDataTable += 1;
                listIDUploads.Add(new SoloDocket { Id = idForDataTable, Docket = docket });
            }

            DataTable dt = listIDUploads.ToDataTable<SoloDocket>();

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand("ValidateDocketApproval", _connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ListDockets", dt).SqlDbType = SqlDbType.Structured;
                using (var reader = command.ExecuteReader())
                {
                    try
                    {
                        while (reader.Read())
                        {
                            var result = new ValidationOnDocketApprovalDTO();
                            result.Docket = reader.GetInt32(0);
                            result.DropId = reader.GetString(1);
                            result.ArtApproved = reader.GetBoolean(2);
                            result.ApprovedToPrint = reader.GetBoolean(3);
                            result.ApprovedToMail = reader.GetBoolean(4);
                            list.Add(result);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.StackTrace);
                    }
                }
            }
            return list;
        }
        public List<ValidationOnDocketApprovalDTO> ValidateDocketDropApproval(List<string> docketDrops)
        {
            List<ValidationOnDocketApprovalDTO> list = new List<ValidationOnDocketApprovalDTO>();
            List<SoloDocketDrop> listIDUploads = new List<SoloDocketDrop>();

            // The strings are numbered from 1 in input order, so ["A", "B"] becomes (1,"A"),
            // (2,"B"). The strings are not parsed or checked before they are sent.
            int idForDataTable = 0;
            foreach (string dropdocket in docketDrops)
            {
                idForDataTable += 1;
                listIDUploads.Add(new SoloDocketDrop { Id = idForDataTable, DocketDrop = dropdocket });
            }

            DataTable dt = listIDUploads.ToDataTable<SoloDocketDrop>();

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand("ValidateDocketDropApproval", _connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ListDocketDrops", dt).SqlDbType = SqlDbType.Structured;
                using (var reader = command.ExecuteReader())
                {
                    try
                    {
                        while (reader.Read())
                        {
                            var result = new ValidationOnDocketApprovalDTO();
                            result.Docket = reader.GetInt32(0);
                            result.DropId = reader.GetString(1);
                            result.ArtApproved = reader.GetBoolean(2);
                            result.ApprovedToPrint = reader.GetBoolean(3);
                            result.ApprovedToMail = reader.GetBoolean(4);
                            list.Add(result);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.StackTrace);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Lists the distinct mailing, campaign and panel combinations for one year, ordered by
        /// mailing id, campaign and panel. Reader errors are not caught and reach the caller.
        /// </summary>
        public List<CampaignPanelZoneTag> GetCampaignPanelLevelByMailingYear(int mailingYear)
        {
            List<CampaignPanelZoneTag> candidates = new List<CampaignPanelZoneTag>();

            // The inner join keeps only envelope areas that have a release-schedule row for the
            // same year, campaign and panel, and the rows on both sides must be active.
            string query = @"Select distinct ers.mailing_id , 
		                        ea.campaign, ea.panel  from envelope_area ea		
		                        INNER JOIN envelope_release_schedule ers ON ers.year= ea.year and ers.campaign=ea.campaign and ers.panel=ea.panel 
		                        where ea.active = 'Y' and ea.Year = @MailingYear and ers.active='Y' 
		                        ORDER BY ers.mailing_id,ea.campaign, ea.panel";

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand(query, _connection);
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@MailingYear", mailingYear));

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CampaignPanelZoneTag newEntry = new CampaignPanelZoneTag();
                        newEntry.MailingId = reader.GetInt32(0);
                        newEntry.Campaign = reader.GetString(1);
                        newEntry.Panel = reader.GetString(2);
                        candidates.Add(newEntry);
                    }
                }
            }
            return candidates;
        }
        /// <summary>
        /// Lists the distinct zone-level entries (mailing, campaign, panel, zone, code, tag,
        /// division) for a mailing year. The year decides which table supplies the mailing id.
        /// </summary>
        public List<CampaignPanelZoneTag> GetCampaignZoneLevelByMailingYear(int mailingYear)
        {
            List<CampaignPanelZoneTag> candidates = new List<CampaignPanelZoneTag>();

            string query = "";

            // For 2023 and later, mailing ids come from EnvZoneLevelActivationPerMailing, matched
            // per zone id. For 2022 and earlier, they come from envelope_release_schedule, matched
            // per panel. So 2023 uses the first query and 2022 uses the second.
            if (mailingYear >= 2023)
            {
                // Although this is a left join, the eza.active = 'Y' condition in WHERE drops any
                // area row that has no matching activation row, so only zones with an active
                // activation entry come back.
                query = @"select distinct eza.MailingId ,  ea.campaign, ea.panel, ea.zone, ea.code,  ea.tag, ea.division from envelope_area ea  		                
		                    left join EnvZoneLevelActivationPerMailing eza ON eza.MailingYear = ea.Year 
		                    and eza.Campaign= ea.campaign and eza.ZoneId = ea.id   
                            where   ea.active='Y' AND ea.Year = @MailingYear --and ers.active='Y'  
		                    AND     eza.active = 'Y' 
		                    ORDER BY eza.MailingId, ea.campaign, ea.panel, ea.zone, ea.code; ";
            }
            else
            {
                query = @"Select distinct ers.mailing_id , 
		                         ea.campaign, ea.panel, ea.zone, ea.code,  ea.tag, ea.division from envelope_area ea		
		                        INNER JOIN envelope_release_schedule ers ON ers.year= ea.year and ers.campaign=ea.campaign and ers.panel=ea.panel 
		                        where ea.active = 'Y' and ea.Year = @MailingYear and ers.active='Y' 
		                        ORDER BY ers.mailing_id,ea.campaign, ea.panel, ea.zone, ea.code ";
            }

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand(query, _connection);
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@MailingYear", mailingYear));
                // Both queries return the same seven columns in the same order, so one mapping
                // serves either branch. A NULL in any of these columns makes the Get call throw.
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        CampaignPanelZoneTag newEntry = new CampaignPanelZoneTag();
                        newEntry.MailingId = reader.GetInt32(0);
                        newEntry.Campaign = reader.GetString(1);
                        newEntry.Panel = reader.GetString(2);
                        newEntry.Zone = reader.GetString(3);
                        newEntry.Code = reader.GetString(4);
                        newEntry.Tag = reader.GetString(5);
                        newEntry.Division = reader.GetString(6);
                        candidates.Add(newEntry);
                    }
                }
            }
            return candidates;
        }
        /// <summary>
        /// Passes an ad-size and page change for several orders to the
        /// UpdateAdSizePageRequestAndProcessAdsizeChange procedure in one call. Any failure is
        /// written to the console and rethrown to the caller.
        /// </summary>
        public void UpdateAdSizePageRequestAndProcessAdsizeChange(List<int> orderIdList, double initialAdsize, double newAdsize, int initialPage, int newPage)
        {
            // Order ids go to the procedure as one comma-separated string, not as a table. For
            // example, [10, 20, 30] becomes "10,20,30", and an empty list becomes an empty string.
            string strOrderIds = string.Join(",", orderIdList);
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();
                    SqlCommand command = new SqlCommand("UpdateAdSizePageRequestAndProcessAdsizeChange", _connection);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@OrderIdList", strOrderIds);
                    command.Parameters.AddWithValue("@InitialAdsize", initialAdsize);
                    command.Parameters.AddWithValue("@NewAdsize", newAdsize);
                    command.Parameters.AddWithValue("@InitialPage", initialPage);
                    command.Parameters.AddWithValue("@NewPage", newPage);

                    // The exception message is logged here and then rethrown unchanged. The outer
                    // catch also rethrows, so callers always see the original exception.
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        throw;
                    }
                }
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// Calls the scalar SQL function GetNewInHomeDateByDocketandMailingId for one docket and
        /// mailing id. Any error gives null instead of a date.
        /// </summary>
        public DateTime? GetLatestInHomeDateByDocketandMailingId(int docket, int mailingId)
        {
            DateTime? newInhomeDate;
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();

                    SqlCommand command = new SqlCommand();
                    command.Connection = _connection;
                    command.CommandText = "SELECT dbo.GetNewInHomeDateByDocketandMailingId(@Docket,@MailingId)";
                    command.CommandType = CommandType.Text;
                    command.Parameters.AddWithValue("@Docket", docket);
                    command.Parameters.AddWithValue("@MailingId", mailingId);
                    // If the function returns SQL NULL, ExecuteScalar yields DBNull, and the cast
                    // to DateTime? throws InvalidCastException. The catch turns that into null,
                    // just like a connection or SQL error.
                    newInhomeDate = (DateTime?)command.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                newInhomeDate = null;
            }
            return newInhomeDate;
        }
        /// <summary>
        /// Fetches a JSON settings document with HTTP Basic authentication and gathers the allowed
        /// values of every entry named "Publication" into JiraDrop items. It returns an empty list
        /// when credentials are missing or the request fails, and shows a message box in some of
        /// these cases.
        /// </summary>
        public List<JiraDrop> RetriveJiraSettingOfDESUsers(string url, string userName, string password)
        {
            List<JiraDrop> list_Drops = new List<JiraDrop>();
            string apiUrl = url;
            var client = new HttpClient(new HttpClientHandler());
            // The check runs before any request is made, so empty credentials give an empty list
            // and a dialog, not an HTTP call.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                MessageBox.Show("UserName & Password cannot be empty");
                return list_Drops;
            }
            // The Basic header value is the UTF-8 Base64 of "userName:password". For example, "ab"
            // and "cd" give "ab:cd", which encodes to "YWI6Y2Q=".
            string accessToken = userName + ":" + password;
            string val_64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(accessToken));
            var requestUri = apiUrl;
            string result_json = "";
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", val_64);
            try
            {
                // Reading .Result blocks the calling thread until the response body arrives. A
                // failure surfaces as an exception caught below.
                result_json = client.GetStringAsync(new Uri(requestUri)).Result;
            }
            catch (Exception httpRequestException)
            {
                // The caught exception is wrapped in an HttpException, and that wrapper's code
                // decides whether to show the credentials dialog (401 or 500). The message is
                // logged and an empty list is returned in every failing case.
                HttpException ex = new HttpException("Http Exception !", httpRequestException);
                int i_errorCode = ex.GetHttpCode();
                if(i_errorCode== 401 || i_errorCode == 500)
                {
                    MessageBox.Show("UnAutorized user, check credential please!");
                }
                Console.WriteLine("General Exception: " + httpRequestException.Message);
                return list_Drops;
            }
            
            // Parsing runs outside the try. If the response is not an object with a "values"
            // array, or an id does not parse as an int, the exception reaches the caller.
            JObject jsonObj = JObject.Parse(result_json);
            var jArray = (JArray)jsonObj["values"];
            foreach (var jToken in jArray)
            {
                var element = (JObject)jToken;

                // Every element whose name is exactly "Publication" contributes its values, so
                // several such elements would all add to the same list.
                if (((string)element["name"]) == "Publication")
                {
                    var allowedValues = (JArray)element["allowedValues"];
                    foreach (var jToken_ in allowedValues)
                    {
                        JObject jObject_ = (JObject)jToken_;
                        JiraDrop jiraDrop = new JiraDrop();
                        // The id arrives as a JSON string and is parsed to int. A value of "12"
                        // becomes ID 12, and a non-numeric id throws.
                        jiraDrop.ID = int.Parse((string)jObject_["id"]);
                        jiraDrop.Name = (string)jObject_["value"];
                        list_Drops.Add(jiraDrop);
                    }
                }
            }            
            return list_Drops;
        }
        /// <summary>
        /// Fetches a JSON array of user objects with the same Basic-authentication and error
        /// handling as RetriveJiraSettingOfDESUsers, and maps each object to a JiraUser.
        /// </summary>
        public List<JiraUser> RetriveJiraSettingOfUser(string url, string userName, string password)
        {
            List<JiraUser> list_Users = new List<JiraUser>();
            string apiUrl = url;

            var client = new HttpClient(new HttpClientHandler());
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                MessageBox.Show("UserName & Password cannot be empty");
                return list_Users;
            }

            string accessToken = userName + ":" + password;
            string val_64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(accessToken));

            var requestUri = apiUrl;
            string result_json = "";
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", val_64);
            try
            {
                result_json = client.GetStringAsync(new Uri(requestUri)).Result;
            }
            catch (Exception httpRequestException)
            {
                HttpException ex = new HttpException("Http Exception !", httpRequestException);
                int i_errorCode = ex.GetHttpCode();
                if (i_errorCode == 401 || i_errorCode == 500)
                {
                    MessageBox.Show("UnAutorized user, check credential please!");
                }
                Console.WriteLine("General Exception: " + httpRequestException.Message);
                return list_Users;
            }

            // This endpoint's body is expected to be a top-level array. An object or invalid JSON
            // throws from JArray.Parse, outside the try.
            JArray jsonObjArray = JArray.Parse(result_json);

            foreach (var jToken in jsonObjArray)
            {
                JObject jObject_ = (JObject)jToken;

                JiraUser jiraUser = new JiraUser();

                // A missing key gives a null JToken, and casting that to string yields null, so an
                // absent emailAddress leaves Email null instead of failing.
                jiraUser.LoginName = (string)jObject_["name"];
                jiraUser.DisplayName = (string)jObject_["displayName"];
                jiraUser.Email = (string)jObject_["emailAddress"];
                list_Users.Add(jiraUser);
            }

            return list_Users;
        }
        /// <summary>
        /// Sends the whole user list to the UpdateJiraSettingOfUser procedure as one table
        /// parameter. It returns 1 when the procedure runs without error and 0 when the connection
        /// or the execution fails.
        /// </summary>
        public int UpdateJiraSettingOfUser(List<JiraUser> listOfJiraUsers)
        {
            DataTable dtListOfUsers = listOfJiraUsers.ToDataTable<JiraUser>();
            int rt = 1;
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();
                    SqlCommand command = new SqlCommand("UpdateJiraSettingOfUser", _connection);
                    command.CommandType = CommandType.StoredProcedure;
                    // The DataTable's columns come from JiraUser's members and must match the
                    // table type the procedure expects for @ListUserDTO.
                    command.Parameters.AddWithValue("@ListUserDTO", dtListOfUsers).SqlDbType = SqlDbType.Structured;

                    try
                    {
                        command.ExecuteNonQuery();
                        rt = 1;
                    }
                    catch (Exception ex)
                    {
                        rt = 0;
                        Console.WriteLine(ex.InnerException);
                    }
                }

            }
            catch (Exception) { rt = 0; }
            return rt;
        }
        /// <summary>
        /// Reads the active user rows (ACTIVE = 'Y') from JiraSettingDESUser, sorted by display
        /// name. A NULL login, display name or email makes GetString throw to the caller.
        /// </summary>
        public List<JiraUser> GetJiraSettingUserFromDatabase()
        {
            List<JiraUser> list = new List<JiraUser>();
            string query = "select loginName, DisplayName , email from JiraSettingDESUser WHERE ACTIVE='Y' ORDER BY DisplayName";

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand(query, _connection);
                command.CommandType = CommandType.Text;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        JiraUser jiraUser = new JiraUser();
                        jiraUser.LoginName = reader.GetString(0);
                        jiraUser.DisplayName = reader.GetString(1);
                        jiraUser.Email = reader.GetString(2);
                        list.Add(jiraUser);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Returns the login name produced by the scalar function GetDefaultLoginNameforQCDesign.
        /// </summary>
        public string GetDefaultLoginNameforQCDesign()
        {
            string defaultLoginName;
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();
                    SqlCommand command = new SqlCommand();
                    command.Connection = _connection;
                    command.CommandText = "SELECT dbo.GetDefaultLoginNameforQCDesign()";
                    command.CommandType = CommandType.Text;
                    // A SQL NULL result cannot be cast to string from DBNull, so it ends in the
                    // catch, which returns an empty string. Connection or SQL errors return an
                    // empty string the same way.
                    defaultLoginName = (string)command.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                defaultLoginName = "";
            }
            return defaultLoginName;
        }
        /// <summary>
        /// Loads the active client statuses ordered by statusId. Errors are not caught.
        /// </summary>
        public List<ClientStatusDto> GetAllClientStatusWithSQL()
        {
            string query = "select statusId, statusname, statusshortName, active from clientstatus where active = 'Y' order by statusId";
            List<ClientStatusDto> list = new List<ClientStatusDto>();
            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand(query, _connection);
                command.CommandType = CommandType.Text;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ClientStatusDto obj_csDto = new ClientStatusDto();
                        obj_csDto.Id = reader.GetInt32(0);
                        obj_csDto.Name = reader.GetString(1);
                        obj_csDto.ShortName = reader.GetString(2);
                        // The active flag is kept as its raw string. Because of the WHERE filter,
                        // it is "Y" on every returned row.
                        obj_csDto.Active = reader.GetString(3);
                        list.Add(obj_csDto);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Loads every row of JiraPublicationExtendedMapping with no filter and no ORDER BY, so the
        /// list order is whatever the server returns.
        /// </summary>
        public List<JiraBookingMapping> GetJiraBookingExtendedMapping()
        {
            string query = @"select Id, [JiraShortName],[DataType],[OrderTypetIdList],
                [ProductShortName],[PublicationId],[Campaign] FROM [JiraPublicationExtendedMapping]";

            List<JiraBookingMapping> list = new List<JiraBookingMapping>();
            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand(query, _connection);
                command.CommandType = CommandType.Text;

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        JiraBookingMapping obj_csDto = new JiraBookingMapping();

                        obj_csDto.Id = reader.GetInt32(0);
                        obj_csDto.JiraPublicationShortName = reader.GetString(1);
                        obj_csDto.DataType = reader.GetString(2);
                        obj_csDto.OrderTypeIdList = reader.GetString(3);
                        obj_csDto.ProductShortName = reader.GetString(4);
                        // Columns are read by position, so PublicationId must stay the sixth
                        // selected column and be an int. OrderTypeIdList is kept as one unsplit
                        // string.
                        obj_csDto.PublicationId = reader.GetInt32(5);
                        obj_csDto.Campaign = reader.GetString(6);
                        list.Add(obj_csDto);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Returns the first mailing id for a docket using the scalar function
        /// GetFirstMailingIdByDocket.
        /// </summary>
        public int GetFirstMailingIdByDocket(int docket)
        {
            int firstMailingId;
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();

                    SqlCommand command = new SqlCommand();
                    command.Connection = _connection;
                    command.CommandText = "SELECT dbo.GetFirstMailingIdByDocket(@Docket)";
                    command.Parameters.AddWithValue("@Docket", docket);
                    command.CommandType = CommandType.Text;
                    // A NULL result makes the int cast throw, and the catch then returns 0. So 0
                    // means "not found or failed" to callers.
                    firstMailingId = (int)command.ExecuteScalar();
                }
            }
            catch (Exception)
            {
                firstMailingId = 0;
            }
            return firstMailingId;
        }
        /// <summary>
        /// Asks the scalar function CalculateShipDeadlineByDocketDropDateArea for a ship deadline,
        /// based on docket, drop, requested in-home date and solo area. Any failure returns null.
        /// </summary>
        public DateTime? GetShipDeadLine(int docket, string dropId, DateTime? soloreqDate, int soloAreaId)
        {
            DateTime? shipDeadlineDate;
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();

                    SqlCommand command = new SqlCommand();
                    command.Connection = _connection;
                    command.CommandText = "SELECT dbo.CalculateShipDeadlineByDocketDropDateArea(@Docket,@DropId ,@InhomeDate,  @SoloAreaId)";
                    command.CommandType = CommandType.Text;
                    command.Parameters.AddWithValue("@Docket", docket);
                    command.Parameters.AddWithValue("@DropId", dropId);
                    // The nullable date is passed as is, so when soloreqDate is null the parameter
                    // has no value. Whatever error follows is caught below and returns null.
                    command.Parameters.AddWithValue("@InhomeDate", soloreqDate);
                    command.Parameters.AddWithValue("@SoloAreaId", soloAreaId);
                    try
                    {
                        // The result is cast to DateTime, not DateTime?, so a SQL NULL throws
                        // here. The inner catch logs the inner exception and returns null.
                        shipDeadlineDate = (DateTime)command.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        shipDeadlineDate = null;
                        Console.WriteLine(ex.InnerException);

                    }
                }
            }
            catch (Exception)
            {
                shipDeadlineDate = null;
            }
            return shipDeadlineDate;
        }
        /// <summary>
        /// Applies the same distribution settings, notes and tracking number to every docket and
        /// drop in the list with one procedure call. The user id is passed along with them.
        /// </summary>
        public void UpdateDistributionInSoloView(List<DocketDropOnlyDTO> docketList, int distriTypeId, int disApprtatusId, int apprADS, int directDepot, string distributionNotes, string trackingNumber, int userId)
        {
            DataTable dtListOfdockets = docketList.ToDataTable<DocketDropOnlyDTO>();

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand("UpdateDistributionInSoloView", _connection);
                command.CommandType = CommandType.StoredProcedure;
                // The docket list goes as a DataTable without setting SqlDbType, unlike the
                // Validate methods, which mark their table parameters Structured.
                command.Parameters.AddWithValue("@DocketList", dtListOfdockets);
                command.Parameters.AddWithValue("@DistriTypeId", distriTypeId);
                command.Parameters.AddWithValue("@DisApprtatusId", disApprtatusId);
                command.Parameters.AddWithValue("@ApprADS", apprADS);
                command.Parameters.AddWithValue("@ApprDirectDepot", directDepot);
                command.Parameters.AddWithValue("@DistributionNotes", distributionNotes);
                command.Parameters.AddWithValue("@TrackingNumber", trackingNumber);
                command.Parameters.AddWithValue("@UserId", userId);

                // Only success shows a dialog. An error from the procedure ends the method without
                // a message, while a failure to open the connection reaches the caller.
                try
                {
                    command.ExecuteNonQuery();
                    MessageBox.Show("Distribution data updated successfully.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Applies the print, mail and invoiced approval values and the accounting notes to every
        /// listed docket in one call to UpdateAccountingInSoloView. It follows the same
        /// success-dialog and silent-failure pattern as UpdateDistributionInSoloView.
        /// </summary>
        public void UpdateAccountingInSoloView(List<DocketDropOnlyDTO> docketList,  int apprPrint, int apprMail, int appInvoiced, string acctNotes, int userId)
        {
            DataTable dtListOfdockets = docketList.ToDataTable<DocketDropOnlyDTO>();

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand("UpdateAccountingInSoloView", _connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@DocketList", dtListOfdockets);               
                command.Parameters.AddWithValue("@ApprPrint", apprPrint);
                command.Parameters.AddWithValue("@ApprMail", apprMail);
                command.Parameters.AddWithValue("@ApprInvoiced", appInvoiced);
                command.Parameters.AddWithValue("@AcctNotes", acctNotes);
                command.Parameters.AddWithValue("@UserId", userId);

                try
                {
                    command.ExecuteNonQuery();
                    MessageBox.Show("Accounting data updated successfully.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Writes one artwork note to all listed dockets through UpdateArtworkNotesInSoloView. It
        /// shows a dialog on success and returns quietly if the procedure fails.
        /// </summary>
        public void UpdateArtworkNotesInSoloView(List<DocketDropOnlyDTO> docketList, string artNotes, int userId)
        {
            DataTable dtListOfdockets = docketList.ToDataTable<DocketDropOnlyDTO>();

            using (var _connection = new SqlConnection(m_conn_str))
            {
                _connection.Open();
                SqlCommand command = new SqlCommand("UpdateArtworkNotesInSoloView", _connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@DocketList", dtListOfdockets);
                command.Parameters.AddWithValue("@ArtNotes", artNotes);               
                command.Parameters.AddWithValue("@UserId", userId);

                try
                {
                    command.ExecuteNonQuery();
                    MessageBox.Show("Artwork Notes updated successfully.", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Resolves a mailing display code to its mailing id through the scalar function
        /// GetMailingIdByMagazineMailing.
        /// </summary>
        public int GetMailingIdByMagazineMailing(string mailing)
        {
            int mailingId;
            try
            {
                using (var _connection = new SqlConnection(m_conn_str))
                {
                    _connection.Open();

                    SqlCommand command = new SqlCommand();
                    command.Connection = _connection;
                    command.CommandText = "SELECT dbo.GetMailingIdByMagazineMailing(@DisplayCode)";
                    command.CommandType = CommandType.Text;
                    command.Parameters.AddWithValue("@DisplayCode", mailing);
                    try
                    {
                        // A NULL or non-int result throws on the cast and gives 0 here. Connection
                        // failures also give 0 through the outer catch, so callers cannot tell
                        // "unknown code" from an error.
                        mailingId = (int)command.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        mailingId = 0;
                        Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception)
            {
                mailingId = 0;
            }
            return mailingId;
        }
        #endregion
    }
}
