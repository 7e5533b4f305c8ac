/*
 * Describes one print run's supplier, quantities, dates, stock, sheet details and notes as plain
 * properties.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO;

public class EnvPrintOrderDetailsDTO
{
    public int ID { get; set; }
    public string RunNumber { get; set; }
    public int SupplierID { get; set; }
    public int Quantity { get; set; }
    /// <summary>
    /// Nothing ties QtyPrinted to Quantity; neither is checked against the other.
    /// </summary>
    public int QtyPrinted { get; set; }
    /// <summary>
    /// All four dates are nullable, so each can stay unset as null.
    /// </summary>
    public DateTime? DateOrdered { get; set; }
    public DateTime? DateReceived { get; set; }
    public DateTime? DateCreated { get; set; }
    public DateTime? DateModified { get; set; }
    public int UserID { get; set; }
    public string SheetSize { get; set; }
    public int PrintStock { get; set; }
    public DateTime? DateToShip { get; set; }
    public int SheetCount { get; set; }
    /// <summary>
    /// IsCustom is a string rather than a bool, so the values it takes are set by the code that
    /// writes it.
    /// </summary>
    public string IsCustom { get; set; }
    public string ChangeOrder { get; set; }
    public string VenderDocket { get; set; }
    public string FormNumber { get; set; }
    public string Notes { get; set; }
}
