namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Declares a data class that has no properties or methods.
    /// </summary>
    public class CoordViewDTO
    {
        
    }
}
