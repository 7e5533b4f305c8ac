/*
 * Reads and writes the CRM's SQL Server tables through ADO.NET, using the connection string
 * m_conn_str and the IN-list helper AddInListParameters defined elsewhere in this partial class.
 * Queries are filled into DataTables through SqlDataAdapter, which opens and closes the connection
 * around Fill by itself. The lookup-table methods run direct INSERT/UPDATE commands. The
 * release-schedule production methods load rows into a DataSet, change them, and let a
 * SqlCommandBuilder generate the write statements that adapter.Update runs. GetRsData returns the
 * columns (ReleaseID0, ReleaseID, RSHL values, meta values) whose names match the DTOs that
 * UpdateRSHL, UpdateRSData and UpdateMeta later take back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using Newtonsoft.Json;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
    public partial class SQLUtils
    {
        /// <summary>
        /// Turns a value into command text for a parameter: null becomes the empty string, anything
        /// else whatever its ToString gives, so the parameter never receives a null reference.
        /// </summary>
        private static string ToSqlText(object value)
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Returns the distinct release_id values of the salesdetails rows whose id is in the list.
        /// AddInListParameters gets the command and the "id" prefix, and its returned text is
        /// spliced inside IN(...). Duplicates are removed while keeping first-seen order, so
        /// release ids 7, 3, 7 in that row order give [7, 3]. No matching rows give an empty list,
        /// not null.
        /// </summary>
        public List<int> GetReleasesBySalesIds(string ids)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            string strComm = "select release_id from salesdetails where id in(" + AddInListParameters(cmd, "id", ids) + ")";
            cmd.CommandText = strComm;
            DataTable dt = new DataTable();
            // The connection is never opened here; Fill opens it for the query and closes it again
            // afterwards.
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            adapter.Fill(dt);
            List<int> list = new List<int>();
            if (dt.Rows.Count == 0)
            {
                return list;
            }


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The value goes through its string form. A NULL release_id becomes "" and
                // Convert.ToInt32 throws a FormatException, so every matched row must carry a
                // release.
                int release_id = Convert.ToInt32(dt.Rows[i]["release_id"].ToString());
                // List.Contains is a linear scan, so the cost grows with the square of the row
                // count. It is what keeps each release only once.
                if (list.Contains(release_id) == false)
                {
                    list.Add(release_id);
                }
            }

            return list;
        }

        /// <summary>
        /// Looks up the tax rate for a sales header by following salesheader.lead_id to the
        /// contact's province and matching it against TaxProvinces.ShortName. The result falls back
        /// to 13 in two cases: when the header id matches no row, and when the left joins leave Tax
        /// NULL (no contact, no province, or no province match).
        /// </summary>
        public decimal GetTaxByProvinceAndSalesHeader(int sales_header_id)
        {
            decimal tax = 13;
            string strComm = @"select  tp.Tax from salesheader sh
            left join contactdetails cd on cd.id = sh.lead_id
            left join TaxProvinces tp on tp.ShortName = cd.province
            where sh.id = " + sales_header_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));

            adapter.Fill(dt);

            if (dt.Rows.Count == 0)
            {
                return tax;
            }
            // A NULL Tax reads back as DBNull, whose ToString is "", which the trim check below
            // treats as missing. A stored 5.00 gives "5.00", which becomes 5.00m. If several
            // TaxProvinces rows share a ShortName, only the first row returned is used.
            string str_tax = dt.Rows[0]["Tax"].ToString();
            if (str_tax.Trim() == string.Empty)
            {
                return tax;
            }
            tax = Convert.ToDecimal(str_tax);

            return tax;
        }

        /// <summary>
        /// Returns one row per salesdetails line whose header category is in categ_ids and whose
        /// release is in release_ids, with the exclusive flag, category id and name, release id and
        /// display code, line id and company name. Each id list is expanded through
        /// AddInListParameters under its own prefix, "categ" or "release", so the two lists are
        /// kept apart within the one command. The filter on sh.category_id drops lines without a
        /// sales header, even though that join is a left join.
        /// </summary>
        public DataTable GetExclusiveDataByCategAndMailing(string categ_ids, string release_ids)
        {
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            string strComm = @"select sd.exclusive, c.id as categ, sd.release_id, sd.id, rs.displaycode, c.category, cd.companyname  from salesdetails sd
left join releaseschedule rs on rs.id = sd.release_id
left join salesheader sh on sh.id = sd.salesheader_id
left join contactdetails cd on cd.id = sh.lead_id
left join categories c on c.id = sh.category_id
where sh.category_id in(" + AddInListParameters(cmd, "categ", categ_ids) + ") and sd.release_id in(" + AddInListParameters(cmd, "release", release_ids) + ")";
            cmd.CommandText = strComm;
            DataTable dt = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);

            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Inserts a row into source with the given display name and active value, and returns the
        /// new identity as text. SCOPE_IDENTITY runs in the same batch, so it reports this insert's
        /// id, for example "42". A trigger's insert into another table would not change it. The id
        /// is returned as a string because ExecuteScalar yields a decimal here, not an int.
        /// </summary>
        public string AddLS(ParentToolsDataDTO item)
        {
            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            // Unlike the adapter-based methods, ExecuteScalar needs the connection open, so it is
            // opened by hand and closed after the call.
            Con.Open();

            string updateCommand = "INSERT INTO source (display, active) values(@name, @active);SELECT SCOPE_IDENTITY()";

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));
            object retVal = cmd.ExecuteScalar();
            Con.Close();

            return retVal.ToString();
        }
        /// <summary>
        /// Same insert-and-return-id pattern as AddLS, but on categorygroup. The returned id is the
        /// parent key that AddCatDetails expects.
        /// </summary>
        public string AddCat(ParentToolsDataDTO item)
        {
            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            string updateCommand = "INSERT INTO categorygroup (display, active) values(@name, @active);SELECT SCOPE_IDENTITY()";

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));
            object retVal = cmd.ExecuteScalar();
            Con.Close();

            return retVal.ToString();
        }
        /// <summary>
        /// Renames and re-flags one categorygroup row chosen by item.ID. Name and active go in as
        /// parameters, while the int id is concatenated into the WHERE clause. An id that matches
        /// nothing updates zero rows, and no error is raised.
        /// </summary>
        public void UpdateCat(ParentToolsDataDTO item)
        {

            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            string updateCommand = "Update categorygroup set display = @name, active = @active where id = " + item.ID.ToString();

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));

            cmd.ExecuteNonQuery();

            Con.Close();
        }
        /// <summary>
        /// Same update as UpdateCat, applied to the source table.
        /// </summary>
        public void UpdateLS(ParentToolsDataDTO item)
        {
            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            string updateCommand = "Update source set display = @name, active = @active where id = " + item.ID.ToString();

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));

            cmd.ExecuteNonQuery();

            Con.Close();
        }
        /// <summary>
        /// Inserts a category under the categorygroup given by parent_id, for example an id
        /// returned by AddCat. Unlike the parent inserts, the new row's id is not read back.
        /// </summary>
        public void AddCatDetails(ChildToolsDataDTO item, int parent_id)
        {
            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            // parent_id is an int, so splicing it into the VALUES list adds only a number literal.
            string updateCommand = "INSERT INTO categories (category, active, categorygroup) values(@name, @active," + parent_id.ToString() + ")";

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));

            cmd.ExecuteNonQuery();

            Con.Close();
        }
        /// <summary>
        /// Inserts a callinsource row linked to its source through source_id = parent_id, with the
        /// same name and active parameter pattern as AddCatDetails.
        /// </summary>
        public void AddLSDetails(ChildToolsDataDTO item, int parent_id)
        {
            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            string updateCommand = "INSERT INTO callinsource (display, active, source_id) values(@name, @active," + parent_id.ToString() + ")";

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));

            cmd.ExecuteNonQuery();

            Con.Close();
        }
        /// <summary>
        /// Updates a category's name and active value by its id, in the same way as UpdateCat.
        /// </summary>
        public void UpdateCatDetails(ChildToolsDataDTO item)
        {


            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            string updateCommand = "Update categories set category = @name, active = @active where id = " + item.ID.ToString();

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));

            cmd.ExecuteNonQuery();

            Con.Close();
        }
        /// <summary>
        /// Updates a callinsource row, keyed on callin_id rather than id like the other update
        /// methods. item.ID must therefore carry the callin_id value.
        /// </summary>
        public void UpdateLSDetails(ChildToolsDataDTO item)
        {


            SqlConnection Con = new SqlConnection(m_conn_str);

            SqlCommand cmd = new SqlCommand();

            cmd.Connection = Con;

            Con.Open();

            string updateCommand = "Update callinsource set display = @name, active = @active where callin_id = " + item.ID.ToString();

            cmd.CommandText = updateCommand;
            cmd.Parameters.AddWithValue("@name", ToSqlText(item.Name));
            cmd.Parameters.AddWithValue("@active", ToSqlText(item.Active));

            cmd.ExecuteNonQuery();

            Con.Close();
        }
        /// <summary>
        /// Builds the release-schedule production grid for one mailing group. Rows are active
        /// releases (rs.active = 'Y') in area order, with order counts and sums, the latest
        /// production meta values, and the RSProduction, status, printer and highlight columns.
        /// division and is_fr do not appear anywhere in the query.
        /// </summary>
        public DataTable GetRsData(string type, int key_id, int parent_key_id, string division, bool is_fr)
        {
            string mailinggroup_condition_str = "";
            string mailingtag_condition_str = "";

            // Type "1" treats key_id as the mailing group itself and applies no tag filter. Any
            // other type treats key_id as a mailing tag inside group parent_key_id. For example,
            // type "2" with key_id 12 and parent_key_id 4 gives "where  rs.mailinggroup = 4  and
            // rs.MailingTagID = 12  and rs.active = 'Y'".
            if (type == "1")
            {
                mailingtag_condition_str = "";
                mailinggroup_condition_str = " rs.mailinggroup = " + key_id.ToString() + " ";
            }
            else
            {
                mailingtag_condition_str = " and rs.MailingTagID = " + key_id.ToString() + " ";
                mailinggroup_condition_str = " rs.mailinggroup = " + parent_key_id.ToString();
            }
            // Keeps an order line when contractCanceled is NULL or is none of the eight listed
            // codes. This text is pasted into every per-release subquery, so counts and sums use
            // the same set of lines.
            string active_orders_condition_str = @" and ((contractCanceled <> 'C' and  contractCanceled <> 'P' and  contractCanceled <> 'L' and  contractCanceled <> 'Q' and  contractCanceled <> 'A' and  contractCanceled <> 'R' and  contractCanceled <> 'S' and  contractCanceled <> 'D' ) or contractCanceled is null)";
            // The @-names in this text are placeholders replaced by string substitution below, not
            // SqlCommand parameters. Each subquery is correlated on rs.id. Each meta column (Rep,
            // CovA, Prelim, Proof and so on) takes the RSProdValues row with the highest ID for
            // that meta shortname and release, so the latest row written by UpdateMeta wins. CB
            // adds up the number inside the parentheses of each line's page request, so a page of
            // "Full (1.5)" counts 1.50 and a page without "(" counts 0.0. DISTINCT only removes
            // identical rows: a release with several RSProduction or RSHL rows still appears more
            // than once.
            string strComm = @"select distinct rs.id as ReleaseID0, rs.displaycode, dbo.[GetMSMAreawithTag](rs.id) as area, rsh.HL as HL,

(
   select count(*) from salesdetails sd 
   where sd.pagerequest = 1 and release_id = rs.id @active_orders_condition_str
) as FC,

(
   select count(*) from salesdetails sd 
   where sd.pagerequest = 5 and release_id = rs.id @active_orders_condition_str
) as BC,

(
   select COUNT(DISTINCT cd.id) from contactdetails cd 
   left join salesheader sh on sh.lead_id = cd.id
   left join salesdetails sd on sd.salesheader_id = sh.id
   where sh.category_id=35 and sd.release_id = rs.id @active_orders_condition_str
)as WIN,

(
   select COUNT(DISTINCT cd.id) from contactdetails cd 
   left join salesheader sh on sh.lead_id = cd.id
   left join salesdetails sd on sd.salesheader_id = sh.id
   where sh.category_id=15 and sd.release_id = rs.id @active_orders_condition_str
)as HVAC,

(
   select sum(adsize) from salesdetails where release_id = rs.id @active_orders_condition_str
) as ADSIZE,
(
SELECT sum(
CASE
WHEN CHARINDEX('(', pr.page) > 0
    THEN
        CONVERT(DECIMAL(5,2), SUBSTRING(pr.page,CHARINDEX('(',pr.page)+1 ,CHARINDEX(')',pr.page)-CHARINDEX('(',pr.page)-1))
ELSE 0.0
END) as CB
from salesdetails sd
left join pagerequest pr on pr.id=sd.pagerequest

where release_id = rs.id @active_orders_condition_str

) as CB,
(
select COUNT(*) from production pr
left join salesdetails sd on sd.id = pr.salesdetail_id
where pr.art_so is null and sd.release_id = rs.id @active_orders_condition_str
) as ApprLeft,
(
   select COUNT(*) from contactdetails cd 
   left join salesheader sh on sh.lead_id = cd.id
   left join salesdetails sd on sd.salesheader_id = sh.id
   where cd.clientStatus in(6,8,10,12) and sd.release_id = rs.id @active_orders_condition_str
)as OnHold,

(
Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'Rep' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID  where m1.shortname = 'Rep' and rsp1.RS_Prod_ID = rs.id)
   
) AS Rep,

(
Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'CovA' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'CovA' and rsp1.RS_Prod_ID = rs.id)
   
) AS CovA,
(
Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'FillApp' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'FillApp' and rsp1.RS_Prod_ID = rs.id)
   
) AS FillApp,

(
   Select u.shortname from RSProdValues rsp 
   left join users u on u.id = rsp.AssignedID
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.ShortName = 'Prelim' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.ShortName = 'Prelim' and rsp1.RS_Prod_ID = rs.id)
   
) AS Prelim,

(
   Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'Prelim' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'Prelim' and rsp1.RS_Prod_ID = rs.id)
   
) AS PrelimB,

(
   Select u.shortname from RSProdValues rsp 
   left join users u on u.id = rsp.AssignedID
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.ShortName = 'Proof' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.ShortName = 'Proof' and rsp1.RS_Prod_ID = rs.id)
   
) AS Proof,

(
   Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'Proof' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'Proof' and rsp1.RS_Prod_ID = rs.id)
   
) AS ProofB,

(
   Select u.shortname from RSProdValues rsp 
   left join users u on u.id = rsp.AssignedID
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.ShortName = 'Press' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.ShortName = 'Press' and rsp1.RS_Prod_ID = rs.id)
   
) AS Press,

(
   Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'Press' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'Press' and rsp1.RS_Prod_ID = rs.id)
   
) AS PressB,

(
   Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'Bal' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'Bal' and rsp1.RS_Prod_ID = rs.id)
   
) AS Bal,

(
   Select value from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'SampA' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'SampA' and rsp1.RS_Prod_ID = rs.id)
   
) AS SampA,

(
   Select strvalue from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'OakSam' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'OakSam' and rsp1.RS_Prod_ID = rs.id)
   
) AS OakSam,

(
   Select strvalue from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'BarSam' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'BarSam' and rsp1.RS_Prod_ID = rs.id)
   
) AS BarSam,

(
   Select strvalue from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'WinSam' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'WinSam' and rsp1.RS_Prod_ID = rs.id)
   
) AS WinSam,

(
   Select strvalue from RSProdValues rsp 
   left join RSProdMeta m on m.id = rsp.RS_Meta_ID
   where m.shortname = 'ScarSam' and RS_Prod_ID = rs.id and rsp.ID = (select MAX(rsp1.id) from RSProdValues rsp1 left join RSProdMeta m1 on m1.id = rsp1.RS_Meta_ID where m1.shortname = 'ScarSam' and rsp1.RS_Prod_ID = rs.id)
   
) AS ScarSam,


rsp.ID as RSPID, rsp.PageCount, rsp.ReleaseID, u.fname + ' ' + u.lname AS RSPUser, rsp.Plates, rsp.FillOrder, rsp.ProjectUpload, rsst.ID as StatusID, rsst.Name as Status,
rspr.ID AS PrinterID, rspr.Name as Printer, rsp.RS, rsp.DateModified, rsp.dateAtCP, rsp.DateAtUploaded, rsp.DateAtPressApp, rs.circulation






from releaseschedule rs 
left join areas a on a.id = rs.area_id
left join RSProduction rsp on rsp.ReleaseID = rs.id
left join users u on u.id = rsp.UserID
left join RSStatus rsst on rsst.id = rsp.StatusID
left join RSPrinter rspr on rspr.id = rsp.PrinterID
left join RSHL rsh on rsh.releaseid = rs.id
where @mailinggroupcondstr @tagcondstr and rs.active = 'Y' order by area";
            // None of the three placeholder names contains another, so the order of these
            // replacements does not change the result. The substituted values are either ints
            // turned into text or fixed text.
            strComm = strComm.Replace("@mailinggroupcondstr", mailinggroup_condition_str);
            strComm = strComm.Replace("@tagcondstr", mailingtag_condition_str);
            strComm = strComm.Replace("@active_orders_condition_str", active_orders_condition_str);
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            // CommandTimeout 0 lets the command run without a time limit. This query runs many
            // correlated subqueries for every release row, which can make it slow.
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn) { CommandTimeout = 0 });

            adapter.Fill(dt);

            return dt;

        }



        /// <summary>
        /// Saves the highlight flag of each changed release. whole_list must hold the release ids
        /// that already have an RSHL row: a listed id updates that row, and any other id inserts a
        /// new one. If an id is missing from whole_list but its row exists, a second RSHL row is
        /// added.
        /// </summary>
        public void UpdateRSHL(List<int> whole_list, List<RSProductionsDTO> mod_rs_list)
        {
            for (int i = 0; i < mod_rs_list.Count; i++)
            {
                int release_id = mod_rs_list[i].ReleaseID0;

                if (whole_list.Contains(release_id))
                {
                    ModifyRSHL(release_id, mod_rs_list[i].RSHL);
                }
                else
                {
                    AddRSHL(release_id, mod_rs_list[i].RSHL);
                }
            }

        }
        /// <summary>
        /// Sets HL on the first RSHL row of the release: "True" when val is "Y", and "False" for
        /// anything else, including null. If the release has no row, it returns without writing
        /// anything and does not fall back to AddRSHL.
        /// </summary>
        private void ModifyRSHL(int release_id, string val)
        {
            string strComm = "select * from RSHL where ReleaseID = " + release_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));
            DataSet dss = new DataSet();
            adapter.Fill(dss, "RSHL");

            if (dss.Tables["RSHL"].Rows.Count == 0)
            {
                return;
            }

            // The builder has to exist before Update, because it generates the UPDATE statement
            // from the SELECT. That only works if the RSHL table exposes a primary key or unique
            // column in its result.
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);



            if (val == "Y")
            {
                dss.Tables["RSHL"].Rows[0]["HL"] = "True";
            }
            else
            {
                dss.Tables["RSHL"].Rows[0]["HL"] = "False";
            }


            adapter.Update(dss, "RSHL");
        }

        /// <summary>
        /// Appends one RSHL row for the release, with HL set the same way as in ModifyRSHL. Fill
        /// loads every RSHL row to give the DataSet its schema. Update then sends only rows whose
        /// state changed, so just the added row is inserted.
        /// </summary>
        private void AddRSHL(int release_id, string val)
        {
            string strComm = "select * from RSHL";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));
            DataSet dss = new DataSet();
            adapter.Fill(dss, "RSHL");
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

            DataRow new_row = dss.Tables["RSHL"].NewRow();
            new_row["ReleaseID"] = release_id;

            if (val == "Y")
            {
                new_row["HL"] = "True";
            }
            else
            {
                new_row["HL"] = "False";
            }

            dss.Tables["RSHL"].Rows.Add(new_row);

            adapter.Update(dss, "RSHL");

        }
        /// <summary>
        /// Chooses insert or update by item.ReleaseID. The DTO names match GetRsData's columns,
        /// where ReleaseID is rsp.ReleaseID, which the left join leaves NULL when the release has
        /// no RSProduction row, and ReleaseID0 is rs.id. A null ReleaseID therefore creates the
        /// production row keyed by ReleaseID0.
        /// </summary>
        public void UpdateRSData(RSProductionsDTO item)
        {
            if (item.ReleaseID == null)
            {
                AddRSData(item);
            }
            else
            {
                ModifiedRSData(item);
            }
        }

        /// <summary>
        /// Appends one RSProdValues row per meta entry for production prod_id and never updates an
        /// earlier row. This keeps a history, and GetRsData reads the newest row. Every row gets
        /// the same User_ID and the local time of the call. An empty meta_list still loads the
        /// table, and then Update has nothing to send.
        /// </summary>
        public void UpdateMeta(List<RSProductionMetaDTO> meta_list, int prod_id, int user_id)
        {
            string strComm = "select * from RSProdValues";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));
            DataSet dss = new DataSet();
            adapter.Fill(dss, "RSProdValues");
            // The builder must be created before Update so that the adapter has an INSERT command
            // for the added rows.
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

            for (int i = 0; i < meta_list.Count; i++)
            {
                DataRow new_row = dss.Tables["RSProdValues"].NewRow();
                new_row["RS_Meta_ID"] = meta_list[i].ID;
                new_row["RS_Prod_ID"] = prod_id;
                // A missing assignee and the ID -1 both store NULL in AssignedID, so -1 never
                // reaches the table.
                if (meta_list[i].SelectedAssigned == null)
                {
                    new_row["AssignedID"] = System.DBNull.Value;
                }
                else if (meta_list[i].SelectedAssigned.ID == -1)
                {
                    new_row["AssignedID"] = System.DBNull.Value;
                }
                else
                {
                    new_row["AssignedID"] = meta_list[i].SelectedAssigned.ID;
                }



                // The comparison with true also sends a null BinValue to the "False" branch.
                if (meta_list[i].BinValue == true)
                {
                    new_row["Value"] = "True";
                }
                else
                {
                    new_row["Value"] = "False";
                }
                new_row["Date_Modified"] = DateTime.Now;
                new_row["User_ID"] = user_id;
                new_row["StrValue"] = meta_list[i].StrValue;

                dss.Tables["RSProdValues"].Rows.Add(new_row);
            }


            adapter.Update(dss, "RSProdValues");
        }

        /// <summary>
        /// Overwrites the fields of the first RSProduction row of item.ReleaseID with the DTO
        /// values and writes it back through the generated UPDATE. If no row exists, nothing is
        /// written; UpdateRSData only calls this when ReleaseID is set.
        /// </summary>
        private void ModifiedRSData(RSProductionsDTO item)
        {
            string strComm = "select * from RSProduction where ReleaseID = " + item.ReleaseID.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));
            DataSet dss = new DataSet();
            adapter.Fill(dss, "RSProduction");

            if (dss.Tables["RSProduction"].Rows.Count == 0)
            {
                return;
            }

            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

            // Each nullable DTO field becomes DBNull when null, so clearing a value in the DTO
            // clears the column. Plates and RS also treat "" as null.
            if (item.PageCount == null)
            {
                dss.Tables["RSProduction"].Rows[0]["PageCount"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["PageCount"] = item.PageCount;
            }

            if (item.Plates == null || item.Plates == "")
            {
                dss.Tables["RSProduction"].Rows[0]["Plates"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["Plates"] = item.Plates;
            }

            if (item.FillOrder == null)
            {
                dss.Tables["RSProduction"].Rows[0]["FillOrder"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["FillOrder"] = item.FillOrder;
            }

            if (item.ProjectUpload == null)
            {
                dss.Tables["RSProduction"].Rows[0]["ProjectUpload"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["ProjectUpload"] = item.ProjectUpload;
            }


            if (item.StatusID == null)
            {
                dss.Tables["RSProduction"].Rows[0]["StatusID"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["StatusID"] = item.StatusID;
            }


            if (item.PrinterID == null)
            {
                dss.Tables["RSProduction"].Rows[0]["PrinterID"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["PrinterID"] = item.PrinterID;
            }
            if (item.RS == null || item.RS == "")
            {
                dss.Tables["RSProduction"].Rows[0]["RS"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["RS"] = item.RS;
            }


            if (item.DateAtCP == null)
            {
                dss.Tables["RSProduction"].Rows[0]["DateAtCP"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["DateAtCP"] = item.DateAtCP;
            }

            if (item.DateAtPressApp == null)
            {
                dss.Tables["RSProduction"].Rows[0]["DateAtPressApp"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["DateAtPressApp"] = item.DateAtPressApp;
            }
            if (item.DateAtUploaded == null)
            {
                dss.Tables["RSProduction"].Rows[0]["DateAtUploaded"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["DateAtUploaded"] = item.DateAtUploaded;
            }

            // DateModified is copied from the DTO as given, not stamped with the current time.
            if (item.DateModified == null)
            {
                dss.Tables["RSProduction"].Rows[0]["DateModified"] = System.DBNull.Value;
            }
            else
            {
                dss.Tables["RSProduction"].Rows[0]["DateModified"] = item.DateModified;
            }

            // UserID is assigned without a null check, unlike every other field.
            dss.Tables["RSProduction"].Rows[0]["UserID"] = item.RSPUserID;

            adapter.Update(dss, "RSProduction");
        }


        /// <summary>
        /// Inserts a new RSProduction row keyed by ReleaseID0, with the same null-to-DBNull mapping
        /// as ModifiedRSData. As in AddRSHL, Fill supplies the schema, and Update inserts only the
        /// added row.
        /// </summary>
        private void AddRSData(RSProductionsDTO item)
        {
            string strComm = "select * from RSProduction";
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));
            DataSet dss = new DataSet();
            adapter.Fill(dss, "RSProduction");
            SqlCommandBuilder builder = new SqlCommandBuilder(adapter);

            DataRow new_row = dss.Tables["RSProduction"].NewRow();
            new_row["ReleaseID"] = item.ReleaseID0;
            if (item.PageCount == null)
            {
                new_row["PageCount"] = System.DBNull.Value;
            }
            else
            {
                new_row["PageCount"] = item.PageCount;
            }

            if (item.Plates == null || item.Plates == "")
            {
                new_row["Plates"] = System.DBNull.Value;
            }
            else
            {
                new_row["Plates"] = item.Plates;
            }
            if (item.FillOrder == null)
            {
                new_row["FillOrder"] = System.DBNull.Value;
            }
            else
            {
                new_row["FillOrder"] = item.FillOrder;
            }

            if (item.ProjectUpload == null)
            {
                new_row["ProjectUpload"] = System.DBNull.Value;
            }
            else
            {
                new_row["ProjectUpload"] = item.ProjectUpload;
            }


            if (item.StatusID == null)
            {
                new_row["StatusID"] = System.DBNull.Value;
            }
            else
            {
                new_row["StatusID"] = item.StatusID;
            }


            if (item.PrinterID == null)
            {
                new_row["PrinterID"] = System.DBNull.Value;
            }
            else
            {
                new_row["PrinterID"] = item.PrinterID;
            }
            if (item.RS == null || item.RS == "")
            {
                new_row["RS"] = System.DBNull.Value;
            }
            else
            {
                new_row["RS"] = item.RS;
            }


            if (item.DateAtCP == null)
            {
                new_row["DateAtCP"] = System.DBNull.Value;
            }
            else
            {
                new_row["DateAtCP"] = item.DateAtCP;
            }

            if (item.DateAtPressApp == null)
            {
                new_row["DateAtPressApp"] = System.DBNull.Value;
            }
            else
            {
                new_row["DateAtPressApp"] = item.DateAtPressApp;
            }
            if (item.DateAtUploaded == null)
            {
                new_row["DateAtUploaded"] = System.DBNull.Value;
            }
            else
            {
                new_row["DateAtUploaded"] = item.DateAtUploaded;
            }

            if (item.DateModified == null)
            {
                new_row["DateModified"] = System.DBNull.Value;
            }
            else
            {
                new_row["DateModified"] = item.DateModified;
            }

            new_row["UserID"] = item.RSPUserID;
            dss.Tables["RSProduction"].Rows.Add(new_row);

            adapter.Update(dss, "RSProduction");
        }


        /// <summary>
        /// Returns true when at least one RSProduction row exists for the release. count(*) always
        /// yields exactly one row, so Rows[0] is present even for an unknown id, which gives false.
        /// </summary>
        public bool GetRSId(int rs_id)
        {
            string strComm = @"select count(*) as res from RSProduction where ReleaseID =  " + rs_id.ToString();
            DataTable dt = new DataTable();
            SqlConnection conn = new SqlConnection(m_conn_str);
            SqlDataAdapter adapter = new SqlDataAdapter(new SqlCommand(strComm, conn));

            adapter.Fill(dt);

            if (dt.Rows[0]["res"].ToString() != "0")
            {
                return true;
            }
            else
            {
                return false;
            }


        }
    }
}
