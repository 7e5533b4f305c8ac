/*
 * A Parameter label with an integer quantity and a decimal subtotal.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBPipeDTO
    {
        public string Parameter { get; set; }
        public int QTY { get; set; }
        public decimal SubTotal { get; set; }
    }
}
