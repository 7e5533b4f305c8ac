/*
 * Holds a drop's three approval flags by docket and drop id; same shape as
 * ValidationOnDocketApprovalDTO.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class OutputViewValidateDTO
    {
        public int Docket { get; set; }
        public string DropId { get; set; }
        public bool ArtApproved { get; set; }
        public bool ApprovedToPrint { get; set; }
        public bool ApprovedToMail { get; set; }
    }
}
