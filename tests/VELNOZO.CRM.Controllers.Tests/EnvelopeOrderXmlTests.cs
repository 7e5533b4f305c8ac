/*
 * Builds an envelope order of two mailings, three areas and one shared docket with
 * SQLUtils.EnvelopesOrderXml, then checks the XML against what the save readers parse. For each
 * element, the name lists give the attributes that must be present, split into those that must
 * also parse as integers and the rest. Holds checks both. Beyond presence, a few values are
 * checked: the null payment method, the rate and bill date, the zone quantities, the docket's
 * total quantity and its mailing children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    public class EnvelopeOrderXmlTests
    {
        // every attribute that SaveOrderInfo / SaveAreas / SaveDockets / SaveDocketStatus read (HO/.../Envelope/SQLUtils.cs);
        // the ones they pass to Convert.ToInt32 / int.Parse / Convert.ToDecimal without a try must parse
        private static readonly string[] RootInts = { "OrderNum", "OrderTypeId", "RunSize" };
        private static readonly string[] Root = { "User", "UName", "Publication", "Weight" };
        private static readonly string[] FinancialInts = { "PaymentType", "PaymentPromotion", "PaymentMethod" };
        private static readonly string[] Financial = { "ContractNumber", "ContractStatus", "Rate", "PORate", "SoloRate", "AddressedMailRate",
            "MediaDistributionRate", "MOBORate", "FulfillmentRate", "HST", "Shipping", "GIS", "SubTotal", "Total", "BillDate", "ContractDate",
            "ChequeNumber", "BillAmount", "TrackingNum", "ChangeOrder", "Notes", "Commission", "FRRate", "Terms" };
        private static readonly string[] MailingInts = { "ID", "Stock" };
        private static readonly string[] Mailing = { "PrintOnly", "Solo", "AddressedMail", "MediaDistribution", "MOBO", "Fulfillment", "CustomSize",
            "ArtworkRate", "Quantity", "Size" };
        private static readonly string[] ZoneInts = { "ID", "Quantity", "QuantityA", "IsCircH", "IsCircA" };
        private static readonly string[] Zone = { "Circulation", "CirculationAPT", "IsRunOut", "IsRunOutA" };
        private static readonly string[] DocketInts = { "DocketNumber", "Quantity", "Stock", "BannerEnum", "SubscriptionLength", "campType_id",
            "folding_id", "perf_id", "scoring_id", "SubscriptionMailingSchedule_id", "bookingType_id" };
        private static readonly string[] Docket = { "DocketNumberUser", "ArtNotes", "CustomQuotes", "IsInventory", "IsBanner", "Inventory",
            "perf_Times", "score_Times" };
        private static readonly string[] DocketMailingInts = { "ID", "SoloCampArea_id", "designOpt_id" };

        /// <summary>
        /// A missing attribute fails the assert, and the message names the element. A non-numeric
        /// value makes Convert.ToInt32 throw a FormatException, which fails the case without a
        /// separate assert.
        /// </summary>
        private static void Holds(XmlElement el, string[] ints, string[] others)
        {
            foreach (string a in ints.Concat(others))
                Assert.True(el.HasAttribute(a), el.Name + " lacks " + a);
            foreach (string a in ints)
                Convert.ToInt32(el.GetAttribute(a));
        }

        /// <summary>
        /// Circulation, Quantity and ReassignQuantity all take qty, and apartment circulation is
        /// zero.
        /// </summary>
        private static EnvelopsOrderArea Area(int id, int qty) =>
            new EnvelopsOrderArea { Area_id = id, Circulation = qty, CirculationApt = 0, IsCirculation = true, Quantity = qty, ReassignQuantity = qty };

        [Fact]
        public void Wizard_order_of_two_mailings_with_areas_holds_what_the_save_readers_read()
        {
            var order = new EnvOrderSummaryDTO { EnteredBy = "jsmith", ContractNumber = "C-77", BillDate = new DateTime(2026, 12, 1), Commission = 12.5m, Terms = "Net 30" };
            // Because pmethod is null, the Financial element must hold -99 for PaymentMethod,
            // which still parses as an integer.
            var money = new IndividualMailingFinDTO { ptype = 3, pptype = 2, pmethod = null, ratez = 0.045m, rate_po = 0.05m, hst = 13, shipping = 40, GIS = 10 };
            var mailings = new List<IndividualMailingFinDTO>
            {
                new IndividualMailingFinDTO { mailing_id = 10, zqty = 3000 },
                new IndividualMailingFinDTO { mailing_id = 11, zqty = 1200, po_qty = 500 }
            };
            // Keyed by mailing id: mailing 10 splits its 3000 into areas of 1800 and 1200, and
            // mailing 11 has one area of 1200.
            var areas = new Dictionary<int, List<EnvelopsOrderArea>> { { 10, new List<EnvelopsOrderArea> { Area(100, 1800), Area(101, 1200) } }, { 11, new List<EnvelopsOrderArea> { Area(200, 1200) } } };
            // Both mailings name docket 5501, so the XML holds a single Docket element that lists
            // both mailings.
            var dockets = mailings.Select(m => new DocksDTO { docket_num = "5501", docket_mailing_id = m.mailing_id, stock_id = 4, Size = "#10", Weight = 1.5m,
                BannerEnum = 3, DesignOpt_id = 4, SoloCampArea_id = 1, bookingType_id = 1, folding_id = 2, perf_id = 1, scoring_id = 1 }).ToList();

            XmlDocument doc = SQLUtils.EnvelopesOrderXml(7001, 2, 25000, 9, order, null, money, mailings, areas, dockets, 2, 1, 1);

            XmlElement root = doc.DocumentElement;
            Holds(root, RootInts, Root);
            Assert.Equal("7001", root.GetAttribute("OrderNum"));
            var fin = (XmlElement)root.SelectSingleNode("Financial");
            Holds(fin, FinancialInts, Financial);
            Assert.Equal("-99", fin.GetAttribute("PaymentMethod"));
            Assert.Equal(0.045m, Convert.ToDecimal(fin.GetAttribute("Rate")));
            // BillDate must be written in a form that Convert.ToDateTime reads back to the same
            // day.
            Assert.Equal(new DateTime(2026, 12, 1), Convert.ToDateTime(fin.GetAttribute("BillDate")));

            XmlNodeList ms = root.SelectNodes("Mailing");
            Assert.Equal(2, ms.Count);
            foreach (XmlElement m in ms)
            {
                Holds(m, MailingInts, Mailing);
                foreach (XmlElement z in m.SelectNodes("Zones"))
                    Holds(z, ZoneInts, Zone);
            }
            // Each Zones element keeps its own area's quantity, in list order, and does not repeat
            // the mailing total.
            Assert.Equal(new[] { "1800", "1200" }, ms[0].SelectNodes("Zones").Cast<XmlElement>().Select(z => z.GetAttribute("Quantity")));

            XmlNodeList ds = root.SelectNodes("Docket");
            Assert.Single(ds);
            var d = (XmlElement)ds[0];
            Holds(d, DocketInts, Docket);
            // 4200 is 3000 + 1200, the zqty of both mailings; the three areas also sum to 1800 +
            // 1200 + 1200. The po_qty of 500 is not added.
            Assert.Equal("4200", d.GetAttribute("Quantity"));
            Assert.Equal(new[] { "10", "11" }, d.SelectNodes("Mailing").Cast<XmlElement>().Select(m => m.GetAttribute("ID")));
            // the artwork package (design 4) from the second mailing, as the order editor's save sets it
            Assert.Equal(new[] { "0", "50" }, d.SelectNodes("Mailing").Cast<XmlElement>().Select(m => m.GetAttribute("ArtworkRate")));
            foreach (XmlElement m in d.SelectNodes("Mailing"))
            {
                Holds(m, DocketMailingInts, new[] { "POReqDate" });
                // No PO request date is given, so each docket mailing carries the text NA.
                // ArtworkRate must still parse as a decimal.
                Assert.Equal("NA", m.GetAttribute("POReqDate"));
                Convert.ToDecimal(m.GetAttribute("ArtworkRate"));
            }
        }
    }
}
