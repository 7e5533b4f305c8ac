/*
 * Reads and writes statement_of_mailing header rows and their statement_of_mailing_details rows in
 * SQL Server through ADO.NET. AddSOM inserts a header with AddSOMHeader, then passes the identity
 * it returns to AddDetails, which writes one detail row per list item. EditSOM reloads a header by
 * id and writes the edited fields back through a command builder. GetSOMDetails lists a header's
 * details, with dates, customer, quantities and ordered totals chosen by detail type.
 * GetCandidatesDetails dispatches on a quoted type to one of three queries that list what a new
 * header could cover, along with what existing headers already ordered. Each method builds its own
 * SqlConnection from m_conn_str.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region GetSOMs
        /// <summary>
        /// Returns one row per distinct detail of header id, with extra columns worked out by
        /// somd.type. Types 'S', 'MB', 'MC', 'PB' and 'PS' read envelopedocket by key_number, 'M'
        /// reads releaseschedule and 'C' reads envelope_cover_docket. total_pr is computed only
        /// when type equals "SOLO" in any letter case and at least one row came back. A null type
        /// throws at ToUpper.
        /// </summary>
        public DataTable GetSOMDetails(int id, string type, out int total_pr)
        {
            // An out parameter must be assigned on every path, so it stays 0 unless the solo
            // branch below runs.
            total_pr = 0;
            // Date columns prefer the updated solo date over the original one, e.g. a null
            // UpdatedSoloReqDate falls back to SoloReqDate. BannerEnum is 3 when the docket's
            // value is null and 999 for non-docket types. custid is 0 for 'PS' and -1 for 'C' and
            // 'M'. TQTY adds solo and print_only only for 'S'. TotOrd sums psc_ordered over every
            // header with a detail of the same key and type, so it includes this header.
            // Subqueries without TOP 1 raise a SQL error if they find more than one distinct
            // value.
            string str = @"select distinct somd.id as DETID, somd.somid, 
case 
    when somd.type = 'S' OR somd.type = 'MB'   OR  somd.type = 'MC' OR somd.type = 'PB'  OR somd.type = 'PS' then (select distinct top 1 case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End from envelopedocket edo where edo.DocketNumber = somd.key_number) 
    when somd.type = 'M' then (select distinct CPWeek from releaseschedule where id = somd.key_number ) 
    when somd.type = 'C' then (select distinct top 1 ers.mailing_date from envelope_cover_docket 
    ecd,envelope_release_schedule ers where ecd.DocketNum = somd.key_number and ers.mailing_id=ecd.mailingID) 
    else null 
end as SoloReqDate,
case when somd.type = 'S' OR somd.type = 'MB'  OR  somd.type = 'MC' OR somd.type = 'PB' OR somd.type = 'PS' then (select distinct top 1 case when edo.UpdatedSoloReqDate is null then edo.SoloReqDate else edo.UpdatedSoloReqDate End from envelopedocket edo where edo.id = somd.SelectedSRDDDef) else null end as SoloReqDateDef,
case when somd.type = 'S' OR somd.type = 'MB'  OR  somd.type = 'MC' OR somd.type = 'PB' OR somd.type = 'PS' then (select distinct top 1 case when ext.updated_solo_req_date is null then ext.solo_req_date else ext.updated_solo_req_date end from ExtSoloReqDates ext where ext.id = somd.SelectedSRDExt) else null end as SoloReqDateExt,
case when somd.type = 'S' OR somd.type = 'MB'  OR  somd.type = 'MC' OR somd.type = 'PB' OR somd.type = 'PS' then (select distinct TOP 1 Isnull(edo.bannerEnum,3) from envelopedocket edo where edo.DocketNumber = somd.key_number and edo.id = somd.SelectedSRDDDef) else 999 end as BannerEnum,
case when somd.type = 'S' OR somd.type = 'MB'  OR  somd.type = 'MC' OR somd.type = 'PB' OR somd.type = 'PS' then (select distinct edo.PrevDockNum from envelopedocket edo where edo.DocketNumber = somd.key_number and edo.id = somd.SelectedSRDDDef) else null end as UNumber,
case when somd.type = 'M' then (select distinct displaycode from releaseschedule where id = somd.key_number ) 
when somd.type = 'C' then (select distinct zone from envelope_cover_docket where DocketNum = somd.key_number) 
else (select distinct cd.companyname  from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id 
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketNumber = somd.key_number)  end as disp,

case when somd.type = 'PS' then 0 
     when somd.type = 'C' or somd.type = 'M' then '-1'
else (select distinct cd.id  from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id 
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketNumber = somd.key_number)  end as custid,

case when somd.type = 'C' or somd.type = 'M' then null
else (select distinct top 1 u5.shortname   from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id 
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id left join users u5 on u5.id = sh.assignedto  where edo.DocketNumber = somd.key_number)  end as REP,

case when somd.type = 'C' or somd.type = 'M' then null
else (select distinct top 1 cd.email  from contactdetails cd left join salesheader sh on sh.lead_id = cd.id left join envelope_order eo on eo.header_id = sh.id 
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id where edo.DocketNumber = somd.key_number)  end as email,

case when somd.type = 'S' then(select sum(eo.solo+eo.print_only) as QTY from envelopedocket edo 
left join envelope_order eo on eo.order_num = edo.DocketOrderID and eo.mailing_id = edo.DocketMailingID
where edo.DocketNumber = somd.Key_number) else 0 end as TQTY,

case when somd.type = 'S' OR somd.type = 'MB'   OR  somd.type = 'MC' OR somd.type = 'PB'  then(select distinct top 1 inventory as INV from envelopedocket edo 
where edo.DocketNumber = somd.Key_number) else 0 end as INV,

case when somd.type = 'S' then (select sum(som.psc_ordered) from statement_of_mailing som 
LEFT join statement_of_mailing_details somd1 on somd1.SOMID = som.ID
where somd1.Key_number = somd.Key_number and somd1.Type = 'S')
when somd.type = 'MB'   then (select sum(som.psc_ordered) from statement_of_mailing som 
LEFT join statement_of_mailing_details somd1 on somd1.SOMID = som.ID 
where somd1.Key_number = somd.Key_number and somd1.Type = 'MB') 
when somd.type = 'MC'   then (select sum(som.psc_ordered) from statement_of_mailing som 
LEFT join statement_of_mailing_details somd1 on somd1.SOMID = som.ID 
where somd1.Key_number = somd.Key_number and somd1.Type = 'MC') 
when somd.type = 'PB'   then (select sum(som.psc_ordered) from statement_of_mailing som 
LEFT join statement_of_mailing_details somd1 on somd1.SOMID = som.ID 
where somd1.Key_number = somd.Key_number and somd1.Type = 'PB') 
else 0 end as TotOrd,

somd.key_number, somd.type from statement_of_mailing_details somd where somd.somid = " + id.ToString();


            // The connection is not opened here, because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again afterwards.
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();

            DataTable dt = new DataTable();
            adp_header.Fill(dt);

            // Only the first row's key_number is used. If the rows hold keys 1001 and 1002,
            // total_pr comes from 1001 alone.
            if (type.ToUpper() == "SOLO" && dt.Rows.Count != 0)
            {
                string key = dt.Rows[0]["key_number"].ToString();
                SQLUtils util = new SQLUtils(m_conn_str);
                // A second SQLUtils on the same connection string receives the key, with 0 for the
                // other two arguments.
                total_pr = util.GetPreviousRemaining2(0, key, 0);
            }

            return dt;
        }

        /// <summary>
        /// Sets the header's psc_ordered to header.QTYOrdered minus the quantity GetQty finds for
        /// the detail's key and type. For example, 5000 ordered and a circulation of 1200 store
        /// 3800. Nothing keeps the result from going below zero.
        /// </summary>
        public void UpdateSOMOrdered(SOMEDTO header, SOMEDTO detail)
        {
            string key = detail.Key.ToString();
            string sql_type = detail.Type;
            // GetQty treats "M" as a release schedule id. Every other type is read as a cover
            // docket number.
            int qty_of_somd = GetQty(sql_type, key);
            int up_qty = header.QTYOrdered - qty_of_somd;
            
            string str = "Update statement_of_mailing set psc_ordered = " + up_qty.ToString() + " where id = " + header.ID;
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            // ExecuteNonQuery needs an open connection, unlike the adapter fills elsewhere in this
            // class, so the connection is opened and closed by hand around it.
            conn.Open();
            cmd.CommandText = str;
            cmd.ExecuteNonQuery();
            conn.Close();
        }
        /// <summary>
        /// Returns the circulation for a release schedule id when type is "M", or for a cover
        /// docket's zone otherwise, and 0 when no row matches. A null circulation turns into an
        /// empty string, which Convert.ToInt32 rejects with a FormatException. If the zone matches
        /// area rows with different circulations, the first row returned wins.
        /// </summary>
        private int GetQty(string type, string id)
        {
            string str = "";
            if (type == "M")
            {
                str = "select circulation as QTY from releaseschedule where id = " + id.ToString();
            }
            else
            {
                str = @"select distinct ea.circulation as QTY from envelope_cover_docket ecd
left join envelope_area ea on ea.zone = ecd.Zone where DocketNum = " + id.ToString();
            }

            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            
            adp_header.Fill(dt);
            if (dt.Rows.Count == 0)
                return 0;

            return Convert.ToInt32(dt.Rows[0]["QTY"].ToString());
        }
        /// <summary>
        /// Reads the first detail of header id. It returns null when the header has no details, and
        /// a helper holding only the type for anything other than "S". For "S" it also sets DateID
        /// from the selected default or extended date id.
        /// </summary>
        private ShortSOMHelper GetTypeBySOM(int id)
        {
            string str = "select top 1 type, SelectedSRDDDef, SelectedSRDExt from statement_of_mailing_details where somid = " + id.ToString();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            adp_header.Fill(dt);
            ShortSOMHelper helper = null;
            if(dt.Rows.Count == 0)
            {           
                return helper;
            }

            helper = new ShortSOMHelper();
            helper.type = dt.Rows[0]["type"].ToString();

            if(helper.type != "S")
            {
                return helper;
            }

            // A DBNull column turns into an empty string here, so a null column counts as "not
            // selected" in the checks below.
            string selecteddef = dt.Rows[0]["SelectedSRDDDef"].ToString();
            string selectedext = dt.Rows[0]["SelectedSRDExt"].ToString();

            // With both selections empty, DateID keeps its default. With default 7 and extended
            // 42, the default wins and DateID is 7. With the default empty and extended 42, DateID
            // is 42.
            if(selecteddef.Trim() == string.Empty && selectedext.Trim() == string.Empty)
            {
                return helper;
            }

            if (selecteddef.Trim() == string.Empty)
            {
                helper.DateID = Convert.ToInt32(selectedext);
            }
            else
            {
                helper.DateID = Convert.ToInt32(selecteddef);
            }
            return helper;
        }

        /// <summary>
        /// Loads the header with the given id, copies the DTO's fields onto that DataRow and saves
        /// it with a command-builder UPDATE. It expects the id to exist, since Rows[0] throws on an
        /// empty table. The builder can only produce an UPDATE if select * returns a primary or
        /// unique key column.
        /// </summary>
        public void EditSOM(SOMEDTO somdto, string id)
        {
            string str = "select  top 1 * from statement_of_mailing where id = @id";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            cmd.Parameters.AddWithValue("@id", id);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adp_header.Fill(ds, "statement_of_mailing");

            // A null date_arrival becomes DateTime.MinValue, so one comparison below can test for
            // "not yet set".
            DateTime arrival_date = ds.Tables["statement_of_mailing"].Rows[0].Field<DateTime?>("date_arrival").GetValueOrDefault(DateTime.MinValue);

            // The arrival date is stamped with the local time only the first time a positive
            // delivered quantity is saved. Later edits keep the stored date, and a delivered
            // quantity of 0 never stamps it.
            if(somdto.QTYDelivered > 0 && arrival_date == DateTime.MinValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_arrival"] = DateTime.Now;
            }

            // The builder attaches to the adapter and supplies the UPDATE command that Update at
            // the end of this method needs.
            SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(adp_header);
            ds.Tables["statement_of_mailing"].Rows[0]["SOM"] = somdto.SOM;

            // Each nullable date is written as DBNull when it has no value, so clearing a date in
            // the DTO clears the column.
            if (!somdto.DateTX.HasValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_tx"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_tx"] = somdto.DateTX;
            }

            if (!somdto.DateInhome.HasValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_inhome"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_inhome"] = somdto.DateInhome;
            }

            if (!somdto.DateDeposit.HasValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_deposit"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_deposit"] = somdto.DateDeposit;
            }

            if (!somdto.DateShipping.HasValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_shipping"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_shipping"] = somdto.DateShipping;
            }

            if (!somdto.DateInvoice.HasValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_invoice"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["date_invoice"] = somdto.DateInvoice;
            }

            // These fields are copied as they are, so the DTO must carry the full current values
            // and not only the changed ones.
            ds.Tables["statement_of_mailing"].Rows[0]["psc_delivered"] = somdto.QTYDelivered;
            ds.Tables["statement_of_mailing"].Rows[0]["psc_ordered"] = somdto.QTYOrdered;
            ds.Tables["statement_of_mailing"].Rows[0]["err"] = somdto.Err;
            ds.Tables["statement_of_mailing"].Rows[0]["void"] = somdto.Void;
            ds.Tables["statement_of_mailing"].Rows[0]["CustReference"] = somdto.CustRef;

            if (somdto.TrackingNumber == null)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["TrackingNumber"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["TrackingNumber"] = somdto.TrackingNumber;
            }

            if (somdto.FileToPT == null)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["FileToPT"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["FileToPT"] = somdto.FileToPT;
            }

            if (somdto.LogisticsNote == null)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["LogisticsNote"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["LogisticsNote"] = somdto.LogisticsNote;
            }

            ds.Tables["statement_of_mailing"].Rows[0]["NoDocket"] = somdto.NoDocket;

            if (!somdto.ExDateInHome.HasValue)
            {
                ds.Tables["statement_of_mailing"].Rows[0]["ExpecInHome"] = DBNull.Value;
            }
            else
            {
                ds.Tables["statement_of_mailing"].Rows[0]["ExpecInHome"] = somdto.ExDateInHome;
            }

            // Sends one UPDATE for the modified row. With the builder's default conflict option,
            // the WHERE clause compares the originally loaded values, so a row changed elsewhere
            // in the meantime raises DBConcurrencyException.
            adp_header.Update(ds, "statement_of_mailing");
        }
        /// <summary>
        /// Inserts the header first, because its identity becomes SOMID on every detail. The two
        /// writes use separate connections and no transaction, so an exception in AddDetails leaves
        /// the new header in place.
        /// </summary>
        public void AddSOM(SOMEDTO somdto, List<SOMEDTO> details, int k, string type)
        {
            string returning_id = AddSOMHeader(somdto);
            // SCOPE_IDENTITY comes back as a numeric, e.g. "57" after ToString, and is turned back
            // into an int for SOMID.
            AddDetails(Convert.ToInt32(returning_id), details, k, type);
        }


        /// <summary>
        /// Same as the overload above, except that every detail row also gets dropId.
        /// </summary>
        public void AddSOM(SOMEDTO somdto, List<SOMEDTO> details, int k, string type, string dropId)
        {
            string returning_id = AddSOMHeader(somdto);
            AddDetails(Convert.ToInt32(returning_id), details, k, type, dropId);
        }
        /// <summary>
        /// "select top 0" fetches only the column schema, so the table starts empty and each list
        /// item becomes a new row the builder turns into an INSERT. k of -1 means no date
        /// selection. Otherwise a type of exactly "Def." stores k in SelectedSRDDDef, and any other
        /// text stores it in SelectedSRDExt: k 12 with "Ext" gives SelectedSRDExt 12. Every row
        /// gets the same k, and an empty list writes nothing.
        /// </summary>
        private void AddDetails(int new_id, List<SOMEDTO> l, int k, string type)
        {
            string str = "select top 0 * from statement_of_mailing_details";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adp_header.Fill(ds, "statement_of_mailing_details");
            SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(adp_header);

            for (int i = 0; i < l.Count; i++)
            {
                DataRow r = ds.Tables["statement_of_mailing_details"].NewRow();
                r["SOMID"] = new_id;
                r["Key_number"] = l[i].Key;
                // Only Key and Type are taken from each DTO. SOMID comes from the new header.
                r["Type"] = l[i].Type;

                if (k != -1)
                {
                    if (type == "Def.")
                    {
                        r["SelectedSRDDDef"] = k;
                    }
                    else
                    {
                        r["SelectedSRDExt"] = k;
                    }
                }
                
                ds.Tables["statement_of_mailing_details"].Rows.Add(r);
            }

            adp_header.Update(ds, "statement_of_mailing_details");
        }

        /// <summary>
        /// Same as the four-argument AddDetails, with the dropId string stored in DropId on every
        /// inserted row.
        /// </summary>
        private void AddDetails(int new_id, List<SOMEDTO> l, int k, string type, string dropId)
        {
            string str = "select top 0 * from statement_of_mailing_details";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            adp_header.Fill(ds, "statement_of_mailing_details");
            SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(adp_header);

            for (int i = 0; i < l.Count; i++)
            {
                DataRow r = ds.Tables["statement_of_mailing_details"].NewRow();
                r["SOMID"] = new_id;
                r["Key_number"] = l[i].Key;
                r["Type"] = l[i].Type;
                r["DropId"] = dropId;
                if (k != -1)
                {
                    if (type == "Def.")
                    {
                        r["SelectedSRDDDef"] = k;
                    }
                    else
                    {
                        r["SelectedSRDExt"] = k;
                    }
                }

                ds.Tables["statement_of_mailing_details"].Rows.Add(r);
            }

            adp_header.Update(ds, "statement_of_mailing_details");
        }

        /// <summary>
        /// Inserts one header with named parameters and returns its new identity as a string.
        /// SCOPE_IDENTITY in the same batch returns the identity created by this INSERT, not one
        /// made by other sessions. som.User must hold digits, otherwise Convert.ToInt32 throws
        /// before the INSERT runs.
        /// </summary>
        private string AddSOMHeader(SOMEDTO som)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            conn.Open();
            string sqlstr = @"INSERT INTO statement_of_mailing 
            (SOM, created_by, date_created, date_tx, date_inhome, date_deposit, date_shipping, date_invoice, psc_delivered, psc_ordered, Err, Void, CustReference, TrackingNumber, FileToPT, LogisticsNote, NoDocket, ExpecInHome) 
             values 
            (@somparam, @created_byparam, @date_createdparam, @date_txparam, @date_inhomeparam, @date_depositparam, @date_shippingparam,@date_invoiceparam, @psc_deliveredparam, @psc_orderedparam, @errparam, @voidparam, @custrefparam, @TrackingNumber, @FileToPT, @LogisticsNote, @NoDocket, @ExpecInHome);
            SELECT SCOPE_IDENTITY()";

            cmd.CommandText = sqlstr;
            cmd.Parameters.AddWithValue("@somparam", som.SOM);
            cmd.Parameters.AddWithValue("@created_byparam", Convert.ToInt32(som.User));
            cmd.Parameters.AddWithValue("@date_createdparam", som.DateCreated);
                      
            // SqlClient treats a parameter whose Value is null as not supplied, so each missing
            // value is swapped for DBNull.Value right after it is added.
            cmd.Parameters.AddWithValue("@date_txparam", som.DateTX);
            if (!som.DateTX.HasValue)
            {
                cmd.Parameters["@date_txparam"].Value = DBNull.Value;
            }
            cmd.Parameters.AddWithValue("@date_inhomeparam", som.DateInhome);
            if (!som.DateInhome.HasValue)
            {
                cmd.Parameters["@date_inhomeparam"].Value = DBNull.Value;
            }
            cmd.Parameters.AddWithValue("@date_depositparam", som.DateDeposit);
            if (!som.DateDeposit.HasValue)
            {
                cmd.Parameters["@date_depositparam"].Value = DBNull.Value;
            }
            cmd.Parameters.AddWithValue("@date_shippingparam", som.DateShipping);
            if (!som.DateShipping.HasValue)
            {
                cmd.Parameters["@date_shippingparam"].Value = DBNull.Value;
            }
            cmd.Parameters.AddWithValue("@date_invoiceparam", som.DateInvoice);
            if (!som.DateInvoice.HasValue)
            {
                cmd.Parameters["@date_invoiceparam"].Value = DBNull.Value;
            }
            cmd.Parameters.AddWithValue("@psc_deliveredparam", som.QTYDelivered);
            cmd.Parameters.AddWithValue("@psc_orderedparam", som.QTYOrdered);
            cmd.Parameters.AddWithValue("@errparam", som.Err);

            if(som.Err == null)
            {
                cmd.Parameters["@errparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@custrefparam", som.CustRef);

            if(som.CustRef == null)
            {
                cmd.Parameters["@custrefparam"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@TrackingNumber", som.TrackingNumber);

            if(som.TrackingNumber == null)
            {
                cmd.Parameters["@TrackingNumber"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@FileToPT", som.FileToPT);

            if(som.FileToPT == null)
            {
                cmd.Parameters["@FileToPT"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@LogisticsNote", som.LogisticsNote);

            if(som.LogisticsNote == null)
            {
                cmd.Parameters["@LogisticsNote"].Value = DBNull.Value;
            }

            cmd.Parameters.AddWithValue("@NoDocket", som.NoDocket);
            cmd.Parameters.AddWithValue("@ExpecInHome", som.ExDateInHome);

            if (!som.ExDateInHome.HasValue)
            {
                cmd.Parameters["@ExpecInHome"].Value = DBNull.Value;
            }

            // Parameters are matched by name, so @voidparam can be added last although it sits in
            // the middle of the VALUES list.
            cmd.Parameters.AddWithValue("@voidparam", som.Void);

            // The INSERT returns no result set, so the first column of the first row ExecuteScalar
            // sees is the SCOPE_IDENTITY value.
            object returning_id = cmd.ExecuteScalar();
            conn.Close();
            return returning_id.ToString();
        }
        /// <summary>
        /// Looks up the cover docket for a zone in one mailing and year. From the first match it
        /// sets som.Key to the docket number and som.QTYDelivered to the area circulation. With no
        /// match, som is left unchanged.
        /// </summary>
        public void GetSOMCoversData(int year, int mailing_id, string zone, ref SOMEDTO som)
        {
            string mailingparam = mailing_id.ToString();
            string yearparam = year.ToString();
            string str = @"select ecd.DocketNum, ea.circulation as qty, ea.zone from envelope_cover_docket ecd
left join envelope_mailing em on em.id = ecd.MailingID
left join envelope_area ea on ea.zone = ecd.Zone 
where ecd.zone = @zoneparam and ecd.MailingID = @mailingparam and em.mailingyear = @yearparam and ea.Year = @yearparam";

            // Replace puts the integer texts into the query. It replaces both occurrences of
            // @yearparam, covering the mailing-year and the area-year tests, while zone stays a
            // real parameter.
            str = str.Replace("@mailingparam", mailingparam).Replace("@yearparam", yearparam);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(str, conn);
            // A null zone is sent as an empty string, because a null parameter value would count
            // as not supplied.
            cmd.Parameters.AddWithValue("@zoneparam", zone ?? string.Empty);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            adp_header.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                som.Key = Convert.ToInt32(dt.Rows[0]["DocketNum"].ToString());
                som.QTYDelivered = Convert.ToInt32(dt.Rows[0]["qty"].ToString());
            }
        }

        /// <summary>
        /// type arrives wrapped in single quotes, e.g. "'S'". "'M'" selects magazine releases, the
        /// five quoted docket types select solo dockets, and anything else, including an unquoted
        /// "S", falls through to covers. publ is used only for magazines and camp only for covers.
        /// </summary>
        public List<SOMEDTO> GetCandidatesDetails(string type, int year, int month, string camp, int publ, string search)
        {

            List<SOMEDTO> somDetailsList;

            if (type == "'M'")
            {
                somDetailsList = GetSOMMagazineCandidates(year, month, publ, search);
            }
            else if (type == "'S'" || type == "'MB'" || type == "'MC'" || type == "'PB'" || type == "'PS'")
            {
                somDetailsList = GetSOMSOLOCandidates(type, year, month, search);
            }
            else
            {
                somDetailsList = GetSOMCoversCandidates(year, month, camp, search);
            }

            return somDetailsList;
        }
        /// <summary>
        /// Lists the active release schedule rows for a publication, month and year. ORD sums
        /// psc_ordered over headers that have an 'M' detail on that release. The SOM column joins
        /// the distinct header SOM values with commas through FOR XML PATH, and STUFF removes the
        /// leading comma, so ",A1,B2" becomes "A1,B2". search must not be null, because it is
        /// trimmed.
        /// </summary>
        private List<SOMEDTO> GetSOMMagazineCandidates(int year, int month, int publ, string search)
        {
            string searchparam = "";
            if (search.Trim() != string.Empty)
            {
                // The filter refers to @search, which is always bound below. When search is blank,
                // the placeholder is replaced with an empty string and the filter disappears.
                searchparam = " and (rs.displaycode like('%' + @search + '%') or rs.id like('%' + @search + '%')) ";
            }
            string str1 = @"select distinct rs.displaycode, rs.circulation, rs.id as RSID, 
IsNull( 
(
   select sum(som.psc_ordered) from statement_of_mailing som 
   left join statement_of_mailing_details somd on somd.SOMID = som.ID
   where somd.Key_number = rs.id and somd.type = 'M'
   
),0) as ORD,
STUFF
(
  (
     select distinct ',' + som.som 
     from statement_of_mailing som
     left join statement_of_mailing_details somd on somd.SOMID = som.ID
     where somd.Key_number = rs.id and somd.type = 'M'
     for XML PATH('')
  ), 1, 1, ''
) as SOM , '' as banner 
from releaseschedule rs
--left join salesdetails sd on sd.release_id = rs.id
where  rs.active = 'Y' and rs.publication_id = " + publ.ToString() + " and rs.release_month_num = " + month.ToString() + " and rs.mailingYear = " + year.ToString() + "@searchparamstr";
            string str = str1.Replace("@searchparamstr", searchparam);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(str, conn);
            cmd.Parameters.AddWithValue("@search", search);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            adp_header.Fill(dt);
            List<SOMEDTO> som_details = new List<SOMEDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SOMEDTO x = new SOMEDTO();
                x.Key = Convert.ToInt32(dt.Rows[i]["RSID"].ToString());
                string circ = dt.Rows[i]["circulation"].ToString();

                // A null circulation reads as an empty string and is stored as 0 instead of
                // failing the conversion.
                if(circ.Trim() == string.Empty)
                {
                    x.Circulation = 0;
                }
                else
                {
                    x.Circulation = Convert.ToInt32(circ);
                }
                
                // ORD is wrapped in IsNull in the query, so a release with no headers yields 0
                // here rather than an empty string.
                x.QTYOrdered = Convert.ToInt32(dt.Rows[i]["ORD"].ToString());
                x.SOM = dt.Rows[i]["SOM"].ToString();
                x.IsChecked = false;
                x.Name = dt.Rows[i]["displaycode"].ToString();
                x.Type = "M";
                // The query always returns an empty banner, so Banner is always "".
                x.Banner = dt.Rows[i]["Banner"].ToString();
                som_details.Add(x);
            }
            return som_details;
        }

        // solo dockets of the month's mailings (type: the quoted SOM detail type, e.g. 'S') with what the SOMs already ordered
        private List<SOMEDTO> GetSOMSOLOCandidates(string type, int year, int month, string search)
        {
            // type is placed into the SQL text verbatim, so it must still carry its quotes, e.g.
            // "'MB'". Only dockets whose order has a positive solo quantity are listed, and the
            // month is taken from the mailing's date.
            string str = @"select distinct edo.DocketNumber as KeyNum, isnull(eo.solo,0) as circulation, cd.companyname as displaycode,
IsNull((select sum(som.psc_ordered) from statement_of_mailing som
   left join statement_of_mailing_details somd on somd.SOMID = som.ID
   where somd.Key_number = edo.DocketNumber and somd.type = " + type + @"),0) as ORD,
STUFF((select distinct ',' + som.som from statement_of_mailing som
   left join statement_of_mailing_details somd on somd.SOMID = som.ID
   where somd.Key_number = edo.DocketNumber and somd.type = " + type + @"
   for XML PATH('')), 1, 1, '') as SOM, '' as banner
from EnvelopeDocket edo
left join envelope_order eo on eo.order_num = edo.DocketOrderID and eo.mailing_id = edo.DocketMailingID
left join envelope_mailing em on em.id = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
where isnull(eo.solo,0) > 0 and em.mailingyear = @year and Month(em.date) = @month";
            if (search.Trim() != string.Empty)
            {
                str += " and (cd.companyname like('%' + @search + '%') or edo.DocketNumber like('%' + @search + '%')) ";
            }
            // Trimming the quotes turns "'MB'" into "MB", the form stored on each DTO's Type. camp
            // is passed as null because this query has no campaign filter.
            return GetSOMCandidatesList(str, type.Trim('\''), year, month, null, search);
        }

        // cover dockets of the month's mailings (campaign: one campaign, empty for all) with what the SOMs already ordered
        private List<SOMEDTO> GetSOMCoversCandidates(int year, int month, string camp, string search)
        {
            // Area rows are joined on both zone and mailing year, so circulation comes from that
            // year's area. It is null when no area matches.
            string str = @"select distinct ecd.DocketNum as KeyNum, ea.circulation, ecd.Zone as displaycode,
IsNull((select sum(som.psc_ordered) from statement_of_mailing som
   left join statement_of_mailing_details somd on somd.SOMID = som.ID
   where somd.Key_number = ecd.DocketNum and somd.type = 'C'),0) as ORD,
STUFF((select distinct ',' + som.som from statement_of_mailing som
   left join statement_of_mailing_details somd on somd.SOMID = som.ID
   where somd.Key_number = ecd.DocketNum and somd.type = 'C'
   for XML PATH('')), 1, 1, '') as SOM, '' as banner
from envelope_cover_docket ecd
left join envelope_mailing em on em.id = ecd.MailingID
left join envelope_area ea on ea.zone = ecd.Zone and ea.Year = em.mailingyear
where em.mailingyear = @year and Month(em.date) = @month";
            // A null campaign is treated as blank, so no campaign filter is added.
            if ((camp ?? "").Trim() != string.Empty)
            {
                str += " and ea.campaign = @camp ";
            }
            if (search.Trim() != string.Empty)
            {
                str += " and (ecd.Zone like('%' + @search + '%') or ecd.DocketNum like('%' + @search + '%')) ";
            }
            return GetSOMCandidatesList(str, "C", year, month, camp, search);
        }

        /// <summary>
        /// Runs either candidate query and maps each row to an unchecked SOMEDTO. Type comes from
        /// the argument, not from the row. All four parameters are bound whether or not the query
        /// text uses them.
        /// </summary>
        private List<SOMEDTO> GetSOMCandidatesList(string str, string type, int year, int month, string camp, string search)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(str, conn);
            cmd.Parameters.AddWithValue("@year", year);
            cmd.Parameters.AddWithValue("@month", month);
            // camp is never sent as null, so the parameter is always supplied even when the
            // campaign filter is absent.
            cmd.Parameters.AddWithValue("@camp", camp ?? string.Empty);
            cmd.Parameters.AddWithValue("@search", search);
            SqlDataAdapter adp_header = new SqlDataAdapter(cmd);
            adp_header.Fill(dt);
            List<SOMEDTO> som_details = new List<SOMEDTO>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SOMEDTO x = new SOMEDTO();
                x.Key = Convert.ToInt32(dt.Rows[i]["KeyNum"].ToString());
                string circ = dt.Rows[i]["circulation"].ToString();
                // An empty circulation, such as a cover whose zone has no area row for that year,
                // becomes 0.
                x.Circulation = circ.Trim() == string.Empty ? 0 : Convert.ToInt32(circ);
                x.QTYOrdered = Convert.ToInt32(dt.Rows[i]["ORD"].ToString());
                x.SOM = dt.Rows[i]["SOM"].ToString();
                x.IsChecked = false;
                x.Name = dt.Rows[i]["displaycode"].ToString();
                x.Type = type;
                x.Banner = dt.Rows[i]["Banner"].ToString();
                som_details.Add(x);
            }
            return som_details;
        }
        #endregion
    }
}
