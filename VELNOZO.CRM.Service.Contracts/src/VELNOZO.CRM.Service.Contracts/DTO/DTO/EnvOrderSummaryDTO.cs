/*
 * Gathers one envelope order's summary of entry, payment, quantities, billing and notes, as plain
 * properties with no logic.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvOrderSummaryDTO
    {
        public string EnteredBy { get; set; }
        public DateTime? DateEntered { get; set; }
        public string ContractNumber { get; set; }
        /// <summary>
        /// TrackingNumber and ChequeNumber are nullable ints, so an absent value is null rather
        /// than 0.
        /// </summary>
        public int? TrackingNumber { get; set; }
        public string PaymentType { get; set; }
        public string PaymentMethod { get; set; }
        public string ChangeOrderNumber { get; set; }
        /// <summary>
        /// Nothing here keeps TotalOrderQTY equal to any sum of POQty, SoloQty and InsQTY; each is
        /// set on its own.
        /// </summary>
        public int TotalOrderQTY { get; set; }
        public int POQty { get; set; }
        public int SoloQty { get; set; }
        public int InsQTY { get; set; }
        /// <summary>
        /// BillAmount and Commission are nullable decimals: exact base-ten values, or null when not
        /// given.
        /// </summary>
        public decimal? BillAmount { get; set; }
        public DateTime? BillDate { get; set; }
        public int? ChequeNumber { get; set; }
        public decimal? Commission { get; set; }
        public string Terms { get; set; }
        public string Notes { get; set; }
        public string Client { get; set; }
        public string REP { get; set; }
        public string CancelledMailings { get; set; }
        public int Inventory { get; set; }
    }
}
