using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SOMEDTO
    {
        public string Banner { get; set; }
        public int Circulation { get; set; }
        public string CustRef { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime? DateDeposit { get; set; }
        public DateTime? DateInhome { get; set; }
        public DateTime? DateInvoice { get; set; }
        public DateTime? DateShipping { get; set; }
        public DateTime? DateTX { get; set; }
        public string Err { get; set; }
        public DateTime? ExDateInHome { get; set; }
        public string FileToPT { get; set; }
        /// <summary>
        /// ID and id differ only in case, so they are two separate properties; any name matching
        /// that ignores case cannot tell them apart.
        /// </summary>
        public string ID { get; set; }
        public bool IsChecked { get; set; }
        public int Key { get; set; }
        public string LogisticsNote { get; set; }
        public string Name { get; set; }
        public bool NoDocket { get; set; }
        /// <summary>
        /// QTYDelivered and QTYOrdered are separate ints that read zero when unset; nothing here
        /// compares them.
        /// </summary>
        public int QTYDelivered { get; set; }
        public int QTYOrdered { get; set; }
        public string SOM { get; set; }
        public string TrackingNumber { get; set; }
        public string Type { get; set; }
        public string User { get; set; }
        /// <summary>
        /// Void is text, not a bool, unlike IsChecked and NoDocket.
        /// </summary>
        public string Void { get; set; }
        public string id { get; set; }
        public int mailing_id { get; set; }
    }
}
