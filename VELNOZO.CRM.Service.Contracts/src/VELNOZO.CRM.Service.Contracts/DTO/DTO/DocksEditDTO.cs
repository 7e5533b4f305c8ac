/*
 * Holds a docket's editable finishing choices as ids paired with string counts, with no logic.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocksEditDTO
{
    public int Docket { get; set; }
    public int UserId { get; set; }
    public string CustomQuote { get; set; }
    public int FoldingId { get; set; }
    public int PerfId { get; set; }
    public string PerfTimes { get; set; }
    public int ScoreId { get; set; }
    public string ScoreTimes { get; set; }
}
