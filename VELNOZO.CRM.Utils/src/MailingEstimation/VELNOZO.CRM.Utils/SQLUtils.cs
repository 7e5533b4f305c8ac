/*
 * Reads and writes mailing, order, docket-drop and envelope print order data in SQL Server for the
 * partial SQLUtils class. Every method opens its own SqlConnection from m_conn_str, runs one
 * stored procedure or one parameterized text command, and closes the connection when its using
 * block ends, so no connection or transaction spans two calls. Readers map each result row to a
 * DTO by fixed column ordinal, which makes the column order a procedure returns part of the
 * contract. Write methods turn DTO lists into DataTables with Extensions.ToDataTable and send them
 * as table-valued parameters. Several methods catch exceptions and return 0, false or null instead
 * of throwing.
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
        /// Returns one DTO per row the stored procedure yields for the docket and user, in the
        /// procedure's row order; an empty list means no rows. Nothing is caught here, so a failed
        /// open, a failed procedure or a bad column read propagates to the caller and the partly
        /// built list is discarded.
        /// </summary>
        public List<DocketDropStatusSoloReqDatesDTO> GetSoloReqdDatafromSoloReqDateTable(int docket_num, int userId)
        {
            List<DocketDropStatusSoloReqDatesDTO> docket_details = new List<DocketDropStatusSoloReqDatesDTO>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand sqlCommand = new SqlCommand("GetSoloReqStatusDatafromReqDateAndStatusTable", conn);
                sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Docket", docket_num));
                sqlCommand.Parameters.Add(new SqlParameter("@UserId", userId));

                using (SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DocketDropStatusSoloReqDatesDTO objDocketDetails = new DocketDropStatusSoloReqDatesDTO();
                        // Columns are read by position, 0 through 57, with no name lookup, so
                        // inserting or reordering a column in the procedure's output shifts every
                        // later read. GetInt32, GetString, GetBoolean and GetDateTime throw on SQL
                        // NULL, so every column read without an IsDBNull check must be non-NULL in
                        // every row or the whole call fails.
                        objDocketDetails.ID = reader.GetInt32(0);
                        objDocketDetails.Docket = reader.GetInt32(1);
                        objDocketDetails.DropId = reader.GetString(2);
                        objDocketDetails.SoloDropTypeId = reader.GetInt32(3);
                        objDocketDetails.SoloDropType = reader.GetString(4);
                        objDocketDetails.SoloBookingQty = reader.GetInt32(5);
                        objDocketDetails.SoloDropQty = reader.GetInt32(6);
                        // SoloReqDate, DueDate and ShipDeadline (columns 7, 13 and 14) are read
                        // without an IsDBNull check, unlike the dates further down, so the
                        // procedure must always supply them.
                        objDocketDetails.SoloReqDate = reader.GetDateTime(7);
                        objDocketDetails.SoloCampArea_id = reader.GetInt32(8);
                        objDocketDetails.AreaName = reader.GetString(9);
                        objDocketDetails.UserId = reader.GetInt32(10);
                        objDocketDetails.UserName = reader.GetString(11);
                        objDocketDetails.OperationDate = reader.GetDateTime(12);
                        objDocketDetails.DueDate = reader.GetDateTime(13);
                        objDocketDetails.ShipDeadline = reader.GetDateTime(14);
                        objDocketDetails.DropAccApprMailChecked = reader.GetBoolean(15);
                        objDocketDetails.DropOnRunChecked = reader.GetBoolean(16);
                        objDocketDetails.DropPrinted = reader.GetBoolean(17);
                        objDocketDetails.DropBinderyChecked = reader.GetBoolean(18);
                        objDocketDetails.DistributionTypeId = reader.GetInt32(19);
                        objDocketDetails.DistributionTypeName = reader.GetString(20);
                        objDocketDetails.DistributionApprovalStatusId = reader.GetInt32(21);
                        objDocketDetails.DistributionApprovalStatus = reader.GetString(22);
                        // Among the date columns only 23, 25, 26, 27 and 56 may be NULL; a NULL
                        // there becomes a null DateTime? instead of an exception.
                        if (reader.IsDBNull(23))
                        {
                            objDocketDetails.DropDistributionApprovalDate = null;
                        }
                        else
                        {
                            objDocketDetails.DropDistributionApprovalDate = reader.GetDateTime(23);
                        }
                        objDocketDetails.DropADSChecked = reader.GetBoolean(24);
                        if (reader.IsDBNull(25))
                        {
                            objDocketDetails.DropSOMDate = null;
                        }
                        else
                        {
                            objDocketDetails.DropSOMDate = reader.GetDateTime(25);
                        }
                        if (reader.IsDBNull(26))
                        {
                            objDocketDetails.DropShipDate = null;
                        }
                        else
                        {
                            objDocketDetails.DropShipDate = reader.GetDateTime(26);
                        }
                        if (reader.IsDBNull(27))
                        {
                            objDocketDetails.DropDeliveryDate = null;
                        }
                        else
                        {
                            objDocketDetails.DropDeliveryDate = reader.GetDateTime(27);
                        }
                        // TrackingNumber, FileToPT and LogisticsNote are read directly as strings,
                        // so the procedure must return empty text rather than NULL when there is
                        // no value.
                        objDocketDetails.TrackingNumber = reader.GetString(28);
                        objDocketDetails.FileToPT = reader.GetString(29);
                        objDocketDetails.LogisticsNote = reader.GetString(30);
                        objDocketDetails.POBookingQty = reader.GetInt32(31);
                        objDocketDetails.MOBOBookingQty = reader.GetInt32(32);
                        objDocketDetails.SOMId = reader.GetInt32(33);
                        objDocketDetails.DocketEntryId = reader.GetInt32(34);
                        objDocketDetails.DropSOMChecked = reader.GetBoolean(35);
                        objDocketDetails.DropShippedChecked = reader.GetBoolean(36);
                        objDocketDetails.DelVerChecked = reader.GetBoolean(37);
                        objDocketDetails.InductionMonth = reader.GetString(38);
                        objDocketDetails.HasJiraId = reader.GetBoolean(39);
                        objDocketDetails.PrintVendor = reader.GetString(40);
                        objDocketDetails.DropApprPrintApproved = reader.GetBoolean(41);
                        // Columns 42 to 47 are text and are read as plain strings. They must be
                        // non-NULL even in rows where a nullable date column such as 25 is NULL.
                        objDocketDetails.SoloReqDateStr = reader.GetString(42);
                        objDocketDetails.DueDateStr = reader.GetString(43);
                        objDocketDetails.ShipDeadlineStr = reader.GetString(44);
                        objDocketDetails.DropSOMDateStr = reader.GetString(45);
                        objDocketDetails.DropShipDateStr = reader.GetString(46);
                        objDocketDetails.DropDeliveryDateStr = reader.GetString(47);
                        objDocketDetails.ArtApproved = reader.GetBoolean(48);
                        objDocketDetails.DropCancelled = reader.GetBoolean(49);
                        objDocketDetails.DropTobeRecycled = reader.GetBoolean(50);
                        objDocketDetails.DropOnHold = reader.GetBoolean(51);

                        // Column 52 is the only flag that may be NULL. NULL maps to false, so
                        // DropRecycled is false both for a stored false and for no value.
                        if (reader.IsDBNull(52))
                        {
                            objDocketDetails.DropRecycled = false;
                        }
                        else
                        {
                            objDocketDetails.DropRecycled = reader.GetBoolean(52);
                        }

                        // CanRecycled is not read from the row. It copies DropTobeRecycled (column
                        // 50), so the two always match on returned objects.
                        objDocketDetails.CanRecycled = objDocketDetails.DropTobeRecycled == true ? true : false;
                        objDocketDetails.AdSize = reader.GetString(53);
                        objDocketDetails.DropCounter = reader.GetInt32(54);
                        objDocketDetails.NoExpiryDate = reader.GetBoolean(55);
                        if (reader.IsDBNull(56))
                        {
                            objDocketDetails.ExpiryDate = null;
                        }
                        else
                        {
                            objDocketDetails.ExpiryDate = reader.GetDateTime(56);
                        }
                        objDocketDetails.DropDirectDepoted = reader.GetBoolean(57);
                        // The object is added only after all 58 columns have been read, so a row
                        // that throws partway through mapping is never added half filled.
                        docket_details.Add(objDocketDetails);
                    }
                }
            }
            return docket_details;
        }

        /// <summary>
        /// Looks up the rows for one envelope order number and maps each to an
        /// EnvOrderMailingZoneQtyRateDTO, reading columns 0 to 77 by position. Like the docket
        /// reader it catches nothing, so a NULL in any column read without IsDBNull, or any
        /// database error, throws out of the method.
        /// </summary>
        public List<EnvOrderMailingZoneQtyRateDTO> GetEnvOrderfromEnvOrderandDocketTable(int order_num)
        {
            List<EnvOrderMailingZoneQtyRateDTO> order_details = new List<EnvOrderMailingZoneQtyRateDTO>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand sqlCommand = new SqlCommand("GetEnvOrderfromEnvOrderandDocketTable", conn);
                sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@OrderNum", order_num));

                using (SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        EnvOrderMailingZoneQtyRateDTO objOrderDetails = new EnvOrderMailingZoneQtyRateDTO();
                        objOrderDetails.ID = reader.GetInt32(0);
                        objOrderDetails.OrderNumber = reader.GetInt32(1);
                        objOrderDetails.OrderTypeId = reader.GetInt32(2);
                        objOrderDetails.Docket = reader.GetInt32(3);
                        objOrderDetails.SoloQty = reader.GetInt32(4);
                        objOrderDetails.POQty = reader.GetInt32(5);
                        objOrderDetails.MOBOQty = reader.GetInt32(6);
                        objOrderDetails.AddrQty = reader.GetInt32(7);
                        objOrderDetails.MedistQty = reader.GetInt32(8);
                        objOrderDetails.FullmentQty = reader.GetInt32(9);
                        // Rates, subtotals, shipping, tax and total (columns 10 to 31, except 16
                        // for InsertionQty) are read with GetDecimal. The procedure must therefore
                        // return them as SQL decimal or money; a float column would make
                        // SqlDataReader throw InvalidCastException.
                        objOrderDetails.SoloRate = reader.GetDecimal(10);
                        objOrderDetails.PORate = reader.GetDecimal(11);
                        objOrderDetails.MOBORate = reader.GetDecimal(12);
                        objOrderDetails.AddrRate = reader.GetDecimal(13);
                        objOrderDetails.MedistRate = reader.GetDecimal(14);
                        objOrderDetails.FullmentRate = reader.GetDecimal(15);
                        objOrderDetails.InsertionQty = reader.GetInt32(16);
                        objOrderDetails.ZoneRate = reader.GetDecimal(17);
                        // Subtotals and totals are taken exactly as the database returns them.
                        // Nothing here multiplies quantities by rates or checks that the parts add
                        // up to Total.
                        objOrderDetails.SoloSubTotal = reader.GetDecimal(18);
                        objOrderDetails.POSubTotal = reader.GetDecimal(19);
                        objOrderDetails.MOBOSubTotal = reader.GetDecimal(20);
                        objOrderDetails.AddrSubTotal = reader.GetDecimal(21);
                        objOrderDetails.MedistSubTotal = reader.GetDecimal(22);
                        objOrderDetails.FullmentSubTotal = reader.GetDecimal(23);
                        objOrderDetails.ZoneSubTotal = reader.GetDecimal(24);
                        objOrderDetails.Shipping = reader.GetDecimal(25);
                        objOrderDetails.GIS = reader.GetDecimal(26);
                        objOrderDetails.ArtworkRate = reader.GetDecimal(27);
                        objOrderDetails.SubTotal = reader.GetDecimal(28);
                        objOrderDetails.TaxRate = reader.GetDecimal(29);
                        objOrderDetails.HST = reader.GetDecimal(30);
                        objOrderDetails.Total = reader.GetDecimal(31);
                        // SoloReqDate (32), DueDate (56) and ShipDeadLine (57) are the only
                        // columns in this row checked for NULL, and each maps NULL to null.
                        if (reader.IsDBNull(32))
                        {
                            objOrderDetails.SoloReqDate = null;
                        }
                        else
                        {
                            objOrderDetails.SoloReqDate = reader.GetDateTime(32);
                        }
                        objOrderDetails.SoloCampArea_id = reader.GetInt32(33);
                        objOrderDetails.AreaName = reader.GetString(34);
                        objOrderDetails.AreaIdList = reader.GetString(35);
                        objOrderDetails.ZoneList = reader.GetString(36);
                        objOrderDetails.MailingId = reader.GetInt32(37);
                        objOrderDetails.MailingName = reader.GetString(38);
                        objOrderDetails.HeaderId = reader.GetInt32(39);
                        objOrderDetails.ClientName = reader.GetString(40);
                        objOrderDetails.HeaderId2 = reader.GetInt32(41);
                        objOrderDetails.ClientName2 = reader.GetString(42);
                        objOrderDetails.UserId = reader.GetInt32(43);
                        objOrderDetails.UserName = reader.GetString(44);
                        objOrderDetails.OperationDate = reader.GetDateTime(45);
                        objOrderDetails.OrderType = reader.GetString(46);
                        objOrderDetails.ModificationReason = reader.GetString(47);
                        objOrderDetails.DesignOptId = reader.GetInt32(48);
                        objOrderDetails.BookTypeId = reader.GetInt32(49);
                        objOrderDetails.MailingYear = reader.GetInt32(50);
                        objOrderDetails.MailingMonth = reader.GetInt32(51);
                        objOrderDetails.IsOldDocket = reader.GetBoolean(52);
                        objOrderDetails.ChangeOrder = reader.GetString(53);
                        objOrderDetails.Notes = reader.GetString(54);
                        objOrderDetails.MailingStatus = reader.GetString(55);
                        if (reader.IsDBNull(56))
                        {
                            objOrderDetails.DueDate = null;
                        }
                        else
                        {
                            objOrderDetails.DueDate = reader.GetDateTime(56);
                        }
                        if (reader.IsDBNull(57))
                        {
                            objOrderDetails.ShipDeadLine = null;
                        }
                        else
                        {
                            objOrderDetails.ShipDeadLine = reader.GetDateTime(57);
                        }
                        objOrderDetails.CancelReasonId = reader.GetInt32(58);
                        objOrderDetails.CancellationReason = reader.GetString(59);
                        objOrderDetails.StockName = reader.GetString(60);
                        objOrderDetails.StockId = reader.GetInt32(61);
                        objOrderDetails.AdSize = reader.GetString(62);
                        objOrderDetails.AdSizeId = reader.GetInt32(63);
                        objOrderDetails.ArtWorkName = reader.GetString(64);
                        objOrderDetails.PaymentType = reader.GetString(65);
                        objOrderDetails.PaymentTypeId = reader.GetInt32(66);
                        objOrderDetails.PaymentPromotion = reader.GetString(67);
                        objOrderDetails.PayPromoId = reader.GetInt32(68);
                        objOrderDetails.PaymentMethod = reader.GetString(69);
                        objOrderDetails.PayMethodId = reader.GetInt32(70);
                        objOrderDetails.IfMailingInPO = reader.GetBoolean(71);
                        objOrderDetails.InductionMonth = reader.GetString(72);
                        objOrderDetails.SOMId = reader.GetInt32(73);
                        objOrderDetails.POId = reader.GetInt32(74);
                        objOrderDetails.ArtNotes = reader.GetString(75);
                        objOrderDetails.BannerId = reader.GetInt32(76);
                        objOrderDetails.BannerName = reader.GetString(77);
                        order_details.Add(objOrderDetails);
                    }
                }
            }
            return order_details;
        }

        /// <summary>
        /// Asks GetOrderTypeByOrderNum for a single flag about the order and returns it. A false
        /// result means either the procedure answered false or no answer could be obtained, because
        /// every failure collapses to false.
        /// </summary>
        public bool GetIfSoloPOSharedOrderTypeByOrderNum(int orderNum)
        {
            bool result = false;
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = "GetOrderTypeByOrderNum";
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@OrderNum", orderNum);
                    try
                    {
                        // ExecuteScalar returns the first column of the first row. When there is
                        // no row, unboxing the null result to bool throws; a DBNull or non-boolean
                        // value throws InvalidCastException. Both cases land in the catch below
                        // and give false.
                        result = (bool)cmd.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        result = false;
                        // Only the inner exception is written to the console. It may be null, and
                        // in that case an empty line is written.
                        Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception)
            {
                // The outer catch handles failures outside the inner try, such as conn.Open, and
                // logs nothing.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Computes a ship deadline for an in-home date and solo area by calling the scalar SQL
        /// function dbo.CalculateShipDeadline in a parameterized text query. Returns null when the
        /// function yields NULL, when the connection or query fails, or when soloreqDate is null.
        /// </summary>
        public DateTime? GetShipDeadLine(DateTime? soloreqDate, int soloAreaId)
        {
            DateTime? result;
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandText = "SELECT dbo.CalculateShipDeadline(@InhomeDate,  @SoloAreaId)";
                    cmd.CommandType = System.Data.CommandType.Text;
                    // AddWithValue infers the SQL type from the value. A null soloreqDate leaves
                    // the parameter holding a null reference rather than DBNull.Value, and
                    // SqlClient treats that as a parameter not supplied, so the query fails and
                    // the catch returns null.
                    cmd.Parameters.AddWithValue("@InhomeDate", soloreqDate);
                    cmd.Parameters.AddWithValue("@SoloAreaId", soloAreaId);
                    try
                    {
                        // The cast is to DateTime, not DateTime?. A SQL NULL result, which
                        // ExecuteScalar returns as DBNull, therefore throws InvalidCastException
                        // and becomes null through the catch; a real date passes through
                        // unchanged.
                        result = (DateTime)cmd.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        result = null;
                        Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Computes a due date from a ship deadline with dbo.CalculateDueDate. Its input can be
        /// GetShipDeadLine's result: a null from there comes back as null here through the same
        /// null-parameter and catch paths, so one failure leaves both dates null.
        /// </summary>
        public DateTime? GetDueDate(DateTime? shipdeadline)
        {
            DateTime? result;
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                    cmd.Connection = conn;
                    // SET DATEFIRST 1 makes Monday day 1 of the week for this session before the
                    // function runs. Any weekday numbering inside the function is then
                    // Monday-based whatever the server's language default is, and removing it can
                    // shift weekday-based results. ExecuteScalar still returns the SELECT's value
                    // because SET produces no result set.
                    cmd.CommandText = "SET DATEFIRST 1;SELECT dbo.CalculateDueDate(@ShipDeadLine)";
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.AddWithValue("@ShipDeadLine", shipdeadline);
                    try
                    {
                        result = (DateTime)cmd.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        result = null;
                        Console.WriteLine(ex.InnerException);
                    }
                }
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Looks up the description for a code in the naics table. Returns an empty string when no
        /// row matches; when several rows match, the loop keeps the last one read. Errors are not
        /// caught here.
        /// </summary>
        public string GetIndustryCategoryNameById(string industryCatid)
        {
            string industryCategoryName = "";
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();

                SqlCommand cmd = new SqlCommand(
                        @"select description from naics where code = @id",
                        conn)
                {
                    CommandType = System.Data.CommandType.Text
                };
                // The parameter type is set explicitly to VarChar rather than inferred, so the
                // code is sent as non-Unicode text. A NULL description in a matching row makes
                // GetString throw.
                cmd.Parameters.Add("@id", System.Data.SqlDbType.VarChar).Value = industryCatid;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        industryCategoryName = reader.GetString(0);
                    }
                }
            }
            return industryCategoryName;
        }

        /// <summary>
        /// Reads the Printed value of one envelope_print_order row by Id. ISNULL turns a NULL
        /// Printed into 0 in SQL, and the method also returns 0 when no row has that Id or when any
        /// exception occurs. A result of 0 therefore cannot distinguish "not printed" from
        /// "missing" or "failed".
        /// </summary>
        public int GetPOPrintStatus(int orderId)
        {
            int result = 0;
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("select IsNull(Printed, 0) as Printed from envelope_print_order where Id= @id", conn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.Add(new SqlParameter("@id", orderId));
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {

                            // GetInt32 needs an int result, and ISNULL keeps the type of Printed.
                            // Printed must therefore be int for this read to succeed instead of
                            // falling into the catch; with several matching rows the last one
                            // wins.
                            result = reader.GetInt32(0);
                        }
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
        /// Writes status into Printed for the envelope_print_order row with the given Id. Nothing
        /// is returned: no matching row, a failed connection and a failed update all end silently,
        /// and ExecuteNonQuery's row count is discarded. A caller that needs confirmation can read
        /// the value back with GetPOPrintStatus.
        /// </summary>
        public void UpdatePOStatus(int orderId, int status)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand cmdUpdate = new SqlCommand("Update envelope_print_order set Printed = @status WHERE Id= @id", conn);
                    cmdUpdate.CommandType = System.Data.CommandType.Text;
                    cmdUpdate.Parameters.Add(new SqlParameter("@status", status));
                    cmdUpdate.Parameters.Add(new SqlParameter("@id", orderId));
                    cmdUpdate.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns every row of GetMailingNameIdList as a MailingIdName holding id, year, month and
        /// code, in the procedure's order. The procedure takes no parameters, and errors propagate.
        /// </summary>
        public List<MailingIdName> LoadMailingNameIdList()
        {
            List<MailingIdName> mailingNameIdList = new List<MailingIdName>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand sqlCommand = new SqlCommand("GetMailingNameIdList", conn);
                sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                using (SqlDataReader reader = sqlCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        MailingIdName mailingNameId = new MailingIdName();
                        mailingNameId.Id = reader.GetInt32(0);
                        mailingNameId.MailingYear = reader.GetInt32(1);
                        mailingNameId.MailingMonth = reader.GetInt32(2);
                        mailingNameId.MailingCode = reader.GetString(3);
                        mailingNameIdList.Add(mailingNameId);
                    }
                }
            }
            return mailingNameIdList;
        }

        /// <summary>
        /// Sends the whole list to CreateOrEditMultipleMailingByListOfMailing in one call as a
        /// table-valued parameter. Returns 1 when ExecuteNonQuery completes and 0 when opening or
        /// executing fails; the procedure decides whether rows are inserted or updated.
        /// </summary>
        public int CreateOrEditMultipleMailingByListOfMailing(List<EnvOrderMailingZoneQtyRateDTO> listOfmultipleMailing)
        {
            int result = 1;
            // ToDataTable runs before the try, so an exception while building the table propagates
            // to the caller instead of becoming 0.
            System.Data.DataTable dtMultipleMailing = Extensions.ToDataTable(listOfmultipleMailing);
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand sqlCommand = new SqlCommand("CreateOrEditMultipleMailingByListOfMailing", conn);
                    sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    // Structured sends the DataTable as a table-valued parameter. SQL Server
                    // matches its columns to the procedure's declared table type by position, so
                    // the DataTable's column order and types must line up with that type, or the
                    // call fails and returns 0.
                    sqlCommand.Parameters.AddWithValue("@ListOfmultipleMailing", dtMultipleMailing).SqlDbType = System.Data.SqlDbType.Structured;
                    try
                    {
                        sqlCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        result = 0;
                        Console.WriteLine(ex.InnerException);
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
        /// Lists a docket's solo drops for an existing print order po_Id through
        /// GetSoloDropQtyListByDocketEditWithArtandPrintApproval. The row holds no docket column,
        /// so reading starts at DropId in column 0 and Id is at column 7.
        /// </summary>
        public List<PODocketSoloDrop> GetSoloDropQtyListByDocketEdit(int docket, int po_Id)
        {
            List<PODocketSoloDrop> listOfSoloDrops = new List<PODocketSoloDrop>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropQtyListByDocketEditWithArtandPrintApproval", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@DocketNumber", docket));
                cmd.Parameters.Add(new SqlParameter("@poId", po_Id));
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PODocketSoloDrop soloDrop = new PODocketSoloDrop();
                        // The docket is copied from the argument into each drop, so every returned
                        // drop carries the docket that was asked for.
                        soloDrop.Docket = docket;
                        soloDrop.DropId = reader.GetString(0);
                        soloDrop.DropType = reader.GetString(1);
                        soloDrop.DropTypeId = reader.GetInt32(2);
                        soloDrop.DropQty = reader.GetInt32(3);
                        soloDrop.OverPrint = reader.GetInt32(4);
                        soloDrop.DropPrintQty = reader.GetInt32(5);
                        soloDrop.IsChecked = reader.GetBoolean(6);
                        soloDrop.Id = reader.GetInt32(7);
                        soloDrop.SoloReqDate = reader.GetDateTime(8);
                        soloDrop.MailingId = reader.GetInt32(9);
                        soloDrop.ApprovedToPrint = reader.GetBoolean(10);
                        listOfSoloDrops.Add(soloDrop);
                    }
                }
            }
            return listOfSoloDrops;
        }

        /// <summary>
        /// Uses the same mapping as GetSoloDropQtyListByDocketEdit, but for every docket of a print
        /// order. Here the docket comes from column 0, so every other field sits one ordinal later:
        /// Id is at 8 instead of 7, and ApprovedToPrint is at 11 instead of 10.
        /// </summary>
        public List<PODocketSoloDrop> GetSoloDropQtyListByPOIdEdit(int po_Id)
        {
            List<PODocketSoloDrop> listOfSoloDrops = new List<PODocketSoloDrop>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropQtyListByPOIdEditWithArtandPrintApproval", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@poId", po_Id));
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PODocketSoloDrop soloDrop = new PODocketSoloDrop();
                        soloDrop.Docket = reader.GetInt32(0);
                        soloDrop.DropId = reader.GetString(1);
                        soloDrop.DropType = reader.GetString(2);
                        soloDrop.DropTypeId = reader.GetInt32(3);
                        soloDrop.DropQty = reader.GetInt32(4);
                        soloDrop.OverPrint = reader.GetInt32(5);
                        soloDrop.DropPrintQty = reader.GetInt32(6);
                        soloDrop.IsChecked = reader.GetBoolean(7);
                        soloDrop.Id = reader.GetInt32(8);
                        soloDrop.SoloReqDate = reader.GetDateTime(9);
                        soloDrop.MailingId = reader.GetInt32(10);
                        soloDrop.ApprovedToPrint = reader.GetBoolean(11);
                        listOfSoloDrops.Add(soloDrop);
                    }
                }
            }
            return listOfSoloDrops;
        }

        /// <summary>
        /// Saves a print order in one stored procedure call, sending the header and four lists as
        /// five table-valued parameters. Returns 1 when the procedure completes and 0 when opening
        /// or executing fails. No transaction is opened here, so whether the five tables are
        /// applied together is up to the procedure.
        /// </summary>
        public int CreatePOinDatabaseNoXMLEditMultiDrop(EnvPrintOrderDetailsDTO poDetails, List<PODocketZone> listOfPODocketZones, List<PODocketSolo> listOfPODocketSolos, List<PODocketZone> listOfPODocketCoverZones, List<PODocketSoloDrop> listOfPODocketSoloDrops)
        {
            int result = 1;
            // The single header is wrapped in a one-element list so that ToDataTable produces a
            // one-row table for @EnvPODetailsDTO. All five conversions happen before the try, so a
            // conversion error propagates instead of returning 0.
            System.Data.DataTable dtPOHeader = Extensions.ToDataTable(new List<EnvPrintOrderDetailsDTO>() { poDetails });
            System.Data.DataTable dtPODocketZone = Extensions.ToDataTable(listOfPODocketZones);
            System.Data.DataTable dtPODocketSolo = Extensions.ToDataTable(listOfPODocketSolos);
            System.Data.DataTable dtPODocketCoverZone = Extensions.ToDataTable(listOfPODocketCoverZones);
            System.Data.DataTable dtPODocketSoloDrop = Extensions.ToDataTable(listOfPODocketSoloDrops);
            try
            {
                using (SqlConnection conn = new SqlConnection(m_conn_str))
                {
                    conn.Open();
                    SqlCommand sqlCommand = new SqlCommand("CreatePOinDatabaseNoXMLEditMultiDropWithApproval", conn);
                    sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    SqlParameter sqlParameterHeader = sqlCommand.Parameters.AddWithValue("@EnvPODetailsDTO", dtPOHeader);
                    SqlParameter sqlParameterPODocketZone = sqlCommand.Parameters.AddWithValue("@ListOfPODocketZone", dtPODocketZone);
                    SqlParameter sqlParameterPODocketSolo = sqlCommand.Parameters.AddWithValue("@ListOfPODocketSolo", dtPODocketSolo);
                    SqlParameter sqlParameterPODocketCoverZone = sqlCommand.Parameters.AddWithValue("@ListOfPODocketCoverZone", dtPODocketCoverZone);
                    SqlParameter sqlParameterPODocketSoloDrop = sqlCommand.Parameters.AddWithValue("@ListOfPODocketSoloDrop", dtPODocketSoloDrop);
                    // Each parameter is marked Structured so that its DataTable goes as a
                    // table-valued parameter, whose columns SQL Server matches to the procedure's
                    // table type by position.
                    sqlParameterHeader.SqlDbType = System.Data.SqlDbType.Structured;
                    sqlParameterPODocketZone.SqlDbType = System.Data.SqlDbType.Structured;
                    sqlParameterPODocketSolo.SqlDbType = System.Data.SqlDbType.Structured;
                    sqlParameterPODocketCoverZone.SqlDbType = System.Data.SqlDbType.Structured;
                    sqlParameterPODocketSoloDrop.SqlDbType = System.Data.SqlDbType.Structured;
                    try
                    {
                        sqlCommand.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        result = 0;
                        Console.WriteLine(ex.InnerException);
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
        /// Lists a docket's solo drops through GetSoloDropQtyListByDocketWithPrintApproval, without
        /// a print order id. The rows carry no Id column, so Id is set to 0, and the later columns
        /// sit one earlier than in the Edit reader: SoloReqDate at 7, MailingId at 8 and
        /// ApprovedToPrint at 9.
        /// </summary>
        public List<PODocketSoloDrop> GetSoloDropQtyListByDocket(int docket)
        {
            List<PODocketSoloDrop> listOfSoloDrops = new List<PODocketSoloDrop>();
            using (SqlConnection conn = new SqlConnection(m_conn_str))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("GetSoloDropQtyListByDocketWithPrintApproval", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@DocketNumber", docket));
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PODocketSoloDrop soloDrop = new PODocketSoloDrop();
                        soloDrop.Id = 0;
                        soloDrop.Docket = docket;
                        soloDrop.DropId = reader.GetString(0);
                        soloDrop.DropType = reader.GetString(1);
                        soloDrop.DropTypeId = reader.GetInt32(2);
                        soloDrop.DropQty = reader.GetInt32(3);
                        soloDrop.OverPrint = reader.GetInt32(4);
                        soloDrop.DropPrintQty = reader.GetInt32(5);
                        soloDrop.IsChecked = reader.GetBoolean(6);
                        soloDrop.SoloReqDate = reader.GetDateTime(7);
                        soloDrop.MailingId = reader.GetInt32(8);
                        soloDrop.ApprovedToPrint = reader.GetBoolean(9);
                        // Of the three drop readers, only this one sets CanChoosetoRun. It copies
                        // ApprovedToPrint, so a drop not approved to print comes back with
                        // CanChoosetoRun false.
                        soloDrop.CanChoosetoRun = soloDrop.ApprovedToPrint;
                        listOfSoloDrops.Add(soloDrop);
                    }
                }
            }
            return listOfSoloDrops;
        }
    }
}
