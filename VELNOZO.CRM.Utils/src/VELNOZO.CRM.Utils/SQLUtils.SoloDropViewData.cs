/*
 * Loads solo drop rows from the GetSoloDropViewData stored procedure into SoloDropViewDataDTO
 * objects, then narrows the list in memory. Two GetSoloDropView overloads map each reader row to a
 * DTO by column position in the same way and compute DocketDropStatus through CalculateDropStatus
 * on each item. Both then apply comma-separated ID filters. The first overload passes a year to
 * the procedure and filters by mailing, coordinator and rep. The second sends no parameters and
 * instead adds ship-deadline, art-deadline and drop-status filters.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils 
    {
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string mailingList, string campList, string coordList, string repList, int orderStatus, string filter)
        {
            List<SoloDropViewDataDTO> result = new List<SoloDropViewDataDTO>();

            // The using blocks close the reader and the connection when reading ends or throws, so
            // the LINQ filtering below runs with no connection open.
            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();

                SqlCommand command = new SqlCommand("GetSoloDropViewData", connection);

                // CommandType.StoredProcedure makes the command text a procedure name, and @Year
                // is the only parameter sent in this overload.
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Year", year));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {

                            SoloDropViewDataDTO item = new SoloDropViewDataDTO();

                            // Columns are read by ordinal, so the procedure's column order is a
                            // contract: positions 0 to 41, then 43 to 51. Typed getters such as
                            // GetString, GetInt32 and GetDateTime throw on a DBNull value, so
                            // every column read here must be non-null in each row.
                            item.ID = reader.GetInt32(0);
                            item.Docket = reader.GetInt32(1);
                            item.DropId = reader.GetString(2);
                            item.SoloDropTypeId = reader.GetInt32(3);
                            item.SoloDropType = reader.GetString(4);
                            item.SoloDropQty = reader.GetInt32(5);
                            item.ClientName = reader.GetString(6);
                            item.ClientName2 = reader.GetString(7);
                            item.HasJiraId = reader.GetBoolean(8);
                            item.JiraId = reader.GetString(9);
                            item.JiraId2 = reader.GetString(10);
                            item.DocketId1 = reader.GetInt32(11);
                            item.DocketId2 = reader.GetInt32(12);
                            item.EntryDate = reader.GetDateTime(13);
                            item.SoloReqDate = reader.GetDateTime(14);
                            item.DueDate = reader.GetDateTime(15);
                            item.ShipDeadline = reader.GetDateTime(16);
                            item.MailingId = reader.GetInt32(17);
                            item.MailingCode = reader.GetString(18);
                            item.InductionMonth = reader.GetString(19);
                            item.ArtNotes = reader.GetString(20);
                            item.AdSize = reader.GetString(21);
                            item.StockId = reader.GetInt32(22);
                            item.SoloCampArea_id = reader.GetInt32(23);
                            item.AreaName = reader.GetString(24);
                            item.ArtApprovalChecked = reader.GetBoolean(25);
                            item.DropAccApprPrintChecked = reader.GetBoolean(26);
                            item.DropAcctApprMailChecked = reader.GetBoolean(27);
                            item.DropAcctApprCreditChecked = reader.GetBoolean(28);
                            item.DropOnRunChecked = reader.GetBoolean(29);
                            item.DropPrinted = reader.GetBoolean(30);
                            item.DropADSChecked = reader.GetBoolean(31);
                            item.DropSOMChecked = reader.GetBoolean(32);
                            item.DropShippedChecked = reader.GetBoolean(33);
                            item.DelVerChecked = reader.GetBoolean(34);
                            item.DistributionTypeId = reader.GetInt32(35);
                            item.DistributionTypeName = reader.GetString(36);
                            item.DistributionApprovalStatusId = reader.GetInt32(37);
                            item.DistributionApprovalStatus = reader.GetString(38);
                            item.REP = reader.GetString(39);
                            item.CSA = reader.GetString(40);
                            item.ClientStatusId = reader.GetInt32(41);

                            // CalculateDropStatus is called before the rest of the columns are
                            // read, so any field of item it uses beyond those assigned above still
                            // holds its default value at this point.
                            item.DocketDropStatus = CalculateDropStatus(item);
                            item.DockStatus = reader.GetString(43);
                            item.LeadId = reader.GetInt32(44);
                            item.LeadId2 = reader.GetInt32(45);
                            item.EntryDateStr = reader.GetString(46);
                            item.SoloReqDateStr = reader.GetString(47);
                            item.DueDateStr = reader.GetString(48);
                            item.ShipDeadlineStr = reader.GetString(49);
                            item.REPId = reader.GetInt32(50);
                            item.CoordId = reader.GetInt32(51);

                            result.Add(item);
                    }
                }
            }

            if (!string.IsNullOrEmpty(mailingList))
            {
                // The list is split on commas and each piece trimmed. An item survives when the
                // decimal text of its ID equals one of the pieces; for example, "12, 7" keeps
                // MailingId 12 and 7 but not 127. The split is redone for every item.
                result = result.Where(item => mailingList.Split(',').Select(s => s.Trim()).Contains(item.MailingId.ToString())).ToList();
            }

            if (!string.IsNullOrEmpty(coordList))
            {
                // Coordinator and rep filters run after the mailing filter on the already narrowed
                // list, so an item must match every non-empty list.
                result = result.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
            }

            if (!string.IsNullOrEmpty(repList))
            {
                result = result.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
            }

            return result;
        }

        public List<SoloDropViewDataDTO> GetSoloDropView(string coordList, string repList, int selectedShipDueFilterID, int selectedArtDeadlineFilterID, int selectedDropStatusId)
        {
            List<SoloDropViewDataDTO> result = new List<SoloDropViewDataDTO>();


            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();

                SqlCommand command = new SqlCommand("GetSoloDropViewData", connection);

                command.CommandType = System.Data.CommandType.StoredProcedure;

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {

                        SoloDropViewDataDTO item = new SoloDropViewDataDTO();

                        // Same positional mapping as the year-based overload, with the same
                        // non-null requirement for every column read.
                        item.ID = reader.GetInt32(0);
                        item.Docket = reader.GetInt32(1);
                        item.DropId = reader.GetString(2);
                        item.SoloDropTypeId = reader.GetInt32(3);
                        item.SoloDropType = reader.GetString(4);
                        item.SoloDropQty = reader.GetInt32(5);
                        item.ClientName = reader.GetString(6);
                        item.ClientName2 = reader.GetString(7);
                        item.HasJiraId = reader.GetBoolean(8);
                        item.JiraId = reader.GetString(9);
                        item.JiraId2 = reader.GetString(10);
                        item.DocketId1 = reader.GetInt32(11);
                        item.DocketId2 = reader.GetInt32(12);
                        item.EntryDate = reader.GetDateTime(13);
                        item.SoloReqDate = reader.GetDateTime(14);
                        item.DueDate = reader.GetDateTime(15);
                        item.ShipDeadline = reader.GetDateTime(16);
                        item.MailingId = reader.GetInt32(17);
                        item.MailingCode = reader.GetString(18);
                        item.InductionMonth = reader.GetString(19);
                        item.ArtNotes = reader.GetString(20);
                        item.AdSize = reader.GetString(21);
                        item.StockId = reader.GetInt32(22);
                        item.SoloCampArea_id = reader.GetInt32(23);
                        item.AreaName = reader.GetString(24);
                        item.ArtApprovalChecked = reader.GetBoolean(25);
                        item.DropAccApprPrintChecked = reader.GetBoolean(26);
                        item.DropAcctApprMailChecked = reader.GetBoolean(27);
                        item.DropAcctApprCreditChecked = reader.GetBoolean(28);
                        item.DropOnRunChecked = reader.GetBoolean(29);
                        item.DropPrinted = reader.GetBoolean(30);
                        item.DropADSChecked = reader.GetBoolean(31);
                        item.DropSOMChecked = reader.GetBoolean(32);
                        item.DropShippedChecked = reader.GetBoolean(33);
                        item.DelVerChecked = reader.GetBoolean(34);
                        item.DistributionTypeId = reader.GetInt32(35);
                        item.DistributionTypeName = reader.GetString(36);
                        item.DistributionApprovalStatusId = reader.GetInt32(37);
                        item.DistributionApprovalStatus = reader.GetString(38);
                        item.REP = reader.GetString(39);
                        item.CSA = reader.GetString(40);
                        item.ClientStatusId = reader.GetInt32(41);

                        item.DocketDropStatus = CalculateDropStatus(item);
                        item.DockStatus = reader.GetString(43);
                        item.LeadId = reader.GetInt32(44);
                        item.LeadId2 = reader.GetInt32(45);
                        item.EntryDateStr = reader.GetString(46);
                        item.SoloReqDateStr = reader.GetString(47);
                        item.DueDateStr = reader.GetString(48);
                        item.ShipDeadlineStr = reader.GetString(49);
                        item.REPId = reader.GetInt32(50);
                        item.CoordId = reader.GetInt32(51);

                        result.Add(item);
                    }
                }
            }



            // Same comma-separated ID matching as in the year-based overload, applied to CoordId
            // and then REPId.
            if (!string.IsNullOrEmpty(coordList))
            {
                result = result.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
            }

            if (!string.IsNullOrEmpty(repList))
            {
                result = result.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
            }


            // A positive ship-due selection clears the art-deadline selection, so the two deadline
            // windows never combine. A negative ship-due value keeps the art selection yet still
            // falls to the ship switch's default.
            if (selectedShipDueFilterID > 0)
            {
                selectedArtDeadlineFilterID = 0;
            }

            // Cases 1 to 4 keep items whose ShipDeadline lies from now up to 7, 14, 21 or 28 whole
            // days ahead. TimeSpan.Days truncates toward zero: a deadline 7 days 20 hours away
            // gives 7 and passes case 1, and one 10 hours past gives 0 and also passes. Any other
            // non-zero value behaves like 1.
            switch (selectedShipDueFilterID)
            {
                case 1: result = result.Where(item => (item.ShipDeadline.Value - DateTime.Now).Days <= 7 && !((item.ShipDeadline.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 2: result = result.Where(item => (item.ShipDeadline.Value - DateTime.Now).Days <= 14 && !((item.ShipDeadline.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 3: result = result.Where(item => (item.ShipDeadline.Value - DateTime.Now).Days <= 21 && !((item.ShipDeadline.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 4: result = result.Where(item => (item.ShipDeadline.Value - DateTime.Now).Days <= 28 && !((item.ShipDeadline.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 0: break;
                default: result = result.Where(item => (item.ShipDeadline.Value - DateTime.Now).Days <= 7 && !((item.ShipDeadline.Value - DateTime.Now).Days < 0)).ToList(); break;
            }

            // Same windows applied to DueDate; a non-zero value only takes effect when no positive
            // ship-due filter was chosen.
            switch (selectedArtDeadlineFilterID)
            {
                case 1: result = result.Where(item => (item.DueDate.Value - DateTime.Now).Days <= 7 && !((item.DueDate.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 2: result = result.Where(item => (item.DueDate.Value - DateTime.Now).Days <= 14 && !((item.DueDate.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 3: result = result.Where(item => (item.DueDate.Value - DateTime.Now).Days <= 21 && !((item.DueDate.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 4: result = result.Where(item => (item.DueDate.Value - DateTime.Now).Days <= 28 && !((item.DueDate.Value - DateTime.Now).Days < 0)).ToList(); break;
                case 0: break;
                default: result = result.Where(item => (item.DueDate.Value - DateTime.Now).Days <= 7 && !((item.DueDate.Value - DateTime.Now).Days < 0)).ToList(); break;
            }

            // Each case keeps items whose computed DocketDropStatus equals one label exactly,
            // using ordinal, case-sensitive string equality; for example, 3 keeps "Approved
            // Pending Payment". 0 keeps everything and any other value falls back to "Booked". A
            // label that CalculateDropStatus never returns yields an empty list.
            switch (selectedDropStatusId)
            {
                case 1: result = result.Where(item => item.DocketDropStatus == "Booked").ToList(); break;
                case 2: result = result.Where(item => item.DocketDropStatus == "Art In Progress").ToList(); break;
                case 3: result = result.Where(item => item.DocketDropStatus == "Approved Pending Payment").ToList(); break;
                case 4: result = result.Where(item => item.DocketDropStatus == "Approved to Print").ToList(); break;
                case 5: result = result.Where(item => item.DocketDropStatus == "In Print Production").ToList(); break;
                case 6: result = result.Where(item => item.DocketDropStatus == "Printed").ToList(); break;
                case 7: result = result.Where(item => item.DocketDropStatus == "Ready to Ship").ToList(); break;
                case 8: result = result.Where(item => item.DocketDropStatus == "SOM Transmitted").ToList(); break;
                case 9: result = result.Where(item => item.DocketDropStatus == "Shipped").ToList(); break;
                case 10: result = result.Where(item => item.DocketDropStatus == "Delivery Verified").ToList(); break;
                case 0: break;
                default: result = result.Where(item => item.DocketDropStatus == "Booked").ToList(); break;
            }

            // Where preserves order, so the list comes back in the order the procedure returned
            // its rows.
            return result;


        }

    }

}
