/*
 * Declares a class with no members, so an instance holds no data.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class LeadSourcesDetailsDTO
    {
    }
}
