/*
 * An id and a name with a decimal sales subtotal.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebSalesByTeam
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public decimal SubTotal { get; set; }
    }
}
