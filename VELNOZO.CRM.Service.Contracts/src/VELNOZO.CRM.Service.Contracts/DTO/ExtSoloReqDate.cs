/*
 * Holds an ID, a SoloQTY count and a SoloReqDate kept as a string, not a DateTime.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ExtSoloReqDate
    {
        public int ID { get; set; }
        public int SoloQTY { get; set; }
        public string SoloReqDate { get; set; }
    }
}
