/*
 * Holds one row of print order data as flat properties, mixing text fields such as DocketNum,
 * Client and Size with integer quantities and a nullable decimal Panels.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    ///     A line of a print order's print (the columns of EnvPrintOrderPrint, the fields of PrintOrder.rdlc)
    /// </summary>
    public class PrintOrderPrintData
    {
        public string DocketNum { get; set; }
        public string Client { get; set; }
        public string Size { get; set; }
        public int NumUp { get; set; }
        /// <summary>
        /// Nullable, so a row can carry no panel value; an unset Panels reads null, not zero.
        /// </summary>
        public decimal? Panels { get; set; }
        public int QTY { get; set; }
        public string Mailing { get; set; }
        public string Camp { get; set; }
        /// <summary>
        /// A separate string from DocketNum; nothing here links the two.
        /// </summary>
        public string UserDocketNum { get; set; }
        /// <summary>
        /// The integer quantities from InsertQty to FullfillmentQty read zero when unset, so an
        /// unset quantity cannot be told apart from a real zero.
        /// </summary>
        public int InsertQty { get; set; }
        public int SoloQty { get; set; }
        public int POQty { get; set; }
        public int AddressQty { get; set; }
        public int MediaQty { get; set; }
        public int MOBOQty { get; set; }
        public int FullfillmentQty { get; set; }
        public string Folding { get; set; }
        public string RepName { get; set; }
        public string FoldSize { get; set; }
        public string FlatSize { get; set; }
        public string ArtNotes { get; set; }
    }
}
