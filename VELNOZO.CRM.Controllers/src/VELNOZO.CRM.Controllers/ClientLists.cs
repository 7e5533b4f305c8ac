/*
 * Turns the DataTables returned by the SQL utility queries into the DTO lists that the client
 * lists, exports and client card show. Each row is read column by column, and columns are renamed
 * where the DTO property has another name. Three private helpers at the end handle database NULLs:
 * Int and Date give null, Dec gives 0, and callers that need a plain int add "?? 0". The export
 * overload of EnvProdView builds the plain rows first and then fills more fields by index, so it
 * relies on the list and the table keeping the same row order. Leads goes to the domain service,
 * and SaveContact either writes the shown contact back or adds a new one through the service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     The data side of the client lists, exports and client card (no WPF here): query columns mapped to the DTOs
    ///     where the names differ, the leads call and the contact save
    /// </summary>
    public static class ClientLists
    {
        /// <summary>
        ///     The leads (sales headers at stage 'S') as the leads lists show them
        /// </summary>
        public static List<ClientDetailsDto> Leads(IDomainModelService service)
        {
            // Only the stage is chosen here; the other arguments are fixed values, and ToList
            // turns the service's result into a List for the caller.
            return service.GetClientListByStage("S", 0, int.MaxValue, "", 0).ToList();
        }

        /// <summary>
        ///     One selection per area of a mailing (the rows of SQLUtils.GetEnvelopsAreas)
        /// </summary>
        public static List<EnvProdViewSelection> EnvProdSelections(int mailing_id, DataTable areas)
        {
            var l = new List<EnvProdViewSelection>();
            // Each area row gives one selection, and an empty table gives an empty list; every
            // selection carries the same mailing_id, and the area's "code" column becomes fsa.
            for (int i = 0; i < areas.Rows.Count; i++)
            {
                // ToString on a NULL cell yields "", so a missing campaign, zone, code or panel
                // comes out as an empty string, not null.
                l.Add(new EnvProdViewSelection
                {
                    mailing_id = mailing_id,
                    campaign = areas.Rows[i]["campaign"].ToString(),
                    zone = areas.Rows[i]["zone"].ToString(),
                    fsa = areas.Rows[i]["code"].ToString(),
                    panel = areas.Rows[i]["panel"].ToString()
                });
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.GetEnvProdByConditions
        /// </summary>
        public static List<DocketProdView> EnvProdView(DataTable dt)
        {
            var l = new List<DocketProdView>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow r = dt.Rows[i];
                // Text columns use ToString, so NULL becomes "". DocketNum and SoloReqDate keep
                // NULL as null, Inventory, DocketINV and EnvelopeOrderID turn it into 0, and the
                // flag columns read through Int stay null. Renamed columns include StatusName to
                // CompanyStatus, jira_id to JiraLink, ORDST to OrdStat, Name to DocketName, Sheets
                // to Shs, Instructions to Instr and eo_id to EnvelopeOrderID.
                l.Add(new DocketProdView
                {
                    CompanyName = r["CompanyName"].ToString(),
                    Category = r["Category"].ToString(),
                    REP = r["REP"].ToString(),
                    Coord = r["Coord"].ToString(),
                    DigCoord = r["DigCoord"].ToString(),
                    CompanyStatus = r["StatusName"].ToString(),
                    ApprToPrint = r["ApprToPrint"].ToString(),
                    Tier = r["Tier"].ToString(),
                    DocketNum = r.IsNull("DocketNumber") ? (int?)null : Convert.ToInt32(r["DocketNumber"]),
                    JiraLink = r["jira_id"].ToString(),
                    OrdStat = r["ORDST"].ToString(),
                    DocketName = r["Name"].ToString(),
                    Size = r["size"].ToString(),
                    Stock = r["Stock"].ToString(),
                    BindInstr = r["BindInstr"].ToString(),
                    Inventory = r.IsNull("Inventory") ? 0 : Convert.ToInt32(r["Inventory"]),
                    QTY = Int(r["QTY"]),
                    Solo = Int(r["SOLO"]),
                    SoloReqDate = r.IsNull("SoloReqDate") ? (DateTime?)null : Convert.ToDateTime(r["SoloReqDate"]),
                    PrintOnly = Int(r["PrintOnly"]),
                    AddressedMail = Int(r["AddressedMail"]),
                    MediaDistribution = Int(r["MediaDistribution"]),
                    MOBO = Int(r["MOBO"]),
                    Fulfillment = Int(r["Fulfillment"]),
                    DocketINV = r.IsNull("DocketINV") ? 0 : Convert.ToInt32(r["DocketINV"]),
                    Shs = r["Sheets"].ToString(),
                    Instr = r["Instructions"].ToString(),
                    Location = r["Location"].ToString(),
                    Division = r["Division"].ToString(),
                    BookingType = r["BookingType"].ToString(),
                    EnvelopeOrderID = r.IsNull("eo_id") ? 0 : Convert.ToInt32(r["eo_id"])
                });
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.GetEnvProdByConditions for the export: User Num from PrevDockNum, Status from the docket
        ///     status flags (as GetEnvelopsOrders reads them), Sub Total from the order; a franchise user sees money (ShowFin)
        ///     only for his division's companies, as the production queries set ShowFin
        /// </summary>
        public static List<DocketProdView> EnvProdView(DataTable dt, VELNOZO.CRM.Utils.SQLUtils utils, bool is_fr, string user_division)
        {
            // The plain mapping adds exactly one DTO per table row, in table order, so l[i] and
            // dt.Rows[i] below describe the same docket; filtering or sorting that list before
            // this loop would mismatch them.
            List<DocketProdView> l = EnvProdView(dt);
            for (int i = 0; i < l.Count; i++)
            {
                DataRow r = dt.Rows[i];
                l[i].UserNumber = r["PrevDockNum"].ToString();
                // The status text is built by the SQL utility from the whole row, so the row must
                // still carry the status flag columns that method reads.
                l[i].Status = utils.GetDocketStatusLegends(r);
                l[i].SubTotal = Dec(r["SubTotal"]);
                // Because the conditional binds loosest, this is (!is_fr || divisions equal) ? "Y"
                // : "N". For example, a non-franchise user always gets "Y"; a franchise user in
                // division "X" gets "Y" only where CompanyDiv is exactly "X" (ordinal,
                // case-sensitive) and "N" otherwise, including a NULL CompanyDiv, which reads as
                // "".
                l[i].ShowFin = !is_fr || r["CompanyDiv"].ToString() == user_division ? "Y" : "N";
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.GetInboundSalesListNoNote / GetInboundSalesListNoSale
        /// </summary>
        public static List<InboundSalesDTO> InboundSales(DataRowCollection rows)
        {
            var l = new List<InboundSalesDTO>();
            // Takes the row collection instead of a table, so the rows of either inbound query can
            // be passed; DateAssigned stays text as the query formats it, and column names here
            // are lower case where the DTO's are not.
            foreach (DataRow r in rows)
            {
                l.Add(new InboundSalesDTO
                {
                    Manager = r["mgr"].ToString(),
                    Rep = r["rep"].ToString(),
                    Stage = r["Stage"].ToString(),
                    DateAssigned = r["DateAssigned"].ToString(),
                    CompanyName = r["companyname"].ToString(),
                    City = r["city"].ToString(),
                    LastNote = r["notes"].ToString()
                });
            }
            return l;
        }

        /// <summary>
        ///     Saves the client card: a new contact through AddNewContact, else the fields into the contact shown.
        ///     Returns "" when saved, else why not.
        /// </summary>
        public static string SaveContact(IDomainModelService service, NewContactViewModel model, int user_id)
        {
            // For an existing contact, ToContact copies the card's fields onto the contact the
            // model already holds, and service.Save persists them; no result is checked, so this
            // path always reports success with "".
            if (!model.IsNew)
            {
                model.ToContact(model.ContactDetail);
                service.Save();
                return "";
            }
            // A new contact starts with the saving user, the current local time and active "Y",
            // and then the card's fields are copied onto it; ToContact's return value is the
            // contact that gets added.
            contactdetail c = model.ToContact(new contactdetail { loggedby = user_id, datelogged = DateTime.Now, active = "Y" });
            string reason;
            // Only a return of exactly 1 counts as saved; any other value returns the message with
            // the service's reason appended, and the model is left unchanged.
            if (service.AddNewContact(c, out reason) != 1)
                return "The contact was not saved. " + reason;
            // The model is told of the new contact only after the add succeeded, so a failed add
            // leaves it still marked as new.
            model.Saved(c);
            return "";
        }

        /// <summary>
        ///     The rows of SQLUtils.GetSalesListData (magazine sales)
        /// </summary>
        public static List<SalesListDataDto> SalesList(DataTable dt)
        {
            // Counts and ids (Circ, LeadID, SHID, SDID) fall back to 0, money to 0 through Dec,
            // and EntryDate stays null when missing; the lower-case subtotal, gst and total
            // columns feed SubTotal, Gst and Total.
            var l = new List<SalesListDataDto>();
            foreach (DataRow r in dt.Rows)
            {
                l.Add(new SalesListDataDto
                {
                    CompanyName = r["CompanyName"].ToString(), ClStatus = r["ClStatus"].ToString(), Category = r["Category"].ToString(),
                    Rep = r["REP"].ToString(), CoordREP = r["CoordREP"].ToString(), MailingName = r["MailingName"].ToString(),
                    DispCode = r["DispCode"].ToString(), RelMonth = r["RelMonth"].ToString(), MagTagName = r["MagTagName"].ToString(),
                    AdSize = r["AdSize"].ToString(), Page = r["Page"].ToString(), Circ = Int(r["Circ"]) ?? 0, Rate = Dec(r["Rate"]),
                    ArtworkRate = Dec(r["ArtworkRate"]), SubTotal = Dec(r["subtotal"]), Gst = Dec(r["gst"]), Total = Dec(r["total"]),
                    OrdStatus = r["OrdStatus"].ToString(), Reason = r["Reason"].ToString(), ContractNumber = r["ContractNumber"].ToString(),
                    TrackingNum = r["TrackingNum"].ToString(), PaymentDisplayText = r["PaymentDisplayText"].ToString(),
                    PaymentMethod = r["PaymentMethod"].ToString(), DesignOpt = r["DesignOpt"].ToString(), BookingType = r["BookingType"].ToString(),
                    EnteredBy = r["EnteredBy"].ToString(), EntryDate = Date(r["EntryDate"]), LeadSourceName = r["LeadSourceName"].ToString(),
                    LeadID = Int(r["LeadID"]) ?? 0, SHID = Int(r["SHID"]) ?? 0, SDID = Int(r["SDID"]) ?? 0
                });
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.SalesEnvData (envelope sales)
        /// </summary>
        public static List<SalesListEnvDataDto> EnvSalesList(DataTable dt)
        {
            // DockNum stays nullable while the other ints fall back to 0; companyname becomes
            // Client, statusname ClStatus, code Mailing, LID LeadID and id HeaderID.
            var l = new List<SalesListEnvDataDto>();
            foreach (DataRow r in dt.Rows)
            {
                l.Add(new SalesListEnvDataDto
                {
                    Client = r["companyname"].ToString(), ClStatus = r["statusname"].ToString(), REP = r["REP"].ToString(), Mailing = r["code"].ToString(),
                    OrderNum = Int(r["order_num"]) ?? 0, DockNum = Int(r["DockNum"]), Status = r["status"].ToString(), Size = r["Size"].ToString(),
                    Stock = r["Stock"].ToString(), TotalQTYOrder = Int(r["TotalQTYOrder"]) ?? 0, SubTotal = Dec(r["SubTotal"]), Total = Dec(r["Total"]),
                    ContractNumber = r["contract_number"].ToString(), Tracking = r["tracking"].ToString(), EnteredBy = r["EnteredBy"].ToString(),
                    DateCreated = Date(r["DateCreated"]), PaymentMethod = r["PaymentMethod"].ToString(), BookingType = r["BookingType"].ToString(),
                    LeadID = Int(r["LID"]) ?? 0, HeaderID = Int(r["id"]) ?? 0
                });
            }
            return l;
        }

        /// <summary>
        ///     The rows of SQLUtils.GetDigitalSalesListData (digital sales)
        /// </summary>
        public static List<DigitalSalesListDataDTO> DigitalSalesList(DataTable dt)
        {
            // Order_num feeds OrdNum, and MonthO, DateCreated and DateModified stay null when
            // missing; every money column reads 0 for NULL.
            var l = new List<DigitalSalesListDataDTO>();
            foreach (DataRow r in dt.Rows)
            {
                l.Add(new DigitalSalesListDataDTO
                {
                    CompanyName = r["CompanyName"].ToString(), StatusName = r["StatusName"].ToString(), category = r["category"].ToString(),
                    REP = r["REP"].ToString(), ProductName = r["ProductName"].ToString(), MonthO = Date(r["MonthO"]), OrdNum = Int(r["Order_num"]) ?? 0,
                    Status = r["Status"].ToString(), QTY = Int(r["QTY"]) ?? 0, Price = Dec(r["Price"]), Fee = Dec(r["Fee"]), Discount = Dec(r["Discount"]),
                    SubT = Dec(r["SubT"]), Tax = Dec(r["Tax"]), Total = Dec(r["Total"]), Commission = Dec(r["Commission"]),
                    ContractNumber = r["ContractNumber"].ToString(), TrackNumber = r["TrackNumber"].ToString(),
                    PaymentDisplayText = r["PaymentDisplayText"].ToString(), PaymentPromotionText = r["PaymentPromotionText"].ToString(),
                    PaymentMethod = r["PaymentMethod"].ToString(), BookingType = r["BookingType"].ToString(), EnteredBy = r["EnteredBy"].ToString(),
                    DateCreated = Date(r["DateCreated"]), DateModified = Date(r["DateModified"]), Note = r["Note"].ToString(),
                    division = r["division"].ToString(), LeadSourceName = r["LeadSourceName"].ToString(),
                    LeadSourceDetailsName = r["LeadSourceDetailsName"].ToString(), CustomNum = Int(r["CustomNum"]) ?? 0,
                    HeaderID = Int(r["HeaderID"]) ?? 0, ID = Int(r["ID"]) ?? 0
                });
            }
            return l;
        }

        /// <summary>
        ///     The client card's cover orders: the rows of SQLUtils.GetEnvCoverOrders of a sales header
        /// </summary>
        public static List<EnvCoverOrderPreview1> CoverOrders(DataTable dt, int header_id)
        {
            // HeaderID comes from the argument, not the row, so every order gets the header it was
            // loaded for. franchise_rate and Dockets keep NULL as null, unlike the other money
            // fields, which become 0, and the text fields, which become "". Zones feeds Zone and
            // Cover feeds Covers.
            return dt.AsEnumerable().Select(r => new EnvCoverOrderPreview1
            {
                ID = Int(r["ID"]) ?? 0, HeaderID = header_id, OrderNum = Int(r["OrderNum"]) ?? 0, Mailing = r["Mailing"].ToString(),
                MailingID = Int(r["MailingID"]) ?? 0, Zone = r["Zones"].ToString(), Covers = r["Cover"].ToString(), CoverType = r["CoverType"].ToString(),
                QTY = Int(r["QTY"]) ?? 0, Rate = Dec(r["Rate"]), ArtworkRate = Dec(r["ArtworkRate"]), SubTotal = Dec(r["SubTotal"]), HST = Dec(r["HST"]),
                Total = Dec(r["Total"]), franchise_rate = r.IsNull("franchise_rate") ? (decimal?)null : Dec(r["franchise_rate"]),
                PaymentName = r["Paymenttext"].ToString(), PaymentPromotionName = r["PaymentPromotiontext"].ToString(),
                PaymentMethod = r["PaymentMethod"].ToString(), Commission = Dec(r["Commission"]), Status = r["Status"].ToString(),
                Dockets = r.IsNull("Dockets") ? null : r["Dockets"].ToString(), ContractNum = r["ContractNum"].ToString(), BookingType = r["BookingType"].ToString()
            }).ToList();
        }

        /// <summary>
        ///     The client card's digital orders: the rows of SQLUtils.GetDigitalOrders of a sales header
        /// </summary>
        public static List<DigitalOrderDTO> DigitalOrders(DataTable dt, int header_id)
        {
            // Same pattern as the cover orders: HeaderID comes from the argument, a NULL
            // franchise_rate stays null, product_id feeds PruductID and PaymentMethodName feeds
            // PaymentMethod.
            return dt.AsEnumerable().Select(r => new DigitalOrderDTO
            {
                ID = Int(r["ID"]) ?? 0, HeaderID = header_id, OrderNum = Int(r["OrderNum"]) ?? 0, PruductID = Int(r["product_id"]) ?? 0,
                ProductName = r["product_name"].ToString(), MonthDisp = r["MonthDisp"].ToString(), QTY = Int(r["quantity"]) ?? 0, Price = Dec(r["price"]),
                Fee = Dec(r["Fee"]), Discount = Dec(r["discount"]), SubTotal = Dec(r["subtotal"]), Tax = Dec(r["tax"]), Total = Dec(r["total"]),
                FranchiseRate = r.IsNull("franchise_rate") ? (decimal?)null : Dec(r["franchise_rate"]), PaymentName = r["Paymenttext"].ToString(),
                PaymentMethod = r["PaymentMethodName"].ToString(), Commission = Dec(r["commission"]), Status = r["status"].ToString(), REP = r["REP"].ToString()
            }).ToList();
        }

        /// <summary>
        ///     The client card's proposals: the rows of SQLUtils.GetQuotesListForCalendar (StageID holds the stage's name, the
        ///     query has no id)
        /// </summary>
        public static List<QuoutesHeader> Proposals(DataTable dt)
        {
            // StageID is filled with the stage's name text, so code reading it must not parse it
            // as a number.
            return dt.AsEnumerable().Select(r => new QuoutesHeader
            {
                QuoteName = r["quote_name"].ToString(), StageID = r["Stage"].ToString(), Probability = r["probability"].ToString(),
                PresentationDate = Date(r["presentation_date"]), ClosingDate = Date(r["closing_date"])
            }).ToList();
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a number and rounds a fractional value to the
        /// nearest even integer, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        private static int? Int(object v)
        {
            // DBNull.Value is a single shared instance, so comparing references is enough to
            // detect a NULL cell.
            return v == DBNull.Value ? (int?)null : Convert.ToInt32(v);
        }

        /// <summary>
        /// A NULL money cell and a real zero both come out as 0; code that needs to tell them apart
        /// checks IsNull first, as the franchise_rate mappings do.
        /// </summary>
        private static decimal Dec(object v)
        {
            return v == DBNull.Value ? 0 : Convert.ToDecimal(v);
        }

        private static DateTime? Date(object v)
        {
            // Text values are parsed with the current culture's date format, so the same string
            // can read differently, or fail, on machines with other regional settings.
            return v == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(v);
        }
    }
}
