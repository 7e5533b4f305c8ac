/*
 * Holds one default WEBContactDetaildDropBoxesListData entry alongside a list of such entries.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBClientDropBoxesData
    {
        public WEBContactDetaildDropBoxesListData DefaultData { get; set; }
        public List<WEBContactDetaildDropBoxesListData> List { get; set; }
    }
}
