/*
 * Pairs a header's integer id with the client name, nothing more.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ClientNameHeaderDTO
    {
        public int HeaderId { get; set; }
        public string ClientName { get; set; }
    }
}
