/*
 * Reads sales, contract and payment rows from SQL Server through the connection string m_conn_str
 * and turns them into DTOs with display-ready labels. GetPaymentContractData maps one contract's
 * payment rows; GetApprData picks per-product readers from the requested types, concatenates their
 * AwaitingApprovalDTO lists and, except for status "A", tags each row with how many rows share its
 * contract number. The magazine and envelope readers build their SQL by swapping text tokens for
 * optional filter fragments, then bind status, search pattern and rep ids as parameters.
 * GetRepsParamList and AddRepsParams must split the rep list the same way so that placeholders and
 * values match.
 */
using Atlassian.Jira;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        private CustomFieldValueCollection cs;




        /// <summary>
        /// Returns one PaymentContractData per ContractPayment row of the given contract, in the
        /// order the query returns them; a contract with no payment rows gives an empty list.
        /// </summary>
        public List<PaymentContractData> GetPaymentContractData(
            int contract_id)
        {
            List<PaymentContractData> RetVal = new List<PaymentContractData>();

            string command = "select PaymentOptionID, PaymentStatus, PaymentAmount, TransactionDate, TransactionID " +
                                "from ContractPayment where ContractID = " +
                                contract_id.ToString();

            DataTable dt = new DataTable();

            SqlConnection connection = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(command, connection));

            // Fill opens the closed connection, runs the query and closes it again, so no explicit
            // Open call is needed.
            adapter.Fill(dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                PaymentContractData pc = new PaymentContractData();

                string temp = "";

                // Option codes 1 to 4 become fixed labels; any other value, including a NULL
                // column (which ToString turns into an empty string), becomes "Unknown".
                temp = dt.Rows[i]["PaymentOptionID"].ToString();

                if (temp == "1")
                {
                    pc.PaymentOption = "Pay Deposit";
                }
                else if (temp == "2")
                {
                    pc.PaymentOption = "Terms Pending";
                }
                else if (temp == "3")
                {
                    pc.PaymentOption = "Pay Full Value";
                }
                else if (temp == "4")
                {
                    pc.PaymentOption = "Pay Deposit and Schedule Recurring Payments";
                }
                else
                {
                    pc.PaymentOption = "Unknown";
                }

                temp = dt.Rows[i]["PaymentStatus"].ToString();

                // Status codes are matched case-insensitively, so "u" and "U" both give "Unpaid";
                // anything else, NULL included, is "Unknown".
                if (temp.ToUpper() == "U")
                {
                    pc.PaymentStatus = "Unpaid";
                }
                else if (temp.ToUpper() == "P")
                {
                    pc.PaymentStatus = "Paid";
                }
                else
                {
                    pc.PaymentStatus = "Unknown";
                }
                
                // A NULL transaction id arrives here as an empty string, not as null.
                pc.TransactionID = dt.Rows[i]["TransactionID"].ToString();

                temp = dt.Rows[i]["PaymentAmount"].ToString();

                // An empty string means the column was NULL, which is kept as a null Amount rather
                // than zero; other values make a round trip through text, formatted and parsed in
                // the current culture.
                if (temp == string.Empty)
                {
                    pc.Amount = null;
                }
                else
                {
                    pc.Amount = Convert.ToDecimal(temp);
                }

                temp = dt.Rows[i]["TransactionDate"].ToString();

                // Same NULL-to-null rule for the date, which is also turned into text and parsed
                // back in the current culture.
                if (temp == string.Empty)
                {
                    pc.TransactionDate = null;
                }
                else
                {
                    pc.TransactionDate = Convert.ToDateTime(temp);
                }

                RetVal.Add(pc);
            }

            return RetVal;
        }

        /// <summary>
        /// Collects approval rows across products; reps is a comma-separated id list, status goes
        /// to every reader and also decides whether the item-count suffix is added, and MayNull
        /// limits results to rows linked to a contract.
        /// </summary>
        public List<AwaitingApprovalDTO> GetApprData(
            string reps,
            List<SOMTypes> types,
            string status,
            string search,
            bool MayNull = false)
        {
            List<AwaitingApprovalDTO> Res = new List<AwaitingApprovalDTO>();

            // Only whether each product name appears in types matters; duplicate or extra entries
            // change nothing, and the name match is exact and case-sensitive.
            var mag = types.Where(o => o.Product == "Magazine").FirstOrDefault();
            var env = types.Where(x => x.Product == "Envelope").FirstOrDefault();
            var cov = types.Where(x => x.Product == "Covers").FirstOrDefault();
            var dig = types.Where(x => x.Product == "Digital").FirstOrDefault();

            // When types names none of the four products (an empty list, or only other names),
            // every reader runs, so no product filter means all products.
            if(mag == null && env == null && cov == null && dig == null)
            {
                var MagList = GetApprMagData(reps, status, search, MayNull);
                Res.AddRange(MagList);

                var EnvList = GetApprEnvData(reps, status, search, MayNull);
                Res.AddRange(EnvList);

                var CovList = GetApprCovData(reps, status, search, MayNull);
                Res.AddRange(CovList);

                var DigList = GetApprDigData(reps, status, search, MayNull);
                Res.AddRange(DigList);
            }
            else
            {
                // Otherwise only the named products are read, appended in the fixed order
                // magazine, envelope, covers, digital, whatever the order in types.
                if(mag != null)
                {
                    var MagList = GetApprMagData(reps, status, search, MayNull);
                    Res.AddRange(MagList);
                }

                if (env != null)
                {
                    var EnvList = GetApprEnvData(reps, status, search, MayNull);
                    Res.AddRange(EnvList);
                }

                if (cov != null)
                {
                    var CovList = GetApprCovData(reps, status, search, MayNull);
                    Res.AddRange(CovList);
                }

                if (dig != null)
                {
                    var DigList = GetApprDigData(reps, status, search, MayNull);
                    Res.AddRange(DigList);
                }


            }

            // For any status except "A", each row's Accepted text gets a suffix with the number of
            // rows sharing its contract number, e.g. three rows of one contract each become
            // "Accepted 3 Item(s) " or "Not Accepted 3 Item(s) ". Rows without a contract all have
            // an empty ContractNum, so they form one group together.
            if (status != "A")
            {
                var ListGroup = Res.GroupBy(d => d.ContractNum).Select(group => group.ToList()).ToList();

                for(int i = 0; i < ListGroup.Count; i++)
                {
                    // ListGroup[i] already holds a single contract number, so this regrouping
                    // yields exactly one group and the inner loop runs once per contract.
                    var ContList = ListGroup[i].GroupBy(d => d.ContractNum).Select(group => group.ToList()).ToList();

                    // count covers every row of the contract across all products read above,
                    // selected rows included.
                    int count = ListGroup[i].Count;

                    for(int j = 0; j < ContList.Count; j++)
                    {
                        string rent = ContList[j][0].ContractNum;

                        // Rows with IsSelected set keep their text; the magazine and envelope
                        // readers set it to false on every row, and the suffix is written into the
                        // same objects held in Res.
                        var res2 = Res.Where(o => o.ContractNum == rent).ToList().Where(x => !x.IsSelected).ToList();

                        foreach(var item in res2)
                        {
                            item.Accepted += " " + count.ToString() + " Item(s) ";
                        }
                    }
                }
            }

            return Res;
        }

        /// <summary>
        /// Returns a fragment keeping only rows whose left join reached a contract, or an empty
        /// string when may_null is false; it relies on the cdt alias that both readers' queries
        /// define.
        /// </summary>
        private string GetMayNullParam(bool may_null)
        {
            if (!may_null)
            {
                return "";
            }

            return " and cdt.ContractNum is not null ";
        }

        private string GetRepsParamList(string reps)
        {
            string[] ids = reps.Split(',');

            List<string> names = new List<string>();

            for (int i = 0; i < ids.Length; i++)
            {
                names.Add("@rep" + i.ToString());
            }

            return string.Join(", ", names);
        }

        /// <summary>
        /// Binds a value for each placeholder from GetRepsParamList, trimming spaces and single
        /// quotes, so "'12', '15'" binds "12" and "15". A null or blank list binds nothing,
        /// matching callers that then leave the IN clause out.
        /// </summary>
        private void AddRepsParams(SqlCommand sql_command, string reps)
        {
            if (reps == null || reps.Trim() == string.Empty)
            {
                return;
            }

            string[] ids = reps.Split(',');

            for (int i = 0; i < ids.Length; i++)
            {
                sql_command.Parameters.AddWithValue("@rep" + i.ToString(), ids[i].Trim(' ', '\''));
            }
        }

        /// <summary>
        /// Reads magazine order lines with their header, client, rep, release, ad size and any
        /// linked contract, filtered by cancel status, rep ids, an optional search term and
        /// may_null, and maps them to DTOs of Type "M".
        /// </summary>
        private List<AwaitingApprovalDTO> GetApprMagData(
            string reps,
            string status,
            string search,
            bool may_null = false)
        {
            string null_param = GetMayNullParam(may_null);

            string search_param = "";

            // The search term matches the company name plus, for status "A", the release display
            // code, otherwise the contract number; both compare with LIKE against "%term%".
            if (search != string.Empty)
            {
                if (status == "A")
                {
                    search_param = " and (cd.companyname like(@search) or rs.displaycode like(@search)) ";
                }
                else
                {
                    search_param = "and (cd.companyname like(@search) or cdt.contractnum like(@search)) ";
                }
            }

            string reps_param = "";

            // The rep filter is added only for a non-blank list; otherwise rows of all active reps
            // are returned.
            if (reps.Trim() != string.Empty)
            {
                reps_param = " and sh.assignedto in(" + GetRepsParamList(reps) + ") ";
            }

            // @repsparamstr, @nullparamstr and @paramsearchstr are text markers replaced below
            // before the command is built, not SQL parameters; the fragments put in their place
            // carry the real parameters @repN and @search. "where 1=1" lets every fragment begin
            // with "and".
            string command = "select cdt.id as CID,  cdt.contractnum, cdt.OpDate, u.email as email, (u.fname + ' ' + u.lname) as repname, " +
                            " cdt.token as token,  cdt.AttachmentID,  cdt.UserName, " +
                            "cd.id as ClientID, sh.id As HeaderID, " +
                            "cd.companyname, u.shortname, rs.displaycode, ad.adsizedesc, rs.circulation as QTY, " +
                            "sd.rate, 0 as SoloRate, sd.subtotal, sd.id as OrderID, sd.release_id, rs.publication_id, rs.mailingYear, rs.release_month_num, sh.category_id  from salesdetails sd\r\n" +
                            "left join salesheader sh on sh.id = sd.salesheader_id\r\n" +
                            "left join contactdetails cd on cd.id = sh.lead_id\r\n" +
                            "left join users u on u.id = sh.assignedto\r\n" +
                            "left join releaseschedule rs on rs.id = sd.release_id\r\n" +
                            "left join adsize ad on ad.adsize = sd.adsize\r\n" +
                            "left join salesordercontracts soc on soc.Order_ID = sd.id\r\n" +
                            "left join contractdetailstable cdt on cdt.id = soc.contractid\r\n" +
                            "\r\n" +
                            "where 1=1 @repsparamstr" +
                            " and sd.contractCanceled = @status and u.active = 'Y'  @nullparamstr @paramsearchstr";

            // Replacement order does not matter because no fragment contains another marker, but
            // it must be done before the SqlCommand is created from the text.
            command = command.Replace("@repsparamstr", reps_param)
                            .Replace("@paramsearchstr", search_param)
                            .Replace("@nullparamstr", null_param);

            DataTable dt = new DataTable();

            SqlConnection connection = new SqlConnection(m_conn_str);

            SqlCommand sql_command = new SqlCommand(command, connection);

            // A null status is bound as an empty string rather than as null.
            sql_command.Parameters.AddWithValue("@status", (object)status ?? string.Empty);

            // @search is bound only when the search fragment was inserted, so each parameter named
            // in the text has a value.
            if (search_param != string.Empty)
            {
                sql_command.Parameters.AddWithValue("@search", "%" + search + "%");
            }

            AddRepsParams(sql_command, reps);

            SqlDataAdapter adapter = new SqlDataAdapter(sql_command);

            adapter.Fill(dt);

            List<AwaitingApprovalDTO> Res = new List<AwaitingApprovalDTO>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AwaitingApprovalDTO nObj = new AwaitingApprovalDTO
                {
                    Type = "M"
                };

                // A row whose client id is empty or not a number is skipped instead of failing the
                // whole read; after the left joins this drops lines with no matching client.
                try
                {
                    nObj.ClientID = Convert.ToInt32(dt.Rows[i]["ClientID"].ToString());
                }
                catch
                {
                    continue;
                }

                nObj.IsSelected = false;

                string temp = dt.Rows[i]["CID"].ToString();

                // -1 marks an order line with no linked contract (CID NULL after the left join).
                if (temp == string.Empty)
                {
                    nObj.ContractID = -1;
                }
                else
                {
                    nObj.ContractID = Convert.ToInt32(temp.ToString());
                }

                // DataRow lookup by name ignores case when names are unique, which is why "Email"
                // and "RepName" find the aliases "email" and "repname".
                nObj.Email = dt.Rows[i]["Email"].ToString();
                nObj.RepName= dt.Rows[i]["RepName"].ToString();

                nObj.Token = dt.Rows[i]["Token"].ToString();
                nObj.Attch = dt.Rows[i]["AttachmentID"].ToString();

                nObj.OrderID = Convert.ToInt32(dt.Rows[i]["OrderID"].ToString());

                nObj.HeaderID = Convert.ToInt32(dt.Rows[i]["HeaderID"].ToString());

                nObj.CompanyName = dt.Rows[i]["CompanyName"].ToString();

                nObj.REP = dt.Rows[i]["shortname"].ToString();

                nObj.Product = dt.Rows[i]["displaycode"].ToString();

                nObj.EnvMailing = "";

                nObj.Size = dt.Rows[i]["adsizedesc"].ToString();

                nObj.ContractNum = dt.Rows[i]["contractnum"].ToString();

                // GrData joins rep short name, company and contract number with " - "; accepted
                // rows extend it below with the acceptance date and user.
                nObj.GrData = nObj.REP + " - " + nObj.CompanyName + " - " + nObj.ContractNum;

                temp = dt.Rows[i]["QTY"].ToString();

                if (temp == string.Empty)
                {
                    nObj.QTY = 0;
                }
                else
                {
                    nObj.QTY = Convert.ToInt32(temp);
                }

                // Magazine lines have no print-only or solo quantities or rates, so these stay
                // zero and Subtot is taken directly from salesdetails.
                nObj.PO = 0;

                nObj.Solo = 0;

                temp = dt.Rows[i]["Rate"].ToString();

                if (temp == string.Empty)
                {
                    nObj.Rate = 0;
                }
                else
                {
                    nObj.Rate = Convert.ToDecimal(temp);
                }


                nObj.PORate = 0;

                nObj.SoloRate = 0;

                temp = dt.Rows[i]["subtotal"].ToString();

                if (temp == string.Empty)
                {
                    nObj.Subtot = 0;
                }
                else
                {
                    nObj.Subtot = Convert.ToDecimal(temp);
                }

                // These columns are converted with no empty check: a NULL gives an empty string,
                // Convert.ToInt32 throws, and the exception ends the whole call, unlike the
                // ClientID case above.
                nObj.Year = Convert.ToInt32(dt.Rows[i]["mailingYear"].ToString());
                nObj.Month = Convert.ToInt32(dt.Rows[i]["release_month_num"].ToString());
                nObj.CategID = Convert.ToInt32(dt.Rows[i]["category_id"].ToString());

                nObj.ReleaseID = Convert.ToInt32(dt.Rows[i]["release_id"].ToString());
                nObj.ProductID = Convert.ToInt32(dt.Rows[i]["publication_id"].ToString());

                // Acceptance depends only on whether the contract has an OpDate; without one the
                // row is "Not Accepted" with an empty UserName.
                temp = dt.Rows[i]["OpDate"].ToString();

                if (temp == string.Empty)
                {
                    nObj.OpDate = null;
                    nObj.UserName = "";
                }
                else
                {
                    nObj.OpDate = Convert.ToDateTime(temp);
                }

                if (nObj.OpDate != null)
                {
                    nObj.Accepted = "Accepted";
                    nObj.UserName = dt.Rows[i]["UserName"].ToString();
                    // The date is added as yyyy-MM-dd, so rows of one contract accepted on
                    // different days or by different users get different GrData values.
                    nObj.GrData += " - " + nObj.OpDate.Value.ToString("yyyy-MM-dd") + " - " + nObj.UserName;
                }
                else
                {
                    nObj.Accepted = "Not Accepted";
                }

                Res.Add(nObj);
            }

            return Res;
        }

        /// <summary>
        /// Reads envelope orders with their header, client, rep, mailing, stock, area circulation
        /// and any linked contract, filtered like the magazine reader except that status is
        /// compared with eo.status, and maps them to DTOs of Type "E" with Product fixed to
        /// "Envelope".
        /// </summary>
        private List<AwaitingApprovalDTO> GetApprEnvData(
            string reps,
            string status,
            string search,
            bool may_null = false)
        {
            string search_param = "";

            if (search != string.Empty)
            {
                if (status == "A")
                {
                    // For status "A" the search matches the stock description instead of the
                    // contract number.
                    search_param = " and (cd.companyname like(@search) or es.description like(@search)) ";
                }
                else
                {
                    search_param = "and (cd.companyname like(@search) or cdt.contractnum like(@search)) ";
                }
            }

            string null_param = GetMayNullParam(may_null);

            string reps_param = "";

            if (reps.Trim() != string.Empty)
            {
                reps_param = " and sh.assignedto in(" + GetRepsParamList(reps) + ") ";
            }

            // The envelope_order_area join can match several areas for one order, giving one
            // result row per area with its own circulation as ZQty; a NULL stock size adds nothing
            // to the description.
            string command = "select cdt.contractnum, cdt.id as CID,  cdt.OpDate, cdt.AttachmentID, u.email as email, (u.fname + ' ' + u.lname) as repname, " +
                            "cdt.token as token,  cdt.UserName,  cd.id as ClientID, sh.id As HeaderID, " +
                            "cd.companyname, u.shortname, em.code, " +
                            "es.description + isnull(es.size, '') as description, ea.circulation as ZQty, " +
                            "eo.print_only as PO, eo.solo as solo, eo.rate as rate, eo.rate_po as rate_po, eo.rate_solo as rate_solo, " +
                            "eo.id as OrderID\r\nfrom envelope_order eo\r\nleft join salesheader sh on sh.id = eo.header_id\r\n" +
                            "left join contactdetails cd on cd.id = sh.lead_id\r\nleft join users u on u.id = sh.assignedto\r\n" +
                            "left join envelope_mailing em on em.id = eo.mailing_id\r\nleft join envelope_stock es on es.id = eo.stock_id\r\n" +
                            "left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id\r\n" +
                            "left join envelope_area ea on ea.id = eoa.area_id\r\nleft join salesordercontracts soc on soc.Order_ID = eo.id\r\n" +
                            "left join contractdetailstable cdt on cdt.id = soc.contractid\r\nwhere 1=1 @repsparamstr and eo.status = @status" +
                            " and u.active = 'Y'  @nullparamstr @paramsearchstr";

            command = command.Replace("@repsparamstr", reps_param)
                             .Replace("@paramsearchstr", search_param)
                             .Replace("@nullparamstr", null_param);

            DataTable dt = new DataTable();

            SqlConnection connection = new SqlConnection(m_conn_str);

            SqlCommand sql_command = new SqlCommand(command, connection);

            sql_command.Parameters.AddWithValue("@status", (object)status ?? string.Empty);

            if (search_param != string.Empty)
            {
                sql_command.Parameters.AddWithValue("@search", "%" + search + "%");
            }

            AddRepsParams(sql_command, reps);

            SqlDataAdapter adapter = new SqlDataAdapter(sql_command);

            adapter.Fill(dt);

            List<AwaitingApprovalDTO> Res = new List<AwaitingApprovalDTO>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AwaitingApprovalDTO nObj = new AwaitingApprovalDTO
                {
                    Type = "E"
                };

                try
                {
                    // Same skip rule as the magazine reader for rows without a usable client id.
                    nObj.ClientID = Convert.ToInt32(dt.Rows[i]["ClientID"].ToString());
                }
                catch
                {
                    continue;
                }

                nObj.IsSelected = false;

                string temp = dt.Rows[i]["CID"].ToString();

                if (temp == string.Empty)
                {
                    nObj.ContractID = -1;
                }
                else
                {
                    nObj.ContractID = Convert.ToInt32(dt.Rows[i]["CID"].ToString());
                }

                nObj.Email = dt.Rows[i]["Email"].ToString();
                nObj.Token = dt.Rows[i]["Token"].ToString();
                nObj.RepName = dt.Rows[i]["RepName"].ToString();
                nObj.Attch = dt.Rows[i]["AttachmentID"].ToString();

                nObj.OrderID = Convert.ToInt32(dt.Rows[i]["OrderID"].ToString());

                nObj.HeaderID = Convert.ToInt32(dt.Rows[i]["HeaderID"].ToString());

                nObj.CompanyName = dt.Rows[i]["CompanyName"].ToString();

                nObj.REP = dt.Rows[i]["shortname"].ToString();

                nObj.Product = "Envelope";

                // EnvMailing holds the mailing code here; the magazine reader leaves it empty.
                nObj.EnvMailing = dt.Rows[i]["code"].ToString();

                nObj.Size = dt.Rows[i]["description"].ToString();

                nObj.ContractNum = dt.Rows[i]["contractnum"].ToString();

                nObj.GrData = nObj.REP + " - " + nObj.CompanyName + " - " + nObj.ContractNum;

                // "ZQTY" finds the "ZQty" alias because name lookup ignores case; NULL quantities
                // and rates here all fall back to zero so the subtotal below can always be
                // computed.
                temp = dt.Rows[i]["ZQTY"].ToString();

                if (temp == string.Empty)
                {
                    nObj.QTY = 0;
                }
                else
                {
                    nObj.QTY = Convert.ToInt32(temp);
                }

                temp = dt.Rows[i]["PO"].ToString();

                if (temp == string.Empty)
                {
                    nObj.PO = 0;
                }
                else
                {
                    nObj.PO = Convert.ToInt32(temp);
                }

                temp = dt.Rows[i]["Solo"].ToString();

                if (temp == string.Empty)
                {
                    nObj.Solo = 0;
                }
                else
                {
                    nObj.Solo = Convert.ToInt32(temp);
                }

                temp = dt.Rows[i]["Rate"].ToString();

                if (temp == string.Empty)
                {
                    nObj.Rate = 0;
                }
                else
                {
                    nObj.Rate = Convert.ToDecimal(temp);
                }


                temp = dt.Rows[i]["Rate_PO"].ToString();

                if (temp == string.Empty)
                {
                    nObj.PORate = 0;
                }
                else
                {
                    nObj.PORate = Convert.ToDecimal(temp);
                }


                temp = dt.Rows[i]["Rate_solo"].ToString();

                if (temp == string.Empty)
                {
                    nObj.SoloRate = 0;
                }
                else
                {
                    nObj.SoloRate = Convert.ToDecimal(temp);
                }

                // The subtotal is standard quantity times rate plus the print-only and solo parts,
                // e.g. 1000 at 0.05, 200 at 0.10 and 0 solo give 50 + 20 + 0 = 70.00.
                var tSPO = (decimal)nObj.QTY * nObj.Rate;
                var tPPO = (decimal)nObj.PO * nObj.PORate;
                var tPSOLO = (decimal)nObj.Solo * nObj.SoloRate;

                var tot = tSPO + tPPO + tPSOLO;

                // decimal.Round with no mode uses banker's rounding, so 12.345 becomes 12.34 and
                // 12.355 becomes 12.36.
                nObj.Subtot = decimal.Round(tot, 2);

                // As in the magazine reader, an OpDate marks the row accepted and adds the date
                // and user to GrData.
                temp = dt.Rows[i]["OpDate"].ToString();

                if (temp == string.Empty)
                {
                    nObj.OpDate = null;
                    nObj.UserName = "";
                }
                else
                {
                    nObj.OpDate = Convert.ToDateTime(temp);
                }

                if (nObj.OpDate != null)
                {
                    nObj.Accepted = "Accepted";
                    nObj.UserName = dt.Rows[i]["UserName"].ToString();
                    nObj.GrData += " - " + nObj.OpDate.Value.ToString("yyyy-MM-dd") + " - " + nObj.UserName;
                }
                else
                {
                    nObj.Accepted = "Not Accepted";
                }

                Res.Add(nObj);
            }

            return Res;
        }
    }
}
