/*
 * Pairs a record Id with an order number.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class OrderNumberDTO
{
    public int Id { get; set; }
    public int OrderNumber { get; set; }
}
