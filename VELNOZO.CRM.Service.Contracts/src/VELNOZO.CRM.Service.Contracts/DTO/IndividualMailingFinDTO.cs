/*
 * Holds the figures for one mailing. Each line kind has a quantity, a rate and a subtotal (for
 * example mobo_qty, rate_mobo and mobo_subtotal). There are also shipping, hst and several totals,
 * and the payment method and types appear both as nullable codes and as text. Every amount is
 * decimal and stored as supplied. Nothing here multiplies a quantity by its rate, so the subtotals
 * match only when the code that fills them makes them match.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class IndividualMailingFinDTO
    {
        /// <summary>
        /// CommissionRate and FranchiseRate are nullable, so an unset rate is null rather than 0.
        /// </summary>
        public decimal? CommissionRate { get; set; }
        public decimal? FranchiseRate { get; set; }
        public decimal GIS { get; set; }
        public string Reason { get; set; }
        public int addr_mail_qty { get; set; }
        public decimal addr_mail_subtotal { get; set; }
        public decimal amtotal { get; set; }
        public decimal fftotal { get; set; }
        public int fulfillment_qty { get; set; }
        public decimal fulfillment_subtotal { get; set; }
        public decimal hst { get; set; }
        /// <summary>
        /// is_rate_ok defaults to false until a caller sets it.
        /// </summary>
        public bool is_rate_ok { get; set; }
        public int mailing_id { get; set; }
        public string mailing_name { get; set; }
        public string mailing_status { get; set; }
        public decimal mailing_total { get; set; }
        public decimal maling_subtotal { get; set; }
        public decimal mbtotal { get; set; }
        public decimal mdtotal { get; set; }
        public int media_dist_qty { get; set; }
        public decimal media_dist_subtotal { get; set; }
        public int mobo_qty { get; set; }
        public decimal mobo_subtotal { get; set; }
        /// <summary>
        /// pmethod, pptype and ptype are nullable ints, each paired with a _str text. Nothing here
        /// keeps a code and its text in step.
        /// </summary>
        public int? pmethod { get; set; }
        public string pmethod_str { get; set; }
        public int po_qty { get; set; }
        public decimal po_subtotal { get; set; }
        public int? pptype { get; set; }
        public string pptype_str { get; set; }
        public decimal ptotal { get; set; }
        public int? ptype { get; set; }
        public string ptype_str { get; set; }
        public decimal rate_addr_mail { get; set; }
        public decimal rate_fulfillment { get; set; }
        public decimal rate_media_dist { get; set; }
        public decimal rate_mobo { get; set; }
        public decimal rate_po { get; set; }
        public decimal rate_solo { get; set; }
        public decimal ratez { get; set; }
        public decimal shipping { get; set; }
        public decimal so_subtotal { get; set; }
        public int solo_qty { get; set; }
        public decimal stotal { get; set; }
        public int zqty { get; set; }
        public decimal zsubtotal { get; set; }
        public decimal ztotal { get; set; }
    }
}
