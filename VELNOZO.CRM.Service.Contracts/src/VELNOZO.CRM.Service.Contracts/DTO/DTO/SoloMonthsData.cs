/*
 * Pairs a run number with its docket data, held as a single string.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class SoloMonthsData
{
    public string RunNumber { get; set; }
    public string DocketData { get; set; }
}
