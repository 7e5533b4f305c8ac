/*
 * Reads and writes mailing release schedules, envelope stock sizes, solo drop view rows and sales
 * details in SQL Server for this part of the partial SQLUtils class, using the shared connection
 * string m_conn_str. Each method creates its own connection and runs one inline query, scalar
 * function or stored procedure. The readers map result columns by ordinal, so the order of columns
 * in the SQL and the order of the reads must stay in step. GetSoloDropView is the heavy path: it
 * loads rows from a stored procedure, then narrows and sorts them in memory using comma-separated
 * filter lists. The scalar checks and the two write methods turn execution failures into a default
 * return value, while the two stored procedure readers print the error and rethrow.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        /// <summary>
        /// Returns one entry for each distinct combination of tag ID, tag name and mailing group
        /// among active release schedule rows for the year, sorted by tag name. The same tag in two
        /// mailing groups gives two entries, and an empty list comes back when no row matches.
        /// </summary>
        public List<MagTagReleaseDto> GetMagTagByMailingYear(int mailingYear)
        {
            List<MagTagReleaseDto> magTagReleaseDtos = new List<MagTagReleaseDto>();
            string queryMagTag = @"	select distinct rs.MailingTagID, mt.Name, rs.mailingGroup from releaseschedule rs 
            left join Magazines_Tag mt on mt.id = rs.MailingTagID 
            where rs.active = 'Y' AND rs.mailingYear = @MailingYear order by mt.Name ";

            // The using blocks close the reader and then the connection even when a read throws
            // part way through the loop.
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                var query = new SqlCommand(queryMagTag, conn);
                query.CommandType = CommandType.Text;
                // The year goes in as a parameter, so its value never becomes part of the SQL
                // text.
                query.Parameters.AddWithValue("@MailingYear", mailingYear);
                using (SqlDataReader reader = query.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        MagTagReleaseDto magTagReleaseDto = new MagTagReleaseDto();
                        magTagReleaseDto.MagTagID = reader.GetInt32(0);
                        // Because of the left join, a schedule row whose MailingTagID has no
                        // Magazines_Tag row has a NULL name, and GetString throws on a NULL value
                        // for that row.
                        magTagReleaseDto.MagTagName = reader.GetString(1);
                        magTagReleaseDto.MailingGroupId = reader.GetInt32(2);
                        magTagReleaseDtos.Add(magTagReleaseDto);
                    }
                }
            }

            return magTagReleaseDtos;
        }

        /// <summary>
        /// Returns every active release schedule row of the mailing year, ordered by publication
        /// and then by release month number, so all months of publication 3 come before any row of
        /// publication 4.
        /// </summary>
        public List<ReleaseScheduleDto> GetReleaseScheduleByMailingYear(int mailingYear)
        {
            List<ReleaseScheduleDto> releaseScheduleDtos = new List<ReleaseScheduleDto>();
            string queryReleaseSch = @"SELECT  rs.id, rs.displaycode,  mailingYear, rs.release_month_num,  publication_id , rs.MailingTagID, mailinggroup 
                                from releaseschedule rs 
                                where rs.Active='Y' AND mailingyear= @MailingYear order by publication_id, release_month_num;";

            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                var query = new SqlCommand(queryReleaseSch, conn);
                query.CommandType = CommandType.Text;
                query.Parameters.AddWithValue("@MailingYear", mailingYear);
                using (SqlDataReader reader = query.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ReleaseScheduleDto releaseScheduleDto = new ReleaseScheduleDto();
                        // Each typed read assumes a non-NULL value of that type at the ordinal. A
                        // NULL in any column throws SqlNullValueException, which ends the whole
                        // call with no list returned.
                        releaseScheduleDto.Id = reader.GetInt32(0);
                        releaseScheduleDto.DisplayCode = reader.GetString(1);   //magazine code
                        releaseScheduleDto.MailingYear = reader.GetInt32(2);
                        releaseScheduleDto.ReleaseMonthNumber = reader.GetInt32(3);
                        releaseScheduleDto.PublicationId = reader.GetInt32(4);
                        releaseScheduleDto.MailingTagId = reader.GetInt32(5);
                        releaseScheduleDto.MailinGroupId = reader.GetInt32(6);
                        releaseScheduleDtos.Add(releaseScheduleDto);
                    }
                }
            }

            return releaseScheduleDtos;
        }

        /// <summary>
        /// Loads active envelope stock rows as id, description and size into a DataTable. The
        /// isnull in the query turns a missing size into an empty string, so callers can read size
        /// without checking for DBNull.
        /// </summary>
        public DataTable GetStockAdSizeList()
        {
            string query = "select id, description, isnull(size,'') as size from envelope_stock where active= 1";
            DataTable stockDt = new DataTable();

            SqlConnection thisConnection = new SqlConnection(m_conn_str);

            var cmd = new SqlCommand(query, thisConnection);

            SqlDataAdapter thisAdapter = new SqlDataAdapter(cmd);

            // Fill opens the connection itself when it is closed and closes it again afterwards,
            // which is why no Open call comes before it.
            thisAdapter.Fill(stockDt);

            return stockDt;
        }
        /// <summary>
        /// Builds the solo drop view for a year. The year, date filter IDs, induction months, order
        /// status and docket and client filters are passed to the stored procedure. The
        /// coordinator, rep, approval status, drop status, drop type and ad size lists are then
        /// applied here in memory. Rows are sorted for views 1, 2 and 3, and any other viewId keeps
        /// the row order the procedure returned.
        /// </summary>
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID, string dropStatusIdList, string dropStatusList, string distApprStatusIdList, string inductionMonthList, int orderStatusId, int filterDocket, string filterClient, string filterUserDocket, string filterVendorDocket, int viewId, string dropTypeIdList, string selectedAdSizeIdList)
        {
            List<SoloDropViewDataDTO> soloDropViewDataDTOs = new List<SoloDropViewDataDTO>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropViewMultiParams", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Gives the procedure 1200 seconds, which is 20 minutes; the default command
                // timeout is 30 seconds.
                cmd.CommandTimeout = 1200;
                cmd.Parameters.Add(new SqlParameter("@Year", year));
                cmd.Parameters.Add(new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID));
                cmd.Parameters.Add(new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID));
                cmd.Parameters.Add(new SqlParameter("@InductionMonthList", inductionMonthList));
                cmd.Parameters.Add(new SqlParameter("@OrderStatusId", orderStatusId));
                cmd.Parameters.Add(new SqlParameter("@FilterDocket", filterDocket));
                cmd.Parameters.Add(new SqlParameter("@FilterClient", filterClient));
                cmd.Parameters.Add(new SqlParameter("@FilterUserDocket", filterUserDocket));
                // Stored procedure parameters are bound by name, so @FilteVendorDocket must match
                // the procedure's parameter name exactly.
                cmd.Parameters.Add(new SqlParameter("@FilteVendorDocket", filterVendorDocket));
                using (SqlDataReader SqlDataReader = cmd.ExecuteReader())
                {
                    try
                    {
                        while (SqlDataReader.Read())
                        {
                            SoloDropViewDataDTO soloDropViewDataDTO = new SoloDropViewDataDTO();
                            // Every column is read by ordinal, so this mapping depends on the
                            // order of the procedure's result set. Ordinals 42 and 79 are not
                            // read.
                            soloDropViewDataDTO.ID = SqlDataReader.GetInt32(0);
                            soloDropViewDataDTO.Docket = SqlDataReader.GetInt32(1);
                            soloDropViewDataDTO.DropId = SqlDataReader.GetString(2);
                            soloDropViewDataDTO.SoloDropTypeId = SqlDataReader.GetInt32(3);
                            soloDropViewDataDTO.SoloDropType = SqlDataReader.GetString(4);
                            soloDropViewDataDTO.SoloDropQty = SqlDataReader.GetInt32(5);
                            soloDropViewDataDTO.ClientName = SqlDataReader.GetString(6);
                            soloDropViewDataDTO.ClientName2 = SqlDataReader.GetString(7);
                            soloDropViewDataDTO.HasJiraId = SqlDataReader.GetBoolean(8);
                            soloDropViewDataDTO.JiraId = SqlDataReader.GetString(9);
                            soloDropViewDataDTO.JiraId2 = SqlDataReader.GetString(10);
                            soloDropViewDataDTO.DocketId1 = SqlDataReader.GetInt32(11);
                            soloDropViewDataDTO.DocketId2 = SqlDataReader.GetInt32(12);
                            // Each DateTime read here needs a non-NULL value; of the dates, only
                            // ExpiryDate at ordinal 82 is checked for NULL below.
                            soloDropViewDataDTO.EntryDate = SqlDataReader.GetDateTime(13);
                            soloDropViewDataDTO.SoloReqDate = SqlDataReader.GetDateTime(14);
                            soloDropViewDataDTO.DueDate = SqlDataReader.GetDateTime(15);
                            soloDropViewDataDTO.ShipDeadline = SqlDataReader.GetDateTime(16);
                            soloDropViewDataDTO.MailingId = SqlDataReader.GetInt32(17);
                            soloDropViewDataDTO.MailingCode = SqlDataReader.GetString(18);
                            soloDropViewDataDTO.InductionMonth = SqlDataReader.GetString(19);
                            soloDropViewDataDTO.ArtNotes = SqlDataReader.GetString(20);
                            soloDropViewDataDTO.AdSize = SqlDataReader.GetString(21);
                            soloDropViewDataDTO.StockId = SqlDataReader.GetInt32(22);
                            soloDropViewDataDTO.SoloCampArea_id = SqlDataReader.GetInt32(23);
                            soloDropViewDataDTO.AreaName = SqlDataReader.GetString(24);
                            soloDropViewDataDTO.ArtApprovalChecked = SqlDataReader.GetBoolean(25);
                            soloDropViewDataDTO.DropAccApprPrintChecked = SqlDataReader.GetBoolean(26);
                            soloDropViewDataDTO.DropAcctApprMailChecked = SqlDataReader.GetBoolean(27);
                            soloDropViewDataDTO.DropAcctApprCreditChecked = SqlDataReader.GetBoolean(28);
                            soloDropViewDataDTO.DropOnRunChecked = SqlDataReader.GetBoolean(29);
                            soloDropViewDataDTO.DropPrinted = SqlDataReader.GetBoolean(30);
                            soloDropViewDataDTO.DropADSChecked = SqlDataReader.GetBoolean(31);
                            soloDropViewDataDTO.DropSOMChecked = SqlDataReader.GetBoolean(32);
                            soloDropViewDataDTO.DropShippedChecked = SqlDataReader.GetBoolean(33);
                            soloDropViewDataDTO.DelVerChecked = SqlDataReader.GetBoolean(34);
                            soloDropViewDataDTO.DistributionTypeId = SqlDataReader.GetInt32(35);
                            soloDropViewDataDTO.DistributionTypeName = SqlDataReader.GetString(36);
                            soloDropViewDataDTO.DistributionApprovalStatusId = SqlDataReader.GetInt32(37);
                            soloDropViewDataDTO.DistributionApprovalStatus = SqlDataReader.GetString(38);
                            soloDropViewDataDTO.REP = SqlDataReader.GetString(39);
                            soloDropViewDataDTO.CSA = SqlDataReader.GetString(40);
                            soloDropViewDataDTO.ClientStatusId = SqlDataReader.GetInt32(41);
                            soloDropViewDataDTO.DockStatus = SqlDataReader.GetString(43);
                            soloDropViewDataDTO.LeadId = SqlDataReader.GetInt32(44);
                            soloDropViewDataDTO.LeadId2 = SqlDataReader.GetInt32(45);
                            soloDropViewDataDTO.EntryDateStr = SqlDataReader.GetString(46);
                            soloDropViewDataDTO.SoloReqDateStr = SqlDataReader.GetString(47);
                            soloDropViewDataDTO.DueDateStr = SqlDataReader.GetString(48);
                            soloDropViewDataDTO.ShipDeadlineStr = SqlDataReader.GetString(49);
                            soloDropViewDataDTO.REPId = SqlDataReader.GetInt32(50);
                            soloDropViewDataDTO.CoordId = SqlDataReader.GetInt32(51);
                            soloDropViewDataDTO.BinderyInstruction = SqlDataReader.GetString(52);
                            soloDropViewDataDTO.OrderStatus = SqlDataReader.GetString(53);
                            soloDropViewDataDTO.SubTotal = SqlDataReader.GetDecimal(54);
                            // The custom format has a positive, a negative and a zero section:
                            // 1234.5 gives $1,234.50, -1234.5 gives ($1,234.50) and 0 gives $0.00.
                            // The group and decimal separators come from the current culture.
                            soloDropViewDataDTO.SubTotalStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", soloDropViewDataDTO.SubTotal);
                            soloDropViewDataDTO.UserDocket = SqlDataReader.GetString(55);
                            soloDropViewDataDTO.SOMDateStr = SqlDataReader.GetString(56);
                            soloDropViewDataDTO.DropCancelled = SqlDataReader.GetBoolean(57);
                            soloDropViewDataDTO.DropTobeRecycled = SqlDataReader.GetBoolean(58);
                            soloDropViewDataDTO.DropOnHold = SqlDataReader.GetBoolean(59);
                            soloDropViewDataDTO.DropRecycled = SqlDataReader.GetBoolean(60);
                            soloDropViewDataDTO.OrderNumber = SqlDataReader.GetInt32(61);
                            soloDropViewDataDTO.LogisticsNotes = SqlDataReader.GetString(62);
                            // Shipping, GIS and artwork rate are stored only as formatted strings,
                            // using the same three-section currency format as SubTotalStr.
                            soloDropViewDataDTO.ShippingStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", SqlDataReader.GetDecimal(63));
                            soloDropViewDataDTO.GISStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", SqlDataReader.GetDecimal(64));
                            soloDropViewDataDTO.ArtworkRateStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", SqlDataReader.GetDecimal(65));
                            soloDropViewDataDTO.PrintVendor = SqlDataReader.GetString(66);
                            soloDropViewDataDTO.RunNumber = SqlDataReader.GetString(67);
                            soloDropViewDataDTO.AcctNotes = SqlDataReader.GetString(68);
                            soloDropViewDataDTO.DropInvoiced = SqlDataReader.GetBoolean(69);
                            soloDropViewDataDTO.TrackingNumber = SqlDataReader.GetString(70);
                            soloDropViewDataDTO.SOMNumber = SqlDataReader.GetString(71);
                            soloDropViewDataDTO.DepositDateStr = SqlDataReader.GetString(72);
                            soloDropViewDataDTO.TotalDocketQty = SqlDataReader.GetInt32(73);
                            // With "#,###", 12345 becomes 12,345, while 0 becomes an empty string
                            // because every digit placeholder in the format is optional.
                            soloDropViewDataDTO.TotalDocketQtyStr = soloDropViewDataDTO.TotalDocketQty.ToString("#,###");
                            soloDropViewDataDTO.Banner = SqlDataReader.GetString(74);
                            soloDropViewDataDTO.CustomQuote = SqlDataReader.GetString(75);
                            soloDropViewDataDTO.DropCounter = SqlDataReader.GetInt32(76);
                            soloDropViewDataDTO.CPContractNumber = SqlDataReader.GetString(77);
                            soloDropViewDataDTO.OrderType = SqlDataReader.GetString(78);
                            soloDropViewDataDTO.PromoCode = SqlDataReader.GetString(80);
                            soloDropViewDataDTO.VendorDocket = SqlDataReader.GetString(81);
                            // ExpiryDate is the only column in this mapping that accepts NULL; the
                            // formatted ExpiryDateStr right after it is read as a required string.
                            if (SqlDataReader.IsDBNull(82))
                            {
                                soloDropViewDataDTO.ExpiryDate = null;
                            }
                            else
                            {
                                soloDropViewDataDTO.ExpiryDate = SqlDataReader.GetDateTime(82);
                            }
                            soloDropViewDataDTO.ExpiryDateStr = SqlDataReader.GetString(83);
                            soloDropViewDataDTO.DropDirectDepotChecked = SqlDataReader.GetBoolean(84);
                            // Both derived values are computed after every column is set, since
                            // CalculateDropStatus receives the whole DTO. DocketDropStatus is the
                            // value the dropStatusList filter below compares against.
                            soloDropViewDataDTO.DocketDropStatus = CalculateDropStatus(soloDropViewDataDTO);
                            soloDropViewDataDTO.DISTStatusColour = CalculateDISTApprStatusColor(soloDropViewDataDTO.DistributionApprovalStatus);
                            soloDropViewDataDTOs.Add(soloDropViewDataDTO);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Only the inner exception is printed. The original exception is then
                        // rethrown with its stack trace, so a failed column read fails the whole
                        // call and no partial list is returned.
                        Console.WriteLine(ex.InnerException);
                        throw;
                    };
                }
            }

            //filter by the selections that were made
            var listOfDropStatus = new List<string>();
            // Each non-empty list narrows the current result further. Filters therefore combine as
            // AND across lists and as OR among the entries of one list. An empty or null list
            // skips its filter.
            if (soloDropViewDataDTOs != null && soloDropViewDataDTOs.Count > 0)
            {
                if (!string.IsNullOrEmpty(coordList))
                {
                    // The coordinator, rep and ad size lists are parsed to integers. "4, 7" gives
                    // [4, 7] because Int32.Parse accepts surrounding spaces, but an empty entry,
                    // such as the one after a trailing comma, throws FormatException.
                    List<int> coordListId = coordList.Split(',').Select(t => Int32.Parse(t)).ToList();
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => coordListId.Contains(item.CoordId)).ToList();
                }

                if (!string.IsNullOrEmpty(repList))
                {
                    List<int> repListId = repList.Split(',').Select(t => Int32.Parse(t)).ToList();
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => repListId.Contains(item.REPId)).ToList();
                }

                if (!string.IsNullOrEmpty(distApprStatusIdList))
                {
                    // Approval status IDs are compared as trimmed strings, so "2, 5" matches IDs 2
                    // and 5, and a non-numeric entry matches nothing instead of throwing. The list
                    // is split again for every row.
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }

                if (!string.IsNullOrEmpty(dropStatusList))
                {
                    // Drop status names match without regard to case, but the entries are not
                    // trimmed, so "Open, Closed" yields "open" and " closed" with its leading
                    // space.
                    listOfDropStatus = dropStatusList.ToLower().Split(',').ToList();
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => listOfDropStatus.Contains(item.DocketDropStatus.ToLower())).ToList();
                }

                if (!string.IsNullOrEmpty(dropTypeIdList))
                {
                    // Drop type IDs use the same trimmed string comparison as the approval status
                    // filter above.
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => dropTypeIdList.Split(',').Select(s => s.Trim()).Contains(item.SoloDropTypeId.ToString())).ToList();
                }

                if (!string.IsNullOrEmpty(selectedAdSizeIdList))
                {
                    List<int> adSizeListId = selectedAdSizeIdList.Split(',').Select(t => Int32.Parse(t)).ToList();
                    // Ad size IDs are matched against each row's StockId.
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => adSizeListId.Contains(item.StockId)).ToList();
                }
            }


            //order by induction month for view 1
            if (viewId == 1)
            {
                // InductionMonth is a string, so rows are ordered by its text, with Docket and
                // then DropId breaking ties.
                soloDropViewDataDTOs = soloDropViewDataDTOs.OrderBy(x => x.InductionMonth).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            }

            //order by ship deadline for views 2 and 3
            if (viewId == 2 || viewId == 3)
            {
                // Views 2 and 3 share the same order: earliest ship deadline first, then Docket,
                // then DropId.
                soloDropViewDataDTOs = soloDropViewDataDTOs.OrderBy(x => x.ShipDeadline).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            }



            return soloDropViewDataDTOs;
        }

        /// <summary>
        /// Returns the sales detail rows of one sales header for a mailing year, mapped by ordinal.
        /// The entry, cancelled, contract, modified and finance approval dates become null when
        /// their column is NULL, and every other column must be non-NULL or the read throws.
        /// </summary>
        public List<SalesDetailDto> GetSalesDetailsByClientandYear(int salesHeaderId, int mailingYear)
        {
            List<SalesDetailDto> salesDetailDtos = new List<SalesDetailDto>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("sp_getsalesdetailsByHeader", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Gives the procedure 300 seconds, which is five minutes.
                cmd.CommandTimeout = 300;
                cmd.Parameters.Add(new SqlParameter("@salesheaderid", salesHeaderId));
                cmd.Parameters.Add(new SqlParameter("@mailingyear", mailingYear));
                using (SqlDataReader SqlDataReader = cmd.ExecuteReader())
                {
                    try
                    {
                        while (SqlDataReader.Read())
                        {
                            SalesDetailDto salesDetailDto = new SalesDetailDto();
                            salesDetailDto.Id = SqlDataReader.GetInt32(0);
                            salesDetailDto.DisplayCode = SqlDataReader.GetString(1);
                            salesDetailDto.AdSize = SqlDataReader.GetString(2);
                            salesDetailDto.Page = SqlDataReader.GetString(3);
                            salesDetailDto.Circulation = SqlDataReader.GetDecimal(4);
                            salesDetailDto.Rate = SqlDataReader.GetDecimal(5);
                            salesDetailDto.Deposit = SqlDataReader.GetDecimal(6);
                            salesDetailDto.Balance = SqlDataReader.GetDecimal(7);
                            salesDetailDto.Exclusive = SqlDataReader.GetString(8);
                            salesDetailDto.CoverLogo = SqlDataReader.GetString(9);
                            salesDetailDto.MailingName = SqlDataReader.GetString(10);
                            salesDetailDto.Mailingnum = SqlDataReader.GetString(11);
                            salesDetailDto.Paymentdisplaytext = SqlDataReader.GetString(12);
                            if (SqlDataReader.IsDBNull(13))
                            {
                                salesDetailDto.EntryDate = null;
                            }
                            else
                            {
                                salesDetailDto.EntryDate = SqlDataReader.GetDateTime(13);
                            }
                            if (SqlDataReader.IsDBNull(14))
                            {
                                salesDetailDto.DateCancelled = null;
                            }
                            else
                            {
                                salesDetailDto.DateCancelled = SqlDataReader.GetDateTime(14);
                            }
                            salesDetailDto.SignedContract = SqlDataReader.GetString(15);
                            if (SqlDataReader.IsDBNull(16))
                            {
                                salesDetailDto.ContractDate = null;
                            }
                            else
                            {
                                salesDetailDto.ContractDate = SqlDataReader.GetDateTime(16);
                            }
                            salesDetailDto.ContractNumber = SqlDataReader.GetInt32(17);
                            salesDetailDto.TrackingNumber = SqlDataReader.GetString(18);
                            salesDetailDto.TrackingNumberINT = SqlDataReader.GetInt32(19);
                            salesDetailDto.ArtworkRate = SqlDataReader.GetDecimal(20);
                            salesDetailDto.SubTotal = SqlDataReader.GetDecimal(21);
                            // GST and total are not read from the result set and are set to zero
                            // here; IsInQB_str is likewise fixed to "N" further down.
                            salesDetailDto.Gst = 0.0m;
                            salesDetailDto.Total = 0.0m;
                            salesDetailDto.RunOut = SqlDataReader.GetString(22);
                            salesDetailDto.CleapDeals = SqlDataReader.GetString(23);
                            salesDetailDto.ContractLength = SqlDataReader.GetInt32(24);
                            salesDetailDto.ContractCanceled = SqlDataReader.GetString(25);
                            salesDetailDto.ReasonCanceled = SqlDataReader.GetString(26);
                            salesDetailDto.ReleaseMonth = SqlDataReader.GetString(27);
                            salesDetailDto.EnterBy = SqlDataReader.GetString(28);
                            salesDetailDto.OverWriteCom = SqlDataReader.GetDecimal(29);
                            salesDetailDto.SalesDivision = SqlDataReader.GetString(30);
                            salesDetailDto.PaymentMethod = SqlDataReader.GetString(31);
                            salesDetailDto.PaymentMethodID = SqlDataReader.GetInt32(32);
                            salesDetailDto.AcctNote = SqlDataReader.GetString(33);
                            salesDetailDto.ModBy = SqlDataReader.GetString(34);
                            salesDetailDto.MgrNote = SqlDataReader.GetString(35);
                            if (SqlDataReader.IsDBNull(36))
                            {
                                salesDetailDto.date_modified = null;
                            }
                            else
                            {
                                salesDetailDto.date_modified = SqlDataReader.GetDateTime(36);
                            }
                            salesDetailDto.FinApprStr = SqlDataReader.GetString(37);
                            salesDetailDto.FinAppr = SqlDataReader.GetBoolean(38);
                            if (SqlDataReader.IsDBNull(39))
                            {
                                salesDetailDto.FinApprDate = null;
                            }
                            else
                            {
                                salesDetailDto.FinApprDate = SqlDataReader.GetDateTime(39);
                            }
                            salesDetailDto.IsInQB_str = "N";
                            salesDetailDto.DesignOpt = SqlDataReader.GetString(40);
                            salesDetailDto.BookingType = SqlDataReader.GetString(41);
                            salesDetailDto.BookingTypeID = SqlDataReader.GetInt32(42);
                            salesDetailDto.TrackNumber = SqlDataReader.GetString(43);
                            salesDetailDto.QRCode = SqlDataReader.GetString(44);
                            salesDetailDtos.Add(salesDetailDto);
                        }
                    }
                    catch (Exception e)
                    {
                        // The stack trace is printed and the exception is rethrown unchanged, so
                        // callers never receive a partly filled list.
                        Console.WriteLine(e.StackTrace);
                        throw;
                    }
                }
            }

            return salesDetailDtos;
        }

        /// <summary>
        /// Runs the toggle procedure for one sales header and returns 1 when it executes and 0 when
        /// execution throws. A failure to open the connection happens outside the try, so it
        /// reaches the caller instead of becoming 0.
        /// </summary>
        public int ToggleSalesHeaderBySalesHeaderId(int id)
        {
            int result = 1;
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("ToggleSalesHeaderBySalesHeaderId", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SalesHeaderId", id);
                try
                {
                    cmd.ExecuteNonQuery();
                    result = 1;
                }
                catch (System.Exception ex)
                {
                    // Prints only the inner exception, which writes an empty line when there is
                    // none.
                    Console.WriteLine(ex.InnerException);
                    result = 0;
                };
            }
            return result;
        }
        /// <summary>
        /// Calls the scalar function CheckUserDocketExistsOnDocket for the docket and returns its
        /// result as a bool.
        /// </summary>
        public bool CheckUserDocketExistsOnDocket(int docket)
        {
            bool result = false;
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT dbo.CheckUserDocketExistsOnDocket(@Docket)";
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@Docket", docket);
                try
                {
                    // ExecuteScalar returns the first column of the first row as an object, and a
                    // SQL bit arrives as bool. A NULL result arrives as DBNull, so the cast throws
                    // and the catch turns it into false.
                    result = (bool)cmd.ExecuteScalar();
                }
                catch (System.Exception ex)
                {
                    // Any execution or cast failure becomes false, so a false result cannot tell a
                    // real negative apart from an error.
                    result = false;
                };
            }
            return result;
        }
        /// <summary>
        /// Returns the stock ID that the scalar function GetStockIdByDocket gives for the docket.
        /// It returns 6 when execution fails or the result cannot be cast to int, for example when
        /// the result is NULL.
        /// </summary>
        public int GetStockIdByDocket(int docket)
        {
            int result = 6;
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT dbo.GetStockIdByDocket(@Docket)";
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@Docket", docket);
                try
                {
                    // Unboxing needs the result to be boxed as exactly Int32. A SQL int result
                    // works, while a bigint, smallint or NULL result throws and falls back to 6.
                    result = (int)cmd.ExecuteScalar();
                }
                catch (System.Exception ex)
                {
                    result = 6;
                };
            }
            return result;
        }
        /// <summary>
        /// Follows the same pattern as CheckUserDocketExistsOnDocket but calls
        /// CheckNonSoloDocketExists; execution errors and NULL results both return false.
        /// </summary>
        public bool CheckNonSoloDocketExists(int docket)
        {
            bool result = false;
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT dbo.CheckNonSoloDocketExists(@Docket)";
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@Docket", docket);
                try
                {
                    result = (bool)cmd.ExecuteScalar();
                }
                catch (System.Exception ex)
                {
                    result = false;
                };
            }
            return result;
        }
        /// <summary>
        /// Follows the same pattern for CheckUserDocketExistsOnNonSoloDocket; any failure after the
        /// connection opens returns false.
        /// </summary>
        public bool CheckUserDocketExistsOnNonSoloDocket(int docket)
        {
            bool result = false;
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "SELECT dbo.CheckUserDocketExistsOnNonSoloDocket(@Docket)";
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.AddWithValue("@Docket", docket);
                try
                {
                    result = (bool)cmd.ExecuteScalar();
                }
                catch (System.Exception ex)
                {
                    result = false;
                };
            }
            return result;
        }
        /// <summary>
        /// Sends four lists of edited drop data to CreateOrEditSoloDropInfoByListOfDrops in a
        /// single call as table-valued parameters. It returns 1 on success and 0 when opening the
        /// connection or running the procedure throws.
        /// </summary>
        public int CreateOrEditSoloDropByListOfDrops(List<DocketDropStatusSoloReqDatesEditDTO> listOfmultipleDrop, List<DocketCsEditDTO> listOfCSData, List<DocketAccEditDTO> listOfAccData, List<DocksEditDTO> listOfDockData)
        {
            int result = 1;
            // The ToDataTable conversions run before the try, so a failure there propagates to the
            // caller instead of returning 0. Each table's columns must line up with the table type
            // the procedure declares for that parameter.
            DataTable multipleDropDatatable = listOfmultipleDrop.ToDataTable();
            DataTable CSdatatable = listOfCSData.ToDataTable();
            DataTable Accdatatable = listOfAccData.ToDataTable();
            DataTable Dockdatatable = listOfDockData.ToDataTable();

            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("CreateOrEditSoloDropInfoByListOfDrops", conn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Setting SqlDbType to Structured makes SqlClient send the DataTable as a
                    // table-valued parameter instead of inferring a scalar type from the value.
                    cmd.Parameters.AddWithValue("@ListOfmultipleDrop", multipleDropDatatable).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@listOfCSData", CSdatatable).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@listOfACCData", Accdatatable).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@listOfDockData", Dockdatatable).SqlDbType = SqlDbType.Structured;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (System.Exception ex)
                    {
                        // A procedure error prints its message and returns 0. The outer catch
                        // returns 0 without printing for failures such as a connection that will
                        // not open.
                        result = 0;
                        Console.WriteLine(ex.Message);
                    };
                }
            }
            catch (Exception ex)
            {
                result = 0;
            };


            return result;
        }
    }
}
