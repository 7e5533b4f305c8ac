/*
 * Holds a folding option: an integer ID, a Name, and Def and Sizes text.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class FoldingDTO
    {
        public string Def { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Sizes { get; set; }
    }
}
