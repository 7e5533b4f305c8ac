/*
 * Holds one sale row: company, rep, contract date and decimal subtotal, plus name and display
 * text. Contractdate cannot be null and defaults to DateTime.MinValue.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Для формирования книги contest
    /// </summary>
    public class contest
    {
        public string Companyname {get; set;}
        public DateTime Contractdate {get; set;}          
        public string Rep {get; set;}              
        public decimal Subtotal {get; set;}
        public string Name {get; set;}
        public string Display { get; set; }                   
    }
}
