/*
 * Holds a docket number with its list of MailingsStatus entries. The list is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketsDataByMailings
    {
        public int DocketNum { get; set; }
        public List<MailingsStatus> LStatus { get; set; }
    }
}
