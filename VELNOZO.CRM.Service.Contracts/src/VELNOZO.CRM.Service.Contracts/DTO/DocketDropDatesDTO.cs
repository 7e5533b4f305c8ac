/*
 * Describes one drop of a docket: its type, quantity, requested, due and expiry dates, area,
 * related ids, status flags and display values. Stored data sits beside presentation values, a WPF
 * brush and preformatted date strings, which callers must fill and keep in step; nothing here
 * derives one from another.
 */
using System.Windows.Media;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class DocketDropDatesDTO
    {
        public int ID { get; set; }
        public int Docket { get; set; }
        public string DropId { get; set; }
        public int SoloDropTypeId { get; set; }
        public string SoloDropType { get; set; }
        public int SoloDropQty { get; set; }
        public System.DateTime? SoloReqDate { get; set; }
        public int SoloCampArea_id { get; set; }
        public string AreaName { get; set; }
        public int SOMId { get; set; }
        public int DocketEntryId { get; set; }
        public string InductionMonth { get; set; }
        public System.DateTime? DueDate { get; set; }
        public int POId { get; set; }
        public int MailingId { get; set; }
        /// <summary>
        /// These nullable flags have three states, true, false and null, so a test for false does
        /// not catch null.
        /// </summary>
        public bool? DropCancelled { get; set; }
        public bool? DropTobeRecycled { get; set; }
        public bool? DropOnHold { get; set; }
        public bool? DropRecycled { get; set; }
        public bool CanCancel { get; set; }
        public int TotalDrop { get; set; }
        public DocketDropDTO DropDTO { get; set; }
        public string DropStatus { get; set; }
        /// <summary>
        /// A WPF brush, so this type needs the WPF media assembly; a brush that is not frozen can
        /// only be used on the thread that created it.
        /// </summary>
        public SolidColorBrush StatusColour { get; set; }
        public string StatusTooltip { get; set; }
        public bool CanToBeRecycled { get; set; }
        public bool CanOnHold { get; set; }
        public decimal DropCommission { get; set; }
        public string SoloReqDateStr { get; set; }
        public string DueDateStr { get; set; }
        public string ParentDrop { get; set; }
        public int DropCounter { get; set; }
        public System.DateTime? ExpiryDate { get; set; }
        public string ExpiryDateStr { get; set; }
        public bool? NoExpiryDate { get; set; }
        public bool DropDirectDepoted { get; set; }
    }
}
