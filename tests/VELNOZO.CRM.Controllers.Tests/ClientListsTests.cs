/*
 * Checks the ClientLists helpers that turn query result tables into the DTOs that the client
 * screens and exports bind, and the two helpers that call the domain service. Each mapping case
 * builds an all-text DataTable with the query's column names, fills one row, maps it, and compares
 * the properties with the expected typed values. The service cases give ClientLists a Fake proxy
 * of IDomainModelService. The proxy records every call and answers through Reply, and the case
 * then inspects the recorded method names and arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    // the data side of the Clients menu and the exports (ClientLists): columns to DTOs, the leads call, the contact save
    public class ClientListsTests
    {
        // a stand-in for a large interface: records the calls, answers through Reply
        private class Fake<T> : RealProxy
        {
            /// <summary>
            /// Every call made on the proxy, in the order it was made. Cases look calls up by
            /// MethodName and read their Args, so a Single lookup fails if a method was called
            /// twice or never.
            /// </summary>
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            /// <summary>
            /// Answers every call with null until a case replaces it. The answer must suit the
            /// called method's return type, so the contact case gives a boxed 1 for AddNewContact
            /// and true for every other call.
            /// </summary>
            public Func<IMethodCallMessage, object> Reply = m => null;

            /// <summary>
            /// RealProxy proxies the type passed here, so T must be an interface or a
            /// MarshalByRefObject. Every use in this class passes IDomainModelService.
            /// </summary>
            public Fake() : base(typeof(T)) { }

            /// <summary>
            /// Each read gives a transparent proxy, and every call on it arrives in Invoke.
            /// </summary>
            public T Object { get { return (T)GetTransparentProxy(); } }

            public override IMessage Invoke(IMessage msg)
            {
                // Calls through the proxy arrive as method-call messages, so this cast holds. The
                // arguments go back unchanged, so ref or out parameters return as they were
                // passed.
                var call = (IMethodCallMessage)msg;
                Calls.Add(call);
                return new ReturnMessage(Reply(call), call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Columns.Add with only a name makes string columns, so every cell reaches ClientLists as
        /// text and the mappers must parse numbers and dates themselves. For example, "501" becomes
        /// DocketNum 501.
        /// </summary>
        private static DataTable Table(params string[] columns)
        {
            var t = new DataTable();
            foreach (string c in columns)
                t.Columns.Add(c);
            return t;
        }

        [Fact]
        public void EnvProdViewSelectsEachAreaAndMapsTheRenamedColumns()
        {
            // The code column lands in fsa, and the mailing id 12 passed in is set on the
            // selection. One area row gives exactly one selection.
            DataTable areas = Table("campaign", "zone", "code", "panel");
            areas.Rows.Add("GTA", "Z1", "M4B", "");
            EnvProdViewSelection sel = ClientLists.EnvProdSelections(12, areas).Single();
            Assert.Equal(new object[] { 12, "GTA", "Z1", "M4B", "" }, new object[] { sel.mailing_id, sel.campaign, sel.zone, sel.fsa, sel.panel });

            DataTable dt = Table("CompanyName", "Category", "REP", "Coord", "DigCoord", "StatusName", "ApprToPrint", "Tier", "DocketNumber", "jira_id",
                "ORDST", "Name", "size", "Stock", "BindInstr", "Inventory", "QTY", "SOLO", "SoloReqDate", "PrintOnly", "AddressedMail",
                "MediaDistribution", "MOBO", "Fulfillment", "DocketINV", "Sheets", "Instructions", "Location", "Division", "BookingType", "eo_id");
            // Cells not assigned after NewRow stay DBNull, and the mapper turns them into null.
            // SOLO is never set, so Solo is expected to be null, while QTY "1000" becomes the
            // number 1000.
            DataRow r = dt.NewRow();
            r["DocketNumber"] = "501"; r["jira_id"] = "ENV-9"; r["Name"] = "Spring"; r["Sheets"] = "2"; r["Instructions"] = "fold";
            r["StatusName"] = "Active"; r["ORDST"] = "O"; r["QTY"] = "1000";
            dt.Rows.Add(r);
            DocketProdView d = ClientLists.EnvProdView(dt).Single();
            Assert.Equal(new object[] { 501, "ENV-9", "Spring", "2", "fold", "Active", "O", 1000, null },
                new object[] { d.DocketNum, d.JiraLink, d.DocketName, d.Shs, d.Instr, d.CompanyStatus, d.OrdStat, d.QTY, d.Solo });
        }

        [Fact]
        public void InboundSalesExportFillsManagerAndLastNote()
        {
            DataTable dt = Table("Stage", "DateAssigned", "notes", "mgr", "rep", "companyname", "city");
            // Rows.Add fills the cells by position, in the order Table declared the columns.
            dt.Rows.Add("Lead", "2026-01-05", "called back", "JGE", "Ann Lee", "Acme", "Toronto");
            List<InboundSalesDTO> l = ClientLists.InboundSales(dt.Rows);

            // The export table renames the DTO fields to headings: mgr shows as Manager, notes as
            // Last Note and companyname as Company Name.
            DataRow csv = new SQLUtils("").getInboundSalesTable(l).Rows[0];
            Assert.Equal("JGE", csv["Manager"]);
            Assert.Equal("called back", csv["Last Note"]);
            Assert.Equal("Acme", csv["Company Name"]);
        }

        [Fact]
        public void SalesListsKeepTheQueryColumnsUnderTheNamesTheViewsRead()
        {
            DataTable digital = Table("CompanyName", "StatusName", "category", "REP", "ProductName", "MonthO", "Order_num", "Status", "QTY", "Price",
                "Fee", "Discount", "SubT", "Tax", "Total", "Commission", "ContractNumber", "TrackNumber", "PaymentDisplayText", "PaymentPromotionText",
                "PaymentMethod", "BookingType", "EnteredBy", "DateCreated", "DateModified", "Note", "division", "LeadSourceName",
                "LeadSourceDetailsName", "CustomNum", "HeaderID", "ID");
            DataRow r = digital.NewRow();
            // Order_num "77" must parse to the int 77, Total "12.5" to the decimal 12.5m and
            // CustomNum "3" to 3. All other cells stay DBNull.
            r["CompanyName"] = "Acme"; r["REP"] = "Ann"; r["Order_num"] = "77"; r["Total"] = "12.5"; r["CustomNum"] = "3";
            digital.Rows.Add(r);
            DigitalSalesListDataDTO d = ClientLists.DigitalSalesList(digital).Single();
            Assert.Equal(new object[] { "Acme", "Ann", 77, 12.5m, 3 }, new object[] { d.CompanyName, d.REP, d.OrdNum, d.Total, d.CustomNum });

            DataTable env = Table("companyname", "statusname", "REP", "code", "order_num", "DockNum", "status", "Size", "Stock", "TotalQTYOrder",
                "SubTotal", "Total", "contract_number", "tracking", "EnteredBy", "DateCreated", "PaymentMethod", "BookingType", "LID", "id");
            DataRow e = env.NewRow();
            // Here code maps to Mailing, LID to LeadID and statusname to ClStatus. DockNum is left
            // DBNull and must come out as null.
            e["companyname"] = "Acme"; e["code"] = "MS-0126"; e["order_num"] = "40"; e["LID"] = "3"; e["statusname"] = "Active";
            env.Rows.Add(e);
            SalesListEnvDataDto o = ClientLists.EnvSalesList(env).Single();
            Assert.Equal(new object[] { "Acme", "MS-0126", 40, null, 3, "Active" }, new object[] { o.Client, o.Mailing, o.OrderNum, o.DockNum, o.LeadID, o.ClStatus });
        }

        [Fact]
        public void LeadsAreTheSalesHeadersAtStageS()
        {
            // Whatever method is called, the fake answers with one client whose id is 4, so Leads
            // must pass that list through. The recorded GetClientListByStage call must carry the
            // stage code "S" as its first argument.
            var service = new Fake<IDomainModelService> { Reply = m => new List<ClientDetailsDto> { new ClientDetailsDto { id = 4 } } };
            Assert.Equal(4, ClientLists.Leads(service.Object).Single().id);
            Assert.Equal("S", service.Calls.Single(c => c.MethodName == "GetClientListByStage").Args[0]);
        }

        [Fact]
        public void NewContactIsAddedWithTheTypedFieldsThenEditedInPlace()
        {
            // AddNewContact answers 1 and every other call answers true, so both the add and the
            // later Save report success.
            var service = new Fake<IDomainModelService> { Reply = m => m.MethodName == "AddNewContact" ? (object)1 : true };
            var model = new NewContactViewModel(null, true, 1)
            {
                CompanyName = "Acme", ContactName = "Ann Lee", City = "Toronto", Phone1 = "416-555-0101", Email2 = "b@acme.ca",
                CategoryId = 5, LeadSourceId = 2, ClientStatusId = 1
            };

            // An empty result string means the save succeeded. The third argument, 7, must reach
            // the contact as loggedby.
            Assert.Equal("", ClientLists.SaveContact(service.Object, model, 7));
            // Single also proves the first save made exactly one AddNewContact call. The
            // contactdetail passed to it is kept so the edit below can be checked on the same
            // object.
            var c = (contactdetail)service.Calls.Single(m => m.MethodName == "AddNewContact").Args[0];
            Assert.Equal(new object[] { "Acme", "Ann Lee", "Toronto", "416-555-0101", "b@acme.ca", 5, 2, 1, 7 },
                new object[] { c.companyname, c.contactname, c.city, c.phone1, c.email2, c.categorygroupid, c.leadsource, c.clientStatus, c.loggedby });
            // After a successful add the model is no longer new, which sends the next save down
            // the edit path.
            Assert.False(model.IsNew);

            model.City = "Ottawa";
            ClientLists.SaveContact(service.Object, model, 7);
            // The edit changes the contactdetail object that was sent with the add, so no new
            // contact object is built.
            Assert.Equal("Ottawa", c.city);
            // Across both saves there is one add and one Save call, so the first save calls only
            // AddNewContact and the second calls only Save.
            Assert.Single(service.Calls, m => m.MethodName == "AddNewContact");
            Assert.Single(service.Calls, m => m.MethodName == "Save");
        }

        // the client card's cover, digital and proposal tabs: the queries' column names (GetEnvCoverOrders,
        // GetDigitalOrders, GetQuotesListForCalendar) on the properties the grids bind
        [Fact]
        public void ClientCardTabsMapTheRenamedQueryColumns()
        {
            DataTable cov = Table("ID", "OrderNum", "Mailing", "MailingID", "Zones", "Cover", "CoverType", "QTY", "Rate", "ArtworkRate", "SubTotal",
                "HST", "Total", "franchise_rate", "Paymenttext", "PaymentPromotiontext", "PaymentMethod", "Commission", "Status", "Dockets", "ContractNum",
                "BookingType");
            DataRow c = cov.NewRow();
            // HeaderID is not a column: the 44 passed to CoverOrders is set on the order. Zones,
            // Cover and Paymenttext map to Zone, Covers and PaymentName. Dockets stays the text
            // "7120", and franchise_rate, left DBNull, must give null.
            c["ID"] = "5"; c["OrderNum"] = "31"; c["Zones"] = "Z2"; c["Cover"] = "Back"; c["QTY"] = "900"; c["Paymenttext"] = "Net-30";
            c["PaymentPromotiontext"] = "Spring"; c["Dockets"] = "7120";
            cov.Rows.Add(c);
            EnvCoverOrderPreview1 co = ClientLists.CoverOrders(cov, 44).Single();
            Assert.Equal(new object[] { 31, 44, "Z2", "Back", 900, "Net-30", "Spring", "7120", null },
                new object[] { co.OrderNum, co.HeaderID, co.Zone, co.Covers, co.QTY, co.PaymentName, co.PaymentPromotionName, co.Dockets, co.franchise_rate });

            DataTable dig = Table("ID", "OrderNum", "product_id", "product_name", "MonthDisp", "quantity", "price", "Fee", "discount", "subtotal", "tax",
                "total", "franchise_rate", "Paymenttext", "PaymentMethodName", "commission", "status", "REP");
            DataRow d = dig.NewRow();
            // Here franchise_rate "1.5" must parse to the decimal 1.5m, and PaymentMethodName maps
            // to PaymentMethod.
            d["ID"] = "9"; d["OrderNum"] = "32"; d["product_name"] = "Banner"; d["quantity"] = "3"; d["franchise_rate"] = "1.5";
            d["Paymenttext"] = "Net-30"; d["PaymentMethodName"] = "Visa";
            dig.Rows.Add(d);
            DigitalOrderDTO o = ClientLists.DigitalOrders(dig, 44).Single();
            Assert.Equal(new object[] { 32, 44, "Banner", 3, 1.5m, "Net-30", "Visa" },
                new object[] { o.OrderNum, o.HeaderID, o.ProductName, o.QTY, o.FranchiseRate, o.PaymentName, o.PaymentMethod });

            DataTable quotes = Table("date_created", "date_modified", "presentation_date", "closing_date", "quote_name", "Stage", "probability", "SubT");
            // The presentation and closing dates are parsed from text into DateTime values.
            // Probability stays the text "50", and Stage fills StageID as text.
            quotes.Rows.Add("2026-01-02", "2026-01-03", "2026-02-01", "2026-03-01", "Spring mailer", "Proposal", "50", "100");
            QuoutesHeader q = ClientLists.Proposals(quotes).Single();
            Assert.Equal(new object[] { "Spring mailer", "Proposal", "50", new DateTime(2026, 2, 1), new DateTime(2026, 3, 1) },
                new object[] { q.QuoteName, q.StageID, q.Probability, q.PresentationDate, q.ClosingDate });
        }
    }
}
