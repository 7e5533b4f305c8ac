/*
 * Reads and writes CRM records through ADO.NET for opportunity activities and notes, stage
 * advancement, rate validation rules, commission thresholds, contract cleanup and per-order status
 * lookups. Most reads fill a DataTable through a SqlDataAdapter on a connection built from
 * m_conn_str, then copy columns into DTOs, turning database nulls into empty strings or zero.
 * completeStep drives the stage workflow: it loads the opportunity, asks checkExitCriteria whether
 * the current stage may be left, and that check calls the activity, note and contract readers.
 * Rate checks come in three independent forms that share a letter code: "Q" when the value crosses
 * a rule or threshold, "A" when it passes, "N" when no rule applies. getValidationMetaData builds
 * the key string and value that the CRMValidationTable rules are matched against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Windows.Forms;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns the meetings of one opportunity whose apstatus is 'A'. The left joins run from
        /// meeting to opportunity, sales header, lead contact, user and result, so a broken link
        /// leaves the joined columns null, not the meeting row dropped.
        /// </summary>
        public List<WebMeetingsDataByLeadID> GetActivitiesByOpportunityID(int opportunity_id)
        {
            string comm_str = @"select me.id, me.timedate, cd.id as leadid, cd.companyname, cd.contactname, cd.phone1, cd.city, me.userid, u.fname + ' ' + u.lname as FullName, 
u.shortname, me.type, me.apstatus, me.meetingresid, mer.Name as Result
from meetings me
left join salesheader_opportunity so on so.id = me.opportunity_id
left join salesheader sh on sh.id = so.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = me.userid
left join meetingsresult mer on mer.ID = me.meetingresid
where me.opportunity_id = " + opportunity_id.ToString() + " and apstatus = 'A'";

            // Fill opens the closed connection itself and closes it again afterwards, so no
            // explicit Open or Close is needed here.
            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(m_conn_str);
            SqlDataAdapter adap1 = new SqlDataAdapter(new SqlCommand(comm_str, con1));
            adap1.Fill(table);

            List<WebMeetingsDataByLeadID> meetings = new List<WebMeetingsDataByLeadID>();

            for (int i = 0; i < table.Rows.Count; i++)
            {
                WebMeetingsDataByLeadID meeting = new WebMeetingsDataByLeadID();
                // temp is reused for every integer column. TryParse writes 0 on failure, so a null
                // id from a broken join gives 0 and never carries over the previous column's
                // value.
                int temp = 0;
                int.TryParse(table.Rows[i]["id"].ToString(), out temp);
                meeting.ID = temp;
                // Unlike the integer columns, a null timedate becomes "" and makes
                // Convert.ToDateTime throw, which aborts the whole list.
                meeting.MeetingTime = Convert.ToDateTime(table.Rows[i]["timedate"].ToString());

                int.TryParse(table.Rows[i]["leadid"].ToString(), out temp);
                meeting.LeadID = temp;
                meeting.LeadName = table.Rows[i]["companyname"].ToString();
                meeting.ContactName = table.Rows[i]["contactname"].ToString();
                meeting.Phone = table.Rows[i]["phone1"].ToString();
                meeting.City = table.Rows[i]["city"].ToString();

                int.TryParse(table.Rows[i]["userid"].ToString(), out temp);
                meeting.UserID = temp;
                meeting.UserName = table.Rows[i]["FullName"].ToString();
                meeting.UserShortName = table.Rows[i]["shortname"].ToString();
                meeting.Type = table.Rows[i]["type"].ToString();
                meeting.Status = table.Rows[i]["apstatus"].ToString();

                // A null meetingresid turns into "", so Result is left unassigned and only
                // non-empty values are converted.
                if (table.Rows[i]["meetingresid"].ToString().Trim() != string.Empty)
                {
                    meeting.Result = Convert.ToInt32(table.Rows[i]["meetingresid"].ToString());
                }
                // Empty when the meeting has no matching meetingsresult row.
                meeting.ResultSTR = table.Rows[i]["Result"].ToString();

                meetings.Add(meeting);
            }

            return meetings;
        }
        /// <summary>
        /// Soft cancel: sets active to 'N' on the row with this id; contact_id takes no part in the
        /// statement.
        /// </summary>
        public void cancelActivity(int contact_id, int id)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conn;
            conn.Open();
            string Save = "UPDATE meetings SET active = 'N' where id = " + id.ToString();
            exec_comm.CommandText = Save;
            // A failing update is shown in a message box and swallowed, so the caller returns
            // normally either way; a failure in Open above is outside the try and propagates.
            try
            {
                exec_comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            conn.Close();
        }
        /// <summary>
        /// Hard delete of the meeting row, followed by DeleteMeetinMail for the same id.
        /// </summary>
        public void deleteActivity(int contact_id, int id)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conn;
            conn.Open();
            string Save = "delete from meetings where id = " + id.ToString();
            exec_comm.CommandText = Save;
            try
            {
                exec_comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // After showing the message the connection is closed and the exception rethrown,
                // so DeleteMeetinMail below runs only when the delete succeeded.
                MessageBox.Show(ex.Message);
                conn.Close();
                throw;
            }
            conn.Close();

            DeleteMeetinMail(id.ToString());
        }
        /// <summary>
        /// Returns the sales notes of one opportunity, each tagged with the fixed NoteType 'Sales
        /// Notes', the author's full name and the lead's company name.
        /// </summary>
        public List<WebNotesData> GetNotesByOpportunityID(int opportunity_id)
        {
            // @opportunityidstr is not a SQL parameter: Replace swaps it for the id's text before
            // the command is built, so the command carries no parameters.
            string comm_str = @"select 'Sales Notes' as NoteType, sl.*, cd.id as contact_id, cd.companyname,  u.fname + ' ' +  u.lname as LoggedByName  from salenotes sl
left join users u on u.id = sl.loggedBy
left join salesheader_opportunity so on so.id = sl.opportunity_id
left join salesheader sh on sh.id = so.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
where sl.opportunity_id = @opportunityidstr
".Replace("@opportunityidstr", opportunity_id.ToString());

            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(m_conn_str);
            SqlDataAdapter adap1 = new SqlDataAdapter(new SqlCommand(comm_str, con1));
            adap1.Fill(table);

            List<WebNotesData> notes = new List<WebNotesData>();

            int temp1 = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                WebNotesData note = new WebNotesData();
                note.NoteType = table.Rows[i]["NoteType"].ToString();
                // seq_id, contact_id, loggedBy and loggedDate must be non-null; a null turns into
                // "" and makes Convert throw. contact_id comes through the left-join chain, so a
                // note whose opportunity has no sales header or lead fails this way.
                note.ID = Convert.ToInt32(table.Rows[i]["seq_id"].ToString());
                // Only opportunity_id tolerates a null; TryParse then sets temp1 to 0.
                int.TryParse(table.Rows[i]["opportunity_id"].ToString(), out temp1);
                note.OpportunityID = temp1;
                note.LeadID = Convert.ToInt32(table.Rows[i]["contact_id"].ToString());
                note.LoggedID = Convert.ToInt32(table.Rows[i]["loggedBy"].ToString());
                note.LoggedDate = Convert.ToDateTime(table.Rows[i]["loggedDate"].ToString());
                note.Note = table.Rows[i]["Note"].ToString();
                note.Active = table.Rows[i]["Active"].ToString();
                note.LoggedByName = table.Rows[i]["LoggedByName"].ToString();
                note.LeadName = table.Rows[i]["companyname"].ToString();


                notes.Add(note);
            }

            return notes;




        }
        /// <summary>
        /// Returns an explanation when the opportunity may not leave its current stage, or "" when
        /// it may. Stage 1 needs at least one activity or note, stage 2 an estimated value, stage 3
        /// a contract number, stage 4 an existing contract with an empty Status; any other stage
        /// passes.
        /// </summary>
        private string checkExitCriteria(OpportunityViewModel opportunity)
        {
            int stageID = opportunity.StageID;
            int opportunityID = opportunity.ID;

            if (stageID == 1)
            {
                List<WebMeetingsDataByLeadID> meetings = GetActivitiesByOpportunityID(opportunityID);
                List<WebNotesData> notes = GetNotesByOpportunityID(opportunityID);
                // Both readers return a list that may be empty; the null tests only matter if they
                // return null. The stage is blocked only when both are empty.
                if ((meetings == null || meetings.Count == 0) && (notes == null || notes.Count == 0))
                {
                    return "No Activity scheduled or Note entered.";
                }
            }
            else if (stageID == 2)
            {
                if (!opportunity.Value.HasValue)
                {
                    return "No Estimated Opportunity Value.";
                }
            }
            else if (stageID == 3)
            {
                string sql_str = opportunity.ContractNum;
                if (sql_str == null || sql_str == "")
                {
                    return "No Quote for this opportunity.";
                }

            }
            else if (stageID == 4)
            {
                string sql_str = opportunity.ContractNum;
                if (sql_str == null || sql_str == "")
                {
                    return "No Quote for this opportunity.";
                }
                // For stage 4 the contract number must also resolve to a row;
                // getContractByContractNum returning null gives the "No Sales" message.
                DataRow info = getContractByContractNum(sql_str);
                if (info == null)
                {
                    return "No Sales for this opportunity.";
                }
                // Any non-empty Status blocks the step, so only a contract whose Status is blank
                // lets stage 4 complete.
                if (info["Status"].ToString() != "")
                {
                    return "Quote was not converted to Proposal.";
                }
            }


            return "";
        }

        /// <summary>
        /// Moves an opportunity to its next stage, or to param.StageID when one is given, and
        /// returns "" on success or an error text. The new stage is recorded through
        /// addOpportunityStage by loggedBy.
        /// </summary>
        public string completeStep(int loggedBy, int opportunity_id, OpportunityCloseParam param)
        {
            OpportunityViewModel model = getOpportunity(opportunity_id);

            int currentStageID = model.StageID;
            // Only stages 1 to 4 can be completed; anything else stops before any check or write.
            if (currentStageID < 1 || currentStageID > 4)
            {
                return "Stage ID is invalid.";
            }
            // Exit criteria are checked only on a plain advance; an explicit target stage skips
            // them.
            if (param == null || param.StageID == 0)
            {
                string ret_str = checkExitCriteria(model);
                if (ret_str != "")
                {
                    return ret_str;
                }
            }

            // Default target is the next stage: a current stage of 2 becomes 3.
            int newStageID = currentStageID + 1;
            // With an explicit target, for example StageID 6 from stage 2, the jump goes straight
            // to 6, and the opportunity takes over that stage's Closed and Won flags before being
            // saved.
            if (param != null && param.StageID > 0)
            {
                newStageID = param.StageID;
                OpportunityStagesViewModel newStage = getOpportunityStage(newStageID);
                // If the target stage is not found, Closed and Won stay unchanged, yet the stage
                // row below is still added with that id.
                if (newStage != null)
                {
                    model.Closed = newStage.Closed;
                    model.Won = newStage.Won;
                    this.updateOpportunity(model);
                }
            }

            // Runs on both paths, after any opportunity update.
            addOpportunityStage(loggedBy, opportunity_id, newStageID);

            return "";

        }

        /// <summary>
        /// Runs caller-supplied SQL with no parameters. The text must return the columns read
        /// below.
        /// </summary>
        public List<CRMValidationTable> getCRMValidationRulesBySql(string comm_str)
        {
            return getCRMValidationRulesBySql(comm_str, new SqlParameter[0]);
        }

        /// <summary>
        /// Maps each row to a CRMValidationTable. It returns null, not an empty list, when nothing
        /// matches; checkStatusByValidationRule treats that null as "N".
        /// </summary>
        private List<CRMValidationTable> getCRMValidationRulesBySql(string comm_str, params SqlParameter[] parameters)
        {
            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand comm = new SqlCommand(comm_str, conne);
            comm.Parameters.AddRange(parameters);
            SqlDataAdapter adap = new SqlDataAdapter(comm);
            adap.Fill(table);

            if (table.Rows.Count == 0)
            {
                return null;
            }

            List<CRMValidationTable> validationRules = new List<CRMValidationTable>();


            for (int i = 0; i < table.Rows.Count; i++)
            {
                CRMValidationTable temp = new CRMValidationTable();
                int tt = 0;
                // Each numeric column falls back to 0 when it is null or not a number, so a rule
                // with a blank UpperRange gets [LowerRange, 0) as its range.
                if (int.TryParse(table.Rows[i]["ID"].ToString(), out tt))
                {
                    temp.ID = tt;
                }
                else
                {
                    temp.ID = 0;
                }
                temp.DescriptionOfValue = table.Rows[i]["DescriptionOfValue"].ToString();
                temp.Parameters = table.Rows[i]["Parameters"].ToString();
                decimal tt2 = decimal.Zero;
                if (decimal.TryParse(table.Rows[i]["LowerRange"].ToString(), out tt2))
                {
                    temp.LowerRange = tt2;
                }
                else
                {
                    temp.LowerRange = decimal.Zero;
                }
                if (decimal.TryParse(table.Rows[i]["UpperRange"].ToString(), out tt2))
                {
                    temp.UpperRange = tt2;
                }
                else
                {
                    temp.UpperRange = decimal.Zero;
                }
                if (int.TryParse(table.Rows[i]["Acceptability"].ToString(), out tt))
                {
                    temp.Acceptability = tt;
                }
                else
                {
                    temp.Acceptability = 0;
                }
                temp.UserFeedBack = table.Rows[i]["UserFeedBack"].ToString();

                validationRules.Add(temp);
            }

            return validationRules;
        }

        public List<CRMValidationTable> getCRMValidationRulesStartWith(string startString)
        {
            // Prefix match on Parameters: "M-1" matches "M-1-3-12" and also "M-10-2-5". LIKE
            // wildcards inside startString act as patterns, and a null or empty string matches
            // every row with non-null Parameters.
            string comm_str = "select * from CRMValidationTable where Parameters like @startString + '%'";
            return getCRMValidationRulesBySql(comm_str, new SqlParameter("@startString", startString ?? ""));
        }

        /// <summary>
        /// Two steps: read the user's operid_str list, then load the SpecOperations rows whose ids
        /// are in it. A missing user or empty list yields an empty list, never null.
        /// </summary>
        public List<AllowOperations> GetAllowOperationsByUserID(int user_id)
        {
            List<AllowOperations> ret = new List<AllowOperations>();

            string operSetID = GetAllowOperationsByUserID1(user_id);
            if (operSetID.Trim() == string.Empty)
            {
                return ret;
            }


            // operSetID goes into the IN clause verbatim, so it must be a comma-separated id list
            // such as "3,7,12" for the query to parse.
            string comm_str = "select * from SpecOperations where id in(" + operSetID + ")";

            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(m_conn_str);
            SqlDataAdapter adap1 = new SqlDataAdapter(new SqlCommand(comm_str, con1));
            adap1.Fill(table);

            for (int i = 0; i < table.Rows.Count; i++)
            {
                AllowOperations operation_item = new AllowOperations();
                // Each id must be non-null and numeric; otherwise Convert throws.
                operation_item.id = Convert.ToInt32(table.Rows[i]["id"].ToString());
                operation_item.name = table.Rows[i]["Operation"].ToString();


                ret.Add(operation_item);
            }



            return ret;
        }

        /// <summary>
        /// Returns operid_str of the user, or "" when there is no such user or the column is null.
        /// </summary>
        private string GetAllowOperationsByUserID1(int user_id)
        {
            string comm_str = "select operid_str from users where id = " + user_id.ToString();

            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(m_conn_str);
            SqlDataAdapter adap1 = new SqlDataAdapter(new SqlCommand(comm_str, con1));
            adap1.Fill(table);
            if (table.Rows.Count == 0)
            {
                return string.Empty;
            }

            return table.Rows[0]["operid_str"].ToString();

            
        }

        /// <summary>
        /// Exact match on both columns; a null argument is matched as "".
        /// </summary>
        public List<CRMValidationTable> getCRMValidationRulesByDescriptionAndParameter(string DescriptionOfValue, string Parameters)
        {
            string comm_str = "select * from CRMValidationTable where DescriptionOfValue=@DescriptionOfValue and Parameters=@Parameters";
            return getCRMValidationRulesBySql(comm_str,
                new SqlParameter("@DescriptionOfValue", DescriptionOfValue ?? ""),
                new SqlParameter("@Parameters", Parameters ?? ""));
        }

        /// <summary>
        /// Returns the publication id of a release schedule row, or 0 when the row is missing or
        /// the value is null or not an integer.
        /// </summary>
        public int GetPublicationIdBy(int ReleaseID)
        {
            string comm_str = "select publication_id from releaseschedule where id=" + ReleaseID.ToString();
            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(m_conn_str);
            SqlDataAdapter adap1 = new SqlDataAdapter(new SqlCommand(comm_str, con1));
            adap1.Fill(table);

            if (table.Rows.Count == 0)
            {
                return 0;
            }

            int id = 0;
            if (int.TryParse(table.Rows[0]["publication_id"].ToString(), out id))
            {
                return id;
            }
            return 0;

        }

        /// <summary>
        /// Builds the key and value used to pick a validation rule for one order. type "M", "E" or
        /// "C" selects magazine, envelope or cover details; any other type sets only repCode.
        /// Outputs start as "", "" and 0 and keep those values when a lookup finds nothing.
        /// </summary>
        public void getValidationMetaData(string type, int orderId, out string repCode, out string Parameters, out decimal Value)
        {
            repCode = Parameters = "";
            Value = 0.0M;
            // repCode comes from the rep of the most recent active sales header for the order,
            // whatever the type.
            DataRow rep = GetRepForRecentActiveSalesHeaderByOrder(type, orderId);
            if (rep != null)
            {
                repCode = rep["shortname"].ToString();
            }

            if (type == "M")
            {
                DetailsMagOrder order_detail = GetMagDetailsOrderByID(orderId);
                if (order_detail != null)
                {
                    MagSalesData Mag = order_detail.SalesData;
                    if (Mag != null)
                    {
                        Value = Mag.Rate;
                        // Magazine key joins publication, page request and ad size: PublicationId
                        // 1, PageRequestId 3, AdSizeId 12 give "M-1-3-12".
                        Parameters = "M-" + Mag.PublicationId.ToString()
                            + "-" + Mag.PageRequestId.ToString()
                            + "-" + Mag.AdSizeId.ToString();
                    }
                }
            }
            else if(type == "E")
            {
                // Unlike the magazine branch, order_detail here is used without a null test.
                DetailEnvOrder order_detail = GetEnvDetailsOrderByID(orderId);
                EnvSalesData Ins = order_detail.SalesData;
                if (Ins != null)
                {
                    Parameters = "E-" + Ins.StockId.ToString();
                    
                    // Value chooses one rate in priority order: zones present gives Rate;
                    // otherwise a positive SoloQuantity gives SoloRate; otherwise a positive
                    // PrintOnlyQuantity gives PrintOnlyRate; otherwise it stays 0.
                    if (order_detail.ZonesData != null && order_detail.ZonesData.Count > 0)
                    {
                        Value = Ins.Rate;
                    }
                    else if (Ins.SoloQuantity > 0)
                    {
                        Value = Ins.SoloRate;
                    }
                    else if (Ins.PrintOnlyQuantity > 0)
                    {
                        Value = Ins.PrintOnlyRate;
                    }
                }
            }
            else if (type == "C")
            {
                // Cover key is "C-" plus the product id, with Cover.Rate as the value.
                CoverSalesData Cover = GetEnvCovDetailsOrderByID(orderId);
                Parameters = "C-" + Cover.ProductID;
                Value = Cover.Rate;
            }

            return;
        }
        /// <summary>
        /// Compares a rate against a commission-grid threshold for one rep on the commission
        /// database. The threshold is Price_Max / Price_Per times multiplied_by from the first
        /// matching row; a higher rate returns "Q", otherwise "A", and no row or unparsable values
        /// return "N" with threshold 0.
        /// </summary>
        public string checkStatusByValidationRule2(string rep_code
            , int publicationId
            , int PageRequestID
            , string AdSizeID
            , decimal rate
            , out decimal thredholdValue)
        {
            thredholdValue = 0.0M;
            int productId = 0;
            // Translates publicationId into a commission product id. Ids outside these six leave
            // productId at 0, which drops the product filter below.
            if(publicationId == 1)
            {
                productId = 1;
            }
            else if(publicationId == 2)
            {
                productId = 4;
            }
            else if (publicationId == 3)
            {
                productId = 5;
            }
            else if (publicationId == 44)
            {
                productId = 2;
            }
            else if (publicationId == 45)
            {
                productId = 3;
            }
            else if (publicationId == 30)
            {
                productId = 6;
            }

            // Only grid rows whose Start_Dt falls in the current year of the local clock are
            // considered, together with an open End_Dt and a Price_Min of 0.
            int curYear = DateTime.Now.Year;

            string comm_str = "SELECT distinct CG.Commission_Id, CG.Price_Max / CG.Price_Per AS thredhold, AM.multiplied_by "
                            + "FROM Comm_Product AS CP CROSS JOIN Comm_Grid AS CG INNER JOIN Comm_Rep_Grid AS CRG ON CG.Comm_Grid = CRG.Comm_Grid AND CG.Market_Id = CRG.Market_Id INNER JOIN Comm_Ad_Size AS CAS INNER JOIN "                          
                            + "Adsize_Mapping AS AM ON CAS.Ad_Size_Id = AM.Comm_Ad_Size_id ON CG.Ad_Size_Id = CAS.Ad_Size_Id WHERE (CG.End_Dt IS NULL) AND (CG.Price_Min = 0) "
                            + " AND (CRG.Rep_Code = @rep_code) ";

            comm_str = comm_str + " AND (DATEPART(year,CG.Start_Dt) = " + curYear.ToString() + ") ";

            // A positive PageRequestID takes precedence over AdSizeID. A null AdSizeID is not "",
            // so it adds the adsize filter and is matched as "".
            if (PageRequestID > 0)
            {
                comm_str = comm_str + "AND (AM.pagerequest_id = " + PageRequestID.ToString() + ")";
            }
            else if (AdSizeID != "")
            {
                comm_str = comm_str + "AND (AM.adsize = @adsize)";
            }
            if (productId > 0)
            {
                comm_str = comm_str + " AND (CG.Product_Id = " + productId.ToString() + ")";
            }

            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(Config.getSqlConnectionString("commission"));
            SqlCommand comm1 = new SqlCommand(comm_str, con1);
            comm1.Parameters.AddWithValue("@rep_code", rep_code ?? "");
            // @adsize is always supplied, even when the text does not use it.
            comm1.Parameters.AddWithValue("@adsize", AdSizeID ?? "");
            SqlDataAdapter adap1 = new SqlDataAdapter(comm1);
            adap1.Fill(table);
            con1.Close();

            // Only the first returned row counts; with several matches, which one comes first
            // depends on the server.
            if (table.Rows.Count > 0)
            {
                string str1 = table.Rows[0]["thredhold"].ToString();
                string str2 = table.Rows[0]["multiplied_by"].ToString();

                decimal temp1;
                int temp2;
                if (decimal.TryParse(str1, out temp1)
                    && int.TryParse(str2, out temp2))
                {
                    // Example: Price_Max 500 and Price_Per 2 give 250; multiplied_by 2 gives a
                    // threshold of 500. A rate of 520 returns "Q", and a rate of exactly 500
                    // returns "A".
                    thredholdValue = temp1 * temp2;
                    if (rate > thredholdValue)
                    {
                        return "Q";
                    }
                    else
                    {
                        return "A";
                    }
                }

            }


            return "N";
        }

        /// <summary>
        /// Envelope-stock form of the same threshold check. The grid is matched through
        /// EnvelopeStock_Mapping on product and ad size for SizeID, without a year filter. The
        /// result codes and the threshold formula are the same as in checkStatusByValidationRule2.
        /// </summary>
        public string checkStatusByValidationRule3(string rep_code, int SizeID, decimal rate, out decimal thredholdValue)
        {
            thredholdValue = 0.0M;
            string comm_str = "SELECT distinct CG.Commission_Id, CG.Price_Max / CG.Price_Per AS thredhold, EM.multiplied_by from Comm_Grid CG,EnvelopeStock_Mapping EM,Comm_Rep_Grid CRG where CG.Comm_Grid = CRG.Comm_Grid AND CG.Market_Id = CRG.Market_Id and EM.Comm_Product_Id=CG.Product_Id and EM.Comm_Ad_Size_Id=CG.Ad_Size_Id and EM.envelope_stock_id=" + SizeID.ToString()
                            + " and (CG.End_Dt IS NULL) AND (CG.Price_Min = 0) AND (CRG.Rep_Code = @rep_code) ";

            DataTable table = new DataTable();
            SqlConnection con1 = new SqlConnection(Config.getSqlConnectionString("commission"));
            SqlCommand comm1 = new SqlCommand(comm_str, con1);
            comm1.Parameters.AddWithValue("@rep_code", rep_code ?? "");
            SqlDataAdapter adap1 = new SqlDataAdapter(comm1);
            adap1.Fill(table);

            if (table.Rows.Count > 0)
            {
                string str1 = table.Rows[0]["thredhold"].ToString();
                string str2 = table.Rows[0]["multiplied_by"].ToString();

                decimal temp1;
                int temp2;
                if (decimal.TryParse(str1, out temp1)
                    && int.TryParse(str2, out temp2))
                {
                    thredholdValue = temp1 * temp2;
                    if (rate > thredholdValue)
                    {
                        return "Q";
                    }
                    else
                    {
                        return "A";
                    }
                }

            }


            return "N";
        }

        /// <summary>
        /// Ensures that a rule exists for the exact parameters key. When none does, it inserts a
        /// 'Rate' rule covering [-1, 9999) with Acceptability 1.
        /// </summary>
        public void addDefaultValidationRule(string parameters)
        {
            string sql_str = "SELECT * from CRMValidationTable where Parameters=@parameters";
            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand select_comm = new SqlCommand(sql_str, conne);
            select_comm.Parameters.AddWithValue("@parameters", parameters ?? "");
            SqlDataAdapter adap = new SqlDataAdapter(select_comm);
            adap.Fill(table);

            if (table.Rows.Count > 0)
            {
                // Any existing row with this key, whatever its range, stops the insert.
                return;
            }

            // Through checkStatusByValidationRule, this default row makes a value of 500 return
            // "Q" (Acceptability 1), while 9999 or more returns "N".
            sql_str = "insert into CRMValidationTable(DescriptionOfValue,Parameters,LowerRange,UpperRange,Acceptability,UserFeedBack) values('Rate',"
                        + "@parameters,-1,9999,1,'Acceptable Rate')";

            SqlCommand exec_comm = new SqlCommand();
            // The connection from the select is reused; Fill left it closed, so opening it here
            // works.
            exec_comm.Connection = conne;
            exec_comm.Parameters.AddWithValue("@parameters", parameters ?? "");
            conne.Open();
            exec_comm.CommandText = sql_str;
            exec_comm.ExecuteNonQuery();
            conne.Close();
        }

        /// <summary>
        /// Picks the first rule whose Parameters equals the key exactly and whose range holds the
        /// value, lower bound included and upper bound excluded. A null list or no match returns
        /// "N"; Acceptability 1 returns "Q", and any other value returns "A".
        /// </summary>
        public string checkStatusByValidationRule(List<CRMValidationTable> validationRules, string parameters, decimal value)
        {
            if (validationRules == null)
            {
                return "N";
            }
            CRMValidationTable chosen = null;
            for (int i = 0; i < validationRules.Count; i++)
            {
                CRMValidationTable temp = validationRules[i];
                if (parameters == temp.Parameters)
                {
                    // With LowerRange -1 and UpperRange 9999, the value 9998.99 matches and 9999
                    // does not.
                    if (value >= temp.LowerRange && value < temp.UpperRange)
                    {
                        chosen = temp;
                        break;
                    }
                }
            }

            if (chosen == null)
            {
                return "N";
            }
            else
            {
                if (chosen.Acceptability == 1)
                {
                    return "Q";
                }
                else
                {
                    return "A";
                }
            }
        }
        /// <summary>
        /// Deletes the ContractDetailsTable row of a contract that has no detail lines left; an
        /// unknown contract number does nothing.
        /// </summary>
        public void removeContractIfEmpty(string ContractNum)
        {
            DataRow info = getContractByContractNum(ContractNum);
            if (info == null)
            {
                return;
            }
            // The ID value is pasted into the delete as text.
            string contractId = info["ID"].ToString();

            if (getContractDetails(ContractNum).Count == 0)
            {
                string sql_str = "delete from ContractDetailsTable where ID = " + contractId;

                SqlConnection conne = new SqlConnection(m_conn_str);
                SqlCommand exec_comm = new SqlCommand();
                exec_comm.Connection = conne;
                conne.Open();
                exec_comm.CommandText = sql_str;
                exec_comm.ExecuteNonQuery();
                conne.Close();
            }
        }

        /// <summary>
        /// Runs the SQL and returns an integer from its first result. Unless the text already
        /// contains "SCOPE_IDENTITY" (case-sensitive), "select SCOPE_IDENTITY()" is appended, so an
        /// INSERT yields the new identity value.
        /// </summary>
        public int executeScalar(string comm_str)
        {
            if (comm_str.Contains("SCOPE_IDENTITY") == false)
            {
                comm_str += ";select SCOPE_IDENTITY()";
            }
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conne;
            conne.Open();
            // Allows up to 300 seconds instead of the default command timeout.
            exec_comm.CommandTimeout = 300;
            exec_comm.CommandText = comm_str;

            object ret = exec_comm.ExecuteScalar();

            conne.Close();
            // A null scalar, or a DBNull such as SCOPE_IDENTITY after no insert, or a value beyond
            // int range all end as 0 through the TryParse below.
            if (ret == null)
            {
                return 0;
            }
            int re1 = 0;
            int.TryParse(ret.ToString(), out re1);
            return re1;
        }

        /// <summary>
        /// Runs arbitrary SQL on the main database; exceptions reach the caller.
        /// </summary>
        public void executeSql(string comm_str)
        {
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conne;
            conne.Open();
            exec_comm.CommandText = comm_str;
            exec_comm.ExecuteNonQuery();
            conne.Close();
        }

        /// <summary>
        /// Same as executeSql but against the m_qb_conn_str_velnozo connection.
        /// </summary>
        public void qb_executeSql(string comm_str)
        {
            SqlConnection conne = new SqlConnection(m_qb_conn_str_velnozo);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conne;
            conne.Open();
            exec_comm.CommandText = comm_str;
            exec_comm.ExecuteNonQuery();
            conne.Close();
        }

        /// <summary>
        /// Removes every SalesOrderContracts row for this order id and Type; a null Type is matched
        /// as "".
        /// </summary>
        public void salesOrderContractDelete(int Order_ID, string Type)
        {
            string sql_str = "delete from SalesOrderContracts where Order_id=" + Order_ID.ToString() + " and Type=@Type";
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conne;
            exec_comm.Parameters.AddWithValue("@Type", Type ?? "");
            conne.Open();
            exec_comm.CommandText = sql_str;
            exec_comm.ExecuteNonQuery();
            conne.Close();
        }
        /// <summary>
        /// Returns the first matching SalesOrderContracts row, or null when none exists.
        /// </summary>
        public DataRow salesOrderContractExisted(int Order_ID, string Type)
        {
            string sql_str = "SELECT * from SalesOrderContracts where Order_id=" + Order_ID.ToString() + " and Type=@Type";
            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand select_comm = new SqlCommand(sql_str, conne);
            select_comm.Parameters.AddWithValue("@Type", Type ?? "");
            SqlDataAdapter adap = new SqlDataAdapter(select_comm);
            adap.Fill(table);
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the client's contact, sales-header and billing data when every required field is
        /// filled, or null otherwise. The cross joins become a match on client_id because of the
        /// WHERE clause, and the sales header must also be assigned to rep_id.
        /// </summary>
        public DataRow completedClientInfo(int rep_id, int client_id)
        {
            string sql_str = @"SELECT cd.companyname, cd.contactname, cd.categorygroupid, cd.callinsourceid, cd.address, cd.city, cd.postalcode, cd.phone1, cd.active, sh.category_id AS CategoryID, 
                      sh.LeadSourceID, sh.LeadSourceDetailsID, sh.IndustryCategID, sh.coordID, cb.BillAddr, cb.BillCity, cb.BillEmail, cb.BillCountry, cb.BillPostal, cb.BillProvince, cb.BillPhone, 
                      cb.PrefPaymentMethod
                      FROM contactdetails AS cd CROSS JOIN
                      salesheader AS sh CROSS JOIN
                      contactdetails_billing AS cb
                      WHERE (cd.id = " + client_id.ToString() + ") AND (sh.lead_id = " + client_id.ToString() + ") AND (sh.assignedto=" + rep_id.ToString() + ") and (cb.LeadID = " + client_id.ToString() + ")";

            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlDataAdapter adap = new SqlDataAdapter(new SqlCommand(sql_str, conne));
            adap.Fill(table);

            if (table.Rows.Count == 0)
            {
                return null;
            }

            // With several matching header or billing rows, only the first one is checked and
            // returned.
            DataRow info = table.Rows[0];

            // Database nulls read as DBNull and become "" through ToString, so they fail the empty
            // tests. categorygroupid and PrefPaymentMethod also reject "0", and active rejects
            // "N".
            if (info["companyname"] == null || info["companyname"].ToString().Trim() == ""
                || info["contactname"] == null || info["contactname"].ToString().Trim() == ""
                || info["categorygroupid"] == null || info["categorygroupid"].ToString().Trim() == "" || info["categorygroupid"].ToString().Trim() == "0"
                || info["address"] == null || info["address"].ToString().Trim() == ""
                || info["city"] == null || info["city"].ToString().Trim() == ""
                || info["postalcode"] == null || info["postalcode"].ToString().Trim() == ""
                || info["phone1"] == null || info["phone1"].ToString().Trim() == ""
                || info["active"] == null || info["active"].ToString().Trim() == "" || info["active"].ToString().Trim() == "N"
                || info["BillAddr"] == null || info["BillAddr"].ToString().Trim() == ""
                || info["BillCity"] == null || info["BillCity"].ToString().Trim() == ""
                || info["BillEmail"] == null || info["BillEmail"].ToString().Trim() == ""
                || info["BillPostal"] == null || info["BillPostal"].ToString().Trim() == ""
                || info["BillCountry"] == null || info["BillCountry"].ToString().Trim() == ""
                || info["BillProvince"] == null || info["BillProvince"].ToString().Trim() == ""
                || info["BillPhone"] == null || info["BillPhone"].ToString().Trim() == ""
                || info["PrefPaymentMethod"] == null || info["PrefPaymentMethod"].ToString().Trim() == "" || info["PrefPaymentMethod"].ToString().Trim() == "0")
            {
                return null;
            }


            return info;
        }


        /// <summary>
        /// Returns contractCanceled of the salesdetails row whose id equals lead_id, but only if
        /// its sales header is assigned to rep_id; otherwise it returns "".
        /// </summary>
        public string GetMagStatusByRepAndLead(int rep_id, int lead_id)
        {
            string sql_str = "select salesdetails.contractCanceled from salesdetails,salesheader where salesdetails.id=" + lead_id.ToString() + " and salesdetails.salesheader_id=salesheader.id and salesheader.assignedto = " + rep_id.ToString();

            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlDataAdapter adap = new SqlDataAdapter(new SqlCommand(sql_str, conne));
            adap.Fill(table);

            if (table.Rows.Count > 0)
            {
                return table.Rows[0]["contractCanceled"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Same lookup on envelope_order.status, joined through header_id.
        /// </summary>
        public string GetInsStatusByRepAndLead(int rep_id, int lead_id)
        {
            string sql_str = "select envelope_order.status from envelope_order,salesheader where envelope_order.id=" + lead_id.ToString() + " and envelope_order.header_id=salesheader.id and salesheader.assignedto = " + rep_id.ToString();

            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlDataAdapter adap = new SqlDataAdapter(new SqlCommand(sql_str, conne));
            adap.Fill(table);

            if (table.Rows.Count > 0)
            {
                return table.Rows[0]["status"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Same lookup on envelope_cover_order.status; this table links to salesheader through its
        /// header column.
        /// </summary>
        public string GetCovStatusByRepAndLead(int rep_id, int lead_id)
        {
            string sql_str = "select envelope_cover_order.status from envelope_cover_order,salesheader where envelope_cover_order.id=" + lead_id.ToString() + " and envelope_cover_order.header=salesheader.id and salesheader.assignedto = " + rep_id.ToString();

            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlDataAdapter adap = new SqlDataAdapter(new SqlCommand(sql_str, conne));
            adap.Fill(table);

            if (table.Rows.Count > 0)
            {
                return table.Rows[0]["status"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Same lookup on digital_order.status, joined through header_id.
        /// </summary>
        public string GetDigStatusByRepAndLead(int rep_id, int lead_id)
        {
            string sql_str = "select digital_order.status from digital_order,salesheader where digital_order.id=" + lead_id.ToString() + " and digital_order.header_id=salesheader.id and salesheader.assignedto = " + rep_id.ToString();

            DataTable table = new DataTable();
            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlDataAdapter adap = new SqlDataAdapter(new SqlCommand(sql_str, conne));
            adap.Fill(table);

            if (table.Rows.Count > 0)
            {
                return table.Rows[0]["status"].ToString();
            }

            return "";
        }
        /// <summary>
        /// Writes status into salesdetails.contractCanceled for the row with this id, so
        /// GetMagStatusByRepAndLead reads it back; a null status is stored as "".
        /// </summary>
        public void UpdateMagStatus(int lead_id, string status)
        {
            string sql_str = "update salesdetails set contractCanceled=@status where id=" + lead_id.ToString();

            SqlConnection conne = new SqlConnection(m_conn_str);
            SqlCommand exec_comm = new SqlCommand();
            exec_comm.Connection = conne;
            exec_comm.Parameters.AddWithValue("@status", status ?? "");
            conne.Open();
            exec_comm.CommandText = sql_str;
            exec_comm.ExecuteNonQuery();
            conne.Close();
        }
    }
}
