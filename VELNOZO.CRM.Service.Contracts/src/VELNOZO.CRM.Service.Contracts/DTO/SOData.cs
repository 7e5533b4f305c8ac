using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// The three order lists are null until assigned and share SODetailsData1 elements.
    /// </summary>
    public class SOData
    {
        public SOClientData ClientData { get; set; }
        public List<SODetailsData1> DigOrdersData { get; set; }
        public List<SODetailsData1> InsOrdersData { get; set; }
        public List<SODetailsData1> MagOrdersData { get; set; }
    }
}
