/*
 * Holds one note: its text, a Color string, an int Angle, a position as double XPosition and
 * YPosition, the author's UserId, and a non-nullable TimeStamp.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class NoteDto
    {
        public int Angle { get; set; }
        public string Color { get; set; }
        public int Id { get; set; }
        public string Note { get; set; }
        public DateTime TimeStamp { get; set; }
        public int UserId { get; set; }
        public double XPosition { get; set; }
        public double YPosition { get; set; }
    }
}
