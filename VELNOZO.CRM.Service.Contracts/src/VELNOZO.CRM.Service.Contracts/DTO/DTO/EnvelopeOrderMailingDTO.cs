/*
 * Describes one mailing on an envelope order and its docket, with status, client, dates and
 * approval flags.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopeOrderMailingDTO
    {
        public int ID { get; set; }
        public int OrderNumber { get; set; }
        public int OrderEntryId { get; set; }
        public int Docket { get; set; }
        public int DocketEntryId { get; set; }
        public int MailingId { get; set; }
        public string MailingCode { get; set; }
        public string Status { get; set; }
        public string ClientName { get; set; }
        public bool IfSentToPrint { get; set; }
        public bool NoExpiryDate { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public DateTime? InHomeDate { get; set; }
        /// <summary>
        /// ExpiryDateStr and InHomeDateStr are set separately, so nothing keeps them in step with
        /// ExpiryDate or InHomeDate.
        /// </summary>
        public string ExpiryDateStr { get; set; }
        public string InHomeDateStr { get; set; }
        /// <summary>
        /// Computed on each read from IfSentToPrint: false gives "N", true gives "Y"; it has no
        /// setter, so it cannot be assigned.
        /// </summary>
        public string IfSentToPrintStr
        {
            get
            {
                return IfSentToPrint == false ? "N" : "Y";
            }
        }
        public bool ArtApproved { get; set; }
    }
}
