/*
 * Writes envelope-docket and envelope-order changes for an order's mailings to SQL Server. A
 * private method copies an existing EnvelopeDocket row, found by docket number, into a new row for
 * one mailing and inserts it through a data adapter. Three public methods walk parallel
 * per-mailing lists and run one UPDATE per mailing against EnvelopeDocket rows keyed by order and
 * mailing id. UpdateIndivFin rewrites rates, payment fields and totals in envelope_order. Each
 * update method keeps one connection open for its whole loop, and every list is read by the same
 * index as the order list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Automation.Provider;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Copies the first EnvelopeDocket row found for dock_num into a new row tied to order_id
        /// and mailing_id. The flags, dates and design fields come from the arguments instead, and
        /// the new row is then inserted. If no docket has that number, Rows[0] throws before
        /// anything is written.
        /// </summary>
        private void UpdateDocksAfterAddMailings(int index, int dock_num, int order_id, int mailing_id, bool is_inv, int inv
            ,bool isBanner, int banner_ind, DateTime? po_date, int designOpt_id, int soloCampArea_id)
        {
            //is_inv - дескриптор инвентори (true) или shop_order 
            //inv - TEAM_T.INVENTORY дескриптор изъятия с инвентори (1) или без (0)
            String JOB_NUMBER_STR = "select top 1 * from EnvelopeDocket where DocketNumber = " + dock_num.ToString();

            DataTable BinderyTable = new DataTable();
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            // Fill opens and closes the connection by itself, which is why it is never opened
            // here.
            SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(JOB_NUMBER_STR, myConnection));
            DataSet myDataSet = new DataSet();
            myCommand.Fill(myDataSet, "EnvelopeDocket");
            // The builder attaches to the adapter and supplies the INSERT command that Update runs
            // at the end, so it must exist before that call.
            SqlCommandBuilder myCommandBuilder = new SqlCommandBuilder(myCommand);

            String Name = myDataSet.Tables["EnvelopeDocket"].Rows[0]["Name"].ToString();
            DateTime? Date;
            // A DBNull column becomes an empty string, which Convert.ToDateTime rejects, so null
            // and unparsable dates both end up null. The same pattern repeats for each date below.
            try { Date = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["Date"].ToString()); }
            catch { Date = null; }

            DateTime? PO_Ready;
            try { PO_Ready = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["PO_Ready"].ToString()); }
            catch { PO_Ready = null; }

            // StockID has no fallback: a null or non-numeric value throws here.
            int StockID = Convert.ToInt32(myDataSet.Tables["EnvelopeDocket"].Rows[0]["StockID"].ToString());
            String Instructions = myDataSet.Tables["EnvelopeDocket"].Rows[0]["Instructions"].ToString();
            String EMail = myDataSet.Tables["EnvelopeDocket"].Rows[0]["EMail"].ToString();

            DateTime? ArtSignOff;
            try { ArtSignOff = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["ArtSignOff"].ToString()); }
            catch { ArtSignOff = null; }

            DateTime? ArtOutput;
            try { ArtOutput = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["ArtOutput"].ToString()); }
            catch { ArtOutput = null; }

            DateTime? ArtFinal;
            try { ArtFinal = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["ArtFinal"].ToString()); }
            catch { ArtFinal = null; }

            String ArtRecNotes = myDataSet.Tables["EnvelopeDocket"].Rows[0]["ArtRecNotes"].ToString();

            DateTime? RecOn;
            try { RecOn = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["RecOn"].ToString()); }
            catch { RecOn = null; }

            String ArtSentNotes = myDataSet.Tables["EnvelopeDocket"].Rows[0]["ArtSentNotes"].ToString();

            DateTime? SentOn;
            try { SentOn = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["SentOn"].ToString()); }
            catch { SentOn = null; }

            String Sheets = myDataSet.Tables["EnvelopeDocket"].Rows[0]["Sheets"].ToString();
            String MMailing = myDataSet.Tables["EnvelopeDocket"].Rows[0]["MMailing"].ToString();
            String Location = myDataSet.Tables["EnvelopeDocket"].Rows[0]["Location"].ToString();

            int Quantity;
            // An empty or non-numeric quantity becomes 0 instead of throwing.
            try { Quantity = Convert.ToInt32(myDataSet.Tables["EnvelopeDocket"].Rows[0]["Quantity"].ToString()); }
            catch { Quantity = 0; }

            bool? NonActive = myDataSet.Tables["EnvelopeDocket"].Rows[0]["NonActive"] as bool?;

            DateTime? DateCreated;
            try { DateCreated = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["DateCreated"].ToString()); }
            catch { DateCreated = null; }

            DateTime? DateModified;
            try { DateModified = Convert.ToDateTime(myDataSet.Tables["EnvelopeDocket"].Rows[0]["DateModified"].ToString()); }
            catch { DateModified = null; }

            String size = myDataSet.Tables["EnvelopeDocket"].Rows[0]["Size"].ToString();

            // The new row uses the same table schema, so the column names match the source row,
            // and the source row itself is left unchanged.
            DataRow row = myDataSet.Tables["EnvelopeDocket"].NewRow();
            row["Name"] = Name;
            row["DocketMailingID"] = mailing_id;
            row["DocketOrderID"] = order_id;
            // Nulls must be written as DBNull.Value, because a DataRow rejects a plain null.
            if (Date == null) row["Date"] = DBNull.Value;
            else row["Date"] = Date;
            if (PO_Ready == null) row["PO_Ready"] = DBNull.Value;
            else row["PO_Ready"] = PO_Ready;

            row["StockID"] = StockID;
            row["Instructions"] = Instructions;
            row["Email"] = EMail;

            if (ArtSignOff == null) row["ArtSignOff"] = DBNull.Value;
            else row["ArtSignOff"] = ArtSignOff;

            if (ArtOutput == null) row["ArtOutput"] = DBNull.Value;
            else row["ArtOutput"] = ArtOutput;

            if (ArtFinal == null) row["ArtFinal"] = DBNull.Value;
            else row["ArtFinal"] = ArtFinal;
            row["ArtRecNotes"] = ArtRecNotes;

            if (RecOn == null) row["RecOn"] = DBNull.Value;
            else row["RecOn"] = RecOn;

            row["ArtSentNotes"] = ArtSentNotes;

            if (SentOn == null) row["SentOn"] = DBNull.Value;
            else row["SentOn"] = SentOn;

            row["Sheets"] = Sheets;
            row["MMailing"] = MMailing;
            row["Location"] = Location;
            row["Quantity"] = Quantity;
            // The copy is always written as active.
            row["NonActive"] = false;

            if (DateCreated == null) row["DateCreated"] = DBNull.Value;
            else row["DateCreated"] = DateCreated;

            if (DateModified == null) row["DateModified"] = DBNull.Value;
            else row["DateModified"] = DateModified;

            row["Size"] = size;
            // The new row keeps the same docket number as the source, so one docket number can end
            // up with several rows, one per order and mailing.
            row["DocketNumber"] = dock_num;
            //если мы используем в качестве материала инвентори, то флаг IsInventory "True" иначе "False"
            if (is_inv) row["IsInventory"] = "True";
            else row["IsInventory"] = "False";

            // banner_ind 0 gives the string False and 1 gives True; any other value, such as 2 or
            // -1, leaves Banner null.
            if (banner_ind == 0) row["Banner"] = "False";
            else if (banner_ind == 1) row["Banner"] = "True";
            else row["Banner"] = DBNull.Value;
           
            row["Inventory"] = inv;
            // A missing po_date is stored as DBNull.
            if (po_date == null) row["UpdatedSoloReqDate"] = DBNull.Value;
            else row["UpdatedSoloReqDate"] = po_date;

            row["designOpt_id"] = designOpt_id;
            row["SoloCampArea_id"] = soloCampArea_id;

            // Artwork is charged only for a design option 4 mailing whose index is above 1. For
            // example, index 1 gives 0 and index 2 gives 50.
            Int32 ArtworkRate = 50;
            if (index > 1 && designOpt_id == 4) {
                row["ArtworkRate"] = ArtworkRate;
            }
            else {
                row["ArtworkRate"] = 0;
            }

            myDataSet.Tables["EnvelopeDocket"].Rows.Add(row);
            // Update inserts the single added row using the builder's INSERT.
            myCommand.Update(myDataSet, "EnvelopeDocket");
        }
       
        /// <summary>
        /// For each mailing in l_o, rewrites the docket rows of this order with stock, bindery
        /// instruction, inventory and banner flags, design option, campaign area, artwork rate,
        /// booking type, requested and early dates, ASAP and, optionally, weight. Each mailing is a
        /// separate UPDATE on one shared connection with no transaction, so if a later mailing
        /// fails, the earlier ones stay written.
        /// </summary>
        public void UpdateDocketsAfterOrderModifies(int order_id, List<EnvelopsOrder> l_o, List<bool> is_inv_l,List<int> inv_l, List<bool> is_banner_l
            , List<Int32> banners_ind, List<DatePicker> po_list, List<DatePicker> earlydate_list, List<Boolean> is_asap_l, List<Int32> designOpt_l, List<Int32> soloCampArea_l, Int32 bookingType_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            // Opened once before the loop and reused by every UPDATE; both the normal and the
            // error exit below close it.
            myConnection.Open();

            for (int j = 0;j<l_o.Count;j++)
            {
                try
                {
                    int stock_id = l_o[j].Stock_id;

                    // The flags become SQL literal text ('True', 'False' or null) that later
                    // replaces the @isinv and @isban tokens in the query.
                    string is_inv; if (is_inv_l[j] == true) is_inv = "'True'"; else is_inv = "'False'";
                    string is_banner; if (banners_ind[j] == 0) is_banner = "'False'"; else if (banners_ind[j] == 1) is_banner = "'True'"; else is_banner = "null";
                  
                    // The bindery id decides which of the two statement texts is built below.
                    int BinderyID = GetBinderyID(stock_id.ToString());
                    string query = "";

                    // The command is reused for every mailing, so the previous mailing's
                    // parameters must be cleared, or names like @po_value would be added twice.
                    myCommand.Parameters.Clear();
                    string po = ""; string earlydate = ""; string asap = "";
                    // A chosen date becomes the real parameter @po_value, while an empty picker
                    // writes null into the column. The assignment text built here later replaces
                    // @podateparam.
                    if (po_list[j].SelectedDate == null) po = " UpdatedSoloReqDate = null "; else { po = " UpdatedSoloReqDate = @po_value "; myCommand.Parameters.AddWithValue("@po_value", po_list[j].SelectedDate.Value); }
                    if (earlydate_list[j].SelectedDate == null) earlydate = " SoloEarlyDate = null "; else { earlydate = " SoloEarlyDate = @early_value "; myCommand.Parameters.AddWithValue("@early_value", earlydate_list[j].SelectedDate.Value); }
                    if (is_asap_l[j] == true) asap = "'True'"; else asap = "'False'";

                    Int32 designOpt = designOpt_l[j];
                    Int32 soloCampArea = soloCampArea_l[j];

                    Int32 ArtworkRate = 0;
                    // The first mailing never gets an artwork rate; later design option 4 mailings
                    // get 50. For example, three mailings that are all option 4 give 0, 50 and 50.
                    if (j > 0 && designOpt == 4) { ArtworkRate = 50; }
               

                    // When GetBinderyID returns -1, the statement sets BinderyInstrID to null;
                    // otherwise it writes the returned id.
                    if (BinderyID != -1) {
                        query = "Update EnvelopeDocket set bookingType_id = "+ bookingType_id.ToString() + " ,SoloCampArea_id = " + soloCampArea.ToString() +" ,designOpt_id = " + designOpt.ToString() + " , ArtworkRate = " + ArtworkRate.ToString() + " , stockid = " + stock_id.ToString() + ", BinderyInstrID = " + BinderyID.ToString() + ", Inventory = " + inv_l[j].ToString() + ", IsInventory = @isinv, Banner = @isban, @podateparam, @earlydateparam, ASAP = @isasap ";
                    }
                    else {
                        query = "Update EnvelopeDocket set bookingType_id = "+bookingType_id.ToString() + " ,SoloCampArea_id = " + soloCampArea.ToString() +" ,designOpt_id = " + designOpt.ToString() + " , ArtworkRate = " + ArtworkRate.ToString() + ", stockid = " + stock_id.ToString() + ", Inventory = " + inv_l[j].ToString() + ", IsInventory = @isinv,  BinderyInstrID = null, Banner = @isban, @podateparam, @earlydateparam, ASAP = @isasap ";
                    }
                    //обновление веса
                    if (l_o[j].Weight > 0) {
                        // Weight is set only when positive, so a zero or negative weight leaves
                        // the stored value as it was.
                        query = query + ",Weight=@weight_value";
                        myCommand.Parameters.AddWithValue("@weight_value", l_o[j].Weight);
                    }

                    // The filter matches every docket row with this order and mailing id, not just
                    // one.
                    query = query + " where DocketOrderID = " + order_id.ToString() + " and DocketMailingID = " + l_o[j].Mailing_id.ToString();
                    // The tokens are swapped for literal SQL text before execution, and only
                    // @po_value, @early_value and @weight_value stay as bound parameters. For
                    // example, with no early date, @earlydateparam becomes " SoloEarlyDate = null
                    // ".
                    query = query.Replace("@isinv", is_inv);
                    query = query.Replace("@isban", is_banner);
                    query = query.Replace("@podateparam", po);
                    query = query.Replace("@earlydateparam", earlydate);
                    query = query.Replace("@isasap", asap);

                    myCommand.CommandText = query;
                    myCommand.ExecuteNonQuery();
                }
                catch
                {
                    // Closes the shared connection before passing the error up; rows already
                    // updated for earlier mailings are not rolled back.
                    myConnection.Close();
                    throw;
                }
            }


            myConnection.Close();
        }


        /// <summary>
        /// Runs the same per-mailing UPDATE as UpdateDocketsAfterOrderModifies, and also sets
        /// DueDate from due_list, which is indexed like the other lists. bookingType_id may be null
        /// here.
        /// </summary>
        public void UpdateDocketsAfterOrderModifieswithDueDate(int order_id, List<EnvelopsOrder> l_o, List<bool> is_inv_l, List<int> inv_l, List<bool> is_banner_l
            , List<Int32> banners_ind, List<DatePicker> po_list, List<DatePicker> earlydate_list, List<Boolean> is_asap_l, List<Int32> designOpt_l, List<Int32> soloCampArea_l, Int32? bookingType_id, List<DatePicker> due_list)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            for (int j = 0; j < l_o.Count; j++)
            {
                try
                {
                    int stock_id = l_o[j].Stock_id;

                    string is_inv; if (is_inv_l[j] == true) is_inv = "'True'"; else is_inv = "'False'";
                    string is_banner; if (banners_ind[j] == 0) is_banner = "'False'"; else if (banners_ind[j] == 1) is_banner = "'True'"; else is_banner = "null";

                    int BinderyID = GetBinderyID(stock_id.ToString());
                    string query = "";

                    myCommand.Parameters.Clear();
                    string po = ""; string duedate = ""; string earlydate = ""; string asap = "";
                    if (po_list[j].SelectedDate == null) po = " UpdatedSoloReqDate = null "; else { po = " UpdatedSoloReqDate = @po_value "; myCommand.Parameters.AddWithValue("@po_value", po_list[j].SelectedDate.Value); }
                    // Uses the same pattern as the requested date: a chosen due date is bound as
                    // @due_value, and an empty picker writes null.
                    if (due_list[j].SelectedDate == null) duedate = " DueDate = null "; else { duedate = " DueDate = @due_value "; myCommand.Parameters.AddWithValue("@due_value", due_list[j].SelectedDate.Value); }
                    if (earlydate_list[j].SelectedDate == null) earlydate = " SoloEarlyDate = null "; else { earlydate = " SoloEarlyDate = @early_value "; myCommand.Parameters.AddWithValue("@early_value", earlydate_list[j].SelectedDate.Value); }
                    if (is_asap_l[j] == true) asap = "'True'"; else asap = "'False'";

                    Int32 designOpt = designOpt_l[j];
                    Int32 soloCampArea = soloCampArea_l[j];

                    Int32 ArtworkRate = 0;
                    if (j > 0 && designOpt == 4) { ArtworkRate = 50; }


                    if (BinderyID != -1) {
                        // A set bookingType_id is written as its number and an unset one as the
                        // SQL literal null, so the column is cleared.
                        query = "Update EnvelopeDocket set bookingType_id = " + (bookingType_id.HasValue ? bookingType_id.ToString() : "null") + " ,SoloCampArea_id = " + soloCampArea.ToString() +" ,designOpt_id = " + designOpt.ToString() + " , ArtworkRate = " + ArtworkRate.ToString() + " , stockid = " + stock_id.ToString() + ", BinderyInstrID = " + BinderyID.ToString() + ", Inventory = " + inv_l[j].ToString() + ", IsInventory = @isinv, Banner = @isban, @podateparam, @duedateparam, @earlydateparam, ASAP = @isasap ";
                    }
                    else
                    {
                        query = "Update EnvelopeDocket set bookingType_id = " + (bookingType_id.HasValue ? bookingType_id.ToString() : "null") + " ,SoloCampArea_id = " + soloCampArea.ToString() + " ,designOpt_id = " + designOpt.ToString() + " , ArtworkRate = " + ArtworkRate.ToString() + ", stockid = " + stock_id.ToString() + ", Inventory = " + inv_l[j].ToString() + ", IsInventory = @isinv,  BinderyInstrID = null, Banner = @isban, @podateparam, @duedateparam, @earlydateparam, ASAP = @isasap ";
                    }
                    //обновление веса
                    if (l_o[j].Weight > 0) {
                        query = query + ",Weight=@weight_value";
                        myCommand.Parameters.AddWithValue("@weight_value", l_o[j].Weight);
                    }

                    query = query + " where DocketOrderID = " + order_id.ToString() + " and DocketMailingID = " + l_o[j].Mailing_id.ToString();
                    query = query.Replace("@isinv", is_inv);
                    query = query.Replace("@isban", is_banner);
                    query = query.Replace("@podateparam", po);
                    // Each token in the text must be replaced; otherwise SQL Server would see an
                    // undeclared variable and reject the statement.
                    query = query.Replace("@duedateparam", duedate);
                    query = query.Replace("@earlydateparam", earlydate);
                    query = query.Replace("@isasap", asap);
                    myCommand.CommandText = query;
                    // Runs on the shared open connection; any error goes to the catch below.
                    myCommand.ExecuteNonQuery();
                }
                catch
                {
                    myConnection.Close();
                    throw;
                }
            }


            myConnection.Close();
        }

        /// <summary>
        /// A banner-only variant: Banner is always written as 'True', BannerEnum comes from
        /// bannerEnums_l, and only the requested date is set. No due date, early date or ASAP is
        /// written.
        /// </summary>
        public void UpdateDocketsAfterOrderModifieswithDueDateMoreBanner(int order_id, List<EnvelopsOrder> l_o, List<bool> is_inv_l, List<int> inv_l, List<bool> is_banner_l
            , List<Int32> banners_ind, List<Int32> bannerEnums_l, List<DatePicker> po_list, List<Int32> designOpt_l, List<Int32> soloCampArea_l, Int32? bookingType_id)
        {
            SqlConnection myConnection = new SqlConnection(m_conn_str);
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = myConnection;
            myConnection.Open();

            for (int j = 0; j < l_o.Count; j++)
            {
                try
                {
                    int stock_id = l_o[j].Stock_id;

                    string is_inv; if (is_inv_l[j] == true) is_inv = "'True'"; else is_inv = "'False'";
                    string is_banner = "'True'";
                    int bannerEnum;
                    // When bannerEnums_l is shorter than l_o, the index throws and is caught here,
                    // so that mailing gets BannerEnum 3 instead of failing.
                    try{
                        bannerEnum = bannerEnums_l[j];
                    }
                    catch(Exception)
                    {
                        bannerEnum = 3;
                    }

                    int BinderyID = GetBinderyID(stock_id.ToString());
                    string query = "";

                    myCommand.Parameters.Clear();
                    string po = "";
                    if (po_list[j].SelectedDate == null) po = " UpdatedSoloReqDate = null "; else { po = " UpdatedSoloReqDate = @po_value "; myCommand.Parameters.AddWithValue("@po_value", po_list[j].SelectedDate.Value); }
                    Int32 designOpt = designOpt_l[j];
                    Int32 soloCampArea = soloCampArea_l[j];


                    Int32 ArtworkRate = 0;
                    // The artwork rule is the same as in the other update methods: 50 only for
                    // option 4 mailings after the first.
                    if (j > 0 && designOpt == 4) { ArtworkRate = 50; }



                    if (BinderyID != -1) {
                        query = "Update EnvelopeDocket set bookingType_id = " + (bookingType_id.HasValue ? bookingType_id.ToString() : "null") + " ,SoloCampArea_id = " + soloCampArea.ToString() +" , designOpt_id = " + designOpt.ToString() + " , ArtworkRate = " + ArtworkRate.ToString() + " , stockid = " + stock_id.ToString() + ", BinderyInstrID = " + BinderyID.ToString() + ", Inventory = " + inv_l[j].ToString() + ", IsInventory = @isinv, Banner = @isban,  BannerEnum= @bannerEnum,  @podateparam ";
                    }
                    else
                    {
                       query = "Update EnvelopeDocket set bookingType_id = " + (bookingType_id.HasValue ? bookingType_id.ToString() : "null") + " ,SoloCampArea_id = " + soloCampArea.ToString() +" , designOpt_id = " + designOpt.ToString() + " , ArtworkRate = " + ArtworkRate.ToString() + ", stockid = " + stock_id.ToString() + ", Inventory = " + inv_l[j].ToString() + ", IsInventory = @isinv,  BinderyInstrID = null, Banner = @isban,  BannerEnum= @bannerEnum, @podateparam";
                    }
                    //обновление веса
                    if(l_o[j].Weight > 0){
                        query = query + ",Weight=@weight_value";
                        myCommand.Parameters.AddWithValue("@weight_value", l_o[j].Weight);
                    }

                    query = query + " where DocketOrderID = " + order_id.ToString() + " and DocketMailingID = " + l_o[j].Mailing_id.ToString();
                    query = query.Replace("@isinv", is_inv);
                    query = query.Replace("@isban", is_banner);
                    // The enum is written into the text as a plain number.
                    query = query.Replace("@bannerEnum", bannerEnum.ToString());
                    query = query.Replace("@podateparam", po);
                    myCommand.CommandText = query;
                    myCommand.ExecuteNonQuery();
                }
                catch
                {
                    myConnection.Close();
                    // Closes the connection and rethrows; mailings already updated stay written.
                    throw;
                }
            }

            myConnection.Close();
        }

        /// <summary>
        /// For each mailing in eolist, loads that mailing's envelope_order rows for this order and
        /// overwrites their rates, payment fields, status and totals from the matching DTO in
        /// indiv_list, then saves them. Each mailing uses its own adapter and connection, so a
        /// failure leaves earlier mailings saved.
        /// </summary>
        public void UpdateIndivFin(int order_id, EnvelopsOrder eo, List<EnvelopsOrder> eolist, List<IndividualMailingFinDTO> indiv_list)
        {
            decimal ship;
            if (eo.Shipping.HasValue) ship = eo.Shipping.Value;
            
            //обновление стоимости материала в таблице EnvelopesOrder
            for (int i = 0; i < eolist.Count; i++)
            {
                int mailing_id = eolist[i].Mailing_id;

                String SQLORDERS_STR = "select * from envelope_order where order_num = " + order_id.ToString() + " and mailing_id = " + mailing_id.ToString();
                DataTable myTable = new DataTable();
                SqlConnection myConnection = new SqlConnection(m_conn_str);
                SqlDataAdapter myCommand = new SqlDataAdapter(new SqlCommand(SQLORDERS_STR, myConnection));
                DataSet myDataSet = new DataSet();
                myCommand.Fill(myDataSet, "envelope_order");
                // The builder generates the UPDATE that the adapter runs, which SqlCommandBuilder
                // can do only when the select returns a primary key or unique column.
                SqlCommandBuilder myCommandBuilder = new SqlCommandBuilder(myCommand); 
                
                for (int j = 0; j < myDataSet.Tables["envelope_order"].Rows.Count; j++)
                {
  

                    // Looks the DTO up by mailing id, and the first match wins. With no match,
                    // FirstOrDefault returns null and the next line throws.
                    IndividualMailingFinDTO indivfinDTO = indiv_list.Where(p => p.mailing_id == mailing_id).FirstOrDefault();
                 
                    myDataSet.Tables["envelope_order"].Rows[j]["rate"] = indivfinDTO.ratez;
                    myDataSet.Tables["envelope_order"].Rows[j]["rate_po"] = indivfinDTO.rate_po;
                    myDataSet.Tables["envelope_order"].Rows[j]["rate_solo"] = indivfinDTO.rate_solo;
                    // A null franchise rate clears the column to DBNull.
                    if (indivfinDTO.FranchiseRate == null) myDataSet.Tables["envelope_order"].Rows[j]["franchise_rate"] = DBNull.Value;
                    else myDataSet.Tables["envelope_order"].Rows[j]["franchise_rate"] = indivfinDTO.FranchiseRate;
                    // Payment fields are written only when the DTO has a value, so a null keeps
                    // what the row already holds.
                    if (indivfinDTO.ptype != null)
                        myDataSet.Tables["envelope_order"].Rows[j]["paymentdetail"] = indivfinDTO.ptype;
                    if (indivfinDTO.pptype != null)
                        myDataSet.Tables["envelope_order"].Rows[j]["paymentpromotionid"] = indivfinDTO.pptype;
                    if (indivfinDTO.pmethod != null)
                        myDataSet.Tables["envelope_order"].Rows[j]["PaymentMethodID"] = indivfinDTO.pmethod;


                    myDataSet.Tables["envelope_order"].Rows[j]["subtotal"] = indivfinDTO.maling_subtotal;
                    //обновляем общую стоимость
                    //получим по отдельности доставку, subtotal, hst, thus total
                    decimal _ship = indivfinDTO.shipping;
                    // maling_subtotal already includes shipping, so shipping is taken out, tax is
                    // applied to subtotal plus shipping, and the total adds everything back. For
                    // example, with a subtotal of 200, shipping of 20 and an hst of 13, _subtotal
                    // is 180, the tax is (180+20)*13/100 = 26, and the total is 226.
                    decimal _subtotal = indivfinDTO.maling_subtotal - _ship;
                    decimal _hst = ((_subtotal + _ship) * indivfinDTO.hst/100);
                    myDataSet.Tables["envelope_order"].Rows[j]["total"] = _subtotal + _ship + _hst;
                    // The hst column keeps the percentage, not the tax amount.
                    myDataSet.Tables["envelope_order"].Rows[j]["hst"] = indivfinDTO.hst;
                    // A null status is stored as an empty string, and the DTO itself is changed to
                    // match.
                    if (indivfinDTO.mailing_status == null) indivfinDTO.mailing_status = "";
                    myDataSet.Tables["envelope_order"].Rows[j]["status"] = indivfinDTO.mailing_status;
                    myDataSet.Tables["envelope_order"].Rows[j]["reason"] = indivfinDTO.Reason;
                    myDataSet.Tables["envelope_order"].Rows[j]["shipping"] = indivfinDTO.shipping;
                  }
                // Saves all changed rows of this mailing in one call; the adapter opens and closes
                // the connection itself.
                myCommand.Update(myDataSet, "envelope_order");
            }
        }

   }
}
