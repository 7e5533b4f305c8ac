/*
 * Data-access methods of the partial SQLUtils class that move docket, drop, purchase-order and
 * mailing data between DTOs and SQL Server. Write methods turn DTO lists into DataTables, pass
 * them as table-valued parameters to one stored procedure, and return 1 on success or 0 when the
 * call throws. Read methods run a stored procedure, a scalar function or inline SQL and map
 * columns by ordinal or by name into DTOs. Each method builds its own connection from the shared
 * m_conn_str field, so no state carries between calls. The drop reader also decodes a packed
 * status string and runs it through DirectMailDrop to get a display status, colour and cancel,
 * recycle and hold permissions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Text;
using VELNOZO.CRM.Service.Contracts.Workflow;
using System.Windows.Media;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// create po and send to envelop
        /// </summary>
        /// <param name="poDetails"></param>
        /// <returns></returns>
        public int CreatePOinDatabaseNoXMLMultiDrop(EnvPrintOrderDetailsDTO poDetails,
            List<PODocketZone> listOfPODocketZones,
            List<PODocketSolo> listOfPODocketSolos,
            List<PODocketZone> listOfPODocketCoverZones,
            List<PODocketSoloDrop> listOfPODocketSoloDrops
            )
        {
            // Starts at 1 for success and drops to 0 in either catch; callers get no exception
            // details, only this flag.
            int returnedValue = 1;

            // The single order DTO is wrapped in a one-item list so the same ToDataTable
            // conversion yields a one-row table for the header parameter. These conversions run
            // before the try, so anything they throw reaches the caller instead of becoming a 0
            // result.
            DataTable PoDatable = new List<EnvPrintOrderDetailsDTO> { poDetails }.ToDataTable();
            DataTable PoZoneDatable = listOfPODocketZones.ToDataTable();
            DataTable PoSoloDatable = listOfPODocketSolos.ToDataTable();
            DataTable PoCoverdDatable = listOfPODocketCoverZones.ToDataTable();
            DataTable PoSoloDropDatable = listOfPODocketSoloDrops.ToDataTable();

            try
            {

                using (SqlConnection con = new SqlConnection(m_conn_str))
                {
                    con.Open();
                    // All five tables go to one stored procedure in a single call, and the method
                    // opens no transaction of its own, so any all-or-nothing behaviour across the
                    // tables rests with the procedure.
                    SqlCommand command = new SqlCommand("CreatePOinDatabaseNoXMLMultiDropWithApproval", con);
                    command.CommandType = CommandType.StoredProcedure;
                    var p = command.Parameters.AddWithValue("@EnvPODetailsDTO", PoDatable);

                    var p1 = command.Parameters.AddWithValue("@ListOfPODocketZone", PoZoneDatable);
                    var p2 = command.Parameters.AddWithValue("@ListOfPODocketSolo", PoSoloDatable);
                    var p3 = command.Parameters.AddWithValue("@ListOfPODocketCoverZone", PoCoverdDatable);
                    var p4 = command.Parameters.AddWithValue("@ListOfPODocketSoloDrop", PoSoloDropDatable);

                    // Structured marks each parameter as table-valued. The column layout that
                    // ToDataTable produces must match the table type the procedure declares, or
                    // execution fails and the method returns 0.
                    p.SqlDbType = System.Data.SqlDbType.Structured;
                    p1.SqlDbType = System.Data.SqlDbType.Structured;
                    p2.SqlDbType = System.Data.SqlDbType.Structured;
                    p3.SqlDbType = System.Data.SqlDbType.Structured;
                    p4.SqlDbType = System.Data.SqlDbType.Structured;

                    try
                    {
                        command.ExecuteNonQuery();

                    }
                    catch (Exception e)
                    {
                        // Only the inner exception is written to the console; the 0 flag is what
                        // callers should check.
                        returnedValue = 0;
                        Console.WriteLine(e.InnerException);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for failures outside execution, such as opening the connection; this
                // path logs nothing.
                returnedValue = 0;
            }
            return returnedValue;
        }
        /// <summary>
        /// Get Common Scheduling Data
        /// </summary>
        /// <param name="docket_num"></param>
        /// <returns></returns>
        public IEnumerable<DocketCsDTO> GetExtDocketData(int docket_num)
        {
            // Filled once by the adapter; the rows are then projected lazily into DTOs.
            DataTable dt_servers = new DataTable();
            // Returns one row per SharedSoloDocket record for the docket, left-joined to
            // contactdetails so that a docket with no matching lead still appears with a NULL
            // company name. ArtApproved and RePrint are the Status of the newest
            // SharedSoloDocketStatus entry with StatusId 1 and 2, or 0 when there is none. Each
            // date is filled only when that newest Status is 1, taking the newest Timestamp among
            // Status 1 entries; otherwise it is NULL.
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(

                new SqlCommand(
                     @"SELECT
	                ssd.*,
	                cd.companyname,

	               CASE WHEN  
                     ISNULL ((SELECT TOP 1 Status 
	                FROM SharedSoloDocketStatus ssds
	                WHERE ssds.DocketId = ssd.DocketId
			                AND ssds.Docket = ssd.Docket
			                AND ssds.StatusId = 1	               
                        order by Timestamp desc), 0) = 1    THEN 
							(SELECT TOP 1 Timestamp
								FROM SharedSoloDocketStatus ssds
								WHERE ssds.DocketId = ssd.DocketId
									AND ssds.Docket = ssd.Docket
									AND ssds.StatusId = 1
									AND ssds.Status = 1   order by Timestamp desc
							) 
					ELSE NULL
					END AS ArtApprovedDate,	              
				  
	             
				  CASE WHEN  
                     ISNULL ((SELECT TOP 1 Status 
	                FROM SharedSoloDocketStatus ssds
	                WHERE ssds.DocketId = ssd.DocketId
			                AND ssds.Docket = ssd.Docket
			                AND ssds.StatusId = 2	               
                        order by Timestamp desc), 0) = 1    THEN 
							(SELECT TOP 1 Timestamp
								FROM SharedSoloDocketStatus ssds
								WHERE ssds.DocketId = ssd.DocketId
									AND ssds.Docket = ssd.Docket
									AND ssds.StatusId = 2
									AND ssds.Status = 1   order by Timestamp desc
							) 
					ELSE NULL 
					END AS RePrintDate,	            


                     ISNULL ((SELECT TOP 1 Status 
	                FROM SharedSoloDocketStatus ssds
	                WHERE ssds.DocketId = ssd.DocketId
			                AND ssds.Docket = ssd.Docket
			                AND ssds.StatusId = 1	               
                        order by Timestamp desc
	                ), 0) as ArtApproved,

                   ISNULL((SELECT TOP 1 Status 
	                FROM SharedSoloDocketStatus ssds
	                WHERE ssds.DocketId = ssd.DocketId
			                AND ssds.Docket = ssd.Docket
			                AND ssds.StatusId = 2	               
                        order by Timestamp desc
	                ),0) as RePrint,

                    ssd.LeadId ,

                    ssd.NoExpiryDate  as NoExpiryDate,

                   ssd.ExpiryDate     as ExpiryDate     

                  FROM SharedSoloDocket ssd                 
                  LEFT JOIN contactdetails cd on cd.id = ssd.LeadId
                  WHERE ssd.Docket = @id", conn)))
            {
                // The docket number goes in as a parameter. Fill opens and closes the connection
                // itself, so no explicit Open is needed.
                dataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@id", docket_num));
                dataAdapter.Fill(dt_servers);

            }

            // Select is deferred: rows are mapped each time the result is enumerated, so
            // conversion errors surface in the caller's loop rather than inside this method.
            var dataRows = dt_servers.AsEnumerable().Select((row) =>
            {

                // Convert.ToString turns a NULL column, such as a missing companyname, into an
                // empty string, but Convert.ToInt32 and Convert.ToBoolean throw on NULL. Docket,
                // DocketId and LeadId must therefore be non-null; ArtApproved and RePrint never
                // are, because the SQL wraps them in ISNULL. NoExpiryDate maps NULL to false, and
                // ExpiryDateStr uses the month-abbreviation, day, year format.
                return new DocketCsDTO()
                {
                    Docket = Convert.ToInt32(row["Docket"]),
                    DocketID = Convert.ToInt32(row["DocketId"]),
                    Customer = Convert.ToString(row["companyname"]),
                    JiraID = Convert.ToString(row["JiraID"]),
                    ArtApprovedDate = Convert.IsDBNull(row["ArtApprovedDate"]) ? (DateTime?)null : Convert.ToDateTime(row["ArtApprovedDate"]),
                    RePrintDate = Convert.IsDBNull(row["RePrintDate"]) ? (DateTime?)null : Convert.ToDateTime(row["RePrintDate"]),
                    UserDocketNum = Convert.ToString(row["UserDocket"]),
                    ArtNotes = Convert.ToString(row["ArtNotes"]),
                    ArtFileName = Convert.ToString(row["ArtFileName"]),
                    ArtFilePath = Convert.ToString(row["ArtFilePath"]),
                    ArtApproved = Convert.ToBoolean(row["ArtApproved"]),
                    ArtApprovedDateStr = Convert.IsDBNull(row["ArtApprovedDate"]) ? "" : GetDateStringByDate(Convert.ToDateTime(row["ArtApprovedDate"])),
                    RePrint = Convert.ToBoolean(row["RePrint"]),
                    LeadId = Convert.ToInt32(row["LeadId"]),
                    NoExpiryDate = !Convert.IsDBNull(row["NoExpiryDate"]) && Convert.ToBoolean(row["NoExpiryDate"]),
                    ExpiryDate = Convert.IsDBNull(row["ExpiryDate"]) ? (DateTime?)null : Convert.ToDateTime(row["ExpiryDate"]),
                    ExpiryDateStr = Convert.IsDBNull(row["ExpiryDate"]) ? "" : Convert.ToDateTime(row["ExpiryDate"]).ToString("MMM dd, yyyy")


                };
            });

            // Each pass over the returned sequence builds new DTO instances. Materialize it with
            // ToList if it will be enumerated more than once.
            return dataRows;
        }
        /// <summary>
        /// Get Jira Data from Lead ID
        /// </summary>
        /// <param name="leadId"></param>
        /// <returns></returns>
        public DocketCsJiraDTO GetJiraDataByLeadId(int leadId, int docket)
        {
            // One DTO is reused for every row, so with several rows the last row read wins. With
            // no rows, the caller gets a DTO of default values, LeadID included.
            DocketCsJiraDTO cs_dto = new DocketCsJiraDTO();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("GetJiraDataByLeadId", conn);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@LeadId", leadId));
                command.Parameters.Add(new SqlParameter("@Docket", docket));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read strictly by ordinal 0 to 21, so the procedure's column
                        // order is part of this method's contract. The typed getters throw on NULL
                        // or on a type mismatch; the empty catch swallows that, leaving fields
                        // assigned before the failing column set and the later ones unchanged for
                        // that row.
                        try
                        {
                            cs_dto.Docket = reader.GetInt32(0);
                            // LeadID comes from the argument, not from a column, and is set only
                            // when a row is read.
                            cs_dto.LeadID = leadId;
                            cs_dto.Customer = reader.GetString(1);
                            cs_dto.JiraID = reader.GetString(2);
                            cs_dto.Product = reader.GetString(3);
                            cs_dto.ArtworkPackage = reader.GetString(4);
                            cs_dto.SalesRep = reader.GetString(5);
                            cs_dto.SplitMailing = reader.GetString(6);
                            cs_dto.MonthString = reader.GetString(7);
                            cs_dto.AdSize = reader.GetString(8);
                            cs_dto.EntryDate = reader.GetDateTime(9);
                            cs_dto.InHomeDate = reader.GetDateTime(10);
                            cs_dto.DueDate = reader.GetDateTime(11);
                            cs_dto.TotalRevenue = reader.GetDecimal(12);
                            cs_dto.IndustryCategory = reader.GetString(13);
                            cs_dto.TotalCirculation = reader.GetDecimal(14);
                            cs_dto.AccountClass = reader.GetString(15);
                            cs_dto.DocketId = reader.GetInt32(16);
                            cs_dto.DigitalProduct = reader.GetString(17);
                            cs_dto.ArtworkNotes = reader.GetString(18);
                            cs_dto.CoordLogin = reader.GetString(19);
                            cs_dto.CoordEmail = reader.GetString(20);
                            cs_dto.OrderTypeId = reader.GetInt32(21);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    // Returned from inside the using blocks, which still dispose the reader and
                    // connection on the way out.
                    return cs_dto;
                }
            }
        }
        /// <summary>
        /// Get account listing data
        /// </summary>
        /// <param name="docket"></param>
        /// <returns></returns>
        public IEnumerable<DocketAccDTO> GetExtAccDocketData(int docket)
        {
            // One DTO per result row, in the order the procedure returns them; the list is empty,
            // not null, when there are no rows.
            List<DocketAccDTO> dto_list = new List<DocketAccDTO>();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("[GetExtAccDocketInvcDataByDocket]", conn);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Docket", docket));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DocketAccDTO dto = new DocketAccDTO();
                        // Columns are read by ordinal 0 to 21. Only the date columns 4, 9, 11 and
                        // 13 are checked for NULL, so a NULL anywhere else throws and, with no
                        // catch here, aborts the whole read.
                        dto.InductionMonth = reader.GetString(0);
                        dto.DropId = reader.GetString(1);
                        dto.DropType = reader.GetString(2);
                        dto.DropTypeId = reader.GetInt32(3);

                        if (reader.IsDBNull(4)) { dto.PaymentDeadline = null; }
                        else { dto.PaymentDeadline = reader.GetDateTime(4); }

                        dto.LeadId = reader.GetInt32(5);
                        dto.DocketID = reader.GetInt32(6);
                        dto.Customer = reader.GetString(7);

                        dto.ApprPrintApproved = reader.GetBoolean(8);
                        if (reader.IsDBNull(9)) { dto.ApprPrintApprovedDate = null; }
                        else { dto.ApprPrintApprovedDate = reader.GetDateTime(9); }

                        dto.ApprMailApproved = reader.GetBoolean(10);
                        if (reader.IsDBNull(11)) { dto.ApprMailApprovedDate = null; }
                        else { dto.ApprMailApprovedDate = reader.GetDateTime(11); }

                        dto.ApprCreditApproved = reader.GetBoolean(12);
                        if (reader.IsDBNull(13)) { dto.ApprCreditApprovedDate = null; }
                        else { dto.ApprCreditApprovedDate = reader.GetDateTime(13); }

                        // Side is derived from DocketID: 1 gives "Side 1", 2 gives "Side 2", and 0
                        // or any other value gives an empty string.
                        string sideStr = "";
                        switch (dto.DocketID)
                        {
                            case 0:
                                sideStr = ""; break;
                            case 1:
                                sideStr = "Side 1"; break;
                            case 2:
                                sideStr = "Side 2"; break;
                            default:
                                sideStr = ""; break;
                        }
                        dto.Side = sideStr;

                        // The display strings for the deadline and the print and mail approval
                        // dates come pre-formatted from the procedure, not from the DateTime
                        // fields above.
                        dto.PaymentDeadlineStr = reader.GetString(14);
                        dto.ApprPrintApprovedDateStr = reader.GetString(15);
                        dto.ApprMailApprovedDateStr = reader.GetString(16);
                        dto.AcctNotes = reader.GetString(17);
                        dto.DropInvoiced = reader.GetBoolean(18);
                        dto.DropCounter = reader.GetInt32(19);
                        dto.DistributionTypeName = reader.GetString(20);
                        dto.Docket = reader.GetInt32(21);
                        // Rows with DocketID 2, the "Side 2" case, get Visibility.Collapsed; all
                        // other rows are Visible.
                        dto.IsVis = dto.DocketID == 2 ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;

                        dto_list.Add(dto);
                    }
                    return dto_list;
                }
            }
        }
        /// <summary>
        /// Create Or Edit Drops from Solo Drop Grid when Docket is Saved
        /// </summary>
        /// <param name="listOfmultipleDrop"></param>
        /// <param name="listOfCSData"></param>
        /// <param name="listOfAccData"></param>
        /// <returns></returns>
        public int CreateOrEditSoloDropByListOfDrops(List<DocketDropStatusSoloReqDatesEditDTO> listOfmultipleDrop,
            List<DocketCsDTO> listOfCSData,
            List<DocketAccEditDTO> listOfAccData)
        {
            // Same 1 or 0 success flag as the other write methods.
            int returnedValue = 1;

            // The three lists become table-valued parameters. Conversion happens before the try,
            // so its exceptions propagate to the caller.
            DataTable dtmultipleDrop = listOfmultipleDrop.ToDataTable();
            DataTable dtmCS = listOfCSData.ToDataTable();
            DataTable dtmAcc = listOfAccData.ToDataTable();

            List<DocketDropStatusSoloReqDatesDTO> _listOfmultipleDrop = new List<DocketDropStatusSoloReqDatesDTO>();

            try
            {
                using (SqlConnection con = new SqlConnection(m_conn_str))
                {
                    con.Open();
                    // One procedure receives the drops, CS rows and account rows together; each
                    // DataTable layout must match that procedure's table types.
                    SqlCommand command = new SqlCommand("CreateOrEditSoloDropByListOfDrops", con);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@ListOfmultipleDrop", dtmultipleDrop).SqlDbType = System.Data.SqlDbType.Structured;

                    command.Parameters.AddWithValue("@listOfCSData", dtmCS).SqlDbType = System.Data.SqlDbType.Structured;
                    command.Parameters.AddWithValue("@listOfACCData", dtmAcc).SqlDbType = System.Data.SqlDbType.Structured;

                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // Here the exception message, not the inner exception, is written to the
                        // console before returning 0.
                        returnedValue = 0;
                        Console.WriteLine(ex.Message);

                    }
                }
            }
            catch (Exception ex)
            {
                // Connection failures also yield 0, with nothing logged.
                returnedValue = 0;
            }

            return returnedValue;
        }
        /// <summary>
        /// Get Drop list for Grids from Drop Page
        /// </summary>
        /// <param name="docket_num"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<DocketDropDatesDTO> GetDocketDropsfromSoloReqDateTable(int docket_num, int userId)
        {
            // Rows are mapped in procedure order. Each row gets its flat fields and a decoded
            // DocketDropDTO; when packed data exists, it also gets a derived status and action
            // permissions.
            List<DocketDropDatesDTO> dt_list = new List<DocketDropDatesDTO>();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("GetDocketDropsfromSoloReqDateTable", conn);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Docket", docket_num));
                command.Parameters.Add(new SqlParameter("@UserId", userId));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DocketDropDatesDTO dto = new DocketDropDatesDTO();

                        // Ordinals 0 to 19 and 21 to 24 are read here. Only the flag columns 16 to
                        // 18 are NULL-checked, so a NULL in any other column throws out of the
                        // method.
                        dto.ID = reader.GetInt32(0);
                        dto.Docket = reader.GetInt32(1);
                        dto.DropId = reader.GetString(2);
                        dto.SoloDropTypeId = reader.GetInt32(3);
                        dto.SoloDropType = reader.GetString(4);
                        dto.SoloDropQty = reader.GetInt32(5);
                        dto.SoloReqDate = reader.GetDateTime(6);
                        dto.SoloCampArea_id = reader.GetInt32(7);
                        dto.AreaName = reader.GetString(8);
                        dto.SOMId = reader.GetInt32(9);
                        dto.DocketEntryId = reader.GetInt32(10);
                        dto.InductionMonth = reader.GetString(11);
                        dto.DueDate = reader.GetDateTime(12);
                        dto.POId = reader.GetInt32(13);
                        dto.MailingId = reader.GetInt32(14);
                        // Column 15 holds the packed drop data decoded below; it is kept only in
                        // this local.
                        string dtStr = reader.GetString(15);

                        if (reader.IsDBNull(16)) { dto.DropCancelled = null; }
                        else { dto.DropCancelled = reader.GetBoolean(16); }

                        if (reader.IsDBNull(17)) { dto.DropTobeRecycled = null; }
                        else { dto.DropTobeRecycled = reader.GetBoolean(17); }

                        if (reader.IsDBNull(18)) { dto.DropOnHold = null; }
                        else { dto.DropOnHold = reader.GetBoolean(18); }

                        // Ordinal 20 is skipped here because it is read as each decoded drop's
                        // AdSize inside the loop below.
                        dto.DropCommission = reader.GetDecimal(19);
                        dto.SoloReqDateStr = reader.GetString(21);
                        dto.DueDateStr = reader.GetString(22);
                        dto.ParentDrop = reader.GetString(23);
                        dto.DropCounter = reader.GetInt32(24);

                        string dropStatus = "";
                        // An empty packed string yields a blank DocketDropDTO with no status,
                        // colour or tooltip. CanCancel, CanToBeRecycled and CanOnHold then keep
                        // their defaults, because the rules below do not run.
                        if (dtStr == string.Empty)
                        {
                            dropStatus = "";
                            dto.DropDTO = new DocketDropDTO();
                        }
                        else
                        {
                            List<string> headerList = new List<string>();
                            // Records are split on ';' and fields on ','. Each record needs at
                            // least 20 fields: field 0 is the drop id, fields 1 to 15 are flags
                            // that are true only when they parse to 1, 16, 18 and 19 are integers,
                            // and 17 is text. A non-numeric field or a short record, including the
                            // empty record left by a trailing ';', makes int.Parse or the index
                            // throw, and nothing here catches it.
                            List<string> docdrop_list = dtStr.Split(new char[] { ';' }).ToList();

                            foreach (string list in docdrop_list)
                            {
                                List<string> dropInfoList = new List<string>();
                                dropInfoList = list.Split(new char[] { ',' }).ToList();

                                // Example: if fields 7 and 10 are 1 and every other flag is 0,
                                // DropPrinted and DropShippedChecked are true, and the rules below
                                // give CanCancel false, CanToBeRecycled true and CanOnHold false.
                                DocketDropDTO dropDetails = new DocketDropDTO();
                                dropDetails.DropId = dropInfoList[0];
                                dropDetails.HasJiraId = int.Parse(dropInfoList[1]) == 1;
                                dropDetails.ArtApprovalChecked = int.Parse(dropInfoList[2]) == 1;
                                dropDetails.DropAccApprPrintChecked = int.Parse(dropInfoList[3]) == 1;
                                dropDetails.DropAccApprMailChecked = int.Parse(dropInfoList[4]) == 1;
                                dropDetails.DropAcctApprCreditChecked = int.Parse(dropInfoList[5]) == 1;
                                dropDetails.DropOnRunChecked = int.Parse(dropInfoList[6]) == 1;
                                dropDetails.DropPrinted = int.Parse(dropInfoList[7]) == 1;
                                dropDetails.DropADSChecked = int.Parse(dropInfoList[8]) == 1;
                                dropDetails.DropSOMChecked = int.Parse(dropInfoList[9]) == 1;
                                dropDetails.DropShippedChecked = int.Parse(dropInfoList[10]) == 1;
                                dropDetails.DelVerChecked = int.Parse(dropInfoList[11]) == 1;
                                dropDetails.DropCancelled = int.Parse(dropInfoList[12]) == 1;
                                dropDetails.DropTobeRecycled = int.Parse(dropInfoList[13]) == 1;
                                dropDetails.DropOnHold = int.Parse(dropInfoList[14]) == 1;
                                dropDetails.DropRecycled = int.Parse(dropInfoList[15]) == 1;
                                dropDetails.DistributionApprovalStatusId = int.Parse(dropInfoList[16]);
                                dropDetails.DistributionApprovalStatus = dropInfoList[17];
                                dropDetails.SoloDropTypeId = int.Parse(dropInfoList[18]);
                                dropDetails.SoloDropQty = int.Parse(dropInfoList[19]);
                                // AdSize comes from ordinal 20 of the current reader row, not from
                                // the record, so every decoded record in the row shares it.
                                dropDetails.AdSize = reader.GetString(20);

                                // Each record overwrites DropDTO, so when the string holds several
                                // records only the last is kept and used for status and
                                // permissions.
                                dto.DropDTO = dropDetails;
                            }

                            // DirectMailDrop is built from the row's DropId and initialized with
                            // the decoded flags. Its state supplies the upper-cased status name, a
                            // half-transparent brush of the state colour, and the ActionRequired
                            // tooltip. Any exception is swallowed, leaving whichever of these
                            // fields were not yet assigned at their defaults.
                            try
                            {
                                DirectMailDrop _drop = new DirectMailDrop(dto.DropId);
                                _drop.Initialize(dto.DropDTO);
                                dropStatus = _drop.getState().Name.ToUpper();
                                dto.DropStatus = dropStatus;
                                dto.StatusColour = new SolidColorBrush(_drop.getState().Colour);
                                dto.StatusColour.Opacity = 0.5;
                                dto.StatusTooltip = _drop.getState().ActionRequired;
                            }
                            catch (Exception ex)
                            {
                            }
                            // Cancelling is blocked once the drop is on run, printed, SOM-checked,
                            // shipped or delivery-verified.
                            if (dto.DropDTO.DropOnRunChecked || dto.DropDTO.DropPrinted || dto.DropDTO.DropSOMChecked || dto.DropDTO.DropShippedChecked || dto.DropDTO.DelVerChecked)
                                dto.CanCancel = false;
                            else dto.CanCancel = true;
                            // Recycling is offered only after printing, SOM or shipping; a drop
                            // that is only on run cannot be marked for recycling.
                            if (dto.DropDTO.DropPrinted == true || dto.DropDTO.DropSOMChecked == true || dto.DropDTO.DropShippedChecked == true) dto.CanToBeRecycled = true;
                            else dto.CanToBeRecycled = false;
                            // Hold is refused once the drop has shipped or its delivery is
                            // verified.
                            if (dto.DropDTO.DropShippedChecked == true || dto.DropDTO.DelVerChecked == true) dto.CanOnHold = false;
                            else dto.CanOnHold = true;
                        }
                        dt_list.Add(dto);
                    }
                    // Empty, not null, when the procedure returns no rows.
                    return dt_list;
                }
            }
        }
        /// <summary>
        /// Create or Edit Multiple Mailing by ListOf Mailings from Drop Page
        /// </summary>
        /// <param name="listOfmultipleMailing"></param>
        /// <returns></returns>
        public int CreateOrEditMultipleMailingByListOfMailing(List<EnvOrderMailingZoneQtyRateDTO> listOfmultipleMailing, List<DocketDropDatesDTO> ListOfDrops)
        {
            // 1 on success, 0 when execution or the connection fails; same pattern as the other
            // write methods.
            int returnValue = 1;

            // These conversions run before the try, so their exceptions reach the caller.
            DataTable dtmElopeOrdernMail = listOfmultipleMailing.ToDataTable();
            DataTable dtmDropDocket = ListOfDrops.ToDataTable();

            try
            {

                using (SqlConnection con = new SqlConnection(m_conn_str))
                {
                    con.Open();
                    // Mailings and drops reach the procedure in one call as table-valued
                    // parameters, whose DataTable columns must match its table types.
                    SqlCommand command = new SqlCommand("CreateOrEditMultipleMailingByListOfMailing", con);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@ListOfmultipleMailing", dtmElopeOrdernMail).SqlDbType = System.Data.SqlDbType.Structured;
                    command.Parameters.AddWithValue("@ListOfDrops", dtmDropDocket).SqlDbType = System.Data.SqlDbType.Structured;

                    try
                    {
                        command.ExecuteNonQuery();
                        returnValue = 1;
                    }
                    catch (Exception ex)
                    {
                        returnValue = 0;
                        // Only the inner exception is logged; callers see just the 0.
                        Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception ex)
            {
                returnValue = 0;
            }

            return returnValue;
        }
        /// <summary>
        /// Get PO List for PEO Page
        /// </summary>
        /// <param name="docket_num"></param>
        /// <returns></returns>
        public IEnumerable<DocketGeneralDTO> GetExtGeDocketData(int docket_num)
        {
            DataTable dt_servers = new DataTable();
            // The connection is never opened here: SqlDataAdapter.Fill opens a closed connection
            // for the fill and closes it again afterwards.
            SqlConnection conn = new SqlConnection(m_conn_str);
            // CommandTimeout lets the procedure run for up to 60 seconds, instead of the 30-second
            // SqlCommand default.
            SqlDataAdapter dataAdapter = new SqlDataAdapter(new SqlCommand("GetExtGeDocketData", conn)
            {
                CommandType = CommandType.StoredProcedure,
                Parameters =
                {
                    new SqlParameter("@Docket", docket_num)
                },
                CommandTimeout = 60
            });
            dataAdapter.Fill(dt_servers);

            // Projection is deferred as in GetExtDocketData. DocketId, LeadId and ClientStatusId
            // throw during enumeration if NULL, while NULL text columns become empty strings.
            var dataRows = dt_servers.AsEnumerable().Select((row) =>
            {
                return new DocketGeneralDTO()
                {
                    DocketID = Convert.ToInt32(row["DocketId"]),
                    Customer = Convert.ToString(row["companyname"]),
                    ArtNotes = Convert.ToString(row["ArtNotes"]),
                    SalesRep = Convert.ToString(row["SalesRep"]),
                    Coordinator = Convert.ToString(row["coord"]),
                    LeadId = Convert.ToInt32(row["LeadId"]),
                    ClientStatusId = Convert.ToInt32(row["ClientStatusId"]),
                    CPContractN = Convert.ToString(row["CPContractN"])
                };
            });

            return dataRows;
        }

        /// <summary>
        /// Reads a docket's order quantities from a stored procedure into one DTO. With several
        /// rows the last one wins, and with none the DTO keeps its defaults.
        /// </summary>
        public EnvOrderQtyRateDTO GetEnvOrderQtyfromEnvOrderandDocketTable(int docket)
        {
            EnvOrderQtyRateDTO dto = new EnvOrderQtyRateDTO();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand("GetEnvOrderQtyfromEnvOrderandDocketTable", conn);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Docket", docket));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns 0 to 9 are read by ordinal with no NULL checks and no catch, so
                        // a NULL in any of them throws to the caller.
                        dto.OrderNumber = reader.GetInt32(0);
                        dto.OrderTypeId = reader.GetInt32(1);
                        dto.OrderType = reader.GetString(2);
                        dto.SoloQty = reader.GetInt32(3);
                        dto.POQty = reader.GetInt32(4);
                        dto.MOBOQty = reader.GetInt32(5);
                        dto.AddrQty = reader.GetInt32(6);
                        dto.MedistQty = reader.GetInt32(7);
                        dto.FullmentQty = reader.GetInt32(8);
                        dto.PromoCode = reader.GetString(9);
                    }
                    return dto;
                }
            }
        }

        /// <summary>
        /// Asks the scalar database function dbo.CheckSOMExists about the docket and drop id pair,
        /// returning false whenever the query fails.
        /// </summary>
        public bool CheckSOMExists(int docket, string dropId)
        {
            bool exists = false;

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                SqlCommand command = new SqlCommand();
                command.Connection = conn;
                command.CommandText = "SELECT dbo.CheckSOMExists(@Docket, @DropId)";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@Docket", docket);
                command.Parameters.AddWithValue("@DropId", dropId);

                try
                {
                    // The unboxing cast needs the function to return a bit. A NULL result arrives
                    // as DBNull, whose cast throws into the catch, so NULL reads as false. Query
                    // errors land in the same catch, but a failure in conn.Open above is outside
                    // it and propagates.
                    exists = (bool)command.ExecuteScalar();
                }
                catch (Exception)
                {

                    exists = false;
                }
            }

            return exists;
        }
    }
}
