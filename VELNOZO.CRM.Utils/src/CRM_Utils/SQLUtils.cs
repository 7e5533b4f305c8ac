/*
 * Reads and writes docket and drop data in SQL Server through scalar functions and stored
 * procedures, each method opening its own connection from the class's m_conn_str and closing it
 * when its using block ends. The lookups turn query and cast failures into null or false, while
 * the update methods let every database error reach the caller. The update methods turn a DTO list
 * into a DataTable and send it as a table-valued parameter together with scalar approval, note and
 * user values. GetSoloDropView reads a wide result set by column position into DTOs and derives
 * each row's drop status. It then narrows and sorts that list in memory, using the filters that
 * are not sent to the procedure.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Get First Due Date
        /// </summary>
        /// <param name="docketNum"></param>
        /// <returns></returns>
        public DateTime? GetFirstDueDate(string docketNum)
        {
            DateTime? firstDueDate;
            // Parsing happens before the try, so a docket string that is not a whole number, or is
            // null, throws to the caller instead of producing null.
            int m_docket = Int32.Parse(docketNum);
            try
            {
                using (SqlConnection myConnection = new SqlConnection(m_conn_str))
                {
                    myConnection.Open();
                    SqlCommand sqlComm = new SqlCommand();
                    sqlComm.Connection = myConnection;
                    // ExecuteScalar returns the first column of the first row, so the function's
                    // single value is the whole result.
                    sqlComm.CommandText = "SELECT dbo.GetfirstDuedateByDocket(@Docket)";
                    sqlComm.CommandType = CommandType.Text;
                    sqlComm.Parameters.AddWithValue("@Docket", m_docket);
                    // The cast succeeds for a date or for no row at all (null); a database NULL
                    // comes back as DBNull, which fails the cast and is caught below, so it also
                    // ends as null.
                    firstDueDate = (DateTime?)sqlComm.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                // Any failure here, whether opening the connection, running the function or
                // casting its result, is reported to the caller the same way as "no due date".
                firstDueDate = null;
            }

            return firstDueDate;
        }

        /// <summary>
        /// Update AprPrint and AprMail
        /// </summary>
        /// <param name="docketList"></param>
        public void UpdateApprPrintMailDistr(List<DocketDropOnlyDTO> docketList, int apprPrint, int apprMail, int distriTypeId, int disApprtatusId, int apprADS, string artNotes, string distributionNotes, int userId)
        {
            // ToDataTable turns each DocketDropOnlyDTO into a row; the columns must line up with
            // the table type the procedure declares for @DocketList, because SQL Server matches
            // table-valued parameter columns by position.
            DataTable tvpDocketList = docketList.ToDataTable();
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();
                SqlCommand sqlComm = new SqlCommand("UpdateApprPrintMailDistrADSArtDistriNote", myConnection);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // A DataTable value is inferred as a structured parameter, so no SqlDbType is set
                // here, unlike in UpdateActivation.
                sqlComm.Parameters.AddWithValue("@DocketList", tvpDocketList);
                sqlComm.Parameters.AddWithValue("@ApprPrint", apprPrint);
                sqlComm.Parameters.AddWithValue("@ApprMail", apprMail);
                sqlComm.Parameters.AddWithValue("@DistriTypeId", distriTypeId);
                sqlComm.Parameters.AddWithValue("@DisApprtatusId", disApprtatusId);
                sqlComm.Parameters.AddWithValue("@ApprADS", apprADS);
                // A null note string leaves this parameter with no value, so SQL Server treats it
                // as not supplied rather than as NULL.
                sqlComm.Parameters.AddWithValue("@ArtNotes", artNotes);
                sqlComm.Parameters.AddWithValue("@DistributionNotes", distributionNotes);
                sqlComm.Parameters.AddWithValue("@UserId", userId);
                // The catch only rethrows with the original stack, so procedure errors reach the
                // caller unchanged; opening the connection is outside the try and throws the same
                // way.
                try
                {
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Check If Docket Exists
        /// </summary>
        /// <param name="docket"></param>
        /// <returns></returns>
        public bool CheckDocketExists(int docket)
        {
            // False is the answer for a missing docket and also for any query or cast failure
            // after the connection opens.
            bool hasDocket = false;
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                // Opening is outside the try, so an unreachable server or a bad connection string
                // throws instead of returning false.
                myConnection.Open();
                SqlCommand sqlComm = new SqlCommand();
                sqlComm.Connection = myConnection;
                sqlComm.CommandText = "SELECT dbo.CheckDocketExists(@Docket)";
                sqlComm.CommandType = CommandType.Text;
                sqlComm.Parameters.AddWithValue("@Docket", docket);
                try
                {
                    // The cast needs a bit result; a NULL or an empty result makes it throw and
                    // fall to the catch.
                    hasDocket = (Boolean)sqlComm.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    hasDocket = false;
                }
            }
            return hasDocket;
        }

        /// <summary>
        /// Update List of MagReleaseActivationDTO
        /// </summary>
        /// <param name="listToUpdate"></param>
        public void UpdateActivation(List<MagReleaseActivationDTO> listToUpdate)
        {
            // The list becomes the rows of a DataTable whose column order must match the table
            // type behind @ListMailing.
            DataTable tvpDocketList = listToUpdate.ToDataTable();

            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();
                SqlCommand sqlComm = new SqlCommand("UpdateMagazineActivationByListOfMailing", myConnection);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // The type is set on the SqlParameter returned by AddWithValue, which makes the
                // DataTable go to the procedure as a table-valued parameter.
                sqlComm.Parameters.AddWithValue("@ListMailing", tvpDocketList).SqlDbType = SqlDbType.Structured;
                try
                {
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Update List of EnvZoneMailingActivation
        /// </summary>
        /// <param name="m_whole_zoneList_edit"></param>
        public void UpdateEnvZoneMailingActivation(List<EnvZoneMailingEditDTO> m_whole_zoneList_edit)
        {
            // Each EnvZoneMailingEditDTO becomes a row of the @ListZoneMailingActive table-valued
            // parameter, as in UpdateActivation, and any error propagates to the caller.
            DataTable tvpDocketList = m_whole_zoneList_edit.ToDataTable();

            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();
                SqlCommand sqlComm = new SqlCommand("UpdateEnvZoneMailingActivation", myConnection);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@ListZoneMailingActive", tvpDocketList).SqlDbType = SqlDbType.Structured;
                try
                {
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Update AprPrint and AprMail
        /// </summary>
        /// <param name="docketList"></param>
        public void UpdateApprPrintMailDistr(List<DocketDropOnlyDTO> docketList, int apprPrint, int apprMail, int distriTypeId, int disApprtatusId, int apprADS, string artNotes, string distributionNotes, string acctNotes, int userId)
        {
            // This overload adds acctNotes and calls a different procedure than the nine-argument
            // one; the overloads differ in argument count, so the caller's argument list alone
            // picks which procedure runs.
            DataTable tvpDocketList = docketList.ToDataTable();
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();
                SqlCommand sqlComm = new SqlCommand("UpdateApprPrintMailDistrADSArtDistriNoteAcctNote", myConnection);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@DocketList", tvpDocketList);
                sqlComm.Parameters.AddWithValue("@ApprPrint", apprPrint);
                sqlComm.Parameters.AddWithValue("@ApprMail", apprMail);
                sqlComm.Parameters.AddWithValue("@DistriTypeId", distriTypeId);
                sqlComm.Parameters.AddWithValue("@DisApprtatusId", disApprtatusId);
                sqlComm.Parameters.AddWithValue("@ApprADS", apprADS);
                sqlComm.Parameters.AddWithValue("@ArtNotes", artNotes);
                sqlComm.Parameters.AddWithValue("@DistributionNotes", distributionNotes);
                sqlComm.Parameters.AddWithValue("@AcctNotes", acctNotes);
                sqlComm.Parameters.AddWithValue("@UserId", userId);
                try
                {
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Update AprPrint and AprMail
        /// </summary>
        /// <param name="docketList"></param>
        public void UpdateApprPrintMailDistr(List<DocketDropOnlyDTO> docketList, int apprPrint, int apprMail, int appInvoiced, int distriTypeId, int disApprtatusId, int apprADS, string artNotes, string distributionNotes, string acctNotes, int userId)
        {
            // This eleven-argument overload sends the same values as the ten-argument one plus an
            // invoiced approval value, and it calls its own procedure.
            DataTable tvpDocketList = docketList.ToDataTable();
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();
                SqlCommand sqlComm = new SqlCommand("UpdateApprPrintMailDistrADSArtDistriNoteAcctNoteInvoiced", myConnection);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@DocketList", tvpDocketList);
                sqlComm.Parameters.AddWithValue("@ApprPrint", apprPrint);
                sqlComm.Parameters.AddWithValue("@ApprMail", apprMail);
                // appInvoiced reaches the procedure under the name @ApprInvoiced.
                sqlComm.Parameters.AddWithValue("@ApprInvoiced", appInvoiced);
                sqlComm.Parameters.AddWithValue("@DistriTypeId", distriTypeId);
                sqlComm.Parameters.AddWithValue("@DisApprtatusId", disApprtatusId);
                sqlComm.Parameters.AddWithValue("@ApprADS", apprADS);
                sqlComm.Parameters.AddWithValue("@ArtNotes", artNotes);
                sqlComm.Parameters.AddWithValue("@DistributionNotes", distributionNotes);
                sqlComm.Parameters.AddWithValue("@AcctNotes", acctNotes);
                sqlComm.Parameters.AddWithValue("@UserId", userId);

                try
                {
                    sqlComm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Get Solo Drop View Data
        /// </summary>
        /// <param name="year"></param>
        /// <param name="coordList"></param>
        /// <param name="repList"></param>
        /// <param name="selectedShipDueFilterID"></param>
        /// <param name="selectedArtDeadlineFilterID"></param>
        /// <param name="dropStatusIdList"></param>
        /// <param name="dropStatusList"></param>
        /// <param name="distApprStatusIdList"></param>
        /// <param name="inductionMonthList"></param>
        /// <param name="orderStatusId"></param>
        /// <param name="filterDocket"></param>
        /// <param name="filterClient"></param>
        /// <param name="viewId"></param>
        /// <returns></returns>
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID, string dropStatusIdList, string dropStatusList, string distApprStatusIdList, string inductionMonthList, int orderStatusId, int filterDocket, string filterClient, int viewId)
        {
            List<SoloDropViewDataDTO> soloDropList = new List<SoloDropViewDataDTO>();
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();

                // The procedure receives only the year, the ship-due and art-deadline filters, the
                // induction months, the order status, the docket and the client. The coordinator,
                // rep, distribution-approval and drop-status filters are applied in memory below,
                // and viewId only picks the sort order. CommandTimeout is in seconds, which gives
                // the procedure 20 minutes.
                SqlCommand sqlComm = new SqlCommand("GetSoloDropViewDatawithInduOrderStatusDocketClientParams", myConnection)
                {
                    CommandType = CommandType.StoredProcedure,
                    CommandTimeout = 1200,
                    Parameters =
                    {
                        new SqlParameter("@Year", year),
                        new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID),
                        new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID),
                        new SqlParameter("@InductionMonthList", inductionMonthList),
                        new SqlParameter("@OrderStatusId", orderStatusId),
                        new SqlParameter("@FilterDocket", filterDocket),
                        new SqlParameter("@FilterClient", filterClient)
                    }
                };

                // ExecuteReader sits outside the try, so a failure to run the procedure throws
                // before any reader exists.
                SqlDataReader reader = sqlComm.ExecuteReader();
                try
                {
                    while (reader.Read())
                    {
                        // Columns are read by fixed position, so the procedure's select list must
                        // keep this order, and ordinal 42 is never read. The typed Get methods
                        // throw on a NULL column, so every mapped column must be non-null.
                        // Currency strings use a three-part format: 1234.5 gives "$1,234.50", -20
                        // gives "($20.00)" and 0 gives "$0.00". TotalDocketQtyStr uses "#,###", so
                        // 12500 gives "12,500" while 0 gives an empty string.
                        var soloDrop = new SoloDropViewDataDTO
                        {
                            ID = reader.GetInt32(0),
                            Docket = reader.GetInt32(1),
                            DropId = reader.GetString(2),
                            SoloDropTypeId = reader.GetInt32(3),
                            SoloDropType = reader.GetString(4),
                            SoloDropQty = reader.GetInt32(5),
                            ClientName = reader.GetString(6),
                            ClientName2 = reader.GetString(7),
                            HasJiraId = reader.GetBoolean(8),
                            JiraId = reader.GetString(9),
                            JiraId2 = reader.GetString(10),
                            DocketId1 = reader.GetInt32(11),
                            DocketId2 = reader.GetInt32(12),
                            EntryDate = reader.GetDateTime(13),
                            SoloReqDate = reader.GetDateTime(14),
                            DueDate = reader.GetDateTime(15),
                            ShipDeadline = reader.GetDateTime(16),
                            MailingId = reader.GetInt32(17),
                            MailingCode = reader.GetString(18),
                            InductionMonth = reader.GetString(19),
                            ArtNotes = reader.GetString(20),
                            AdSize = reader.GetString(21),
                            StockId = reader.GetInt32(22),
                            SoloCampArea_id = reader.GetInt32(23),
                            AreaName = reader.GetString(24),
                            ArtApprovalChecked = reader.GetBoolean(25),
                            DropAccApprPrintChecked = reader.GetBoolean(26),
                            DropAcctApprMailChecked = reader.GetBoolean(27),
                            DropAcctApprCreditChecked = reader.GetBoolean(28),
                            DropOnRunChecked = reader.GetBoolean(29),
                            DropPrinted = reader.GetBoolean(30),
                            DropADSChecked = reader.GetBoolean(31),
                            DropSOMChecked = reader.GetBoolean(32),
                            DropShippedChecked = reader.GetBoolean(33),
                            DelVerChecked = reader.GetBoolean(34),
                            DistributionTypeId = reader.GetInt32(35),
                            DistributionTypeName = reader.GetString(36),
                            DistributionApprovalStatusId = reader.GetInt32(37),
                            DistributionApprovalStatus = reader.GetString(38),
                            REP = reader.GetString(39),
                            CSA = reader.GetString(40),
                            ClientStatusId = reader.GetInt32(41),
                            DockStatus = reader.GetString(43),
                            LeadId = reader.GetInt32(44),
                            LeadId2 = reader.GetInt32(45),
                            EntryDateStr = reader.GetString(46),
                            SoloReqDateStr = reader.GetString(47),
                            DueDateStr = reader.GetString(48),
                            ShipDeadlineStr = reader.GetString(49),
                            REPId = reader.GetInt32(50),
                            CoordId = reader.GetInt32(51),
                            BinderyInstruction = reader.GetString(52),
                            OrderStatus = reader.GetString(53),
                            SubTotal = reader.GetDecimal(54),
                            SubTotalStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(54)),
                            UserDocket = reader.GetString(55),
                            SOMDateStr = reader.GetString(56),
                            DropCancelled = reader.GetBoolean(57),
                            DropTobeRecycled = reader.GetBoolean(58),
                            DropOnHold = reader.GetBoolean(59),
                            DropRecycled = reader.GetBoolean(60),
                            OrderNumber = reader.GetInt32(61),
                            LogisticsNotes = reader.GetString(62),
                            ShippingStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(63)),
                            GISStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(64)),
                            ArtworkRateStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(65)),
                            PrintVendor = reader.GetString(66),
                            RunNumber = reader.GetString(67),
                            AcctNotes = reader.GetString(68),
                            DropInvoiced = reader.GetBoolean(69),
                            TrackingNumber = reader.GetString(70),
                            SOMNumber = reader.GetString(71),
                            DepositDateStr = reader.GetString(72),
                            TotalDocketQty = reader.GetInt32(73),
                            TotalDocketQtyStr = (reader.GetInt32(73)).ToString("#,###"),
                            Banner = reader.GetString(74)
                        };
                        // The status is derived from the finished DTO after all its fields are
                        // set, and it is the value the dropStatusList filter compares against.
                        soloDrop.DocketDropStatus = CalculateDropStatus(soloDrop);
                        soloDropList.Add(soloDrop);
                    }
                }
                catch (Exception ex)
                {
                    // The rethrow keeps the original stack, and the rows read before the error are
                    // lost because nothing is returned.
                    throw;
                }
                finally
                {
                    // The reader is closed here whether mapping succeeded or threw, before the
                    // using block closes the connection.
                    reader?.Dispose();
                }
            }

            List<string> listOfDropStatus = new List<string>();
            // The null test cannot fail because the list was created above; an empty result skips
            // all filters and goes straight to sorting.
            if (soloDropList != null && soloDropList.Count > 0)
            {
                // Each comma-separated entry is trimmed and compared as text with
                // CoordId.ToString(), so "5, 12" keeps rows with CoordId 5 or 12 and drops CoordId
                // 1, while an entry like "05" matches nothing. The list is split again for each
                // row.
                if (!String.IsNullOrEmpty(coordList))
                    soloDropList = soloDropList.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
                // Rep ids are matched against REPId the same way, and the filters chain, so a row
                // must pass every non-empty filter.
                if (!String.IsNullOrEmpty(repList))
                    soloDropList = soloDropList.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
                // Distribution approval status ids are matched against
                // DistributionApprovalStatusId as trimmed text in the same way.
                if (!String.IsNullOrEmpty(distApprStatusIdList))
                    soloDropList = soloDropList.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                if (!String.IsNullOrEmpty(dropStatusList))
                {
                    // The filter text is lowercased and split but not trimmed, so "A,B" keeps
                    // statuses a and b in any case, while "A, B" yields " b", which matches no
                    // status without that leading space.
                    listOfDropStatus = dropStatusList.ToLower().Split(',').ToList<string>();
                    // Lowercasing both sides makes the status comparison case-insensitive.
                    soloDropList = soloDropList.Where(item => listOfDropStatus.Contains(item.DocketDropStatus.ToLower())).ToList();
                }

            }

            // InductionMonth is a string, so this order compares text, then breaks ties by docket
            // and drop id.
            if (viewId == 1)
            {
                soloDropList = soloDropList.OrderBy(x => x.InductionMonth).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            }
            // Views 2 and 3 sort by the ship deadline date; any other viewId leaves the remaining
            // rows in the order the procedure returned them.
            if (viewId == 2 || viewId == 3)
            {
                soloDropList = soloDropList.OrderBy(x => x.ShipDeadline).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            }

            return soloDropList;
        }
    }
}
