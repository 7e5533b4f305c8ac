/*
 * An entry made of an integer id, a name and a description text.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class WEBContactDetaildDropBoxesListData
    {
        public string Description { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
