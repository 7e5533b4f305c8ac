/*
 * Declares a data class in the DTO namespace that has no properties or methods.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ARViewDTO
    {
        
    }
}
