/*
 * Holds one print order with its client, supplier, stock, sheet and docket details, counts and
 * dates. DateCreated, DateModified, DateOrdered, DateReceived and DateToShip are nullable.
 * CurrInv, GlobalPrinted, GlobalTotal, NumUp, QtyPerDocket, QtyPerDocketOrdered and SheetCount are
 * plain ints that read 0 when unset. DocketNum is a string here, unlike the nullable int DocketNum
 * of DocketProdView and EnvelopsOrder.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvPrintOrderViewData
    {
        public string Addr { get; set; }
        public string Campaign { get; set; }
        public string Client { get; set; }
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public int CurrInv { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
        public DateTime? DateOrdered { get; set; }
        public DateTime? DateReceived { get; set; }
        public DateTime? DateToShip { get; set; }
        public string DockStatus { get; set; }
        public string DocketNum { get; set; }
        public string EMail { get; set; }
        public string FMailing { get; set; }
        public string FormNumber { get; set; }
        public int GlobalPrinted { get; set; }
        public int GlobalTotal { get; set; }
        public string Location { get; set; }
        public string Mailings { get; set; }
        public string Notes { get; set; }
        public int NumUp { get; set; }
        public int OrderID { get; set; }
        /// <summary>
        /// Panel is a string and Panels a nullable decimal, and the class does not derive one from
        /// the other.
        /// </summary>
        public string Panel { get; set; }
        public decimal? Panels { get; set; }
        public string Phone { get; set; }
        public string PrintStock { get; set; }
        public string PrintStockRep { get; set; }
        /// <summary>
        /// Printed is a string, as in DocketProdView.
        /// </summary>
        public string Printed { get; set; }
        public int QtyPerDocket { get; set; }
        public int QtyPerDocketOrdered { get; set; }
        public string REP { get; set; }
        public string RunNumber { get; set; }
        public int SheetCount { get; set; }
        public string SheetSize { get; set; }
        public string Size { get; set; }
        public string Supplier { get; set; }
        public string SupplierContact { get; set; }
        public string Type { get; set; }
        public string UserDocketNum { get; set; }
        public string VendorDocket { get; set; }
    }
}
