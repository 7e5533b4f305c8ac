/*
 * Builds envelope order summaries and dropdown lookup lists, and finds solo print runs, by
 * querying SQL Server through plain DataTable fills on the connection string held in m_conn_str.
 * GetBasicDataEnvOrderSum first calls four private helpers to get inventory, insert, print-only,
 * solo and cancelled-mailing figures, and then reads one header row into an EnvOrderSummaryDTO.
 * The lookup readers share one pattern: the row flagged Def = 'Y' becomes the first entry and the
 * rest follow sorted by name. GetSoloMonthData and GetSoloPrintOrders parse each print order's
 * docket XML and keep a run when any of its dockets passes IsSoloDocket or IsSoloDocket777.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Xml;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Builds one summary from separate queries. Quantity helpers skip orders in statuses C, L,
        /// Q, A, R, S and D, while the cancelled list reads only status C. If no envelope_order row
        /// matches order_num, Rows[0] throws.
        /// </summary>
        public EnvOrderSummaryDTO GetBasicDataEnvOrderSum(int order_num)
        {
            // Given values here and again below, because they are also filled as out arguments by
            // GetPOSoloEnvOrderSum.
            int po_qty;
            int solo_qty;

            po_qty = 0;
            solo_qty = 0;

            int inv = GetInventoryEnvOrderSum(order_num);
            int ins_qty = GetInsQtyEnvOrderSum(order_num);
            int pos_qty = GetPOSoloEnvOrderSum(order_num, out po_qty, out solo_qty);

            // Total is inventory plus area quantities plus print-only and solo; for example 800 +
            // 1200 + 170 gives 2000.
            int total_qty = inv + ins_qty + pos_qty;

            string cancelled = GetCancelledMailingsEnvOrderSum(order_num);
            // Left joins keep the order row even when its sales header, contact, rep or payment
            // records are missing, so those columns come back as DBNull. top(1) keeps only the
            // first matching row.
            string sql = @"select top(1) cd.companyname, u.fname + ' ' + u.lname as REP, eo.enteredby, eo.date_created, eo.contract_number, eo.tracking,  (pt_text + '-' + ptd_text) as paymentdisplaytext,
pm.PaymentMethod, eo.cheque_number, eo.bill_amount, eo.bill_date, eo.cheque_number, eo.commission, eo.terms, eo.notes, eo.changeorder

from envelope_order eo
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto
left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail 
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id 
left join PaymentMethod pm on pm.ID = eo.PaymentMethodID

where order_num = " + order_num.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);


            EnvOrderSummaryDTO dto = new EnvOrderSummaryDTO();

            // DBNull.ToString() gives an empty string, so each nullable column below is tested
            // with Trim() against empty rather than against DBNull.
            dto.EnteredBy = dt.Rows[0]["enteredby"].ToString();
            dto.CancelledMailings = cancelled;
            dto.Inventory = inv;

            // The date is turned into text and parsed back with Convert.ToDateTime, so both steps
            // use the current culture's date format.
            string created = dt.Rows[0]["date_created"].ToString();
            if (created.Trim() == string.Empty)
            {
                dto.DateEntered = null;
            }
            else
            {
                dto.DateEntered = Convert.ToDateTime(created.Trim());
            }

            dto.ContractNumber = dt.Rows[0]["contract_number"].ToString();
            
            string tracking = dt.Rows[0]["tracking"].ToString();

            if (tracking.Trim() == string.Empty)
            {
                dto.TrackingNumber = null;
            }
            else
            {
                // A non-empty tracking value that is not a whole number within Int32 range makes
                // Convert.ToInt32 throw here; the same applies to the cheque number.
                dto.TrackingNumber = Convert.ToInt32(tracking.Trim());
            }

            dto.PaymentType = dt.Rows[0]["paymentdisplaytext"].ToString();
            dto.PaymentMethod = dt.Rows[0]["PaymentMethod"].ToString();
            dto.ChangeOrderNumber = dt.Rows[0]["changeorder"].ToString();

            dto.TotalOrderQTY = total_qty;
            dto.InsQTY = ins_qty;
            dto.POQty = po_qty;
            dto.SoloQty = solo_qty;

            string bill_amount = dt.Rows[0]["bill_amount"].ToString();
            if (bill_amount.Trim() == string.Empty)
            {
                dto.BillAmount = null;
            }
            else
            {
                dto.BillAmount = Convert.ToDecimal(bill_amount.Trim());
            }

            string dbill_date = dt.Rows[0]["bill_date"].ToString();
            if (dbill_date.Trim() == string.Empty)
            {
                dto.BillDate = null;
            }
            else
            {
                // This branch parses the untrimmed string, unlike the other nullable fields;
                // Convert.ToDateTime accepts surrounding white space.
                dto.BillDate = Convert.ToDateTime(dbill_date);
            }

            string chk_num = dt.Rows[0]["cheque_number"].ToString();
            if (chk_num.Trim() == string.Empty)
            {
                dto.ChequeNumber = null;
            }
            else
            {
                dto.ChequeNumber = Convert.ToInt32(chk_num.Trim());
            }

            string comm = dt.Rows[0]["commission"].ToString();
            if (comm.Trim() == string.Empty)
            {
                dto.Commission = null;
            }
            else
            {
                dto.Commission = Convert.ToDecimal(comm.Trim());
            }

            dto.Terms = dt.Rows[0]["terms"].ToString();
            dto.Notes = dt.Rows[0]["notes"].ToString();
            dto.Client = dt.Rows[0]["companyname"].ToString();
            dto.REP = dt.Rows[0]["REP"].ToString();

            return dto;
        }
        /// <summary>
        /// Returns the mailing code of each cancelled order row, each followed by one space, so two
        /// codes X and Y give "X Y " with a trailing space. No rows give an empty string.
        /// </summary>
        private string GetCancelledMailingsEnvOrderSum(int order_num)
        {
            string cancelled = @"";
            string sql = @"select em.code from envelope_order eo
                              left join envelope_mailing em on em.id = eo.mailing_id where status = 'C' and eo.order_num = " + order_num.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            for(int i=0;i<dt.Rows.Count;i++)
            {
                cancelled += dt.Rows[i]["code"].ToString() + " ";
            }

            return cancelled;
        }



        /// <summary>
        /// Adds print_only and solo over the matching order rows. It fills the two out totals and
        /// returns their sum. For example, rows (100, 50) and (0, 20) give po_qty 100, solo_qty 70
        /// and a return of 170.
        /// </summary>
        private int GetPOSoloEnvOrderSum(int order_num, out int po_qty, out int solo_qty)
        {
            // Out parameters must be set before any return, including the early one for an empty
            // result.
            po_qty = 0;
            solo_qty = 0;

            string sql = @"select print_only, solo from envelope_order where status <> 'C' and status <> 'L' and status <> 'Q' and status <> 'A' and status <> 'R' and status <> 'S' and status <> 'D' and order_num = " + order_num.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            if(dt.Rows.Count == 0)
            {
                po_qty = 0;
                solo_qty = 0;
                return 0;
            }

            int total = 0;

            for(int i=0;i<dt.Rows.Count;i++)
            {
                int print_only;
                int solo;

                string printonly = dt.Rows[i]["print_only"].ToString();

                // An empty string means the column was NULL; it counts as zero so one missing
                // value does not stop the loop.
                if(printonly.Trim() == string.Empty)
                {
                    print_only = 0;
                }
                else
                {
                    print_only = Convert.ToInt32(printonly.Trim());
                }

                string solo_str = dt.Rows[i]["solo"].ToString();

                if(solo_str.Trim() == string.Empty)
                {
                    solo = 0;
                }
                else
                {
                    solo = Convert.ToInt32(solo_str.Trim());
                }

                int t = print_only + solo;

                po_qty += print_only;
                solo_qty += solo;


                total = total + t;
            }

            return total;
        }

       
        /// <summary>
        /// SQL sums quantity plus quantity_a over all area rows, with isnull turning NULL into 0.
        /// Because it aggregates with no grouping, one row always comes back, and its INS is NULL
        /// when nothing matches, so the empty-string check below is the real zero case.
        /// </summary>
        private int GetInsQtyEnvOrderSum(int order_num)
        {
            string sql = @"select sum(isnull(quantity, 0) + isnull(quantity_a,0)) as INS from envelope_order_area eoa  
            left join envelope_order eo on eo.order_num = eoa.order_id and eo.mailing_id = eoa.mailing_id 
            where eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and eoa.order_id = " + order_num.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            // Kept as a guard, though the ungrouped sum above returns one row even when nothing
            // matches.
            if(dt.Rows.Count == 0)
            {
                return 0;
            }

            string qty_str = dt.Rows[0]["INS"].ToString();

            if (qty_str.Trim() == string.Empty)
            {
                return 0;
            }

            return Convert.ToInt32(qty_str.Trim());
        }

        /// <summary>
        /// Returns inventory totalled per docket and then across dockets. sum(distinct) counts each
        /// distinct inventory value once within a docket. For example, docket 1 with rows 500, 500
        /// gives 500 and docket 2 with 300 gives 300, so the total is 800. Two different values on
        /// one docket, such as 500 and 300, are both added.
        /// </summary>
        private int GetInventoryEnvOrderSum(int order_num)
        {
            string sql = @"select DocketNumber, sum(distinct inventory) as INV from envelopedocket ed left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID where eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D' and ed.DocketOrderID = " + order_num.ToString() + " group by ed.DocketNumber";

            DataTable dt = new DataTable();

            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            if(dt.Rows.Count == 0)
            {
                return 0;
            }

            int total = 0;

            for(int i=0;i<dt.Rows.Count;i++)
            {
                string qty_str = dt.Rows[i]["INV"].ToString();
                int qty = 0;

                if(qty_str.Trim() == string.Empty)
                {
                    qty = 0;
                }
                else
                {
                    qty = Convert.ToInt32(qty_str.Trim());
                }

                total += qty;
            }

            
            return total;
        }

        /// <summary>
        /// Gives fold choices for a dropdown: the default row first, then the other rows sorted by
        /// Name.
        /// </summary>
        public List<FoldingDTO> GetFoldings()
        {
           
            string sel_folds = "select * from envelope_folding_table";

            DataTable fold_data = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sel_folds, conn));

            adapter.Fill(fold_data);

            List<FoldingDTO> dto = new List<FoldingDTO>();

            // Holds the row whose Def is 'Y'. If several rows have that flag, the last one read
            // wins. If none does, this object goes in unfilled, and the list still starts with an
            // entry.
            FoldingDTO emptyDTO = new FoldingDTO();

            for (int i = 0; i < fold_data.Rows.Count; i++)
            {
                FoldingDTO fDTO = new FoldingDTO();

                if (fold_data.Rows[i]["Def"].ToString() != "Y")
                {
                    // Id is read through ToString and Convert.ToInt32, so a NULL Id gives an empty
                    // string and throws.
                    fDTO.ID = Convert.ToInt32(fold_data.Rows[i]["Id"].ToString());
                    fDTO.Name = fold_data.Rows[i]["Name"].ToString();

                    fDTO.Sizes = fold_data.Rows[i]["Sizes"].ToString();
                    dto.Add(fDTO);
                }
                else
                {
                    emptyDTO.ID = Convert.ToInt32(fold_data.Rows[i]["Id"].ToString());
                    emptyDTO.Name = fold_data.Rows[i]["Name"].ToString();

                    emptyDTO.Sizes = fold_data.Rows[i]["Sizes"].ToString();
                    emptyDTO.Def = "Y";
                }
            }

            // Sorting happens before the default is inserted, so the default stays at index 0
            // whatever its name.
            dto = dto.OrderBy(p => p.Name).ToList();

            dto.Insert(0, emptyDTO);



            return dto;
        }

        /// <summary>
        /// Lists every campaign type in the order the database returns them, with no default entry
        /// and no sorting, unlike the other lookups here.
        /// </summary>
        public List<CampTypeDTO> GetCampType()
        {
            string sel_campType = "select * from envelope_campaign_type";

            DataTable dTable = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sel_campType, conn));

            adapter.Fill(dTable);

            List<CampTypeDTO> dtoList = new List<CampTypeDTO>();

            for (int i = 0; i < dTable.Rows.Count; i++)
            {
                CampTypeDTO dto = new CampTypeDTO();

                dto.ID = Convert.ToInt32(dTable.Rows[i]["Id"].ToString());
                dto.Type = dTable.Rows[i]["Type"].ToString();
                
                dtoList.Add(dto);
            }

            return dtoList;
        }
        /// <summary>
        /// Reads only rows with ACTIVE = 'Y', then puts the Def = 'Y' entry first and the rest in
        /// Name order, as GetFoldings does, but without Sizes.
        /// </summary>
        public List<PerfDTO> GetPerf()
        {
           
            string sel_perf = "select * from envelope_perf_table WHERE ACTIVE='Y'";

            DataTable perf_data = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sel_perf, conn));

            adapter.Fill(perf_data);

            List<PerfDTO> dto = new List<PerfDTO>();

            PerfDTO emptyDTO = new PerfDTO();

            for (int i = 0; i < perf_data.Rows.Count; i++)
            {
                PerfDTO fDTO = new PerfDTO();

                if (perf_data.Rows[i]["Def"].ToString() != "Y")
                {
                    fDTO.ID = Convert.ToInt32(perf_data.Rows[i]["Id"].ToString());
                    fDTO.Name = perf_data.Rows[i]["Name"].ToString();

                    dto.Add(fDTO);
                }
                else
                {
                    emptyDTO.ID = Convert.ToInt32(perf_data.Rows[i]["Id"].ToString());
                    emptyDTO.Name = perf_data.Rows[i]["Name"].ToString();

                    emptyDTO.Def = "Y";
                }
            }

            dto = dto.OrderBy(p => p.Name).ToList();

            // A default perf row that is not active is never read, so index 0 then holds an
            // unfilled PerfDTO.
            dto.Insert(0, emptyDTO);

            return dto;
        }

        /// <summary>
        /// Returns the raw joined table for one docket number, trimmed and passed as a parameter.
        /// It gives one row per matching order link, so a docket tied to several orders gives
        /// several rows. Missing sales or contact records leave DBNull columns.
        /// </summary>
        public DataTable GetClientsDataByDocketNum(string docket_num)
        {
            string sql = @"select envd.PrevDockNum, cd.id, cd.email, cd.companyname, u.shortname from envelopedocket envd 
left join envelope_order eo on eo.order_num = envd.DocketOrderID
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join users u on u.id = sh.assignedto

where envd.DocketNumber = @docket_num";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddWithValue("@docket_num", docket_num.Trim());

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Active scoring options with the Def = 'Y' row first, following the same shape as
        /// GetPerf.
        /// </summary>
        public List<ScoringDTO> GetScoring()
        {
            string sel_score = "select * from envelope_scoring_table WHERE Active='Y'";

            DataTable score_table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sel_score, conn));

            adapter.Fill(score_table);

            List<ScoringDTO> dto = new List<ScoringDTO>();

            ScoringDTO emptyDTO = new ScoringDTO();

            for (int i = 0; i < score_table.Rows.Count; i++)
            {
                ScoringDTO sDTO = new ScoringDTO();

                if (score_table.Rows[i]["Def"].ToString() != "Y")
                {
                    sDTO.ID = Convert.ToInt32(score_table.Rows[i]["Id"].ToString());
                    sDTO.Name = score_table.Rows[i]["Name"].ToString();

                    dto.Add(sDTO);
                }
                else
                {
                    emptyDTO.ID = Convert.ToInt32(score_table.Rows[i]["Id"].ToString());
                    emptyDTO.Name = score_table.Rows[i]["Name"].ToString();

                    emptyDTO.Def = "Y";
                }
            }

            dto = dto.OrderBy(p => p.Name).ToList();

            dto.Insert(0, emptyDTO);

            return dto;
        }

        /// <summary>
        /// Returns every mailing schedule row, with no Active filter, with the Def = 'Y' row first
        /// and the rest sorted by Name.
        /// </summary>
        public List<SubscriptionMailingScheduleDTO> GetSubscriptionMailingSchedule()
        {
            string sel_subsc = "select * from envelope_SubscriptionMailingSchedule";

            DataTable subsc_table = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sel_subsc, conn));

            adapter.Fill(subsc_table);

            List<SubscriptionMailingScheduleDTO> dto = new List<SubscriptionMailingScheduleDTO>();

            SubscriptionMailingScheduleDTO emptyDTO = new SubscriptionMailingScheduleDTO();

            for (int i = 0; i < subsc_table.Rows.Count; i++)
            {
                SubscriptionMailingScheduleDTO sDTO = new SubscriptionMailingScheduleDTO();

                if (subsc_table.Rows[i]["Def"].ToString() != "Y")
                {
                    sDTO.ID = Convert.ToInt32(subsc_table.Rows[i]["Id"].ToString());
                    sDTO.Name = subsc_table.Rows[i]["Name"].ToString();

                    dto.Add(sDTO);
                }
                else
                {
                    emptyDTO.ID = Convert.ToInt32(subsc_table.Rows[i]["Id"].ToString());
                    emptyDTO.Name = subsc_table.Rows[i]["Name"].ToString();

                    emptyDTO.Def = "Y";
                }
            }

            dto = dto.OrderBy(p => p.Name).ToList();

            dto.Insert(0, emptyDTO);

            return dto;
        }

        /// <summary>
        /// Returns print runs shipping in the given month and year that hold at least one solo
        /// docket for the given stock sizes, with one entry per run number. A blank order means all
        /// runs in that month; otherwise only the run whose run_number equals order.
        /// </summary>
        public List<SoloMonthsData> GetSoloMonthData(List<int> sizes, int year, int month, string order)
        {
            string sizes_str = "";

            // Joins the sizes with commas, so [10, 12] gives "10,12". The text goes inside an IN
            // list in IsSoloDocket, so the list must not be empty.
            for(int i=0;i<sizes.Count;i++)
            {
                sizes_str += sizes[i].ToString().Trim();

                if (i < sizes.Count-1)
                    sizes_str += ",";
            }

            List<SoloMonthsData> soloList = new List<SoloMonthsData>();

            string sql = "";

            // The month and year filter uses the date_to_ship of each print order. A run with no
            // docket row still appears through the left join, with empty docket_data, and is
            // skipped below.
            if (order.Trim() == string.Empty)
                sql = @"select epo.run_number, po.docket_data from envelope_print_order epo
left join envelope_po_docket po on po.po_id = epo.ID
    where MONTH(date_to_ship) = " + month.ToString() + " and YEAR(date_to_ship) = " + year.ToString();
            else
                sql = @"select epo.run_number, po.docket_data from envelope_print_order epo
left join envelope_po_docket po on po.po_id = epo.ID
    where MONTH(date_to_ship) = " + month.ToString() + " and YEAR(date_to_ship) = " + year.ToString() + " and epo.run_number = @order";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand(sql, conn);
            // The parameter is added in both cases; the query without @order simply does not use
            // it.
            cmd.Parameters.AddWithValue("@order", order);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            adapter.Fill(dt);

            if(dt.Rows.Count == 0)
            {
                return soloList;
            }

            for(int i=0;i<dt.Rows.Count;i++)
            {
                string run_number = dt.Rows[i]["run_number"].ToString();
                string docket_data = dt.Rows[i]["docket_data"].ToString();

                if (docket_data.Trim() == string.Empty)
                    continue;

                XmlDocument xDoc = new XmlDocument();
                // docket_data must be well-formed XML with a PO_Order root element; otherwise
                // LoadXml throws or po_order is null and SelectNodes throws.
                xDoc.LoadXml(docket_data);

                XmlElement po_order = (XmlElement)xDoc.SelectSingleNode("PO_Order");
                XmlNodeList nl = po_order.SelectNodes("Docket");

                foreach(XmlElement xe in nl)
                {
                    // Each Docket element needs a numeric DocketNum attribute; GetAttribute
                    // returns an empty string when it is missing, and Convert.ToInt32 then throws.
                    int docket_num = Convert.ToInt32(xe.GetAttribute("DocketNum"));

                    // Each docket costs one extra query. Checking continues after a match, but the
                    // lookup below stops a run from being added twice.
                    if(IsSoloDocket(docket_num, sizes_str))
                    {
                        // DataTable column names are matched without regard to case here, so this
                        // reads the same value as run_number.
                        SoloMonthsData sDTO = soloList.Where(p => p.RunNumber == dt.Rows[i]["Run_Number"].ToString()).FirstOrDefault();

                        if(sDTO == null)
                        {
                            sDTO = new SoloMonthsData();
                            sDTO.RunNumber = run_number;
                            // Stores the whole XML of the run, not only the matching docket.
                            sDTO.DocketData = docket_data;

                            soloList.Add(sDTO);
                        }
                    }
                }
            }




            return soloList;
        }

        /// <summary>
        /// Returns the distinct run numbers in first-seen order for runs shipping in the given
        /// month and year with at least one docket that IsSoloDocket777 accepts. Unlike
        /// GetSoloMonthData, it has no run filter and no XML in the result.
        /// </summary>
        public List<string> GetSoloPrintOrders(List<int> sizes, int year, int month)
        {
            string sizes_str = "";

            for (int i = 0; i < sizes.Count; i++)
            {
                sizes_str += sizes[i].ToString().Trim();

                if (i < sizes.Count - 1)
                    sizes_str += ",";
            }

            List<string> soloList = new List<string>();

            string sql = @"select epo.run_number, po.docket_data from envelope_print_order epo
left join envelope_po_docket po on po.po_id = epo.ID
    where MONTH(date_to_ship) = " + month.ToString() + " and YEAR(date_to_ship) = " + year.ToString();

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return soloList;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string run_number = dt.Rows[i]["run_number"].ToString();
                string docket_data = dt.Rows[i]["docket_data"].ToString();

                if (docket_data.Trim() == string.Empty)
                    continue;

                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(docket_data);

                XmlElement po_order = (XmlElement)xDoc.SelectSingleNode("PO_Order");
                XmlNodeList nl = po_order.SelectNodes("Docket");

                foreach (XmlElement xe in nl)
                {
                    int docket_num = Convert.ToInt32(xe.GetAttribute("DocketNum"));

                    if (IsSoloDocket777(docket_num, sizes_str))
                    {
                        // List.Contains is a linear scan, which keeps the first-seen order of
                        // runs.
                        if (!soloList.Contains(run_number))
                        {
                            soloList.Add(run_number);
                        }
                    }
                }
            }




            return soloList;
        }

        /// <summary>
        /// Uses the same test as IsSoloDocket, with a query that selects only the quantity. A
        /// docket counts as solo when its stock is among sizes_str and its envelope_order_area rows
        /// add up to zero or to nothing.
        /// </summary>
        private bool IsSoloDocket777(int docket_num, string sizes_str)
        {
            // Grouping by both DocketOrderID and DocketNumber can return one row per order for the
            // same docket. order by DocketNumber sets no order among those rows, and only the
            // first is read.
            string sql = @"select ed.DocketNumber,  sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as QTY 
from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
where ed.DocketNumber = " + docket_num.ToString() + " and ed.StockID in(" + sizes_str + ") group by ed.DocketOrderID, ed.DocketNumber order by DocketNumber";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            // No row means the docket does not use any of the given stock sizes, so it is not
            // solo.
            if (dt.Rows.Count == 0)
            {
                return false;
            }

            
            int qty = 0;

            string qty_str = dt.Rows[0]["QTY"].ToString();

            if (qty_str.Trim() == string.Empty)
            {
                qty = 0;
            }
            else
            {
                qty = Convert.ToInt32(qty_str.Trim());
            }

            

            // A docket with matching stock but no area quantity (NULL sum, or quantities adding to
            // 0) is treated as solo; any positive quantity is not.
            if (qty == 0)
                return true;

           return false;
        }

        /// <summary>
        /// Decides solo by the same zero-area-quantity rule as IsSoloDocket777. The SOLO and
        /// PrintOnly columns this query also returns are not read.
        /// </summary>
        private bool IsSoloDocket(int docket_num, string sizes_str)
        {
            string sql = @"select ed.DocketNumber,  sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as QTY, 

(
  select sum(solo) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)
) as SOLO,
(
  select sum(print_only) from envelope_order where order_num = ed.DocketOrderID --and mailing_id in(@mailings_str)
) as PrintOnly


from EnvelopeDocket ed
left join envelope_order eo on eo.order_num = ed.DocketOrderID and ed.DocketOrderID = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num)
left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
where ed.DocketNumber = " + docket_num.ToString() + " and ed.StockID in(" + sizes_str + ") group by ed.DocketOrderID, ed.DocketNumber order by DocketNumber";

            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);

            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(sql, conn));
            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return false;
            }

            // Only the first row's QTY is checked, as in IsSoloDocket777.
            int qty = 0;

            string qty_str = dt.Rows[0]["QTY"].ToString();

            if (qty_str.Trim() == string.Empty)
            {
                qty = 0;
            }
            else
            {
                qty = Convert.ToInt32(qty_str.Trim());
            }

            

            if (qty == 0)
                return true;

           return false;
        }
    }
}
