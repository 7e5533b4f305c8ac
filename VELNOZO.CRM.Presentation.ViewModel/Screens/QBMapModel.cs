/*
 * A single call to Load reads the QuickBooks lists a mapping screen binds to and, when company
 * files are set up, the QuickBooks customers. Each list comes from the QBHelper that the accounts
 * controller supplies. None of the properties are filled until Load runs.
 */
using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks mapping: the QuickBooks lists that the CRM's orders are mapped to (as the batch export's
    /// FillQBMapData reads them) and the customers of the company files of the user's settings.
    /// </summary>
    public class QBMapModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;

        public QBMapModel(IAccountsController controller)
        {
            this.controller = controller;
        }

        public List<ExpQBInvoicesOrdersLinesIssue> Issues { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Items { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Taxes { get; private set; }
        public List<QBTaxesMap> TaxesMap { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Reps { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Accounts { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Templates { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Terms { get; private set; }
        public List<ExpQBInvoicesOrdersLinesIssue> Currencies { get; private set; }
        public List<CustomerDto> Customers { get; private set; }
        public string Message { get; private set; }

        public void Load()
        {
            // All nine lists are read from the helper before the company-file check, so they are
            // filled even when the check fails.
            QBHelper qb_helper = this.controller.GetQBHelper();
            // GetIssues1 takes a list name and a flag: the class list passes true, while items and
            // terms pass false.
            this.Issues = qb_helper.GetIssues1("class", true);
            this.Items = qb_helper.GetIssues1("items", false);
            this.Taxes = qb_helper.GetTaxCodes();
            this.TaxesMap = qb_helper.GetQBTaxMap();
            this.Reps = qb_helper.GetReps();
            this.Accounts = qb_helper.GetIssues1Account();
            this.Templates = qb_helper.GetTemplates();
            this.Terms = qb_helper.GetIssues1("terms", false);
            this.Currencies = qb_helper.GetCurrency();

            // the company files are in the user's settings: read them before asking QuickBooks
            if (!this.controller.ValidateQuickBookFiles())
            {
                // Without company files, Load stops here. Customers keeps its previous value (null
                // on the first load), and Message explains why.
                this.Message = "There are no quick book file(s) selected, please add at least one quick book file.";
                return;
            }
            this.Customers = this.controller.GetCustomers();
            // A null customer list counts as zero, so ReadMessage gives its no-rows text rather
            // than failing.
            this.Message = QuickBookBrowserViewModel.ReadMessage(this.Customers == null ? 0 : this.Customers.Count, "customers");
        }
    }
}
