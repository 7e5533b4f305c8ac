/*
 * Carries one order line awaiting approval. It joins client, rep, product, release, category and
 * contract identifiers with quantities, rates, a subtotal, a status and approval details such as
 * Accepted, UserName and OpDate. Rate, PORate, SoloRate and Subtot are decimals, so money values
 * are held without binary floating-point rounding. IsSelected marks rows in a list.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    public class AwaitingApprovalDTO
    {
        public int ClientID { get; set; }
        public int HeaderID { get; set; }
        public string CompanyName { get; set; }
        public string REP { get; set; }
        public string Product { get; set; }
        public string EnvMailing { get; set; }
        public string Size { get; set; }
        public int QTY { get; set; }
        public int PO { get; set; }
        public int Solo { get; set; }
        public decimal Rate { get; set; }
        public decimal PORate { get; set; }
        public decimal SoloRate { get; set; }
        /// <summary>
        /// Subtot is a stored value; this class does not compute it from QTY and the rates.
        /// </summary>
        public decimal Subtot { get; set; }
        public string Type { get; set; }
        public bool IsSelected { get; set; }
        public int OrderID { get; set; }
        public string Note { get; set; }
        public string Status { get; set; }
        public string ContractNum { get; set; }
        public int CategID { get; set; }
        public int ReleaseID { get; set; }
        public int ProductID { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public string RelIDS { get; set; }
        public string GrData { get; set; }
        public string Accepted { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// OpDate is nullable, so a row without an operation date holds null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? OpDate { get; set; }
        public string Attch { get; set; }
        public int ContractID { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
        public string RepName { get; set; }
    }
}
