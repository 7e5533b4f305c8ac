/*
 * Carries the editable keys and status of one envelope order mailing, without the display fields
 * of EnvelopeOrderMailingDTO.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvelopeOrderMailingEditDTO
{
    public int ID { get; set; }
    public int OrderNumber { get; set; }
    public int OrderEntryId { get; set; }
    public int DocketEntryId { get; set; }
    public int MailingId { get; set; }
    public string MailingCode { get; set; }
    public int Docket { get; set; }
    public string Status { get; set; }
}
