using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Service.Contracts.Workflow;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region SOLO Drop View
        /// <summary>
        /// Loads the drop grid rows. Only year, ship-due, art-deadline, induction month, order
        /// status, docket and client go to the procedure. Coordinator, rep, distribution approval
        /// status, drop status and drop type are applied in memory afterwards, and viewId picks the
        /// sort order.
        /// </summary>
        public List<SoloDropViewDataDTO> GetSoloDropView(int year, string coordList, string repList, int selectedShipDueFilterID,
            int selectedArtDeadlineFilterID, string dropStatusIdList, string dropStatusList, string distApprStatusIdList, string inductionMonthList,
            int orderStatusId, int filterDocket,string filterClient, int viewId, string dropTypeIdList)
        {
            List<SoloDropViewDataDTO> soloDropViewDataDTOs = new List<SoloDropViewDataDTO>(); //Data to be displayed in the grid view

            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open(); //Open Connection

                // The timeout is in seconds, so the call may run for up to 20 minutes before it is
                // abandoned.
                using (SqlDataReader reader = new SqlCommand("GetSoloDropViewDatawithInduOrderStatusDocketClientParams", connection)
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
                }.ExecuteReader())
                {
                    try
                    {
                        while (reader.Read())
                        {
                            SoloDropViewDataDTO soloDropViewDataDTO = new SoloDropViewDataDTO();

                            // Columns are read by ordinal, so this list must follow the
                            // procedure's select order exactly. Typed getters throw on DBNull, so
                            // every column read here must come back non-null. Ordinal 42 is not
                            // read, and later ordinals still count it.
                            soloDropViewDataDTO.ID                               = reader.GetInt32(0);
                            soloDropViewDataDTO.Docket                           = reader.GetInt32(1);
                            soloDropViewDataDTO.DropId                           = reader.GetString(2);
                            soloDropViewDataDTO.SoloDropTypeId                   = reader.GetInt32(3);
                            soloDropViewDataDTO.SoloDropType                     = reader.GetString(4);
                            soloDropViewDataDTO.SoloDropQty                      = reader.GetInt32(5);
                            soloDropViewDataDTO.ClientName                       = reader.GetString(6);
                            soloDropViewDataDTO.ClientName2                      = reader.GetString(7);
                            soloDropViewDataDTO.HasJiraId                        = reader.GetBoolean(8);
                            soloDropViewDataDTO.JiraId                           = reader.GetString(9);
                            soloDropViewDataDTO.JiraId2                          = reader.GetString(10);
                            soloDropViewDataDTO.DocketId1                        = reader.GetInt32(11);
                            soloDropViewDataDTO.DocketId2                        = reader.GetInt32(12);
                            soloDropViewDataDTO.EntryDate                        = reader.GetDateTime(13);
                            soloDropViewDataDTO.SoloReqDate                      = reader.GetDateTime(14);
                            soloDropViewDataDTO.DueDate                          = reader.GetDateTime(15);
                            soloDropViewDataDTO.ShipDeadline                     = reader.GetDateTime(16);
                            soloDropViewDataDTO.MailingId                        = reader.GetInt32(17);
                            soloDropViewDataDTO.MailingCode                      = reader.GetString(18);
                            soloDropViewDataDTO.InductionMonth                   = reader.GetString(19);
                            soloDropViewDataDTO.ArtNotes                         = reader.GetString(20);
                            soloDropViewDataDTO.AdSize                           = reader.GetString(21);
                            soloDropViewDataDTO.StockId                          = reader.GetInt32(22);
                            soloDropViewDataDTO.SoloCampArea_id                  = reader.GetInt32(23);
                            soloDropViewDataDTO.AreaName                         = reader.GetString(24);
                            soloDropViewDataDTO.ArtApprovalChecked               = reader.GetBoolean(25);
                            soloDropViewDataDTO.DropAccApprPrintChecked          = reader.GetBoolean(26);
                            soloDropViewDataDTO.DropAcctApprMailChecked          = reader.GetBoolean(27);
                            soloDropViewDataDTO.DropAcctApprCreditChecked        = reader.GetBoolean(28);
                            soloDropViewDataDTO.DropOnRunChecked                 = reader.GetBoolean(29);
                            soloDropViewDataDTO.DropPrinted                      = reader.GetBoolean(30);
                            soloDropViewDataDTO.DropADSChecked                   = reader.GetBoolean(31);
                            soloDropViewDataDTO.DropSOMChecked                   = reader.GetBoolean(32);
                            soloDropViewDataDTO.DropShippedChecked               = reader.GetBoolean(33);
                            soloDropViewDataDTO.DelVerChecked                    = reader.GetBoolean(34);
                            soloDropViewDataDTO.DistributionTypeId               = reader.GetInt32(35);
                            soloDropViewDataDTO.DistributionTypeName             = reader.GetString(36);
                            soloDropViewDataDTO.DistributionApprovalStatusId     = reader.GetInt32(37);
                            soloDropViewDataDTO.DistributionApprovalStatus       = reader.GetString(38);
                            soloDropViewDataDTO.REP                              = reader.GetString(39);
                            soloDropViewDataDTO.CSA                              = reader.GetString(40);
                            soloDropViewDataDTO.ClientStatusId                   = reader.GetInt32(41);
                            soloDropViewDataDTO.DockStatus                       = reader.GetString(43);
                            soloDropViewDataDTO.LeadId                           = reader.GetInt32(44);
                            soloDropViewDataDTO.LeadId2                          = reader.GetInt32(45);
                            soloDropViewDataDTO.EntryDateStr                     = reader.GetString(46);
                            soloDropViewDataDTO.SoloReqDateStr                   = reader.GetString(47);
                            soloDropViewDataDTO.DueDateStr                       = reader.GetString(48);
                            soloDropViewDataDTO.ShipDeadlineStr                  = reader.GetString(49);
                            soloDropViewDataDTO.REPId                            = reader.GetInt32(50);
                            soloDropViewDataDTO.CoordId                          = reader.GetInt32(51);
                            soloDropViewDataDTO.BinderyInstruction               = reader.GetString(52);
                            soloDropViewDataDTO.OrderStatus                      = reader.GetString(53);
                            soloDropViewDataDTO.SubTotal                         = reader.GetDecimal(54);
                            // Three-section format: positive, negative, zero. 1234.5 gives
                            // "$1,234.50", -12 gives "($12.00)" and 0 gives "$0.00". The dollar
                            // sign is literal; the group and decimal separators follow the current
                            // culture.
                            soloDropViewDataDTO.SubTotalStr                      = string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", soloDropViewDataDTO.SubTotal);
                            soloDropViewDataDTO.UserDocket                       = reader.GetString(55);
                            soloDropViewDataDTO.SOMDateStr                       = reader.GetString(56);
                            soloDropViewDataDTO.DropCancelled                    = reader.GetBoolean(57);
                            soloDropViewDataDTO.DropTobeRecycled                 = reader.GetBoolean(58);
                            soloDropViewDataDTO.DropOnHold                       = reader.GetBoolean(59);
                            soloDropViewDataDTO.DropRecycled                     = reader.GetBoolean(60);
                            soloDropViewDataDTO.OrderNumber                       = reader.GetInt32(61);
                            soloDropViewDataDTO.LogisticsNotes                    = reader.GetString(62);
                            // Shipping, GIS and artwork rate are kept only as formatted text, in
                            // the same currency format as SubTotalStr.
                            soloDropViewDataDTO.ShippingStr                       =string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(63));
                            soloDropViewDataDTO.GISStr                            =string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(64));
                            soloDropViewDataDTO.ArtworkRateStr                    =string.Format("{0:$#,##0.00;($#,##0.00);$0.00}", reader.GetDecimal(65));
                            soloDropViewDataDTO.PrintVendor                       = reader.GetString(66);
                            soloDropViewDataDTO.RunNumber                         = reader.GetString(67);
                            soloDropViewDataDTO.AcctNotes                         = reader.GetString(68);
                            soloDropViewDataDTO.DropInvoiced                      = reader.GetBoolean(69);
                            soloDropViewDataDTO.TrackingNumber                    = reader.GetString(70);
                            soloDropViewDataDTO.SOMNumber                         = reader.GetString(71);
                            soloDropViewDataDTO.DepositDateStr                    = reader.GetString(72);
                            soloDropViewDataDTO.TotalDocketQty                    = reader.GetInt32(73);
                            // With "#,###" a zero quantity formats as an empty string rather than
                            // "0"; 12345 gives "12,345".
                            soloDropViewDataDTO.TotalDocketQtyStr                 = soloDropViewDataDTO.TotalDocketQty.ToString("#,###");
                            soloDropViewDataDTO.Banner                            = reader.GetString(74); 
                            soloDropViewDataDTO.CPContractNumber                  = reader.GetString(75);
                            // Computed from the DTO itself, so it stays after all the fields above
                            // are filled.
                            soloDropViewDataDTO.DocketDropStatus                  = CalculateDropStatus(soloDropViewDataDTO);
                            // Keyed on the status text from ordinal 38, not on its id.
                            soloDropViewDataDTO.DISTStatusColour                  = CalculateDISTApprStatusColor(soloDropViewDataDTO.DistributionApprovalStatus);

                            soloDropViewDataDTOs.Add(soloDropViewDataDTO);
                        }
                    }
                    catch (Exception)
                    {
                        // A bare throw rethrows with the original stack trace intact.
                        throw;
                    }
                    finally
                    {
                        if(reader!=null)
                        {
                            reader.Dispose();
                        }
                    }
                }
            }

            //Filter by the selected criteria
            List<string> listOfDropStatus = new List<string>();
            // Each filter narrows the result of the one before it. An empty or null list string
            // leaves that field unfiltered.
            if (soloDropViewDataDTOs != null && soloDropViewDataDTOs.Count > 0)
            {
                if(!string.IsNullOrEmpty(coordList))
                {
                    // Lists are comma-separated ids, trimmed and compared as text against the id's
                    // ToString. "3, 7" keeps CoordId 3 and 7, but "03" matches nothing. The list
                    // is split again for every row.
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => coordList.Split(',').Select(s => s.Trim()).Contains(item.CoordId.ToString())).ToList();
                }
                if(!string.IsNullOrEmpty(repList))
                {
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => repList.Split(',').Select(s => s.Trim()).Contains(item.REPId.ToString())).ToList();
                }
                if(!string.IsNullOrEmpty(distApprStatusIdList))
                {
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => distApprStatusIdList.Split(',').Select(s => s.Trim()).Contains(item.DistributionApprovalStatusId.ToString())).ToList();
                }
                if(!string.IsNullOrEmpty(dropStatusList))
                {
                    // Case is ignored on both sides, but entries are not trimmed, so the list must
                    // have no spaces around its commas.
                    listOfDropStatus = dropStatusList.ToLower().Split(',').ToList();
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => listOfDropStatus.Contains(item.DocketDropStatus.ToLower())).ToList(); 
                }
                if(!string.IsNullOrEmpty(dropTypeIdList))
                {
                    soloDropViewDataDTOs = soloDropViewDataDTOs.Where(item => dropTypeIdList.Split(',').Select(s => s.Trim()).Contains(item.SoloDropTypeId.ToString())).ToList();
                }
            }
                
            // InductionMonth is a string, so this orders by its text. Ties break by docket, then
            // drop id. Any viewId other than 1, 2 or 3 keeps the procedure's row order.
            if(viewId==1)
            {
                //Order by Induction Month ASC
                soloDropViewDataDTOs = soloDropViewDataDTOs.OrderBy(x => x.InductionMonth).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            }
            // Views 2 and 3 share the ship deadline ordering.
            if(viewId==2 || viewId==3)
            {
                //Order by Ship Deadline
                soloDropViewDataDTOs = soloDropViewDataDTOs.OrderBy(x => x.ShipDeadline).ThenBy(x => x.Docket).ThenBy(x => x.DropId).ToList();
            }
                        
            return soloDropViewDataDTOs;           
        }

        /// <summary>
        /// Exact, case-sensitive match: only the two statuses below give green, and any other
        /// value, including null, gives gold. A new brush is made on each call, so rows never share
        /// an instance.
        /// </summary>
        private SolidColorBrush CalculateDISTApprStatusColor(string distributionApprovalStatus)
        {
            SolidColorBrush greenColor = new SolidColorBrush(Colors.LimeGreen);
            SolidColorBrush goldColor = new SolidColorBrush(Colors.DarkGoldenrod);

            if (distributionApprovalStatus == "Approved CSV" || distributionApprovalStatus == "Repeat Distribution")
            {
                return greenColor;
            }
            else
            {
                return goldColor;
            }

        }

        /// <summary>
        /// Sends four lists to one procedure as table-valued parameters. It returns 1 on success or
        /// 0 when opening or executing fails; those errors are not rethrown.
        /// </summary>
        public int CreateOrEditSoloDropByListOfDrops(List<DocketDropStatusSoloReqDatesEditDTO> listOfmultipleDrop, List<DocketCsDTO> listOfCSData,
            List<DocketAccEditDTO> listOfAccData,List<DocksEditDTO> listOfDockData)
        {
            int iResult = 1;
            // Conversion runs before the try, so an error here reaches the caller instead of
            // returning 0. Table-valued parameter columns bind by position, so each DataTable's
            // column order must match its table type in the database.
            DataTable dt1 = listOfmultipleDrop.ToDataTable<DocketDropStatusSoloReqDatesEditDTO>();
            DataTable dt2 = listOfCSData.ToDataTable<DocketCsDTO>();
            DataTable dt3 = listOfAccData.ToDataTable<DocketAccEditDTO>();
            DataTable dt4 = listOfDockData.ToDataTable<DocksEditDTO>();

            try
            {
                using (SqlConnection connection = new SqlConnection(m_conn_str))
                {
                    connection.Open();

                    // No CommandTimeout is set here, so the ADO.NET default of 30 seconds applies.
                    SqlCommand cmd = new SqlCommand("CreateOrEditSoloDropInfoByListOfDrops", connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // SqlDbType must be Structured for a DataTable to be sent as a table-valued
                    // parameter.
                    cmd.Parameters.AddWithValue("@ListOfmultipleDrop", dt1).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@listOfCSData", dt2).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@listOfACCData", dt3).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@listOfDockData", dt4).SqlDbType = SqlDbType.Structured;
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        // A procedure failure is reported only through the return value and a
                        // console line.
                        iResult = 0;
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception)
            {
                // Catches failures opening the connection; these give the same 0 as a failed
                // execute.
                iResult = 0;
            }
            return iResult;
        }

        /// <summary>
        /// Replaces one drop with the given split drops in a single procedure call. It returns 1 on
        /// success or 0 on failure, with the same error handling as
        /// CreateOrEditSoloDropByListOfDrops.
        /// </summary>
        public int SplitSoloDropBySplittedDrops(string initialDropId, int initialDropTypeId, List<DocketDropSplitDTO> splittedDrops,int userId)
        {
            int iResult = 1;
            // Converted outside the try, so a failure here propagates to the caller instead of
            // returning 0.
            DataTable dt = splittedDrops.ToDataTable<DocketDropSplitDTO>();
            try
            {
                using (SqlConnection connection = new SqlConnection(m_conn_str))
                {
                    connection.Open();

                    SqlCommand cmd = new SqlCommand("SplitSoloDropBySplittedDrops", connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@InitialDropId", initialDropId);
                    cmd.Parameters.AddWithValue("@InitialDropTypeId", initialDropTypeId);
                    cmd.Parameters.AddWithValue("@SplittedDrops", dt).SqlDbType = SqlDbType.Structured;
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        iResult = 0;
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            catch (Exception)
            {
                iResult = 0;
            }
            return iResult;
        }

        /// <summary>
        /// Loads the drops of one order with their dates. For each drop it derives the workflow
        /// status and whether cancel, to-be-recycled and on-hold are still allowed.
        /// </summary>
        public List<DocketDropDatesDTO> GetDocketDropsfromSoloReqDateTableByOrderId(int orderNumber, int userId)
        {
            List<DocketDropDatesDTO> docketDropDates = new List<DocketDropDatesDTO>(); //Data to be displayed in the grid view

            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();//Open Connection
                SqlCommand command = new SqlCommand("GetDocketDropsfromSoloReqDateTableByOrderId", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@OrderNumber", orderNumber));
                command.Parameters.Add(new SqlParameter("@UserId", userId));

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DocketDropDatesDTO docketDropDateItem = new DocketDropDatesDTO();

                        // Columns are read by ordinal. Only 16-18 and 26 are checked for DBNull;
                        // every other column read must be non-null or its typed getter throws.
                        docketDropDateItem.ID                     = reader.GetInt32(0);
                        docketDropDateItem.Docket                 = reader.GetInt32(1);
                        docketDropDateItem.DropId                 = reader.GetString(2);
                        docketDropDateItem.SoloDropTypeId         = reader.GetInt32(3);
                        docketDropDateItem.SoloDropType           = reader.GetString(4);
                        docketDropDateItem.SoloDropQty            = reader.GetInt32(5);
                        docketDropDateItem.SoloReqDate            = reader.GetDateTime(6);
                        docketDropDateItem.SoloCampArea_id        = reader.GetInt32(7);
                        docketDropDateItem.AreaName               = reader.GetString(8);
                        docketDropDateItem.SOMId                  = reader.GetInt32(9);
                        docketDropDateItem.DocketEntryId          = reader.GetInt32(10);
                        docketDropDateItem.InductionMonth         = reader.GetString(11);
                        docketDropDateItem.DueDate                = reader.GetDateTime(12);
                        docketDropDateItem.POId                   = reader.GetInt32(13);
                        docketDropDateItem.MailingId              = reader.GetInt32(14);
                        // Packed drop attributes use ';' between records and ',' between fields.
                        // Field 0 is the drop id, and fields 1-15 are flags where only "1" means
                        // true. Field 16 is the distribution approval status id, 17 its text, 18
                        // the drop type id and 19 the quantity. A record beginning "X,1,0" sets
                        // HasJiraId true and ArtApprovalChecked false.
                        var docketDrops = reader.GetString(15);

                        //Extract Boolean values from a database column and assign it to the property of the object (Perhaps there is a better way for this)
                        if (reader.IsDBNull(16)) { docketDropDateItem.DropCancelled = null; }
                        else { docketDropDateItem.DropCancelled = reader.GetBoolean(16); }

                        if (reader.IsDBNull(17)) { docketDropDateItem.DropTobeRecycled = null; }
                        else { docketDropDateItem.DropTobeRecycled = reader.GetBoolean(17); }

                        if (reader.IsDBNull(18)) { docketDropDateItem.DropOnHold = null; }
                        else { docketDropDateItem.DropOnHold = reader.GetBoolean(18); }

                        docketDropDateItem.DropCommission       = reader.GetDecimal(19);

                        docketDropDateItem.SoloReqDateStr       = reader.GetString(21);
                        docketDropDateItem.DueDateStr           = reader.GetString(22);
                        docketDropDateItem.ParentDrop           = reader.GetString(23);
                        docketDropDateItem.DropCounter          = reader.GetInt32(24);
                        docketDropDateItem.NoExpiryDate         = reader.GetBoolean(25);
                        //Extract Date values from a database column and assign it to the property of the object (Perhaps there is a better way for this)
                        if (reader.IsDBNull(26)) { docketDropDateItem.ExpiryDate = null; }
                        else { docketDropDateItem.ExpiryDate = reader.GetDateTime(26); }
                        docketDropDateItem.DropDirectDepoted    = reader.GetBoolean(27);

                      
                        string dropStatus = "";
                        // An empty packed string yields an empty DocketDropDTO. DropStatus,
                        // StatusColour, StatusTooltip and the Can flags then stay at their
                        // defaults.
                        if (docketDrops == string.Empty)
                        {
                            dropStatus = "";
                            docketDropDateItem.DropDTO = new DocketDropDTO();
                        }
                        else
                        {
                            // Each record overwrites DropDTO, so when several are packed only the
                            // last one is kept. That last record drives the workflow status and
                            // the permission flags below.
                            foreach (string docketDrop in docketDrops.Split(';').ToList())
                            {
                                List<string> attributesList = new List<string>();
                                attributesList = docketDrop.Split(',').ToList();
                                DocketDropDTO docketDropItem = new DocketDropDTO();
                                docketDropItem.DropId                           = attributesList[0];
                                // A record with too few fields, or a non-numeric one, throws here.
                                // Nothing in this method catches it, so one malformed record fails
                                // the whole load.
                                docketDropItem.HasJiraId                        = int.Parse(attributesList[1]) == 1;
                                docketDropItem.ArtApprovalChecked               = int.Parse(attributesList[2]) == 1;
                                docketDropItem.DropAccApprPrintChecked          = int.Parse(attributesList[3]) == 1;
                                docketDropItem.DropAccApprMailChecked           = int.Parse(attributesList[4]) == 1;
                                docketDropItem.DropAcctApprCreditChecked        = int.Parse(attributesList[5]) == 1;
                                docketDropItem.DropOnRunChecked                 = int.Parse(attributesList[6]) == 1;
                                docketDropItem.DropPrinted                      = int.Parse(attributesList[7]) == 1;
                                docketDropItem.DropADSChecked                   = int.Parse(attributesList[8]) == 1;
                                docketDropItem.DropSOMChecked                   = int.Parse(attributesList[9]) == 1;
                                docketDropItem.DropShippedChecked               = int.Parse(attributesList[10]) == 1;
                                docketDropItem.DelVerChecked                    = int.Parse(attributesList[11]) == 1;
                                docketDropItem.DropCancelled                    = int.Parse(attributesList[12]) == 1;
                                docketDropItem.DropTobeRecycled                 = int.Parse(attributesList[13]) == 1;
                                docketDropItem.DropOnHold                       = int.Parse(attributesList[14]) == 1;
                                docketDropItem.DropRecycled                     = int.Parse(attributesList[15]) == 1;
                                docketDropItem.DistributionApprovalStatusId     = int.Parse(attributesList[16]);
                                docketDropItem.DistributionApprovalStatus       = attributesList[17];
                                docketDropItem.SoloDropTypeId                   = int.Parse(attributesList[18]);
                                docketDropItem.SoloDropQty                      = int.Parse(attributesList[19]);
                                docketDropItem.AdSize                           = reader.GetString(20);
                                docketDropDateItem.DropDTO                      = docketDropItem;
                            }


                            // Any workflow failure is swallowed, leaving status, colour and
                            // tooltip unset for this row. The permission flags below are still
                            // computed.
                            try
                            {
                                DirectMailDrop dropWorkflow = new DirectMailDrop(docketDropDateItem.DropId);
                                dropWorkflow.Initialize(docketDropDateItem.DropDTO);
                                dropStatus                              = dropWorkflow.getState().Name.ToUpper();
                                docketDropDateItem.DropStatus           = dropStatus;
                                docketDropDateItem.StatusColour         = new SolidColorBrush(dropWorkflow.getState().Colour);
                                // Opacity is set on the brush created just above, so it affects
                                // only this row.
                                docketDropDateItem.StatusColour.Opacity = 0.5;
                                docketDropDateItem.StatusTooltip        = dropWorkflow.getState().ActionRequired;
                            }
                            catch (Exception)
                            {

                            }

                            //Check if one of the MLO tasks has been completed
                            if (docketDropDateItem.DropDTO.DropOnRunChecked || docketDropDateItem.DropDTO.DropPrinted
                                || docketDropDateItem.DropDTO.DropSOMChecked
                                || docketDropDateItem.DropDTO.DropShippedChecked
                                || docketDropDateItem.DropDTO.DelVerChecked)
                            {
                                // Cancel is blocked from the run stage onward, to-be-recycled only
                                // from SOM onward, and on-hold only from shipped onward. Each
                                // later check tests a subset of the flags in the one before.
                                docketDropDateItem.CanCancel = false;
                            }
                            else
                            {
                                docketDropDateItem.CanCancel = true;
                            }

                            //Check if one of the Logistics tasks has been completed
                            if (docketDropDateItem.DropDTO.DropSOMChecked
                                || docketDropDateItem.DropDTO.DropShippedChecked
                                || docketDropDateItem.DropDTO.DelVerChecked)
                            {
                                docketDropDateItem.CanToBeRecycled = false;
                            }
                            else
                            {
                                docketDropDateItem.CanToBeRecycled = true;
                            }

                            //Check if one of the Logistics tasks has been completed
                            if (docketDropDateItem.DropDTO.DropShippedChecked
                               || docketDropDateItem.DropDTO.DelVerChecked)
                            {
                                docketDropDateItem.CanOnHold = false;
                            }
                            else
                            {
                                docketDropDateItem.CanOnHold = true;
                            }
                        }
                        docketDropDates.Add(docketDropDateItem);
                    }
                }
            }

            return docketDropDates;
        }

        #endregion
    }
}
