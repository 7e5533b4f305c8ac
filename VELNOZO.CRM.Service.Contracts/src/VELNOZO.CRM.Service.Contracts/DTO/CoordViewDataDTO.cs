using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// A docket row of the coordinator view: Docket and TypeData as SQLUtils.GetCoordView returns them; the statuses from the
    /// docket's last status row (SQLUtils.GetDockStatusByDocket: CreativeReceived -> CRReceived, CreativeRevision -> CRRevisioned,
    /// CreativeCompleted -> CreativeComplete, OnProof -> OnProofed, Approved -> ArtApproved, ApprToPrint -> ApprovalToPrint,
    /// Printing, Bindery, SToPrint), mapped by ClientListController (OrderRows.CoordRows).
    /// </summary>
    public class CoordViewDataDTO
    {
        public bool ApprovalToPrint { get; set; }
        public bool ArtApproved { get; set; }
        public bool Bindery { get; set; }
        public bool CRReceived { get; set; }
        public bool CRRevisioned { get; set; }
        public bool CreativeComplete { get; set; }
        /// <summary>
        /// Docket is the only nullable field; every status flag reads false unless set.
        /// </summary>
        public int? Docket { get; set; }
        public bool OnProofed { get; set; }
        public bool Printing { get; set; }
        public bool SToPrint { get; set; }
        public string TypeData { get; set; }
    }
}
