/*
 * Builds SQL text for a CRM database and runs it against the connection string in m_conn_str. It
 * covers envelope areas, schedule and order lookups, contact status and deletion, the current
 * mailing year, meeting results, invoice comparison tables and a sales-by-rep summary. Most
 * methods open their own SqlConnection and either fill a DataTable through SqlDataAdapter or call
 * ExecuteNonQuery; a few go through executeSql, querySql and querySqlToTable instead. Most text
 * values enter the SQL as quoted literals after EscapeSqlLiteral doubles their single quotes,
 * while numbers and caller-built id lists are concatenated as they are. The invoice comparison
 * methods clear a staging table before inserting, and SetCurrYear clears every current-year mark
 * before setting one, so both depend on the order of their steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
      /// <summary>
      /// Inserts one active envelope_area row. The values are matched to the columns by position:
      /// the 3-character prefix of code goes into the code column, the full code goes into name,
      /// and the name argument goes into tag. For example, code "ABC12" stores "ABC" as code and
      /// "ABC12" as name. circulationAPT is always 0 and active is always 'Y'.
      /// </summary>
      public void AddEnvelopeArea(int year, string campaign, string Division, string panel, string zone, string code, string name, int circulation)
        {
            string tmpzone = code;

            // Codes of three characters or fewer are kept whole. A null code stays null, and the
            // quoted concatenation then turns it into an empty literal ''.
            if (code != null && code.Length >3)
            {
                tmpzone = code.Substring(0, 3);
            }
            string query = @"insert into envelope_area
                (code,name,circulation,circulationAPT,tag,zone,campaign,panel,Year,active,Division) 
                values('" + EscapeSqlLiteral(tmpzone) + "','" + EscapeSqlLiteral(code) + "'," + circulation.ToString() + ",0,'" + EscapeSqlLiteral(name) + "','" + EscapeSqlLiteral(zone) + "','" + EscapeSqlLiteral(campaign) + "','" + EscapeSqlLiteral(panel) + "'," + year.ToString() + ",'Y','" + EscapeSqlLiteral(Division) + "')";
            executeSql(query);
        }

        /// <summary>
        /// Fills the three out strings from the active release schedule row for a mailing code and
        /// campaign. All three stay empty when no row matches.
        /// </summary>
        public void GetJiraScheduleDate(string mailing, string camp, out string ArtApprovalDate, out string UploadingDate, out string InHomeDate)
        {
            ArtApprovalDate = "";
            UploadingDate = "";
            InHomeDate = "";

            // The filter on em.code sits in the WHERE clause, so schedule rows with no matching
            // envelope_mailing are dropped even though the join is a left join.
            string query = "select ers.e_signoff_date as ArtApprovalDate,ers.inserting_date as UploadingDate,ers.mailing_date as InHomeDate from envelope_release_schedule ers left join envelope_mailing em on ers.mailing_id = em.id where ers.active='Y' and em.code = '" + EscapeSqlLiteral(mailing) + "' and ers.campaign='" + EscapeSqlLiteral(camp) + "'";
            DataRowCollection resRows = querySql(query);
            if (resRows != null && resRows.Count > 0)
            {
                // Takes the last returned row. The query has no ORDER BY, so which row that is
                // follows the order the server returns.
                DataRow dr = resRows[resRows.Count - 1];
                // The values are turned into text with ToString, so a DBNull date becomes an empty
                // string and any other date is formatted by the current culture.
                ArtApprovalDate = dr["ArtApprovalDate"].ToString();
                UploadingDate = dr["UploadingDate"].ToString();
                InHomeDate = dr["InHomeDate"].ToString();
            }
        }

        /// <summary>
        /// Collects schedule dates, client classification, product names, rep name, mailing number,
        /// revenue and order type for one docket row. SourceTable picks which of two queries runs,
        /// and SourceId is the id of the docket row. Every out value starts empty, or 0, so callers
        /// get defaults when nothing matches.
        /// </summary>
        public void GetJiraDataExtra(string SourceTable, int SourceId, out string ArtApprovalDate, out string UploadingDate, out string InHomeDate, out string Solo1stDraft, out string AccountClassification, out string prodname, out string prodshortname, out string RepName, out string MailingNum, out string Revenue, out int orderTypeId)
        {
            ArtApprovalDate = "";
            UploadingDate = "";
            InHomeDate = "";
            Solo1stDraft = "";
            AccountClassification = "";
            prodname = "";
            prodshortname = "";
            RepName = "";
            MailingNum = "";
            Revenue = "";
            string query = "";
            orderTypeId = 0;

            // Solo envelope orders are reached through envelopedocket by order number and mailing.
            // The solo request date uses UpdatedSoloReqDate when it is set and falls back to
            // SoloReqDate otherwise.
            if (SourceTable == "envelopedocket")
            {
                //Envelope Order Solo
                query = @"select distinct eo.subtotal, u.fname,u.lname,ps.name as prodname,ps.shortname as prodshortname,
                    ers.e_signoff_date as ArtApprovalDate,ers.inserting_date as UploadingDate,ers.mailing_date as InHomeDate,
                    case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End as SoloReqDate,
                    cd.ARC as AccountClassification, cd.Tier,em.code as MailingNum,eo.OrderTypeId   as OrderTypeId
                    from envelope_order eo 
                    left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
                    left join envelope_area ea on ea.id = eoa.area_id	
                    left join envelope_mailing em on em.id = eo.mailing_id
                    left join publications ps on ps.id = em.publicationid
                    left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
                    left join envelope_release_schedule ers on ers.mailing_id = eo.mailing_id and ers.campaign = ea.campaign
                    left join salesheader sh on sh.id = eo.header_id
                    left join users u on u.id = sh.assignedto 
                    left join contactdetails cd on sh.lead_id = cd.id
                    where edo.id = " + SourceId.ToString();
                    
            }
            else if (SourceTable == "ApprCoversDocket")
            {
                //Envelope Cover Order
                query = @"select distinct eco.subtotal, u.fname,u.lname,ps.name as prodname,ps.shortname as prodshortname,
                    ers.e_signoff_date as ArtApprovalDate,ers.inserting_date as UploadingDate,ers.mailing_date as InHomeDate,
                    '' as SoloReqDate,cd.ARC as AccountClassification, cd.Tier,em.code as MailingNum, 0 as OrderTypeId   
                    from envelope_cover_docket ecd
                    right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
                    left join envelope_mailing em on em.id = eco.mailing_id
                    left join publications ps on ps.id = em.publicationid
                    left join salesheader sh on sh.id = eco.header
                    left join users u on u.id = sh.assignedto 
                    left join contactdetails cd on sh.lead_id = cd.id
                    left join envelope_area ea on ea.zone = ecd.zone					
					left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID
                    left join envelope_release_schedule ers on ers.mailing_id = eco.mailing_id and ers.campaign = ea.campaign
                    left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
                    where appr.id = " + SourceId.ToString() + " and ecoa.ZoneID = ea.id";
            }

            if (query != null)
            {
                DataRowCollection resRows = querySql(query);

                if (resRows != null && resRows.Count > 0)
                {
                    // With several matching rows, the last one returned supplies every value.
                    DataRow dr = resRows[resRows.Count - 1];
                    ArtApprovalDate = dr["ArtApprovalDate"].ToString();
                    UploadingDate = dr["UploadingDate"].ToString();
                    InHomeDate = dr["InHomeDate"].ToString();
                    Solo1stDraft = dr["SoloReqDate"].ToString();
                    AccountClassification = dr["AccountClassification"].ToString();
                    prodname = dr["prodname"].ToString();
                    prodshortname = dr["prodshortname"].ToString();
                    // RepName joins first and last name with a space. A missing user gives a
                    // single space rather than an empty string.
                    RepName = dr["fname"].ToString() + " " + dr["lname"].ToString();
                    MailingNum = dr["MailingNum"].ToString();
                    Revenue = dr["subtotal"].ToString();

                    // A DataRow indexer gives DBNull rather than null for a missing value. The
                    // empty-string test is what catches that case, so orderTypeId stays 0 instead
                    // of Convert throwing.
                    if (dr["OrderTypeId"] != null && dr["OrderTypeId"].ToString() != "")
                    {
                        orderTypeId = Convert.ToInt32(dr["OrderTypeId"]);
                    }
                    else
                    {
                        orderTypeId = 0;
                    }

                }
            }
        }

        /// <summary>
        /// Sets clientStatus for one or more contacts. lead_id is placed inside IN( ) as given, so
        /// it must already be a comma-separated list of ids such as "12,15".
        /// </summary>
        public void UpdateClientStatusInContDetail1(string lead_id, int stat_id)
        {
            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            // The connection is opened outside the try, so a failure to connect is thrown to the
            // caller. A failing UPDATE is swallowed and the connection is still closed.
            conn.Open();

            query = "UPDATE contactdetails SET clientStatus = " + stat_id.ToString() + " where id in(" + lead_id + ")";
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }

            conn.Close();
        }

        /// <summary>
        /// Single-id form of the client status update. Errors from the UPDATE are ignored in the
        /// same way.
        /// </summary>
        private void UpdateClientStatusInContDetail(int lead_id, int stat_id)
        {
            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            query = "UPDATE contactdetails SET clientStatus = " + stat_id.ToString() + " where id = " + lead_id.ToString();
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }

            conn.Close();
        }

        /// <summary>
        /// Marks every salesheader belonging to the listed lead ids as inactive. lead_id is a
        /// comma-separated id list placed inside IN( ).
        /// </summary>
        private void UpdateSalesHeaderStat1(string lead_id)
        {
            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            query = "UPDATE salesheader SET active = 'N' where lead_id in(" + lead_id + ")";
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }

            conn.Close();
        }

        /// <summary>
        /// Marks all salesheader rows of one lead as inactive. Errors from the UPDATE are ignored
        /// and the connection is closed afterwards.
        /// </summary>
        private void UpdateSalesHeaderStat(int lead_id)
        {
            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            query = "UPDATE salesheader SET active = 'N' where lead_id = " + lead_id.ToString();
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }

            conn.Close();
        }

        private void UpdateSalesHeaderStat(DataTable dt)
        {

        }

        /// <summary>
        /// Returns the highest mailingyear. SqlDataAdapter.Fill opens and closes the connection by
        /// itself. An empty mailingyear table makes Rows[0] throw, so at least one year row must
        /// exist.
        /// </summary>
        public int GetLastYearFromDB()
        {
            string query = "select top 1 mailingyear from mailingyear order by mailingyear desc ";
            DataTable headerTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(headerTable);
            return Convert.ToInt32(headerTable.Rows[0]["mailingyear"].ToString());
        }

        /// <summary>
        /// Deletes a contact only when it has neither sales detail rows nor envelope orders, and
        /// shows a message box and returns false otherwise. Child rows go first: meetings, lead
        /// notes, sale notes, then sales headers. That way nothing in them is left pointing at a
        /// removed contactdetails id.
        /// </summary>
        public bool DeleteContact(int id)
        {
            if (CheckIfContactHasInvoices(id))
            {
                MessageBox.Show("You cannot delete this customer, because invoices existed.");
                return false; 
            }

            if (CheckIfContactHasEnvInvoices(id))
            {
                MessageBox.Show("You cannot delete this customer, because envelope invoices existed.");
                return false;
            }

            //Delete in Childs tables
            if (DeleteCustomFromChildsTable(id, "meetings", "leadid") &&
                DeleteCustomFromChildsTable(id, "leadnotes", "leadid") &&
                DeleteCustomFromChildsTable(id, "salenotes", "leadid") && 
                DeleteCustomFromChildsTable(id, "salesheader", "lead_id"))
            {
                //Delete in Contacts
                DeleteCustomFromContacts(id);
            } 
            

            return true;
        }

        /// <summary>
        /// True when any salesdetails row belongs to a sales header of this contact. TOP 1 means a
        /// single row is enough to decide.
        /// </summary>
        private bool CheckIfContactHasInvoices(int id)
        {            
            string query = @"select top 1 * from salesdetails sd 
                             left join salesheader sh on sh.id = sd.salesheader_id
                             where sh.lead_id = " + id.ToString();
            DataTable headerTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(headerTable);

            if (headerTable.Rows.Count>0)
                return true;

            return false;
        }

        /// <summary>
        /// True when any envelope order has a sales header of this contact. The contactdetails join
        /// plays no part in the filter.
        /// </summary>
        private bool CheckIfContactHasEnvInvoices(int id)
        {
            string query = @"select top 1 * from envelope_order eo
                             left join salesheader sh on sh.id = eo.header_id
                             left join contactdetails cd on cd.id = sh.lead_id
                             where sh.lead_id = " + id.ToString();
            DataTable headerTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(headerTable);

            if (headerTable.Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Deletes every row of the given table whose field equals lead_id. Table and field names
        /// are concatenated into the SQL, so callers pass fixed names. On failure it closes the
        /// connection, shows a message and returns false, which stops DeleteContact's chain.
        /// </summary>
        private bool DeleteCustomFromChildsTable(int lead_id, string table, string field)
        {
            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            query = "delete from " + table + " where " + field + " = " + lead_id.ToString();
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
                conn.Close();
                MessageBox.Show("Unable to delete contact.");
                return false;
            }

            conn.Close();

            return true;
        }

        /// <summary>
        /// Removes the contactdetails row itself. A failure shows the same message, but the caller
        /// gets no signal because the method returns void.
        /// </summary>
        private void DeleteCustomFromContacts(int id)
        {
            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            query = "delete from contactdetails where id = " + id.ToString();
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
                conn.Close();
                MessageBox.Show("Unable to delete contact.");
                return;
            }

            conn.Close();
        }

        /// <summary>
        /// Makes one mailing year the current one. ClearMarkCurrYear must run first so that at most
        /// one row carries curr = 'Y'. If no row has that year, no year is current afterwards and
        /// GetCurrYear returns -1.
        /// </summary>
        public void SetCurrYear(int year)
        {
            ClearMarkCurrYear();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            try
            {
                conn.Open();

                string query = "UPDATE mailingyear SET curr = 'Y' where mailingYear = " + year.ToString();
                cmd.CommandText = query;
                cmd.ExecuteNonQuery();

                conn.Close();
            }
            catch
            {
                conn.Close();
            }
            
        }

        /// <summary>
        /// Sets curr to NULL on every mailingyear row. Errors are ignored, so SetCurrYear continues
        /// even if this step failed.
        /// </summary>
        private void ClearMarkCurrYear()
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            try
            {
                conn.Open();

                string query = "UPDATE mailingyear SET curr = NULL";
                cmd.CommandText = query;
                cmd.ExecuteNonQuery();

                conn.Close();
            }
            catch
            {
                conn.Close();
            }

        }

        /// <summary>
        /// Returns the result rows recorded for one meeting. The comma join with a WHERE condition
        /// behaves as an inner join, so PPR rows whose result_id has no MeetingsResult row are left
        /// out.
        /// </summary>
        public DataRowCollection GetMeetingsPpr(int meetingId)
        {
            string query = "select ppr.*,ms.name,ms.active from meetings_ppr ppr,meetingsresult ms where ppr.result_id=ms.id and ppr.meeting_id="+ meetingId;
            return querySql(query);
        }

        /// <summary>
        /// Lists only active meeting results, ordered by Name.
        /// </summary>
        public DataTable GetAllMeetingsResult()
        {
            string query = "select * from MeetingsResult where active = 'Y' order by Name";
            DataTable headerTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(headerTable);
            return headerTable;
        }

        /// <summary>
        /// Sums subtotal of sales details with this tracking number whose release falls in the
        /// given month number. Tracking goes in as a parameter, and null is sent as an empty
        /// string.
        /// </summary>
        public decimal GetSumByTracking(string tracking, int month)
        {
            DataTable tbl = new DataTable();
            string query = @"select sum(subtotal) as DDD from salesdetails 
                left join releaseschedule rs on rs.id = release_id
                where trackingNumber = @tracking and rs.release_month_num = " + month.ToString();

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@tracking", tracking ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(tbl);
            decimal con;
            con = 0;
            // With no matching rows, SUM gives NULL, ToString gives "", and Convert.ToDecimal("")
            // throws. The catch turns that case, and any other conversion error, into 0.
            try
            {
                 con = Convert.ToDecimal(tbl.Rows[0][0].ToString());
            }
            catch
            {
                con = 0;
            }

            return con;


        }

        public DataTable GetDataForQBCompare(String mailings_str)
        {
            DataTable tbl = new DataTable();
            string query = @"select pub.id as PubID, pub.name as PubName, sd.subtotal, sd.rate, sd.contractCanceled as ContrStatus, sd.contractNumber, mg.mailingName, rs.circulation, rs.release_month_num, rs.mailingGroup,  sd.trackingNumber, rs.mailingYear, cd.companyname, c.companyShortName, rs.displaycode, sd.contractCanceled from salesdetails sd
left join releaseschedule rs on rs.id = sd.release_id
left join publications pub on pub.id = rs.publication_id
left join company c on c.companyId = pub.companyId
left join salesheader sh on sh.id = sd.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
left join mailinggroup mg on mg.mailingGroupId = rs.mailingGroup
where   rs.mailingGroup in (@mailings) and sd.trackingNumber is not null and sd.trackingNumber <> '' and sd.trackingNumber NOT LIKE '%[^0-9]%' order by Cast(sd.trackingNumber as int)"
            .Replace("@mailings", mailings_str);

            
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(tbl);
            return tbl;
        }

        /// <summary>
        /// Returns the year marked curr = 'Y', or -1 when none is marked or the query fails. If
        /// several rows are marked, the first one returned wins.
        /// </summary>
        public int GetCurrYear()
        {
            int y = -1;

            string query = "select mailingYear from mailingyear where curr = 'Y'";
            DataTable tbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            try
            {
                da.Fill(tbl);
                if (tbl.Rows.Count > 0)
                {
                    y = Convert.ToInt32(tbl.Rows[0]["mailingYear"].ToString());
                }
                else
                {
                    y = -1;
                }
            }
            catch
            {
                return -1;
            }

            return y;
        }

     

        /// <summary>
        /// Replaces the contents of CompareInvoicesCRM with one row per DTO, then reads the table
        /// back sorted by TrackingIntCrm. The Fill after clearing returns no rows, so its only use
        /// is to give the DataSet the table's column schema for NewRow.
        /// </summary>
        public DataTable MakeCRMInvoicesData(List<InvoicesCRMDTO> l_crm)
        {
            DeleteComparingData("CompareInvoicesCRM");
            //Clear all data before inserting new one

            string query = "select * from CompareInvoicesCRM";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            DataSet custDataSet = new DataSet();

            da.Fill(custDataSet, "CompareInvoicesCRM");

            // The command builder attaches itself to the adapter and supplies the INSERT command
            // that da.Update needs. It must be created before Update is called.
            SqlCommandBuilder custCB = new SqlCommandBuilder(da);

            for (var i = 0; i < l_crm.Count; i++)
            {
                DataRow dr = custDataSet.Tables["CompareInvoicesCRM"].NewRow();

                // Null Tracking and OrderNum are written as DBNull.Value explicitly. The remaining
                // fields are assigned as they come from the DTO.
                if (l_crm[i].Tracking != null)
                {
                    dr["Tracking"] = l_crm[i].Tracking;
                }
                else
                {
                    dr["Tracking"] = DBNull.Value;
                }

                if (l_crm[i].OrderNum != null)
                {
                    dr["OrderNum"] = l_crm[i].OrderNum;
                }
                else
                {
                    dr["OrderNum"] = DBNull.Value;
                }

                dr["CrmCirc"] = l_crm[i].CRMQTY;
                dr["CrmSubTotal"] = l_crm[i].CRMSubtotal;
                dr["CrmRate"] = l_crm[i].CRMRate;
                dr["CrmIssue"] = l_crm[i].CRMIssue;
                dr["CrmMailing"] = l_crm[i].CRMMailing;
                dr["CrmClient"] = l_crm[i].CRMClient;
                dr["QBClient"] = l_crm[i].QBClient;
                dr["TrackingIntCrm"] = l_crm[i].TrackingIntCrm;
                dr["InQB"] = l_crm[i].InQB;
                dr["Status"] = l_crm[i].Status;

                custDataSet.Tables["CompareInvoicesCRM"].Rows.Add(dr);
            }

            // Update sends every added row as an INSERT through the generated command.
            da.Update(custDataSet, "CompareInvoicesCRM");

            return GetCRMInvdata();
        }

        /// <summary>
        /// QB counterpart of MakeCRMInvoicesData. The table is cleared even when l_qb is null, in
        /// which case the empty table is what gets returned.
        /// </summary>
        public DataTable MakeQBInvoicesData(List<InvoicesQBDTO> l_qb)
        {
            DeleteComparingData("CompareInvoicesQB");
            //Clear all data before inserting new one

            if (l_qb != null)
            {
                string query = "select * from CompareInvoicesQB";
                SqlConnection conn = new SqlConnection(m_conn_str);
                SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
                DataSet custDataSet = new DataSet();

                da.Fill(custDataSet, "CompareInvoicesQB");

                SqlCommandBuilder custCB = new SqlCommandBuilder(da);

                for (var i = 0; i < l_qb.Count; i++)
                {
                    DataRow dr = custDataSet.Tables["CompareInvoicesQB"].NewRow();

                    dr["OrderNum"] = l_qb[i].OrderNum;
                    dr["QBQty"] = l_qb[i].QBQty;
                    dr["QBSubTotal"] = l_qb[i].QBSubtotal;
                    dr["QBRate"] = l_qb[i].QBRate;
                    dr["QBIssue"] = l_qb[i].QBMailingIssue;
                    dr["QBMailing"] = l_qb[i].QBMailing;
                    dr["QBClient"] = l_qb[i].QBClient;
                    dr["Tracking"] = l_qb[i].Tracking;
                    dr["TrackingIntQB"] = l_qb[i].TrackingIntQb;

                    custDataSet.Tables["CompareInvoicesQB"].Rows.Add(dr);
                }

                da.Update(custDataSet, "CompareInvoicesQB");
                
            }

            return GetQBInvdata();
        }
        /// <summary>
        /// Reads the QB staging table back ordered by TrackingIntQB.
        /// </summary>
        private DataTable GetQBInvdata()
        {
            string query = "select * from CompareInvoicesQB order by TrackingIntQB";
            DataTable _tbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(_tbl);
            return _tbl;
        }
        /// <summary>
        /// Reads the CRM staging table back ordered by TrackingIntCrm.
        /// </summary>
        private DataTable GetCRMInvdata()
        {
            string query = "select * from CompareInvoicesCRM order by TrackingIntCrm";
            DataTable _tbl = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(_tbl);
            return _tbl;
        }

        public DataTable MaleQBInvoicesData(List<InvoicesQBDTO> l_qb)
        {
            return null;
        }

        /// <summary>
        /// Deletes every row of the named table. The name is concatenated into the SQL and errors
        /// from the delete are ignored.
        /// </summary>
        private void DeleteComparingData(string table)
        {
            //Delete all old data from table before generatin new one

            string query;

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;

            conn.Open();

            query = "delete from " + table;
            cmd.CommandText = query;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
            }

            conn.Close();
        }

        /// <summary>
        /// Builds per-rep sales totals for magazines (Flag 'M') and envelopes (Flag 'E') as one
        /// UNION ALL query, then appends one total row per rep and flag. The rep, publication,
        /// campaign and payment arguments are comma-separated id lists placed inside IN( ). Only
        /// the magazine part filters by division.
        /// </summary>
        public DataTable GetSalesByRepSumDataNew(int year, string reps_str, string publ_str, string camps_str, string start_date, string end_date, bool solo_included, bool solo_only, bool all_dates, bool covers_incl, string sl_payment,string div)
        {
            string query = "";
            string wherepubl = "";
            string whererep = "";
            string divstr = "";


            if (div.Trim() != string.Empty)
            {
                divstr = " and (mt.Division = '" + EscapeSqlLiteral(div) + "' or u.user_division = '" + EscapeSqlLiteral(div) + "') ";
            }

            // Payment types filter on sd.paymenttypedetail_id here. This string is reused with a
            // different column for the envelope part after the magazine placeholders have already
            // been replaced.
            string paymentparamstr = " and sd.paymenttypedetail_id in(" + sl_payment + ") ";

            // A blank publication list gives a not-equal comparison rather than an empty IN ( ),
            // which SQL Server would reject as invalid syntax. The same applies to the rep lists
            // below.
            if (publ_str.Trim() == string.Empty)
            {
                wherepubl = " and pub.id <> -100 ";
            }
            else
            {
                wherepubl = " and pub.id in (" + publ_str + ")";
            }

            if (reps_str.Trim() == string.Empty)
            {
                whererep = " and u.id <> -100 ";
            }
            else
            {
                whererep = " and u.id in (" + reps_str + ")";
            }

            //---------------------------------
            //magazines
                string querymag = @"select 'M' as Flag,u.shortname as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, 
                (u.fname + ' ' +  u.lname) as repname, 
                case 'A'+pub.Name when 'AZTotal' then 'Mag.Total' when 'ZXTotal' then 'Env.Total' when 'ZZGrand' then 'Grand Total' Else substring('A'+pub.Name, 2,LEN('A'+pub.Name)) END as publ,
                sum(sd.subtotal) as KKK 
                from salesdetails sd
                left join salesheader sh on sh.id = sd.salesheader_id
                left join users u on u.id = sh.assignedto
                left join releaseschedule rs on rs.id = sd.release_id
                left join publications pub on pub.id = rs.publication_id
                left join Magazines_Tag mt on mt.ID = rs.MailingTagID
                where sd.contractdate is not null and YEAR(sd.contractdate) <> 1900 and u.shortname is not  null and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) --and u.active = 'Y'
                ";
            
                // Style 111 renders contractdate as yyyy/mm/dd text and the range is compared as
                // text. The start and end dates must therefore use that exact zero-padded form to
                // bound the range correctly.
                if (all_dates==false)
                {
                    querymag = querymag + "and CONVERT(varchar(10), sd.contractdate, 111) between '@startdate' and '@enddate'";
                }


                // These markers are filled in by the Replace calls below. The magazine part uses
                // @whereres while the envelope part uses @whererep.
                querymag = querymag + @" @wherepubl @whereres @paymentparamstr @divparamstr
                group by u.shortname, u.fname, u.lname, pub.name, u.active ";


            //---------------------------------
            querymag = querymag.Replace("@startdate", EscapeSqlLiteral(start_date));
            querymag = querymag.Replace("@enddate", EscapeSqlLiteral(end_date));
            querymag = querymag.Replace("@wherepubl", wherepubl);
            querymag = querymag.Replace("@whereres", whererep);
            querymag = querymag.Replace("@paymentparamstr", paymentparamstr);
            querymag = querymag.Replace("@divparamstr", divstr);

            //---------------------------------
            //envelope
            paymentparamstr = " and eo.paymentdetail IN(" + sl_payment + ") ";

            //Envelope  
            string wherecamp = "";
            string whereyear2 = "";
            // Campaign rules: with no campaigns, solo_only keeps only orders without a campaign
            // and otherwise applies no filter. With campaigns, the list is used alone, or together
            // with campaign-less orders when solo_included is true. solo_only has no effect once
            // campaigns are given.
            if (camps_str.Trim() == string.Empty)
            {
                if (solo_only)
                {
                    wherecamp = " and ea.campaign is null ";
                }
                else
                {
                    wherecamp = "";
                }
            }
            else
            {
                if (solo_included == false)
                {
                    wherecamp = " and ea.campaign in (" + camps_str + ") ";
                }
                else
                {
                    wherecamp = " and (ea.campaign in (" + camps_str + ") or ea.campaign is null) ";
                }
            }


            if (reps_str.Trim() == string.Empty)
            {
                whereyear2 = " and u.id <> -100 ";
            }
            else
            {
                whereyear2 = " and u.id in (" + reps_str + ") ";
            }

            // Campaign orders are valued as Rate times both quantities, while solo orders use
            // SubTotal. For example, rate 0.05 with quantities 1000 and 200 gives 60. Orders with
            // no campaign are labelled PO-Solo.
            string queryenv = @"select 'E' as Flag, u.shortname  as REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, 
(u.fname + ' ' + u.lname) as repname, 
case when ea.campaign is null then 'PO-Solo' else ea.campaign  end as Publ, 
case when ea.campaign is not null then sum(eo.Rate * (eoa.quantity + eoa.quantity_a)) else sum(eo.SubTotal)  end  as KKK from envelope_order eo
left join salesheader sh on sh.id = eo.header_id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join users u on u.id = sh.assignedto
where ";
            // The envelope date filter uses the order's creation date in the same yyyy/mm/dd text
            // form.
            if (all_dates == false)
            {
                queryenv = queryenv + " CONVERT(varchar(10), eo.date_created, 111) between '@startdate' and '@enddate' and ";
            }

            // The envelope part also groups by eo.status, so one rep and campaign can yield
            // several rows. The outer GROUP BY below merges them by summing KKK.
            queryenv = queryenv + @" eo.status <> 'C' and eo.status <> 'Q' and eo.status <> 'L' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'
@wherecamp @whererep @paymentparamstr group by u.shortname, u.fname, u.lname, ea.campaign, eo.status,u.active
";

            queryenv = queryenv.Replace("@startdate", EscapeSqlLiteral(start_date));
            queryenv = queryenv.Replace("@enddate", EscapeSqlLiteral(end_date));
            queryenv = queryenv.Replace("@wherecamp", wherecamp);
            queryenv = queryenv.Replace("@whererep", whereyear2);
            queryenv = queryenv.Replace("@paymentparamstr", paymentparamstr);

            //---------------------------------

            query = "SELECT     Flag, REP, RepSt, repname, Publ, SUM(KKK) AS KKK\r\n                FROM (";
            query = query + querymag + " UNION ALL " + queryenv;
            query = query + ") AS derivedtbl_1\r\n                GROUP BY Flag, REP, RepSt, repname, Publ";
            // The Flag-first sort puts envelope rows before magazine rows, ordered by publication
            // and then rep.
            query = query + " order by Flag, Publ , REP";


            DataTable _tbl = new DataTable();
            _tbl=querySqlToTable(query);

            List<ExtentionDataForSalesByRepSumData> lstRep = new List<ExtentionDataForSalesByRepSumData>();

            // Adds up each rep's amounts per flag. Rep and flag are upper-cased before matching,
            // and a KKK that fails to parse counts as 0. For example, rep "jd" with magazine rows
            // of 100 and 50 ends with one entry whose Tot is 150.
            for (int i=0; i<_tbl.Rows.Count; i++)
            {
                DataRow dr=_tbl.Rows[i];

                string rep = dr["REP"].ToString().ToUpper();
                string flag = dr["Flag"].ToString().ToUpper();
                string repname = dr["repname"].ToString().ToUpper();
                decimal tot = 0;
                decimal.TryParse(dr["KKK"].ToString(), out tot);
                bool bfound = false;
                  for (int j = 0;j<lstRep.Count;j++)
                  {
                      ExtentionDataForSalesByRepSumData cur = lstRep[j];
                      if (cur.REP==rep && cur.Flag==flag)
                      {
                          cur.Tot += tot;
                          bfound = true;
                          break;
                      }
                  }

                if (!bfound)
                {
                    ExtentionDataForSalesByRepSumData newdata = new ExtentionDataForSalesByRepSumData();
                    newdata.REP = rep;
                    newdata.RepName = repname;
                    newdata.Flag = flag;
                    newdata.Tot = tot;
                    lstRep.Add(newdata);
                }
            }

            // Total rows are appended after the sorted detail rows, so they sit at the end of the
            // table. They carry the upper-cased rep, and their RepSt is left unset.
            foreach(ExtentionDataForSalesByRepSumData item in lstRep)
            {
                DataRow nrow = _tbl.NewRow();
                nrow["REP"] = item.REP;
                nrow["repname"] = item.RepName;
                nrow["Publ"] = "Total";
                if (item.Flag == "M")
                {
                    nrow["Publ"] = "Mag.Total";
                }
                else if (item.Flag == "E")
                {
                    nrow["Publ"] = "Env.Total";
                }
                nrow["KKK"] = item.Tot;
                nrow["Flag"]=item.Flag;
                _tbl.Rows.Add(nrow);
            }


            return _tbl;
        }


        /// <summary>
        /// Reads the totals stored in salesbyreptablestot and labels them. The status comes from
        /// users matched on short name, and names other than the three total markers lose their
        /// first character; for example "AHome" becomes "Home".
        /// </summary>
        public DataTable GetSalesByRepSumData()
        {
            string query = @"select ss.Flag, ss.REP, case u.active when 'Y' then '(Act)' else '(NAct)' end as RepSt, ss.repname,   case ss.Name when 'AZTotal' then 'Mag.Total' when 'ZXTotal' then 'Env.Total' when 'ZZGrand' then 'Grand Total' Else substring(ss.name, 2,LEN(ss.name)) END as publ, sum(ss.subtotal) as KKK
                  from salesbyreptablestot ss
                  left join users u on u.shortname = ss.REP
                  group by u.active, ss.rep,ss.repname, ss.name,ss.Flag order by ss.name";

            DataTable headerTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(headerTable);

            return headerTable;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. Null is passed through, and when concatenated into the query it
        /// appears as an empty literal.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
