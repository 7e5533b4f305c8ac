/*
 * Exercises the static OrderDialogRules helpers without a QuickBooks connection. The tests cover
 * the invoice-order parameters built for an order kind, the QuickBooks invoice rows shown for
 * comparison, and the text written for a contract status or solo terms. A minimal IQbService
 * supplies the invoice list.
 */
using System.Collections.Generic;
using QBFC11Lib;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    public class OrderDialogRulesTests
    {
        /// <summary>
        /// Only GetInvoices returns test data, namely whatever list is assigned to Invoices; every
        /// other list member returns null.
        /// </summary>
        private class Qb : IQbService
        {
            public List<InvoiceDto> Invoices;
            public void Dispose() { }
            public List<CustomerDto> GetAllCustomers() { return null; }
            public List<VendorDto> GetAllVendors() { return null; }
            public IMsgSetRequest GetLatestMsgSetRequest(QBSessionManager sessionManager) { return null; }
            public string QuickBookFile { get { return "velnozo.qbw"; } }
            public List<InvoiceDto> GetInvoices() { return Invoices; }
            public List<BillDto> GetBills() { return null; }
            public UserSettingDto Settings { get; set; }
        }

        [Fact]
        public void Invoice_makers_list_the_headers_orders_of_one_kind_in_their_company_file()
        {
            // Kind 0 with an empty and a non-empty company: the test expects the ids joined with
            // commas and the non-empty company as the company file.
            OrderDialogRules.QBInvoiceOrders mags = OrderDialogRules.InvoiceOrders(0, new[] { 3, 5 }, new[] { "", "DRM" });
            Assert.Equal(new object[] { 1, 0, "3,5", "DRM" }, new object[] { mags.Flag, mags.DefPublFlag, mags.IDS, mags.CustomComp });

            OrderDialogRules.QBInvoiceOrders covers = OrderDialogRules.InvoiceOrders(2, new[] { 7 }, new[] { "DRM" });
            // Kind 2 expects a fixed company file in place of the one passed, and DefPublFlag
            // equal to the kind.
            Assert.Equal(new object[] { 1, 2, "7", "VELNOZO" }, new object[] { covers.Flag, covers.DefPublFlag, covers.IDS, covers.CustomComp });
        }

        [Fact]
        public void Compare_shows_the_quickbooks_invoices_and_none_when_quickbooks_does_not_answer()
        {
            var qb = new Qb { Invoices = new List<InvoiceDto> { new InvoiceDto { RefNumber = "1044", CustomerRef = "Acme", ClassRef = "GTA 05", Memo = "May", Subtotal = 12.5, PONumber = "T-9" } } };
            InvoicesQBDTO row = Assert.Single(OrderDialogRules.QBInvoices(qb));
            // The double Subtotal 12.5 is expected as the text "12.50", with two decimals.
            Assert.Equal(new[] { "1044", "Acme", "GTA 05", "May", "12.50", "T-9" }, new[] { row.OrderNum, row.QBClient, row.QBMailingIssue, row.QBMailing, row.QBSubtotal, row.Tracking });

            // A fresh Qb leaves Invoices null, and QBInvoices is expected to turn that into an
            // empty list.
            Assert.Empty(OrderDialogRules.QBInvoices(new Qb()));
        }

        [Fact]
        public void Contract_status_and_solo_terms_are_written_as_chosen()
        {
            // ContractStatusDlg's cbStatus order: Active, Cancel, Pending, Inter
            Assert.Equal("Cancel", OrderDialogRules.ContractStatus(1));
            Assert.Equal("Pending", OrderDialogRules.ContractStatus(2));
            // With both ticks, the two terms are joined with a comma and a space; with only the
            // second tick, the result is just that term.
            Assert.Equal("Term 1, Term 2", OrderDialogRules.SoloTerms(true, true));
            Assert.Equal("Term 2", OrderDialogRules.SoloTerms(false, true));
        }
    }
}
