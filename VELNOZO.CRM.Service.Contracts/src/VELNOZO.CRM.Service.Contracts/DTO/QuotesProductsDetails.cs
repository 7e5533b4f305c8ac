using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QuotesProductsDetails
    {
        public int ID { get; set; }
        public bool IsChecked { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Non-nullable, so an unset price reads 0.
        /// </summary>
        public decimal Price { get; set; }
    }
}
