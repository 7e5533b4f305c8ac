/*
 * Reads envelope orders, their mailing areas, publications and mailing details from SQL Server
 * into domain objects, and inserts docket records along with their order and mailing link rows.
 * Readers either fill a DataTable through a SqlDataAdapter or load a stored procedure reader, then
 * copy each column by name into a DTO, falling back to defaults when the text does not parse.
 * GetEnvelopsOrders also works out a display status and a WPF brush for each order. It starts from
 * stored progress flags and overrides them with the workflow state of the docket's drops when any
 * are present. Writers load the target table, let a SqlCommandBuilder generate the INSERT, and
 * push one new row through DataAdapter.Update.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Service.Contracts.Workflow;
using System.Windows.Media;
using VELNOZO.CRM.Domain;


namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {

        #region Formula Fields / Paramater Fields

        /// <summary>
        /// Runs one query per order in the list, so the number of round trips grows with the list.
        /// Returns the areas keyed by order Id. Dictionary.Add throws if two orders in the list
        /// share an Id. An order with no area rows still gets an entry with an empty list.
        /// </summary>
        public Dictionary<int, List<EnvelopsOrderArea>> GetEnvelopesDataForEdit(List<EnvelopsOrder> l)
        {
            Dictionary<int, List<EnvelopsOrderArea>> areas = new Dictionary<int, List<EnvelopsOrderArea>>();
            foreach (EnvelopsOrder el in l)
            {
                List<EnvelopsOrderArea> arealst = new List<EnvelopsOrderArea>();
                // The left join keeps an order_area row even when it has no matching envelope_area
                // row. In that case code, name and the circulation columns come back as DBNull,
                // and their ToString gives an empty string.
                string query = @"select *, ea.name, ea.circulation AS Circ, ea.circulationAPT AS CircAPT, ea.code from envelope_order_area left join
                                  envelope_area ea on ea.id = envelope_order_area.area_id 
                                  where envelope_order_area.order_id = @order_id";
                // SqlDataAdapter.Fill opens and closes the connection itself, so no explicit Open
                // is needed here.
                DataTable dt = new DataTable();
                SqlConnection conn = new SqlConnection(m_conn_str);
                SqlCommand cmd = new SqlCommand(query, conn);
                cmd.Parameters.AddWithValue("@order_id", el.Id);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    EnvelopsOrderArea area = new EnvelopsOrderArea();
                    area.Id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                    area.Order_Id = Convert.ToInt32(dt.Rows[i]["order_id"].ToString());
                    area.Area_id = Convert.ToInt32(dt.Rows[i]["area_id"].ToString());
                    area.Code = dt.Rows[i]["code"].ToString();
                    area.Area = dt.Rows[i]["name"].ToString();
                    // Quantity always starts at zero here. The stored per-area amount goes to
                    // ReassignQuantity below instead.
                    area.Quantity = 0;
                    int circ = 0, circApt = 0;
                    // An empty circulation value, such as one from a missing joined area, makes
                    // Convert.ToInt32("") throw a FormatException. The catch then turns it into 0.
                    try
                    {
                        circ = Convert.ToInt32(dt.Rows[i]["circulation"].ToString());
                    }
                    catch (Exception)
                    {
                        circ = 0;
                    }

                    try
                    {
                        circApt = Convert.ToInt32(dt.Rows[i]["circulationAPT"].ToString());
                    }
                    catch (Exception)
                    {
                        circApt = 0;
                    }



                    area.Circulation = circ;
                    area.CirculationApt = circApt;

                    // Only the exact text "0" counts as not run out. Any other text, including the
                    // empty string from a NULL, sets IsRunOut to true.
                    if (dt.Rows[i]["runout"].ToString() == "0")
                    {
                        area.IsRunOut = false;

                    }
                    else
                    {
                        area.IsRunOut = true;
                    }

                    // A NULL or non-numeric quantity gives a null ReassignQuantity, which keeps
                    // "no reassigned amount" apart from an explicit 0.
                    try
                    {
                        area.ReassignQuantity = Convert.ToInt32(dt.Rows[i]["quantity"].ToString());
                    }
                    catch (Exception e)
                    {
                        area.ReassignQuantity = null;
                    }

                    arealst.Add(area);
                }

                areas.Add(el.Id, arealst);
            }
            return areas;
        }





        /// <summary>
        /// Inserts one envelope_order_area row linking the order to the area. It first loads the
        /// whole table so that the adapter has a schema and a select command for the builder to
        /// derive an INSERT from.
        /// </summary>
        private void SaveEnvOrderMailingArea(int order_id, EnvelopsOrderArea eoa)
        {
            string query = @"select * from envelope_order_area order by id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            DataSet ds = new DataSet();
            da.Fill(ds, "envelope_order_area");
            // Creating the SqlCommandBuilder attaches it to the adapter, and that is what supplies
            // the INSERT command used by Update. Without this line, Update would fail for the
            // added row.
            SqlCommandBuilder cmdb = new SqlCommandBuilder(da);
            DataRow dr = ds.Tables["envelope_order_area"].NewRow();
            dr["order_id"] = order_id;
            dr["area_id"] = eoa.Area_id;
            // A null ReassignQuantity is written as DBNull, so the column stores NULL rather than
            // 0. GetEnvelopesDataForEdit then reads it back as null.
            dr["quantity"] = (object)eoa.ReassignQuantity ?? DBNull.Value;
            int x = -1;
            bool r = false;
            // The run-out flag is stored twice: as 1 or 0 in runout and as a boolean in
            // runout_rep. For example, IsRunOut true writes runout = 1 and runout_rep = true.
            if (eoa.IsRunOut)
            {
                x = 1;
                r = true;
            }
            else
            {
                x = 0;
                r = false;
            }
            dr["runout"] = x;
            dr["runout_rep"] = r;
            ds.Tables["envelope_order_area"].Rows.Add(dr);

            // Update only sends rows whose state is Added, so only the new row is inserted. The
            // rows loaded by Fill stay Unchanged.
            da.Update(ds, "envelope_order_area");
        }
        /// <summary>
        /// Loads every envelope order for a header and year from a stored procedure and maps each
        /// row to an EnvelopsOrder. That includes computed fields such as SubTotalWS, DocketStatus,
        /// StatusColour and the parsed drop list.
        /// </summary>
        public List<EnvelopsOrder> GetEnvelopsOrders(int header_id, int year)
        {
            List<EnvelopsOrder> l = new List<EnvelopsOrder>();

            using (SqlConnection sqlConn = new SqlConnection(m_conn_str))
            {

                // The connection is opened explicitly because ExecuteReader needs an open
                // connection. The using block closes it after all rows are mapped.
                sqlConn.Open();
                SqlCommand allcomm = new SqlCommand("GetEnvelopsOrdersByYearandHeaderId", sqlConn);
                allcomm.CommandType = CommandType.StoredProcedure;
                // CommandTimeout is in seconds, so this allows the procedure up to 20 minutes.
                allcomm.CommandTimeout = 1200;
                allcomm.Parameters.Add(new SqlParameter("@Year", year));
                allcomm.Parameters.Add(new SqlParameter("@HeaderId", header_id));
                using (SqlDataReader dt = allcomm.ExecuteReader())
                {
                    DataTable dataTable = new DataTable();
                    // The reader is loaded into a DataTable so that the loop below can address
                    // columns by name and row index.
                    dataTable.Load(dt);
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        EnvelopsOrder en = new EnvelopsOrder();
                        // ParseIntWithDefault returns a nullable int. The .Value calls are used
                        // only where the default passed is 0, while null defaults keep the field
                        // nullable.
                        en.EnvelopeDocketID = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["EnvelopeDocketID"].ToString(), 0).Value;
                        en.PaymentMethod = dataTable.Rows[i]["paymentmethod"].ToString();
                        en.Size = dataTable.Rows[i]["Size"].ToString();
                        en.OrderNum = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["order_num"].ToString(), 0).Value;
                        en.Solo = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["solo"].ToString(), 0);
                        en.AddressedMail = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["AddressedMail"].ToString(), 0);
                        en.MediaDistribution = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["MediaDistribution"].ToString(), 0);
                        en.MOBO = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["MOBO"].ToString(), 0);
                        en.Fulfillment = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["Fulfillment"].ToString(), 0);
                        en.Rate_PO = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["rate_po"].ToString());
                        en.Rate_Solo = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["rate_solo"].ToString());
                        en.Rate_Addr_Mail = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["Rate_Addr_Mail"].ToString());
                        en.Rate_Media_Dist = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["Rate_Media_Dist"].ToString());
                        en.Rate_MOBO = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["Rate_MOBO"].ToString());
                        en.Rate_Fulfillment = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["Rate_Fulfillment"].ToString());
                        en.ArtworkRate = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["ArtworkRate"].ToString());
                        en.Id = Convert.ToInt32(dataTable.Rows[i]["id"].ToString());
                        en.MgrNote = dataTable.Rows[i]["mgrnote"].ToString();
                        en.DesignOpt = dataTable.Rows[i]["DesignOpt"].ToString();
                        en.ModByStr = dataTable.Rows[i]["ModBy"].ToString();
                        en.Code = dataTable.Rows[i]["Code"].ToString();
                        en.InductionMonth = dataTable.Rows[i]["InductionMonth"].ToString();
                        en.payment_type = dataTable.Rows[i]["paymentdisplaytext"].ToString();
                        en.paymentpromotion_type = dataTable.Rows[i]["paymentpromotiontext"].ToString();
                        // The stock description and size are joined as "description (size)". For
                        // example, "Matte" and "9x12" give "Matte (9x12)". A NULL size gives
                        // "Matte ()".
                        en.Stock_desc = dataTable.Rows[i]["description"].ToString() + " (" + dataTable.Rows[i]["Stock_Size"].ToString() + ")";
                        en.TCirculation = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["tcirculation"].ToString(), 0);
                        en.Payment_details_id = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["paymentdetail"].ToString(), null);
                        en.Payment_promotion_id = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["paymentpromotionid"].ToString(), null);
                        en.Stock_id = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["stock_id"].ToString(), 0).Value;
                        en.Quantity = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["totalqty"].ToString(), null);
                        en.Contract_number = dataTable.Rows[i]["contract_number"].ToString();
                        en.Custom_stock = dataTable.Rows[i]["custom_stock"].ToString();
                        en.Rate = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["rate"].ToString());
                        // Hst, Total and DropCost are not read from the row and always start at
                        // zero here.
                        en.Hst = 0.0M;
                        en.SubTotal = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["subtotal"].ToString());
                        en.Total = 0.0M;
                        en.Bill_amount = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["bill_amount"].ToString());
                        en.Bill_date = QueryHelper.ParseDateTimeWithNullDefault(dataTable.Rows[i]["bill_date"].ToString());
                        en.Contract_Date = QueryHelper.ParseDateTimeWithNullDefault(dataTable.Rows[i]["contract_date"].ToString());
                        en.Cheque_number = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["cheque_number"].ToString(), null);
                        en.Shipping = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["shipping"].ToString());
                        en.GIS = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["GIS"].ToString());
                        // Missing amounts count as zero in the difference. For example, subtotal
                        // 500 with GIS 20 gives SubTotalWS 480, and subtotal 500 with a NULL GIS
                        // gives 500.
                        decimal sub_ws = 0, gis = 0;
                        if (!en.GIS.HasValue)
                        {
                            gis = 0;
                        }
                        else
                        {
                            gis = en.GIS.Value;
                        }

                        if (!en.SubTotal.HasValue)
                        {
                            sub_ws = 0;
                        }
                        else
                        {
                            sub_ws = en.SubTotal.Value;
                        }

                        en.DropCost = 0.0M;
                        en.SubTotalWS = sub_ws - gis;
                        en.Date_created = QueryHelper.ParseDateTimeWithNullDefault(dataTable.Rows[i]["date_created"].ToString());
                        en.Date_modified = QueryHelper.ParseDateTimeWithNullDefault(dataTable.Rows[i]["date_modified"].ToString());
                        en.DocketNum = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["DocketNumber"].ToString(), 0);
                        en.UserDocketNum = dataTable.Rows[i]["PrevDockNum"].ToString();
                        en.Status = dataTable.Rows[i]["status"].ToString();
                        en.Reason = dataTable.Rows[i]["reason"].ToString();
                        en.CustSize = dataTable.Rows[i]["custom_stock"].ToString();
                        en.Terms = dataTable.Rows[i]["terms"].ToString();
                        en.EnteredBy = dataTable.Rows[i]["enteredby"].ToString();
                        en.Mailing_id = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["mailing_id"].ToString(), 0).Value;
                        en.ChangeOrder = dataTable.Rows[i]["changeorder"].ToString();
                        // TotalQty is only assigned when totalqty has non-blank text. Otherwise it
                        // keeps whatever value a new EnvelopsOrder starts with. Quantity above is
                        // read from the same column with a null default.
                        if (dataTable.Rows[i]["totalqty"].ToString().Trim() != string.Empty)
                        {
                            en.TotalQty = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["totalqty"].ToString(), 0);
                        }
                        en.Print_only = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["print_only"].ToString(), 0);
                        en.Tracking = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["Tracking"].ToString(), null);
                        // A NULL or unparseable commission becomes 0 rather than null.
                        en.Commission = QueryHelper.ParseNullableDecimal(dataTable.Rows[i]["commission"].ToString()) ?? 0.0M;



                        // Status "C", in any case and with surrounding spaces ignored,
                        // short-circuits to Cancelled. For example, " c " matches. In that case no
                        // legend is computed and no colour is set in this branch.
                        if (en.Status.Trim().ToUpper() == "C")
                        {
                            en.DocketStatus = "Cancelled";

                        }
                        else
                        {

                            // These eleven progress columns are passed as raw text.
                            // GetDocketStatusLegendsNew turns them into one legend name, which the
                            // switch below maps to a colour.
                            var creativeReverion = dataTable.Rows[i]["CreativeRevision"].ToString();
                            var onProof = dataTable.Rows[i]["OnProof"].ToString();
                            var creativeCompleted = dataTable.Rows[i]["CreativeCompleted"].ToString();
                            var creativeReceived = dataTable.Rows[i]["CreativeReceived"].ToString();
                            var approved = dataTable.Rows[i]["Approved"].ToString();
                            var printing = dataTable.Rows[i]["Printing"].ToString();
                            var bindery = dataTable.Rows[i]["Bindery"].ToString();
                            var sentToPrint = dataTable.Rows[i]["SToPrint"].ToString();
                            var apprToPrint = dataTable.Rows[i]["ApprToPrint"].ToString();
                            var mailed = dataTable.Rows[i]["Mailed"].ToString();
                            var deliveryVerified = dataTable.Rows[i]["DelVer"].ToString();
                           
                            en.DocketStatus = GetDocketStatusLegendsNew(creativeReverion, onProof, creativeCompleted, creativeReceived, approved, printing, bindery, sentToPrint, apprToPrint, mailed, deliveryVerified);

                            // Each listed legend gets a fixed brush. A legend text not listed here
                            // leaves StatusColour unassigned. The "Cancelled" case is reached only
                            // if the legend function itself returns it, since status "C" was
                            // handled above.
                            switch (en.DocketStatus)
                            {
                                case "Cancelled":
                                    en.StatusColour = new SolidColorBrush(Colors.Red);
                                    break;
                                case "Received":
                                    en.StatusColour = new SolidColorBrush(Colors.LightGray);
                                    break;
                                case "Ready To Print":
                                    en.StatusColour = new SolidColorBrush(Colors.Orange);
                                    break;
                                case "In Production":
                                    en.StatusColour = new SolidColorBrush(Colors.LightYellow);
                                    break;
                                case "On Proof Depending":
                                    en.StatusColour = new SolidColorBrush(Colors.LightYellow);
                                    break;
                                case "Approved":
                                    en.StatusColour = new SolidColorBrush(Colors.LightBlue);
                                    break;
                                case "Printed":
                                    en.StatusColour = new SolidColorBrush(Colors.Purple);
                                    break;
                                case "Sent To Print":
                                    en.StatusColour = new SolidColorBrush(Colors.Brown);
                                    break;
                                case "In Stock":
                                    en.StatusColour = new SolidColorBrush(Colors.Green);
                                    break;
                                case "Ready To Print/Mail":
                                    en.StatusColour = new SolidColorBrush(Colors.Orange);
                                    break;
                                case "Mailed":
                                    en.StatusColour = new SolidColorBrush(Colors.Blue);
                                    break;
                                case "Delivery Verified":
                                    en.StatusColour = new SolidColorBrush(Colors.DarkGreen);
                                    break;
                                case "ERROR":
                                    en.StatusColour = new SolidColorBrush(Colors.HotPink);
                                    break;
                                case "REAPPROVED":
                                    en.StatusColour = new SolidColorBrush(Colors.Orange);
                                    break;
                                case "":
                                    en.StatusColour = new SolidColorBrush(Colors.Green);
                                    break;
                            }
                        }
                        // A blank franchise_rate gives null. Otherwise the trimmed text is
                        // converted with Convert.ToDecimal, which throws on non-numeric text and
                        // so ends the whole load.
                        var rate = dataTable.Rows[i]["franchise_rate"].ToString();
                        if (rate.Trim() == string.Empty)
                        {
                            en.FranchiseRate = null;
                        }
                        else
                        {
                            en.FranchiseRate = Convert.ToDecimal(rate.Trim());
                        }
                        en.BookingType = dataTable.Rows[i]["BookingType"].ToString();
                        en.BookingTypeID = QueryHelper.ParseIntWithDefault(dataTable.Rows[i]["BookingTypeID"].ToString(), 0).Value;
                        en.TrackNumber = dataTable.Rows[i]["TrackNumber"].ToString();
                        en.QRCode = dataTable.Rows[i]["QRCode"].ToString();
                        en.ArtNotes = dataTable.Rows[i]["ArtNotes"].ToString();
                        en.CustomQuote = dataTable.Rows[i]["CustomQuote"].ToString();

                        // DocketDrops holds drop records separated by semicolons, each with fields
                        // separated by commas. An empty value means the docket has no drops.
                        var drops = dataTable.Rows[i]["DocketDrops"].ToString();

                        if (drops == String.Empty)
                        {
                            // With no drops, IsInsertAMF is set to true and the order keeps the
                            // legend status and colour chosen above.
                            en.SoloDocketStatus = "";
                            en.EnvelopeDocketDropDTO = new List<DocketDropDTO>();
                            en.IsInsertAMF = true;
                        }
                        else
                        {
                            en.IsInsertAMF = false;
                            List<string> dropsList = new List<string>();
                            dropsList = drops.Split(new char[] { ';' }).ToList();
                            en.EnvelopeDocketDropDTO = new List<DocketDropDTO>();
                            foreach (var item in dropsList)
                            {
                                List<string> dropData = new List<string>();
                                // Each drop record must have at least 21 comma-separated fields.
                                // Fewer fields, or non-integer text in a numeric field, throws
                                // here. That happens outside the try below, so it aborts the whole
                                // method.
                                dropData = item.Split(new char[] { ',' }).ToList();
                                
                              
                                // Field positions are fixed. Position 0 is the drop id, positions
                                // 1 to 15 and 20 are flags where only "1" means true, 16 and 17
                                // are the distribution approval status id and text, and 18 and 19
                                // are the solo drop type and quantity. DocketNum was parsed with a
                                // default of 0 above, so .Value is used here.
                                DocketDropDTO ddd = new DocketDropDTO
                                {
                                    Docket = en.DocketNum.Value,
                                    DropId = dropData[0],
                                    HasJiraId = (int.Parse(dropData[1]) == 1),
                                    ArtApprovalChecked = (int.Parse(dropData[2]) == 1),
                                    DropAccApprPrintChecked = (int.Parse(dropData[3]) == 1),
                                    DropAccApprMailChecked = (int.Parse(dropData[4]) == 1),
                                    DropAcctApprCreditChecked = (int.Parse(dropData[5]) == 1),
                                    DropOnRunChecked = (int.Parse(dropData[6]) == 1),
                                    DropPrinted = (int.Parse(dropData[7]) == 1),
                                    DropADSChecked = (int.Parse(dropData[8]) == 1),
                                    DropSOMChecked = (int.Parse(dropData[9]) == 1),
                                    DropShippedChecked = (int.Parse(dropData[10]) == 1),
                                    DelVerChecked = (int.Parse(dropData[11]) == 1),
                                    DropCancelled = (int.Parse(dropData[12]) == 1),
                                    DropTobeRecycled = (int.Parse(dropData[13]) == 1),
                                    DropOnHold = (int.Parse(dropData[14]) == 1),
                                    DropRecycled = (int.Parse(dropData[15]) == 1),
                                    DistributionApprovalStatusId = int.Parse(dropData[16]),
                                    DistributionApprovalStatus = dropData[17],
                                    SoloDropTypeId = int.Parse(dropData[18]),
                                    SoloDropQty = int.Parse(dropData[19]),
                                    DropExpired = (int.Parse(dropData[20]) == 1)
                                };
                               
                                en.EnvelopeDocketDropDTO.Add(ddd);
                            }

                            //Status overwrite
                            try
                            {
                                string state = "";
                                // When drops exist, the workflow state machine built from them
                                // replaces the legend-based DocketStatus and colour. The docket
                                // number is passed as text.
                                DirectMailDocket workflowDocket = new DirectMailDocket(en.DocketNum.ToString());
                                workflowDocket.Initialize(en.EnvelopeDocketDropDTO);
                                var dmState = workflowDocket.getState();
                                state = dmState.Name.ToUpper();

                                en.SoloDocketStatus = state;
                                en.DocketStatus = en.SoloDocketStatus;
                                en.StatusColour = new SolidColorBrush(dmState.Colour);
                                // The workflow colour is shown at half opacity. For example, a
                                // state colour of red becomes a semi-transparent red brush.
                                en.StatusColour.Opacity = 0.5;

                                en.StatusTooltip = dmState.ActionRequired;
                            }
                            catch(Exception e)
                            {
                            }
                        }

                        l.Add(en);
                    }
                }

            }
            return l;
        }

        /// <summary>
        /// Loads all publications sorted by name. A NULL or non-numeric company_id becomes 0.
        /// </summary>
        public List<EnvelopsPublication> GetEnvelopsPublications()
        {
            List<EnvelopsPublication> l = new List<EnvelopsPublication>();
            string query = @"select * from envelope_publications order by name";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            da.Fill(dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                EnvelopsPublication en = new EnvelopsPublication();
                en.Id = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                en.Name = dt.Rows[i]["name"].ToString();
                en.Active = dt.Rows[i]["active"].ToString();
                en.Shortname = dt.Rows[i]["shortname"].ToString();
                int cmmpId;
                try
                {
                    cmmpId = Convert.ToInt32(dt.Rows[i]["company_id"].ToString());
                }
                catch
                {
                    cmmpId = 0;
                }
                en.CompanyId = cmmpId;
                l.Add(en);
            }
            return l;
        }
        /// <summary>
        /// Expects exactly the mailing row for the id. If no row matches, Rows[0] throws. If
        /// mailingyear is NULL, the conversion of the empty string throws.
        /// </summary>
        public int GetMailingYearByID(int mailing_id)
        {
            string query = "select mailingyear from envelope_mailing where id = @mailing_id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@mailing_id", mailing_id);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return Convert.ToInt32(dt.Rows[0]["mailingyear"].ToString());
        }
        /// <summary>
        /// Returns the name of the publication linked to the mailing. A mailing with no matching
        /// publication gives an empty string through the left join, but an unknown mailing id
        /// throws on Rows[0].
        /// </summary>
        public string GetEnvPublicationNameByMailingId(int id)
        {
            String query = @"select ep.name as pubname from envelope_mailing left join envelope_publications ep on ep.id = publicationid where envelope_mailing.id = @id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@id", id);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            return dt.Rows[0]["pubname"].ToString();
        }
        /// <summary>
        /// Runs the same lookup as GetEnvPublicationNameByMailingId. It differs in returning an
        /// empty string when the mailing id matches no row, instead of throwing.
        /// </summary>
        public string GetPublNameByMailingID(int mailing_id)
        {
            string query = @"select publ.name as PName from envelope_mailing left join envelope_publications publ on publ.id = publicationid where envelope_mailing.id = @mailing_id";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(query, conn);
            cmd.Parameters.AddWithValue("@mailing_id", mailing_id);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            string output = "";
            if (dt.Rows.Count > 0)
            {
                output = dt.Rows[0]["PName"].ToString();
            }
            return output;
        }
       

        /// <summary>
        /// New dockets are inserted first, and each returned id is then used to write the status,
        /// the order link and the mailing link. That order matters because the later inserts need
        /// the new id. Modified dockets are updated in place, and their status is written again
        /// only when StatusModified is set.
        /// </summary>
        public void SaveDockets(List<DocksDTO> new_dockets, List<DocksDTO> mod_dockets)
        {
            foreach (DocksDTO ddto in new_dockets)
            {
                int dock_id = SaveNewDockets(ddto);
                SaveDocketStatus(dock_id, ddto);
                SaveDocketOrder(dock_id, ddto);
                SaveDocketMailing(dock_id, ddto);
            }

            foreach (DocksDTO ddto in mod_dockets)
            {
                UpdateDockets(ddto.Id, ddto);
                if (ddto.StatusModified)
                {
                    SaveDocketStatus(ddto.Id, ddto);
                }
            }
        }

        /// <summary>
        /// Inserts one envelope_docket_mailing row linking the docket id to ddto.docket_mailing_id.
        /// It uses the same load, build and update steps as the other inserts: the command builder
        /// must exist before Update.
        /// </summary>
        private void SaveDocketMailing(int dock_id, DocksDTO ddto)
        {
            string query = @"select * from envelope_docket_mailing";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            DataSet ds = new DataSet();
            da.Fill(ds, "envelope_docket_mailing");
            SqlCommandBuilder cmdb = new SqlCommandBuilder(da);
            DataRow dr = ds.Tables["envelope_docket_mailing"].NewRow();
            dr["docketID"] = dock_id;
            dr["mailingID"] = ddto.docket_mailing_id;
            ds.Tables["envelope_docket_mailing"].Rows.Add(dr);
            da.Update(ds, "envelope_docket_mailing");
        }

        /// <summary>
        /// Inserts one envelope_docket_order row linking the docket id to ddto.docket_order_id. The
        /// whole table is loaded only to give the adapter a schema and a source for the generated
        /// INSERT.
        /// </summary>
        private void SaveDocketOrder(int dock_id, DocksDTO ddto)
        {
            string query = @"select * from envelope_docket_order";
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(query, conn));
            DataSet ds = new DataSet();
            da.Fill(ds, "envelope_docket_order");
            SqlCommandBuilder cmdb = new SqlCommandBuilder(da);
            DataRow dr = ds.Tables["envelope_docket_order"].NewRow();
            dr["docketID"] = dock_id;
            dr["orderID"] = ddto.docket_order_id;
            ds.Tables["envelope_docket_order"].Rows.Add(dr);
            da.Update(ds, "envelope_docket_order");
        }
        #endregion

    }
}
