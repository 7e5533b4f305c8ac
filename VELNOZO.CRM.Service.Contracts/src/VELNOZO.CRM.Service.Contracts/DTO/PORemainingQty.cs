/*
 * Holds seven integer figures, Docket and OrderNum plus five quantities, as settable properties
 * with no validation; any figure left unassigned reads as zero.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class PORemainingQty
    {
        public int Docket { get; set; }
        public int OrderNum { get; set; }
        public int PrintQtyOnSelectedZones { get; set; }
        public int QtyPerDocket { get; set; }
        public int SelectedZonesQty { get; set; }
        public int SoloPOQtyPerDocket { get; set; }
        public int ZonesQtyPerDocket { get; set; }
    }
}
