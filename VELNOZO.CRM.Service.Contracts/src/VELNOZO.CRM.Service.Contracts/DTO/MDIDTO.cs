/*
 * Holds an ID and a Name with an IsChecked flag that starts as false.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MDIDTO
    {
        public int ID { get; set; }
        public bool IsChecked { get; set; }
        public string Name { get; set; }
    }
}
