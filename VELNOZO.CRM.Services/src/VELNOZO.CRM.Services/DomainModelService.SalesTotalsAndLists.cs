/*
 * Sales-side queries and totals for the CRM domain service, built three ways. Lists and lookups
 * are LINQ queries over the entity context `database`. Production and CAD totals create a new
 * SQLUtils on each call from m_conn_str_for_adapter and pass its results through. Trade totals and
 * the client export build SQL text, run it over a short-lived connection and read the result. In
 * the trade totals, a division filter is spliced into the text only when is_fr is set, and a
 * `@frparamstr` placeholder is replaced before the command is created.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Services
{
    using System;
    using System.Linq;
    using System.Net.Mail;

    using System.Collections.Generic;

    using VELNOZO.CRM.Service.Contracts;


    using VELNOZO.CRM.Service.Contracts.DTO;

    using VELNOZO.CRM.Domain;

    using Specifications;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections;
    using VELNOZO.CRM.Utils;

    using System.Windows.Forms;

    using VELNOZO.CRM.Domain.Production;

    using VELNOZO.CRM.Services.Comparers;
    using System.Data.Objects;

    public partial class DomainModelService : IDomainModelService, IConnectDomainService, IDisposable
    {
        /// <summary>
        /// Returns sales detail rows, not headers: the lead's details for one mailing year that are
        /// active, belong to one of the lead's active headers, and whose release_id is not -1.
        /// </summary>
        public IEnumerable<salesdetail> GetSalesHeaderByLeadandMailingYear(int? leadId, int mailingYear)
        {
            // Nothing runs here; this query is composed into the one below as a correlated
            // subquery, and both run when the caller enumerates the result.
            var queryheader = database.salesheaders.Where(p => p.lead_id == leadId && p.active == "Y");
            return
                database.salesdetails.Where(
                    sd =>
                        queryheader.Any(p => p.lead_id == leadId && p.id == sd.salesheader_id) &&
                        sd.release_id != -1
                        && sd.active == "Y" && sd.mailingYear == mailingYear);
        }

        /// <summary>
        /// Same SQLUtils call as GetSubTotalMoney, but measuring "adsize" rather than "subtotal",
        /// with is_fr false and an empty division. A null result is returned to the caller as null.
        /// </summary>
        public decimal? GetTotalPagesPerRelease(int releaseId, string type, int sub_id)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetProductionTotalValues(releaseId, "adsize", type, sub_id, false, "");
        }

        /// <summary>
        /// Pending counterpart of GetTotalPagesPerRelease, with the same fixed "adsize", false and
        /// "" arguments.
        /// </summary>
        public decimal? GetTotalPagesPerReleasePending(int releaseId, string type, int sub_id)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetProductionTotalValuesPending(releaseId, "adsize", type, sub_id, false, "");
        }

        /// <summary>
        /// Uses a separate SQLUtils method that takes no sub_id or division arguments.
        /// </summary>
        public decimal? GetPendingTotalPagesPerRelease(int releaseId, string type)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return sqlUtils.GetProductionPendingTotalValues(releaseId, "adsize", type);
        }

        /// <summary>
        /// Unlike the decimal? methods above, this unwraps with .Value, so a null from SQLUtils
        /// throws InvalidOperationException instead of returning null.
        /// </summary>
        public double GetDollarPerRateForCad(int prod_id)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return (double) sqlUtils.GetDollarPerRateForCad(prod_id).Value;
        }

        /// <summary>
        /// The nullable result is unwrapped and cast to double, so a null subtotal throws rather
        /// than becoming 0.
        /// </summary>
        public double GetSubtotalForCad(int prod_id, string type, int sub_id, bool is_fr, string division)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return (double)sqlUtils.GetSubtotalForCad(prod_id, type, sub_id, is_fr, division).Value;
        }

        /// <summary>
        /// Pending twin of GetSubtotalForCad; a null result throws the same way.
        /// </summary>
        public double GetSubtotalForCadPending(int prod_id, string type, int sub_id, bool is_fr, string division)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return (double)sqlUtils.GetSubtotalForCadPending(prod_id, type, sub_id, is_fr, division).Value;
        }

        /// <summary>
        /// Sums the "subtotal" measure for a release through the same SQLUtils path as the page
        /// totals. Here the is_fr and division arguments are passed through rather than fixed.
        /// </summary>
        public double GetSubTotalMoney(int releaseId, string type, int sub_id, bool is_fr, string division)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return (double)sqlUtils.GetProductionTotalValues(releaseId, "subtotal", type, sub_id, is_fr, division).Value;
        }

        /// <summary>
        /// Pending variant of GetSubTotalMoney; a null result from SQLUtils throws when unwrapped.
        /// </summary>
        public double GetSubTotalMoneyPending(int releaseId, string type, int sub_id, bool is_fr, string division)
        {
            SQLUtils sqlUtils = new SQLUtils(m_conn_str_for_adapter);
            return (double)sqlUtils.GetProductionTotalValuesPending(releaseId, "subtotal", type, sub_id, is_fr, division).Value;
        }

        /// <summary>
        /// Sums salesdetails.subtotal for one release (key is the release id), counting only rows
        /// whose payment type id is 2. Rows are matched by contract status: pending means status
        /// 'P'; otherwise it means no status or any status outside C, P, L, Q, A, R, S, D.
        /// </summary>
        public double GetTradeForType0(int key, bool is_pending, bool is_fr, string division)
        {
            // Stays empty unless is_fr is set, so the query gets the division condition only in
            // that case.
            string frParamStr = "";
            if (is_fr)
            {
                frParamStr = " and cd.Division = @division";
            }
            DataTable dt = new DataTable();
            double d = 0;
            using (SqlConnection sqlConnection = new SqlConnection(m_conn_str_for_adapter))
            {
                string sqlString = "";
                if (!is_pending)
                {
                    // The explicit "is null" branch is needed because in SQL a comparison against
                    // a NULL contractCanceled is unknown and would drop rows that have no status.
                    sqlString = "select sum(subtotal) as DDD  from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id left join paymenttypedetail pd on pd.ptd_id = sd.paymenttypedetail_id left join paymenttype pt on pt.pt_id = pd.ptd_paymenttype_id left join salesheader sh on sh.id = sd.salesheader_id left join contactdetails cd on cd.id= sh.lead_id where sd.release_id = " + key.ToString() + " and pt.pt_id = 2 and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) @frparamstr";
                }
                else
                {
                    sqlString = "select sum(subtotal) as DDD  from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id left join paymenttypedetail pd on pd.ptd_id = sd.paymenttypedetail_id left join paymenttype pt on pt.pt_id = pd.ptd_paymenttype_id left join salesheader sh on sh.id = sd.salesheader_id left join contactdetails cd on cd.id= sh.lead_id where sd.release_id = " + key.ToString() + " and pt.pt_id = 2 and sd.contractCanceled = 'P' @frparamstr";
                }
                // `@frparamstr` is a text placeholder, not a SQL parameter. It is replaced before
                // the command is built, so `@division` appears in the SQL only when is_fr is set.
                sqlString = sqlString.Replace("@frparamstr", frParamStr);
                SqlCommand command = new SqlCommand(sqlString, sqlConnection);
                // The parameter is added either way. A null division becomes an empty string, so
                // with is_fr set only rows whose Division equals '' would match.
                command.Parameters.AddWithValue("@division", division ?? string.Empty);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                // SqlDataAdapter.Fill opens the closed connection itself and closes it again after
                // reading.
                adapter.Fill(dt);
                // SUM over zero rows still returns one row holding NULL, which ToString turns into
                // an empty string. So no matches gives 0.0, while a sum of 1250.50 gives 1250.5.
                string di = dt.Rows[0]["DDD"].ToString();
                if (di.Trim() == string.Empty)
                {
                    d = 0.0;
                }
                else
                {
                    d = Convert.ToDouble(di.Trim());
                }

            }
            return d;
        }

        /// <summary>
        /// Same sum and status rules as GetTradeForType0, but key is a release-schedule
        /// mailingGroup, so every release in that group is summed together.
        /// </summary>
        public double GetTradeForType1(int key, bool is_pending, bool is_fr, string division)
        {
            string frParamStr = "";
            if (is_fr)
            {
                frParamStr = " and cd.Division = @division";
            }
            DataTable dt = new DataTable();
            double d = 0;
            using (SqlConnection sqlConnection = new SqlConnection(m_conn_str_for_adapter))
            {
                string sqlString = "";
                if (!is_pending)
                {
                    // The excluded codes are the same eight as in the type-0 query, listed in a
                    // different order; NULL status is again counted through the "is null" branch.
                    sqlString = "select sum(subtotal) as DDD  from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id left join paymenttypedetail pd on pd.ptd_id = sd.paymenttypedetail_id left join paymenttype pt on pt.pt_id = pd.ptd_paymenttype_id left join salesheader sh on sh.id = sd.salesheader_id left join contactdetails cd on cd.id= sh.lead_id where rs.mailingGroup = " + key.ToString() + " and pt.pt_id = 2 and ((sd.contractCanceled <> 'C' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D' and sd.contractCanceled <> 'P') or sd.contractCanceled is null) @frparamstr";
                }
                else
                {
                    sqlString = "select sum(subtotal) as DDD  from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id left join paymenttypedetail pd on pd.ptd_id = sd.paymenttypedetail_id left join paymenttype pt on pt.pt_id = pd.ptd_paymenttype_id left join salesheader sh on sh.id = sd.salesheader_id left join contactdetails cd on cd.id= sh.lead_id where rs.mailingGroup = " + key.ToString() + " and pt.pt_id = 2 and sd.contractCanceled = 'P' @frparamstr";
                }
                sqlString = sqlString.Replace("@frparamstr", frParamStr);
                SqlCommand command = new SqlCommand(sqlString, sqlConnection);
                command.Parameters.AddWithValue("@division", division ?? string.Empty);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(dt);
                string di = dt.Rows[0]["DDD"].ToString();
                if (di.Trim() == string.Empty)
                {
                    d = 0.0;
                }
                else
                {
                    d = Convert.ToDouble(di.Trim());
                }

            }
            return d;
        }

        /// <summary>
        /// Narrows the sum to releases matching both a mailing group and a mailing tag. Note the
        /// roles: sub_id is the mailingGroup and key is the MailingTagID.
        /// </summary>
        public double GetTradeForType2(int key, bool is_pending, int sub_id, bool is_fr, string division)
        {
            string frParamStr = "";
            if (is_fr)
            {
                frParamStr = " and cd.Division = @division";
            }
            DataTable dt = new DataTable();
            double d = 0;
            using (SqlConnection sqlConnection = new SqlConnection(m_conn_str_for_adapter))
            {
                string sqlString = "";
                if (!is_pending)
                {
                    sqlString = "select sum(subtotal) as DDD  from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id left join paymenttypedetail pd on pd.ptd_id = sd.paymenttypedetail_id left join paymenttype pt on pt.pt_id = pd.ptd_paymenttype_id left join salesheader sh on sh.id = sd.salesheader_id left join contactdetails cd on cd.id= sh.lead_id where rs.mailingGroup = " + sub_id.ToString() + " and rs.MailingTagID = " + key.ToString() + " and pt.pt_id = 2 and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'P' and sd.contractCanceled != 'L' and sd.contractCanceled != 'Q' and sd.contractCanceled != 'A' and sd.contractCanceled != 'R' and sd.contractCanceled != 'S' and sd.contractCanceled != 'D') or sd.contractCanceled is null) @frparamstr";
                }
                else
                {
                    sqlString = "select sum(subtotal) as DDD  from salesdetails sd left join releaseschedule rs on rs.id = sd.release_id left join paymenttypedetail pd on pd.ptd_id = sd.paymenttypedetail_id left join paymenttype pt on pt.pt_id = pd.ptd_paymenttype_id left join salesheader sh on sh.id = sd.salesheader_id left join contactdetails cd on cd.id= sh.lead_id where rs.mailingGroup = " + sub_id.ToString() + " and rs.MailingTagID = " + key.ToString() + " and pt.pt_id = 2 and sd.contractCanceled = 'P' @frparamstr";
                }
                sqlString = sqlString.Replace("@frparamstr", frParamStr);
                SqlCommand command = new SqlCommand(sqlString, sqlConnection);
                command.Parameters.AddWithValue("@division", division ?? string.Empty);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                adapter.Fill(dt);
                string di = dt.Rows[0]["DDD"].ToString();
                if (di.Trim() == string.Empty)
                {
                    d = 0.0;
                }
                else
                {
                    d = Convert.ToDouble(di.Trim());
                }

            }
            return d;
        }

        /// <summary>
        /// Adds the header to the context's salesheaders set, then calls Save within the same call.
        /// </summary>
        public void AddSalesHeader(salesheader salesheader)
        {
            database.AddTosalesheaders(salesheader);
            Save();
        }

        /// <summary>
        /// Delegates to the generic entity service, using double as the adsize key type.
        /// </summary>
        public IEnumerable<adsize> GetAllAdsize()
        {
            return service.GetAllEntities<adsize, double>();
        }

        /// <summary>
        /// Materializes every exclusive row in a single query.
        /// </summary>
        public List<exclusive> GetAllExclusive()
        {
            return database.exclusives.ToList();
        }

        /// <summary>
        /// Inner join, so payment types without any detail rows are left out. Each detail becomes
        /// one entry labelled "type - detail" (for example "Cash - Deposit"), sorted by that label.
        /// The query is deferred until enumerated.
        /// </summary>
        public IEnumerable<PaymentTypeDto> GetAllPaymentTypes()
        {
            return (from a in database.paymenttypes
                        join s in database.paymenttypedetails
                            on a.pt_id equals s.ptd_paymenttype_id
                        select new PaymentTypeDto
                                   {
                                       // Carries the detail id (ptd_id), not the payment type id,
                                       // matching what salesdetails stores in
                                       // paymenttypedetail_id.
                                       PaymentTypeId = s.ptd_id,
                                       Displaytext = a.pt_text + " - " + s.ptd_text
                                   }).OrderBy(p => p.Displaytext);
        }

        /// <summary>
        /// Returns null when no meeting has that id.
        /// </summary>
        public meeting GetMeetingDetailsById(int id)
        {
            return database.meetings.FirstOrDefault(x => x.id == id);
        }

        /// <summary>
        /// Same join and ordering as GetAllPaymentTypes, but each item carries the payment type id
        /// pt_id, so details of one type share the same id. Items are anonymous objects exposed
        /// only as object.
        /// </summary>
        public IEnumerable<object> GetAllPaymentTypesDetail()
        {
            var paymentTypeDetailList = (from a in database.paymenttypes
                                         join s in database.paymenttypedetails
                                             on a.pt_id equals s.ptd_paymenttype_id
                                         select new
                                         {
                                             a.pt_id,
                                             displaytext = a.pt_text + " - " + s.ptd_text
                                         }).OrderBy(p => p.displaytext);
            return paymentTypeDetailList;
        }

        /// <summary>
        /// The specification selects the contacts; ToList runs that query before the in-memory
        /// ToDto conversion.
        /// </summary>
        public IEnumerable<ContactDetailDto> GetLeadsAndClientsNotBookedThisYear(int mailingYear)
        {
            return
                service.GetBySpecification<contactdetail, int>(new LeadsAndClientsNotBookedThisYearSpecification(mailingYear))
                    .ToList()
                    .ToDto();
        }

        /// <summary>Signed contracts with their client, rep and mailing, for the contest report.</summary>
        public IEnumerable<object> GetContestReportData()
        {
            // Inner joins drop any detail lacking a header, contact, assigned user or release.
            // ToList runs the SQL before the projection, so the .Value and ?? below are evaluated
            // in memory. The contractdate != null filter keeps .Value from throwing, and a null
            // subtotal becomes 0. Results are ordered by rep short name, then contract date.
            return (from sd in database.salesdetails
                    join sh in database.salesheaders on sd.salesheader_id equals sh.id
                    join cd in database.contactdetails on sh.lead_id equals cd.id
                    join u in database.users on sh.assignedto equals u.id
                    join rs in database.releaseschedules on sd.release_id equals rs.id
                    where sd.active == "Y" && sd.signedcontract == "Y" && sd.contractdate != null
                    select new { cd.companyname, sd.contractdate, u.shortname, sd.subtotal, u.fname, u.lname, rs.displaycode })
                .ToList()
                .Select(x => new contest
                {
                    Companyname = x.companyname,
                    Contractdate = x.contractdate.Value,
                    Rep = x.shortname,
                    Subtotal = x.subtotal ?? 0,
                    Name = x.fname + " " + x.lname,
                    Display = x.displaycode
                })
                .OrderBy(x => x.Rep).ThenBy(x => x.Contractdate)
                .ToList();
        }

        /// <summary>
        /// Contacts with a non-empty email that have at least one sales header in stage "S".
        /// Distinct over (contact, header) pairs still yields one pair per header, so a contact
        /// with two such headers appears twice there.
        /// </summary>
        public IEnumerable<LeadDto> GetAllLeads()
        {
            var distinct = (from p in database.contactdetails
                            join s in database.salesheaders
                            on p.id equals s.lead_id
                            where (!string.IsNullOrEmpty(p.email) && s.stage == "S")
                            select new { cd = p, sh = s }).Distinct();

            // The second Distinct runs in memory with LeadDtoComparer, and that comparer decides
            // which of the repeated DTOs collapse into one.
            return
            distinct.Select(x => new LeadDto
                                     {
                                         Id = x.cd.id,
                                         Companyname = x.cd.companyname,
                                         ContactName = x.cd.contactname,
                                         Email1 = x.cd.email,
                                         Email2 = x.cd.email2
                                     })
                .ToList()
                .Distinct(new LeadDtoComparer())
                .ToList();
        }

        /// <summary>
        /// Builds export SQL for contacts with a usable email and stage 'P' headers whose contract
        /// status is null or outside C, L, Q, A, R, S, D. Unlike the trade totals, status 'P' is
        /// not excluded here. Results are limited to the given comma-separated mailing groups and
        /// ordered by column 2, companyname.
        /// </summary>
        public contactdetailsDataTable GetExportClientsBookedForCurrentMailing(string mailingGroupids)
        {

            string sqlString = "select distinct cd.id, companyname, contactname, email, email2 ";
            sqlString += "from contactdetails cd inner join ";
            sqlString += "salesheader sh on cd.id = sh.lead_id inner join ";
            sqlString += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
            sqlString += "releaseschedule rs on rs.id = sd.release_id ";
            // `<> 'NULL'` compares against the literal text NULL; a real NULL email already fails
            // both comparisons.
            sqlString += "where (email <> 'NULL' and rtrim(email) <> '') ";
            sqlString += "and stage = 'P' and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and mailinggroup in ( @mailinggroupids) ";
            sqlString += "order by 2";
            // Splits the id list on commas, trims each entry and keeps only those that parse as
            // int, then rejoins them with commas. For example, "3, x,5" becomes "3,5".
            string safeIds = string.Join(",", (mailingGroupids ?? string.Empty)
                .Split(',')
                .Select(x => x.Trim())
                .Where(x => { int value; return int.TryParse(x, out value); }));
            // A plain text substitution into the IN list, not a SQL parameter.
            sqlString = sqlString.Replace("@mailinggroupids", safeIds);

            // Hands the finished SQL text to LoadData, whose result is returned as the typed
            // contactdetailsDataTable.
            return LoadData(sqlString);
        }

    }
}
