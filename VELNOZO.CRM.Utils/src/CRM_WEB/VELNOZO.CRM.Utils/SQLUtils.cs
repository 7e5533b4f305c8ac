/*
 * Reads envelope print-order, docket, cover and zone data from SQL Server and returns it as
 * DataTables, strings or lists of DTOs built row by row. Each method builds its own SqlConnection
 * from m_conn_str. The adapter-based methods let SqlDataAdapter.Fill open and close it, while the
 * reader-based methods open it inside a using block and call a stored procedure. GetPODataNoXML
 * ties several methods together: for each procedure row it looks up panels, calls
 * GetExtentionDocketData for inventory and location, and turns status flags into a label with
 * GetDocketStatusLegends. The two RecalculateSizesByCamps methods rewrite the Inserts column of
 * the caller's table, one query per row.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        #region CRM Recalculation sql stuff

        /// <summary>
        /// Returns the inventory total of one docket plus descriptive columns taken from scalar
        /// subqueries on envelopedocket. Because the outer select is an aggregate with no GROUP BY,
        /// SQL Server always returns exactly one row, even when no inventory rows match; CurrInv is
        /// then NULL. The Size and Panel subqueries have no TOP 1, so the docket must map to a
        /// single distinct value for each of them, or the query fails.
        /// </summary>
        public DataTable GetExtentionDocketData(int docket_num)
        {
            // The number is spliced as text for every @param_str occurrence rather than bound as a
            // parameter; for 1234 each filter reads "DocketNumber = 1234". Coming from an int, the
            // text holds only digits and a possible minus sign.
            string docket = docket_num.ToString();
            string cmdstr = @"select sum(quantity_d) as CurrInv,
(
   select distinct top 1 location from envelopedocket where DocketNumber = @param_str
) as Location,
(
  select distinct top 1 PrevDockNum from envelopedocket where DocketNumber = @param_str
) as DocketUserNum,
(
   select top 1 cd.companyname from envelopedocket ed1
   left join envelope_order eo on eo.order_num = ed1.DocketOrderID
   left join salesheader sh on sh.id = eo.header_id
   left join contactdetails cd on cd.id = sh.lead_id
   where DocketNumber = @param_str
   
)as Client,
(
    select distinct es.description from envelopedocket ed2
    left join envelope_stock es on es.id = ed2.StockID
    where DocketNumber = @param_str
) as Size,
(
select distinct case when ed3.stockid = 15 then Isnull(ed3.panel,0.0) else Isnull(es.panels,0.0) end as panels
--es.panels
from envelopedocket ed3
    left join envelope_stock es on es.id = ed3.StockID
    where DocketNumber = @param_str
) as Panel
from envelope_docket_inventory ei

where DocketID = @param_str
".Replace("@param_str", docket);

            // Fill opens the closed connection for the query and closes it again afterwards, so no
            // explicit Open is needed here.
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;

        }

        /// <summary>
        /// AND binds tighter than OR in the WHERE clause. For 2023 the result is every PO with
        /// docket data shipping in 2023, plus every PO with no ship date, whether or not it has
        /// docket data. The printed flag maps 0 or NULL to 'UnPrinted', 1 to 'Printed' and 2 to
        /// 'Printed and Cut'; any other value gives NULL. Missing address parts become empty
        /// strings, so the gaps still leave their separating spaces. Rows sort newest creation day
        /// first, then by run number within a day.
        /// </summary>
        public DataTable GetPrintOrderData(int year)
        {
            string cmdstr = @"select epo.sheet_count as SheetCount, epo.qty_printed as GlobalPrinted,  epo.date_to_ship as DateToShip, ps.Name as PrintStockName, ps.RepLbl as RepLbl, epo.sheet_size as SheetSize, epo.quantity as GlobalTotal, epo.ID, epo.run_number, epd.docket_data, es.company_name, es.contact_name, (isnull(es.street1, '') + ' ' + Isnull(es.city,'') + ' ' + IsNull(es.province, '') + ' ' + IsNull(es.country, '') +  ' ' + IsNull(es.postal_code,'')) as Addr, es.phone1, es.email, (u.fname + ' ' + u.lname) as REP,
epo.date_created, epo.date_ordered, epo.date_received, epo.date_modified, isnull(epo.VenderDocket, '') as VendorDocket, isnull(epo.FormNumber, '') as FormNumber, 
isnull(epo.Notes, '') as Notes  ,  
case when  isnull(epo.printed,0)=0 then 'UnPrinted' when isnull(epo.printed,0)=1 then 'Printed' when isnull(epo.printed, 0)=2 then 'Printed and Cut'   end as printed 
from envelope_print_order epo
left join envelope_po_docket epd on epd.po_id = epo.ID
left join envelope_supplier es on es.ID = epo.supplier_id 
left join users u on u.id = epo.user_id
left join PrintStock ps on ps.id = epo.print_stock
where epd.docket_data is not null AND  Year(epo.date_to_ship) = " + year.ToString() + @" or epo.date_to_ship is null order by CAST(epo.date_created AS DATE) desc,epo.run_number asc ";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;
        }


        /// <summary>
        /// Maps each row of the GetPrintOrderDataNoXML procedure into a DTO by column name, so the
        /// procedure's column order does not matter, but every name must exist. Only the five date
        /// columns tolerate NULL. A NULL in any other column makes GetString or GetInt32 throw, as
        /// does a column type that does not match the getter exactly. DocketNum is read as a string
        /// here, while GetPODataNoXML reads it as an int.
        /// </summary>
        public List<EnvPrintOrderViewData> GetPrintOrderDataNoXML(int year)
        {
            List<EnvPrintOrderViewData> return_list = new List<EnvPrintOrderViewData>();
            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                // ExecuteReader needs an open connection; the using block closes it once the
                // reader is done.
                connection.Open();

                SqlCommand cmd1 = new SqlCommand("GetPrintOrderDataNoXML", connection);
                cmd1.CommandType = CommandType.StoredProcedure; ;

                cmd1.Parameters.Add(new SqlParameter("@Year", year));

                using (SqlDataReader objReader1 = cmd1.ExecuteReader())
                {
                    while (objReader1.Read())
                    {

                        EnvPrintOrderViewData item = new EnvPrintOrderViewData();
                        int idx = 0;

                        idx = objReader1.GetOrdinal("DateToShip");
                        item.DateToShip = objReader1.IsDBNull(idx) ? (DateTime?)null : objReader1.GetDateTime(idx);

                        idx = objReader1.GetOrdinal("SheetCount");
                        item.SheetCount = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("PrintStockName");
                        item.PrintStock = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("RepLbl");
                        item.PrintStockRep = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("SheetSize");
                        item.SheetSize = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("OrderID");
                        item.OrderID = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("run_number");
                        item.RunNumber = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("GlobalTotal");
                        item.GlobalTotal = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("GlobalPrinted");
                        item.GlobalPrinted = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("company_name");
                        item.Supplier = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("contact_name");
                        item.SupplierContact = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("VendorDocket");
                        item.VendorDocket = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("FormNumber");
                        item.FormNumber = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("Notes");
                        item.Notes = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("printed");
                        item.Printed = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("Addr");
                        item.Addr = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("phone1");
                        item.Phone = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("email");
                        item.EMail = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("REP");
                        item.REP = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("date_created");
                        item.DateCreated = objReader1.IsDBNull(idx) ? (DateTime?)null : objReader1.GetDateTime(idx);

                        idx = objReader1.GetOrdinal("date_ordered");
                        item.DateOrdered = objReader1.IsDBNull(idx) ? (DateTime?)null : objReader1.GetDateTime(idx);

                        idx = objReader1.GetOrdinal("date_received");
                        item.DateReceived = objReader1.IsDBNull(idx) ? (DateTime?)null : objReader1.GetDateTime(idx);

                        idx = objReader1.GetOrdinal("date_modified");
                        item.DateModified = objReader1.IsDBNull(idx) ? (DateTime?)null : objReader1.GetDateTime(idx);

                        idx = objReader1.GetOrdinal("DocketNum");
                        item.DocketNum = objReader1.GetString(idx);

                        return_list.Add(item);
                    }
                }
            }
            return return_list;
        }

        /// <summary>
        /// Returns docket_data from the first row for the run number; a null run number is sent as
        /// an empty string. With no matching PO, Rows[0] throws. Because of the left join, a PO
        /// without a docket row yields DBNull, which ToString turns into an empty string. When
        /// several POs share the run number, which row comes first is not fixed by the query.
        /// </summary>
        public string GetPODataByRunNum(string run_num)
        {
            string cmdstr = @"select epd.po_id, epd.docket_data from envelope_print_order epo
left join envelope_po_docket epd on epo.ID = epd.po_id
where epo.run_number = @run_num";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            cmd.Parameters.AddWithValue("@run_num", run_num ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

           return dt.Rows[0]["docket_data"].ToString();
        }

        /// <summary>
        /// The PO id is concatenated into the SQL text. As with GetPODataByRunNum, a PO with no
        /// envelope_po_docket row leaves the table empty, and Rows[0] throws.
        /// </summary>
        public string GetPOData(int order_num)
        {
            string cmdstr = @"select docket_data from envelope_po_docket where po_id = " + order_num.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt.Rows[0]["docket_data"].ToString();
        }



        /// <summary>
        /// For each row of the GetPODataNoXML procedure, builds a DTO and then runs further lookups
        /// for its docket: panels for non-cover sizes, extension data and docket status. A result
        /// of n rows therefore costs up to 3n extra queries while this reader stays open. Any NULL
        /// in a column read with GetString or GetInt32 throws.
        /// </summary>
        public List<EnvPrintOrderViewData> GetPODataNoXML(int order_id)
        {
            List<EnvPrintOrderViewData> return_list = new List<EnvPrintOrderViewData>();
            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();

                SqlCommand cmd1 = new SqlCommand("GetPODataNoXML", connection);
                cmd1.CommandType = CommandType.StoredProcedure; ;

                cmd1.Parameters.Add(new SqlParameter("@OrderId", order_id));

                using (SqlDataReader objReader1 = cmd1.ExecuteReader())
                {
                    while (objReader1.Read())
                    {

                        EnvPrintOrderViewData item = new EnvPrintOrderViewData();
                        int idx = 0;

                        idx = objReader1.GetOrdinal("FMailingName");
                        item.FMailing = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("MailingNames");
                        item.Mailings = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("Type");
                        item.Type = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("DocketNum");
                        // The docket number is stored on the DTO as text, and docket_num keeps the
                        // int form for the per-docket lookups below.
                        item.DocketNum = objReader1.GetInt32(idx).ToString();
                        int docket_num = int.Parse(item.DocketNum);

                        idx = objReader1.GetOrdinal("Campaign");
                        item.Campaign = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("Panel");
                        item.Panel = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("QtyPerDocket");
                        item.QtyPerDocket = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("NumUp");
                        item.NumUp = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("QtyPerDocketOrdered");
                        item.QtyPerDocketOrdered = objReader1.GetInt32(idx);

                        idx = objReader1.GetOrdinal("Size");
                        item.Size = objReader1.GetString(idx);
                        // Panels is a fixed factor times NumUp for the two cover sizes. With NumUp
                        // 4, "Envelope Cover" gives 2.66 × 4 = 10.64 and "Poly Envelope Cover"
                        // gives 1.33 × 4 = 5.32. Any other size uses the docket's panel value from
                        // GetPanelsByDocket, and a null lookup leaves Panels null.
                        if (item.Size == "Envelope Cover")
                        {
                            item.Panels = 2.66M * item.NumUp;
                        }
                        else if (item.Size == "Poly Envelope Cover")
                        {
                            item.Panels = 1.33M * item.NumUp;
                        }
                        else
                        {
                            var panel = GetPanelsByDocket(docket_num);
                            if (panel != null)
                            {
                                item.Panels = panel * item.NumUp;
                            }
                            else
                            {
                                item.Panels = null;
                            }
                        }

                        idx = objReader1.GetOrdinal("CompanyName");
                        // The same CompanyName column fills both Client and CompanyName.
                        item.Client = objReader1.GetString(idx);
                        item.CompanyName = objReader1.GetString(idx);

                        idx = objReader1.GetOrdinal("CompanyId");
                        item.CompanyId = objReader1.GetInt32(idx);

                        DataTable dtExtension = GetExtentionDocketData(docket_num);
                        DataTable dt = GetDockStatusByDocket(docket_num);
                        string docketStaus = "";
                        // When the status lookup returns no row, DockStatus stays an empty string.
                        // Otherwise the first row's flags are converted to text and compared with
                        // "True", which is the text a .NET bool gives from ToString; a DBNull flag
                        // becomes "" and counts as not set.
                        if (dt.Rows.Count > 0)
                        {
                            string creativeRevision = dt.Rows[0]["CreativeRevision"].ToString();
                            string onProof = dt.Rows[0]["OnProof"].ToString();
                            string admPros = dt.Rows[0]["CreativeCompleted"].ToString();
                            string artIn = dt.Rows[0]["CreativeReceived"].ToString();
                            string approved = dt.Rows[0]["Approved"].ToString();
                            string printing = dt.Rows[0]["Printing"].ToString();
                            string bindery = dt.Rows[0]["Bindery"].ToString();
                            string senttoprint = dt.Rows[0]["SToPrint"].ToString();
                            string apprtoprint = dt.Rows[0]["ApprToPrint"].ToString();
                            string mailed = dt.Rows[0]["mailed"].ToString();
                            string delver = dt.Rows[0]["DelVer"].ToString();
                            docketStaus = GetDocketStatusLegends(creativeRevision, onProof, admPros, artIn, approved, printing, bindery, senttoprint, apprtoprint, mailed,delver);

                        }
                        item.DockStatus = docketStaus;

                        int currInv = 0;
                        // A NULL sum arrives as an empty string, and Convert.ToInt32 throws on it,
                        // so the catch turns that case into 0. Any other text that is not a valid
                        // Int32 also ends as 0.
                        try
                        {
                            currInv = Convert.ToInt32(dtExtension.Rows[0]["CurrInv"].ToString());
                        }
                        catch
                        {
                            currInv = 0;
                        }
                        item.CurrInv = currInv;

                        // GetExtentionDocketData always yields one row, so Rows[0] is present; a
                        // NULL location becomes "".
                        item.Location = dtExtension.Rows[0]["Location"].ToString();


                        return_list.Add(item);
                    }
                }
            }
            return return_list;
        }

        /// <summary>
        /// Maps docket stage flags to one label. The first matching branch wins, so the order of
        /// the branches is part of the rule. Flags count as set only when they equal "True"
        /// exactly. Later stages override earlier ones: Printed ignores senttoprint, In Stock
        /// ignores printing, Mailed ignores bindery, and Delivery Verified looks only at approved,
        /// the completion pair and delver. Example: approved, adm_pros and printing all "True",
        /// with bindery, mailed and delver not set, gives "Printed".
        /// </summary>
        public string GetDocketStatusLegends(
            string revision_str,
            string onproof,
            string adm_pros,
            string artin,
            string approved,
            string printing,
            string bindery,
            string senttoprint,
            string apprtoprint,
            string mailed,
            string delver)
        {
            string ret_str = "";
            // No stage flag set, or only the revision flag set, both give "In Production"; only
            // onproof set gives "On Proof Depending".
            if ((revision_str != "True") &&
                (onproof != "True") &&
                (approved != "True") &&
                (senttoprint != "True") &&
                (printing != "True") &&
                (bindery != "True")&&
                (mailed != "True")&&
                (delver != "True"))
            {
                ret_str = "In Production";
            }
            else if ((revision_str == "True") &&
                (onproof != "True") &&
                (approved != "True") &&
                (senttoprint != "True") &&
                (printing != "True") &&
                (bindery != "True") &&
                (mailed != "True") &&
                (delver != "True"))
            {
                ret_str = "In Production";
            }
            else if ((revision_str != "True") &&
                (onproof == "True") &&
                (approved != "True") &&
                (senttoprint != "True") &&
                (printing != "True") &&
                (bindery != "True") &&
                (mailed != "True") &&
                (delver != "True"))
            {
                ret_str = "On Proof Depending";
            }
            else if ((approved == "True") &&
                (adm_pros != "True") &&
                (senttoprint != "True") &&
                (printing != "True") &&
                (bindery != "True") &&
                (apprtoprint != "True") &&
                (mailed != "True") &&
                (delver != "True"))
            {
                ret_str = "Approved";
            }
            else
            {
                // Exactly one of adm_pros and apprtoprint set gives "Ready To Print", and both set
                // gives "Ready To Print/Mail". Example: approved "True", adm_pros "True",
                // apprtoprint "False" and no later stage gives "Ready To Print".
                if ((approved == "True") &&
                    ((adm_pros == "True") != (apprtoprint == "True")) &&
                    (senttoprint != "True") &&
                    (printing != "True") &&
                    (bindery != "True") &&
                    (mailed != "True") &&
                    (delver != "True"))
                {
                    ret_str = "Ready To Print";
                }
                else if ((approved == "True") &&
                (adm_pros == "True") && (apprtoprint == "True") &&
                (senttoprint != "True") &&
                (printing != "True") &&
                (bindery != "True") &&
                (mailed != "True") &&
                (delver != "True"))
                {
                    ret_str = "Ready To Print/Mail";
                }
                else if ((approved == "True") &&
                    ((adm_pros == "True") || (apprtoprint == "True")) &&
                    (senttoprint == "True") &&
                    (printing != "True") &&
                    (bindery != "True") &&
                    (mailed != "True") &&
                    (delver != "True"))
                {
                    ret_str = "Sent To Print";
                }
                else if ((approved == "True") &&
                    ((adm_pros == "True") || (apprtoprint == "True")) &&
                    (printing == "True") &&
                    (bindery != "True") &&
                    (mailed != "True") &&
                    (delver != "True"))
                {
                    ret_str = "Printed";
                }
                else if ((approved == "True") &&
                    ((adm_pros == "True") || (apprtoprint == "True")) &&
                    (bindery == "True") &&
                    (mailed != "True") && 
                    (delver != "True"))
                {
                    ret_str = "In Stock";
                }
                else if (((onproof == "True") || (revision_str == "True")) &&
                    (approved != "True") &&
                    (senttoprint != "True") &&
                    (printing != "True") &&
                    (bindery != "True") &&
                    (mailed != "True") &&
                    (delver != "True"))
                {
                    ret_str = "In Production";
                }
                else if ((approved == "True") &&
                    ((adm_pros == "True") || (apprtoprint == "True")) &&
                    (mailed == "True") &&
                    (delver != "True"))
                {
                    ret_str = "Mailed";
                }
                else if ((approved == "True") &&
                    ((adm_pros == "True") || (apprtoprint == "True")) &&
                    (delver == "True"))
                {
                    ret_str = "Delivery Verified";
                }
                else if (((revision_str == "True") || (onproof == "True")) &&
                    (approved == "False") &&
                    ((senttoprint == "True") || (printing == "True") || (bindery == "True") || (mailed == "True") || (delver == "True")))
                {
                    ret_str = "ERROR";
                }
            else
                {
                    ret_str = "Unknown";
                }


            }

            // Example: approved "True", adm_pros and apprtoprint unset and senttoprint "True"
            // matches no branch; the resulting "Unknown" is reported as "Approved".
            if ((ret_str == "Unknown") && (approved == "True"))
            {
                ret_str = "Approved";
            }
            return ret_str;
        }

        /// <summary>
        /// Returns PO docket rows created from 1 January two years before the given year. For 2024
        /// the literal is '2022-1-1'. Month and day are both 1, so the literal reads the same
        /// whichever order the server applies to them. The date test on the joined table drops
        /// docket rows with no matching PO, because a NULL date_created never satisfies &gt;=.
        /// </summary>
        public DataTable GetPODataByDocket1(int year)
        {
            int temp_year = year - 2;
            string temp_date = temp_year.ToString() + "-1-1";
            string cmdstr = @"select epd.po_id, epo.run_number, epd.docket_data from envelope_po_docket epd
            left join envelope_print_order epo on epo.ID = epd.po_id  where   epo.date_created >='" + temp_date + "'";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Finds POs whose docket_data text contains DocketNum="&lt;number&gt;"; q1 is one
        /// double-quote character. For "1234" the pattern is %DocketNum="1234"%. The closing quote
        /// keeps DocketNum="12345" from matching.
        /// </summary>
        public DataTable GetPODataByDocket(string order_num)
        {
            string q1 = @"""";
            string cmdstr = @"select po_id, epo.run_number, docket_data from envelope_po_docket
            left join envelope_print_order epo on epo.ID = po_id
            where docket_data like(@docket_pattern)";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            cmd.Parameters.AddWithValue("@docket_pattern", "%DocketNum=" + q1 + order_num + q1 + "%");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// selectedZones is a comma-separated list whose single quotes are stripped. "'A1','B2'"
        /// becomes zones A1 and B2, each with AreaId 0. Spaces are not trimmed, so "'A1', 'B2'"
        /// yields " B2". A null or empty string sends an empty table. Each reader row overwrites
        /// the same result, so the last row wins. With no rows the object keeps its newly
        /// constructed values, and Docket is not set.
        /// </summary>
        public PORemainingQty GetPODataByDocketNoXML(int docket,string selectedZones)
        {
            List<OutPutZone> result = new List<OutPutZone>();
            if (string.IsNullOrEmpty(selectedZones))
            {
                result = new List<OutPutZone>();
            }
            else
            {
                var selZones = selectedZones.Split(',').ToList();
                for(int i=0; i< selZones.Count;i++)
                {
                    selZones[i] = selZones[i].Replace("'", "");
                    OutPutZone zone = new OutPutZone();
                    zone.AreaId = 0;
                    zone.Zone = selZones[i];
                    result.Add(zone);
                }
            }
            
            DataTable dtZones = result.ToDataTable();

            PORemainingQty ret_value = new PORemainingQty();

            using (SqlConnection connection = new SqlConnection(m_conn_str))
            {
                connection.Open();

                SqlCommand cmd1 = new SqlCommand("GetPODataByDocketNoXML", connection) { CommandType = CommandType.StoredProcedure, Parameters = { new SqlParameter("@DocketNumber", docket) } };
                // Structured marks the DataTable as a table-valued parameter, so the columns
                // produced by ToDataTable must line up with the table type the procedure declares.
                cmd1.Parameters.AddWithValue("@SelectedZones", dtZones).SqlDbType = System.Data.SqlDbType.Structured;
                using (SqlDataReader objReader1 = cmd1.ExecuteReader())
                {
                    while (objReader1.Read())
                    {
                        ret_value.Docket = docket;

                        // The columns are read by position 0 to 5, so the procedure's column order
                        // matters; a NULL in any of them throws.
                        ret_value.OrderNum = objReader1.GetInt32(0);
                        ret_value.SoloPOQtyPerDocket = objReader1.GetInt32(1);
                        ret_value.ZonesQtyPerDocket = objReader1.GetInt32(2);
                        ret_value.QtyPerDocket = objReader1.GetInt32(3);
                        ret_value.SelectedZonesQty = objReader1.GetInt32(4);
                        ret_value.PrintQtyOnSelectedZones = objReader1.GetInt32(5);
                    }
                }
            }
            return ret_value;
        }

        /// <summary>
        /// Combines the two-year creation cutoff of GetPODataByDocket1 with the quoted DocketNum
        /// pattern of GetPODataByDocket.
        /// </summary>
        public DataTable GetPODataByDocketandYear(string docketNum, int year)
        {
            int temp_year = year - 2;
            string temp_date = temp_year.ToString() + "-1-1";
            string q1 = @"""";
            string cmdstr = @"select po_id, epo.run_number, docket_data from envelope_po_docket
            left join envelope_print_order epo on epo.ID = po_id
            where  epo.date_created >='" + temp_date + @"' AND docket_data like(@docket_pattern)";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            cmd.Parameters.AddWithValue("@docket_pattern", "%DocketNum=" + q1 + docketNum + q1 + "%");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }


        /// <summary>
        /// For each row of dt, counts the distinct active orders of that row's stock and zone
        /// within the given mailings, and writes the count into Inserts. dt must have stock_id,
        /// Zone1 and Inserts columns. Orders with status C, L, Q, A, R, S or D are excluded, while
        /// NULL status is kept. Example: three qualifying orders, one spread over two areas with
        /// the same zone, still give 3.
        /// </summary>
        public void RecalculateSizesByCamps(ref DataTable dt, string mailings, string camp)
        {
            string str_campcond = "";
            // A blank camp excludes the 'Dummy' campaign. Otherwise camp is placed verbatim inside
            // IN(...), so it must already be a valid SQL list such as 'Spring','Fall'. A null camp
            // throws at Trim.
            if (camp.Trim() == String.Empty)
            {
                str_campcond = " and ea.campaign <> 'Dummy' ";
            }
            else
            {
                str_campcond = " and ea.campaign in(" + camp + ") ";
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string stock_id = dt.Rows[i]["stock_id"].ToString();
                string zone = dt.Rows[i]["Zone1"].ToString();
                // A fresh command for each row keeps the mailing list parameters added by
                // AddListParameters from piling up across iterations.
                SqlCommand cmd = new SqlCommand();
                string cmdtxt = @"select distinct eo.order_num, eo.stock_id, ea.zone as Zone1, (es.description + ' ' + isnull(es.size, '')) as Zone--, COUNT(*) as Inserts
from envelope_order eo
left join envelope_stock es on es.id = eo.stock_id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id 
left join envelope_mailing em on em.id = eo.mailing_id
where  ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.zone is not null  @campcond
and eo.mailing_id in(@mailingstr) and eo.stock_id = @stockstr and ea.zone = @zone_name"
.Replace("@mailingstr", AddListParameters(cmd, "mailing", mailings))
.Replace("@campcond", str_campcond);

                DataTable docketSizeData = new DataTable();

                SqlConnection conn = new SqlConnection(m_conn_str);
                cmd.CommandText = cmdtxt;
                cmd.Connection = conn;
                cmd.Parameters.AddWithValue("@stockstr", stock_id);
                cmd.Parameters.AddWithValue("@zone_name", zone);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(docketSizeData);

                int total = docketSizeData.Rows.Count;

                dt.Rows[i]["Inserts"] = total;
            }
        }

        /// <summary>
        /// Like RecalculateSizesByCamps, but with no zone condition: it counts the distinct
        /// qualifying orders of the stock across all zoned areas. The selected columns omit
        /// ea.zone, so an order in several zones counts once. Campaigns here go through
        /// AddListParameters instead of being spliced in verbatim.
        /// </summary>
        public void RecalculateSizesByCamps1(ref DataTable dt, string mailings, string camp)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string stock_id = dt.Rows[i]["stock_id"].ToString();
                SqlCommand cmd = new SqlCommand();

                string str_campcond = "";
                if (camp.Trim() == String.Empty)
                {
                    str_campcond = " and ea.campaign <> 'Dummy' ";
                }
                else
                {
                    str_campcond = " and ea.campaign in(" + AddListParameters(cmd, "camp", camp) + ") ";
                }

                string cmdtxt = @"select distinct eo.order_num, eo.stock_id,  (es.description + ' ' + isnull(es.size, '')) as Zone--, COUNT(*) as Inserts
from envelope_order eo
left join envelope_stock es on es.id = eo.stock_id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id 
left join envelope_mailing em on em.id = eo.mailing_id
where  ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ea.zone is not null  @campcond
and eo.mailing_id in(@mailingstr) and eo.stock_id = @stockstr"
.Replace("@mailingstr", AddListParameters(cmd, "mailing", mailings))
.Replace("@campcond", str_campcond);

                DataTable docketSizeData = new DataTable();

                SqlConnection conn = new SqlConnection(m_conn_str);
                cmd.CommandText = cmdtxt;
                cmd.Connection = conn;
                cmd.Parameters.AddWithValue("@stockstr", stock_id);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(docketSizeData);

                int total = docketSizeData.Rows.Count;

                dt.Rows[i]["Inserts"] = total;
            }
        }

        /// <summary>
        /// Returns -1 when no cover has the name, otherwise the first match's id. The "ID" lookup
        /// finds the "id" column because the DataTable column indexer falls back to a
        /// case-insensitive match.
        /// </summary>
        public int GetCoverIDByName(string cover_name)
        {
            string cmdstr = @"select id from envelope_cover where name = @cover_name";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            cmd.Parameters.AddWithValue("@cover_name", cover_name ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            if (dt.Rows.Count == 0)
                return -1;

            return Convert.ToInt32(dt.Rows[0]["ID"].ToString());
        }

        /// <summary>
        /// Returns the first zone recorded for the docket, or "" when there is none.
        /// </summary>
        public string GetCoversZoneByDocket(int docket)
        {
            string cmdstr = @"select zone from envelope_cover_docket where DocketNum = " + docket.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            if (dt.Rows.Count == 0)
                return "";

            return dt.Rows[0]["zone"].ToString();
        }

        public DataTable GetCovers()
        {
            string cmdstr = "select * from envelope_cover order by Name";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Only cover types whose active value is 'Y' are returned, sorted by name.
        /// </summary>
        public DataTable GetCoverType()
        {
            string cmdstr = "select * from envelope_coverType where active = 'Y' order by Name";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Lists the year's areas whose active value is not 'Y'; NULL active rows are also dropped,
        /// since NULL &lt;&gt; 'Y' is not true. flag chooses the Circ column: 0 uses
        /// circulationapt, 1 uses circulation, and 2 uses their sum with NULLs as 0. Any other flag
        /// leaves the select list starting with a comma, and the query fails.
        /// </summary>
        public DataTable GetCoverZonesNonActive(int year, string filter, string exception_zones, int flag)
        {

            string circstr = "";

            if (flag == 0)
            {
                circstr = " ISNULL(circulationapt, 0) as Circ ";
            }

            if (flag == 1)
            {
                circstr = " ISNULL(circulation, 0) as Circ ";
            }

            if (flag == 2)
            {
                circstr = " ISNULL(circulation, 0) + IsNull(circulationapt, 0) as Circ ";
            }
            string seltxt = "";



            string exc_zones_str_param = "";
            SqlCommand cmd = new SqlCommand();

            // Blank exception_zones adds no exclusion. Otherwise AddListParameters fills the NOT
            // IN list on the same cmd that later runs the query. A null exception_zones or filter
            // throws at Trim.
            if (exception_zones.Trim() == String.Empty)
            {
                exc_zones_str_param = "";
            }
            else
            {

                exc_zones_str_param = " and zone not in (@param) ";
                exc_zones_str_param = exc_zones_str_param.Replace("@param", AddListParameters(cmd, "exc_zone", exception_zones));

            }

            if (filter.Trim() == String.Empty)
            {
                seltxt = @"select @flag_param_str, zone,tag, campaign, ID from envelope_area 
                where Year = " + year.ToString() + @" and active <> 'Y' @exc_zones_param_param  order by zone";
            }
            else
            {
                // A non-blank filter matches as a substring of either zone or tag. @filter_str
                // stays a real parameter, and it is bound further down even when no clause uses
                // it.
                string like_str = @" and (zone like ('%' + @filter_str + '%') or tag like ('%' + @filter_str + '%')) ";

                seltxt = @"select @flag_param_str, zone,tag,campaign, ID from envelope_area 
                where Year = " + year.ToString() + @" and active <> 'Y' @like_str @exc_zones_param_param order by zone";

                seltxt = seltxt.Replace("@like_str", like_str);

            }
            // These replacements run after the WHERE text is chosen, so both template branches
            // receive the exclusion clause and the circulation column.
            seltxt = seltxt.Replace("@exc_zones_param_param", exc_zones_str_param);
            seltxt = seltxt.Replace("@flag_param_str", circstr);

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = seltxt;
            cmd.Connection = conn;
            cmd.Parameters.AddWithValue("@filter_str", filter);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            return dt;

        }

        /// <summary>
        /// Returns the ids of every area in the year whose zone and active value match exactly;
        /// null name or active is sent as "". With no matches the list is empty.
        /// </summary>
        public List<int> GetListZonesIdsByName(string name, int year, string active)
        {
            string cmdstr = "select id from envelope_area where Year = " + year.ToString() + @" and zone = @zone_name and active = @active";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(cmdstr, conn);
            cmd.Parameters.AddWithValue("@zone_name", name ?? "");
            cmd.Parameters.AddWithValue("@active", active ?? "");
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);

            List<int> ret_lst = new List<int>();

            for (int i = 0; i < dt.Rows.Count; i++)
                ret_lst.Add(Convert.ToInt32(dt.Rows[i]["ID"].ToString()));

            return ret_lst;
        }

        #endregion

    }
}
