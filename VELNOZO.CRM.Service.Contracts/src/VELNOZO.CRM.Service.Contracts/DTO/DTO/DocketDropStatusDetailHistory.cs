/*
 * Flat form of one drop status history entry, with a single status name and value per row.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropStatusDetailHistory
{
    /// <summary>
    /// Docket is a string here but an int in DocketDropStatusHistory, so moving data between them
    /// needs a parse or format.
    /// </summary>
    public string Docket { get; set; }
    public string DropId { get; set; }
    public string DataType { get; set; }
    public int UserId { get; set; }
    public string UserName { get; set; }
    public DateTime? OperationDate { get; set; }
    public string StatusName { get; set; }
    public string StatusValue { get; set; }
    public bool HidingField { get; set; }
}
