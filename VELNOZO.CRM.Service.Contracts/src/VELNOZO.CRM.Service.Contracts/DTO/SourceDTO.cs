/*
 * A selectable item made of display text, an integer id and a checked flag.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SourceDTO
    {
        public string Display { get; set; }
        public int ID { get; set; }
        public bool IsChecked { get; set; }
    }
}
