/*
 * Carries one solo drop for display: client, area, dockets, order, rep, vendor and shipping
 * details, a set of bool flags, and colour brushes for status. Many values come twice, once typed
 * and once as a string with the Str suffix. Nothing in the class keeps the two in step, so whoever
 * fills an instance must set both.
 */
using System;
using System.Windows.Media;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class SoloDropViewDataDTO
    {
        public string AcctNotes { get; set; }
        public string AdSize { get; set; }
        public string AreaName { get; set; }
        public bool ArtApprovalChecked { get; set; }
        public string ArtNotes { get; set; }
        public string ArtworkRateStr { get; set; }
        public string Banner { get; set; }
        public string BinderyInstruction { get; set; }
        public string CPContractNumber { get; set; }
        public string CSA { get; set; }
        public string ClientName { get; set; }
        public string ClientName2 { get; set; }
        public int ClientStatusId { get; set; }
        public int CoordId { get; set; }
        public string CustomQuote { get; set; }
        /// <summary>
        /// SolidColorBrush comes from WPF's System.Windows.Media, so this DTO needs that assembly.
        /// A brush that is not frozen belongs to the thread that created it and cannot be read from
        /// another thread.
        /// </summary>
        public SolidColorBrush DISTStatusColour { get; set; }
        public bool DelVerChecked { get; set; }
        public string DepositDateStr { get; set; }
        public string DistributionApprovalStatus { get; set; }
        /// <summary>
        /// Status, distribution type and drop type each come as an id and a name, for example
        /// DistributionTypeId and DistributionTypeName, and the two are set independently.
        /// </summary>
        public int DistributionApprovalStatusId { get; set; }
        public int DistributionTypeId { get; set; }
        public string DistributionTypeName { get; set; }
        public string DockStatus { get; set; }
        public int Docket { get; set; }
        public string DocketDropStatus { get; set; }
        public int DocketId1 { get; set; }
        public int DocketId2 { get; set; }
        public bool DropADSChecked { get; set; }
        public bool DropAccApprPrintChecked { get; set; }
        public bool DropAcctApprCreditChecked { get; set; }
        public bool DropAcctApprMailChecked { get; set; }
        public bool DropCancelled { get; set; }
        public int DropCounter { get; set; }
        public bool DropDirectDepotChecked { get; set; }
        /// <summary>
        /// DropId is a string while ID is an int; the two are separate values and neither is
        /// derived from the other.
        /// </summary>
        public string DropId { get; set; }
        public bool DropInvoiced { get; set; }
        public bool DropOnHold { get; set; }
        public bool DropOnRunChecked { get; set; }
        public bool DropPrinted { get; set; }
        public bool DropRecycled { get; set; }
        public bool DropSOMChecked { get; set; }
        public bool DropShippedChecked { get; set; }
        public bool DropTobeRecycled { get; set; }
        /// <summary>
        /// DueDate, ExpiryDate and ShipDeadline are nullable, but EntryDate and SoloReqDate are
        /// not, so an unset one of those two holds DateTime.MinValue.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public string DueDateStr { get; set; }
        public DateTime EntryDate { get; set; }
        public string EntryDateStr { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string ExpiryDateStr { get; set; }
        public string GISStr { get; set; }
        /// <summary>
        /// HasJiraId is stored on its own and is not computed from JiraId or JiraId2.
        /// </summary>
        public bool HasJiraId { get; set; }
        public int ID { get; set; }
        public string InductionMonth { get; set; }
        public string JiraId { get; set; }
        public string JiraId2 { get; set; }
        public int LeadId { get; set; }
        public int LeadId2 { get; set; }
        public string LogisticsNotes { get; set; }
        public string MailingCode { get; set; }
        public int MailingId { get; set; }
        public int OrderNumber { get; set; }
        public string OrderStatus { get; set; }
        public string OrderType { get; set; }
        public string PrintVendor { get; set; }
        public string PromoCode { get; set; }
        public string REP { get; set; }
        public int REPId { get; set; }
        public string RunNumber { get; set; }
        public string SOMDateStr { get; set; }
        public string SOMNumber { get; set; }
        public DateTime? ShipDeadline { get; set; }
        public string ShipDeadlineStr { get; set; }
        public string ShippingStr { get; set; }
        public int SoloCampArea_id { get; set; }
        public int SoloDropQty { get; set; }
        public string SoloDropType { get; set; }
        public int SoloDropTypeId { get; set; }
        public DateTime SoloReqDate { get; set; }
        public string SoloReqDateStr { get; set; }
        public SolidColorBrush StatusColour { get; set; }
        public string StatusTooltip { get; set; }
        public int StockId { get; set; }
        /// <summary>
        /// SubTotal is a decimal and TotalDocketQty an int; their Str twins are plain strings set
        /// separately, not produced from them.
        /// </summary>
        public decimal SubTotal { get; set; }
        public string SubTotalStr { get; set; }
        public int TotalDocketQty { get; set; }
        public string TotalDocketQtyStr { get; set; }
        public string TrackingNumber { get; set; }
        public string UserDocket { get; set; }
        public string VendorDocket { get; set; }
    }
}
