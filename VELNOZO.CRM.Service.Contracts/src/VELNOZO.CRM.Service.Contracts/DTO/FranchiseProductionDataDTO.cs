/*
 * Describes one production row: a release id, the publication, mailing group and tag ids with
 * their names, the display code, and the release month as both text and a number.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class FranchiseProductionDataDTO
    {
        public string DisplayCode { get; set; }
        public int MailingGroup { get; set; }
        public string MailingName { get; set; }
        public string Month { get; set; }
        public int PublID { get; set; }
        public string PublName { get; set; }
        /// <summary>
        /// Release_Month_Num and Year are ints that default to 0. Month holds the text form
        /// separately, so the two can disagree if they are set apart.
        /// </summary>
        public int Release_Month_Num { get; set; }
        public int TagID { get; set; }
        public string TagName { get; set; }
        public string TagName1 { get; set; }
        public int Year { get; set; }
        public int releaseID { get; set; }
    }
}
