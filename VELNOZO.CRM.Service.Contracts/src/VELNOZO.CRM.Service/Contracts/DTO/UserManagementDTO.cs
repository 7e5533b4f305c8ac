/*
 * Defines five small lookup records: category groups, categories within a group, pages for access,
 * industry categories by code, and booking types. The Active and IsDef flags are strings, while
 * IsChecket on categories and pages is a bool. CategsDTO points to its group through the int
 * Group. IndustryCategsDTO is keyed by a string Code rather than an int ID.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Дополнительные параметры для CompanySettings
    /// </summary>
    public class CategoryGroupDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Active { get; set; }
    }

    /// <summary>
    /// Дополнительные параметры для CompanySettings
    /// </summary>
    public class CategsDTO
    {
        public int Group { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Active { get; set; }
        public bool IsChecket { get; set; }
        /// <summary>
        /// KeyWord is a plain string that IndustryCategsDTO also carries.
        /// </summary>
        public string KeyWord { get; set; }
    }

    /// <summary>
    /// Доступ к страницам
    /// </summary>
    public class PagesRequestDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsChecket { get; set; }
    }

    /// <summary>
    /// IndustryCategsDTO
    /// </summary>
    public class IndustryCategsDTO
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string KeyWord { get; set; }
    }

    /// <summary>
    /// BookingTypeDTO
    /// </summary>
    public class BookingTypeDTO
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string IsDef { get; set; }
    }
}
