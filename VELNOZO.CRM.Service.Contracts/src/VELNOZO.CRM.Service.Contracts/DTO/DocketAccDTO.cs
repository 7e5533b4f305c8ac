/*
 * Holds a docket row's approval flags and dates, payment deadline, drop details and notes. Print
 * and mail approval each come as a bool, a nullable DateTime and a separate string form of the
 * date. Credit approval has no string form. Nothing here derives the strings from the dates, so
 * each pair has to be set on its own. IsVis uses the WPF System.Windows.Visibility enum, which
 * ties this contract to the WPF assemblies.
 */
using System;
using System.Windows;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketAccDTO
    {
        public string AcctNotes { get; set; }
        public bool ApprCreditApproved { get; set; }
        public DateTime? ApprCreditApprovedDate { get; set; }
        public bool ApprMailApproved { get; set; }
        public DateTime? ApprMailApprovedDate { get; set; }
        public string ApprMailApprovedDateStr { get; set; }
        public bool ApprPrintApproved { get; set; }
        public DateTime? ApprPrintApprovedDate { get; set; }
        public string ApprPrintApprovedDateStr { get; set; }
        public string Customer { get; set; }
        public string DistributionTypeName { get; set; }
        public int Docket { get; set; }
        public int DocketID { get; set; }
        public int DropCounter { get; set; }
        public string DropId { get; set; }
        public bool DropInvoiced { get; set; }
        public string DropType { get; set; }
        public int DropTypeId { get; set; }
        public string InductionMonth { get; set; }
        /// <summary>
        /// Visible is the enum's zero value, so an IsVis left unset reads Visible.
        /// </summary>
        public Visibility IsVis { get; set; }
        public int LeadId { get; set; }
        /// <summary>
        /// PaymentDeadline is nullable, with PaymentDeadlineStr assigned separately.
        /// </summary>
        public DateTime? PaymentDeadline { get; set; }
        public string PaymentDeadlineStr { get; set; }
        public string Side { get; set; }
    }
}
