/*
 * Carries one row of a coords list: company, contact, address, city and phone, with the rep, coord
 * and DigCoord assigned to it, and its stage, status and last-activity text. IsChecked marks
 * selected rows.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Заполнить grdCoords
    /// </summary>
    public class CoordsDTO
    {
        public int ID { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Addr { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string REP { get; set; }
        public string Coord { get; set; }
        public string DigCoord { get; set; }
        public bool IsChecked { get; set; }
        public string Stage { get; set; }
        public string Status { get; set; }
        public string last_activity { get; set; }
    }
}
