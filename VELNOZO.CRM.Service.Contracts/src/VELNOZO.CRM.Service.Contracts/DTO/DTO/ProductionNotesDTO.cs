/*
 * Holds four note fields, each declared nullable so an absent note is explicitly null.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class ProductionNotesDTO
{
    public string? ArtNotes { get; set; }
    public string? DistNotes { get; set; }
    public string? AcctNotes { get; set; }
    public string? TrackingNumber { get; set; }
}
