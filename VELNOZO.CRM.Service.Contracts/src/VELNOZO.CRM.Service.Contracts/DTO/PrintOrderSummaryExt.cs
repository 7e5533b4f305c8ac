using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Same names and types as the matching fields of PrintOrderPrintData. Campaign here
    /// corresponds to Camp there, so a rename on one side breaks matching by name.
    /// </summary>
    public class PrintOrderSummaryExt
    {
        public int AddressQty { get; set; }
        public string ArtNotes { get; set; }
        public string Campaign { get; set; }
        public string FlatSize { get; set; }
        public string FoldSize { get; set; }
        public string Folding { get; set; }
        public int FullfillmentQty { get; set; }
        public int InsertQty { get; set; }
        public int MOBOQty { get; set; }
        public int MediaQty { get; set; }
        public int POQty { get; set; }
        public string RepName { get; set; }
        public int SoloQty { get; set; }
    }
}
