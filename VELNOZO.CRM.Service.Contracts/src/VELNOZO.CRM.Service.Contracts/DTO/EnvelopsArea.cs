/*
 * Holds one area with code, name, zone, division, campaign, tag and active text. Circulation is
 * nullable, but CirculationApt is a plain int that reads 0 when unset. IsChecked starts false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsArea
    {
        public string Active { get; set; }
        public string Campaign { get; set; }
        public int? Circulation { get; set; }
        public int CirculationApt { get; set; }
        public string Code { get; set; }
        public string Division { get; set; }
        public int Id { get; set; }
        public bool IsChecked { get; set; }
        public string Name { get; set; }
        public string Tag { get; set; }
        public string Zone { get; set; }
    }
}
