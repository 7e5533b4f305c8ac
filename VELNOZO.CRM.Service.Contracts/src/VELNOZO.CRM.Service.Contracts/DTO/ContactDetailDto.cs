/*
 * Holds one contact record as plain settable properties with no logic: strings for the text
 * fields, ints for ids and codes, and non-nullable DateTime values.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class ContactDetailDto
    {
        /// <summary>
        /// Active is a string, not a bool, so its values are whatever the source stores.
        /// </summary>
        public string Active { get; set; }
        public string Address { get; set; }
        public int ArchiveId { get; set; }
        public int Area { get; set; }
        public string ArtNotes { get; set; }
        public string Artemail { get; set; }
        public string Artname { get; set; }
        public string Artphone { get; set; }
        public string CallInDisp { get; set; }
        public int Callinsourceid { get; set; }
        public string Category { get; set; }
        public int Categorygroupid { get; set; }
        public string City { get; set; }
        public string ClientStatus { get; set; }
        /// <summary>
        /// Clientdate, Datelogged and Meetingdatetime are non-nullable, so an unset one reads as
        /// DateTime.MinValue rather than null; a caller checking for no date must test that value.
        /// </summary>
        public DateTime Clientdate { get; set; }
        public string Companyname { get; set; }
        public string Contactname { get; set; }
        public DateTime Datelogged { get; set; }
        public string Display { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public string ExternalReference { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// Id, Area, ArchiveId and the other int fields read as 0 when not set.
        /// </summary>
        public int Id { get; set; }
        public bool IsSelected { get; set; }
        public int Leadsource { get; set; }
        public int Leadsourcedisplay { get; set; }
        public int Loggedby { get; set; }
        public DateTime Meetingdatetime { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Postalcode { get; set; }
        public string Province { get; set; }
        public string Rep { get; set; }
        public string SourceDet { get; set; }
        public string Submit { get; set; }
        public string Website { get; set; }
    }
}
