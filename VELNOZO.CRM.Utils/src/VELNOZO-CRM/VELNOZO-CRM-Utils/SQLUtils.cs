/*
 * Reads and updates contracts, their linked orders and payments in SQL Server through ADO.NET.
 * Each method opens its own connection from the connection string field and runs one statement,
 * except for a few helpers that go through querySql and executeSql. Contracts live in
 * ContractDetailsTable, and SalesOrderContracts links them to orders in four tables chosen by a
 * one-letter Type: M is salesdetails, E is envelope_order, C is envelope_cover_order and D is
 * digital_order. Higher-level calls such as getContractsSummaryByClientID, getContractValue and
 * getClientInfoByContractNum build on the lookups below and issue several queries per contract.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Sets the status of one envelope_order row. The status is sent as a parameter and a null
        /// status is stored as an empty string; the id is an int, so concatenating it only ever
        /// adds digits and an optional minus sign. An id with no matching row updates nothing and
        /// raises no error.
        /// </summary>
        public void UpdateInsStatus(int lead_id, string status)
        {
            string comm_str = "update envelope_order set status=@status where id=" + lead_id;
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            comm.Parameters.AddWithValue("@status", status ?? "");
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Same update as UpdateInsStatus, but against envelope_cover_order, the table used for
        /// order Type C elsewhere in this class.
        /// </summary>
        public void UpdateCovStatus(int lead_id, string status)
        {
            string comm_str = "update envelope_cover_order set status=@status where id=" + lead_id;
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            comm.Parameters.AddWithValue("@status", status ?? "");
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Same update as UpdateInsStatus, but against digital_order, the table used for order Type
        /// D elsewhere in this class.
        /// </summary>
        public void UpdateDigStatus(int lead_id, string status)
        {
            string comm_str = "update digital_order set status=@status where id=" + lead_id;
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            comm.Parameters.AddWithValue("@status", status ?? "");
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Returns every SalesOrderContracts link row for the contract whose ContractNum matches,
        /// found through the join on ContractID. An unknown or null number gives an empty list, not
        /// null, so callers can loop over the result without a check.
        /// </summary>
        public List<SalesOrderContracts> getContractDetails(string ContractNum)
        {
            string comm_str = "select soc.* from SalesOrderContracts soc inner join ContractDetailsTable cdt on cdt.ID = soc.ContractID where cdt.ContractNum = @ContractNum";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conn);
            comm.Parameters.AddWithValue("@ContractNum", ContractNum ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(comm);
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again
            // afterwards, so no explicit Open or Close is needed here.
            adapter.Fill(dt);
            List<SalesOrderContracts> summaryList = ReadSalesOrderContracts(dt);
            // ReadSalesOrderContracts never fills ContractNum, so every link row is stamped with
            // the number that was searched for.
            summaryList.ForEach(p => p.ContractNum = ContractNum);
            return summaryList;
        }

        /// <summary>
        /// Returns the link rows that are not yet attached to any contract, meaning ContractID is
        /// NULL. ContractNum stays unset on them.
        /// </summary>
        public List<SalesOrderContracts> getContractDetailsWithoutContractID()
        {
            string comm_str = "select * from SalesOrderContracts where ContractID IS NULL";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            return ReadSalesOrderContracts(dt);
        }

        /// <summary>
        /// Maps SalesOrderContracts rows to DTOs. Only the ID, Order_ID, Type and Note columns are
        /// read.
        /// </summary>
        private static List<SalesOrderContracts> ReadSalesOrderContracts(DataTable dt)
        {
            List<SalesOrderContracts> summaryList = new List<SalesOrderContracts>();
            if (dt.Rows.Count > 0)
            {
                int val = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    SalesOrderContracts summary = new SalesOrderContracts();
                    // A DBNull cell gives an empty string from ToString, so TryParse fails. The
                    // property then keeps whatever value the new DTO started with, because the
                    // assignment is skipped.
                    if (int.TryParse(dt.Rows[i]["ID"].ToString(), out val))
                    {
                        summary.ID = val;
                    }
                    if (int.TryParse(dt.Rows[i]["Order_ID"].ToString(), out val))
                    {
                        summary.Order_ID = val;
                    }
                    // A NULL Type or Note becomes an empty string. An order with an empty Type
                    // matches none of the M/E/C/D branches in getContractValue or
                    // getClientInfoByContractNum.
                    summary.Type = dt.Rows[i]["Type"].ToString();
                    summary.Note = dt.Rows[i]["Note"].ToString();
                    summaryList.Add(summary);
                }
            }
            return summaryList;
        }

        public void saveError()
        {
            string comm_str = "insert into Payment(abc) values('aaa')";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }
        public void savePayment(Payment payment)
        {
            // Builds one INSERT into Payment. ClientID, PaymentAmount and ContractID are written
            // as literals from the DTO's own values. Every string field goes through a parameter,
            // and null strings are stored as empty strings. CreatedAt takes the database server's
            // clock through GETDATE(), not the application's clock.
            string comm_str = "insert into Payment(ClientID,Cardholder,F4L4,TransactionID,OrderID,RepCode,IpAddress,UserAgent,PaymentAmount,AuthorizationCode,PaymentStatus,ContractID,Result,CreatedAt) values(";
            comm_str = comm_str + payment.ClientID + ",";
            comm_str = comm_str + "@Cardholder,";
            comm_str = comm_str + "@F4L4,";
            comm_str = comm_str + "@TransactionID,";
            comm_str = comm_str + "@OrderID,";
            comm_str = comm_str + "@RepCode,";
            comm_str = comm_str + "@IpAddress,";
            comm_str = comm_str + "@UserAgent,";
            // PaymentAmount is formatted with the default ToString, and that text becomes part of
            // the SQL statement.
            comm_str = comm_str + payment.PaymentAmount  + ",";
            comm_str = comm_str + "@AuthorizationCode,";
            comm_str = comm_str + "@PaymentStatus,";
            comm_str = comm_str + payment.ContractID  + ",";
            comm_str = comm_str + "@Result,";
            comm_str += "GETDATE()";
            comm_str += ")";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            comm.Parameters.AddWithValue("@Cardholder", (object)payment.Cardholder ?? "");
            comm.Parameters.AddWithValue("@F4L4", (object)payment.F4l4 ?? "");
            comm.Parameters.AddWithValue("@TransactionID", (object)payment.TransactionID ?? "");
            comm.Parameters.AddWithValue("@OrderID", (object)payment.OrderID ?? "");
            comm.Parameters.AddWithValue("@RepCode", (object)payment.RepCode ?? "");
            comm.Parameters.AddWithValue("@IpAddress", (object)payment.IpAddress ?? "");
            comm.Parameters.AddWithValue("@UserAgent", (object)payment.UserAgent ?? "");
            comm.Parameters.AddWithValue("@AuthorizationCode", (object)payment.AuthorizationCode ?? "");
            comm.Parameters.AddWithValue("@PaymentStatus", (object)payment.PaymentStatus ?? "");
            comm.Parameters.AddWithValue("@Result", (object)payment.Result ?? "");
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();

        }

        /// <summary>
        /// Lists contract summaries for one order table. The table name, its status column and its
        /// salesheader link column are spliced into the SQL because identifiers cannot be
        /// parameters. DISTINCT on cdt.* together with client id and company name makes a contract
        /// with several orders in that table appear once per client.
        /// </summary>
        public List<ContractsSummary> getContractsSummaryByClientIDandOrderTable(int role_id, int rep_id, int client_id, string orderTableName, string orderStatusFieldName, string headerFieldName, string Type, string start_date)
        {
            List<ContractsSummary> summaryList = new List<ContractsSummary>();
            ContractsSummary summary = null;
            int ContractID = 0;
            

            string comm_str = @"SELECT distinct cdt.*,cd.id as ClientID, cd.companyname as CompanyName  FROM ContractDetailsTable AS cdt " +
                           @" LEFT OUTER JOIN SalesOrderContracts AS soc ON cdt.id = soc.ContractID " +
                           @" LEFT OUTER JOIN " + orderTableName + " AS eco ON eco.ID = soc.Order_ID " +
                           @" LEFT OUTER JOIN salesheader AS sh ON sh.id = eco." + headerFieldName + " LEFT OUTER JOIN contactdetails AS cd on cd.id = sh.lead_id " +
                           " WHERE ";
            
            if (client_id > 0)
            {
                comm_str = comm_str + " (sh.lead_id = " + client_id + ") and ";
            }

            // The WHERE conditions on soc.Type and on the order's status column reject the NULLs
            // that the LEFT JOINs produce. In practice only contracts that really have a linked
            // order of this Type, not marked 'D', are returned.
            comm_str = comm_str + " soc.Type=@Type and eco." + orderStatusFieldName + " != 'D' ";
            // Roles 0 and 5 see contracts for every rep. Every other role_id sees only headers
            // where assignedto equals rep_id.
            switch (role_id)
            {
                case 0:
                case 5:
                    break;
                default:
                    comm_str = comm_str + " and sh.assignedto = " + rep_id;
                    break;
            }
            // A contract qualifies if either its creation date or its OpDate falls on or after
            // start_date. When start_date is null, the date filter is left out completely.
            if (start_date != null)
            {
                comm_str = comm_str + " and (cdt.CreatedDate >= @start_date or cdt.OpDate >= @start_date)";
            }
  
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conn);
            comm.Parameters.AddWithValue("@Type", Type ?? "");
            // The parameter is always added, with DBNull when there is no date. An unused
            // parameter is harmless when the filter is absent.
            comm.Parameters.AddWithValue("@start_date", (object)start_date ?? DBNull.Value);
            SqlDataAdapter adapter = new SqlDataAdapter(comm);
            adapter.Fill(dt);
            DataRow row;
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    row = dt.Rows[i];
                    summary = new ContractsSummary();
                    // A NULL or non-numeric ID leaves ContractID at 0, because TryParse writes 0
                    // on failure.
                    int.TryParse(row["ID"].ToString(), out ContractID);
                    summary.ContractID = ContractID;

                    string StrClientID = row["ClientID"].ToString();
                    int ClientID = 0;
                    int.TryParse(StrClientID, out ClientID);
                    summary.ClientID = ClientID;
                    summary.CompanyName = row["CompanyName"].ToString();
                    
                    summary.ContractNum = row["ContractNum"].ToString();
                    // getOpportunitybyContractNum is called once per row. OpportunityID is set
                    // only when it returns an object.
                    OpportunityViewModel op = getOpportunitybyContractNum(summary.ContractNum);
                    if(op != null)
                    {
                        summary.OpportunityID = op.ID;
                    }
                    // "1970-01-01" is the value shown when CreatedDate is NULL. If the text is not
                    // empty but TryParse fails, the default DateTime is formatted instead, giving
                    // "0001-01-01".
                    summary.CreatedDate = "1970-01-01";
                    if (row["CreatedDate"].ToString() != "")
                    {
                        DateTime CreatedDate;
                        DateTime.TryParse(row["CreatedDate"].ToString(),out CreatedDate);
                        summary.CreatedDate = CreatedDate.ToString("yyyy-MM-dd");
                    }
                    summary.Status = row["Status"].ToString();
                    // Total and Orders each cover every order type linked to the contract, not
                    // just this table's. getContractValue runs getContractDetails again and then
                    // one subtotal query per order, so a result of n contracts with k orders each
                    // costs roughly n*(2+k) more queries.
                    summary.Total = getContractValue(summary.ContractNum);

                    summary.Orders = getContractDetails(summary.ContractNum);
                    
                    summaryList.Add(summary);
                }
                
            }
            return summaryList;
        }

        /// <summary>
        /// Merges two summary lists by ContractNum, keeping the first occurrence. Every item of
        /// summary1 is copied as is, including any duplicates it already has. An item of summary2
        /// is added only if no entry collected so far has the same ContractNum, and that includes
        /// items added earlier from summary2. Example: summary1 [A,B] and summary2 [B,C,C] give
        /// [A,B,C]. Order is preserved, and the B from summary1 is the one that is kept.
        /// </summary>
        public List<ContractsSummary> conbineSummary(List<ContractsSummary> summary1, List<ContractsSummary> summary2)
        {
            bool find = false;
            int i = 0, j = 0;
            List<ContractsSummary> retList = new List<ContractsSummary>();
                for(i=0; i<summary1.Count; i++ )
                {
                    retList.Add(summary1[i]);
                }
                for (i = 0; i < summary2.Count; i++)
                {
                    find = false;
                    for(j=0; j<retList.Count; j++)
                    {
                        // ContractNum is compared with ==, which is ordinal and case-sensitive for
                        // strings. "c1" and "C1" are therefore kept as two entries.
                        if(summary2[i].ContractNum == retList[j].ContractNum)
                        {
                            find = true;
                            break;
                        }
                    }
                    if (find == false)
                    {
                        retList.Add(summary2[i]);
                    }
                }
            return retList;
        }

        /// <summary>
        /// Runs the per-table summary once for each order type, in the order M, E, C and D, and
        /// merges the four results. A contract with orders of several types appears once. Its
        /// ClientID and CompanyName come from the first type that found it, while Total and Orders
        /// already span all types.
        /// </summary>
        public List<ContractsSummary> getContractsSummaryByClientID(int role_id, int rep_id, int client_id, string start_date)
        {
            string orderTableName = "salesdetails";
            string orderStatusFieldName = "contractCanceled";
            string headerFieldName = "salesheader_id";
            string Type = "M";

            List<ContractsSummary> summaryList1 = getContractsSummaryByClientIDandOrderTable(role_id, rep_id, client_id, orderTableName, orderStatusFieldName, headerFieldName, Type, start_date);
            orderTableName = "envelope_order";
            orderStatusFieldName = "status";
            headerFieldName = "header_id";
            Type = "E";
            List<ContractsSummary> summaryList2 = getContractsSummaryByClientIDandOrderTable(role_id, rep_id, client_id, orderTableName, orderStatusFieldName, headerFieldName, Type, start_date);
            orderTableName = "envelope_cover_order";
            orderStatusFieldName = "status";
            headerFieldName = "header";
            Type = "C";
            List<ContractsSummary> summaryList3 = getContractsSummaryByClientIDandOrderTable(role_id, rep_id, client_id, orderTableName, orderStatusFieldName, headerFieldName, Type, start_date);
            orderTableName = "digital_order";
            orderStatusFieldName = "status";
            headerFieldName = "header_id";
            Type = "D";
            List<ContractsSummary> summaryList4 = getContractsSummaryByClientIDandOrderTable(role_id, rep_id, client_id, orderTableName, orderStatusFieldName, headerFieldName, Type, start_date);
            
           
            List<ContractsSummary> newSummaryList = conbineSummary(summaryList1, summaryList2);
            newSummaryList = conbineSummary(newSummaryList, summaryList3);
            newSummaryList = conbineSummary(newSummaryList, summaryList4);
            return newSummaryList;
        }
        /// <summary>
        /// Returns the year, month and subtotal of one digital order, taken from its Month column.
        /// The result is null when the id is missing or the order's status is 'C' or 'D'.
        /// </summary>
        public DataRow getDigPaymentValueByMonths(int OrderID)
        {
            
            string comm_str = "select year(Month) as year,month(Month) as month,subtotal " +
                              " from digital_order where id=" + OrderID + " and status <> 'C' and status <> 'D'";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Like getDigPaymentValueByMonths, but year and month come from the linked
        /// envelope_mailing date. The comma join with its WHERE condition is an inner join, so a
        /// cover order whose mailing_id matches no mailing also gives null.
        /// </summary>
        public DataRow getCovPaymentValueByMonths(int OrderID)
        {

            string comm_str = "select year(envelope_mailing.date) as year,month(envelope_mailing.date) as month,envelope_cover_order.subtotal " +
                              " from envelope_mailing,envelope_cover_order where envelope_cover_order.mailing_id = envelope_mailing.id and envelope_cover_order.id=" + OrderID + " and envelope_cover_order.status <> 'C' and envelope_cover_order.status <> 'D'";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Same as getCovPaymentValueByMonths, but for envelope_order rows and their mailing date.
        /// </summary>
        public DataRow getEnvPaymentValueByMonths(int OrderID)
        {

            string comm_str = "select year(envelope_mailing.date) as year,month(envelope_mailing.date) as month,envelope_order.subtotal " +
                              " from envelope_mailing,envelope_order where envelope_order.mailing_id = envelope_mailing.id and envelope_order.id=" + OrderID + " and envelope_order.status <> 'C' and envelope_order.status <> 'D'";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Magazine version of the lookup. Year and month come from the linked releaseschedule row
        /// (mailingYear and release_month_num), and statuses 'C' and 'D' are checked in
        /// contractCanceled.
        /// </summary>
        public DataRow getMagPaymentValueByMonths(int OrderID)
        {

            string comm_str = "select releaseschedule.mailingYear as year,releaseschedule.release_month_num as month,salesdetails.subtotal " +
                              " from releaseschedule,salesdetails where salesdetails.release_id = releaseschedule.id and salesdetails.id=" + OrderID + " and salesdetails.contractCanceled <> 'C' and salesdetails.contractCanceled <> 'D'";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Finds client, billing and assigned-rep details for a contract. Only the first linked
        /// order is used, and its Type picks the order table and header column in the same way as
        /// getContractsSummaryByClientID.
        /// </summary>
        public DataRow getClientInfoByContractNum(string ContractNum)
        {
            List<SalesOrderContracts> orders = getContractDetails(ContractNum);
            if(orders == null||orders.Count == 0)
            {
                return null;
            }
            SalesOrderContracts order = orders[0];
            int OrderID = order.Order_ID;
            string Type = order.Type;
            string orderTableName = "";
            string headerFieldName = "";
            if (Type == "M")
            {
                orderTableName = "salesdetails";
                headerFieldName = "salesheader_id";
            }
            else if (Type == "E")
            {
                orderTableName = "envelope_order";
                headerFieldName = "header_id";
            }
            else if (Type == "C")
            {
                orderTableName = "envelope_cover_order";
                headerFieldName = "header";
            }
            else if (Type == "D")
            {
                orderTableName = "digital_order";
                headerFieldName = "header_id";
            }
            // A Type other than M, E, C or D leaves both names empty. The method then returns null
            // instead of building SQL with a missing table name.
            if (orderTableName == "" || headerFieldName == "")
            {
                return null;
            }
            // Starting from the link row, the joins lead to the order, then its salesheader, then
            // the assigned user (shortname is returned as RepCode), then billing details and
            // contact details by the header's lead_id. Every join is LEFT OUTER, so missing parts
            // come back as DBNull columns, not as a missing row.
            string comm_str = @"SELECT cd.contactname,cd.companyname,cd.ARC, cd.Tier,cdb.BillEmail,cdb.BillAddr,cdb.LeadID as client_id,sh.assignedto,us.shortname as RepCode,us.email,us.fname,us.lname " +
                           " FROM SalesOrderContracts AS soc LEFT OUTER JOIN " + orderTableName + " AS eco " +
                           " ON eco.ID = soc.Order_ID LEFT OUTER JOIN salesheader AS sh ON sh.id = eco." + headerFieldName +
                            " LEFT OUTER JOIN users AS us on us.id = sh.assignedto "+
                            " LEFT OUTER JOIN contactdetails_billing AS cdb ON cdb.LeadID = sh.lead_id " +
                             " LEFT OUTER JOIN contactdetails AS cd ON cd.id = sh.lead_id " +
                           " WHERE (soc.Order_ID = " + OrderID + ")";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Passes the ContractNum column of a contract row on to getClientInfoByContractNum. A null
        /// row gives null.
        /// </summary>
        public DataRow getClientInfoByContract(DataRow contract)
        {
            if(contract == null)
            {
                return null;
            }
            string ContractNum = contract["ContractNum"].ToString();
            return getClientInfoByContractNum(ContractNum);
        }
        /// <summary>
        /// ContractID 0 returns null at once, without a query. An unknown id makes
        /// getContractByContractID return null, and that null passes through
        /// getClientInfoByContract.
        /// </summary>
        public DataRow getClientInfoByContractID(int ContractID)
        {

            if (ContractID == 0)
            {
                return null;
            }
            DataRow contract = getContractByContractID(ContractID);

            return getClientInfoByContract(contract);
        }
        /// <summary>
        /// Resolves the contract by its token column first, then follows the same chain as
        /// getClientInfoByContractID.
        /// </summary>
        public DataRow getClientInfoByToken(string token)
        {

            DataRow contract = getContractByToken(token);
            return getClientInfoByContract(contract);
        }
        /// <summary>
        /// Updates one ContractPayment row and stamps TransactionDate with the server time. Single
        /// quotes in both strings are doubled before being placed in SQL literals; for example,
        /// O'Brien is written as 'O''Brien'. The SQL text is returned as well as executed.
        /// </summary>
        public string changeContractPaymentStatus(int contractPaymentID, string status,string TransactionID)
        {
            string sql = "update ContractPayment set " +
                 "PaymentStatus='" + (status ?? "").Replace("'", "''") + "'," +
                 "TransactionDate=GETDATE()," +
                 "TransactionID='" + (TransactionID ?? "").Replace("'", "''") + "'" +
                 " where ID=" + contractPaymentID.ToString();
            executeSql(sql);
            return sql;
            
        }
        /// <summary>
        /// Loads all payment rows for a contract. Each numeric column is parsed with TryParse,
        /// which writes 0 on failure, so a NULL or unparsable cell gives 0. Sharing val and val1
        /// across columns therefore never carries one row's value into another field.
        /// </summary>
        public List<ContractPayment> getContractPayments(int ContractID)
        {
            List<ContractPayment> retList = new List<ContractPayment>();
            ContractPayment contractPayment = null;
            int val = 0;
            decimal val1 = 0;

            string sql = "select * from ContractPayment where ContractID=" + ContractID.ToString();
            DataRowCollection rows =  querySql(sql);
            for(int i=0;  i<rows.Count; i++)
            {

                contractPayment = new ContractPayment();
                DataRow row = rows[i];
                int.TryParse(row["ID"].ToString(), out val);
                contractPayment.ID = val;

                int.TryParse(row["ContractID"].ToString(), out val);
                contractPayment.ContractID = val;

                decimal.TryParse(row["PaymentAmount"].ToString(),out val1);
                contractPayment.PaymentAmount = val1;

                int.TryParse(row["PaymentOptionID"].ToString(), out val);
                contractPayment.PaymentOptionID = val;

                contractPayment.PaymentStatus = row["PaymentStatus"].ToString();
                // TransactionDate is kept as the text produced by DataRow ToString, so its format
                // follows the current culture and NULL becomes an empty string.
                contractPayment.TransactionDate = row["TransactionDate"].ToString();
                retList.Add(contractPayment);

            }
            return retList;
        }
        /// <summary>
        /// Sets AttachmentID to an empty string, not NULL, for every row with that ContractNum. A
        /// null number is treated as an empty one.
        /// </summary>
        public void clearAttachmentID(string ContractNum)
        {
            string sql = "update ContractDetailsTable set AttachmentID='' where ContractNum = '" + (ContractNum ?? "").Replace("'", "''") + "'";
            executeSql(sql);
        }
        /// <summary>
        /// Returns the first ContractDetailsTable row with this ContractNum, or null if there is
        /// none.
        /// </summary>
        public DataRow getContractByContractNum(string ContractNum)
        {
            string comm_str = "select * from ContractDetailsTable where ContractNum=@ContractNum";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conn);
            comm.Parameters.AddWithValue("@ContractNum", ContractNum ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(comm);
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Sets UserName, IpAddress, UserAgent, Note and OpDate to NULL on the ContractDetailsTable
        /// row whose ID equals quoteID.
        /// </summary>
        public void clearOp(int quoteID)
        {
            string comm_str = "update ContractDetailsTable set UserName=NULL," +
                "IpAddress=NULL," +
                "UserAgent=NULL," +
                "Note=NULL," +
                "OpDate=NULL" +
                " where ID=" + quoteID.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Sets Status to an empty string on the ContractDetailsTable row whose ID equals quoteID.
        /// </summary>
        public void updateStatusForContract(int quoteID)
        {
            string comm_str = "update ContractDetailsTable set " +
                "Status=''" +
                 "                where ID=" + quoteID.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }



        /// <summary>
        /// Returns the contract row with this ID, or null. getClientInfoByContractID depends on
        /// that null.
        /// </summary>
        public DataRow getContractByContractID(int contractID)
        {
            string comm_str = "select * from ContractDetailsTable where ID=" + contractID.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Looks up a contract by its token column through a parameter, with null turned into an
        /// empty string. Returns the first matching row, or null.
        /// </summary>
        public DataRow getContractByToken(string token)
        {
            string comm_str = "select * from ContractDetailsTable where token=@token";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conn);
            comm.Parameters.AddWithValue("@token", token ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(comm);
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Stores AttachmentID on every ContractDetailsTable row with the given ContractNum. Null
        /// arguments are stored or matched as empty strings.
        /// </summary>
        public void saveContractAttachmentID(string ContractNum, string AttachmentID)
        {
            string comm_str = "update ContractDetailsTable set AttachmentID=@AttachmentID where ContractNum=@ContractNum";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            comm.Parameters.AddWithValue("@AttachmentID", AttachmentID ?? "");
            comm.Parameters.AddWithValue("@ContractNum", ContractNum ?? "");
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// In SQL Server, adding an integer to a datetime adds that many days. expired_at therefore
        /// becomes two days after the server's current time.
        /// </summary>
        public void updateExpiredAt(string contractNum)
        {
            string comm_str = "update ContractDetailsTable set expired_at=GetDate()+2 where ContractNum=@ContractNum";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand();
            comm.Connection = conn;
            comm.Parameters.AddWithValue("@ContractNum", contractNum ?? "");
            conn.Open();
            comm.CommandText = comm_str;
            comm.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Builds the combo box items for active users with mdiVersion above 1, sorted by first
        /// name. A blank item with value -999 is always put first.
        /// </summary>
        public List<ComboBoxCoordRPairs> getComboBoxCoordRPairs()
        {

            string comm_str = "select id, (fname + ' ' + lname) as FullName from users where active = 'Y' and mdiVersion > 1  order by fname";
            DataRowCollection rows = querySql(comm_str); 
            List<ComboBoxCoordRPairs> ret = new List<ComboBoxCoordRPairs>();
            ret.Add(new ComboBoxCoordRPairs("", -999));
            for (int i = 0; i < rows.Count; i++)
            {
                // In SQL Server, concatenating a NULL fname or lname gives NULL by default, and
                // that reaches here as an empty name.
                string FullName = rows[i]["FullName"].ToString();
                // The direct cast assumes the id column holds a non-null int. Any other value
                // throws InvalidCastException.
                int ID = (int)rows[i]["id"];
                ret.Add(new ComboBoxCoordRPairs(FullName, ID));
            }
            return ret;

        }

        /// <summary>
        /// Builds the rep combo box items from users with mdiversion 1, each with its supervisor
        /// id. When IsFR is true, only users whose user_division equals DIV are included, with
        /// single quotes in DIV doubled. A blank item with -999 values is always put first.
        /// </summary>
        public List<ComboBoxRepsPairs> getComboBoxRepsPairs(bool IsFR, string DIV)
        {

            string comm_str = "";
            if (IsFR == false)
            {
                comm_str = "select id, (fname + ' ' + lname) as FullName,supervisorID as Super from users where mdiversion = 1  order by fname";
            }
            else
            {
                comm_str = "select id, (fname + ' ' + lname) as FullName,supervisorID as Super from users where mdiversion = 1 and user_division = '" + (DIV ?? "").Replace("'", "''") + "'  order by fname";
            }
            DataRowCollection rows = querySql(comm_str);
            List<ComboBoxRepsPairs> ret = new List<ComboBoxRepsPairs>();
            ret.Add(new ComboBoxRepsPairs("", -999, -999));
            for (int i = 0; i < rows.Count; i++)
            {
                string FullName = rows[i]["FullName"].ToString();
                int ID = (int)rows[i]["id"];
                string strSuper = rows[i]["Super"].ToString();

                int SuperID = -999;
                // A NULL or whitespace-only supervisorID becomes -999. Any other value must
                // convert to an int, or Convert.ToInt32 throws FormatException.
                if (strSuper.Trim() == string.Empty)
                {
                    SuperID = -999;
                }
                else
                {
                    SuperID = Convert.ToInt32(strSuper.Trim());
                }
               
                ret.Add(new ComboBoxRepsPairs(FullName, ID,SuperID));
            }
            return ret;

        }

        /// <summary>
        /// Returns every contract row, but returns null rather than an empty collection when the
        /// table is empty, so callers must check for null before looping.
        /// </summary>
        public DataRowCollection getAllContract()
        {
            string comm_str = "select * from ContractDetailsTable ";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows;
            }
            return null;
        }
        /// <summary>
        /// Same query and result as getContractByContractNum.
        /// </summary>
        public DataRow getContract(string contractNum)
        {
            string comm_str = "select * from ContractDetailsTable where ContractNum=@ContractNum";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conn);
            comm.Parameters.AddWithValue("@ContractNum", contractNum ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(comm);
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Returns the salesdetails subtotal for an order id. Both a missing row and a NULL or
        /// unparsable subtotal give 0, so the two cases cannot be told apart.
        /// </summary>
        public decimal getMagTotalValue(int id)
        {
            string comm_str = "select subtotal from salesdetails where id=" + id;
            decimal ret = 0;
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                decimal.TryParse(dt.Rows[0]["subtotal"].ToString(),out ret);
            }
            return ret;
        }
        /// <summary>
        /// Subtotal of one envelope_order row. Returns 0 when the row is missing or the value does
        /// not parse.
        /// </summary>
        public decimal getEnvTotalValue(int id)
        {
            string comm_str = "select subtotal from envelope_order where id=" + id;
            decimal ret = 0;
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                decimal.TryParse(dt.Rows[0]["subtotal"].ToString(), out ret);
            }
            return ret;
        }
        /// <summary>
        /// Subtotal of one envelope_cover_order row. Returns 0 when the row is missing or the value
        /// does not parse.
        /// </summary>
        public decimal getCovTotalValue(int id)
        {
            string comm_str = "select subtotal from envelope_cover_order where id=" + id;
            decimal ret = 0;
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                decimal.TryParse(dt.Rows[0]["subtotal"].ToString(), out ret);
            }
            return ret;
        }
        /// <summary>
        /// Subtotal of one digital_order row. Returns 0 when the row is missing or the value does
        /// not parse.
        /// </summary>
        public decimal getDigTotalValue(int id)
        {
            string comm_str = "select subtotal from digital_order where id=" + id;
            decimal ret = 0;
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                decimal.TryParse(dt.Rows[0]["subtotal"].ToString(), out ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns true when at least one ContractPayment row references the contract.
        /// </summary>
        public bool ContractPaymentExisted(int contract_id)
        {
            string sql = "select * from ContractPayment where ContractID=" + contract_id;
            DataRowCollection rows = querySql(sql);
            if(rows.Count== 0)
            {
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// Writes the payment detail and payment method onto every order linked to the contract,
        /// one UPDATE per order table. The detail is always 1. The method is 1, or 27 when
        /// PaymentOptionID equals Config.PAYMENT_OPTION_TERMS. Each statement limits itself to the
        /// link rows of its own Type, so an Order_ID that is linked under another Type is left
        /// alone.
        /// </summary>
        public void updateOrdersPaymentTypeMethod(int contract_id, int PaymentOptionID)
        {
            int PaymentTypeTD = 1;
            int PaymentMethodCheck = 1;
            if (PaymentOptionID == Config.PAYMENT_OPTION_TERMS)
            {
                PaymentMethodCheck = 27;
            }
            // The column names differ by table: salesdetails uses paymenttypedetail_id and
            // PaymentMethodID, and the envelope tables use paymentdetail and PaymentMethodID.
            string sql = "update salesdetails set paymenttypedetail_id="+PaymentTypeTD + ",PaymentMethodID="+ PaymentMethodCheck + " where id in (select Order_ID from SalesOrderContracts where Type='M' and ContractID=" + contract_id + ")";
            executeSql(sql);

            sql = "update envelope_order set paymentdetail="+PaymentTypeTD + ",PaymentMethodID="+ PaymentMethodCheck + " where id in (select Order_ID from SalesOrderContracts where Type='E' and ContractID=" + contract_id + ")";
            executeSql(sql);

            sql = "update envelope_cover_order set paymentdetail="+PaymentTypeTD + ",PaymentMethodID="+ PaymentMethodCheck + " where ID in (select Order_ID from SalesOrderContracts where Type='C' and ContractID=" + contract_id + ")";
            executeSql(sql);

            // digital_order names its method column paymentmethod, unlike the other three tables.
            sql = "update digital_order set paymentdetail=" + PaymentTypeTD + ",paymentmethod=" + PaymentMethodCheck + " where ID in (select Order_ID from SalesOrderContracts where Type='D' and ContractID=" + contract_id + ")";
            executeSql(sql);

        }


        /// <summary>
        /// Adds up the subtotals of every order linked to the contract, choosing the lookup by
        /// Type. Example: an M order with subtotal 100 and a D order with subtotal 50 give 150.
        /// Orders with any other Type add nothing. Unlike the PaymentValueByMonths lookups, this
        /// does not leave out orders with status 'C' or 'D'. An unknown contract has no links and
        /// gives 0.
        /// </summary>
        public decimal getContractValue(string contractNum)
        {
            decimal ret = 0;
            List<SalesOrderContracts> orders = getContractDetails(contractNum);
            for (int i = 0; i < orders.Count; i++)
            {
                SalesOrderContracts order = orders[i];
                int OrderID = order.Order_ID;
                string Type = order.Type;
                if (Type == "M")
                {
                    ret = ret + getMagTotalValue(OrderID);
                }
                else if (Type == "E")
                {
                    ret = ret + getEnvTotalValue(OrderID);
                }
                else if (Type == "C")
                {
                    ret = ret + getCovTotalValue(OrderID);
                }
                else if (Type == "D")
                {
                    ret = ret + getDigTotalValue(OrderID);
                }

            }

            return ret;
        }
        /// <summary>
        /// Runs any query text against the second connection string field, m_qb_conn_str_velnozo,
        /// instead of m_conn_str. It returns the rows, which may be an empty collection.
        /// </summary>
        public DataRowCollection qb_querySql(string comm_str)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_qb_conn_str_velnozo);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            return dt.Rows;
        }

        /// <summary>
        /// Returns the contractCanceled value of a salesdetails row. Both a missing row and a NULL
        /// value give an empty string.
        /// </summary>
        public string getMagStatusByID(int id)
        {
            DataTable dt = new DataTable();
            string comm_str = "Select contractCanceled from salesdetails where id=" + id;
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(comm_str, conn));
            adapter.Fill(dt);
            string ret = "";
            if (dt.Rows.Count > 0)
            {
                ret = dt.Rows[0]["contractCanceled"].ToString();
            }
            return ret;
        }
    }
}
