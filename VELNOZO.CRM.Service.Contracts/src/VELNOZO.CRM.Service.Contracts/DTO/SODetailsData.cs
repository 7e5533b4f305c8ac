/*
 * Declares plain data classes that carry sales orders, job-board rows, mailing and lookup lists,
 * docket and zone records, and contact details between callers of the service. None of them has
 * logic. Every member is an auto-property except WebInsJobBoard.PercentAppr, which is a public
 * field, so values are kept exactly as assigned and nothing is computed or checked here. Larger
 * shapes are built by nesting. SODetailsData1 holds MagSalesData, CoverSalesData,
 * DetailDigitalOrder and EnvZoneData lists. DetailsMagOrder and DetailEnvOrder group an order's
 * parts. WebJobBoardDTO nests three board lists whose rows share WebDetailsData. Only
 * ContactDetailsNS carries validation attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// A flat order summary. Subtotal is stored as given and not derived here from Rate and
    /// Circulation, and the three rate fields and two circulation counts are independent values the
    /// filler must keep consistent.
    /// </summary>
    public class SODetailsData
    {
        public string Type { get; set; }
        public int OrderID { get; set; }
        public string OrderNumber { get; set; }
        public string Product { get; set; }
        public string Mailing { get; set; }
        public int Circulation { get; set; }
        public decimal Subtotal { get; set; }
        public string Status { get; set; }
        public decimal Shipping { get; set; }
        public decimal Rate { get; set; }
        public decimal RatePO { get; set; }
        public decimal RateSolo { get; set; }
        public int SoloCirculation { get; set; }
        public int POCirculation { get; set; }
        public string EnteredBy { get; set; }
    }

    /// <summary>
    /// A wider order record than SODetailsData. Most IDs and every date are strings, and
    /// per-product detail sits in MagDetails, CovDetails and DigDetails, each null unless the code
    /// that fills this object assigns it.
    /// </summary>
    public class SODetailsData1
    {
        public string Item { get; set; }
        public string PublicationID { get; set; }
        public string StatusID { get; set; }
        public string Type { get; set; }
        public int OrderID { get; set; }
        public string ContractNum { get; set; }
        public string ContractStatus { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Dates in this class are plain strings, so no format is parsed or enforced. Sorting or
        /// comparing them compares text, not dates.
        /// </summary>
        public string OpDate { get; set; }
        public string OrderNumber { get; set; }
        public string Issue { get; set; }
        public string Mailing { get; set; }
        public int Quantity { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public string ReasonCancelation { get; set; }
        public string ManagementNote { get; set; }
        public decimal Shipping { get; set; }
        public string Description { get; set; }
        public string Banner { get; set; }
        public string SoloReqDate { get; set; }
        /// <summary>
        /// Null until assigned, like every list in this file, so readers must check before
        /// enumerating.
        /// </summary>
        public List<ExtSoloReqDate> ExtSoloReqDates { get; set; }
        public decimal Rate { get; set; }
        public decimal RatePO { get; set; }
        public decimal RateSolo { get; set; }
        public int SoloQuantity { get; set; }
        public int PrintOnlyQuantity { get; set; }
        public string EnteredBy { get; set; }
        public string DateCreated { get; set; }
        public string DateModified { get; set; }
        public string TypeKey { get; set; }
        public string PaymentMethodID { get; set; }
        public string PaymentTypeID { get; set; }
        public string SizeID { get; set; }
        public string Stock { get; set; }
        public string DocketNum { get; set; }
        public string MailingID { get; set; }
        /// <summary>
        /// Holds full EnvZoneData rows, whereas UpdInsOrder.ZonesList holds only ints.
        /// </summary>
        public List<EnvZoneData> ZonesList { get; set; }
        public MagSalesData MagDetails { get; set; }
        public CoverSalesData CovDetails { get; set; }
        public DetailDigitalOrder DigDetails { get; set; }
    }

    /// <summary>
    /// Splits one magazine order into sales, production and release parts. Each is a separate
    /// reference and can be null on its own.
    /// </summary>
    public class DetailsMagOrder 
    {
        public MagSalesData SalesData { get; set; }
        public MagProductionData ProductionData { get; set; }
        public MagReleaseData ReleaseData { get; set; }
    }

    public class MagSalesData
    {
        public string ID { get; set; }
        public string Status { get; set; }
        public string StatusName { get; set; }
        public string Reason { get; set; }
        public string Logo { get; set; }
        public string CleapDeals { get; set; }
        public string Exclusive { get; set; }
        public string SNContract { get; set; }
        public string AccountNote { get; set; }
        public string EntryDate { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Rate { get; set; }
        public string MailingName { get; set; }
        /// <summary>
        /// A float here, while MagAdSizes uses double and AddWebMagazineOrder a string for its ad
        /// size ID, so moving a value between these types needs an explicit conversion.
        /// </summary>
        public float AdSizeId { get; set; }
        public string AdSize { get; set; }
        public int PageRequestId { get; set; }
        public string PageRequest { get; set; }
        public string PaymentType { get; set; }
        public string PaymentMethod { get; set; }
        public int Circulation { get; set; }
        public int ModById { get; set; }
        public string ReleasePublShortName { get; set; }
        /// <summary>
        /// Month number and month name are separate fields. Nothing here keeps them in step, so a 3
        /// can sit beside any name.
        /// </summary>
        public int ReleaseMonthNum { get; set; }
        public string ReleaseMonthName { get; set; }
        public string ReleaseArea { get; set; }
        public string ShortReleaseArea { get; set; }
        public int ReleaseYear { get; set; }
        public int PublicationId { get; set; }
    }

    /// <summary>
    /// Every member is a string, including Approved, so approval state is carried as text rather
    /// than as a bool.
    /// </summary>
    public class MagProductionData
    {
        public string SentToClient { get; set; }
        public string ArtInWork { get; set; }
        public string Approved { get; set; }
        public string ApprovalMethod { get; set; }
        public string FileName { get; set; }
    }

    public class MagReleaseData
    {
        /// <summary>
        /// A string here but an int in MagSalesData.Circulation, so copying between them needs
        /// parsing or formatting.
        /// </summary>
        public string Circulation { get; set; }
        public string DeadLine { get; set; }
        public string CPWeek { get; set; }
    }

    /// <summary>
    /// Groups one sales record with any number of dockets and zones. An empty list and a null list
    /// are distinct states.
    /// </summary>
    public class DetailEnvOrder {
        public EnvSalesData SalesData { get; set; }
        public List<EnvDocketData> DocketData { get; set; }
        public List<EnvZoneData> ZonesData { get; set; }
    }

    /// <summary>
    /// Rate, OrderSubtotal, Shipping and Tax are stored side by side with no total computed.
    /// ZonesQuantity is set independently of ZonesList.Count, so the two can differ.
    /// </summary>
    public class CoverSalesData 
    {
        public int Year { get; set; }
        public string OrderType { get; set; }
        public string ID { get; set; }
        public string OrderNum { get; set; }
        public string MailingName { get; set; }
        public string MailingDate { get; set; }
        public int ZonesQuantity { get; set; }
        public decimal Rate { get; set; }
        public decimal OrderSubtotal { get; set; }
        public string Product { get; set; }
        public decimal Shipping { get; set; }
        public string Status { get; set; }
        public string StatusName { get; set; }
        public string PaymentType { get; set; }
        public string PaymentMethod { get; set; }
        public decimal Tax { get; set; }
        public string MailingID { get; set; }
        public string ProductID { get; set; }
        public string PaymentMethodID { get; set; }
        public string PaymentTypeID { get; set; }
        public List<EnvZoneData> ZonesList { get; set; }
    }

    /// <summary>
    /// Holds three quantity, rate and subtotal sets plus OrderSubtotal. No arithmetic links them
    /// here, so consistency between the parts and OrderSubtotal rests on whoever fills the object.
    /// </summary>
    public class EnvSalesData
    {
        public string OrderType { get; set; }
        public string ID { get; set; }
        public string OrderNum { get; set; }
        public string MailingName { get; set; }
        public string MailingDate { get; set; }
        public int ZonesQuantity { get; set; }
        public int PrintOnlyQuantity { get; set; }
        public int SoloQuantity { get; set; }
        public decimal Rate { get; set; }
        public decimal PrintOnlyRate { get; set; }
        public decimal SoloRate { get; set; }
        public decimal ZoneSubtotal { get; set; }
        public decimal PrintOnlySubtotal { get; set; }
        public decimal SoloSubtotal { get; set; }
        public decimal OrderSubtotal { get; set; }
        public string Product { get; set; }
        public decimal Shipping { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// An int, while SODetailsData1.Stock and UpdInsOrder.Stock are strings.
        /// </summary>
        public int StockId { get; set; }
        public string StatusName { get; set; }
        public string PaymentType { get; set; }
        public string PaymentMethod { get; set; }
    }

    /// <summary>
    /// Every field is a string, including Sheets, so numeric values arrive as text.
    /// </summary>
    public class EnvDocketData
    {
        public string DocketNumber { get; set; }
        public string UserDocketNumber { get; set; }
        public string DocketName { get; set; }
        public string DocketInventory { get; set; }
        public string DocketStatus { get; set; }
        public string DocketFolding { get; set; }
        public string DocketPerf { get; set; }
        public string DocketScoring { get; set; }
        public string DocketBanner { get; set; }
        public string Location { get; set; }
        public string Instruction { get; set; }
        public string ArtNote { get; set; }
        public string Sheets { get; set; }
    }

    /// <summary>
    /// ID is the only int. Active and Tag are strings, so "active" is whatever text the filler puts
    /// there.
    /// </summary>
    public class EnvZoneData
    {
        public string Campaign { get; set; }
        public string Zone { get; set; }
        public string ZoneName { get; set; }
        public string ZoneCode { get; set; }
        public int Quantity { get; set; }
        public string Active { get; set; }
        public string Tag { get; set; }
        public int ID { get; set; }
    }

    /// <summary>
    /// Subtotal, Discount, Fee and Tax are separate decimals, and no net amount is computed from
    /// them here.
    /// </summary>
    public class DetailDigitalOrder
    {
        public string ID { get; set; }
        public string OredrNum { get; set; }
        public string MailingDate { get; set; }
        public string Product { get; set; }
        public decimal Rate { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Fee { get; set; }
        public string Note { get; set; }
        public string Status { get; set; }
        public string StatusName { get; set; }
        public string PaymentType { get; set; }
        public string PaymentMethod { get; set; }
        public decimal Tax { get; set; }
        public string ContractNum { get; set; }
        public int ModBy { get; set; }
    }

    public class SalesHeaderData
    {
        /// <summary>
        /// Property names are lower case with underscores and are used as they stand.
        /// </summary>
        public int id { get; set; }
        public int category_id { get; set; }
    }

    public class MagMailingsData
    {
        public int ID { get; set; }
        public int AreaID { get; set; }
        public int PublicationID { get; set; }
        public int MonthNum { get; set; }
        public int MailingYear { get; set; }
        public int Circulation { get; set; }
        public string AreaName { get; set; }
        public string PublicationName { get; set; }
        public string MailingName { get; set; }
        public string MonthName { get; set; }
        /// <summary>
        /// An int rather than a bool, so any assigned value is kept; nothing limits it to 0 or 1.
        /// </summary>
        public int IsAvailable { get; set; }
    }

    /// <summary>
    /// An ID/Name pair plus a DefID/DefName pair. MagAdSizes has the same shape but uses double for
    /// both IDs.
    /// </summary>
    public class MagSalesOrdersHelperData
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int DefID { get; set; }
        public string DefName { get; set; }
    }

    public class MagAdSizes
    {
        public double ID { get; set; }
        public string Name { get; set; }
        public double DefID { get; set; }
        public string DefName { get; set; }
    }

    public class WebInsDropListData
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class WebInsBanner
    {
        public List<WebInsDropListData> BannersList { get; set; }
        /// <summary>
        /// A separate reference from BannersList. Nothing here requires the default to be one of
        /// the list's items.
        /// </summary>
        public WebInsDropListData Default { get; set; }
    }

    /// <summary>
    /// Carries order changes as one object. OrderNum and DocketNum are ints here, while other
    /// classes hold order and docket numbers as strings.
    /// </summary>
    public class UpdInsOrder
    {
        public int OrderID { get; set; }
        public int OrderNum { get; set; }
        public int DocketNum { get; set; }
        public int ZonesQTY { get; set; }
        public int PrintOnlyQTY { get; set; }
        public int SoloQTY { get; set; }
        public string MailingName { get; set; }
        public int MailingID { get; set; }
        /// <summary>
        /// MailingID and OrigMailingID are two independent ints, so both values travel in one
        /// object.
        /// </summary>
        public int OrigMailingID { get; set; }
        public string Stock { get; set; }
        public int SizeID { get; set; }
        public decimal Tax { get; set; }
        public decimal RatePO { get; set; }
        public decimal RateSolo { get; set; }
        public decimal RateIns { get; set; }
        public decimal POSubTotal { get; set; }
        public decimal SoloSubTotal { get; set; }
        public decimal Shipping { get; set; }
        public decimal InsSubTotal { get; set; }
        public int PaymentType { get; set; }
        public int PaymentMethod { get; set; }
        /// <summary>
        /// Set by the sender. It is not derived from ZonesList, so the flag and the list can
        /// disagree.
        /// </summary>
        public bool IsZonesChanged { get; set; }
        public string Status { get; set; }
        public int Banner { get; set; }
        /// <summary>
        /// Only ints, unlike the EnvZoneData rows in SODetailsData1 and CoverSalesData.
        /// </summary>
        public List<int> ZonesList { get; set; }
        public string SoloReqDate { get; set; }
        public List<ExtSoloReqDates> ExtSoloReqDates { get; set; }
        public string ContractNumber { get; set; }
        public int ModBy { get; set; }
    }

    /// <summary>
    /// Every member is a string except isinventory. size_id and sizeid, and soloreq and
    /// soloreqdate, are separate properties that are set independently.
    /// </summary>
    public class WebDocketData
    {
        public string stock { get; set; }
        public string size_id { get; set; }
        public string banner { get; set; }
        public string soloreq { get; set; }
        public string name { get; set; }
        public string sizeid { get; set; }
        public string instructions { get; set; }
        public string artrecnotes { get; set; }
        public string sheets { get; set; }
        public string location { get; set; }
        public string datemodified { get; set; }
        public string prevdocknum { get; set; }
        public string inventory { get; set; }
        public bool isinventory { get; set; }
        public string soloreqdate { get; set; }
        public string filename { get; set; }
        public string folding_id { get; set; }
        public string perf_id { get; set; }
        public string induction_date { get; set; }
        public string ship_date { get; set; }
        public string delivery_date { get; set; }
        public string perf_num { get; set; }
        public string scoring_num { get; set; }
        public string somno { get; set; }
    }

    /// <summary>
    /// DateEntry is a DateTime and defaults to DateTime.MinValue if never set. ContractNumber is an
    /// int and AdSizeID a string, unlike the types other classes use for these.
    /// </summary>
    public class AddWebMagazineOrder
    {
        public int SalesheaderID { get; set; }
        public int ReleaseID { get; set; }
        public string AdSizeID { get; set; }
        public int PageRequestID { get; set; }
        /// <summary>
        /// A decimal here, though the circulation counts elsewhere are ints.
        /// </summary>
        public decimal Circualtion { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Rate { get; set; }
        public decimal Tax { get; set; }
        public int MaylingYear { get; set; }
        public int PaymentTypeID { get; set; }
        public int PaymentMethodID { get; set; }
        public string SignedContract { get; set; }
        public int ContractNumber { get; set; }
        public string TrackingNumber { get; set; }
        public int ContractLength { get; set; }
        public string Status { get; set; }
        public string CoverLogo { get; set; }
        public DateTime DateEntry { get; set; }
        public string CleapDeals { get; set; }
        public string EnteredBy { get; set; }
    }

    public class AllowOperations
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// The Required attributes take effect only when DataAnnotations validation runs, for example
    /// through Validator.TryValidateObject or model validation. Assigning properties directly
    /// enforces nothing.
    /// </summary>
    public class ContactDetailsNS
    {
        /// <summary>
        /// Nullable, so null can mean no ID, unlike NSInternalID, which defaults to 0.
        /// </summary>
        public int? ContactDetailId { get; set; }
        public int NSInternalID { get; set; }

        /// <summary>
        /// By default Required rejects a null, empty or whitespace-only string during validation.
        /// </summary>
        [Required]
        public String CompanyName { get; set; }
        [Required]
        public String ContactName { get; set; }
        [Required]
        public int CategoryGroupId { get; set; }
        public int CategoryId { get; set; }
        [Required]
        public int LeadSourceId { get; set; }
        public int LeadSourceDetailId { get; set; }
        public int IndustryCategoryId { get; set; }
        [Required]
        public int RepId { get; set; }
        [Required]
        public int CoordId { get; set; }
        [Required]
        public int ClientStatusId { get; set; }
        [Required]
        public String Address { get; set; }
        [Required]
        public String City { get; set; }
        [Required]
        public String Province { get; set; }
        [Required]
        public String PostCode { get; set; }
        [Required]
        public String Phone1 { get; set; }
        public String Phone2 { get; set; }
        [Required]
        public String Country { get; set; }
        [Required]
        public String Email { get; set; }
        public String AltEmail { get; set; }
        [Required]
        public String Division { get; set; }
        public int LoggedBy { get; set; }
        [Required]
        public String Stage { get; set; }
        /// <summary>
        /// An int flag, so any value is kept; nothing limits it to 0 or 1.
        /// </summary>
        public int OptOut { get; set; }
        public String Website { get; set; }
        public String ArtName { get; set; }
        public String ArtPhone { get; set; }
        public String ArtEmail { get; set; }
    }

    /// <summary>
    /// Composite entity of all boards for JobBoard in Web.
    /// </summary>
    public class WebJobBoardDTO 
    {
        /// <summary>
        /// Each board list is null until assigned, so a board with no rows can be either null or
        /// empty.
        /// </summary>
        public List<WebMagazineJobBoard> MagazineBoardData { get; set; }
        public List<WebInsJobBoard> InsBoardData { get; set; }
        public List<WebSoloJobBoard> SoloBoardData { get; set; }
    }

    /// <summary>
    /// Entity for Magazine Job Board
    /// </summary>
    public class WebMagazineJobBoard
    {
        public string Name { get; set; }
        public string ArtWorkDeadLine { get; set; }
        public string CPDate { get; set; }
        /// <summary>
        /// A decimal with no range enforced, so values outside 0–100 or 0–1 are kept as given.
        /// </summary>
        public decimal PercentAppr { get; set; }
        public decimal PercentUploaded { get; set; }
        public List<WebDetailsData> Details { get; set; }
    }

    /// <summary>
    /// Temporaty data structure fpr Envelopes Job Board
    /// </summary>
    public class TempEnvData
    {
        /// <summary>
        /// Has the same board-level fields as WebInsJobBoard plus per-order fields such as
        /// DocketNum, CompanyName, AssignTo, Product and GR1.
        /// </summary>
        public string Name { get; set; }
        public string Panel { get; set; }
        public string Datename { get; set; }
        public string CoverDeadLine { get; set; }
        public string InsertDeadLine { get; set; }
        public string CPWeek { get; set; }
        public string DocketNum { get; set; }
        public string DocketStatus { get; set; }
        public string CompanyName { get; set; }
        public int AssignTo { get; set; }
        public string Product { get; set; }
        public string GR1 { get; set; }
        public List<WebDetailsData> Details { get; set; }
    }

    /// <summary>
    /// Entity for Insert Job Board
    /// </summary>
    public class WebInsJobBoard
    {
        public string Name { get; set; }
        public string Panel { get; set; }
        public string Datename { get; set; }
        public string CoverDeadLine { get; set; }
        public string InsertDeadLine { get; set; }
        public string CPWeek { get; set; }
        /// <summary>
        /// A public field, not a property like WebMagazineJobBoard.PercentAppr, so code that looks
        /// only at properties through reflection will not see it.
        /// </summary>
        public decimal PercentAppr;
        public List<WebDetailsData> Details { get; set; }
    }

    /// <summary>
    /// One dated solo entry with its own quantity. The date is a string, so no format is checked.
    /// </summary>
    public class ExtSoloReqDates
    {
        public int ID { get; set; }
        public string solo_req_date { get; set; }
        public int SoloQty { get; set; }
    }

    /// <summary>
    /// Entity for Solos Job Board
    /// </summary>
    public class WebSoloJobBoard
    {
        public string Docket { get; set; }
        public string SoloReqDate { get; set; }
        public string DepositeDate { get; set; }
        public string CompanyName { get; set; }
        public string Size { get; set; }
        public string Stock { get; set; }
        /// <summary>
        /// Stored as given and not summed here from ExtSoloReqDates or Details.
        /// </summary>
        public int QTYTotal { get; set; }
        public string DocketStatus { get; set; }
        public string Errors { get; set; }
        public string Tracked { get; set; }
        public List<WebDetailsData> Details { get; set; }
        public List<ExtSoloReqDates> ExtSoloReqDates { get; set; }
    }

    /// <summary>
    /// The row type shared by all three boards' Details lists.
    /// </summary>
    public class WebDetailsData
    {
        public string CompanyName { get; set; }
        public string Product { get; set; }
        public string Docket { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// Temporaty data structure for Magazines Job Board
    /// </summary>
    public class TempMagData
    {
        /// <summary>
        /// Every member is a string. Appr is text here, while WebMagazineJobBoard keeps PercentAppr
        /// as a decimal.
        /// </summary>
        public string ProductGroup { get; set; }
        public string ProductStr { get; set; }
        public string CompanyName { get; set; }
        public string Appr { get; set; }
    }
}
