/*
 * Holds a user's settings, which here consist of a list of QBFileDto entries.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class UserSettingDto
    {
        public List<QBFileDto> QuickBooks { get; set; }
    }
}
