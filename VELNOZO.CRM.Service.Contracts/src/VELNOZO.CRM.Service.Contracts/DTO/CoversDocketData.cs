/*
 * Holds one flat cover-docket row: client, coordinator, rep, division, zone, location and mailing
 * name, with notes, instructions and sheets as strings. CoverID, QTY, docketnum and mailing_id are
 * plain ints. Every member is a settable auto-property with no logic, so the ints read 0 and the
 * strings null until assigned.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class CoversDocketData
    {
        public string AcctNotes { get; set; }
        public string Appr { get; set; }
        public string Client { get; set; }
        public string Coord { get; set; }
        public string Cover { get; set; }
        public int CoverID { get; set; }
        public string Div { get; set; }
        public int QTY { get; set; }
        public string REP { get; set; }
        public string active { get; set; }
        public string art_notes { get; set; }
        public int docketnum { get; set; }
        public string instr { get; set; }
        public string location { get; set; }
        public int mailing_id { get; set; }
        public string mailing_name { get; set; }
        public string name { get; set; }
        public string sheets { get; set; }
        public string zone { get; set; }
    }
}
