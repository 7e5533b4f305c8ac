/*
 * Carries one client record as a flat set of fields: contact and address data, art contact
 * details, lead and call-in sources, rep and status assignment, tag, tier, coordinates, division
 * and language. Several IDs and dates are nullable, so null means not set. Others, such as id,
 * archive_id and callinsourceid, are plain ints that default to zero.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Сведения о счетах и адресах
    /// </summary>
    public class ClientDetailsDto
    {        
        /// <summary>
        /// active is a string flag, as Active is in ClientStatusDto, not a bool.
        /// </summary>
        public string active {get; set;}
        public string address {get; set;}
        public int archive_id {get;set;}
        public int? area {get; set;}
        public string artemail {get; set;}
        public string artname {get; set;}
        public string artNotes {get; set;}
        public string artphone {get; set;}
        public int callinsourceid {get; set;}
        public string category {get; set;}
        public int categorygroupid {get; set;}
        public string city {get;set;}
        public DateTime? clientdate {get; set;}
        public DateTime? date_assigned {get; set;}
        public string companyname { get; set; }
        public string contactname {get; set;}
        public DateTime? datelogged { get; set; }
        public string email { get; set; }
        public string email2 { get; set; }
        public string fax { get; set; }
        public int id { get; set; }
        public int? leadsource { get; set; }
        /// <summary>
        /// leadsourcedisplay is a nullable int, unlike the string display fields CallInDisp and
        /// SourceDisp.
        /// </summary>
        public int? leadsourcedisplay { get; set; }
        public int? loggedby { get; set; }
        public DateTime? meetingdatetime { get; set; }
        public string phone1 { get; set; }
        public string phone2 { get; set; }
        public string postalcode { get; set; }
        public string province  { get; set; }
        public string rep { get; set; }
        public string submit { get; set; }
        public string website { get; set; }
        public int? clientStatusId { get; set; }
        public string clientStatus  { get; set; }
        public string CallInDisp { get; set; }
        public string SourceDisp { get; set; }
        /// <summary>
        /// LastActivity and LastOrder each have a string form and a nullable DateTime form, and the
        /// class does not keep the two in step; each is set on its own.
        /// </summary>
        public string LastActivity { get; set; }
        public string LastOrder { get; set; }
        public DateTime? LastActivityAsDate { get; set; }
        public DateTime? LastOrderAsDate { get; set; }
        public string ExternalReference { get; set; }
        /// <summary>
        /// IsChecked is a plain bool, false by default, that marks a selected row.
        /// </summary>
        public bool IsChecked { get; set; }
        public string CustomNum { get; set; }
        public string TagName { get; set; }
        public string ARC { get; set; }
        public string Tier { get; set; }
        public string coord { get; set; }
        public string Division { get; set; }
        public string language { get; set; }
    }
}
