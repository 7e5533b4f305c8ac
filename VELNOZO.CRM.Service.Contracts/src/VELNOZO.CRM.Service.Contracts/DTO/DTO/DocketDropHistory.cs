/*
 * Records one history entry for a drop on a docket: a status, its approval text, a user and a
 * time.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropHistory
{
    public int Docket { get; set; }
    public string DropId { get; set; }
    public string StatusName { get; set; }
    public string StatusApproved { get; set; }
    public int UserId { get; set; }
    public string UserName { get; set; }
    public DateTime? OperationDate { get; set; }
}
