/*
 * One product made of an integer id, a name and a decimal price.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WebDigitalProducts
    {
        public int ID { get; set; }
        public decimal Price { get; set; }
        public string ProductName { get; set; }
    }
}
