/*
 * Reads and writes drop, mailing, docket and contact data in SQL Server for the coordinator
 * screens. Every method that touches the database opens its own SqlConnection from the shared
 * connection string m_conn_str. It then runs a stored procedure, a scalar function or a
 * parameterized text query, and maps the result into DTOs, a DataTable or a single value. The
 * solo-drop view reads rows by column position, derives a display status for each row through
 * CalculateDropStatus, and then narrows the list in memory with comma-separated filters. Error
 * handling differs by method: some rethrow, while others return 0, null or an empty string.
 */
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Service.Contracts.Workflow;
using VELNOZO.CRM.Utils;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.XPath;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        //==== Get SoloDrops List ====
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID,
                                                          string dropStatusIdList, string dropStatusList, string distApprStatusIdList, string inductionMonthList,
                                                          int orderStatusId, int filterDocket, string filterClient)
        {

            List<SoloDropViewDataDTO> soloDropList = new List<SoloDropViewDataDTO>();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                // Only the year, ship-due and art-deadline filters, induction months, order
                // status, docket and client reach the server. The coordinator, rep,
                // distribution-approval and drop-status filters are applied after reading, in
                // memory.
                SqlCommand comm = new SqlCommand("GetSoloDropViewDatawithInduOrderStatusDocketClientParams", conn);
                comm.CommandType = CommandType.StoredProcedure;
                // The value is in seconds, so 1200 allows twenty minutes against the SqlCommand
                // default of 30 seconds.
                comm.CommandTimeout = 1200;      // -> To solve Exception error code 0x800704D3  
                comm.Parameters.Add(new SqlParameter("@Year", year));
                comm.Parameters.Add(new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID));
                comm.Parameters.Add(new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID));
                comm.Parameters.Add(new SqlParameter("@InductionMonthList", inductionMonthList));
                comm.Parameters.Add(new SqlParameter("@OrderStatusId", orderStatusId));
                comm.Parameters.Add(new SqlParameter("@FilterDocket", filterDocket));
                comm.Parameters.Add(new SqlParameter("@FilterClient", filterClient));

                // The reader and the connection are both disposed before the in-memory filtering
                // below runs.
                using (SqlDataReader dr = comm.ExecuteReader())
                {
                    try
                    {
                        while (dr.Read())
                        {
                            // Columns are read by ordinal, so the procedure's column order must
                            // match these indexes exactly. The typed Get accessors throw on
                            // DBNull, so every column read here must come back non-null.
                            SoloDropViewDataDTO item = new SoloDropViewDataDTO();
                            item.ID = dr.GetInt32(0);
                            item.Docket = dr.GetInt32(1);
                            item.DropId = dr.GetString(2);
                            item.SoloDropTypeId = dr.GetInt32(3);
                            item.SoloDropType = dr.GetString(4);
                            item.SoloDropQty = dr.GetInt32(5);
                            item.ClientName = dr.GetString(6);
                            item.ClientName2 = dr.GetString(7);
                            item.HasJiraId = dr.GetBoolean(8);
                            item.JiraId = dr.GetString(9);
                            item.JiraId2 = dr.GetString(10);
                            item.DocketId1 = dr.GetInt32(11);
                            item.DocketId2 = dr.GetInt32(12);
                            item.EntryDate = dr.GetDateTime(13);
                            item.SoloReqDate = dr.GetDateTime(14);
                            item.DueDate = dr.GetDateTime(15);
                            item.ShipDeadline = dr.GetDateTime(16);
                            item.MailingId = dr.GetInt32(17);
                            item.MailingCode = dr.GetString(18);
                            item.InductionMonth = dr.GetString(19);
                            item.ArtNotes = dr.GetString(20);
                            item.AdSize = dr.GetString(21);
                            item.StockId = dr.GetInt32(22);
                            item.SoloCampArea_id = dr.GetInt32(23);
                            item.AreaName = dr.GetString(24);
                            item.ArtApprovalChecked = dr.GetBoolean(25);
                            item.DropAccApprPrintChecked = dr.GetBoolean(26);
                            item.DropAcctApprMailChecked = dr.GetBoolean(27);
                            item.DropAcctApprCreditChecked = dr.GetBoolean(28);
                            item.DropOnRunChecked = dr.GetBoolean(29);
                            item.DropPrinted = dr.GetBoolean(30);
                            item.DropADSChecked = dr.GetBoolean(31);
                            item.DropSOMChecked = dr.GetBoolean(32);
                            item.DropShippedChecked = dr.GetBoolean(33);
                            item.DelVerChecked = dr.GetBoolean(34);
                            item.DistributionTypeId = dr.GetInt32(35);
                            item.DistributionTypeName = dr.GetString(36);
                            item.DistributionApprovalStatusId = dr.GetInt32(37);
                            item.DistributionApprovalStatus = dr.GetString(38);
                            item.REP = dr.GetString(39);
                            item.CSA = dr.GetString(40);
                            item.ClientStatusId = dr.GetInt32(41);
                            item.DockStatus = dr.GetString(43);
                            item.LeadId = dr.GetInt32(44);
                            item.LeadId2 = dr.GetInt32(45);
                            item.EntryDateStr = dr.GetString(46);
                            item.SoloReqDateStr = dr.GetString(47);
                            item.DueDateStr = dr.GetString(48);
                            item.ShipDeadlineStr = dr.GetString(49);
                            item.REPId = dr.GetInt32(50);
                            item.CoordId = dr.GetInt32(51);
                            item.BinderyInstruction = dr.GetString(52);
                            item.OrderStatus = dr.GetString(53);
                            item.SubTotal = dr.GetDecimal(54);
                            // The format has three sections: positive, negative and zero. For
                            // example, 1234.5 gives "$1,234.50", -12.3 gives "($12.30)" and 0
                            // gives "$0.00", under a culture that uses comma grouping and a period
                            // decimal.
                            item.SubTotalStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", item.SubTotal);
                            item.UserDocket = dr.GetString(55);
                            item.SOMDateStr = dr.GetString(56);
                            item.DropCancelled = dr.GetBoolean(57);
                            item.DropTobeRecycled = dr.GetBoolean(58);
                            item.DropOnHold = dr.GetBoolean(59);
                            item.DropRecycled = dr.GetBoolean(60);
                            item.OrderNumber = dr.GetInt32(61);
                            item.LogisticsNotes = dr.GetString(62);
                            // Shipping, GIS and artwork rate are kept only as formatted strings;
                            // their decimal values are not stored on the item.
                            item.ShippingStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", dr.GetDecimal(63));
                            item.GISStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", dr.GetDecimal(64));
                            item.ArtworkRateStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", dr.GetDecimal(65));
                            item.PrintVendor = dr.GetString(66);
                            item.RunNumber = dr.GetString(67);
                            item.AcctNotes = dr.GetString(68);
                            item.DropInvoiced = dr.GetBoolean(69);
                            // This must run after every field is set, because the status is
                            // computed from the whole row. The call also writes StatusColour and
                            // StatusTooltip back onto the item, and it returns "" when the
                            // calculation fails.
                            item.DocketDropStatus = this.CalculateDropStatus(item);
                            soloDropList.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rethrowing keeps the original stack trace, and the surrounding using
                        // blocks still close the reader and the connection.
                        throw;
                    }
                }
            }
            List<string> listOfDropStatus = new List<string>();
            // The filters run only when rows came back; an empty result is returned as is.
            if (soloDropList != null && soloDropList.Count > 0)
            {
                if (!String.IsNullOrEmpty(coordList))
                {
                    // A row is kept when its CoordId, as a decimal string, equals one of the
                    // trimmed comma-separated entries. For example, "3, 7" yields {"3","7"}, so
                    // CoordId 7 is kept and 17 is dropped, because the match is on the whole
                    // string. A null or empty list applies no restriction.
                    soloDropList = soloDropList.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
                }
                if (!String.IsNullOrEmpty(repList))
                {
                    // Same whole-string match as the coordinator filter, applied to REPId.
                    soloDropList = soloDropList.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
                }
                if (!String.IsNullOrEmpty(distApprStatusIdList))
                {
                    // Same whole-string match, applied to DistributionApprovalStatusId.
                    soloDropList = soloDropList.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }
                if (!String.IsNullOrEmpty(dropStatusList))
                {
                    // Both sides are lowercased, so the match ignores case. Entries are not
                    // trimmed, so the list must have no spaces after its commas for entries to
                    // match the computed status names.
                    listOfDropStatus = dropStatusList.ToLower().Split(',').ToList();
                    soloDropList = soloDropList.Where(item => listOfDropStatus.Contains(item.DocketDropStatus.ToLower())).ToList();
                }
            }

            return soloDropList;
        }

        /// <summary>
        /// Builds a DirectMailDrop from the row's DropId, initializes it from the row and asks it
        /// for its current state. That state supplies the row's brush colour, its tooltip text and,
        /// upper-cased, the returned status name. Any exception is written to the console and "" is
        /// returned. In that case, colour and tooltip may be unset or only partly set.
        /// </summary>
        public string CalculateDropStatus(SoloDropViewDataDTO row)
        {
            var sDropStatus = "";
            try
            {
                DirectMailDrop Drop = new DirectMailDrop(row.DropId);
                Drop.Initialize(row);
                DirectMailState chassedState = Drop.getState();
                row.StatusColour = new System.Windows.Media.SolidColorBrush(chassedState.Colour);
                // An opacity of 0.5 draws the state colour half-transparent.
                row.StatusColour.Opacity = 0.5;
                row.StatusTooltip = chassedState.ActionRequired;
                sDropStatus = chassedState.Name.ToUpper();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);   
            }
            return sDropStatus;
        }

        //==== Convert date to string with format "MMM d, yyyy" ====
        private string GetDateStringByDate(DateTime? date)
        {
            // The date.Value accessor throws InvalidOperationException when date is null, so
            // callers must pass a value.
            var year = date.Value.Year;
            var month = date.Value.Month;
            var day = date.Value.Day;
            // Takes the first three letters of the current culture's full month name, with the day
            // not zero-padded. For example, month 3 and day 5 under en-US give "Mar 5, " followed
            // by the year. Other cultures give their own month abbreviations.
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month).Substring(0, 3) + " " + day.ToString() + ", " + year.ToString();
        }

        //==== Get Due Date by Ship deadline and Docket ==== 
        public DateTime? GetDueDate(DateTime? shipdeadline, int docket)
        {
            DateTime? dt;
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    // SET DATEFIRST 1 makes Monday day 1 of the week for this session. Any weekday
                    // arithmetic inside the function in the same batch therefore uses Monday-first
                    // numbering.
                    cmd.CommandText = "SET DATEFIRST 1;" +
                        "SELECT dbo.CalculateDueDateByDocketShipDate(@ShipDeadLine, @Docket)";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@ShipDeadLine", shipdeadline);
                    cmd.Parameters.AddWithValue("@Docket", docket);

                    try
                    {
                        // Casting DBNull to DateTime throws InvalidCastException. A NULL from the
                        // function therefore ends in the catch and yields null, just like a query
                        // error does.
                        dt = (DateTime)cmd.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        dt = null;
                        // Only the inner exception is written, which can be empty when the failure
                        // has no inner cause.
                        Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures such as the connection not opening, and turns
                // them into null without logging.
                dt = null;
            }
            return dt;
        }


        //Create or Edit multiple mailing envelopes by using list Create Envelope while creating multiple mailings
        public int CreateOrEditMultipleMailingByListOfMailing(List<EnvOrderMailingZoneQtyRateDTO> listOfmultipleMailing, List<DocketDropEditDTO> ListOfDrops)
        {
            // The return convention is 1 for success and 0 for any failure caught inside the
            // method.
            int result = 1;     //Success
            // Both conversions happen before the try, so an exception from ToDataTable reaches the
            // caller instead of becoming 0.
            DataTable tvp = listOfmultipleMailing.ToDataTable();
            DataTable tvpDrops = ListOfDrops.ToDataTable();
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand comm = new SqlCommand("CreateOrEditMultipleMailingByListOfMailing", conn);
                    comm.CommandType = CommandType.StoredProcedure;
                    // SqlDbType.Structured sends the DataTable as a table-valued parameter. Its
                    // columns must line up, by position, with the table type that the procedure
                    // declares.
                    comm.Parameters.AddWithValue("@ListOfmultipleMailing", tvp).SqlDbType = SqlDbType.Structured;
                    comm.Parameters.AddWithValue("@ListOfDrops", tvpDrops).SqlDbType = SqlDbType.Structured;
                    try
                    {
                        // The affected-row count is ignored; success means only that no exception
                        // was thrown.
                        comm.ExecuteNonQuery();
                        result = 1;        //Success
                    }
                    catch (Exception ex)
                    {
                        result = 0;        //Fail
                        // Only the inner exception is logged, and the failure shows to the caller
                        // only as 0.
                        System.Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;        //Fail
            }
            return result;
        }

        //==== Get Docket Drop History  ====
        public List<DocketDropHistory> GetDocketDropHistory(int docket)
        {
            // A docket with no history yields an empty list rather than null.
            List<DocketDropHistory> dropList = new List<DocketDropHistory>();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("GetDocketDropHistory", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.Add(new SqlParameter("@Docket", docket));

                using (SqlDataReader dr = comm.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        DocketDropHistory item = new DocketDropHistory();
                        // Docket is copied from the argument rather than read from the result set,
                        // which holds only the five columns read below.
                        item.Docket = docket;
                        item.DropId = dr.GetString(0);
                        item.StatusName = dr.GetString(1);
                        item.StatusApproved = dr.GetString(2);
                        item.UserName = dr.GetString(3);
                        item.OperationDate = dr.GetDateTime(4);
                        dropList.Add(item);
                    }
                }
            }
            return dropList;
        }

        //Update Drop status to Cancelled
        public void UpdateDropStatusToCancelled(int docket, string dropId, int userId)
        {
            // Unlike the recycled and on-hold updates, this one also passes the acting user id.
            // Failures while executing are logged and rethrown, and a failure while opening the
            // connection propagates directly.
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("UpdateDropStatusToCancelled", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.AddWithValue("@Docket", docket);
                comm.Parameters.AddWithValue("@DropId", dropId);
                comm.Parameters.AddWithValue("@UserId", userId);
                try
                {
                    comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logs the inner exception before the rethrow passes the original error up
                    // unchanged.
                    System.Console.WriteLine(ex.InnerException);
                    throw;
                }
            }
        }

        //Update Drop status to Recycled
        public void UpdateDropStatusToRecycled(int docket, string dropId)
        {
            // Same pattern as the cancel update, but without a user id.
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("UpdateDropStatusToRecycled", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.AddWithValue("@Docket", docket);
                comm.Parameters.AddWithValue("@DropId", dropId);
                try
                {
                    comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.InnerException);
                    throw;
                }
            }
        }

        //Update Drop status to OnHold
        public void UpdateDropStatusToOnHold(int docket, string dropId)
        {
            // Same pattern as the recycled update, calling the on-hold procedure.
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("UpdateDropStatusToOnHold", conn);
                comm.CommandType = CommandType.StoredProcedure;
                comm.Parameters.AddWithValue("@Docket", docket);
                comm.Parameters.AddWithValue("@DropId", dropId);
                try
                {
                    comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.InnerException);
                    throw;
                }
            }
        }

        /// <summary>
        /// Sends the selected zone names to the procedure, which returns the names it keeps. Those
        /// names are then matched back to the caller's DTOs without regard to case. For example,
        /// with "North" and "south" selected and "NORTH" returned, only the "North" DTO comes back.
        /// Order follows the input list, and duplicates survive when their name is returned.
        /// </summary>
        public List<EnvZonesCoverDTO> FilterCoverDocketActive(List<EnvZonesCoverDTO> selZonesList, int mailingId)
        {
            List<EnvZonesCoverDTO> originalZoneList = new List<EnvZonesCoverDTO>();

            // Only the zone name travels to the server; every other field of the DTO stays local.
            List<EnvCoverSelectedZoneDTO> coverSelectedZoneList = selZonesList.Select(x => new EnvCoverSelectedZoneDTO { ZoneName = x.Name }).ToList();
            List<string> filteredZoneList = new List<string>();

            DataTable tvpSelectedZone = coverSelectedZoneList.ToDataTable();

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("FilterCoverDocketActive", conn);
                comm.CommandType = CommandType.StoredProcedure;
                // The DataTable goes as a table-valued parameter, so its columns must match the
                // procedure's table type by position.
                comm.Parameters.AddWithValue("@ZoneList", tvpSelectedZone).SqlDbType = SqlDbType.Structured;
                comm.Parameters.Add(new SqlParameter("@MailingId", mailingId));

                using (SqlDataReader dr = comm.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Names are lowercased here, and the input names are lowercased again in
                        // the match below.
                        filteredZoneList.Add(dr.GetString(0).ToLower());
                    }
                }
            }
            // This replaces the empty list created at the start of the method.
            originalZoneList = selZonesList.Where(x => filteredZoneList.Contains(x.Name.ToLower())).ToList();

            return originalZoneList;
        }

        /// <summary>
        /// Maps the codes 0 to 4 to their labels. Any other value, negative or above 4, gives
        /// "&lt;N/A&gt;", the same label that code 3 has.
        /// </summary>
        public string GetSoloType(int bannerEnum)
        {
            var banners = new Dictionary<int, string>
            {
                { 0, "Value" },
                { 1, "Premium" },
                { 2, "Value Transition" },
                { 3, "<N/A>" },
                { 4, "Shared" }
            };

            string bannerName;
            if (banners.TryGetValue(bannerEnum, out bannerName))
            {
                return bannerName;
            }

            return "<N/A>"; // Default case when enum is not found
        }

        //==== Get Coordinator View by year, mailings, data types, coord, REP, filter, publisher, campaign, panel and due filter ====
        public DataTable GetCoordView(int year, string mailingList, string coordList, string repList, string filter, int publ_id, string camp, string panel,
            int show_appr_index, List<string> types_list, int dueFilter)
        {
            string types = "";

            // types_list must not be null, since its Count is read directly.
            if (types_list.Count == 0)
            {
                // These are the four type codes used whenever the caller selects none.
                types = "M,I,S,C";  // If none selected, select all
            }
            else
            {
                // Selected codes are joined with commas and no spaces, for example "M,S".
                types = String.Join(",", types_list);
            }

            // filter must not be null, since Trim is called on it.
            if (filter.Trim() != String.Empty)
            {
                // Single quotes are doubled before sending; for example, "it's" becomes "it''s".
                // The value still travels as a parameter, so the procedure receives the doubled
                // form.
                filter = filter.Replace("'", "''");
            }

            DataTable tbl = new DataTable();    //Initialisation of Datatable

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("GetCoordinatorViewDatawithMultiParams", conn);
                comm.CommandType = CommandType.StoredProcedure;
                // The year is sent as a string, not as an int.
                comm.Parameters.Add(new SqlParameter("@MailingYear", year.ToString()));     // Input Mailing Year          
                comm.Parameters.Add(new SqlParameter("@MailingList", mailingList));
                comm.Parameters.Add(new SqlParameter("@DataTypeList", types));              // Data Type List
                comm.Parameters.Add(new SqlParameter("@ShowArtApprId", show_appr_index));
                comm.Parameters.Add(new SqlParameter("@CoordList ", coordList));            // Coord List
                comm.Parameters.Add(new SqlParameter("@RepList ", repList));                // REP List
                comm.Parameters.Add(new SqlParameter("@Filter ", filter));                  // Search
                comm.Parameters.Add(new SqlParameter("@PubId ", publ_id));                  // Publisher ID
                comm.Parameters.Add(new SqlParameter("@CampaignList", camp));
                comm.Parameters.Add(new SqlParameter("@PanelList", panel));
                comm.Parameters.Add(new SqlParameter("@DueFilter", dueFilter));
                comm.CommandTimeout = 1200;      // -> To solve Exception error code 0x800704D3  

                try
                {
                    // Fill reuses the already-open connection and loads the first result set into
                    // tbl. Its columns come from the procedure, so callers have to read them by
                    // name.
                    SqlDataAdapter da = new SqlDataAdapter(comm);
                    da.Fill(tbl);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }

            return tbl;
        }

        //Update Approve Print Mail Distr by docket list, CoordId, REPId, shipBefore, InHomeDate, CampArea and Panel
        public void UpdateApprPrintMailDistr(List<DocketDropOnlyDTO> docketList, int apprPrint, int apprMail, int distriTypeId, int disApprtatusId, int userId)
        {
            // The conversion happens outside the try, so errors from ToDataTable propagate
            // directly.
            DataTable tvp = docketList.ToDataTable();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand comm = new SqlCommand("UpdateApprPrintMailDistr", conn);
                comm.CommandType = CommandType.StoredProcedure;
                // AddWithValue on a DataTable infers SqlDbType.Structured, so this is still sent
                // as a table-valued parameter.
                comm.Parameters.AddWithValue("@DocketList", tvp);
                comm.Parameters.AddWithValue("@ApprPrint", apprPrint);
                comm.Parameters.AddWithValue("@ApprMail", apprMail);
                comm.Parameters.AddWithValue("@DistriTypeId", distriTypeId);
                comm.Parameters.AddWithValue("@DisApprtatusId", disApprtatusId);
                comm.Parameters.AddWithValue("@UserId", userId);
                try
                {
                    comm.ExecuteNonQuery();     //Success
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }


     
        // Get In Home Date from InHomeDateString
        // In Hom Date String could be a range like "2024-05-06 to 2024-05-08" or single date string "2024-05-06"
        public string GetInhomeDate(string docketNum, string inHomeDate)
        {
            // Returns the function's text for the docket and the in-home string, or "" on any
            // database failure.
            string retVal;
            // The parse sits outside the try, so a non-numeric docketNum throws FormatException to
            // the caller instead of returning "".
            int docket = Int32.Parse(docketNum);
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = "SELECT dbo.CalculateInHomeDateByDocket(@Docket, @InHomeDate)";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Docket", docket);
                    cmd.Parameters.AddWithValue("@InHomeDate", inHomeDate);
                    // Casting DBNull to string throws InvalidCastException. A NULL from the
                    // function is therefore caught and becomes "".
                    retVal = (string)cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                retVal = "";
            }
            return retVal;
        }

        //Get First Inhome date by Docket
        public DateTime? GetFirstInhomeDateByDocket(string docketNum)
        {
            // Returns the earliest in-home date for the docket, or null when the function returns
            // NULL or the query fails.
            DateTime? dt;
            // The parse sits outside the try, so a non-numeric docketNum throws to the caller.
            int docket = Int32.Parse(docketNum);
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = "SELECT dbo.GetFirstInhomeDateByDocket(@Docket)";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Docket", docket);

                    // Casting DBNull to DateTime? throws InvalidCastException, so a NULL result
                    // reaches the catch and becomes null.
                    dt = (DateTime?)cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                dt = null;
            }
            return dt;
        }

        //Get Last Inhome date by Docket
        public DateTime? GetLastInhomeDateByDocket(string docketNum)
        {
            // Same pattern as the first in-home date, calling the last-date function instead.
            DateTime? dt;
            int docket = Int32.Parse(docketNum);
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = "SELECT dbo.GetLastInhomeDateByDocket(@Docket)";
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@Docket", docket);

                    dt = (DateTime?)cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                dt = null;
            }
            return dt;
        }

        //Create or Edit multiple mailing envelopes by using list Create Envelope while creating multiple mailings
        public int CreateOrEditMultipleMailingByListOfMailingWithUserId(List<EnvOrderMailingZoneQtyRateDTO> listOfmultipleMailing, List<DocketDropEditDTO> ListOfDrops, int userId)
        {
            // Behaves like the variant without a user id, also sending the acting user. Failures
            // here are not logged, only returned as 0.
            int result = 1;     //Success
            DataTable tvp = listOfmultipleMailing.ToDataTable();
            DataTable tvpDrops = ListOfDrops.ToDataTable();
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand comm = new SqlCommand("CreateOrEditMultipleMailingByListOfMailingWithUserId", conn);
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.AddWithValue("@ListOfmultipleMailing", tvp).SqlDbType = SqlDbType.Structured;
                    comm.Parameters.AddWithValue("@ListOfDrops", tvpDrops).SqlDbType = SqlDbType.Structured;
                    comm.Parameters.AddWithValue("@UserId", userId);
                    try
                    {
                        comm.ExecuteNonQuery();
                        result = 1;        //Success
                    }
                    catch (Exception ex)
                    {
                        result = 0;        //Fail
                    }
                }
            }
            catch (Exception ex)
            {
                result = 0;        //Fail
            }
            return result;
        }
        #region Contact detail id contactId
        /// <summary>
        /// Returns id and name for active contacts, meaning clientstatus is 1, whose companyname
        /// contains searchText. A % or _ inside searchText acts as a LIKE wildcard. A null or empty
        /// searchText becomes "%%" and matches every active contact.
        /// </summary>
        public List<CustomerLookupDTO> GetContactDetailLookup(string searchText, int? contactId)
        { 
        // Exclude the contact itself to prevent a parent loop
            using (var connection = new SqlConnection(m_conn_str))
            {
                connection.Open();
                using (var cmd = new SqlCommand("SELECT id, companyname FROM dbo.contactdetails WHERE companyname LIKE @SearchText AND clientstatus = 1 AND (@Self IS NULL OR id <> @Self)", connection))
                {
                    cmd.Parameters.Add("@SearchText", SqlDbType.VarChar);
                    // A null contactId boxes to null and becomes DBNull. That makes "@Self IS
                    // NULL" true, so no contact is excluded.
                    cmd.Parameters.AddWithValue("@Self", (object)contactId ?? DBNull.Value);
                    cmd.Parameters["@SearchText"].Value = "%" + searchText + "%";

                    var list = new List<CustomerLookupDTO>();
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Fields are read by column name, so the order in the SELECT does not
                            // matter here.
                            var item = new CustomerLookupDTO
                            {
                                ID = Convert.ToInt32(reader["id"]),
                                Name = reader["companyname"].ToString()
                            };
                            list.Add(item);
                        }
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// Sets a contact's parent_id, where a null parentId stores NULL and clears the link. An id
        /// that matches no row updates nothing and raises no error. Callers must await the task to
        /// see completion or exceptions.
        /// </summary>
        public async Task UpdateContactParentId(int contactId, int? parentId)
        {
            using (var conn = new SqlConnection(m_conn_str))
            {
                await conn.OpenAsync();
                using (var cmd = new SqlCommand("UPDATE dbo.contactdetails SET parent_id = @NewParent WHERE id = @ContactId", conn))
                {
                    cmd.Parameters.Add("@ContactId", SqlDbType.Int).Value = contactId;
                    // The value is boxed to object so that both branches of the conditional share
                    // a type with DBNull.Value.
                    cmd.Parameters.Add("@NewParent", SqlDbType.Int).Value = parentId.HasValue ? (object)parentId.Value : DBNull.Value;
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        #endregion

    }

}
