/*
 * Builds report data for a CRM by running SQL Server queries over the connection string m_conn_str
 * and shaping the results into lists or DataTables. Most methods splice the caller's filters into
 * SQL text. Free-form comma lists are first passed through SanitizeIdList, and year, month and
 * method numbers are written in as integers. The campaign contribution report reads XML docket
 * data for each purchase order row, runs one lookup query per docket, and spreads panel weight
 * across campaign columns it adds to the table. The inactive-clients report works in three steps:
 * it drops a work table, refills it with one large SELECT INTO, and then returns whatever
 * GetInactiveClientsFinal produces.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Xml;

namespace VELNOZO.CRM.Utils
{
  public partial class SQLUtils
  {
    /// <summary>
    /// Returns one DigitalMonths entry per digital order whose month falls in the given year,
    /// sorted by month number. An empty result gives an empty list rather than null.
    /// </summary>
    public List<DigitalMonths> GetDigitalMonthsOrders(int year)
    {
      List<DigitalMonths> adt = new List<DigitalMonths>();
      // The year is an int, so concatenating it adds only digits to the SQL. The left join keeps
      // orders whose product row is missing; their product_name reads back as an empty string.
      string query = @"select do.product_id, Month(month) as MonthNum, monthdisp, dp.product_name
                              from digital_order do
                              left join Digital_Products dp on dp.ID = do.product_id
                              where YEAR(Month) = " + year.ToString();
      DataTable dt = new DataTable();

      SqlConnection myConnection = new SqlConnection(m_conn_str);

      SqlCommand myCommand = new SqlCommand(query, myConnection);
      SqlDataAdapter da = new SqlDataAdapter(myCommand);

      da.Fill(dt);

      if (dt.Rows.Count == 0)
      {
        return adt;
      }
      else
      {
        for (int i = 0; i < dt.Rows.Count; i++)
        {
          DigitalMonths dd = new DigitalMonths();

          string disp_temp = dt.Rows[i]["monthdisp"].ToString().Trim();
          string temp = dt.Rows[i]["MonthNum"].ToString().Trim();
          // MonthNum comes from SQL MONTH(), so it is 1 to 12 for any non-null month.
          // Convert.ToInt32 throws on an empty string, so a row with no month or no product_id
          // aborts the whole call.
          dd.Month_Num = Convert.ToInt32(temp.Trim());

          string PID = dt.Rows[i]["product_id"].ToString().Trim();
          string p_name = dt.Rows[i]["product_name"].ToString().Trim();
          dd.ProductID = Convert.ToInt32(PID);
          dd.ProductSTR = p_name;

          // Left-pads single-digit months so the string form is always two characters, for example
          // 3 becomes "03" while 11 stays "11".
          if (temp.Length == 1)
          {
            temp = "0" + temp;
          }
          dd.Disp = disp_temp;
          dd.Month_Num_Str = temp;

          adt.Add(dd);
        }

        // OrderBy is stable, so orders in the same month keep the order the query returned them
        // in.
        adt = adt.OrderBy(p => p.Month_Num).ToList();
        return adt;
      }
    }

    /// <summary>
    /// Builds one row per envelope print order (PO) that has a docket record, with extra columns
    /// holding each campaign's share of panel weight. A year or month of zero or less leaves that
    /// filter off. For example, year 5 with month 0 keeps every month of year 5.
    /// </summary>
    public DataTable GetCampaignContributionReportData(int year, int month)
    {
      string query = @"select ps.name as print_stock_name,es.short_name as Printer,epo.run_number as PO,epo.sheet_count as Volume,epo.print_stock,epd.docket_data 
                from envelope_print_order epo 
                left join PrintStock ps on ps.ID = epo.print_stock
                left join envelope_supplier es on epo.supplier_id = es.ID
                left join envelope_po_docket epd on epd.po_id = epo.ID 
              
                where 1=1 and epd.id is not null";
      if (year > 0)
      {
        query += " and YEAR(epo.date_created) = " + year.ToString();
      }

      if (month > 0)
      {
        query += " and MONTH(epo.date_created) = " + month.ToString();
      }

      // The fixed campaign columns are added up front so the report keeps a known column layout.
      // Campaigns not listed here are added as new columns inside the loop. They start as DBNull
      // until a docket writes to them.
      DataTable dt = querySqlToTable(query);
      dt.Columns.Add("Weight", typeof(string));
      dt.Columns.Add("GTA", typeof(float));
      dt.Columns.Add("VAN", typeof(float));
      dt.Columns.Add("MAR", typeof(float));
      dt.Columns.Add("CAL", typeof(float));
      dt.Columns.Add("EDM", typeof(float));
      dt.Columns.Add("HAM", typeof(float));
      dt.Columns.Add("HFX", typeof(float));
      dt.Columns.Add("KEL", typeof(float));
      dt.Columns.Add("LON", typeof(float));
      dt.Columns.Add("MTL", typeof(float));
      dt.Columns.Add("NIA", typeof(float));
      dt.Columns.Add("ONE", typeof(float));
      dt.Columns.Add("OTT", typeof(float));
      dt.Columns.Add("PTB", typeof(float));
      dt.Columns.Add("SIM", typeof(float));
      dt.Columns.Add("STJ", typeof(float));
      dt.Columns.Add("STJ1", typeof(float));
      dt.Columns.Add("STJ2", typeof(float));
      dt.Columns.Add("TRC", typeof(float));
      dt.Columns.Add("TRI", typeof(float));
      dt.Columns.Add("VIC", typeof(float));
      dt.Columns.Add("VPK", typeof(float));
      dt.Columns.Add("WIN", typeof(float));
      dt.Columns.Add("POSolo", typeof(float));
      dt.Columns.Add("OTHER", typeof(float));
      dt.Columns.Add("TOTAL", typeof(float));

      string docket_str = "";
      // Scratch value for every int.TryParse below. TryParse sets it to 0 on failure, so a missing
      // or non-numeric attribute or cell counts as zero.
      int temp_num_str = 0;
      int docket_total = 0;

      string campaign = "";
      int dd = 0;

      for (int i = 0; i < dt.Rows.Count; i++)
      {
        docket_str = dt.Rows[i]["docket_data"].ToString();
        XmlDocument xmlData = new XmlDocument();
        // docket_data must be well-formed XML with a PO_Order root. An empty or malformed value
        // makes LoadXml throw and stops the whole report.
        xmlData.LoadXml(docket_str);

        XmlNodeList DocketNodes = ((System.Xml.XmlElement)xmlData.SelectSingleNode("PO_Order")).SelectNodes("Docket");

        // These totals are reset for each PO row. docket_total sums QtyPerDocket, total_weight
        // sums the Weight values of all lookup rows, and vv sums every campaign share written for
        // the row.
        docket_total = 0;
        double total_weight = 0;
        decimal vv;
        vv = 0;
        foreach (System.Xml.XmlElement DocketNode in DocketNodes)
        {
          int.TryParse(DocketNode.GetAttribute("DocketNum"), out temp_num_str);
          int DocketNum = temp_num_str;
          int.TryParse(DocketNode.GetAttribute("NumUp"), out temp_num_str);
          int NumUp = temp_num_str;

          XmlNodeList MailingNodes = DocketNode.SelectNodes("Mailing");
          if(MailingNodes!=null)
          if (MailingNodes.Count > 0)
            {
              // The loop bound is 1, so only the first Mailing element of each docket is read.
              for(int kk=0;kk< 1;kk++)
              {
                string MailingCode = ((XmlElement)MailingNodes[kk]).GetAttribute("Mailing_Name").Replace("\r", " ").Replace("\n", " ");
                campaign = "";
                //campaign based on docket nums
                query = @"select distinct isnull(ea.campaign, 'POSolo') as campaign, isnull(esw.weight, isnull(ed.weight, 0)) as [Weight],
                            case when ed.stockid = 15 then IsNull(ed.panel,0.0) else IsNull(es.panels,0.0) end as panels,
                            --es.panels,
                            eo.print_only,eo.solo, isnull(eoa.quantity,0.0) as quantity 
                        from envelopedocket ed 
                        left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID 
                        left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
                        left join envelope_area ea on ea.id = eoa.area_id and ea.year= " + year.ToString() + @"  
                        left join envelope_stock es on es.id = ed.StockID						
						            left join envelope_mailing em on em.id = ed.DocketMailingID						
						            left join envelope_stock_weight esw on esw.size_id = eo.stock_id and esw.stock = eo.size 
                        where ed.DocketNumber = " + DocketNum + @"-- and em.code = '" + MailingCode + @"'
                        
                        union 

                        select distinct isnull(ea.campaign, 'POSolo') as campaign, 8 as [Weight],
                        cast(case when ea.Campaign in ('CAL','EDM','MTL','NIA','VAN','VIC','KEL') then 2.66 
	                              when ea.Campaign in ('GTA','HAM','MAR','OTT','TRI','PTB') then 1.33 else NULL end as decimal(8,2)) AS [panels],
                        0 as [print_only], 0 as [solo],
                        case when flag = 2 then isnull(ea.circulation,0) + isnull(ea.circulationapt,0) when flag = 0 then isnull(ea.circulationapt,0) when flag = 1 then isnull(ea.circulation,0) end as quantity
                        from envelope_cover_docket ecd
						            right join envelope_cover_order eco on eco.mailing_id = ecd.mailingid
						            left join salesheader sh on sh.id = eco.header
						            left join contactdetails cd on cd.id = sh.lead_id
						            left join envelope_cover ec on ec.id = eco.cover_id
						            left join envelope_mailing em on em.id = eco.mailing_id
						            left join users u on u.id = sh.assignedto
						            left join envelope_area ea on ea.zone = ecd.zone and ea.year= " + year.ToString() + @"  
						            left join envelope_cover_order_area ecoa on ecoa.OrderID = eco.ID and ea.id = ecoa.ZoneID
						            left join categories c on c.id = sh.category_id
						            left join clientstatus cs on cs.statusId = cd.clientStatus
						            left join users u1 on u1.id = sh.coordID
						            left join users u3 on u3.id = sh.digcoordid
						            left join apprcoversdocket appr on appr.docketnum = ecd.DocketNum and appr.coverid = eco.cover_id
						            left join EnvelopeDocketStatus eds on ecd.DocketNum = eds.DocketID 
						            and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ecd.DocketNum = DocketID)
                        where ecd.DocketNum = " + DocketNum + @" --and em.code = '" + MailingCode + @"'";
                DataRowCollection dr1 = querySql(query);
                decimal unit_weight;
                unit_weight = 0;

                if (dr1 != null)
                {
                  // First pass: totals the quantity over all returned rows. This total is the
                  // denominator that shares the docket's weight among campaigns in proportion to
                  // quantity.
                  int total_qty = 0;
                  dd = 0;
                  for (; dd < dr1.Count; dd++)
                  {
                    int.TryParse(dr1[dd]["quantity"].ToString(), out temp_num_str);
                    total_qty += temp_num_str;
                  }

                  dd = 0;
                  for (; dd < dr1.Count; dd++)
                  {
                    // Normalises campaign names so they match the column names. A blank name goes
                    // to POSolo, and the hyphenated STJ codes map to STJ1 and STJ2.
                    campaign = dr1[dd]["campaign"].ToString();
                    if (campaign == "")
                    {
                      campaign = "POSolo";
                    }
                    else if (campaign == "STJ-1")
                    {
                      campaign = "STJ1";
                    }
                    else if (campaign == "STJ-2")
                    {
                      campaign = "STJ2";
                    }
                    double.TryParse(dr1[dd]["Weight"].ToString(), out double wt);
                    total_weight += wt;

                    decimal pa;
                    pa = 0;
                    decimal.TryParse(dr1[dd]["panels"].ToString(), out pa);

                    int.TryParse(dr1[dd]["quantity"].ToString(), out temp_num_str);
                    // With no quantities at all, every row gets the full panels times NumUp
                    // instead of a share. This also avoids dividing by zero.
                    if (total_qty == 0)
                    {
                      unit_weight = pa * NumUp;
                    }
                    else
                    {
                      // Example: panels 2, NumUp 4, and quantities 300 and 100 give a total of
                      // 400. The first campaign gets 2*4*300/400 = 6 and the second gets
                      // 2*4*100/400 = 2, so the shares add back to 8.
                      unit_weight = pa * NumUp * temp_num_str / total_qty;
                    }

                    // A campaign with no column yet gets a new column here. Adding the column
                    // affects every row of the table, but only this row receives a value. Other
                    // rows keep DBNull there until their own dockets write to it.
                    if (!dt.Columns.Contains(campaign))
                    {
                      dt.Columns.Add(campaign, typeof(float));
                      dt.Rows[i][campaign] = unit_weight;
                    }
                    else
                    {
                      decimal tttt;
                      tttt = 0;
                      // An unset cell is DBNull, whose ToString is empty, so TryParse leaves tttt
                      // at 0. That makes the first write and later writes add up the same way.
                      // Repeated campaigns across dockets of one PO therefore accumulate.
                      decimal.TryParse(dt.Rows[i][campaign].ToString(), out tttt);
                      dt.Rows[i][campaign] = (float)(unit_weight + tttt);
                    }
                    vv += unit_weight;
                  }
                }
              }
            }

          int.TryParse(DocketNode.GetAttribute("QtyPerDocket"), out temp_num_str);
          int QtyPerDocket = temp_num_str;
          docket_total += QtyPerDocket;
        }
        // TOTAL is the sum of all shares written for this row, so it equals the row's campaign
        // cells only for the shares written during this row.
        dt.Rows[i]["TOTAL"] = (float)vv;

        string print_stock_name = dt.Rows[i]["print_stock_name"].ToString();
        // For custom print stock there is no stock name that carries a weight. The Weight column
        // instead shows the summed lookup weights as text, for example 8 plus 8 gives "16".
        if(print_stock_name == "Custom")
        {
          print_stock_name = total_weight.ToString();
        }

        dt.Rows[i]["Weight"] = print_stock_name;
      }

      return dt;
    }

    /// <summary>
    /// Produces the same report through a stored procedure instead of parsing XML in code, choosing
    /// the procedure by period.
    /// </summary>
    public DataTable GetCampaignContributionReportDataNoXML(int year, int month)
    {
      DataTable dt = new DataTable();
      string report_name = "";
      // Years before the cutoff year, and months up to 9 in the cutoff year, use the first
      // procedure. Month 0 in the cutoff year also counts as up to 9. Every later period uses the
      // AfterSept procedure.
      if (year < 2022)
      {
        report_name = "GetCampaignContributionReportDataNoXML";
      }
      else if(year == 2022 && month <= 9)
      {
        report_name = "GetCampaignContributionReportDataNoXML";
      }
      else
      {
        report_name = "GetCampaignContributionReportDataNoXMLAfterSept";
      }

      // The using blocks dispose the connection and command even when Fill throws. Year and month
      // go in as real SQL parameters, not as spliced text.
      using (SqlConnection MyConnectionReports = new SqlConnection(m_conn_str))
      {
        using (SqlCommand MyCommandReports = new SqlCommand(report_name, MyConnectionReports))
        {
          MyCommandReports.CommandType = CommandType.StoredProcedure;
          MyCommandReports.Parameters.Add(new SqlParameter("@Year", year));
          MyCommandReports.Parameters.Add(new SqlParameter("@Month", month));
          using (SqlDataAdapter MyData = new SqlDataAdapter(MyCommandReports))
          {
            MyData.Fill(dt);
            return dt;
          }
        }
      }
    }

    /// <summary>
    /// Returns digital orders for a year, each optionally narrowed by comma-separated month,
    /// payment-type, product and rep id lists, a status preset and a payment method. An empty or
    /// blank list string adds no filter for that field. A null list string throws on Trim.
    /// </summary>
    public DataTable GetDigitalSalesReportData(int year, string months_ids, string payment_types_ids, int payment_method, string product_ids, string reps_ids, int show_id)
    {
      string cond1 = "";
      string cond2 = "";
      string cond3 = "";
      string cond4 = "";
      string cond5 = "";
      string cond6 = "";

      if (months_ids.Trim() != string.Empty)
      {
        // SanitizeIdList keeps only digits, commas, hyphens and spaces, so whatever else a caller
        // sends cannot reach the IN clause.
        cond1 = " and Month(do.Month) in(" + SanitizeIdList(months_ids) + ") ";
      }
      if (payment_types_ids.Trim() != string.Empty)
      {
        cond2 = " and do.paymentdetail in(" + SanitizeIdList(payment_types_ids) + ") ";
      }
      if (product_ids.Trim() != string.Empty)
      {
        cond3 = " and do.product_id in(" + SanitizeIdList(product_ids) + ") ";
      }
      if (reps_ids.Trim() != string.Empty)
      {
        cond4 = " and sh.assignedto in(" + SanitizeIdList(reps_ids) + ") ";
      }
      // The status preset decides which statuses are shown. Option 1 also leaves out status C,
      // while the default (any other value) keeps C. Options 2 and 3 show only P or only C. The
      // "or do.status is null" part is needed because a null status fails every <> test.
      if (show_id == 1)
      {
        cond5 = " and ((do.status <> 'C' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) ";
      }
      else if (show_id == 2)
      {
        cond5 = " and do.status = 'P' ";
      }
      else if (show_id == 3)
      {
        cond5 = " and do.status = 'C' ";
      }
      else
      {
        cond5 = " and ((do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null) ";
      }

      // -99 means no payment-method filter. Any other value, including 0, filters on exact
      // equality.
      if (payment_method != -99)
      {
        cond6 = " and do.paymentmethod = " + payment_method.ToString() + " ";
      }
      else
      {
        cond6 = "";
      }

      // The year is joined straight to the @monthcondstr token with no space. That is why every
      // condition string starts with a space. Empty conditions leave only blanks between the year
      // and ORDER BY. The results are sorted by the first selected column (company name) and then
      // by month number.
      var ff = @"select cd.companyname, do.note, do.date_created, do.price as Price, do.franchise_rate,  cat.category, u.user_division, do.status, do.order_num, cls.statusName, do.MonthDisp as MonthName,  dp.product_name as Mailing, pm.PaymentMethod, pt.pt_text + '-'  + ptd.ptd_text as Ptype , pp.Name as PPtype,
do.contract_number as ContractNum, do.tracking_number as Tracking, do.Fee as Fee, do.discount as Discount, do.tax as Tax, do.subtotal as Subtotal, do.total as Total,
u.shortname as REP, Month(Month) as MMM 
from digital_order do
left join salesheader sh on sh.id = do.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join Digital_Products dp on dp.ID = do.product_id
left join PaymentMethod pm on do.paymentmethod = pm.ID
left join paymenttypedetail ptd on ptd.ptd_id = do.paymentdetail
left join paymentpromotion pp on pp.pp_id = do.paymentpromotionid
left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
left join users u on u.id = sh.assignedto
left join clientstatus cls on cls.statusId = cd.clientStatus 
left join categories cat on cat.id =  sh.category_id
where YEAR(do.month) = " + year.ToString() + "@monthcondstr @showcondstr @paymentdetailcondstr @productcondstr @repscondstr @methodcondstr  order by 1,MMM ";


      // These are plain text replacements, not SQL parameters. Each token occurs once, and none of
      // the condition strings contains another token, so the order of replacement does not change
      // the result.
      ff = ff.Replace("@monthcondstr", cond1);
      ff = ff.Replace("@showcondstr", cond5);
      ff = ff.Replace("@paymentdetailcondstr", cond2);
      ff = ff.Replace("@productcondstr", cond3);
      ff = ff.Replace("@repscondstr", cond4);
      ff = ff.Replace("@methodcondstr", cond6);

      DataTable dt = new DataTable();
      SqlConnection myConnection = new SqlConnection(m_conn_str);
      SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(ff, myConnection));
      da.Fill(dt);

      return dt;
    }

    /// <summary>
    /// Finds clients with no magazine, envelope, cover, digital, note or meeting activity in the
    /// last duration months. Matching clients go into the InactiveClientsTemp table, and the method
    /// returns what GetInactiveClientsFinal gives.
    /// </summary>
    public DataTable GetInactiveClientsRep1(string duration, string reps)
    {
      // SELECT INTO fails if the target table already exists, so the work table is dropped first.
      DropTempTable("InactiveClientsTemp");
      // duration must be a whole number string, or Convert.ToInt32 throws. It is negated for
      // DATEADD, so "6" becomes -6 and @ddiff becomes six months before now.
      int temp_dura = Convert.ToInt32(duration) * -1;
      string dateadd_str = temp_dura.ToString();

      string cond1 = "";
      if (reps.Trim() != string.Empty)
      {
        cond1 = " and u.id in(" + SanitizeIdList(reps) + ") ";
      }

      // The SQL keeps each client's latest sales header and latest detail through OUTER APPLY.
      // last_activity is the latest date across the magazine, envelope, cover and digital
      // subqueries. MMM is the latest active meeting or note. years_with counts years since the
      // earliest mailing. The revenue columns sum subtotals, leaving out the listed statuses. The
      // filters require stage P and client status 1. They also require that no magazine release,
      // envelope or cover mailing, digital month, note or meeting falls on or after @ddiff.
      string xx = @"declare @ddiff DATETIME
set @ddiff = DATEADD(month, @durationcondstr, GETDATE())


select DISTINCT (companyname), categgr.display as category, sour.display as lead_source,
PARSENAME(REPLACE(contactname, ' ', '.'), 2) AS contact_first_name,
PARSENAME(REPLACE(contactname, ' ', '.'), 1) AS contact_last_name,
cd.address, cd.city, cd.province, cd.email, cd.phone1, cd.phone2, 
u.shortname, u.fname + ' ' + u.lname as REP, IsNull(u2.fname + ' ' + u2.lname, 'N/A') as Team,
(
	SELECT MAX(dt) FROM (
			SELECT MAX(
				CAST(
					CAST(rs.mailingYear AS CHAR(4)) +
					RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
					RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
				AS DATE)
			) as dt FROM salesheader sh
			LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
			left join releaseschedule rs on rs.id = sd.release_id
            left join contactdetails cd2 on cd2.id = sh.lead_id
			WHERE cd2.id = cd.id and rs.mailingYear IS NOT NULL
			UNION ALL
			SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh
			left join envelope_order eo on eo.header_id=sh.id
			left join envelope_mailing em on eo.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh.lead_id
			where cd2.id = cd.id and em.date IS NOT NULL
			UNION ALL
			SELECT MAX(CAST(em.date AS DATE)) as dt FROM salesheader sh
			left join envelope_cover_order eco on eco.header=sh.id
			left join envelope_mailing em on eco.mailing_id=em.id
            left join contactdetails cd2 on cd2.id = sh.lead_id
			where cd2.id = cd.id and em.date IS NOT NULL
            
            UNION ALL
            SELECT MAX(CAST(do.Month AS DATE)) as dt FROM salesheader sh
            left join digital_order do on do.header_id=sh.id
            left join contactdetails cd2 on cd2.id = sh.lead_id
            where cd2.id = cd.id and ((do.status <> 'C' and do.status <> 'P' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'R' and do.status <> 'S' and do.status <> 'D') or do.status is null)

	) as dt
) as last_activity,

(
    SELECT MAX(dt) FROM (
            Select Max(Cast(me.timedate as date)) as dt from meetings me
            left join contactdetails cd2 on cd2.id = me.leadid
            where cd2.id = cd.id and me.active = 'Y'

            UNION ALL
            Select Max(Cast(sln.loggeddate as date)) as dt from salenotes sln
            left join contactdetails cd2 on cd2.id = sln.leadid
            where cd2.id = cd.id 
            ) as dt
) as MMM,

(
	SELECT YEAR(GETDATE()) - MIN(year) FROM (
		SELECT MIN(rs.mailingYear) as year FROM salesheader sh
		LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
		left join releaseschedule rs on rs.id = sd.release_id
		WHERE sh.lead_id = cd.id and rs.mailingYear IS NOT NULL
		UNION ALL
		SELECT MIN(YEAR(em.date)) as year FROM salesheader sh
		left join envelope_order eo on eo.header_id=sh.id
		left join envelope_mailing em on eo.mailing_id=em.id
		where sh.lead_id = cd.id and em.date IS NOT NULL
		UNION ALL
		SELECT MIN(YEAR(em.date)) as year FROM salesheader sh
		left join envelope_cover_order eco on eco.header=sh.id
		left join envelope_mailing em on eco.mailing_id=em.id
		where sh.lead_id = cd.id and em.date IS NOT NULL
	) as year
) as years_with,


ISNULL((
		SELECT SUM(subtotal) FROM salesheader sh
		LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
		WHERE sh.lead_id = cd.id and (sd.contractCanceled NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D') or sd.contractCanceled IS NULL)
),0) as 'MagazineRev',
(
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_order eo
		WHERE eo.header_id = sh.id and eo.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D') and eo.totalqty > (eo.solo + eo.print_only)
	),0)+
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_cover_order eco
		WHERE eco.header = sh.id and eco.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D')
	),0)
) as 'EnvelopeRev',
ISNULL((
	SELECT SUM(subtotal) FROM envelope_order eo
	WHERE eo.header_id = sh.id
	and eo.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D') and eo.solo > 0 and (eo.print_only <= 500 and eo.totalqty = (eo.print_only + eo.solo))
),0) as 'SoloRev',
ISNULL((
	SELECT SUM(subtotal) FROM envelope_order eo
	WHERE eo.header_id = sh.id
	and eo.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D') and eo.print_only > 0 and (eo.solo = 0 and eo.totalqty = (eo.print_only + eo.solo))
),0) as 'PORev',
ISNULL((
		SELECT SUM(subtotal) FROM digital_order do
		WHERE do.header_id = sh.id and do.status NOT IN ('C', 'P', 'L', 'Q', 'A', 'R', 'S', 'D')
),0) as 'DigitalRev',


(
	ISNULL((
		SELECT SUM(subtotal) FROM salesheader sh
		LEFT JOIN salesdetails sd on sh.id = sd.salesheader_id
		WHERE sh.lead_id = cd.id
	),0)+
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_order eo
		WHERE eo.header_id = sh.id
	),0)+
	ISNULL((
		SELECT SUM(subtotal) FROM envelope_cover_order eco
		WHERE eco.header = sh.id
	),0)
) as rev

into InactiveClientsTemp FROM  contactdetails cd
--FROM  contactdetails cd
OUTER APPLY
	(
	SELECT  TOP 1 *
	FROM    salesheader sh
	WHERE   sh.lead_id = cd.id
	ORDER BY sh.id DESC
	) sh
OUTER APPLY
	(
	SELECT  TOP 1 *
	FROM    salesdetails sd
	WHERE   sh.id = sd.salesheader_id
	ORDER BY sd.id DESC
	) sd
left join users u on sh.assignedto = u.id
left join releaseschedule rs on rs.id = sd.release_id
left join categories cat on cat.id = sh.category_id
left join categorygroup categgr on categgr.id = cat.categorygroup
left join source sour on sour.id = leadsource

left join users u2 on u.supervisorId = u2.id

WHERE (cd.clientStatus NOT IN (2,3,4) OR cd.clientStatus IS NULL) 
@repscondstr
AND YEAR(cd.datelogged) >= 2010 
AND sh.stage = 'P'

-- check magazine activity
and not exists(select cd1.id
	from contactdetails cd1 inner join 
	salesheader sh on sh.lead_id = cd1.id inner join 
	salesdetails sd on sh.id = sd.salesheader_id inner join
	production p on p.salesdetail_id = sd.id inner join 
	users u on sh.assignedto = u.id inner join 
	releaseschedule rs on rs.id = sd.release_id left join 
	categories c on c.id = sh.category_id left join 
	pagerequest pr on pr.id = sd.pagerequest left join 
	paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id
	--left join users u2 on u.supervisorId = u2.id
	where (
		CAST(
			CAST(rs.mailingYear AS CHAR(4)) +
			RIGHT('0' + CAST(rs.release_month_num AS VARCHAR(2)), 2) +
			RIGHT('0' + CAST(1 AS VARCHAR(2)), 2)
		AS DATE) >= @ddiff
	)
	and cd.id = cd1.id)

-- check envelope activity
and (select MAX(em.date)
	from contactdetails cd2 
	left join salesheader sh on sh.lead_id = cd2.id
	left join envelope_order eo on eo.header_id=sh.id
	left join envelope_mailing em on eo.mailing_id=em.id
	where CAST(em.date as DATE) >= @ddiff AND cd.id = cd2.id
) IS NULL

-- check envelope cover activity
and (select MAX(em.date)
	from contactdetails cd2 
	left join salesheader sh on sh.lead_id = cd2.id
	left join envelope_cover_order eco on eco.header=sh.id
	left join envelope_mailing em on eco.mailing_id=em.id
	where CAST(em.date as DATE) >= @ddiff AND cd.id = cd2.id
) IS NULL

-- check digital order activity
and (select MAX(do.Month)
	from contactdetails cd2 
	left join salesheader sh on sh.lead_id = cd2.id
	left join digital_order do on do.header_id = sh.id
	where CAST(do.Month as DATE) >= @ddiff AND cd.id = cd2.id
) IS NULL

-- check notes/future activities
AND NOT EXISTS(
	SELECT sn.seq_id from salenotes sn
	WHERE sn.leadid = cd.id AND sn.loggedDate >= @ddiff
)
AND NOT EXISTS(
	SELECT m.id from meetings m
	WHERE m.leadid = cd.id AND m.timedate >= @ddiff
)

and cd.clientStatus = 1
	
order by last_activity desc, rev desc";
      // The duration token becomes an integer literal inside DATEADD, and the reps token becomes
      // an optional sanitised IN filter on u.id placed in the WHERE clause.
      xx = xx.Replace("@durationcondstr", dateadd_str);
      xx = xx.Replace("@repscondstr", cond1);

      DataTable dt = new DataTable();
      SqlConnection myConnection = new SqlConnection(m_conn_str);
      // A CommandTimeout of 0 lets the long SELECT INTO run without a time limit. The statement
      // writes into InactiveClientsTemp instead of returning rows to the adapter.
      SqlDataAdapter da = new SqlDataAdapter(new SqlCommand(xx, myConnection) { CommandTimeout = 0 });
      da.Fill(dt);

      return GetInactiveClientsFinal();
    }

    /// <summary>
    /// Filters out every character except digits, commas, hyphens and spaces. For example, "1,
    /// 2;3)" becomes "1, 23", because the semicolon and parenthesis are dropped and the digits
    /// around them run together.
    /// </summary>
    private static string SanitizeIdList(string ids)
    {
      return new string(ids.Where(c => (c >= '0' && c <= '9') || c == ',' || c == '-' || c == ' ').ToArray());
    }
  }
}
