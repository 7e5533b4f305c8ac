namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Для сохранения данных книги Cover order
    /// </summary>
    public class CoverOrderData
    {
        /// <summary>
        /// All three ids are strings, so convert them before any numeric use.
        /// </summary>
        public string zone_id { get; set; }
        public string mailing_id  { get; set; }
        public string cover_id { get; set; }
    }
}
