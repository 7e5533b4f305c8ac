/*
 * Reads pending cover and digital orders from SQL Server into AwaitingApprovalDTO rows, writes
 * approval status changes back to the magazine, envelope, cover and digital order tables, and
 * stamps the matching contract row. On the read side, each order kind has one query template;
 * optional rep, null and search fragments are spliced in as text, values are bound as parameters,
 * and each DataTable row is mapped with checks for empty strings. On the write side, a DTO list is
 * split by Type (and by Status for activation), each group's OrderIDs are joined into a comma
 * list, and one UPDATE is issued per group, each on a new connection built from m_conn_str. Update
 * errors are shown in a message box and not thrown, so later groups still run. A last query counts
 * orders in a category and release against an exclusivity limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Net.Http;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region Awaiting Approval

        #region Get Data

        /// <summary>
        /// Returns one DTO of Type "C" for each cover order row whose status equals status and
        /// whose assigned user is active. reps is a comma list of user ids and must not be null,
        /// since Trim is called on it. With status "A", search matches company or cover name; with
        /// any other status, it matches company or contract number.
        /// </summary>
        private List<AwaitingApprovalDTO> GetApprCovData(
            string reps, string status, string search, bool may_null = false)
        {
            String s_search = "";
            String null_param = GetMayNullParam(may_null);

            // The search text is bound through @searchparam, and SQL wraps it in wildcards, so
            // search "acme" gives like '%acme%'.
            if (search != string.Empty)
            {
                if (status == "A")
                {
                    s_search = " and (cd.companyname like('%' + @searchparam + '%') or ec.Name like('%' + @searchparam + '%')) ";
                }
                else
                {
                    s_search = "and (cd.companyname like('%' + @searchparam + '%') or cdt.contractnum like('%' + @searchparam + '%')) ";
                }
            }

            String where_reps = "";
            List<int> rep_ids = new List<int>();
            if (reps.Trim() != string.Empty)
            {
                rep_ids = ParseRepIds(reps);
                // Builds one placeholder per parsed id: reps "4, 9" gives " and sh.assignedto
                // in(@repparam0,@repparam1) ", and the loop below binds the same indexes.
                where_reps = " and sh.assignedto in(" + String.Join(",", rep_ids.Select((id, idx) => "@repparam" + idx)) + ") ";
            }

            List<AwaitingApprovalDTO> names = new List<AwaitingApprovalDTO>();

            // The @...str tokens are not SQL parameters; Replace swaps in the text fragments built
            // above before the command is created. Each fragment is empty or starts with and,
            // which is why the template starts with where 1=1.
            String sql = (@"select cdt.contractnum, cdt.id as CID, cdt.OpDate, u.email as email, cdt.token as token, (u.fname + ' ' + u.lname) as repname, cdt.AttachmentID, cdt.UserName, eco.id, cd.id as ClientID, sh.id As HeaderID, cd.companyname, u.shortname, ec.Name, em.code, eco.qty, eco.rate, eco.subtotal, eco.ID as OrderID
from envelope_cover_order eco
left join salesheader sh on sh.id = eco.header
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join envelope_mailing em on em.id = eco.mailing_id
left join envelope_cover ec on ec.ID = eco.cover_id
left join salesordercontracts soc on soc.Order_ID = eco.id
left join contractdetailstable cdt on cdt.id = soc.contractid
where 1=1 @repsparamstr and eco.status = @statusparam and u.active = 'Y'  @nullparamstr @paramsearchstr")
           .Replace("@repsparamstr", where_reps).Replace("@paramsearchstr", s_search).Replace("@nullparamstr", null_param);

            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(sql, sqlConnection);
            // Must bind in the same index order used when building the placeholders from rep_ids.
            for (int r = 0; r < rep_ids.Count; r++)
            {
                command.Parameters.AddWithValue("@repparam" + r, rep_ids[r]);
            }
            // Null status or search is bound as "", so no parameter value is null. @searchparam is
            // bound whether or not the search fragment uses it.
            command.Parameters.AddWithValue("@statusparam", status ?? "");
            command.Parameters.AddWithValue("@searchparam", search ?? "");
            SqlDataAdapter da = new SqlDataAdapter(command);
            // The connection is passed closed, so Fill opens it for the query and closes it again.
            da.Fill(dataTable);

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                AwaitingApprovalDTO s = new AwaitingApprovalDTO();

                s.Type = "C";

                // An empty ClientID (no joined contact row) makes Convert.ToInt32("") throw, so
                // that order is skipped and not added to the list.
                try { s.ClientID = Convert.ToInt32(dataTable.Rows[i]["ClientID"].ToString()); }
                catch { continue; }


                s.IsSelected = false;

                // ContractID -1 marks an order with no contract linked through
                // salesordercontracts.
                String val_ = dataTable.Rows[i]["CID"].ToString();
                if (val_ == string.Empty) { s.ContractID = -1; }
                else
                {
                    s.ContractID = Convert.ToInt32(dataTable.Rows[i]["CID"].ToString());
                }


                // Email and RepName differ in case from the aliases email and repname. DataRow
                // lookup falls back to case-insensitive matching, so these names resolve.
                s.Attch = dataTable.Rows[i]["AttachmentID"].ToString();
                s.Email = dataTable.Rows[i]["Email"].ToString();
                s.Token = dataTable.Rows[i]["Token"].ToString();
                s.RepName = dataTable.Rows[i]["RepName"].ToString();

                // OrderID comes from eco.ID. It is the value getIds later joins for the UPDATE ...
                // where id in(...) calls.
                s.OrderID = Convert.ToInt32(dataTable.Rows[i]["OrderID"].ToString());
                s.HeaderID = Convert.ToInt32(dataTable.Rows[i]["HeaderID"].ToString());
                s.CompanyName = dataTable.Rows[i]["CompanyName"].ToString();
                s.REP = dataTable.Rows[i]["shortname"].ToString();
                s.Product = dataTable.Rows[i]["Name"].ToString();
                s.EnvMailing = dataTable.Rows[i]["code"].ToString();
                // Fields this query has no column for are set to fixed empty or zero values.
                s.Size = "";
                s.ContractNum = dataTable.Rows[i]["contractnum"].ToString();
                // Rep "JD", company "Acme" and contract "C100" give "JD - Acme - C100". Accepted
                // rows extend this below.
                s.GrData = s.REP + " - " + s.CompanyName + " - " + s.ContractNum;

                // Empty numeric columns (from unmatched left joins or NULLs) become 0 instead of
                // reaching Convert.
                val_ = dataTable.Rows[i]["QTY"].ToString();
                if (val_ == string.Empty) { s.QTY = 0; }
                else { s.QTY = Convert.ToInt32(val_); }

                s.PO = 0;
                s.Solo = 0;

                val_ = dataTable.Rows[i]["Rate"].ToString();
                if (val_ == string.Empty) { s.Rate = 0; }
                else { s.Rate = Convert.ToDecimal(val_); }

                s.PORate = 0;
                s.SoloRate = 0;

                val_ = dataTable.Rows[i]["subtotal"].ToString();
                if (val_ == string.Empty) { s.Subtot = 0; }
                else
                {
                    s.Subtot = Convert.ToDecimal(val_);
                }

                // A non-empty OpDate is the test for acceptance. UserName is read only in that
                // case, so unaccepted rows keep UserName as "".
                val_ = dataTable.Rows[i]["OpDate"].ToString();
                if (val_ == string.Empty) { s.OpDate = null; s.UserName = "";  }
                else
                {
                    s.OpDate = Convert.ToDateTime(val_);
                }

                if(s.OpDate.HasValue)
                {
                    s.Accepted = "Accepted";
                    s.UserName = dataTable.Rows[i]["UserName"].ToString();
                    // Appends the acceptance day formatted yyyy-MM-dd, then the user name, with
                    // the same " - " separator.
                    s.GrData = s.GrData + " - " + s.OpDate.Value.ToString("yyyy-MM-dd") + " - " + s.UserName;
                }
                else
                {
                    s.Accepted = "Not Accepted";
                }


                names.Add(s);
            }

            return names;
        }

        /// <summary>
        /// Same flow as the cover read, but over digital_order rows with Type "D". With status "A",
        /// search matches company or product name. quantity, price and product_name feed QTY, Rate
        /// and Product, and EnvMailing stays empty because no mailing table is joined.
        /// </summary>
        private List<AwaitingApprovalDTO> GetApprDigData(
                    string reps, string status, string search, bool may_null = false)
        {
            String null_param = GetMayNullParam(may_null);

            String s_search = "";
            if (search != string.Empty)
            {
                if (status == "A")
                {
                    s_search = " and (cd.companyname like('%' + @searchparam + '%') or dp.product_name like('%' + @searchparam + '%')) ";
                }
                else
                {
                    s_search = "and (cd.companyname like('%' + @searchparam + '%') or cdt.contractnum like('%' + @searchparam + '%')) ";
                }
            }

            String where_reps = "";
            List<int> rep_ids = new List<int>();
            if (reps.Trim() != string.Empty)
            {
                rep_ids = ParseRepIds(reps);
                where_reps = " and sh.assignedto in(" + String.Join(",", rep_ids.Select((id, idx) => "@repparam" + idx)) + ") ";
            }

            List<AwaitingApprovalDTO> names = new List<AwaitingApprovalDTO>();

            // The alias OPDate is read back as "OpDate" below; the case-insensitive column lookup
            // matches it.
            String sql = (@"select cdt.contractnum, cdt.id as CID,  cdt.OPDate, u.email as email, cdt.token as token, (u.fname + ' ' + u.lname) as repname, cdt.AttachmentID, cdt.UserName, cd.id as ClientID, sh.id As HeaderID, cd.companyname, u.shortname, dg.quantity, dg.price, dp.product_name, dg.subtotal, dg.id as OrderID
from digital_order dg
left join salesheader sh on sh.id = dg.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join Digital_Products dp on dp.ID = dg.product_id
left join Salesordercontracts soc on soc.Order_ID = dg.id
left join contractdetailstable cdt on cdt.id = soc.contractid
where 1=1 @repsparamstr and dg.status = @statusparam and u.active = 'Y'  @nullparamstr @paramsearchstr")
           .Replace("@repsparamstr", where_reps).Replace("@paramsearchstr", s_search).Replace("@nullparamstr", null_param);

            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand command = new SqlCommand(sql, sqlConnection);
            for (int r = 0; r < rep_ids.Count; r++)
            {
                command.Parameters.AddWithValue("@repparam" + r, rep_ids[r]);
            }
            command.Parameters.AddWithValue("@statusparam", status ?? "");
            command.Parameters.AddWithValue("@searchparam", search ?? "");
            SqlDataAdapter da = new SqlDataAdapter(command);
            da.Fill(dataTable);

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                AwaitingApprovalDTO s = new AwaitingApprovalDTO();

                s.Type = "D";

                // Rows without a parsable ClientID are skipped, as in the cover read.
                try { s.ClientID = Convert.ToInt32(dataTable.Rows[i]["ClientID"].ToString()); }
                catch { continue; }


                s.IsSelected = false;

                // -1 again stands for an order with no linked contract.
                String val_ = dataTable.Rows[i]["CID"].ToString();
                if (val_ == string.Empty) { s.ContractID = -1; }
                else
                {
                    s.ContractID = Convert.ToInt32(dataTable.Rows[i]["CID"].ToString());
                }

                s.Email = dataTable.Rows[i]["Email"].ToString();
                s.Token = dataTable.Rows[i]["Token"].ToString();
                s.RepName = dataTable.Rows[i]["RepName"].ToString();
                s.Attch = dataTable.Rows[i]["AttachmentID"].ToString();

                s.OrderID = Convert.ToInt32(dataTable.Rows[i]["OrderID"].ToString());
                s.HeaderID = Convert.ToInt32(dataTable.Rows[i]["HeaderID"].ToString());
                s.CompanyName = dataTable.Rows[i]["CompanyName"].ToString();
                s.REP = dataTable.Rows[i]["shortname"].ToString();
                s.Product = dataTable.Rows[i]["product_name"].ToString();
                s.EnvMailing = "";
                s.Size = "";
                s.ContractNum = dataTable.Rows[i]["contractnum"].ToString();
                s.GrData = s.REP + " - " + s.CompanyName + " - " + s.ContractNum;

                val_ = dataTable.Rows[i]["quantity"].ToString();
                if (val_ == string.Empty) { s.QTY = 0; }
                else { s.QTY = Convert.ToInt32(val_); }

                s.PO = 0;
                s.Solo = 0;

                val_ = dataTable.Rows[i]["price"].ToString();
                if (val_ == string.Empty) { s.Rate = 0; }
                else { s.Rate = Convert.ToDecimal(val_); }

                s.PORate = 0;
                s.SoloRate = 0;

                val_ = dataTable.Rows[i]["subtotal"].ToString();
                if (val_ == string.Empty) { s.Subtot = 0; }
                else
                {
                    s.Subtot = Convert.ToDecimal(val_);
                }

                // OpDate decides Accepted and whether UserName is filled, as in the cover read.
                val_ = dataTable.Rows[i]["OpDate"].ToString();
                if (val_ == string.Empty) { s.OpDate = null; s.UserName = ""; }
                else
                {
                    s.OpDate = Convert.ToDateTime(val_);
                }

                if (s.OpDate.HasValue)
                {
                    s.Accepted = "Accepted";
                    s.UserName = dataTable.Rows[i]["UserName"].ToString();
                    s.GrData = s.GrData + " - " + s.OpDate.Value.ToString("yyyy-MM-dd") + " - " + s.UserName;
                }
                else
                {
                    s.Accepted = "Not Accepted";
                }

                names.Add(s);
            }

            return names;
        }
        #endregion

        #region Update Data

        /// <summary>
        /// Splits l into groups by Type M, E, C or D and by Status. "P" activates, and null or ""
        /// undoes activation; any other Status is left untouched. Each non-empty group gets one
        /// UPDATE with all its OrderIDs, and only the group's first Note is written for every row.
        /// The contract row of l[0] is then stamped with user_id, so l must be non-empty.
        /// </summary>
        public void ApprovalActivateOrders(List<AwaitingApprovalDTO> l, int user_id)
        {            
            // MAGAZINE ACTIVATE
            List<AwaitingApprovalDTO> mp = l.Where(p => p.Type == "M" && p.Status == "P").ToList();
            if (mp.Count > 0)
            {
                String ids = getIds(mp);

                // A null Note is replaced with "" on the DTO object itself, so the caller's list
                // item changes.
                if(mp[0].Note == null) { mp[0].Note = ""; }
                UpdateMags(ids, "P", user_id, mp[0].Note);
            }

            // MAGAZINE UNDO ACTIVATE
            List<AwaitingApprovalDTO> mn = l.Where(p => p.Type == "M" && (p.Status == null || p.Status == string.Empty)).ToList();
            if (mn.Count > 0)
            {
                String ids = getIds(mn);

                if (mn[0].Note == null) { mn[0].Note = ""; }

                UpdateMags(ids, "", user_id, mn[0].Note);
            }

            // ENVELOPE ACTIVATE
            List<AwaitingApprovalDTO> ep = l.Where(p => p.Type == "E" && p.Status == "P").ToList();
            if (ep.Count > 0)
            {
                String ids = getIds(ep);

                if (ep[0].Note == null) { ep[0].Note = ""; }
                UpdateEnv(ids, "P", user_id, ep[0].Note);
            }

            // ENVELOPE UNDO ACTIVATE
            List<AwaitingApprovalDTO> en = l.Where(p => p.Type == "E" && (p.Status == null || p.Status == string.Empty)).ToList();
            if (en.Count > 0)
            {
                String ids = getIds(en);

                if (en[0].Note == null) { en[0].Note = ""; }

                UpdateEnv(ids, "", user_id, en[0].Note);
            }

            // COVER ACTIVATE
            List<AwaitingApprovalDTO> cp = l.Where(p => p.Type == "C" && p.Status == "P").ToList();
            if (cp.Count > 0)
            {
                String ids = getIds(cp);

                if (cp[0].Note == null) { cp[0].Note = ""; }

                UpdateCov(ids, "P", user_id, cp[0].Note);
            }

            // COVER UNDO ACTIVATE
            List<AwaitingApprovalDTO> cn = l.Where(p => p.Type == "C" && (p.Status == null || p.Status == string.Empty)).ToList();
            if (cn.Count > 0)
            {
                String ids = getIds(cn);

                if (cn[0].Note == null) { cn[0].Note = ""; }

                UpdateCov(ids, "", user_id, cn[0].Note);
            }

            // DIGITAL ACTIVATE
            List<AwaitingApprovalDTO> dp = l.Where(p => p.Type == "D" && p.Status == "P").ToList();
            if (dp.Count > 0)
            {
                String ids = getIds(dp);

                if (dp[0].Note == null) { dp[0].Note = ""; }

                UpdateDig(ids, "P", user_id, dp[0].Note);
            }

            // DIGITAL UNDO ACTIVATE
            List<AwaitingApprovalDTO> dn = l.Where(p => p.Type == "D" && (p.Status == null || p.Status == string.Empty)).ToList();
            if (dn.Count > 0)
            {
                String ids = getIds(dn);

                if (dn[0].Note == null) { dn[0].Note = ""; }

                UpdateDig(ids, "", user_id, dn[0].Note);
            }

            // Only the first item's ContractNum is stamped; other contract numbers in l are not
            // touched.
            UpdateContractDetails(l[0].ContractNum, user_id);
        }

        /// <summary>
        /// Writes the given status to every item of each Type, whatever its Status, with one UPDATE
        /// per Type and the first item's Note ("" when null). Items of any other Type are ignored.
        /// Unlike activation, null notes are not written back to the DTOs, and the contract stamp
        /// runs only when update_contract_details is true, which then needs a non-empty l.
        /// </summary>
        public void ApprovalRejectOrders(List<AwaitingApprovalDTO> l, String status, int user_id, bool update_contract_details = false)
        {
            // MAGAZINE
            List<AwaitingApprovalDTO> a = l.Where(p => p.Type == "M").ToList();
            if (a.Count > 0)
            {
                String ids = getIds(a);

                UpdateMags(ids, status, user_id, a[0].Note ?? "");
            }

            a = l.Where(p => p.Type == "E").ToList();
            if (a.Count > 0)
            {
                String ids = getIds(a);

                UpdateEnv(ids, status, user_id, a[0].Note ?? "");
            }

            a = l.Where(p => p.Type == "C").ToList();
            if (a.Count > 0)
            {
                String ids = getIds(a);

                UpdateCov(ids, status, user_id, a[0].Note ?? "");
            }

            a = l.Where(p => p.Type == "D").ToList();
            if (a.Count > 0)
            {
                String ids = getIds(a);

                UpdateDig(ids, status, user_id, a[0].Note ?? "");
            }

            if (update_contract_details)
            {
                UpdateContractDetails(l[0].ContractNum, user_id);
            }
        }


        /// <summary>
        /// Splits on commas, trims each part and skips blanks, so " 4, ,9 " gives [4, 9]. A
        /// non-numeric part makes Convert.ToInt32 throw FormatException, and the read methods do
        /// not catch it.
        /// </summary>
        private static List<int> ParseRepIds(String reps)
        {
            List<int> ids = new List<int>();
            foreach (String part in reps.Split(','))
            {
                String p = part.Trim();
                if (p != string.Empty) { ids.Add(Convert.ToInt32(p)); }
            }
            return ids;
        }

        /// <summary>
        /// Joins OrderIDs with commas and no spaces: ids 12 and 15 give "12,15", and an empty list
        /// gives "". The Update methods paste this text into in(...), and callers only pass
        /// non-empty groups.
        /// </summary>
        private String getIds(List<AwaitingApprovalDTO> l)
        {
            String ids = "";
            for (int i = 0; i < l.Count; i++)
            {
                ids += l[i].OrderID.ToString();

                if (i < l.Count - 1) { ids += ","; }
            }

            return ids;
        }

        /// <summary>
        /// Sets modifiedby to user_id and ModifiedDate for every ContractDetailsTable row with that
        /// contract number. A null number is bound as "".
        /// </summary>
        private void UpdateContractDetails(String contractnum, int user_id)
        {
            DateTime date = DateTime.Now;

            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            String sql = "UPDATE ContractDetailsTable SET ModifiedDate = @dateparam, modifiedby = @modbyparam  where ContractNum = @contractparam";
            cmd.CommandText = sql;


            // DateTime.Today has the time part set to midnight, so ModifiedDate records only the
            // day. The order updates store DateTime.Now instead.
            DateTime dateTime = DateTime.Today;

            cmd.Parameters.AddWithValue("@dateparam", dateTime);
            cmd.Parameters.AddWithValue("@modbyparam", user_id);
            cmd.Parameters.AddWithValue("@contractparam", contractnum ?? "");

            // A SQL error is shown in a message box and swallowed, so the caller goes on as if the
            // update succeeded.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }

        /// <summary>
        /// Stores atth as the attachmentid of every contract row with number c_num. This is the
        /// AttachmentID the read queries return as Attch.
        /// </summary>
        public void SaveAttch(String c_num, String atth)
        {
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            String sql = "Update ContractDetailsTable set attachmentid = @attchparam where ContractNum = @contractparam";
            cmd.CommandText = sql;

            // Null inputs are bound as "", because AddWithValue with a null value is treated as a
            // missing parameter.
            cmd.Parameters.AddWithValue("@attchparam", atth ?? "");
            cmd.Parameters.AddWithValue("@contractparam", c_num ?? "");

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }


        /// <summary>
        /// Magazine orders keep their approval state in salesdetails.contractCanceled, not a status
        /// column. ids must be a non-empty comma list like "12,15", because it is spliced straight
        /// into in(...).
        /// </summary>
        private void UpdateMags(String ids, String status, int user_id, String note)
        {
            DateTime date = DateTime.Now;

            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            // application is fixed to 'Desktop' and the timestamp includes the time, from
            // DateTime.Now.
            String sql = "UPDATE salesdetails SET contractCanceled = @statusparam, modby_id = @modbyparam, mag_sales_modify_date = @magmodparam, application = 'Desktop', mgrnote = @noteparam  where id in(" + ids + ")";
            cmd.CommandText = sql;

            cmd.Parameters.AddWithValue("@statusparam", status);
            cmd.Parameters.AddWithValue("@modbyparam", user_id);
            cmd.Parameters.AddWithValue("@magmodparam", date);
            cmd.Parameters.AddWithValue("@noteparam", note);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }

        /// <summary>
        /// Same update as for magazines but on envelope_order, writing status and date_modified.
        /// </summary>
        private void UpdateEnv(String ids, String status, int user_id, String note)
        {
            DateTime date = DateTime.Now;

            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            String sql = "UPDATE envelope_order SET status = @statusparam, modby_id = @modbyparam, date_modified = @magmodparam , application = 'Desktop' , mgrnote = @noteparam  where id in(" + ids + ")";
            cmd.CommandText = sql;


            cmd.Parameters.AddWithValue("@statusparam", status);
            cmd.Parameters.AddWithValue("@modbyparam", user_id);
            cmd.Parameters.AddWithValue("@magmodparam", date);
            cmd.Parameters.AddWithValue("@noteparam", note);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }


        /// <summary>
        /// Sets ContractDetailsTable.status for one contract number. Unlike the order updates, it
        /// writes no modifier, date or note.
        /// </summary>
        public void ApprovalActivateContract(String contract_num, String status)
        {
            DateTime date = DateTime.Now;

            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            String sql = "UPDATE ContractDetailsTable SET status = @statusparam where ContractNum = @contractparam";
            cmd.CommandText = sql;

            cmd.CommandText = sql;

            cmd.Parameters.AddWithValue("@statusparam", status);
            cmd.Parameters.AddWithValue("@contractparam", contract_num ?? "");

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }


        /// <summary>
        /// envelope_cover_order names its columns modby and datemod, while the envelope and digital
        /// tables use modby_id and date_modified. This is the table GetApprCovData reads through
        /// eco.status.
        /// </summary>
        private void UpdateCov(String ids, String status, int user_id, String note)
        {
            DateTime date = DateTime.Now;

            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            String sql = "UPDATE envelope_cover_order SET status = @statusparam, modby = @modbyparam, datemod = @magmodparam , application = 'Desktop' , mgrnote = @noteparam  where id in(" + ids + ")";
            cmd.CommandText = sql;


            cmd.Parameters.AddWithValue("@statusparam", status);
            cmd.Parameters.AddWithValue("@modbyparam", user_id);
            cmd.Parameters.AddWithValue("@magmodparam", date);
            cmd.Parameters.AddWithValue("@noteparam", note);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }


        /// <summary>
        /// Updates digital_order, the table GetApprDigData filters on dg.status.
        /// </summary>
        private void UpdateDig(String ids, String status, int user_id, String note)
        {
            DateTime date = DateTime.Now;

            SqlConnection sqlConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = sqlConnection;
            sqlConnection.Open();

            String sql = "UPDATE digital_order SET status = @statusparam, modby_id = @modbyparam, date_modified = @magmodparam , application = 'Desktop' , mgrnote = @noteparam  where id in(" + ids + ")";
            cmd.CommandText = sql;


            cmd.Parameters.AddWithValue("@statusparam", status);
            cmd.Parameters.AddWithValue("@modbyparam", user_id);
            cmd.Parameters.AddWithValue("@magmodparam", date);
            cmd.Parameters.AddWithValue("@noteparam", note);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            sqlConnection.Close();
        }

        #endregion

        #endregion


        /// <summary>
        /// Counts magazine orders for one category and release that are not cancelled, have a
        /// production row, and have an exclusive flag other than 'N' or 'Y'. The count is compared
        /// with the limit stored in ExlusiveAdminTable for that category and the release's
        /// publication. Returns null when nothing matches. Otherwise the ExclData stays at defaults
        /// unless a limit above 0 exists and the count has reached it.
        /// </summary>
        public ExclData GetMagExclData(int publication_id, int year, int month, int categoty, String rel_id)
        {

            // A cancelled order has contractCanceled 'C', and a NULL there counts as not
            // cancelled. The inner join to production drops details that have no production row.
            String sql = "select count(*) as OrderCount, c.id as catid,  category as Categ, sd.exclusive as Excl, eat.Excl as fromtab, rs.displaycode as DispCode, sd.release_id as ExceptID " +
                "from contactdetails cd left join " +
                "salesheader sh on sh.lead_id = cd.id inner join " +
                "salesdetails sd on sh.id = sd.salesheader_id inner join " +
                "production p on p.salesdetail_id = sd.id inner join " +
                "users u on sh.assignedto = u.id inner join " +
                "releaseschedule rs on rs.id = sd.release_id left join " +
                "categories c on c.id = sh.category_id left join " +
                "pagerequest pr on pr.id = sd.pagerequest left join " +
                "paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id " +
                "left join ExlusiveAdminTable eat on eat.CategID = sh.category_id and rs.publication_id = eat.PublID " +
                "where sd.release_id <> -1 and (sd.contractCanceled != 'C' or sd.contractCanceled is null) and sd.exclusive <> 'N' and sd.exclusive <> 'Y' and sh.category_id = " + categoty.ToString() + " and rs.id = @relidparam" +
                "  group by category,rs.displaycode, sd.release_id, sd.exclusive, eat.Excl, c.id";

            DataTable dataTable = new DataTable();
            SqlConnection sqlConnection = new SqlConnection(m_conn_str);

            SqlCommand command = new SqlCommand(sql, sqlConnection);
            command.Parameters.AddWithValue("@relidparam", rel_id ?? "");
            SqlDataAdapter da = new SqlDataAdapter(command);
            da.Fill(dataTable);

            // The query groups by exclusive flag and other columns, so several rows can return;
            // only row 0 is read below.
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }

            ExclData exclusive = new ExclData();

            int fromtab = 0;
            // With no admin-table row, fromtab is empty and stays 0, which skips the limit check.
            String v_fromtab = dataTable.Rows[0]["fromtab"].ToString();
            if (v_fromtab != string.Empty) { fromtab = Convert.ToInt32(v_fromtab); }

            int ordercount = Convert.ToInt32(dataTable.Rows[0]["OrderCount"].ToString());


            if (fromtab > 0)
            {
                // With fromtab 2, an ordercount of 2 or 3 fills Sold, Category, Excl and Disp,
                // while an ordercount of 1 returns the default ExclData.
                if (ordercount >= fromtab)
                {
                    exclusive.Sold = ordercount;
                    exclusive.Category = dataTable.Rows[0]["Categ"].ToString();
                    exclusive.Excl = fromtab;
                    exclusive.Disp = dataTable.Rows[0]["DispCode"].ToString();
                }
            }

            return exclusive;
        }

    }
}
