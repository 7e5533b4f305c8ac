using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoordViewDataDTO
    {
        public bool ApprovalToPrint { get; set; }
        public bool ArtApproved { get; set; }
        public bool Bindery { get; set; }
        public bool CRReceived { get; set; }
        public bool CRRevisioned { get; set; }
        public bool CreativeComplete { get; set; }
        public int? Docket { get; set; }
        public bool OnProofed { get; set; }
        public bool Printing { get; set; }
        public bool SToPrint { get; set; }
        public string TypeData { get; set; }
    }
}
