/*
 * Links a stock to a sheet count, with IsDefault kept as a string and IsNew as an int rather than
 * bools.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PrintStockSheetCount
    {
        public int ID { get; set; }
        public int StockID { get; set; }
        public string StockName { get; set; }
        public string SheetCount { get; set; }
        public string IsDefault { get; set; }
        public int IsNew { get; set; }
    }
}
