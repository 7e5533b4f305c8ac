/*
 * Holds one batch line as plain settable properties, almost all strings, with no parsing or
 * checks.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class BatchLnes
    {
        public bool IsExists { get; set; }
        public string adsize { get; set; }
        public string adsizedesc { get; set; }
        public string circulation { get; set; }
        public string displaycode { get; set; }
        public string gst { get; set; }
        /// <summary>
        /// id and lead_id are strings here, so comparing them with int ids needs a conversion by
        /// the caller.
        /// </summary>
        public string id { get; set; }
        public string lead_id { get; set; }
        public bool mapErr { get; set; }
        public string page { get; set; }
        public string pagerequest { get; set; }
        public string rate { get; set; }
        public string sh_id { get; set; }
        public string subtotal { get; set; }
        public string total { get; set; }
        public string type { get; set; }
    }
}
