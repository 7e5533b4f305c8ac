/*
 * Holds the editable schedule of one mailing for a campaign and panel: sign-off, inserting and
 * mailing dates, an issue number and an active flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvReleaseScheduleEditDTO
{
    public int ID { get; set; }
    public int MailingYear { get; set; }
    public int MailingID { get; set; }
    public string Campaign { get; set; }
    public string Panel { get; set; }
    public DateTime? E_SignOff { get; set; }
    public DateTime? I_SignOff { get; set; }
    public DateTime? InsetingDate { get; set; }
    public DateTime? MailinggDate { get; set; }
    /// <summary>
    /// IssueNum is nullable, so a missing issue is null rather than 0.
    /// </summary>
    public int? IssueNum { get; set; }
    public bool Activated { get; set; }
}
