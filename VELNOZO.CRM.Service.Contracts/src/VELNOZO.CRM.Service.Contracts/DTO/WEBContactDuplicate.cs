/*
 * A flag plus a list of WEBContactDuplicateDetails; the flag is stored, not derived from the list.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBContactDuplicate
    {
        public bool IsDuplicates { get; set; }
        public List<WEBContactDuplicateDetails> ListDuplicates { get; set; }
    }
}
