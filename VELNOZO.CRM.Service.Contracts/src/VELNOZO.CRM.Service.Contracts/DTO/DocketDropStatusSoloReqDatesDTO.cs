/*
 * Gathers the status of one docket drop: booking and drop quantities, its requested, due, ship
 * deadline, SOM, ship, delivery and expiry dates, checkpoint flags, distribution approval,
 * tracking and logistics text, plus display values. Each DateTime? is null when that step has no
 * date. Several dates have a matching Str property that is set separately, so changing one leaves
 * the other as it was. Names and ids for the distribution type and approval status are likewise
 * stored side by side with nothing linking them.
 */
namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketDropStatusSoloReqDatesDTO
    {
        public int ID { get; set; }
        public int Docket { get; set; }
        public string DropId { get; set; }
        public int SoloDropTypeId { get; set; }
        public string SoloDropType { get; set; }
        public int SoloBookingQty { get; set; }
        public int SoloDropQty { get; set; }
        public System.DateTime? SoloReqDate { get; set; }
        public int SoloCampArea_id { get; set; }
        public string AreaName { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public System.DateTime? OperationDate { get; set; }
        public System.DateTime? DueDate { get; set; }
        public System.DateTime? ShipDeadline { get; set; }
        /// <summary>
        /// Plain bool checkpoints start false, so a new instance reads with every checkpoint unset.
        /// </summary>
        public bool DropAccApprMailChecked { get; set; }
        public bool DropOnRunChecked { get; set; }
        public bool DropPrinted { get; set; }
        public bool DropBinderyChecked { get; set; }
        public string DistributionTypeName { get; set; }
        public int DistributionTypeId { get; set; }
        public string DistributionApprovalStatus { get; set; }
        public int DistributionApprovalStatusId { get; set; }
        public System.DateTime? DropDistributionApprovalDate { get; set; }
        public bool DropADSChecked { get; set; }
        public System.DateTime? DropSOMDate { get; set; }
        public System.DateTime? DropShipDate { get; set; }
        public System.DateTime? DropDeliveryDate { get; set; }
        public string TrackingNumber { get; set; }
        public string FileToPT { get; set; }
        public string LogisticsNote { get; set; }
        public int POBookingQty { get; set; }
        public int MOBOBookingQty { get; set; }
        public int SOMId { get; set; }
        public int DocketEntryId { get; set; }
        public bool ArtApproved { get; set; }
        public bool DropSOMChecked { get; set; }
        public bool DropShippedChecked { get; set; }
        public bool DelVerChecked { get; set; }
        public string InductionMonth { get; set; }
        public string DropStatus { get; set; }
        public bool HasJiraId { get; set; }
        public string PrintVendor { get; set; }
        public bool DropApprPrintApproved { get; set; }
        public string SoloReqDateStr { get; set; }
        public string DueDateStr { get; set; }
        public string ShipDeadlineStr { get; set; }
        public string DropSOMDateStr { get; set; }
        public string DropShipDateStr { get; set; }
        public string DropDeliveryDateStr { get; set; }
        /// <summary>
        /// Fully qualified WPF brush for status display; it ties this type to the WPF media
        /// assembly.
        /// </summary>
        public System.Windows.Media.SolidColorBrush StatusColour { get; set; }
        public string StatusTooltip { get; set; }
        /// <summary>
        /// Nullable flags, like CanRecycled below: null differs from false, so code reading them
        /// must handle three states.
        /// </summary>
        public bool? DropCancelled { get; set; }
        public bool? DropTobeRecycled { get; set; }
        public bool? DropOnHold { get; set; }
        public bool? DropRecycled { get; set; }
        public bool? CanRecycled { get; set; }
        public string AdSize { get; set; }
        public int DropCounter { get; set; }
        /// <summary>
        /// The setter is internal, so only code in this assembly can set it; outside callers can
        /// only read it, and it stays false unless set here.
        /// </summary>
        public bool PrintandHold { get; internal set; }
        public System.DateTime? ExpiryDate { get; set; }
        public bool? NoExpiryDate { get; set; }
        public bool DropDirectDepoted { get; set; }
    }
}
