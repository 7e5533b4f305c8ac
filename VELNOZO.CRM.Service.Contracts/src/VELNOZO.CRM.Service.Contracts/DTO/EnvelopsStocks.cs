/*
 * Holds one stock entry: an integer Id plus free-text Description and Size.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvelopsStocks
    {
        public string Description { get; set; }
        public int Id { get; set; }
        public string Size { get; set; }
    }
}
