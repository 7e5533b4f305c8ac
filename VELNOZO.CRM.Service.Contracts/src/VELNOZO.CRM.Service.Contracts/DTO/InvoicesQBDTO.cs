/*
 * Holds one row of nine strings, quantity, rate and subtotal included, so numeric values arrive as
 * text. OrderNum, QBClient and Tracking share their names with InvoicesCRMDTO.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class InvoicesQBDTO
    {
        public string OrderNum { get; set; }
        public string QBClient { get; set; }
        public string QBMailing { get; set; }
        public string QBMailingIssue { get; set; }
        public string QBQty { get; set; }
        public string QBRate { get; set; }
        public string QBSubtotal { get; set; }
        public string Tracking { get; set; }
        public string TrackingIntQb { get; set; }
    }
}
