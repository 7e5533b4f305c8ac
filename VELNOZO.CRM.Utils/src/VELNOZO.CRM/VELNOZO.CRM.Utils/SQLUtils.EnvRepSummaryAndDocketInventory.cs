/*
 * Builds the per-rep envelope sales summary report and answers docket inventory, per-header
 * activity and docket status requests against m_conn_str. The summary runs as a chain of SELECT
 * INTO steps on fixed table names, each dropped before it is recreated. Envelope orders go into
 * TempEnvSumPerRep. MakeTempSunCovers1New runs before MakeTempSunCovers2 reads CoverSumTempTable1.
 * Both sides are reduced per rep, unioned into HRR and summed into the returned table. Inventory
 * methods add or edit envelope_docket_inventory rows through SqlCommandBuilder and can also update
 * the docket location. The year and count helpers combine magazine, envelope, cover and digital
 * orders for one sales header, leaving out rows with excluded status letters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Threading;
using System.Net.Mail;
using Telerik.Windows.Controls;
using System.Windows;
using System.Linq;
using System.Linq.Expressions;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Utils
{
	public partial class SQLUtils
	{
		#region Methods

        /// <summary>
        /// Calls DeleteUnstuffCoversData first, then passes GetCoversOrder's result for the same
        /// mailings to MakeUnStuffCoversOrder. The last call consumes the second call's output, so
        /// the order is fixed.
        /// </summary>
        public void PrepareTempTables(string mailings)
        {
            DeleteUnstuffCoversData();
            var covers_unstaff_data = GetCoversOrder(mailings);
            MakeUnStuffCoversOrder(covers_unstaff_data);
        }

        /// <summary>
        /// Returns one row per rep with shortname, REP, SubTotalC (summed from the cover tables)
        /// and SubTotal (summed from the envelope orders).
        /// </summary>
        public DataTable GetEnvSalesPerMailingReportRepSumData(string mailings, string reps, string camp, string year, string sl_payment, bool is_fr, string div)
        {
            DropTempTable("TempEnvSumPerRep");
            var listParameters = new List<SqlParameter>();
            string frcondstr = "";
            // The division condition is added only when is_fr is set. @div is bound further down
            // under the same test, so the two must change together.
            if (is_fr)
            {
                frcondstr = " and cd.division = @div ";
            }
            // The payment, campaign and mailing lists all add their parameters to listParameters
            // under different prefixes (plist, clist, mlist). This keeps the placeholder names
            // unique when they share one command.
            string payparamstr = " and eo.paymentdetail in(" + AddListParameters(listParameters, "plist", sl_payment) + ") ";

            string camp_param_str = "";
            Boolean is_camp = true;
            // camp is a quoted list. Empty means no campaign filter. Exactly 'Print & Solo'
            // selects the second query, which keeps orders with no area row. A list that includes
            // 'Print & Solo' keeps areas in the listed campaigns or with no campaign. Any other
            // list keeps only the listed campaigns.
            if (camp.Trim() != String.Empty) //Campaigns
            {
                if (camp.Trim() == "'Print & Solo'")
                {
                    camp_param_str = " and campaign is null ";
                    is_camp = false;
                }
                else
                {
                    if (!camp.Contains("'Print & Solo'"))
                    {
                        camp_param_str = " and campaign in (" + AddListParameters(listParameters, "clist", camp) + ") ";
                    }
                    else
                    {
                        camp_param_str = " and (campaign in (" + AddListParameters(listParameters, "clist", camp) + ") or campaign is null) ";
                    }
                    is_camp = true;
                }
            }

            string mailings_params_str = " em.id in (" + AddListParameters(listParameters, "mlist", mailings) + ") ";

            string rep_cond_param_str = "";
            if (reps.Trim() != String.Empty) //Reps
            {
                // Rep ids are inlined as text by ToIdList rather than bound as parameters. The
                // same fragment is also passed to the cover step below.
                rep_cond_param_str = " and u.id in (" + ToIdList(reps) + ") ";
            }

            string sqlenvsumrep = "";
            if (is_camp)
            {
                // Each envelope order (grouped by eo.id) gets three values: ZQTY sums the area
                // quantities, QTY adds print-only and solo, and SubTotal prices each part at its
                // own rate. Example: areas 1000 + 500 at 0.10, print-only 200 at 0.20 and solo 100
                // at 0.50 give ZQTY 1500, QTY 1800 and SubTotal 150 + 40 + 50 = 240. EXISTS
                // requires an area row for the mailing that passes the campaign filter. The status
                // tests also drop NULL statuses, because <> on NULL is never true.
                sqlenvsumrep = @"select
u.shortname, (u.fname+' '+u.lname) as rep, cd.companyname, cs.statusName, em.code, eo.contract_number, eo.print_only, eo.solo, --eo.totalqty,
(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0))) as ZQTY,
(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) + isnull(eo.print_only,0) + ISNULL(eo.solo,0)) as QTY,  --eo.subtotal
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal
 into TempEnvSumPerRep from envelope_order eo
left join envelope_mailing em on eo.mailing_id=em.id
left join salesheader sh on eo.header_id=sh.id
left join contactdetails cd on sh.lead_id=cd.id
left join clientstatus cs on cd.clientStatus=cs.statusId
left join users u on sh.assignedto = u.id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id

where @mailings_params_str @rep_cond_param_str @payparamstr @frcondstr
and eo.status <> 'C'  and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'
and exists (
	SELECT * from envelope_order_area eoa
	LEFT JOIN envelope_area ea on eoa.area_id=ea.id
	WHERE eoa.order_id = eo.order_num
	AND eoa.mailing_id = em.id @camp_param_str
)
group by eo.id,u.shortname, u.lname, u.fname, cd.companyname, cs.statusName, em.code, eo.contract_number, eo.print_only, eo.solo,
eo.rate_po, eo.rate_solo, eo.rate
order by u.shortname, u.lname, u.fname ";
                // Placeholders are replaced as plain text before the command runs. Each fragment
                // already names its own parameters, and listParameters binds them below.
                sqlenvsumrep = sqlenvsumrep.Replace("@mailings_params_str", mailings_params_str);
                sqlenvsumrep = sqlenvsumrep.Replace("@rep_cond_param_str", rep_cond_param_str);
                sqlenvsumrep = sqlenvsumrep.Replace("@camp_param_str", camp_param_str);
                
                sqlenvsumrep = sqlenvsumrep.Replace("@payparamstr", payparamstr);
                sqlenvsumrep = sqlenvsumrep.Replace("@frcondstr", frcondstr);
            }
            else
            {
                // Runs only for the lone 'Print & Solo' choice. It keeps orders joined to no area
                // row, so ZQTY is 0 and SubTotal comes from print-only and solo alone: 200 at 0.20
                // plus 100 at 0.50 gives 90.
                sqlenvsumrep = @"select
u.shortname, (u.fname+' '+u.lname) as rep, cd.companyname, cs.statusName, em.code, eo.contract_number, eo.print_only, eo.solo, --eo.totalqty,
(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0))) as ZQTY,
(sum(isnull(eoa.quantity,0) + isnull(eoa.quantity_a,0)) + isnull(eo.print_only,0) + ISNULL(eo.solo,0)) as QTY,  --eo.subtotal
((isnull(eo.solo,0) * (isnull(eo.rate_solo,0))) + (isnull(eo.print_only,0) * isnull(eo.rate_po,0)) + (sum(isnull(eoa.quantity,0) + ISNULL(eoa.quantity_a,0)) * isnull(eo.rate,0))) as SubTotal
 into TempEnvSumPerRep from envelope_order eo
left join envelope_mailing em on eo.mailing_id=em.id
left join salesheader sh on eo.header_id=sh.id
left join contactdetails cd on sh.lead_id=cd.id
left join clientstatus cs on cd.clientStatus=cs.statusId
left join users u on sh.assignedto = u.id
left join envelope_order_area eoa on eoa.order_id = eo.order_num and eoa.mailing_id = eo.mailing_id

where @mailings_params_str @rep_cond_param_str @payparamstr and eoa.area_id is null @frcondstr
and eo.status <> 'C'  and eo.status <> 'P' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'R' and eo.status <> 'S' and eo.status <> 'D'

group by eo.id, u.shortname, u.lname, u.fname, cd.companyname, cs.statusName, em.code, eo.contract_number, eo.print_only, eo.solo,
eo.rate_po, eo.rate_solo, eo.rate
order by u.shortname, u.lname, u.fname ";
                sqlenvsumrep = sqlenvsumrep.Replace("@mailings_params_str", mailings_params_str);
                sqlenvsumrep = sqlenvsumrep.Replace("@rep_cond_param_str", rep_cond_param_str);
                sqlenvsumrep = sqlenvsumrep.Replace("@payparamstr", payparamstr);
                sqlenvsumrep = sqlenvsumrep.Replace("@frcondstr", frcondstr);
            }
            DataTable dtenvsumrep = new DataTable();
            SqlConnection connenvsumrep = new SqlConnection(m_conn_str);
            // CommandTimeout 0 lets the SELECT INTO run with no time limit. Fill returns no rows
            // here; it only executes the statement.
            SqlCommand cmdenvsumrep = new SqlCommand(sqlenvsumrep, connenvsumrep) { CommandTimeout = 0 };
            cmdenvsumrep.Parameters.AddRange(listParameters.ToArray());
            if (is_fr)
            {
                cmdenvsumrep.Parameters.AddWithValue("@div", div ?? String.Empty);
            }
            SqlDataAdapter adaptersumrep = new SqlDataAdapter(cmdenvsumrep);
            adaptersumrep.Fill(dtenvsumrep);

            // SELECT INTO fails if its target already exists, so each table built in the following
            // steps is dropped first.
            DropTempTable("CoverSumTempTable1");
            DropTempTable("CoverSumTempTable2");
            DropTempTable("TempEnvSumPerRep2");
            DropTempTable("HRR");

            // These steps must run in this order: the cover step before MakeTempSunCovers2 reads
            // CoverSumTempTable1, both per-rep reductions before GetFinalEnvSumRepRep builds HRR,
            // and HRR before GetFinalEnvSumRepRep1 reads it.
            MakeTempSunCovers1New(year, camp, rep_cond_param_str, sl_payment, mailings, is_fr, div);
            MakeTempSunCovers2();

            MakeInsSumTempTable();

            GetFinalEnvSumRepRep();

            return GetFinalEnvSumRepRep1();
        }

        private void MakeTempSunCovers1(string year, string camp, string repcond, string sl_payment)
        {
            string paycond = " and eco.paymentdetail in(" + sl_payment + ") ";
            string camp_param_str = "";
            if (camp.Trim() != String.Empty) //Campaigns
            {
                camp_param_str = @" and ea.campaign in (" + camp + ") ";
            }
            string sqlcoversum1 = @"select distinct un.zones, un.order_num, un.cover_id, un.rate, (u.fname + ' ' + u.lname) As REP, u.shortname, cd.companyname,
--sum(ea.circulation + ea.circulationAPT) * un.Rate as SubTotalC, 
case when un.flag = 2 then sum(isnull(ea.circulation,0) + isnull(ea.circulationapt,0)) * un.rate when un.flag = 0 then sum(isnull(ea.circulationapt,0)) * un.rate when un.flag = 1 then sum(isnull(ea.circulation,0)) * un.rate end  as SubTotalC,
cast(NULL as decimal(23,10)) as SubTotal

 into CoverSumTempTable1 from UnstuffCoversOrder un 
left join envelope_cover_order eco on eco.order_num = un.order_num and eco.cover_id = un.cover_id and un.mailing_id = eco.mailing_id
left join salesheader sh on sh.id = eco.header
left join users u on u.id = sh.assignedto
left join contactdetails cd on cd.id =sh.lead_id
left join envelope_area ea on ea.zone = un.zones
where ea.Year = @yearcond@camp_param_str @rep_cond_param_str @payparamstr and ea.active = 'Y'  group by un.flag, un.zones, un.order_num, un.cover_id, un.rate, u.fname, u.lname, u.shortname, cd.companyname";
            sqlcoversum1 = sqlcoversum1.Replace("@camp_param_str", camp_param_str);
            sqlcoversum1 = sqlcoversum1.Replace("@rep_cond_param_str", repcond);
            sqlcoversum1 = sqlcoversum1.Replace("@payparamstr", paycond);
            DataTable dtcoversum1 = new DataTable();
            SqlConnection coverconn1 = new SqlConnection(m_conn_str);
            SqlCommand covercmd1 = new SqlCommand(sqlcoversum1, coverconn1);
            covercmd1.Parameters.AddWithValue("@yearcond", year);
            SqlDataAdapter covadap1 = new SqlDataAdapter(covercmd1);
            covadap1.Fill(dtcoversum1);
        }

        /// <summary>
        /// Sums SubTotalC per rep and adds a NULL SubTotal column, so the table has the same shape
        /// as TempEnvSumPerRep2 for the union.
        /// </summary>
        private void MakeTempSunCovers2()
        {
            string sqlcoversum2 = @"select shortname, REP, sum(SubTotalc) as SubTotalC, cast(NULL as decimal(23,10)) as SubTotal into CoverSumTempTable2 from  CoverSumTempTable1 group by shortname, REP";
            DataTable dtcoversum2 = new DataTable();
            SqlConnection coverconn2 = new SqlConnection(m_conn_str);
            SqlDataAdapter covadap2 = new SqlDataAdapter(new SqlCommand(sqlcoversum2, coverconn2));
            covadap2.Fill(dtcoversum2);
        }
        
        /// <summary>
        /// Mirror of MakeTempSunCovers2 for envelope orders: SubTotal is summed per rep and
        /// SubTotalC is left NULL.
        /// </summary>
        private void MakeInsSumTempTable()
        {
            string sqlinssum = @"select shortname, REP, cast(NULL as decimal(23,10)) as SubTotalC, sum(SubTotal) as SubTotal into TempEnvSumPerRep2 from  TempEnvSumPerRep  group by shortname, REP";
            DataTable dtinssum = new DataTable();
            SqlConnection coninssum = new SqlConnection(m_conn_str);
            SqlDataAdapter adapterinssum = new SqlDataAdapter(new SqlCommand(sqlinssum, coninssum));
            adapterinssum.Fill(dtinssum);
        }

        /// <summary>
        /// Collapses HRR to one row per rep. SUM ignores NULLs, so (X, NULL, 240) and (X, 80, NULL)
        /// become (X, 80, 240). A rep with only one kind of row keeps NULL in the other column.
        /// </summary>
        private DataTable GetFinalEnvSumRepRep1()
        {
            string sqlinsertions1 = @"select shortname, REP, sum(SubTotalC) as SubTotalC , Sum(SubTotal) as SubTotal  from HRR group by shortname, rep order by shortname";
            DataTable dtinsertions1 = new DataTable();
            SqlConnection coninsertions1 = new SqlConnection(m_conn_str);
            SqlDataAdapter adapterinsertions1 = new SqlDataAdapter(new SqlCommand(sqlinsertions1, coninsertions1));
            adapterinsertions1.Fill(dtinsertions1);

            return dtinsertions1;
        }

        /// <summary>
        /// UNION stacks envelope and cover rows into HRR by column position, so both sides must
        /// list shortname, REP, SubTotalC, SubTotal in that order. UNION also merges rows that are
        /// fully identical.
        /// </summary>
        private void GetFinalEnvSumRepRep()
        {
            string sqlinsertions = @"select shortname, REP, SubTotalC, SubTotal into HRR from TempEnvSumPerRep2 
              union
              select shortname, REP, SubTotalC, SubTotal from CoverSumTempTable2 order by shortname";
            DataTable dtinsertions = new DataTable();
            SqlConnection coninsertions = new SqlConnection(m_conn_str);
            SqlDataAdapter adapterinsertions = new SqlDataAdapter(new SqlCommand(sqlinsertions, coninsertions));
            adapterinsertions.Fill(dtinsertions);
        }

        /// <summary>
        /// Returns all columns of active envelope sources, sorted by name.
        /// </summary>
        public DataTable GetEnvSource()
        {
            string sqlgetenvsource = @"select * from envelope_source where active = 'Y' order by name";
            DataTable dtgetenvsource = new DataTable();
            SqlConnection cogetenvsource = new SqlConnection(m_conn_str);
            SqlDataAdapter dagetenvsource = new SqlDataAdapter(new SqlCommand(sqlgetenvsource,cogetenvsource));
            dagetenvsource.Fill(dtgetenvsource);
            return dtgetenvsource;
        }

        /// <summary>
        /// Returns at most one row (company, location, name) for a docket number. The left joins
        /// keep the docket even without a matching order, header or contact, in which case
        /// companyname is NULL.
        /// </summary>
        public DataTable GetDocketDataForInventory(string docknum)
        {
            string sqlgetdockdataininvent = @"select top 1 cd.companyname, ed.Location, ed.Name from envelopedocket ed 
left join envelope_order eo on eo.order_num = ed.DocketOrderID
left join salesheader sh on sh.id = eo.header_id
left join contactdetails cd on cd.id = sh.lead_id
where ed.DocketNumber = @docknum";
            DataTable dtgetdockdataininvent = new DataTable();
            SqlConnection congetdockdataininvent = new SqlConnection(m_conn_str);
            SqlCommand cmdgetdockdataininvent = new SqlCommand(sqlgetdockdataininvent, congetdockdataininvent);
            cmdgetdockdataininvent.Parameters.AddWithValue("@docknum", docknum);
            SqlDataAdapter dagetdockdataininvent = new SqlDataAdapter(cmdgetdockdataininvent);
            dagetdockdataininvent.Fill(dtgetdockdataininvent);
            return dtgetdockdataininvent;
        }

        /// <summary>
        /// Sums quantity_d for one docket. With no rows SUM gives NULL, whose empty text fails to
        /// convert, so the catch returns 0.
        /// </summary>
        public int GetCurrInventoryByDocket(int dock)
        {
            string sqlcurrinvdock = @"select sum(quantity_d) as ddd from envelope_docket_inventory where DocketID = " + dock.ToString();
            DataTable dtcurrinvdock = new DataTable();
            SqlConnection concurrinvdock = new SqlConnection(m_conn_str);
            SqlDataAdapter daconcurrinvdock = new SqlDataAdapter(new SqlCommand(sqlcurrinvdock, concurrinvdock));
            daconcurrinvdock.Fill(dtcurrinvdock);
            int res = 0;
            try
            {
                res = Convert.ToInt32(dtcurrinvdock.Rows[0]["ddd"].ToString());
            }
            catch
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// save edits an existing inventory row and save_i updates the docket location. The two
        /// flags are independent, and either may run alone.
        /// </summary>
        public void EditDockInventory(EnvelopeDocketInventory item, string location, bool save, bool save_i)
        {
            if(save)
            {
                // The row is fetched by id so SqlCommandBuilder can generate the UPDATE from this
                // SELECT. Rows[0] throws when no row has the id. Only quantity_d, source_id and
                // user_id are changed.
                string sqleditinv = @"select * from envelope_docket_inventory where id = " + item.ID.ToString();
                DataTable dteditinv = new DataTable();
                SqlConnection coneditinv = new SqlConnection(m_conn_str);
                SqlDataAdapter daeditinv = new SqlDataAdapter(new SqlCommand(sqleditinv, coneditinv));
                DataSet dseditinv = new DataSet();
                daeditinv.Fill(dseditinv, "envelope_docket_inventory");
                SqlCommandBuilder scbeditinv = new SqlCommandBuilder(daeditinv);
                dseditinv.Tables["envelope_docket_inventory"].Rows[0]["quantity_d"] = item.QTY_d;
                dseditinv.Tables["envelope_docket_inventory"].Rows[0]["source_id"] = item.SourceID;
                dseditinv.Tables["envelope_docket_inventory"].Rows[0]["user_id"] = item.UserID;
                daeditinv.Update(dseditinv, "envelope_docket_inventory");
            }

            if(save_i)
            {
                 // item.DocketNum is used as the DocketNumber key of envelopedocket.
                 UpdateLocation(item.DocketNum, location);
            }
        }

        /// <summary>
        /// Sets the location text and stamps DateModified with the local current time; a null
        /// location is stored as an empty string. An unknown docket number changes no row.
        /// </summary>
        public void UpdateLocation(int dock_num, string location)
        {
            DateTime dt = DateTime.Now;
            string sqlupdloc = @"update envelopedocket set location = @location,DateModified = @datemodified where DocketNumber = " + dock_num.ToString();
            SqlConnection conupdloc = new SqlConnection(m_conn_str);
            SqlCommand cmdupdloc = new SqlCommand
            {
                Connection = conupdloc
            };
            conupdloc.Open();
            cmdupdloc.CommandText = sqlupdloc;
            cmdupdloc.Parameters.AddWithValue("@location", location ?? String.Empty);
            cmdupdloc.Parameters.AddWithValue("@datemodified", dt);
            cmdupdloc.ExecuteNonQuery();
            conupdloc.Close();
        }

        /// <summary>
        /// Adds one inventory row through the adapter's generated INSERT. DocketID receives
        /// item.DocketNum, the docket value that GetInventoryData and GetCurrInventoryByDocket
        /// filter DocketID by.
        /// </summary>
        public void SaveDoccketsInventory(EnvelopeDocketInventory item, string location, bool save, bool save_i)
        {
            if(save)
            {
                string sqlinv = @"select * from envelope_docket_inventory";
                DataTable dtsaveinvdock = new DataTable();
                SqlConnection consaveinvdock = new SqlConnection(m_conn_str);
                SqlDataAdapter dasaveinvdock = new SqlDataAdapter(new SqlCommand(sqlinv, consaveinvdock));
                DataSet dssaveinvdock = new DataSet();
                dasaveinvdock.Fill(dssaveinvdock, "envelope_docket_inventory");
                SqlCommandBuilder scbsaveinvdock = new SqlCommandBuilder(dasaveinvdock);
                DataRow drsaveinvdock = dssaveinvdock.Tables["envelope_docket_inventory"].NewRow();
                drsaveinvdock["DocketID"] = item.DocketNum;
                drsaveinvdock["quantity_d"] = item.QTY_d;
                drsaveinvdock["source_id"] = item.SourceID;
                drsaveinvdock["DateEntry"] = item.DateEntry;
                drsaveinvdock["user_id"] = item.UserID;
                drsaveinvdock["DocketName"] = item.DocketName;
                dssaveinvdock.Tables["envelope_docket_inventory"].Rows.Add(drsaveinvdock);
                dasaveinvdock.Update(dssaveinvdock, "envelope_docket_inventory");
            }

            if(save_i)
            {
                UpdateLocation(item.DocketNum, location);
            }
        }

        /// <summary>
        /// Lists a docket's inventory entries oldest first. REP is last name then first name, and
        /// Name and pos come from envelope_source. A missing user or source leaves those columns
        /// NULL.
        /// </summary>
        public DataTable GetInventoryData(string docket)
        {
            string sql = @"select edi.id, edi.quantity_d, edi.DateEntry, edi.DocketName, (u.lname + ' ' +  u.fname) as REP, es.Name, es.pos, edi.source_id  from envelope_docket_inventory edi
left join users u on u.id = edi.user_id
left join envelope_source es on es.ID = edi.source_id where edi.DocketID = @docket order by edi.DateEntry";
            DataTable dtinv = new DataTable();
            SqlConnection coninv = new SqlConnection(m_conn_str);
            SqlCommand cmdinv = new SqlCommand(sql, coninv);
            cmdinv.Parameters.AddWithValue("@docket", docket);
            SqlDataAdapter dainv = new SqlDataAdapter(cmdinv);
            dainv.Fill(dtinv);
            return dtinv;
        }

        /// <summary>
        /// Returns the latest year among a header's magazine, envelope, cover and digital orders;
        /// each helper reports 0 when it finds none. Example: Y, 0, Y+2 and Y+1 give Y+2, and all
        /// zeros give 0.
        /// </summary>
        public int getRecentYear(int header)
        {
            int magYear = GetRecentMagYear(header);
            int envyear = GetRecentEnvYear(header);
            int covyear = GetRecentCovYear(header);
            int digyear = GetRecentDigYear(header);
            int res = magYear;
            if (envyear > res)
            {
                res = envyear;
            }
            if (covyear > res)
            {
                res = covyear;
            }
            if (digyear > res)
            {
                res = digyear;
            }
            return res;
        }

        /// <summary>
        /// Fills the four order counts for one header and year through the ref arguments. Only
        /// GetMags drops the year filter when year is 0 or less.
        /// </summary>
        public void UpdateInfo(int header, int year, ref int mag, ref int env, ref int cov, ref int dig)
        {
            mag = GetMags(header, year);
            env = GetEnvs(header, year);
            cov = GetCovs(header, year);
            dig = GetDigs(header, year);
        }

        /// <summary>
        /// MAX over no matching rows still returns one NULL row. TryParse fails on its empty text
        /// and leaves res at 0, so the Rows.Count check is only a second guard.
        /// </summary>
        private int GetRecentDigYear(int header)
        {
            string sqldig = @"select max(YEAR(do.Month)) as ddd
            from digital_order do where do.header_id = " + header.ToString() + " and do.status <> 'R' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'S' and do.status <> 'D' and do.status <> 'C'";
            DataTable dtdig = new DataTable();
            SqlConnection condig = new SqlConnection(m_conn_str);
            SqlDataAdapter dadig = new SqlDataAdapter(new SqlCommand(sqldig, condig));
            dadig.Fill(dtdig);
            if(dtdig.Rows.Count == 0)
            {
                return 0;
            }
            int res = 0;
            Int32.TryParse(dtdig.Rows[0]["ddd"].ToString(), out res);
            return res;
        }

        /// <summary>
        /// The digital year is taken from YEAR(Month). COUNT(*) always returns one row, so Rows[0]
        /// always exists.
        /// </summary>
        private int GetDigs(int header, int year)
        {
            string sqldig = @"select count(*) as ddd
            from digital_order do where do.header_id = " + header.ToString() + " and YEAR(do.Month) = " + year.ToString() + " and do.status <> 'R' and do.status <> 'L' and do.status <> 'Q' and do.status <> 'A' and do.status <> 'S' and do.status <> 'D' and do.status <> 'C'";
            DataTable dtdig = new DataTable();
            SqlConnection condig = new SqlConnection(m_conn_str);
            SqlDataAdapter dadig = new SqlDataAdapter(new SqlCommand(sqldig, condig));
            dadig.Fill(dtdig);
            return Convert.ToInt32(dtdig.Rows[0]["ddd"].ToString());
        }

        /// <summary>
        /// The magazine year comes from salesdetails.mailingyear, and exclusion uses
        /// ContractCanceled instead of a status column.
        /// </summary>
        private int GetRecentMagYear(int header)
        {
            string sqlmag = @"select max(sd.mailingyear) as ddd
            from salesdetails sd where sd.salesheader_id = " + header.ToString() + " and ContractCanceled <> 'R' and ContractCanceled <> 'L' and ContractCanceled <> 'Q' and ContractCanceled <> 'A' and ContractCanceled <> 'S' and ContractCanceled <> 'D' and ContractCanceled <> 'C'";
            DataTable dtmag = new DataTable();
            SqlConnection conmag = new SqlConnection(m_conn_str);
            SqlDataAdapter damag = new SqlDataAdapter(new SqlCommand(sqlmag, conmag));
            damag.Fill(dtmag);
            if(dtmag.Rows.Count == 0)
            {
                return 0;
            }
            int res = 0;
            Int32.TryParse(dtmag.Rows[0]["ddd"].ToString(), out res);
            return res;
        }

        /// <summary>
        /// With year 0 or less the year condition is left out, and every non-excluded magazine
        /// detail of the header is counted.
        /// </summary>
        private int GetMags(int header, int year)
        {
            string yr_cond = "";
            if(year > 0)
            {
                yr_cond = " and sd.mailingyear = " + year.ToString();
            }
            string sqlmag = @"select count(*) as ddd
            from salesdetails sd where sd.salesheader_id = " + header.ToString() + " @yr_cond and ContractCanceled <> 'R' and ContractCanceled <> 'L' and ContractCanceled <> 'Q' and ContractCanceled <> 'A' and ContractCanceled <> 'S' and ContractCanceled <> 'D' and ContractCanceled <> 'C'";
            sqlmag = sqlmag.Replace("@yr_cond", yr_cond);
            DataTable dtmag = new DataTable();
            SqlConnection conmag = new SqlConnection(m_conn_str);
            SqlDataAdapter damag = new SqlDataAdapter(new SqlCommand(sqlmag, conmag));
            damag.Fill(dtmag);
            return Convert.ToInt32(dtmag.Rows[0]["ddd"].ToString());
        }

        /// <summary>
        /// The envelope year comes from the linked mailing's mailingyear. An order without a
        /// mailing contributes NULL, which MAX ignores.
        /// </summary>
        private int GetRecentEnvYear(int header)
        {
            string sqlenv = @"select max(em.mailingyear) as ddd 
           from envelope_order eo left join
           envelope_mailing em on em.id = eo.mailing_id where eo.header_id = " + header.ToString() + " and eo.status <> 'R' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'S' and eo.status <> 'D' and eo.status <> 'C'";
            DataTable dtenv = new DataTable();
            SqlConnection conenv = new SqlConnection(m_conn_str);
            SqlDataAdapter daenv = new SqlDataAdapter(new SqlCommand(sqlenv, conenv));
            daenv.Fill(dtenv);
            if(dtenv.Rows.Count == 0)
            {
                return 0;
            }
            int res = 0;
            Int32.TryParse(dtenv.Rows[0]["ddd"].ToString(), out res);
            return res;
        }

        /// <summary>
        /// The filter on em.mailingyear makes the left join act as an inner one, so orders without
        /// a mailing are not counted.
        /// </summary>
        private int GetEnvs(int header, int year)
        {
            string sqlenv = @"select count(*) as ddd 
           from envelope_order eo left join
           envelope_mailing em on em.id = eo.mailing_id where em.mailingyear = " + year.ToString() + " and eo.header_id = " + header.ToString() + " and eo.status <> 'R' and eo.status <> 'L' and eo.status <> 'Q' and eo.status <> 'A' and eo.status <> 'S' and eo.status <> 'D' and eo.status <> 'C'";
            DataTable dtenv = new DataTable();
            SqlConnection conenv = new SqlConnection(m_conn_str);
            SqlDataAdapter daenv = new SqlDataAdapter(new SqlCommand(sqlenv, conenv));
            daenv.Fill(dtenv);
            return Convert.ToInt32(dtenv.Rows[0]["ddd"].ToString());
        }

        /// <summary>
        /// Cover orders link to the header through eco.header, not header_id; the year comes from
        /// the linked mailing.
        /// </summary>
        private int GetRecentCovYear(int header)
        {
            string sqlcov = @"select max(em.mailingyear) as ddd
            from envelope_cover_order eco
            left join envelope_mailing em on em.id = eco.mailing_id where eco.header = " + header.ToString() + " and eco.status <> 'R' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'S' and eco.status <> 'D' and eco.status <> 'C'";
            DataTable dtcov = new DataTable();
            SqlConnection concov = new SqlConnection(m_conn_str);
            SqlDataAdapter dacov = new SqlDataAdapter(new SqlCommand(sqlcov, concov));
            dacov.Fill(dtcov);
            if(dtcov.Rows.Count == 0)
            {
                return 0;
            }
            int res = 0;
            Int32.TryParse(dtcov.Rows[0]["ddd"].ToString(), out res);
            return res;
        }

        /// <summary>
        /// As in GetEnvs, the year filter drops cover orders that have no mailing.
        /// </summary>
        private int GetCovs(int header, int year)
        {
            string sqlcov = @"select count(*) as ddd
            from envelope_cover_order eco
            left join envelope_mailing em on em.id = eco.mailing_id where eco.header = " + header.ToString() + " and em.mailingyear = " + year.ToString() + " and eco.status <> 'R' and eco.status <> 'L' and eco.status <> 'Q' and eco.status <> 'A' and eco.status <> 'S' and eco.status <> 'D' and eco.status <> 'C'";
            DataTable dtcov = new DataTable();
            SqlConnection concov = new SqlConnection(m_conn_str);
            SqlDataAdapter dacov = new SqlDataAdapter(new SqlCommand(sqlcov, concov));
            dacov.Fill(dtcov);
            return Convert.ToInt32(dtcov.Rows[0]["ddd"].ToString());
        }

        /// <summary>
        /// Returns one entry per zone of active areas for the year. CircH sums circulation, CircA
        /// sums circulationapt, and CircJ sums both, with ISNULL counting missing values as 0.
        /// Example: rows (100, 20) and (50, NULL) give 150, 20 and 170.
        /// </summary>
        public List<EnvAreasQTY> GetEnvAreasQty(int year)
        {
            string sqlargq = @"select zone, sum(IsNull(circulation,0)) as Circ, sum(IsNull(circulationapt,0)) as CircApt, sum(IsNull(circulation ,0)+ IsNull(circulationapt,0)) as CircJ from envelope_area 
                   where Year = " + year.ToString() + " and active = 'Y' group by zone order by zone";
            DataTable dtargq = new DataTable();
            SqlConnection conargq = new SqlConnection(m_conn_str);
            SqlDataAdapter daargq = new SqlDataAdapter(new SqlCommand(sqlargq, conargq));
            daargq.Fill(dtargq);
            List<EnvAreasQTY> res = new List<EnvAreasQTY>();
            for(int i = 0; i < dtargq.Rows.Count; i++)
            {
                EnvAreasQTY e1 = new EnvAreasQTY();
                e1.Zone = dtargq.Rows[i]["zone"].ToString();
                e1.CircH = Convert.ToInt32(dtargq.Rows[i]["Circ"].ToString());
                e1.CircA = Convert.ToInt32(dtargq.Rows[i]["CircApt"].ToString());
                e1.CircJ = Convert.ToInt32(dtargq.Rows[i]["CircJ"].ToString());
                res.Add(e1);
            }
            return res;
        }

        /// <summary>
        /// Sets NonActive on every docket of an order: "True" when each mailing row of that docket
        /// is in cancelled_mailings, "False" otherwise.
        /// </summary>
        public void AutoUpdateDocketsStatus(int order_num, List<IndividualMailingFinDTO> cancelled_mailings)
        {
            // Sorting by docketNumber puts all rows of a docket next to each other, which the
            // grouping loop below depends on.
            string sqldock = @"select * from envelopedocket where DocketOrderID = " + order_num.ToString() + " order by docketNumber";
            DataTable dtdock = new DataTable();
            SqlConnection condock = new SqlConnection(m_conn_str);
            SqlDataAdapter dadock = new SqlDataAdapter(new SqlCommand(sqldock, condock));
            dadock.Fill(dtdock);
            List<DocketsDataByMailings> Ds = new List<DocketsDataByMailings>();
            int row = 0;
            // Groups consecutive rows that share a DocketNumber. The inner loop tests row != Count
            // first, so it never reads past the table. Example: (101, m5), (101, m6), (102, m7)
            // give docket 101 with mailings 5 and 6, and docket 102 with 7.
            while(row < dtdock.Rows.Count)
            {
                DocketsDataByMailings d1 = new DocketsDataByMailings();
                List<MailingsStatus> ms1 = new List<MailingsStatus>();
                int dock_num = Convert.ToInt32(dtdock.Rows[row]["DocketNumber"].ToString());
                d1.DocketNum = dock_num;
                do
                {
                    MailingsStatus m1 = new MailingsStatus();
                    int mailing_id = Convert.ToInt32(dtdock.Rows[row]["DocketMailingID"].ToString());
                    m1.MailingID = mailing_id;
                    m1.Status = "A";
                    ms1.Add(m1);
                    row++;
                }
                while(row != dtdock.Rows.Count && Convert.ToUInt32(dtdock.Rows[row]["DocketNumber"].ToString()) == dock_num && row < dtdock.Rows.Count);
                d1.LStatus = ms1;
                Ds.Add(d1);
            }
            // Each mailing is set again here, to "C" if its id appears in cancelled_mailings and
            // to "A" otherwise, so the earlier "A" never carries over.
            for(int i = 0; i < Ds.Count; i++)
            {
                List<MailingsStatus> ms1 = Ds[i].LStatus;
                for(int j = 0; j < ms1.Count; j++)
                {
                    int mailing_id = ms1[j].MailingID;
                    if(cancelled_mailings.Where(p => p.mailing_id == mailing_id).FirstOrDefault() != null)
                    {
                        ms1[j].Status = "C";
                    }
                    else
                    {
                        ms1[j].Status = "A";
                    }
                }
            }
            for(int i = 0; i < Ds.Count; i++)
            {
                int dock_num = Ds[i].DocketNum;
                List<MailingsStatus> ms1 = Ds[i].LStatus;
                List<MailingsStatus> ms2 = ms1.Where(p => p.Status == "C").ToList();
                // Example: cancelling mailings 5 and 6 sets docket 101 to "True" and 102 to
                // "False". A docket with any non-cancelled mailing is written as "False", even if
                // it was "True" before.
                if(ms1.Count == ms2.Count)
                {
                    UpdateDockStatus(dock_num, "True");
                }
                else
                {
                    UpdateDockStatus(dock_num, "False");
                }
            }
        }

        /// <summary>
        /// Writes NonActive as the text "True" or "False" for every row with this docket number; a
        /// null value is stored as an empty string.
        /// </summary>
        private void UpdateDockStatus(int dock, string active)
        {
            SqlConnection conupdd = new SqlConnection(m_conn_str);
            SqlCommand cmdupdd = new SqlCommand
            {
                Connection = conupdd
            };
            conupdd.Open();
            string strsqlupdd = @"update envelopedocket set NonActive = @active where DocketNumber = " + dock.ToString();
            cmdupdd.CommandText = strsqlupdd;
            cmdupdd.Parameters.AddWithValue("@active", active ?? String.Empty);
            cmdupdd.ExecuteNonQuery();
            conupdd.Close();
        }
        #endregion
    }
}
