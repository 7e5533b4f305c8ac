/*
 * Selects by int mailing_id, with panel, zone, campaign and fsa strings.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class EnvProdViewSelection
    {
        public int mailing_id { get; set; }
        public string panel { get; set; }
        public string zone { get; set; }
        public string campaign { get; set; }
        public string fsa { get; set; }
    }
}
