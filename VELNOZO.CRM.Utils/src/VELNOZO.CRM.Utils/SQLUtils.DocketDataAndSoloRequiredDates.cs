/*
 * Reads docket and solo-request-date data from SQL Server and maps each result row onto DTO lists
 * for the caller. Each method builds its own SqlConnection from m_conn_str and runs a
 * parameterized query or stored procedure. It then converts column values, mostly through their
 * string form, into typed DTO fields. Docket-level default rows (tagged 'A' in SQL) and extension
 * rows (tagged 'Z') are merged with UNION ALL, relabelled "Def." and "Ext.", and sorted in memory.
 * The methods share no state beyond the connection string, so they can be called in any order.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Net.Mail;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the default and extension solo request dates for one docket and one mailing. The
        /// effective date is the updated date when present, otherwise the original one. Default
        /// rows come from envelopedocket and extension rows from ExtSoloReqDates.
        /// </summary>
        public List<DocketExtensionsSoloReqDates> GetExtesionSoloRequeredData1(int docket_num, int mailing_id)
        {
            List<DocketExtensionsSoloReqDates> returnlist = new List<DocketExtensionsSoloReqDates>();
            // Both UNION ALL halves must list the same number of columns in the same order, so a
            // column added to one half needs a matching column in the other. Column names come
            // from the first half. SOM is 'Y' on a default row only when
            // statement_of_mailing_details holds a row for this docket whose SelectedSRDDDef
            // equals this envelopedocket id.
            string query = @"select eo.solo, ed.SoloQTY, ed.ID, ed.DocketNumber as docknum, ed.DocketMailingID as MailingId, em.code as MailingName, case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as SoloReqDate, case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) then 'Y' else '' end as SOM,
--'' as SOM,
'A' as Type
from envelopedocket ed
left join envelope_mailing em on em.id = ed.DocketMailingID
left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID
where ed.DocketNumber = @docknumparam and ed.DocketMailingID = @dockmailingparam
Union ALL
Select null as solo, ext.SoloQty, ext.ID, ext.docket_num as docknum, ext.mailing_id as MailingID, em1.code as MailingName, case when ext.updated_solo_req_date is null then ext.solo_req_date else ext.updated_solo_req_date end as SoloReqDate, ext.SOM as SOM, 'Z' as Type
from ExtSoloReqDates ext
left join envelope_mailing em1 on em1.id = ext.mailing_id
where ext.docket_num = @docknumparam and ext.mailing_id =  @dockmailingparam";

            DataTable dtTemp = new DataTable();
            SqlConnection submitConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, submitConnection);
            cmd.Parameters.AddWithValue("@docknumparam", docket_num);
            cmd.Parameters.AddWithValue("@dockmailingparam", mailing_id);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill opens the closed connection itself and closes it again after reading.
            da.Fill(dtTemp);
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                DocketExtensionsSoloReqDates obj = new DocketExtensionsSoloReqDates();
                // DataTable column lookup falls back to a case-insensitive match, so "MailingID"
                // finds the first half's "MailingId". A null MailingID or ID becomes "" through
                // ToString, and Convert.ToInt32 throws on "", so these columns must be non-null.
                obj.mailing_id = Convert.ToInt32(dtTemp.Rows[i]["MailingID"].ToString());
                obj.docket_num = docket_num;
                obj.mailing_name = dtTemp.Rows[i]["MailingName"].ToString();
                // A DBNull date turns into an empty string, which maps to a null ExtDate. Any
                // other text is parsed back with the current culture, which is the same culture
                // ToString used.
                string dd = dtTemp.Rows[i]["SoloReqDate"].ToString();
                if (dd.Trim() == String.Empty)
                {
                    obj.ExtDate = null;
                }
                else
                {
                    obj.ExtDate = Convert.ToDateTime(dd);
                }
                obj.SOM = dtTemp.Rows[i]["SOM"].ToString();
                obj.type = dtTemp.Rows[i]["Type"].ToString();
                obj.ID = Convert.ToInt32(dtTemp.Rows[i]["ID"].ToString());
                obj.oper = "X";
                // The raw SQL tag drives the label: 'A' becomes "Def." and every other value, in
                // practice 'Z', becomes "Ext.". The later sort relies on these labels.
                if (dtTemp.Rows[i]["type"].ToString() == "A")
                {
                    obj.type = "Def.";
                }
                else
                {
                    obj.type = "Ext.";
                }
                // Default rows fall back to envelope_order.solo when SoloQTY is null or 0. For
                // example, SoloQTY 0 with solo 500 gives 500, and both null gives 0. Extension
                // rows have no solo value (the SQL selects null), so a null SoloQty there simply
                // becomes 0.
                if (obj.type == "Def.")
                {
                    string Quantity = dtTemp.Rows[i]["SoloQTY"].ToString();
                    if (Quantity == String.Empty || Quantity == "0")
                    {
                        string Solo = dtTemp.Rows[i]["solo"].ToString();
                        obj.SoloQty = Solo == String.Empty ? 0 : Convert.ToInt32(Solo);
                    }
                    else
                    {
                        obj.SoloQty = Convert.ToInt32(Quantity);
                    }
                }
                else
                {
                    string Quantity = dtTemp.Rows[i]["SoloQty"].ToString();
                    if (Quantity == String.Empty)
                    {
                        obj.SoloQty = 0;
                    }
                    else
                    {
                        obj.SoloQty = Convert.ToInt32(Quantity);
                    }
                }
                returnlist.Add(obj);
            }
            // Rows are grouped by mailing, then "Def." sorts before "Ext.", then dates run newest
            // first. Nullable comparison ranks null lowest, so rows with no date end up last in
            // each group.
            returnlist = returnlist.OrderBy(p => p.mailing_id).ThenBy(p => p.type).ThenByDescending(p => p.ExtDate).ToList();
            return returnlist;
        }

        public List<DocketExtensionsSoloReqDates> GetExtesionSoloRequeredData11(int docket_num, int mailing_id)
        {
            List<DocketExtensionsSoloReqDates> returnlist = new List<DocketExtensionsSoloReqDates>();

            // The using blocks dispose the reader and the connection even when a read throws.
            using (SqlConnection myConnection = new SqlConnection(m_conn_str))
            {
                myConnection.Open();
                SqlCommand cmd = new SqlCommand("GetSoloReqDataFromSoloMultiDropTable", myConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Docket", docket_num));
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DocketExtensionsSoloReqDates obj = new DocketExtensionsSoloReqDates();
                        obj.docket_num = docket_num;

                        // The typed getters throw on DBNull and on a mismatched column type. Only
                        // columns 3 and 16 are checked for null, so every other column read here
                        // must be non-null.
                        obj.mailing_id = reader.GetInt32(1);
                        obj.mailing_name = reader.GetString(2);
                        if (reader.IsDBNull(3))
                        {
                            obj.ExtDate = null;
                        }
                        else
                        {
                            obj.ExtDate = reader.GetDateTime(3);

                        }
                        obj.SOM = reader.GetString(4);
                        obj.type = reader.GetString(5);
                        obj.ID = reader.GetInt32(6);
                        obj.oper = reader.GetString(7);
                        obj.SoloQty = reader.GetInt32(8);
                        obj.DropId = reader.GetString(9);
                        obj.SoloDropTypeId = reader.GetInt32(10);
                        obj.SoloDropType = reader.GetString(11);
                        if (reader.IsDBNull(16))
                        {
                            obj.ShipDeadLine = null;
                        }
                        else
                        {
                            obj.ShipDeadLine = reader.GetDateTime(16);
                        }
                        obj.PcsOrdered = reader.GetInt32(17);
                        obj.SOMId = reader.GetInt32(18);
                        obj.PcsOrderedSum = reader.GetInt32(19);

                        // Rows whose SoloDropTypeId is 5 are read but left out of the result.
                        if (obj.SoloDropTypeId != 5)
                        {
                            returnlist.Add(obj);
                        }
                    }
                }
            }
            // The order is by DropId as a string, so values compare as text rather than as
            // numbers.
            returnlist = returnlist.OrderBy(p => p.DropId).ToList();
            return returnlist;
        }

        /// <summary>
        /// Docket-wide version of the default-plus-extension merge that covers all mailings. It
        /// also returns the due date, early date, ASAP and PT flags, and the solo campaign area.
        /// </summary>
        public List<DocketExtensionsSoloReqDates> GetExtesionSoloRequeredData(int docket_num)
        {
            List<DocketExtensionsSoloReqDates> returnlist = new List<DocketExtensionsSoloReqDates>();
            // DueDate exists only on default rows; the extension half selects NULL for it.
            // Extension SOM comes from ext.used_som instead of the statement_of_mailing_details
            // check. The SQL "order by RN" is overridden by the in-memory sort at the end.
            string query = @"select eo.solo, ed.SoloQTY, ed.ID, ed.DocketNumber as docknum, ed.DocketMailingID as MailingId, em.code as MailingName, ed.DueDate as DueDate, case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as RN,ed.SoloEarlyDate as ED, ed.ASAP,ed.PT, esa.Area, ed.SoloCampArea_id, case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) then 'Y' else '' end as SOM,
--'' as SOM,
'A' as Type
from envelopedocket ed
left join envelope_mailing em on em.id = ed.DocketMailingID
left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID
left join EnvSoloArea esa on ed.SoloCampArea_id = esa.id
where ed.DocketNumber = @docknumparam 
Union ALL
Select null as solo, ext.SoloQty, ext.ID, ext.docket_num as docknum, ext.mailing_id as MailingID, em1.code as MailingName,NULL as DueDate ,case when ext.updated_solo_req_date is null then ext.solo_req_date else ext.updated_solo_req_date end as RN, ext.solo_early_date as ED, ext.ASAP, ext.PT, esa.Area, ext.SoloCampArea_id, ext.used_som as SOM, 'Z' as Type
from ExtSoloReqDates ext
left join envelope_mailing em1 on em1.id = ext.mailing_id
left join EnvSoloArea esa on ext.SoloCampArea_id = esa.id
where ext.docket_num = @docknumparam order by RN";

            DataTable dtTemp = new DataTable();
            SqlConnection submitConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, submitConnection);
            cmd.Parameters.AddWithValue("@docknumparam", docket_num);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dtTemp);
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                DocketExtensionsSoloReqDates obj = new DocketExtensionsSoloReqDates();
                obj.mailing_id = Convert.ToInt32(dtTemp.Rows[i]["MailingID"].ToString());
                obj.docket_num = docket_num;
                obj.mailing_name = dtTemp.Rows[i]["MailingName"].ToString();
                string dd = dtTemp.Rows[i]["RN"].ToString();
                if (dd.Trim() == String.Empty)
                {
                    obj.ExtDate = null;
                }
                else
                {
                    obj.ExtDate = Convert.ToDateTime(dd);
                }
                // Same empty-string-to-null pattern as the request date. Extension rows therefore
                // always get a null DueDate.
                string due_dd = dtTemp.Rows[i]["DueDate"].ToString();
                if (due_dd.Trim() == String.Empty)
                {
                    obj.DueDate = null;
                }
                else
                {
                    obj.DueDate = Convert.ToDateTime(due_dd);
                }
                string early_dd = dtTemp.Rows[i]["ED"].ToString();
                if (early_dd.Trim() == String.Empty)
                {
                    obj.ExtEarlyDate = null;
                }
                else
                {
                    obj.ExtEarlyDate = Convert.ToDateTime(early_dd);
                }
                // A bit column converts to "True" or "False". A null bit converts to "", so it
                // counts as false.
                if (dtTemp.Rows[i]["ASAP"].ToString() == "True")
                    obj.ASAP = true;
                else
                    obj.ASAP = false;
                if (dtTemp.Rows[i]["PT"].ToString() == "True")
                    obj.PT = true;
                else
                    obj.PT = false;
                obj.SOM = dtTemp.Rows[i]["SOM"].ToString();
                obj.type = dtTemp.Rows[i]["Type"].ToString();
                obj.ID = Convert.ToInt32(dtTemp.Rows[i]["ID"].ToString());
                obj.oper = "X";
                if (dtTemp.Rows[i]["type"].ToString() == "A")
                {
                    obj.type = "Def.";
                }
                else
                {
                    obj.type = "Ext.";
                }
                // Same quantity fallback as in GetExtesionSoloRequeredData1. A default row with
                // zero or null SoloQTY uses envelope_order.solo.
                if (obj.type == "Def.")
                {
                    string Quantity = dtTemp.Rows[i]["SoloQTY"].ToString();
                    if (Quantity == String.Empty || Quantity == "0")
                    {
                        string Solo = dtTemp.Rows[i]["solo"].ToString();
                        obj.SoloQty = Solo == String.Empty ? 0 : Convert.ToInt32(Solo);
                    }
                    else
                    {
                        obj.SoloQty = Convert.ToInt32(Quantity);
                    }
                }
                else
                {
                    string Quantity = dtTemp.Rows[i]["SoloQty"].ToString();
                    if (Quantity == String.Empty)
                    {
                        obj.SoloQty = 0;
                    }
                    else
                    {
                        obj.SoloQty = Convert.ToInt32(Quantity);
                    }
                }

                // TryParse leaves 0 when SoloCampArea_id is null or non-numeric. Area is "" when
                // the left join found no EnvSoloArea row.
                int SoloCampAreaInt = 0;
                int.TryParse(dtTemp.Rows[i]["SoloCampArea_id"].ToString(), out SoloCampAreaInt);

                obj.SoloCampArea_id = SoloCampAreaInt;
                obj.Area = dtTemp.Rows[i]["Area"].ToString();
                returnlist.Add(obj);

            }
            // Same ordering rule as the single-mailing version: mailing, then "Def." before
            // "Ext.", then newest date first with nulls last.
            returnlist = returnlist.OrderBy(p => p.mailing_id).ThenBy(p => p.type).ThenByDescending(p => p.ExtDate).ToList();
            return returnlist;
        }

        /// <summary>
        /// Returns every EnvelopeDocket row for a docket together with its mailing code. The comma
        /// join acts as an inner join, so a docket row whose DocketMailingID has no
        /// envelope_mailing match is not returned.
        /// </summary>
        public List<DocksDTO> GetAllDocketData(int docket_num)
        {
            List<DocksDTO> dock = new List<DocksDTO>();
            string query = "select  EnvelopeDocket.*,envelope_mailing.code from EnvelopeDocket,envelope_mailing where envelope_mailing.id=EnvelopeDocket.DocketMailingID and DocketNumber = @docket_num";
            DataTable dtTemp = new DataTable();
            SqlConnection submitConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, submitConnection);
            cmd.Parameters.AddWithValue("@docket_num", docket_num);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dtTemp);
            // No rows gives an empty list, the same result the loop would produce.
            if (dtTemp.Rows.Count == 0)
            {
                return dock;
            }
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                DocksDTO obj = new DocksDTO();

                // Nullable int columns follow one pattern: null or blank gives null, otherwise the
                // trimmed text is parsed. Non-numeric text throws here, unlike the try/catch
                // fields below.
                string folding_id = dtTemp.Rows[i]["folding_id"].ToString();
                if (folding_id.Trim() == string.Empty)
                {
                    obj.folding_id = null;
                }
                else
                {
                    obj.folding_id = Convert.ToInt32(folding_id.Trim());
                }

                string perf_id = dtTemp.Rows[i]["perf_id"].ToString();
                if (perf_id.Trim() == string.Empty)
                {
                    obj.perf_id = null;
                }
                else
                {
                    obj.perf_id = Convert.ToInt32(perf_id.Trim());
                }

                string perf_num = dtTemp.Rows[i]["perf_num"].ToString();
                if (perf_num.Trim() == string.Empty)
                {
                    obj.perf_num = null;
                }
                else
                {
                    obj.perf_num = Convert.ToInt32(perf_num.Trim());
                }

                string scoring_id = dtTemp.Rows[i]["scoring_id"].ToString();
                if (scoring_id.Trim() == string.Empty)
                {
                    obj.scoring_id = null;
                }
                else
                {
                    obj.scoring_id = Convert.ToInt32(scoring_id.Trim());
                }

                string scoring_num = dtTemp.Rows[i]["scoring_num"].ToString();
                if (scoring_num.Trim() == string.Empty)
                {
                    obj.scoring_num = null;
                }
                else
                {
                    obj.scoring_num = Convert.ToInt32(scoring_num.Trim());
                }


                // The updated request date wins over the original when present, mirroring the SQL
                // CASE in the other queries. For example, an original date with a blank updated
                // date gives the original, and two blanks give null.
                string RN = dtTemp.Rows[i]["SoloReqDate"].ToString();
                string UpdatedRN = dtTemp.Rows[i]["UpdatedSoloReqDate"].ToString();

                if (UpdatedRN.Trim() == string.Empty)
                {
                    if (RN.Trim() == string.Empty)
                    {
                        obj.SoloReqDate = null;
                    }
                    else
                    {
                        obj.SoloReqDate = Convert.ToDateTime(RN.Trim());
                    }
                }
                else
                {
                    obj.SoloReqDate = Convert.ToDateTime(UpdatedRN.Trim());
                }


                obj.name = dtTemp.Rows[i]["Name"].ToString();
                // A catch-all converts any failure to null, whether from a DBNull that became ""
                // or from unparseable text.
                try
                {
                    obj.Date = Convert.ToDateTime(dtTemp.Rows[i]["date"].ToString());
                }
                catch
                {
                    obj.Date = null;
                }
                try
                {
                    obj.po_ready = Convert.ToDateTime(dtTemp.Rows[i]["PO_Ready"].ToString());
                }
                catch
                {
                    obj.po_ready = null;
                }

                // Banner is true only for a stored true; null and false both give false.
                if (dtTemp.Rows[i]["Banner"].ToString() != "True")
                {
                    obj.Banner = false;
                }
                else
                {
                    obj.Banner = true;
                }

                // BannerINT keeps the null case that the bool loses: null gives 2, true gives 1,
                // and false gives 0.
                string BannerINT = dtTemp.Rows[i]["Banner"].ToString();
                if (BannerINT.Trim() == string.Empty)
                {
                    obj.BannerINT = 2;
                }
                else if (BannerINT.Trim() == "True")
                {
                    obj.BannerINT = 1;
                }
                else
                {
                    obj.BannerINT = 0;
                }

                // Only a stored false clears non_active, so a null NonActive value is read as
                // true.
                if (dtTemp.Rows[i]["NonActive"].ToString() == "False")
                {
                    obj.non_active = false;
                }
                else
                {
                    obj.non_active = true;
                }

                // When Quantity is null or unparseable, docket_qty is -1.
                try
                {
                    obj.docket_qty = Convert.ToInt32(dtTemp.Rows[i]["Quantity"].ToString());
                }
                catch
                {
                    obj.docket_qty = -1;
                }
                obj.instruction = dtTemp.Rows[i]["Instructions"].ToString();
                // StockID has no fallback, so a null value throws and aborts the whole call.
                obj.stock_id = Convert.ToInt32(dtTemp.Rows[i]["StockID"].ToString());
                obj.email = dtTemp.Rows[i]["EMail"].ToString();
                obj.Size = dtTemp.Rows[i]["Size"].ToString();
                obj.ArtRecNotes = dtTemp.Rows[i]["ArtRecNotes"].ToString();


                string filename = dtTemp.Rows[i]["filename"].ToString();
                obj.FileName = filename;



                try
                {
                    obj.ReceivedON = Convert.ToDateTime(dtTemp.Rows[i]["RecOn"].ToString());

                }
                catch
                {
                    obj.ReceivedON = null;
                }

                obj.ArtSentNotes = dtTemp.Rows[i]["ArtSentNotes"].ToString();

                try
                {
                    obj.SentON = Convert.ToDateTime(dtTemp.Rows[i]["SentOn"].ToString());

                }
                catch
                {
                    obj.SentON = null;
                }

                obj.Sheets = dtTemp.Rows[i]["Sheets"].ToString();


                obj.Mmailing = dtTemp.Rows[i]["code"].ToString();

                obj.Location = dtTemp.Rows[i]["Location"].ToString();

                obj.prev_docket_num = dtTemp.Rows[i]["PrevDockNum"].ToString();

                // BinID is -1 when BinderyInstrID is null or unparseable.
                int BinderyInstrID = -1;

                try
                {

                    BinderyInstrID = Convert.ToInt32(dtTemp.Rows[i]["BinderyInstrID"].ToString());
                }
                catch
                {
                    BinderyInstrID = -1;
                }
                obj.BinID = BinderyInstrID;

                // Inventory falls back to 0 on null or unparseable text.
                int Inventory = 0;

                try
                {
                    Inventory = Convert.ToInt32(dtTemp.Rows[i]["Inventory"].ToString().Trim());

                }
                catch
                {
                    Inventory = 0;
                }
                obj.Inventory = Inventory;
                // IsInventory is true only for a stored true; null gives false.
                if (dtTemp.Rows[i]["IsInventory"].ToString() == "True")
                {
                    obj.IsInventory = true;
                }
                else
                {
                    obj.IsInventory = false;
                }
                // The three shipping-related dates share one scratch string. Each gets null when
                // blank and a parsed date otherwise.
                string strdates = string.Empty;
                strdates = dtTemp.Rows[i]["InductionDate"].ToString();
                if (strdates.Trim() == string.Empty)
                {
                    obj.induction_date = null;
                }
                else
                {
                    obj.induction_date = Convert.ToDateTime(strdates.Trim());
                }
                strdates = dtTemp.Rows[i]["ShipDate"].ToString();
                if (strdates.Trim() == string.Empty)
                {
                    obj.ship_date = null;
                }
                else
                {
                    obj.ship_date = Convert.ToDateTime(strdates.Trim());
                }

                strdates = dtTemp.Rows[i]["DeliveryDate"].ToString();
                if (strdates.Trim() == string.Empty)
                {
                    obj.delivery_date = null;
                }
                else
                {
                    obj.delivery_date = Convert.ToDateTime(strdates.Trim());
                }
                obj.dom_no = dtTemp.Rows[i]["DomNo"].ToString();


                dock.Add(obj);

            }
            return dock;
        }

        /// <summary>
        /// Returns the campaign of the first envelope_order_area row for an order, or "" when there
        /// is none. With no ORDER BY, which row counts as first is up to the database when an order
        /// has several areas. The left join can yield a null campaign, and that null also becomes
        /// "".
        /// </summary>
        public string GetCampByOrderID(int order_id)
        {
            DataTable dt = new DataTable();
            string qrs = @"select ea.campaign from envelope_order_area eoa left join envelope_area ea on ea.id = eoa.area_id
where eoa.order_id = @order_id";
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(qrs, myConnection);
            cmd.Parameters.AddWithValue("@order_id", order_id);
            SqlDataAdapter adpt = new SqlDataAdapter(cmd);
            adpt.Fill(dt);

            string campaign = "";
            if (dt.Rows.Count > 0)
            {
                // The indexer reads the only selected column by position. DBNull converts to "".
                campaign = dt.Rows[0][0].ToString();
            }


            return campaign;
        }
    }
}
