/*
 * Holds one row with CRM client, mailing, issue, quantity and rate text, a decimal CRMSubtotal,
 * and QBClient, InQB and Status strings. OrderNum, QBClient and Tracking also appear in
 * InvoicesQBDTO, and IsChecked starts as false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class InvoicesCRMDTO
    {
        public string CRMClient { get; set; }
        public string CRMIssue { get; set; }
        public string CRMMailing { get; set; }
        public string CRMQTY { get; set; }
        public string CRMRate { get; set; }
        public decimal CRMSubtotal { get; set; }
        public string InQB { get; set; }
        public bool IsChecked { get; set; }
        public string OrderNum { get; set; }
        public string QBClient { get; set; }
        public string Status { get; set; }
        public string Tracking { get; set; }
        public string TrackingIntCrm { get; set; }
    }
}
