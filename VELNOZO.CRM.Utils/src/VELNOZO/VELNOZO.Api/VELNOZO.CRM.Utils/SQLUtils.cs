/*
 * Loads solo drop rows for a year from one of three SQL Server stored procedures, turns them into
 * SoloDropViewDataDTO objects, then narrows the list in memory. Each GetSoloDropView overload
 * opens its own connection from m_conn_str and sends the year and filter ids as procedure
 * parameters. It maps every result row by fixed column ordinal and derives DocketDropStatus
 * through CalculateDropStatus instead of reading it. After the connection closes, the coordinator,
 * rep, distribution approval status and drop status lists are applied in turn, so a row must pass
 * every non-empty list to be returned. The overloads differ in the procedure called, the extra
 * parameters sent and, for the last one, two extra columns.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Calls GetSoloDropViewDatawithParams with the year and the two filter ids, builds one DTO
        /// per row, then filters by the comma-separated coordList, repList and distApprStatusIdList
        /// and by dropStatusList. A null or empty list leaves its filter off, so passing all four
        /// empty returns every row the procedure produced.
        /// </summary>
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID,
            string dropStatusIdList, string dropStatusList, string distApprStatusIdList)
        {
            List<SoloDropViewDataDTO> listSoloDropViewData = new List<SoloDropViewDataDTO>();
            // The using block disposes the connection once the reader is done, so the filtering
            // below works only on the in-memory list after the database has been released.
            using (SqlConnection cn = new SqlConnection(m_conn_str))
            {
                cn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropViewDatawithParams", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // CommandTimeout is in seconds, so 1200 lets the procedure run up to 20 minutes
                // before ADO.NET raises a timeout SqlException.
                cmd.CommandTimeout = 1200;
                cmd.Parameters.Add(new SqlParameter("@Year", year));
                cmd.Parameters.Add(new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID));
                cmd.Parameters.Add(new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID));

                // Rows are read forward only and each becomes a new DTO appended in the
                // procedure's order; the Where filters below keep that order.
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        SoloDropViewDataDTO soloDropViewData = new SoloDropViewDataDTO();
                        // Every field is read by ordinal with a typed getter, so the procedure's
                        // column order and types must match these positions exactly. A type
                        // mismatch throws InvalidCastException and a NULL in any column throws
                        // SqlNullValueException, which aborts the whole call rather than skipping
                        // the row.
                        soloDropViewData.ID = dataReader.GetInt32(0);
                        soloDropViewData.Docket = dataReader.GetInt32(1);
                        soloDropViewData.DropId = dataReader.GetString(2);
                        soloDropViewData.SoloDropTypeId = dataReader.GetInt32(3);
                        soloDropViewData.SoloDropType = dataReader.GetString(4);
                        soloDropViewData.SoloDropQty = dataReader.GetInt32(5);
                        soloDropViewData.ClientName = dataReader.GetString(6);
                        soloDropViewData.ClientName2 = dataReader.GetString(7);
                        soloDropViewData.HasJiraId = dataReader.GetBoolean(8);
                        soloDropViewData.JiraId = dataReader.GetString(9);
                        soloDropViewData.JiraId2 = dataReader.GetString(10);
                        soloDropViewData.DocketId1 = dataReader.GetInt32(11);
                        soloDropViewData.DocketId2 = dataReader.GetInt32(12);
                        soloDropViewData.EntryDate = dataReader.GetDateTime(13);
                        soloDropViewData.SoloReqDate = dataReader.GetDateTime(14);
                        soloDropViewData.DueDate = dataReader.GetDateTime(15);
                        soloDropViewData.ShipDeadline = dataReader.GetDateTime(16);
                        soloDropViewData.MailingId = dataReader.GetInt32(17);
                        soloDropViewData.MailingCode = dataReader.GetString(18);
                        soloDropViewData.InductionMonth = dataReader.GetString(19);
                        soloDropViewData.ArtNotes = dataReader.GetString(20);
                        soloDropViewData.AdSize = dataReader.GetString(21);
                        soloDropViewData.StockId = dataReader.GetInt32(22);
                        soloDropViewData.SoloCampArea_id = dataReader.GetInt32(23);
                        soloDropViewData.AreaName = dataReader.GetString(24);
                        soloDropViewData.ArtApprovalChecked = dataReader.GetBoolean(25);
                        soloDropViewData.DropAccApprPrintChecked = dataReader.GetBoolean(26);
                        soloDropViewData.DropAcctApprMailChecked = dataReader.GetBoolean(27);
                        soloDropViewData.DropAcctApprCreditChecked = dataReader.GetBoolean(28);
                        soloDropViewData.DropOnRunChecked = dataReader.GetBoolean(29);
                        soloDropViewData.DropPrinted = dataReader.GetBoolean(30);
                        soloDropViewData.DropADSChecked = dataReader.GetBoolean(31);
                        soloDropViewData.DropSOMChecked = dataReader.GetBoolean(32);
                        soloDropViewData.DropShippedChecked = dataReader.GetBoolean(33);
                        soloDropViewData.DelVerChecked = dataReader.GetBoolean(34);
                        soloDropViewData.DistributionTypeId = dataReader.GetInt32(35);
                        soloDropViewData.DistributionTypeName = dataReader.GetString(36);
                        soloDropViewData.DistributionApprovalStatusId = dataReader.GetInt32(37);
                        soloDropViewData.DistributionApprovalStatus = dataReader.GetString(38);
                        soloDropViewData.REP = dataReader.GetString(39);
                        soloDropViewData.CSA = dataReader.GetString(40);
                        soloDropViewData.ClientStatusId = dataReader.GetInt32(41); // note, this is the client status id instead of the Docket's drop status id
                        // Ordinal 42 is not read; DocketDropStatus is computed instead.
                        // CalculateDropStatus receives the DTO filled through ordinal 41, so
                        // fields set after this line, such as DockStatus, LeadId and the date
                        // strings, still hold their defaults when it runs. Moving the call changes
                        // what it can see.
                        soloDropViewData.DocketDropStatus = CalculateDropStatus(soloDropViewData); //42 Hold/TBS/Event
                        soloDropViewData.DockStatus = dataReader.GetString(43);

                        soloDropViewData.LeadId = dataReader.GetInt32(44);
                        soloDropViewData.LeadId2 = dataReader.GetInt32(45);
                        soloDropViewData.EntryDateStr = dataReader.GetString(46);
                        soloDropViewData.SoloReqDateStr = dataReader.GetString(47);
                        soloDropViewData.DueDateStr = dataReader.GetString(48);
                        soloDropViewData.ShipDeadlineStr = dataReader.GetString(49);
                        soloDropViewData.REPId = dataReader.GetInt32(50);
                        soloDropViewData.CoordId = dataReader.GetInt32(51);
                        soloDropViewData.BinderyInstruction = dataReader.GetString(52);
                        listSoloDropViewData.Add(soloDropViewData);
                    }
                }
            }

            // Filtering runs only when at least one row came back; with no rows the empty list is
            // returned as built. Each filter replaces the list with a narrower one, so together
            // they act as an AND.
            if (listSoloDropViewData != null && listSoloDropViewData.Count > 0)
            {
                if (!string.IsNullOrEmpty(coordList))
                {
                    // coordList is split on commas, each piece trimmed, and the pieces compared as
                    // text with CoordId.ToString(). For "3, 7" the tokens are "3" and "7": a row
                    // with CoordId 7 is kept, while one with 37 is dropped because whole tokens
                    // must match. A token "07" never matches, since ToString gives "7".
                    listSoloDropViewData = listSoloDropViewData.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(repList))
                {
                    // Same whole-token match as for coordinators, against REPId, applied only to
                    // rows that passed the coordinator filter.
                    listSoloDropViewData = listSoloDropViewData.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(distApprStatusIdList))
                {
                    // Same whole-token match against DistributionApprovalStatusId, the id read
                    // from ordinal 37, not the status text from ordinal 38.
                    listSoloDropViewData = listSoloDropViewData.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(dropStatusList))
                {
                    // Unlike the id filters, this one is a plain ordinal, case-sensitive substring
                    // test on the whole dropStatusList string, with no splitting. For "Hold,Event"
                    // a row whose DocketDropStatus is "Hold" is kept, and so is one whose status
                    // is only a fragment of the string, such as "Even".
                    listSoloDropViewData = listSoloDropViewData.Where(item => dropStatusList.Contains(item.DocketDropStatus)).ToList();
                }
            }

            // The result is never null: it is either the list built from the reader or a new list
            // from the last filter that ran.
            return listSoloDropViewData;
        }
        /// <summary>
        /// Same flow as the first overload, but calls GetSoloDropViewDatawithInductionParams and
        /// also passes inductionMonthList. The in-memory filters do not use induction months; only
        /// the procedure receives that list.
        /// </summary>
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID,
            string dropStatusIdList, string dropStatusList, string distApprStatusIdList, string inductionMonthList)
        {
            List<SoloDropViewDataDTO> listSoloDropViewData = new List<SoloDropViewDataDTO>();
            using (SqlConnection cn = new SqlConnection(m_conn_str))
            {
                cn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropViewDatawithInductionParams", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 1200;
                cmd.Parameters.Add(new SqlParameter("@Year", year));
                cmd.Parameters.Add(new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID));
                cmd.Parameters.Add(new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID));
                // inductionMonthList is sent unchanged. An ADO.NET parameter whose Value is null
                // is not sent, so a null list makes the procedure fall back on its own default for
                // @InductionMonthList, or fail if it has none.
                cmd.Parameters.Add(new SqlParameter("@InductionMonthList", inductionMonthList));

                using (SqlDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        SoloDropViewDataDTO soloDropViewData = new SoloDropViewDataDTO();
                        // This procedure's result must use the same layout as the first
                        // overload's, ordinals 0 through 52, because the mapping below is
                        // identical.
                        soloDropViewData.ID = dataReader.GetInt32(0);
                        soloDropViewData.Docket = dataReader.GetInt32(1);
                        soloDropViewData.DropId = dataReader.GetString(2);
                        soloDropViewData.SoloDropTypeId = dataReader.GetInt32(3);
                        soloDropViewData.SoloDropType = dataReader.GetString(4);
                        soloDropViewData.SoloDropQty = dataReader.GetInt32(5);
                        soloDropViewData.ClientName = dataReader.GetString(6);
                        soloDropViewData.ClientName2 = dataReader.GetString(7);
                        soloDropViewData.HasJiraId = dataReader.GetBoolean(8);
                        soloDropViewData.JiraId = dataReader.GetString(9);
                        soloDropViewData.JiraId2 = dataReader.GetString(10);
                        soloDropViewData.DocketId1 = dataReader.GetInt32(11);
                        soloDropViewData.DocketId2 = dataReader.GetInt32(12);
                        soloDropViewData.EntryDate = dataReader.GetDateTime(13);
                        soloDropViewData.SoloReqDate = dataReader.GetDateTime(14);
                        soloDropViewData.DueDate = dataReader.GetDateTime(15);
                        soloDropViewData.ShipDeadline = dataReader.GetDateTime(16);
                        soloDropViewData.MailingId = dataReader.GetInt32(17);
                        soloDropViewData.MailingCode = dataReader.GetString(18);
                        soloDropViewData.InductionMonth = dataReader.GetString(19);
                        soloDropViewData.ArtNotes = dataReader.GetString(20);
                        soloDropViewData.AdSize = dataReader.GetString(21);
                        soloDropViewData.StockId = dataReader.GetInt32(22);
                        soloDropViewData.SoloCampArea_id = dataReader.GetInt32(23);
                        soloDropViewData.AreaName = dataReader.GetString(24);
                        soloDropViewData.ArtApprovalChecked = dataReader.GetBoolean(25);
                        soloDropViewData.DropAccApprPrintChecked = dataReader.GetBoolean(26);
                        soloDropViewData.DropAcctApprMailChecked = dataReader.GetBoolean(27);
                        soloDropViewData.DropAcctApprCreditChecked = dataReader.GetBoolean(28);
                        soloDropViewData.DropOnRunChecked = dataReader.GetBoolean(29);
                        soloDropViewData.DropPrinted = dataReader.GetBoolean(30);
                        soloDropViewData.DropADSChecked = dataReader.GetBoolean(31);
                        soloDropViewData.DropSOMChecked = dataReader.GetBoolean(32);
                        soloDropViewData.DropShippedChecked = dataReader.GetBoolean(33);
                        soloDropViewData.DelVerChecked = dataReader.GetBoolean(34);
                        soloDropViewData.DistributionTypeId = dataReader.GetInt32(35);
                        soloDropViewData.DistributionTypeName = dataReader.GetString(36);
                        soloDropViewData.DistributionApprovalStatusId = dataReader.GetInt32(37);
                        soloDropViewData.DistributionApprovalStatus = dataReader.GetString(38);
                        soloDropViewData.REP = dataReader.GetString(39);
                        soloDropViewData.CSA = dataReader.GetString(40);
                        soloDropViewData.ClientStatusId = dataReader.GetInt32(41); // note, this is the client status id instead of the Docket's drop status id
                        // Ordinal 42 is skipped here too, but the procedure must still return a
                        // column there so that ordinals 43 onward line up.
                        soloDropViewData.DocketDropStatus = CalculateDropStatus(soloDropViewData); //42 Hold/TBS/Event
                        soloDropViewData.DockStatus = dataReader.GetString(43);

                        soloDropViewData.LeadId = dataReader.GetInt32(44);
                        soloDropViewData.LeadId2 = dataReader.GetInt32(45);
                        soloDropViewData.EntryDateStr = dataReader.GetString(46);
                        soloDropViewData.SoloReqDateStr = dataReader.GetString(47);
                        soloDropViewData.DueDateStr = dataReader.GetString(48);
                        soloDropViewData.ShipDeadlineStr = dataReader.GetString(49);
                        soloDropViewData.REPId = dataReader.GetInt32(50);
                        soloDropViewData.CoordId = dataReader.GetInt32(51);
                        soloDropViewData.BinderyInstruction = dataReader.GetString(52);
                        listSoloDropViewData.Add(soloDropViewData);
                    }
                }
            }

            // Same post-read filters as the first overload, in the same order; a row must match
            // every non-empty list.
            if (listSoloDropViewData != null && listSoloDropViewData.Count > 0)
            {
                if (!string.IsNullOrEmpty(coordList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(repList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(distApprStatusIdList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(dropStatusList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => dropStatusList.Contains(item.DocketDropStatus)).ToList();
                }
            }

            return listSoloDropViewData;
        }
        /// <summary>
        /// Calls GetSoloDropViewDatawithInductionOrderStatusParams with the induction month list
        /// and orderStatusId as well. It reads two more columns, OrderStatus and SubTotal, so it
        /// expects 55 columns per row, ordinals 0 through 54.
        /// </summary>
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID,
            string dropStatusIdList, string dropStatusList, string distApprStatusIdList, string inductionMonthList, int orderStatusId)
        {
            List<SoloDropViewDataDTO> listSoloDropViewData = new List<SoloDropViewDataDTO>();
            using (SqlConnection cn = new SqlConnection(m_conn_str))
            {
                cn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropViewDatawithInductionOrderStatusParams", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 1200;
                cmd.Parameters.Add(new SqlParameter("@Year", year));
                cmd.Parameters.Add(new SqlParameter("@ShipDueFilterID", selectedShipDueFilterID));
                cmd.Parameters.Add(new SqlParameter("@ArtDeadlineFilterID", selectedArtDeadlineFilterID));
                cmd.Parameters.Add(new SqlParameter("@InductionMonthList", inductionMonthList));
                // orderStatusId is an int, so it is always sent, 0 included; any special meaning
                // of a value such as 0 lies with the procedure, not with this code.
                cmd.Parameters.Add(new SqlParameter("@OrderStatusId", orderStatusId));

                using (SqlDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        SoloDropViewDataDTO soloDropViewData = new SoloDropViewDataDTO();
                        soloDropViewData.ID = dataReader.GetInt32(0);
                        soloDropViewData.Docket = dataReader.GetInt32(1);
                        soloDropViewData.DropId = dataReader.GetString(2);
                        soloDropViewData.SoloDropTypeId = dataReader.GetInt32(3);
                        soloDropViewData.SoloDropType = dataReader.GetString(4);
                        soloDropViewData.SoloDropQty = dataReader.GetInt32(5);
                        soloDropViewData.ClientName = dataReader.GetString(6);
                        soloDropViewData.ClientName2 = dataReader.GetString(7);
                        soloDropViewData.HasJiraId = dataReader.GetBoolean(8);
                        soloDropViewData.JiraId = dataReader.GetString(9);
                        soloDropViewData.JiraId2 = dataReader.GetString(10);
                        soloDropViewData.DocketId1 = dataReader.GetInt32(11);
                        soloDropViewData.DocketId2 = dataReader.GetInt32(12);
                        soloDropViewData.EntryDate = dataReader.GetDateTime(13);
                        soloDropViewData.SoloReqDate = dataReader.GetDateTime(14);
                        soloDropViewData.DueDate = dataReader.GetDateTime(15);
                        soloDropViewData.ShipDeadline = dataReader.GetDateTime(16);
                        soloDropViewData.MailingId = dataReader.GetInt32(17);
                        soloDropViewData.MailingCode = dataReader.GetString(18);
                        soloDropViewData.InductionMonth = dataReader.GetString(19);
                        soloDropViewData.ArtNotes = dataReader.GetString(20);
                        soloDropViewData.AdSize = dataReader.GetString(21);
                        soloDropViewData.StockId = dataReader.GetInt32(22);
                        soloDropViewData.SoloCampArea_id = dataReader.GetInt32(23);
                        soloDropViewData.AreaName = dataReader.GetString(24);
                        soloDropViewData.ArtApprovalChecked = dataReader.GetBoolean(25);
                        soloDropViewData.DropAccApprPrintChecked = dataReader.GetBoolean(26);
                        soloDropViewData.DropAcctApprMailChecked = dataReader.GetBoolean(27);
                        soloDropViewData.DropAcctApprCreditChecked = dataReader.GetBoolean(28);
                        soloDropViewData.DropOnRunChecked = dataReader.GetBoolean(29);
                        soloDropViewData.DropPrinted = dataReader.GetBoolean(30);
                        soloDropViewData.DropADSChecked = dataReader.GetBoolean(31);
                        soloDropViewData.DropSOMChecked = dataReader.GetBoolean(32);
                        soloDropViewData.DropShippedChecked = dataReader.GetBoolean(33);
                        soloDropViewData.DelVerChecked = dataReader.GetBoolean(34);
                        soloDropViewData.DistributionTypeId = dataReader.GetInt32(35);
                        soloDropViewData.DistributionTypeName = dataReader.GetString(36);
                        soloDropViewData.DistributionApprovalStatusId = dataReader.GetInt32(37);
                        soloDropViewData.DistributionApprovalStatus = dataReader.GetString(38);
                        soloDropViewData.REP = dataReader.GetString(39);
                        soloDropViewData.CSA = dataReader.GetString(40);
                        soloDropViewData.ClientStatusId = dataReader.GetInt32(41); // note, this is the client status id instead of the Docket's drop status id
                        soloDropViewData.DocketDropStatus = CalculateDropStatus(soloDropViewData); //42 Hold/TBS/Event
                        soloDropViewData.DockStatus = dataReader.GetString(43);

                        soloDropViewData.LeadId = dataReader.GetInt32(44);
                        soloDropViewData.LeadId2 = dataReader.GetInt32(45);
                        soloDropViewData.EntryDateStr = dataReader.GetString(46);
                        soloDropViewData.SoloReqDateStr = dataReader.GetString(47);
                        soloDropViewData.DueDateStr = dataReader.GetString(48);
                        soloDropViewData.ShipDeadlineStr = dataReader.GetString(49);
                        soloDropViewData.REPId = dataReader.GetInt32(50);
                        soloDropViewData.CoordId = dataReader.GetInt32(51);
                        soloDropViewData.BinderyInstruction = dataReader.GetString(52);
                        // Ordinals 53 and 54 are read only by this overload; the other two stop at
                        // 52, so their procedures need not return these columns.
                        soloDropViewData.OrderStatus = dataReader.GetString(53);
                        soloDropViewData.SubTotal = dataReader.GetDecimal(54);
                        // Formats SubTotal with a three-section custom format for positive,
                        // negative and zero values. 1234.5 gives "$1,234.50", -1234.5 gives
                        // "($1,234.50)" with parentheses in place of a minus sign, and 0 gives
                        // "$0.00". The $ is literal text, while the group and decimal separators
                        // follow the current culture.
                        soloDropViewData.SubTotalStr = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", soloDropViewData.SubTotal);
                        listSoloDropViewData.Add(soloDropViewData);
                    }
                }
            }

            if (listSoloDropViewData != null && listSoloDropViewData.Count > 0)
            {
                if (!string.IsNullOrEmpty(coordList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(repList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(distApprStatusIdList))
                {
                    listSoloDropViewData = listSoloDropViewData.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }
                if (!string.IsNullOrEmpty(dropStatusList))
                {
                    // Same substring test as in the other overloads. DocketDropStatus here comes
                    // from CalculateDropStatus, not from OrderStatus at ordinal 53, so order
                    // status plays no part in this filter.
                    listSoloDropViewData = listSoloDropViewData.Where(item => dropStatusList.Contains(item.DocketDropStatus)).ToList();
                }
            }

            // OrderStatus, SubTotal and SubTotalStr ride along on each returned DTO but never
            // affect which rows are kept.
            return listSoloDropViewData;
        }
    }
}
