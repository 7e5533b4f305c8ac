using System.Collections.Generic;
using System.Linq;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     What ClientListController gives its order dialogs and writes after them, apart from the WPF dialogs
    /// </summary>
    public static class OrderDialogRules
    {
        /// <summary>
        ///     The invoice makers' settings: Flag 1 (the given sales header and the IDS orders only), DefPublFlag 0 magazine,
        ///     1 envelope, 2 cover orders, and the QuickBooks company file of those orders
        /// </summary>
        public class QBInvoiceOrders
        {
            public int Flag { get; set; }
            public int DefPublFlag { get; set; }
            public string IDS { get; set; }
            public string CustomComp { get; set; }
        }

        // magazine orders sold by DRM go to its company file, envelope and cover orders to VELNOZO's (as the dialog's Envelope entry)
        public static QBInvoiceOrders InvoiceOrders(int publ_flag, IEnumerable<int> ids, IEnumerable<string> divisions)
        {
            // DRM only for magazine orders (publ_flag 0) whose divisions hold exactly "DRM". The
            // match is case-sensitive, and divisions is not read for any other flag. ids [12, 40]
            // give IDS "12,40"; no ids give an empty IDS.
            return new QBInvoiceOrders
            {
                Flag = 1,
                DefPublFlag = publ_flag,
                IDS = string.Join(",", ids),
                CustomComp = publ_flag == 0 && divisions.Contains("DRM") ? "DRM" : "VELNOZO"
            };
        }

        /// <summary>
        ///     The QuickBooks side of the invoice compare: the invoices of the QuickBooks company files (none when QuickBooks
        ///     does not answer; the service has said why)
        /// </summary>
        public static List<InvoicesQBDTO> QBInvoices(IQbService qb)
        {
            // A null answer from GetInvoices becomes an empty list. Quantity and rate stay blank
            // and PONumber fills both tracking fields. The subtotal has two decimals in the
            // current culture, so 12.5 gives "12.50".
            return (qb.GetInvoices() ?? new List<InvoiceDto>()).Select(p => new InvoicesQBDTO
            {
                OrderNum = p.RefNumber, QBClient = p.CustomerRef, QBMailing = p.Memo, QBMailingIssue = p.ClassRef, QBQty = "", QBRate = "",
                QBSubtotal = p.Subtotal.ToString("0.00"), Tracking = p.PONumber, TrackingIntQb = p.PONumber
            }).ToList();
        }

        /// <summary>
        ///     The status that ContractStatusDlg's choice (its cbStatus index) stands for, as updateEnvOrderStatus... reads it
        /// </summary>
        public static string ContractStatus(int selected_status)
        {
            // The array order must follow cbStatus: 0 Active, 1 Cancel, 2 Pending, 3 Inter. Any
            // other index throws IndexOutOfRangeException.
            return new[] { "Active", "Cancel", "Pending", "Inter" }[selected_status];
        }

        /// <summary>
        ///     The terms ContractsSoloTerms' check boxes stand for, as the order's terms hold them
        /// </summary>
        public static string SoloTerms(bool t1, bool t2)
        {
            // Unchecked boxes drop out. Both give "Term 1, Term 2", only the second gives "Term
            // 2", and none gives an empty string.
            return string.Join(", ", new[] { t1 ? "Term 1" : null, t2 ? "Term 2" : null }.Where(p => p != null));
        }
    }
}
