/*
 * Carries docket, customer, coordinator, rep, product, category and circulation details for one
 * Jira item keyed by JiraID. DueDate, EntryDate and InHomeDate are non-nullable, so any left unset
 * read as DateTime.MinValue. TotalCirculation and TotalRevenue are decimals that read 0 when
 * unset. MonthString is text with no link to the dates.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketCsJiraDTO
    {
        public string AccountClass { get; set; }
        public string AdSize { get; set; }
        public string ArtworkNotes { get; set; }
        public string ArtworkPackage { get; set; }
        public string CoordEmail { get; set; }
        public string CoordLogin { get; set; }
        public string Customer { get; set; }
        public string DigitalProduct { get; set; }
        public int Docket { get; set; }
        public int DocketId { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime InHomeDate { get; set; }
        public string IndustryCategory { get; set; }
        public string JiraID { get; set; }
        public int LeadID { get; set; }
        public string MonthString { get; set; }
        public int OrderTypeId { get; set; }
        public string Product { get; set; }
        public string SalesRep { get; set; }
        public string SplitMailing { get; set; }
        public decimal TotalCirculation { get; set; }
        public decimal TotalRevenue { get; set; }
    }
}
