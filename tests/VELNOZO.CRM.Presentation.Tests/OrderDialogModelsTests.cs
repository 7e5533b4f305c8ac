/*
 * Drives three order dialog view models through their commands and checks the calls they make on
 * the client list controller, which a RealProxy records. The quote dialog must save the header
 * with the chosen stage and the edited detail rows, then print using the saved id. The digital
 * order dialog must save one row per ticked month, or update an order picked from its list. The
 * print order model must sum the checked quantities and write its docket XML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Presentation.Tests
{
    public class OrderDialogModelsTests
    {
        // records the calls that reach the client list controller; SaveQuotes answers 41
        private class Clients : RealProxy
        {
            /// <summary>
            /// Every message that reaches the proxy, in call order.
            /// </summary>
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

            public Clients() : base(typeof(IClientListController)) { }

            /// <summary>
            /// The transparent proxy implements the interface, and each call made on it goes to
            /// Invoke.
            /// </summary>
            public IClientListController Controller { get { return (IClientListController)this.GetTransparentProxy(); } }

            /// <summary>
            /// Single fails the test if the method was called never or more than once.
            /// </summary>
            public object[] Args(string method) { return this.Calls.Single(p => p.MethodName == method).Args; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                this.Calls.Add(call);
                // SaveQuotes answers 41, which the later print must receive; every other call
                // returns null with no out arguments.
                return new ReturnMessage(call.MethodName == "SaveQuotes" ? (object)41 : null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void Quote_ok_saves_the_header_and_edited_rows_then_prints_the_saved_quote()
        {
            var clients = new Clients();
            var header = new QuoutesHeader { HeaderID = "12", StageID = "1" };
            // The 0 is expected to reach SaveQuotes unchanged as its first argument.
            var model = new QuotesDlgModel(clients.Controller, 0, header, new List<QuotesDetails> { new QuotesDetails { Product = "1", QTY = "2" } },
                null, new List<QuoutesStages> { new QuoutesStages { ID = 2, Probability = 50 } });
            bool saved = false;
            model.Saved += () => saved = true;

            model.Details[0].QTY = "3";
            model.Details.Add(new QuotesDetails { Product = "2", QTY = "1" });
            // Picking the stage is expected to write its ID 2 and probability 50 onto the header
            // as text.
            model.SelectedStage = model.Stages[0];
            model.OkCommand.Execute(null);
            model.PrintCommand.Execute(null);

            object[] args = clients.Args("SaveQuotes");
            Assert.Equal(0, args[0]);
            Assert.Equal(new[] { "12", "2", "50" }, new[] { ((QuoutesHeader)args[1]).HeaderID, header.StageID, header.Probability });
            // The saved detail list holds the edited first row, then the added one.
            Assert.Equal(new[] { "3", "1" }, ((List<QuotesDetails>)args[2]).Select(p => p.QTY));
            Assert.True(saved);
            // The id answered by SaveQuotes comes back to PrintQuote as the text "41".
            Assert.Equal("41", clients.Args("PrintQuote")[0]);
        }

        [Fact]
        public void Digital_order_is_saved_for_the_picked_months_and_an_edited_one_updated()
        {
            var clients = new Clients();
            var months = Enumerable.Range(1, 12).Select(m => new DigitalMonths { Month_Num = m }).ToList();
            var order = new DigitalOrderDTO { PruductID = 4, Price = 100, QTY = 2, Discount = 20, Tax = 13, Fee = 50 };
            // Months 3 and 6 are ticked; the other ten must not be saved.
            months[2].IsChecked = months[5].IsChecked = true;

            new DigitalOrderModel(clients.Controller, order, months, null).OkCommand.Execute(null);

            object[] args = clients.Args("SaveDigitalOrder");
            var saved = (List<DigitalMonths>)args[1];
            Assert.Same(order, args[0]);
            Assert.Equal(new[] { 3, 6 }, saved.Select(p => p.Month_Num));
            // 180 equals 100 × 2 − 20 and 203.4 equals 180 × 1.13; the fee of 50 is expected on
            // the first saved month only.
            Assert.Equal(new[] { 180m, 203.4m, 50m, 0m }, new[] { saved[0].SubTotal, saved[0].Total, saved[0].Fee, saved[1].Fee });

            var edited = new DigitalOrderDTO { ID = 9, PruductID = 4, Price = 10, QTY = 3 };
            // With an order list given and Order set to one of its items, OK is expected to update
            // that order instead of saving new months.
            var edit = new DigitalOrderModel(clients.Controller, null, null, new List<DigitalOrderDTO> { edited }) { Order = edited };
            edit.OkCommand.Execute(null);
            Assert.Same(edited, clients.Args("UpdateDigitalOrder")[0]);
            // Price 10 times QTY 3 gives the SubTotal of 30.
            Assert.Equal(30m, edited.SubTotal);
        }

        [Fact]
        public void Print_order_quantities_follow_the_checked_rows_and_fill_its_docket_data()
        {
            var model = new AddPrintOrderModel(new EnvPrintOrderDetailsDTO()) { NumUp = 4 };
            var zones = new List<PODocketZone>
            {
                new PODocketZone { Docket = 7, MailingCode = "GTA05", ZoneCirculation = 100, OverPrint = 10 },
                new PODocketZone { Docket = 7, MailingCode = "GTA05", ZoneCirculation = 50 }
            };
            var solos = new List<PODocketSolo> { new PODocketSolo { Docket = 7, MailingCode = "VAN05", SoloType = "Solo", SoloQty = 20 } };
            var drops = new List<PODocketSoloDrop> { new PODocketSoloDrop { Docket = 7, DropId = "A", DropQty = 30 } };
            model.AddDocket(new EnvPrintOrderViewData { DocketNum = "7" }, zones, solos, drops);

            // Unticking the zone with circulation 50 takes it out of the total.
            zones[1].IsChecked = false;
            drops[0].OverPrint = 5;
            // The drop's new over-print of 5 is applied through this call.
            model.DropOverPrintChanged("A");

            // 165 = 100 + 10 over-print + 20 solo + 30 drop + 5 drop over-print; 165 divided by
            // NumUp 4 is 41.25, rounded up to 42.
            Assert.Equal(new[] { 165, 42 }, new[] { model.Order.Quantity, model.Order.SheetCount });
            // Each mailing code of the docket appears once, the zone code before the solo code,
            // and the docket's total is written as QtyPerDocket.
            Assert.Equal("<PO_Order><Docket DocketNum=\"7\" NumUp=\"4\" QtyPerDocket=\"165\"><Mailing Mailing_Name=\"GTA05\" /><Mailing Mailing_Name=\"VAN05\" /></Docket></PO_Order>",
                model.DocketData());
        }
    }
}
