/*
 * Reads production and sales data for the CRM. Two methods build large SQL queries over contacts,
 * sales, production and release-schedule tables and fill a DataTable with the rows. The rest are
 * thin lookups through the generic service and the database context. Both query methods take the
 * same steps: choose the InterStatus, OPP and ShowFin SQL fragments by user_fr, choose one of
 * three WHERE shapes by type, splice the fragments into the text with string Replace, then bind
 * the real SQL parameters and run the command through a SqlDataAdapter. They differ in which
 * contract states they keep and in the extra columns the sorted variant returns.
 */
namespace VELNOZO.CRM.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using VELNOZO.CRM.Service.Contracts;
    using VELNOZO.CRM.Domain;
    using VELNOZO.CRM.Utils;

    public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
    {
        /// <summary>
        /// Returns rows whose sd.contractCanceled is 'P' or 'I', ordered by company name. The
        /// contractCanceled column shows these as 'Pending' and 'Inter'. The rows come from inner
        /// joins to salesheader, production, assigned user and releaseschedule, so a sales detail
        /// with no production row is left out. Left joins fill the optional lookup columns, and
        /// those columns are NULL when nothing matches.
        /// </summary>
        public DataTable GetProductionDetailsPending(int releaseid, string field_name, string type, int parent_id, string division, string user_fr, bool IsFr, string user_division)
        {
            // These three strings hold SQL select-list fragments. They are later substituted for
            // the @interstausparamstr, @suntotalstrparamstr and @showfinstr markers, which look
            // like SQL parameters but are replaced as plain text.
            string interstaus = "";
            string othstausparamstr = "";
            string showfin = "";
            // When user_fr is "Y", InterStatus compares the contact's division (cd.Division) and
            // the mailing tag's division (mt.Division) with @user_division. Example with
            // user_division "X": cd "X" and mt "X" gives Local; cd "X" and mt NULL gives OutBound;
            // cd "Y" and mt "X" gives InBound; both other or NULL gives External. ShowFin is 'Y'
            // for Local and OutBound and 'N' for InBound and External.
            if (user_fr == "Y")
            {
                interstaus = " case when cd.Division = @user_division and mt.Division = @user_division then 'Local' when cd.Division = @user_division and (mt.Division <> @user_division or mt.Division IS null) then 'OutBound' when mt.Division = @user_division and (cd.Division <> @user_division or cd.Division IS null) then 'InBound'  when ((cd.Division <> @user_division or cd.Division IS null) and (mt.Division <> @user_division or mt.Division is null))  then 'External' end as InterStatus, ";
                othstausparamstr = " sd.subtotal as OPP, ";
                showfin = " case when cd.Division = @user_division and mt.Division = @user_division then 'Y' when cd.Division = @user_division and (mt.Division <> @user_division or mt.Division IS null) then 'Y' when mt.Division = @user_division and (cd.Division <> @user_division or cd.Division IS null) then 'N'  when ((cd.Division <> @user_division or cd.Division IS null) and (mt.Division <> @user_division or mt.Division is null))  then 'N' end as ShowFin ";
            }
            else
            {
                // Outside the FR case, the classification uses company isfr flags instead. comp1
                // is the company whose short name equals the contact's division, and comp2 is the
                // one for the tag's division. An isfr of 'N' counts as home, so both 'N' gives
                // Local and neither 'N' or NULL gives External.
                interstaus = "case when comp1.isfr = 'N' and comp2.isfr = 'N' then 'Local' when comp1.isfr = 'N' and (comp2.isfr <> 'N' or comp2.isfr IS null) then 'OutBound' when comp2.isfr = 'N' and (comp1.isfr <> 'N' or comp1.isfr IS null) then 'InBound'  \r\nwhen ((comp1.isfr <> 'N' or comp1.isfr IS null) and (comp2.isfr <> 'N' or comp2.isfr is null))  then 'External'\r\nend as InterStatus, ";
                othstausparamstr = " sd.subtotal as OPP, ";
                // ShowFin is the literal 'Y', so every row exposes financials in this case.
                showfin = " 'Y' as ShowFin ";
            }


            // The table is returned empty when the query matches no rows.
            var dtraders = new DataTable();

            // The connection is opened and closed by adapter.Fill and disposed when the using
            // block ends.
            using (SqlConnection conn = new SqlConnection(m_conn_str_for_adapter))
            {

                string sqlQuery = "";

                // The meaning of releaseid depends on type. For "2" it is a release schedule id
                // matched against sd.release_id. For "1" it is a mailing group matched against
                // rs.mailingGroup. Any other value uses parent_id as the mailing group and
                // releaseid as rs.MailingTagID.
                if (type == "2")
                {
                    // The ids are concatenated into the text as integers. The <> -1 guard means a
                    // releaseid of -1 returns no rows.
                    sqlQuery = @"select @interstausparamstr c.id as categid, rs.id as relid, sd.acct_note, sd.id as SID, cs.statusName as statusName, rs.displaycode as Mailing, rs.id as releaseid, p.id as prodid, cd.id as leadid, cd.division, cd.companyname, sd.signedcontract as SignContr, sd.adsize, sd.cleapDeals as CleapDeals, sd.runOut,contractCanceled = case(sd.contractCanceled) When 'P' THEN 'Pending' When 'I' THEN 'Inter'  ELSE 'Active' END , rs.mailingnum,
sd.exclusive, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, u1.shortname as Coord, u3.shortname as DigCoord,  pr.page, sd.coverlogo, p.artso_method, sd.subtotal, @suntotalstrparamstr ptd.ptd_shortname, sd.entry_date, @showfinstr
,bt.Name as BookingType, bt.ID as BookingTypeID
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join Magazines_Tag mt on mt.ID = rs.MailingTagID 
left join publications publ on publ.id = rs.publication_id 
left join company comp on comp.companyId = publ.companyId 
left join company comp1 on comp1.companyShortName = cd.Division
left join company comp2 on comp2.companyShortName = mt.Division
left join users u3 on sh.digcoordid = u3.id 
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where sd.release_id <> -1 and  release_id = " + releaseid + " and (sd.contractCanceled = 'P' or sd.contractCanceled = 'I')  order by cd.companyname";
                }

                else if (type == "1")
                {
                    sqlQuery = @"select @interstausparamstr c.id as categid, rs.id as relid, sd.acct_note, sd.id as SID, cs.statusName as statusName,  rs.displaycode as Mailing, rs.id as releaseid, p.id as prodid, cd.id as leadid, cd.division, cd.companyname, sd.signedcontract as SignContr, sd.adsize, sd.cleapDeals as CleapDeals, sd.runOut,contractCanceled = case(sd.contractCanceled) When 'P' THEN 'Pending' When 'I' THEN 'Inter'  ELSE 'Active' END , rs.mailingnum,
sd.exclusive, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, u1.shortname as Coord, u3.shortname as DigCoord,  pr.page, sd.coverlogo, p.artso_method, sd.subtotal, @suntotalstrparamstr ptd.ptd_shortname, sd.entry_date, @showfinstr
,bt.Name as BookingType, bt.ID as BookingTypeID
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join Magazines_Tag mt on mt.ID = rs.MailingTagID 
left join publications publ on publ.id = rs.publication_id 
left join company comp on comp.companyId = publ.companyId 
left join company comp1 on comp1.companyShortName = cd.Division
left join company comp2 on comp2.companyShortName = mt.Division
left join users u3 on sh.digcoordid = u3.id 
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where rs.mailingGroup <> -1 and  rs.mailingGroup = " + releaseid + " and (sd.contractCanceled = 'P' or sd.contractCanceled = 'I') order by cd.companyname";
                }
                else
                {
                    // Example: type "3", parent_id 12 and releaseid 5 select rows in mailing group
                    // 12 whose release schedule carries mailing tag 5.
                    sqlQuery = @"select @interstausparamstr c.id as categid, rs.id as relid, sd.acct_note, sd.id as SID, cs.statusName as statusName,  rs.displaycode as Mailing, rs.id as releaseid, p.id as prodid, cd.id as leadid, cd.division, cd.companyname, sd.signedcontract as SignContr, sd.adsize, sd.cleapDeals as CleapDeals, sd.runOut,contractCanceled = case(sd.contractCanceled) When 'P' THEN 'Pending' When 'I' THEN 'Inter'  ELSE 'Active' END , rs.mailingnum,
sd.exclusive, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, u1.shortname as Coord, u3.shortname as DigCoord,  pr.page, sd.coverlogo, p.artso_method, sd.subtotal, @suntotalstrparamstr ptd.ptd_shortname, sd.entry_date, @showfinstr
,bt.Name as BookingType, bt.ID as BookingTypeID
from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join Magazines_Tag mt on mt.ID = rs.MailingTagID 
left join publications publ on publ.id = rs.publication_id 
left join company comp on comp.companyId = publ.companyId 
left join company comp1 on comp1.companyShortName = cd.Division
left join company comp2 on comp2.companyShortName = mt.Division
left join users u3 on sh.digcoordid = u3.id 
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where rs.mailingGroup <> -1 and  rs.mailingGroup = " + parent_id + " and rs.MailingTagID = " + releaseid + " and (sd.contractCanceled = 'P' or sd.contractCanceled = 'I') order by cd.companyname";
                }
                // The replacements must happen before the SqlCommand is built. A marker left in
                // the text would be sent to SQL Server as an undeclared variable and the query
                // would fail.
                sqlQuery = sqlQuery.Replace("@suntotalstrparamstr", othstausparamstr);
                sqlQuery = sqlQuery.Replace("@interstausparamstr", interstaus);
                sqlQuery = sqlQuery.Replace("@showfinstr", showfin);

                var command = new SqlCommand(sqlQuery, conn);
                // @user_division is the only real parameter here, and it is referenced only by the
                // FR fragments. Null becomes "", so in the FR case a NULL division matches only
                // rows whose division is the empty string.
                command.Parameters.AddWithValue("@user_division", user_division ?? "");
                var adapter = new SqlDataAdapter(command);

                adapter.Fill(dtraders);
            }
            return dtraders;
        }

        /// <summary>
        /// Returns active production rows for a release, mailing group or mailing tag, chosen by
        /// type as in GetProductionDetailsPending. This variant adds modification-date, Jira,
        /// approval, due-date, design-option and coordinator columns, and its subtotal includes the
        /// artwork rate.
        /// </summary>
        public DataTable GetProductionDetailsCustSort(int releaseid, string field_name, string type, int parent_id, string division, string user_fr, bool IsFr, string user_division)
        {
            string interstaus = "";
            string othstausparamstr = "";
            string showfin = "";
            // This fragment is substituted for @subtotalstr, both inside OPP and in the subtotal
            // column. The cast rounds to two decimals, so SubTotal 100.456 with a NULL ArtworkRate
            // gives 0 + 100.46 = 100.46.
            string subtotalstr = "cast(sd.SubTotal as decimal(18,2))";
            if (user_fr == "Y")
            {
                interstaus = " case when cd.Division = @user_division and mt.Division = @user_division then 'Local' when cd.Division = @user_division and (mt.Division <> @user_division or mt.Division IS null) then 'OutBound' when mt.Division = @user_division and (cd.Division <> @user_division or cd.Division IS null) then 'InBound'  when ((cd.Division <> @user_division or cd.Division IS null) and (mt.Division <> @user_division or mt.Division is null))  then 'External' end as InterStatus, ";
                // OPP is built from the same expression as the subtotal column, so the two values
                // are equal on every row.
                othstausparamstr = " (Isnull(sd.ArtworkRate, 0) + @subtotalstr) as OPP, ";
                showfin = " case when cd.Division = @user_division and mt.Division = @user_division then 'Y' when cd.Division = @user_division and (mt.Division <> @user_division or mt.Division IS null) then 'Y' when mt.Division = @user_division and (cd.Division <> @user_division or cd.Division IS null) then 'N'  when ((cd.Division <> @user_division or cd.Division IS null) and (mt.Division <> @user_division or mt.Division is null))  then 'N' end as ShowFin ";
            }
            else
            {
                interstaus = "case when comp1.isfr = 'N' and comp2.isfr = 'N' then 'Local' when comp1.isfr = 'N' and (comp2.isfr <> 'N' or comp2.isfr IS null) then 'OutBound' when comp2.isfr = 'N' and (comp1.isfr <> 'N' or comp1.isfr IS null) then 'InBound'  \r\nwhen ((comp1.isfr <> 'N' or comp1.isfr IS null) and (comp2.isfr <> 'N' or comp2.isfr is null))  then 'External'\r\nend as InterStatus, ";
                othstausparamstr = " (Isnull(sd.ArtworkRate, 0) + @subtotalstr) as OPP, ";
                showfin = " 'Y' as ShowFin ";
            }
            var dtraders = new DataTable();
            using (SqlConnection conn = new SqlConnection(m_conn_str_for_adapter))
            {

                string sqlQuery = "";
                if (type == "2")
                {
                    // Keeps rows whose contractCanceled is none of C, P, I, L, Q, A, R, S or D.
                    // The separate IS NULL test is needed because != against NULL is not true in
                    // SQL, so NULL rows would otherwise be dropped. Since 'P' is excluded, the
                    // contractCanceled column reads 'Active' for every returned row.
                    // DateModifiedHighlight is 1 when datediff counts seven or fewer day
                    // boundaries from mag_sales_modify_date to now. For example, a modification 3
                    // days ago gives 1, one 8 days ago gives 0, and a NULL date gives 0.
                    sqlQuery = @"select @interstausparamstr c.id as categid
,sd.mag_sales_modify_date as DateModified
,case when datediff(day,sd.mag_sales_modify_date,GetDate()) <= 7 then 1 else 0 end as DateModifiedHighlight
,p.jira_id,@jirabrowseuri + p.jira_id as JiraLink, rs.id as relid, sd.acct_note, sd.id as SID, cs.statusName as statusName, rs.displaycode as Mailing, rs.id as releaseid, p.id as prodid, cd.id as leadid, cd.Division, cd.companyname, sd.signedcontract as SignContr, sd.adsize, sd.cleapDeals as CleapDeals, sd.runOut,contractCanceled = case(sd.contractCanceled) When 'P' THEN 'Pending'  ELSE 'Active' END , rs.mailingnum,
sd.exclusive, category, sh.exclusive,  p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, u1.shortname as Coord, u3.shortname as DigCoord, pr.page, sd.coverlogo, p.artso_method, (Isnull(sd.ArtworkRate, 0) + @subtotalstr) as subtotal, @suntotalstrparamstr ptd.ptd_shortname, sd.entry_date, rs.circulation, p.finapprdate, case p.finappr when 1 then 'Yes' when 0 then 'No' else '' end as Approved,sd.salesheader_id,rs.due_date,rs.CPWeek,cd.ARC, cd.Tier, @showfinstr, do.Name as DesignOpt
,bt.Name as BookingType, bt.ID as BookingTypeID, u1.UserName, u1.Email as CoordEmail 

from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join Magazines_Tag mt on mt.ID = rs.MailingTagID 
left join publications publ on publ.id = rs.publication_id 
left join company comp on comp.companyId = publ.companyId 
left join company comp1 on comp1.companyShortName = cd.Division
left join company comp2 on comp2.companyShortName = mt.Division
left join users u3 on sh.digcoordid = u3.id
left join designOptions do on sd.designOpt_id = do.ID
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where sd.release_id <> -1 and  release_id = " + releaseid + "and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'I' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D')  or sd.contractCanceled is null) order by cd.companyname";
                }

                else if (type == "1")
                {
                    // Same columns and contract filter as the release-id shape, but rows are
                    // selected by rs.mailingGroup = releaseid.
                    sqlQuery = @"select @interstausparamstr c.id as categid, rs.id as relid
,sd.mag_sales_modify_date as DateModified
,case when datediff(day,sd.mag_sales_modify_date,GetDate()) <= 7 then 1 else 0 end as DateModifiedHighlight
,p.jira_id,@jirabrowseuri + p.jira_id as JiraLink, sd.acct_note, sd.id as SID, cs.statusName as statusName,  rs.displaycode as Mailing, rs.id as releaseid, p.id as prodid, cd.id as leadid, cd.Division, cd.companyname, sd.signedcontract as SignContr, sd.adsize, sd.cleapDeals as CleapDeals, sd.runOut,contractCanceled = case(sd.contractCanceled) When 'P' THEN 'Pending'  ELSE 'Active' END , rs.mailingnum,
sd.exclusive, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, u1.shortname as Coord, u3.shortname as DigCoord,  pr.page, sd.coverlogo, p.artso_method, (Isnull(sd.ArtworkRate, 0) + @subtotalstr) as subtotal, @suntotalstrparamstr ptd.ptd_shortname,  rs.circulation, p.finapprdate, case p.finappr when 1 then 'Yes' when 0 then 'No' else '' end as Approved,sd.salesheader_id,sd.entry_date,rs.due_date,rs.CPWeek,cd.ARC, cd.Tier, @showfinstr, do.Name as DesignOpt
,bt.Name as BookingType, bt.ID as BookingTypeID,  u1.UserName, u1.Email as CoordEmail 

from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join Magazines_Tag mt on mt.ID = rs.MailingTagID 
left join publications publ on publ.id = rs.publication_id 
left join company comp on comp.companyId = publ.companyId 
left join company comp1 on comp1.companyShortName = cd.Division
left join company comp2 on comp2.companyShortName = mt.Division
left join users u3 on sh.digcoordid = u3.id
left join designOptions do on sd.designOpt_id = do.ID
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where rs.mailingGroup <> -1 and  rs.mailingGroup = " + releaseid + "and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'I' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D')  or sd.contractCanceled is null) order by cd.companyname";
                }
                else
                {
                    // Rows are selected by mailing group parent_id and mailing tag releaseid
                    // together. The double-dash comments inside the join list are SQL line
                    // comments, so each join line after them stays active.
                    sqlQuery = @"select @interstausparamstr c.id as categid, rs.id as relid
,sd.mag_sales_modify_date as DateModified
,case when datediff(day,sd.mag_sales_modify_date,GetDate()) <= 7 then 1 else 0 end as DateModifiedHighlight
,p.jira_id,@jirabrowseuri + p.jira_id as JiraLink, sd.acct_note, sd.id as SID, cs.statusName as statusName,  rs.displaycode as Mailing, rs.id as releaseid, p.id as prodid, cd.id as leadid, cd.Division, cd.companyname, sd.signedcontract as SignContr, sd.adsize, sd.cleapDeals as CleapDeals, sd.runOut,contractCanceled = case(sd.contractCanceled) When 'P' THEN 'Pending'  ELSE 'Active' END , rs.mailingnum,
sd.exclusive, sh.exclusive, category, p.art_in, p.proof, p.art_so, p.comment, p.file_name,
u.shortname, u1.shortname as Coord, u3.shortname as DigCoord, pr.page, sd.coverlogo, p.artso_method, (Isnull(sd.ArtworkRate, 0) + @subtotalstr) as subtotal, @suntotalstrparamstr ptd.ptd_shortname, sd.entry_date, rs.circulation, p.finapprdate, case p.finappr when 1 then 'Yes' when 0 then 'No' else '' end as Approved,sd.salesheader_id,rs.due_date,rs.CPWeek,cd.ARC, cd.Tier, @showfinstr, do.Name as DesignOpt
,bt.Name as BookingType, bt.ID as BookingTypeID,  u1.UserName, u1.Email as CoordEmail 

from contactdetails cd inner join 
salesheader sh on sh.lead_id = cd.id inner join 
salesdetails sd on sh.id = sd.salesheader_id inner join
production p on p.salesdetail_id = sd.id inner join 
users u on sh.assignedto = u.id inner join 
releaseschedule rs on rs.id = sd.release_id left join
categories c on c.id = sh.category_id left join 
pagerequest pr on pr.id = sd.pagerequest left join 
paymenttypedetail ptd on ptd.ptd_id = sd.paymenttypedetail_id left join
users u1 on sh.coordID = u1.id left join
clientstatus cs on cs.statusId = cd.clientStatus
left join Magazines_Tag mt on mt.ID = rs.MailingTagID --NN
left join publications publ on publ.id = rs.publication_id --NN
left join company comp on comp.companyId = publ.companyId --NN
left join company comp1 on comp1.companyShortName = cd.Division
left join company comp2 on comp2.companyShortName = mt.Division
left join users u3 on sh.digcoordid = u3.id
left join designOptions do on sd.designOpt_id = do.ID
left join booking_types bt on ISNULL(sd.bookingType_id, 1) = bt.Id
where rs.mailingGroup <> -1 and  rs.mailingGroup = " + parent_id + " and rs.MailingTagID = " + releaseid + " and ((sd.contractCanceled != 'C' and sd.contractCanceled != 'P' and sd.contractCanceled != 'I' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D')  or sd.contractCanceled is null) order by cd.companyname";
                }
                // The order of these calls matters. The OPP fragment inserted first contains
                // @subtotalstr, and that marker is only expanded by the last Replace. Moving the
                // @subtotalstr replacement earlier would leave a marker in OPP.
                sqlQuery = sqlQuery.Replace("@suntotalstrparamstr", othstausparamstr);
                sqlQuery = sqlQuery.Replace("@interstausparamstr", interstaus);
                sqlQuery = sqlQuery.Replace("@showfinstr", showfin);
                sqlQuery = sqlQuery.Replace("@subtotalstr", subtotalstr);

                var command = new SqlCommand(sqlQuery, conn);
                command.Parameters.AddWithValue("@user_division", user_division ?? "");
                // JiraLink is the configured JiraBrowseUri prefixed to p.jira_id. If the setting
                // is missing, the prefix is "" and the link is just the id. A NULL jira_id gives a
                // NULL link under SQL Server's default null concatenation.
                command.Parameters.AddWithValue("@jirabrowseuri", System.Configuration.ConfigurationManager.AppSettings["JiraBrowseUri"] ?? "");
                var adapter = new SqlDataAdapter(command);

                // Fill creates the columns from the result set, so callers read them by the
                // aliases in the select list.
                adapter.Fill(dtraders);
            }
            return dtraders;
        }

        /// <summary>
        /// Returns the first production whose salesdetail_id matches, or the default value when
        /// none matches.
        /// </summary>
        public production GetProductionBySalesDetailId(int salesId)
        {
            return this.service.GetBySpecification<production, int>(p => p.salesdetail_id == salesId).FirstOrDefault();
        }

        /// <summary>
        /// Hands the entity to the generic service's Delete for production rows keyed by int.
        /// </summary>
        public void DeleteProduction(production productionData)
        {
            this.service.Delete<production, int>(productionData);
        }

        /// <summary>
        /// The result is returned without ToList, so whether it is already loaded depends on what
        /// GetBySpecification returns.
        /// </summary>
        public IEnumerable<leadnote> GetLeadNotesById(int leadId)
        {
            return this.service.GetBySpecification<leadnote, int>(p => p.leadid == leadId);
        }

        /// <summary>
        /// Loads the sale notes for a lead and overwrites each note's type field with the full name
        /// of the user in loggedBy. This display name replaces whatever type held before.
        /// </summary>
        public List<salenote> GetSaleNotesById(int leadId)
        {
            List<salenote> list = this.service.GetBySpecification<salenote, int>(p => p.leadid == leadId).ToList();
            // This makes one GetUserById lookup per note. A note whose user is not found keeps its
            // original type value.
            for (int i = 0; i < list.Count; i++)
            {
                salenote temp = list[i];
                int loggedby = temp.loggedBy;
                user user = this.GetUserById(loggedby);
                if (user != null)
                {
                    string name = user.FullName;
                    temp.type = name;
                    list[i] = temp;
                }
            }
            return list;
        }

        public List<ViewProductionDetailsSingle_Result> GetProductionDetailsSingle(int releaseid)
        {
            // ToList reads the whole stored-procedure result before returning.
            return database.ViewProductionDetailsSingle(releaseid).ToList();
        }

        /// <summary>
        /// Matches lead_id against a nullable lead id and returns every sales header for that lead.
        /// </summary>
        public IEnumerable<salesheader> GetSalesHeaderByLeadId(int? leadId)
        {
            return this.service.GetBySpecification<salesheader, int>(p => p.lead_id == leadId);
        }

        public salesheader GetSalesHeaderById(int salesHeaderId)
        {
            // Returns the header with that id, or the default value when there is none.
            return this.service.GetBySpecification<salesheader, int>(p => p.id == salesHeaderId).FirstOrDefault();
        }
    }
}
