/*
 * Creates and updates dockets for envelope orders. Helper queries read order quantities and check
 * whether an order's mailing already sits on a different docket. A pure calculation pads a
 * quantity up to the next multiple of a limit. Two flows rewrite one envelope_order row with
 * recalculated rates, subtotal and total. The Operation3 flow then updates the joined orders and
 * their existing docket. The Operation1 flow instead inserts a new EnvelopeDocket row and then its
 * first EnvelopeDocketStatus row. Every instance method opens its own SqlConnection from the
 * instance connection string, so the separate writes are not wrapped in one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Service.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Linq;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        public static int m_mdi = 0;

        public static int m_curr = 0;

        /// <summary>
        /// Resolved once, by the static initializer, when the class is first used, and shared by
        /// every instance. A configuration change after that point is not seen until the process
        /// restarts.
        /// </summary>
        public static string m_qb_conn_str_velnozo = Config.getSqlConnectionString("quickbooks_drmgw");

        private static string AddIdParameters(SqlCommand command, string ids)
        {
            string[] idList = (ids ?? string.Empty).Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] names = new string[idList.Length];
            for (int i = 0; i < idList.Length; i++)
            {
                names[i] = "@id" + i.ToString();
                command.Parameters.AddWithValue(names[i], idList[i]);
            }
            return string.Join(", ", names);
        }

        /// <summary>
        /// Reads the summed zone quantity (z) and the summed solo plus print-only quantity (po) for
        /// the given order ids in a single query.
        /// </summary>
        private void GetQTY(out int z, out int po, string ids)
        {
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlCommand selectCommand = new SqlCommand()
            {
                Connection = selectConnection
            };
            // Both occurrences of the placeholder are replaced by the same parameter names, so the
            // subquery and the outer query share one set of parameters, added once.
            string str = "select sum(solo + print_only) as po, sum(tcirculation) as t, \r\n(\r\n   select sum(isnull(quantity, 0) + isnull(quantity_a,0)) as INS from envelope_order_area eoa  \r\n            left join envelope_order eo on eo.order_num = eoa.order_id and eo.mailing_id = eoa.mailing_id \r\n            where eo.id in(@idsparam)\r\n) as z\r\nfrom envelope_order eo \r\nwhere id in(@idsparam)".Replace("@idsparam", SQLUtils.AddIdParameters(selectCommand, ids));
            selectCommand.CommandText = str;
            DataTable dataTable = new DataTable();
            new SqlDataAdapter(selectCommand).Fill(dataTable);
            // SUM over no matching rows yields NULL, which DataRow.ToString renders as an empty
            // string. Both outputs therefore fall back to 0 in that case.
            z = dataTable.Rows[0]["z"].ToString() == string.Empty ? 0 : Convert.ToInt32(dataTable.Rows[0]["z"].ToString());
            string str1 = dataTable.Rows[0]["po"].ToString();
            if (str1 == string.Empty)
            {
                po = 0;
                return;
            }
            po = Convert.ToInt32(str1);
        }

        /// <summary>
        /// Returns how many units are needed to lift zones plus po_solo to the next multiple of
        /// max_val, or 0 when the sum is already a multiple. For example, zones 1230, po_solo 50
        /// and max_val 500 give a sum of 1280. Since 1280 % 500 = 280, the result is 500 * (2 + 1)
        /// - 1280 = 220. A max_val of 0 throws DivideByZeroException at the modulo.
        /// </summary>
        private int CalculateInv(int zones, int po_solo, int max_val)
        {
            int num = 0;
            int num1 = zones + po_solo;
            if (num1 % max_val == 0)
            {
                num = 0;
            }
            else
            {
                num = max_val * (num1 / max_val + 1) - num1;
            }
            return num;
        }

        /// <summary>
        /// Returns true only when a docket row exists for this order and mailing code and its
        /// docket number differs from model_docket. No row, or a matching number, returns false.
        /// Only the first returned row is compared.
        /// </summary>
        private bool IsMovedDocket(string mailing_name, int order_num, int model_docket)
        {
            string str = string.Concat(new string[] { "select docketnumber as result from envelopedocket edo\r\nleft join envelope_mailing em on em.id = edo.DocketMailingID\r\nwhere edo.DocketOrderID = ", order_num.ToString(), " and em.code = @mailing_name" });
            DataTable dataTable = new DataTable();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlCommand selectCommand = new SqlCommand(str, selectConnection);
            selectCommand.Parameters.AddWithValue("@mailing_name", mailing_name ?? string.Empty);
            new SqlDataAdapter(selectCommand).Fill(dataTable);
            if (dataTable.Rows.Count == 0)
            {
                return false;
            }
            if (dataTable.Rows[0]["result"].ToString() != model_docket.ToString())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites one envelope_order row from order_data. It then pushes stock and size to every
        /// order in ids and updates the shared docket, in that order. The order row is saved before
        /// the joined updates run, so a later failure leaves it already changed.
        /// </summary>
        private void UpdateOperationDataForOperation3(int docket_number, string ids, UpdInsOrder order_data, int order_id)
        {
            string str = "select * from envelope_order where id = " + order_id.ToString();
            DataTable dataTable = new DataTable();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand(str, selectConnection));
            DataSet dataSet = new DataSet();
            sqlDataAdapter.Fill(dataSet, "envelope_order");
            // The builder attaches itself to the adapter and generates the UPDATE command used by
            // Update below. This requires the selected table to expose a primary key.
            new SqlCommandBuilder(sqlDataAdapter);
            dataSet.Tables["envelope_order"].Rows[0]["modby_id"] = order_data.ModBy;
            dataSet.Tables["envelope_order"].Rows[0]["application"] = "WEBSO";
            dataSet.Tables["envelope_order"].Rows[0]["stock_id"] = order_data.Stock;
            dataSet.Tables["envelope_order"].Rows[0]["size"] = order_data.SizeID;
            dataSet.Tables["envelope_order"].Rows[0]["print_only"] = order_data.PrintOnlyQTY;
            dataSet.Tables["envelope_order"].Rows[0]["solo"] = order_data.SoloQTY;
            dataSet.Tables["envelope_order"].Rows[0]["status"] = order_data.Status;
            dataSet.Tables["envelope_order"].Rows[0]["date_modified"] = DateTime.Now;
            // When there is no zone quantity, the total quantity falls back to solo plus
            // print-only. For example, 0 zones with 300 solo and 200 print-only stores 500.
            dataSet.Tables["envelope_order"].Rows[0]["totalqty"] = (order_data.ZonesQTY == 0 ? order_data.SoloQTY + order_data.PrintOnlyQTY : order_data.ZonesQTY);
            dataSet.Tables["envelope_order"].Rows[0]["hst"] = order_data.Tax;
            dataSet.Tables["envelope_order"].Rows[0]["shipping"] = order_data.Shipping;
            dataSet.Tables["envelope_order"].Rows[0]["rate_po"] = order_data.RatePO;
            dataSet.Tables["envelope_order"].Rows[0]["paymentdetail"] = order_data.PaymentType;
            dataSet.Tables["envelope_order"].Rows[0]["paymentmethodid"] = order_data.PaymentMethod;
            decimal zonesQTY = new decimal();
            decimal pOSubTotal = new decimal();
            decimal soloQTY = new decimal();
            decimal insSubTotal = new decimal();
            decimal subTotalPO = new decimal();
            decimal soloSubTotal = new decimal();
            // A rate of -1 marks "no rate given". In that case the rate is derived from the
            // supplied subtotal divided by the quantity. Otherwise the subtotal is rebuilt as
            // quantity times rate, rounded to 2 places. For example, 1000 zones at 0.125 give
            // 125.00. With no rate, a subtotal of 90 over 1200 zones gives a rate of 0.075. A zero
            // quantity with no rate leaves both rate and subtotal at 0, which avoids dividing by
            // zero.
            if (order_data.RateIns != decimal.MinusOne)
            {
                insSubTotal = decimal.Round((decimal)order_data.ZonesQTY * order_data.RateIns, 2);
                zonesQTY = order_data.RateIns;
            }
            else if (order_data.ZonesQTY == 0)
            {
                zonesQTY = new decimal();
            }
            else
            {
                zonesQTY = order_data.InsSubTotal / (decimal)order_data.ZonesQTY;
                insSubTotal = order_data.InsSubTotal;
            }
            if (order_data.RatePO != decimal.MinusOne)
            {
                pOSubTotal = order_data.RatePO;
                subTotalPO = decimal.Round((decimal)order_data.PrintOnlyQTY * order_data.RatePO, 2);
            }
            else if (order_data.PrintOnlyQTY == 0)
            {
                pOSubTotal = new decimal();
            }
            else
            {
                pOSubTotal = order_data.POSubTotal / (decimal)order_data.PrintOnlyQTY;
                subTotalPO = order_data.POSubTotal;
            }
            if (order_data.RateSolo != decimal.MinusOne)
            {
                soloSubTotal = decimal.Round((decimal)order_data.SoloQTY * order_data.RateSolo, 2);
                soloQTY = order_data.RateSolo;
            }
            else if (order_data.SoloQTY == 0)
            {
                soloQTY = new decimal();
            }
            else
            {
                soloQTY = order_data.SoloSubTotal / (decimal)order_data.SoloQTY;
                soloSubTotal = order_data.SoloSubTotal;
            }
            decimal num = soloSubTotal + subTotalPO + insSubTotal;
            // Tax is treated as a percentage of the combined subtotal. For example, a subtotal of
            // 200 and Tax 13 give 26, so the total is 226 plus Shipping.
            decimal num1 = order_data.Tax * num / new decimal(100);
            decimal num2 = num + num1 + order_data.Shipping;
            // This overwrites the raw RatePO stored earlier with the resolved print-only rate.
            dataSet.Tables["envelope_order"].Rows[0]["rate_po"] = pOSubTotal;
            dataSet.Tables["envelope_order"].Rows[0]["rate_solo"] = soloQTY;
            dataSet.Tables["envelope_order"].Rows[0]["rate"] = zonesQTY;
            dataSet.Tables["envelope_order"].Rows[0]["subtotal"] = num;
            dataSet.Tables["envelope_order"].Rows[0]["total"] = num2;
            sqlDataAdapter.Update(dataSet, "envelope_order");
            this.UpdateJoinOrdersData(ids, order_data.Stock, order_data.SizeID);
            this.UpdateJoinDocketData(docket_number, order_data.SizeID, order_data.Banner, order_data.SoloReqDate);
        }

        private void UpdateJoinOrdersData(string ids, string stock, int size)
        {
            char[] chrArray = new char[] { ',', ' ' };
            // Strips leading and trailing separators. AddIdParameters already drops empty pieces,
            // so inner runs of commas are harmless too.
            ids = ids.Trim(chrArray);
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlCommand sqlCommand = new SqlCommand()
            {
                Connection = selectConnection
            };
            string str = string.Concat(new object[] { "Update envelope_order set stock_id = ", size, ", size = @stock where id in (", SQLUtils.AddIdParameters(sqlCommand, ids), ")" });
            sqlCommand.Parameters.AddWithValue("@stock", stock ?? string.Empty);
            // Unlike the adapter Fill calls, ExecuteNonQuery needs an open connection, so it is
            // opened explicitly and closed afterwards. An exception before Close leaves the
            // connection open until it is collected.
            selectConnection.Open();
            sqlCommand.CommandText = str;
            sqlCommand.ExecuteNonQuery();
            selectConnection.Close();
        }

        /// <summary>
        /// Updates the docket's stock, banner and solo request date by docket number.
        /// </summary>
        private void UpdateJoinDocketData(int dock_num, int size, int banner, string solo_date)
        {
            string str = string.Concat("Update envelopedocket set stockid = ", size, ", Banner = @bannerparam, SoloReqDate = @solodateparam   where docketnumber = ", dock_num);
            string str1 = "";
            // A blank date is stored as NULL. Otherwise the trimmed string is not passed; the
            // original string goes to SQL Server for conversion. A null solo_date throws
            // NullReferenceException at Trim.
            object soloDateValue = (solo_date.Trim() == string.Empty ? (object)DBNull.Value : solo_date);
            // A banner of 0 becomes the literal 0 and a banner of 1 becomes 1. Any other value
            // becomes the SQL keyword NULL, which is substituted into the command text rather than
            // bound as a parameter.
            str1 = (banner == 0 ? "0" : ((banner == 1 ? true : false) ? "1" : "NULL"));
            str = str.Replace("@bannerparam", str1);
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlCommand sqlCommand = new SqlCommand()
            {
                Connection = selectConnection
            };
            sqlCommand.Parameters.AddWithValue("@solodateparam", soloDateValue);
            selectConnection.Open();
            sqlCommand.CommandText = str;
            sqlCommand.ExecuteNonQuery();
            selectConnection.Close();
        }

        /// <summary>
        /// Same order-row rewrite and rate resolution as the Operation3 flow, but followed by
        /// creating a brand-new docket and its status row. The order row is saved first, then the
        /// docket, then the status. A failure partway leaves the earlier writes in place.
        /// </summary>
        private void UpdateOperationDataForOperation1(int docket_number, UpdInsOrder order_data, int order_id, int inventory)
        {
            string str = "select * from envelope_order where id = " + order_id.ToString();
            DataTable dataTable = new DataTable();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand(str, selectConnection));
            DataSet dataSet = new DataSet();
            sqlDataAdapter.Fill(dataSet, "envelope_order");
            new SqlCommandBuilder(sqlDataAdapter);
            dataSet.Tables["envelope_order"].Rows[0]["modby_id"] = order_data.ModBy;
            dataSet.Tables["envelope_order"].Rows[0]["application"] = "WEBSO";
            dataSet.Tables["envelope_order"].Rows[0]["stock_id"] = order_data.Stock;
            dataSet.Tables["envelope_order"].Rows[0]["size"] = order_data.SizeID;
            dataSet.Tables["envelope_order"].Rows[0]["print_only"] = order_data.PrintOnlyQTY;
            dataSet.Tables["envelope_order"].Rows[0]["solo"] = order_data.SoloQTY;
            dataSet.Tables["envelope_order"].Rows[0]["totalqty"] = (order_data.ZonesQTY == 0 ? order_data.SoloQTY + order_data.PrintOnlyQTY : order_data.ZonesQTY);
            dataSet.Tables["envelope_order"].Rows[0]["hst"] = order_data.Tax;
            dataSet.Tables["envelope_order"].Rows[0]["status"] = order_data.Status;
            dataSet.Tables["envelope_order"].Rows[0]["shipping"] = order_data.Shipping;
            dataSet.Tables["envelope_order"].Rows[0]["rate_po"] = order_data.RatePO;
            dataSet.Tables["envelope_order"].Rows[0]["paymentdetail"] = order_data.PaymentType;
            dataSet.Tables["envelope_order"].Rows[0]["paymentmethodid"] = order_data.PaymentMethod;
            dataSet.Tables["envelope_order"].Rows[0]["date_modified"] = DateTime.Now;
            decimal zonesQTY = new decimal();
            decimal pOSubTotal = new decimal();
            decimal soloQTY = new decimal();
            decimal insSubTotal = new decimal();
            decimal subTotalPO = new decimal();
            decimal soloSubTotal = new decimal();
            if (order_data.RateIns != decimal.MinusOne)
            {
                insSubTotal = decimal.Round((decimal)order_data.ZonesQTY * order_data.RateIns, 2);
                zonesQTY = order_data.RateIns;
            }
            else if (order_data.ZonesQTY == 0)
            {
                zonesQTY = new decimal();
            }
            else
            {
                zonesQTY = order_data.InsSubTotal / (decimal)order_data.ZonesQTY;
                insSubTotal = order_data.InsSubTotal;
            }
            if (order_data.RatePO != decimal.MinusOne)
            {
                subTotalPO = decimal.Round((decimal)order_data.PrintOnlyQTY * order_data.RatePO, 2);
                pOSubTotal = order_data.RatePO;
            }
            else if (order_data.PrintOnlyQTY == 0)
            {
                pOSubTotal = new decimal();
            }
            else
            {
                pOSubTotal = order_data.POSubTotal / (decimal)order_data.PrintOnlyQTY;
                subTotalPO = order_data.POSubTotal;
            }
            if (order_data.RateSolo != decimal.MinusOne)
            {
                soloSubTotal = decimal.Round((decimal)order_data.SoloQTY * order_data.RateSolo, 2);
                soloQTY = order_data.RateSolo;
            }
            else if (order_data.SoloQTY == 0)
            {
                soloQTY = new decimal();
            }
            else
            {
                soloQTY = order_data.SoloSubTotal / (decimal)order_data.SoloQTY;
                soloSubTotal = order_data.SoloSubTotal;
            }
            decimal num = soloSubTotal + subTotalPO + insSubTotal;
            decimal num1 = order_data.Tax * num / new decimal(100);
            decimal num2 = num + num1 + order_data.Shipping;
            dataSet.Tables["envelope_order"].Rows[0]["rate_po"] = pOSubTotal;
            dataSet.Tables["envelope_order"].Rows[0]["rate_solo"] = soloQTY;
            dataSet.Tables["envelope_order"].Rows[0]["rate"] = zonesQTY;
            dataSet.Tables["envelope_order"].Rows[0]["subtotal"] = num;
            dataSet.Tables["envelope_order"].Rows[0]["total"] = num2;
            dataSet.Tables["envelope_order"].Rows[0]["stock_id"] = order_data.SizeID;
            dataSet.Tables["envelope_order"].Rows[0]["size"] = order_data.Stock;
            sqlDataAdapter.Update(dataSet, "envelope_order");
            this.CreateNewDocket(docket_number, order_data, inventory);
            this.CreateDocketStatus(docket_number);
        }

        /// <summary>
        /// Inserts one EnvelopeDocket row built from order_data, flagged as inventory, active and
        /// dated now. The whole table is filled first only to give the adapter the schema for
        /// NewRow and the insert command generated by the builder. The cost of that fill grows with
        /// the table.
        /// </summary>
        public void CreateNewDocket(int docket_num, UpdInsOrder order_data, int inventory)
        {
            string str = "select * from EnvelopeDocket order by id";
            DataTable dataTable = new DataTable();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand(str, selectConnection));
            DataSet dataSet = new DataSet();
            sqlDataAdapter.Fill(dataSet, "EnvelopeDocket");
            new SqlCommandBuilder(sqlDataAdapter);
            DataRow dataRow = dataSet.Tables["EnvelopeDocket"].NewRow();
            dataRow["DocketNumber"] = docket_num;
            dataRow["DocketOrderID"] = order_data.OrderNum;
            dataRow["Quantity"] = order_data.ZonesQTY;
            dataRow["StockID"] = order_data.SizeID;
            dataRow["DocketMailingID"] = order_data.MailingID;
            dataRow["NonActive"] = false;
            dataRow["DateCreated"] = DateTime.Now;
            dataRow["IsInventory"] = 1;
            dataRow["Inventory"] = inventory;
            // Banner follows the same mapping as UpdateJoinDocketData: 0 stays 0, 1 stays 1, and
            // anything else becomes NULL.
            if (order_data.Banner == 0)
            {
                dataRow["Banner"] = 0;
            }
            else if ((order_data.Banner == 1 ? true : false))
            {
                dataRow["Banner"] = 1;
            }
            else
            {
                dataRow["Banner"] = DBNull.Value;
            }
            // A blank date becomes NULL. Otherwise Convert.ToDateTime parses with the current
            // culture and throws FormatException on unparseable text. A null SoloReqDate throws at
            // Trim.
            if (order_data.SoloReqDate.Trim() == string.Empty)
            {
                dataRow["SoloReqDate"] = DBNull.Value;
            }
            else
            {
                dataRow["SoloReqDate"] = Convert.ToDateTime(order_data.SoloReqDate.Trim());
            }
            dataSet.Tables["EnvelopeDocket"].Rows.Add(dataRow);
            sqlDataAdapter.Update(dataSet, "EnvelopeDocket");
        }

        /// <summary>
        /// Adds a single status row for the docket, stamped with the current time. It is called
        /// right after CreateNewDocket, so each new docket starts with one status entry.
        /// </summary>
        private void CreateDocketStatus(int docket_number)
        {
            // As in CreateNewDocket, the full table is loaded only so the adapter can build and
            // insert the new row.
            string str = "select * from EnvelopeDocketStatus order by id";
            DataTable dataTable = new DataTable();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand(str, selectConnection));
            DataSet dataSet = new DataSet();
            sqlDataAdapter.Fill(dataSet, "EnvelopeDocketStatus");
            new SqlCommandBuilder(sqlDataAdapter);
            DataRow dataRow = dataSet.Tables["EnvelopeDocketStatus"].NewRow();
            dataRow["DocketID"] = docket_number;
            dataRow["OperationDate"] = DateTime.Now;
            dataSet.Tables["EnvelopeDocketStatus"].Rows.Add(dataRow);
            sqlDataAdapter.Update(dataSet, "EnvelopeDocketStatus");
        }

        /// <summary>
        /// Returns true only when exactly one status row exists for the docket. Zero rows or two or
        /// more rows return false. COUNT always returns one row, so Rows[0] is present even when
        /// nothing matches.
        /// </summary>
        private bool IsDeleteStatus(int dock_num)
        {
            string str = "select count(id) as result from envelopedocketstatus where DocketID = " + dock_num.ToString();
            DataTable dataTable = new DataTable();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            new SqlDataAdapter(new SqlCommand(str, selectConnection)).Fill(dataTable);
            if (dataTable.Rows[0]["result"].ToString() == "1")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes every status row whose DocketID equals the given value. The argument is matched
        /// against DocketID, whatever its name suggests.
        /// </summary>
        private void DeleteOldDocketStatus(int order_num)
        {
            string str = "delete from envelopedocketstatus where DocketID = " + order_num.ToString();
            SqlConnection selectConnection = new SqlConnection(this.m_conn_str);
            SqlCommand sqlCommand = new SqlCommand()
            {
                Connection = selectConnection
            };
            selectConnection.Open();
            sqlCommand.CommandText = str;
            sqlCommand.ExecuteNonQuery();
            selectConnection.Close();
        }
    }
}
