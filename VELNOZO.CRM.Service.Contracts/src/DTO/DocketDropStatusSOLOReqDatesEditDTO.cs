/*
 * Declares three data-only classes whose members are all public auto-properties, with no
 * validation, conversion or links between values. One carries ids, quantities, dates and status
 * flags for a docket drop, one a flat export row made mostly of text, and one a compact set of a
 * drop's status flags. Any property left unset keeps its type's default: strings are null, Int32
 * and int values are 0, bool values are false, and nullable values are null. Several members, such
 * as Docket, DropId and DropOnRunChecked, recur across the classes with the same type, so values
 * can be copied between them by name.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketDropStatusSoloReqDatesEditDTO
    {
        public Int32 ID { get; set; }
        public Int32 Docket { get; set; }
        public string DropId { get; set; }
        public Int32 SoloDropTypeId { get; set; }
        public string SoloDropType { get; set; }
        public Int32 SoloBookingQty { get; set; }
        public Int32 SoloDropQty { get; set; }
        /// <summary>
        /// Nullable, so a drop with no requested date holds null instead of DateTime.MinValue. The
        /// same holds for the other DateTime? members.
        /// </summary>
        public DateTime? SoloReqDate { get; set; }
        public Int32 SoloCampArea_id { get; set; }
        public string AreaName { get; set; }
        public Int32 UserId { get; set; }
        public string UserName { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? ShipDeadline { get; set; }
        /// <summary>
        /// Plain bool flags cannot tell "not set" from "false". A new instance reads every one of
        /// them as false.
        /// </summary>
        public bool DropAccApprMailChecked { get; set; }
        public bool DropOnRunChecked { get; set; }
        public bool DropPrinted { get; set; }
        public bool DropBinderyChecked { get; set; }
        public string DistributionTypeName { get; set; }
        public Int32 DistributionTypeId { get; set; }
        public string DistributionApprovalStatus { get; set; }
        public Int32 DistributionApprovalStatusId { get; set; }
        public DateTime? DropDistributionApprovalDate { get; set; }
        public bool DropADSChecked { get; set; } 
        public DateTime? DropSOMDate { get; set; } 
        public DateTime? DropShipDate { get; set; } 
        public DateTime? DropDeliveryDate { get; set; } 
        public string TrackingNumber { get; set; } 
        public string FileToPT { get; set; } 
        public string LogisticsNote { get; set; } 
        public Int32 POBookingQty { get; set; } 
        public Int32 MOBOBookingQty { get; set; }
        public Int32 SOMId { get; set; }
        public Int32 DocketEntryId { get; set; }
        public bool ArtApproved { get; set; }
        public bool DropSOMChecked { get; set; }
        public bool DropShippedChecked { get; set; }
        public bool DelVerChecked { get; set; }
        public string InductionMonth { get; set; }
        public string DropStatus { get; set; }
        public bool HasJiraId { get; set; }
        public string PrintVendor { get; set; }
        public bool  DropApprPrintApproved { get; set; }
        /// <summary>
        /// Each ...Str string sits beside a DateTime? with the same stem. They are separate
        /// properties, so setting SoloReqDate leaves SoloReqDateStr null unless the code filling
        /// this object sets it too.
        /// </summary>
        public string SoloReqDateStr { get; set; }
        public string DueDateStr { get; set; }
        public string ShipDeadlineStr { get; set; }
        public string DropSOMDateStr { get; set; }
        public string DropShipDateStr { get; set; }
        public string DropDeliveryDateStr { get; set; }
        /// <summary>
        /// Unlike the other flags in this class, this is bool?, so it holds three states: true,
        /// false and null, where null means no value was supplied.
        /// </summary>
        public bool? DropRecycled { get; set; }
        public bool DropDirectDepoted { get; set; }
      
    }
    
    /// <summary>
    /// Dates, money-like figures and statuses are typed as string here, so a row's values are
    /// already text. Only the quantities are int and the check flags bool.
    /// </summary>
    public class SoloDropViewDataExportDTO
    {
        public string JiraId { get; set; }
        public string EntryDate { get; set; }
        public string MailingCode { get; set; }
        public string InductionMonth { get; set; }

        /// <summary>
        /// int and Int32 are the same type, so this copies directly from the Docket properties of
        /// the other two classes.
        /// </summary>
        public int Docket {  get; set; }
        public string DropId { get; set; }
        public string DropStatus { get; set; }
        public string OrderStatus { get; set; }
        public string DropType { get; set; }
        public string ClientName { get; set; }
        public string ArtNotes { get; set; }
        public string AdSize { get; set; }
        public int CircPerDrop { get; set; }
        public string Area { get; set; }
        public string InhomeDate { get; set; }
        public string ArtDeadline { get; set; }
        public string TargetShipdate { get; set; }
        public bool ArtApprovalChecked { get; set; }
        public bool DropAccApprPrintChecked { get; set; }
        public bool DropAcctApprMailChecked { get; set; }

        public bool DropOnRunChecked { get; set; }
        public bool DropPrinted { get; set; }
        public bool DropADSChecked { get; set; }
        public bool DropSOMChecked { get; set; }
        public bool DropShippedChecked { get; set; }
        public bool DelVerChecked { get; set; }
        public string REP { get; set; }
        public string CSA { get; set; }
        public string DistType { get; set; }
        public string DistApprStatus { get; set; }
        public string DistNotes { get; set; }
        public string TransmittedDate { get; set; }
        public string Shipping { get; set; }
        public string GIS { get; set; }
        public string ArtworkRate { get; set; }
        public string SubTotal { get; set; }
        public string PrintVendor { get; set; }
        public string RunNumber { get; set; }
        public string VendorDocket { get; set; }
        public string UserDocket { get; set; }
        public string Banner { get; set; }
        public int TotalDocketQty { get; set; }
        /// <summary>
        /// Typed as object, so it can hold any value or null. Readers must test its runtime type
        /// before using it.
        /// </summary>
        public object CPContract { get; set; }
        public string AcctNotes { get; set; }
        public string DepositeDate { get; set; }
        public string TrackingNumber { get; set; }
        public string SOMNumber { get; set; }
        public bool Invoiced { get; set; }
        public string CustomQuote { get; set; }

    }



    /// <summary>
    /// Holds the approval and progress flags of one drop, alongside its distribution status, ad
    /// size, drop type id and quantity.
    /// </summary>
    public class DocketDropDTO
    {
        public Int32 Docket { get; set; }
        public string DropId { get; set; }
        public bool HasJiraId { get; set; }
        public bool ArtApprovalChecked { get; set; }
        public bool DropAccApprPrintChecked { get; set; }
        public bool DropAccApprMailChecked { get; set; }
        public bool DropAcctApprCreditChecked { get; set; }
        public bool DropOnRunChecked { get; set; }
        public bool DropPrinted { get; set; }
        public bool DropADSChecked { get; set; }
        public bool DropSOMChecked { get; set; }
        public bool DropShippedChecked { get; set; }
        public bool DelVerChecked { get; set; }
        /// <summary>
        /// The nullable flags hold true, false or null, while the plain bool flags above default to
        /// false. Code that combines them must treat null separately, for example with value ??
        /// false.
        /// </summary>
        public bool? DropCancelled { get; set; }
        public bool? DropTobeRecycled { get; set; }

        public bool? DropOnHold { get; set; }
        public bool? DropRecycled { get; set; }
        public Int32 DistributionApprovalStatusId { get; set; }
        public string DistributionApprovalStatus { get; set; }
        public string AdSize { get; set; }
        public Int32 SoloDropTypeId { get; set; }
        public Int32 SoloDropQty { get; set; }
        /// <summary>
        /// Nullable like the other end-of-life flags above, so an unset expiry state stays null
        /// rather than false.
        /// </summary>
        public bool? DropExpired { get; set; }
    }

}
