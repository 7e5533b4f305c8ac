/*
 * Holds one cover order line with its money, dates, payment and references. Commission, HST, Rate,
 * SubTotal, TAX and Total are non-nullable decimals that read 0 when unset. ContractDate, ModDate
 * and OrderDate are nullable, so an unset date stays null rather than DateTime.MinValue. CoverID,
 * Covers and Dockets are plain strings, while ID, MailingID, OrderNum and QTY are ints.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoversOrder
    {
        public string Approval { get; set; }
        public string ChangeOrder { get; set; }
        public decimal Commission { get; set; }
        public DateTime? ContractDate { get; set; }
        public string ContractNum { get; set; }
        public string CoverID { get; set; }
        public string Covers { get; set; }
        public string Dockets { get; set; }
        public string EntBy { get; set; }
        public decimal HST { get; set; }
        public int ID { get; set; }
        public string Mailing { get; set; }
        public int MailingID { get; set; }
        public string ModBy { get; set; }
        public DateTime? ModDate { get; set; }
        public DateTime? OrderDate { get; set; }
        public int OrderNum { get; set; }
        public string PaymentMethod { get; set; }
        public string PaymentName { get; set; }
        public int QTY { get; set; }
        public decimal Rate { get; set; }
        public string Status { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TAX { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// Nullable, unlike the plain int Tracking of EnvCoverOrderPreview1, so a row without one
        /// keeps null instead of 0.
        /// </summary>
        public int? Tracking { get; set; }
        public string Zone { get; set; }
        /// <summary>
        /// A nullable decimal, so null (no value set) stays distinct from a rate of 0.
        /// </summary>
        public decimal? franchise_rate { get; set; }
    }
}
