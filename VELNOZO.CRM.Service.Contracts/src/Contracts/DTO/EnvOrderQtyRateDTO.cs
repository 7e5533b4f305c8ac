/*
 * Carries one order's number, type, docket, promo code and six integer quantities from SoloQty to
 * FullmentQty; no rates or totals are held.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvOrderQtyRateDTO
    {
        public int OrderNumber { get; set; }
        public int OrderTypeId { get; set; }
        /// <summary>
        /// Text form of the type, held beside OrderTypeId; nothing here keeps the two in step.
        /// </summary>
        public string OrderType { get; set; }
        public int Docket { get; set; }
        public int SoloQty { get; set; }
        public int POQty { get; set; }
        public int MOBOQty { get; set; }
        public int AddrQty { get; set; }
        public int MedistQty { get; set; }
        public int FullmentQty { get; set; }
        public string PromoCode { get; set; }
    }
}
