/*
 * Reads and writes envelope docket data in SQL Server through ADO.NET. Docket status is kept as a
 * history of rows in EnvelopeDocketStatus. The write methods add a new row that copies or
 * overrides the flags of an existing one. The readers treat the row with the highest ID, or the
 * last row returned, as the current state. Cleanup removes deselected mailings from orders, order
 * areas and dockets over one shared connection, then drops the status history of dockets that no
 * longer exist. The remaining methods are standalone lookups and stored procedure calls that open
 * their own connections from m_conn_str.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Utils
{
    /// <summary>
    /// 
    /// </summary>
    public partial class SQLUtils
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="docks_ids"></param>
        /// <returns></returns>
        public DataTable GetSwitchedCandidates(string docks_ids)
        {
            // Splits a comma list of docket IDs into one SQL parameter per entry. Only the
            // generated names @dock_id0, @dock_id1 and so on go into the query text. For "7, 9"
            // this gives @dock_id0 = "7" and @dock_id1 = "9" after trimming. Null or empty input
            // still yields one entry, an empty string, so the IN list is never empty.
            string[] id_parts = (docks_ids ?? "").Split(',');
            List<string> id_names = new List<string>();
            List<SqlParameter> id_params = new List<SqlParameter>();
            for (int i = 0; i < id_parts.Length; i++)
            {
                id_names.Add("@dock_id" + i.ToString());
                id_params.Add(new SqlParameter("@dock_id" + i.ToString(), id_parts[i].Trim()));
            }
            // The condition holds parameter names only. It is spliced into the query at the
            // @condstr marker, and each name must match a parameter in id_params.
            string condition_str = " eds.DocketID in(" + string.Join(",", id_names) + ") ";
            DataTable dtable = new DataTable();
            // The self left join on the same DocketID with a larger ID keeps only rows that have
            // no later row, so each docket yields its latest status. For IDs 10 and 12 of one
            // docket, row 10 finds 12 and is dropped, while row 12 finds none and stays. The CASE
            // is tested top to bottom, and the first true WHEN names DockStatus. Lines starting
            // with -- are SQL comments. A test such as "X <> 1 or X = 1" is true only when X is
            // not null, so a null there makes that WHEN fail.
            string qry = "select eds.ID, eds.DocketID,\r\ncase \r\n--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' \r\n\r\n--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' \r\n-- New added (26-04-2019)\r\n--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'On Proof Depending'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Approved'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Ready To Print/Mail'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Sent To Print'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Printed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Stock'\r\n\r\nwhen (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'In Production'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) \r\nthen 'Mailed'\r\n\r\nwhen (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 \r\nthen 'Delivery Verified'\r\n\r\n--New Added (26-04-2019)\r\nwhen (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   \r\nthen 'ERROR'           \r\n\r\nwhen eds.Approved = 1 then 'Approved'\r\n\r\n\r\nelse 'Unknown' end  as DockStatus\r\n\r\n\r\n from envelopedocketstatus eds\r\nleft join envelopedocketstatus es2 on eds.DocketID = es2.DocketID and eds.ID < es2.ID\r\n\r\nwhere es2.ID is null and @condstr\r\n".Replace("@condstr", condition_str);
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qry, con);
            cmd.Parameters.AddRange(id_params.ToArray());
            SqlDataAdapter qdaptr = new SqlDataAdapter(cmd);
            // Example: a latest row with CreativeRevision 0, OnProof 0, Approved 1,
            // CreativeCompleted 1, ApprToPrint 0 and the rest 0 fails the first WHENs, because
            // Approved is 1 and CreativeRevision and OnProof are not 1. It fails 'Approved'
            // because CreativeCompleted is 1, and matches 'Ready To Print'. Fill opens and closes
            // the connection itself.
            qdaptr.Fill(dtable);
            return dtable;
        }
        /// <summary>
        /// inserts new records in EnvelopeDocketStatus table with status appropriate to new sent to print on switch
        /// </summary>
        /// <param name="dockets"></param>
        public void SwitchToPrint(List<SwitchDocketStatusHelper> dockets, string user_name)
        {
            // The full table is loaded so the DataSet has the schema NewRow needs and
            // SqlCommandBuilder can derive an INSERT from this SELECT. The loaded rows stay
            // unchanged and are not written back.
            string qry = "select * from EnvelopeDocketStatus";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter qdaptr = new SqlDataAdapter(new SqlCommand(qry, con));
            DataSet dset = new DataSet();
            qdaptr.Fill(dset, "EnvelopeDocketStatus");
            // Creating the builder attaches it to the adapter. Without it, Update at the end would
            // have no insert command for the added rows.
            SqlCommandBuilder builder = new SqlCommandBuilder(qdaptr);
            string doc_nums_str = "";
            for (int i = 0; i < dockets.Count; i++)
            {
                // Holds one docket number per pass, not a joined list. It is used both to read
                // that docket's current flags and as the DocketID of the new row.
                doc_nums_str = dockets[i].DocketNum;
                // Reads the docket's current flags from its history. A docket with no status rows
                // makes that call throw, which ends the loop before any row is saved, since all
                // rows are written only at the end.
                DocksDTO ddto = GetDockStatusForSwitch(doc_nums_str);
                DataRow new_row = dset.Tables["EnvelopeDocketStatus"].NewRow();
                new_row["DocketID"] = doc_nums_str;
                new_row["CreativeReceived"] = ddto.CreativeReceived;
                new_row["CreativeRevision"] = ddto.CreativeRevision;
                new_row["CreativeCompleted"] = ddto.CreativeCompleted;
                new_row["OnProof"] = ddto.OnProof;
                new_row["Approved"] = ddto.Approved;
                new_row["Printing"] = ddto.Printing;
                new_row["Bindery"] = ddto.Bindery;
                new_row["SToPrint"] = ddto.SToPrint;
                new_row["ApprToPrint"] = ddto.ApprToPrint;
                new_row["Mailed"] = ddto.Mailed;
                new_row["DelVer"] = ddto.DelVer;
                // All other flags are copied unchanged from history. Only SToPrint is replaced, by
                // the caller's IsSentToPrint choice, overriding the copied value.
                if (dockets[i].IsSentToPrint)
                {
                    new_row["SToPrint"] = true;
                }
                else
                {
                    new_row["SToPrint"] = false;
                }
                new_row["OperationDate"] = DateTime.Now;
                new_row["UserName"] = user_name;
                dset.Tables["EnvelopeDocketStatus"].Rows.Add(new_row);
            }
            // One Update sends every added row as an INSERT. An error here propagates to the
            // caller.
            qdaptr.Update(dset, "EnvelopeDocketStatus");
        }

        /// <summary>
        /// gets information of a artwork
        /// </summary>
        /// <param name="dock"></param>
        /// <returns></returns>
        private DocksDTO GetDockStatusForSwitch(string dock)
        {
            // Returns the flags of the last row this query returns for the docket. The query has
            // no ORDER BY, so that row is whichever one the server returns last.
            DataTable dtable = new DataTable();
            string qry = "select *  from EnvelopeDocketStatus where DocketID = @dock";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qry, con);
            // A null docket is sent as DBNull, and "DocketID = NULL" matches no row.
            cmd.Parameters.AddWithValue("@dock", (object)dock ?? DBNull.Value);
            SqlDataAdapter qdaptr = new SqlDataAdapter(cmd);
            qdaptr.Fill(dtable);
            DocksDTO ddto = new DocksDTO();
            ddto.docket_num = dock;
            // Expects at least one row: with none, Rows.Count - 1 is -1 and this indexing throws.
            // Each flag becomes true only when the value's text is exactly "True", as a bit column
            // gives. DBNull formats as an empty string and so gives false.
            if (dtable.Rows[dtable.Rows.Count - 1]["CreativeReceived"].ToString() == "True")
            {
                ddto.CreativeReceived = true;
            }
            else
            {
                ddto.CreativeReceived = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["CreativeReceived"].ToString() == "True")
            {
                ddto.CreativeReceived = true;
            }
            else
            {
                ddto.CreativeReceived = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["CreativeRevision"].ToString() == "True")
            {
                ddto.CreativeRevision = true;
            }
            else
            {
                ddto.CreativeRevision = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["CreativeCompleted"].ToString() == "True")
            {
                ddto.CreativeCompleted = true;
            }
            else
            {
                ddto.CreativeCompleted = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["OnProof"].ToString() == "True")
            {
                ddto.OnProof = true;
            }
            else
            {
                ddto.OnProof = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["Approved"].ToString() == "True")
            {
                ddto.Approved = true;
            }
            else
            {
                ddto.Approved = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["Printing"].ToString() == "True")
            {
                ddto.Printing = true;
            }
            else
            {
                ddto.Printing = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["Bindery"].ToString() == "True")
            {
                ddto.Bindery = true;
            }
            else
            {
                ddto.Bindery = false;
            }
            // DataRow column lookup falls back to a case-insensitive match, so "StoPrint" reaches
            // the SToPrint column.
            if (dtable.Rows[dtable.Rows.Count - 1]["StoPrint"].ToString() == "True")
            {
                ddto.SToPrint = true;
            }
            else
            {
                ddto.SToPrint = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["ApprToPrint"].ToString() == "True")
            {
                ddto.ApprToPrint = true;
            }
            else
            {
                ddto.ApprToPrint = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["Mailed"].ToString() == "True")
            {
                ddto.Mailed = true;
            }
            else
            {
                ddto.Mailed = false;
            }
            if (dtable.Rows[dtable.Rows.Count - 1]["DelVer"].ToString() == "True")
            {
                ddto.DelVer = true;
            }
            else
            {
                ddto.DelVer = false;
            }
            // The returned DTO carries the docket number and eleven flags, which SwitchToPrint
            // copies into the new status row.
            return ddto;
        }
        /// <summary>
        /// take last recorded status for a dock and create a new record with the last info
        /// </summary>
        /// <param name="dock_num"></param>
        /// <param name="user"></param>
        public void UpdateLast5DockStatus(int dock_num, string user, DocksDTO dd)
        {
            //get last recording
            string qry = "select top 1 * from EnvelopeDocketStatus where DocketID=" + dock_num.ToString() + " order by ID desc";
            // The query picks the docket's latest status row by highest ID. If querySql returns
            // null or no rows, the defaults below stay in place.
            DataRowCollection all_status = querySql(qry);
            // These six flags start as true, so a docket with no history gets all six set to true
            // in the new row.
            bool p_creative_received = true;
            bool p_is_revision = true;
            bool p_is_creative_completed = true;
            bool p_is_onproof = true;
            bool p_is_approved = true;
            bool p_is_approved_print = true;
            // When a row exists, each TryParse sets its flag to false if the text is not a
            // boolean, as happens with DBNull. For example, a row with CreativeReceived True and
            // Approved null gives true and false.
            if (all_status != null && all_status.Count>0)
            {
                bool.TryParse(all_status[0]["CreativeReceived"].ToString(), out p_creative_received);
                bool.TryParse(all_status[0]["CreativeRevision"].ToString(), out p_is_revision);
                bool.TryParse(all_status[0]["CreativeCompleted"].ToString(), out p_is_creative_completed);
                bool.TryParse(all_status[0]["OnProof"].ToString(), out p_is_onproof);
                bool.TryParse(all_status[0]["Approved"].ToString(), out p_is_approved);
                bool.TryParse(all_status[0]["ApprToPrint"].ToString(), out p_is_approved_print);
            }
            // Only these six flags are carried over from history, and they are written into the
            // caller's dd object. SToPrint, Printing, Bindery, Mailed and DelVer keep whatever the
            // caller put in dd.
            dd.CreativeReceived = p_creative_received;
            dd.CreativeRevision = p_is_revision;
            dd.CreativeCompleted = p_is_creative_completed;
            dd.OnProof = p_is_onproof;
            dd.Approved = p_is_approved;
            dd.ApprToPrint = p_is_approved_print;
            // Inserts the merged flags as a new status row, passing null as the change list.
            UpdateDockStatus(dock_num, user, dd, null);
        }
        /// <summary>
        /// Creates a new docket status history with the new supplied status stored on d
        /// </summary>
        /// <param name="dock_num"></param>
        /// <param name="user"></param>
        /// <param name="d"></param>
        public void UpdateDockStatus(int dock_num, string user, DocksDTO d, List<string> changedstatus_list)
        {
            // Top 1 fetches the schema with at most one row, enough for NewRow and for
            // SqlCommandBuilder to build the INSERT. The fetched row is not changed, so it is not
            // written back.
            string qry = "select top 1 * from EnvelopeDocketStatus";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter qdaptr = new SqlDataAdapter(new SqlCommand(qry, con));
            DataSet dset = new DataSet();
            qdaptr.Fill(dset, "EnvelopeDocketStatus");
            SqlCommandBuilder builder = new SqlCommandBuilder(qdaptr);
            // Every flag comes from d as given, with no read of earlier history. The row is
            // stamped with the current local time and the user name.
            DataRow new_row = dset.Tables["EnvelopeDocketStatus"].NewRow();
            new_row["DocketID"] = dock_num;
            new_row["CreativeReceived"] = d.CreativeReceived;
            new_row["CreativeRevision"] = d.CreativeRevision;
            new_row["CreativeCompleted"] = d.CreativeCompleted;
            new_row["OnProof"] = d.OnProof;
            new_row["Approved"] = d.Approved;
            new_row["SToPrint"] = d.SToPrint;
            new_row["Printing"] = d.Printing;
            new_row["Bindery"] = d.Bindery;
            new_row["ApprToPrint"] = d.ApprToPrint;
            new_row["Mailed"] = d.Mailed;
            new_row["DelVer"] = d.DelVer;
            new_row["OperationDate"] = DateTime.Now;
            new_row["UserName"] = user;
            dset.Tables["EnvelopeDocketStatus"].Rows.Add(new_row);
            // Update inserts the single added row. Any database error propagates to the caller.
            qdaptr.Update(dset, "EnvelopeDocketStatus");
        }
        /// <summary>
        /// Updates Art notes on a whole Docket List after a new solo insert is added
        /// </summary>
        /// <param name="docketList">Formatted Docket List</param>
        /// <param name="artNotes">Formatted Art Notes</param>
        public void UpdateDockArcNotesOnInsertSolo(string docketList, string artNotes)
        {
            try
            {
                // Opens its own connection and calls the stored procedure by name, passing the
                // docket list and notes text as given. The using block closes the connection on
                // any exit.
                using (var connection = new SqlConnection(m_conn_str))
                {
                    connection.Open();
                    var command = new SqlCommand("UpdateDockArcNotesOnInsertSolo", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        Parameters =
                        {
                             new SqlParameter("@DocketList", docketList),
                             new SqlParameter("@ArtNotes", artNotes),
                        }
                    };
                    // Any exception, including a failure to connect, is caught below and
                    // discarded. The method returns normally whether or not the notes were
                    // updated.
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Updates Art notes on a whole Docket List after a new cover is added
        /// </summary>
        /// <param name="docketList">Formatted Docket List</param>
        /// <param name="artNotes">Formatted Art Notes</param>
        public void UpdateDockArcNotesOnCover(string docketList, string artNotes)
        {
            try
            {
                // Same pattern as the solo-insert variant, but calls UpdateDockArcNotesOnCover.
                // Errors are likewise discarded.
                using (var connection = new SqlConnection((m_conn_str)))
                {
                    connection.Open();
                    var command = new SqlCommand("UpdateDockArcNotesOnCover", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        Parameters =
                        {
                             new SqlParameter("@DocketList", docketList),
                             new SqlParameter("@ArtNotes", artNotes),
                        }
                    };
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Updates Art notes on a whole SID List of a magazine
        /// </summary>
        /// <param name="sidList">Formatted SID List</param>
        /// <param name="artNotes">Formatted Art Notes</param>
        public void UpdateArcNotesOnMagazine(string sidList, string artNotes)
        {
            try
            {
                // Targets a magazine's SID list rather than dockets, through the
                // UpdateDockArcNotesOnMagazine procedure with @SidList. Failures are discarded as
                // above.
                using (var connection = new SqlConnection((m_conn_str)))
                {
                    connection.Open();
                    var command = new SqlCommand("UpdateDockArcNotesOnMagazine", connection)
                    {
                        CommandType = CommandType.StoredProcedure,
                        Parameters =
                        {
                             new SqlParameter("@SidList", sidList),
                             new SqlParameter("@ArtNotes", artNotes),
                        }
                    };
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {

            }

        }
        /// <summary>
        /// Load envelope sizes
        /// </summary>
        /// <returns>envelope sizes in datatable</returns>
        public DataTable GetEnvSizes()
        {
            // Returns every row and column of envelope_size. Fill opens and closes the connection
            // itself.
            string qry = "select * from envelope_size";
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(qry, con));
            adapter.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Deletes an area related to an order
        /// </summary>
        /// <param name="order_id"></param>
        /// <param name="mailing_id"></param>
        /// <param name="area_id"></param>
        public void DeleteAreas(int order_id, int mailing_id, int area_id)
        {
            // The three integer ids are formatted into the text, and only rows matching all three
            // are deleted. Matching no row is not an error.
            string qry1 = "delete from envelope_order_area where order_id = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString() + " and area_id = " + area_id.ToString();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            // The connection is opened before the try, so a failure to open propagates. Errors
            // from the DELETE itself are discarded, and finally closes the connection either way.
            con.Open();
            cmd.CommandText = qry1;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Cleans unselected mailings from an order and docks
        /// </summary>
        /// <param name="order_num"></param>
        /// <param name="mailings">if none, nothing is cleaned</param>
        /// <param name="dockets"></param>
        public void CleanMailings(int order_num, List<int> mailings, List<int> dockets)
        {
            // An empty list returns before any connection is opened, so nothing is deleted,
            // including docket status.
            if (mailings.Count == 0) return;
            string mailings_csv_str = "";
            // Joins the ids with commas and no trailing comma: [3, 5, 8] gives "3,5,8", used
            // inside each IN (...) below.
            for (int i = 0; i < mailings.Count; i++)
            {
                mailings_csv_str += mailings[i].ToString();
                if (i < (mailings.Count - 1)) mailings_csv_str += ",";
            }
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();
            // The three deletes share one open connection and one command whose text each helper
            // replaces. They run in this order: order rows, then order areas, then dockets.
            CleanMailingsFromOrder(order_num, mailings[0], mailings_csv_str, con, cmd);
            CleanMailingsAreas(order_num, mailings[0], mailings_csv_str, con, cmd);
            CleanDockets(order_num, mailings[0], mailings_csv_str, con, cmd);
            con.Close();
            // Runs after the docket delete, on fresh connections, so dockets removed just now lose
            // their status history here.
            CleanDocketStatus(dockets);
        }
        /// <summary>
        /// Clean mailings from an order
        /// </summary>
        /// <param name="order_num"></param>
        /// <param name="mailing"></param>
        /// <param name="mailings_str"></param>
        /// <param name="con"></param>
        /// <param name="cmd"></param>
        private void CleanMailingsFromOrder(int order_num, int mailing, string mailings_str, SqlConnection con, SqlCommand cmd)
        {
            // The mailing list replaces the @mailings marker as text, so it is a literal IN list
            // rather than a bound parameter. Order 42 with "3,5" deletes rows where order_num = 42
            // and mailing_id is in (3,5).
            string delqry1 = "delete from envelope_order where order_num = " + order_num.ToString() + " and mailing_id in (@mailings)";
            delqry1 = delqry1.Replace("@mailings", mailings_str);
            cmd.Connection = con;
            cmd.CommandText = delqry1;
            try
            {
                // On failure the shared connection is closed before rethrowing. The exception
                // leaves CleanMailings, so the area, docket and status steps do not run.
                cmd.ExecuteNonQuery();
            }
            catch { con.Close(); throw; }
        }
        /// <summary>
        /// Clean mailings from an order area
        /// </summary>
        /// <param name="order_num"></param>
        /// <param name="mailing"></param>
        /// <param name="mailings_str"></param>
        /// <param name="con"></param>
        /// <param name="cmd"></param>
        private void CleanMailingsAreas(int order_num, int mailing, string mailings_str, SqlConnection con, SqlCommand cmd)
        {
            // Same substitution against envelope_order_area, where the order number is matched to
            // order_id. Errors are discarded, so the cleanup continues to the docket step.
            string delqry1 = "delete from envelope_order_area where order_id = " + order_num.ToString() + " and mailing_id in (@mailings)";
            delqry1 = delqry1.Replace("@mailings", mailings_str);
            cmd.Connection = con;
            cmd.CommandText = delqry1;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { }
        }
        /// <summary>
        /// Clean dockets associated with an order
        /// </summary>
        /// <param name="order_num"></param>
        /// <param name="mailing"></param>
        /// <param name="mailings_str"></param>
        /// <param name="con"></param>
        /// <param name="cmd"></param>
        private void CleanDockets(int order_num, int mailing, string mailings_str, SqlConnection con, SqlCommand cmd)
        {
            // Deletes the dockets of the removed mailings, matched by DocketOrderID and
            // DocketMailingID. Errors are discarded.
            string delqry1 = "delete from EnvelopeDocket where DocketOrderID = " + order_num.ToString() + " and DocketMailingID in (@mailings)";
            delqry1 = delqry1.Replace("@mailings", mailings_str);
            cmd.Connection = con;
            cmd.CommandText = delqry1;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { }
        }
        /// <summary>
        /// Cleans Docket data from EnvelopeDocketStatus
        /// </summary>
        /// <param name="dockets_l"></param>
        private void CleanDocketStatus(List<int> dockets_l)
        {
            // Passes on the docket numbers the caller supplied, not a list of what was just
            // deleted.
            CleanDocketStatusByDockID(dockets_l);
        }
        /// <summary>
        /// Cleans EnvelopeDocketStatus by DocketID, checks if docket exists if not, deletes status.
        /// </summary>
        /// <param name="list"></param>
        private void CleanDocketStatusByDockID(List<int> list)
        {
            // For each docket number, the status history is removed only when no EnvelopeDocket
            // row with that number remains, so dockets still present keep their history. An empty
            // list does nothing. Each check opens its own connection through Fill.
            for (int i = 0; i < list.Count; i++)
            {
                string qry = "select * from EnvelopeDocket where DocketNumber = " + list[i].ToString();
                DataTable dky = new DataTable();
                SqlConnection con = new SqlConnection(m_conn_str);
                SqlDataAdapter qdaptr = new SqlDataAdapter(new SqlCommand(qry, con));
                qdaptr.Fill(dky);
                if (dky.Rows.Count == 0) DeleteDocketStatus(list[i]);
            }
        }
        /// <summary>
        /// Deletes Docket status
        /// </summary>
        /// <param name="docket"></param>
        private void DeleteDocketStatus(int docket)
        {
            // Removes every status row of the docket, the whole history, not only the latest.
            // Errors are discarded, and the connection is closed in finally.
            string qry1 = "delete from EnvelopeDocketStatus where DocketID = " + docket.ToString();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            con.Open();
            cmd.CommandText = qry1;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Gets Docket Search From a specific account
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public DataTable GetDocketSearchByComp(string filter)
        {
            // The filter is a bound parameter placed between % wildcards, so it matches company
            // names that contain it anywhere, and an empty filter matches all non-null names. The
            // WHERE on cd.companyname drops dockets whose left joins found no company. Style 111
            // gives yyyy/mm/dd text. A null Banner shows 'N', and a null NonActive shows 'Y'.
            string qry = "select  distinct cd.companyname, case when NonActive = 1 then 'N' else 'Y' end as NonActiveS , case when Banner is null or Banner = 0 then 'N' else 'Y' end as BannerS, Quantity, DocketNumber, Name, Instructions, MMailing, Location, Convert(varchar(10), DateCreated, 111) as DateCreated   \r\nfrom EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join contactdetails cd on cd.id = sh.lead_id where cd.companyname like('%' + @filter + '%')";
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qry, con);
            cmd.Parameters.AddWithValue("@filter", filter);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Gets Stock name for a specific docket number
        /// </summary>
        /// <param name="dock_num"></param>
        /// <returns></returns>
        public string GetDocketStock(int dock_num)
        {
            DataTable dt = new DataTable();
            // The left join keeps the docket even when no order row matches. A match needs both
            // the order number and the mailing id.
            string qry = "select eo.size as Stock from envelopedocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID\r\nwhere ed.DocketNumber = " + dock_num.ToString() + "";
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(qry, con));
            adapter.Fill(dt);
            string stock = "";
            // Returns the first column of the first row, or an empty string when the docket number
            // is not found. A null size also becomes "" because DBNull formats as empty.
            if (dt.Rows.Count > 0)
            {
                stock = dt.Rows[0][0].ToString();
            }
            return stock;
        }
        /// <summary>
        /// Performs a search depending of flag
        /// flag = 0
        ///     then search is by user
        ///     else search is by number
        /// </summary>
        /// <param name="search"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public DataTable GetDocketSearch(string search, int flag)
        {
            string qry = "";

            // Flag 0 matches PrevDockNum against search as a bound parameter. Any other flag
            // treats search as a docket number.
            if (flag == 0)
            {
                // Both branches return the same columns. DUser shows prevdocknum, or a single
                // space when it is null.
                qry = "select distinct u.shortname, cd.companyname, cd.division as CompDiv, cd.id as CompID, cd.email, ed.DocketOrderID, ed.DocketNumber,IsNull(ed.prevdocknum, ' ') as DUser from EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nwhere PrevDockNum = @search";
            }
            else
            {
                // Convert.ToInt32 throws FormatException unless search is integer text, so the
                // query runs only for numeric input. The text of search itself, not the parsed
                // value, is spliced into the WHERE.
                int docket = Convert.ToInt32(search.ToString());
                qry = "select distinct u.shortname, cd.companyname, cd.division as CompDiv, cd.id as CompID, cd.email, ed.DocketOrderID, ed.DocketNumber,IsNull(ed.prevdocknum, ' ') as DUser from EnvelopeDocket ed\r\nleft join envelope_order eo on eo.order_num = ed.DocketOrderID\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join users u on u.id = sh.assignedto\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nwhere DocketNumber= " + search.ToString() + "";
            }

            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qry, con);
            // Only the flag 0 query contains @search, so the parameter is added only then. A null
            // search is sent as an empty string.
            if (flag == 0) cmd.Parameters.AddWithValue("@search", search ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Gets Docket Details for a multidocket
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        public DataTable GetMultiDocketSearch(string search)
        {
            // Lists every docket whose PrevDockNum equals search, with the same display columns as
            // GetDocketSearchByComp minus the company name. A null search is sent as an empty
            // string.
            string qry = "select distinct case when NonActive = 1 then 'N' else 'Y' end as NonActiveS , case when Banner is null or Banner = 0 then 'N' else 'Y' end as BannerS, Quantity, DocketNumber, Name, Instructions, MMailing, Location, Convert(varchar(10), DateCreated, 111) as DateCreated from EnvelopeDocket ed\r\n                             left join envelope_order eo on eo.order_num = ed.DocketOrderID\r\n\r\n                             \r\n                             where PrevDockNum = @search";
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qry, con);
            cmd.Parameters.AddWithValue("@search", search ?? "");
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);
            return dt;
        }
    }
}
