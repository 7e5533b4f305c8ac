using System;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class QBDRMGConstandData
    {
        public List<QBIssueMap> IssueMapList { get; set; }
        public List<QBItemMap> ItemMapList { get; set; }
        public List<PayMethodMap> PaymentMapList { get; set; }
        public List<QBTaxesMap> TaxesMapList { get; set; }
        /// <summary>
        /// The seven m_ lists share one element type, so only the property an entry sits in tells
        /// an accounts entry from a terms entry.
        /// </summary>
        public List<ExpQBInvoicesOrdersLinesIssue> m_accountsVELNOZO { get; set; }
        public List<ExpQBInvoicesOrdersLinesIssue> m_classListVELNOZO { get; set; }
        public List<ExpQBInvoicesOrdersLinesIssue> m_currencyVELNOZO { get; set; }
        public List<ExpQBInvoicesOrdersLinesIssue> m_issuesListVELNOZO { get; set; }
        public List<ExpQBInvoicesOrdersLinesIssue> m_repsVELNOZO { get; set; }
        public List<ExpQBInvoicesOrdersLinesIssue> m_templatesVELNOZO { get; set; }
        public List<ExpQBInvoicesOrdersLinesIssue> m_termsVELNOZO { get; set; }
    }
}
