/*
 * Holds general docket fields: customer, coordinator, sales rep, art notes and contract text, plus
 * ints for DocketID, LeadId and ClientStatusId.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketGeneralDTO
    {
        public string ArtNotes { get; set; }
        public string CPContractN { get; set; }
        public int ClientStatusId { get; set; }
        public string Coordinator { get; set; }
        public string Customer { get; set; }
        public int DocketID { get; set; }
        public int LeadId { get; set; }
        public string SalesRep { get; set; }
    }
}
