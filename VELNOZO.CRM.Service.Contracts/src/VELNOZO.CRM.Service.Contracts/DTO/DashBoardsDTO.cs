/*
 * Plain data shapes for lookup lists, digital-month selections and drill-down report rows. They
 * only hold values; CustomerLookupDTO alone adds behaviour, showing its Name when turned into
 * text.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// ID is a string here, while the other lookup types use int IDs.
    /// </summary>
    public class BillTermsDTO
    {
        public string ID { get; set; }

        public string Name { get; set; }
    }
    public class CustomerLookupDTO
    {
        public int ID { get; set; }

        public string Name { get; set; }
        /// <summary>
        /// Returning Name makes list controls and string formatting show the customer's name; it
        /// yields null when Name is unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }


    }
    public class DashBoardsDTO
    {
    }
    public class DigitalProductDTO
    {
    }
    public class OrderStat
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }

    public class OrderCancelledReason
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
    public class OrderModificationReason
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
    /// <summary>
    /// The month is held as text, as a number and as a numeric string. Nothing here keeps these
    /// forms in step, so whoever fills the object must set all of them.
    /// </summary>
    public class DigitalMonths
    {
        public string Year { get; set; }
        public string Month { get; set; }
        public int Month_Num { get; set; }
        public string Disp { get; set; }
        public bool IsChecked { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        public decimal Fee { get; set; }
        public string Month_Num_Str { get; set; }
        public int ProductID { get; set; }
        public string ProductSTR { get; set; }
    }

    /// <summary>
    /// Nearly every numeric field is nullable, so a report row can leave any amount or identifier
    /// blank rather than showing zero.
    /// </summary>
    public class DrillDataDTO
    {

        public int? Tracking { get; set; }
        public int? Contract { get; set; }
        public string Mailing { get; set; }
        public decimal? Circulation { get; set; }
        public decimal? Rate { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? GST { get; set; }
        public decimal? Total { get; set; }
        public string PaymentType { get; set; }
        public string AdSize { get; set; }
        public string Page { get; set; }

        public string Month { get; set; }
        public int? Year { get; set; }
        public string Name { get; set; }

        public string Division { get; set; }
        public string Rep { get; set; }
        public string RepName { get; set; }

    }



}
