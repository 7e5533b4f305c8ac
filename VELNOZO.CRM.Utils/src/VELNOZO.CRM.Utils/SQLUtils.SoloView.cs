/*
 * Builds and runs a docket report query against SQL Server and returns the rows as a DataTable.
 * GetSoloView turns each optional filter argument into a WHERE fragment that starts with " and ",
 * so any subset of fragments can follow the fixed "ea.campaign is null" condition. List arguments
 * go through BuildInListParameters, which adds one SqlParameter per value to a list shared by all
 * four lists and returns the matching placeholder names for an IN clause. The fragments are
 * spliced into the query text by string replacement. Only after every list is parsed are the
 * collected parameters and @filter attached to the command, which then fills the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.ServiceModel;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Service.Contracts;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Returns rows from two sources combined into one result. Rows built from envelopedocket
        /// are tagged Type 'A', rows built from ExtSoloReqDates are tagged 'Z', and UNION drops any
        /// row that is identical in every column across both. Both branches use the same joins and
        /// the same WHERE fragments, and the result is sorted by company name, mailing code and
        /// SoloReqDate. List arguments are values separated by commas or spaces, as parsed by
        /// BuildInListParameters. An empty or whitespace-only argument means no filter on that
        /// column, but a null one throws NullReferenceException at Trim.
        /// </summary>
        public DataTable GetSoloView(int year, string mailingList, string campList, string coordList, string repList, int orderStatus, string filter)
        {
            // Each fragment starts empty so that an unused filter replaces its token with nothing;
            // mailingcondstr is always reassigned below.
            string filtercondstr = "";
            string campcondstr = "";
            string mailingcondstr = "";
            // Collects the parameters from all list filters. BuildInListParameters appends to it,
            // and it is attached to the command only after every list has been parsed.
            List<SqlParameter> listParameters = new List<SqlParameter>();
            // Whitespace-only lists count as empty. A list of only commas passes this test but
            // yields no parameter names.
            if (campList.Trim() != string.Empty)
            {
                // Returns text such as "@campItem0, @campItem1" and adds the matching values to
                // listParameters; malformed input throws ArgumentException before any query runs.
                string campIn = BuildInListParameters(campList, "campItem", listParameters);
                // This is a plain substring test on the raw argument, so it matches whether or not
                // the value is quoted. It only widens the condition to also accept rows whose
                // campaign is NULL.
                if(campList.Contains("Print & Solo"))
                {
                    // The outer parentheses keep the OR from escaping the AND chain of the WHERE
                    // clause it is appended to.
                    campcondstr = " and (ea.campaign in (" + campIn + ") or ea.campaign IS NULL)";
                }
                else campcondstr = " and ea.campaign in (" + campIn + ") ";
            }

            // A mailing list takes precedence: when one is given, the year argument is not used at
            // all. Otherwise the int year is written into the text as its decimal digits.
            if (mailingList.Trim() != string.Empty)
            {
                // Filters on the docket's mailing id. In the ExtSoloReqDates branch ed comes from
                // a left join, so rows without a matching envelopedocket have a NULL id and fail
                // this test.
                mailingcondstr = " and ed.DocketMailingID in (" + BuildInListParameters(mailingList, "mailingItem", listParameters) + ") ";
            }
            else
                mailingcondstr = " and em.mailingyear = " + year + " ";

            // The filter string itself is never written into the SQL text; it always travels as
            // the @filter parameter added at execution time.
            if (filter.Trim() != string.Empty)
            {
                // The percent signs are concatenated on the server, so this matches the filter
                // anywhere in the company name. Characters such as %, _ or [ typed into the filter
                // keep their LIKE meaning.
                filtercondstr = " and cd.companyname like('%' + @filter + '%') ";
                int i;
                // int.TryParse with its default style accepts surrounding whitespace and a leading
                // sign, so " 42 " or "-3" count as numbers. "4.2" and values beyond the int range
                // do not.
                bool isNumber = int.TryParse(filter, out i);
                if (isNumber)
                {
                    // A numeric filter matches either an exact docket number or the company name.
                    // The parsed value, not the raw text, is inserted, so "0042" gives
                    // DocketNumber = 42 while LIKE still searches for "0042".
                    filtercondstr = " and ((ed.DocketNumber = " + i + ") or (cd.companyname like('%' + @filter + '%'))) ";
                }

            }

            string coordcondstr = "";
            if (coordList.Trim() != string.Empty)
            {
                // Keeps only sales headers whose coordinator id is in the list. Rows with no sales
                // header have a NULL coordID and drop out.
                coordcondstr = " and sh.coordID in (" + BuildInListParameters(coordList, "coordItem", listParameters) + ") ";
            }
            string repcondstr = "";
            if (repList.Trim() != string.Empty)
            {
                // Matches through the users join on sh.assignedto, so this filters on the sales
                // header's assignee.
                repcondstr = " and u.id in (" + BuildInListParameters(repList, "repItem", listParameters) + ") ";
            }
            // orderStatus selects one of four fixed status conditions. Any value other than 0, 1
            // or 2 falls through to status 'C', the same status for which the query fills
            // CancellationDate.
            string orderStatuscondstr = "";
            if (orderStatus == 0)
            {
                // Excludes statuses L, Q, A, R, S and D. The explicit "is null" keeps rows with no
                // joined order, because a NULL status makes every <> comparison unknown rather
                // than true.
                orderStatuscondstr = " and  ((eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (orderStatus == 1)
            {
                // Same as 0 but also drops 'C' and 'P', so values 0 and 1 differ only in whether C
                // and P orders are listed.
                orderStatuscondstr = " and ((eo.status <> 'C' and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D') or eo.status is null) ";
            }
            else if (orderStatus == 2)
            {
                // An equality test drops rows with no joined order, since NULL = 'P' is never
                // true.
                orderStatuscondstr = " and eo.status = 'P' ";
            }
            else
            {
                // Reached for every orderStatus outside 0 to 2, negatives included.
                orderStatuscondstr = " and eo.status = 'C' ";

            }

            // The text holds six @...condstr tokens, each appearing once per UNION branch.
            // String.Replace swaps every occurrence, so both branches get identical fragments, and
            // an empty fragment just disappears. These tokens are text, not SQL parameters; only
            // @filter and the list-item names inside the fragments reach the server as parameters.
            // DockStatus reads only the newest EnvelopeDocketStatus row (highest ID), and its CASE
            // takes the first WHEN that matches. For example, a docket with no status row has
            // every flag NULL, satisfies the first WHEN and shows 'In Production'.
            string strQuery = @"Select distinct ed.jira_id AS JiraID,
            'envelopedocket' AS JiraTableName,  
            em.code AS Mailing,
            ed.DocketNumber AS Docket,
            cd.id AS CompanyId,
            cd.companyname AS CompanyName, 
            u.shortname AS Rep ,
            (u.fname + ' ' + u.lname) AS RepFullName,
            u1.shortname AS Coord ,
            (u1.fname + ' ' + u1.lname) AS CoordFullName,
            ed.banner AS Banner,
            Isnull(ed.BannerEnum, 3) as BannerEnum, 
            (isNull(es.description, '') + '   ' + isNull(es.size, '')) AS Size, 
            isnull(eo.print_only,0) AS PrintOnly ,
            IsNull(ed.SoloQTY, IsNull(eo.solo, 0)) as Solo,
            isnull(eo.AddressedMail,0) AS AddressedMail,  
            isnull(eo.MediaDistribution,0) AS MediaDistribution,  
            isnull(eo.MOBO,0) AS MOBO, 
            isnull(eo.Fulfillment,0) AS Fulfillment,
            (select sum(eo1.totalqty) from envelope_order eo1 left join envelopedocket edo1 on edo1.DocketOrderID = eo1.order_num and edo1.DocketMailingID = eo1.mailing_id where edo1.DocketNumber = ed.DocketNumber)  AS TotalCirculation ,
            case 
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

	            when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   
	            then 'ERROR'           

	            when eds.Approved = 1 then 'Approved'

	            else 'Unknown'
			
            end AS DockStatus,
            eo.status AS OrderStatus, 
            Case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) 
	            then 'Y' 
	            else NULL 
            END AS SOM, 
            Case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) 
	            then (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id)
	            else NULL 
            END AS SOM_ID,
            cl.statusName AS ClientStatus, 
            ed.PrevDockNum AS DocketUserName ,
            ed.ASAP AS ASAP,
            case when ed.UpdatedSoloReqDate is null then ed.SoloReqDate else ed.UpdatedSoloReqDate End as SoloReqDate,
            (Select min(OperationDate) from envelopedocketstatus where Approved = 1 and docketId = ed.docketNumber) AS ArtApprovalDate, 
            (pt_text + '-' + ptd_text) AS PaymentType,
            pm.PaymentMethod AS PaymentMethod,
            pp.ShortName AS PaymentPromotion,
            (Select min(OperationDate) from envelopedocketstatus where ApprToPrint = 1 and docketId = ed.docketNumber) AS ApprovedToPrint, 
            (Select min(OperationDate) from envelopedocketstatus where CreativeCompleted = 1 and docketId = ed.docketNumber) AS ApprovedToMail,

            IsNull((isnull(eo.print_only,0) * isnull(eo.rate_po, 0 )), 0) as PO_Subtotal,
            IsNull((IsNull(ed.SoloQTY, IsNull(eo.solo, 0)) * IsNull(eo.rate_solo, 0)), 0) as Solo_Subtotal,
            IsNull((isnull(eo.AddressedMail,0) * IsNull(eo.rate_addr_mail, 0)), 0)   as AddrMail_Subtotal,
            IsNull((isnull(eo.MediaDistribution,0) * IsNull(eo.rate_media_dist, 0)), 0) as MediaDist_Subtotal,
            IsNull((isnull(eo.MOBO,0) * IsNull(eo.rate_mobo, 0)), 0) as MOBO_Subtotal,
            IsNull((isnull(eo.Fulfillment,0) * IsNull(eo.rate_fulfillment, 0)), 0) as Fulfillment_Subtotal,

            (IsNull((isnull(eo.print_only,0) * isnull(eo.rate_po, 0 )), 0) + 
            IsNull((IsNull(ed.SoloQTY, IsNull(eo.solo, 0)) * IsNull(eo.rate_solo, 0)), 0) +
            IsNull((isnull(eo.AddressedMail,0) * IsNull(eo.rate_addr_mail, 0)), 0) +  
            IsNull((isnull(eo.MediaDistribution,0) * IsNull(eo.rate_media_dist, 0)), 0) +  
            IsNull((isnull(eo.MOBO,0) * IsNull(eo.rate_mobo, 0)), 0) +
            IsNull((isnull(eo.Fulfillment,0) * IsNull(eo.rate_fulfillment, 0)), 0)) as Subtotal,

            eo.contract_date AS ContractDate ,
            eo.date_created AS EntryDate ,
            eo.date_modified AS ModifiedDate,
            eo.ModificationReason,
            case when eo.status = 'C' then eo.date_modified else cast(null as date) End AS CancellationDate ,

            case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) 
		              and (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) is not null 
	            then cast(isnull((Select top 1 date_tx from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id), null) as date) 
	            ELSE NULL 
            End AS TransmittedDate,
            case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) 
		              and (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) is not null 
	            then cast(isnull((Select top 1 date_inhome from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id), null) as date) 
	            ELSE NULL 
            End AS InHomeDate,
            case when exists (Select SelectedSRDDDef from statement_of_mailing_details where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) 
		              and (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id) is not null 
	            then cast(isnull((Select top 1 date_deposit from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ed.DocketNumber and SelectedSRDDDef = ed.id), null) as date) 
	            ELSE NULL 
            End AS DepositDate,
            cd.ARC AS ARC, 
            cd.Tier AS Tier,
            cg.display AS Category ,
            STUFF((select distinct ', ' + sc.category From categories sc where sc.categorygroup = cg.id For XML Path('')),1,2,'') SubCategory ,
            eo.order_num AS OrderNum ,
            Null AS Area ,
            Null AS TargetArtDueDate  ,
            'A' as Type
            from envelopedocket ed
            left join envelope_mailing em on em.id = ed.DocketMailingID
            left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ed.DocketMailingID
            left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
            left join envelope_area ea on ea.id = eoa.area_id
            left join salesheader sh on sh.id = eo.header_id
            left join contactdetails cd on cd.id = sh.lead_id
            left join users u on u.id = sh.assignedto
            left join users u1 on sh.coordID = u1.id
            left join envelope_stock es on es.id = eo.stock_id
            left join EnvelopeDocketStatus eds on ed.DocketNumber = eds.DocketID and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ed.DocketNumber = DocketID)
            left join clientstatus cl on cl.statusId = cd.clientStatus
            left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail
            left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
            left join paymentpromotion pp on pp.pp_id = eo.paymentpromotionId
            left join PaymentMethod pm on pm.id = eo.PaymentMethodID
            left join categorygroup cg on cg.id = cd.categorygroupid
            where ea.campaign is null @mailingcondstr @campcondstr @filtercondstr @coordcondstr @repcondstr @orderStatuscondstr
            
union 
            select distinct (select top 1 jira_id from envelopedocket where ext.docket_num = DocketNumber) AS JiraID,
            'envelopedocket' AS JiraTableName,  
            em.code AS Mailing,
            ext.docket_num AS Docket,
            cd.id AS CompanyId,
            cd.companyname AS CompanyName, 
            u.shortname AS Rep ,
            (u.fname + ' ' + u.lname) AS RepFullName,
            u1.shortname AS Coord ,
            (u1.fname + ' ' + u1.lname) AS CoordFullName,
            ed.banner AS Banner,
            Isnull(ed.BannerEnum, 3) as BannerEnum, 
            (isNull(es.description, '') + '   ' + isNull(es.size, '')) AS Size, 
            isnull(eo.print_only,0) AS PrintOnly ,
            IsNull(ext.SoloQTY, 0) as Solo,
            isnull(eo.AddressedMail,0) AS AddressedMail,  
            isnull(eo.MediaDistribution,0) AS MediaDistribution,  
            isnull(eo.MOBO,0) AS MOBO,
            isnull(eo.Fulfillment,0) AS Fulfillment,
            (select sum(eo1.totalqty) from envelope_order eo1 left join envelopedocket edo1 on edo1.DocketOrderID = eo1.order_num and edo1.DocketMailingID = eo1.mailing_id where edo1.DocketNumber = ext.docket_num)  AS TotalCirculation ,
            case 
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

	            when (eds.CreativeRevision = 1 or eds.OnProof = 1) and (eds.Approved <> 1 or eds.Approved is null) and (eds.SToprint = 1 or eds.Printing = 1 or eds.Bindery = 1 or eds.mailed = 1 or eds.delver = 1)   
	            then 'ERROR'           

	            when eds.Approved = 1 then 'Approved'

	            else 'Unknown'
			
            end AS DockStatus,
            eo.status AS OrderStatus, 
            ext.used_som AS SOM, 
            Case when exists (Select SelectedSRDExt from statement_of_mailing_details where Key_number = ext.docket_num and SelectedSRDExt = ext.id) 
	            then (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id)
	            else NULL 
            END AS SOM_ID,
            cl.statusName AS ClientStatus, 
            ed.PrevDockNum AS DocketUserName ,
            ext.ASAP AS ASAP,
            case when ext.updated_solo_req_date is null then ext.solo_req_date else ext.updated_solo_req_date end as SoloReqDate,
            (Select min(OperationDate) from envelopedocketstatus where Approved = 1 and docketId = ext.docket_num) AS ArtApprovalDate, 
            (pt_text + '-' + ptd_text) AS PaymentType,
            pm.PaymentMethod AS PaymentMethod,
            pp.ShortName AS PaymentPromotion,
            (Select min(OperationDate) from envelopedocketstatus where ApprToPrint = 1 and docketId = ext.docket_num) AS ApprovedToPrint, 
            (Select min(OperationDate) from envelopedocketstatus where CreativeCompleted = 1 and docketId = ext.docket_num) AS ApprovedToMail,

            IsNull((isnull(eo.print_only,0) * isnull(eo.rate_po, 0 )), 0)  as PO_Subtotal,
            IsNull((IsNull(ext.SoloQTY, IsNull(eo.solo, 0)) * IsNull(eo.rate_solo, 0)), 0) as Solo_Subtotal,
            IsNull((isnull(eo.AddressedMail,0) * IsNull(eo.rate_addr_mail, 0)), 0)   as AddrMail_Subtotal,
            IsNull((isnull(eo.MediaDistribution,0) * IsNull(eo.rate_media_dist, 0)), 0)   as MediaDist_Subtotal,
            IsNull((isnull(eo.MOBO,0) * IsNull(eo.rate_mobo, 0)), 0) as MOBO_Subtotal,
            IsNull((isnull(eo.Fulfillment,0) * IsNull(eo.rate_fulfillment, 0)), 0) as Fulfillment_Subtotal,


            (IsNull((isnull(eo.print_only,0) * isnull(eo.rate_po, 0 )), 0) + 
            IsNull((IsNull(ext.SoloQTY, IsNull(eo.solo, 0)) * IsNull(eo.rate_solo, 0)), 0) +
            IsNull((isnull(eo.AddressedMail,0) * IsNull(eo.rate_addr_mail, 0)), 0) +  
            IsNull((isnull(eo.MediaDistribution,0) * IsNull(eo.rate_media_dist, 0)), 0) +  
            IsNull((isnull(eo.MOBO,0) * IsNull(eo.rate_mobo, 0)), 0) +  
            IsNull((isnull(eo.Fulfillment,0) * IsNull(eo.rate_fulfillment, 0)), 0)) as Subtotal,

            eo.contract_date AS ContractDate ,
            eo.date_created AS EntryDate ,
            eo.date_modified AS ModifiedDate,
            eo.ModificationReason,
            case when eo.status = 'C' then eo.date_modified else cast(null as date) End AS CancellationDate ,

            case when exists (Select SelectedSRDExt from statement_of_mailing_details where Key_number = ext.docket_num and SelectedSRDExt = ext.id) 
		              and (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id) is not null 
	            then cast(isnull((Select top 1 date_tx from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id), null) as date) 
	            ELSE NULL 
            End AS TransmittedDate,
            case when exists (Select SelectedSRDExt from statement_of_mailing_details where Key_number = ext.docket_num and SelectedSRDExt = ext.id) 
		              and (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id) is not null 
	            then cast(isnull((Select top 1 date_inhome from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id), null) as date) 
	            ELSE NULL 
            End AS InHomeDate,
            case when exists (Select SelectedSRDExt from statement_of_mailing_details where Key_number = ext.docket_num and SelectedSRDExt = ext.id) 
		              and (Select top 1 SOM from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id) is not null 
	            then cast(isnull((Select top 1 date_deposit from statement_of_mailing som left join statement_of_mailing_details somd on somd.somid = som.id where Key_number = ext.docket_num and SelectedSRDExt = ext.id), null) as date) 
	            ELSE NULL 
            End AS DepositDate,
            cd.ARC AS ARC, 
            cd.Tier AS Tier,
            cg.display AS Category ,
            STUFF((select distinct ', ' + sc.category From categories sc where sc.categorygroup = cg.id For XML Path('')),1,2,'') SubCategory ,
            eo.order_num AS OrderNum ,
            Null AS Area ,
            Null AS TargetArtDueDate  ,
            'Z' as Type
            from ExtSoloReqDates ext
            left join envelope_mailing em on em.id = ext.mailing_id
            left join envelopedocket ed on ext.docket_num = ed.DocketNumber
            left join envelope_order eo on eo.order_num = ed.DocketOrderID and eo.mailing_id = ext.mailing_id 
            left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id
            left join envelope_area ea on ea.id = eoa.area_id
            left join salesheader sh on sh.id = eo.header_id
            left join contactdetails cd on cd.id = sh.lead_id
            left join users u on u.id = sh.assignedto
            left join users u1 on sh.coordID = u1.id
            left join envelope_stock es on es.id = eo.stock_id
            left join EnvelopeDocketStatus eds on ext.docket_num = eds.DocketID and eds.ID = (SELECT MAX(EnvelopeDocketStatus.ID) AS DDD  FROM EnvelopeDocketStatus where ext.docket_num = DocketID)
            left join clientstatus cl on cl.statusId = cd.clientStatus
            left join paymenttypedetail ptd on ptd.ptd_id = eo.paymentdetail
            left join paymenttype pt on pt.pt_id = ptd.ptd_paymenttype_id
            left join paymentpromotion pp on pp.pp_id = eo.paymentpromotionId
            left join PaymentMethod pm on pm.id = eo.PaymentMethodID
            left join categorygroup cg on cg.id = cd.categorygroupid 
            where ea.campaign is null @mailingcondstr @campcondstr @filtercondstr @coordcondstr @repcondstr @orderStatuscondstr
            order by companyname, mailing, SoloReqDate "
            .Replace("@mailingcondstr", mailingcondstr)
            .Replace("@campcondstr", campcondstr)
            .Replace("@filtercondstr", filtercondstr)
            .Replace("@coordcondstr", coordcondstr)
            .Replace("@repcondstr", repcondstr)
            .Replace("@orderStatuscondstr", orderStatuscondstr);

            DataTable result = new DataTable();
            // m_conn_str supplies the connection string for this query.
            SqlConnection cn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand(strQuery, cn);
            // A CommandTimeout of 0 removes the time limit, so a slow run waits instead of failing
            // after the default 30 seconds.
            cmd.CommandTimeout = 0;
            // @filter is added even when the filter is empty and the text never references it.
            // AddWithValue infers its type from the .NET string.
            cmd.Parameters.AddWithValue("@filter", filter);
            // Names from the four lists use distinct prefixes (campItem, mailingItem, coordItem,
            // repItem) plus a per-list counter, so none collide with each other or with @filter.
            cmd.Parameters.AddRange(listParameters.ToArray());

            // Fill opens the connection if it is closed and closes it again afterwards, so no
            // explicit Open is needed. Column names come from the SELECT aliases of the first
            // UNION branch.
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            da.Fill(result);
            // SQL errors surface as a SqlException from Fill, so this line is reached only after a
            // successful run.
            return result;
        }

        private static string BuildInListParameters(string list, string prefix, List<SqlParameter> parameters)
        {
            // Also serves as the counter for parameter suffixes, so numbering restarts at 0 on
            // every call. Names stay unique across calls only because the caller passes a
            // different prefix each time.
            List<string> names = new List<string>();
            int pos = 0;
            while (pos < list.Length)
            {
                char c = list[pos];
                // Separators may repeat or mix, so "1,,2" and "1 , 2" both give two values. Input
                // made only of separators returns an empty string.
                if (char.IsWhiteSpace(c) || c == ',')
                {
                    pos++;
                    continue;
                }
                object value;
                // N or n starts a quoted string only when a quote follows directly. Otherwise it
                // begins an unquoted token, which then fails the long parse.
                if (c == '\'' || ((c == 'N' || c == 'n') && pos + 1 < list.Length && list[pos + 1] == '\''))
                {
                    // Skips the N prefix if present and then the opening quote, leaving pos on the
                    // first character of the content.
                    if (c != '\'') pos++;
                    pos++;
                    StringBuilder sb = new StringBuilder();
                    while (true)
                    {
                        // Running off the end before a closing quote means the value was never
                        // closed, so "'abc" throws, with prefix as the parameter name.
                        if (pos >= list.Length) throw new ArgumentException("Unterminated value in list.", prefix);
                        if (list[pos] == '\'')
                        {
                            // Two quotes in a row inside a quoted value stand for one literal
                            // quote and do not end the value.
                            if (pos + 1 < list.Length && list[pos + 1] == '\'')
                            {
                                sb.Append('\'');
                                pos += 2;
                                continue;
                            }
                            // A lone quote closes the value, and the next character is handled by
                            // the outer loop. Text glued to the closing quote, as in "'a'b",
                            // therefore starts a new unquoted token and fails.
                            pos++;
                            break;
                        }
                        // Commas and spaces inside quotes are kept as content, so 'A, B' is one
                        // value.
                        sb.Append(list[pos]);
                        pos++;
                    }
                    value = sb.ToString();
                }
                else
                {
                    // An unquoted token runs to the next comma or whitespace, so a quote inside it
                    // stays part of the token.
                    int start = pos;
                    while (pos < list.Length && list[pos] != ',' && !char.IsWhiteSpace(list[pos])) pos++;
                    long number;
                    // long.TryParse rejects decimals and text such as "12abc" or "1.5", which
                    // throw ArgumentException; a leading sign is allowed.
                    if (!long.TryParse(list.Substring(start, pos - start), out number))
                        throw new ArgumentException("Invalid value in list.", prefix);
                    // The boxed long makes SqlParameter infer BigInt, while quoted values are
                    // inferred as NVarChar.
                    value = number;
                }
                // names.Count gives the zero-based position of this value, so the third value with
                // prefix repItem becomes @repItem2.
                string name = "@" + prefix + names.Count;
                parameters.Add(new SqlParameter(name, value));
                names.Add(name);
            }
            // The returned text goes inside IN ( ... ) and contains only generated names, never
            // the values themselves.
            return string.Join(", ", names);
        }
    }
}
