/*
 * Data-access methods on the partial SQLUtils class. Each creates its own SqlConnection from the
 * instance's m_conn_str, runs a stored procedure, a scalar function or an inline query, and maps
 * result rows by column position into DTOs from the contracts namespace. The solo drop view loader
 * is the largest: the procedure filters by year, dates, induction month, order status and docket
 * or client, and the rows returned are then narrowed in memory by coordinator, rep, approval
 * status, drop status and drop type lists, and sorted by view. Write methods send lists as
 * table-valued parameters built with ToDataTable. Failure handling differs per method: one
 * rethrows, some return false or 0, some only print or swallow the error.
 */
#region Using Directives

using VELNOZO.CRM.Service.Contracts.DTO;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

#endregion

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region Public Methods and Operators

        /// <summary>
        /// Only year, the two filter IDs, inductionMonthList, orderStatusId and the three docket or
        /// client filters go to the stored procedure. coordList, repList, distApprStatusIdList,
        /// dropStatusList and dropTypeIdList are applied afterwards to the mapped rows, and viewId
        /// picks the final sort. The result is a new list on every call and is empty when nothing
        /// matches.
        /// </summary>
        public List<SoloDropViewDataDTO> GetSoloDropView(
            int year,
            string coordList,
            string repList,
            int selectedShipDueFilterID,
            int selectedArtDeadlineFilterID,
            string dropStatusIdList,
            string dropStatusList,
            string distApprStatusIdList,
            string inductionMonthList,
            int orderStatusId,
            int filterDocket,
            string filterClient,
            string filterUserDocket,
            int viewId,
            string dropTypeIdList)
        {
            List<SoloDropViewDataDTO> soloDataList = new List<SoloDropViewDataDTO>();
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();
                // The command runs the stored procedure by name, so the parameter names added
                // below must match the procedure's declared parameters.
                SqlCommand cmd = new SqlCommand("GetSoloDropViewDatawithInduOrderStatusDocketClientUserDocketParams", conn);
                      cmd.CommandType = CommandType.StoredProcedure;
                      // CommandTimeout is in seconds, so 1200 allows this query twenty minutes
                      // instead of the 30-second default before the client gives up.
                      cmd.CommandTimeout= 1200;
                      cmd.Parameters.Add(new SqlParameter("@Year", year));
                cmd.Parameters.Add(new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID));
                cmd.Parameters.Add(new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID));
                // The induction month list is passed as one string, and the procedure splits or
                // matches it itself.
                cmd.Parameters.Add(new SqlParameter("@InductionMonthList", inductionMonthList));
                cmd.Parameters.Add(new SqlParameter("@OrderStatusId", orderStatusId));

                cmd.Parameters.Add(new SqlParameter("@FilterDocket", filterDocket));
                cmd.Parameters.Add(new SqlParameter("@FilterClient", filterClient));
                cmd.Parameters.Add(new SqlParameter("@FilterUserDocket", filterUserDocket));

                using (SqlDataReader sqlReader = cmd.ExecuteReader())
                {
                    try
                    {
                        // Every column is read by ordinal, so the DTO mapping depends on the
                        // procedure's exact SELECT order. Adding or moving a column there shifts
                        // every later index. The typed Get calls throw on a DBNull value, so the
                        // procedure has to return non-null values in every column mapped here.
                        while (sqlReader.Read())
                        {
                            SoloDropViewDataDTO soloData = new SoloDropViewDataDTO();
                            soloData.ID = sqlReader.GetInt32(0);
                            soloData.Docket = sqlReader.GetInt32(1);
                            soloData.DropId = sqlReader.GetString(2);
                            soloData.SoloDropTypeId = sqlReader.GetInt32(3);
                            soloData.SoloDropType = sqlReader.GetString(4);
                            soloData.SoloDropQty = sqlReader.GetInt32(5);
                            soloData.ClientName = sqlReader.GetString(6);
                            soloData.ClientName2 = sqlReader.GetString(7);
                            soloData.HasJiraId = sqlReader.GetBoolean(8);
                            soloData.JiraId = sqlReader.GetString(9);
                            soloData.JiraId2 = sqlReader.GetString(10);
                            soloData.DocketId1 = sqlReader.GetInt32(11);
                            soloData.DocketId2 = sqlReader.GetInt32(12);
                            soloData.EntryDate = sqlReader.GetDateTime(13);
                            soloData.SoloReqDate = sqlReader.GetDateTime(14);
                            soloData.DueDate = sqlReader.GetDateTime(15);
                            soloData.ShipDeadline = sqlReader.GetDateTime(16);
                            soloData.MailingId = sqlReader.GetInt32(17);
                            soloData.MailingCode = sqlReader.GetString(18);
                            soloData.InductionMonth = sqlReader.GetString(19);
                            soloData.ArtNotes = sqlReader.GetString(20);
                            soloData.AdSize = sqlReader.GetString(21);
                            soloData.StockId = sqlReader.GetInt32(22);
                            soloData.SoloCampArea_id = sqlReader.GetInt32(23);
                            soloData.AreaName = sqlReader.GetString(24);
                            soloData.ArtApprovalChecked = sqlReader.GetBoolean(25);
                            soloData.DropAccApprPrintChecked = sqlReader.GetBoolean(26);
                            soloData.DropAcctApprMailChecked = sqlReader.GetBoolean(27);
                            soloData.DropAcctApprCreditChecked = sqlReader.GetBoolean(28);
                            soloData.DropOnRunChecked = sqlReader.GetBoolean(29);
                            soloData.DropPrinted = sqlReader.GetBoolean(30);
                            soloData.DropADSChecked = sqlReader.GetBoolean(31);
                            soloData.DropSOMChecked = sqlReader.GetBoolean(32);
                            soloData.DropShippedChecked = sqlReader.GetBoolean(33);
                            soloData.DelVerChecked = sqlReader.GetBoolean(34);
                            soloData.DistributionTypeId = sqlReader.GetInt32(35);
                            soloData.DistributionTypeName = sqlReader.GetString(36);
                            soloData.DistributionApprovalStatusId = sqlReader.GetInt32(37);
                            soloData.DistributionApprovalStatus = sqlReader.GetString(38);
                            soloData.REP = sqlReader.GetString(39);
                            soloData.CSA = sqlReader.GetString(40);
                            soloData.ClientStatusId = sqlReader.GetInt32(41);
                              soloData.DockStatus = sqlReader.GetString(43);
                            soloData.LeadId = sqlReader.GetInt32(44);
                            soloData.LeadId2 = sqlReader.GetInt32(45);
                            soloData.EntryDateStr = sqlReader.GetString(46);
                            soloData.SoloReqDateStr = sqlReader.GetString(47);
                            soloData.DueDateStr = sqlReader.GetString(48);
                            soloData.ShipDeadlineStr = sqlReader.GetString(49);
                            soloData.REPId = sqlReader.GetInt32(50);
                            soloData.CoordId = sqlReader.GetInt32(51);
                            soloData.BinderyInstruction = sqlReader.GetString(52);
                              soloData.OrderStatus = sqlReader.GetString(53);
                            soloData.SubTotal = sqlReader.GetDecimal(54);
                            // The three-section format gives positives, negatives in parentheses,
                            // and zero. For example, 1234.5 becomes $1,234.50, -12 becomes
                            // ($12.00) and 0 becomes $0.00. The group and decimal separators
                            // follow the current culture.
                            soloData.SubTotalStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", soloData.SubTotal);
                            soloData.UserDocket = sqlReader.GetString(55);
                            soloData.SOMDateStr= sqlReader.GetString(56);
                            soloData.DropCancelled= sqlReader.GetBoolean(57);
                            soloData.DropTobeRecycled = sqlReader.GetBoolean(58);
                            soloData.DropOnHold= sqlReader.GetBoolean(59);
                            soloData.DropRecycled = sqlReader.GetBoolean(60);
                            soloData.OrderNumber = sqlReader.GetInt32(61);
                            soloData.LogisticsNotes = sqlReader.GetString(62);
                            // Shipping, GIS and artwork rate are kept only as formatted strings,
                            // using the same currency pattern as SubTotalStr.
                            soloData.ShippingStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", sqlReader.GetDecimal(63));
                            soloData.GISStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", sqlReader.GetDecimal(64));
                            soloData.ArtworkRateStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", sqlReader.GetDecimal(65));
                            soloData.PrintVendor = sqlReader.GetString(66);
                            soloData.RunNumber = sqlReader.GetString(67);
                            soloData.AcctNotes = sqlReader.GetString(68);
                            soloData.DropInvoiced = sqlReader.GetBoolean(69);
                            soloData.TrackingNumber = sqlReader.GetString(70);
                            soloData.SOMNumber = sqlReader.GetString(71);
                            soloData.DepositDateStr = sqlReader.GetString(72);
                            soloData.TotalDocketQty = sqlReader.GetInt32(73);
                            // With the #,### pattern, 12500 becomes 12,500. Because every digit
                            // placeholder is optional, a quantity of 0 formats as an empty string.
                            soloData.TotalDocketQtyStr = soloData.TotalDocketQty.ToString("#,###");
                            soloData.Banner = sqlReader.GetString(74);
                            soloData.CustomQuote = sqlReader.GetString(75);
                            soloData.DropCounter= sqlReader.GetInt32(76);
                            soloData.CPContractNumber= sqlReader.GetString(77);
                            soloData.OrderType = sqlReader.GetString(78);
                            // The drop status is derived from the DTO after all of its flag and
                            // date fields are filled, so this call has to stay after the mapping
                            // above. The dropStatusList filter further down compares against this
                            // computed value.
                            soloData.DocketDropStatus = CalculateDropStatus(soloData);
                            // The colour is derived only from the approval status text read from
                            // column 38.
                            soloData.DISTStatusColour = CalculateDISTApprStatusColor(soloData.DistributionApprovalStatus);
                            soloDataList.Add(soloData);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the inner exception is printed, and it may be null. The bare throw
                        // rethrows with the original stack trace, and the using blocks still
                        // dispose the reader and the connection.
                        Console.WriteLine(ex.InnerException);
                        throw;
                    }
                }
            }

            List<string> listOfDropStatus = new List<string>();
            // The in-memory filters run in sequence, and each one narrows the list left by the one
            // before. A null or empty filter string skips that step entirely.
            if (soloDataList !=null && soloDataList.Count > 0)
            {
                if (!string.IsNullOrEmpty(coordList))
                {
                    // Each comma-separated token goes through int.Parse, which accepts surrounding
                    // whitespace. An empty or non-numeric token throws a FormatException. For
                    // example, "3,7" keeps only the rows whose CoordId is 3 or 7.
                    var coordListId = coordList.Split(',').Select(t => int.Parse(t)).ToList();
                    soloDataList = soloDataList.Where(item => coordListId.Contains(item.CoordId)).ToList();
                }

                if (!string.IsNullOrEmpty(repList))
                {
                    // This follows the same parsing rule as the coordinator list but matches
                    // REPId. Both filters apply when both lists are given, so a row must satisfy
                    // each.
                    var repListId = repList.Split(',').Select(t => int.Parse(t)).ToList();
                    soloDataList = soloDataList.Where(item => repListId.Contains(item.REPId)).ToList();
                }

                if (!string.IsNullOrEmpty(distApprStatusIdList))
                {
                    // The IDs are matched as trimmed strings against the ToString of the row's
                    // value, so "2, 5" matches IDs 2 and 5 but "05" would not match 5. The split
                    // runs again for every row.
                    soloDataList = soloDataList.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }

                if (!string.IsNullOrEmpty(dropStatusList))
                {
                    // Case is ignored because both sides are lowercased, but the tokens are not
                    // trimmed. A space after a comma therefore becomes part of the status text
                    // being compared.
                    listOfDropStatus = dropStatusList.ToLower().Split(',').ToList();
                    soloDataList = soloDataList.Where(item => listOfDropStatus.Contains(item.DocketDropStatus.ToLower())).ToList();
                }

                if (!string.IsNullOrEmpty(dropTypeIdList))
                {
                    // Drop type IDs use the same trimmed string comparison as the approval status
                    // filter above.
                    soloDataList = soloDataList.Where(item => dropTypeIdList.Split(',').Select(s => s.Trim()).Contains(item.SoloDropTypeId.ToString())).ToList();
                }

            }

            // View 1 orders by induction month, which is a string, so the ordering is
            // alphabetical. Views 2 and 3 order by ship deadline. Both then order by docket and
            // drop id, and any other viewId keeps the order the procedure returned.
            if (viewId == 1)
                soloDataList = soloDataList.OrderBy(x => x.InductionMonth).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            if (viewId == 2 || viewId == 3)
                soloDataList = soloDataList.OrderBy(x => x.ShipDeadline).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();

            return soloDataList;
        }

        /// <summary>
        /// The check calls a scalar SQL function and casts its result to bool. Any error while
        /// executing, including a NULL result that fails the cast, is reported as false. A failure
        /// to open the connection is outside the try and propagates to the caller.
        /// </summary>
        public bool CheckUserDocketExists(string userDocket)
        {
            bool result = false;
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                // The value is passed as a parameter rather than concatenated into the SELECT
                // text.
                command.CommandText = @"SELECT dbo.CheckUserDocketExists(@UserDocket)";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@UserDocket", userDocket);

                try
                {
                    result = (bool)command.ExecuteScalar();
                }
                catch (Exception)
                {
                    result = false;
                }

            }

            return result;
        }

        /// <summary>
        /// This works the same way as CheckUserDocketExists but for client names. An error during
        /// the query again reads as "does not exist".
        /// </summary>
        public bool CheckClientNameExists(string clientName)
        {
            bool result = false;
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandText = @"SELECT dbo.CheckClientNameExists(@ClientName)";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@ClientName", clientName);

                try
                {
                    result = (bool)command.ExecuteScalar();
                }
                catch (Exception)
                {
                    result = false;
                }

            }

            return result;
        }
        /// <summary>
        /// The query returns at most one row because of TOP 1, and ISNULL turns missing notes into
        /// empty strings, so the GetString calls see no DBNull. When no row matches the docket and
        /// drop, the new DTO is returned with only its default values.
        /// </summary>
        public ProductionNotesDTO LoadProductionNotesByDocket(int docket, string dropId)
        {
            ProductionNotesDTO productionNotesList = new ProductionNotesDTO();
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("SELECT TOP 1 isnull(ArtNotes,''), ISNULL(LogisticsNote,''), ISNULL(AcctNotes,''), ISNULL(TrackingNumber,'') FROM SharedSoloDocket ssd  INNER JOIN SoloReqdates srd ON srd.Docket = ssd.Docket  WHERE ssd.Docket=@Docket and srd.DropId=@DropId",conn);
                cmd.Parameters.AddWithValue("@Docket", docket);
                cmd.Parameters.AddWithValue("@DropId", dropId);
                using (SqlDataReader sqlReader = cmd.ExecuteReader()) 
                {
                    while (sqlReader.Read())
                    {
                        productionNotesList.ArtNotes = sqlReader.GetString(0);
                        // The LogisticsNote column is stored in the DTO's DistNotes property.
                        productionNotesList.DistNotes= sqlReader.GetString(1);
                        productionNotesList.AcctNotes = sqlReader.GetString(2);
                        productionNotesList.TrackingNumber= sqlReader.GetString(3);
                    }

                }
            }

            return productionNotesList;
        }

        /// <summary>
        /// The method returns 1 on success and 0 on failure. The outer catch covers connection
        /// failures and the inner catch covers the procedure call, which only prints the message.
        /// The list is converted before the try, so an exception from ToDataTable reaches the
        /// caller.
        /// </summary>
        public int EditInsertAMFMailingsByListOfMailingWithUserId(List<EnvelopeOrderMailingEditDTO> listOfMailing, int userId)
        {
            int result = 1;
            DataTable dt = listOfMailing.ToDataTable();

            try
            {
                using (SqlConnection conn = new SqlConnection(this.m_conn_str))
                {
                    conn.Open();

                    SqlCommand cmd = new SqlCommand("EditInsertAMFMailingsByListOfMailingWithUserId", conn) { CommandType = CommandType.StoredProcedure };
                    // AddWithValue returns the new parameter, and setting Structured on it sends
                    // the DataTable as a table-valued parameter. Its columns must line up with the
                    // table type the procedure declares.
                    cmd.Parameters.AddWithValue("@listOfMailing", dt).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        result = 0;
                        Console.WriteLine(ex.Message);
                    }

                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Rows are mapped by ordinal, and only the expiry and in-home dates in columns 11 and 12
        /// are checked for NULL. An order with no mailings gives an empty list.
        /// </summary>
        public List<EnvelopeOrderMailingDTO> GetEnvOrderMailing(int orderNum)
        {
            List<EnvelopeOrderMailingDTO> envOrderMailDtlList = new List<EnvelopeOrderMailingDTO>();
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("GetEnvOrderMailingByOrderNumber", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@OrderNum", orderNum));

                using (SqlDataReader sqlReader = cmd.ExecuteReader())
                {
                    while (sqlReader.Read())
                    {
                        EnvelopeOrderMailingDTO envMail = new EnvelopeOrderMailingDTO();
                        envMail.ID = sqlReader.GetInt32(0);
                        envMail.OrderNumber = sqlReader.GetInt32(1);
                        envMail.Docket = sqlReader.GetInt32(2); 
                        envMail.OrderEntryId = sqlReader.GetInt32(3); 
                        envMail.DocketEntryId = sqlReader.GetInt32(4); 
                        envMail.MailingId = sqlReader.GetInt32(5); 
                        envMail.MailingCode = sqlReader.GetString(6); 
                        envMail.ClientName = sqlReader.GetString(7); 
                        envMail.Status = sqlReader.GetString(8); 
                        envMail.IfSentToPrint = sqlReader.GetBoolean(9); 
                        envMail.NoExpiryDate = sqlReader.GetBoolean(10); 
                        // When there is an expiry date, it is kept both as a nullable value and as
                        // a year-month-day string. When the date is NULL, both are cleared and the
                        // string becomes empty.
                        if (!sqlReader.IsDBNull(11))
                        {
                            envMail.ExpiryDate = sqlReader.GetDateTime(11);
                            envMail.ExpiryDateStr = envMail.ExpiryDate.Value.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            envMail.ExpiryDate = null;
                            envMail.ExpiryDateStr = "";
                        }
                        if (!sqlReader.IsDBNull(12))
                        {
                            envMail.InHomeDate = sqlReader.GetDateTime(12);
                            envMail.InHomeDateStr = envMail.InHomeDate.Value.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            // In this branch only the date is set to null, and InHomeDateStr is
                            // left unassigned.
                            envMail.InHomeDate = null;
                        }
                        envMail.ArtApproved = sqlReader.GetBoolean(13); 

                        envOrderMailDtlList.Add(envMail);
                    }
                }
            }
            return envOrderMailDtlList;
        }

        /// <summary>
        /// Every row overwrites the string, so the value from the last row read is returned. When
        /// no row comes back, the result is an empty string.
        /// </summary>
        public string GetSoloViewDataGridSettingstoDatabase(int viewId, int userId)
        {
            string xmlCrcProfile = "";
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloViewDataGridSettingstoDatabase", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ViewId ", viewId);
                cmd.Parameters.AddWithValue("@UserId", userId);

                using (SqlDataReader sqlReader = cmd.ExecuteReader())
                {
                    while (sqlReader.Read())
                    {
                        xmlCrcProfile = sqlReader.GetString(0);
                    }
                }
            }
            return xmlCrcProfile;
        }

        /// <summary>
        /// Errors are never reported to the caller. A failed procedure call is only printed, and a
        /// connection failure is swallowed by the outer catch, so the method returns normally
        /// either way.
        /// </summary>
        public void SaveSoloViewDataGridSettingstoDatabase(string innerXml, int viewId, int userId)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(this.m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("SaveSoloViewDataGridSettingstoDatabase", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@XML", innerXml);
                    cmd.Parameters.AddWithValue("@ViewId ", viewId);
                    cmd.Parameters.AddWithValue("@UserId", userId);

                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The query reads all tags with their group through a left join. Active is read as text,
        /// and only the exact value "Y" marks a tag as activated.
        /// </summary>
        public List<TagsDTO> GetManageTagsSources(int mdi)
        {
            string query = @"select t.ID, t.Name, tg.Id as GrpId,tg.Name as GrpName, t.Active from tags t  left join tag_group tg on tg.ID = t.GroupID ";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again when it
            // finishes.
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(dt);
            List<TagsDTO> tagsList = new List<TagsDTO>();
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                TagsDTO tag = new TagsDTO();
                // Values are read by column name and converted from their string form. GrpId and
                // GrpName are the aliases given in the query.
                tag.TagID = Convert.ToInt32(dt.Rows[j]["ID"].ToString());
                tag.Name = dt.Rows[j]["Name"].ToString();
                tag.GroupID = Convert.ToInt32(dt.Rows[j]["GrpId"].ToString());
                tag.GroupName = dt.Rows[j]["GrpName"].ToString();
                tag.Activated = dt.Rows[j]["Active"].ToString() == "Y" ? true : false;
                tagsList.Add(tag);
            }
            return tagsList;
        }

        /// <summary>
        /// The result is the raw table of tag group IDs and names, sorted by name.
        /// </summary>
        public DataTable GetTagGroup()
        {
            string query = "select ID, Name from tag_group order by name";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(this.m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// The whole tag list goes to the procedure as one table-valued parameter. Any exception
        /// from the procedure is discarded, so the caller cannot tell whether the update happened.
        /// </summary>
        public void UpdateTags(List<TagsDTO> tagList)
        {
            DataTable dtTags = tagList.ToDataTable();

            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();

                SqlCommand cmd = new SqlCommand("UpdateMarketingTags", conn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ListTags", dtTags).SqlDbType = SqlDbType.Structured;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// The release schedule rows are sent as one table-valued parameter in the same way. On
        /// failure only the inner exception is printed, and the method returns normally.
        /// </summary>
        public void UpdateEnvSchedule(List<EnvReleaseScheduleEditDTO> list)
        {
              DataTable dtTags = list.ToDataTable();

            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();

                SqlCommand cmd = new SqlCommand("UpdateEnvelopeReleaseSchedule", conn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ListOfERS", dtTags).SqlDbType = SqlDbType.Structured;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.InnerException);
                }
            }
        }

        public List<MagazineDTO> GetPublicationsByMailingYear(int mailingYear)
        {
            List<MagazineDTO> pubList = new List<MagazineDTO>();
            // DISTINCT collapses a publication that has several active schedule rows in the year
            // into a single entry, ordered by name.
            string query = @"select DISTINCT p.id, p.name, p.active, p.shortname from publications p 
                                INNER JOiN releaseschedule rs ON rs.publication_id = p.id  
                                WHERE RS.Mailingyear= @MailingYear and rs.active='Y' order by p.Name ";
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MailingYear", mailingYear);

                using (SqlDataReader sqlReader = cmd.ExecuteReader())
                {
                    while (sqlReader.Read())
                    {
                        MagazineDTO mag = new MagazineDTO();
                        mag.Id = sqlReader.GetInt32(0);
                        mag.Name = sqlReader.GetString(1);
                        // The active flag stays as the raw string from the table and is not
                        // converted to bool.
                        mag.Active = sqlReader.GetString(2);
                        mag.ShortName = sqlReader.GetString(3);
                        pubList.Add(mag);
                    }
                }

            }
            return pubList;
        }

        public List<MailingGroupDto> GetMailingGroupsByMailingYear(int mailingYear)
        {
            List<MailingGroupDto> mailGrpList = new List<MailingGroupDto>();
            // A row is returned only when both the mailing group and the schedule row are active.
            // The join also requires the group's mailing year to equal the schedule's year. The
            // last column keeps the first three characters of the release month, so "January"
            // becomes "Jan", and a NULL month becomes three spaces.
            string query = @"SELECT DISTINCT MailingGroupId,MailingName, MailingActive, rs.MailingYear, rs.publication_id,  rs.release_month_num, Substring(Isnull(rs.release_month, '   '),1,3) FROM mailinggroup mg 
                                inner join releaseschedule rs ON rs.mailingGroup = mg.mailingGroupId AND RS.mailingYear= mg.mailingYear 
                                WHERE  mailingActive='Y' and rs.active='Y' AND rs.MailingYear = @MailingYear ORDER BY  rs.publication_id,  rs.release_month_num ";
            using (SqlConnection conn = new SqlConnection(this.m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MailingYear", mailingYear);

                using (SqlDataReader sqlReader = cmd.ExecuteReader())
                {
                    while (sqlReader.Read())
                    {
                        MailingGroupDto mag = new MailingGroupDto();
                        mag.MailingGroupId = sqlReader.GetInt32(0);
                        mag.MailingName = sqlReader.GetString(1);
                        mag.MailingActive = sqlReader.GetString(2);
                        mag.MailingYear = sqlReader.GetInt32(3);
                        mag.PublicationId = sqlReader.GetInt32(4);
                        // Rows come back ordered by publication and then by release month number,
                        // and the list keeps that order.
                        mag.ReleaseMonthNumber = sqlReader.GetInt32(5);
                        mag.ReleaseMonth = sqlReader.GetString(6);
                        mailGrpList.Add(mag);
                    }
                }

            }
            return mailGrpList;
        }


        #endregion
    }
}
