using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBFileDto
    {
        /// <summary>
        /// File is plain text; nothing here limits its length or content.
        /// </summary>
        public string File { get; set; }
    }
}
