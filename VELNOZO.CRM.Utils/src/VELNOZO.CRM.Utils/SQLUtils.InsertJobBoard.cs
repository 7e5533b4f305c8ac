/*
 * Builds board entries from envelope orders whose release-schedule mailing date falls in a given
 * range. The query labels each docket's latest status, each row becomes a flat TempEnvData record,
 * and the records are grouped by campaign plus month name. Each group becomes one WebInsJobBoard
 * entry carrying the percentage of its rows at approved-or-later status, plus optional detail rows
 * for one assigned user. Both methods open their own connection from the class-level m_conn_str,
 * so neither depends on the other or on call order. IsSoloForAll separately reports whether one
 * column of a single user row is blank.
 */
namespace VELNOZO.CRM.Utils
{
  using System;
  using System.Data.SqlClient;
  using System.Linq;
  using VELNOZO.CRM.Service.Contracts.DTO;
  using System.Data;
  using System.Collections.Generic;

  public partial class SQLUtils
  {
    /// <summary>
    /// Returns one entry per distinct GR1 value (campaign, a space, then the month name of the
    /// mailing date), in order of first appearance in the mailing_id-sorted query result. When mdi
    /// is 1, each entry also lists the rows assigned to user_id.
    /// </summary>
    List<WebInsJobBoard> GetInsBoard(string from, string to, int mdi, int user_id)
    {
      // obj holds one flat record per query row, and rt holds the grouped result that is returned.
      List<TempEnvData> obj = new List<TempEnvData>();
      List<WebInsJobBoard> rt = new List<WebInsJobBoard>();

      // The CASE is tested top to bottom and the first matching WHEN wins, so the same flag
      // combination can land in an earlier branch than a later one would suggest. Flags come from
      // the EnvelopeDocketStatus row with the highest ID for the docket. When no status row
      // exists, every flag is null and the first WHEN matches, giving 'In Production'. The WHERE
      // clause drops rows lacking a mailing id, campaign, company name or stock description, so
      // those left joins act as required. DISTINCT removes rows that repeat every selected column.
      string cmdt = @"select distinct es.description + ' ' + isnull(es.size,'') as Descr, sh.assignedto,  cd.companyname, eo.mailing_id, em.date, datename(month, em.date) AS fff, ea.campaign as Camp,ea.panel as panel, ea.campaign AS Name,datename(month, em.date) as Datename, (ea.Campaign  + ' ' + datename(month, em.date)) as GR1, ers.e_signoff_date as CoverDeadline, ers.i_signoff_date as InsertDeadline, ers.mailing_date as CPWeek, edo.DocketNumber,
case 
--when eds.CreativeRevision is null and  eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null and eds.Stoprint is null and eds.apprtoprint is null and eds.mailed is null and eds.delver is null  then 'Received' 

--when  (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.CreativeReceived <> 1 or eds.CreativeCompleted is null) and (eds.Approved  <> 1 or eds.Approved is null)  and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null)   then 'Received' 
-- New added (26-04-2019)
--when  (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and (eds.ApprToPrint = 1 or eds.CreativeCompleted = 1 or eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing  <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) then 'Received'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when eds.CreativeRevision = 1 and (eds.OnProof <> 1 or eds.OnProof is null) and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision is null) and eds.OnProof = 1 and (eds.Approved <> 1 or eds.Approved is null) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.CreativeCompleted = 1) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null or eds.apprtoprint = 1) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'On Proof Depending'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Approved'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.CreativeCompleted <> 1 or eds.CreativeCompleted is null or eds.apprtoprint <> 1 or eds.ApprToPrint is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and eds.CreativeCompleted = 1 and eds.apprtoprint = 1 and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Ready To Print/Mail'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and eds.Stoprint = 1 and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Sent To Print'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and eds.Printing = 1 and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'Printed'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.SToPrint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and eds.Bindery = 1 and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Stock'

when (eds.OnProof = 1 or eds.CreativeRevision = 1) and (eds.Approved  <> 1 or eds.Approved is null) and (eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed <> 1 or eds.Mailed is null) and (eds.delver <> 1 or eds.DelVer is null) 
then 'In Production'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and eds.mailed = 1 and (eds.delver <> 1 or eds.DelVer is null) 
then 'Mailed'

when (eds.CreativeRevision <> 1 or eds.CreativeRevision = 1) and (eds.OnProof <> 1 or eds.OnProof = 1) and eds.Approved = 1 and (eds.CreativeCompleted = 1 or eds.apprtoprint = 1) and (eds.Stoprint = 1 or eds.Stoprint <> 1 or eds.SToPrint is null) and (eds.Printing = 1 or eds.Printing <> 1 or eds.Printing is null) and (eds.Bindery = 1 or eds.Bindery <> 1 or eds.Bindery is null) and (eds.mailed = 1 or eds.mailed <> 1 or eds.Mailed is null) and eds.delver = 1 
then 'Delivery Verified'

--New Added (26-04-2019)
when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   
then 'ERROR'         

when eds.Approved = 1 then 'Approved'
 
 
else 'Unknown' end  as DockStatus 
from envelope_release_schedule ers
left join envelope_order eo on eo.mailing_id = ers.mailing_id
left join envelope_order_area eoa on eoa.mailing_id = eo.mailing_id and eoa.order_id = eo.order_num
left join envelope_area ea on ea.id = eoa.area_id and ea.campaign = ers.campaign
left join envelope_mailing em on em.id = eo.mailing_id
left join envelopedocket edo on edo.DocketOrderID = eo.order_num and edo.DocketMailingID = eo.mailing_id
left join EnvelopeDocketStatus eds on edo.DocketNumber = eds.DocketID 
and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where edo.DocketNumber = DocketID)
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join envelope_stock es on es.id = eo.stock_id


where eo.mailing_id is not null and ea.campaign is not null and ((eo.status <> 'C' and eo.status <> 'P' and  eo.status <> 'L' and  eo.status <> 'Q' and  eo.status <> 'R' and  eo.status <> 'S' and  eo.status <> 'D') or eo.status is null) and CAST(ers.mailing_date as DATE) between @fromstrparam and @tostrparam and cd.companyname is not null and es.description is not null
order by eo.mailing_id ";

      // Fill opens the connection itself when it is closed and closes it again afterwards, so Open
      // is never called here.
      DataTable dt = new DataTable();
      SqlConnection conn = new SqlConnection(m_conn_str);
      SqlCommand cmd = new SqlCommand(cmdt, conn);
      // Null bounds are sent as empty strings. The parameters are text, so SQL Server converts
      // them to dates when comparing them with the cast mailing date.
      cmd.Parameters.AddWithValue("@fromstrparam", (object)from ?? string.Empty);
      cmd.Parameters.AddWithValue("@tostrparam", (object)to ?? string.Empty);
      SqlDataAdapter adapt = new SqlDataAdapter(cmd);

      adapt.Fill(dt);

      // Maps every returned row to a TempEnvData record. Null database values turn into empty
      // strings through ToString.
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        TempEnvData item = new TempEnvData();
        string tempstr = "";

        // Name and GR1 later drive grouping and detail filtering, so both come from the query's
        // campaign column.
        item.Name = dt.Rows[i]["Name"].ToString();

        item.Panel = dt.Rows[i]["panel"].ToString();
        item.Datename = dt.Rows[i]["Datename"].ToString();

        item.GR1 = dt.Rows[i]["GR1"].ToString();

        // The column is read as "CoverDeadLine" while the query aliases it "CoverDeadline".
        // DataTable column lookup falls back to a case-insensitive match, so it still resolves. A
        // null date gives an empty string. Any other value is parsed with the current culture and
        // reformatted, so a value such as 3 March 2024 becomes "2024-03-03".
        tempstr = dt.Rows[i]["CoverDeadLine"].ToString();
        if (tempstr.Trim() == string.Empty)
          item.CoverDeadLine = "";
        else
        {
          DateTime dt1 = Convert.ToDateTime(tempstr);
          item.CoverDeadLine = dt1.ToString("yyyy-MM-dd").Trim();
        }

        // Same null-or-reformat rule as the cover deadline, applied to the insert sign-off date.
        tempstr = dt.Rows[i]["InsertDeadLine"].ToString();
        if (tempstr.Trim() == string.Empty)
          item.InsertDeadLine = "";
        else
        {
          DateTime dt1 = Convert.ToDateTime(tempstr);
          item.InsertDeadLine = dt1.ToString("yyyy-MM-dd").Trim();
        }

        // CPWeek holds the release schedule's mailing date, formatted the same way.
        tempstr = dt.Rows[i]["CPWeek"].ToString();
        if (tempstr.Trim() == string.Empty)
          item.CPWeek = "";
        else
        {

          DateTime dt1 = Convert.ToDateTime(tempstr);
          item.CPWeek = dt1.ToString("yyyy-MM-dd").Trim();
        }

        item.DocketStatus = dt.Rows[i]["DockStatus"].ToString();
        item.CompanyName = dt.Rows[i]["companyname"].ToString();
        // A null assignee becomes 0, which only matches a user_id of 0 in the detail filter below.
        item.AssignTo = dt.Rows[i]["assignedto"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[i]["assignedto"].ToString());
        item.Product = dt.Rows[i]["Descr"].ToString();
        item.DocketNum = dt.Rows[i]["DocketNumber"].ToString();
        item.DocketStatus = dt.Rows[i]["DockStatus"].ToString();

        obj.Add(item);
      }

      // GroupBy keeps groups in order of first occurrence, and every group has at least one
      // record. This keeps line[0] and the division by totcount valid.
      var groupedResult = obj.GroupBy(u => u.GR1).Select(grp => grp.ToList()).ToList();

      for (int i = 0; i < groupedResult.Count; i++)
      {
        List<TempEnvData> line = groupedResult[i];
        int totcount = line.Count;

        // Counts records whose status is one of the eight approved-or-later labels. 'In
        // Production', 'On Proof Depending', 'ERROR' and 'Unknown' are excluded. The count times
        // 100 is cast to decimal before dividing, so the division keeps fractions. For example, 3
        // qualifying records out of 7 gives 300 / 7 = 42.857142...
        decimal percent = ((decimal)(line.Count(item => item.DocketStatus.ToUpper() == "APPROVED" || item.DocketStatus.ToUpper() == "READY TO PRINT" || item.DocketStatus.ToUpper() == "SENT TO PRINT" || item.DocketStatus.ToUpper() == "PRINTED" || item.DocketStatus.ToUpper() == "IN STOCK" || item.DocketStatus.ToUpper() == "READY TO PRINT/MAIL" || item.DocketStatus.ToUpper() == "MAILED" || item.DocketStatus.ToUpper() == "DELIVERY VERIFIED") * 100) / totcount);

        // Rounds to two places with decimal.Round's default to-even rule, so 42.857142... becomes
        // 42.86.
        percent = decimal.Round(percent, 2);

        WebInsJobBoard item_result = new WebInsJobBoard();

        // Header fields come from the group's first record in mailing_id order. Panel and the
        // three dates can differ on other records in the same group, but only the first one's
        // values are shown.
        item_result.Name = line[0].Name;
        item_result.Panel = line[0].Panel;
        item_result.Datename = line[0].Datename;
        item_result.CoverDeadLine = line[0].CoverDeadLine;
        item_result.InsertDeadLine = line[0].InsertDeadLine;
        item_result.CPWeek = line[0].CPWeek;
        item_result.PercentAppr = percent;

        // Details is filled only when mdi is 1. Otherwise this method leaves Details unassigned.
        if (mdi == 1)
        {
          item_result.Details = new List<WebDetailsData>();
          // Keeps only records assigned to user_id. The name check ignores case. Because GR1
          // starts with the campaign, records sharing a group normally share Name.
          List<TempEnvData> temped = line.Where(p => p.Name.ToUpper() == item_result.Name.ToUpper() && p.AssignTo == user_id).ToList();
          for (int i1 = 0; i1 < temped.Count; i1++)
          {
            WebDetailsData rowno = new WebDetailsData();

            rowno.CompanyName = temped[i1].CompanyName;
            rowno.Product = temped[i1].Product;
            rowno.Docket = temped[i1].DocketNum;
            rowno.Status = temped[i1].DocketStatus;

            item_result.Details.Add(rowno);
          }

          // Orders the detail rows by company name. OrderBy is stable, so rows with the same
          // company keep their query order.
          item_result.Details = item_result.Details.OrderBy(p => p.CompanyName).ToList();
        }

        rt.Add(item_result);
      }

      return rt;
    }

    /// <summary>
    /// Returns true when phone2 on the users row with id 1 is empty, whitespace or null, since
    /// DBNull gives an empty string. It expects that row to exist; with no row, Rows[0] throws an
    /// IndexOutOfRangeException.
    /// </summary>
    private bool IsSoloForAll()
    {
      string cmdstr = @"select phone2 from users where id = 1";
      DataTable dt = new DataTable();
      SqlConnection conn = new SqlConnection(m_conn_str);
      SqlDataAdapter adapt = new SqlDataAdapter(new SqlCommand(cmdstr, conn));
      adapt.Fill(dt);

      if (dt.Rows[0]["phone2"].ToString().Trim() == string.Empty)
      {
        return true;
      }
      else
        return false;
    }
  }
}
