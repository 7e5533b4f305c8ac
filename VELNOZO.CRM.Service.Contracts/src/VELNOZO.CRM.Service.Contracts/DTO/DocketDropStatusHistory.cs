/*
 * Groups several status name and value pairs under one docket, drop, user and time, with
 * StatusNameValuePair as the list's item type.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class DocketDropStatusHistory
{
    public int Docket { get; set; }
    public string DropId { get; set; }
    public string DataType { get; set; }
    public int UserId { get; set; }
    public string UserName { get; set; }
    public DateTime? OperationDate { get; set; }
    /// <summary>
    /// Not initialised, so the list is null until a caller assigns one.
    /// </summary>
    public List<StatusNameValuePair> StatusNameValues { get; set; }
}

public class StatusNameValuePair
{
    public string StatusName { get; set; }
    public string StatusValue { get; set; }
}
