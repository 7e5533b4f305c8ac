/*
 * Holds one drop of a docket: the docket and drop quantities, a string DropId, type and area ids,
 * and a nullable InHomeDate.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketDrop
    {
        public int Docket { get; set; }
        public int DocketQty { get; set; }
        public string DropId { get; set; }
        public int DropQty { get; set; }
        public int DropTypeId { get; set; }
        public DateTime? InHomeDate { get; set; }
        public int SoloAreaId { get; set; }
    }
}
