/*
 * Pairs an integer ID with its Desc text.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class MeetingResDTO
    {
        public string Desc { get; set; }
        public int ID { get; set; }
    }
}
