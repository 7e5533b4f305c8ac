/*
 * Describes one stage by ID and name, with a separate string Key.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Статус компаний
    /// </summary>
    public class StagesDto
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
    }
}
