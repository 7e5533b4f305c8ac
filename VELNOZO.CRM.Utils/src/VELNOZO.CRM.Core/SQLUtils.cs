/*
 * Stores and loads envelope dockets, their status flags, running numbers and stored integer values
 * in SQL Server through ADO.NET. Each data method builds its own SqlConnection from the shared
 * m_conn_str, so no connection state is kept between calls. Writes go through a SqlDataAdapter
 * whose insert and update commands come from a SqlCommandBuilder, mapping DocksDTO fields onto
 * EnvelopeDocket or EnvelopeDocketStatus columns. GetListDockets reads dockets back into DTOs and
 * uses GetDocketStatus to overlay the newest status row for each docket. Status is written as a
 * new row on each save rather than an update, so the row with the highest ID is the current state.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Documents;
using Microsoft.Win32;
using System.Dynamic;
using System.Xml;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region docket functions
        /// <summary>
        /// Loads the one EnvelopeDocket row with the given id, copies the DTO onto it and writes it
        /// back. Nullable DTO values become DBNull, and a null Location becomes an empty string. If
        /// no row has that id, Rows[0] throws before anything is written.
        /// </summary>
        private void UpdateDockets(int dock_id, DocksDTO ddto)
        {
            string cmdtext = "select * from EnvelopeDocket where id = @id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(cmdtext, conn);
            cmd.Parameters.AddWithValue("@id", dock_id);
            // Fill and Update open and close the still-closed connection themselves, so the
            // connection is never opened here.
            var da = new SqlDataAdapter(cmd);
            var ds = new DataSet();
            da.Fill(ds, "EnvelopeDocket");
            // The builder derives the UPDATE command from the select when da.Update runs, which
            // needs the select to return the table's key column; it must be created before Update
            // is called.
            var scb = new SqlCommandBuilder(da);
            DataRow r = null;
            r = ds.Tables[0].Rows[0];
            r["Name"] = ddto.name;
            // The DTO's nullable values cannot be stored directly when null, so each one is
            // replaced by DBNull.Value to write SQL NULL.
            if (ddto.Date == null)
            {
                r["Date"] = DBNull.Value;
            }
            else
            {
                r["Date"] = ddto.Date;
            }

            if (ddto.po_ready == null)
            {
                r["PO_Ready"] = DBNull.Value;
            }
            else
            {
                r["PO_Ready"] = ddto.po_ready;
            }
            r["DocketNum"] = ddto.docket_num;
            r["PrevDockNum"] = ddto.prev_docket_num;
            r["StockID"] = ddto.stock_id;
            r["Instructions"] = ddto.instruction;
            r["Email"] = ddto.email;
            r["Size"] = ddto.Size;
            if (ddto.art_sign_off == null)
            {
                r["ArtSignOff"] = DBNull.Value;
            }
            else
            {
                r["ArtSignOff"] = ddto.art_sign_off;
            }
            if (ddto.art_output == null)
            {
                r["ArtOutput"] = DBNull.Value;
            }
            else
            {
                r["ArtOutput"] = ddto.art_output;
            }
            if (ddto.art_final == null)
            {
                r["ArtFinal"] = DBNull.Value;
            }
            else
            {
                r["ArtFinal"] = ddto.art_final;
            }
            r["ArtRecNotes"] = ddto.ArtRecNotes;
            if (ddto.ReceivedON == null)
            {
                r["RecON"] = DBNull.Value;
            }
            else
            {
                r["RecOn"] = ddto.ReceivedON;
            }
            r["ArtSentNotes"] = ddto.ArtSentNotes;
            if (ddto.SentON == null)
            {
                r["SentOn"] = DBNull.Value;
            }
            else
            {
                r["SentOn"] = ddto.SentON;
            }
            r["Sheets"] = ddto.Sheets;
            r["MMailing"] = ddto.Mmailing;
            // Location is stored as an empty string rather than NULL when the DTO has none.
            if (ddto.Location == null)
            {
                string new_l = "";
                r["Location"] = new_l;
            }
            else
            {
                r["Location"] = ddto.Location;
            }
            r["Quantity"] = ddto.docket_qty;
            r["NonActive"] = ddto.non_active;
            // DateCreated is stamped with the current local time on every update, not only when
            // the docket is first saved.
            r["DateCreated"] = DateTime.Now;

            // Only the modified row is sent, as a single UPDATE built by the command builder.
            da.Update(ds, "EnvelopeDocket");
        }

        /// <summary>
        /// Inserts a new EnvelopeDocket row from the DTO and returns the identity value the
        /// database gave it. Unlike UpdateDockets, it also sets DocketMailingID and DocketOrderID.
        /// </summary>
        private int SaveNewDockets(DocksDTO new_docket)
        {
            string cmdtext = "select * from EnvelopeDocket";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var da = new SqlDataAdapter(new SqlCommand(cmdtext, conn));
            var ds = new DataSet();
            // Filling gives the DataSet the table's column schema so NewRow has the right columns;
            // the loaded rows stay unchanged, so Update sends only the added row.
            da.Fill(ds, "EnvelopeDocket");
            var scb = new SqlCommandBuilder(da);
            DataRow r = null;
            r = ds.Tables["EnvelopeDocket"].NewRow();
            r["Name"] = new_docket.name;
            r["DocketMailingID"] = new_docket.docket_mailing_id;
            r["DocketOrderID"] = new_docket.docket_order_id;
            if (new_docket.Date == null)
            {
                r["Date"] = DBNull.Value;
            }
            else
            {
                r["Date"] = new_docket.Date;
            }

            if (new_docket.po_ready == null)
            {
                r["PO_Ready"] = DBNull.Value;
            }
            else
            {
                r["PO_Ready"] = new_docket.po_ready;
            }
            r["DocketNum"] = new_docket.docket_num;
            r["PrevDockNum"] = new_docket.prev_docket_num;
            r["StockID"] = new_docket.stock_id;
            r["Instructions"] = new_docket.instruction;
            r["Email"] = new_docket.email;
            r["Size"] = new_docket.Size;
            if (new_docket.art_sign_off == null)
            {
                r["ArtSignOff"] = DBNull.Value;
            }
            else
            {
                r["ArtSignOff"] = new_docket.art_sign_off;
            }
            if (new_docket.art_output == null)
            {
                r["ArtOutput"] = DBNull.Value;
            }
            else
            {
                r["ArtOutput"] = new_docket.art_output;
            }
            if (new_docket.art_final == null)
            {
                r["ArtFinal"] = DBNull.Value;
            }
            else
            {
                r["ArtFinal"] = new_docket.art_final;
            }
            r["ArtRecNotes"] = new_docket.ArtRecNotes;
            if (new_docket.ReceivedON == null)
            {
                r["RecON"] = DBNull.Value;
            }
            else
            {
                r["RecOn"] = new_docket.ReceivedON;
            }
            r["ArtSentNotes"] = new_docket.ArtSentNotes;
            if (new_docket.SentON == null)
            {
                r["SentOn"] = DBNull.Value;
            }
            else
            {
                r["SentOn"] = new_docket.SentON;
            }
            r["Sheets"] = new_docket.Sheets;
            r["MMailing"] = new_docket.Mmailing;
            if (new_docket.Location == null)
            {
                string new_l = "";
                r["Location"] = new_l;
            }
            else
            {
                r["Location"] = new_docket.Location;
            }
            r["Quantity"] = new_docket.docket_qty;
            r["NonActive"] = new_docket.non_active;
            r["DateCreated"] = DateTime.Now;
            ds.Tables["EnvelopeDocket"].Rows.Add(r);
            // Cloning lets the text be extended without altering the insert command the builder
            // generated.
            var ins = scb.GetInsertCommand().Clone();
            // SCOPE_IDENTITY returns the identity created by this INSERT in the same scope, so
            // another session inserting at the same moment does not change the value read back.
            ins.CommandText += "; SELECT CAST(SCOPE_IDENTITY() AS int) AS ID";
            // FirstReturnedRecord copies the columns of the first returned record into the row, so
            // the ID column of r receives the new identity once Update finishes.
            ins.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
            // Assigning InsertCommand explicitly makes the adapter use the extended text instead
            // of the builder's own insert.
            da.InsertCommand = ins;
            da.Update(ds, "EnvelopeDocket");
            // After Update, r["ID"] holds the value selected by SCOPE_IDENTITY; for example, if
            // the insert produced identity 57, the method returns 57.
            return Convert.ToInt32(r["ID"]);
        }

        /// <summary>
        /// Appends one EnvelopeDocketStatus row for the docket, holding the user and the seven
        /// stage flags from the DTO. Earlier status rows are kept; GetDocketStatus reads only the
        /// newest one.
        /// </summary>
        private void SaveDocketStatus(int dock_id, DocksDTO ddto)
        {
            string cmdtext = "select * from EnvelopeDocketStatus";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var da = new SqlDataAdapter(new SqlCommand(cmdtext, conn));
            var ds = new DataSet();
            da.Fill(ds, "EnvelopeDocketStatus");
            var scb = new SqlCommandBuilder(da);
            DataRow r = null;
            // A new row is added on each call, so saving status three times for one docket leaves
            // three rows, and the third is the one returned later.
            r = ds.Tables["EnvelopeDocketStatus"].NewRow();
            r["DocketID"] = dock_id;
            r["UserID"] = ddto.User;
            r["CreativeReceived"] = ddto.CreativeReceived;
            r["CreativeRevision"] = ddto.CreativeRevision;
            r["CreativeCompleted"] = ddto.CreativeCompleted;
            r["OnProof"] = ddto.OnProof;
            r["Approved"] = ddto.Approved;
            r["Printing"] = ddto.Printing;
            r["Bindery"] = ddto.Bindery;
            ds.Tables["EnvelopeDocketStatus"].Rows.Add(r);
            da.Update(ds, "EnvelopeDocketStatus");
        }
        /// <summary>
        /// Returns the highest ID in envelopedocket. If the table is empty, Rows[0] throws instead
        /// of returning a default.
        /// </summary>
        private int LastDocketID()
        {
            string cmdtext = "SELECT TOP 1 ID FROM envelopedocket ORDER BY ID DESC;";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var da = new SqlDataAdapter(new SqlCommand(cmdtext, conn));
            var ds = new DataSet();
            da.Fill(ds);
            return Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
        }


        /// <summary>
        /// Reads every EnvelopeDocket row of an order, ordered by id, into DTOs, and returns them
        /// as a list. The out dictionary holds separate DTO copies keyed by Id, so changes made to
        /// list items do not reach the dictionary entries. The out total is the sum of Quantity
        /// over the active dockets only.
        /// </summary>
        public List<DocksDTO> GetListDockets(int order_id, out int total_docket, out Dictionary<int, DocksDTO> dict)
        {
            dict = new Dictionary<int, DocksDTO>();
            total_docket = 0;
            List<DocksDTO> docks_list = new List<DocksDTO>();
            string cmdtext = "SELECT * from EnvelopeDocket where DocketOrderID = @order_id order by id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(cmdtext, conn);
            cmd.Parameters.AddWithValue("@order_id", order_id);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            // Each row yields two separate DocksDTO objects with the same values, one for the list
            // and one for the dictionary.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DocksDTO doc = new DocksDTO();
                DocksDTO dto_dict = new DocksDTO();//for dictionary

                doc.Id = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                dto_dict.Id = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                doc.name = dt.Rows[i]["Name"].ToString();
                dto_dict.name = dt.Rows[i]["Name"].ToString();
                doc.Size = dt.Rows[i]["Size"].ToString();
                dto_dict.Size = dt.Rows[i]["Size"].ToString();
                // These integer conversions are not guarded, so a NULL in DocketMailingID,
                // DocketOrderID or later Quantity turns into an empty string and makes
                // Convert.ToInt32 throw out of the method.
                doc.docket_mailing_id = Convert.ToInt32(dt.Rows[i]["DocketMailingID"].ToString());
                dto_dict.docket_mailing_id = Convert.ToInt32(dt.Rows[i]["DocketMailingID"].ToString());
                doc.docket_order_id = Convert.ToInt32(dt.Rows[i]["DocketOrderID"].ToString());
                dto_dict.docket_order_id = Convert.ToInt32(dt.Rows[i]["DocketOrderID"].ToString());
                // A NULL column turns into an empty string through ToString, which
                // Convert.ToDateTime rejects with a FormatException; the catch turns that into a
                // null date. The same pattern is used for every date column below.
                try
                {
                    doc.Date = Convert.ToDateTime(dt.Rows[i]["Date"].ToString());
                    dto_dict.Date = Convert.ToDateTime(dt.Rows[i]["Date"].ToString());
                }
                catch
                {
                    doc.Date = null;
                    dto_dict.Date = null;
                }
                try
                {
                    doc.po_ready = Convert.ToDateTime(dt.Rows[i]["PO_Ready"].ToString());
                    dto_dict.po_ready = Convert.ToDateTime(dt.Rows[i]["PO_Ready"].ToString());
                }
                catch
                {
                    doc.po_ready = null;
                    dto_dict.po_ready = null;
                }
                // A NULL or non-numeric StockID falls back to 0 instead of null.
                try
                {
                    doc.stock_id = Convert.ToInt32(dt.Rows[i]["StockID"].ToString());
                    dto_dict.stock_id = Convert.ToInt32(dt.Rows[i]["StockID"].ToString());
                }
                catch
                {
                    doc.stock_id = 0;
                    dto_dict.stock_id = 0;
                }
                doc.instruction = dt.Rows[i]["Instructions"].ToString();
                dto_dict.instruction = dt.Rows[i]["Instructions"].ToString();
                doc.email = dt.Rows[i]["Email"].ToString();
                dto_dict.email = dt.Rows[i]["Email"].ToString();
                try
                {
                    doc.art_sign_off = Convert.ToDateTime(dt.Rows[i]["ArtSignOff"].ToString());
                    dto_dict.art_sign_off = Convert.ToDateTime(dt.Rows[i]["ArtSignOff"].ToString());
                }
                catch
                {
                    doc.art_sign_off = null;
                    dto_dict.art_sign_off = null;
                }
                try
                {
                    doc.art_output = Convert.ToDateTime(dt.Rows[i]["ArtOutput"].ToString());
                    dto_dict.art_output = Convert.ToDateTime(dt.Rows[i]["ArtOutput"].ToString());
                }
                catch
                {
                    doc.art_output = null;
                    dto_dict.art_output = null;
                }
                try
                {
                    doc.art_final = Convert.ToDateTime(dt.Rows[i]["ArtFinal"].ToString());
                    dto_dict.art_final = Convert.ToDateTime(dt.Rows[i]["ArtFinal"].ToString());
                }
                catch
                {
                    doc.art_final = null;
                    dto_dict.art_final = null;
                }
                doc.ArtRecNotes = dt.Rows[i]["ArtRecNotes"].ToString();
                dto_dict.ArtRecNotes = dt.Rows[i]["ArtRecNotes"].ToString();
                try
                {
                    doc.ReceivedON = Convert.ToDateTime(dt.Rows[i]["RecOn"].ToString());
                    dto_dict.ReceivedON = Convert.ToDateTime(dt.Rows[i]["RecOn"].ToString());
                }
                catch
                {
                    doc.ReceivedON = null;
                    dto_dict.ReceivedON = null;
                }
                doc.ArtSentNotes = dt.Rows[i]["ArtSentNotes"].ToString();
                dto_dict.ArtSentNotes = dt.Rows[i]["ArtSentNotes"].ToString();
                try
                {
                    doc.SentON = Convert.ToDateTime(dt.Rows[i]["SentOn"].ToString());
                    dto_dict.SentON = Convert.ToDateTime(dt.Rows[i]["SentOn"].ToString());
                }
                catch
                {
                    doc.SentON = null;
                    dto_dict.SentON = null;
                }
                doc.Sheets = dt.Rows[i]["Sheets"].ToString();
                dto_dict.Sheets = dt.Rows[i]["Sheets"].ToString();

                doc.Sheets = dt.Rows[i]["Sheets"].ToString();
                dto_dict.Sheets = dt.Rows[i]["Sheets"].ToString();

                doc.Mmailing = dt.Rows[i]["MMailing"].ToString();
                dto_dict.Mmailing = dt.Rows[i]["MMailing"].ToString();

                doc.Location = dt.Rows[i]["Location"].ToString();
                dto_dict.Location = dt.Rows[i]["Location"].ToString();

                doc.docket_qty = Convert.ToInt32(dt.Rows[i]["Quantity"].ToString());
                dto_dict.docket_qty = Convert.ToInt32(dt.Rows[i]["Quantity"].ToString());
                // A bit column converts to "True" or "False", so only an explicit false gives
                // false; a NULL gives an empty string and is read as true, which is non-active.
                if (dt.Rows[i]["NonActive"].ToString() == "False")
                {
                    doc.non_active = false;
                    dto_dict.non_active = false;
                }
                else
                {
                    doc.non_active = true;
                    dto_dict.non_active = true;
                }
                doc.docket_num = dt.Rows[i]["DocketNum"].ToString();
                dto_dict.docket_num = dt.Rows[i]["DocketNum"].ToString();
                doc.prev_docket_num = dt.Rows[i]["PrevDockNum"].ToString();
                dto_dict.prev_docket_num = dt.Rows[i]["PrevDockNum"].ToString();
                // This runs one more query per docket, so an order with 20 dockets makes 21 round
                // trips in all.
                DataTable temp = GetDocketStatus(doc.Id);
                // If the docket has no status row, the stage flags keep their DTO defaults and
                // Description is left unset.
                if (temp.Rows.Count > 0)
                {
                    // Same rule as NonActive: anything other than the text "False", including
                    // NULL, counts as true.
                    if (temp.Rows[0]["CreativeReceived"].ToString() == "False")
                    {
                        doc.CreativeReceived = false;
                        dto_dict.CreativeReceived = false;
                    }
                    else
                    {
                        doc.CreativeReceived = true;
                        dto_dict.CreativeReceived = true;
                    }

                    if (temp.Rows[0]["CreativeRevision"].ToString() == "False")
                    {
                        doc.CreativeRevision = false;
                        dto_dict.CreativeRevision = false;
                    }
                    else
                    {
                        doc.CreativeRevision = true;
                        dto_dict.CreativeRevision = true;
                    }
                    if (temp.Rows[0]["CreativeCompleted"].ToString() == "False")
                    {
                        doc.CreativeCompleted = false;
                        dto_dict.CreativeCompleted = false;
                    }
                    else
                    {
                        doc.CreativeCompleted = true;
                        dto_dict.CreativeCompleted = true;
                    }
                    if (temp.Rows[0]["OnProof"].ToString() == "False")
                    {
                        doc.OnProof = false;
                        dto_dict.OnProof = false;
                    }
                    else
                    {
                        doc.OnProof = true;
                        dto_dict.OnProof = true;
                    }
                    if (temp.Rows[0]["Approved"].ToString() == "False")
                    {
                        doc.Approved = false;
                        dto_dict.Approved = false;
                    }
                    else
                    {
                        doc.Approved = true;
                        dto_dict.Approved = true;
                    }
                    if (temp.Rows[0]["Printing"].ToString() == "False")
                    {
                        doc.Printing = false;
                        dto_dict.Printing = false;
                    }
                    else
                    {
                        doc.Printing = true;
                        dto_dict.Printing = true;
                    }
                    if (temp.Rows[0]["Bindery"].ToString() == "False")
                    {
                        doc.Bindery = false;
                        dto_dict.Bindery = false;
                    }
                    else
                    {
                        doc.Bindery = true;
                        dto_dict.Bindery = true;
                    }
                    // Description is built only when a status row exists, as the docket number, a
                    // space and the name.
                    doc.Description = doc.docket_num + " " + doc.name;
                }
                // Non-active dockets are listed but not counted; for quantities 100 (active), 50
                // (non-active) and 25 (active), total_docket ends at 125.
                if (doc.non_active == false)
                {
                    total_docket += doc.docket_qty;
                }
                docks_list.Add(doc);


                // Dictionary.Add throws ArgumentException if the same Id is added twice.
                dict.Add(dto_dict.Id, dto_dict);
            }
            return docks_list;
        }


        /// <summary>
        /// Returns a table holding at most one row: the EnvelopeDocketStatus row with the highest
        /// ID for the docket, which is the latest one appended by SaveDocketStatus. The table is
        /// empty when the docket has no status yet.
        /// </summary>
        private DataTable GetDocketStatus(int dock_id)
        {
            string cmdtext = "SELECT TOP 1 * FROM EnvelopeDocketStatus where DocketID = @dock_id ORDER BY ID DESC";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(cmdtext, conn);
            cmd.Parameters.AddWithValue("@dock_id", dock_id);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Returns true when at least one EnvelopeDocket row already has this docket number. A null
        /// number is sent as an empty string, so it matches rows whose DocketNum is empty.
        /// </summary>
        public Boolean IsDocketNumDupl(string dock_num)
        {
            string cmdtext = "SELECT * from EnvelopeDocket where DocketNum = @dock_num order by id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(cmdtext, conn);
            cmd.Parameters.AddWithValue("@dock_num", dock_num ?? string.Empty);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            if (dt.Rows.Count == 0)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Returns the largest docketnumber in EnvelopeDocket, or 0 when there is none.
        /// </summary>
        public int GetLastDocketNum()
        {
            string cmdtext = "select MAX(docketnumber) from EnvelopeDocket";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var da = new SqlDataAdapter(new SqlCommand(cmdtext, conn));
            da.Fill(dt);
            // MAX always yields one row; on an empty table that row holds NULL, which ToString
            // turns into an empty string, so the next check is the one that returns 0.
            if (dt.Rows.Count == 0)
            {
                return 0;
            }
            else
            {
                if (dt.Rows[0][0].ToString() == string.Empty)
                {
                    return 0;
                }
                else
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// Returns the largest order_num in Envelope_Order, with the same rule as GetLastDocketNum:
        /// 0 when the table is empty or the maximum is NULL.
        /// </summary>
        public int GetLastOrderNum()
        {
            string cmdtext = "select MAX(order_num) from Envelope_Order";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var da = new SqlDataAdapter(new SqlCommand(cmdtext, conn));
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return 0;
            }
            else
            {
                if (dt.Rows[0][0].ToString() == string.Empty)
                {
                    return 0;
                }
                else
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// Sets uvalue for the globalstorage row with this id. If no row has the id, the UPDATE
        /// changes nothing and no error is raised.
        /// </summary>
        public void UpdateGlobalValue(int id, int new_value)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // ExecuteNonQuery needs an open connection, unlike the adapter calls elsewhere, so it
            // is opened by hand here and closed after the command.
            conn.Open();
            string commandT = "Update globalstorage set uvalue = @new_value where id = @id";
            cmd.CommandText = commandT;
            cmd.Parameters.AddWithValue("@new_value", new_value);
            cmd.Parameters.AddWithValue("@id", id);
            cmd.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Returns the stored uvalue for the id, or -1 when no row exists or the value is NULL.
        /// Using -1 lets callers tell a missing entry from a stored 0.
        /// </summary>
        public int GetGlobalValue(int id)
        {
            // MAX over a single id returns that row's value, and it also makes the query yield one
            // NULL row when the id is absent instead of no rows at all.
            string cmdtext = "select MAX(uvalue) from globalstorage where id = @id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            var cmd = new SqlCommand(cmdtext, conn);
            cmd.Parameters.AddWithValue("@id", id);
            var da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            if (dt.Rows.Count == 0)
            {
                return -1;
            }
            else
            {
                if (dt.Rows[0][0].ToString() == string.Empty)
                {
                    return -1;
                }
                else
                    return Convert.ToInt32(dt.Rows[0][0].ToString());
            }
        }
        #endregion

        /// <summary>
        /// Saves a whole order from one XmlDocument by running four steps in a fixed order: order
        /// info and areas for header_id, then dockets, then docket status. The weights list is
        /// passed only to the docket step, and each step reads the same document.
        /// </summary>
        public void SaveEnvelopesOrderNew(int header_id, XmlDocument doc, List<Decimal> weights)
        {
            SaveOrderInfo(header_id, doc);
            SaveAreas(header_id, doc);
            SaveDockets(doc, weights);
            SaveDocketStatus(doc);
        }
    }
}
