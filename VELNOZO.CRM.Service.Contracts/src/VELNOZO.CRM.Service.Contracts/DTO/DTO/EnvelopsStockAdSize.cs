/*
 * Pairs an ad size description and size with an IsChecked selection flag.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvelopsStockAdSize
{
    public int Id { get; set; }
    public string Description { get; set; }
    public string Size { get; set; }
    public bool IsChecked { get; set; }
}
