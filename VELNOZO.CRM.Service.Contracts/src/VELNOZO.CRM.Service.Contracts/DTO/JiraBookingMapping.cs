/*
 * Holds a PublicationId with its short names, a Campaign, a DataType and an OrderTypeIdList.
 * OrderTypeIdList is a single string rather than a collection, so any list inside it must be split
 * by the reader.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class JiraBookingMapping
    {
        public string Campaign { get; set; }
        public string DataType { get; set; }
        public int Id { get; set; }
        public string JiraPublicationShortName { get; set; }
        public string OrderTypeIdList { get; set; }
        public string ProductShortName { get; set; }
        public int PublicationId { get; set; }
    }
}
