/*
 * Pairs a status ID with its name and carries nothing more.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Статус компаний
    /// </summary>
    public class StatusesDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
