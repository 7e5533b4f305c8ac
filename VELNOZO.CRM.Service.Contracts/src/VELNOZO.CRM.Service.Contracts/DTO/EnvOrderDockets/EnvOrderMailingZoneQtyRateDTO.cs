/*
 * Flattens one order line for a mailing and its zones: quantities, rates and subtotals for six
 * kinds, zone, shipping, GIS and artwork charges, subtotal, tax rate, HST and total, along with
 * client, mailing, stock, ad size, payment and banner details. Money values are decimal, so
 * base-10 amounts such as cents stay exact. Nothing is computed here: subtotals and totals are
 * stored as given by whoever fills the object.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvOrderMailingZoneQtyRateDTO
    {
        public int ID { get; set; }
        public int OrderNumber { get; set; }
        public int OrderTypeId { get; set; }
        public int Docket { get; set; }
        public int SoloQty { get; set; }
        public int POQty { get; set; }
        public int MOBOQty { get; set; }
        public int AddrQty { get; set; }
        public int MedistQty { get; set; }
        public int FullmentQty { get; set; }
        /// <summary>
        /// Each rate matches the quantity field above with the same prefix; the subtotals below are
        /// stored values, not derived from quantity times rate.
        /// </summary>
        public decimal SoloRate { get; set; }
        public decimal PORate { get; set; }
        public decimal MOBORate { get; set; }
        public decimal AddrRate { get; set; }
        public decimal MedistRate { get; set; }
        public decimal FullmentRate { get; set; }
        public decimal SoloSubTotal { get; set; }
        public decimal POSubTotal { get; set; }
        public decimal MOBOSubTotal { get; set; }
        public decimal AddrSubTotal { get; set; }
        public decimal MedistSubTotal { get; set; }
        public decimal FullmentSubTotal { get; set; }
        public int InsertionQty { get; set; }
        public decimal ZoneRate { get; set; }
        public decimal ZoneSubTotal { get; set; }
        public decimal Shipping { get; set; }
        public decimal GIS { get; set; }
        public decimal ArtworkRate { get; set; }
        public decimal SubTotal { get; set; }
        public decimal TaxRate { get; set; }
        public decimal HST { get; set; }
        public decimal Total { get; set; }
        public DateTime? SoloReqDate { get; set; }
        public int SoloCampArea_id { get; set; }
        public string AreaName { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public DateTime? OperationDate { get; set; }
        /// <summary>
        /// AreaIdList and ZoneList are single strings, so lists of areas and zones travel as text
        /// in whatever form the code that builds them chooses.
        /// </summary>
        public string AreaIdList { get; set; }
        public string ZoneList { get; set; }
        public int MailingId { get; set; }
        public string MailingName { get; set; }
        public int HeaderId { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// A second header id and client name, independent of the first pair.
        /// </summary>
        public int HeaderId2 { get; set; }
        public string ClientName2 { get; set; }
        public string OrderType { get; set; }
        public string ModificationReason { get; set; }
        public int DesignOptId { get; set; }
        public int BookTypeId { get; set; }
        public int MailingYear { get; set; }
        public int MailingMonth { get; set; }
        /// <summary>
        /// A plain flag that is false on a new instance.
        /// </summary>
        public bool IsOldDocket { get; set; }
        public string ChangeOrder { get; set; }
        public string Notes { get; set; }
        public string MailingStatus { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? ShipDeadLine { get; set; }
        public int CancelReasonId { get; set; }
        public string CancellationReason { get; set; }
        /// <summary>
        /// The id and name pairs for stock, ad size, payment type, promotion and method are
        /// independent properties; changing an id leaves its name as it was.
        /// </summary>
        public string StockName { get; set; }
        public int StockId { get; set; }
        public string AdSize { get; set; }
        public int AdSizeId { get; set; }
        public string ArtWorkName { get; set; }
        public string PaymentType { get; set; }
        public int PaymentTypeId { get; set; }
        public string PaymentPromotion { get; set; }
        public int PayPromoId { get; set; }
        public string PaymentMethod { get; set; }
        public int PayMethodId { get; set; }
        public bool IfMailingInPO { get; set; }
        public string InductionMonth { get; set; }
        public int SOMId { get; set; }
        public int POId { get; set; }
        public string ArtNotes { get; set; }
        public int BannerId { get; set; }
        public string BannerName { get; set; }
    }
}
