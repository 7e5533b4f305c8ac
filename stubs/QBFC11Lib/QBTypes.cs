// Stand-in for the QuickBooks SDK (QBFC 11) interop types that the CRM reads and fills and that the CRM's own
// interop files (VELNOZO.CRM.Service.Contracts VELNOZO.QuickBooks/QBFC11.0.0-beta-bc11607, VELNOZO.CRM.Services QBFC11Lib.cs,
// compiled into this project) name.
// Only the members the CRM uses; the objects come from QuickBooks desktop, which is not here.
using System;

namespace QBFC11Lib
{
    public interface IQBBase { }

    public interface IBasicPropertyType
    {
        string GetAsString();
    }

    public interface IQBStringType : IBasicPropertyType
    {
        string GetValue();
        void SetValue(string val);
    }

    public interface IQBBoolType : IBasicPropertyType
    {
        bool GetValue();
        void SetValue(bool val);
    }

    /// <summary>
    /// The real QBFC IQBIntType, like the amount and date-time types below, also has a SetValue.
    /// This stub gives only GetValue, so values of these kinds can be read here but not written.
    /// </summary>
    public interface IQBIntType : IBasicPropertyType
    {
        int GetValue();
    }

    public interface IQBDateTimeType : IBasicPropertyType
    {
        DateTime GetValue();
    }

    public interface IQBAmountType : IBasicPropertyType
    {
        double GetValue();
    }

    public interface IQBBaseRef : IQBBase
    {
        IQBStringType FullName { get; }
    }

    public interface ICustomerRet : IQBBase
    {
        IQBStringType Name { get; }
        IQBStringType CompanyName { get; }
        IQBStringType Phone { get; }
        IQBStringType Fax { get; }
        IQBStringType Contact { get; }
        IQBBoolType IsActive { get; }
        IQBBaseRef CustomerTypeRef { get; }
    }

    public interface ICustomerAdd : IQBBase
    {
        IQBStringType Name { get; }
        IQBStringType CompanyName { get; }
        IQBStringType Phone { get; }
        IQBStringType Fax { get; }
        IQBStringType Contact { get; }
        IQBBoolType IsActive { get; }
        IQBBaseRef CustomerTypeRef { get; }
    }

    public interface IVendorRet : IQBBase
    {
        IQBStringType Name { get; }
        IQBStringType CompanyName { get; }
        IQBStringType Phone { get; }
        IQBStringType Fax { get; }
        IQBStringType Contact { get; }
        IQBBoolType IsActive { get; }
        IQBBaseRef VendorTypeRef { get; }
    }

    public interface IInvoiceRet : IQBBase
    {
        IBasicPropertyType Type { get; }
        IQBStringType TxnID { get; }
        IQBDateTimeType TimeCreated { get; }
        IQBDateTimeType TimeModified { get; }
        IQBDateTimeType DueDate { get; }
        IQBDateTimeType ShipDate { get; }
        IQBStringType EditSequence { get; }
        IQBIntType TxnNumber { get; }
        IQBBaseRef CustomerRef { get; }
        IQBBaseRef ClassRef { get; }
        IQBBaseRef ARAccountRef { get; }
        IQBBaseRef TemplateRef { get; }
        IQBAmountType AppliedAmount { get; }
        IQBDateTimeType TxnDate { get; }
        IQBStringType RefNumber { get; }
        IQBStringType PONumber { get; }
        IQBStringType Memo { get; }
        IQBBoolType IsPending { get; }
        IQBStringType FOB { get; }
        IQBAmountType ExchangeRate { get; }
        IQBBoolType IsFinanceCharge { get; }
        IQBAmountType SalesTaxPercentage { get; }
        IQBBaseRef SalesRepRef { get; }
        IAddress ShipAddress { get; }
        IAddressBlock ShipAddressBlock { get; }
        IQBAmountType Subtotal { get; }
        IQBAmountType SalesTaxTotal { get; }
        IQBAmountType BalanceRemaining { get; }
        IQBBaseRef ItemSalesTaxRef { get; }
    }

    public interface IBillRet : IQBBase
    {
        IBasicPropertyType Type { get; }
        IQBStringType TxnID { get; }
        IQBStringType RefNumber { get; }
        IQBIntType TxnNumber { get; }
        IQBDateTimeType TxnDate { get; }
        IQBBaseRef APAccountRef { get; }
        IQBBaseRef VendorRef { get; }
        IQBAmountType AmountDue { get; }
    }

    /// <summary>
    /// Empty in this stub, while the real QBFC query interfaces carry filters and options such as
    /// IncludeLineItems. Code that uses any of those members does not compile against these types.
    /// </summary>
    public interface IInvoiceQuery : IQBBase { }

    public interface IBillQuery : IQBBase { }
}
