/*
 * Reads envelope production dockets from SQL Server and returns each result as a DataTable. The
 * two query methods share one shape: a long fixed select over EnvelopeDocket, left-joined to the
 * docket's latest order row, its areas, its latest status row, stock, inventory, design option and
 * booking type. Its where clause opens as "(1=0", gains one "or" term per selection condition,
 * then closes and is filtered by order status, grouped and ordered by docket number.
 * GetEnvProdByConditionsForSolo matches on mailing id alone and keeps only rows without a
 * campaign, while GetEnvProdByConditions also matches campaign, zone, FSA code and an optional
 * panel through numbered parameters. GetDocketStatusLegends turns the status flag columns of one
 * result row into text for GetDocketStatusLegendsNew.
 */
using VELNOZO.CRM.Service.Contracts;
using DTO = VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Utils
{
  public partial class SQLUtils
  {
    #region Environmental

    /// <summary>
    /// Uses only mailing_id from each condition; campaign, zone, fsa and panel are ignored here. An
    /// empty list leaves the where clause as "(1=0 )", which no row satisfies, so the returned
    /// table has no rows. A null list throws NullReferenceException at conditions.Count before any
    /// SQL runs. Client, sales and rate fields come from one scalar subquery per column, each keyed
    /// on the docket's DocketOrderID and DocketMailingID. The only exception is CompanyID, whose
    /// subquery filters on order_num alone.
    /// </summary>
    public DataTable GetEnvProdByConditionsForSolo(List<DTO.EnvProdViewSelection> conditions)
    {
      // SoloReqDate is UpdatedSoloReqDate when that is set, otherwise the original SoloReqDate.
      // QTY adds quantity and quantity_a over the joined area rows, counting nulls as 0: areas
      // with (100, null) and (null, 20) give 120. Each "select distinct" subquery is used as a
      // single value, so SQL Server raises an error if an order and mailing pair yields more than
      // one distinct value for that column. The rate subqueries that filter on eo1.status skip the
      // same seven status codes as the outer filter. TTT counts the ExtSoloReqDates rows for this
      // mailing and docket.
      string sql = @"select ed.ArtworkRate,d.Name as ArtworkPack, eo.id as eo_id,(select top 1 date_created from envelope_order where order_num = ed.DocketOrderID) as CRMBookingDate,
                (est.description + ' ' + isnull(est.size,'')) as size,
                ed.ID,ed.jira_id, 
                ed.DocketOrderID, 
                ea.campaign,
                ea.panel,
                ed.Sheets as Sheets, 
                ed.Instructions as Instructions, 
                ed.DocketNumber, 
                ed.IsInventory as IsInventory, 
                case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as SoloReqDate, 
                ed.Inventory as Inventory, 
                ed.Location as Location,  
                ebm.Name as BindInstr, 
                ed.Name, 
                ed.PrevDockNum, 
                ed.banner, 
                ed.NonActive, 
                eds.OnProof, 
                eds.CreativeCompleted, 
                eds.CreativeRevision, 
                eds.Approved, 
                eds.CreativeReceived, 
                eds.bindery, 
                eds.Printing, 
                eds.SToPrint, 
                eds.ApprToPrint, 
                eds.Mailed, 
                eds.DelVer, 
                sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as QTY, 

                (
                  select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as SOLO,
                (
                  select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as PrintOnly,
                (
                  select sum(AddressedMail) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as AddressedMail,
                (
                  select sum(MediaDistribution) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as MediaDistribution,
                (
                  select sum(MOBO) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as MOBO,
                (
                  select sum(Fulfillment) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Fulfillment,
                (
                  select distinct cd.companyname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as CompanyName,
                (
                  select distinct cd.ARC from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as ARC,
                (
                  select distinct cd.Tier from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as Tier,
                (
                   select distinct cd.division from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as CompanyDiv,

                (
                  select distinct sh.lead_id from envelope_order 
                  left join salesheader sh on sh.id = header_id
  
                  where order_num = ed.DocketOrderID
  
                ) as CompanyID,

                (
                  select distinct stat.statusName from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  left join clientstatus stat on stat.statusId = cd.clientStatus
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as StatusName,

                (
                  select distinct stat.statusID from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  left join clientstatus stat on stat.statusId = cd.clientStatus
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as StatusID,

                (
                  select distinct cd.email from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as CompanyEmail,
                (
                  select distinct c.category from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join categories c on c.id = sh.category_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Category,
                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.assignedto
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as REP,

                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.coordID
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Coord,

                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.DigCoordID
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as DigCoord,


                (
                  select min(operationdate) from envelopedocketstatus where DocketID = ed.DocketNumber and CreativeReceived = 1
                ) as OperationDate,
                (
                  select eo1.order_num from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as ORD,
                (
                  select rate from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as Rate,
                (
                  select rate_po from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RatePO,
                (
                  select rate_solo from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateSolo,
                (
                  select rate_addr_mail from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateAddrMail,
                (
                  select rate_media_dist from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateMediaDist,
                (
                  select rate_mobo from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateMOBO,
                (
                  select rate_fulfillment from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateFulfillment,
                (
                  select shipping from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as Shipping,
                (
                  select GIS from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as GIS,
                (
                  select size from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as Stock,
                (
                   select sum(quantity_d) from envelope_docket_inventory where DocketID = ed.DocketNumber
                ) AS DocketINV,
                (
                  select eo1.status from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as ORDST,
                (
                   select COUNT(*) from ExtSoloReqDates where mailing_id = ed.DocketMailingID and docket_num = ed.DocketNumber 
                ) as TTT
                ,bt.Name as BookingType, bt.ID as BookingTypeID 
                
                from EnvelopeDocket ed
                left join envelope_bindery_instr ebm on ebm.ID = ed.binderyinstrid                
                left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.id = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num and ed.DocketMailingID = mailing_id)
                left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
                left join envelope_area ea on ea.id = eoa.area_id
                left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
                and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)
                left join envelope_stock est on est.id = ed.StockID
                left join envelope_docket_inventory edi on edi.DocketID = ed.DocketNumber
                left join designOptions d on ed.designOpt_id = d.id
                left join booking_types bt on ISNULL(ed.bookingType_id, 1) = bt.Id
                where ea.campaign is null and (1=0 ";

      // Each condition adds one alternative to the "(1=0" group. For mailing ids 5 and 9 the text
      // becomes "(1=0 or ed.DocketMailingID = 5 or ed.DocketMailingID = 9", and the next append
      // closes it. Starting from the always-false 1=0 lets every condition be prefixed with "or"
      // with no special case for the first one.
      for (int i = 0; i < conditions.Count; i++)
      {
        // The mailing id is written into the SQL as its text form, not bound as a parameter, so it
        // must render as a value SQL Server accepts when compared with DocketMailingID.
        var mailing_id = conditions[i].mailing_id;

        sql += " or ed.DocketMailingID = " + mailing_id;
      }

      // The leading ")" closes the group opened by "(1=0". Rows are then kept only when the latest
      // order row's status is none of the seven excluded codes, or when eo.status is null, which
      // also covers dockets with no matching order at all. Because QTY is a SUM, every other
      // selected column taken straight from a table must appear in this group by. A column added
      // to the select list has to be added here as well, or SQL Server rejects the query.
      sql += ") and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) group by bt.Name, bt.ID, ed.ArtworkRate,d.Name,ea.campaign,ea.panel,eo.id,ed.ID,ed.jira_id,ed.DocketOrderID, ed.Sheets, ed.Instructions, ed.DocketNumber, ed.IsInventory, ed.DocketMailingID, ed.Inventory, ed.SoloReqDate, ed.UpdatedSoloReqDate, ed.Location, ebm.Name, ed.Name, ed.PrevDockNum, ed.NonActive, eds.OnProof, est.description, est.size, eds.Approved, eds.bindery, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.Printing, eds.SToPrint, eds.OperationDate, eds.ApprToPrint, eds.Mailed, eds.DelVer, ed.banner,eo.date_created order by ed.DocketNumber ";

      // Filled by the adapter with one column per selected alias. Callers such as
      // GetDocketStatusLegends read the status flag columns by these alias names.
      DataTable dt = new DataTable();

      SqlConnection conn = new SqlConnection(m_conn_str);
      SqlCommand cmd = new SqlCommand(sql, conn);
      // A timeout of 0 lets the command run with no time limit. The call blocks until SQL Server
      // finishes, however long the per-row subqueries take.
      cmd.CommandTimeout = 0;
      SqlDataAdapter adapter = new SqlDataAdapter(cmd);
      // Fill opens the connection if it is closed, runs the query, loads every row into dt and
      // closes the connection it opened. A SQL error surfaces here as a SqlException.
      adapter.Fill(dt);
      return dt;
    }

    /// <summary>
    /// Each condition matches one docket mailing within one campaign area, given by campaign, zone,
    /// FSA code and optionally panel. Unlike the solo variant, rows with a campaign are kept.
    /// campaign, zone, fsa and panel must be non-null, because each is trimmed and a null throws
    /// NullReferenceException before any SQL runs. An empty list yields "(1=0 )" and a table with
    /// no rows. The result also carries Division, SubTotal and ea.Division, but not the
    /// RateAddrMail, RateMediaDist, RateMOBO, RateFulfillment, GIS or TTT columns of the solo
    /// query.
    /// </summary>
    public DataTable GetEnvProdByConditions(List<DTO.EnvProdViewSelection> conditions)
    {
      // Company, status, category and REP fields come from joins instead of per-row subqueries.
      // The chain runs from eo2 (this order and mailing's rows whose status is not an excluded
      // code) through salesheader to contactdetails, clientstatus, categories and users. These
      // joined columns are listed in the group by so they can sit beside the QTY sum. Coord and
      // DigCoord are still scalar subqueries and must each resolve to one distinct shortname per
      // order and mailing. eo keeps the highest-id order row for the mailing and drives the status
      // filter. eds is the highest-ID status row for the docket. A null bookingType_id falls back
      // to booking type 1.
      string sql = @"select ed.ArtworkRate,d.Name as ArtworkPack, eo.id as eo_id,(select top 1 date_created from envelope_order where order_num = ed.DocketOrderID) as CRMBookingDate,ed.ID,ed.jira_id, (est.description + ' ' + isnull(est.size,'')) as size, 
                ed.DocketOrderID, ed.Sheets as Sheets, 
                ed.Instructions as Instructions, 
                ed.DocketNumber, 
                ed.IsInventory as IsInventory, 
                case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as SoloReqDate, 
                ed.Inventory as Inventory, 
                ed.Location as Location, ed.Name, 
                ebm.Name as BindInstr, 
                ed.PrevDockNum, 
                ed.banner, 
                ed.NonActive, 
                eds.OnProof, 
                eds.CreativeCompleted, 
                eds.CreativeRevision, 
                eds.Approved, 
                eds.CreativeReceived, 
                eds.bindery, 
                eds.SToPrint, 
                eds.Printing,   
                eds.ApprToPrint, 
                eds.Mailed, 
                eds.DelVer, 
                ea.campaign,
                ea.panel,
                ea.Division,
                cd.companyname as CompanyName,
                sh.lead_id as CompanyID,
                stat.statusName as StatusName,
                cd.division as CompanyDiv,
                stat.statusID as StatusID,
                cd.email as CompanyEmail,
                cd.ARC, cd.Tier,
                c.category as Category,
                u.shortname as REP,
                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.coordID
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Coord,

                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.DigCoordID
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as DigCoord,
                eo2.order_num as ORD,
                eo2.rate as Rate,
                eo2.rate_po as RatePO,
                eo2.rate_solo as RateSolo,
                eo2.shipping as Shipping,
                eo2.size as Stock,
                eo2.status as ORDST,
                eo2.subtotal as SubTotal,
                sum(isnull(eoa.quantity, 0) + isnull(eoa.quantity_a, 0)) as QTY, 

                (
                  select sum(solo) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID 
                ) as SOLO,
                (
                  select sum(print_only) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID 
                ) as PrintOnly,
                (
                  select sum(AddressedMail) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as AddressedMail,
                (
                  select sum(MediaDistribution) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as MediaDistribution,
                (
                  select sum(MOBO) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as MOBO,
                (
                  select sum(Fulfillment) from envelope_order where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Fulfillment,
                (
                  select min(operationdate) from envelopedocketstatus where DocketID = ed.DocketNumber and CreativeReceived = 1
                ) as OperationDate,
                (
                   select sum(quantity_d) from envelope_docket_inventory where DocketID = ed.DocketNumber
                ) AS DocketINV 
/*
                (
                  select distinct cd.companyname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as CompanyName,

                (
                  select distinct sh.lead_id from envelope_order 
                  left join salesheader sh on sh.id = header_id
  
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as CompanyID,

                (
                  select distinct stat.statusName from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  left join clientstatus stat on stat.statusId = cd.clientStatus
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as StatusName,

                (
                   select distinct cd.division from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as CompanyDiv,

                (
                  select distinct stat.statusID from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  left join clientstatus stat on stat.statusId = cd.clientStatus
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as StatusID,

                (
                  select distinct cd.email from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join contactdetails cd on cd.id = lead_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
  
                ) as CompanyEmail,
                (
                  select distinct c.category from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join categories c on c.id = sh.category_id
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Category,

                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.assignedto
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as REP,

                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.coordID
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as Coord,

                (
                  select distinct u.shortname from envelope_order 
                  left join salesheader sh on sh.id = header_id
                  left join users u on u.id = sh.DigCoordID
                  where order_num = ed.DocketOrderID and mailing_id = ed.DocketMailingID
                ) as DigCoord,

                (
                  select eo1.order_num from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as ORD,
                (
                  select rate from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as Rate,
                (
                  select rate_po from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RatePO,
                (
                  select rate_solo from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateSolo,
                (
                  select rate_addr_mail from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateAddrMail,
                (
                  select rate_media_dist from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateMediaDist,
                (
                  select rate_mobo from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateMOBO,
                (
                  select rate_fulfillment from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as RateFulfillment,
                (
                  select shipping from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as Shipping,
                (
                  select GIS from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as GIS,
                (
                  select size from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as Stock,
                (
                  select eo1.status from envelope_order eo1 where eo1.order_num = ed.DocketOrderID and eo1.mailing_id = ed.DocketMailingID and eo1.status <> 'C' and eo1.status <> 'L' and eo1.status <> 'Q' and eo1.status <> 'A' and eo1.status <> 'R' and eo1.status <> 'S' and eo1.status <> 'D'
                ) as ORDST
*/
                ,bt.Name as BookingType, bt.ID as BookingTypeID
                
                from EnvelopeDocket ed
                left join envelope_bindery_instr ebm on ebm.ID = ed.binderyinstrid
                left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.id = (select MAX(id) from envelope_order where ed.DocketOrderID = order_num and ed.DocketMailingID = mailing_id)
                left join envelope_order_area eoa on eoa.order_id = ed.DocketOrderID and eoa.mailing_id = ed.DocketMailingID
                left join envelope_area ea on ea.id = eoa.area_id
                left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID 
                and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)
                left join envelope_stock est on est.id = ed.StockID
                left join envelope_docket_inventory edi on edi.DocketID = ed.DocketNumber
                
                left join envelope_order eo2 on eo2.order_num = ed.DocketOrderID  and eo2.mailing_id = ed.DocketMailingID and eo2.status <> 'C' and eo2.status <> 'L' and eo2.status <> 'Q' and eo2.status <> 'A' and eo2.status <> 'R' and eo2.status <> 'S' and eo2.status <> 'D'
                left join salesheader sh on sh.id = eo2.header_id 
                left join contactdetails cd on cd.id = sh.lead_id 
                left join clientstatus stat on stat.statusId = cd.clientStatus 
                left join categories c on c.id = sh.category_id 
                left join users u on u.id = sh.assignedto
                left join designOptions d on ed.designOpt_id = d.id
                left join booking_types bt on ISNULL(ed.bookingType_id, 1) = bt.Id
                where (1=0 ";

      // Collects one set of parameters per condition while the SQL text is built. Placeholders and
      // values are added in the same loop pass, so each placeholder written has a matching
      // parameter.
      var parameters = new List<SqlParameter>();

      // The loop index is appended to each placeholder name so that the conditions do not collide.
      // Condition 0 uses @campaign0, @zone0 and @fsa0, condition 1 uses @campaign1 and so on.
      for (int i = 0; i < conditions.Count; i++)
      {
        var mailing_id = conditions[i].mailing_id;
        var campaign = conditions[i].campaign;
        var zone = conditions[i].zone;
        var fsa = conditions[i].fsa;
        var panel = conditions[i].panel;

        // For mailing 7 at i = 0 this appends " or (ed.DocketMailingID = 7 and ea.campaign =
        // @campaign0 and ea.zone = @zone0 and ea.code = @fsa0 ", and the parenthesis is closed
        // after the optional panel test. The mailing id is inlined as text, as in the solo query,
        // while the area fields go through parameters. The fsa value is compared with the area's
        // code column.
        sql += " or (ed.DocketMailingID = " + mailing_id + " and ea.campaign = @campaign" + i + " and ea.zone = @zone" + i + " and ea.code = @fsa" + i + " ";
        // Campaign, zone and fsa are trimmed before binding, so surrounding spaces in the
        // selection do not stop a match.
        parameters.Add(new SqlParameter("@campaign" + i, campaign.Trim()));
        parameters.Add(new SqlParameter("@zone" + i, zone.Trim()));
        parameters.Add(new SqlParameter("@fsa" + i, fsa.Trim()));
        // A blank or whitespace-only panel adds no panel test, so every panel of the matching
        // campaign, zone and code is returned. Only a non-blank panel narrows the match and gets
        // its own @panel placeholder.
        if (panel.Trim() != String.Empty)
        {
          var panelString = " and ea.panel = @panel" + i + " ";
          sql += panelString;
          parameters.Add(new SqlParameter("@panel" + i, panel));
        }
        // Closes this condition's parenthesis, so its "and" terms stay bound together inside a
        // single "or" alternative.
        sql += " ) ";
      }

      // Closes the "(1=0" group and applies the same seven-code status filter to the latest order
      // row as the solo query, keeping rows with no order. There is no "ea.campaign is null" test,
      // because each condition here names its campaign. The group by includes the eo2,
      // contactdetails, clientstatus, categories and users columns from the joins. Any new
      // non-aggregated select column must also be added here.
      sql += ") and ((eo.status <> 'C' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) group by bt.name, bt.id, ed.ArtworkRate,d.Name,ea.panel,eo.id,eo.date_created,ed.ID,ed.jira_id,eo2.order_num,eo2.rate,eo2.rate_po,eo2.rate_solo,eo2.shipping,eo2.size,eo2.status,eo2.subtotal,cd.email,cd.ARC, cd.Tier,c.category,u.shortname,stat.statusID,cd.division,stat.statusName,sh.lead_id,cd.companyname,ed.DocketOrderID, ed.Sheets, ed.Instructions, ed.DocketNumber, ed.IsInventory, ed.DocketMailingID, ed.SoloReqDate, ed.UpdatedSoloReqDate, ed.Inventory, ed.Location, ebm.Name, ed.Name, ed.PrevDockNum, ed.NonActive, eds.OnProof, est.description, est.size, eds.Approved, eds.bindery, eds.CreativeCompleted, eds.CreativeRevision, eds.CreativeReceived, eds.SToPrint, eds.Printing, eds.OperationDate, eds.ApprToPrint, eds.Mailed, eds.DelVer, ed.banner,ed.DocketNumber,ea.campaign,ea.Division order by ed.DocketNumber ";

      DataTable dt = new DataTable();

      SqlConnection conn = new SqlConnection(m_conn_str);
      SqlCommand cmd = new SqlCommand(sql, conn);
      // 0 removes the command time limit, as in the solo query.
      cmd.CommandTimeout = 0;
      // Attaches every parameter collected in the loop. Their names match the indexed placeholders
      // in the SQL text, and none are added when the list is empty.
      cmd.Parameters.AddRange(parameters.ToArray());
      SqlDataAdapter adapter = new SqlDataAdapter(cmd);
      // Fill opens the connection if needed, loads all rows into dt and closes the connection it
      // opened. A failing query throws SqlException here.
      adapter.Fill(dt);
      return dt;
    }

    // the status of a docket row with the EnvelopeDocketStatus flags, as GetEnvelopsOrders reads them
    public string GetDocketStatusLegends(DataRow r)
    {
      // Each flag is passed as text: a bit column gives "True" or "False", and DBNull, as for a
      // docket with no EnvelopeDocketStatus row after the left join, gives an empty string. The
      // row must hold all eleven column names or the DataRow indexer throws. Both query methods in
      // this class select all of them. The arguments follow the parameter order of
      // GetDocketStatusLegendsNew, with CreativeRevision first, not the column order of the
      // select.
      return GetDocketStatusLegendsNew(r["CreativeRevision"].ToString(), r["OnProof"].ToString(), r["CreativeCompleted"].ToString(), r["CreativeReceived"].ToString(),
        r["Approved"].ToString(), r["Printing"].ToString(), r["bindery"].ToString(), r["SToPrint"].ToString(), r["ApprToPrint"].ToString(), r["Mailed"].ToString(), r["DelVer"].ToString());
    }
    #endregion
  }
}
