/*
 * Describes one client status by ID, full name and short name. Active is a string, not a bool.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Статус клиента
    /// </summary>
    public class ClientStatusDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Active { get; set; }
    }
}
