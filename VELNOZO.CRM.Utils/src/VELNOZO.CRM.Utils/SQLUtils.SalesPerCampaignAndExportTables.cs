/*
 * Builds report data as DataTables for the CRM's sales, release-schedule, docket, quote and
 * envelope print-order screens. Some methods run SQL through a SqlDataAdapter on the shared
 * connection string m_conn_str and return the result set as loaded. Others copy a list of DTOs
 * into a new all-string DataTable with fixed column headers, writing empty text for missing
 * nullable values and MM/dd/yyyy for dates. SaveCoversPreset replaces a user's cover presets by
 * calling DeleteCoversPreset and then inserting new rows. GetDocketStatusLegendsNew maps a set of
 * "True"/"False" flag strings to one status label.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns one row per order for the sales-per-campaign report, built either from solo
        /// quantities (solo_only) or from summed area quantities per campaign. The filter text is
        /// assembled first and spliced into the SQL. The list values themselves go onto cmd through
        /// AddInListParameters, with the separate prefixes c, m and r for the three lists that
        /// share the command.
        /// </summary>
        public System.Data.DataTable GetSalesPerCamp(
            bool solo_only, int selected_show, 
            string reps, 
            string mailings,
            string camps 
            )
        {
            string sql_str = "";
            DataTable dt = null;
            // The command is created before the SQL text exists so the in-list parameters can be
            // attached to it while the filters are built; its CommandText is set only just before
            // the fill.
            SqlCommand cmd = new SqlCommand();
            string camps_param = "";
            // An exact empty string means no campaign was chosen, and the filter then keeps every
            // row that has a campaign. A null camps is not equal to string.Empty, so it takes the
            // in-list branch.
            if (camps != string.Empty)
            {
                camps_param = " and ea.campaign in (" + AddInListParameters(cmd, "c", camps) + ") ";
            }
            else
            {
                camps_param = " and ea.campaign is not null ";
            }
            // Unlike camps and reps, mailings has no empty check, so the mailing in-list filter is
            // always part of the query.
            string mailing_param = " and em.id in(" + AddInListParameters(cmd, "m", mailings) + ") ";
            
            string rep_param = "";
            // An empty reps adds no rep filter, so orders of every assigned user are returned.
            if (reps != string.Empty)
            {
                rep_param = " and u.id in(" + AddInListParameters(cmd, "r", reps) + ") ";
            }            

            string show_param = "";
            // selected_show picks the status filter. 0 excludes six codes and keeps C, P and null
            // statuses. 1 also excludes C and P. 2 keeps only P, and any other value, for example
            // 5, keeps only C. Rows with a null status survive only for 0 and 1, because an
            // equality test against null is never true in SQL.
            if (selected_show != 0)
            {
                if (selected_show == 1)
                {
                    show_param = " and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
                }
                else if(selected_show == 2)
                {
                    show_param = " and eo.status = 'P' ";
                }
                else 
                {
                    show_param = " and eo.status = 'C' ";
                }

            }
            else 
            {
                show_param = " and ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }



            // The solo query takes only orders whose joined area has no campaign, labels them
            // 'Solo', and needs both eo.solo and eo.rate_solo above zero. Subt is solo times
            // rate_solo, so a solo of 3 at a rate of 10 gives 30. camps_param is never substituted
            // here, so the camps argument has no effect in this mode.
            if (solo_only)
            {
                sql_str = "select 'Solo' as Camp,  eo.order_num, cd.companyname, u. fname + ' ' + u.lname as REP,  em.code, MONTH(em.date) as EMMonth, eo.solo as QTY, eo.rate_solo As Rate, (eo.solo * eo.rate_solo) as Subt, eo.status from envelope_order eo \r\nleft join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\nleft join envelope_area ea on ea.id = eoa.area_id\r\nleft join envelope_mailing em on em.id = eo.mailing_id\r\nleft join salesheader sh on sh.id = eo.header_id\r\nleft join contactdetails cd on cd.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\nwhere ea.campaign is null @mailingparamstr @userparamstr @showparamstr and eo.solo > 0 and eo.rate_solo > 0\r\norder by REP, EMMonth, companyname";
                // The @...str markers are plain text placeholders replaced by the filter strings,
                // not SQL parameters; the real parameter values were already added to cmd.
                sql_str = sql_str.Replace("@mailingparamstr", mailing_param);
                sql_str = sql_str.Replace("@userparamstr", rep_param);
                sql_str = sql_str.Replace("@showparamstr", show_param);
                
            }
            else
            {
                // The campaign query groups by order, campaign, rate, company, rep, mailing code,
                // date and status. QTY sums quantity plus quantity_a over all area rows of that
                // order in the campaign, and Subt multiplies that sum by eo.rate. For example,
                // areas of 100+20 and 50+0 give a QTY of 170, and at a rate of 2 a Subt of 340.
                // The where clause starts with 1=1 so every spliced filter can begin with " and".
                sql_str = "select ea.campaign as Camp,  eo.order_num, cd.companyname, u. fname + ' ' + u.lname as REP,  em.code, " +
                    "MONTH(em.date) as EMMonth, sum(eoa.quantity + eoa.quantity_a) as QTY, eo.rate As Rate, (eo.rate * (sum(eoa.quantity + eoa.quantity_a))) as Subt, " +
                    "eo.status from envelope_order eo \r\n" +
                    "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                    "left join envelope_area ea on ea.id = eoa.area_id\r\n" +
                    "left join envelope_mailing em on em.id = eo.mailing_id\r\n" +
                    "left join salesheader sh on sh.id = eo.header_id\r\n" +
                    "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                    "left join users u on u.id = sh.assignedto\r\n" +
                    "where 1=1 @mailingparamstr @userparamstr @showparamstr @camp_param \r\n" +
                    "group by eo.rate, ea.campaign, eo.order_num,cd.companyname,u.fname, u.lname, em.code,em.date, eo.status\r\n" +
                    "order by REP, EMMonth, companyname";
                sql_str = sql_str.Replace("@mailingparamstr", mailing_param);
                sql_str = sql_str.Replace("@userparamstr", rep_param);
                sql_str = sql_str.Replace("@showparamstr", show_param);
                // The campaign filter is substituted only in this branch, after the three filters
                // shared with the solo query.
                sql_str = sql_str.Replace("@camp_param", camps_param);
            }

            


            dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            cmd.CommandText = sql_str;
            cmd.Connection = conn;
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // SqlDataAdapter.Fill opens the closed connection itself and closes it again after
            // reading, so the method never calls Open.
            da.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Replaces all cover presets of user_id. Existing rows are deleted first, then one new row
        /// is inserted for each value in each preset's SetValueL, tagged with that preset's Type.
        /// Two presets with two and three values give five rows. Repeated values are inserted as
        /// separate rows. An empty l_preset leaves the user with no presets.
        /// </summary>
        public void SaveCoversPreset(List<CoverAvailablePresetSavingCandidates> l_preset, int user_id) 
        {
            DeleteCoversPreset(user_id);

            // The full table is loaded so the DataSet has the table's schema and the command
            // builder can derive its statements from this select. The loaded rows are left
            // unchanged, so Update sends only the newly added rows as inserts.
            string strSelect = "select * from CoverAvailablePreset";

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adt = new SqlDataAdapter(new SqlCommand(strSelect, con));
            DataSet dset = new DataSet();
            adt.Fill(dset, "CoverAvailablePreset");
            // The SqlCommandBuilder attaches itself to adt and supplies the insert command when
            // Update runs, so it must exist before the Update call.
            SqlCommandBuilder cmdb = new SqlCommandBuilder(adt);

            //fill rows with presets
            for (int i = 0; i < l_preset.Count; i++)
            {
                int type = l_preset[i].Type;

                for (int j = 0; j < l_preset[i].SetValueL.Count; j++)
                {
                    // Each row comes from NewRow on the same table so it carries the loaded
                    // columns userid, type and setvalue.
                    DataRow dr = dset.Tables["CoverAvailablePreset"].NewRow();
                    dr["userid"] = user_id;
                    dr["type"] = type;
                    dr["setvalue"] = l_preset[i].SetValueL[j];
                    dset.Tables["CoverAvailablePreset"].Rows.Add(dr);
                }
            }

            adt.Update(dset, "CoverAvailablePreset");
        }

        private void DeleteCoversPreset(int user_id)
        {
            // user_id is an int, so the concatenated text can only be a number.
            var strsql = "delete from CoverAvailablePreset where userid = "+user_id.ToString();

            SqlConnection mmacon = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = mmacon;
            mmacon.Open();
            cmd.CommandText = strsql;
            // Any exception from the delete is caught and dropped, so SaveCoversPreset goes on to
            // insert whatever the delete outcome.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
            }
            mmacon.Close();

        }

        /// <summary>
        /// Returns active envelope release-schedule rows from 2018 onward, with the publication
        /// name, mailing code, mailing year and date in front of every schedule column. The left
        /// joins keep schedule rows that have no matching mailing or publication, with nulls in
        /// those columns.
        /// </summary>
        public System.Data.DataTable  getEnvelopeReleaseSchedue()
        {
            string strSelect = "select ep.name as publication_name,em.code as mailing_code,em.mailingyear,em.date,ers.* from envelope_release_schedule ers " +
                "left join envelope_mailing em on em.id = ers.mailing_id left join envelope_publications ep on ep.id=em.publicationid where ers.year >= 2018 and ers.active='Y'";

            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adt = new SqlDataAdapter(new SqlCommand(strSelect, con));
            adt.Fill(dt);
            return dt;
        }

        #region ImportClipboard
        /// <summary>
        /// Turns clipboard-imported contacts into a 16-column string table. A null list gives the
        /// empty table with headers only. Rows.Add is positional, so the values must stay in the
        /// same order as the columns added above.
        /// </summary>
        public System.Data.DataTable getLeadsToAssignTable(List<ContactDetailDto> list)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Company Name");
            dt.Columns.Add("Contact Name");
            dt.Columns.Add("Client Status");
            dt.Columns.Add("Address");
            dt.Columns.Add("City");
            dt.Columns.Add("Province");
            dt.Columns.Add("Postal Code");
            dt.Columns.Add("Phone1");
            dt.Columns.Add("Phone2");
            dt.Columns.Add("Fax");
            dt.Columns.Add("Email");
            dt.Columns.Add("Category");
            dt.Columns.Add("Date Logged");
            dt.Columns.Add("Lead Source");
            dt.Columns.Add("Lead Source Details");
            dt.Columns.Add("External Reference");
            if (list != null)
            {                
                for (int i = 0; i < list.Count; i++)
                {
                    ContactDetailDto o = list[i];
                    string clientname=o.Companyname;
                    string contactName=o.Contactname;
                    string clientStatus=o.ClientStatus;
                    string address=o.Address;
                    string city=o.City;
                    string province=o.Province;
                    string postalcode=o.Postalcode;
                    string phone1=o.Phone1;
                    string phone2=o.Phone2;
                    string fax=o.Fax;
                    string email=o.Email;
                    string category=o.Category;
                    // CallInDisp fills the "Lead Source" column and SourceDet fills "Lead Source
                    // Details".
                    string callInDisp = o.CallInDisp;
                    string source_det = o.SourceDet;
                    string ereference = o.ExternalReference;

                    DateTime dlogged = o.Datelogged;
                    // In a custom format "/" is the current culture's date separator, so the text
                    // can differ between cultures.
                    string datelogged = o.Datelogged.ToString("MM/dd/yyyy");

                    dt.Rows.Add(clientname, contactName, clientStatus, address, city, province, postalcode, phone1, phone2, fax, email, category, datelogged, callInDisp, source_det, ereference);
                }


            }
            return dt;
        }
        #endregion
        #region ReleaseSchedule
        /// <summary>
        /// Turns release-schedule production rows into a 32-column string table, with one value per
        /// column in the same positional order. A null list yields headers only. Nullable numbers
        /// and dates become empty text when they have no value.
        /// </summary>
        public System.Data.DataTable getRSProductionsTable(List<RSProductionsDTO> list)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Area");
            dt.Columns.Add("Circulation");
            dt.Columns.Add("OnHold");
            dt.Columns.Add("Booked");
            dt.Columns.Add("CB");
            dt.Columns.Add("FC");
            dt.Columns.Add("BC");
            dt.Columns.Add("WIN");
            dt.Columns.Add("HVAC");
            dt.Columns.Add("Page Count");
            dt.Columns.Add("Page Left");
            dt.Columns.Add("Approval Left");
            dt.Columns.Add("Plates");
            dt.Columns.Add("Fill Order");
            dt.Columns.Add("Status");
            dt.Columns.Add("Printer");
            dt.Columns.Add("RS");
            dt.Columns.Add("Date At CP");
            dt.Columns.Add("Uploaded");
            dt.Columns.Add("Press App");
            dt.Columns.Add("Rep");
            dt.Columns.Add("CovA");
            dt.Columns.Add("Fill App");
            dt.Columns.Add("Prelim");
            dt.Columns.Add("Proof");
            dt.Columns.Add("Press");
            dt.Columns.Add("Bal");
            dt.Columns.Add("SampA");
            dt.Columns.Add("Oak Sam");
            dt.Columns.Add("Bar Sam");
            dt.Columns.Add("Win Sam");
            dt.Columns.Add("Scar Sam");
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    RSProductionsDTO o = list[i];
                    string area = o.Area;
                    int circ = o.Circulation;
                    string circulation = o.Circulation.ToString();
                    string onhold= o.OnHold.HasValue ? o.OnHold.ToString()  : "";
                    // The "Booked" column is filled from AdSize.
                    string booked= o.AdSize.HasValue ? o.AdSize.ToString() : "";
                    string cb = o.CB.HasValue ? o.CB.ToString() : "";
                    string fc = o.FC.HasValue ? o.FC.ToString() : "";
                    string bc = o.BC.HasValue ? o.BC.ToString() : "";
                    string win = o.WIN.ToString();
                    string hvac = o.HVAC.ToString();
                    string pagecount = o.PageCount.HasValue ? o.PageCount.ToString() : "";
                    string pageleft = o.PageLeft.HasValue ? o.PageLeft.ToString() : "";
                    string apprleft = o.ApprLeft.HasValue ? o.ApprLeft.ToString() : "";
                    string plates = o.Plates;
                    string fillorder = o.FillOrder.HasValue ? o.FillOrder.ToString(): "";
                    string status = o.Status.ToString();
                    string printer = o.Printer;
                    string rs = o.RS.ToString();
                    // Date At CP, Uploaded and Press App come from the DateAtCP, DateAtUploaded
                    // and DateAtPressApp values, formatted as MM/dd/yyyy.
                    string dateatcp = o.DateAtCP.HasValue ? o.DateAtCP.Value.ToString("MM/dd/yyyy") : "";
                    string uploaded = o.DateAtUploaded.HasValue ? o.DateAtUploaded.Value.ToString("MM/dd/yyyy") : "";
                    string datepressapp = o.DateAtPressApp.HasValue ? o.DateAtPressApp.Value.ToString("MM/dd/yyyy") : "";
                    string rep = o.Rep.ToString();
                    string cova = o.Cova;
                    string fillapp = o.FillApp;
                    string prelim = o.Prelim;
                    string proof = o.Proof;
                    string press = o.Press;
                    string bal = o.Bal;
                    string sampa = o.SampA;
                    string oaksam = o.OakSam;
                    string barsam = o.BarSam;
                    string winsam = o.WinSam;
                    string scarsam = o.ScarSam;

                    dt.Rows.Add(area, circulation, onhold, booked, cb, fc, bc, win, hvac, pagecount, pageleft, apprleft, plates, fillorder, status, printer, rs, dateatcp, uploaded, datepressapp, rep, cova, fillapp, prelim, proof, press, bal, sampa, oaksam, barsam, winsam, scarsam);
                }


            }
            return dt;
        }
        #endregion
        #region InboundSales
        /// <summary>
        /// Copies inbound sales rows into an 8-column table unchanged. DateAssigned is already a
        /// string, so no date formatting is applied. A null list yields headers only.
        /// </summary>
        public System.Data.DataTable getInboundSalesTable(List<InboundSalesDTO> list)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Manager");
            dt.Columns.Add("Rep");
            dt.Columns.Add("Stage");
            dt.Columns.Add("Date Assigned");
            dt.Columns.Add("Company Name");
            dt.Columns.Add("City");
            dt.Columns.Add("Tags");
            dt.Columns.Add("Last Note");
            
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    InboundSalesDTO o = list[i];
                    string manager = o.Manager;
                    string rep = o.Rep;
                    string stage = o.Stage;
                    string dateass = o.DateAssigned;
                    string companyname = o.CompanyName;
                    string city = o.City;
                    string tags = o.Tags;
                    string note = o.LastNote;

                    dt.Rows.Add(manager,rep,stage,dateass,companyname,city,tags, note);
                }


            }
            return dt;
        }
        #endregion
        #region Docket
        /// <summary>
        /// Turns docket production-view rows into a 38-column string table in positional column
        /// order. Several headers are filled from differently named values: Overprint from
        /// Inventory, Total Printed from QTY_Per_Docket_PO, Curr.Inventory from DocketINV, Print
        /// Order from Order_Run_Number and Inter Status from Division.
        /// </summary>
        public System.Data.DataTable getEnvProdViewTable(List<DocketProdView> list)
        {
            DataTable dt = new DataTable();            
            dt.Columns.Add("Company Name");
            dt.Columns.Add("Category");
            dt.Columns.Add("REP");
            dt.Columns.Add("Coord");
            dt.Columns.Add("Dig.Coord");
            dt.Columns.Add("Client Status");
            dt.Columns.Add("Approved to Print");
            dt.Columns.Add("Client Tier");
            dt.Columns.Add("Docket Num");
            dt.Columns.Add("Jira ID");
            dt.Columns.Add("Ord.Stat");    
            dt.Columns.Add("Docket Name");
            dt.Columns.Add("User Num");
            dt.Columns.Add("Size");
            dt.Columns.Add("Stock");
            dt.Columns.Add("Bindery Instr");
            dt.Columns.Add("Overprint");
            dt.Columns.Add("Zones QTY");
            dt.Columns.Add("Solo");
            dt.Columns.Add("Solo Req. Date");
            dt.Columns.Add("Print Only");
            dt.Columns.Add("Addressed Mail");
            dt.Columns.Add("Media Distribution");
            dt.Columns.Add("MOBO");
            dt.Columns.Add("Fulfillment");
            dt.Columns.Add("Print Order");
            dt.Columns.Add("Total Printed");
            dt.Columns.Add("Curr.Inventory");
            dt.Columns.Add("Sub Total");
            dt.Columns.Add("Status");
            dt.Columns.Add("Remaining");
            dt.Columns.Add("Sheets");                        
            dt.Columns.Add("Instructions");                        
            dt.Columns.Add("Art In");
            dt.Columns.Add("Printed");
            dt.Columns.Add("Location");            
            dt.Columns.Add("Inter Status");            
            dt.Columns.Add("Booking Type");            

            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    DocketProdView o = list[i];
                    string CompanyName = "";
                    // Only company name and category are turned from null into empty text
                    // explicitly; the other string values are passed as they are.
                    if (o.CompanyName != null) CompanyName = o.CompanyName;
                    string Category = "";
                    if (o.Category != null) Category = (o.Category);
                    string REP = o.REP;
                    string Coord = o.Coord;
                    string DCoord = o.DigCoord;
                    string CompanyStatus = o.CompanyStatus;
                    string ApprToPrint = o.ApprToPrint;
                    string Tier = o.Tier;
                    string DocketNum = o.DocketNum.HasValue ? o.DocketNum.ToString() : "";
                    string JiraLink = o.JiraLink;
                    string OrdStat = o.OrdStat;
                    string DocketName = o.DocketName;
                    string UserNumber = o.UserNumber;
                    string Size = o.Size;
                    string Stock = o.Stock;
                    string BindInstr = o.BindInstr;
                    string Overprint = o.Inventory.ToString();
                    string QTY = o.QTY.HasValue ? o.QTY.ToString() : "";
                    string Solo = o.Solo.HasValue ? o.Solo.ToString() : "";
                    string SoloReqDat = o.SoloReqDate.HasValue ? o.SoloReqDate.Value.ToString("MM/dd/yyyy") : "";
                    string PrintOnly = o.PrintOnly.HasValue ? o.PrintOnly.ToString() : "";
                    string AddressedMail = o.AddressedMail.HasValue ? o.AddressedMail.ToString() : "";
                    string MediaDistribution = o.MediaDistribution.HasValue ? o.MediaDistribution.ToString() : "";
                    string MOBO = o.MOBO.HasValue ? o.MOBO.ToString() : "";
                    string Fulfillment = o.Fulfillment.HasValue ? o.Fulfillment.ToString() : "";
                    string PrintOrder = o.Order_Run_Number;
                    string TotalPrinted = o.QTY_Per_Docket_PO.ToString();
                    string CurInventory = o.DocketINV.ToString();
                    // The subtotal is shown only when ShowFin is exactly "Y"; any other value,
                    // including "y" or null, shows "N/A".
                    string Subt = "N/A";
                    if (o.ShowFin == "Y")
                    {
                        Subt = o.SubTotal.ToString();
                    }
                    string Status = o.Status;
                    string Remain = o.Remaining.ToString();
                    string Shs = o.Shs;                    
                    string Inst = o.Instr;
                    string ArtIn = o.ArtIn;
                    string Printed = o.Printed;
                    string Location = o.Location;
                    string Division = o.Division;
                    string BookingType = o.BookingType;
                    
                    dt.Rows.Add(CompanyName,Category,REP,Coord,DCoord,CompanyStatus,ApprToPrint,Tier,
                        DocketNum,
                        JiraLink,
                        OrdStat,
                        DocketName,UserNumber,Size,Stock,BindInstr,Overprint,QTY,Solo,
                        SoloReqDat,
                        PrintOnly,AddressedMail,MediaDistribution,MOBO,Fulfillment,
                        PrintOrder,
                        TotalPrinted,CurInventory,Subt,Status,Remain,Shs,
                        Inst,
                        ArtIn,Printed,Location,Division,BookingType);
                }

            }
            return dt;
        }
        #endregion
        #region Quote
        /// <summary>
        /// Turns the legacy quote list into a 12-column table. The headers differ from the source
        /// names: Revision holds DateModified, Quote Status holds Active, Total Amount holds SSubT
        /// and Owner holds REP. Missing dates become empty text.
        /// </summary>
        public System.Data.DataTable getAllLegacyQuotesTable(List<QuoutesListView> list)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Created On");
            dt.Columns.Add("Revision");
            dt.Columns.Add("Quote Name");
            dt.Columns.Add("Quote Status");
            dt.Columns.Add("Company Stage");
            dt.Columns.Add("Company Name");
            dt.Columns.Add("Quote Stage");
            dt.Columns.Add("Probability");
            dt.Columns.Add("Presentation Date");
            dt.Columns.Add("Closing Date");
            dt.Columns.Add("Total Amount");
            dt.Columns.Add("Owner");

            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    QuoutesListView o = list[i];
                    string DateCreated = "";
                    if (o.DateCreated.HasValue) DateCreated = o.DateCreated.Value.ToString("MM/dd/yyyy");
                    string DateModified = "";
                    if (o.DateModified.HasValue) DateModified = o.DateModified.Value.ToString("MM/dd/yyyy");
                    string QouteName = o.QouteName;
                    string Active = o.Active;
                    string ClientStage = o.ClientStage;
                    string Client = o.Client;
                    string Stage = o.Stage;
                    string Probability = o.Probability.ToString();
                    string PresentationDate = "";
                    if (o.PresentationDate.HasValue) PresentationDate = o.PresentationDate.Value.ToString("MM/dd/yyyy");
                    string ClosingDate = "";
                    if (o.ClosingDate.HasValue) ClosingDate = o.ClosingDate.Value.ToString("MM/dd/yyyy");
                    string SSubT = o.SSubT.ToString();
                    string REP = o.REP;

                    dt.Rows.Add(DateCreated, DateModified, QouteName, Active, ClientStage, Client, Stage, Probability, PresentationDate, ClosingDate, SSubT, REP);
                }
            }
            return dt;
        }
        #endregion
        #region EnvelopeOrder
        /// <summary>
        /// Turns envelope print orders into a 14-column table. The int values for order id, sheet
        /// count and quantities are stored as text, because columns added by name alone default to
        /// the string type. Expected Date comes from DateToShip, Qty Per Order from GlobalTotal,
        /// Qty Printed from GlobalPrinted and Entered By from REP.
        /// </summary>
        public System.Data.DataTable getEnvPrintOrdersTable(List<EnvPrintOrderViewData> list)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Order ID");
            dt.Columns.Add("Run Number");
            dt.Columns.Add("Supplier");
            dt.Columns.Add("Date Created");
            dt.Columns.Add("Date Ordered");
            dt.Columns.Add("Date Received");
            dt.Columns.Add("Date Modified");
            dt.Columns.Add("Expected Date");
            dt.Columns.Add("Sheet Size");
            dt.Columns.Add("Sheet Count");
            dt.Columns.Add("Print Stock");
            dt.Columns.Add("Qty Per Order");
            dt.Columns.Add("Qty Printed");
            dt.Columns.Add("Entered By");
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    EnvPrintOrderViewData o = list[i];
                    int OrderID = o.OrderID;
                    string RunNumber = o.RunNumber;
                    string Supplier = o.Supplier;
                    string DateCreated = "";
                    if (o.DateCreated.HasValue) DateCreated = o.DateCreated.Value.ToString("MM/dd/yyyy");
                    string DateOrdered = "";
                    if (o.DateOrdered.HasValue) DateOrdered = o.DateOrdered.Value.ToString("MM/dd/yyyy");
                    string DateReceived = "";
                    if (o.DateReceived.HasValue) DateReceived = o.DateReceived.Value.ToString("MM/dd/yyyy");
                    string DateModified = "";
                    if (o.DateModified.HasValue) DateModified = o.DateModified.Value.ToString("MM/dd/yyyy");
                    string DateToShip = "";
                    if (o.DateToShip.HasValue) DateToShip = o.DateToShip.Value.ToString("MM/dd/yyyy");                    
                    string SheetSize = o.SheetSize;
                    int SheetCount = o.SheetCount;
                    string PrintStock = o.PrintStock;
                    int QtyPerOrder = o.GlobalTotal;
                    int QtyPrinted = o.GlobalPrinted;
                    string EnteredBy = o.REP;
                                        
                    dt.Rows.Add(OrderID, RunNumber, Supplier, DateCreated, DateOrdered, DateReceived, DateModified, DateToShip, SheetSize, SheetCount, PrintStock, QtyPerOrder, QtyPrinted, EnteredBy);
                }
            }
            return dt;
        }
        #endregion
        /// <summary>
        /// Same pattern as getEnvelopeReleaseSchedue, but over the general release schedule. It
        /// adds area and publication names and filters on mailingYear from 2018 onward and active
        /// 'Y'.
        /// </summary>
        public System.Data.DataTable getReleaseSchedue()
        {
            string strSelect = "select ar.area,ar.display,pub.name as publication_name,rs.* from releaseschedule rs " +
                "left join publications pub on pub.id=rs.publication_id left join areas ar on ar.id = rs.area_id where rs.mailingYear >= 2018 and rs.active='Y'";

            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adt = new SqlDataAdapter(new SqlCommand(strSelect, con));
            adt.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Loads one envelope mailing by id and copies its code, mailing year and date into a new
        /// EnvelopsMailing. Only the first row is read. If no row matches, Rows[0] throws. A null
        /// year or date becomes empty text through ToString, which Convert.ToInt32 and
        /// Convert.ToDateTime then reject.
        /// </summary>
        public  EnvelopsMailing GetEnvelopeMailingDataByID(int id)
		{
            string strsql = "select * from envelope_mailing where id = " + id.ToString();
            DataTable dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adt = new SqlDataAdapter(new SqlCommand(strsql, con));
            adt.Fill(dt);
            var newmailingdata = new EnvelopsMailing();
            newmailingdata.Code = dt.Rows[0]["Code"].ToString();
            newmailingdata.MailingYear =  Convert.ToInt32(dt.Rows[0]["mailingyear"].ToString());
            newmailingdata.Date = Convert.ToDateTime(dt.Rows[0]["date"].ToString());
            return newmailingdata;
		}

        /// <summary>
        /// Maps a docket's flag strings to a status label. A flag counts as set only when it is
        /// exactly "True", so "true", "False" and null all count as unset. The branches are tested
        /// in order and the first match wins; artin is not read. For example, revision and onproof
        /// both "True" with nothing else set fails the first three branches, each of which needs
        /// the other flag unset, and is caught later as "In Production". With approved and
        /// senttoprint "True" but neither adm_pros nor apprtoprint set, no branch matches and the
        /// final check turns "Unknown" into "Approved".
        /// </summary>
        string GetDocketStatusLegendsNew(string revision_str, string onproof, string adm_pros, string artin, string approved, string printing,
            string bindery, string senttoprint, string apprtoprint, string mailed, string delver)
        {
            string res = "";
            //in Production
            if (revision_str != "True" && onproof != "True" && approved != "True" && senttoprint != "True" 
                && printing != "True" && bindery != "True" 
                && mailed != "True" && delver != "True")
            {
                res = "In Production";
            }
            else if (revision_str == "True" && onproof != "True" && approved != "True" && senttoprint != "True" 
                && printing != "True" && bindery != "True" 
                && mailed != "True" && delver != "True")
            {
                res = "In Production";
            }
            else if (revision_str != "True" && onproof == "True" && approved != "True" && senttoprint != "True" 
                && printing != "True" && bindery != "True" 
                && mailed != "True" && delver != "True")
            {
                res = "On Proof Depending";
            }
            else if (approved == "True" && adm_pros != "True" && senttoprint != "True" && printing != "True" 
                && bindery != "True" && apprtoprint != "True" 
                && mailed != "True" && delver != "True" )
            {
                res = "Approved";
            }
                 else if (approved == "True" && ((adm_pros == "True") != (apprtoprint == "True")) && senttoprint != "True" && printing != "True" && bindery != "True" && mailed != "True" && delver != "True")
            {
                res = "Ready To Print";
            }
                 else if (approved == "True" && adm_pros == "True" && apprtoprint == "True" && senttoprint != "True" && printing != "True" && bindery != "True" && mailed != "True" && delver != "True")
            {
                res = "Ready To Print/Mail";
            }
            else if (approved == "True" && (adm_pros == "True" || apprtoprint == "True") && senttoprint == "True" && printing != "True" && bindery != "True" && mailed != "True" && delver != "True")
            {
                res = "Sent To Print";
            }
            else if (approved == "True" && (adm_pros == "True" || apprtoprint == "True") && printing == "True" && bindery != "True" && mailed != "True" && delver != "True")
            {
                res = "Printed";
            }
            else if (approved == "True" && (adm_pros == "True" || apprtoprint == "True") && bindery == "True" && mailed != "True" && delver != "True")
            {
                res = "In Stock";
            }
            else if ((onproof == "True" || revision_str == "True") && approved != "True" && senttoprint != "True" && printing != "True" && bindery != "True" && mailed != "True" && delver != "True")
            {
                res = "In Production";
            }
            else if (approved == "True" && (adm_pros == "True" || apprtoprint == "True") && mailed == "True" && delver != "True")
            {
                res = "Mailed";
            }
            else if (approved == "True" && (adm_pros == "True" || apprtoprint == "True") && delver == "True")
            {
                res = "Delivery Verified";
            }
            else if ((revision_str == "True" || onproof == "True") && approved == "False" && (senttoprint == "True" || printing == "True" || bindery == "True" || mailed == "True" || delver == "True"))
            {
                res = "ERROR";
            }
            else
            {
                res = "Unknown";
            }
            // Any combination no branch recognised is reported as "Approved" whenever the approved
            // flag is set.
            if (res == "Unknown" && approved == "True")
            {
                res = "Approved";
            }

            return res;
        }


        /// <summary>
        /// Returns the active envelope release schedule of one year in mailing code, campaign and
        /// panel order. Circulation figures come from two database functions. A mailingId of zero
        /// or less skips the mailing filter, and a positive one adds it. The inner join drops
        /// schedule rows with no mailing, and only rows for which CheckCampaignPanelActive returns
        /// 1 are kept. A null active value is returned as 'N'.
        /// </summary>
        public DataTable GetCurrentEnvScheduleAllDataByYear(int year, int mailingId = 0)
        {
            // The -- markers comment out the rest of their SQL line only because each line ends in
            // \r\n. Removing those line breaks would also comment out the text that follows.
            var query = "select ers.id as IDPK, --ers.stage_ID, \r\n" +
                                "ers.year, ers.mailing_id, em.code, ers.campaign, ers.panel, --erst.display, \r\n" +
                                "dbo.GetEnvlopeCirculation(year, ers.id) as circulation, \r\n" +
                                "dbo.GetEnvschedule_circ(year, ers.id) as schedule_circ, \r\n" +
                                "ers.e_signoff_date, ers.i_signoff_date, ers.inserting_date, ers.mailing_date, ISNULL(ers.active,'N') AS Active, ers.IssueNum \r\n" +
                                "from envelope_release_schedule ers \r\n" +
                                "inner join envelope_mailing em on em.id = ers.mailing_id\r\n" +
                                "--left join envelope_release_stage erst on erst.ID = ers.stage_ID\r\n" +
                                "where  year = "+year.ToString()+ (mailingId > 0 ? " AND ers.mailing_id = " + mailingId.ToString() : "") + " AND dbo.[CheckCampaignPanelActive](ers.year, ers.campaign, ers.panel)=1 order by em.code, ers.campaign, ers.panel;";

            var dt = new DataTable();

            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adt = new SqlDataAdapter(new SqlCommand(query, con));
            adt.Fill(dt);
            return dt;

        } 

        /// <summary>
        /// Returns the zone activation rows per mailing for one year, with the mailing code and a
        /// ZoneBooked value from CheckZoneMailingBooked. As above, a mailingId of zero or less
        /// means all mailings, and only campaign/panel pairs that the function reports as active
        /// are kept. zm.Active appears twice, under ZoneActive and ZoneMailingActive, so both
        /// columns always hold the same value.
        /// </summary>
        public DataTable GetZoneMailingActivationByYear(int year, int mailingId = 0)
        {
            var query = "select zm.Id, zm.MailingYear,  zm.ZoneName,  em.Code AS MailingCode, zm.Active as ZoneActive ,   \r\n" +
                    "zm.MailingId, zm.ZoneId, zm.Campaign, zm.Panel, zm.Active as ZoneMailingActive, dbo.CheckZoneMailingBooked(zm.MailingId, zm.ZoneId) as ZoneBooked \r\n" +
					"from EnvZoneLevelActivationPerMailing zm   \r\n" +
                    "inner join envelope_mailing em on em.id = zm.MailingId    \r\n" +
                    "where zm.MailingYear = " + year.ToString() + (mailingId > 0 ? " AND zm.MailingId = " + mailingId.ToString() : "") + " AND dbo.[CheckCampaignPanelActive](zm.MailingYear, zm.campaign, zm.panel)=1 order by em.code, zm.Campaign, zm.ZoneName";
             
            var dt = new DataTable();
            SqlConnection con = new SqlConnection(m_conn_str);
            SqlDataAdapter adt = new SqlDataAdapter(new SqlCommand(query, con));
            adt.Fill(dt);
            return dt;

        }


    }


}
