/*
 * Serves CRM lookup data in two ways: as raw SQL run against the connection string in
 * m_conn_str_for_adapter, and as entity lists read through the shared service member.
 * GetClientsNotBookedForCurrentMailing builds a parameterised query and hands it to LoadData,
 * which fills a typed contactdetailsDataTable. The release query instead streams its rows through
 * a SqlDataReader into DTOs. Every GetAll method takes the static LockObject before it touches
 * service, so these calls run one at a time across all instances of the class. The version helpers
 * read Utils.Config rather than the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Domain.Production;

using System.Data;
using System.Data.SqlClient;

namespace VELNOZO.CRM.Services
{
    public partial class DomainModelService : CRM.Service.Contracts.IDomainModelService, CRM.Service.Contracts.IConnectDomainService, IDisposable
    {
        /// <summary>
        /// Static, so one lock is shared by all DomainModelService instances rather than one per
        /// object.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Returns list of clients that not booked for selected mailingList.
        /// </summary>
        /// <param name="mailingList">Mailing list (including probability mailings)</param>
        /// <returns></returns>
        public contactdetailsDataTable GetClientsNotBookedForCurrentMailing(string mailingList)
        {
            // The outer query selects distinct contacts that have a non-blank email and sales rows
            // at stage 'P'. Emails holding the literal text 'NULL' are also excluded. The NOT IN
            // subquery then removes contacts that already hold a live booking in one of the
            // requested mailing groups.
            string query_not_contain_this_mailing = "select distinct cd.id, companyname, contactname, email, email2 ";
            query_not_contain_this_mailing += "from contactdetails cd inner join ";
            query_not_contain_this_mailing += "salesheader sh on cd.id = sh.lead_id inner join ";
            query_not_contain_this_mailing += "salesdetails sd on sd.salesheader_id = sh.id ";
            query_not_contain_this_mailing += "where (email <> 'NULL' and rtrim(email) <> '') ";
            query_not_contain_this_mailing += "and stage = 'P' and cd.id not in ( ";
            query_not_contain_this_mailing += "select distinct cd.id ";
            query_not_contain_this_mailing += "from contactdetails cd inner join ";
            query_not_contain_this_mailing += "salesheader sh on cd.id = sh.lead_id inner join ";
            query_not_contain_this_mailing += "salesdetails sd on sd.salesheader_id = sh.id inner join ";
            query_not_contain_this_mailing += "releaseschedule rs on rs.id = sd.release_id ";
            query_not_contain_this_mailing += "where (email <> 'NULL' and rtrim(email) <> '') ";
            // A sales row counts as booked when contractCanceled is null or is none of the seven
            // listed codes. @mailingids is not a real parameter; it is a text marker that is
            // replaced below by the generated parameter names.
            query_not_contain_this_mailing += "and stage = 'P' and ((sd.contractCanceled <> 'C' and sd.contractCanceled <> 'L' and sd.contractCanceled <> 'Q' and sd.contractCanceled <> 'A' and sd.contractCanceled <> 'R' and sd.contractCanceled <> 'S' and sd.contractCanceled <> 'D') or sd.contractCanceled is null) and mailinggroup in ( @mailingids) ";
            List<SqlParameter> mailingParameters = new List<SqlParameter>();
            List<string> mailingParameterNames = new List<string>();
            // Splits the comma list, strips spaces and single quotes, and skips blanks. For
            // example, " '12', 15,," yields @mailingid0 = "12" and @mailingid1 = "15", with both
            // values bound as strings. A null list is treated as an empty one.
            foreach (string mailingId in (mailingList ?? "").Split(','))
            {
                string value = mailingId.Trim().Trim('\'').Trim();
                if (value == "")
                    continue;
                // Names come from the running count, so they stay unique and gapless even when
                // blank entries are skipped.
                string name = "@mailingid" + mailingParameters.Count;
                mailingParameterNames.Add(name);
                mailingParameters.Add(new SqlParameter(name, value));
            }
            // Replaces the marker with the generated list, for example "@mailingid0, @mailingid1",
            // so each id is bound as its own SqlParameter.
            query_not_contain_this_mailing = query_not_contain_this_mailing.Replace("@mailingids", string.Join(", ", mailingParameterNames));
            // The leading parenthesis closes the NOT IN subquery. ORDER BY 2 sorts by companyname,
            // the second selected column.
            query_not_contain_this_mailing += ")order by 2";
            return LoadData(query_not_contain_this_mailing, mailingParameters.ToArray());
        }

        /// <summary>
        /// Runs a SELECT and returns its rows in a new contactdetailsDataTable. SqlDataAdapter.Fill
        /// opens and closes the connection itself, so no connection stays open after the method
        /// returns.
        /// </summary>
        private contactdetailsDataTable LoadData(string sql, params SqlParameter[] parameters)
        {
            contactdetailsDataTable adapter = new contactdetailsDataTable();
            SqlDataAdapter sqlAdapter = new SqlDataAdapter(sql, m_conn_str_for_adapter);
            sqlAdapter.SelectCommand.Parameters.AddRange(parameters);
            sqlAdapter.Fill(adapter);
            return adapter;
        }

        public List<cellprovider> GetAllCellProviders()
        {
            // ToList runs the query while the lock is still held, so only a finished list leaves
            // the lock.
            lock (LockObject)
            {
                return service.GetAllEntities<cellprovider, int>().ToList();
            }
        }

        public List<sendmessage> GetAllSendMessages()
        {
            lock (LockObject)
            {
                return service.GetAllEntities<sendmessage, string>().ToList();
            }
        }

        public List<usergroup> GetAllUserGroups()
        {
            lock (LockObject)
            {
                return service.GetAllEntities<usergroup, int>().ToList();
            }
        }

        public List<mdiVersion> GetAllMdiVersions()
        {
            lock (LockObject)
            {
                return service.GetAllEntities<mdiVersion, int>().ToList();
            }
        }

        public List<mailingyear> GetAllMailingYear()
        {
            lock (LockObject)
            {
                return service.GetAllEntities<mailingyear, int>().ToList();
            }
        }

        public List<month> GetAllMonths()
        {
            lock (LockObject)
            {
                return service.GetAllEntities<month, int>().ToList();
            }
        }

        public string GetConnString()
        {
            return m_conn_str_for_adapter;
        }

        public bool IsFRVer()
        {
            // Returns true unconditionally; no setting or data is consulted.
            return true;
        }

        public bool CheckLastVer()
        {
            // Reads the two characters at positions 4 and 5 of Config.VERSION as an integer. "36"
            // there gives false, while "37" or more gives true. If VERSION is shorter than six
            // characters or not numeric at that spot, Substring or Convert throws.
            if (Convert.ToInt32(Utils.Config.VERSION.Substring(4, 2)) < 37)
                return false;
            else
                return true;
        }

        public bool IsTest()
        {
            return Utils.Config.IsTest();
        }

        public List<CRM.Service.Contracts.DTO.ReleaseWithDesignOptDto> GetReleaseListWIthDesignOptionByYearAndPblication(int year, int publicationId)
        {
            var result = new List<CRM.Service.Contracts.DTO.ReleaseWithDesignOptDto>();
            // Selects active releases for one year and publication, ordered by release_month_num.
            // The salesdetails and designOptions joins add no selected columns, so DISTINCT folds
            // a release with many sales rows back into one row. DesignOptId and DesignName are the
            // constants 0 and ''. year and publicationId are ints, so their text in the SQL is
            // digits only.
            string query = @"SELECT DISTINCT rs.Id as ReleaseId , 
                    mg.MailingName ,
                    rs.DisplayCode ,
                    rs.Circulation ,
                    '' as Division ,
                    '0' as My,
                    rs.release_month as Month,
                    rs.release_month_num as MonthNum,
                    --sd.designopt_id as DesignOptId,
                    0 as DesignOptId, 
                    '' as DesignName 
                    FROM releaseschedule rs
                    LEFT JOIN mailinggroup MG on MG.mailingGroupId = RS.mailingGroup
                    LEFT JOIN salesdetails sd ON SD.release_id = RS.ID 
                    LEFT join designOptions do on do.ID = sd.designOpt_id 
                    WHERE rs.mailingYear =" + year.ToString() + " and rs.publication_id = " + publicationId.ToString() + " and rs.active = 'Y' ORDER BY RS.release_month_num";

            // The connection and the reader are disposed when their using blocks end, even if a
            // read throws.
            using (SqlConnection conn = new SqlConnection(m_conn_str_for_adapter))
            {
                conn.Open();
                SqlCommand lCommand = new SqlCommand(query, conn);
                lCommand.CommandType = CommandType.Text;
                using (var lReader = lCommand.ExecuteReader())
                {
                    while (lReader.Read())
                    {
                        var releaseDto = new CRM.Service.Contracts.DTO.ReleaseWithDesignOptDto();
                        releaseDto.ReleaseId = lReader.GetInt32(0);
                        // Only MailingName is null-checked, because the LEFT JOIN to mailinggroup
                        // can leave it null. The other columns are read directly, and a NULL in
                        // any of them makes the typed getter throw.
                        releaseDto.MailingName = lReader.IsDBNull(1) ? null : lReader.GetString(1);
                        releaseDto.DisplayCode = lReader.GetString(2);
                        releaseDto.Circulation = lReader.GetInt32(3);
                        // Division and My are set from constants that match the query's literal
                        // columns 4 and 5; they are not read from the reader.
                        releaseDto.Division = "";
                        releaseDto.My = "0";
                        releaseDto.Month = lReader.GetString(6);
                        releaseDto.MonthNum = lReader.GetInt32(7);
                        releaseDto.DesignOptId = lReader.GetInt32(8);
                        releaseDto.DesignName = lReader.GetString(9);
                        result.Add(releaseDto);
                    }
                }
            }
            return result;
        }
    }
}
