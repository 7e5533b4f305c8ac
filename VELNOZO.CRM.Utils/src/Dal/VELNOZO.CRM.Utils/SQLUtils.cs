/*
 * Builds an insertion-order result for one mailing in two stages: a SQL Server SELECT ... INTO
 * writes one row per zone and docket into the table Dummy2, and then a fixed chain of helper
 * methods on this partial class runs before the final table is returned. Which of four
 * near-identical query texts is used depends only on whether campaign and z_code are blank after
 * trimming. The chosen text holds placeholder tokens that are replaced before execution: @ccond
 * always, @zcodestr only when zone codes are given. The helper calls after the fill take no table
 * argument, so their order is kept as written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace VELNOZO.CRM.Utils
{
  public partial class SQLUtils
  {
    /// <summary>
    /// Both campaign and z_code are trimmed before any other use of them, so neither may be null or
    /// the method throws before reaching the database. circ_filter chooses which quantity column
    /// must be positive. show_flag and circ_filter are also passed on to the final helper calls,
    /// and year is used only by the cover-data step.
    /// </summary>
    public DataTable GetInsertionOrderData1(int mailing_id, string campaign, string z_code, int circ_filter, int show_flag, string year)
    {
      // Both names are dropped before the query runs. SQL Server rejects SELECT ... INTO when the
      // target table already exists, and every branch below writes into Dummy2.
      DropTempTable("Dummy2");
      DropTempTable("Dummy22");
      DataTable dataTable = new DataTable();
      // cond_str is spliced into the SQL as literal text at @ccond, not bound as a parameter. It
      // always keeps only active areas and then adds one quantity test.
      string cond_str = $" and ea.active = 'Y' ";
      // circ_filter 0 requires eoa.quantity > 0, and any other value, for example 1, requires
      // eoa.quantity_a > 0 instead. Rows whose chosen column is null or zero are left out.
      if (circ_filter == 0)
      {
        cond_str += " and eoa.quantity > 0 and eoa.quantity is not null ";
      }
      else
      {
        cond_str += " and eoa.quantity_a > 0 and eoa.quantity_a is not null ";
      }
      // Only one of the four branches below assigns this text, chosen from the blank or non-blank
      // state of campaign and z_code.
      string get_insertion_stmt = "";
      // bFlag records whether the chosen text contains @zcodestr, which needs one bound parameter
      // for each zone code.
      bool bFlag = false;
      // Both blank selects every qualifying order area of the mailing. The WHERE clause keeps rows
      // with a non-null area code and an active docket, plus orders whose status is null or
      // outside the listed letters. The CASE picks the first matching WHEN, so order matters:
      // Completed=1, Approved=1, Printing=1 and Bindery=1 gives 'In Stock' before the 'Printing'
      // test is reached. A NULL compared with <> 1 is not true, so partly-null status rows can
      // fall through to 'Approved' or 'Unknown'.
      if (campaign.Trim() == string.Empty && z_code.Trim() == string.Empty)
      {
        // SubTotalC is solo*rate_solo + print_only*rate_po + the grouped sum of (quantity +
        // quantity_a)*rate, with nulls read as 0. For example, solo 1 at 50, no print-only, and
        // quantities 1000 + 200 at rate 0.1 give 50 + 0 + 120 = 170. The EnvelopeDocketStatus join
        // keeps only the row with the greatest ID for each docket, so a docket adds at most one
        // status row.
        get_insertion_stmt = $@"select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,
ed.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,
ed.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a, (ea.circulation + ea.circulationAPT) As Circ,
ea.circulation as HCirc, ea.circulationAPT as ACirc,
eds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,

case when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' 
when eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'
when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' 
when eds.Approved = 1 then 'Approved'

else 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC

into Dummy2 from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)

 where em.id = " + mailing_id.ToString() + @" @ccond and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname,  ea.code, ea.name";
      }
      else if (campaign.Trim() != string.Empty && z_code.Trim() == string.Empty)
      {
        // Only campaign is given, so ea.campaign = @campaign is added to the same query. The value
        // is bound at the command rather than written into the text.
        get_insertion_stmt = $@"select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,
ed.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,
ed.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a, (ea.circulation + ea.circulationAPT) As Circ,
ea.circulation as HCirc, ea.circulationAPT as ACirc,
eds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,

case when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' 
when eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'
when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' 
when eds.Approved = 1 then 'Approved'

else 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC


into Dummy2 from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)

 where em.id = " + mailing_id.ToString() + @" @ccond and ea.campaign = @campaign and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname,  ea.code, ea.name";
      }
      else if (campaign.Trim() == string.Empty && z_code.Trim() != string.Empty)
      {
        // Only z_code is given, so the text holds the @zcodestr token that is expanded below.
        bFlag = true;

        // Identical to the other branches except for the area-code filter ea.code in(@zcodestr).
        // That filter is placed before @ccond in the WHERE clause.
        get_insertion_stmt = $@"select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,
ed.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,
ed.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a,  (ea.circulation + ea.circulationAPT) As Circ,
ea.circulation as HCirc, ea.circulationAPT as ACirc,
eds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,

case when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' 
when eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'
when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' 
when eds.Approved = 1 then 'Approved'

else 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC


into Dummy2 from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)

where em.id = " + mailing_id.ToString() + " and ea.code in(@zcodestr)  @ccond and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname,  ea.code, ea.name";
      }
      else
      {
        // Both campaign and z_code are given, so the zone-code expansion is also needed here.
        bFlag = true;

        // Applies the campaign filter and the zone-code list filter together.
        get_insertion_stmt = $@"select (ea.zone + ' ' + ea.name + ' ' + ea.tag) As Zone, ed.DocketNumber as Docket, ed.PrevDockNum as UDock,
ed.name as DockName, cd.companyname, cl.statusName, es.short_name AS Size, eoa.quantity As QTY, eoa.quantity_a as QTYA,
ed.Instructions, ed.Location, eoa.runout, eoa.runout_rep, eoa.runout_a, eoa.runout_rep_a, (ea.circulation + ea.circulationAPT) As Circ,
ea.circulation as HCirc, ea.circulationAPT as ACirc,
eds.CreativeCompleted as Completed, eds.OnProof as Proof, eds.Approved as Approved, eds.Printing as Printing, eds.Bindery as Bindery,

case when eds.CreativeCompleted is null and eds.CreativeReceived is null and eds.Approved  IS NULL  and eds.Printing  IS NULL  and eds.Bindery is null then 'Received' 
when eds.CreativeCompleted = 1 and eds.CreativeReceived <> 1 and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Confirmed' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved <> 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'In Production' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing <> 1 and eds.Bindery <> 1 then 'Approved' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery = 1 then 'In Stock' 
when eds.CreativeCompleted = 1 and (eds.CreativeReceived = 1 or eds.CreativeReceived <> 1) and eds.Approved = 1 and eds.Printing = 1 and eds.Bindery <> 1 then 'Printing'
when eds.CreativeCompleted <> 1 and eds.CreativeReceived <> 1 and eds.Approved  <> 1 and eds.Printing  <> 1 and eds.Bindery <> 1 then 'Received' 
when eds.Approved = 1 then 'Approved'

else 'Unknown' end  as DockStatus, 'Z' as SizeFlag, '' as SizeFlag2,
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotalC


into Dummy2 from envelope_order eo
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
left join envelope_area ea on ea.id = eoa.area_id
left join envelope_mailing em on em.id = eo.mailing_id
left join EnvelopeDocket ed on ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
left join envelope_stock es on es.id = ed.StockID
left join clientstatus cl on cl.statusId = cd.clientStatus

left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
          and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)

 where em.id = " + mailing_id.ToString() + @" and ea.campaign = @campaign and ea.code in(@zcodestr)  @ccond and ea.code is not null and ed.DocketOrderID = eo.order_num and ed.DocketMailingID = eo.mailing_id and ed.NonActive = 0 and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) and ed.NonActive = 0 group by ea.zone,ea.name,ea.tag,ed.DocketNumber,eo.solo,eo.rate_solo,eo.print_only,eo.rate_po,eo.rate,ed.PrevDockNum,ed.Name,cd.companyname,cl.statusName,es.short_name,eoa.quantity,eoa.quantity_a,ed.Instructions,ed.Location,eoa.runout,eoa.runout_rep,eoa.runout_a,eoa.runout_rep_a,ea.circulation,ea.circulationAPT, eds.CreativeReceived,eds.CreativeCompleted,eds.OnProof,eds.Approved,eds.Printing,eds.Bindery,ea.code order by cd.companyname,  ea.code, ea.name";
      }
      // Replaces the token with the quantity and active conditions. If @ccond were left in the
      // text, SQL Server would read it as an undeclared variable.
      get_insertion_stmt = get_insertion_stmt.Replace("@ccond", cond_str);
      List<string> zcode_list = new List<string>();
      if (bFlag == true)
      {
        // Each item from SplitSqlList gets its own parameter, which keeps the codes out of the SQL
        // text.
        zcode_list = SplitSqlList(z_code);
        List<string> zcode_params = new List<string>();
        for (int i = 0; i < zcode_list.Count; i++)
        {
          // Names follow the list index. Three codes give @zc0, @zc1 and @zc2.
          zcode_params.Add("@zc" + i.ToString());
        }
        get_insertion_stmt = get_insertion_stmt.Replace("@zcodestr", string.Join(",", zcode_params));
      }
      // SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards, so
      // the connection is not opened here.
      SqlConnection conn = new SqlConnection(m_conn_str);      
      SqlCommand cmd = new SqlCommand(get_insertion_stmt, conn);
      // @campaign is added in every branch, including those whose text does not mention it.
      cmd.Parameters.AddWithValue("@campaign", campaign);
      for (int i = 0; i < zcode_list.Count; i++)
      {
        cmd.Parameters.AddWithValue("@zc" + i.ToString(), zcode_list[i]);
      }
      // Fill runs the SELECT ... INTO, which creates and fills Dummy2 on the server.
      SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(cmd);
      sqlDataAdapter.Fill(dataTable);
      // The cover data is built from the same mailing, campaign, zone codes and circulation
      // filter, plus year. It is kept in dtCover for the join step.
      DataTable dtCover = MakeInsertionOrderCoverData1New(mailing_id, campaign, z_code, year, circ_filter);
      // Runs after Dummy2 has been filled and before the covers are joined, with the same
      // show_flag that is later passed to GetInsOrderFinalData1.
      GetInsOrderFinalData(show_flag);
      JointInsertionAndCovers(dtCover);
      // Runs after the covers are joined, as the fixed order here requires.
      CalculateCompletedStatus();

      // UpdateGroups is called only when CoversGroup returns at least one entry, so an empty list
      // skips the group update.
      List<string> group_list = CoversGroup();
      if (group_list.Count > 0)
      {
        UpdateGroups(group_list);
      }
      // The returned table comes from this last call, not from the DataTable filled above.
      return GetInsOrderFinalData1(show_flag, circ_filter);
    }
  }
}
